/*
 * Shows the battle menu: the player's name, PvP and auto-battle ratings with their tab sprites and
 * title emblems, a row of stage buttons, and a graph of daily battle records. ChangeScene loads
 * the scene prefab through the main menu and caches the component in a static field that
 * GetInstance returns. Start fills the rating widgets from user data and chains two server
 * requests, list_info then record. Only when the second reply arrives does Initialize parse both
 * JSON strings, build the buttons and draw the graph. Each stage button calls back into Select,
 * which opens the party scene in a mode chosen by the stage's dungeon type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleMenuComponent : SubMenuComponent
{
    /// <summary>
    /// Set only by ChangeScene, so GetInstance returns null until that has run.
    /// </summary>
    private static	BattleMenuComponent						_instance;

    [SerializeField]
    private			UILabel			    						m_lblPlayerName;
    [SerializeField]
    private         UISprite                                    m_tab;
    [SerializeField]
    private         UILabel                                     m_lblTab;
    [SerializeField]
    private         UISprite                                    m_lblTitle;
    [SerializeField]
    private         UILabel                                     m_lblRating;
    [SerializeField]
    private         UISprite                                    m_tabAi;
    [SerializeField]
    private         UILabel                                     m_lblTabAi;
    [SerializeField]
    private         UISprite                                    m_lblAiTitle;
    [SerializeField]
    private         UILabel                                     m_lblAiRating;
    [SerializeField]
    private         UILabel                                     m_lblTournamentTitle;
    [SerializeField]
    private			MhtbButton									m_btnBattleRecord;
    [SerializeField]
    private			MhtbButton									m_btnBattleBonus;
    [SerializeField]
    private			UIGrid										m_battleButtons;
    [SerializeField]
    private			UILabel[]									m_labelXList;
    [SerializeField]
    private			UILabel[]									m_labelYList;
    [SerializeField]
    private			GameObject									m_minAnchor;
    [SerializeField]
    private			GameObject									m_maxAnchor;
    [SerializeField]
    private			GameObject[]								m_vertexList;
    [SerializeField]
    private			GameObject									m_lineAnchor;

    /// <summary>
    /// Dungeon rows from the list_info reply; Initialize and Select search them by id to pair each
    /// stage with its dungeon.
    /// </summary>
    private			List<DungeonParam>							m_dungeonParamList;
    /// <summary>
    /// Stages from the same reply, sorted by stage_order; Initialize creates one button per entry
    /// in this order.
    /// </summary>
    private         List<DungeonStageParam>                     m_dungeonStageParamList;
    /// <summary>
    /// Holds only the buttons made for real stages, in stage order; the "coming soon" padding
    /// buttons are never added.
    /// </summary>
    private			List<BattleMenuButtonComponent>				m_btnCompList = new List<BattleMenuButtonComponent>();
    private			TitleChangeWindow							m_titleChangeWindow;
    /// <summary>
    /// True from OnClickChangeTitle until Update sees that the title change window no longer
    /// exists.
    /// </summary>
    private			bool										m_titleChangeFlag;
    /// <summary>
    /// Daily record rows for the graph; _LoadRecordByJSON always leaves at least an empty list
    /// here.
    /// </summary>
    private         List<CentralBattleRecordDayParam>           m_centralBattleRecordDayParamList;

    public static BattleMenuComponent ChangeScene()
    {
        // ShowSubMenu returns the instantiated scene object, and the component is read from it and
        // cached for GetInstance.
        GameObject obj = SubMenuBase.GetMainMenu().ShowSubMenu("Scene/Battle/BattleScene", null);
        _instance = obj.GetComponent<BattleMenuComponent>();
        return _instance;
    }

    public static BattleMenuComponent GetInstance()
    {
        return _instance;
    }

    public override void Awake()
    {
        base.Awake();

        // The grid and the axis labels are emptied so nothing shows until Initialize rebuilds them
        // from server data.
        m_battleButtons.Clear();

        foreach(var label in m_labelXList)
        {
            label.text = null;
        }

        foreach(var label in m_labelYList)
        {
            label.text = null;
        }
        // Both title emblem sprites draw from the title icon atlas; OnDestroy requests that
        // atlas's release, pairing with this load.
        UIAtlas	titleAtlas = MahotobiUtility.GetIconAtlas( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_TITLE.GetVariable() );
        m_lblAiTitle.atlas = titleAtlas;
        m_lblTitle.atlas = titleAtlas;
    }

    public override void Start()
    {
        // メインメニューのキャラは非表示
        SubMenuBase.GetMainMenu().SetVisibleCharacter(false, true);
        isTweenAlpha = true;
        base.Start();

        GameManager.GetInstance().GetHelpManager().CheckRead(
            HelpDefine.SCENE_TYPE.SCENE_TYPE_BATTLE,
            0,
            0
        );


        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        SubMenuBase.GetMainMenu().ChangeBackToHome();

        UIUtilities.UIUtility.SetButtonAction(m_btnBattleRecord.gameObject,new EventDelegate.Callback(OnClickBattleRecord));
        UIUtilities.UIUtility.SetButtonAction(m_btnBattleBonus.gameObject, new EventDelegate.Callback(OnClickBattleBonus));

        GameUserData user = GameManager.GetInstance().GetGameDataManager().GetUserData();
        m_lblPlayerName.text = (user.user != null) ? user.user.name : string.Empty;
        // The PvP panel (rating) and the auto-battle panel (aiRating) each derive their tab
        // sprite, tab label gradient and title emblem from one rating value, through RatingUtility
        // and GetTitleRating.
        m_lblRating.text = NumberUtility.AddComma(user.rating);
        m_tab.spriteName = RatingUtility.GetTabSprite(user.rating);
        m_lblTab.gradientBottom = RatingUtility.GetTabColor(user.rating);
        m_lblTitle.spriteName = paramManager.GetTitleRating(user.rating).emblem_resource_name;
        
        m_lblAiRating.text = NumberUtility.AddComma(user.aiRating);
        m_tabAi.spriteName = RatingUtility.GetTabSprite(user.aiRating);
        m_lblTabAi.gradientBottom = RatingUtility.GetTabColor(user.aiRating);
        m_lblAiTitle.spriteName = paramManager.GetTitleRating(user.aiRating).emblem_resource_name;
        
        // Like the player name, the tournament title falls back to an empty string when the user
        // has none.
        m_lblTournamentTitle.text = (user.tournamentTitle != null) ? user.tournamentTitle.name : string.Empty;
        
		SetTitle("IDC_TEXT_0000230", MenuDefine.HINT_TYPE.HINT_TYPE_BATTLE);

		SubMenuBase.GetMainMenu().PlayBGM("bgm_m02.wav");

        // Starts the two-request chain; the buttons and the graph appear only after both replies
        // have come back.
        RequestBattleListInfo();

        m_titleChangeWindow = null;
        m_titleChangeFlag = false;
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        // Releases the title atlas loaded in Awake.
        MahotobiUtility.RequestIconAtlasDestroy( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_TITLE.GetVariable() );
    }
    
    /// <summary>
    /// Sends the session id and master version; the reply JSON is handed unparsed to
    /// _RequestGetRecord.
    /// </summary>
    private void RequestBattleListInfo()
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData system = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        WWWForm form = new WWWForm();
        form.AddField("session_id", system.GetSessionId());
        form.AddField("master_version", system.GetMasterVersion());
        
        network.RequestConnection("api/online/battle/list_info", form, _RequestGetRecord);
    }

    /// <summary>
    /// The list_info JSON is captured by the lambda while the record request runs, so Initialize
    /// receives both replies together and can parse them in order.
    /// </summary>
    private void _RequestGetRecord(string battleJson)
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData system = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        WWWForm form = new WWWForm();
        form.AddField("session_id", system.GetSessionId());
        form.AddField("master_version", system.GetMasterVersion());

        network.RequestConnection("api/online/battle/record", form, (json) =>
        {
            Initialize(battleJson, json);
        });
    }

    public override void Update()
    {
        base.Update();
        
        // Unity's overloaded equality reports a destroyed window as null, so the flag clears once
        // the title change window has closed.
        if( m_titleChangeFlag && m_titleChangeWindow == null )
        {
            m_titleChangeFlag = false;
        }
    }
    
    private void Initialize(string battleJson, string recordJson)
    {
        // The network callback can arrive after the scene has been left; a destroyed component
        // compares equal to null in Unity, so the method stops before touching destroyed widgets.
        if (this == null)
        {
            return;
        }
        
        // The battle JSON goes first because the loop below needs the stage and dungeon lists; the
        // record JSON feeds the graph.
        _LoadBattleByJSON(battleJson);
        _LoadRecordByJSON(recordJson);

        // Both are cleared so the rebuilt buttons don't sit beside earlier ones or stale
        // components.
        m_battleButtons.Clear();
        m_btnCompList.Clear();

        int btnIndex = 0;
        for (btnIndex = 0; btnIndex < m_dungeonStageParamList.Count; btnIndex++)
        {
            var stageParam = m_dungeonStageParamList[btnIndex];

            var obj = ResourceUtility.InstantiatePrefab(m_battleButtons.gameObject, "Scene/Battle/BattleMenuButton");
            var comp = obj.GetComponent<BattleMenuButtonComponent>();

            // Find returns null when no dungeon has the stage's dungeon_id, and that null is
            // passed on to the button.
            DungeonParam dungeonParam = m_dungeonParamList.Find(x => x.id == stageParam.dungeon_id);
            comp.Initialize(this, dungeonParam, stageParam);
            m_btnCompList.Add(comp);
        }

        // Pads the row to three buttons with "coming soon" placeholders: 2 stages give 1
        // placeholder, 0 give 3, and 3 or more give none.
        for (; btnIndex < 3; btnIndex++)
        {            
            var obj = ResourceUtility.InstantiatePrefab(m_battleButtons.gameObject, "Scene/Battle/BattleMenuButton");
            var comp = obj.GetComponent<BattleMenuButtonComponent>();
            comp.SetCommingSoon();
        }

        // The grid is laid out once, after every child has been added.
        m_battleButtons.RefleshPosition();

        // Only record rows whose battle_type equals 1 are graphed, in total mode, between the min
        // and max anchors, with the axis labels filled by the graph builder.
        List<CentralBattleRecordDayParam> pvpRecordParamList = m_centralBattleRecordDayParamList.FindAll(x => x.battle_type == 1);
        BattleRecordGraphBuilder.UpdateLine( pvpRecordParamList, BattleRecordMenuDefines.RECORD_MODE.RECORD_MODE_TOTAL, m_lineAnchor, m_minAnchor, m_maxAnchor, m_labelXList, m_labelYList);

        Texture texture = MahotobiUtility.GetDungeonBgTexture( 100 );
        SubMenuBase.GetMainMenu().ChangeBackGround( texture, true);
        
		// Called last, after the buttons, graph and background are in place.
		base.OnInitialize ();
    }

    private void _LoadBattleByJSON(string json)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        // The reply is expected to be a JSON object; dungeon names are then localized through
        // their "name" field.
        var data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

        var dungeonList = data.Get("dungeon_list") as IList;
        m_dungeonParamList = paramManager.LoadParamListByJSON<DungeonParam>(dungeonList);

        LocalizeUtility.LocalizationByParam(ref m_dungeonParamList, "name");

        var dungeonStageList = data.Get("dungeon_stage_list") as IList;
        m_dungeonStageParamList = paramManager.LoadParamListByJSON<DungeonStageParam>(dungeonStageList);
        // The comparator subtracts stage_order, so stages sort ascending: orders 3, 1, 2 become 1,
        // 2, 3.
        m_dungeonStageParamList.Sort((a, b) => { return a.stage_order - b.stage_order; });

        // Stage name and detail are both localized after sorting.
        LocalizeUtility.LocalizationByParam(ref m_dungeonStageParamList, "name");
        LocalizeUtility.LocalizationByParam(ref m_dungeonStageParamList, "detail");
    }

    private void _LoadRecordByJSON(string json)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        var data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

        // An empty list is set first so the FindAll in Initialize still works when the key is
        // missing or its value is null.
        m_centralBattleRecordDayParamList = new List<CentralBattleRecordDayParam>();
        if (data.ContainsKey("central_battle_record_day_list") && data["central_battle_record_day_list"] != null)
        {
            var recordDayList = data.Get("central_battle_record_day_list") as IList;
            m_centralBattleRecordDayParamList = paramManager.LoadParamListByJSON<CentralBattleRecordDayParam>(recordDayList);
        }
    }

    private void OnClickNormalBattle()
    {
        // Opens the party scene in battle mode with no stage attached.
        var attachInfo = new PartyAttribute();
        attachInfo.mode = PartyAttribute.DISP_MODE.BATTLE;

        ChangeSubMenu("Scene/Party/PartyScene", attachInfo);
    }

    private void OnClickBattleRecord()
    {
        // A fresh attribute is passed to the record scene after the select sound plays.
        var attachInfo = new BattleRecordAttribute();
	    
	    SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0.0f, false);

        ChangeSubMenu("Scene/BattleRecord/BattleRecordScene", attachInfo);
    }
    
    private void OnClickChangeTitle()
    {
	    SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0.0f, false);
	    
        // The flag is raised together with the window reference so Update can tell when that
        // window goes away.
        m_titleChangeFlag = true;
        m_titleChangeWindow = TitleChangeWindow.Show(null);
    }

    private void OnClickBattleBonus()
    {
	    SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE( SeDefine.Constants.SE_ID_SELECT, 0.0f, false);

        // The reward window fetches its own reward data once shown.
        BattleRewardWindow.Show();
    }

    /// <summary>
    /// Called with a stage id: finds the stage, then its dungeon, plays the decide sound, and opens
    /// the party scene with that stage, in auto-battle mode for the AUTO_BATTLE dungeon type and
    /// battle mode for any other type.
    /// </summary>
    public void Select(int dungeonStageParamId)
    {
        DungeonStageParam dungeonStageParam = m_dungeonStageParamList.Find(x => x.id == dungeonStageParamId);
        DungeonParam dungeonParam = m_dungeonParamList.Find(x => x.id == dungeonStageParam.dungeon_id);
        
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE( SeDefine.Constants.SE_ID_DECIDE, 0.0f, false);

        var dungeonType = (DungeonSelectMenuDefines.DUNGEON_TYPE)dungeonParam.dungeon_type;

        switch(dungeonType)
        {
        case DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_AUTO_BATTLE:
            PartyMenuComponent.ChangeScene(PartyAttribute.DISP_MODE.AUTO_BATTLE, null, dungeonStageParam);
            break;
        default:
            PartyMenuComponent.ChangeScene(PartyAttribute.DISP_MODE.BATTLE, null, dungeonStageParam);
            break;
        }
    }

    public List<BattleMenuButtonComponent>	GetBattleMenuButtonList()
    {
        // Returns the list itself, so callers see the current stage buttons in stage order.
        return m_btnCompList;
    }
}
