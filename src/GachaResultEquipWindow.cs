/*
 * Shows the result of a gacha draw as one piece of equipment. Show closes any open result window,
 * opens the prefab, stores the draw data and calls Initialize. Initialize fills the labels, item
 * icon, rarity stars and new badge from the first result only. Weapon, armor and attachment
 * results read their stats from the parameter manager, while other result types skip the switch.
 * The window then rebuilds one repeat-draw button per gacha detail unless the draw limit has been
 * reached, and closing it runs the shared close action.
 */
using UnityEngine;
using System.Collections.Generic;
using UIUtilities;

public class GachaResultEquipWindow : GachaResultWindowBase
{
	[SerializeField]
	private UILabel m_lblMessage;

	[SerializeField]
	private UIPanel m_itemPanel;
	[SerializeField]
	private UISprite m_new;

	// アイテム詳細表示
	[SerializeField]
	private UILabel m_lblElementName;

	[SerializeField]
	private UILabel m_text;

	[SerializeField]
	private GameObject m_statusEquip;

	[SerializeField]
	private GameObject m_acceEquip;

	[SerializeField]
	private UILabel m_lblEquipPhysicalAtkValue;

	[SerializeField]
	private UILabel m_lblEquipPhysicalDefValue;

	[SerializeField]
	private UILabel m_lblEquipMagicAtkValue;

	[SerializeField]
	private UILabel m_lblEquipMagicDefValue;

	[SerializeField]
	private UILabel m_lblStrValue;

	[SerializeField]
	private UILabel m_lblDexValue;

	[SerializeField]
	private UILabel m_lblAgiValue;

	[SerializeField]
	private UILabel m_lblIntValue;

	[SerializeField]
	private UILabel m_lblVitValue;

	[SerializeField]
	private UISprite[] m_starArray;

	[SerializeField]
	private UIGrid m_buttonsGrid;

	// Model
	private GachaMenuDefine.GachaItemInfo m_info;

	// データ
	private List<GachaMenuDefine.GachaResult> m_gachaResultList;


	//==========================================================================
	public static GachaResultEquipWindow Show (
		GachaMenuDefine.GachaItemInfo info,
		List<GachaMenuDefine.GachaResult> gachaResultList
		)
	{
		// An open window of any GachaResultWindowBase type is closed first, so this window
		// replaces a multi-result window as well as an older copy of itself.
		GachaResultWindowBase.CloseOther();

		const string RESOURCE_PATH = "Scene/Gacha/GachaResultEquipWindow";
		GameObject go = SubMenuBase.ShowWindow (RESOURCE_PATH);
		GachaResultEquipWindow comp = go.GetComponent<GachaResultEquipWindow> ();
		// The result list and gacha info must be set before Initialize, which reads both; onClose
		// is assigned only afterwards.
		comp.m_gachaResultList = gachaResultList;
		comp.m_info = info;
		comp.Initialize ();
		comp.onClose = GachaResultWindowBase.CloseAction;
		return comp;
	}

	//==========================================================================
	public void Initialize ()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		// Only the first result is shown; any further entries in the list are ignored by this
		// window.
		GachaMenuDefine.GachaResult res = m_gachaResultList.GetFirst ();

		MenuItemComponent itemComponent = null;
		// rarity stays 0 and goes only into the StatusUtility calls, while the stars use the
		// parameter's own rarity; weaponRank is passed only to the weapon's physical attack.
		int rarity = 0;
		int weaponRank = 5;

