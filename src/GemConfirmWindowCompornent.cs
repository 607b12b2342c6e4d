/*
 * Confirmation dialog for one shop item; accepting it runs the purchase chain: server pre-check,
 * Google IAB purchase, server receipt verification, then a thank-you or completion message. Show
 * opens the prefab as a sub menu window, or through WindowManager when that returns null.
 * Initialize must be called right after Show, because the display and every later purchase step
 * read m_data. When the server answers the verification, PurchaseCallback hands the response JSON
 * to the callback that came from the list row.
 */
using UnityEngine;
using System;


/// <summary>
/// Parameterから表示.
/// </summary>
public class GemConfirmWindowCompornent : SubMenuWindow
{
    // タイトル.
    [SerializeField]
    UILabel m_lblTitle;
    // 確認文.
    [SerializeField]
    UILabel m_lblMessage;
    // アイテムアイコン.
    [SerializeField]
    UISprite m_icon;

    /// <summary>
    /// Row callback, called with the purchase response JSON at the end of PurchaseCallback.
    /// </summary>
    Action<string> m_callback;

    /// <summary>
    /// Item being bought. Its shop_type and id go to both server requests, and its product_id goes
    /// to the store.
    /// </summary>
    GameDefines.GEM_DATA_INFO m_data;

    /// <summary>
    /// 表示.
    /// </summary>
    /// <returns>コンポーネント.</returns>
    public static GemConfirmWindowCompornent Show()
    {
        // A null result means no sub menu host is available, and the else branch opens the same
        // prefab as a plain window.
        var window = SubMenuBase.ShowWindow("Scene/GemPurchase/PurchaseConfirmWindow");
        if (null != window)
        {
            UnityEngine.Object.Destroy(window.GetComponentInChildren<UIRoot>());
            return window.GetComponent<GemConfirmWindowCompornent>();
        }
        else
        {
            var rootObj = WindowManager.GetInstance().ShowWindow("Scene/GemPurchase/PurchaseConfirmWindow");
            UnityEngine.Object.Destroy(rootObj.GetComponentInChildren<UIRoot>());
            var comp = rootObj.GetComponent<GemConfirmWindowCompornent>();
            return comp;
        }

    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="callback">コールバック.</param>
    /// <param name="param">パラメータ.</param>
    public void Initialize(Action<string> callback, GameDefines.GEM_DATA_INFO param)
    {
        m_callback = callback;
        m_data = param;
        _InitDisplay();
        AddClickAction("BtnNegative", CloseSelf);
        // Negative only closes the window; positive closes it and starts the purchase chain.
        AddClickAction("BtnPositive", OnClickPurchase);
    }

    /// <summary>
    /// 表示内容.
    /// </summary>
    void _InitDisplay()
    {
        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

        m_lblTitle.text = parameterManager.GetMessage("IDC_TEXT_0000544");
        // The buy message gets the item name with its line breaks removed and the price formatted
        // with commas.
        m_lblMessage.text = parameterManager.GetMessage(m_data.buy_message_id,
                                                        m_data.name.RemoveNewLine(),
                                                        NumberUtility.AddComma(m_data.price));
        m_icon.atlas = MahotobiUtility.GetIconAtlas(EnumExtensions.GetVariable(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON));
        // The icon id is zero-padded to seven digits, so for example an icon_id of 12 gives the
        // sprite "gem0000012".
        m_icon.spriteName = "gem" + NumberUtility.PadZero(m_data.icon_id, 7);
    }

    /// <summary>
    /// 購入するボタンを押した時.
    /// </summary>
    void OnClickPurchase()
    {
        SoundManager.GetInstance().GenerateSE(201, 0f, false);
        // 購入をし、購入する.
        CloseSelf();
        CheckProduct(RequestBilling);
    }

    /// <summary>
    /// Posts the item's shop type and shop id to pre_check_shop and runs onSuccess when the
    /// connection calls back; the response text itself is not examined.
    /// </summary>
    void CheckProduct(Action onSuccess)
    {
        GameSystemData systemData = GameDataManager.GetInstance().GetSystemData();

        string url = "api/magic_stone/pre_check_shop";
        WWWForm form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());
        form.AddField("master_version", systemData.GetMasterVersion());
        form.AddField("shop_type", m_data.shop_type);
        form.AddField("target_shop_id", m_data.id);

        GameManager.GetInstance().GetNetwork().RequestConnection(url, form, _displayGemList => {
            onSuccess.Call();
        });
    }

