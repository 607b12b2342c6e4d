/*
 * Drives the dungeon selection screen, which moves between a dungeon list, the stage list of one
 * dungeon and a stage info panel. ChangeScene opens the screen and stores the instance and the
 * starting tab. Start requests dungeon data from the server, and the response reaches Initialize,
 * which parses the lists and builds the first view. Tab clicks, SelectDungeon, SelectStage and the
 * back button change only m_selectDungeonType, m_selectDungeonId and m_selectStageId, then call
 * Reload, which rebuilds the grid from those three values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UIUtilities;
using UnityEngine;

public class DungeonSelectMenuComponent : SubMenuComponent
{
	[SerializeField]
	private UIScrollView m_scroll;

	[SerializeField]
	private UIGrid m_grid;

	[SerializeField]
	private MhtbToggle m_tabMain;

	[SerializeField]
	private MhtbToggle m_tabEvent;

	[SerializeField]
	private DeungeonSelectStageInfoComponent m_info;

	/// <summary>
	/// Master data and user progress lists are filled by _LoadByJSON from the server response; they
	/// stay null until Initialize runs.
	/// </summary>
	private List<DungeonParam> m_dungeonParamList;

	private List<DungeonStageParam> m_dungeonStageParamList;

	private List<DungeonStageTreasureItemParam> m_dungeonStageTreasureItemParamList;

	private List<UserDungeonParam> m_userDungeonParamList;

	private List<UserDungeonStageParam> m_userDungeonStageParamList;

	/// <summary>
	/// The tab requested by ChangeScene; Initialize reads it once to pick the starting tab.
	/// </summary>
	private DungeonSelectMenuDefines.DUNGEON_TYPE m_initDungeonType;

	private DungeonSelectMenuDefines.DUNGEON_TYPE m_selectDungeonType;

	/// <summary>
	/// Selection state for the three views: a dungeon id of -1 shows the dungeon list, a dungeon id
	/// with a stage id of -1 shows that dungeon's stages, and both ids set shows the stage info
	/// panel.
	/// </summary>
	private int m_selectDungeonId;

	private int m_selectStageId;

	/// <summary>
	/// Set by ChangeScene and returned by GetInstance.
	/// </summary>
	private static DungeonSelectMenuComponent _instance;

	/// <summary>
	/// Holds only the stage panels built by the last stage-list rebuild in Reload; dungeon panels
	/// are never added.
	/// </summary>
	private List<StageElementComponent> m_stageElementList = new List<StageElementComponent>();

	public DungeonSelectMenuDefines.DUNGEON_TYPE selectDungeonType
	{
		get
		{
			return m_selectDungeonType;
		}
		set
		{
			m_selectDungeonType = value;
		}
	}

	public static DungeonSelectMenuComponent ChangeScene(DungeonSelectMenuDefines.DUNGEON_TYPE initSelect = DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NONE)
	{
		GameObject gameObject = SubMenuBase.GetMainMenu().ShowSubMenu("Scene/DungeonSelect/DungeonSelectScene", null);
		_instance = gameObject.GetComponent<DungeonSelectMenuComponent>();
		_instance.m_initDungeonType = initSelect;
		return _instance;
	}

	public static DungeonSelectMenuComponent GetInstance()
	{
		return _instance;
	}

	public UserDungeonStageParam GetUserDungeonStageParam(int stageId)
	{
		// Returns null when no user record has that stage id.
		return m_userDungeonStageParamList.Find((UserDungeonStageParam x) => x.dungeon_stage_id == stageId);
	}

	public void Start()
	{
		isTweenAlpha = true;
		base.Start();
		SubMenuBase.GetMainMenu().PlayBGM("bgm_m02.wav");
		SubMenuBase.GetMainMenu().SetVisibleCharacter(false);
		SetTitle("IDC_TEXT_0000588", MenuDefine.HINT_TYPE.HINT_TYPE_DUNGEON);
		SubMenuBase.GetMainMenu().ChangeHomeToBack();
		// A type assigned through selectDungeonType before Start is kept; only NONE falls back to
		// NORMAL.
		if (m_selectDungeonType == DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NONE)
		{
			m_selectDungeonType = DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NORMAL;
		}
		UIUtility.SetToggleActionInChildren(m_tabMain.gameObject, OnClickMainTab);
		UIUtility.SetToggleActionInChildren(m_tabEvent.gameObject, OnClickEventTab);
		// The list stays empty until the server answers, and the response is passed to Initialize.
		_RequestGetDungeonList();
	}

	public override void OnDestroyMenu()
	{
		SubMenuBase.GetMainMenu().ChangeBackToHome();
		SubMenuBase.GetMainMenu().SetVisibleCharacter(true);
		base.OnDestroyMenu();
	}

	public List<StageElementComponent> GetStageElementList()
	{
		return m_stageElementList;
	}

	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Receives the raw JSON of the api/dungeon/list_info response. Both ids are reset to -1 before
	/// Reload, so the dungeon list is built first. The tab is then chosen from m_initDungeonType:
	/// EVENT selects the event tab, and every other value selects the main tab.
	/// </summary>
	public void Initialize(string json)
	{
		_LoadByJSON(json);
		m_info.Initialize(this);
		m_selectDungeonId = -1;
		m_selectStageId = -1;
		Reload();
		switch (m_initDungeonType)
		{
		default:
			m_tabMain.value = true;
			break;
		case DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_EVENT:
			m_tabEvent.value = true;
			break;
		}
		GameManager.GetInstance().GetSceneManager().SetIsTransitioning(false);
		OnInitialize();
	}

	/// <summary>
	/// Back moves up one level. From the normal dungeon list it leaves the menu, from the event
	/// dungeon list it selects the main tab, from a stage list it clears the dungeon, and from
	/// stage info it clears the stage. Example: with dungeon 4 and stage 12 selected, one back
	/// gives stage -1 and dungeon 4's stage list; a second back gives dungeon -1 and the dungeon
	/// list.
	/// </summary>
	public override void OnClickBackHome()
	{
		if (m_selectDungeonType == DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NORMAL && m_selectDungeonId == -1 && m_selectStageId == -1)
		{
			base.OnClickBackHome();
			return;
		}
		if (m_selectDungeonId == -1 && m_selectStageId == -1)
		{
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			soundManager.GenerateSE(SeDefine.Constants.SE_ID_CANCEL);
			m_tabMain.value = true;
			return;
		}
		if (m_selectStageId == -1)
		{
			SoundManager soundManager2 = GameManager.GetInstance().GetSoundManager();
			soundManager2.GenerateSE(SeDefine.Constants.SE_ID_CANCEL);
			m_selectDungeonId = -1;
			Reload();
			return;
		}
		SoundManager soundManager3 = GameManager.GetInstance().GetSoundManager();
		soundManager3.GenerateSE(SeDefine.Constants.SE_ID_CANCEL);
		m_selectStageId = -1;
		Reload();
	}

	public void OnClickMainTab(bool isSelect)
	{
		// Acts only when the tab turns on and the type actually changes, so re-selecting the
		// current tab keeps the selection.
		if (isSelect && m_selectDungeonType != DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NORMAL)
		{
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT);
			m_selectDungeonType = DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NORMAL;
			m_selectDungeonId = -1;
			m_selectStageId = -1;
			Reload();
		}
	}

	public void OnClickEventTab(bool isSelect)
	{
		if (isSelect && m_selectDungeonType != DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_EVENT)
		{
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT);
			m_selectDungeonType = DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_EVENT;
			m_selectDungeonId = -1;
			m_selectStageId = -1;
			Reload();
		}
	}

	public void SelectDungeon(int dungeonId)
	{
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		SoundCtrl soundCtrl = soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT);
		// Resources.UnloadUnusedAssets is registered as the callback of the select sound.
		soundCtrl.SetCallback(delegate
		{
			Resources.UnloadUnusedAssets();
		});
		m_selectDungeonId = dungeonId;
		// The type follows the chosen dungeon, so the tab state matches it. The id must exist in
		// m_dungeonParamList; otherwise dungeonParam is null and the next line throws.
		DungeonParam dungeonParam = GetDungeonParam(m_selectDungeonId);
		m_selectDungeonType = (DungeonSelectMenuDefines.DUNGEON_TYPE)dungeonParam.dungeon_type;
		m_selectStageId = -1;
		Reload();
	}

	public void SelectStage(int stageId)
	{
		m_selectStageId = stageId;
		// The dungeon id and type are derived from the stage, so this works from any view. An
		// unknown stage id yields null, and the next line throws.
		DungeonStageParam dungeonStageParam = GetDungeonStageParam(m_selectStageId);
		m_selectDungeonId = dungeonStageParam.dungeon_id;
		DungeonParam dungeonParam = GetDungeonParam(m_selectDungeonId);
		m_selectDungeonType = (DungeonSelectMenuDefines.DUNGEON_TYPE)dungeonParam.dungeon_type;
		Reload();
	}

	private void _RequestGetDungeonList()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("session_id", systemData.GetSessionId());
		wWWForm.AddField("master_version", systemData.GetMasterVersion());
		// Sends the session id and master version; the response text is passed to Initialize.
		network.RequestConnection("api/dungeon/list_info", wWWForm, Initialize);
	}

	private void Reload()
	{
		// Dungeon list view: only dungeons of the selected type that also have a user record get a
		// panel, in m_dungeonParamList order, with 420-unit rows.
		if (m_selectDungeonId == -1 && m_dungeonParamList != null)
		{
			m_grid.Clear();
			m_stageElementList.Clear();
			m_grid.cellHeight = 420f;
			DungeonParam dungeonParam;
			foreach (DungeonParam dungeonParam2 in m_dungeonParamList)
			{
				dungeonParam = dungeonParam2;
				if (dungeonParam.dungeon_type != (int)m_selectDungeonType)
				{
					continue;
				}
				UserDungeonParam userDungeonParam = m_userDungeonParamList.Find((UserDungeonParam p) => p.dungeon_id == dungeonParam.id);
				if (userDungeonParam != null)
				{
					GameObject gameObject = ResourceUtility.InstantiatePrefab("Scene/DungeonSelect/DungeonPanel");
					DungeonElementComponent component = gameObject.GetComponent<DungeonElementComponent>();
					component.Initialize(this, dungeonParam, (DungeonSelectMenuDefines.USER_STAGE_STATUS)userDungeonParam.status);
					gameObject.transform.SetParent(m_grid.transform);
					GameObjectUtility.ResetTransform(gameObject);
				}
			}
			m_grid.RefleshPosition();
			m_scroll.ResetPosition();
			// After the grid and scroll are reset, the scroll bar's onChange handlers are run so
			// anything tied to the scroll position is updated.
			if ((bool)m_scroll.verticalScrollBar && EventDelegate.IsValid(m_scroll.verticalScrollBar.onChange))
			{
				EventDelegate.Execute(m_scroll.verticalScrollBar.onChange);
			}
			m_info.SetActive(false);
			_ChangeBackground();
		}
		else if (m_selectStageId == -1 && m_dungeonStageParamList != null)
		{
			m_grid.Clear();
			m_stageElementList.Clear();
			m_grid.cellHeight = 199f;
			DungeonStageParam dungeonStageParam;
			foreach (DungeonStageParam dungeonStageParam2 in m_dungeonStageParamList)
			{
				dungeonStageParam = dungeonStageParam2;
				DungeonParam dungeonParam2 = GetDungeonParam(dungeonStageParam.dungeon_id);
				if (m_selectDungeonId != dungeonParam2.id)
				{
					continue;
				}
				UserDungeonStageParam userDungeonStageParam = m_userDungeonStageParamList.Find((UserDungeonStageParam p) => p.dungeon_stage_id == dungeonStageParam.id);
				if (userDungeonStageParam != null)
				{
					GameObject gameObject2 = ResourceUtility.InstantiatePrefab("Scene/DungeonSelect/StagePanel");
					StageElementComponent component2 = gameObject2.GetComponent<StageElementComponent>();
					component2.Initialize(this, dungeonStageParam, (DungeonSelectMenuDefines.USER_STAGE_STATUS)userDungeonStageParam.status);
					gameObject2.transform.SetParent(m_grid.transform);
					GameObjectUtility.ResetTransform(gameObject2);
					m_stageElementList.Add(component2);
				}
			}
			m_grid.RefleshPosition();
			m_scroll.ResetPosition();
			if ((bool)m_scroll.verticalScrollBar && EventDelegate.IsValid(m_scroll.verticalScrollBar.onChange))
			{
				EventDelegate.Execute(m_scroll.verticalScrollBar.onChange);
			}
			m_info.SetActive(false);
		}
		else
		{
			// With a stage selected, the list is left as it is and the info panel is shown.
			m_info.SetActive(true);
		}
		// Every stage panel, inactive ones included, is told whether its id equals
		// m_selectStageId; Select(true) also plays the select sound.
		StageElementComponent[] componentsInChildren = GetComponentsInChildren<StageElementComponent>(true);
		foreach (StageElementComponent stageElementComponent in componentsInChildren)
		{
			DungeonStageParam param = stageElementComponent.GetParam();
			stageElementComponent.Select(param.id == m_selectStageId);
		}
	}

	/// <summary>
	/// Linear search that returns null when the id is absent.
	/// </summary>
	public DungeonParam GetDungeonParam(int dungeonId)
	{
		foreach (DungeonParam dungeonParam in m_dungeonParamList)
		{
			if (dungeonParam.id == dungeonId)
			{
				return dungeonParam;
			}
		}
		return null;
	}

	/// <summary>
	/// Linear search that returns null when the id is absent.
	/// </summary>
	public DungeonStageParam GetDungeonStageParam(int dungeonStageId)
	{
		foreach (DungeonStageParam dungeonStageParam in m_dungeonStageParamList)
		{
			if (dungeonStageParam.id == dungeonStageId)
			{
				return dungeonStageParam;
			}
		}
		return null;
	}

	public DungeonStageParam GetCurrentDungeonStageParam()
	{
		return GetDungeonStageParam(m_selectStageId);
	}

	public List<DungeonStageTreasureItemParam> GetDungeonStageTreasureItemParamList()
	{
		return m_dungeonStageTreasureItemParamList;
	}

	/// <summary>
	/// Both background methods load texture 5 and differ only in the second ChangeBackGround
	/// argument.
	/// </summary>
	private void _ChangeBackground()
	{
		Texture bg = MahotobiUtility.GetDungeonBgTexture(5);
		SubMenuBase.GetMainMenu().ChangeBackGround(bg, true);
	}

	public void ChangeDungeonBackground()
	{
		Texture bg = MahotobiUtility.GetDungeonBgTexture(5);
		SubMenuBase.GetMainMenu().ChangeBackGround(bg, false);
	}

	/// <summary>
	/// Collects the stages of one dungeon and keeps the sorted order of the stage list.
	/// </summary>
	private List<DungeonStageParam> GetStageList(int dungeonId)
	{
		List<DungeonStageParam> list = new List<DungeonStageParam>();
		DungeonStageParam dungeonStageParam;
		foreach (DungeonStageParam dungeonStageParam2 in m_dungeonStageParamList)
		{
			dungeonStageParam = dungeonStageParam2;
			if (dungeonStageParam.dungeon_id == dungeonId)
			{
				list.Add(dungeonStageParam);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the status of the first user record for the stage, or NONE when no record exists.
	/// </summary>
	private DungeonSelectMenuDefines.USER_STAGE_STATUS GetStageStatus(int dungeonStageId)
	{
		foreach (UserDungeonStageParam userDungeonStageParam in m_userDungeonStageParamList)
		{
			if (userDungeonStageParam.dungeon_stage_id == dungeonStageId)
			{
				return (DungeonSelectMenuDefines.USER_STAGE_STATUS)userDungeonStageParam.status;
			}
		}
		return DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_NONE;
	}

	/// <summary>
	/// Combines the stage statuses of one dungeon. A status of 3 clears flag, a status of 1 clears
	/// flag2, and any other value clears both. So all 1s, or no records at all, give NEW, all 3s
	/// give CLEAR, and anything else gives NORMAL. Example: statuses 3 and 3 leave only flag2 true,
	/// giving CLEAR; statuses 1 and 3 clear both flags, giving NORMAL.
	/// </summary>
	private DungeonSelectMenuDefines.USER_STAGE_STATUS GetDungeonStatus(int dungeonId)
	{
		List<DungeonStageParam> stageList = GetStageList(dungeonId);
		bool flag = true;
		bool flag2 = true;
		DungeonStageParam dungeonStageParam;
		foreach (DungeonStageParam dungeonStageParam2 in stageList)
		{
			dungeonStageParam = dungeonStageParam2;
			foreach (UserDungeonStageParam item in m_userDungeonStageParamList)
			{
				if (item.dungeon_stage_id != dungeonStageParam.id)
				{
					continue;
				}
				if (item.status == 3)
				{
					flag = false;
					continue;
				}
				if (item.status == 1)
				{
					flag2 = false;
					continue;
				}
				flag = false;
				flag2 = false;
			}
		}
		if (flag)
		{
			return DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_NEW;
		}
		if (flag2)
		{
			return DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_CLEAR;
		}
		return DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_NORMAL;
	}

	private void _LoadByJSON(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		// The response must contain all five keys, because a missing key makes the Dictionary
		// indexer throw.
		Dictionary<string, object> dictionary = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
		IList param = dictionary["dungeon_list"] as IList;
		m_dungeonParamList = paramManager.LoadParamListByJSON<DungeonParam>(param);
		// b - a sorts by descending dungeon_order, so orders 1, 3, 2 become 3, 2, 1. Stages are
		// sorted the same way by stage_order.
		m_dungeonParamList.Sort((DungeonParam a, DungeonParam b) => b.dungeon_order - a.dungeon_order);
		LocalizeUtility.LocalizationByParam(ref m_dungeonParamList, "name");
		IList param2 = dictionary["dungeon_stage_list"] as IList;
		m_dungeonStageParamList = paramManager.LoadParamListByJSON<DungeonStageParam>(param2);
		m_dungeonStageParamList.Sort((DungeonStageParam a, DungeonStageParam b) => b.stage_order - a.stage_order);
		LocalizeUtility.LocalizationByParam(ref m_dungeonStageParamList, "name");
		LocalizeUtility.LocalizationByParam(ref m_dungeonStageParamList, "detail");
		IList param3 = dictionary["dungeon_stage_treasure_item_list"] as IList;
		m_dungeonStageTreasureItemParamList = paramManager.LoadParamListByJSON<DungeonStageTreasureItemParam>(param3);
		IList param4 = dictionary["user_dungeon_list"] as IList;
		m_userDungeonParamList = paramManager.LoadParamListByJSON<UserDungeonParam>(param4);
		IList param5 = dictionary["user_dungeon_stage_list"] as IList;
		m_userDungeonStageParamList = paramManager.LoadParamListByJSON<UserDungeonStageParam>(param5);
	}

	/// <summary>
	/// These getters expose the info panel's decide button, detail button and item grid, and the
	/// list's scroll view.
	/// </summary>
	public MhtbButton GetDecide()
	{
		return m_info.GetDecide();
	}

	public MhtbButton GetDatail()
	{
		return m_info.GetDatail();
	}

	public UIGrid GetItemGrid()
	{
		return m_info.GetItemGrid();
	}

	public UIScrollView GetScrollView()
	{
		return m_scroll;
	}
}
