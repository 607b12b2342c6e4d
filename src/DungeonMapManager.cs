/*
 * Holds a dungeon's floors as two lists kept in step, map JSON dictionaries and floor parameters,
 * indexed by the 0-based m_currentFloor. GenerateFloor builds a DungeonMapCtrl for the current
 * floor, adds it to m_dungeonMapList and makes it the active map. NextFloorGenerate disposes the
 * current map, clears objects and enemies, moves up one floor, then places player 1's party at the
 * new start positions. DestroyAll clears maps, lists, the jail key and the floor count. It also
 * tracks stage data, the jail key flag and a tutorial state.
 */
using MiniJSON;
using System.Collections.Generic;

using UnityEngine;
using CharacterDefine;

//************************************************************************************************
// DungeonMapManager
//************************************************************************************************
public class DungeonMapManager
{
    public enum TUTORIAL_STATE
    {
        NONE,
        FLOAR_1,
        FLOAR_2,
        FLOAR_3
    }

    private DungeonMapObjectManager m_objManager;

    // リスト
    private List<DungeonMapCtrl> m_dungeonMapList = new List<DungeonMapCtrl>();

    // リスト
    private List<Dictionary< string, object>> m_dungeonMapJsonList = new List<Dictionary<string, object>>();

    /// <summary>
    /// Floor parameters, filled in step with m_dungeonMapJsonList so one index selects both.
    /// </summary>
    private List<DungeonStageFloorParam> m_dungeonStageFloorParamList = new List<DungeonStageFloorParam>();

    private DungeonMapCtrl m_activeMap;

    /// <summary>
    /// 0-based index into the lists above.
    /// </summary>
    private int m_currentFloor;

    private DungeonStageParam m_stageParam;

    private UserDungeonStageParam m_userStageParam;

    /// <summary>
    /// Set by RceiveJailKey, cleared by UseJailKey and DestroyAll; the dungeon UI is updated to
    /// match.
    /// </summary>
    private bool m_isRceiveJailKey;

    private string m_dungeonName;

    private string m_stageName;

    private int m_dungeonType;
    TUTORIAL_STATE m_tutorialState;

    public TUTORIAL_STATE tutotialState
    {
        get { return m_tutorialState; }
        set { m_tutorialState = value; }
    }
    //============================================================
    // 静的インスタンスを取得
    //============================================================
    public static DungeonMapManager GetInstance()
    {
        return GameManager.GetInstance().GetDungeonMapManager();
    }

    //============================================================
    // 初期化処理
    //============================================================
    public void Initialize()
    {
        // Initialize resets the tutorial state and builds and initializes a fresh object manager.
        tutotialState = TUTORIAL_STATE.NONE;
        m_objManager = new DungeonMapObjectManager();

        if (m_objManager != null)
        {
            m_objManager.Initialize();
        }

    }

    //============================================================
    // 更新処理
    //============================================================
    public void Update()
    {
        if (m_objManager != null)
        {
            m_objManager.Update();
        }

        foreach(var map in m_dungeonMapList)
        {
            map.Update();
        }
    }

    //============================================================
    // 全て破棄
    //============================================================
    public void DestroyAll()
    {
        // Objects are cleared through GameManager's object manager, not m_objManager.
        var mapObjManager = GameManager.GetInstance().GetDungeonMapObjectManager();

        mapObjManager.AllDestroy();

        for(int i = 0; i < m_dungeonMapList.Count; i++)
        {
            DungeonMapCtrl map = m_dungeonMapList[i];

            if (map != null)
            {
                // Removes each non-null map after disposing it; i-- keeps the loop from skipping
                // the entry that shifts into slot i.
                m_dungeonMapList[i].Dispose();
                m_dungeonMapList[i] = null;
                m_dungeonMapList.RemoveAt(i);
                i--;
            }
        }

        m_activeMap = null;
        m_dungeonMapJsonList.Clear();
        m_dungeonStageFloorParamList.Clear();
        m_isRceiveJailKey = false;
        m_currentFloor = 0;

        //背景を消す
        GameObject objBack = GameObject.Find("BackGround");
        if (objBack != null)
        {
            GameObject objTexture = objBack.FindDeep("Texture", true);
            if (objTexture != null)
            {
                UITexture back = objTexture.GetComponent<UITexture>();
                if (back != null)
                {
                    back.mainTexture = null;
                }
            }
        }

    }

