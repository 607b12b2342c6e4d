/*
 * Builds one row of the shop list: its icon, name, unit price and currency icon, and a purchase
 * button that reports the row to whoever subscribes to onClick. Awake sets the quantity selector's
 * display format from a localized message, and Initialize must run before any click. Initialize
 * stores the entry in _shopData, decides between the quantity selector and the fixed set-count
 * label, builds the icon and applies black-market status. Clicking copies the selected quantity
 * into _shopData.count and then raises onClick with this row.
 */
using System;
using UnityEngine;

public class ShopListItemCompornent : BaseMonoBehaviour
{
	#region Serialize
	[SerializeField] private MhtbButton m_btnPurchase;
	[SerializeField] private UILabel m_btnLabel;
	[SerializeField] private Indecrement m_count;
	[SerializeField] private UILabel m_lblName;
	[SerializeField] private UILabel m_lblPrice;
	[SerializeField] private UISprite m_currencyIconSprite;	// 購入時に必要側の通貨アイコン
	[SerializeField] private ShopParamBase _data;
	[SerializeField] private GameObject m_setCount;
	#endregion

	#region Properties
	/// <summary>
	/// This object is handed out through shopData, and its count is overwritten on every click.
	/// </summary>
	[SerializeField] private GameShopData _shopData = new GameShopData();

	public ShopParamBase data { get { return _data; } }
	public GameShopData shopData { get { return _shopData; } }
	#endregion

	#region Events
	public Action<ShopListItemCompornent> onClick;
	#endregion

	// コンポーネント系の初期化, 仮想メソッド
	public override void Awake()
	{
		// 基底処理
		base.Awake();

		// 国際化対応で文字列を変更するので、ここで初期化する。
		ParameterManager paramMng = GameManager.GetInstance().GetParamManager();
		string format = paramMng.GetMessage("IDC_TEXT_0001819");
		m_count.SetFormat(format);
	}

	#region Interface
	// 初期化 
	public void Initialize(ShopParamBase data)
	{
		ParameterManager paramMng = GameManager.GetInstance().GetParamManager();

		_shopData.shopData = data;
		m_btnPurchase.SetAction(OnClickPurchase);

		// ショップアイコンを生成
		MenuItemComponent shopIcon = null;

		bool isActiveCount = true;
		bool isActiveSetcount = true;

		// A black-market row shows a fixed count label instead of a selector. Other markets hide
		// that label and keep the selector only for item types outside the listed five.
		switch (data.marketType)
		{
			case ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_BLACKMARKET:
				isActiveCount = false;
				UIUtilities.UIUtility.SetLabelInChildren(m_setCount, string.Format("×{0}", data.count));
				break;

			default:
				isActiveSetcount = false;
				switch ((SHOP_ITEM_TYPE)data.item_type)
				{
					case SHOP_ITEM_TYPE.GOLD:
					case SHOP_ITEM_TYPE.RECIPE:
					case SHOP_ITEM_TYPE.WEAPON:
					case SHOP_ITEM_TYPE.ARMOR:
					case SHOP_ITEM_TYPE.PICTURE:
						isActiveCount = false;
						break;
				}
				break;
		}

		if (!isActiveCount)
		{
			// A hidden selector never starts and so never takes its default; these goods are bought one at a time.
			m_count.value = 1;
			m_count.gameObject.SetActive(false);
		}
		if (!isActiveSetcount)
		{
			m_setCount.gameObject.SetActive(false);
		}

		// Armor and weapons build their icons from armor_id and weapon_id, while the other listed
		// types use item_id. Unlisted types get no icon, and the positioning below is skipped.
		switch ((SHOP_ITEM_TYPE)data.item_type)
		{
			case SHOP_ITEM_TYPE.ARMOR:
				shopIcon = MenuItemComponent.GenerateByArmorId(data.armor_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
				break;

			case SHOP_ITEM_TYPE.WEAPON:
				shopIcon = MenuItemComponent.GenerateByWeaponId(data.weapon_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
				break;

			case SHOP_ITEM_TYPE.ITEM:
			case SHOP_ITEM_TYPE.GOLD:
			case SHOP_ITEM_TYPE.RECIPE:
				shopIcon = MenuItemComponent.GenerateByItemId(data.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
				break;

			case SHOP_ITEM_TYPE.PICTURE:
				shopIcon = MenuItemComponent.GenerateByPictureId(data.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
				break;
		}

		if (shopIcon != null)
		{
			shopIcon.SetParent(this.gameObject);
			shopIcon.transform.localScale = Vector3.one * 1.2f;	// リストがスクロールでつぶれるので、経緯を持たせるため
			shopIcon.transform.localPosition = new Vector3(-20.0f, 140.0f, 0.0f);			// リストがスクロールでつぶれるので、経緯を持たせるため
		}

		if (_shopData.shopData.marketType == ShopMenuDefine.MARKET_TYPE.MARKET_TYPE_BLACKMARKET)
		{
			// 詳細ボタンのラベルを設定
			if (_shopData.shopData.blackmarketStatus == 0)
			{
				m_btnLabel.text = paramMng.GetMessage("IDC_TEXT_0001940");
			}
			else
			{
				m_btnLabel.text = paramMng.GetMessage("IDC_TEXT_0001941");
				m_btnPurchase.isEnabled = false;
			}
		}

		_InitDisplay();
	}

	// 購入のボタンクリック時の処理
	private void OnClickPurchase()
	{
		SoundManager soundMng = GameManager.GetInstance().GetSoundManager();
		soundMng.GenerateSE(221, 0f, false);

		// Rows with a hidden selector always report 1 here, because Initialize fixed the value
		// before hiding it.
		_shopData.count = m_count.value;
		ActionUtility.Call<ShopListItemCompornent>(onClick, this);
	}
	#endregion

	#region Private
	private void _InitDisplay()
	{
		ShopParamBase data = _shopData.shopData;

		// 名前
		m_lblName.text = data.name;

		// 値段
		m_lblPrice.text = string.Format("×{0}", NumberUtility.AddComma(_shopData.shopData.item_price));

		// 通貨アイコン
		m_currencyIconSprite.spriteName = ShopMenuUtility.GetCurrencyIcon((SHOP_PRICE_TYPE)data.price_type);
	}
	#endregion
}
