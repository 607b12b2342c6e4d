/*
 * Plays the result screen after an online four-player battle, from reading the battle data to
 * handing control back to the main menu. The static StartCutIn instantiates the result prefab and
 * calls Initialize, which builds one entry per player, sorts the entries by battle point and posts
 * the result to the server. The server's reply arrives in _LoadByJSON, which stores each player's
 * new rating and starts the _UpdateEffect coroutine. That coroutine stages the user's heroes,
 * reveals the ranking rows and animates the rating gauge through any promotion or demotion. It
 * then starts another cut-in whose callback destroys this object, runs the end callback and opens
 * the main menu. The sorted m_playerResultInfoList and m_ratingPoint, which is indexed by sorted
 * rank, are the state these steps share, so the sort must run before the request and the reply
 * must come before the effect.
 */
using ChrUtilities;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The last instance created by StartCutIn is kept in the static _instance and returned by
/// GetInstance.
/// </summary>
public class BattleResultComponent : BaseMonoBehaviour
{
    /// <summary>
    /// Pairs a battle-point parameter id with a display label.
    /// </summary>
    private struct LABEL_INFO
    {
        public int battlePointParamId;
        public string label;

        public LABEL_INFO(int battlePointParamId, string label)
        {
            this.battlePointParamId = battlePointParamId;
            this.label = label;
        }
    }

    private const int KILL_COUNT_POINT_ID = -3;
    private const int ALIVE_POINT_ID = -2;
    private const int ATTACK_DAMAGE_POINT_ID = -1;

    /// <summary>
    /// Full pixel width of the rating gauge; the literal 550 used elsewhere in the gauge code is
    /// the same width.
    /// </summary>
    const float RATING_GAUGE_W = 0550.0f;

    private static BattleResultComponent _instance;

    /// <summary>
    /// Full-screen cover that Awake makes visible and _UpdateEffect fades to transparent at the
    /// start of the presentation.
    /// </summary>
    [SerializeField]
    UISprite m_spriteFade;
    /// <summary>
    /// Row 0 shows the user's rating total, while rows 1 to 3 show only the signed rating change of
    /// the other players.
    /// </summary>
    [SerializeField]
    UILabel[] m_totalRatingPointList;
    [SerializeField]
    UILabel[] m_userNameList;
    [SerializeField]
    UISprite[] m_playerSprite;
    /// <summary>
    /// Line sprites drawn in by raising fillAmount from 0 to 1.
    /// </summary>
    [SerializeField]
    UISprite[] m_fudeSprite;
    [SerializeField]
    UISprite m_winnerSprite;
    [SerializeField]
    GameObject[] m_ratingPointGroup;
    [SerializeField]
    GameObject m_getRatingPointGroup;
    [SerializeField]
    UILabel m_getRatingPoint;
    /// <summary>
    /// Rank sprites for the three non-user rows, so element i shows the rank of list entry i + 1.
    /// </summary>
    [SerializeField]
    UISprite[] m_battleRankSprite;
    [SerializeField]
    GameObject m_sfxObject;
    [SerializeField]
    GameObject m_nextRatingPointGroup;
    [SerializeField]
    UILabel m_nextRatingPoint;
    /// <summary>
    /// Title emblems, one per row; Awake assigns their atlas, and _UpdateEffect fills in the sprite
    /// names from the ratings.
    /// </summary>
    [SerializeField]
    UISprite[] m_rankEmblems;
    /// <summary>
    /// Its width in pixels is the progress bar toward the next title, from 0 up to RATING_GAUGE_W.
    /// </summary>
    [SerializeField]
    UISprite m_ratingGauge;
    /// <summary>
    /// These three objects are switched as a set: the rating view during the gauge animation, the
    /// rank-up view during a promotion, and the character panel at the end.
    /// </summary>
    [SerializeField]
    GameObject m_charaPanelObject;
    [SerializeField]
    GameObject m_charaRatingObject;
    [SerializeField]
    GameObject m_charaRankUpObject;
    /// <summary>
    /// Panels 1, 2 and 3 show the user's leader, first buddy and second buddy; a panel stays hidden
    /// when its hero is null.
    /// </summary>
    [SerializeField]
    ResultCharaPanelComponent m_charaPanel1;
    [SerializeField]
    ResultCharaPanelComponent m_charaPanel2;
    [SerializeField]
    ResultCharaPanelComponent m_charaPanel3;
    [SerializeField]
    UISprite m_rankUpTitle;

    /// <summary>
    /// Average thinking-time label and value; they are shown only for normal battles.
    /// </summary>
    [SerializeField] private UILabel m_inputTimeLabel;
    [SerializeField] private UILabel m_inputTime;

    private System.Collections.Generic.List<LABEL_INFO>   m_labelInfoList;
    /// <summary>
    /// Ratings returned by the server, indexed by each player's position in the sorted result list,
    /// which is also that player's rank; four of the five slots are used, and a player missing from
    /// the reply keeps 0.
    /// </summary>
    private int[]                                           m_ratingPoint                               = new int[5];
    /// <summary>
    /// Filled in Initialize in player order, replaced by the sorted list, and reordered in
    /// _UpdateEffect so that the user's entry comes first.
    /// </summary>
    private System.Collections.Generic.List<BattleResultDefine.PLAYER_RESULT_INFO>	m_playerResultInfoList	= new System.Collections.Generic.List<BattleResultDefine.PLAYER_RESULT_INFO>();
    /// <summary>
    /// Runs in the final cut-in callback, after this object and the result camera are queued for
    /// destruction.
    /// </summary>
    private System.Action m_callback;
    /// <summary>
    /// Set by RequestDelete and consumed by Update, so the destruction happens on a later frame
    /// rather than inside the caller.
    /// </summary>
    private bool m_isDelete = false;

