/*
 * Shows the results of a multi-draw gacha. Show replaces any open result window and calls
 * Initialize, which makes one item icon per result, splits the icons over two grids, and marks new
 * items and merit-point gains. Character results that add merit points also tally returned items
 * by item id, and those items are listed as text under a title. Repeat-draw buttons are rebuilt
 * from the gacha details unless the draw limit has been reached.
 */
using UnityEngine;
using System.Collections.Generic;
using UIUtilities;
using System;

public class GachaResultMultiWindow : GachaResultWindowBase
{
	[SerializeField]
	private UILabel m_lblMessage;

	[SerializeField]
	private UIGrid m_gridMultiIcons1;
	[SerializeField]
	private UIGrid m_gridMultiIcons2;
	[SerializeField]
	private UIGrid m_buttonsGrid;

	[SerializeField]
	private MhtbLabel m_lblItemTitle;
	[SerializeField]
	private UILabel m_lblItemList;

	// Model
	private GachaMenuDefine.GachaItemInfo m_info;

	// データ
	private List<GachaMenuDefine.GachaResult> m_gachaResultList;


	//==========================================================================
	public static GachaResultMultiWindow Show (
		GachaMenuDefine.GachaItemInfo info,
		List<GachaMenuDefine.GachaResult> gachaResultList
		)
	{
		GachaResultWindowBase.CloseOther();

		const string RESOURCE_PATH = "Scene/Gacha/GachaResultMultiWindow";
		GameObject go = SubMenuBase.ShowWindow (RESOURCE_PATH);
		GachaResultMultiWindow comp = go.GetComponent<GachaResultMultiWindow> ();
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

		// Each merit icon list and its point list are filled side by side in the same order, so
		// index i of one matches index i of the other when the point labels are added.
		List<MenuItemComponent> newIconList = new List<MenuItemComponent>();
		List<MenuItemComponent> meritPointCharaList = new List<MenuItemComponent>();
		List<int> meritPointCharaSubtractPointList = new List<int>();
		List<MenuItemComponent> meritPointItemList = new List<MenuItemComponent>();
		List<int> meritPointItemSubtractPointList = new List<int>();
		// Counts returned items per item_id; e.g. two results with item_id 7 leave the entry 7 →
		// 2.
		Dictionary<int, int> meritPointItemReturnDic = new Dictionary<int, int>();

		
		foreach (GachaMenuDefine.GachaResult res in m_gachaResultList) {
			MenuItemComponent itemComponent = null;
			switch ((GachaMenuDefine.GachaResultType)res.result_type) {
			// キャラクター（新キャラ・上限（SSSS）・加算）
			case GachaMenuDefine.GachaResultType.NEW_CHARA:
			case GachaMenuDefine.GachaResultType.HAD_CHARA_MAX_MERIT:
			case GachaMenuDefine.GachaResultType.HAD_CHARA_ADD_MERIT:
				HeroParam heroParam = paramManager.GetHeroParam (res.id);
				itemComponent = MenuItemComponent.GenerateByHeroId (heroParam.id, false);
				if (res.result_type == (int)GachaMenuDefine.GachaResultType.NEW_CHARA) {
					newIconList.Add (itemComponent);
				}
				if (res.result_type == (int)GachaMenuDefine.GachaResultType.HAD_CHARA_MAX_MERIT) {
					meritPointCharaSubtractPointList.Add (res.merit_point_str);
					meritPointCharaList.Add (itemComponent);
				}
				if (res.result_type == (int)GachaMenuDefine.GachaResultType.HAD_CHARA_ADD_MERIT) {
					meritPointItemSubtractPointList.Add (res.merit_point_str);
					meritPointItemList.Add (itemComponent);
					if (meritPointItemReturnDic.ContainsKey (res.item_id)) {
						meritPointItemReturnDic [res.item_id]++;
					} else {
						meritPointItemReturnDic [res.item_id] = 1;
					}
				}
				// The message label is overwritten for every result, so the last result decides
				// the key: a character picks GAC_RTEXT_2 and equipment picks GAC_RTEXT_1.
				if (paramManager != null) {
					m_lblMessage.text = paramManager.GetMessage ("GAC_RTEXT_2");
				}
				break;

			// 武器
			case GachaMenuDefine.GachaResultType.WEAPON:
				WeaponParam weaponParam = paramManager.GetWeaponParam (res.id);
				itemComponent = MenuItemComponent.GenerateByWeaponId (
					weaponParam.id, 
					MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE
				);
				if (paramManager != null) {
					m_lblMessage.text = paramManager.GetMessage ("GAC_RTEXT_1");
				}

				if (res.is_new) {
					newIconList.Add (itemComponent);
				}
				break;

			// 防具
			case GachaMenuDefine.GachaResultType.ARMOR:
			case GachaMenuDefine.GachaResultType.ATTACHMENT:
				ArmorParam armorParam = paramManager.GetArmorParam (res.id);
				itemComponent = MenuItemComponent.GenerateByArmorId (
					armorParam.id,
					MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE
				);
				if (paramManager != null) {
					m_lblMessage.text = paramManager.GetMessage ("GAC_RTEXT_1");
				}

				if (res.is_new) {
					newIconList.Add (itemComponent);
				}
				break;
			}

			// Icons go to the first grid while its Count() is below six and to the second grid
			// after that, so ten results put six icons in the first grid and four in the second.
			if (m_gridMultiIcons1.Count () < 6) {
				itemComponent.SetParent (m_gridMultiIcons1.gameObject);
			} else {
				itemComponent.SetParent (m_gridMultiIcons2.gameObject);
			}
		}
		// Both grids are laid out once all icons are added, before any badge or point label is
		// attached to them.
		m_gridMultiIcons1.RefleshPosition ();
		m_gridMultiIcons2.RefleshPosition ();

		// New badges go on NEW_CHARA characters and on equipment flagged is_new, each placed at a
		// fixed local offset with depth 5.
		foreach (MenuItemComponent itemComponent in newIconList)
		{
			GameObject go = ResourceUtility.InstantiatePrefab(itemComponent.gameObject, "Scene/Gacha/NewSprite", true);
			go.transform.localPosition = new Vector3 (0.5f, 90f, 0f);
			UISprite sp = go.GetComponent<UISprite> ();
			sp.depth = 5;
		}

		for (int i = 0; i < meritPointCharaList.Count; i++) {
			MenuItemComponent itemComponent = meritPointCharaList[i];
			// MAX_MERIT characters get a point label ending in an up arrow; e.g. merit_point_str
			// 20 gives "+20↑".
			GameObject go = ResourceUtility.InstantiatePrefab(itemComponent.gameObject, "Scene/Gacha/PointLabel", true);
			go.transform.localPosition = new Vector3 (10.5f, -55f, 0f);
			UILabel label = go.GetComponentInChildren<UILabel>();
			if (label != null) {
				label.text = "+" + meritPointCharaSubtractPointList[i] + "↑";
			}
		}

		for (int i = 0; i < meritPointItemList.Count; i++) {
			MenuItemComponent itemComponent = meritPointItemList[i];
			// ADD_MERIT characters get the plain form, e.g. "+20".
			GameObject go = ResourceUtility.InstantiatePrefab(itemComponent.gameObject, "Scene/Gacha/PointLabel", true);
			go.transform.localPosition = new Vector3 (10.5f, -55f, 0f);
			UILabel label = go.GetComponentInChildren<UILabel>();
			if (label != null) {
				label.text = "+" + meritPointItemSubtractPointList[i];
			}
		}

		// Each returned item adds one line of the form "name × count", and ids with no item
		// parameter are skipped. The text is appended with +=, so it follows whatever the label
		// already holds.
		if (meritPointItemReturnDic.Count > 0) {
			var paramMgr = GameManager.GetInstance ().GetParamManager ();
			foreach (var returnItem in meritPointItemReturnDic) {
				var itemParam = paramMgr.GetItemParam (returnItem.Key);
				if (itemParam != null) {
					m_lblItemList.text += itemParam.name + " × " + returnItem.Value + "\n";
				}
			}
		}
		// The item list title is shown only when at least one item was returned.
		m_lblItemTitle.gameObject.SetActive (meritPointItemReturnDic.Count > 0);

		// 追ガチャボタン
		m_buttonsGrid.Clear ();
		// Same rule as the equipment window: when limit_count equals count + 1, the buttons are
		// hidden instead of built.
		if(m_info.limit != null && m_info.limit.limit_count == (m_info.limit.count + 1)) 
		{
			//回数制限が付いているガチャの場合
			//ガチャを回せる回数がもうゼロになった
			m_buttonsGrid.gameObject.SetActive(false);
		}
		else
		{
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

	/// <summary>
	/// Only forwards to the base close.
	/// </summary>
	public override void CloseSelf ()
	{
		base.CloseSelf ();
	}
}
