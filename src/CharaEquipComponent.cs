/*
 * Drives a hero equipment screen with two grids and two detail windows. The equip grid holds one
 * slot per category, from weapon to attachment. The belongings grid lists the owned, unequipped
 * items that fit the selected category. The detail windows compare the current item with a
 * candidate. Initialize must run first: it stores the parent menu, which supplies hero data, item
 * data and the item wrappers, and it creates the remove button. Reload rebuilds the equip slots
 * from the hero's equipment and then calls ChangeCategory to filter, sort and lazily build the
 * belongings. SelectElement handles taps: a tap on an equip slot switches category, a tap on an
 * owned item previews it, and a second tap on that item equips it through a request whose response
 * goes back to the parent. The current category, the last tapped handle and a one-shot
 * scroll-reset flag are the state these paths share.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UIUtilities;

/// <summary>
/// The serialized fields form three groups: the two grids with the scroll view, and two parallel
/// before/after sets of labels, row objects and skill panels. _UpdateBeforeDetail and
/// _UpdateAfterDetail fill those two sets in the same way.
/// </summary>
public class CharaEquipComponent : BaseMonoBehaviour
{
	//-------------------------------------------------------------------------------
	// インスペクタ上から参照するフィールド
	//-------------------------------------------------------------------------------
	[SerializeField] private UIGrid m_equipGrid;
	/// <summary>
	/// Its panel is assigned to every item wrapper built here. It is reset to the top when the
	/// category changes and on Reload unless the scroll flag was cleared.
	/// </summary>
	[SerializeField] private UIScrollView m_scrollView;
	/// <summary>
	/// Parent of the remove button and of every owned item wrapper not sitting in an equip slot;
	/// ChangeCategory only switches which of them are active rather than creating or destroying
	/// them.
	/// </summary>
	[SerializeField] private UIGrid m_belongingsGrid;

	[SerializeField] private GameObject m_beforeDetail;							// 現在のステータスウィンドウ
	[SerializeField] private UILabel m_beforeName;								// 装備名
	[SerializeField] private GameObject m_beforeStatusbtn;						// ステータス選択ボタン
	[SerializeField] private GameObject m_beforeReqStatusbtn;					// 要求ステータス選択ボタン
	[SerializeField] private MhtbToggle m_beforeStatuesToggle;					// ステータストグル
	[SerializeField] private UILabel m_beforePhyAtkLabel;						// 物理攻撃力
	[SerializeField] private MhtbLabel m_beforePhyAtkNameLabel;					// 物理攻撃力文字
	[SerializeField] private UILabel m_beforePhyDefLabl;						// 物理防御
	[SerializeField] private MhtbLabel m_beforePhyDefNameLabl;					// 物理防御文字
	[SerializeField] private UILabel m_beforeCriticalLabel;						// クリティカル
	[SerializeField] private UILabel m_beforeCriticalNameLabel;					// クリティカル文字
	[SerializeField] private UILabel m_beforeMagAtkLabel;						// 魔法攻撃
	[SerializeField] private MhtbLabel m_beforeMagAtkNameLabel;					// 魔法攻撃文字
	[SerializeField] private UILabel m_beforeMagDefLabel;						// 魔法防御
	[SerializeField] private MhtbLabel m_beforeMagDefNameLabel;					// 魔法防御文字
	[SerializeField] private UILabel m_beforeAvoidLabel;						// 回避
	[SerializeField] private MhtbLabel m_beforeAvoidNameLabel;					// 回避文字
	[SerializeField] private UILabel m_beforeHpLabel;							// HP
	[SerializeField] private UILabel m_beforeHpNameLabel;						// HP文字
	[SerializeField] private UILabel m_beforeQualityLabel;						// 品質
	[SerializeField] private UILabel m_beforeDexLabel;                          // 器用さ
	[SerializeField] private UILabel m_beforeDexNameLabel;                      // 器用さ
	[SerializeField] private UILabel m_beforeStrengthLabel;						// ちから
	[SerializeField] private UILabel m_beforeVitLabel;						    // たいりょく
	[SerializeField] private UILabel m_beforeAgiLabel;						    // はやさ
	[SerializeField] private UILabel m_beforeIntelligenceLabel;					// かしこさ
	[SerializeField] private UILabel m_beforeDexterouesLabel;					// きようさ

	/// <summary>
	/// The first nine row objects here form the stats group and the last five the requirement
	/// group; the show methods below switch the window between the two groups.
	/// </summary>
	[SerializeField] private GameObject m_beforePhyAtk;					//物理攻撃のドメイン
	[SerializeField] private GameObject m_beforePhyDef;					//物理防御のドメイン
	[SerializeField] private GameObject m_beforeCritical;				//クリティカルのドメイン
	[SerializeField] private GameObject m_beforeMagAtk;					//魔法攻撃のドメイン
	[SerializeField] private GameObject m_beforeMagDef;					//魔法防御のドメイン
	[SerializeField] private GameObject m_beforeAvoid;					//回避のドメイン
	[SerializeField] private GameObject m_beforeHp;						//HPのドメイン
	[SerializeField] private GameObject m_beforeQuality;				//品質のドメイン
	[SerializeField] private GameObject m_beforeDex;					//器用さのドメイン
	[SerializeField] private GameObject m_beforeStrength;				//ちからのドメイン
	[SerializeField] private GameObject m_beforeVit;					//たいりょくのドメイン
	[SerializeField] private GameObject m_beforeAgi;					//はやさのドメイン
	[SerializeField] private GameObject m_beforeIntelligence;			//かしこさのドメイン
	[SerializeField] private GameObject m_beforeDexteroues;				//きようさのドメイン

	/// <summary>
	/// The code only touches indexes 0 to 3: weapons fill them as action-skill slots, and armor
	/// hides all of them.
	/// </summary>
	[SerializeField] private UIPanel[] m_beforeSkillPanelArray;					// 現在の装備スキル アクションスキル4つ、パッシブスキル1つ
	/// <summary>
	/// Mirrors the before set field for field and is filled for the candidate item tapped in the
	/// belongings grid.
	/// </summary>
	[SerializeField] private GameObject m_afterDetail;							// 変更後ステータスウィンドウ
	[SerializeField] private UILabel m_afterName;								// 装備名
	[SerializeField] private GameObject m_afterStatusbtn;						// ステータス選択ボタン
	[SerializeField] private GameObject m_afterReqStatusbtn;					// 要求ステータス選択ボタン
	[SerializeField] private MhtbToggle m_afterStatuesToggle;					// ステータストグル
	[SerializeField] private UILabel m_afterPhyAtkLabel;						// 物理攻撃力
	[SerializeField] private MhtbLabel m_afterPhyAtkNameLabel;					// 物理攻撃力文字
	[SerializeField] private UILabel m_afterPhyDefLabel;						// 物理防御
	[SerializeField] private MhtbLabel m_afterPhyDefNameLabel;					// 物理防御文字
	[SerializeField] private UILabel m_afterCriticalLabel;						// クリティカル
	[SerializeField] private UILabel m_afterCriticalNameLabel;					// クリティカル文字
	[SerializeField] private UILabel m_afterMagAtkLabel;						// 魔法攻撃
	[SerializeField] private MhtbLabel m_afterMagAtkNameLabel;					// 魔法攻撃文字
	[SerializeField] private UILabel m_afterMagDefLabel;						// 魔法防御
	[SerializeField] private MhtbLabel m_afterMagDefNameLabel;					// 魔法防御文字
	[SerializeField] private UILabel m_afterAvoidLabel;						    // 回避
	[SerializeField] private MhtbLabel m_afterAvoidNameLabel;					// 回避文字
	[SerializeField] private UILabel m_afterHpLabel;							// HP
	[SerializeField] private UILabel m_afterHpNameLabel;						// HP文字
	[SerializeField] private UILabel m_afterQualityLabel;						// 品質
	[SerializeField] private UILabel m_afterDexLabel;                           // 器用さ
	[SerializeField] private UILabel m_afterDexNameLabel;                       // 器用さ
	[SerializeField] private UILabel m_afterStrengthLabel;						// ちから
	[SerializeField] private UILabel m_afterVitLabel;						    // たいりょく
	[SerializeField] private UILabel m_afterAgiLabel;						    // はやさ
	[SerializeField] private UILabel m_afterIntelligenceLabel;					// かしこさ
	[SerializeField] private UILabel m_afterDexterouesLabel;					// きようさ

	[SerializeField] private GameObject m_afterPhyAtk;					//物理攻撃のドメイン
	[SerializeField] private GameObject m_afterPhyDef;					//物理防御のドメイン
	[SerializeField] private GameObject m_afterCritical;				//クリティカルのドメイン
	[SerializeField] private GameObject m_afterMagAtk;					//魔法攻撃のドメイン
	[SerializeField] private GameObject m_afterMagDef;					//魔法防御のドメイン
	[SerializeField] private GameObject m_afterAvoid;					//回避のドメイン
	[SerializeField] private GameObject m_afterHp;						//HPのドメイン
	[SerializeField] private GameObject m_afterQuality;					//品質のドメイン
	[SerializeField] private GameObject m_afterDex;						//器用さのドメイン
	[SerializeField] private GameObject m_afterStrength;				//ちからのドメイン
	[SerializeField] private GameObject m_afterVit;						//たいりょくのドメイン
	[SerializeField] private GameObject m_afterAgi;						//はやさのドメイン
	[SerializeField] private GameObject m_afterIntelligence;			//かしこさのドメイン
	[SerializeField] private GameObject m_afterDexteroues;				//きようさのドメイン

	[SerializeField] private UIPanel[] m_afterSkillPanelArray;					// 変更後の装備スキル アクションスキル4つ、パッシブスキル1つ
	//-------------------------------------------------------------------------------
	// 非インスペクタフィールド
	//-------------------------------------------------------------------------------
	private CharaMenuComponent m_parent = null;									// elementの情報を取得したい
	/// <summary>
	/// Category shared by every method. It starts at weapon, SelectElement changes it, and its
	/// integer value minus one indexes the matching equip grid slot.
	/// </summary>
	private CharaMenuDefines.EQUIP_CATEGORY m_equipCategory = CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON;
	/// <summary>
	/// Created once in Initialize and kept inside the belongings grid; shown only for armor
	/// categories.
	/// </summary>
	private GameObject m_removeBtn;
	/// <summary>
	/// Handle of the last tapped wrapper, -1 before any tap; SelectElement compares it with the
	/// next belongings tap to detect a repeated tap, which equips the item.
	/// </summary>
	private int m_currentHandle = -1;
	/// <summary>
	/// One-shot flag: _Equip clears it so that the next Reload keeps the scroll position, and
	/// Reload sets it back to true right after reading it.
	/// </summary>
	private bool m_isScrollResetPosition = true;
	//-------------------------------------------------------------------------------
	// 継承したメソッド
	//-------------------------------------------------------------------------------
	public override void Start()
	{
		base.Start();
	}

	//-------------------------------------------------------------------------------
	// 公開したメソッド
	//-------------------------------------------------------------------------------
	public void Initialize(CharaMenuComponent parent)
	{
		// Must run before Reload, which returns without doing anything while m_parent is null.
		m_parent = parent;
		m_equipCategory = CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON;

		// The remove button is placed inside the belongings grid so it is laid out with the items;
		// ChangeCategory hides it for weapons and moves it to the front for armor.
		GameObject tmp = ResourceUtility.InstantiatePrefab("Scene/Common/EquipRemoveBtn", true);
		m_removeBtn = tmp;
		m_removeBtn.transform.parent = m_belongingsGrid.transform;
		m_removeBtn.ResetTransform();
		MhtbButton removeButton = m_removeBtn.GetComponent<MhtbButton>();
		// A click requests removal of the item in the current category's equip slot.
		EventDelegate.Add(removeButton.onClick, _Remove);

		// Each pair of buttons switches its window between the stats rows and the requirement
		// rows.
		m_beforeStatusbtn.SetToggleActionInChildren(_beforeStatusShow);
		m_beforeReqStatusbtn.SetToggleActionInChildren(_beforeReqStatusShow);
		m_afterStatusbtn.SetToggleActionInChildren(_afterStatuesShow);
		m_afterReqStatusbtn.SetToggleActionInChildren(_afterReqStatuesShow);
	}

	/// <summary>
	/// Shows the nine stat rows and hides the five requirement rows; _beforeReqStatusShow does the
	/// exact opposite, so after either runs exactly one group is visible.
	/// </summary>
	private void _beforeStatusShow(bool isChecked) 
	{
		m_beforePhyAtk.SetActive(true);
		m_beforePhyDef.SetActive(true);
		m_beforeCritical.SetActive(true);
		m_beforeMagAtk.SetActive(true);
		m_beforeMagDef.SetActive(true);
		m_beforeAvoid.SetActive(true);
		m_beforeHp.SetActive(true);
		m_beforeQuality.SetActive(true);
		m_beforeDex.SetActive(true);

		m_beforeStrength.SetActive(false);
		m_beforeVit.SetActive(false);
		m_beforeAgi.SetActive(false);
		m_beforeIntelligence.SetActive(false);
		m_beforeDexteroues.SetActive(false);   
	}

	/// <summary>
	/// Opposite of _beforeStatusShow: requirement rows on, stat rows off.
	/// </summary>
	private void _beforeReqStatusShow(bool isChecked) 
	{
		m_beforePhyAtk.SetActive(false);
		m_beforePhyDef.SetActive(false);
		m_beforeCritical.SetActive(false);
		m_beforeMagAtk.SetActive(false);
		m_beforeMagDef.SetActive(false);
		m_beforeAvoid.SetActive(false);
		m_beforeHp.SetActive(false);
		m_beforeQuality.SetActive(false);
		m_beforeDex.SetActive(false);

		m_beforeStrength.SetActive(true);
		m_beforeVit.SetActive(true);
		m_beforeAgi.SetActive(true);
		m_beforeIntelligence.SetActive(true);
		m_beforeDexteroues.SetActive(true);
	}

	/// <summary>
	/// Same stats/requirement split as _beforeStatusShow, applied to the candidate window.
	/// </summary>
	private void _afterStatuesShow(bool isChecked) 
	{
		m_afterPhyAtk.SetActive(true);
		m_afterPhyDef.SetActive(true);
		m_afterCritical.SetActive(true);
		m_afterMagAtk.SetActive(true);
		m_afterMagDef.SetActive(true);
		m_afterAvoid.SetActive(true);
		m_afterHp.SetActive(true);
		m_afterQuality.SetActive(true);
		m_afterDex.SetActive(true);

		m_afterStrength.SetActive(false);
		m_afterVit.SetActive(false);
		m_afterAgi.SetActive(false);
		m_afterIntelligence.SetActive(false);
		m_afterDexteroues.SetActive(false);
	}

	/// <summary>
	/// Opposite of _afterStatuesShow for the candidate window.
	/// </summary>
	private void _afterReqStatuesShow(bool isChecked) 
	{
		m_afterPhyAtk.SetActive(false);
		m_afterPhyDef.SetActive(false);
		m_afterCritical.SetActive(false);
		m_afterMagAtk.SetActive(false);
		m_afterMagDef.SetActive(false);
		m_afterAvoid.SetActive(false);
		m_afterHp.SetActive(false);
		m_afterQuality.SetActive(false);
		m_afterDex.SetActive(false);

		m_afterStrength.SetActive(true);
		m_afterVit.SetActive(true);
		m_afterAgi.SetActive(true);
		m_afterIntelligence.SetActive(true);
		m_afterDexteroues.SetActive(true);
	}

	/// <summary>
	/// Lazy build callback for weapon wrappers. It reads the user weapon by the wrapper's handle,
	/// builds an icon-less item for its master weapon id, routes taps to SelectElement and clips
	/// the item to the scroll view's panel. A null wrapper is ignored.
	/// </summary>
	public void CallbackGenerateByWeaponId(MenuItemWrapper wrapper)
	{
		if (wrapper != null)
		{
			UserWeaponParam param = m_parent.GetUserWeaponParam(wrapper.handle);

			wrapper.itemObj = 
				MenuItemComponent.GenerateByWeaponId(param.weapon_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			// The lambda captures this wrapper, so a tap hands the same wrapper to SelectElement,
			// where its position in the equip grid decides how the tap is handled.
			wrapper.itemObj.SetCallback(()=> SelectElement(wrapper));
			wrapper.itemObj.SetParent(wrapper.gameObject);
			wrapper.SetPanel(m_scrollView.panel);
		}
	}
	/// <summary>
	/// Armor counterpart of CallbackGenerateByWeaponId, reading the user armor by handle and
	/// building from its armor_id.
	/// </summary>
	public void CallbackGenerateByArmorId(MenuItemWrapper wrapper)
	{
		if (wrapper != null)
		{
			UserArmorParam param = m_parent.GetUserArmorParam(wrapper.handle);

			wrapper.itemObj =
				MenuItemComponent.GenerateByArmorId(param.armor_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			wrapper.itemObj.SetCallback(() => SelectElement(wrapper));
			wrapper.itemObj.SetParent(wrapper.gameObject);
			wrapper.SetPanel(m_scrollView.panel);
		}
	}

	/// <summary>
	/// Fills one action-skill slot, index 0 to 3, in the chosen window. Slots below the weapon's
	/// skill_frame_num show the skill and its used state; the rest show an empty, unavailable icon.
	/// For example, with skill_frame_num 2, indexes 0 and 1 show skills and indexes 2 and 3 show
	/// empty.
	/// </summary>
	private void _SetActionSkill(int index, UserWeaponParam userWeaponParam, CharaEquipDefine.STATUES_WINDOW_TYPE type)
	{
		MenuSkillComponent skillComponent = null;

		int skillId = _GetSkillId(userWeaponParam, index);
		bool skillUse = _IsSkillUsed(userWeaponParam, index);
		int skillFrameCount = userWeaponParam.skill_frame_num;

		switch (type)
		{
			case CharaEquipDefine.STATUES_WINDOW_TYPE.BEFORE:
				// An icon already under the panel is reloaded in place; a new one is created only
				// when the panel has none.
				m_beforeSkillPanelArray[index].gameObject.SetActive(true);
				skillComponent = m_beforeSkillPanelArray[index].GetComponentInChildren<MenuSkillComponent>();
				if (skillComponent != null)
				{
					if (index < skillFrameCount)
					{
						skillComponent.ReloadByActionSkillId(skillId);
						skillComponent.ToggleAvailable(true);
						skillComponent.ToggleUsed(skillUse);
					}
					else
					{
						skillComponent.ReloadToEmpty();
						skillComponent.ToggleAvailable(false);
					}
				}
				else
				{
					if (index < skillFrameCount)
					{
						skillComponent = MenuSkillComponent.GenerateByActionSkillId(skillId);
						skillComponent.ToggleUsed(skillUse);
					}
					else
					{
						skillComponent = MenuSkillComponent.GenerateEmpty();
						skillComponent.ToggleAvailable(false);
					}
					skillComponent.SetParent(m_beforeSkillPanelArray[index].gameObject);
					// The 0.6 scale is multiplied in only when the icon is created; reusing the
					// icon afterwards keeps it from shrinking again on every refresh.
					skillComponent.transform.localScale *= 0.6f;
				}
				
				break;

			case CharaEquipDefine.STATUES_WINDOW_TYPE.AFTER:
				m_afterSkillPanelArray[index].gameObject.SetActive(true);
				skillComponent = m_afterSkillPanelArray[index].GetComponentInChildren<MenuSkillComponent>();
				if (skillComponent != null)
				{
					if (index < skillFrameCount)
					{
						skillComponent.ReloadByActionSkillId(skillId);
						skillComponent.ToggleAvailable(true);
						skillComponent.ToggleUsed(skillUse);
					}
					else
					{
						skillComponent.ReloadToEmpty();
						skillComponent.ToggleAvailable(false);
					}
				}
				else
				{
					if (index < skillFrameCount)
					{
						skillComponent = MenuSkillComponent.GenerateByActionSkillId(skillId);
						skillComponent.ToggleUsed(skillUse);
					}						
					else
					{
						skillComponent = MenuSkillComponent.GenerateEmpty();
						skillComponent.ToggleAvailable(false);
					}

					skillComponent.SetParent(m_afterSkillPanelArray[index].gameObject);
					skillComponent.transform.localScale *= 0.6f;
				}
				
				break;
		}

		// Only available slots open the skill detail window; the lambda captures the weapon and
		// the index for _ShowSkillDetailWindow.
		if (skillComponent != null && skillComponent.IsAvailable())
		{
			skillComponent.SetCallback(() => _ShowSkillDetailWindow(userWeaponParam, index));
		}
	}

	/// <summary>
	/// Maps slots 0 to 3 onto the four action_skill_id fields; any other index gives -1.
	/// </summary>
	private int _GetSkillId(UserWeaponParam param, int index)
	{
		switch (index)
		{
			case 0: return param.action_skill_id_1;
			case 1: return param.action_skill_id_2;
			case 2: return param.action_skill_id_3;
			case 3: return param.action_skill_id_4;
		}
		return -1;
	}

	/// <summary>
	/// Same slot mapping for the used flags; any other index gives false.
	/// </summary>
	private bool _IsSkillUsed(UserWeaponParam param, int index)
	{
		switch (index)
		{
			case 0: return param.action_skill_id_1_use;
			case 1: return param.action_skill_id_2_use;
			case 2: return param.action_skill_id_3_use;
			case 3: return param.action_skill_id_4_use;
		}
		return false;
	}

	/// <summary>
	/// Shows one passive skill in panel 0 of the chosen window and hides panels 1 to 3. An existing
	/// icon is reloaded; otherwise one is created and scaled to 0.6 once.
	/// </summary>
	private void _SetArmorSkill(int skillId, CharaEquipDefine.STATUES_WINDOW_TYPE type)
	{
		MenuSkillComponent skillComponent = null;

		switch (type)
		{
			case CharaEquipDefine.STATUES_WINDOW_TYPE.BEFORE:
				m_beforeSkillPanelArray[0].gameObject.SetActive(true);
				skillComponent = m_beforeSkillPanelArray[0].GetComponentInChildren<MenuSkillComponent>();
				if (skillComponent != null)
				{
					skillComponent.ReloadByPassiveSkillId(skillId);
					skillComponent.ToggleAvailable(true);
				}
				else
				{
					skillComponent = MenuSkillComponent.GenerateByPassiveSkillId(skillId);
					skillComponent.SetParent(m_beforeSkillPanelArray[0].gameObject);
					skillComponent.transform.localScale *= 0.6f;
				}

				m_beforeSkillPanelArray[1].gameObject.SetActive(false);
				m_beforeSkillPanelArray[2].gameObject.SetActive(false);
				m_beforeSkillPanelArray[3].gameObject.SetActive(false);
				break;

			case CharaEquipDefine.STATUES_WINDOW_TYPE.AFTER:
				m_afterSkillPanelArray[0].gameObject.SetActive(true);
				skillComponent = m_afterSkillPanelArray[0].GetComponentInChildren<MenuSkillComponent>();
				if (skillComponent != null)
				{
					skillComponent.ReloadByPassiveSkillId(skillId);
					skillComponent.ToggleAvailable(true);
				}
				else
				{
					skillComponent = MenuSkillComponent.GenerateByPassiveSkillId(skillId);
					skillComponent.SetParent(m_afterSkillPanelArray[0].gameObject);
					skillComponent.transform.localScale *= 0.6f;
				}
				m_afterSkillPanelArray[1].gameObject.SetActive(false);
				m_afterSkillPanelArray[2].gameObject.SetActive(false);
				m_afterSkillPanelArray[3].gameObject.SetActive(false);
				break;
		}
	}

	/// <summary>
	/// Rebuilds the equip grid from the hero's current equipment, resets selection and both detail
	/// windows, then refilters the belongings through ChangeCategory.
	/// </summary>
	public void Reload()
	{
		if (null == m_parent)
		{
			return;
		}

		CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();
		List<UserWeaponParam>	weaponList	= m_parent.GetUserWeaponParamList();
		List<UserArmorParam>	armorList	= m_parent.GetUserArmorParamList();
		// Each equipped item is matched by its user item id; for a category with no match the
		// variable stays null.
		UserWeaponParam			weapon      = weaponList.Find(_param => _param.id == element.userWeaponId);
		UserArmorParam			head        = armorList.Find(_param => _param.id == element.userHeadArmorId);
		UserArmorParam			body        = armorList.Find(_param => _param.id == element.userBodyArmorId);
		UserArmorParam			acce        = armorList.Find(_param => _param.id == element.userAcceArmorId);
		UserArmorParam			attach      = armorList.Find(_param => _param.id == element.userAttachArmorId);
		
		
		// 装備を一掃
		// 装備外は持ち物グリッドへ移動
		// 装備中のオブジェクトから、破棄用のゲームオブジェクトを除外

		foreach (Transform child in m_equipGrid.GetChildList())
		{
			// Wrappers with a real handle go back to the belongings grid to be reused. Anything
			// else is destroyed, including the empty placeholders made with handle -1.
			MenuItemWrapper tmpMenu = child.GetComponent<MenuItemWrapper>();
			if (tmpMenu != null && tmpMenu.handle >= 0)
			{
				child.SetParent(m_belongingsGrid.transform);
				child.gameObject.ResetTransform();
			}
			else
			{
				NGUITools.Destroy(child.gameObject);
			}
		}

		// 装備リストは、武器->頭->胴->アクセ->装備 の順に表示する必要がある
		for (int enumValue = (int)CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON;
			enumValue <= (int)CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH;
			++enumValue)
		{
			// The weapon slot is always filled from the wrapper for the equipped weapon; the armor
			// slots may be empty.
			if (enumValue == (int)CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON)
			{
				// The parent hands out the wrapper it keeps for this handle, the same one
				// ChangeCategory shows, so equipping moves a wrapper between the grids rather than
				// copying it.
				MenuItemWrapper wrap = m_parent.GetWeaponWrap(weapon.id);
				wrap.ExecuteGen();
				wrap.transform.SetParent(m_equipGrid.transform);
				wrap.gameObject.ResetTransform();
				wrap.gameObject.SetActive(true);
			}
			else
			{
				// An unequipped armor category resolves to handle 0, which the check below sends
				// to an empty placeholder.
				int handle = ((CharaMenuDefines.EQUIP_CATEGORY)enumValue).Match<int>()
					.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_HEAD,	(head != null) ? head.id : 0)
					.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_BODY,	(body != null) ? body.id : 0)
					.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE,	(acce != null) ? acce.id : 0)
					.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH,	(attach != null) ? attach.id : 0)
					.Default(0);
				// The icon type matters only for the empty placeholder, where it shows which kind
				// of item belongs in that slot.
				MenuDefine.MENU_ITEM_ICON_TYPE iconType = ((CharaMenuDefines.EQUIP_CATEGORY)enumValue).Match<MenuDefine.MENU_ITEM_ICON_TYPE>()
					.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_HEAD,	MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_HEAD)
					.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_BODY,	MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_ARMOR)
					.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE,	MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_ACCESSORY)
					.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH,	MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_PET)
					.Default(MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);

				// A handle above 0 means a matching armor record was found; its wrapper is built
				// and moved into the slot.
				if (handle > 0)
				{
					MenuItemWrapper wrap = m_parent.GetArmorWrap(handle);
					wrap.ExecuteGen();
					wrap.transform.SetParent(m_equipGrid.transform);
					wrap.gameObject.ResetTransform();
					wrap.gameObject.SetActive(true);
				}
				else
				{
					// 未装備はwrapping処理を行わず直接UIへ展開
					MenuItemWrapper wrap = MenuItemWrapper.GenerateWrapper(-1, CallbackGenerateByArmorId);
					wrap.isGen = true;
					wrap.itemObj = MenuItemComponent.GenerateEmpty(iconType);
					wrap.itemObj.SetCallback(() => SelectElement(wrap));
					wrap.itemObj.SetParent(wrap.gameObject);
					wrap.SetPanel(m_scrollView.panel);
					wrap.transform.SetParent(m_equipGrid.transform);
					wrap.gameObject.ResetTransform();
					wrap.gameObject.SetActive(true);
				}
			}
		}

		// Clears selection on all slots, then selects the slot for the current category using the
		// category value minus one as the child index. For example, a category stored by
		// SelectElement from child index 2 selects child index 2 again.
		m_equipGrid.GetComponentsInChildren<MenuItemWrapper>().ToList().ForEach((x) => x.ToggleSelect(false));

		MenuItemWrapper tmpMenuItemWrapper = m_equipGrid.GetComponentsInChildren<MenuItemWrapper>()[(int)m_equipCategory - 1];
		tmpMenuItemWrapper.ToggleSelect(true);

		m_belongingsGrid.GetComponentsInChildren<MenuItemWrapper>().ToList().ForEach((x) => x.ToggleSelect(false));

		// Both grids are repositioned because children changed parent above.
		m_equipGrid.RefleshPosition();
		m_belongingsGrid.RefleshPosition();

		// Both detail windows close on every reload; a later tap reopens them.
		m_beforeDetail.SetActive(false);
		m_afterDetail.SetActive(false);

		// The flag is read once and then restored, so only the Reload right after an equip keeps
		// its scroll position.
		if (m_isScrollResetPosition)
		{
			m_scrollView.ResetPosition();
		}
		m_isScrollResetPosition = true;

		// Must come after the loop above, so that the previously equipped wrappers are already
		// back in the belongings grid when it filters them.
		ChangeCategory();


		_RefreshButton();
	}

	/// <summary>
	/// Refilters the belongings grid for m_equipCategory. It hides every child, shows the remove
	/// button again and activates only the matching unequipped wrappers. It then orders them,
	/// builds up to the first twelve and lays the grid out.
	/// </summary>
	public void ChangeCategory()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		m_belongingsGrid.GetComponentsInChildren<MenuItemWrapper>().ToList().ForEach((x) => x.ToggleSelect(false));
		m_afterDetail.SetActive(false);
		List<UserWeaponParam>	weaponList	= m_parent.GetUserWeaponParamList();
		List<UserArmorParam>	armorList	= m_parent.GetUserArmorParamList();
		CharaMenuDefines.HERO_ELEMENT	element = m_parent.GetCurrentElement();

		// Hiding everything first means that only the wrappers activated below stay visible.
		m_belongingsGrid.GetChildList().ForEach((x) => x.gameObject.SetActive(false));
		foreach (Transform child in m_belongingsGrid.gameObject.transform)
		{
			// The remove button is found by its instantiated name, since Unity appends (Clone) to
			// copies of a prefab.
			if (child.name == "EquipRemoveBtn(Clone)")
			{
				child.gameObject.SetActive(true);
			}
		}

		if (m_equipCategory == CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON)
		{
			foreach (UserWeaponParam param in weaponList)
			{
				WeaponParam weaponParam = paramManager.GetWeaponParam(param.weapon_id);
				// A weapon is listed only if the hero does not have it equipped, its master data
				// exists, and its weapon_type equals the hero's weaponType.
				if (!m_parent.IsHeroEquipWeapon(param.id) && weaponParam != null && weaponParam.weapon_type == (int)element.weaponType)
				{
					MenuItemWrapper wrap = m_parent.GetWeaponWrap(param.id);
					wrap.gameObject.SetActive(true);
				}
			}
		}
		else 
		{
			int handle = m_equipCategory.Match<int>()
				.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_HEAD,	element.userHeadArmorId)
				.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_BODY,	element.userBodyArmorId)
				.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE,	element.userAcceArmorId)
				.Pattern(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH,	element.userAttachArmorId)
				.Default(-1);

			for (int i = 0; i < armorList.Count; ++i)
			{
				UserArmorParam tmp = armorList[i];
				// Each armor's armor_type is mapped to an equip category; types outside the four
				// armor kinds map to NONE and never match the current category.
				CharaMenuDefines.EQUIP_CATEGORY type = ((EquipDefine.ARMOR_TYPE)tmp.armor_type).Match<CharaMenuDefines.EQUIP_CATEGORY>()
					.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_HEAD,		CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_HEAD)
					.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_BODY,		CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_BODY)
					.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ACCESSORY,	CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE)
					.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ATTACH,		CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH)
					.Default(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_NONE);

				if (m_equipCategory == type)
				{
					ArmorParam armorParam = paramManager.GetArmorParam(tmp.armor_id);
					if (!m_parent.IsHeroEquipArmor(tmp.id) && armorParam != null)
					{
						// Head and body armor must match the hero's sex; accessories and
						// attachments are listed whatever the sex.
						if (armorParam.sex == (int)element.sex || type.In(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH))
						{
							MenuItemWrapper wrap = m_parent.GetArmorWrap(tmp.id);
							wrap.gameObject.SetActive(true);
						}
					}
				}

			}
		}
		// GetComponentsInChildren with no argument returns only active wrappers, so only the items
		// activated above are ordered.
		List<MenuItemWrapper> wrapperList = m_belongingsGrid.GetComponentsInChildren<MenuItemWrapper>().ToList();
		if (m_equipCategory == CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON)
		{
			// Sorted ascending by master rarity, then by master id.
			wrapperList = wrapperList.OrderBy(x =>
			{
				UserWeaponParam param = m_parent.GetUserWeaponParam(x.handle);
				WeaponParam weaponParam = paramManager.GetWeaponParam(param.weapon_id);
				return weaponParam.rarity;
			}).ThenBy(x =>
			{
				UserWeaponParam param = m_parent.GetUserWeaponParam(x.handle);
				return param.weapon_id;
			}).ToList();
		}
		else 
		{
			wrapperList = wrapperList.OrderBy(x =>
			{
				UserArmorParam param = m_parent.GetUserArmorParam(x.handle);
				ArmorParam ArmorParam = paramManager.GetArmorParam(param.armor_id);
				return ArmorParam.rarity;
			}).ThenBy(x =>
			{
				UserArmorParam param = m_parent.GetUserArmorParam(x.handle);
				return param.armor_id;
			}).ToList();
		}
		// Moving each wrapper to the first sibling in ascending order reverses the list. The grid
		// ends with the highest rarity first and, within one rarity, the highest master id first.
		// For example, rarities 1, 3, 2 sort to 1, 2, 3 and end up laid out 3, 2, 1.
		foreach (MenuItemWrapper wrap in wrapperList)
		{
			wrap.transform.SetAsFirstSibling();
		}
		// The remove button is hidden for weapons. For armor it is made the first sibling after
		// the items are ordered, so it comes before all of them.
		if (m_equipCategory == CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON)
		{
			m_removeBtn.SetActive(false);
		}
		else
		{
			m_removeBtn.SetActive(true);
			m_removeBtn.transform.SetAsFirstSibling();
		}

		// Only the first twelve children get their item objects built now, and the loop stops at
		// the first missing child. Children without a MenuItemWrapper, or whose item already
		// exists, are passed over.
		for (int index = 0; index < 12; ++index)
		{
			Transform child = m_belongingsGrid.GetChild(index);
			if (child != null)
			{
				MenuItemWrapper wrap = child.GetComponent<MenuItemWrapper>();
				if (wrap != null && wrap.itemObj == null)
				{
					wrap.ExecuteGen();
				}
			}
			else
			{
				break;
			}
		}

		// Lays out the active children in their new sibling order.
		m_belongingsGrid.Reposition();
	}

	/// <summary>
	/// Returns the master icon id of the armor, or 0 when the user armor is null or has no master
	/// entry.
	/// </summary>
	private int _GetArmorIconId(UserArmorParam userArmorParam)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		if (userArmorParam != null)
		{
			ArmorParam param = paramManager.GetArmorParam(userArmorParam.armor_id);
			if (param != null)
			{
				return param.icon_id;
			}
		}

		return 0;
	}

	/// <summary>
	/// Returns the master rarity of the armor, or 0 when the user armor is null or has no master
	/// entry.
	/// </summary>
	private int _GetArmorRarity(UserArmorParam userArmorParam)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		if (userArmorParam != null)
		{
			ArmorParam param = paramManager.GetArmorParam(userArmorParam.armor_id);
			if (param != null)
			{
				return param.rarity;
			}
		}

		return 0;
	}

	/// <summary>
	/// Fills the current-item window for a handle. The handle is looked up as both a weapon and an
	/// armor, and the current category decides which result is used. If the needed record is
	/// missing, the window is hidden.
	/// </summary>
	private void _UpdateBeforeDetail(int id)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		UserWeaponParam userWeaponParam = m_parent.GetUserWeaponParam(id);
		UserArmorParam userArmorParam = m_parent.GetUserArmorParam(id);
		if (m_equipCategory == CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON && userWeaponParam != null)
		{
			m_beforeDetail.SetActive(true);
			WeaponParam weaponParam = paramManager.GetWeaponParam(userWeaponParam.weapon_id);
			// A strengthened weapon shows its level after the name, for example strengthening 3
			// gives Name+3; a value of 0 or less shows the name alone.
			if (userWeaponParam.strengthening > 0)
			{
				m_beforeName.SetText(string.Format("{0}+{1}", weaponParam.name, userWeaponParam.strengthening));
			}
			else
			{
				m_beforeName.SetText(weaponParam.name);
			}

			// Attack and defense values take both strengthening and correction_value, while
			// critical, evasion, dexterity and HP take strengthening only.
			m_beforePhyAtkLabel.SetText(StatusUtility.GetPhysicalAtk(weaponParam, userWeaponParam.strengthening, userWeaponParam.correction_value));
			m_beforePhyDefLabl.SetText(StatusUtility.GetPhysicalDef(weaponParam, userWeaponParam.strengthening, userWeaponParam.correction_value));
			m_beforeMagAtkLabel.SetText(StatusUtility.GetMagicAtk(weaponParam, userWeaponParam.strengthening, userWeaponParam.correction_value));
			m_beforeMagDefLabel.SetText(StatusUtility.GetMagicDef(weaponParam, userWeaponParam.strengthening, userWeaponParam.correction_value));
			m_beforeCriticalLabel.SetText(StatusUtility.GetCritical(weaponParam, userWeaponParam.strengthening));
			m_beforeAvoidLabel.SetText(StatusUtility.GetEvasion(weaponParam, userWeaponParam.strengthening));
			m_beforeDexLabel.SetText(StatusUtility.GetDexterity(weaponParam, userWeaponParam.strengthening));
			m_beforeHpLabel.SetText(StatusUtility.GetHP(weaponParam, userWeaponParam.strengthening));
			// The quality text and its color both come from correction_value.
			m_beforeQualityLabel.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(userWeaponParam.correction_value));
			m_beforeQualityLabel.color = MenuItemUtility.GetQualityColor(userWeaponParam.correction_value);

			CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();

			// A requirement label takes the first color when the item's requirement exceeds the
			// hero's point sum for that stat, and the second color otherwise. For example, str 12
			// against strPointSum 10 gets the first color, and 10 against 10 gets the second.
			m_beforeStrengthLabel.color     = (weaponParam.str > element.strPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_beforeVitLabel.color          = (weaponParam.vit > element.vitPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_beforeAgiLabel.color          = (weaponParam.agi > element.agiPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_beforeIntelligenceLabel.color = (weaponParam.intelligence > element.intPointSum)   ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_beforeDexterouesLabel.color   = (weaponParam.dex > element.dexPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");

			// The name labels are set again each time because the accessory branch writes other
			// texts onto the same labels.
			m_beforePhyAtkNameLabel.SetText("IDC_TEXT_0000051");
			m_beforePhyDefNameLabl.SetText("IDC_TEXT_0000052");
			m_beforeAvoidNameLabel.SetText("IDC_TEXT_0000056");
			m_beforeMagAtkNameLabel.SetText("IDC_TEXT_0000053");
			m_beforeMagDefNameLabel.SetText("IDC_TEXT_0000054");

			m_beforeStrengthLabel.SetText(weaponParam.str);
			m_beforeVitLabel.SetText(weaponParam.vit);
			m_beforeAgiLabel.SetText(weaponParam.agi);
			m_beforeIntelligenceLabel.SetText(weaponParam.intelligence);
			m_beforeDexterouesLabel.SetText(weaponParam.dex);

			// Shows again the rows that the accessory branch hides.
			m_beforeCriticalLabel.gameObject.SetActive(true);
			m_beforeDexLabel.gameObject.SetActive(true);
			m_beforeHpLabel.gameObject.SetActive(true);
			m_beforeCriticalNameLabel.gameObject.SetActive(true);
			m_beforeDexNameLabel.gameObject.SetActive(true);
			m_beforeHpNameLabel.gameObject.SetActive(true);

			m_beforeStatuesToggle.value = true;
			// A weapon fills all four action-skill slots, each limited by skill_frame_num.
			_SetActionSkill(0, userWeaponParam, CharaEquipDefine.STATUES_WINDOW_TYPE.BEFORE);
			_SetActionSkill(1, userWeaponParam, CharaEquipDefine.STATUES_WINDOW_TYPE.BEFORE);
			_SetActionSkill(2, userWeaponParam, CharaEquipDefine.STATUES_WINDOW_TYPE.BEFORE);
			_SetActionSkill(3, userWeaponParam, CharaEquipDefine.STATUES_WINDOW_TYPE.BEFORE);
		}
		else if (m_equipCategory != CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON && userArmorParam != null)
		{
			m_beforeDetail.SetActive(true);
			ArmorParam armorParam = paramManager.GetArmorParam(userArmorParam.armor_id);

			if (armorParam != null)
			{
				m_beforeName.SetText(armorParam.name);
				// Non-accessory armor shows the same stat set as a weapon.
				if (m_equipCategory != CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE)
				{
					m_beforePhyAtkLabel.SetText(StatusUtility.GetPhysicalAtk(armorParam, userArmorParam.strengthening, userArmorParam.correction_value));
					m_beforePhyDefLabl.SetText(StatusUtility.GetPhysicalDef(armorParam, userArmorParam.strengthening, userArmorParam.correction_value));
					m_beforeMagAtkLabel.SetText(StatusUtility.GetMagicAtk(armorParam, userArmorParam.strengthening, userArmorParam.correction_value));
					m_beforeMagDefLabel.SetText(StatusUtility.GetMagicDef(armorParam, userArmorParam.strengthening, userArmorParam.correction_value));
					m_beforeCriticalLabel.SetText(StatusUtility.GetCritical(armorParam, userArmorParam.strengthening));
					m_beforeAvoidLabel.SetText(StatusUtility.GetEvasion(armorParam, userArmorParam.strengthening));
					m_beforeDexLabel.SetText(StatusUtility.GetDexterity(armorParam, userArmorParam.strengthening));
					m_beforeHpLabel.SetText(StatusUtility.GetHP(armorParam, userArmorParam.strengthening));
					m_beforePhyAtkNameLabel.SetText("IDC_TEXT_0000051");
					m_beforePhyDefNameLabl.SetText("IDC_TEXT_0000052");
					m_beforeAvoidNameLabel.SetText("IDC_TEXT_0000056");
					m_beforeMagAtkNameLabel.SetText("IDC_TEXT_0000053");
					m_beforeMagDefNameLabel.SetText("IDC_TEXT_0000054");

					m_beforeCriticalLabel.gameObject.SetActive(true);
					m_beforeDexLabel.gameObject.SetActive(true);
					m_beforeHpLabel.gameObject.SetActive(true);
					m_beforeCriticalNameLabel.gameObject.SetActive(true);
					m_beforeDexNameLabel.gameObject.SetActive(true);
					m_beforeHpNameLabel.gameObject.SetActive(true);
				}
				else
				{
					// Accessories reuse five stat labels for their change_ values in a fixed
					// pairing. Physical attack shows change_str, physical defense change_int,
					// magic attack change_agi, magic defense change_dex and evasion change_vit,
					// with matching name texts set below.
					m_beforePhyAtkLabel.SetText(armorParam.change_str);
					m_beforePhyDefLabl.SetText(armorParam.change_int);
					m_beforeMagAtkLabel.SetText(armorParam.change_agi);
					m_beforeMagDefLabel.SetText(armorParam.change_dex);
					m_beforeAvoidLabel.SetText(armorParam.change_vit);

					m_beforePhyAtkNameLabel.SetText("IDC_TEXT_0000061");
					m_beforePhyDefNameLabl.SetText("IDC_TEXT_0000062");
					m_beforeAvoidNameLabel.SetText("IDC_TEXT_0000063");
					m_beforeMagAtkNameLabel.SetText("IDC_TEXT_0000064");
					m_beforeMagDefNameLabel.SetText("IDC_TEXT_0000065");

					// Critical, dexterity and HP have no accessory value, so those rows and their
					// names are hidden.
					m_beforeCriticalLabel.gameObject.SetActive(false);
					m_beforeDexLabel.gameObject.SetActive(false);
					m_beforeHpLabel.gameObject.SetActive(false);
					m_beforeCriticalNameLabel.gameObject.SetActive(false);
					m_beforeDexNameLabel.gameObject.SetActive(false);
					m_beforeHpNameLabel.gameObject.SetActive(false);
				}
				m_beforeQualityLabel.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(userArmorParam.correction_value));
				m_beforeQualityLabel.color = MenuItemUtility.GetQualityColor(userArmorParam.correction_value);

				CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();

				m_beforeStrengthLabel.color     = (armorParam.str > element.strPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
				m_beforeVitLabel.color          = (armorParam.vit > element.vitPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
				m_beforeAgiLabel.color          = (armorParam.agi > element.agiPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
				m_beforeIntelligenceLabel.color = (armorParam.intelligence > element.intPointSum)   ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
				m_beforeDexterouesLabel.color   = (armorParam.dex > element.dexPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");

				m_beforeStrengthLabel.SetText(armorParam.str);
				m_beforeVitLabel.SetText(armorParam.vit);
				m_beforeAgiLabel.SetText(armorParam.agi);
				m_beforeIntelligenceLabel.SetText(armorParam.intelligence);
				m_beforeDexterouesLabel.SetText(armorParam.dex);

				// Armor has no action skills, so every skill panel in the window is hidden.
				foreach (UIPanel panel in m_beforeSkillPanelArray)
				{
					panel.gameObject.SetActive(false);
				}

				m_beforeStatuesToggle.value = true;
			}
			else
			{
				// Missing master data hides the window instead of leaving the previous item's
				// values on it.
				m_beforeDetail.SetActive(false);
			}
		}
		else
		{
			m_beforeDetail.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the candidate window for the handle tapped in the belongings grid, following the same
	/// weapon, armor and accessory rules as _UpdateBeforeDetail.
	/// </summary>
	private void _UpdateAfterDetail(int handle)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		UserWeaponParam userWeaponParam = m_parent.GetUserWeaponParam(handle);
		UserArmorParam userArmorParam = m_parent.GetUserArmorParam(handle);

		if (m_equipCategory == CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON && userWeaponParam != null)
		{
			m_afterDetail.SetActive(true);
			WeaponParam weaponParam = paramManager.GetWeaponParam(userWeaponParam.weapon_id);

			if (userWeaponParam.strengthening > 0)
			{
				m_afterName.SetText(string.Format("{0}+{1}", weaponParam.name, userWeaponParam.strengthening));
			}
			else
			{
				m_afterName.SetText(weaponParam.name);
			}

			m_afterPhyAtkLabel.SetText(StatusUtility.GetPhysicalAtk(weaponParam, userWeaponParam.strengthening, userWeaponParam.correction_value));
			m_afterPhyDefLabel.SetText(StatusUtility.GetPhysicalDef(weaponParam, userWeaponParam.strengthening, userWeaponParam.correction_value));
			m_afterMagAtkLabel.SetText(StatusUtility.GetMagicAtk(weaponParam, userWeaponParam.strengthening, userWeaponParam.correction_value));
			m_afterMagDefLabel.SetText(StatusUtility.GetMagicDef(weaponParam, userWeaponParam.strengthening, userWeaponParam.correction_value));
			m_afterCriticalLabel.SetText(StatusUtility.GetCritical(weaponParam, userWeaponParam.strengthening));
			m_afterAvoidLabel.SetText(StatusUtility.GetEvasion(weaponParam, userWeaponParam.strengthening));
			m_afterDexLabel.SetText(StatusUtility.GetDexterity(weaponParam, userWeaponParam.strengthening));
			m_afterHpLabel.SetText(StatusUtility.GetHP(weaponParam, userWeaponParam.strengthening));
			m_afterQualityLabel.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(userWeaponParam.correction_value));
			m_afterQualityLabel.color = MenuItemUtility.GetQualityColor(userWeaponParam.correction_value);

			CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();

			m_afterStrengthLabel.color     = (weaponParam.str > element.strPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_afterVitLabel.color          = (weaponParam.vit > element.vitPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_afterAgiLabel.color          = (weaponParam.agi > element.agiPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_afterIntelligenceLabel.color = (weaponParam.intelligence > element.intPointSum)   ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_afterDexterouesLabel.color   = (weaponParam.dex > element.dexPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");

			m_afterPhyAtkNameLabel.SetText("IDC_TEXT_0000051");
			m_afterPhyDefNameLabel.SetText("IDC_TEXT_0000052");
			m_afterAvoidNameLabel.SetText("IDC_TEXT_0000056");
			m_afterMagAtkNameLabel.SetText("IDC_TEXT_0000053");
			m_afterMagDefNameLabel.SetText("IDC_TEXT_0000054");

			m_afterCriticalLabel.gameObject.SetActive(true);

			m_afterStrengthLabel.SetText(weaponParam.str);
			m_afterVitLabel.SetText(weaponParam.vit);
			m_afterAgiLabel.SetText(weaponParam.agi);
			m_afterIntelligenceLabel.SetText(weaponParam.intelligence);
			m_afterDexterouesLabel.SetText(weaponParam.dex);

			m_afterCriticalLabel.gameObject.SetActive(true);
			m_afterDexLabel.gameObject.SetActive(true);
			m_afterHpLabel.gameObject.SetActive(true);
			m_afterCriticalNameLabel.gameObject.SetActive(true);
			m_afterDexNameLabel.gameObject.SetActive(true);
			m_afterHpNameLabel.gameObject.SetActive(true);

			// Each candidate skill slot is limited by the candidate weapon's own skill_frame_num.
			_SetActionSkill(0, userWeaponParam, CharaEquipDefine.STATUES_WINDOW_TYPE.AFTER);
			_SetActionSkill(1, userWeaponParam, CharaEquipDefine.STATUES_WINDOW_TYPE.AFTER);
			_SetActionSkill(2, userWeaponParam, CharaEquipDefine.STATUES_WINDOW_TYPE.AFTER);
			_SetActionSkill(3, userWeaponParam, CharaEquipDefine.STATUES_WINDOW_TYPE.AFTER);

			m_afterStatuesToggle.value = true;
		}
		else if (m_equipCategory != CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON && userArmorParam != null)
		{
			m_afterDetail.SetActive(true);
			ArmorParam armorParam = paramManager.GetArmorParam(userArmorParam.armor_id);

			m_afterName.SetText(armorParam.name);
			if (m_equipCategory != CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE)
			{
				m_afterPhyAtkLabel.SetText(StatusUtility.GetPhysicalAtk(armorParam, userArmorParam.strengthening, userArmorParam.correction_value));
				m_afterPhyDefLabel.SetText(StatusUtility.GetPhysicalDef(armorParam, userArmorParam.strengthening, userArmorParam.correction_value));
				m_afterMagAtkLabel.SetText(StatusUtility.GetMagicAtk(armorParam, userArmorParam.strengthening, userArmorParam.correction_value));
				m_afterMagDefLabel.SetText(StatusUtility.GetMagicDef(armorParam, userArmorParam.strengthening, userArmorParam.correction_value));
				m_afterCriticalLabel.SetText(StatusUtility.GetCritical(armorParam, userArmorParam.strengthening));
				m_afterAvoidLabel.SetText(StatusUtility.GetEvasion(armorParam, userArmorParam.strengthening));
				m_afterDexLabel.SetText(StatusUtility.GetDexterity(armorParam, userArmorParam.strengthening));
				m_afterHpLabel.SetText(StatusUtility.GetHP(armorParam, userArmorParam.strengthening));
				m_afterPhyAtkNameLabel.SetText("IDC_TEXT_0000051");
				m_afterPhyDefNameLabel.SetText("IDC_TEXT_0000052");
				m_afterAvoidNameLabel.SetText("IDC_TEXT_0000056");
				m_afterMagAtkNameLabel.SetText("IDC_TEXT_0000053");
				m_afterMagDefNameLabel.SetText("IDC_TEXT_0000054");

				m_afterCriticalLabel.gameObject.SetActive(true);
				m_afterDexLabel.gameObject.SetActive(true);
				m_afterHpLabel.gameObject.SetActive(true);
				m_afterCriticalNameLabel.gameObject.SetActive(true);
				m_afterDexNameLabel.gameObject.SetActive(true);
				m_afterHpNameLabel.gameObject.SetActive(true);
			}
			else
			{
				// Same accessory label pairing as in the current-item window.
				m_afterPhyAtkLabel.SetText(armorParam.change_str);
				m_afterPhyDefLabel.SetText(armorParam.change_int);
				m_afterMagAtkLabel.SetText(armorParam.change_agi);
				m_afterMagDefLabel.SetText(armorParam.change_dex);
				m_afterAvoidLabel.SetText(armorParam.change_vit);

				m_afterPhyAtkNameLabel.SetText("IDC_TEXT_0000061");
				m_afterPhyDefNameLabel.SetText("IDC_TEXT_0000062");
				m_afterAvoidNameLabel.SetText("IDC_TEXT_0000063");
				m_afterMagAtkNameLabel.SetText("IDC_TEXT_0000064");
				m_afterMagDefNameLabel.SetText("IDC_TEXT_0000065");

				m_afterCriticalLabel.gameObject.SetActive(false);
				m_afterDexLabel.gameObject.SetActive(false);
				m_afterHpLabel.gameObject.SetActive(false);
				m_afterCriticalNameLabel.gameObject.SetActive(false);
				m_afterDexNameLabel.gameObject.SetActive(false);
				m_afterHpNameLabel.gameObject.SetActive(false);
			}

			m_afterQualityLabel.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(userArmorParam.correction_value));
			m_afterQualityLabel.color = MenuItemUtility.GetQualityColor(userArmorParam.correction_value);

			CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();

			m_afterStrengthLabel.color     = (armorParam.str > element.strPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_afterVitLabel.color          = (armorParam.vit > element.vitPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_afterAgiLabel.color          = (armorParam.agi > element.agiPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_afterIntelligenceLabel.color = (armorParam.intelligence > element.intPointSum)   ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");
			m_afterDexterouesLabel.color   = (armorParam.dex > element.dexPointSum)            ? FSColorUtility.ToColor("#ff5d3d") : FSColorUtility.ToColor("#88ed51");

			m_afterStrengthLabel.SetText(armorParam.str);
			m_afterVitLabel.SetText(armorParam.vit);
			m_afterAgiLabel.SetText(armorParam.agi);
			m_afterIntelligenceLabel.SetText(armorParam.intelligence);
			m_afterDexterouesLabel.SetText(armorParam.dex);

			// Armor has no action skills, so every candidate skill panel is hidden.
			foreach (UIPanel panel in m_afterSkillPanelArray)
			{
				panel.gameObject.SetActive(false);
			}

			m_afterStatuesToggle.value = true;
		}
		else
		{
			m_afterDetail.SetActive(false);
		}
	}

	/// <summary>
	/// Unequips the armor in the current category's slot by requesting its category with id 0, the
	/// same value Reload treats as an empty slot. Nothing is sent for the weapon category or when
	/// the slot holds no armor record.
	/// </summary>
	private void _Remove()
	{
		SoundManager.GetInstance().GenerateSE(221);

		// The slot for the current category sits at index category minus one in the equip grid.
		MenuItemWrapper tmpMenuItemWrapper = m_equipGrid.GetComponentsInChildren<MenuItemWrapper>()[(int)m_equipCategory - 1];
		CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();
		int heroId = element.userHeroId;
		UserArmorParam userArmorParam = m_parent.GetUserArmorParam(tmpMenuItemWrapper.handle);
		if (m_equipCategory != CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON && userArmorParam != null)
		{
			if (userArmorParam == null)
			{
				return;
			}

			// The category sent is taken from the armor's own armor_type, not from
			// m_equipCategory.
			CharaMenuDefines.EQUIP_CATEGORY category = ((EquipDefine.ARMOR_TYPE)userArmorParam.armor_type).Match<CharaMenuDefines.EQUIP_CATEGORY>()
				.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_HEAD, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_HEAD)
				.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_BODY, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_BODY)
				.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ACCESSORY, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE)
				.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ATTACH, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH)
				.Default(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_NONE);

			_RequestChangeUserHeroEquipment(heroId, (int)category, 0);
		}
	}

	/// <summary>
	/// Equips the selected belongings item. If several wrappers report being selected, the last one
	/// found wins; SelectElement deselects the others, so normally there is just one.
	/// </summary>
	private void _Equip()
	{
		SoundManager.GetInstance().GenerateSE(221);

		int handle = -1;
		foreach (var tmpMenuItemWrapper in m_belongingsGrid.GetComponentsInChildren<MenuItemWrapper>())
		{
			if (tmpMenuItemWrapper.IsSelected())
			{
				handle = tmpMenuItemWrapper.handle;
			}
		}

		// A handle of -1 means no belongings item is selected, so nothing is sent.
		if (handle != -1)
		{
			CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();
			int heroId = element.userHeroId;
			UserWeaponParam userWeaponParam = m_parent.GetUserWeaponParam(handle);
			UserArmorParam userArmorParam = m_parent.GetUserArmorParam(handle);
			// The handle is read as a weapon or an armor according to the current category, so a
			// handle that exists only in the other list sends nothing.
			if (m_equipCategory == CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON && userWeaponParam != null)
			{
				// Keeps the scroll position for the next Reload.
				m_isScrollResetPosition = false;
				SoundManager.GetInstance().GenerateSE(209);
				_RequestChangeUserHeroEquipment(heroId, (int)CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON, userWeaponParam.id);
			}

			if (m_equipCategory != CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON && userArmorParam != null)
			{
				m_isScrollResetPosition = false;
				SoundManager.GetInstance().GenerateSE(209);

				// The armor's own armor_type decides the category sent, mapped the same way as in
				// _Remove.
				CharaMenuDefines.EQUIP_CATEGORY category = ((EquipDefine.ARMOR_TYPE)userArmorParam.armor_type).Match<CharaMenuDefines.EQUIP_CATEGORY>()
					.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_HEAD, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_HEAD)
					.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_BODY, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_BODY)
					.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ACCESSORY, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE)
					.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ATTACH, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH)
					.Default(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_NONE);

				_RequestChangeUserHeroEquipment(heroId, (int)category, userArmorParam.id);
			}
		}
	}

	/// <summary>
	/// Posts the session id, master version, hero id, category value and item id; the response is
	/// handed to the parent's ReloadByJson. _Remove sends an id of 0 to clear a slot.
	/// </summary>
	private void _RequestChangeUserHeroEquipment(int userHeroId, int categoryValue, int id)
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("session_id", systemData.GetSessionId());
		wwwForm.AddField("master_version", systemData.GetMasterVersion());
		wwwForm.AddField("user_hero_id", userHeroId.ToString());
		wwwForm.AddField("category", categoryValue.ToString());
		wwwForm.AddField("id", id.ToString());

		string url = "api/user_equipment/change_user_hero_equipment";
		network.RequestConnection(url, wwwForm,
			(response) =>
			{
			// ヒーローの最新データをDBより取得
			m_parent.ReloadByJson(response);
		}
			);
	}

	/// <summary>
	/// Handles taps from both grids; the wrapper's position in the equip grid tells which grid it
	/// came from.
	/// </summary>
	public void SelectElement(MenuItemWrapper wrap)
	{

		// An index of -1 means the wrapper is not an equip slot, so it came from the belongings
		// grid.
		int equipIndex = m_equipGrid.GetChildList().FindIndex(x => x.GetComponent<MenuItemWrapper>() == wrap);

		// equipGridをselectしたので、表示される情報は現在の装備情報
		if (equipIndex >= 0)
		{
			foreach (var equip in m_equipGrid.GetComponentsInChildren<MenuItemWrapper>())
			{
				equip.ToggleSelect(false);
			}
			wrap.ToggleSelect(true);

			// 持ち物グリッドを最初に写すため、現在のカテゴリと異なる場合は強制的に切り替える
			CharaMenuDefines.EQUIP_CATEGORY oldCategory = m_equipCategory;
			// Slot index plus one gives the category, the inverse of the minus one used by Reload,
			// _Remove and _RefreshButton.
			m_equipCategory = (CharaMenuDefines.EQUIP_CATEGORY)(equipIndex + 1);
			if (oldCategory != m_equipCategory)
			{
				// Switching category refilters the belongings and scrolls back to the top.
				ChangeCategory();
				m_scrollView.ResetPosition();
			}

			// 現在装備中の装備をスキップした場合は、無反応を target への出力を解除する
			// 現在装備中であれば処理を続行する
			if (oldCategory != m_equipCategory || m_beforeDetail.activeSelf)
			{
				// Repeated taps on one slot toggle the current-item window. The first tap on a new
				// category closes both windows, the next tap on the same slot opens the
				// current-item window through _UpdateBeforeDetail, and a further tap closes it
				// again.
				m_beforeDetail.SetActive(false);
				m_afterDetail.SetActive(false);
			}
			else
			{
				_UpdateBeforeDetail(wrap.handle);
			}
		}
		else
		{
			foreach (var tmpMenuItemWrapper in m_belongingsGrid.GetComponentsInChildren<MenuItemWrapper>())
			{
				tmpMenuItemWrapper.ToggleSelect(false);
			}
			// Only one belongings item is selected at a time.
			wrap.ToggleSelect(true);
			//編集画面用
			_UpdateAfterDetail(wrap.handle);

			//装備を付ける前用
			CharaMenuDefines.HERO_ELEMENT element = m_parent.GetCurrentElement();
			int heroId = element.userHeroId;
			// The item to compare against is read from the hero's parameters, not from the equip
			// grid.
			UserHeroParam userHeroParam = m_parent.GetUserHeroParam(heroId);
			switch (m_equipCategory)
			{
				case CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_WEAPON:
					// Each case shows the hero's equipped item of that category in the
					// current-item window. When that slot is empty, the window is left untouched.
					UserWeaponParam tmpParentWeapon = m_parent.GetUserWeaponParam(userHeroParam.user_weapon_id);
					if (tmpParentWeapon != null)
					{
						_UpdateBeforeDetail(tmpParentWeapon.id);
					}
					break;

				case CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_BODY:
					UserArmorParam tmpParentBody = m_parent.GetUserArmorParam(userHeroParam.user_body_armor_id);
					if (tmpParentBody != null)
					{
						_UpdateBeforeDetail(tmpParentBody.id);
					}
					break;

				case CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_HEAD:
					UserArmorParam tmpParentHead = m_parent.GetUserArmorParam(userHeroParam.user_head_armor_id);
					if (tmpParentHead != null)
					{
						_UpdateBeforeDetail(tmpParentHead.id);
					}
					break;

				case CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ACCE:
					UserArmorParam tmpParentAcce = m_parent.GetUserArmorParam(userHeroParam.user_accessory_id);
					if (tmpParentAcce != null)
					{
						_UpdateBeforeDetail(tmpParentAcce.id);
					}
					break;

				case CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH:
					UserArmorParam tmpParentAttach = m_parent.GetUserArmorParam(userHeroParam.user_attachment_id);
					if (tmpParentAttach != null)
					{
						_UpdateBeforeDetail(tmpParentAttach.id);
					}
					break;
			}

			// A second consecutive tap on the same belongings item equips it, and tapping another
			// item in between starts over. For example, taps on 42 then 42 equip handle 42, while
			// 42, 17, 42 only preview.
			if (m_currentHandle == wrap.handle)
			{
				// 装備を押されたら装備する
				_Equip();
			}
		}
		// Updated after every tap, including taps on equip slots.
		m_currentHandle = wrap.handle;

		_RefreshButton();
	}

	/// <summary>
	/// Builds the data for the skill detail window from the weapon's four skill slots and opens it
	/// with the tapped slot index.
	/// </summary>
	private void _ShowSkillDetailWindow(UserWeaponParam userWeaponParam, int index)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		WeaponParam weaponParam = paramManager.GetWeaponParam(userWeaponParam.weapon_id);

		BelongingsElementData data = new BelongingsElementData();
		if (userWeaponParam != null)
		{
			data.category = BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON;
			data.weaponId = userWeaponParam.weapon_id;
			data.userWeaponId = userWeaponParam.id;
			data.skillFrameCount = userWeaponParam.skill_frame_num;
			// One entry per action_skill_id field, in the same slot order as _GetSkillId.
			data.skillInfoArray = new BelongingsMenuDefines.BELONGINGS_SKILL_INFO[4];
			data.skillInfoArray[0].skillId = userWeaponParam.action_skill_id_1;
			data.skillInfoArray[1].skillId = userWeaponParam.action_skill_id_2;
			data.skillInfoArray[2].skillId = userWeaponParam.action_skill_id_3;
			data.skillInfoArray[3].skillId = userWeaponParam.action_skill_id_4;

			data.skillInfoArray[0].skillIdUse = userWeaponParam.action_skill_id_1_use;
			data.skillInfoArray[1].skillIdUse = userWeaponParam.action_skill_id_2_use;
			data.skillInfoArray[2].skillIdUse = userWeaponParam.action_skill_id_3_use;
			data.skillInfoArray[3].skillIdUse = userWeaponParam.action_skill_id_4_use;

			for (int i = 0; i < data.skillInfoArray.Length; ++i)
			{
				// Entries with skill id 0 keep no name, icon or text.
				if (data.skillInfoArray[i].skillId != 0)
				{
					ActionSkillParam actionSkillParam = paramManager.GetActionSkillParam(data.skillInfoArray[i].skillId);
					if (actionSkillParam != null)
					{
						data.skillInfoArray[i].name = actionSkillParam.name;
						data.skillInfoArray[i].iconId = actionSkillParam.icon_id;
						data.skillInfoArray[i].text = actionSkillParam.text;
					}
				}
			}
			// The window also receives the master weapon type.
			data.weapon_type = (WEAPON_TYPE)weaponParam.weapon_type;
		}

		BelongingsSkillDetailWindow belongingsDetailWindow = BelongingsSkillDetailWindow.Show();
		belongingsDetailWindow.Initialize(m_parent, data, index);
	}

	private void _RefreshButton()
	{
		MenuItemWrapper tmpMenuItemWrapper = m_equipGrid.GetComponentsInChildren<MenuItemWrapper>()[(int)m_equipCategory - 1];
		MenuItemWrapper tmpBelongingsMenuItemWrapper = m_belongingsGrid.GetComponentsInChildren<MenuItemWrapper>().ToList().Find(x => x.IsSelected());
	}

	/// <summary>
	/// Exposes the belongings grid to other components.
	/// </summary>
	public UIGrid GetBelongingsGrid()
	{
		return m_belongingsGrid;
	}

	/// <summary>
	/// Exposes the scroll view to other components.
	/// </summary>
	public UIScrollView GetScrollView()
	{
		return m_scrollView;
	}
};
