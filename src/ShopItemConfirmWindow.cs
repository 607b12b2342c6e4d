/*
 * Shows a purchase confirmation window for one shop entry and keeps its price check in step with
 * the chosen quantity. Show loads the window, stores the shop data, the parent and the starting
 * count, and then calls Initialize, which reads all three. Initialize wires the buttons and the
 * count callback, builds the item icon and decides whether the quantity selector stays visible,
 * then hands off to InitDisplay. InitDisplay and every quantity change end in CheckPurchasable. It
 * compares the total price with the player's holdings and switches between the purchase and
 * confirm buttons. The purchase request sends the selector's current value.
 */
#region Usings
using UnityEngine;
#endregion

/// <summary>
/// アイテム購入確認ウインドウ
/// </summary>
public class ShopItemConfirmWindow : ShopConfirmWindowBase
{
	#region Serialize
	[SerializeField] private UILabel m_lblTitle;
	[SerializeField] private UILabel m_lblMessage;
	[SerializeField] private UILabel m_lblItemName;
	[SerializeField] private GameObject m_btnPurchase;
	[SerializeField] private GameObject m_btnConfirm;
	[SerializeField] private UILabel m_lblDescription;
	[SerializeField] private Indecrement m_count;
	[SerializeField] private GameObject m_itemPanelObject;
	[SerializeField] private GameObject m_errorMessage;
	[SerializeField] private GameObject m_lblNeedCountValue;
	[SerializeField] private GameObject m_lblInventoryCountValue;
	[SerializeField] private UISprite m_sprNeedCountIcon;
	[SerializeField] private UISprite m_sprInventoryCountIcon;
	#endregion

	#region Members
	/// <summary>
	/// Both colours start as white and are only given their real values in Initialize, so any price
	/// check run before Initialize colours the label white in both states.
	/// </summary>
	private Color DEFAULT_LBL_COLOR = Color.white;
	private Color ERROR_LBL_COLOR = Color.white;
	#endregion

	#region Method
	public static ShopItemConfirmWindow Show(ShopMenuComponent parent, GameShopData shopData)
	{
		string path = "Scene/Shop/ShopItemConfirmWindow";
		GameObject obj = ShowWindow(path, null, true);
		ShopItemConfirmWindow c = obj.GetComponent<ShopItemConfirmWindow>();

		//shopデータを設定する
		c.m_gameShopData = shopData;
		// The selector opens at the count already carried in shopData, so these fields must be set
		// before Initialize and the first price check read them.
		c.m_count.m_defaultValue = shopData.count;
		c.m_parent = parent;

		c.Initialize();

		return c;
	}