    /// <summary>
    /// 課金リクエスト
    /// </summary>
    void RequestBilling()
    {
        GameUserData gameUserData = GameManager.GetInstance().GetGameDataManager().GetUserData();
        string gameUserID = gameUserData.user.id.ToString();
        // The store listener is found by scene object name, set up for this product id and given a
        // handler for purchases awaiting verification. The handler is registered before
        // purchaseProduct starts the purchase, so it is in place when the store reports back. The
        // user id is passed to the store alongside the product.
        GameObject Google = GameObject.Find("GoogleIABEventListener");
        var androidComp = Google.GetComponent<MhtbGoogleIABEventListener>();
        androidComp.Initialize(m_data.product_id);
        androidComp.SetPurchaseCompleteAwaitingVerificationEvent((string receipt, string signature) => {
            // Store details for the product are read only at completion time and go to purchase
            // tracking together with the receipt and signature.
            _OnPurchaseCompleteAndroid(receipt, signature, androidComp.GetSkuInfoJson(m_data.product_id));
        });
        Prime31.GoogleIAB.purchaseProduct(m_data.product_id, gameUserID);
    }

    void _OnPurchaseCompleteAndroid(string receipt, string signature, string skuDetails)
    {
        // The purchase is reported to Tapjoy first, then sent to the server for verification.
        TapjoyUnity.Tapjoy.TrackPurchaseInGooglePlayStore(skuDetails, receipt, signature);
        RequestPurchaseForAndroid(receipt, signature);
    }

    /// <summary>
    /// Sends the receipt and signature, with the shop type, shop id and product id, to
    /// purchase_android; the server response goes to PurchaseCallback.
    /// </summary>
    void RequestPurchaseForAndroid(string receipt, string signature)
    {
        GameNetwork network = GameManager.GetInstance().GetNetwork();
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        WWWForm form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());
        form.AddField("master_version", systemData.GetMasterVersion());
        form.AddField("shop_type", m_data.shop_type);
        form.AddField("target_shop_id", m_data.id);
        // Androidの場合.
        form.AddField("receipt", receipt);
        form.AddField("product_id", m_data.product_id);
        form.AddField("signature", signature);
        string url = "api/magic_stone/purchase_android";
        network.RequestConnection(url, form, PurchaseCallback);
    }

    /// <summary>
    /// Picks the thank-you entry with the highest achieved_purchase_price not above the user's
    /// total purchase price. For example, with thresholds 1000, 5000 and 10000 and a total of 6000,
    /// the loop takes 1000, then 5000, and rejects 10000, so 5000 is shown. Because of &gt;=, a
    /// later entry with an equal threshold replaces an earlier one.
    /// </summary>
    public void PurchaseCallback(string json)
    {
        GameUserData gameUserData = GameManager.GetInstance().GetGameDataManager().GetUserData();
        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

        bool isShowThanks = false;   // 感謝状が見つかったか.
        MagicStoneThanksParam magicThanksParam = null;
        if (null != parameterManager)
        {
            int maxPurchasePrice = 0;
            foreach (var thanksParam in parameterManager.GetMagicStoneThanksParamList())
            {
                // 総購入金額以下かつ総購入金額ともっとも近い条件を満たすデータを探す.
                if (gameUserData.magicStone.magic_stone_total_purchase_price >= thanksParam.achieved_purchase_price &&
                    thanksParam.achieved_purchase_price >= maxPurchasePrice)
                {
                    isShowThanks = true;
                    magicThanksParam = thanksParam;
                    maxPurchasePrice = thanksParam.achieved_purchase_price;
                }
            }
        }

        if (isShowThanks)
        {
            // 課金サンクスを表示する.
            GemPurchaseThankyouMenuComponent comp = GemPurchaseThankyouMenuComponent.ShowSubMenuWindow();
            comp.Initialize(magicThanksParam);
        }
        else
        {
            // メッセージと購入完了を表示する.
            GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
            // With no qualifying thank-you entry, an alert shows the item's purchase message, its
            // name plus a line break, and its price.
            guiManager.GenerateAlertWindow(m_data.purchase_message, "IDC_TEXT_0000556", m_data.name + "\n", m_data.price);
        }

        // The row callback runs after whichever message was shown.
        if (m_callback != null)
        {
            m_callback(json);
        }
    }

    /// <summary>
    /// ウインドウを閉じる.
    /// </summary>
    public override void CloseSelf()
    {
        // Closes through the main menu when one exists, else through WindowManager; onClose is
        // invoked in both cases.
        if (SubMenuBase.GetMainMenu() != null)
        {
            SubMenuBase.GetMainMenu().CloseCurrentWindow();
            onClose.Call();
        }
        else
        {
            WindowManager.GetInstance().CloseCurrentWindow();
            onClose.Call();
        }
    }
}