    public override void Awake()
    {
        // Hides every result element so the coroutine can reveal them in stages; only the fade
        // cover is left visible to hide the scene until the presentation starts.
        base.Awake();

        this.m_charaRankUpObject.SetActive(false);
        this.m_winnerSprite.gameObject.SetActive(false);
        this.m_nextRatingPointGroup.SetActive(false);
        this.m_spriteFade.gameObject.SetActive(true);
        this.m_getRatingPointGroup.SetActive(false);

        foreach( UISprite sprite in this.m_playerSprite )
        {
            sprite.gameObject.SetActive(false);
        }

        foreach( UISprite sprite in this.m_rankEmblems )
        {
            sprite.gameObject.SetActive(false);
        }

        foreach( UILabel label in this.m_userNameList )
        {
            label.gameObject.SetActive(false);
        }

        foreach( UISprite sprite in this.m_fudeSprite )
        {
            sprite.gameObject.SetActive(false);
        }

        foreach( UISprite sprite in this.m_battleRankSprite )
        {
            sprite.gameObject.SetActive(false);
        }

        foreach( GameObject group in this.m_ratingPointGroup )
        {
            group.gameObject.SetActive(false);
        }

        // The icon-title atlas is fetched once and shared by all rank emblems and the rank-up
        // title; OnDestroy releases the same atlas type.
        UIAtlas atlas = MahotobiUtility.GetIconAtlas( EnumExtensions.GetVariable( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_TITLE ) );

        foreach( UISprite sprite in this.m_rankEmblems )
        {
            sprite.atlas = atlas;
        }

        this.m_rankUpTitle.atlas = atlas;
    }

    public override void OnDestroy()
    {
        // Releases the atlas that Awake requested, so every instance that is created and later
        // destroyed gives it back.
        base.OnDestroy();

        MahotobiUtility.RequestIconAtlasDestroy( EnumExtensions.GetVariable( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_TITLE ) );
    }

    public static void StartCutIn(Action act)
    {
    	// Each failure path (no prefab, a failed instantiation, or no component on the clone)
    	// calls act at once, so the caller's flow continues without a result screen.
    	UnityEngine.Object resource = Resources.Load("Cutin/ResultProduction");
        if (resource == null)
        {
			if (act != null)
			{ 
				act();
			} 
			return; 
        }

    	GameObject clone = UnityEngine.Object.Instantiate(resource, Vector3.zero, Quaternion.identity) as GameObject;
        if (clone == null)
        {
			if (act != null)
			{ 
				act();
			} 
			return; 
		}
    	
		_instance = clone.GetComponent<BattleResultComponent>();
        if (_instance == null)
		{
			if (act != null) { act(); } return; 
		}

        // The callback is stored before Initialize, because Initialize starts the request whose
        // chain of steps ends by calling it.
        _instance.SetEndCallback( act );
        _instance.Initialize();
    }

    public static BattleResultComponent GetInstance()
    {
        return _instance;
    }

    public void SetEndCallback(Action act)
    {
        this.m_callback = act;
    }

    void Start()
    {
        
    }

    private void Update()
    {
        // Deferred destruction: RequestDelete only sets the flag, and the next Update destroys the
        // object and clears the flag.
        if(this.m_isDelete == true)
        { 
            GameObject.Destroy(base.gameObject);
            this.m_isDelete = false;
        }
    }

    public void Initialize()
    {
        var battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        var paramManager = GameManager.GetInstance().GetParamManager();

        // Players are numbered from 1, so i = 0..3 maps to PLAYER_TYPE 1..4, and every battle
        // produces exactly four entries.
        for (int i = 0; i < 4; i++)
        {
            BattleResultDefine.PLAYER_RESULT_INFO info = new BattleResultDefine.PLAYER_RESULT_INFO();
            var p = (CharacterDefine.PLAYER_TYPE)(i + 1);
            info.tacticalPoint          = battleData.GetTacticalPoint(p);
            var rankParam               = paramManager.GetTacticalRankParamByPoint( info.tacticalPoint );
            // When no tactical rank parameter matches the point total, the rank falls back to enum
            // value 0.
            info.tacticalRank           = (GameDefines.TACTICAL_RANK)( rankParam != null ? rankParam.tactical_rank_type : 0 );
            info.point                  = battleData.GetBattlePoint(p);
            info.name                   = battleData.GetUserName(p);
            info.playerType             = p;
            m_playerResultInfoList.Add(info);
        }

        SfxManager sfxManager           = GameManager.GetInstance().GetSfxManager();
        SfxDefines.SFX_INIT_PARAM param = new SfxDefines.SFX_INIT_PARAM();
        param.sfxId                     = 9400;
        param.pos                       = this.m_sfxObject.transform.localPosition;
        param.layerName                 = "UI";
        // The completion callback reparents the generated effect under the "Content" child and
        // resets its transform before placing and scaling it, so the fixed position and scale are
        // local to that child.
        sfxManager.GenerateSfx(param, null, (ctrl,go) =>
        {
            go.transform.parent = base.gameObject.transform.FindChild("Content").transform;
            go.ResetTransform();
            go.transform.localPosition = new Vector3(0.0f,-1150.0f,0.0f);
            go.transform.localScale = new Vector3(540.0f,540.0f,540.0f);
        });
        // Sorting must come first, because the sorted list with rank filled in is what
        // _RequestBattleResult passes to GetBattleResultData, and _LoadByJSON maps ratings by the
        // same positions.
        m_playerResultInfoList = SortResultInfoList();

        this.m_charaRatingObject.SetActive(true);
        this.m_charaPanelObject.SetActive(false);
        this.m_charaRankUpObject.SetActive(false);

        _RequestBattleResult();
    }

