/*
 * Shows a before/after comparison for raising one weapon or armor-type item by a single
 * strengthening step, and blocks the level-up button when materials or money are short. Show loads
 * the window prefab through SubMenuBase. The caller must then run Initialize with the parent menu
 * and the selected element. Initialize fills the name, quality and stat labels, looks up the cost
 * row for strengthening + 1, lays out up to five material slots and decides whether to show the
 * error popup. OnClickLvUP closes this window and passes the same parent and element on to the
 * confirmation window.
 */
using System.Collections.Generic;
using UnityEngine;

public class BelongingsUpgradeWindow : SubMenuWindow
{
	/// <summary>
	/// Set by Initialize. It supplies the response lists used to find the user's weapon or armor
	/// and the owned counts for materials. It is also passed on to the confirmation window.
	/// </summary>
	private BelongingsMenuComponent m_parent;

	/// <summary>
	/// The element being upgraded. Its current and next stat values drive every stat label, and it
	/// is handed unchanged to the confirmation window.
	/// </summary>
	private BelongingsElementData m_element;

	/// <summary>
	/// The before labels show the element's current values.
	/// </summary>
	[SerializeField]
	private UILabel m_beforeName;

	[SerializeField]
	private UILabel m_beforePhyAtk;

	[SerializeField]
	private UILabel m_beforePhyDef;

	[SerializeField]
	private UILabel m_beforeMagAtk;

	[SerializeField]
	private UILabel m_beforeMagDef;

	[SerializeField]
	private UILabel m_beforeCritical;

	[SerializeField]
	private UILabel m_beforeAvoid;

	[SerializeField]
	private UILabel m_beforeDex;

	[SerializeField]
	private UILabel m_beforeHp;

	[SerializeField]
	private UILabel m_beforeQuality;

	/// <summary>
	/// The after labels show the values at strengthening + 1. Initialize colors each after stat
	/// label red when the stat drops and green when it rises; equal stats keep the authored color.
	/// </summary>
	[SerializeField]
	private UILabel m_afterName;

	[SerializeField]
	private UILabel m_afterPhyAtk;

	[SerializeField]
	private UILabel m_afterPhyDef;

	[SerializeField]
	private UILabel m_afterMagAtk;

	[SerializeField]
	private UILabel m_afterMagDef;

	[SerializeField]
	private UILabel m_afterCritical;

	[SerializeField]
	private UILabel m_afterAvoid;

	[SerializeField]
	private UILabel m_afterDex;

	[SerializeField]
	private UILabel m_afterHp;

	[SerializeField]
	private UILabel m_afterQuality;

	/// <summary>
	/// Parallel arrays indexed by material slot. When a cost row is found, Initialize addresses
	/// slots 0 to 4, so each array needs at least five entries in the prefab.
	/// </summary>
	[SerializeField]
	private GameObject[] m_spriteArray;

	[SerializeField]
	private UILabel[] m_labelArray;

	[SerializeField]
	private UILabel m_price;

	/// <summary>
	/// Disabled by Initialize on any shortage; nothing in this class enables it again.
	/// </summary>
	[SerializeField]
	private MhtbButton m_lvUp;

	[SerializeField]
	private GameObject m_errorPopup;

	/// <summary>
	/// Returns the component on the instantiated prefab. The window shows no item data until
	/// Initialize runs.
	/// </summary>
	public static BelongingsUpgradeWindow Show()
	{
		string str = "Scene/Belongings/BelongingsUpgradeWindow";
		GameObject gameObject = SubMenuBase.ShowWindow(str, null, true);
		return gameObject.GetComponent<BelongingsUpgradeWindow>();
	}

	public override void Awake()
	{
		base.Awake();
		// Hidden first, so it only appears when Initialize finds a shortage.
		this.m_errorPopup.SetActive(false);
		this.m_lvUp.SetAction(new EventDelegate.Callback(this.OnClickLvUP));
	}

