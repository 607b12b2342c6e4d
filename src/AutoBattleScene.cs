/*
 * Starts the automatic battle scene. GenerateScene puts the stage into an AutoBattleSceneAttribute
 * and asks SceneManager for the auto-battle scene type, and Initialize then sends the matching
 * request to the server. The reply reaches _AutoBattleSetting, which builds the floor from the
 * JSON and maps each user's action order to a player slot. It then builds each user's heroes
 * through BattleHeroBuilder and places them at that slot's start positions under AI control. Last,
 * it creates the camera and UI and queues the opening battle events. Nearly all state lives in
 * GameManager's shared managers, not in this class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoBattleScene : SceneCtrl
{
    public AutoBattleScene()
    {

    }

    /// <summary>
    /// The stage and dungeon are handed to SceneManager only inside the attribute; Initialize reads
    /// the stage back from this.attribute.
    /// </summary>
    public static void GenerateScene(DungeonStageParam dungeonStageParam, DungeonParam dungeonParam)
    {
        AutoBattleSceneAttribute attribute = new AutoBattleSceneAttribute();
        attribute.dungeonStage = dungeonStageParam;
        attribute.dungeonParam = dungeonParam;

        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        sceneManager.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_AUTO_BATTLE, attribute);
    }

    /// <summary>
    /// Returns null when the current scene is not an AutoBattleScene, because of the as-cast.
    /// </summary>
    public static AutoBattleScene GetInstance()
    {
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        return sceneManager.GetScene() as AutoBattleScene;
    }
    /// <summary>
    /// The server request goes out first, and then base initialization starts as its own coroutine.
    /// Battle setup therefore happens later in the network callback, not inside this coroutine,
    /// which ends after one frame.
    /// </summary>
    public override IEnumerator Initialize()
    {
        CoroutineManager coManager = GameManager.GetInstance().GetCoroutineManager();
        _RequestAutoBattleStart();
        
        coManager.Coroutine(base.Initialize());
        yield return null;
    }

    public override void Update()
    {
     
    }

    
    public void SceneChange()
    {
       
    }

    

    /// <summary>
    /// Reads the stage from the attribute built in GenerateScene and stores it in DungeonMapManager
    /// before the request is sent. The as-cast yields null for any other attribute type, and the
    /// following line would then throw.
    /// </summary>
    void _RequestAutoBattleStart()
    {
        GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData() as GameSystemData;
        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        
        AutoBattleSceneAttribute attribute = this.attribute as AutoBattleSceneAttribute;
        DungeonStageParam dungeonStage = attribute.dungeonStage;
        
        dungeonMapManager.SetStageParam(dungeonStage);
        dungeonMapManager.SetStageName(dungeonStage.name);

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("session_id", systemData.GetSessionId());
        wwwForm.AddField("master_version", systemData.GetMasterVersion());
        
        // _AutoBattleSetting is passed as the callback that receives the response JSON for this
        // stage id.
        wwwForm.AddField("dungeon_stage_id", dungeonStage.id);
        gameNetwork.RequestConnection("api/online/matching/auto_battle", wwwForm, _AutoBattleSetting);
    }

    /// <summary>
    /// Order matters here. The floor is generated before the heroes because their start positions
    /// are read from the active map. Characters are created before they are hidden and before
    /// camera, UI and events are set up.
    /// </summary>
    void _AutoBattleSetting(string json)
    {

        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        BattleStateManager batStateManager = GameManager.GetInstance().GetBattleStateManager();
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData() as GameBattleData;
        BattleUIManager batUIManager = GameManager.GetInstance().GetBattleUIManager();

        batStateManager.DecisionDora();

        battleData.SetBattleType(GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO);
        chrManager.Reload();

        batStateManager.SetBattle(true);

        // The same json is parsed here and also handed raw to AddOnlineMatchingJson below; the
        // cast gives null if the top level is not a JSON object.
        Dictionary<string, object> deserializedData = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        if (dungeonMapManager != null && battleData != null)
        {
            //マップ情報の取得
            dungeonMapManager.AddOnlineMatchingJson(json);
            dungeonMapManager.GenerateFloor();
        }
        // Both maps are keyed by user id. For an entry {user_id: "1001", order: 2, rating: 1500},
        // rankList[1001] = 2 and ptList[1001] = 1500. Values are parsed from ToString, so a
        // missing key throws KeyNotFoundException, a non-numeric value throws FormatException, and
        // a repeated user id keeps its last entry.
        Dictionary<long, int> rankList = new Dictionary<long,int>();
        Dictionary<long, int> ptList = new Dictionary<long,int>();

        List<object> orderList = deserializedData["action_order_list"] as List<object>;
        foreach(object obj in orderList)
        {
            Dictionary<string, object> valueList = obj as Dictionary<string, object>;
            long userId = long.Parse(valueList["user_id"].ToString());
            int order = int.Parse(valueList["order"].ToString());
            int rating = int.Parse(valueList["rating"].ToString());
            rankList[userId] = order;
            ptList[userId] = rating;
        }

        // Each value of user_data_list is one user's data block and becomes that user's heroes;
        // the key itself is not read.
        Dictionary<string, object> heroDataList = deserializedData["user_data_list"] as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> heroDataEntry in heroDataList)
        {
            Dictionary<string, object> jsonObject = heroDataEntry.Value as Dictionary<string, object>;

            BattleHeroBuilder builder = new BattleHeroBuilder();
            builder.Initialize(jsonObject);

            List<CharacterDefine.CHR_INIT_PARAM> heroDataArray = builder.GenerateInitInfoList();

            // Only orders 1 to 4 pick a slot and record name, user id, rating and a title of 0 for
            // it. Any other order keeps PLAYER_1 and records none of these. Example: order 2 gives
            // PLAYER_2 and stores ptList[user.id] as PLAYER_2's rating.
            CharacterDefine.PLAYER_TYPE playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;

            UserParam user = builder.GetUserParam();

            switch (rankList.Get(user.id))
            {
                case 1:
                    playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
                    battleData.SetUserName(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, user.name);
                    battleData.SetPlayerTypeByUserId(playerType, user.id);
                    battleData.SetRatingPoint(playerType, ptList[user.id]);
                    battleData.SetTournamentTitle(playerType, 0);
                    break;
                case 2:
                    playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2;
                    battleData.SetUserName(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2, user.name);
                    battleData.SetPlayerTypeByUserId(playerType, user.id);
                    battleData.SetRatingPoint(playerType, ptList[user.id]);
                    battleData.SetTournamentTitle(playerType, 0);
                    break;
                case 3:
                    playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3;
                    battleData.SetUserName(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3, user.name);
                    battleData.SetPlayerTypeByUserId(playerType, user.id);
                    battleData.SetRatingPoint(playerType, ptList[user.id]);
                    battleData.SetTournamentTitle(playerType, 0);
                    break;
                case 4:
                    playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4;
                    battleData.SetUserName(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4, user.name);
                    battleData.SetPlayerTypeByUserId(playerType, user.id);
                    battleData.SetRatingPoint(playerType, ptList[user.id]);
                    battleData.SetTournamentTitle(playerType, 0);
                    break;
                default:

                    break;

            }
            
            // Runs for every user, including one whose order fell through to the default slot.
            battleData.SetIsPromotedTitleInNextVictory(playerType, builder.IsPromotedTitleInNextVictory());

            DungeonMapCtrl mapCtrl = dungeonMapManager.GetActiveMap();

            // The builder placed every hero at PLAYER_1's start points, so each hero is moved here
            // to its actual slot's start position and direction. A map point (3, 5) becomes the
            // world position (3, 0, 5): map y is world z, and height is 0.
            for (int i = 0; i < heroDataArray.Count; i++)
            {
                CharacterDefine.CHR_INIT_PARAM heroData = heroDataArray[i];

                heroData.playerType = playerType;

                Vector2 pos = mapCtrl.GetHeroStartPos(playerType, heroData.heroType);
                CharacterDefine.CHR_DIRECTION_TYPE dirType = mapCtrl.GetHeroStartDirType(playerType, heroData.heroType);
                Quaternion quaternion = ChrUtilities.ChrUtility.ConvertToQuaternion(dirType);

                heroData.position = new Vector3(pos.x, 0.0f, pos.y);
                heroData.rotation = quaternion;

                // Every leader is AI-driven in auto battle, including the local user's. A hero
                // typed HERO_TYPE_NONE, meaning it is in no party slot, matches no case and is not
                // generated.
                switch (heroData.heroType)
                {
                    case CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER:
                        heroData.manipurator = new ChrAiManipurator();
                        
                        // Records which slot belongs to the local user by matching the logged-in
                        // user id.
                        if (battleData.GetUserId() == user.id)
                        {
                            battleData.SetPlayerType(playerType);
                        }
                        
                        chrManager.GeneratePlayerHero(heroData);
                        
                        break;
                    case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1:
                        
                    case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2:
                        
                        chrManager.GenerateBuddyHero(heroData);
                        
                        break;
                }

                heroDataArray[i] = heroData;
            }
        }

        // Every character created so far starts with its model hidden.
        List<CharacterCtrl> chrCtrlList = chrManager.GetChrList();
        foreach(CharacterCtrl chrCtrl in chrCtrlList)
        {
            chrCtrl.GetModelCtrl().SetVisible(false);
        }

        if (cameraManager != null)
        {
            cameraManager.GenerateDungeonCamera();
        }

        if (batUIManager != null)
        {
            batUIManager.CreateBattleUI();
        }

        // Priorities 102, 101, 97 and 95 set the relative order, in BattleStateManager, of the
        // entrance effect's second half, the battle start effect, the tarot effect and the battle
        // start.
        if (batStateManager != null)
        {
            batStateManager.SetActiveState(true);

            EventNode evtNode = null;

            //登場演出(後半)
            evtNode = new EventNode_CharaAppeared();
            evtNode.SetPriority(102);
            batStateManager.AddEvent(evtNode);

            //バトル開始演出
            evtNode = new EventNode_BattleStartProduction();
            evtNode.SetPriority(101);
            batStateManager.AddEvent(evtNode);

            //タロットぶんぶん演出
            evtNode = new EventNode_Tarot();
            evtNode.SetPriority(97);
            batStateManager.AddEvent(evtNode);

            //バトル開始
            evtNode = new EventNode_BattleStart();
            evtNode.SetPriority(95);
            batStateManager.AddEvent(evtNode);

        }
    }

    /// <summary>
    /// This scene accepts multi-touch.
    /// </summary>
    public override bool IsMultiTouch()
    {
        return true;
    }
}