    private void _RequestBattleResult()
    {
        var network     = GameManager.GetInstance().GetNetwork();
        var systemData  = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        var battleData  = GameManager.GetInstance().GetGameDataManager().GetBattleData();

        // The form carries the session, master version, matching id, battle type, per-player
        // result data and the user's HP data; the reply goes to _LoadByJSON.
        WWWForm form = new WWWForm();
        form.AddField( "session_id", systemData.GetSessionId() );
        form.AddField( "master_version", systemData.GetMasterVersion() );
        form.AddField( "online_matching_id", battleData.GetOnlineMatchingId() );
        form.AddField( "battle_type", (int)battleData.GetBattleType() );
        form.AddField( "battle_data", battleData.GetBattleResultData( m_playerResultInfoList ) );
        form.AddField( "hp_data", _SetHpData() );

        network.RequestConnection("api/online/battle/result", 
                                  form,
                                  (json) => { _LoadByJSON(json); },
                                  null, true, null, false);
    }

    private string _SetHpData()
    {
        var battleData     = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        // Only the user's row of the HP-rate table is read, with columns 1, 2 and 3 for the leader
        // and the two buddies. The result is a JSON object with the keys "leader", "buddy_1" and
        // "buddy_2".
        var resultHpRates  = battleData.GetResultHpRates();

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["leader"]     = resultHpRates[(int)battleData.GetPlayerType(), 1];
        dict["buddy_1"]    = resultHpRates[(int)battleData.GetPlayerType(), 2];
        dict["buddy_2"]    = resultHpRates[(int)battleData.GetPlayerType(), 3];

        return MiniJSON.Json.Serialize(dict);
    }

    // 対戦結果送信のレスポンスが返って来たときに呼ばれる
    private void _LoadByJSON( string json )
    {
        // Expects a "log_battle_list" array of objects with "user_id" and "rating". Values are
        // parsed through ToString, so any numeric boxed type MiniJSON produces is accepted; a
        // missing key or a non-numeric value throws.
        Dictionary<string,object>   dictionary      = (Dictionary<string,object>)Json.Deserialize( json );
        List<object>            logBattleList   = dictionary["log_battle_list"] as List<object>;
        var battleDaata                         = GameManager.GetInstance().GetGameDataManager().GetBattleData();

        foreach( object val in logBattleList )
        {
            Dictionary<string,object>   data    = val as Dictionary<string,object>;
            var userId                          = Int64.Parse( data["user_id"].ToString() );
            var rating                          = Int32.Parse( data["rating"].ToString() );

            // Finds the sorted entry whose user id matches and stores the rating at that index,
            // which equals the entry's rank. Reply entries that match no player are ignored.
            for ( var i = 0; i < m_playerResultInfoList.Count; i++)
            {
                if (battleDaata.GetUserId(m_playerResultInfoList[i].playerType) == userId)
                {
                    m_ratingPoint[i] = rating;
                    break;
                }
            }
        }

        // エフェクト再生
        StartCoroutine( _UpdateEffect() );
    }

    private List<BattleResultDefine.PLAYER_RESULT_INFO> SortResultInfoList()
    {
        // Pairs each player type with its battle point so the list can be sorted by point and
        // mapped back to the full entries.
        List<KeyValuePair<CharacterDefine.PLAYER_TYPE, int>>        leaderList  = new List<KeyValuePair<CharacterDefine.PLAYER_TYPE, int>>();

        foreach(var point in m_playerResultInfoList)
        {
            KeyValuePair<CharacterDefine.PLAYER_TYPE, int> pair = new KeyValuePair<CharacterDefine.PLAYER_TYPE, int>( point.playerType , point.point);
            leaderList.Add(pair);
        }

        // Sorts in descending order of points. List.Sort is unstable, so players with tied points
        // get distinct, consecutive ranks in no fixed order: points 30, 50, 10, 50 sort to 50, 50,
        // 30, 10, and the two 50s take ranks 0 and 1 in either order.
        leaderList.Sort( (a, b) =>
        {
            return b.Value - a.Value;
        });

        List<BattleResultDefine.PLAYER_RESULT_INFO>                 resultList  = new List<BattleResultDefine.PLAYER_RESULT_INFO>();

        foreach(var point in leaderList )
        {
            BattleResultDefine.PLAYER_RESULT_INFO   info    = m_playerResultInfoList.Find( p =>
            {
                return p.playerType == point.Key;
            });
            // Player types are unique, so IndexOf finds this pair's own position; rank is
            // therefore 0 for the highest points through 3 for the lowest.
            info.rank = leaderList.IndexOf( point );

            resultList.Add( info );
        }

        return resultList;
    }