	public void Initialize(BelongingsMenuComponent parent, BelongingsElementData element)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		this.m_parent = parent;
		this.m_element = element;
		// Weapons and the three armor-type categories are found in separate lists by different
		// ids. Any other category leaves the name and quality labels untouched.
		if (element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON)
		{
			UserWeaponParam userWeaponParam = parent.response.userWeaponList.Find((UserWeaponParam x) => x.id == element.userWeaponId);
			this.m_beforeName.text = MahotobiUtility.GetFormatWeaponName(userWeaponParam, -1);
			// The before name is formatted with -1 and the after name with the next level, so a
			// weapon at strengthening 3 is named for 4.
			this.m_afterName.text = MahotobiUtility.GetFormatWeaponName(userWeaponParam, userWeaponParam.strengthening + 1);
			this.m_beforeQuality.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(userWeaponParam.correction_value), new object[0]);
			this.m_beforeQuality.color = MenuItemUtility.GetQualityColor(userWeaponParam.correction_value);
			// Quality comes only from correction_value, which strengthening does not change here,
			// so both sides get the same text and color.
			this.m_afterQuality.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(userWeaponParam.correction_value), new object[0]);
			this.m_afterQuality.color = MenuItemUtility.GetQualityColor(userWeaponParam.correction_value);
		}
		else if (element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR || element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE || element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH)
		{
			UserArmorParam userArmorParam = parent.response.userArmorList.Find((UserArmorParam x) => x.id == element.userArmorId);
			this.m_beforeName.text = MahotobiUtility.GetFormatArmorName(userArmorParam, -1);
			this.m_afterName.text = MahotobiUtility.GetFormatArmorName(userArmorParam, userArmorParam.strengthening + 1);
			this.m_beforeQuality.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(userArmorParam.correction_value), new object[0]);
			this.m_beforeQuality.color = MenuItemUtility.GetQualityColor(userArmorParam.correction_value);
			this.m_afterQuality.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(userArmorParam.correction_value), new object[0]);
			this.m_afterQuality.color = MenuItemUtility.GetQualityColor(userArmorParam.correction_value);
		}
		this.m_beforePhyAtk.text = element.phyAtk.ToString();
		this.m_beforePhyDef.text = element.phyDef.ToString();
		this.m_beforeMagAtk.text = element.magAtk.ToString();
		this.m_beforeMagDef.text = element.magDef.ToString();
		this.m_beforeCritical.text = element.critical.ToString();
		this.m_beforeAvoid.text = element.avoid.ToString();
		this.m_beforeDex.text = element.dex.ToString();
		this.m_beforeHp.text = element.hp.ToString();
		this.m_afterPhyAtk.text = element.nextPhyAtk.ToString();
		this.m_afterPhyDef.text = element.nextPhyDef.ToString();
		this.m_afterMagAtk.text = element.nextMagAtk.ToString();
		this.m_afterMagDef.text = element.nextMagDef.ToString();
		this.m_afterCritical.text = element.nextCritical.ToString();
		this.m_afterAvoid.text = element.nextAvoid.ToString();
		this.m_afterDex.text = element.nextDex.ToString();
		this.m_afterHp.text = element.nextHp.ToString();
		// Each stat is compared on its own. For example, phyAtk 120 against nextPhyAtk 135 turns
		// the after label green, while 120 against 120 changes nothing.
		if (element.phyAtk > element.nextPhyAtk)
		{
			this.m_afterPhyAtk.color = Color.red;
		}
		else if (element.phyAtk < element.nextPhyAtk)
		{
			this.m_afterPhyAtk.color = Color.green;
		}
		if (element.phyDef > element.nextPhyDef)
		{
			this.m_afterPhyDef.color = Color.red;
		}
		else if (element.phyDef < element.nextPhyDef)
		{
			this.m_afterPhyDef.color = Color.green;
		}
		if (element.magAtk > element.nextMagAtk)
		{
			this.m_afterMagAtk.color = Color.red;
		}
		else if (element.magAtk < element.nextMagAtk)
		{
			this.m_afterMagAtk.color = Color.green;
		}
		if (element.magDef > element.nextMagDef)
		{
			this.m_afterMagDef.color = Color.red;
		}
		else if (element.magDef < element.nextMagDef)
		{
			this.m_afterMagDef.color = Color.green;
		}
		if (element.critical > element.nextCritical)
		{
			this.m_afterCritical.color = Color.red;
		}
		else if (element.critical < element.nextCritical)
		{
			this.m_afterCritical.color = Color.green;
		}
		if (element.avoid > element.nextAvoid)
		{
			this.m_afterAvoid.color = Color.red;
		}
		else if (element.avoid < element.nextAvoid)
		{
			this.m_afterAvoid.color = Color.green;
		}
		if (element.dex > element.nextDex)
		{
			this.m_afterDex.color = Color.red;
		}
		else if (element.dex < element.nextDex)
		{
			this.m_afterDex.color = Color.green;
		}
		if (element.hp > element.nextHp)
		{
			this.m_afterHp.color = Color.red;
		}
		else if (element.hp < element.nextHp)
		{
			this.m_afterHp.color = Color.green;
		}
		// If no cost row exists for the next level, price stays -1 and the list stays empty. The
		// slot objects then keep their prefab state.
		int price = -1;
		List<BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO> list = new List<BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO>();
		if (element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON)
		{
			// The row is keyed by the element's strengthening group and the target level
			// strengthening + 1, so only the next step's cost is shown.
			WeaponStrengtheningParam weaponStrengtheningParam = paramManager.SearchWeaponStrengtheningParam(element.strengtheningGroupId, element.strengthening + 1);
			if (weaponStrengtheningParam != null)
			{
				// The five material pairs are added in fixed order, so slot i shows item_id_(i+1).
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(weaponStrengtheningParam.item_id_1, weaponStrengtheningParam.item_id_1_count));
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(weaponStrengtheningParam.item_id_2, weaponStrengtheningParam.item_id_2_count));
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(weaponStrengtheningParam.item_id_3, weaponStrengtheningParam.item_id_3_count));
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(weaponStrengtheningParam.item_id_4, weaponStrengtheningParam.item_id_4_count));
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(weaponStrengtheningParam.item_id_5, weaponStrengtheningParam.item_id_5_count));
				price = weaponStrengtheningParam.price;
			}
		}
		else if (element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR || element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE || element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH)
		{
			ArmorStrengtheningParam armorStrengtheningParam = paramManager.SearchArmorStrengtheningParam(element.strengtheningGroupId, element.strengthening + 1);
			if (armorStrengtheningParam != null)
			{
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(armorStrengtheningParam.item_id_1, armorStrengtheningParam.item_id_1_count));
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(armorStrengtheningParam.item_id_2, armorStrengtheningParam.item_id_2_count));
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(armorStrengtheningParam.item_id_3, armorStrengtheningParam.item_id_3_count));
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(armorStrengtheningParam.item_id_4, armorStrengtheningParam.item_id_4_count));
				list.Add(new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO(armorStrengtheningParam.item_id_5, armorStrengtheningParam.item_id_5_count));
				price = armorStrengtheningParam.price;
			}
		}
		bool isShortItem = false;
		for (int i = 0; i < list.Count; i++)
		{
			BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO countInfo = list[i];
			// An id of 0 or below marks an unused slot, and its icon and label are hidden.
			if (countInfo.id > 0)
			{
				this.m_spriteArray[i].SetActive(true);
				this.m_labelArray[i].gameObject.SetActive(true);
				// The owned quantity comes from the parent's item lookup. A null result counts as
				// zero owned.
				BelongingsElementData item = this.m_parent.GetItem(countInfo.id);
				MenuItemComponent menuItemComponent = MenuItemComponent.GenerateByItemId(countInfo.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
				menuItemComponent.SetParent(this.m_spriteArray[i]);
				menuItemComponent.SetParentSortOrder(this.m_spriteArray[i].GetComponent<UIPanel>());
				menuItemComponent.HideCategory();
				// The icon is scaled to 0.375 of its size, so a 160-unit icon becomes 60 units.
				menuItemComponent.gameObject.transform.localScale *= 0.375f;
				MhtbButton button = menuItemComponent.gameObject.GetComponent<MhtbButton>();
				menuItemComponent.SetDetailWindowPos(Vector3.right * 50f, false);
				// Holding the icon opens its detail view, offset 50 units to the right. Releasing
				// it closes the view.
				button.SetActionHoldPress(new System.Action(menuItemComponent.OpenDetail));
				button.SetActionFree(new System.Action(menuItemComponent.CloseDetail));
				int ownCount = (item == null) ? 0 : item.count;
				string ownCountText = MahotobiUtility.FormatInventoryCount((long)ownCount);
				// A slot is short only when the required count exceeds the owned count. For
				// example, needing 5 with 3 owned shows 3 / 5 with the required count colored
				// FF0000 and sets isShortItem. Needing 5 with 5 owned is enough.
				if (countInfo.count > ownCount)
				{
					isShortItem = true;
					this.m_labelArray[i].text = string.Format("[2C1400FF]{0} / [FF0000]{1}", ownCountText, countInfo.count);
				}
				else
				{
					this.m_labelArray[i].text = string.Format("[2C1400FF]{0} / {1}", ownCountText, countInfo.count);
				}
			}
			else
			{
				this.m_spriteArray[i].SetActive(false);
				this.m_labelArray[i].gameObject.SetActive(false);
			}
		}
		this.m_price.text = NumberUtility.AddComma(price);
		// Money equal to the price is enough; only strictly less counts as short.
		bool isShortMoney = userData.money < price;
		if (isShortItem || isShortMoney)
		{
			this.m_errorPopup.SetActive(true);
			this.m_lvUp.isEnabled = false;
		}
		// The popup shows only one message, and missing materials take priority over missing
		// money. The price label turns red only when money alone is short.
		if (isShortItem)
		{
			UIUtilities.UIUtility.SetLabelInChildrenById(this.m_errorPopup, "IDC_TEXT_0001961");
		}
		else if (isShortMoney)
		{
			this.m_price.color = Color.red;
			UIUtilities.UIUtility.SetLabelInChildrenById(this.m_errorPopup, "IDC_TEXT_0001962");
		}
	}

	private void OnClickLvUP()
	{
		// This window closes before the confirmation opens. The onClose handler calls the parent's
		// UpdateSellEnabled once the confirmation closes.
		this.CloseSelf();
		BelongingsUpgradeConfirmWindow belongingsUpgradeConfirmWindow = BelongingsUpgradeConfirmWindow.Show();
		belongingsUpgradeConfirmWindow.Initialize(this.m_parent, this.m_element);
		belongingsUpgradeConfirmWindow.onClose = delegate
		{
			this.m_parent.UpdateSellEnabled();
		};
		belongingsUpgradeConfirmWindow.gameObject.transform.localScale *= 540f;
	}
}