		switch ((GachaMenuDefine.GachaResultType)res.result_type) {
		case GachaMenuDefine.GachaResultType.WEAPON:
			WeaponParam weaponParam = paramManager.GetWeaponParam (res.id);
			m_lblElementName.text = weaponParam.name;
			m_lblEquipPhysicalAtkValue.text = NumberUtility.SupplyMinus (StatusUtility.GetPhysicalAtk (weaponParam, rarity, weaponRank));
			m_lblEquipPhysicalDefValue.text = NumberUtility.SupplyMinus (StatusUtility.GetPhysicalDef (weaponParam, rarity, 0));
			m_lblEquipMagicAtkValue.text = NumberUtility.SupplyMinus (StatusUtility.GetMagicAtk (weaponParam, rarity, 0));
			m_lblEquipMagicDefValue.text = NumberUtility.SupplyMinus (StatusUtility.GetMagicDef (weaponParam, rarity, 0));
			m_acceEquip.gameObject.SetActive (false);
			m_lblElementName.text = weaponParam.name;
			m_text.text = weaponParam.text;

			// Old icons are removed before the new one is generated, so a second Initialize does
			// not stack icons in the panel.
			m_itemPanel.transform.DestroyChildren();
			itemComponent = MenuItemComponent.GenerateByWeaponId (
				weaponParam.id, 
				MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE
			);
			itemComponent.SetStarInisible();
			itemComponent.SetParent (m_itemPanel.gameObject);

			SetRarity (weaponParam.rarity);
			break;

		case GachaMenuDefine.GachaResultType.ARMOR:
		case GachaMenuDefine.GachaResultType.ATTACHMENT:
			ArmorParam armorParam = paramManager.GetArmorParam (res.id);
			m_lblElementName.text = armorParam.name;
			m_lblEquipPhysicalAtkValue.text = NumberUtility.SupplyMinus (StatusUtility.GetPhysicalAtk (armorParam, rarity, 0));
			m_lblEquipPhysicalDefValue.text = NumberUtility.SupplyMinus (StatusUtility.GetPhysicalDef (armorParam, rarity, 0));
			m_lblEquipMagicAtkValue.text = NumberUtility.SupplyMinus (StatusUtility.GetMagicAtk (armorParam, rarity, 0));
			m_lblEquipMagicDefValue.text = NumberUtility.SupplyMinus (StatusUtility.GetMagicDef (armorParam, rarity, 0));
			m_lblStrValue.text = NumberUtility.SupplyMinus (armorParam.change_str);
			m_lblDexValue.text = NumberUtility.SupplyMinus (armorParam.change_dex);
			m_lblAgiValue.text = NumberUtility.SupplyMinus (armorParam.change_agi);
			m_lblIntValue.text = NumberUtility.SupplyMinus (armorParam.change_int);
			m_lblVitValue.text = NumberUtility.SupplyMinus (armorParam.change_vit);
			// armor_type 3 shows the accessory panel and hides the status panel; any other armor
			// type, e.g. 1, shows the status panel and hides the accessory one.
			m_statusEquip.gameObject.SetActive (!(armorParam.armor_type == 3));
			m_acceEquip.gameObject.SetActive (armorParam.armor_type == 3);
			m_lblElementName.text = armorParam.name;
			m_text.text = armorParam.text;
			m_itemPanel.transform.DestroyChildren();
			itemComponent = MenuItemComponent.GenerateByArmorId (
				armorParam.id,
				MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE
			);
			itemComponent.SetStarInisible();
			itemComponent.SetParent (m_itemPanel.gameObject);

			SetRarity (armorParam.rarity);

			break;
		}

		// The badge prefab is instantiated under the generated item icon, placed at a fixed local
		// offset and given sprite depth 10.
		if(res.is_new)
		{
			GameObject go = ResourceUtility.InstantiatePrefab(itemComponent.gameObject, "Scene/Gacha/NewSprite", true);
			go.transform.localPosition = new Vector3 (-42.8f, 59f, 0f);
			UISprite sp = go.GetComponent<UISprite> ();
			sp.depth = 10;
		}

		if(paramManager != null)
		{
			m_lblMessage.text = paramManager.GetMessage ("GAC_RTEXT_1");
		}

		// 追ガチャボタン
		m_buttonsGrid.Clear ();
		// With limit_count 3 and count 2 the test is 3 == 3, so the whole button grid is
		// deactivated; with no limit object, the buttons are always built.
		if(m_info.limit != null && m_info.limit.limit_count == (m_info.limit.count + 1)) 
		{
			//回数制限が付いているガチャの場合
			//ガチャを回せる回数がもうゼロになった
			m_buttonsGrid.gameObject.SetActive(false);
		}
		else
		{
			// One button per detail; a null detail or a Generate that returns null skips that
			// entry, and RefleshPosition lays out whatever was added.
			for( int i = 0 ; i < m_info.gachaDetailList.Count ; ++ i ){

				GachaDetailParam detail = m_info.gachaDetailList[i];

				GachaListItemButtonComponent itemComponent1 = GachaListItemButtonComponent.Generate ();
				if (itemComponent1 != null && detail != null) {
					itemComponent1.Reload (m_info, detail);
					itemComponent1.transform.SetParent (m_buttonsGrid.transform);
					itemComponent1.gameObject.ResetTransform ();
				}
			}

			m_buttonsGrid.RefleshPosition ();
		}
	}

	/*!
	 * レアリティセット
	 */
	private void SetRarity( int rarity )
	{
		// Star i is active when i < rarity; e.g. rarity 3 with five stars shows indices 0 to 2 and
		// hides 3 and 4, rarity 0 or below hides all, and a rarity above the array length shows
		// all.
		for (int i = 0; i < m_starArray.Length; i++)
		{
			if (i <= rarity - 1)
			{
				m_starArray[i].gameObject.SetActive (true);
			}
			else
			{
				m_starArray[i].gameObject.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Only forwards to the base close.
	/// </summary>
	public override void CloseSelf ()
	{
		base.CloseSelf ();
	}
}
