/*
 * Lists the player's missions in daily, weekly and permanent tabs and lets the player claim their
 * rewards. Initialize binds the controls and asks the server for the mission lists. The JSON reply
 * fills three lists: missions, mission details and the user's progress per detail. These lists are
 * joined by id to build the visible list and the per-tab badge counts. Claiming one item, or
 * claiming all after a confirm dialog, ends in a fresh list request, so every view is rebuilt from
 * new server data.
 */
using System.Collections;
using System.Collections.Generic;
using UIUtilities;
using UnityEngine;

public class MissionWindow : SubMenuWindow
{
	[SerializeField] private UITable m_table;
	[SerializeField] private UIScrollView m_scrollView;
	[SerializeField] private MhtbToggleGroup m_toggleGroup;
	[SerializeField] private MhtbToggle m_dailyBtn;
	[SerializeField] private MhtbToggle m_weeklyBtn;
	[SerializeField] private MhtbToggle m_permanentBtn;
	[SerializeField] private MhtbButton m_allReceibeBtn;
	[SerializeField] private UISprite m_unreceivedDailyCountSprite;
	[SerializeField] private UILabel m_unreceivedDailyCountLabel;
	[SerializeField] private UISprite m_unreceivedWeeklyCountSprite;
	[SerializeField] private UILabel m_unreceivedWeeklyCountLabel;
	[SerializeField] private UISprite m_unreceivedPermanentCountSprite;
	[SerializeField] private UILabel m_unreceivedPermanentCountLabel;
	[SerializeField] private UILabel m_emptyMessage;

	/// <summary>
	/// The tab being shown. Refreshes and the claim-all request use it, so it has to match the list
	/// on screen.
	/// </summary>
	private MissionMenuDefine.MISSION_TYPE m_currentMissionType = MissionMenuDefine.MISSION_TYPE.DAILY;

	/// <summary>
	/// Mission lists from the last list_info reply. A user entry points to a detail by
	/// mission_detail_id, and a detail points to a mission by mission_id. The mission's
	/// mission_type decides the tab. The user list stays null until the first reply arrives.
	/// </summary>
	private List<MissionParam> m_missionParamList;
	private List<MissionDetailParam> m_missionDetailParamList;
	private List<UserMissionDetailParam> m_userMissionDetailParamList;

	/// <summary>
	/// Opens the window prefab and calls Initialize on it right away, so the server request starts
	/// before Unity runs Start on the component.
	/// </summary>
	public static MissionWindow Show()
	{
		const string MENU_OBJECT_NAME = "Scene/Mission/MissionWindow";

		GameObject obj = ShowWindow(MENU_OBJECT_NAME);
		MissionWindow comp = obj.GetComponent<MissionWindow>();
		comp.Initialize();

		return comp;
	}