    //============================================================
    // 次のフロアをリクエスト
    //============================================================
    public void RequestNextFloor()
    {
        var stateManager = GameManager.GetInstance().GetBattleStateManager();

        // Closes the current window, then queues an EventNode_NextFloor on the battle state
        // manager instead of building the floor here.
        WindowManager.GetInstance().CloseCurrentWindow();

        var eventNode = new EventNode_NextFloor();
        stateManager.AddEvent(eventNode);
    }
    //============================================================
    // ダンジョン名を設定
    //============================================================
    public void SetDungeonName(string name)
    {
        m_dungeonName = name;
    }

    //============================================================
    // ダンジョン名を取得
    //============================================================
    public string GetDungeonName()
    {
        return m_dungeonName;
    }
    //============================================================
    // ステージ名を設定
    //============================================================
    public void SetStageName(string name)
    {
        m_stageName = name;
    }

    //============================================================
    // ステージ名を取得
    //============================================================
    public string GetStageName()
    {
        return m_stageName;
    }

    //============================================================
    // ステージパラメータを設定
    //============================================================
    public void SetStageParam(DungeonStageParam stageParam)
    {
        m_stageParam = stageParam;
    }

    //============================================================
    // ステージパラメータを取得
    //============================================================
    public DungeonStageParam GetStageParam()
    {
        return m_stageParam;
    }

    //============================================================
    // ダンジョンタイプを設定
    //============================================================
    public void SetDungeonType(int type)
    {
        m_dungeonType = type;
    }

    //============================================================
    // ダンジョンタイプを取得
    //============================================================
    public int GetDungeonType()
    {
        return m_dungeonType;
    }

    //============================================================
    // ユーザーステージパラメータを設定
    //============================================================
    public void SetUserStageParam( UserDungeonStageParam userStageParam)
    {
        m_userStageParam = userStageParam;
    }

    //============================================================
    // ユーザーステージパラメータを取得
    //============================================================
    public UserDungeonStageParam GetUserStageParam()
    {
        return m_userStageParam;
    }

    //============================================================
    // 次のフロアを生成
    //============================================================
    public void NextFloorGenerate()
    {
        // Does nothing on the last floor: with 3 floors this returns once m_currentFloor is 2.
        if (m_currentFloor >= m_dungeonMapJsonList.Count - 1) return;

        var stateManager = GameManager.GetInstance().GetBattleStateManager();
        var chrManager = GameManager.GetInstance().GetCharacterManager();
        var objManager = GameManager.GetInstance().GetDungeonMapObjectManager();

        // Disposed before the counter moves, so it frees the floor being left.
        m_dungeonMapList[m_currentFloor].Dispose();

        objManager.AllDestroy();
        chrManager.DestroyEnemys();

        m_currentFloor++;

        // Needs m_dungeonMapList to hold exactly one map per earlier floor, so the new map lands
        // at index m_currentFloor.
        GenerateFloor();

        //!プレイヤーの位置を移動
        var playerList = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);

        foreach (var player in playerList)
        {
            var heroType = player.GetHeroType();

            switch (heroType)
            {
                case CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER:
                    break;

                case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1:
                    break;

                case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2:
                    break;
            }

            // Start positions come from the new active map; only player 1's party is moved.
            var heroStartPos = m_activeMap.GetHeroStartPos(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, heroType);
            var heroStartDirType = m_activeMap.GetHeroStartDirType(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, heroType);

            int[] mapPos = new int[2];

            // The 2D start position maps to (x, z) on the ground plane, truncated to whole cells.
            mapPos[0] = (int)heroStartPos.x;
            mapPos[1] = (int)heroStartPos.y;

            player.SetMapPosition(mapPos);

            player.SetPosition(new Vector3(mapPos[0], 0.0f, mapPos[1]));

            player.SetQuaternion(ChrUtilities.ChrUtility.ConvertToQuaternion(heroStartDirType));
        }

        var playerCtrl = chrManager.GetPlayerCtrl(PLAYER_TYPE.PLAYER_TYPE_PLAYER_1) as HeroCtrl;

