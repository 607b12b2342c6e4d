/*
 * Shows the notice window as a list that can switch to one notice's detail. Initialize requests
 * the notices, and _LoadByJSON localizes them, sorts them newest first and builds a row for each.
 * m_state records the view: clicking a row clears the list and shows a detail panel, and Back
 * destroys that panel and rebuilds the list from the stored notices. When the window closes, the
 * newest start date is saved, and that date hides NEW on those rows the next time the window
 * opens.
 */
using System;
using System.Collections.Generic;
using UIUtilities;
using UnityEngine;

public class NoticeWindow : SubMenuWindow
{
	[SerializeField] private UISprite m_subBackGround;
	[SerializeField] private UITable m_table;
	[SerializeField] private UIScrollView m_scrollView;
	[SerializeField] private MhtbScrollArrowComponent m_scrollArrow;

	private MainMenuScene m_mainMenu;

    // State. 1:リスト 2:詳細
    private int m_state = 1;

    private List<NoticeParam> m_noticeList = new List<NoticeParam>();
    private NoticeDetailComponent m_detailItem;

	/// <summary>
	/// Returns null when the current scene is not a MainMenuScene. In that case nothing is shown
	/// and no request is made.
	/// </summary>
	public static NoticeWindow ShowSubMenuWindow()
	{
		SceneManager sceneMgr = GameManager.GetInstance().GetSceneManager();
		MainMenuScene menu = sceneMgr.GetScene() as MainMenuScene;
		NoticeWindow comp = null;

		if (menu != null)
		{
			GameObject obj = menu.ShowSubWindow("Scene/Notice/NoticeWindow");
			comp = GameObjectUtility.SafeGetComponent<NoticeWindow>(obj);
			comp.Initialize();
		}

		return comp;
	}

	public void Initialize()
	{
		SetTitle("IDC_TEXT_0000249", MenuDefine.HINT_TYPE.HINT_TYPE_NONE);

		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm body = new WWWForm();
		body.AddField("session_id", systemData.GetSessionId());
		body.AddField("master_version", systemData.GetMasterVersion());
		network.RequestConnection("api/notice/list_info", body, json =>
		{
			_LoadByJSON(json);
		});
	}

	private void _LoadByJSON(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		Dictionary<string, object> jsonData =
			(Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

		List<object> missionList = jsonData.Get("notice_info_list") as List<object>;
		List<NoticeParam> paramList = paramManager.LoadParamListByJSON<NoticeParam>(missionList);
		// タイトルローカライズ
		LocalizeUtility.LocalizationByParam<NoticeParam>(ref paramList, "title");
		// テキスト部分ローカライズ
		LocalizeUtility.LocalizationByParam<NoticeParam>(ref paramList, "text");

		// 日付の新しい順でソート
		m_noticeList = paramList;

		// param2 is compared against param1, which sorts the newest first. Example: notices dated
		// 05/01 and 05/03 end up in the order 05/03, 05/01. CloseSelf relies on index 0 being the
		// newest.
		m_noticeList.Sort((param1, param2) =>
		{

			return DateTime.Compare(DateTime.Parse(param2.start_date), DateTime.Parse(param1.start_date));
		});

		_ShowNoticeList();
	}

	private void _ShowNoticeList()
	{

		foreach (NoticeParam param in m_noticeList)
		{
			NoticeItemCompornent comp = NoticeItemCompornent.CreateInstance(param);
			comp.transform.parent = m_table.transform;
			comp.transform.localScale = Vector3.one;
			comp.onClickDetailButton = _OnClickDetailButtonHandler;
			// Reposition is called after each row is added. The scroll view is reset once, after
			// all rows are in.
			m_table.Reposition();

		}
		m_scrollView.ResetPosition();
	}

	/// <summary>
	/// The list rows are destroyed before the detail panel opens. Back rebuilds them from
	/// m_noticeList.
	/// </summary>
	private void _OnClickDetailButtonHandler(NoticeParam param)
	{
		m_table.Clear();
		_Reload();
		SoundManager.GetInstance().GenerateSE(SeDefine.Constants.SE_ID_SELECT);
		m_detailItem = NoticeDetailComponent.CreateInstance(param);
		m_detailItem.transform.parent = transform;
		m_detailItem.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Switches between the list and the detail view. State 1 hides the scroll view and arrow,
	/// shows the sub background and moves to 2; state 2 does the reverse.
	/// </summary>
	private void _Reload()
	{
		switch (m_state)
		{
		case 1:
			SubMenuBase.GetMainMenu().SubWindowChangeHomeToBack(); // 演出つき処理.
			m_scrollView.gameObject.SetActive(false);
			m_scrollArrow.gameObject.SetActive(false);
			m_subBackGround.gameObject.SetActive(true);
			m_state = 2;
			break;
		case 2:
			SubMenuBase.GetMainMenu().SubWindowChangeBackToHome(); // 演出つき処理.
			m_subBackGround.gameObject.SetActive(false);
			m_scrollArrow.gameObject.SetActive(true);
			m_scrollView.gameObject.SetActive(true);
			m_state = 1;
			break;
		}
	}

	/// <summary>
	/// When a detail is open, the main menu is switched back to home first. The newest start date
	/// is saved only if notices were loaded.
	/// </summary>
	public override void CloseSelf()
	{
		switch (m_state)
		{
		case 1:
			break;
		case 2:
			SubMenuBase.GetMainMenu().SubWindowChangeBackToHome(); // 演出つき処理.
			break;
		}
		// お知らせを表示したことにする.
		if (m_noticeList.Count > 0)
		{
			SaveDataUtility.SetString("notice_start_date_key", m_noticeList[0].start_date.ToString());
		}
		base.CloseSelf();
	}

	/// <summary>
	/// Destroys the open detail panel, returns to the list state and rebuilds the rows.
	/// </summary>
	public override void OnClickBack()
	{
		m_detailItem.Destroy();
		_Reload();
		_ShowNoticeList();
	}
}