	/// <summary>
	/// Sets the tab label colours and selects the daily tab. While isInit is false, the tab
	/// handlers return early, so this selection does not redraw the list or play a sound.
	/// </summary>
	public override void Start()
	{
		isTweenAlpha = true;

		base.Start();

		HelpManager helpMgr = GameManager.GetInstance().GetHelpManager();
		helpMgr.CheckRead(HelpDefine.SCENE_TYPE.SCENE_TYPE_MISSION, 0, 0, null);

		var toggleList = m_toggleGroup.list;
		for (int i = 0; i < toggleList.Count; i++)
		{
			MhtbToggle toggle = toggleList[i];
			toggle.SetDefaultLabelColor(
				FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"), default(Color), default(Color), false);
			toggle.SetPressedLabelColor(
				FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"), default(Color), default(Color), false);
			toggle.UpdateAnimation();
		}
		m_dailyBtn.value = true;
	}

	/// <summary>
	/// Can run more than once: the alert shown after claiming all calls it again to rebind the
	/// controls and reload the data.
	/// </summary>
	public void Initialize()
	{
		UIUtility.SetToggleActionInChildren(m_dailyBtn.gameObject, OnClickDaily);
		UIUtility.SetToggleActionInChildren(m_weeklyBtn.gameObject, OnClickWeekly);
		UIUtility.SetToggleActionInChildren(m_permanentBtn.gameObject, OnClickPermanent);
		m_allReceibeBtn.SetAction(OnClickAllReceibe);
		m_emptyMessage.gameObject.SetActive(false);

		SetTitle("IDC_TEXT_0001409", MenuDefine.HINT_TYPE.HINT_TYPE_MISSION);

		// The list stays empty until the reply reaches _LoadByJSON.
		_RequestListInfo();
	}

	//================================================
	//  リスト表示モード
	// ================================================

	private void _RequestListInfo()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm body = new WWWForm();
		body.AddField("session_id", systemData.GetSessionId());
		body.AddField("master_version", systemData.GetMasterVersion());
		// Callback target for the list request. It also runs again after each reward claim,
		// because _OnReceivedReward and the claim-all path end up back here.
		network.RequestConnection("api/mission/list_info", body, _LoadByJSON);
	}

	/// <summary>
	/// Replaces all three lists with the reply's data and redraws the current tab and the badges.
	/// It then turns the claim-all button on only if the current tab has an entry with status 1
	/// whose detail and mission both resolve.
	/// </summary>
	private void _LoadByJSON(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		Dictionary<string, object> jsonData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

		// ミッション.
		List<object> mission_list = jsonData.Get("mission_list") as List<object>;
		m_missionParamList = paramManager.LoadParamListByJSON<MissionParam>(mission_list);

		// ミッション詳細.
		List<object> mission_detail_list = jsonData.Get("mission_detail_list") as List<object>;
		m_missionDetailParamList = paramManager.LoadParamListByJSON<MissionDetailParam>(mission_detail_list);

		// 詳細タイトルローカライズ
		LocalizeUtility.LocalizationByParam<MissionDetailParam>(ref m_missionDetailParamList, "title");

		// ユーザーミッション.
		List<object> user_mission_detail_list = jsonData.Get("user_mission_detail_list") as List<object>;
		m_userMissionDetailParamList = paramManager.LoadParamListByJSON<UserMissionDetailParam>(user_mission_detail_list);

		// Redraws the tab already selected, so a refresh after a claim keeps the player on the
		// same tab.
		_ReloadList();
		_ShowUnreceivedCount();

		bool hit = false;
		foreach (UserMissionDetailParam userMission in m_userMissionDetailParamList)
		{
			MissionDetailParam detail = m_missionDetailParamList.Find(x => x.id == userMission.mission_detail_id);
			if (detail == null || userMission.status != 1)
			{
				continue;
			}
			MissionParam mission = m_missionParamList.Find(x => x.id == detail.mission_id);
			if (mission == null || mission.mission_type != (int)m_currentMissionType)
			{
				continue;
			}

			if (userMission.status == 1)
			{
				hit = true;
				break;
			}
		}

		// Example: the daily tab with one finished entry turns the button on. If every entry is
		// still in progress, or has no matching detail or mission, the button stays off.
		m_allReceibeBtn.isEnabled = hit;

		// Called last, after the lists are loaded and drawn.
		OnInitialize();
	}

	/// <summary>
	/// 受け取り確認表示
	/// </summary>
	private void _ShowUnreceivedCount()
	{
		// Each tab badge shows only when its count is above zero. The label text is set in every
		// case, and the claim-all dialogs later read this text back.
		IDictionary<MissionMenuDefine.MISSION_TYPE, int> unreceivedCountDict = _GetUnreceivedCountDict();

		int dailyCount = unreceivedCountDict.Get(MissionMenuDefine.MISSION_TYPE.DAILY);
		m_unreceivedDailyCountSprite.gameObject.SetActive(dailyCount > 0);
		m_unreceivedDailyCountLabel.text = dailyCount.ToString();

		int weklyCount = unreceivedCountDict.Get(MissionMenuDefine.MISSION_TYPE.WEEKLY);
		m_unreceivedWeeklyCountSprite.gameObject.SetActive(weklyCount > 0);
		m_unreceivedWeeklyCountLabel.text = weklyCount.ToString();

		int permanentCount = unreceivedCountDict.Get(MissionMenuDefine.MISSION_TYPE.PERMANENT);
		m_unreceivedPermanentCountSprite.gameObject.SetActive(permanentCount > 0);
		m_unreceivedPermanentCountLabel.text = permanentCount.ToString();
	}

	/// <summary>
	/// 受け取っていない報酬の数集計.
	/// </summary>
	private IDictionary<MissionMenuDefine.MISSION_TYPE, int> _GetUnreceivedCountDict()
	{
		// Counts entries with status 1 for each mission type. Entries whose detail or mission
		// cannot be found are skipped. Example: two finished daily entries and one finished weekly
		// entry give DAILY 2 and WEEKLY 1, and there is no PERMANENT key.
		IDictionary<MissionMenuDefine.MISSION_TYPE, int> unreceivedCountDict = new Dictionary<MissionMenuDefine.MISSION_TYPE, int>();
		foreach (UserMissionDetailParam userMission in m_userMissionDetailParamList)
		{
			if (userMission.status != 1)
			{
				continue;
			}

			MissionDetailParam detail = m_missionDetailParamList.Find(x => x.id == userMission.mission_detail_id);
			if (detail == null)
			{
				continue;
			}
			MissionParam mission = m_missionParamList.Find(x => x.id == detail.mission_id);
			if (mission == null)
			{
				continue;
			}
			MissionMenuDefine.MISSION_TYPE missionType = (MissionMenuDefine.MISSION_TYPE)mission.mission_type;

			// Adds one to the running total for this mission type.
			unreceivedCountDict[missionType] = unreceivedCountDict.Get(missionType).ToIntOrZero() + 1;
		}
		return unreceivedCountDict;
	}

	private void _ShowMissionList(MissionMenuDefine.MISSION_TYPE missionType)
	{
		// Guards calls that come before the first reply, such as the tab selected in Start.
		if (m_userMissionDetailParamList == null)
		{
			return;
		}
		
		// Empties the table before it is rebuilt, so switching tabs never mixes items from two
		// types.
		m_table.Clear();

		bool hit = false;

		// 未受領フラグを確認.
		// 詳細 -> 任務 -> (タイプで判別)
		// ユーザーミッションの状態が1(FINISHED)なら受け取れる状態なので.
		foreach (UserMissionDetailParam userMission in m_userMissionDetailParamList)
		{
			MissionDetailParam detail = m_missionDetailParamList.Find(x => x.id == userMission.mission_detail_id);
			if (detail == null)
			{
				continue;
			}
			MissionParam mission = m_missionParamList.Find(x => x.id == detail.mission_id);
			if (mission == null)
			{
				continue;
			}
			if (mission.mission_type != (int)missionType)
			{
				continue;
			}

			if(userMission.status == 1)
			{
				hit = true;
			}

			_AddMissionListItem(userMission, mission, detail);
		}

		// Lays out the new rows, then scrolls back to the top. Running the scroll bar's onChange
		// delegates keeps anything tied to the bar in step with the reset position.
		m_table.Reposition();
		m_scrollView.ResetPosition();
		if (m_scrollView.verticalScrollBar != null && EventDelegate.IsValid(m_scrollView.verticalScrollBar.onChange))
		{
			EventDelegate.Execute(m_scrollView.verticalScrollBar.onChange);
		}

		// 現在表示しているリストのタイプを保持する.
		m_currentMissionType = missionType;

		// The button tracks only the tab just drawn. Example: weekly has a finished entry but
		// daily does not, so after switching to daily the button turns off.
		m_allReceibeBtn.isEnabled = hit;

		// The empty message shows when no entry for this type resolved to a row.
		m_emptyMessage.gameObject.SetActive(m_table.Count() == 0);
	}

	/// <summary>
	/// リスト再表示
	/// </summary>
	private void _ReloadList()
	{
		// タイプ状態を保持したままリストを更新する.
		_ShowMissionList(m_currentMissionType);
	}

	/// <summary>
	/// Each row is parented to the table. Its scale is reset to one so it matches the table's
	/// layout. Its claim callback refreshes the whole window.
	/// </summary>
	private void _AddMissionListItem(UserMissionDetailParam userMission, MissionParam mission, MissionDetailParam detail)
	{
		MissionItemCompornent comp = MissionItemCompornent.CreateInstance(userMission, mission, detail);
		comp.transform.SetParent(m_table.transform);
		comp.transform.localScale = Vector3.one;
		comp.onReceived = _OnReceivedReward;
	}

	/// <summary>
	/// After a single claim, clears the rows and asks for new lists. The redraw happens when the
	/// reply arrives, not here.
	/// </summary>
	private void _OnReceivedReward()
	{
		m_table.Clear();
		_RequestListInfo();
	}

	private void OnClickDaily(bool isChecked)
	{
		// Toggles fire both when checked and when unchecked. Only the newly checked tab redraws,
		// and only once isInit is true.
		if (!isChecked || isInit == false)
		{
			return;
		}

		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT);

		_ShowMissionList(MissionMenuDefine.MISSION_TYPE.DAILY);
	}

