/*
 * Confirmation window for buying a weapon or armor. Show instantiates the window and hands it the
 * GameShopData and parent menu; Initialize then wires the buttons, places the item icon and fills
 * in the stats. The stats follow the item type, and the icon follows the shop category. The price
 * is the unit price times count, compared with the currency named by the price type, and that
 * comparison decides whether the purchase button or the close-only confirm button is shown.
 */
using UIUtilities;
using UnityEngine;

public class ShopEquipConfirmWindow : ShopConfirmWindowBase {

	// メンバ変数：コンポーネント

	/// <summary>タイトル用テキスト</summary>
	[SerializeField]
	private UILabel m_lblTitle;
	/// <summary>メッセージ用テキスト</summary>
	[SerializeField]
	private UILabel m_lblMessage;
	/// <summary>装備名用テキスト</summary>
	[SerializeField]
	private UILabel m_lblEquipName;
	/// <summary>スキル用テクスチャ(最大4つ)</summary>
	[SerializeField]
	private UITexture[] m_skillTex;
	/// <summary>ボタン：購入確認</summary>
	[SerializeField]
	private GameObject m_btnPurchase;
	/// <summary>ボタン：マグナ確認</summary>
	[SerializeField]
	private GameObject m_btnConfirm;

	/// <summary>価格</summary>
	[SerializeField]
	private UILabel m_lblPrice;
	/// <summary>HPテキスト</summary>
	[SerializeField]
	private UILabel m_lblHp;
	/// <summary>物理攻撃テキスト</summary>
	[SerializeField]
	private UILabel m_lblPhysicalAtkValue;
	/// <summary>物理防御テキスト</summary>
	[SerializeField]
	private UILabel m_lblPhysicalDefValue;
	/// <summary>魔法攻撃テキスト</summary>
	[SerializeField]
	private UILabel m_lblMagicAtkValue;
	/// <summary>魔法防御テキスト</summary>
	[SerializeField]
	private UILabel m_lblMagicDefValue;
	/// <summary>命中テキスト</summary>
	[SerializeField]
	private UILabel m_lblCriticalValue;
	/// <summary>回避テキスト</summary>
	[SerializeField]
	private UILabel m_lblEvasionValue;
	/// <summary>精神力テキスト</summary>
	[SerializeField]
	private UILabel m_lblAccuracyValue;
	/// <summary>右パネルの所持価格</summary>
	[SerializeField]
	private UILabel m_lblRightPrice;
	/// <summary>購入後の所持価格</summary>
	[SerializeField]
	private UILabel m_lblNextPrice;
	/// <summary>アイテムパネル</summary>
	[SerializeField]
	private GameObject m_itemPanel;
        /// <summary>品質</summary>
        [SerializeField]
        private UILabel m_lblQuality;

	public static ShopEquipConfirmWindow Show( ShopMenuComponent parent, GameShopData shopData )
	{
		string path = "Scene/Shop/ShopEquipConfirmWindow";
		GameObject resource = SubMenuBase.ShowWindow( path, null, true );
		ShopEquipConfirmWindow shopEquipConfirmWindow = resource.GetComponent<ShopEquipConfirmWindow>();
		// The data and parent are set before Initialize, which reads m_gameShopData immediately;
		// the caller gets the initialized window back.
		shopEquipConfirmWindow.m_gameShopData = shopData;
		shopEquipConfirmWindow.m_parent = parent;
		shopEquipConfirmWindow.Initialize();
		return shopEquipConfirmWindow;
	}

