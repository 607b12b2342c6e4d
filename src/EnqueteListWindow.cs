/*
 * Lists the available questionnaires and opens the detail window for the one chosen. Both Show
 * methods open the window and immediately request the list from the server. The reply carries
 * questionnaires, question groups and answers, which LoadByJson parses and localizes into three
 * lists. ListInfoCallback adds one EnqueteListItem per questionnaire, and a row's button calls
 * MoveAnswer, which picks that questionnaire's groups and answers and hands them to
 * EnqueteDetailWindow.
 */
using System.Collections;
using System.Collections.Generic;
using global::UIUtilities;
using MiniJSON;
using UnityEngine;

public class EnqueteListWindow : SubMenuWindow
{
	/// <summary>
	/// Returns null without requesting anything when the current scene is not a MainMenuScene.
	/// </summary>
	public static EnqueteListWindow ShowSubMenuWindow()
	{
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		MainMenuScene mainMenuScene = sceneManager.GetScene() as MainMenuScene;
		EnqueteListWindow enqueteListWindow = null;
		if (mainMenuScene != null)
		{
			GameObject go = mainMenuScene.ShowSubWindow("Scene/Enquete/EnqueteListWindow", null, true, false);
			enqueteListWindow = go.SafeGetComponent<EnqueteListWindow>();
			enqueteListWindow.RequestListInfo();
		}
		return enqueteListWindow;
	}

	public static EnqueteListWindow ShowWindow()
	{
		GameObject go = WindowManager.GetInstance().ShowWindow("Scene/Enquete/EnqueteListWindow");
		EnqueteListWindow enqueteListWindow = go.SafeGetComponent<EnqueteListWindow>();
		enqueteListWindow.RequestListInfo();
		return enqueteListWindow;
	}

	/// <summary>
	/// Sends only the session id and master version, and the reply arrives in ListInfoCallback.
	/// </summary>
	private void RequestListInfo()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("session_id", systemData.GetSessionId());
		wwwform.AddField("master_version", systemData.GetMasterVersion());
		network.RequestConnection("api/question/list_info", wwwform, new global::System.Action<string>(this.ListInfoCallback), null, true, null, false);
	}

	/// <summary>
	/// Each row is parented to the table with its scale reset to one. The table is laid out again
	/// and the scroll view reset after every row, so the last pass covers them all.
	/// </summary>
	private void ListInfoCallback(string json)
	{
		this.LoadByJson(json);
		foreach (QuestionParam param in this.m_questionParamList)
		{
			EnqueteListItem enqueteListItem = EnqueteListItem.CreateInstance();
			enqueteListItem.Initialize(this, param);
			enqueteListItem.transform.parent = this.m_enqueteList.transform;
			enqueteListItem.transform.localScale = Vector3.one;
			this.m_enqueteList.Reposition();
			this.m_enqueteList.GetComponentInParent<UIScrollView>().ResetPosition();
		}
	}

	/// <summary>
	/// Reads question_list, question_group_list and question_answer_list from the reply and
	/// localizes their title, question and answer fields respectively. A key missing from the reply
	/// passes a null list to LoadParamListByJSON. Also sets the window title.
	/// </summary>
	private void LoadByJson(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		Dictionary<string, object> dictionary = (Dictionary<string, object>)Json.Deserialize(json);
		IList list = dictionary.Get("question_list") as IList;
		this.m_questionParamList = paramManager.LoadParamListByJSON<QuestionParam>(list);
		LocalizeUtility.LocalizationByParam<QuestionParam>(ref this.m_questionParamList, "title");
		IList list2 = dictionary.Get("question_group_list") as IList;
		this.m_questionGroupParamList = paramManager.LoadParamListByJSON<QuestionGroupParam>(list2);
		LocalizeUtility.LocalizationByParam<QuestionGroupParam>(ref this.m_questionGroupParamList, "question");
		IList list3 = dictionary.Get("question_answer_list") as IList;
		this.m_questionAnswerParamList = paramManager.LoadParamListByJSON<QuestionAnswerParam>(list3);
		LocalizeUtility.LocalizationByParam<QuestionAnswerParam>(ref this.m_questionAnswerParamList, "answer");
		base.SetTitle("IDC_TEXT_0000182", MenuDefine.HINT_TYPE.HINT_TYPE_NONE);
	}

	/// <summary>
	/// Closes this window first, then gathers the groups whose question_id equals id and the
	/// answers that belong to any of those groups, each sorted by its order field. Example: if
	/// question 4 has groups 10 and 11, every answer with question_group_id 10 or 11 is selected.
	/// </summary>
	public void MoveAnswer(int id)
	{
		base.CloseSelf();
		List<QuestionGroupParam> groupList = this.m_questionGroupParamList.FindAll((QuestionGroupParam x) => x.question_id == id);
		groupList.Sort((QuestionGroupParam x, QuestionGroupParam y) => x.question_group_order - y.question_group_order);
		List<QuestionAnswerParam> list = this.m_questionAnswerParamList.FindAll((QuestionAnswerParam x) => groupList.Exists((QuestionGroupParam y) => y.id == x.question_group_id));
		list.Sort((QuestionAnswerParam x, QuestionAnswerParam y) => x.question_answer_order - y.question_answer_order);
		// EnqueteDetailWindow.Initialize must follow at once, as it builds the rows and wires the
		// buttons.
		EnqueteDetailWindow enqueteDetailWindow = EnqueteDetailWindow.ShowSubMenuWindow();
		enqueteDetailWindow.Initialize(id, groupList, list);
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}

	[Inject]
	private UITable m_enqueteList;

	/// <summary>
	/// Holds one entry per questionnaire, and each becomes a list row.
	/// </summary>
	private List<QuestionParam> m_questionParamList;

	/// <summary>
	/// Holds the groups and answers of all questionnaires together, and MoveAnswer filters them by
	/// questionnaire.
	/// </summary>
	private List<QuestionGroupParam> m_questionGroupParamList;

	private List<QuestionAnswerParam> m_questionAnswerParamList;
}