    private IEnumerator _UpdateEffect()
    {
        var battleData     = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        var paramManager   = GameManager.GetInstance().GetParamManager();
        var userPlayerType = battleData.GetPlayerType();
        var cameraManager  = GameManager.GetInstance().GetCameraManager();
        var activeMap      = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        var soundManager   = GameManager.GetInstance().GetSoundManager();
        var pointDic       = battleData.GetBattlePointDictionary(userPlayerType);

        // The battle camera is turned off, and a separately instantiated camera shows the result
        // scene.
        cameraManager.SetActive(false);

        // このリザルトで使用するカメラのローカルXオフセット値
        const Single    offset      = 100.0f;

        activeMap.CreateBackGround(3);

        // リザルト用シネマティックカメラを生成する
        GameObject cameraObject = null;
        {
            // If the camera prefab is missing or fails to instantiate, cameraObject stays null and
            // no camera is placed.
            UnityEngine.Object cameraResource = Resources.Load("Camera/BattleStartCamera");
            
            if(cameraResource != null)
            {
                cameraObject = UnityEngine.Object.Instantiate(cameraResource, Vector3.zero, Quaternion.identity) as GameObject;
                if(cameraObject != null)
                {
                    // NOTE : 一軍陣営のキャラの魅せポーズが映らないため位置移動。
                    cameraObject.transform.localPosition = new Vector3(offset, 0f, -1.0f);
                }
            }
        }

        var chrManager = GameManager.GetInstance().GetCharacterManager();
        // Heroes are fetched whether dead or alive; each may be null, and then its block and its
        // panel are skipped.
        var player     = chrManager.GetDeadOrAliveHero(userPlayerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
        var buddy1     = chrManager.GetDeadOrAliveHero(userPlayerType, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1);
        var buddy2     = chrManager.GetDeadOrAliveHero(userPlayerType, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2);
        var models     = new Transform[3];
        var orgPos     = new Vector3[3];
        var orgAng     = new Vector3[3];
        var targetAngle= new Vector3(0.0f, 180.0f, 0.0f);

        this.m_charaPanel1.gameObject.SetActive(false);
        this.m_charaPanel2.gameObject.SetActive(false);
        this.m_charaPanel3.gameObject.SetActive(false);

        if (player != null)
        {
            // ヒーローが死んでいたら生き返る
            if (player.IsDead())
            {
                player.Reborn(1.0f, true);
            }

            models[0]         = player.GetModelCtrl().GetBody().transform;
            orgPos[0]         = models[0].localPosition;
            orgAng[0]         = models[0].localEulerAngles;
            // The leader stands at the centre, with the buddies at x + 1 and x - 1 slightly
            // behind; all three are shifted by offset and turned 180 degrees about Y. HP display
            // is off, color is reset to white, and the Idle animation plays.
            models[0].localPosition  = new Vector3(0.0f + offset, -0.9f, +1.0f);
            models[0].localEulerAngles = targetAngle;
            player.GetActionCtrl().GetHpConditionCtrl().SetActive(false);
            player.GetModelCtrl().SetColor(Color.white);
            player.GetModelCtrl().GetChrAnimator().PlayAnime("Idle");
            
            int kill = 0;
            if(pointDic != null)
            {
                // The kill count is the adjacent-kill battle point recorded for this hero type, or
                // 0 if either dictionary level lacks the key or the dictionary is null.
                kill = pointDic.ContainsKey(player.GetHeroType()) == true && pointDic[player.GetHeroType()].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL) == true ? pointDic [player.GetHeroType()] [BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL] : 0;
            }
            var actionProperties = player.GetActionProperties();

            actionProperties = player.GetActionProperties();
            var alive  = actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_BATTLE_ALIVE);
            var damage = actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_ATTACK_DAMAGE);

