/*
 * Shows one questionnaire's questions, collects the player's choices and posts them to the server.
 * Initialize takes the question id with its group and answer lists, sorts them by their order
 * fields and builds one row per group: radio buttons, check boxes or a pull-down, depending on
 * answer_type. Every built choice is recorded in m_itemObjectList, which both CheckAnswer and
 * OnClickAnswer walk. CheckAnswer runs on toggle changes and pull-down callbacks, and it enables
 * the confirm button only once each group has an answer. After the server replies, an alert is
 * shown, and closing it returns to the questionnaire list.
 */
using System.Collections.Generic;
using global::UIUtilities;
using UnityEngine;

public class EnqueteDetailWindow : SubMenuWindow
{
	/// <summary>
	/// Opens the window as a sub-window of the main menu scene. When the current scene is not a
	/// MainMenuScene, nothing is shown and null is returned.
	/// </summary>
	public static EnqueteDetailWindow ShowSubMenuWindow()
	{
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		MainMenuScene mainMenuScene = sceneManager.GetScene() as MainMenuScene;
		EnqueteDetailWindow result = null;
		if (mainMenuScene != null)
		{
			GameObject go = mainMenuScene.ShowSubWindow("Scene/Enquete/EnqueteDetailWindow", null, true, false);
			result = go.SafeGetComponent<EnqueteDetailWindow>();
		}
		return result;
	}

	/// <summary>
	/// Opens the window through WindowManager instead, without checking the current scene.
	/// </summary>
	public static EnqueteDetailWindow ShowWindow()
	{
		GameObject go = WindowManager.GetInstance().ShowWindow("Scene/Enquete/EnqueteDetailWindow");
		return go.SafeGetComponent<EnqueteDetailWindow>();
	}

	/// <summary>
	/// Must be called once after one of the Show methods, before any button is pressed. The lists
	/// are stored by reference and sorted in place, so the caller's lists are reordered as well.
	/// </summary>
	public void Initialize(int questionId, List<QuestionGroupParam> groupList, List<QuestionAnswerParam> answerList)
	{
		this.m_questionId = questionId;
		this.m_groupList = groupList;
		this.m_answerList = answerList;
		// Sorts in ascending order, e.g. orders 3, 1, 2 become 1, 2, 3, and rows are later built
		// in this sequence.
		this.m_groupList.Sort((QuestionGroupParam x, QuestionGroupParam y) => x.question_group_order - y.question_group_order);
		this.m_answerList.Sort((QuestionAnswerParam x, QuestionAnswerParam y) => x.question_answer_order - y.question_answer_order);
		// A child named AnswerButton, if present, also submits the answers.
		Transform transform = base.gameObject.transform.Find("AnswerButton");
		if (transform != null)
		{
			ButtonHandler buttonHandler = transform.gameObject.AddComponent<ButtonHandler>();
			buttonHandler.SetClickAction(new global::System.Action(this.OnClickAnswer));
		}
		this.m_btnCancel.SetButtonActionInChildren(new EventDelegate.Callback(base.CloseSelf), true);
		this.m_btnConfirm.SetButtonActionInChildren(new EventDelegate.Callback(this.OnClickAnswer), true);
		// Confirm starts disabled, and CheckAnswer enables it once every group is answered.
		this.m_btnConfirm.GetComponent<MhtbButton>().isEnabled = false;
		this._CreateEnqueteItem();
	}

