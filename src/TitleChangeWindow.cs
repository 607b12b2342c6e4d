/*
 * Submenu for choosing which owned title the player displays. Show opens the window through
 * SubMenuBase and stores the current title. Start shows that title's name, disables the confirm
 * button and requests the owned list, and ListInfoCallback adds a TitleListItem for each entry.
 * Clicking an item selects it, deselects the others and enables confirm. Confirm posts the chosen
 * title id to api/title/change, and ChangeCallback gives the returned user to the main menu and
 * closes the window.
 */
using CharacterDefine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TitleChangeWindow : SubMenuWindow
{
	[SerializeField]
	private UILabel m_lblWindowName;		//タイトル名

	[SerializeField]
	private UILabel m_lblSelectedTitle;  //選択された称号

	[SerializeField]
	private UILabel m_lblMessage;		//下部テキスト

	[SerializeField]
	private GameObject m_btnFix;

	[SerializeField]
	private GameObject m_btnArrowUp;

	[SerializeField]
	private GameObject m_btnArrowDown;

	[SerializeField]
	private GameObject m_titleList;

	[SerializeField]
	private MhtbToggleGroup m_toggleGroup;

	private TitleParam			m_currentTitle;
	private UIScrollView		m_scrollview;

	/// <summary>
	/// 表示
	/// </summary>
	public static TitleChangeWindow Show(TitleParam title)
	{
		string prefabPath = "Scene/Battle/TitleChangeWindow";

		GameObject prefabObj = SubMenuBase.ShowWindow(prefabPath, null, true);
		var component = prefabObj.GetComponent<TitleChangeWindow>();
		// Start, which Unity runs after Show returns, reads this to fill the selected-title label.
		component.m_currentTitle = title;

		return component;
	}

	/// <summary>
	/// 開始
	/// </summary>
	public override void Start()
	{
		base.Start();

		m_scrollview = m_titleList.GetComponentInChildren<UIScrollView>();

		MhtbButton button = m_btnFix.GetComponent<MhtbButton>();
		if (button != null)
		{
			EventDelegate.Add(button.onClick, RequestChange);
			// Stays disabled until OnClickListItem enables it, so a change request follows a list
			// selection.
			button.isEnabled = false;
		}

		m_lblSelectedTitle.text = m_currentTitle == null ? string.Empty : m_currentTitle.name;

		//リスト取得
		RequestListInfo();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// リスト取得
	/// </summary>
	private void RequestListInfo()
	{

		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData data = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm form = new WWWForm();
		// Session id and master version go with both requests in this class.
		form.AddField("session_id", data.GetSessionId());
		form.AddField("master_version", data.GetMasterVersion());

		// The response goes to ListInfoCallback, which builds the list.
		network.RequestConnection(
			"api/title/list_info",
			form,
			ListInfoCallback,
			null,
			true,
			null,
			false
			);
	}

	//リスト取得コールバック
	private void ListInfoCallback(string json)
	{

		//クリエイト.
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		// The cast expects a top-level JSON object; if "user_title_list" is absent, no items are
		// added.
		Dictionary<string, object> json_dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

		//本体.
		if (json_dict.ContainsKey("user_title_list"))
		{
			IList userTitle = json_dict["user_title_list"] as IList;
			var listData= paramManager.LoadParamListByJSON<UserTitleParam>(userTitle);
			foreach (UserTitleParam title in listData)
			{
				// Each owned entry is matched to its master TitleParam by title_id.
				TitleParam titleData = paramManager.GetTitle(title.title_id);
				AddTitle(titleData);
			}

		}
	}

	private void AddTitle(TitleParam title)
	{
		//リスト
		UIGrid grid = m_titleList.GetComponentInChildren<UIGrid>();

		TitleListItem item = TitleListItem.Create(title, OnClickListItem);
		// The item is parented under the grid and its scale reset. The grid reposition and scroll
		// reset run again for each added item.
		item.transform.parent = grid.transform;
		item.transform.localScale = Vector3.one;

		m_toggleGroup.Add(item.GetToggle());

		grid.Reposition();

		m_scrollview.ResetPosition();
	} 

	/// <summary>
	/// 称号リストがタップされたとき
	/// </summary>
	private void OnClickListItem(TitleListItem item)
	{
		MhtbToggle clickedToggle = item.GetToggle();
		// Exclusivity is kept by hand: every other toggle is turned off and its sprite name
		// switched from "_on" to "_off", and the clicked one gets the reverse.
		foreach(MhtbToggle t in m_toggleGroup.list)
		{
			if(clickedToggle != t)
			{
				t.value = false;
				
				UISprite s = t.gameObject.GetComponentInChildren<UISprite>();
				// Replace changes every occurrence of "_on" in the sprite name, not only a suffix.
				s.spriteName = s.spriteName.Replace("_on","_off");
			}
		}

		clickedToggle.value = true;
		UISprite clickedSprite = clickedToggle.gameObject.GetComponentInChildren<UISprite>();
		clickedSprite.spriteName = clickedSprite.spriteName.Replace("_off", "_on");

		MhtbButton button = m_btnFix.GetComponentInChildren<MhtbButton>();
		if (button != null)
		{
			button.isEnabled = true;
		}

		// The chosen title becomes the title_id that RequestChange sends.
		m_currentTitle = item.titleData;
		m_lblSelectedTitle.text = m_currentTitle.name;
	}

	private void RequestChange()
	{

		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData data = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm form = new WWWForm();
		form.AddField("session_id", data.GetSessionId());
		form.AddField("master_version", data.GetMasterVersion());
		form.AddField("title_id",m_currentTitle.id.ToString());

		network.RequestConnection(
			"api/title/change",
			form,
			ChangeCallback,
			null,
			true,
			null,
			false
			);
	}

	//称号変更コールバック
	private void ChangeCallback(string json)
	{

		//クリエイト.
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		Dictionary<string, object> json_dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
			
		//ユーザー.
		UserParam user = null;
		// user stays null when the response has no "user" key, and is still passed to
		// UpdateUserParam.
		if (json_dict.ContainsKey("user"))
		{
			IDictionary userDataDict = json_dict["user"] as IDictionary;
			user = paramManager.LoadParamByJSON<UserParam>(userDataDict);
		}

		SubMenuBase.GetMainMenu().UpdateUserParam(user, null, null);
		//あとはすべてサーバーから情報を取ってくる.
		CloseSelf();		//ウィンドウを閉じる.
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}
}