            // The alive flag is true for any nonzero battle-alive value.
            this.m_charaPanel1.Initialize(player.GetChrHandle(), kill, damage, !(alive == 0));
            this.m_charaPanel1.gameObject.SetActive(true);
        }
        if (buddy1 != null)
        {
            // ヒーローが死んでいたら生き返る
            if (buddy1.IsDead())
            {
                buddy1.Reborn(1.0f, true);
            }

            models[1]        = buddy1.GetModelCtrl().GetBody().transform;
            orgPos[1]        = models[1].localPosition;
            orgAng[1]        = models[1].localEulerAngles;
            models[1].localPosition = new Vector3(+1.0f + offset, -0.9f, +1.5f);
            models[1].localEulerAngles = targetAngle;
            buddy1.GetActionCtrl().GetHpConditionCtrl().SetActive(false);
            buddy1.GetModelCtrl().SetColor(Color.white);
            buddy1.GetModelCtrl().GetChrAnimator().PlayAnime("Idle");

            int kill = 0;
            if(pointDic != null)
            {
                kill       = pointDic.ContainsKey(buddy1.GetHeroType()) == true && pointDic[buddy1.GetHeroType()].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL) == true ? pointDic [buddy1.GetHeroType()] [BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL] : 0;
            }
            var actionProperties 
                       = buddy1.GetActionProperties();
            actionProperties = buddy1.GetActionProperties();
            var alive  = actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_BATTLE_ALIVE);
            var damage = actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_ATTACK_DAMAGE);

            this.m_charaPanel2.Initialize(buddy1.GetChrHandle(), kill, damage, !(alive == 0));
            this.m_charaPanel2.gameObject.SetActive(true);
        }
        if (buddy2 != null)
        {
            // ヒーローが死んでいたら生き返る
            if (buddy2.IsDead())
            {
                buddy2.Reborn(1.0f, true);
            }

            models[2]        = buddy2.GetModelCtrl().GetBody().transform;
            orgPos[2]        = models[2].localPosition;
            orgAng[2]        = models[2].localEulerAngles;
            models[2].localPosition   = new Vector3(-1.0f + offset, -0.9f, +1.2f);
            models[2].localEulerAngles = targetAngle;
            buddy2.GetActionCtrl().GetHpConditionCtrl().SetActive(false);
            buddy2.GetModelCtrl().SetColor(Color.white);
            buddy2.GetModelCtrl().GetChrAnimator().PlayAnime("Idle");

            int kill = 0;
            if(pointDic != null)
            {
                kill       = pointDic.ContainsKey(buddy2.GetHeroType()) == true && pointDic[buddy2.GetHeroType()].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL) == true ? pointDic [buddy2.GetHeroType()] [BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL] : 0;
            }
            var actionProperties 
                       = buddy2.GetActionProperties();
            actionProperties = buddy2.GetActionProperties();
            var alive  = actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_BATTLE_ALIVE);
            var damage = actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_ATTACK_DAMAGE);

            this.m_charaPanel3.Initialize(buddy2.GetChrHandle(), kill, damage, !(alive == 0));
            this.m_charaPanel3.gameObject.SetActive(true);
        }

        // Sprite names indexed by rank 0 to 3.
        String[] spName = new String[]{"winner", "2nd", "3rd", "4th"};

        // Moves the user's entry to index 0 and keeps the other entries in sorted order: sorted
        // [A, B, U, C] becomes [U, A, B, C]. The winner sprite's name is set only when the entry
        // actually moves.
        foreach(BattleResultDefine.PLAYER_RESULT_INFO playerInfo in m_playerResultInfoList)
        {
            if (playerInfo.playerType == userPlayerType)
            {
                int index = m_playerResultInfoList.IndexOf(playerInfo);
                if (index > 0)
                {
                    m_playerResultInfoList.RemoveAt(index);
                    m_playerResultInfoList.Insert(0, playerInfo);

                    this.m_winnerSprite.spriteName = spName[m_playerResultInfoList[0].rank];
                    this.m_winnerSprite.MakePixelPerfect();
                }

                break;
            }
         }

        // Requires four entries in the list and at most three rank sprites, since sprite i reads
        // entry i + 1.
        for(int i = 0; i < this.m_battleRankSprite.Length; i++)
        {
            this.m_battleRankSprite[i].spriteName = spName[m_playerResultInfoList[i + 1].rank];
        }

        this.m_userNameList[0].text = m_playerResultInfoList[0].name;
        this.m_userNameList[1].text = m_playerResultInfoList[1].name;
        this.m_userNameList[2].text = m_playerResultInfoList[2].name;
        this.m_userNameList[3].text = m_playerResultInfoList[3].name;

        // Compares the rating held in the battle data with the server's rating for the same rank
        // to get a sign and a magnitude. For example, 1200 and 1185 give " - " and "15", shown as
        // " - 15"; equal ratings show " + 0".
        var ratingPoint = battleData.GetRatingPoint(m_playerResultInfoList[0].playerType);
        var rank = m_playerResultInfoList[0].rank;

        string plus = ratingPoint > m_ratingPoint[rank] ? " - " : " + ";
        string point = (m_ratingPoint[rank] - ratingPoint).ToString().Replace("-", string.Empty);

        this.m_totalRatingPointList[0].text = ratingPoint.ToString();
        this.m_getRatingPoint.text = plus + point;

        for (int i = 1; i < m_playerResultInfoList.Count; i++)
        {
            ratingPoint = battleData.GetRatingPoint(m_playerResultInfoList[i].playerType);
            rank = m_playerResultInfoList[i].rank;

            plus = ratingPoint > m_ratingPoint[rank] ? " - " : " + ";
            point = (m_ratingPoint[rank] - ratingPoint).ToString().Replace("-", string.Empty);

            this.m_totalRatingPointList[i].text = plus + point;
        }

        // Sprite names are built from the player number: if ToPlayerIndex returns 2, the names are
        // "player_2p" and "fudeline_2p".
        for (var i = 0; i < this.m_playerResultInfoList.Count; i++)
        {
            var info = this.m_playerResultInfoList[i];
            var playerNum = info.playerType.ToPlayerIndex();
            var playerSpriteName = "player_" + playerNum + "p";
            var fudeSpriteName = "fudeline_" + playerNum + "p";

            this.m_playerSprite[i].spriteName = playerSpriteName;
            this.m_playerSprite[i].MakePixelPerfect();
            this.m_fudeSprite[i].spriteName = fudeSpriteName;
        }

        ratingPoint = battleData.GetRatingPoint(m_playerResultInfoList[0].playerType);
        // An id of 0 on the following title is treated as having no next title. The gauge shows
        // progress within the current title: with a title minimum of 1000, a next minimum of 1200
        // and a rating of 1150, the text reads "150 / 200" and the width is 150 * 550 / 200 = 412.
        var title = paramManager.GetTitleRating(ratingPoint);
        var titleNext = paramManager.GetTitle(title.id + 1);
        this.m_rankEmblems[0].spriteName = title.emblem_resource_name;

        int minmax = titleNext.min_rating - title.min_rating;
        int nowmax = ratingPoint - title.min_rating;
        // At the top title, both span and progress are zeroed, so the text reads "0 / 0" and the
        // zero check gives the gauge its full width.
        if (titleNext.id == 0)
        {
            minmax = 0;
            nowmax = 0;
        }

        this.m_nextRatingPoint.text = nowmax + " / " + minmax;
        this.m_ratingGauge.width = minmax == 0 ? 550 : (nowmax * 550 / minmax);

        // Other rows' emblems come from their server ratings and stay hidden until they are
        // revealed together later.
        for (int i = 1; i < m_rankEmblems.Length; i++)
        {
            var rating = m_ratingPoint[m_playerResultInfoList[i].rank];
            title = paramManager.GetTitleRating(rating);
            this.m_rankEmblems[i].spriteName = title.emblem_resource_name;
            this.m_rankEmblems[i].gameObject.SetActive(false);
        }

        var duration = 0.5f;

        // Every timed animation here uses the same pattern: val runs from 0 to 1 at deltaTime /
        // duration, and a non-positive duration starts val at 1 and skips the loop. This first one
        // fades the cover out over 0.5 seconds.
        float     val       = duration <= 0.0f ? 1.0f : 0.0f;

        this.m_spriteFade.gameObject.SetActive(true);
        {
            while( val < 1.0f )
            {
                val             += Time.deltaTime / duration;
                this.m_spriteFade.alpha = 1.0f - val;

                if( val >= 1.0f )
                {
                    break;
                }
                yield return null;
            }
        }

        // Starts the result music, then pauses 0.3 seconds before the voice and the Result
        // animations.
        soundManager.GenerateBGM( "bgm_m05.wav", 9.374f, 0.0f );
        yield return new WaitForSeconds( 0.3f );

        if (player != null)
        {
            soundManager.GenerateVoice( player.GetHeroId(), 25, 0.0f );
        }

        if (player != null)
        {
            player.GetModelCtrl().GetChrAnimator().PlayAnime( "Result" );
        }

        if (buddy1 != null)
        {
            buddy1.GetModelCtrl().GetChrAnimator().PlayAnime( "Result" );
        }

        if (buddy2 != null)
        {
            buddy2.GetModelCtrl().GetChrAnimator().PlayAnime( "Result" );
        }

        val      = 0.0f;
        duration = 1.5f;

        m_winnerSprite.gameObject.SetActive(true );

        // 1位表示
        duration = 0.4f;
        val = duration <= 0f ? 1f : 0f;
        // The winner sprite shrinks from 5x to 1x while fading in, over 0.4 seconds.
        while (val < 1f)
        {
            val += UnityEngine.Time.deltaTime / duration;
            var scale = Mathf.Lerp(5.0f, 1.0f, val);
            this.m_winnerSprite.transform.localScale = new Vector3(scale, scale, scale);
            this.m_winnerSprite.alpha = val;
            if (val >= 1.0f)
            {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        soundManager.GenerateSE( 114, 0.0f, false );
        // The user row's line is drawn in over 0.2 seconds, after which its name, player sprite
        // and emblem appear.
        this.m_fudeSprite[0].gameObject.SetActive(true);
        duration = 0.2f;
        val = duration <= 0f ? 1f : 0f;
        while (val < 1f)
        {
            val += UnityEngine.Time.deltaTime / duration;
            this.m_fudeSprite[0].fillAmount = val;
            if (val >= 1.0f)
            {
                break;
            }
            yield return null;
        }

        this.m_userNameList[0].gameObject.SetActive(true);
        this.m_playerSprite[0].gameObject.SetActive(true);
        this.m_rankEmblems[0].gameObject.SetActive(true);

        duration = 0.2f;
        val = duration <= 0f ? 1f : 0f;
        while (val < 1f)
        {
            val += UnityEngine.Time.deltaTime / duration;
            var scale = Mathf.Lerp(5.0f, 1.0f, val);
            this.m_playerSprite[0].transform.localScale = new Vector3(scale, scale, scale);
            this.m_playerSprite[0].alpha = val;
            this.m_rankEmblems[0].transform.localScale = new Vector3(scale, scale, scale);
            this.m_rankEmblems[0].alpha = val;
            if (val >= 1.0f)
            {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        this.m_ratingPointGroup[0].SetActive(true);
        this.m_getRatingPointGroup.SetActive(true);
        this.m_nextRatingPointGroup.SetActive(true);

        // The rating, gained-points and next-rating groups slide together from x -500 to 220, each
        // at its own fixed y.
        duration = 0.2f;
        val = duration <= 0f ? 1f : 0f;
        while (val < 1f)
        {
            val += UnityEngine.Time.deltaTime / duration;
            var posX = Mathf.Lerp(-500f, 220f, val);
            this.m_ratingPointGroup[0].transform.localPosition = new Vector3(posX, 100f, 0f);
            this.m_getRatingPointGroup.transform.localPosition = new Vector3(posX, 400f, 0f);
            this.m_nextRatingPointGroup.transform.localPosition = new Vector3(posX, 300f, 0f);
            if (val >= 1.0f)
            {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        // When the user is not first, this adds a wait of about 0.2 seconds with no visual change.
        if (m_playerResultInfoList[0].rank != 0)
        {
            duration = 0.2f;
            val = duration <= 0f ? 1f : 0f;
            while (val < 1f)
            {
                val += UnityEngine.Time.deltaTime / duration;

                if (val >= 1.0f)
                {
                    break;
                }

                yield return null;
            }
        }

        // The three rank sprites pop in one after another, each over 0.2 seconds.
        for (int i = 0; i < m_battleRankSprite.Length; i++)
        {
            this.m_battleRankSprite[i].gameObject.SetActive(true);

            duration = 0.2f;
            val = duration <= 0f ? 1f : 0f;
            float toScale = 1.0f;
            while (val < 1f)
            {
                val += UnityEngine.Time.deltaTime / duration;
                var scale = Mathf.Lerp(5.0f, toScale, val);
                this.m_battleRankSprite[i].transform.localScale = new Vector3(scale, scale, scale);
                this.m_battleRankSprite[i].alpha = val;
                if (val >= 1.0f)
                {
                    break;
                }
                yield return null;
            }
        }

        soundManager.GenerateSE( 114, 0.0f, false );
        this.m_fudeSprite[1].gameObject.SetActive(true);
        this.m_fudeSprite[2].gameObject.SetActive(true);
        this.m_fudeSprite[3].gameObject.SetActive(true);
        duration = 0.3f;
        val = duration <= 0f ? 1f : 0f;
        while (val < 1f)
        {
            val += UnityEngine.Time.deltaTime / duration;
            this.m_fudeSprite[1].fillAmount = val;
            this.m_fudeSprite[2].fillAmount = val;
            this.m_fudeSprite[3].fillAmount = val;

            if (val >= 1.0f)
            {
                break;
            }
            yield return null;
        }

        this.m_userNameList[1].gameObject.SetActive(true);
        this.m_userNameList[2].gameObject.SetActive(true);
        this.m_userNameList[3].gameObject.SetActive(true);
        this.m_playerSprite[1].gameObject.SetActive(true);
        this.m_playerSprite[2].gameObject.SetActive(true);
        this.m_playerSprite[3].gameObject.SetActive(true);
        this.m_rankEmblems[1].gameObject.SetActive(true);
        this.m_rankEmblems[2].gameObject.SetActive(true);
        this.m_rankEmblems[3].gameObject.SetActive(true);

        duration = 0.2f;
        val = duration <= 0f ? 1f : 0f;
        while (val < 1f)
        {
            val += UnityEngine.Time.deltaTime / duration;
            // The other rows settle at 0.8 scale, smaller than the user row's 1.0.
            var scale = Mathf.Lerp(5.0f, 0.8f, val);
            this.m_playerSprite[1].transform.localScale = new Vector3(scale, scale, scale);
            this.m_playerSprite[1].alpha = val;
            this.m_playerSprite[2].transform.localScale = new Vector3(scale, scale, scale);
            this.m_playerSprite[2].alpha = val;
            this.m_playerSprite[3].transform.localScale = new Vector3(scale, scale, scale);
            this.m_playerSprite[3].alpha = val;
            this.m_rankEmblems[1].transform.localScale = new Vector3(scale, scale, scale);
            this.m_rankEmblems[1].alpha = val;
            this.m_rankEmblems[2].transform.localScale = new Vector3(scale, scale, scale);
            this.m_rankEmblems[2].alpha = val;
            this.m_rankEmblems[3].transform.localScale = new Vector3(scale, scale, scale);
            this.m_rankEmblems[3].alpha = val;

            if (val >= 1.0f)
            {
                break;
            }
            yield return null;
        }

        this.m_totalRatingPointList[1].gameObject.SetActive(true);
        this.m_totalRatingPointList[2].gameObject.SetActive(true);
        this.m_totalRatingPointList[3].gameObject.SetActive(true);

        this.m_ratingPointGroup[1].SetActive(true);
        this.m_ratingPointGroup[2].SetActive(true);
        this.m_ratingPointGroup[3].SetActive(true);

        yield return new WaitForSeconds(1.5f);

        // rating反映
        ratingPoint = battleData.GetRatingPoint(m_playerResultInfoList[0].playerType);
        // getPoint holds the rating change still to animate. Each pass animates the gauge only up
        // to the next title's minimum, or down to the previous title's maximum, then loops with
        // the remainder until nothing is left or the top is reached.
        rank = m_playerResultInfoList[0].rank;
        title = paramManager.GetTitleRating(ratingPoint);
        var nextId = title.id + 1;
        titleNext = paramManager.GetTitle(nextId);
        var prevId = title.id - 1;
        var titlePrev = paramManager.GetTitle(prevId);
        var getPoint = m_ratingPoint[rank] - ratingPoint;

        while (true)
        {
            int get = getPoint;
            if (getPoint > 0)
            {
                // 昇格
                var max = ratingPoint + getPoint;
                // Splits the gain at the boundary. From 1150 toward 1260 with the next minimum at
                // 1200: max is clamped to 1200 and 60 is carried over. This pass animates 150 to
                // 200 of 200, and ratingPoint becomes 1200.
                getPoint = max - titleNext.min_rating;
                if (getPoint < 0)
                {
                    getPoint = 0;
                }

                if (max > titleNext.min_rating)
                {
                    max = titleNext.min_rating;
                }

                // これ以上昇格無い
                if (titleNext.id == 0)
                {
                    break;
                }

                minmax = titleNext.min_rating - title.min_rating;
                nowmax = ratingPoint - title.min_rating;
                float nextmax = max - title.min_rating;

                this.m_nextRatingPoint.text = nowmax + " / " + minmax;
                // Reaching this line means the next title exists, since the top title has already
                // left the loop.
                this.m_ratingGauge.width = nowmax * 550 / minmax;

                // ゲージカウントアップ
                duration = 1.0f;
                val = duration <= 0f ? 1f : 0f;
                while (val < 1f)
                {
                    val += UnityEngine.Time.deltaTime / duration;
                    var scale = Mathf.Lerp(nowmax, nextmax, val);
                    var rat = (int)Mathf.Lerp(nowmax, nextmax, val);
                    this.m_nextRatingPoint.text = rat + " / " + minmax;
                    // Scale is multiplied by the full width before the integer division, so
                    // fractional progress still moves the gauge.
                    this.m_ratingGauge.width = (int)(scale * RATING_GAUGE_W) / minmax;
                    if (val >= 1.0f)
                    {
                        break;
                    }
                    yield return null;
                }

                // Advances ratingPoint by the part used in this pass: get minus the carried
                // remainder.
                ratingPoint += get - getPoint;

                yield return new WaitForSeconds(0.1f);

                // 昇格した
                if (ratingPoint >= titleNext.min_rating)
                {
                    this.m_charaPanelObject.SetActive(false);
                    this.m_charaRatingObject.SetActive(false);
                    this.m_charaRankUpObject.SetActive(true);

					var initParam	= new SfxDefines.SFX_INIT_PARAM();
					initParam.sfxId	= 35900;
					initParam.generateMode = SfxDefines.GENERATE_MODE.ASSET_BUNDLE;

					initParam.pos	= new Vector3(0.0f, 0.0f, 0.0f);

					initParam.layerName = "UI";

					SfxManager mngSfx	= GameManager.GetInstance().GetSfxManager();
					SfxCtrl ctrlSfx		= mngSfx.GenerateSfx( initParam, null, null );

                    // 昇格表示           
                    this.m_rankUpTitle.spriteName = titleNext.emblem_resource_name;
                    // The user row's emblem changes to the new title as well.
                    this.m_rankEmblems[0].spriteName = titleNext.emblem_resource_name;

                    duration = 0.3f;
                    val = duration <= 0f ? 1f : 0f;
                    while (val < 1.0f)
                    {
                        val += UnityEngine.Time.deltaTime / duration;
                        var scale = Mathf.Lerp(0.0f, 1.0f, val);
                        this.m_rankUpTitle.gameObject.transform.localScale = new Vector3(scale, scale, scale);
                        if (val >= 1.0f)
                        {
                            break;
                        }
                        yield return null;
                    }

                    yield return new WaitForSeconds(3.0f);

                    ctrlSfx.RequestDestroy();

                    // 昇格表示を消す
                    this.m_charaPanelObject.SetActive(false);
                    this.m_charaRatingObject.SetActive(true);
                    this.m_charaRankUpObject.SetActive(false);

                    // Advances the title pair so that the next pass measures the carried-over gain
                    // against the new boundary. With the next minimum at 1500, the 60 carried in
                    // the example above animates 0 to 60 of 300 and then ends the loop.
                    title = titleNext;
                    titleNext = paramManager.GetTitle(title.id + 1);
                }
            }
            else if (getPoint < 0)
            {
                // Splits a loss at the previous title's maximum. From 1010 toward 960 with a title
                // minimum of 1000 and a previous maximum of 999: min is clamped to 999 and -39 is
                // carried over. The gauge goes from 10 to 0, since nextmax is clamped from -1, and
                // ratingPoint becomes 999.
                int min = ratingPoint + getPoint;
                getPoint = min - titlePrev.max_rating;
                if (getPoint > 0)
                {
                    getPoint = 0;
                }

                if ( min  < titlePrev.max_rating )
                { 
                     min  = titlePrev.max_rating;
                }

                minmax = titleNext.min_rating - title.min_rating;
                nowmax = ratingPoint - title.min_rating;
                float nextmax = min - title.min_rating;
                if (nextmax < 0)
                {
                    nextmax = 0;
                }
                // At the top title the text reads "0 / 0" and the gauge is full, as above.
                if (titleNext.id == 0)
                {
                    minmax = 0;
                    nowmax = 0;
                    nextmax = 0;
                }

                this.m_nextRatingPoint.text = nowmax + " / " + minmax;
                this.m_ratingGauge.width = minmax == 0 ? 550 : nowmax * 550 / minmax;

                duration = 1.0f;
                val = duration <= 0f ? 1f : 0f;
                while (val < 1f)
                {
                    val += UnityEngine.Time.deltaTime / duration;
                    var scale = Mathf.Lerp(nowmax, nextmax, val);
                    var rat = (int)Mathf.Lerp(nowmax, nextmax, val);
                    // Keeps the displayed count from going below zero while the gauge drops.
                    if (rat < 0)
                    {
                        rat = 0;
                    }
                    this.m_nextRatingPoint.text = rat + " / " + minmax;
                    this.m_ratingGauge.width = minmax == 0 ? 550 : (int)(scale * RATING_GAUGE_W) / minmax;
                    if (val >= 1.0f)
                    {
                        break;
                    }
                    yield return null;
                }
                ratingPoint += get - getPoint;

                // After reaching the previous maximum, the title is looked up again from the new
                // rating and its neighbours are refreshed before the remaining loss is animated.
                // There is no rank-down effect; only the user's emblem changes.
                if (ratingPoint <= titlePrev.max_rating)
                {
                    // 降格した
                    title = paramManager.GetTitleRating(ratingPoint);
                    titleNext = paramManager.GetTitle(title.id + 1);
                    titlePrev = paramManager.GetTitle(title.id - 1);

                    this.m_rankEmblems[0].spriteName = title.emblem_resource_name;
                }

                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                // A zero remainder ends the loop; this also covers a battle with no rating change
                // at all.
                break;
            }
        }

        yield return new WaitForSeconds(1.0f);

        if( battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL )
        {
            m_inputTimeLabel.gameObject.SetActive(true );
            m_inputTime.gameObject.SetActive( true );

            // 思考時間のアベレージとトータル
            int totalTrun   = battleData .GetActionTurnCount( userPlayerType );
            float totalTime = battleData .GetTotalActionTime( userPlayerType );
            float aveTime   =  totalTime ;
            // The average is the total time divided by the turn count, or the raw total when there
            // are no turns. For example, 45 seconds over 9 turns shows "5".
            if( totalTrun > 0 )
            {
                aveTime = aveTime / totalTrun;
            }
            m_inputTime.text = aveTime.ToString();
        } else {
            m_inputTimeLabel.gameObject.SetActive(false);
            m_inputTime.gameObject.SetActive( false );

        }

        // Shows the character panel before the final cut-in takes over.
        this.m_charaPanelObject.SetActive(true);
        this.m_charaRatingObject.SetActive(false);
        this.m_charaRankUpObject.SetActive(false);

        // The final cut-in's callback queues this object and the result camera for destruction and
        // runs the end callback. It then opens the main menu from the battle with the given scene
        // name, and calls BattleMenuComponent.ChangeScene once the menu is generated.
        BattleResultChangeTapComponent.StartCutIn( ()=>{
            GameObject.Destroy(base.gameObject);
            NGUITools.Destroy(cameraObject);
            NGUITools.Destroy(this.gameObject);

            if (this.m_callback != null)
            {
                this.m_callback();
            }

            var ss = GameManager.GetInstance().GetSceneManager();

            var mea = new MainMenuSceneAttribute();
            mea.onGeneratedAction = () =>
            {
                BattleMenuComponent.ChangeScene();
            };

            var lsa = new LoadSceneAttribute();
            lsa.callSceneName = "対戦後";
            lsa.mainmenuAttr = mea;
            
            ss.OpenMainMenuFromBattle(lsa);
        });

        yield return null;
    }

    private void _ViewDetail()
    {
        
    }

    private GameObject _CreateBackGround()
    {
        //背景を作ります
        UnityEngine.Object backgroundResource = Resources.Load("BackGround");
        // Returns null if the background prefab fails to load or to instantiate. Otherwise the
        // child "Texture", if present, gets the "BackGround/background_002" texture.
        if( backgroundResource == null )
        {
            return null;
        }

        GameObject backgroundObject = GameObject.Instantiate(backgroundResource, Vector3.zero, Quaternion.identity) as GameObject;
        if (backgroundObject == null)
        {
            return null;
        }
        var tra = backgroundObject.transform.FindChild("Texture");
        if (tra != null)
        {
            tra.GetComponent<UITexture>().mainTexture = Resources.Load<Texture2D>("BackGround/background_002");
        }
        return backgroundObject;
    }

    public void RequestDelete()
    {
        // Only sets the flag; Update performs the destruction on a later frame.
        this.m_isDelete = true;
    }
}
