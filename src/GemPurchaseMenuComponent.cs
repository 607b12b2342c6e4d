/*
 * Gem shop shown as a sub window inside the main menu scene. It follows the same list flow as
 * DungeonGemPurchaseMenu and adds sale end dates, announcement resources, package availability
 * refreshed after a purchase, and a header update. ShowSubWindow opens the shared prefab through
 * MainMenuScene, hides the currency info and disables the prefab's own cameras; outside the main
 * menu it returns null. Start removes the DungeonGemPurchaseMenu on the same object and requests
 * list_info. _Initialize then sets the title, loads the JSON and builds the grid. CloseSelf
 * restores the currency info before closing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class GemPurchaseMenuComponent : SubMenuWindow
{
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
    /// Sale end entries from the list response, matched to packages by id in _ShowGemList.
    /// </summary>
    List<AnnouncementDefine.FinishDate> m_finishDateList;

    /// <summary>
    /// Server time from the same response; rows compute their countdown from it rather than from
    /// the device clock.
    /// </summary>
    string m_nowDateStr;

    /// <summary>
    /// シーンを表示する.
    /// </summary>
    /// <returns>GemPurchaseMenuComponent.</returns>
    public static GemPurchaseMenuComponent ShowSubMenuWindow()
    {
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        var mainMenu = sceneManager.GetScene() as MainMenuScene;
        GemPurchaseMenuComponent component = null;
        if (mainMenu != null)
        {
            // Turned back on in CloseSelf.
            mainMenu.compornent.isEnableWindowCurrencyInfo = false;
            GameObject go = mainMenu.ShowSubWindow("Scene/GemPurchase/GemPurchaseScene");
            UnityEngine.Object.Destroy(go.GetComponent<UIRoot>());
            // The prefab's own Camera and UICamera are disabled, as is its UIRoot, so only the
            // main menu's setup is active while the shop is shown there.
            go.GetComponentInChildren<Camera>().enabled = false;
            go.GetComponentInChildren<UICamera>().enabled = false;
            component = go.SafeGetComponent<GemPurchaseMenuComponent>();
        }
        return component;
    }

    public override void Start()
    {
        base.Start();
        // Removes the standalone variant sharing this prefab so only one list request and one set
        // of rows is made.
        UnityEngine.Object.Destroy(GetComponent<DungeonGemPurchaseMenu>());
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
        SetTitle("IDC_TEXT_0000522");
        LoadByJson(json);
        _ShowGemList();
        AddClickAction("BtnTermsOfService", OnClickTermsOfService);
        AddClickAction("BtnTransactionLaw", OnClickTransactionLaw);
        AddClickAction("BtnActOnSettlement ", OnClickActOnSettlement);
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    void LoadByJson(string json)
    {
        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

        var data = (Dictionary<string, object>)Json.Deserialize(json);
        var magicStoneShopParams = data.Get("magic_stone_shop_list") as IList;
        m_magicStoneShopParamList = parameterManager.LoadParamListByJSON<MagicStoneShopParam>(magicStoneShopParams);
        LocalizeUtility.LocalizationByParam(ref m_magicStoneShopParamList, "name");
        var packageShopParams = data.Get("package_shop_list") as IList;
        m_packageShopParamList = parameterManager.LoadParamListByJSON<PackageShopParam>(packageShopParams);
        LocalizeUtility.LocalizationByParam(ref m_packageShopParamList, "name");
        var userPackageShopParams = data.Get("user_package_shop_list") as IList;
        m_userPackageShopParamList = parameterManager.LoadParamListByJSON<UserPackageShopParam>(userPackageShopParams);
        // The as cast gives null when now_date is not a string.
        m_nowDateStr = data.Get("now_date") as string;
        var finishDateParams = data.Get("package_shop_finish_date") as IList;
        m_finishDateList = ParameterManager.GetInstance().LoadParamListByJSON<AnnouncementDefine.FinishDate>(finishDateParams);

        // 商品一覧を登録し、在庫有無の取得をする.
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

        // Package availability is refreshed too, so a package whose can_purchase drops to 0 after
        // buying shows a disabled button on rebuild.
        if (data.ContainsKey("user_package_shop_list"))
        {
            var userPackageShopParams = data.Get("user_package_shop_list") as IList;
            m_userPackageShopParamList = parameterManager.LoadParamListByJSON<UserPackageShopParam>(userPackageShopParams);
        }

        // The header refresh needs SubMenuBase.GetMainMenu to be non-null, which holds while the
        // shop is open as a main menu sub window.
        _UpdateHeader();
        _ShowGemList();
    }

    /// <summary>
    /// ヘッダー更新.
    /// </summary>
    void _UpdateHeader()
    {
        MainMenuCompornent mainMenu = SubMenuBase.GetMainMenu().compornent;
        mainMenu.UpdateUserDataLabels();
    }

    /// <summary>
    /// 宝石のリストを表示する.
    /// </summary>
    void _ShowGemList()
    {
        m_gemTable.Clear();

        List<GameDefines.GEM_DATA_INFO> dataList = new List<GameDefines.GEM_DATA_INFO>();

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
            data.resource = param.resource;
            // A package with id 3 and a finish entry with id 3 gets that finish date plus the
            // server time; with no matching entry both stay empty and the row shows no countdown.
            var finishDate = m_finishDateList.Find(o => o.id == param.id);
            data.finishDate = finishDate != null ? finishDate.finish_date : string.Empty;
            data.nowDate = finishDate != null ? m_nowDateStr : string.Empty;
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
            // Empty strings make the row skip both the announcement hookup and the countdown.
            data.resource = string.Empty;
            data.finishDate = string.Empty;
            data.nowDate = string.Empty;
            data.isCanpurchase = true;
            dataList.Add(data);
        }

        foreach (var itemData in dataList)
        {
            // 購入順にテーブルに加える.
            GameObject itemObj = NGUITools.AddChild(m_gemTable.gameObject, m_gemListItemPref);
            GemListItemCompornent item = itemObj.SafeGetComponent<GemListItemCompornent>();
            item.Initialize(ReloadByJson, itemData);
        }

        m_gemTable.Reposition();
        m_gemTable.GetComponentInParent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// 特定商取引法表示ボタン.
    /// </summary>
    public void OnClickActOnSettlement()
    {
        // Each legal link button plays a sound effect and then opens its page in the system
        // browser.
        SoundManager.GetInstance().GenerateSE(221, 0f, false);
        Application.OpenURL("http://storefront.example/top/settlementact_game");
    }

    /// <summary>
    /// 決済法表示ボタン.
    /// </summary>
    public void OnClickTransactionLaw()
    {
        SoundManager.GetInstance().GenerateSE(221, 0f, false);
        Application.OpenURL("http://storefront.example/top/transaction_game");
    }

    /// <summary>
    /// 利用規約表示ボタン.
    /// </summary>
    public void OnClickTermsOfService()
    {
        SoundManager.GetInstance().GenerateSE(221, 0f, false);
        Application.OpenURL("http://storefront.example/top/service_game");
    }

    /// <summary>
    /// ウインドウを閉じる.
    /// </summary>
    public override void CloseSelf()
    {
        // The currency info hidden by ShowSubWindow is restored before the base close runs.
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        var mainMenu = sceneManager.GetScene() as MainMenuScene;
        if (null != mainMenu)
        {
            mainMenu.compornent.isEnableWindowCurrencyInfo = true;
        }
        base.CloseSelf();
    }
}
