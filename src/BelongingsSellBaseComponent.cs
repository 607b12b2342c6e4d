/*
 * Windows for selling belongings and for confirming a skill grant on equipment, all opened from a
 * parent menu. The sell windows share a base class: a subclass builds a list of id, count and
 * category entries, RequestSell posts it as JSON to the sell endpoint, and _SellCallback refreshes
 * user data, makes the parent reload from the response, closes the window and shows an alert. The
 * counted window sells one element in a quantity the player picks, while the selected window sells
 * a fixed list, drawing the first 12 icons at once and the rest two per frame through an
 * enumerator stepped in Update. The confirm window shows the skill carried by a ticket item, posts
 * the grant request, then reloads whichever menu opened it and opens the skill detail window.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class BelongingsSellBaseComponent : SubMenuWindow
{
    /// <summary>
    /// Owning menu; each subclass sets it in Initialize, and _SellCallback uses it to reload the
    /// list and to update the sell-enabled state, so it must be set before any sell response
    /// arrives.
    /// </summary>
    protected BelongingsMenuComponent m_parent;

    /// <summary>
    /// Each entry becomes a dictionary of string values, and the whole list is serialized into one
    /// goods_list field. For example, one weapon with id 57 gives
    /// [{"id":"57","count":"1","category":"2"}]. The server reply goes to _SellCallback.
    /// </summary>
    public void RequestSell(List<BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO> infoList)
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        WWWForm param = new WWWForm();

        // Session id and master version head every request built in this document, including the
        // skill grant request.
        param.AddField("session_id", systemData.GetSessionId());
        param.AddField("master_version", systemData.GetMasterVersion());

        // 売却情報
        var goodsList = new List<Dictionary<string, object>>();
        foreach (BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO element in infoList)
        {
            var goods = new Dictionary<string, object>();
            // Values are turned into strings first, so the JSON carries them as strings, not
            // numbers.
            goods.Add("id", element.id.ToString());
            goods.Add("count", element.count.ToString());
            goods.Add("category", element.category.ToString());
            goodsList.Add(goods);
        }

        string jsonString = MiniJSON.Json.Serialize(goodsList);
        param.AddField("goods_list", jsonString);

        network.RequestConnection("api/user_belongings/sell", param, _SellCallback);
    }

    /// <summary>
    /// Expects the reply to be a JSON object with a "user" key, which is parsed into a UserParam
    /// that replaces the stored user data. It also casts the current scene to MainMenuScene to
    /// refresh its labels, so it relies on being called while that scene is active.
    /// </summary>
    public virtual void _SellCallback(string json)
    {
        var paramMgr = GameManager.GetInstance().GetParamManager();
        GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
        SceneManager sceneMgr = GameManager.GetInstance().GetSceneManager();
        GUIManager guiMgr = GameManager.GetInstance().GetGUIManager();
        MainMenuScene mainMenuScene = sceneMgr.GetScene() as MainMenuScene;

        // ユーザー情報を更新
        var response = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
        var user = response["user"] as System.Collections.IDictionary;
        userData.user = paramMgr.LoadParamByJSON<UserParam>(user);
        mainMenuScene.compornent.UpdateUserDataLabels();

        // The update flag is set before Reload receives the same full reply, so the parent
        // rebuilds its list from it; the window then closes before the alert opens.
        m_parent.SetUpdateListFlag();
        m_parent.Reload(json);
        CloseSelf();

        // The parent's UpdateSellEnabled is handed to the alert as its callback, so the
        // sell-enabled state is refreshed through the alert rather than right away.
        guiMgr.GenerateAlertWindow("IDC_TEXT_0001832", "IDC_TEXT_0000010", m_parent.UpdateSellEnabled, new object[0]);
    }
}

// 持ち物のカテゴリが全て単体数の場合に出るWindow
// parent: 親のメニューコンポーネント
// element: 持ち物IN所有数
public class BelongingsSellCountedWindow : BelongingsSellBaseComponent
{
    /// <summary>
    /// The single element being sold and the chosen quantity; the buttons keep m_count between 1
    /// and m_element.count.
    /// </summary>
    private BelongingsElementData m_element;
    private int m_count;

    [SerializeField] private UILabel m_itemNameLabel;
    [SerializeField] private UILabel m_itemMessageLabel;
    [SerializeField] private UILabel m_itemCountLabel;
    [SerializeField] private UILabel m_itemCountRightLabel;
    [SerializeField] private UILabel m_itemPriceValue;
    [SerializeField] private UILabel m_sellCount;
    [SerializeField] private UILabel m_sumLabel;

    [SerializeField] private GameObject m_itemIconPanel;

    [SerializeField] private GameObject m_maxBtn;
    [SerializeField] private GameObject m_minBtn;
    [SerializeField] private GameObject m_plusBtn;
    [SerializeField] private GameObject m_minusBtn;
    [SerializeField] private GameObject m_sellBtn;

    [SerializeField] private GameObject m_elementGroup;
    [SerializeField] private GameObject m_equipGroup;

    /// <summary>
    /// Only instantiates the prefab and returns its component; the caller must then call Initialize
    /// with the parent and element.
    /// </summary>
    public static BelongingsSellCountedWindow Show()
    {
        var prefabPath = "Scene/Belongings/BelongingsSellCountedWindow";
        var target = ShowWindow(prefabPath, null, true);
        return target.GetComponent<BelongingsSellCountedWindow>();
    }

    /// <summary>
    /// Resets the quantity to 1 on every call. For any category other than the item category, the
    /// element group and the count label are hidden. Count labels, the sell-count message and the
    /// four quantity buttons are then assigned for every category.
    /// </summary>
    public void Initialize(BelongingsMenuComponent parent, BelongingsElementData element)
    {
        var paramMgr = GameManager.GetInstance().GetParamManager();

        m_parent = parent;
        m_element = element;
        m_count = 1;

        if (element.category != BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT)
        {
            m_elementGroup.SetActive(false);
            m_itemCountLabel.gameObject.SetActive(false);
        }
        else
        {
            m_itemCountLabel.text = NumberUtility.AddComma(element.count);
            m_itemCountLabel.gameObject.SetActive(false);
            m_itemCountRightLabel.text = NumberUtility.AddComma(element.count);

            m_sellCount.text = paramMgr.GetMessage("IDC_TEXT_0001819", NumberUtility.AddComma(m_count));

            UIUtilities.UIUtility.SetButtonAction(m_minBtn, OnClickMin);
            UIUtilities.UIUtility.SetButtonAction(m_minusBtn, OnClickMinus);
            UIUtilities.UIUtility.SetButtonAction(m_plusBtn, OnClickPlus);
            UIUtilities.UIUtility.SetButtonAction(m_maxBtn, OnClickMax);
        }
        m_itemCountLabel.text = NumberUtility.AddComma(element.count);
        m_itemCountRightLabel.text = NumberUtility.AddComma(element.count);

        m_sellCount.text = paramMgr.GetMessage("IDC_TEXT_0001819", NumberUtility.AddComma(m_count));

        UIUtilities.UIUtility.SetButtonAction(m_minBtn, OnClickMin);
        UIUtilities.UIUtility.SetButtonAction(m_minusBtn, OnClickMinus);
        UIUtilities.UIUtility.SetButtonAction(m_plusBtn, OnClickPlus);
        UIUtilities.UIUtility.SetButtonAction(m_maxBtn, OnClickMax);

        bool isHaveStrengthLevel = false;
        bool isHaveSkill = false;

        // Both flags start false, so each simply becomes strengthening > 1 or skillFrameCount > 2.
        // For example, strengthening 3 with 2 skill frames shows the balloon with Description1
        // only.
        isHaveStrengthLevel = (isHaveStrengthLevel) ? true : (element.strengthening > 1);
        isHaveSkill = (isHaveSkill) ? true : (element.skillFrameCount > 2);

        UIUtilities.UIUtility.SetActive(gameObject, "Balloon", (isHaveSkill || isHaveStrengthLevel));
        UIUtilities.UIUtility.SetActive(gameObject, "Description1", isHaveStrengthLevel);
        UIUtilities.UIUtility.SetActive(gameObject, "Description2", isHaveSkill);

        // When both descriptions show, they are moved to different heights, Description2 to y 25
        // and Description1 to y -25, so they do not sit on top of each other.
        if (isHaveSkill && isHaveStrengthLevel)
        {
            var skillObj = gameObject.transform.FindPath("Description2", true);
            var strengthenObj = gameObject.transform.FindPath("Description1", true);
            var skillObjPos = skillObj.gameObject.transform.localPosition;
            skillObjPos.y = 25f;
            skillObj.transform.localPosition = skillObjPos;

            skillObjPos = strengthenObj.gameObject.transform.localPosition;
            skillObjPos.y = -25f;
            strengthenObj.transform.localPosition = skillObjPos;
        }

        MenuItemComponent itemIconObj = null;

        // The icon comes from the id field that matches the category; armor, accessory and
        // attachment all use the armor id, and any other category leaves no icon.
        switch (element.category)
        {
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT:
            itemIconObj = MenuItemComponent.GenerateByItemId(element.itemId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
            break;
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON:
            itemIconObj = MenuItemComponent.GenerateByWeaponId(element.weaponId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
            break;
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR:
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE:
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH:
            itemIconObj = MenuItemComponent.GenerateByArmorId(element.armorId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
            break;
        }

        if (itemIconObj != null)
        {
            itemIconObj.SetParent(m_itemIconPanel);
            // The icon is enlarged to 1.2 times and centred in its panel.
            itemIconObj.transform.localScale = Vector3.one * 1.2f;
            itemIconObj.transform.localPosition = Vector3.zero;
        }
        m_itemMessageLabel.text = element.description;
        m_itemNameLabel.text = element.name;
        m_itemPriceValue.text = NumberUtility.AddComma(element.unitPrice);
        // With m_count at 1, the first total equals the unit price.
        m_sumLabel.text = NumberUtility.AddComma(element.unitPrice * m_count);

        UIUtilities.UIUtility.SetButtonAction(m_sellBtn, _OnClickSell);

        gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Each quantity button plays sound 221, changes m_count, then redraws the labels through
    /// _Reload.
    /// </summary>
    private void OnClickMin()
    {
        SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
        sndMgr.GenerateSE(221, 0f, false);

        m_count = 1;
        _Reload();
    }


    private void OnClickMinus()
    {
        SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
        sndMgr.GenerateSE(221, 0f, false);

        // Stops at 1, so the quantity never reaches zero.
        m_count = (m_count > 1) ? m_count - 1 : m_count;
        _Reload();
    }

    private void OnClickPlus()
    {
        SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
        sndMgr.GenerateSE(221, 0f, false);

        // Stops at the owned count; with 5 owned, pressing plus at 5 keeps it at 5.
        m_count = (m_count < m_element.count) ? m_count + 1 : m_count;
        _Reload();
    }

    private void OnClickMax()
    {
        SoundManager sndMgr = GameManager.GetInstance().GetSoundManager();
        sndMgr.GenerateSE(221, 0f, false);

        // Jumps straight to the full owned count.
        m_count = m_element.count;
        _Reload();
    }

    /// <summary>
    /// Recomputes the total from the current quantity each time; for example 3 × 120 gives 360 in
    /// the sum label.
    /// </summary>
    private void _Reload()
    {
        var paramMgr = GameManager.GetInstance().GetParamManager();

        int price = m_count * m_element.unitPrice;

        m_sellCount.text = paramMgr.GetMessage("IDC_TEXT_0001819", NumberUtility.AddComma(m_count));
        m_sumLabel.text = NumberUtility.AddComma(price);
    }

    // 売却リクエストを送る
    private void _OnClickSell()
    {
        // Items send their user item id with the chosen quantity and category code 1. Weapons send
        // code 2 and armor, accessories and attachments send code 3, both always with count 1 and
        // the user-owned id. Any other category leaves the entry at its defaults.
        var info = new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO();
        switch (m_element.category)
        {
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT:
            info.id = m_element.userItemId;
            info.count = m_count;
            info.category = 1;
            break;
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON:
            info.id = m_element.userWeaponId;
            info.count = 1;
            info.category = 2;
            break;
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR:
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE:
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH:
            info.id = m_element.userArmorId;
            info.count = 1;
            info.category = 3;
            break;
        }

        var infoList = new List<BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO>();
        infoList.Add(info);

        // The base class request takes a list, so the single entry is wrapped in one.
        RequestSell(infoList);
    }
}

// 選択した複数の持ち物をまとめて売却する場合に出るWindow
// parent: 親のメニューコンポーネント
// elementList: 売却する装備のリスト
public class BelongingsSellSelectedWindow : BelongingsSellBaseComponent
{
    [SerializeField] private UIScrollView m_scroll;
    [SerializeField] private UIGrid m_grid;
    /// <summary>
    /// Built once in Initialize from the selected elements and sent unchanged when Sell is pressed.
    /// </summary>
    private List<BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO> m_countInfoList;

    /// <summary>
    /// Icon generation enumerator, advanced by hand in Update rather than started as a coroutine.
    /// </summary>
    private System.Collections.IEnumerator m_genIconRoutine = null;

    private List<BelongingsElementData> m_elementList;

    /// <summary>
    /// Steps the icon enumerator one stage per frame before the base update. Once the enumerator
    /// has ended, MoveNext just keeps returning false.
    /// </summary>
    public override void Update()
    {
        if (m_genIconRoutine != null)
        {
            m_genIconRoutine.MoveNext();
        }

        base.Update();
    }

    public static BelongingsSellSelectedWindow Show()
    {
        var prefabPath = "Scene/Belongings/BelongingsSellSelectedWindow";
        var target = ShowWindow(prefabPath, null, true);
        return target.GetComponent<BelongingsSellSelectedWindow>();
    }

    /// <summary>
    /// Turns off hit detection on the parent's children until CloseSelf restores it. The grid is
    /// cleared and gets one wrapper per element, and the total adds the unit price once for
    /// equipment and unit price times count for items. For example, a weapon at 300 plus 4 items at
    /// 50 gives 300 + 200 = 500.
    /// </summary>
    public void Initialize(BelongingsMenuComponent parent, List<BelongingsElementData> elementList)
    {
        m_parent = parent;
        m_elementList = elementList;

        m_countInfoList = new List<BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO>();

        // 子のメニューコンポーネントの当たり判定はすべて無効化
        m_parent.SetActiveChildrenBoxCollider(false);

        m_grid.Clear();

        bool isHaveStrengthLevel = false;
        bool isHaveSkill = false;
        int totalPrice = 0;

        foreach (var element in m_elementList)
        {
            // The wrapper is keyed by the element's handle; its icon is built later, through
            // CallbackGenerateIcon, when ExecuteGen runs.
            MenuItemWrapper m_icon = MenuItemWrapper.GenerateWrapper(element.handle, CallbackGenerateIcon);
            m_icon.SetParent(m_grid.transform);
            m_icon.gameObject.ResetTransform();
            m_icon.SetPanel(m_scroll.panel);

            // Once any element qualifies, a flag stays true for the rest of the loop.
            isHaveStrengthLevel = (isHaveStrengthLevel) ? true : (element.strengthening > 1);
            isHaveSkill = (isHaveSkill) ? true : (element.skillFrameCount > 2);

            if (element.category != BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT)
            {
                totalPrice += element.unitPrice;
            }
            else
            {
                totalPrice += (element.unitPrice * element.count);
            }

            BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO info = new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO();
            switch (element.category)
            {
            case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT:
                info.id = element.userItemId;
                info.count = element.count;
                info.category = 1;
                break;
            case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON:
                info.id = element.userWeaponId;
                info.count = 1;
                info.category = 2;
                break;
            case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR:
            case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE:
            case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH:
                info.id = element.userArmorId;
                info.count = 1;
                info.category = 3;
                break;
            // An element of any other category adds no entry to the request list.
            default:
                // エラー
                continue;
            }

            m_countInfoList.Add(info);
        }

        // アイテムが多い時はスクロールビューの表示位置を調整
        if (m_grid.Count() > 6)
        {
            // With more than 6 icons, the grid is shifted to y 55.
            Vector3 scrollPos = m_grid.gameObject.transform.localPosition;
            scrollPos.y = 55f;
            m_grid.transform.localPosition = scrollPos;
        }

        // アイテムアイコンは最初に一部だけ生成し、残りはUpdateで順次生成していく
        MenuItemWrapper[] wrappers = m_grid.GetComponentsInChildren<MenuItemWrapper>();

        // Generates icons for at most the first 12 wrappers now; with 20 selected, 12 appear at
        // once and the other 8 follow over 4 frames.
        for (int i = 0; i < 12; i++)
        {
            if (i < wrappers.Length)
            {
                wrappers[i].ExecuteGen();
            }
            else
            {
                break;
            }
        }


        UIUtilities.UIUtility.SetActive(gameObject, "Balloon", (isHaveSkill || isHaveStrengthLevel));
        // In this window Description2 goes with strengthening and Description1 with skills.
        UIUtilities.UIUtility.SetActive(gameObject, "Description2", isHaveStrengthLevel);
        UIUtilities.UIUtility.SetActive(gameObject, "Description1", isHaveSkill);
        UIUtilities.UIUtility.SetLabel(gameObject, "Price", NumberUtility.AddComma(totalPrice));
        // Kind shows how many elements were passed in.
        UIUtilities.UIUtility.SetLabel(gameObject, "Kind", m_elementList.Count.ToString());

        if (isHaveSkill && isHaveStrengthLevel)
        {
            // When both show, the skill text (Description1) goes to y -25 and the strengthening
            // text (Description2) to y 25.
            var strengthenObj = gameObject.transform.FindPath("Description2", true);
            var skillObj = gameObject.transform.FindPath("Description1", true);
            var skillObjPos = skillObj.gameObject.transform.localPosition;
            skillObjPos.y = -25f;
            skillObj.transform.localPosition = skillObjPos;

            skillObjPos = strengthenObj.gameObject.transform.localPosition;
            skillObjPos.y = 25f;
            strengthenObj.transform.localPosition = skillObjPos;
        }

        UIUtilities.UIUtility.SetButtonAction(gameObject, "Sell", _OnClickSell);
        // The button's own sound is switched off through SetDisableSE(true), because _OnClickSell
        // plays sound 201 itself.
        var button = gameObject.transform.FindDeep("Sell", false).GetComponentInChildren<MhtbButton>();
        button.SetDisableSE(true);

        // Created last, after the first icons exist, so it only needs to fill in wrappers whose
        // itemObj is still null.
        m_genIconRoutine = _GenerateObjectRoutine();
    }

    private void CallbackGenerateIcon(MenuItemWrapper wrapper)
    {
        // Finds the element by handle, so the first element with a matching handle wins; the icon
        // is then built from it and placed under the wrapper.
        BelongingsElementData element = m_elementList.Find(x => x.handle == wrapper.handle);
        wrapper.itemObj = MenuItemComponent.GenerateByBelongings(element);
        wrapper.itemObj.SetParent(wrapper.gameObject);
    }

    /// <summary>
    /// Also reached from _SellCallback through virtual dispatch, so the parent's colliders come
    /// back after a sale as well as on a plain close.
    /// </summary>
    public override void CloseSelf()
    {
        // 子のメニューコンポーネントに当たり判定を戻す
        m_parent.SetActiveChildrenBoxCollider(true);
        base.CloseSelf();
    }

    private void _OnClickSell()
    {
        // 決定音再生
        SoundManager.GetInstance().GenerateSE(201, 0f, false);

        // Sends the list built in Initialize; the chosen set cannot change while the window is
        // open.
        RequestSell(m_countInfoList);
    }

    /// <summary>
    /// Each step scans the wrapper array taken once at the start and generates icons for at most
    /// two wrappers that have no itemObj yet, then yields. A pass that finds none ends the
    /// enumerator. A wrapper counts as done once its itemObj is set, which CallbackGenerateIcon
    /// does.
    /// </summary>
    private System.Collections.IEnumerator _GenerateObjectRoutine()
    {
        MenuItemWrapper[] wrappers = m_grid.GetComponentsInChildren<MenuItemWrapper>();

        while (true)
        {
            bool isGen = false;

            int count = 0;
            foreach (MenuItemWrapper wrap in wrappers)
            {
                if (wrap.itemObj == null)
                {
                    wrap.ExecuteGen();
                    isGen = true;
                    count++;

                    // アイテムアイコンは1回のUpdateで2つ分生成する
                    if (count == 2)
                    {
                        break;
                    }
                }
            }

            // 全部生成できているときは、whileループを抜ける
            if (isGen)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        yield break;
    }
}

// 技覚えるときに確認するウィンドウ
// element: スキルをセットする装備
// skillTicket: 使用するスキル抽出券
// skillIndex: 現在選んでいるスキルの枠のインデックス(0:装備固有, 1:枠１, 2:枠２, 3:枠３) 
// parent: 呼び出し側
public class BelongingsSkillChangeConfirmWindow : SubMenuWindow
{
    [SerializeField] private GameObject m_lblSkillName;
    [SerializeField] private GameObject m_lblSkillDescription;
    [SerializeField] private GameObject m_lblNeedCountValue;
    [SerializeField] private GameObject m_lblInventoryCountValue;
    [SerializeField] private GameObject m_lblMessage;
    [SerializeField] private GameObject m_btnConfirm;

    [SerializeField] private GameObject m_inventoryItemIcon;
    [SerializeField] private GameObject m_needItemIcon;
    [SerializeField] private GameObject m_skillIcon;

    /// <summary>
    /// Skill slot index as given by the caller; it is sent one-based and passed on unchanged to the
    /// detail window.
    /// </summary>
    private int m_skillIndex;

    private BelongingsElementData m_selectedEquip;
    private BelongingsMenuDefines.SKILL_TICKET_ITEM m_selectedSkillTicket;

    /// <summary>
    /// The opening menu; only BelongingsMenuComponent and CharaMenuComponent get any special
    /// handling here.
    /// </summary>
    private BaseMonoBehaviour m_parent;

    /// <summary>
    /// Sets all fields before calling Initialize, which reads them; callers receive a window that
    /// is already filled in.
    /// </summary>
    public static BelongingsSkillChangeConfirmWindow Show(BelongingsElementData element, BelongingsMenuDefines.SKILL_TICKET_ITEM skillTicket, int skillIndex, BaseMonoBehaviour parent)
    {
        var prefabPath = "Scene/Belongings/BelongingsSkillChangeConfirmWindow";
        var target = ShowWindow(prefabPath, null, true);
        var window = target.GetComponent<BelongingsSkillChangeConfirmWindow>();

        window.m_selectedEquip = element;
        window.m_selectedSkillTicket = skillTicket;
        window.m_skillIndex = skillIndex;
        window.m_parent = parent;

        window.Initialize();

        return window;
    }

    public void Initialize()
    {
        var paramMgr = GameManager.GetInstance().GetParamManager();

        //各オブジェクトのdepthを制御
        if (m_parent is CharaMenuComponent)
        {
            // When opened from the character menu, the background is made almost fully transparent
            // (alpha 0.01), a 2002×1146 box collider is added on the window, and the panel depths
            // are set to 23 for the window and 24 for the three icon panels.
            var bgObj = gameObject.transform.FindDeep("Background", true);

            var bgTexture = bgObj.GetComponent<UITexture>();
            bgTexture.alpha = 0.01f;

            var blocker = gameObject.AddComponent<BoxCollider>();
            blocker.size = new Vector3(2002, 1146, 0);

            var bgPanel = gameObject.GetComponent<UIPanel>();
            bgPanel.depth = 23;
            var skillPanel = m_skillIcon.gameObject.GetComponent<UIPanel>();
            skillPanel.depth = 24;
            var itemPanel = m_inventoryItemIcon.gameObject.GetComponent<UIPanel>();
            itemPanel.depth = 24;
            var needItemPanel = m_needItemIcon.gameObject.GetComponent<UIPanel>();
            needItemPanel.depth = 24;
        }

        // The ticket's item data gives both the skill type and skill id and the item id used for
        // the icons.
        var itemParam = paramMgr.GetItemParam(m_selectedSkillTicket.itemId);

        // The owned ticket is looked up in the parent's owned-item list by item id; for any other
        // parent type it stays null.
        UserItemParam userItem = null;
        if (m_parent is BelongingsMenuComponent)
        {
            var blongComp = m_parent as BelongingsMenuComponent;
            userItem = blongComp.response.userItemList.Find(x => x.item_id == itemParam.id);
        }
        else if (m_parent is CharaMenuComponent)
        {
            var charaComp = m_parent as CharaMenuComponent;
            userItem = charaComp.GetUserItemParamList().Find(x => x.item_id == itemParam.id);
        }


        // スキル名・説明の表示
        switch ((CharacterDefine.SKILL_RECORD_TYPE)itemParam.skill_type)
        {
        case CharacterDefine.SKILL_RECORD_TYPE.SKILL_RECORD_TYPE_ACTION:
        {
            // Action and passive skills use separate lookups. A missing entry, or any other skill
            // type, logs an error, closes the window and returns before the confirm button is
            // wired up.
            var skillParam = paramMgr.GetActionSkillParam(itemParam.skill_id);
            if (skillParam == null)
            {
                DebugLog.LogError("不正なデータです。");
                CloseSelf();
                return;
            }

            UIUtilities.UIUtility.SetLabelInChildren(m_lblSkillName, skillParam.name);

            var skillObj = MenuSkillComponent.GenerateByActionSkillId(itemParam.skill_id);
            skillObj.SetParent(m_skillIcon);

            UIUtilities.UIUtility.SetLabelInChildren(m_lblSkillDescription, skillParam.text);
        }
            break;

        case CharacterDefine.SKILL_RECORD_TYPE.SKILL_RECORD_TYPE_PASSIVE:
        {
            var skillParam = paramMgr.GetPassiveSkillParam(itemParam.skill_id);
            if (skillParam == null)
            {
                DebugLog.LogError("不正なデータです。");
                CloseSelf();
                return;
            }

            UIUtilities.UIUtility.SetLabelInChildren(m_lblSkillName, skillParam.name);
            var skillObj = MenuSkillComponent.GenerateByPassiveSkillId(itemParam.skill_id);
            skillObj.SetParent(m_skillIcon);

            UIUtilities.UIUtility.SetLabelInChildren(m_lblSkillDescription, skillParam.text);
        }
            break;

        default:
            DebugLog.LogError("不正なデータです。");
            CloseSelf();
            return;
        }

        // 決定ボタン
        UIUtilities.UIUtility.SetButtonActionInChildren(m_btnConfirm, OnClickConfirmButton, true);

        // 所持数と品名
        UIUtilities.UIUtility.SetLabelInChildren(m_lblNeedCountValue, MahotobiUtility.FormatInventoryCount(1));

        // The needed amount is always shown as 1, and both icons are built from the same ticket
        // item id.
        var needItem = MenuItemComponent.GenerateByItemId(itemParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_USABLE);
        needItem.SetParent(m_needItemIcon);

        // Reads the count from the owned item found earlier.
        UIUtilities.UIUtility.SetLabelInChildren(m_lblInventoryCountValue, MahotobiUtility.FormatInventoryCount(userItem.count));

        var invItem = MenuItemComponent.GenerateByItemId(itemParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_USABLE);
        invItem.SetParent(m_inventoryItemIcon);

        // メッセージ
        string message = paramMgr.GetMessage("IDC_TEXT_0001991", m_selectedSkillTicket.ticketName);
        UIUtilities.UIUtility.SetLabelInChildren(m_lblMessage, message);
    }

    // 決定ボタン押された場合
    private void OnClickConfirmButton()
    {
        // スキル抽出券の使用APIにアクセス
        _RequestSkillChange();
    }

    /// <summary>
    /// Weapons send category "1" with the user weapon id and armor sends "2" with the user armor
    /// id; these codes differ from the sell codes. The slot goes one-based, so index 0 is sent as
    /// "1". Any other category logs an error and sends nothing.
    /// </summary>
    private void _RequestSkillChange()
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        WWWForm param = new WWWForm();
        param.AddField("session_id", systemData.GetSessionId());
        param.AddField("master_version", systemData.GetMasterVersion());

        // 装備品のジャンルをセット
        switch (m_selectedEquip.category)
        {
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON:
            param.AddField("category", "1");
            param.AddField("id", m_selectedEquip.userWeaponId.ToString());
            param.AddField("skill_index", (m_skillIndex + 1).ToString());
            break;
        case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR:
            param.AddField("category", "2");
            param.AddField("id", m_selectedEquip.userArmorId.ToString());
            param.AddField("skill_index", (m_skillIndex + 1).ToString());
            break;
        default:
            DebugLog.LogError("武器・防具以外を強化しようとしました。");
            return;
        }

        param.AddField("item_id", m_selectedSkillTicket.itemId.ToString());
        network.RequestConnection("api/user_equipment/grant_skill", param, _SkillChangeCallback);
    }

    /// <summary>
    /// Closes first, then has the parent reload from the reply and fetches the updated copy of the
    /// equipment. It then opens the skill detail window on the same slot. Only the belongings path
    /// also refreshes sell-enabled state, when that detail window closes.
    /// </summary>
    public virtual void _SkillChangeCallback(string json)
    {
        CloseSelf();

        if (m_parent is BelongingsMenuComponent)
        {
            var blongComp = m_parent as BelongingsMenuComponent;
            blongComp.Reload(json);

            var changedElement = blongComp.GetCurrentElement(this.m_selectedEquip);

            var selectWindow = BelongingsSkillDetailWindow.Show();
            selectWindow.Initialize(m_parent, changedElement, m_skillIndex);

            selectWindow.onClose = delegate()
            {
                blongComp.UpdateSellEnabled();
            };
        }
        else if (m_parent is CharaMenuComponent)
        {
            var charaComp = m_parent as CharaMenuComponent;
            charaComp.ReloadByJson(json);

            var changedElement = charaComp.GetCurrentWeaponElement(this.m_selectedEquip);

            var selectWindow = BelongingsSkillDetailWindow.Show();
            selectWindow.Initialize(m_parent, changedElement, m_skillIndex);
        }
    }

    /// <summary>
    /// Back only closes the window; nothing is sent.
    /// </summary>
    public override void OnClickBack()
    {
        CloseSelf();
    }
}