	private void OnClickWeekly(bool isChecked)
	{
		if (!isChecked || isInit == false)
		{
			return;
		}

		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT);

		_ShowMissionList(MissionMenuDefine.MISSION_TYPE.WEEKLY);
	}

	private void OnClickPermanent(bool isChecked)
	{
		if (!isChecked || isInit == false)
		{
			return;
		}

		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT);

		_ShowMissionList(MissionMenuDefine.MISSION_TYPE.PERMANENT);
	}

	/// <summary>
	/// Reads the current tab's unclaimed count from its badge label and passes it to the confirm
	/// dialog as the text argument. Example: with daily selected and a badge of 3, the dialog gets
	/// "3".
	/// </summary>
	private void OnClickAllReceibe()
	{
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT);

		string unreceivedCount = null;
		switch (m_currentMissionType)
		{
			case MissionMenuDefine.MISSION_TYPE.DAILY:
				unreceivedCount = m_unreceivedDailyCountLabel.text;
				break;
			case MissionMenuDefine.MISSION_TYPE.WEEKLY:
				unreceivedCount = m_unreceivedWeeklyCountLabel.text;
				break;
			case MissionMenuDefine.MISSION_TYPE.PERMANENT:
				unreceivedCount = m_unreceivedPermanentCountLabel.text;
				break;
		}

		object[] data = { unreceivedCount };
		GUIManager guiMgr = GameManager.GetInstance().GetGUIManager();
		guiMgr.GenerateConfirmWindow("IDC_TEXT_0001448", _RequestReceiveRewardMulti, "IDC_TEXT_0001446", "IDC_TEXT_0001445", false, data);
	}

	/// <summary>
	/// Runs only when the player confirms. Sends the current tab's type, so the server claims the
	/// rewards of that type only.
	/// </summary>
	private void _RequestReceiveRewardMulti(bool isYes)
	{
		if (isYes)
		{
			GameNetwork network = GameManager.GetInstance().GetNetwork();
			GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
			WWWForm body = new WWWForm();
			body.AddField("session_id", systemData.GetSessionId());
			body.AddField("master_version", systemData.GetMasterVersion());
			// The type is sent as its integer value, the same value the code compares against
			// mission_type.
			body.AddField("mission_type", ((int)m_currentMissionType).ToString());
			network.RequestConnection("api/mission/receive_reward_multi", body, _OnClickConfirm);
		}
	}

	/// <summary>
	/// Handles the claim-all reply. It passes the user_magic_stone data to the main menu scene,
	/// then shows an alert with the tab's count. That count is still read from the badge labels,
	/// which were set before this claim.
	/// </summary>
	private void _OnClickConfirm(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		IDictionary<string, object> jsonData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

		IDictionary userMagicDict = jsonData.Get("user_magic_stone") as IDictionary;

		// 課金魔法石.
		UserMagicStoneParam userMagicParam = paramManager.LoadParamByJSON<UserMagicStoneParam>(userMagicDict);
		// UserParam更新.
		MainMenuScene menu = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		menu.UpdateUserParam(userMagicParam);

		string unreceivedCount = null;
		switch (m_currentMissionType)
		{
			case MissionMenuDefine.MISSION_TYPE.DAILY:
				unreceivedCount = m_unreceivedDailyCountLabel.text;
				break;
			case MissionMenuDefine.MISSION_TYPE.WEEKLY:
				unreceivedCount = m_unreceivedWeeklyCountLabel.text;
				break;
			case MissionMenuDefine.MISSION_TYPE.PERMANENT:
				unreceivedCount = m_unreceivedPermanentCountLabel.text;
				break;
		}
		object[] data = { unreceivedCount };
		GUIManager guiMgr = GameManager.GetInstance().GetGUIManager();
		// Initialize is the alert's callback, so closing the alert rebinds the controls and loads
		// the lists again.
		guiMgr.GenerateMissionAlertWindow("IDC_TEXT_0001449", "IDC_TEXT_0001446", Initialize, true, data);
	}
}
