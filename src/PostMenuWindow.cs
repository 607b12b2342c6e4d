/*
 * Runs the mailbox window. Each of three tabs asks the server for a page of unreceived posts, and
 * every response replaces the post list, attachment info and counters before the rows are redrawn.
 * Reaching the bottom of the scroll view fetches the next page and appends to the rows instead of
 * clearing them. Receiving one post or all of them sends a request whose response asks for the
 * list again, updates the user parameters in the main menu and redraws. The current page, expiry
 * filter, received state and tab type are shared by every request, deferred retry and response
 * handler. Requests go out only while the network is idle: list requests wait in a coroutine, and
 * receive requests are simply not sent.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UIUtilities;
using UnityEngine;

public class PostMenuWindow : SubMenuWindow
{
    private enum POST_EXPIRY_TYPE
    {
        NONE = -1,
        EXSISTS_LIMIT,
        NO_LIMIT,
    }

    /// <summary>
    /// The selected tab. It sets the is_all field sent to the server and picks which page count
    /// _GetTotalPageCount returns.
    /// </summary>
    private enum POST_LIST_TYPE
    {
        ALL = 0,
        NO_LIMIT,
        LIMITED,
    }

    /// <summary>
    /// These nullable flags are the expiry filters for the two expiry tabs; the All tab passes
    /// null, which means no filter.
    /// </summary>
    private static readonly bool? EXPIRY_TYPE_NO_LIMIT = true;
    private static readonly bool? EXPIRY_TYPE_EXSITS_LIMIT = false;

    [SerializeField]
    private GameObject m_btnAll;

    [SerializeField]
    private GameObject m_countAll;

    [SerializeField]
    private GameObject m_btnExpiryNone;

    [SerializeField]
    private GameObject m_countExpiryNone;

    [SerializeField]
    private GameObject m_btnExpiryExist;

    [SerializeField]
    private GameObject m_countExpiryExist;

    [SerializeField]
    private GameObject m_btnBulkReceive;

    [SerializeField]
    private GameObject m_unreceiveCount;

    [SerializeField]
    private MhtbScrollView m_scrPostList = null;

    [SerializeField]
    private GameObject m_nonLabel = null;

    public List<UserPostParam> m_userPostList;

    //次ページ表示用
    private int m_currentPageNumber = 1;
    /// <summary>
    /// Raw number of unreceived posts from the last response. The three fields below are page
    /// counts at ten posts per page, rounded up.
    /// </summary>
    private int m_allCount = 1;
    private int m_countTotal = 1;
    private int m_noLimitCount = 1;
    private int m_limitedCount = 1;
    /// <summary>
    /// Replaced on every list response and passed to each newly created row.
    /// </summary>
    private PostMenuDefine.PostAttachInfo m_attachInfo = new PostMenuDefine.PostAttachInfo();

    /// <summary>
    /// Null while the All tab is active; otherwise true for posts without expiry and false for
    /// posts with expiry.
    /// </summary>
    private bool? m_currentExpiryState;
    private PostMenuDefine.RECEIVED_STATE m_currentReceivedState;

    /// <summary>
    /// Set at the end of _Initialize, so the toggle change made there does not play a sound.
    /// </summary>
    private bool m_isInit = false;
    /// <summary>
    /// Id of a single receive that has been sent but not answered, or -1. While it is set, other
    /// receive clicks are ignored; the response uses it to remove that row.
    /// </summary>
    private int m_userPostId = -1;


    private POST_LIST_TYPE m_listType;

    /// <summary>
    /// At most one deferred list request; a newer deferral stops the older one.
    /// </summary>
    private Coroutine m_pendingListRequest;

    /////////////////////////////////////////////////////////////////
    // メンバ

    public static PostMenuWindow Show()
    {
        var path = "Scene/Post/PostWindow";
        // The window component has its toggle actions bound in Awake, and _Initialize then selects
        // the All tab, which leads to the first list request.
        GameObject go = ShowWindow(path, null, true);
        PostMenuWindow retComponent = go.GetComponent<PostMenuWindow>();
        retComponent._Initialize();

        return retComponent;
    }


    private void _Initialize()
    {
        var toggleAll = m_btnAll.GetComponentInChildren<MhtbToggle>();
        if (toggleAll != null)
        {
            toggleAll.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400FF"));
            toggleAll.SetPressedLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#7D3500FF"));

            // m_isInit is still false here, so the resulting _OnChangeAll call skips its sound
            // effect.
            toggleAll.value = true;
        }

        var toggleNone = m_btnExpiryNone.GetComponentInChildren<MhtbToggle>();
        if (toggleNone != null)
        {
            toggleNone.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400FF"));
            toggleNone.SetPressedLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#7D3500FF"));
        }

        var toggleLimit = m_btnExpiryExist.GetComponentInChildren<MhtbToggle>();
        if (toggleLimit != null)
        {
            toggleLimit.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400FF"));
            toggleLimit.SetPressedLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#7D3500FF"));
        }

        m_isInit = true;
    }

    public override void Awake()
    {
        base.Awake();
        isTweenAlpha = true;
        // Starts on ALL to match the All toggle that _Initialize switches on.
        m_listType = POST_LIST_TYPE.ALL;
        SetTitle("IDC_TEXT_0001334", MenuDefine.HINT_TYPE.HINT_TYPE_POST);

        UIUtility.SetToggleActionInChildren(m_btnAll, _OnChangeAll);
        UIUtility.SetToggleActionInChildren(m_btnExpiryNone, _OnChangeExpiryNone);
        UIUtility.SetToggleActionInChildren(m_btnExpiryExist, _OnChangeExpiryExist);

        UIUtility.SetButtonActionInChildren(m_btnBulkReceive, _OnClickBulkReceive, true);

        m_scrPostList.onScrollBottom = () => { LoadNextPage(); };
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        GameManager.GetInstance().GetHelpManager().CheckRead(HelpDefine.SCENE_TYPE.SCENE_TYPE_POST, 0, 0);
    }

    //次ページを表示
    void LoadNextPage()
    {
        // The total comes from the last response for the current tab. Example: all_count 23 gives
        // 3 pages, so no request is made once page 3 is shown.
        if (m_currentPageNumber >= _GetTotalPageCount())
        {
            return;
        }

        // The pre-increment stores the new page before the request, even if sending is deferred.
        _RequestListInfo(++m_currentPageNumber);
    }

    //前ページを表示
    void LoadPrePage()
    {
        // Page 1 is the lowest page; below it nothing is requested.
        if (m_currentPageNumber == 1)
        {
            return;
        }

        _RequestListInfo(--m_currentPageNumber);
    }

    /////////////////////////////////////////////////////////////////
    // イベント

    /// <summary>
    /// すべてToggle値変更
    /// </summary>
    /// <param name="isChecked">Is checked.</param>
    void _OnChangeAll(bool isChecked)
    {
        // Toggles report both on and off. Only the newly checked tab acts, so switching tabs sends
        // one request.
        if (isChecked == false)
        {
            return;
        }

        if (m_isInit == true)
        {
            SoundManager sound = GameManager.GetInstance().GetSoundManager();
            sound.GenerateSE(SeDefine.Constants.SE_ID_SHOW_WINDOW);
        }

        // m_listType must be set before the request because _RequestListInfo reads it for the
        // is_all field.
        m_listType = POST_LIST_TYPE.ALL;
        _RequestListInfo(PostMenuDefine.RECEIVED_STATE.NOT_RECEIVED);
    }

    /// <summary>
    /// 期限なしToggle値変更
    /// </summary>
    /// <param name="isChecked">Is checked.</param>
    void _OnChangeExpiryNone(bool isChecked)
    {
        if (isChecked == false)
        {
            return;
        }

        if (m_isInit == true)
        {
            SoundManager sound = GameManager.GetInstance().GetSoundManager();
            sound.GenerateSE(SeDefine.Constants.SE_ID_SHOW_WINDOW);
        }

        m_listType = POST_LIST_TYPE.NO_LIMIT;
        // True selects posts without expiry; the response is also filtered on this flag.
        _RequestListInfo(PostMenuDefine.RECEIVED_STATE.NOT_RECEIVED, EXPIRY_TYPE_NO_LIMIT);
    }

    /// <summary>
    /// 期限ありToggle値変更
    /// </summary>
    /// <param name="isChecked">Is checked.</param>
    void _OnChangeExpiryExist(bool isChecked)
    {
        if (isChecked == false)
        {
            return;
        }

        if (m_isInit == true)
        {
            SoundManager sound = GameManager.GetInstance().GetSoundManager();
            sound.GenerateSE(SeDefine.Constants.SE_ID_SHOW_WINDOW);
        }

        m_listType = POST_LIST_TYPE.LIMITED;
        _RequestListInfo(PostMenuDefine.RECEIVED_STATE.NOT_RECEIVED, EXPIRY_TYPE_EXSITS_LIMIT);
    }


    /// <summary>
    /// 一括受け取りボタンクリック
    /// </summary>
    void _OnClickBulkReceive()
    {
        SoundManager sound = GameManager.GetInstance().GetSoundManager();
        sound.GenerateSE(SeDefine.Constants.SE_ID_POST_ACCEPT);
        // Receives everything up to the highest post id currently shown; see _RequestReceiveMulti.
        _RequestReceiveMulti();
    }

    /// <summary>
    /// 受取ボタンクリック
    /// </summary>
    /// <param name="item">Item.</param>
    void _OnClickReceiveButton(PostListItemCompornent item)
    {
        // Ignores clicks while a single receive is waiting for its response.
        if (m_userPostId != -1)
        {
            return;
        }

        SoundManager sound = GameManager.GetInstance().GetSoundManager();
        sound.GenerateSE(SeDefine.Constants.SE_ID_SELECT);
        _RequestReceive(item.userData.id);
    }


    ///////////////////////////////////////////////////////////////////////////
    // 通信

    /// <summary>
    /// 一覧情報取得リクエスト
    /// </summary>
    void _RequestListInfo(int pageNumber)
    {
        // Paging keeps the stored filter and received state and changes only the page.
        _RequestListInfo(m_currentReceivedState, m_currentExpiryState, pageNumber);
    }

    /// <summary>
    /// 一覧情報取得リクエスト
    /// </summary>
    void _RequestListInfo(PostMenuDefine.RECEIVED_STATE received)
    {
        // Null expiry means no filter; the list always restarts at page 1.
        _RequestListInfo(received, null, 1);
    }

    /// <summary>
    /// 一覧情報取得リクエスト
    /// </summary>
    /// <param name="received">Received.</param>
    /// <param name="expiryType">Expiry type. true : 期限なし. false : 期限付き</param>
    void _RequestListInfo(PostMenuDefine.RECEIVED_STATE received, bool? expiryType)
    {
        _RequestListInfo(received, expiryType, 1);
    }

    /// <summary>
    /// 一覧情報取得リクエスト
    /// </summary>
    /// <param name="received">Received.</param>
    /// <param name="expiryType">Expiry type. true : 期限なし. false : 期限付き</param>
    /// <param name="pageNumber">ページ 1～</param>
    void _RequestListInfo(PostMenuDefine.RECEIVED_STATE received, bool? expiryType, int pageNumber)
    {
        // The state is stored before the send. Later paging calls and the response handlers reuse
        // it, even if the request is deferred because the network is busy.
        m_currentPageNumber = pageNumber;
        m_currentExpiryState = expiryType;
        m_currentReceivedState = received;

        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        {
            // While another request is in flight, the send waits until the network is free.
            // The page number has already been updated regardless.
            if (network.IsAsync() == false)
            {
                WWWForm form = new WWWForm();
                form.AddField("session_id", systemData.GetSessionId());
                form.AddField("master_version", systemData.GetMasterVersion());

                form.AddField("page", pageNumber);

                form.AddField("received", (int)received);
                // Sends 1 only for true, so false and null both send 0; is_all is what tells the
                // All tab apart from the limited tab.
                form.AddField("expiry_type", m_currentExpiryState == true ? 1 : 0);
                form.AddField("is_all", m_listType == PostMenuWindow.POST_LIST_TYPE.ALL ? 1 : 0);

                // expiryType is captured so the response is filtered by this request's filter,
                // even if the stored state has changed since.
                network.RequestConnection("api/post/list_info", form, (json) => { _OnRespondedListInfo(json, expiryType); }, null, true, null, false);
            }
            else
            {
                Debug.Log("network.IsAsync () = " + network.IsAsync());
                if (m_pendingListRequest != null)
                {
                    // Only the newest deferred request survives, so rapid paging or tab changes do
                    // not queue stale requests.
                    StopCoroutine(m_pendingListRequest);
                }
                m_pendingListRequest = StartCoroutine(_RequestListInfoWhenIdle(received, expiryType, pageNumber));
            }
        }
    }

    /// <summary>
    /// Checks once per frame until the network is idle, then sends only if the stored state still
    /// matches this request. A newer request made in between has replaced it, so this one is
    /// dropped. If the network is busy again, the call defers once more.
    /// </summary>
    private IEnumerator _RequestListInfoWhenIdle(PostMenuDefine.RECEIVED_STATE received, bool? expiryType, int pageNumber)
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        while (network.IsAsync() == true)
        {
            yield return null;
        }

        m_pendingListRequest = null;
        if (m_currentPageNumber == pageNumber && m_currentExpiryState == expiryType && m_currentReceivedState == received)
        {
            _RequestListInfo(received, expiryType, pageNumber);
        }
    }

    void _OnRespondedListInfo(string json, bool? expiryType)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        Dictionary<string, object> dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        IList userPostList = dic.Get("user_post_list") as IList;
        m_userPostList = paramManager.LoadParamListByJSON<UserPostParam>(userPostList);
        if (expiryType.HasValue == true)
        {
            // Keeps only posts whose expiry_type equals the requested flag; a null filter keeps
            // every post.
            m_userPostList = m_userPostList.FindAll(x => x.expiry_type == expiryType && expiryType.HasValue == true);
        }

        // 添付情報の取得
        IList userPostItemList = dic.Get("user_post_item_list") as IList;
        // Each attachment list is replaced, not merged, so rows created later use the attachments
        // of this page only.
        m_attachInfo.userPostItemList = paramManager.LoadParamListByJSON<UserPostItemParam>(userPostItemList);

        IList userPostArmorList = dic.Get("user_post_armor_list") as IList;
        m_attachInfo.userPostArmorList = paramManager.LoadParamListByJSON<UserPostArmorParam>(userPostArmorList);

        IList userPostWeaponList = dic.Get("user_post_weapon_list") as IList;
        m_attachInfo.userPostWeaponList = paramManager.LoadParamListByJSON<UserPostWeaponParam>(userPostWeaponList);

        IList userPostRecipeList = dic.Get("user_post_recipe_list") as IList;
        m_attachInfo.userPostRecipeList = paramManager.LoadParamListByJSON<UserPostRecipeParam>(userPostRecipeList);

        IList userPostHeroList = dic.Get("user_post_hero_list") as IList;
        m_attachInfo.userPostHeroList = paramManager.LoadParamListByJSON<UserPostHeroParam>(userPostHeroList);

        IList userPostHeroPictureList = dic.Get("user_post_hero_picture_list") as IList;
        m_attachInfo.userPostHeroPictureList = paramManager.LoadParamListByJSON<UserPostHeroPictureParam>(userPostHeroPictureList);

        m_allCount = NumberUtility.ToIntOrZero(dic.Get("all_count"));
        // The float division rounds up. Example: 23 gives 2.3 and then 3 pages. 0 gives 0 pages,
        // so LoadNextPage stops at page 1.
        m_countTotal = Mathf.CeilToInt(m_allCount / 10.0f);

        // 表示
        UIUtility.SetLabelInChildren(m_countAll, m_allCount.ToString());
        m_countAll.SetActive(m_allCount > 0);
        // The unreceived label always shows all_count, whatever tab is selected.
        UIUtility.SetLabelInChildren(m_unreceiveCount, string.Format(paramManager.GetMessage("IDC_TEXT_0001335"), m_allCount));

        int offExpiryCount = NumberUtility.ToIntOrZero(dic.Get("off_expiry_count"));
        // Same ten-per-page rounding as above, for posts without expiry.
        m_noLimitCount = Mathf.CeilToInt(offExpiryCount / 10.0f);
        UIUtility.SetLabelInChildren(m_countExpiryNone, offExpiryCount.ToString());
        m_countExpiryNone.SetActive(offExpiryCount > 0);

        int onExpiryCount = NumberUtility.ToIntOrZero(dic.Get("on_expiry_count"));
        // Same rounding, for posts with expiry.
        m_limitedCount = Mathf.CeilToInt(onExpiryCount / 10.0f);
        UIUtility.SetLabelInChildren(m_countExpiryExist, onExpiryCount.ToString());
        m_countExpiryExist.SetActive(onExpiryCount > 0);

        //メール０件のときは、一括受取ボタンを無効化する
        MhtbButton button = m_btnBulkReceive.GetComponentInChildren<MhtbButton>();
        // The bulk button follows the posts of this response after filtering, not the rows already
        // on screen.
        if (m_userPostList.Count == 0)
        {
            if (button != null)
            {
                button.isEnabled = false;
            }
        }
        else
        {
            if (button != null)
            {
                button.isEnabled = true;
            }
        }

        // The main menu badge also uses all_count.
        SubMenuBase.GetMainMenu().SetPostUnreadCount(m_allCount);

        _ShowPostList();
        // Runs after every list response, not only the first one.
        OnInitialize();
    }

    /// <summary>
    /// 一括受け取りリクエスト送信
    /// </summary>
    void _RequestReceiveMulti()
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        // リストの中から最大のuserPostIdを取り出す
        UITable table = m_scrPostList.GetComponentInChildren<UITable>();
        int maxId = -1;
        // Picks the largest id among the rows shown. Example: rows 5, 9 and 7 send 9.
        foreach (Transform target_transform in table.GetChildList())
        {
            PostListItemCompornent item = target_transform.GetComponent<PostListItemCompornent>();
            if (item.userData.id > maxId)
            {
                maxId = item.userData.id;
            }
        }

        // With no rows, maxId stays -1 and nothing is sent.
        if (maxId == -1)
        {
            return;
        }

        // If the network is busy, the click is dropped; unlike list requests, this is not
        // deferred.
        if (network.IsAsync() == false)
        {
            WWWForm form = new WWWForm();
            form.AddField("session_id", systemData.GetSessionId());
            form.AddField("master_version", systemData.GetMasterVersion());

            form.AddField("user_post_id", maxId);

            // LIMITED sends 0, NO_LIMIT sends 1 and ALL sends -1. The list request sends 0 for the
            // All tab instead.
            int effectType = -1;
            if (m_listType == POST_LIST_TYPE.LIMITED)
            {
                effectType = 0;
            }
            else if (m_listType == POST_LIST_TYPE.NO_LIMIT)
            {
                effectType = 1;
            }
            form.AddField("expiry_type", effectType);
            form.AddField("is_all", m_listType == PostMenuWindow.POST_LIST_TYPE.ALL ? 1 : 0);

            network.RequestConnection("api/post/receive_multi", form, (json) => { _OnRespondedReceiveMulti(json); }, null, true, null, false);
        }
    }

    void _OnRespondedReceiveMulti(string json)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        Dictionary<string, object> dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        // This resets the page to 1, so the _ShowPostList call below clears the table and redraws
        // the previously fetched posts until the new list response replaces them.
        _RequestListInfo(1);

        IDictionary userData = dic.Get("user") as IDictionary;
        UserParam userParam = paramManager.LoadParamByJSON<UserParam>(userData);

        IDictionary magicStoneData = dic.Get("user_magic_stone") as IDictionary;
        UserMagicStoneParam magicStoneParam = paramManager.LoadParamByJSON<UserMagicStoneParam>(magicStoneData);

        // Received rewards update the user and magic stone values shown by the main menu.
        SubMenuBase.GetMainMenu().UpdateUserParam(userParam, magicStoneParam, null);

        _ShowPostList();
    }

    /// <summary>
    /// 受取リクエスト送信
    /// </summary>
    void _RequestReceive(int userPostId)
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        {
            if (network.IsAsync() == false)
            {
                // Set only when the request is actually sent, which locks further receive clicks
                // until the response.
                m_userPostId = userPostId;

                WWWForm form = new WWWForm();
                form.AddField("session_id", systemData.GetSessionId());
                form.AddField("master_version", systemData.GetMasterVersion());

                form.AddField("user_post_id", userPostId);

                network.RequestConnection(
                    "api/post/receive", form,
                    (json) => { _OnRespondedReceive(json); }, null, true, null, false);
            }
        }
    }

    void _OnRespondedReceive(string json)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        Dictionary<string, object> dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        // Asks again for the current page with the same filter, so the received post disappears
        // from the server data.
        _RequestListInfo(m_currentPageNumber);

        IDictionary userData = dic.Get("user") as IDictionary;
        UserParam userParam = paramManager.LoadParamByJSON<UserParam>(userData);

        IDictionary magicStoneData = dic.Get("user_magic_stone") as IDictionary;
        UserMagicStoneParam magicStoneParam = paramManager.LoadParamByJSON<UserMagicStoneParam>(magicStoneData);

        SubMenuBase.GetMainMenu().UpdateUserParam(userParam, magicStoneParam, null);

        // Removes the received row locally right away, repositions the table and clears the lock.
        if (m_userPostId != -1)
        {
            UITable table = m_scrPostList.GetComponentInChildren<UITable>();
            foreach (Transform target_transform in table.GetChildList())
            {
                PostListItemCompornent item = target_transform.GetComponent<PostListItemCompornent>();
                if (item.userData.id == m_userPostId)
                {
                    table.Remove(target_transform);
                }
            }
            table.Reposition();
            m_userPostId = -1;
        }

        _ShowPostList();
    }

    /// <summary>
    /// Page 1 or below clears the table. Later pages append and skip any post whose id already has
    /// a row, so overlapping pages do not show duplicates.
    /// </summary>
    void _ShowPostList()
    {
        UITable table = m_scrPostList.GetComponentInChildren<UITable>();
        //２ページ以降は表示をクリアしない
        if (m_currentPageNumber <= 1)
        {
            table.Clear();
        }

        //UserPostList情報から表示項目の作成
        foreach (UserPostParam param in m_userPostList)
        {
            bool isNew = true;
            foreach (Transform target_transform in table.GetChildList())
            {
                PostListItemCompornent item = target_transform.GetComponent<PostListItemCompornent>();
                if (item.userData.id == param.id)
                {
                    isNew = false;
                    break;
                }
            }

            if (isNew == false)
            {
                continue;
            }

            // CreateInstance can return null; such posts get no row.
            PostListItemCompornent listItem = PostListItemCompornent.CreateInstance(param, m_attachInfo);
            if (listItem == null)
            {
                continue;
            }

            listItem.onClickReceive = _OnClickReceiveButton;
            // Rows are parented under the table with their scale and position reset, and the
            // Reposition call below lays them out.
            listItem.transform.parent = table.transform;
            listItem.transform.localScale = Vector3.one;
            listItem.transform.localPosition   = Vector3.zero;
        }

        table.Reposition();
        //２ページ以降はリストの先頭の位置をいじらない
        if (m_currentPageNumber <= 1)
        {
            // Only a fresh first page scrolls back to the top; appended pages keep the reader's
            // position.
            m_scrPostList.ResetPosition();
        }

        // 表示情報の更新　
        UIProgressBar progress = m_scrPostList.verticalScrollBar;
        // Fires the scroll bar's change handlers so anything tied to them refreshes after the
        // content changed.
        if (progress != null && EventDelegate.IsValid(progress.onChange) == true)
        {
            EventDelegate.Execute(progress.onChange);
        }

        // The empty message shows only when the table has no rows at all.
        m_nonLabel.SetActive(table.Count() == 0);
        ParameterManager param_mgr = GameManager.GetInstance().GetParamManager();
        UIUtility.SetLabelInChildren(m_nonLabel, string.Format(param_mgr.GetMessage("IDC_TEXT_0001349")));
    }


    int _GetTotalPageCount()
    {
        // Returns the page count for the active tab from the last response, or 1 for any other
        // value.
        switch (m_listType)
        {
            case POST_LIST_TYPE.ALL:
                return m_countTotal;
            case POST_LIST_TYPE.NO_LIMIT:
                return m_noLimitCount;
            case POST_LIST_TYPE.LIMITED:
                return m_limitedCount;
            default:
                break;
        }
        return 1;
    }

    public override void CloseSelf()
    {
        // Before closing, passes the main menu's unread count to the option menu window, if one
        // exists.
        OptionMenuWindow optionMenuWindow = GetMainMenu().GetSubMenuWindowComponent<OptionMenuWindow>();
        if (optionMenuWindow != null)
        {
            optionMenuWindow.SetPostLabel(GetMainMenu().GetPostUnreadCount());
        }

        base.CloseSelf();
    }
}