	public void Initialize()
	{
		// ここで初期化
		DEFAULT_LBL_COLOR = FSColorUtility.ToColor("#FFFFFF");
		ERROR_LBL_COLOR = FSColorUtility.ToColor("#FF5D3D");

		SHOP_PRICE_TYPE priceType = (SHOP_PRICE_TYPE)m_gameShopData.shopData.price_type;

		ParameterManager paramMng = GameManager.GetInstance().GetParamManager();

		// エラー表示文言、ラベル設定
		string errorMsgID = (priceType == SHOP_PRICE_TYPE.GEM) ? "IDC_TEXT_0001763" : "IDC_TEXT_0001765";
		string errorMsg = paramMng.GetMessage(errorMsgID);
		UIUtilities.UIUtility.SetLabelInChildren(m_errorMessage, errorMsg);

		GameObjectUtility.SetActive(m_errorMessage, false);

		// コールバックの設定
		UIUtilities.UIUtility.SetButtonActionInChildren(m_btnPurchase, OnClickPurchase, true);
		// When the player cannot afford the purchase, the confirm button only closes the window.
		UIUtilities.UIUtility.SetButtonActionInChildren(m_btnConfirm, CloseSelf, true);
		m_count.onChangeAction = OnChangeCount;

		MenuItemComponent itemPanel = null;

		// アイコンの作成
		switch ((SHOP_ITEM_TYPE)m_gameShopData.shopData.item_type)
		{
			case SHOP_ITEM_TYPE.PICTURE:
				itemPanel = MenuItemComponent.GenerateByPictureId(m_gameShopData.shopData.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
				break;
			default:
				itemPanel = MenuItemComponent.GenerateByItemId(m_gameShopData.shopData.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
				break;
		}

		if (itemPanel != null)
		{
			itemPanel.SetParent(m_itemPanelObject);
			itemPanel.transform.localScale = Vector3.one * 1.2f;
			itemPanel.transform.localPosition = Vector3.zero;
		}

		// 個数選択の表示設定
		bool isActiveCount = true;

		// Black-market entries are fixed at a quantity of one and the selector is switched off,
		// but its object stays visible because isActiveCount is left true.
		if (m_gameShopData.shopData.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_BLACKMARKET)
		{
			m_count.value = 1;
			m_count.isActive(false);
		}
		else
		{
			// Outside the black market, only types not listed here, such as ITEM, keep the
			// quantity selector.
			switch ((SHOP_ITEM_TYPE)m_gameShopData.shopData.item_type)
			{
				case SHOP_ITEM_TYPE.GOLD:
				case SHOP_ITEM_TYPE.RECIPE:
				case SHOP_ITEM_TYPE.WEAPON:
				case SHOP_ITEM_TYPE.ARMOR:
				case SHOP_ITEM_TYPE.PICTURE:
					isActiveCount = false;
					break;
			}
		}

		if (!isActiveCount)
		{
			m_count.gameObject.SetActive(false);
		}

		InitDisplay();
	}

	// 個数変更時の処理
	private void OnChangeCount(Indecrement ind, Indecrement.EventArgs args)
	{
		// The chosen amount is written back into the shared shop data before the price check is
		// run again.
		m_gameShopData.count = args.currentValue;
		CheckPurchasable();
	}

	// 表示関連の初期化 
	private void InitDisplay()
	{
		// タイトル、名前、詳細
		ParameterManager mgrParam = GameManager.GetInstance().GetParamManager();
		ShopParamBase param = m_gameShopData.shopData;

		// Only RECIPE, ITEM, GOLD and PICTURE fill the description. A recipe shows the text of the
		// item it produces, and a picture shows a message built from its name. Any other type, or
		// a missing record, leaves the label as it was.
		switch ((SHOP_ITEM_TYPE)param.item_type)
		{
			case SHOP_ITEM_TYPE.RECIPE:
				RecipeParam recipeParam = mgrParam.GetRecipeParam(param.item_id);
				if (recipeParam == null)
				{
					DebugLog.LogError(string.Format("ID [{0}] のレシピは存在しません。", param.item_id));
				}
				else
				{
					ItemParam itemParam = mgrParam.GetItemParam(recipeParam.result_id);
					m_lblDescription.text = (itemParam == null) ? string.Empty : itemParam.text;
				}
				break;
			case SHOP_ITEM_TYPE.ITEM:
			case SHOP_ITEM_TYPE.GOLD:
				ItemParam p = mgrParam.GetItemParam(param.item_id);
				if (p == null)
				{
					DebugLog.LogError(string.Format("ID [{0}] のアイテムは存在しません。", param.item_id));
				}
				else
				{
					m_lblDescription.text = (p == null) ? string.Empty : p.text;
				}
				break;
			case SHOP_ITEM_TYPE.PICTURE:
				HeroPictureParam c = mgrParam.GetHeroPictureParam(param.item_id);

				if (c == null)
				{
					DebugLog.LogError(string.Format("ID [{0}] の立ち絵は存在しません。", param.item_id));
				}
				else
				{
					m_lblDescription.text = mgrParam.GetMessage("IDC_TEXT_0000233", c.name);
				}
				break;
		}

		m_lblItemName.text = param.name;

		// 所持数と購入にかかる数値のアイコンの切替
		m_sprNeedCountIcon.spriteName = ShopMenuUtility.GetCurrencyIcon((SHOP_PRICE_TYPE)m_gameShopData.shopData.price_type);
		m_sprInventoryCountIcon.spriteName = ShopMenuUtility.GetCurrencyIcon((SHOP_PRICE_TYPE)m_gameShopData.shopData.price_type);

		// 購入可能かどうか
		CheckPurchasable();
	}

	// 所持金のチェック
	private void CheckPurchasable()
	{
		ShopParamBase param = m_gameShopData.shopData;

		SHOP_PRICE_TYPE priceType = (SHOP_PRICE_TYPE)param.price_type;
		int totalPrice = GetTotalPrice();
		// The holding is looked up for the entry's own currency, so the count shown and the icon
		// both follow price_type.
		int possessionCount = ShopMenuUtility.GetPossessionCount(priceType);

		// 購入可能判定
		bool canBuy = totalPrice <= possessionCount;

		// エラーメッセージの表示
		GameObjectUtility.SetActive(m_errorMessage, !canBuy);

		// 所持数と購入にかかる数値の表示
		UIUtilities.UIUtility.SetLabelInChildren(m_lblInventoryCountValue, NumberUtility.AddComma(possessionCount));
		UIUtilities.UIUtility.SetLabelInChildren(m_lblNeedCountValue, NumberUtility.AddComma(totalPrice));

		// ボタンの活性、非活性
		GameObjectUtility.SetActive(m_btnPurchase, canBuy);
		// Exactly one of the two buttons is active at any time: purchase when the player can
		// afford it, confirm when they cannot.
		GameObjectUtility.SetActive(m_btnConfirm, !canBuy);

		// 色を変更
		Color lblColor = canBuy ? DEFAULT_LBL_COLOR : ERROR_LBL_COLOR;
		// Only the holding figure changes colour; the cost figure keeps its colour.
		UIUtilities.UIUtility.SetLabelColorInChildren(m_lblInventoryCountValue, lblColor);
	}

	/// <summary>
	/// 通信処理：アイテムを購入
	/// </summary>
	protected override void _RequestPurchaseShopItem()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		// パラメータ
		WWWForm parameters = new WWWForm();
		parameters.AddField("session_id", systemData.GetSessionId());
		parameters.AddField("master_version", systemData.GetMasterVersion());
		parameters.AddField("shop_id", m_gameShopData.shopData.id);
		// The server receives the selector's raw value, not the figure clamped in GetTotalPrice.
		parameters.AddField("purchase_number", m_count.value.ToString());

		// Responses go to the base class's _LoadByJSON, and no error callback is supplied.
		network.RequestConnection(
			"api/shop/buy_item",	// api url
			parameters,															// parameters
			_LoadByJSON,														// load function
			null,						// error function
			true,
			null,
			false
			);
	}
	#endregion

	#region 計算系
	// 購入に必要な合計値を計算する
	private int GetTotalPrice()
	{
		int totalPrice = m_count.value;
		// A count of zero or less is priced as one unit. For example, a count of 3 at item_price
		// 150 gives 450, and a count of 0 gives 150.
		if (totalPrice <= 0)
		{
			totalPrice = 1;
		}

		return totalPrice * m_gameShopData.shopData.item_price;
	}
	#endregion
}
