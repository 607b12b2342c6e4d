/*
 * Shows a scrollable list of choices and reports which one was picked. SelectListItem rows call
 * SelectWindow.Select with their id and text. InitializeEnquete fills the rows from questionnaire
 * answers and writes the pick into a pull-down row, while InitializeLanguageWindow offers language
 * values 1 to 3 and writes the pick into LanguagelPullItemData. Select closes the window first and
 * then runs the stored callback. The window opens through the main menu's sub-window path or
 * through WindowManager, and CloseSelf picks the matching close path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIUtilities;

public class SelectListItem : BaseMonoBehaviour
{
    private SelectWindow m_parent;
    private int m_id = 0;
    private string m_text = string.Empty;

    /// <summary>
    /// CreateInstance
    /// </summary>
    public static SelectListItem CreateInstance()
    {
        // Instantiates the list item prefab and returns its SelectListItem for the caller to
        // parent and initialize.
        GameObject obj = ResourceUtility.InstantiatePrefab("Scene/Enquete/SelectListItem");
        SelectListItem item = GameObjectUtility.SafeGetComponent<SelectListItem>(obj);
        return item;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(SelectWindow parent, string text, int id)
    {
        m_id = id;
        m_text = text;
        m_parent = parent;

        UILabel uiLabel = base.gameObject.GetComponentInChildren<UILabel>();
        if (null != uiLabel)
        {
            uiLabel.SetText(m_text);
        }

        UIButton button = base.gameObject.GetComponent<UIButton>();
        if (null != button)
        {
            // A click hands this row's id and text to the owning window.
            EventDelegate.Add(button.onClick, new EventDelegate.Callback(OnClickAnswer));
        }
    }

    private void OnClickAnswer()
    {
        m_parent.Select(m_id, m_text);
    }
}

public class SelectWindow : SubMenuWindow
{
    [SerializeField]
    private UITable m_table;
    private GameObject m_obj;
    private System.Action m_callBack;

    private LanguagelPullItemData m_pullItemData;

    public static SelectWindow ShowSubMenuWindow()
    {
        SceneManager scMng = GameManager.GetInstance().GetSceneManager();
        SceneCtrl scene = scMng.GetScene();
        MainMenuScene menu = scene as MainMenuScene;

        SelectWindow window = null;

        // Returns null when the current scene is not a MainMenuScene.
        if (menu != null)
        {
            string prefabName = "Scene/Enquete/SelectWindow";
            GameObject obj = menu.ShowSubWindow(prefabName);
            window = GameObjectUtility.SafeGetComponent<SelectWindow>(obj);
        }

        return window;
    }

    public static SelectWindow ShowWindow()
    {
        string prefabName = "Scene/Enquete/SelectWindow";
        GameObject obj = WindowManager.GetInstance().ShowWindow(prefabName);
        SelectWindow window = GameObjectUtility.SafeGetComponent<SelectWindow>(obj);

        return window;
    }

    public void InitializeLanguageWindow(LanguagelPullItemData pullItem, System.Action action)
    {
        GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();

        m_pullItemData = pullItem;
        // Preloads the user's current language, so that value stays in place if nothing is picked.
        m_pullItemData.languageType = userData.user.language_type;

        m_callBack = action;

        m_table.Clear();

        // Builds rows for values 1, 2 and 3, each labeled by LanguageUtility.
        for (int i = 1; i < 4; i++)
        {
            SelectListItem item = SelectListItem.CreateInstance();
            item.Initialize(this, LanguageUtility.ConvertValueToLanguage(i), i);
            item.transform.parent = m_table.transform;
            item.transform.localScale = Vector3.one;
        }

        m_table.Reposition();
        m_table.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    public void InitializeEnquete(List<QuestionAnswerParam> answerList, GameObject obj, System.Action action)
    {
        m_obj = obj;

        m_callBack = action;

        m_table.Clear();

        for (int i = 0; i < answerList.Count; i++)
        {
            if (answerList[i] != null)
            {
                SelectListItem item = SelectListItem.CreateInstance();
                // Each row carries the answer's id, which Select writes to the pull-down row; null
                // answers get no row.
                item.Initialize(this, answerList[i].answer, answerList[i].id);
                item.transform.parent = m_table.transform;
                item.transform.localScale = Vector3.one;
            }
        }

        m_table.Reposition();
        m_table.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    public void Select(int id, string text)
    {
        // InitializeEnquete sets m_obj and InitializeLanguageWindow sets m_pullItemData, so each
        // path updates only its own target.
        if (null != m_obj)
        {
            EnqueteDetailPullItem item = m_obj.GetComponent<EnqueteDetailPullItem>();
            item.id = id;
            // The label is the first UILabel under the row's content, which holds the PullDown
            // button.
            UILabel label = item.content.GetComponentInChildren<UILabel>();
            label.SetText(text);
        }

        if (m_pullItemData != null)
        {
            m_pullItemData.languageType = id;
        }

        // The window closes before the callback runs, so the callback sees the target already
        // updated.
        CloseSelf();

        if (m_callBack != null)
        {
            m_callBack();
        }
    }

    public void EnableColider(bool val)
    {
    }

    public override void CloseSelf()
    {
        // Without a main menu, closes through WindowManager to match ShowWindow; otherwise the
        // sub-menu close runs.
        if (GetMainMenu() == null)
        {
            WindowManager.GetInstance().CloseCurrentWindow();
        }
        else
        {
            base.CloseSelf();
        }
    }

    public override bool IsVisibleGemGold()
    {
        return false;
    }
}
