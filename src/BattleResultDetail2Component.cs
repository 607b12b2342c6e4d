/*
 * Shows a per-hero points table for one player after a battle, split into pages of three point
 * columns. StartCutIn loads and instantiates the prefab, stores the end callback and calls
 * Initialize. Initialize sets up the player line and starts _UpdateEffect. That coroutine ranks
 * the three heroes into the character rows and builds the ordered column list, then _UpdatePoint
 * fills the current page. m_labelInfoList and m_currentPage are shared between the coroutine and
 * _UpdatePoint, so the coroutine must run first. Next removes the table, runs the stored callback
 * and opens the main menu.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BattleResultDetail2Component : MonoBehaviour
{
    // 隣接キルポイント
    private const int KILL_COUNT_POINT_ID = -3;
    // 生存ポイントポイント
    private const int ALIVE_POINT_ID = -2;
    // 与ダメポイント
    private const int ATTACK_DAMAGE_POINT_ID = -1;

    /// <summary>
    /// Assigned by StartCutIn from GetComponent once instantiation succeeds, so a prefab without
    /// this component leaves it null; it is never cleared here, so GetInstance returns whatever the
    /// last such call found.
    /// </summary>
    private static BattleResultDetail2Component _instance = null;

    struct PLAYER_RESULT_INFO
    {
        public int point;
        public CharacterDefine.PLAYER_TYPE playerType;
        public string name;

        public PLAYER_RESULT_INFO(int point, CharacterDefine.PLAYER_TYPE playerType, string name)
        {
            this.point = point;
            this.playerType = playerType;
            this.name = name;
        }
    }

    /// <summary>
    /// Used by _UpdateEffect to rank the three heroes before they are given to rows; only point and
    /// heroType are filled there.
    /// </summary>
    struct CHR_RESULT_INFO
    {
        public int point;
        public CharacterDefine.PLAYER_TYPE playerType;
        public CharacterDefine.HERO_TYPE heroType;

        public CHR_RESULT_INFO(int point, CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
        {
            this.point = point;
            this.playerType = playerType;
            this.heroType = heroType;
        }
    }

    /// <summary>
    /// One point column. battlePointParamId is either one of the three negative IDs above or a
    /// BattlePointParam id; label is set only for the BattlePointParam entries.
    /// </summary>
    struct LABEL_INFO
    {
        public int battlePointParamId;
        public string label;
    }

    // プレイヤー
    [SerializeField]
    private BattleResultDetailLineComponent m_member;

    // キャラクター表示オブジェクト
    [SerializeField]
    private BattleResultDetailChrLineComponent[] m_chrList;

    // 入力時間ラベル
    [SerializeField]
    private UILabel m_inputTime;

    /// <summary>
    /// Set only by Initialize(comp) and returned by GetParent; null when the table was created
    /// through StartCutIn.
    /// </summary>
    private BattleResultDetailLineComponent m_parent;

    /// <summary>
    /// Column order for every page: page n shows entries 3n, 3n+1 and 3n+2.
    /// </summary>
    private List<LABEL_INFO> m_labelInfoList;

    /// <summary>
    /// Stays -1 until _UpdateEffect sets it to 0; _UpdatePoint clamps it back into range before
    /// reading columns.
    /// </summary>
    private int m_currentPage = -1;

    /// <summary>
    /// Run by Next after the table is destroyed; StartCutIn calls the action itself instead when
    /// the cut-in cannot be created.
    /// </summary>
    private Action m_callback;


    /// <summary>
    /// Checked in Update, so RequestDelete destroys the object on the next frame rather than during
    /// the caller's code.
    /// </summary>
    private bool m_isDelete = false;


    /// <summary>
    /// Each of the three failure paths (prefab missing, instance not a GameObject, component
    /// missing) calls act at once so the caller's flow is not left waiting; on success act is
    /// stored and runs only when Next is called.
    /// </summary>
    public static void StartCutIn(Action act)
    {
        // プレハブファイルの読み込み
        UnityEngine.Object obj = Resources.Load("Cutin/BattleResultDetail/BattleResultDetail2");

        if (obj == null)
        {
            if (act != null)
            {
                act();
            }

            return;
        }

        // プレハブの生成
        GameObject cutObj = Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;

        if (cutObj == null)
        {
            if (act != null)
            {
                act();
            }

            return;
        }

        _instance = cutObj.GetComponent<BattleResultDetail2Component>();

        if (_instance == null)
        {
            if (act != null)
            {
                act();
            }

            return;
        }
        // The callback is stored before Initialize so it is already in place while the coroutine
        // runs.
        _instance.SetEndCallback(act);
        _instance.Initialize();

        return;
    }


    public static BattleResultDetail2Component GetInstance()
    {
        return _instance;
    }

    public void SetEndCallback(Action act)
    {
        m_callback = act;
    }



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared after Destroy so the call is not repeated in the frames before the
        // object is gone.
        if (m_isDelete == true)
        {
            UnityEngine.Object.Destroy(this.gameObject);
            m_isDelete = false;
        }
    }


    /// <summary>
    /// Does not initialize m_member, so m_member must already carry a player type, because
    /// _UpdateEffect reads it.
    /// </summary>
    public void Initialize(BattleResultDetailLineComponent comp)
    {
        m_parent = comp;

        StartCoroutine (_UpdateEffect ());
    }

    /// <summary>
    /// m_member is initialized with the battle's player type before the coroutine starts, because
    /// the coroutine and _UpdatePoint read that type from m_member.
    /// </summary>
    public void Initialize()
    {
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();

        CharacterDefine.PLAYER_TYPE topPlayer = battleData.GetPlayerType();

        m_member.Initialize(null, topPlayer, true);

        StartCoroutine (_UpdateEffect ());
    }

    /// <summary>
    /// All the work runs in the same frame as StartCoroutine, up to the final yield; the coroutine
    /// then ends on the next frame.
    /// </summary>
    private IEnumerator _UpdateEffect()
    {
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

        List<CHR_RESULT_INFO> heroResultInfoList = new List<CHR_RESULT_INFO>();

        // The loop casts i + 1 to HERO_TYPE, so it visits enum values 1, 2 and 3.
        for (int i = 0; i < 3; i++)
        {
            CHR_RESULT_INFO info = new CHR_RESULT_INFO();

            CharacterDefine.HERO_TYPE heroType = (CharacterDefine.HERO_TYPE)(i + 1);

            // The rank value is the hero's battle point plus the damage it dealt.
            info.point = battleData.GetHeroBattlePoint(m_member.GetPlayerType(), heroType);

            // 現在プレイ中のキャラクター情報を取得
            CharacterCtrl ctrl = chrManager.GetHeroAsChar(m_member.GetPlayerType(), heroType);

            // やられてたらダメージを無視
            if (ctrl != null)
            {
                ChrActionProperties actionProperties = ctrl.GetActionProperties();
                //  与ダメポイント
                actionProperties = ctrl.GetActionProperties();
                info.point += actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_ATTACK_DAMAGE);
            }
            else
            {
                // A hero with no CharacterCtrl gets -1, which replaces its battle point. Any hero
                // with a non-negative total therefore ranks above it; for example, totals 120, -1
                // and 40 give the row order 120, 40, -1.
                info.point = -1;
            }
            info.heroType = heroType;

            heroResultInfoList.Add (info);
        }

        // Sorts by point, highest first. List.Sort is not stable, so heroes with equal points may
        // come out in either order.
        heroResultInfoList.Sort((a, b) => {
            return b.point - a.point;
        });

        m_labelInfoList = new List<LABEL_INFO>();

        List<BattlePointParam> pointList = paramManager.GetBattlePointParamList();

        // The three fixed columns are added first, so page 0 always shows kill, alive and damage;
        // their label stays null.
        LABEL_INFO label = new LABEL_INFO();
        label.battlePointParamId = KILL_COUNT_POINT_ID;
        m_labelInfoList.Add(label);

        label = new LABEL_INFO();
        label.battlePointParamId = ALIVE_POINT_ID;
        m_labelInfoList.Add(label);

        label = new LABEL_INFO();
        label.battlePointParamId = ATTACK_DAMAGE_POINT_ID;
        m_labelInfoList.Add(label);

        // Sorts the parameter list itself by id, highest first, and appends those entries after
        // the fixed three. With four parameters the list has seven entries, giving pages of 3, 3
        // and 1 columns.
        pointList.Sort((a, b) => {
            return b.id - a.id;
        });

        foreach (var param in pointList)
        {
            label = new LABEL_INFO();
            label.battlePointParamId = param.id;
            label.label = param.name;
            m_labelInfoList.Add(label);
        }

        // 行の番号
        m_chrList[0].Initialize(m_member.GetPlayerType(), heroResultInfoList[0].heroType);
        // Rows take heroes in rank order, so m_chrList needs at least three entries and row 0
        // holds the highest total.
        m_chrList[1].Initialize(m_member.GetPlayerType(), heroResultInfoList[1].heroType);
        m_chrList[2].Initialize(m_member.GetPlayerType(), heroResultInfoList[2].heroType);

        m_currentPage = 0;

        // _UpdatePoint needs both m_labelInfoList and m_currentPage, so it runs only after they
        // are set.
        _UpdatePoint();

        yield return null;


    }

    /// <summary>
    /// Fills the current page's three columns for m_member and for every character row, hiding
    /// columns that have no entry.
    /// </summary>
    void _UpdatePoint()
    {
        CharacterDefine.PLAYER_TYPE playerType = m_member.GetPlayerType();
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>> battlePoint = battleData.GetBattlePointDictionary(playerType);
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

        // Raises a negative page to 0; because it only adds one, it reaches 0 only from -1.
        if (m_currentPage < 0)
        {
            m_currentPage++;
        }

        // Steps back one page only when the page start lies past the list. With 6 entries, page 2
        // starts at 6, which is not past the end, so the page stays and all three columns are
        // hidden.
        if (m_labelInfoList.Count < m_currentPage * 3)
        {
            m_currentPage--;
        }

        // ポイントのラベルを入れ替える
        if (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL)
        {
            // オンライン対戦
            m_inputTime.gameObject.SetActive(true);

            // 通常対戦
            int inputNum = battleData.GetActionTurnCount(playerType);
             // Average input time is the total action time divided by the turn count; with zero
             // turns the raw total is shown. For example, 12 seconds over 4 turns shows 3.
             float time = battleData.GetTotalActionTime(playerType);
             float frameNum = time;
             if (inputNum > 0)
             {
                 frameNum /= inputNum;
             }
             m_inputTime.text = "平均入力時間　：　" + frameNum.ToString() + "秒";
        }
        else
        {
            // ゲーム終了画面を出すタイミングで画面が崩れるので非表示にする
            m_inputTime.gameObject.SetActive(false);
        }

        // Collects up to three column IDs for the current page, stopping at the end of the list.
        List<int> battlePointParamIdList = new List<int>();

        for (int i = 0; i < 3; i++)
        {
            if (m_currentPage * 3 + i < m_labelInfoList.Count)
            {
                battlePointParamIdList.Add (m_labelInfoList [m_currentPage * 3 + i].battlePointParamId);
            }
        }

        for (int i = 0; i < 3; i++)
        {
            if (i < battlePointParamIdList.Count)
            {
                m_member.SetNumVisible(i, true);

                foreach (var chr in m_chrList)
                {
                    chr.SetNumVisible(i, true);
                }

                int battlePointParamId = battlePointParamIdList[i];

                // Both values start at zero for every column, so they stay zero when the battle
                // point dictionary is null.
                int playerPointNum = 0;
                int[] chrPointNumList = new int[m_chrList.Length];

                if (battlePoint != null)
                {
                    // Kill column: the player total adds the adjacent-kill value of the player,
                    // buddy 1 and buddy 2, with a missing hero or key counting as 0.
                    if (battlePointParamId == KILL_COUNT_POINT_ID)
                    {
                        // プレイヤーの合計数を最初に集計
                        playerPointNum += battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER][BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL] : 0;
                        playerPointNum += battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1][BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL] : 0;
                        playerPointNum += battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2][BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL] : 0;
                    }
                    else if (battlePointParamId == ALIVE_POINT_ID)
                    {
                        // プレイヤーの合計数を最初に集計
                        playerPointNum += battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_ALISA) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER][BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_ALISA] : 0;
                        // For the alive column, the player hero is read under
                        // ID_ALIVE_WHEN_FINISHED_BATTLE_ALISA and the buddies under
                        // ID_ALIVE_WHEN_FINISHED_BATTLE_BADY.
                        playerPointNum += battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_BADY) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1][BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_BADY] : 0;
                        playerPointNum += battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_BADY) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2][BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_BADY] : 0;
                   }
                    else if (battlePointParamId == ATTACK_DAMAGE_POINT_ID)
                    {
                        // プレイヤーの合計数を最初に集計
                        List<CharacterCtrl> playerHeroList = chrManager.GetMatchPlayerTypeList(playerType);
                        // Damage comes from the live characters matched to the player type, not
                        // from the battle point dictionary, so a character missing from that list
                        // adds nothing.
                        foreach (var chrCtrl in playerHeroList)
                        {
                            ChrActionProperties actionProperties = chrCtrl.GetActionProperties();
                            //  与ダメポイント
                            actionProperties = chrCtrl.GetActionProperties();
                            playerPointNum += actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_ATTACK_DAMAGE);
                        }
                    }
                    else
                    {
                        // プレイヤーの合計数を最初に集計
                        playerPointNum += battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER].ContainsKey((BattlePointIdDefines.BATTLE_POINT_ID)battlePointParamId) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER][(BattlePointIdDefines.BATTLE_POINT_ID)battlePointParamId] : 0;
                        // Other columns cast the parameter id to BATTLE_POINT_ID and sum that key
                        // over the three heroes.
                        playerPointNum += battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1].ContainsKey((BattlePointIdDefines.BATTLE_POINT_ID)battlePointParamId) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1][(BattlePointIdDefines.BATTLE_POINT_ID)battlePointParamId] : 0;
                        playerPointNum += battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2].ContainsKey((BattlePointIdDefines.BATTLE_POINT_ID)battlePointParamId) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2][(BattlePointIdDefines.BATTLE_POINT_ID)battlePointParamId] : 0;
                    }

                    for (int j = 0; j < m_chrList.Length; j++)
                    {
                        BattleResultDetailChrLineComponent chr = m_chrList[j];

                        // Per-row values use each row's hero type with the same keys as the player
                        // total above.
                        if (battlePointParamId == KILL_COUNT_POINT_ID)
                        {
                            // 隣接キル
                            chrPointNumList[j] = battlePoint.ContainsKey(chr.GetHeroType()) && battlePoint[chr.GetHeroType()].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL) ? battlePoint[chr.GetHeroType()][BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL] : 0;
                       }
                        else if (battlePointParamId == ALIVE_POINT_ID)
                        {
                            // The key depends on the row's hero: the player hero uses the ALISA
                            // key and any other hero uses the BADY key.
                            if (chr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
                            {
                                chrPointNumList[j] = battlePoint.ContainsKey(CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) && battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_ALISA) ? battlePoint[CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER][BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_ALISA] : 0;
                            }
                            else
                            {
                                chrPointNumList[j] = battlePoint.ContainsKey(chr.GetHeroType()) && battlePoint[chr.GetHeroType()].ContainsKey(BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_BADY) ? battlePoint[chr.GetHeroType()][BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_BADY] : 0;
                            }
                        }
                        else if (battlePointParamId == ATTACK_DAMAGE_POINT_ID)
                        {
                            // 現在プレイ中のキャラクター情報を取得
                            CharacterCtrl ctrl = chrManager.GetHeroAsChar(playerType, chr.GetHeroType());

                            // やられてたらダメージを無視
                            if (ctrl != null)
                            {
                                // When the hero has no CharacterCtrl, the row's damage stays 0.
                                ChrActionProperties actionProperties = ctrl.GetActionProperties();
                                //  与ダメポイント
                                actionProperties = ctrl.GetActionProperties();
                                chrPointNumList[j] = actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_ATTACK_DAMAGE);
                            }
                        }
                        else
                        {
                            // The array entry is still 0 here, so += just stores the looked-up
                            // value.
                            chrPointNumList[j] += battlePoint.ContainsKey(chr.GetHeroType()) && battlePoint[chr.GetHeroType()].ContainsKey((BattlePointIdDefines.BATTLE_POINT_ID)battlePointParamId) ? battlePoint[chr.GetHeroType()][(BattlePointIdDefines.BATTLE_POINT_ID)battlePointParamId] : 0;
                        }
                    }
                }

                // Values are written even when the dictionary is null, so the column shows zeros
                // rather than old numbers.
                m_member.SetNum(i, playerPointNum);

                for (int j = 0; j < chrPointNumList.Length; j++)
                {
                    m_chrList[j].SetNum(i, chrPointNumList[j]);
                }
            }
            else
            {
                // Unused columns are hidden on the player line and on every row so the page stays
                // aligned.
                m_member.SetNumVisible(i, false);
                foreach (var line in m_chrList)
                {
                    line.SetNumVisible(i, false);
                }
            }
        }
    }

    public BattleResultDetailLineComponent GetParent()
    {
        return m_parent;
    }

    ////////////////////
    // ページャーへの操作処理
    ////////////////////

    public void Prev()
    {
    }

    /// <summary>
    /// Sets the delete flag, destroys the object, runs the stored callback and opens the main menu.
    /// When the table came from BattleResultDetailBackComponent, that callback removes the
    /// background.
    /// </summary>
    public void Next()
    {
        m_isDelete = true;
        NGUITools.Destroy(this.gameObject);

        if (m_callback != null)
        {
            m_callback();
        }

        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        LoadSceneAttribute loadSceneAttribute = new LoadSceneAttribute();
        loadSceneAttribute.callSceneName = "対戦後";
        sceneManager.OpenMainMenuFromBattle(loadSceneAttribute);
    }

    /// <summary>
    /// Only sets the flag; Update does the destroy on the next frame.
    /// </summary>
    public void RequestDelete()
    {
        m_isDelete = true;
    }
}