	/// <summary>
	/// Builds one entry per chosen answer, each a dictionary with question_group_id and
	/// question_answer_id, and sends them all. A check-box group with two ticked boxes yields two
	/// entries, while answer types other than 1, 2 and 3 add nothing.
	/// </summary>
	public void OnClickAnswer()
	{
		List<EnqueteDefine.ENQUETE_ITEM_INFO> list = this.GetItemObjectList();
		List<Dictionary<string, int>> answerDicList = new List<Dictionary<string, int>>();
		foreach (EnqueteDefine.ENQUETE_ITEM_INFO itemInfo in list)
		{
			switch (itemInfo.questionGroup.answer_type)
			{
			default:
				continue;
			case 1:
			case 3:
			{
				MhtbToggle toggle = itemInfo.obj.gameObject.GetComponent<MhtbToggle>();
				if (toggle.value)
				{
					Dictionary<string, int> answerDic = new Dictionary<string, int>();
					answerDic["question_group_id"] = itemInfo.questionGroup.id;
					answerDic["question_answer_id"] = itemInfo.answerParam.id;
					answerDicList.Add(answerDic);
				}
				continue;
			}
			case 2:
			{
				EnqueteDetailPullItem item = itemInfo.obj.GetComponent<EnqueteDetailPullItem>();
				// The row's id is matched against the answers of this group, and a row whose id
				// fits none of them adds no entry.
				QuestionAnswerParam questionAnswerParam = this.m_answerList.Find((QuestionAnswerParam x) => x.question_group_id == itemInfo.questionGroup.id && item.id == x.id);
				if (questionAnswerParam != null)
				{
					Dictionary<string, int> pullAnswerDic = new Dictionary<string, int>();
					pullAnswerDic["question_group_id"] = questionAnswerParam.question_group_id;
					pullAnswerDic["question_answer_id"] = questionAnswerParam.id;
					answerDicList.Add(pullAnswerDic);
				}
				continue;
			}
			}
		}
		this.RequestAnswer(answerDicList);
	}

