/*
 * Starts a dungeon stage. GenerateScene passes the dungeon, the stage and the user's stage record
 * through a DungeonSceneAttribute, and Initialize stores them in DungeonMapManager and posts the
 * start request. The reply reaches _DungeonSetting, which loads user and stage data and keeps the
 * drop table minus recipes the user already owns. It then adds each floor's map in floor order,
 * queues the opening events, builds the party with BattleHeroBuilder and creates the camera and
 * UI. Other code reads the loaded item, collection and drop lists through the public getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DungeonSelectMenuDefines;

public class DungeonScene : SceneCtrl
{
    // データ参照用ローカル変数/
    private UserParam m_user;
    /// <summary>
    /// Filled by _DungeonSetting from the start reply.
    /// </summary>
    private List<UserDungeonItemParam> m_userDungeonItemList;
    private List<UserHeroParam> m_userHeroList;
    private List<UserWeaponParam> m_userWeaponList;
    private List<UserArmorParam> m_userArmorList;
    private List<DungeonStageFloorParam> m_dungeonStageFloorList;
    private List<TreasureItemRateParam> m_droppableTreasureItemRateList;
    private List<UserCollectionParam> m_userCollectionList;

    public DungeonScene()
    {

    }

    public List<UserCollectionParam> GetUserCollectionList()
    {
        return m_userCollectionList;
    }

    /// <summary>
    /// userDungeonStageParam is optional. When it is null, no user stage is recorded, and the
    /// tutorial checks here and in BattleHeroBuilder do not apply.
    /// </summary>
    public static void GenerateScene(DungeonParam dungeonParam, DungeonStageParam dungeonStageParam, UserDungeonStageParam userDungeonStageParam = null)
    {
        DungeonSceneAttribute attribute = new DungeonSceneAttribute();
        attribute.dungeonStage = dungeonStageParam;
        attribute.dungeonParam = dungeonParam;
        attribute.userDungeonStageParam = userDungeonStageParam;

        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        sceneManager.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_DUNGEON, attribute);
    }

    /// <summary>
    /// Sends the start request, then starts base initialization as its own coroutine. Scene setup
    /// happens later in the _DungeonSetting callback, and this coroutine ends after one frame.
    /// </summary>
    public override IEnumerator Initialize()
    {
        CoroutineManager coManager = GameManager.GetInstance().GetCoroutineManager();

        _RequestDeungeonStart();

        coManager.Coroutine(base.Initialize());

        yield return null;
    }

    public override void Update()
    {

    }

    public override void Dispose()
    {

    }

    /// <summary>
    /// The names, dungeon type and user stage are stored in DungeonMapManager before the request,
    /// and the reply handling reads the user stage and dungeon type back from it.
    /// </summary>
    void _RequestDeungeonStart()
    {
        GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData() as GameSystemData;
        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();

        DungeonSceneAttribute attribute = this.attribute as DungeonSceneAttribute;
        DungeonStageParam dungeonStage = attribute.dungeonStage;
        DungeonParam dungeon = attribute.dungeonParam;

        dungeonMapManager.SetStageParam(dungeonStage);
        dungeonMapManager.SetStageName(dungeonStage.name);
        dungeonMapManager.SetDungeonName(dungeon.name);
        dungeonMapManager.SetDungeonType(dungeon.dungeon_type);
        dungeonMapManager.SetUserStageParam(attribute.userDungeonStageParam);

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("session_id", systemData.GetSessionId());
        wwwForm.AddField("master_version", systemData.GetMasterVersion());
        
        wwwForm.AddField("dungeon_stage_id", dungeonStage.id);
        gameNetwork.RequestConnection("api/dungeon/start", wwwForm, _DungeonSetting);
    }

    /// <summary>
    /// Runs with the server's reply. Dungeon data is cleared before new values are written, and
    /// floors are generated before the heroes are built, because hero start positions come from the
    /// active map.
    /// </summary>
    void _DungeonSetting(string json)
    {
        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        BattleStateManager batStateManager = GameManager.GetInstance().GetBattleStateManager();
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData() as GameBattleData;
        BattleUIManager batUIManager = GameManager.GetInstance().GetBattleUIManager();
        GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData();
        GameDataManager dataManager = GameManager.GetInstance().GetGameDataManager();
        GameUserData userData = dataManager.GetUserData();

        batStateManager.DecisionDora();

        battleData.SetBattleType(GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON);

        dungeonData.Clear();

        Dictionary<string, object> deserializedData = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

       
            
        m_user = parameterManager.LoadParamByJSON<UserParam>(deserializedData, "user");
        m_userDungeonItemList = parameterManager.LoadParamListByJSON<UserDungeonItemParam>(deserializedData, "user_dungeon_item_list");
        m_userHeroList = parameterManager.LoadParamListByJSON<UserHeroParam>(deserializedData, "user_hero_list");
        m_userWeaponList = parameterManager.LoadParamListByJSON<UserWeaponParam>(deserializedData, "user_weapon_list");
        m_userArmorList = parameterManager.LoadParamListByJSON<UserArmorParam>(deserializedData, "user_armor_list");
        m_dungeonStageFloorList = parameterManager.LoadParamListByJSON<DungeonStageFloorParam>(deserializedData, "dungeon_stage_floor_list");
        // Sorted by floor_order so that floors are added in ascending order; for example, orders
        // 3, 1, 2 become 1, 2, 3.
        m_dungeonStageFloorList.Sort((x1, x2) => x1.floor_order.CompareTo(x2.floor_order));
        List<UserRecipeParam> userRecipeList = parameterManager.LoadParamListByJSON<UserRecipeParam>(deserializedData, "user_recipe_list");
        this.m_userCollectionList = parameterManager.LoadParamListByJSON<UserCollectionParam>(deserializedData, "user_collection_list");
        // Any converted lists are kept in this scene's fields. BattleHeroBuilder below runs its
        // own conversion from the raw JSON.
        if (dungeonMapManager.GetUserStageParam() != null && TutorialHelper.IsTutorial(dungeonMapManager.GetUserStageParam().dungeon_id, dungeonMapManager.GetUserStageParam().dungeon_stage_id))
        {
            //チュートリアルを設定する
            if (TutorialHelper.ConvertTutorialParam(ref m_userHeroList, ref m_userWeaponList, ref m_userArmorList))
            {
                
            }
        }
        // Built from this reply's recipe list and cached; GetDroppableTreasureItemRateList later
        // filters it by group.
        m_droppableTreasureItemRateList = this._FindDroppableTreasureItemRateList(userRecipeList);

        // Parsed from ToString, so a missing key throws KeyNotFoundException and a non-numeric
        // value throws FormatException.
        int continueNeedStone = int.Parse(deserializedData["dungeon_continue_need_magic_stone_num"].ToString());
        dungeonData.SetDungeonContinueNeedMagicStoneNum(continueNeedStone);

        userData.adContinuableCount = m_user.ad_continue_count;

        // ステージnオブジェクトのデータを解析する
        Dictionary<string, object> mapList = deserializedData.Get("map_list") as Dictionary<string, object>;
        // A reply without map_list logs an error, opens the error window that returns to title and
        // stops setup. The battle type, the cleared dungeon data and the loaded lists stay as
        // already set.
        if (mapList == null)
        {
            DebugLog.LogError(string.Format("マップJSONの解析に失敗しました。"));
            WindowUtility.GenerateToTitleErrorWindow();
            return;
        }

        foreach (DungeonStageFloorParam dungeonStageFloor in m_dungeonStageFloorList)
        {
            // Each floor's map is keyed by its floor_order as a string; for example, floor order 2
            // reads map_list["2"]. A missing floor aborts the same way and leaves the earlier
            // floors already added.
            Dictionary<string, object> floorMap = mapList.Get(dungeonStageFloor.floor_order.ToString()) as Dictionary<string, object>;

            if (floorMap == null)
            {
                DebugLog.LogError(string.Format("マップJSONの解析に失敗しました。"));
                WindowUtility.GenerateToTitleErrorWindow();
                return;
            }

            if (dungeonMapManager != null && battleData != null)
            {
                //マップ情報の取得
                dungeonMapManager.AddDungeonMapJson(floorMap);
                dungeonMapManager.AddDungeonStageFloor(dungeonStageFloor);
            }
        }

        dungeonMapManager.GenerateFloor();

        EventNode evtNode = null;

        //ステージ開始
        evtNode = new EventNode_StageStart();
        // Priorities 100 down to 95 set the relative order, in BattleStateManager, of stage start,
        // boss appearance, the entrance's second half, enemy analysis, tarot and battle start.
        evtNode.SetPriority(100);
        batStateManager.AddEvent(evtNode);

        //ボス出現演出
        BossCtrl bossCtrl = chrManager.GetBoss();
        // Checked after GenerateFloor; the boss appearance event is queued only if a boss exists
        // at that point.
        if (bossCtrl != null)
        {
            evtNode = new EventNode_BossAppearance();
            evtNode.SetChrHandle(bossCtrl.GetChrHandle());
            evtNode.SetPriority(99);
            batStateManager.AddEvent(evtNode);
        }

        //登場演出(後半)
        evtNode = new EventNode_CharaAppeared();
        evtNode.SetPriority(98);
        batStateManager.AddEvent(evtNode);

        //敵解析演出
        evtNode = new EventNode_EnemyAnalyze();
        evtNode.SetPriority(97);
        batStateManager.AddEvent(evtNode);

        //タロットぶんぶん演出
        evtNode = new EventNode_Tarot();
        evtNode.SetPriority(96);
        batStateManager.AddEvent(evtNode);

        //バトル開始
        evtNode = new EventNode_BattleStart();
        evtNode.SetPriority(95);
        batStateManager.AddEvent(evtNode);

        //チュートリアルイベント
        if (GameManager.GetInstance().GetDungeonMapManager().GetDungeonType() == (int)DUNGEON_TYPE.DUNGEON_TYPE_TUTORIAL)
        {
            // Added without SetPriority, so it keeps its default priority; the map manager's
            // tutorial state is then set to FLOAR_1.
            EventNode_TutorialFloor1 eventNode = new EventNode_TutorialFloor1();
            batStateManager.AddEvent(eventNode);
            GameManager.GetInstance().GetDungeonMapManager().tutotialState = DungeonMapManager.TUTORIAL_STATE.FLOAR_1;
        }


        // Passing true enables the builder's tutorial substitution. Heroes keep the PLAYER_1 start
        // points the builder gave them.
        BattleHeroBuilder builder = new BattleHeroBuilder();
        builder.Initialize(deserializedData, true);
        List<CharacterDefine.CHR_INIT_PARAM> chrInitParamList = builder.GenerateInitInfoList();

        for(int i = 0; i < chrInitParamList.Count; i++)
        {
            CharacterDefine.CHR_INIT_PARAM chrInitParam = chrInitParamList[i];

            // The leader is driven by ChrUIManipurator and both buddies by ChrAiManipurator.
            // Heroes typed HERO_TYPE_NONE are not generated.
            switch (chrInitParam.heroType)
            {
                case CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER:
                    chrInitParam.manipurator = new ChrUIManipurator();
                    chrManager.GeneratePlayerHero(chrInitParam);

                    break;
                case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1:

                case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2:
                    chrInitParam.manipurator = new ChrAiManipurator();
                    chrManager.GenerateBuddyHero(chrInitParam);

                    break;
            }
        }

        // Every created character starts hidden, and the camera is created but left inactive.
        List<CharacterCtrl> chrCtrlList = chrManager.GetChrList();
        foreach (CharacterCtrl chrCtrl in chrCtrlList)
        {
            chrCtrl.GetModelCtrl().SetVisible(false);
        }

        if (cameraManager != null)
        {
            cameraManager.GenerateDungeonCamera();
            cameraManager.SetActive(false);
        }

        if (batUIManager != null)
        {
            batUIManager.CreateDungeonUI();
        }

        if (batStateManager != null)
        {
            batStateManager.SetActiveState(true);
        }
    }

    /// <summary>
    /// Keeps every non-recipe entry, plus each recipe entry whose item_id is not among the user's
    /// recipe_ids. Example: a user who owns recipe 10, given entries for recipe 10, recipe 11 and a
    /// non-recipe item, keeps recipe 11 and the item.
    /// </summary>
    private List<TreasureItemRateParam> _FindDroppableTreasureItemRateList(List<UserRecipeParam> userRecipeList)
    {
        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
        List<TreasureItemRateParam> dropTreasureItemRateList = parameterManager.GetTreasureItemRateParamList();
        return dropTreasureItemRateList.FindAll(x => 
        {
            if (x.treasure_item_type == (int)DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_RECIPE)
            {
                return !userRecipeList.Exists(r => r.recipe_id == x.item_id);
            }
            return true;
        });
    }

    //ドロップアイテム情報リストを取得する
    public List<UserDungeonItemParam> GetUserDungeonItemList()
    {
        return m_userDungeonItemList;
    }

    //ドロップアイテム情報リストを取得する
    public List<TreasureItemRateParam> GetDroppableTreasureItemRateList(int groupId)
    {
        // Returns a new list of the cached entries with the given group_id; the list is empty when
        // none match.
        return m_droppableTreasureItemRateList.FindAll(x => x.group_id == groupId);
    }

    /// <summary>
    /// This scene accepts multi-touch.
    /// </summary>
    public override bool IsMultiTouch()
    {
        return true;
    }
}
