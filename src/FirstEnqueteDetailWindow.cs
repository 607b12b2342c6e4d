/*
 * Shows the first-time questionnaire for one question, builds its rows from server data and posts
 * the chosen answers. Show stores the QuestionParam and requests api/question/list_info, and the
 * reply reaches Initialize. Initialize parses groups and answers, keeps this question's groups in
 * order and builds one row per group. Every toggle change and pull-down choice runs CheckAnswer,
 * which enables confirm only once each group has an answer. Confirm collects the picks from
 * m_itemObjectList, closes the window and posts them to api/question/answer, and the reply's
 * dialog leads to the main menu. The IsShowingFirstEnquete flag is set in Initialize and cleared
 * on cancel or in DialogCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIUtilities;

public class FirstEnqueteDetailWindow : BaseWindow
{
    [SerializeField]
    private UITable m_table = null;

    [SerializeField]
    private GameObject m_btnConfirm = null;

    [SerializeField]
    private GameObject m_btnCancel = null;

    /// <summary>
    /// Question whose groups are shown; Show sets it before the list request so that Initialize can
    /// filter by its id.
    /// </summary>
    private QuestionParam m_questionParam = null;
    /// <summary>
    /// Groups of this question, sorted by question_group_order; its Count is the number of answered
    /// groups CheckAnswer needs before it enables confirm.
    /// </summary>
    private List<QuestionGroupParam> m_groupList = null;

    /// <summary>
    /// One entry per check box or radio toggle and one per pull-down row, added in group order by
    /// the _Create methods; OnClickAnswer and CheckAnswer walk it in that order.
    /// </summary>
    private List<EnqueteDefine.ENQUETE_ITEM_INFO> m_itemObjectList = new List<EnqueteDefine.ENQUETE_ITEM_INFO>();
    /// <summary>
    /// Groups for every question in the list_info reply, filled by LoadByJson.
    /// </summary>
    private List<QuestionGroupParam> m_questionGroupParamList = null;

    /// <summary>
    /// Answers for every group in the list_info reply; rows pick theirs by question_group_id, and
    /// pull-down picks are matched against it by answer id.
    /// </summary>
    private List<QuestionAnswerParam> m_questionAnswerParamList = null;

    public static FirstEnqueteDetailWindow Show(QuestionParam param)
    {
        string prefabName = "Scene/Enquete/FirstEnqueteDetailWindow";
        GameObject obj = WindowManager.GetInstance().ShowWindow(prefabName);
        FirstEnqueteDetailWindow window = GameObjectUtility.SafeGetComponent<FirstEnqueteDetailWindow>(obj);
        // The parameter must be set before the request, because Initialize reads its id when the
        // reply arrives.
        window.SetQuestionParam(param);

        window.RequestListInfo();

        return window;
    }

    private void SetQuestionParam(QuestionParam param)
    {
        m_questionParam = param;
    }

    public void RequestListInfo()
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        WWWForm form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());
        form.AddField("master_version", systemData.GetMasterVersion());

        // Initialize runs as the callback with the reply body, so rows are built only after the
        // server answers.
        network.RequestConnection("api/question/list_info", form, Initialize);
    }

    public void Initialize(string json)
    {
        GameInfoData data = GameDataManager.GetInstance().GetInfoData();
        // Marks the questionnaire as showing; OnClickCancel and DialogCallback clear it again.
        data.SetIsShowingFirstEnquete(true);

        LoadByJson(json);

        // Keeps only this question's groups; the comparison subtracts orders, so the sort is
        // ascending, e.g. orders 3 and 1 give 2, which puts order 1 first.
        m_groupList = m_questionGroupParamList.FindAll(x => x.question_id == m_questionParam.id);
        m_groupList.Sort(
            (x, y) =>
            {
                return x.question_group_order - y.question_group_order;
            });

        // An optional child named AnswerButton also submits through OnClickAnswer when it is
        // present.
        Transform backTransform = gameObject.transform.Find("AnswerButton");
        if (backTransform != null)
        {
            ButtonHandler handler = backTransform.gameObject.AddComponent<ButtonHandler>();
            handler.SetClickAction(new Action(OnClickAnswer));
        }

        UIUtility.SetButtonActionInChildren(m_btnCancel, new EventDelegate.Callback(OnClickCancel), true);
        UIUtility.SetButtonActionInChildren(m_btnConfirm, new EventDelegate.Callback(OnClickAnswer), true);

        // Both buttons start disabled; CheckAnswer later enables confirm once every group is
        // answered and sets cancel disabled again.
        MhtbButton cancel = m_btnCancel.GetComponent<MhtbButton>();
        if (null != cancel)
        {
            cancel.isEnabled = false;
        }

        MhtbButton retry = m_btnConfirm.GetComponent<MhtbButton>();
        if (null != retry)
        {
            retry.isEnabled = false;
        }

        // Rows are built last, after the group list is filtered and sorted, since
        // _CreateEnqueteItem iterates m_groupList.
        _CreateEnqueteItem();
    }

    private void OnClickCancel()
    {
        // Cancel closes the window, clears the showing flag and moves to the next scene without
        // sending any answers.
        SceneManager scMng = GameManager.GetInstance().GetSceneManager();

        CloseSelf();

        GameInfoData data = GameDataManager.GetInstance().GetInfoData();
        data.SetIsShowingFirstEnquete(false);

        scMng.NextScene();
    }

    public void OnClickAnswer()
    {
        // Builds the payload: one dictionary per checked toggle, and one per pull-down whose
        // chosen id matches an answer of its group.
        List<EnqueteDefine.ENQUETE_ITEM_INFO> infoList = GetItemObjectList();
        List<Dictionary<string, int>> ansDicList = new List<Dictionary<string, int>>();
        foreach (var p in infoList)
        {
            switch (p.questionGroup.answer_type)
            {
                case (int)EnqueteDefine.ENQUTE_TYPE.ENQUTE_TYPE_RADIO_BUTTON:
                case (int)EnqueteDefine.ENQUTE_TYPE.ENQUTE_TYPE_CHECK_BOX:
                    {
                        MhtbToggle toggle = p.obj.gameObject.GetComponent<MhtbToggle>();
                        // Unchecked toggles add nothing; a check box group with two checked
                        // toggles adds two entries with the same question_group_id.
                        if (toggle.value)
                        {
                            Dictionary<string, int> dic = new Dictionary<string, int>();
                            dic["question_group_id"] = p.questionGroup.id;
                            dic["question_answer_id"] = p.answerParam.id;
                            ansDicList.Add(dic);
                        }

                    }
                    break;

                case (int)EnqueteDefine.ENQUTE_TYPE.ENQUTE_TYPE_PULL_DOWN:
                    {
                        EnqueteDetailPullItem item = p.obj.GetComponent<EnqueteDetailPullItem>();
                        // item.id holds the id written by SelectWindow.Select; if no answer of
                        // this group has that id, the row adds nothing.
                        QuestionAnswerParam param = m_questionAnswerParamList.Find(x => x.question_group_id == p.questionGroup.id && item.id == x.id);
                        if (param != null)
                        {
                            Dictionary<string, int> dic = new Dictionary<string, int>();
                            dic["question_group_id"] = param.question_group_id;
                            dic["question_answer_id"] = param.id;
                            ansDicList.Add(dic);
                        }
                    }

                    break;
            }
        }

        // The window closes before the request, so AnswerCallback runs after it has gone.
        CloseSelf();

        RequestAnswer(ansDicList);
    }

    private void RequestAnswer(List<Dictionary<string, int>> ansDicList)
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        WWWForm form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());
        form.AddField("master_version", systemData.GetMasterVersion());

        form.AddField("question_id", m_questionParam.id);
        // Serialized as a JSON array, e.g. [{"question_group_id":5,"question_answer_id":12}] for a
        // single pick of answer 12 in group 5.
        form.AddField("answer", MiniJSON.Json.Serialize(ansDicList));

        // This uses ForceRequestConnection where the list request uses RequestConnection; the
        // reply goes to AnswerCallback.
        network.ForceRequestConnection("api/question/answer", form, AnswerCallback);
    }

    private void LoadByJson(string json)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        // Expects an object holding question_group_list and question_answer_list arrays; each
        // array is loaded into a param list and then localized.
        Dictionary<string, object> data = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        //Param
        IList questionGroupList = data.Get("question_group_list") as IList;
        m_questionGroupParamList = paramManager.LoadParamListByJSON<QuestionGroupParam>(questionGroupList);

        // Passed by ref, so the localizer may replace the list reference that was just loaded.
        LocalizeUtility.LocalizationByParam<QuestionGroupParam>(ref m_questionGroupParamList, "question");

        IList questionAnswerlist = data.Get("question_answer_list") as IList;
        m_questionAnswerParamList = paramManager.LoadParamListByJSON<QuestionAnswerParam>(questionAnswerlist);

        LocalizeUtility.LocalizationByParam<QuestionAnswerParam>(ref m_questionAnswerParamList, "answer");
    }

    private void AnswerCallback(string json)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
        // The reply body is not read; both dialog actions are DialogCallback, so either way the
        // flow ends in the main menu.
        guiManager.GenerateWindowAddCloseEvent(paramManager.GetMessage("IDC_TEXT_0000208"), paramManager.GetMessage("IDC_TEXT_0000010"), new Action(DialogCallback), new Action(DialogCallback), true);
    }

    private void DialogCallback()
    {
        SceneManager scMng = GameManager.GetInstance().GetSceneManager();

        GameInfoData data = GameDataManager.GetInstance().GetInfoData();
        data.SetIsShowingFirstEnquete(false);

        // Clears the showing flag, then starts a main menu scene marked isStartUp and
        // isCheckResource, with transitioning set first.
        scMng.SetActiveNextScene(true);

        MainMenuSceneAttribute Param = new MainMenuSceneAttribute();
        Param.isStartUp = true;
        Param.isCheckResource = true;
        scMng.SetIsTransitioning(true);
        scMng.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, Param, true);
    }

    private void _CreateEnqueteItem()
    {
        // Rows are added in m_groupList order, so m_itemObjectList entries stay grouped by
        // question group, which CheckAnswer relies on.
        m_table.Clear();

        foreach (var param in m_groupList)
        {
            EnqueteDefine.ENQUETE_INFO info;
            info = new EnqueteDefine.ENQUETE_INFO();
            info.questionGroup = param;

            // This group's answers, sorted ascending by question_answer_order.
            info.answerList = m_questionAnswerParamList.FindAll(x => x.question_group_id == param.id);
            info.answerList.Sort(
                (x, y) =>
                {
                    return x.question_answer_order - y.question_answer_order;
                });

            // Answer types other than these three create no row and no entry.
            switch (info.questionGroup.answer_type)
            {
                case (int)EnqueteDefine.ENQUTE_TYPE.ENQUTE_TYPE_CHECK_BOX:
                    _CreateCheckBox(info);
                    break;
                case (int)EnqueteDefine.ENQUTE_TYPE.ENQUTE_TYPE_RADIO_BUTTON:
                    _CreateRadioButton(info);
                    break;
                case (int)EnqueteDefine.ENQUTE_TYPE.ENQUTE_TYPE_PULL_DOWN:
                    _CratePullDown(info);
                    break;
            }
        }

        // Lays out the new rows and scrolls the parent scroll view back to its start.
        m_table.Reposition();
        m_table.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    private void _CreateCheckBox(EnqueteDefine.ENQUETE_INFO info)
    {
        EnqueteDefine.ENQUETE_ITEM_INFO itemInfo;
        itemInfo = new EnqueteDefine.ENQUETE_ITEM_INFO();

        // One row per group under the table, with one toggle per non-null answer under its
        // checkGroup.
        GameObject obj = ResourceUtility.InstantiatePrefab(m_table.gameObject, "Scene/Enquete/EnqueteCheckListItem");
        EnqueteDetailCheckItem item = obj.GetComponent<EnqueteDetailCheckItem>();
        item.lblMessage.text = info.questionGroup.question;

        for (int i = 0; i < info.answerList.Count; i++)
        {
            if (info.answerList[i] != null)
            {
                GameObject p2 = ResourceUtility.InstantiatePrefab(item.checkGroup.gameObject, "Scene/Enquete/Toggle");

                if (p2 != null)
                {
                    MhtbToggle toggle = p2.GetComponent<MhtbToggle>();

                    // Each toggle change reruns CheckAnswer to update the confirm button.
                    EventDelegate.Add(toggle.onChange, new EventDelegate.Callback(CheckAnswer));

                    UILabel label = p2.GetComponentInChildren<UILabel>();
                    label.text = info.answerList[i].answer;

                    // The entry points at the toggle object itself, where OnClickAnswer and
                    // CheckAnswer read MhtbToggle.
                    itemInfo.obj = p2;
                    itemInfo.questionGroup = info.questionGroup;
                    itemInfo.answerParam = info.answerList[i];
                    m_itemObjectList.Add(itemInfo);
                }
            }
        }
    }

    private void _CreateRadioButton(EnqueteDefine.ENQUETE_INFO info)
    {
        EnqueteDefine.ENQUETE_ITEM_INFO itemInfo;
        itemInfo = new EnqueteDefine.ENQUETE_ITEM_INFO();


        GameObject obj = ResourceUtility.InstantiatePrefab(m_table.gameObject, "Scene/Enquete/EnqueteRadioListItem");


        EnqueteDetailRadioItem item = obj.GetComponent<EnqueteDetailRadioItem>();
        item.lblMessage.text = info.questionGroup.question;

        for (int i = 0; i < info.answerList.Count; i++)
        {
            if (info.answerList[i] != null)
            {
                GameObject p2 = ResourceUtility.InstantiatePrefab(item.radioGroup.gameObject, "Scene/Enquete/RadioButton");

                if (p2 != null)
                {
                    UILabel label = p2.GetComponentInChildren<UILabel>();
                    label.text = info.answerList[i].answer;

                    MhtbToggle toggle = p2.GetComponent<MhtbToggle>();

                    EventDelegate.Add(toggle.onChange, new EventDelegate.Callback(CheckAnswer));

                    // Each toggle is registered with the MhtbToggleGroup on the row object (obj),
                    // not on radioGroup where it was instantiated.
                    MhtbToggleGroup group = obj.GetComponent<MhtbToggleGroup>();
                    group.Add(toggle);

                    itemInfo.obj = p2;
                    itemInfo.questionGroup = info.questionGroup;
                    itemInfo.answerParam = info.answerList[i];
                    m_itemObjectList.Add(itemInfo);
                }
            }
        }
    }

    private void _CratePullDown(EnqueteDefine.ENQUETE_INFO info)
    {
        EnqueteDefine.ENQUETE_ITEM_INFO itemInfo;
        itemInfo = new EnqueteDefine.ENQUETE_ITEM_INFO();

        GameObject obj = ResourceUtility.InstantiatePrefab(m_table.gameObject, "Scene/Enquete/EnquetePullListItem");
        EnqueteDetailPullItem item = obj.GetComponent<EnqueteDetailPullItem>();
        item.lblMessage.text = info.questionGroup.question;

        // A single PullDown button goes under item.content; SelectWindow.Select later writes the
        // chosen text into its label.
        GameObject p2 = ResourceUtility.InstantiatePrefab(item.content, "Scene/Enquete/PullDown");

        if (p2 != null)
        {
            UIButton button = p2.GetComponent<UIButton>();
            if (null != button)
            {
                EventDelegate.Add(button.onClick, delegate ()
                {
                    // The closure passes this group's sorted answers and the row object, so the
                    // picked id lands on this row's EnqueteDetailPullItem.
                    OnClickPullDown(info.answerList, obj);
                });
            }

            // Unlike toggle entries, this entry points at the row, which carries the
            // EnqueteDetailPullItem holding the chosen id; answerParam is the first answer, but
            // OnClickAnswer reads item.id instead.
            itemInfo.obj = obj;
            itemInfo.questionGroup = info.questionGroup;
            itemInfo.answerParam = info.answerList[0];
            m_itemObjectList.Add(itemInfo);
        }
    }

    public List<EnqueteDefine.ENQUETE_ITEM_INFO> GetItemObjectList()
    {
        return m_itemObjectList;
    }

    private void OnClickPullDown(List<QuestionAnswerParam> answerList, GameObject obj)
    {
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSEFromRowData(201, 0f);

        SelectWindow selWindow = SelectWindow.ShowWindow();
        // Opens the choice list; a choice writes its id to the row and then calls CheckAnswer.
        selWindow.InitializeEnquete(answerList, obj, CheckAnswer);
    }

    /// <summary>
    /// 回答全クリア判定
    /// </summary>
    private void CheckAnswer()
    {
        // Counts groups with at least one answer, either a checked toggle or a pull-down id found
        // among the group's answers. prevId holds the group of the last entry that raised num, so
        // later entries of that group add nothing.
        int num = 0;

        List<EnqueteDefine.ENQUETE_ITEM_INFO> infoList = GetItemObjectList();

        int prevnum = 0;
        int prevId = -1;
        foreach (var p in infoList)
        {
            switch (p.questionGroup.answer_type)
            {
                case (int)EnqueteDefine.ENQUTE_TYPE.ENQUTE_TYPE_CHECK_BOX:
                case (int)EnqueteDefine.ENQUTE_TYPE.ENQUTE_TYPE_RADIO_BUTTON:
                    {
                        MhtbToggle toggle = p.obj.GetComponent<MhtbToggle>();
                        if (null != toggle)
                        {
                            if (toggle.value && prevId != p.questionGroup.id)
                            {
                                num++;
                            }
                        }
                    }

                    break;

                case (int)EnqueteDefine.ENQUTE_TYPE.ENQUTE_TYPE_PULL_DOWN:
                    {
                        EnqueteDetailPullItem item = p.obj.GetComponent<EnqueteDetailPullItem>();
                        QuestionAnswerParam param = m_questionAnswerParamList.Find(x => x.question_group_id == p.questionGroup.id && item.id == x.id);
                        if (param != null && prevId != p.questionGroup.id)
                        {
                            num++;
                        }
                    }

                    break;
            }

            // Example: group 1 has two checked boxes and group 2 has a selected radio. The count
            // goes 1, stays 1 (prevId is 1), then reaches 2, which matches two groups and enables
            // confirm. This works because each group's entries are adjacent.
            if (prevnum != num)
            {
                prevId = p.questionGroup.id;
            }

            prevnum = num;
        }

        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSEFromRowData(201, 0f);
        // Confirm follows the count on every call, and cancel is set disabled each time.
        m_btnConfirm.GetComponent<MhtbButton>().isEnabled = num == m_groupList.Count ? true : false;
        m_btnCancel.GetComponent<MhtbButton>().isEnabled = false;

    }
}