	private void RequestAnswer(List<Dictionary<string, int>> ansDicList)
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("session_id", systemData.GetSessionId());
		wwwform.AddField("master_version", systemData.GetMasterVersion());
		wwwform.AddField("question_id", this.m_questionId);
		// The whole answer list goes out as one JSON array of objects with those two keys.
		wwwform.AddField("answer", MiniJSON.Json.Serialize(ansDicList));
		network.RequestConnection("api/question/answer", wwwform, new global::System.Action<string>(this.AnswerCallback), null, true, null, false);
	}

	/// <summary>
	/// The reply text is not read, so the alert shows for any reply passed to this callback.
	/// </summary>
	private void AnswerCallback(string json)
	{
		GUIManager guimanager = GameManager.GetInstance().GetGUIManager();
		guimanager.GenerateAlertWindow("IDC_TEXT_0000208", "IDC_TEXT_0000010", new global::System.Action(this.DialogCallback), new object[0]);
	}

	/// <summary>
	/// Reopening the list window also requests the list again from the server.
	/// </summary>
	private void DialogCallback()
	{
		base.CloseSelf();
		EnqueteListWindow.ShowSubMenuWindow();
	}

	/// <summary>
	/// Rows are built in m_groupList order. Each group gets the answers whose question_group_id
	/// equals its id, and these keep their sorted order because FindAll preserves order. A group
	/// whose answer_type is not 1, 2 or 3 gets no row.
	/// </summary>
	private void _CreateEnqueteItem()
	{
		this.m_table.Clear();
		foreach (QuestionGroupParam param in this.m_groupList)
		{
			EnqueteDefine.ENQUETE_INFO info = new EnqueteDefine.ENQUETE_INFO();
			info.questionGroup = param;
			info.answerList = this.m_answerList.FindAll((QuestionAnswerParam x) => x.question_group_id == param.id);
			switch (info.questionGroup.answer_type)
			{
			case 1:
				this._CreateRadioButton(info);
				break;
			case 3:
				this._CreateCheckBox(info);
				break;
			case 2:
				this._CratePullDown(info);
				break;
			}
		}
		// The table is laid out once after all rows exist, and then the scroll view is moved back
		// to its start.
		this.m_table.Reposition();
		this.m_table.GetComponentInParent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Adds one row for the question, then one toggle per non-null answer under its checkGroup.
	/// Unlike the radio buttons, these toggles are not put into a MhtbToggleGroup here.
	/// </summary>
	private void _CreateCheckBox(EnqueteDefine.ENQUETE_INFO info)
	{
		EnqueteDefine.ENQUETE_ITEM_INFO itemInfo = new EnqueteDefine.ENQUETE_ITEM_INFO();
		GameObject itemObject = ResourceUtility.InstantiatePrefab(this.m_table.gameObject, "Scene/Enquete/EnqueteCheckListItem", true);
		EnqueteDetailCheckItem enqueteDetailCheckItem = itemObject.GetComponent<EnqueteDetailCheckItem>();
		enqueteDetailCheckItem.lblMessage.text = info.questionGroup.question;
		for (int i = 0; i < info.answerList.Count; i++)
		{
			if (info.answerList[i] != null)
			{
				GameObject toggleObject = ResourceUtility.InstantiatePrefab(enqueteDetailCheckItem.checkGroup.gameObject, "Scene/Enquete/Toggle", true);
				if (toggleObject != null)
				{
					MhtbToggle mhtbToggle = toggleObject.GetComponent<MhtbToggle>();
					// Every change re-checks whether the confirm button may be enabled.
					EventDelegate.Add(mhtbToggle.onChange, new EventDelegate.Callback(this.CheckAnswer));
					UILabel label = toggleObject.GetComponentInChildren<UILabel>();
					label.text = info.answerList[i].answer;
					itemInfo.obj = toggleObject;
					itemInfo.questionGroup = info.questionGroup;
					itemInfo.answerParam = info.answerList[i];
					// There is one entry per toggle, so a group's entries sit next to each other
					// in m_itemObjectList, and CheckAnswer depends on this.
					this.m_itemObjectList.Add(itemInfo);
				}
			}
		}
	}

	private void _CreateRadioButton(EnqueteDefine.ENQUETE_INFO info)
	{
		EnqueteDefine.ENQUETE_ITEM_INFO itemInfo = new EnqueteDefine.ENQUETE_ITEM_INFO();
		GameObject itemObject = ResourceUtility.InstantiatePrefab(this.m_table.gameObject, "Scene/Enquete/EnqueteRadioListItem", true);
		EnqueteDetailRadioItem enqueteDetailRadioItem = itemObject.GetComponent<EnqueteDetailRadioItem>();
		enqueteDetailRadioItem.lblMessage.text = info.questionGroup.question;
		for (int i = 0; i < info.answerList.Count; i++)
		{
			if (info.answerList[i] != null)
			{
				GameObject radioObject = ResourceUtility.InstantiatePrefab(enqueteDetailRadioItem.radioGroup.gameObject, "Scene/Enquete/RadioButton", true);
				if (radioObject != null)
				{
					UILabel label = radioObject.GetComponentInChildren<UILabel>();
					label.text = info.answerList[i].answer;
					MhtbToggle toggle = radioObject.GetComponent<MhtbToggle>();
					EventDelegate.Add(toggle.onChange, new EventDelegate.Callback(this.CheckAnswer));
					// The toggles are added to the row's MhtbToggleGroup, which links the radio
					// buttons of one question together.
					MhtbToggleGroup toggleGroup = itemObject.GetComponent<MhtbToggleGroup>();
					toggleGroup.Add(toggle);
					itemInfo.obj = radioObject;
					itemInfo.questionGroup = info.questionGroup;
					itemInfo.answerParam = info.answerList[i];
					this.m_itemObjectList.Add(itemInfo);
				}
			}
		}
	}

	/// <summary>
	/// Unlike the other rows, one entry is recorded for the whole group. Its obj is the row itself,
	/// because CheckAnswer and OnClickAnswer read the EnqueteDetailPullItem id from that object.
	/// </summary>
	private void _CratePullDown(EnqueteDefine.ENQUETE_INFO info)
	{
		EnqueteDefine.ENQUETE_ITEM_INFO itemInfo = new EnqueteDefine.ENQUETE_ITEM_INFO();
		info.answerList.Sort((QuestionAnswerParam x, QuestionAnswerParam y) => x.question_answer_order - y.question_answer_order);
		GameObject itemObject = ResourceUtility.InstantiatePrefab(this.m_table.gameObject, "Scene/Enquete/EnquetePullListItem", true);
		EnqueteDetailPullItem enqueteDetailPullItem = itemObject.GetComponent<EnqueteDetailPullItem>();
		enqueteDetailPullItem.lblMessage.text = info.questionGroup.question;
		GameObject pullDownObject = ResourceUtility.InstantiatePrefab(enqueteDetailPullItem.content, "Scene/Enquete/PullDown", true);
		if (pullDownObject != null)
		{
			UIButton button = pullDownObject.GetComponent<UIButton>();
			if (null != button)
			{
				// The closure captures info and itemObject, so each pull-down opens its own
				// group's answers and passes its own row to the select window.
				EventDelegate.Add(button.onClick, delegate()
				{
					this.OnClickPullDown(info.answerList, itemObject);
				});
			}
			itemInfo.obj = itemObject;
			itemInfo.questionGroup = info.questionGroup;
			// The group must have at least one answer here. answerParam is set to the first
			// answer, while OnClickAnswer takes the answer from the row's id instead.
			itemInfo.answerParam = info.answerList[0];
			this.m_itemObjectList.Add(itemInfo);
		}
	}

	public List<EnqueteDefine.ENQUETE_ITEM_INFO> GetItemObjectList()
	{
		return this.m_itemObjectList;
	}

	/// <summary>
	/// Passes CheckAnswer as the callback, so SelectWindow can use it to re-check the confirm
	/// state.
	/// </summary>
	private void OnClickPullDown(List<QuestionAnswerParam> answerList, GameObject obj)
	{
		SoundManager.GetInstance().GenerateSE(221, 0f, false);
		SelectWindow selectWindow = SelectWindow.ShowSubMenuWindow();
		selectWindow.InitializeEnquete(answerList, obj, new global::System.Action(this.CheckAnswer));
		selectWindow.EnableColider(false);
	}

	/// <summary>
	/// Counts answered groups and enables confirm only when the count equals the number of groups.
	/// id keeps the group counted last, so further selected items of that same group are skipped,
	/// which relies on each group's entries being contiguous. Example: group 5 has two ticked
	/// boxes, then group 7 has one. The first box counts (1, id 5), the second is skipped, and
	/// group 7 counts (2), so with two groups confirm turns on.
	/// </summary>
	private void CheckAnswer()
	{
		SoundManager.GetInstance().GenerateSE(221, 0f, false);
		int answeredCount = 0;
		List<EnqueteDefine.ENQUETE_ITEM_INFO> list = this.GetItemObjectList();
		int prevAnsweredCount = 0;
		int id = -1;
		foreach (EnqueteDefine.ENQUETE_ITEM_INFO itemInfo in list)
		{
			switch (itemInfo.questionGroup.answer_type)
			{
			case 1:
			case 3:
			{
				MhtbToggle toggle = itemInfo.obj.GetComponent<MhtbToggle>();
				if (null != toggle && toggle.value && id != itemInfo.questionGroup.id)
				{
					answeredCount++;
				}
				break;
			}
			case 2:
			{
				EnqueteDetailPullItem item = itemInfo.obj.GetComponent<EnqueteDetailPullItem>();
				QuestionAnswerParam questionAnswerParam = this.m_answerList.Find((QuestionAnswerParam x) => x.question_group_id == itemInfo.questionGroup.id && item.id == x.id);
				if (questionAnswerParam != null && id != itemInfo.questionGroup.id)
				{
					answeredCount++;
				}
				break;
			}
			}
			// id changes only when this item was counted, so an unselected item in between does
			// not reset it.
			if (prevAnsweredCount != answeredCount)
			{
				id = itemInfo.questionGroup.id;
			}
			prevAnsweredCount = answeredCount;
		}
		this.m_btnConfirm.GetComponent<MhtbButton>().isEnabled = (answeredCount == this.m_groupList.Count);
	}

	/// <summary>
	/// Re-checks the confirm state, with its sound, when the main close button is reported.
	/// </summary>
	public override void NotificationOnMainCloseButton()
	{
		this.CheckAnswer();
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}

	[SerializeField]
	private UITable m_table;

	[SerializeField]
	private GameObject m_btnConfirm;

	[SerializeField]
	private GameObject m_btnCancel;

	private int m_questionId;

	private List<QuestionGroupParam> m_groupList;

	private List<QuestionAnswerParam> m_answerList;

	/// <summary>
	/// Holds one entry per toggle and one per pull-down row, in creation order.
	/// </summary>
	private List<EnqueteDefine.ENQUETE_ITEM_INFO> m_itemObjectList = new List<EnqueteDefine.ENQUETE_ITEM_INFO>();
}