        if (playerCtrl != null)
        {
            var actionProperties = playerCtrl.GetActionProperties();

            // Autoplay is switched off on arrival at a new floor.
            if (actionProperties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_AUTOPLAY))
            {
                playerCtrl.ToggleAutoPlay(false, false);
            }
        }

        // State reset and UI refresh come after the map and players are in place.
        stateManager.ResetState();

        var battleUIManager = GameManager.GetInstance().GetBattleUIManager();

        battleUIManager.Refresh();
    }

    public int GetCurrentFloor()
    {
        // Returns a 1-based floor number: index 0 gives 1.
        return m_currentFloor + 1;
    }

    public void RceiveJailKey()
    {
        m_isRceiveJailKey = true;

        var gui = GameManager.GetInstance().GetBattleUIManager();
        if (gui.GetGUIComponent() is DungeonUIComponent)
        {
            var dungeonUI = gui.GetGUIComponent() as DungeonUIComponent;

            dungeonUI.SetJailKey(true);
        }
    }

    public void UseJailKey()
    {
        m_isRceiveJailKey = false;

        var gui = GameManager.GetInstance().GetBattleUIManager();
        if (gui.GetGUIComponent() is DungeonUIComponent)
        {
            var dungeonUI = gui.GetGUIComponent() as DungeonUIComponent;

            dungeonUI.SetJailKey(false);
        }
    }

    public bool IsRceiveJailKey()
    {
        return m_isRceiveJailKey;
    }

    public int GetMaxFloor()
    {
        // Counts loaded map JSON entries, which is also the highest 1-based floor number.
        return m_dungeonMapJsonList.Count;
    }

    public DungeonMapObjectManager GetDungeonMapObjectManager()
    {
        return m_objManager;
    }

    public DungeonMapCtrl GetActiveMap()
    {
        return m_activeMap;
    }

    public void AddDungeonMapJson(Dictionary<string, object> mapDict)
    {
        m_dungeonMapJsonList.Add(mapDict);
    }
    
    public void AddDungeonStageFloor(DungeonStageFloorParam param)
    {
        m_dungeonStageFloorParamList.Add(param);
    }
    
    public void AddDungeonMapJson( string json)
    {
        // The cast throws if the JSON's root is not an object.
        Dictionary<string, object> mapDict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

        AddDungeonMapJson(mapDict);
    }

    /// <summary>
    /// Adds one floor from an online match: its map data and its floor parameters, so both lists
    /// grow together.
    /// </summary>
    public void AddOnlineMatchingJson(string json)
    {
        var paramManager = GameManager.GetInstance().GetParamManager();

        // ダンジョンjson
        Dictionary<string, object> dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

        //map_dataのdictを取り出す
        Dictionary<string, object> mapDict = dict["map_data"] as Dictionary<string, object>;
        // The indexer throws if "map_data" is missing; a value that isn't an object adds null.
        m_dungeonMapJsonList.Add(mapDict);


        //! ダンジョンフロア
        Dictionary<string, object> floorDict = dict["dungeon_stage_floor"] as Dictionary<string, object>;

        // Floor parameters are parsed from "dungeon_stage_floor", which must also be present.
        var floorParam = paramManager.LoadParamByJSON<DungeonStageFloorParam>(floorDict);
        m_dungeonStageFloorParamList.Add(floorParam);
    }

    public DungeonStageFloorParam GetFloorParam()
    {
        // Throws if the current floor index is past the loaded floor parameters.
        return m_dungeonStageFloorParamList[m_currentFloor];
    }

    //============================================================
    // リスト内のダンジョンjsonをロード
    //============================================================
    public void GenerateFloor()
    {
        // Both lists must hold an entry at m_currentFloor, or this throws before any map is built.
        var editData = m_dungeonMapJsonList[m_currentFloor];
        var dungeonStageFloorParam = m_dungeonStageFloorParamList[m_currentFloor];
        var map = new DungeonMapCtrl();

        if (map != null)
        {
            DungeonMapDefine.DUNGEON_MAP_INFO mapInfo = new DungeonMapDefine.DUNGEON_MAP_INFO();

            mapInfo.stageParam = null;
            mapInfo.dungeonStageFloorParam = dungeonStageFloorParam;
            // The map gets the 0-based floor index and no stage parameters, only the floor
            // parameters.
            mapInfo.floorCount = m_currentFloor;

            map.Initialize(mapInfo);

            m_dungeonMapList.Add(map);
        }

        // Picked by index rather than taking map, so the list must already line up with the floor
        // count.
        m_activeMap = m_dungeonMapList[m_currentFloor];

        if (m_activeMap != null)
        {
            // The layout is built from the JSON only after Initialize, and the UI is refreshed
            // after it.
            m_activeMap.GenerateEditDungeon(editData);
        }

        var battleUIManager = GameManager.GetInstance().GetBattleUIManager();

        battleUIManager.Refresh();
    }

}