	/// <summary>
	/// ウィンドウの初期化
	/// </summary>
	public void Initialize() {
		/* ボタン：購入/売却/マグナ確認配下の全てのボタンイベント設定 */
		UIUtility.SetButtonActionInChildren( m_btnPurchase, OnClickPurchase, true );
		// The confirm button only closes the window; CheckPurchasable decides which of the two
		// buttons is visible.
		UIUtility.SetButtonActionInChildren( m_btnConfirm, CloseSelf, true );

		MenuItemComponent itemComponent = null;
		// Material, consumption item and recipe all build the icon from item_id; a category
		// without a case leaves itemComponent null, and no icon is placed.
		switch( (SHOP_CATEGORY)m_gameShopData.shopData.category ) {
		case SHOP_CATEGORY.ARMOR:
			itemComponent = MenuItemComponent.GenerateByArmorId( m_gameShopData.shopData.armor_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
			break;
		case SHOP_CATEGORY.WEAPON:
			itemComponent = MenuItemComponent.GenerateByWeaponId( m_gameShopData.shopData.weapon_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
			break;
		case SHOP_CATEGORY.MATERIAL:
		case SHOP_CATEGORY.CONSUMPTION_ITEM:
			itemComponent = MenuItemComponent.GenerateByItemId( m_gameShopData.shopData.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
			break;
		case SHOP_CATEGORY.RECIPE:
			itemComponent = MenuItemComponent.GenerateByItemId( m_gameShopData.shopData.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
			break;

		}

		if( itemComponent != null ) {
			itemComponent.SetParent( m_itemPanel );
			// The icon is centred in the item panel at 1.2 times its size.
			itemComponent.transform.localScale = Vector3.one * 1.2f;
			itemComponent.transform.localPosition = Vector3.zero;
		}
		InitDisplay();
	}

	/// <summary>
	/// 装備のステータスを表示
	/// </summary>
	private void InitDisplay() {
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		ShopParamBase master = m_gameShopData.shopData;

		// The stats follow item_type, which is separate from the category used for the icon; any
		// other type leaves the stat, message and quality labels as the prefab set them.
		switch( (SHOP_ITEM_TYPE)master.item_type ) {
		case SHOP_ITEM_TYPE.WEAPON:     //武器の場合
			WeaponParam weapon = parameterManager.GetWeaponParam(master.weapon_id);
			// A missing weapon falls back to a new WeaponParam, so the labels are still filled
			// from its field values.
			if(weapon == null)
			{
                        	weapon = new WeaponParam();
			}
			// Weapons show only physical and magic attack, with strengthening applied; the other
			// six stats show 0.
			m_lblPhysicalAtkValue.text = NumberUtility.FormatOperator(StatusUtility.GetPhysicalAtk(weapon, master.weapon_strengthening));
			m_lblPhysicalDefValue.text = NumberUtility.FormatOperator(0);
			m_lblMagicAtkValue.text = NumberUtility.FormatOperator(StatusUtility.GetMagicAtk(weapon, master.weapon_strengthening));
			m_lblMagicDefValue.text = NumberUtility.FormatOperator(0);
			m_lblCriticalValue.text = NumberUtility.FormatOperator(0);
			m_lblEvasionValue.text = NumberUtility.FormatOperator(0);
			m_lblAccuracyValue.text = NumberUtility.FormatOperator(0);
			m_lblHp.text = NumberUtility.FormatOperator(0);
                        m_lblMessage.text = weapon.text;
                        m_lblQuality.text = parameterManager.GetMessage(MenuItemUtility.GetQualityText(master.weapon_strengthening));
                        m_lblQuality.color = MenuItemUtility.GetQualityColor(master.weapon_strengthening);
			// Skill icons are set for weapons only.
			SetWeaponSkill();
			break;
		case SHOP_ITEM_TYPE.ARMOR:     //防具の場合
			ArmorParam armor = parameterManager.GetArmorParam(master.armor_id);
			if(armor == null)
			{
				armor = new ArmorParam();
			}
			// Armor fills all eight stats, each computed with the armor's strengthening level.
			m_lblPhysicalAtkValue.text = NumberUtility.FormatOperator(StatusUtility.GetPhysicalAtk(armor, master.armor_strengthening));
			m_lblPhysicalDefValue.text = NumberUtility.FormatOperator(StatusUtility.GetPhysicalDef(armor, master.armor_strengthening));
			m_lblMagicAtkValue.text = NumberUtility.FormatOperator(StatusUtility.GetMagicAtk(armor, master.armor_strengthening));
			m_lblMagicDefValue.text = NumberUtility.FormatOperator(StatusUtility.GetMagicDef(armor, master.armor_strengthening));
			m_lblCriticalValue.text = NumberUtility.FormatOperator(StatusUtility.GetCritical(armor, master.armor_strengthening));
			m_lblEvasionValue.text = NumberUtility.FormatOperator(StatusUtility.GetEvasion(armor, master.armor_strengthening));
			m_lblAccuracyValue.text = NumberUtility.FormatOperator(StatusUtility.GetDexterity(armor, master.armor_strengthening));
			m_lblHp.text = NumberUtility.FormatOperator(StatusUtility.GetHP(armor, master.armor_strengthening));
                        m_lblMessage.text = armor.text;
                        m_lblQuality.text = parameterManager.GetMessage(MenuItemUtility.GetQualityText(master.armor_strengthening));
                        m_lblQuality.color = MenuItemUtility.GetQualityColor(master.armor_strengthening);
			break;
		}

		m_lblEquipName.text = master.name;
		// The shown price is the unit price times count: a unit price of 1200 with count 2 gives
		// 2400, passed through AddComma.
		m_lblPrice.text = NumberUtility.AddComma( master.item_price * m_gameShopData.count );
		// Possession is looked up for the currency named by price_type.
		var possession = ShopMenuUtility.GetPossessionCount((SHOP_PRICE_TYPE)master.price_type);
		m_lblRightPrice.text = NumberUtility.AddComma( possession );
		// The balance after purchase is a plain subtraction: 5000 held against a total of 2400
		// gives 2600, and the result goes negative when the total exceeds what is held.
		m_lblNextPrice.text = NumberUtility.AddComma( possession- master.item_price * m_gameShopData.count );

		// Runs last, so button visibility matches the figures just displayed.
		CheckPurchasable();
	}

	/// <summary>
	/// 商品の購入
	/// </summary>
	protected override void _RequestPurchaseShopItem()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		UnityEngine.WWWForm query = new UnityEngine.WWWForm();
		query.AddField("session_id", systemData.GetSessionId());
		query.AddField("master_version", systemData.GetMasterVersion());
		query.AddField("shop_id", m_gameShopData.shopData.id);
		// purchase_number is always sent as 1 here, whatever m_gameShopData.count holds.
		query.AddField("purchase_number", 1);

		// The response goes to the shared _LoadByJSON, the same handler used for black-market
		// purchases.
		network.RequestConnection("api/shop/buy_item", query, (json) => { _LoadByJSON(json); });
	}

	/// <summary>
	/// 武器に設定されている武器スキルを表示する
	/// </summary>
	private void SetWeaponSkill(){
		// 武器のスキルの取得
		ShopParamBase master = m_gameShopData.shopData;
		// Slots 0 to 3 take the four skill ids in order, so m_skillTex needs at least four
		// entries.
		AddWeaponSkill (0, master.action_skill_id_1);
		AddWeaponSkill (1, master.action_skill_id_2);
		AddWeaponSkill (2, master.action_skill_id_3);
		AddWeaponSkill (3, master.action_skill_id_4);
	}

	#region Private

	/// <summary>
	/// マグナの残量表示ウィンドウに武器スキルを表示する
	/// </summary>
	private void AddWeaponSkill(int index, int actionSkillId){

		// A non-positive id, or an id with no ActionSkillParam, leaves that slot's texture
		// unchanged.
		if (actionSkillId <= 0)
			return;

		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

		ActionSkillParam actionSkillParam = parameterManager.GetActionSkillParam(actionSkillId);

   		if (actionSkillParam == null)
      			return ;

		// The icon is loaded from SkillIcon resources, with icon_id filled into the sk{0} pattern.
		m_skillTex[index].mainTexture = MahotobiUtility.ResourceLoad<Texture>("SkillIcon/sk{0}", actionSkillParam.icon_id);
	}

	/// <summary>
	/// 購入できるかどうか
	/// </summary>
	private void CheckPurchasable() {
		ShopParamBase shopData = m_gameShopData.shopData;
		SHOP_PRICE_TYPE priceType = (SHOP_PRICE_TYPE)shopData.price_type;
		int possession = ShopMenuUtility.GetPossessionCount(priceType);
		// The item is purchasable when the total cost is at or below possession: 2 × 3000 = 6000
		// fails against 5000 held but passes against 6000.
		bool isPurchasable = m_gameShopData.count * m_gameShopData.shopData.item_price <= possession;

		// Exactly one of the two buttons is active at a time.
		GameObjectUtility.SetActive( m_btnPurchase, isPurchasable );
		GameObjectUtility.SetActive( m_btnConfirm, !isPurchasable );
	}
	#endregion
}
