/*
 * Opens the gem shop as a standalone window, loads the shop catalogue from the server and builds
 * one grid row for each package and each magic stone product. Show loads the shared scene prefab
 * and strips its GemPurchaseMenuComponent and UIRoot, so this class alone drives the scene. Start
 * sends the list_info request. Its response reaches _Initialize, which fills the parameter lists,
 * asks Google IAB for inventory and builds the rows. Each row gets ReloadByJson as its callback,
 * so a purchase response updates user data and rebuilds the list. Closing clears the static
 * instance and then runs the callback set by SetCallBack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class DungeonGemPurchaseMenu : BaseWindow
{
    /// <summary>
    /// Set by Show and cleared by OnClickClose, so GetInstance returns null before Show and after
    /// the window is closed.
    /// </summary>
    static DungeonGemPurchaseMenu _instance;

    // 宝石リス トを表示するテーブル.
    [SerializeField]
    UIGrid m_gemTable;

    // 宝石プレハブ.
    [SerializeField]
    GameObject m_gemListItemPref;

    // マジックストーンショップのリスト.
    List<MagicStoneShopParam> m_magicStoneShopParamList;
    // パッケージセールのリスト.
    List<PackageShopParam> m_packageShopParamList;
    // 個別パッケージセールのリスト.
    List<PackageShopDetailParam> m_packageShopDetailParamList;
    // ユーザーパッケージセールのリスト.
    List<UserPackageShopParam> m_userPackageShopParamList;

    /// <summary>
    /// Run by OnClickClose after the window closes; while SetCallBack has not been called it stays
    /// null and closing does nothing extra.
    /// </summary>
    Action m_callBack;

    /// <summary>
    /// シーンを表示する.
    /// </summary>
    /// <returns>DungeonGemPurchaseMenu.</returns>
    public static DungeonGemPurchaseMenu Show()
    {
        var go = WindowManager.GetInstance().ShowWindow("Scene/GemPurchase/GemPurchaseScene");
        // The prefab also carries GemPurchaseMenuComponent, and that class's Start would request
        // and build its own list. Removing it leaves this class as the only driver; that class in
        // turn destroys this one when it is the one kept.
        UnityEngine.Object.Destroy(go.GetComponent<GemPurchaseMenuComponent>());
        UnityEngine.Object.Destroy(go.GetComponent<UIRoot>());
        _instance = go.GetComponent<DungeonGemPurchaseMenu>();
        return _instance;
    }

    /// <summary>
    /// DungeonGemPurchaseMenuを返す.
    /// </summary>
    /// <returns>DungeonGemPurchaseMenu.</returns>
    public static DungeonGemPurchaseMenu GetInstance()
    {
        return _instance;
    }

    /// <summary>
    /// Start.
    /// </summary>
    public override void Start()
    {
        // The list is not built here; it is built only when the network response reaches
        // _Initialize.
        base.Start();
        _RequestListInfo();
    }

    /// <summary>
    /// Listを取得.
    /// </summary>
    void _RequestListInfo()
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        WWWForm form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());
        form.AddField("master_version", systemData.GetMasterVersion());

        network.RequestConnection("api/magic_stone/list_info", form, _Initialize);
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="json">json.</param>
    void _Initialize(string json)
    {
        // LoadByJson must run first because _ShowGemList iterates the lists it assigns, which are
        // null until then.
        LoadByJson(json);
        _ShowGemList();
        AddClickAction("BtnTermsOfService", OnClickTermsOfService);
        AddClickAction("BtnTransactionLaw", OnClickTransactionLaw);
        AddClickAction("BtnActOnSettlement ", OnClickActOnSettlement);

        // The close button is searched for by name anywhere under this object and switched on. If
        // it has no UIButton the method returns early, and since this is the last step nothing
        // else is skipped.
        var closeButtonObj = this.gameObject.FindDeep("BtnClose");
        if (null != closeButtonObj)
        {
            closeButtonObj.SetActive(true);
            var btn = closeButtonObj.GetComponentInChildren<UIButton>();
            if (null == btn)
            {
                return;
            }

            EventDelegate.Add(btn.onClick, () =>
            {
                OnClickClose();
            });
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Parses the list_info response into the magic stone, package and user package lists,
    /// localising the name field of the first two. It then collects the product ids of both shop
    /// lists, magic stones first, and passes them to a Google IAB inventory query.
    /// </summary>
    void LoadByJson(string json)
    {
        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

        // The cast requires the top-level JSON value to be an object; any other shape throws
        // InvalidCastException here.
        var data = (Dictionary<string, object>)Json.Deserialize(json);
        var magicStoneShopParams = data.Get("magic_stone_shop_list") as IList;
        m_magicStoneShopParamList = parameterManager.LoadParamListByJSON<MagicStoneShopParam>(magicStoneShopParams);
        LocalizeUtility.LocalizationByParam(ref m_magicStoneShopParamList, "name");
        var packageShopParams = data.Get("package_shop_list") as IList;
        m_packageShopParamList = parameterManager.LoadParamListByJSON<PackageShopParam>(packageShopParams);
        LocalizeUtility.LocalizationByParam(ref m_packageShopParamList, "name");
        var userPackageShopParams = data.Get("user_package_shop_list") as IList;
        m_userPackageShopParamList = parameterManager.LoadParamListByJSON<UserPackageShopParam>(userPackageShopParams);

        // 商品を登録し、在庫有無の取得をする.
        List<string> skuList = new List<string>();
        m_magicStoneShopParamList.ForEach(x => skuList.Add(x.product_id));
        m_packageShopParamList.ForEach(x => skuList.Add(x.product_id));

        string[] skus = skuList.ToArray();
        Prime31.GoogleIAB.queryInventory(skus);
    }

    /// <summary>
    /// 取得してきたjsonから更新.
    /// </summary>
    /// <param name="json">通信で取ってきた結果.</param>
    public void ReloadByJson(string json)
    {
        // Called through each row's callback with the purchase response. It replaces the cached
        // user and user magic stone data only when those keys are present, then rebuilds every
        // row. The user package list loaded at start is reused as it is.
        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
        GameUserData gameUserData = GameManager.GetInstance().GetGameDataManager().GetUserData();

        var data = (Dictionary<string, object>)Json.Deserialize(json);
        if (data.ContainsKey("user"))
        {
            var userData = data["user"] as IDictionary;
            gameUserData.user = parameterManager.LoadParamByJSON<UserParam>(userData);
        }

        if (data.ContainsKey("user_magic_stone"))
        {
            var userMagicStoneData = data.Get("user_magic_stone") as IDictionary;
            gameUserData.magicStone = parameterManager.LoadParamByJSON<UserMagicStoneParam>(userMagicStoneData);
        }

        _ShowGemList();
    }

    /// <summary>
    /// 宝石のリストを表示する.
    /// </summary>
    void _ShowGemList()
    {
        // Old rows are cleared first so each rebuild does not stack duplicates under the grid.
        m_gemTable.Clear();

        List<GameDefines.GEM_DATA_INFO> dataList = new List<GameDefines.GEM_DATA_INFO>();
        // Packages are added before magic stones, so they come first in the grid.
        foreach (var param in m_packageShopParamList)
        {
            GameDefines.GEM_DATA_INFO data = new GameDefines.GEM_DATA_INFO();
            data.id = param.id;
            data.product_id = param.product_id;
            data.shop_type = (int)GameDefines.ShopType.Package;
            data.name = param.name;
            data.price = param.price;
            data.icon_id = param.icon_id;
            data.buy_message_id = param.buy_message_id;
            data.purchase_message = param.purchase_message;
            // A package is buyable only if a user package entry with the same package_shop_id
            // exists and its can_purchase is nonzero. For example, no entry gives false,
            // can_purchase 0 gives false and can_purchase 1 gives true.
            var upsParam = m_userPackageShopParamList.Find(a => a.package_shop_id == param.id);
            data.isCanpurchase = upsParam == null || upsParam.can_purchase == 0 ? false : true;

            dataList.Add(data);
        }

        foreach (var param in m_magicStoneShopParamList)
        {
            GameDefines.GEM_DATA_INFO data = new GameDefines.GEM_DATA_INFO();
            data.id = param.id;
            data.product_id = param.product_id;
            data.shop_type = (int)GameDefines.ShopType.MagicStone;
            data.name = param.name;
            data.price = param.price;
            data.icon_id = param.icon_id;
            data.buy_message_id = param.buy_message_id;
            data.purchase_message = param.purchase_message;
            // Magic stone rows have no availability data and are always buyable.
            data.isCanpurchase = true;
            dataList.Add(data);
        }

        foreach (var itemData in dataList)
        {
            // 購入順にテーブルに加える.
            GameObject itemObj = NGUITools.AddChild(m_gemTable.gameObject, m_gemListItemPref);
            GemListItemCompornent item = itemObj.SafeGetComponent<GemListItemCompornent>();
            // ReloadByJson travels through the row into the confirm window and is called there
            // with the purchase response.
            item.Initialize(ReloadByJson, itemData);
        }

        // Reposition lays out the newly added children; ResetPosition then returns the parent
        // scroll view to its start.
        m_gemTable.Reposition();
        m_gemTable.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// 特定商取引法表示ボタン.
    /// </summary>
    public void OnClickActOnSettlement()
    {
        Application.OpenURL("http://storefront.example/top/settlementact_game");
    }

    /// <summary>
    /// 決済法表示ボタン.
    /// </summary>
    public void OnClickTransactionLaw()
    {
        Application.OpenURL("http://storefront.example/top/transaction_game");
    }

    /// <summary>
    /// 利用規約表示ボタン.
    /// </summary>
    public void OnClickTermsOfService()
    {
        Application.OpenURL("http://storefront.example/top/service_game");
    }

    /// <summary>
    /// 閉じるを押した時.
    /// </summary>
    public void OnClickClose()
    {
        // Cleared before the callback runs, so GetInstance already returns null inside it.
        _instance = null;

        CloseSelf();

        if (m_callBack != null)
        {
            m_callBack();
        }
    }

    /// <summary>
    /// コールバックのセット.
    /// </summary>
    public void SetCallBack(Action callBack)
    {
        m_callBack = callBack;
    }
}
