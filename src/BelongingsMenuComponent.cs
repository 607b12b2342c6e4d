/*
 * Drives the belongings sub-menu. It requests the user's belongings from the server, turns the
 * item, weapon and armor records into BelongingsElementData entries, and shows them as icons in a
 * scrolling grid that can be filtered by category and weapon type, sorted, multi-selected and
 * sold. Start sends the list_info request, and its reply reaches Initialize, which parses the JSON
 * through _LoadByJSON and _BuildData and then applies the weapon filter. Each entry carries an
 * integer handle that keys m_iconMap, so rebuilding, selection, the detail panel and icon
 * reordering all meet through that handle. Icon contents are built lazily: a few at once by
 * _UpdateList and then one per frame by the coroutine that Update advances. Reload rebuilds
 * everything from a later server reply, such as the frame-extension response.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelongingsMenuDefines;
using UIUtilities;

/// <summary>
/// Derives from SubMenuWindow, and its Awake, Start, Update and CloseSelf overrides chain to the
/// base versions. Show creates an instance from its scene.
/// </summary>
public class BelongingsMenuComponent : SubMenuWindow
{

	#region SerializeField

	/// <summary>
	/// Category tabs. Filter treats the toggle at index i as the tab for the category whose integer
	/// value is i + 1, and it reapplies their label colours on every call.
	/// </summary>
	[SerializeField]
	private MhtbToggleGroup m_toggleGroup;
	[SerializeField]
	private UIScrollView
	m_elementScrollView;
	[SerializeField]
	private UIGrid
	m_elementGrid;
	[SerializeField]
	private BelongingsDetailComponent
	m_elementDetail;
	[SerializeField]
	private GameObject
	m_detailRoot;

	/// <summary>
	/// Its MhtbButton is enabled by _UpdateSellEnabled only while at least one entry is
	/// multi-selected.
	/// </summary>
	[SerializeField] private GameObject m_sellBtn; //売却ボタン

	/// <summary>
	/// The weapon, armor, accessory, attachment and material buttons are each bound by Initialize
	/// to Filter with the matching category.
	/// </summary>
	[SerializeField] private GameObject m_weaponBtn;

	[SerializeField] private GameObject m_armorBtn;

	[SerializeField] private GameObject m_acceBtn;

	[SerializeField] private GameObject m_attachBtn;

	[SerializeField] private GameObject m_matrialBtn;

	[SerializeField] private GameObject m_sortBtn; //ソートボタン

	/// <summary>
	/// Bound to _OnClickFrameIncrease, which opens the confirmation that can lead to the
	/// frame_extend request.
	/// </summary>
	[SerializeField] private GameObject m_frameUpgradeBtn; //フレーム拡張ボタン

	/// <summary>
	/// Blanked in Awake and filled by _ChangeLabel from the label table indexed by the current
	/// sort.
	/// </summary>
	[SerializeField] private UILabel m_sortLbl; //ソートボタンのラベル

	/// <summary>
	/// Shows the number of owned entries against user.max_item_num through _UpdateCount, and stays
	/// empty while no user data is loaded.
	/// </summary>
	[SerializeField] private UILabel m_lblInventoryCount; //所持数ラベル

	#endregion

	#region private member



	/// <summary>
	/// Every displayable entry, rebuilt by _BuildData in the order items, weapons, armors. A new
	/// list replaces it on each rebuild, so entry references held elsewhere go stale;
	/// GetCurrentElement maps them back by their ids.
	/// </summary>
	private List<BelongingsElementData> m_elementList;
	/// <summary>
	/// The subset that passes the current category and weapon-type filter, in sorted display order.
	/// It is recreated on each _UpdateList.
	/// </summary>
	private List<BelongingsElementData> m_filterElements;

	/// <summary>
	/// Maps an entry's handle to its wrapper under the grid. _BuildData destroys the old wrappers
	/// and adds one per new entry, and the filter, selection and coroutine code index it by handle
	/// without checking.
	/// </summary>
	private Dictionary<int, MenuItemWrapper> m_iconMap;

	/// <summary>
	/// Server records parsed from the list_info reply or a later reply. _BuildData reads them to
	/// create entries; the hero list is used only to find which hero has a weapon or armor
	/// equipped.
	/// </summary>
	private List<UserHeroParam> m_userHeroParamList;
	private List<UserItemParam> m_userItemParamList;
	private List<UserWeaponParam> m_userWeaponParamList;
	private List<UserArmorParam> m_userArmorParamList;
	/// <summary>
	/// One support-slot record per equipment kind, each with thirty id fields. A user weapon or
	/// armor whose id appears in any slot is flagged isSubEquip. A record stays null if no reply
	/// carried its key, and then no entry of that kind is flagged.
	/// </summary>
	private UserSupportWeaponParam m_userSupportWeaponParam;
	private UserSupportHeadArmorParam m_userSupportHeadArmorParam;
	private UserSupportBodyArmorParam m_userSupportBodyArmorParam;
	private UserSupportAccessoryParam m_userSupportAccessoryParam;
	private UserSupportAttachmentParam m_userSupportAttachmentParam;



	private int m_itemMax;
	private int m_weaponMax;

	private BELONGINGS_MODE m_mode;

	/// <summary>
	/// Current category. The Old copies below let _UpdateList notice that category, sort or
	/// sub-filter changed since its last run and reset the scroll position.
	/// </summary>
	private BELONGINGS_CATEGORY m_filter;

	private BELONGINGS_CATEGORY m_filterOld;

	private BELONGINGS_SORT m_sort;

	private BELONGINGS_SORT m_sortOld;

	/// <summary>
	/// A value of -1 means nothing is selected. Handles are assigned from 0, so -1 never matches an
	/// entry and _GetSelectElement returns null for it.
	/// </summary>
	private int m_selectedHandle = -1;

	/// <summary>
	/// Weapon-type sub-filter, applied only in the weapon category; a value of 0 lets every weapon
	/// type through.
	/// </summary>
	private WEAPON_TYPE m_subFilter;

	private WEAPON_TYPE m_subFilterOld;

	/// <summary>
	/// One-shot request set by SetUpdateListFlag. The next _UpdateList consumes it and resets the
	/// scroll view even if no filter or sort changed.
	/// </summary>
	private bool m_resetPosition;

	#endregion

	#region public member

	/// <summary>
	/// Holds the parsed item, weapon and armor lists plus the stone cost and extension amount that
	/// the frame-extension dialog shows.
	/// </summary>
	[NonSerialized]
	public Response response = new Response();

	#endregion

	#region static function

	public static BelongingsMenuComponent Show()
	{
		// Loads the belongings scene as a sub-menu window. The instance's own UIRoot component is
		// destroyed straight away, and the BelongingsMenuComponent on the same object is returned;
		// its Start then sends the data request.
		GameObject window = SubMenuBase.ShowWindow("Scene/Belongings/BelongingsScene", null, true);

		//通常の表示と違いUIRootを消す。
		Destroy(window.GetComponent<UIRoot>());

		return window.GetComponent<BelongingsMenuComponent>();
	}

	#endregion

	#region MonoBehavior

	public override void Awake()
	{
		// The labels are blanked so no placeholder text shows before the server reply fills them.
		base.Awake();

		m_sortLbl.text = null;
		m_lblInventoryCount.text = null;
	}

	public override void Start()
	{
		// Set before base.Start so the flag is already in place when the base class starts the
		// window.
		isTweenAlpha = true;
		base.Start();
		
		//helpボタンの既読チェックをリクエスト
		GameManager.GetInstance().GetHelpManager().CheckRead(HelpDefine.SCENE_TYPE.SCENE_TYPE_ITEM, 0, 0, null);

		// The reply is handled by Initialize, so no list data or button bindings exist until it
		// arrives. Until then m_genIconRoutine is null and Update skips it.
		_RequestListInfo();
	}

	public override void Update()
	{
		// Advances the icon-generation coroutine one step per frame. The result of MoveNext is
		// ignored; a finished iterator simply returns false without doing work.
		if (m_genIconRoutine != null)
		{
			m_genIconRoutine.MoveNext();
		}
		base.Update();
	}

	#endregion

	#region method

	public void Initialize(string json)
	{

		UIUtility.SetActive(gameObject, "UIRoot", true);

		// Selection and detail are cleared first. The two collections are created before
		// _LoadByJSON because _BuildData walks the m_iconMap keys to destroy old wrappers and
		// needs a non-null dictionary.
		m_selectedHandle = -1;
		m_detailRoot.SetActive(false);

		m_filterElements = new List<BelongingsElementData>();
		m_iconMap = new Dictionary<int, MenuItemWrapper>();

		_LoadByJSON(json);

		// The button's own sound is turned off because _OnClickButtonSell plays a sound effect
		// itself.
		m_sellBtn.GetComponentInChildren<MhtbButton>().SetDisableSE(true);

		UIUtility.SetButtonAction(m_sellBtn, this._OnClickButtonSell);

		UIUtility.SetButtonAction(m_weaponBtn, () =>
		{
			Filter(BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON);
		});
		UIUtility.SetButtonAction(m_armorBtn, () =>
		{
			Filter(BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR);
		});
		UIUtility.SetButtonAction(m_acceBtn, () =>
		{
			Filter(BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE);
		});
		UIUtility.SetButtonAction(m_attachBtn, () =>
		{
			Filter(BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH);
		});
		UIUtility.SetButtonAction(m_matrialBtn, () =>
		{
			Filter(BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT);
		});

		UIUtility.SetButtonAction(m_sortBtn, this._OnClickSort);

		UIUtility.SetButtonAction(m_frameUpgradeBtn, this._OnClickFrameIncrease);

		SetTitle("IDC_TEXT_0001767", MenuDefine.HINT_TYPE.HINT_TYPE_INVENTORY);

		// m_filter is already weapon when Filter(weapon) runs, so Filter sees no category change
		// and keeps the newest-first sort set below instead of taking its reset path. The matching
		// Old values mean _UpdateList counts no change either.
		m_filter = BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON;
		m_filterOld = BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON;

		m_sort = BELONGINGS_SORT.BELONGINGS_SORT_GET_NWER;
		m_sortOld = BELONGINGS_SORT.BELONGINGS_SORT_GET_NWER;

		m_subFilter = WEAPON_TYPE.WEAPON_TYPE_NONE;
		m_subFilterOld = WEAPON_TYPE.WEAPON_TYPE_NONE;

		Filter(BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON);
		_UpdateSellEnabled();

		// The _UpdateList call inside Filter saw no change here, so the scroll view is reset
		// explicitly.
		m_elementScrollView.ResetPosition();

		base.OnInitialize();
	}

	public void Reload(string json)
	{
		// A null json rebuilds from the records already held, without parsing.
		if (json != null)
		{
			this.ReloadByJson(json);
		}

		//一覧の再構築
		this._BuildData();

		this._UpdateCount();

		this._UpdateHeader();

		_UpdateSellEnabled();

		// Reapplies the current filter. The category is unchanged, so Filter keeps the sort and
		// sub-filter, and its _UpdateList shows, hides and orders the freshly built wrappers.
		Filter(m_filter);
	}

	public void ReloadByJson(string json)
	{
		var paramManager = GameManager.GetInstance().GetParamManager();
		var userData = GameManager.GetInstance().GetGameDataManager().GetUserData();

		// Unlike _LoadByJSON, every key here is optional: a list or record missing from the reply
		// keeps its previous value. The shared user and magic stone data in the game data manager
		// are also replaced, and _UpdateCount and the header read them afterwards. The
		// frame-extension cost and count in response are not read here and keep their earlier
		// values.
		Dictionary<string, object> dicList = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
		if (dicList.ContainsKey("user_hero_list"))
		{
			var heroList = dicList["user_hero_list"] as IList;
			m_userHeroParamList = paramManager.LoadParamListByJSON<UserHeroParam>(heroList);
		}

		if (dicList.ContainsKey("user_item_list"))
		{
			var itemList = dicList["user_item_list"] as IList;
			m_userItemParamList = paramManager.LoadParamListByJSON<UserItemParam>(itemList);
			response.userItemList = m_userItemParamList;
		}
		if (dicList.ContainsKey("user_weapon_list"))
		{
			var weaponList = dicList["user_weapon_list"] as IList;
			m_userWeaponParamList = paramManager.LoadParamListByJSON<UserWeaponParam>(weaponList);
			response.userWeaponList = m_userWeaponParamList;
		}
		if (dicList.ContainsKey("user_armor_list"))
		{
			var armorList = dicList["user_armor_list"] as IList;
			m_userArmorParamList = paramManager.LoadParamListByJSON<UserArmorParam>(armorList);
			response.userArmorList = m_userArmorParamList;
		}
		if (dicList.ContainsKey("user"))
		{
			var user = dicList["user"] as IDictionary;
			userData.user = paramManager.LoadParamByJSON<UserParam>(user);
		}
		if (dicList.ContainsKey("user_magic_stone"))
		{
			var user = dicList["user_magic_stone"] as IDictionary;
			userData.magicStone = paramManager.LoadParamByJSON<UserMagicStoneParam>(user);
		}

		//宛スキル所持装備情報
		if (dicList.ContainsKey("user_support_weapon"))
		{
			var support_weapon = dicList["user_support_weapon"] as IDictionary;
			m_userSupportWeaponParam = paramManager.LoadParamByJSON<UserSupportWeaponParam>(support_weapon);
		}
		if (dicList.ContainsKey("user_support_head_armor"))
		{
			var support_head_armor = dicList["user_support_head_armor"] as IDictionary;
			m_userSupportHeadArmorParam = paramManager.LoadParamByJSON<UserSupportHeadArmorParam>(support_head_armor);
		}
		if (dicList.ContainsKey("user_support_body_armor"))
		{
			var support_body_armor = dicList["user_support_body_armor"] as IDictionary;
			m_userSupportBodyArmorParam = paramManager.LoadParamByJSON<UserSupportBodyArmorParam>(support_body_armor);
		}
		if (dicList.ContainsKey("user_support_accessory"))
		{
			var support_accessory = dicList["user_support_accessory"] as IDictionary;
			m_userSupportAccessoryParam = paramManager.LoadParamByJSON<UserSupportAccessoryParam>(support_accessory);
		}
		if (dicList.ContainsKey("user_support_attachment"))
		{
			var support_attachment = dicList["user_support_attachment"] as IDictionary;
			m_userSupportAttachmentParam = paramManager.LoadParamByJSON<UserSupportAttachmentParam>(support_attachment);
		}
	}

	/// <summary>
	/// Search a clone of BelongingsElementData.
	/// </summary>
	/// <param name="oldElement"></param>
	/// <returns></returns>
	public BelongingsElementData GetCurrentElement(BelongingsElementData oldElement)
	{
		// Finds the entry in the current list that stands for the same owned thing as oldElement,
		// by category plus the user weapon, armor and item ids. This is needed because _BuildData
		// creates new objects whose handles may shift. Returns the first match, or null.
		foreach (BelongingsElementData element in m_elementList)
		{
			if (element.category == oldElement.category &&
				element.userWeaponId == oldElement.userWeaponId &&
				element.userArmorId == oldElement.userArmorId &&
				element.userItemId == oldElement.userItemId)
			{
				return element;
			}
		}
		return null;
	}

	private MenuItemWrapper _GenerateObject(BelongingsElementData element)
	{
		// Creates only a lightweight wrapper keyed by the handle and parented to the grid. The
		// visible item is built later by CallbackGenerateByBelongings, the callback handed over
		// here; _UpdateList and the coroutine call ExecuteGen on wrappers whose itemObj is still
		// null.
		var wrapper = MenuItemWrapper.GenerateWrapper(element.handle, CallbackGenerateByBelongings);
		wrapper.transform.SetParent(m_elementGrid.transform);
		wrapper.gameObject.ResetTransform();
		return wrapper;
	}
	private void CallbackGenerateByBelongings(MenuItemWrapper wrapper)
	{
		// The entry is looked up by handle at generation time, so the icon reflects the entry as
		// it is in m_elementList at that moment, including a replacement made by SetElement.
		BelongingsElementData ele = m_elementList.Find(x => x.handle == wrapper.handle);
		wrapper.itemObj = MenuItemComponent.GenerateByBelongings(ele);
		wrapper.itemObj.SetCallback(() => SelectElement(ele.handle));
		// Equipped takes precedence over sub-equipped, so an entry flagged both shows the equip
		// state. Tapping either the icon or its equip badge toggles the selection through
		// SelectElement.
		var state = MenuDefine.MENU_ITEM_EQUIP_STATE.MENU_ITEM_EQUIP_STATE_UNEQUIP;
		if (ele.isEquip)
		{
			state = MenuDefine.MENU_ITEM_EQUIP_STATE.MENU_ITEM_EQUIP_STATE_EQUIP;
		}
		else if (ele.isSubEquip)
		{
			state = MenuDefine.MENU_ITEM_EQUIP_STATE.MENU_ITEM_EQUIP_STATE_SUBEQUIP;
		}
		wrapper.itemObj.SetEquipState(state, ele.equipHeroId, () => SelectElement(ele.handle));
		wrapper.itemObj.SetParent(wrapper.gameObject);
		// Restores the multi-select highlight and assigns the scroll panel, so an icon built after
		// the user selected it still looks right.
		wrapper.ToggleSelect(ele.isMultiSelect);
		wrapper.SetPanel(GetScrollPanel());
	}

	/// <summary>
	/// Update the list of displayed the elements.
	/// </summary>
	private void _UpdateList()
	{
		// A change of sub-filter, category or sort since the last call, or a pending
		// SetUpdateListFlag request, marks the scroll view for a reset. The Old fields are brought
		// in line here so the same change is not counted twice. For example, Filter switching from
		// weapon to armor leaves m_filterOld at weapon, so this call resets the view and then sets
		// m_filterOld to armor.
		bool resetPosition = false;

		if (m_subFilter != m_subFilterOld)
		{
			m_subFilterOld = m_subFilter;
			resetPosition = true;
		}

		if (m_filter != m_filterOld)
		{
			m_filterOld = m_filter;
			resetPosition = true;
		}

		if (m_sort != m_sortOld)
		{
			m_sortOld = m_sort;
			resetPosition = true;
		}

		if (m_resetPosition)
		{
			m_resetPosition = false;
			resetPosition = true;
		}

		//フィルター
		m_filterElements = new List<BelongingsElementData>();
		// Every wrapper is shown or hidden, not only those of the current category, so switching
		// tabs needs no extra cleanup. Each entry must have a wrapper in m_iconMap or the indexer
		// throws.
		foreach (var e in m_elementList)
		{
			if (e.category == m_filter)
			{
				// In the weapon tab the sub-filter narrows the list further; other categories
				// ignore it.
				if (m_filter == BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON)
				{
					//全て表示の場合
					if (e.weapon_type == m_subFilter || m_subFilter == 0)
					{
						m_iconMap[e.handle].gameObject.SetActive(true);
						m_filterElements.Add(e);
					}
					else
					{
						m_iconMap[e.handle].gameObject.SetActive(false);
					}
				}
				else
				{
					m_iconMap[e.handle].gameObject.SetActive(true);
					m_filterElements.Add(e);
				}
			}
			else
			{
				m_iconMap[e.handle].gameObject.SetActive(false);
			}
		}

		//ソート
		switch (m_sort)
		{
			// Comparators subtract the keys: ascending cases compute a - b and descending ones b -
			// a. A sort value with no case keeps the filter order, which follows m_elementList.
			// List.Sort is not stable, so equal keys may come out in any order.
			case BELONGINGS_SORT.BELONGINGS_SORT_GET_OLDER:
				m_filterElements.Sort((a, b) => a.getDate - b.getDate);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_GET_NWER:
				m_filterElements.Sort((a, b) => b.getDate - a.getDate);
				break;

			case BELONGINGS_SORT.BELONGINGS_SORT_SKILL_FRAME_FEW:
				m_filterElements.Sort((a, b) => a.skillFrameCount - b.skillFrameCount);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_SKILL_FRAME_MANY:
				m_filterElements.Sort((a, b) => b.skillFrameCount - a.skillFrameCount);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_STRENGTHENING_ASC:
				m_filterElements.Sort((a, b) => a.strengthening - b.strengthening);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_STRENGTHENING_DESC:
				m_filterElements.Sort((a, b) => b.strengthening - a.strengthening);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_PHY_ATK_DESC:
				m_filterElements.Sort((a, b) => b.phyAtk - a.phyAtk);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_MAGIC_ATK_DESC:
				m_filterElements.Sort((a, b) => b.magAtk - a.magAtk);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_PHY_ATK_ASC:
				m_filterElements.Sort((a, b) => a.phyAtk - b.phyAtk);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_MAGIC_ATK_ASC:
				m_filterElements.Sort((a, b) => a.magAtk - b.magAtk);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_PHY_DEF_DESC:
				m_filterElements.Sort((a, b) => b.phyDef - a.phyDef);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_MAGIC_DEF_DESC:
				m_filterElements.Sort((a, b) => b.magDef - a.magDef);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_PHY_DEF_ASC:
				m_filterElements.Sort((a, b) => a.phyDef - b.phyDef);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_MAGIC_DEF_ASC:
				m_filterElements.Sort((a, b) => a.magDef - b.magDef);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_RARE_ASC:
				m_filterElements.Sort((a, b) => a.rarity - b.rarity);
				break;
			case BELONGINGS_SORT.BELONGINGS_SORT_RARE_DESC:
				m_filterElements.Sort((a, b) => b.rarity - a.rarity);
				break;
			default:
				break;
		}

		// Reorders the grid's transforms to match m_filterElements. Handles are walked in reverse
		// and each is moved to first sibling, so the last one moved ends up first. With a sorted
		// list [A, B, C] the moves are C, then B, then A, giving A, B, C at the top with hidden
		// wrappers after them. Each child found is removed from the search list, which shortens
		// later scans.
		var handles = m_filterElements.Select(x => x.handle).Reverse().ToList();
		List<Transform> children = m_elementGrid.GetChildList();
		foreach (int handle in handles)
		{
			for (int i = 0; i < children.Count; i++)
			{
				var child = children[i];
				var dataWrap = child.GetComponent<MenuItemWrapper>();
				if (handle == dataWrap.handle)
				{
					child.SetAsFirstSibling();
					children.RemoveAt(i);
					break;
				}
			}
		}
		// Lays the grid out in the new sibling order.
		m_elementGrid.Reposition();

		if (resetPosition)
		{
			m_elementScrollView.ResetPosition();
		}

		// enabled == falseでMSBSが変更されない場合もあるので明示的にonChangeを呼ぶ.
		if (m_elementScrollView.verticalScrollBar != null && EventDelegate.IsValid(m_elementScrollView.verticalScrollBar.onChange) == true)
		{
			EventDelegate.Execute(m_elementScrollView.verticalScrollBar.onChange);
		}

		// Builds icon contents at once for the first twelve grid children, so the top of the list
		// is filled this frame; the coroutine handles the rest. A null child ends the loop early
		// when the grid holds fewer.
		for (int i = 0; i < 12; i++)
		{
			Transform child = m_elementGrid.GetChild(i);
			if (child != null)
			{
				MenuItemWrapper wrap = child.GetComponent<MenuItemWrapper>();
				if (wrap.itemObj == null)
				{
					wrap.ExecuteGen();
				}
			}
			else
			{
				break;
			}
		}

		// Refreshes the sort label on every list rebuild.
		this._ChangeLabel();
	}

	public void SetUpdateListFlag()
	{
		// Only records the request; nothing moves until the next _UpdateList, for instance through
		// Filter or Sort.
		m_resetPosition = true;
	}

	/// <summary>
	/// Is selected the elements.
	/// </summary>
	/// <param name="handle"></param>
    public void SelectElement(int handle)
    {
		// Each tap toggles the entry's multi-select flag, so a second tap on the same icon
		// deselects it. Even then, the detail panel still shows that handle and m_selectedHandle
		// keeps it.
		for(int i = 0; i < m_elementList.Count; i++)
		{
			if (m_elementList[i].handle == handle)
			{
				m_elementList[i].isMultiSelect = !m_elementList[i].isMultiSelect;
				m_iconMap[handle].ToggleSelect(m_elementList[i].isMultiSelect);
			}
		}
        this._UpdateSellEnabled();

		this._UpdateDetail(handle);

        this.m_selectedHandle = handle;
    }

	/// <summary>
	/// Update the selection button of the enable.
	/// </summary>
	private void _UpdateSellEnabled()
	{
        // The sell button is enabled exactly when any entry in m_elementList has its multi-select
        // flag set.
        MhtbButton btn = this.m_sellBtn.GetComponent<MhtbButton>();

        bool check = false;
        foreach (BelongingsElementData data in m_elementList)
        {
            if (data.isMultiSelect)
            {
                check = true;
                break;
            }
        }

        if (check)
        {
            btn.isEnabled = true;
        }
        else
        {
            btn.isEnabled = false;
        }
	}

	/// <summary>
	/// Public entry point used as the onClose callback of the sell and sort windows.
	/// </summary>
	public void UpdateSellEnabled()
	{
		this._UpdateSellEnabled();
	}

	public void SetElement(int handle, BelongingsElementData updateElement)
	{
		// Replaces the entry with the given handle by updateElement in place, then refreshes the
		// detail panel. The icon itself is not regenerated here.
		for(int i=0; i< m_elementList.Count; i++)
		{
			if(m_elementList[i].handle == handle)
			{
				m_elementList[i] = updateElement;
			}
		}
		this._UpdateDetail(handle);
	}

	public List<BelongingsElementData> GetElementArray()
	{
		// Returns the live list, so callers see and can change the very entries the menu uses.
		return m_elementList;
	}

	/// <summary>
	/// 押された時にラベルを変更する
	/// </summary>

	private void _ChangeLabel()
	{
		var paramManager = GameManager.GetInstance().GetParamManager();
		// The integer value of m_sort indexes the label table, so each sort value needs a matching
		// slot in that array.
		this.m_sortLbl.text = paramManager.GetMessage(Constants.BELONGINGS_SORT_LABEL_ARRAY[(int)m_sort]);
	}

	/// <summary>
	/// Changed detail field to matching the item.
	/// </summary>
	/// <param name="handle"></param>
	private void _UpdateDetail(int handle)
	{
		// A handle of -1, or one not present, gives a null element, which is passed to the detail
		// component as is. Filter, Sort and the sell path pass -1 this way after deselecting.
		var element = _GetSelectElement(handle);

		this.m_elementDetail.Initialize(this,element);
	}

    /// <summary>
    /// Linear search by handle; returns null when nothing matches.
    /// </summary>
    private BelongingsElementData _GetSelectElement(int handle)
    {
		foreach(var e in m_elementList)
		{
			if(e.handle == handle)
			{
				return e;
			}
		}
		return null;
    }
	/// <summary>
	/// Button sell.
	/// </summary>
	private void _OnClickButtonSell()
	{
		// Plays its own sound effect because the button's sound was disabled in Initialize.
		var soundManager = SoundManager.GetInstance();
		soundManager.GenerateSE(221);

		var guiManager = GameManager.GetInstance().GetGUIManager();

		//アイテム売却チェック
		int handle = -1;
		// Collects every multi-selected entry. handle ends up as the last selected one, which is
		// used only when exactly one entry is selected.
		var selectedList = new List<BelongingsElementData>();
		foreach (var e in m_elementList)
		{
			if (e.isMultiSelect) 
			{
				handle = e.handle;
				selectedList.Add(e);
			}
		}

		// If any chosen entry is equipped by a hero or sits in a support slot, only an alert is
		// shown and the selection stays as it is, so nothing is sold.
		bool isFindEquipHero = false;
		if(m_userHeroParamList != null)
		{
			foreach(var element in selectedList)
			{
				if(element.isSubEquip)
				{
					isFindEquipHero = true;
					break;
				}
				if(element.isEquip)
				{
					isFindEquipHero = true;
					break;
				}
			}
		}

		if (isFindEquipHero)
		{
			guiManager.GenerateAlertWindow("IDC_TEXT_0001833", "IDC_TEXT_0000010");
		}
		else
		{
			// A single material entry opens the window that asks for a count, since items carry a
			// count. Any other selection, including a single weapon, goes to the list confirmation
			// window. Both windows re-evaluate the sell button on close.
			if(selectedList.Count == 1 &&
				 m_filter == BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT)
			{
				var windowSelect = BelongingsSellCountedWindow.Show();
				windowSelect.Initialize(this, _GetSelectElement(handle));
				windowSelect.onClose = () => this.UpdateSellEnabled();
				windowSelect.transform.localScale *= 540;
			}
			else
			{
				var windowSelect = BelongingsSellSelectedWindow.Show();
				windowSelect.Initialize(this, selectedList);
				windowSelect.onClose = () => { this.UpdateSellEnabled(); m_elementDetail.IsEnableEquipUpgradeBtn(); };
				windowSelect.transform.localScale *= 540;
			}
			// Selection and detail are cleared as soon as a window opens, before the user
			// confirms; the windows already hold the entries themselves.
			this._Deselect();
			this._UpdateDetail(-1);
		}
	}

	public void SetActiveChildrenBoxCollider(bool active)
	{
		// The true argument includes inactive children, so colliders on hidden icons are switched
		// as well.
		BoxCollider[] colliders = transform.GetComponentsInChildren<BoxCollider>(true);
		foreach (BoxCollider collider in colliders)
		{
			collider.enabled = active;
		}
	}

	/// <summary>
	/// On click sort button.
	/// </summary>
    private void _OnClickSort()
    {
		// Opens the sort window with this menu; closing it re-evaluates the sell button.
		var windowSort = BelongingsSortWindow.Show();
		windowSort.Initialize(this);
		windowSort.onClose = () => this.UpdateSellEnabled();
		windowSort.transform.localScale *= 540;
	}

	/// <summary>
	/// フレーム拡張ボタンが押された時の動作。
	/// </summary>
	private void _OnClickFrameIncrease()
	{
		// Builds the confirmation from server-supplied numbers: the cost and extension size from
		// response, and the current limit from user.max_item_num. With a limit of 100 and a
		// frameExtendCount of 10, the dialog shows 100 and 110.
		var soundManager = SoundManager.GetInstance();
		soundManager.GenerateSE(221);

		var guiManager = GameManager.GetInstance().GetGUIManager();
		var gameData = GameManager.GetInstance().GetGameDataManager();
		var userData = gameData.GetUserData();
		var paramManager = GameManager.GetInstance().GetParamManager();

		// 確認メッセージを表示
		string message = paramManager.GetMessage("IDC_TEXT_0000269");
		int myGem = userData.totalMagicStone;
		int nowCount = userData.user.max_item_num;
		int afterCount = nowCount + this.response.frameExtendCount;

		System.Action<bool> callback;

		// The path depends on comparing the total stone count with 5. At 5 or more, confirming
		// sends the request; below that, confirming leads to the purchase prompt.
		if (myGem >= 5)
		{
			callback = this._RequestEnhance;
		}
		else
		{
			callback = this._ShowFrameUpgradeError;
		}

		guiManager.GenerateConfirmWindow("IDC_TEXT_0001842", callback, "IDC_TEXT_0000004", "IDC_TEXT_0000850", false, message,
		NumberUtility.AddComma(this.response.needGemCountForFrameExtend), NumberUtility.AddComma(this.response.frameExtendCount), NumberUtility.AddComma(nowCount), NumberUtility.AddComma(afterCount), myGem);
	}

	/// <summary>
	/// フレーム拡張.
	/// </summary>
	/// <param name="isOK"></param>
	private void _RequestEnhance(bool isOK)
	{
		//OKで無い場合は何もしない
		if (!isOK)
		{
			// Cancel leaves everything unchanged.
			return;
		}
		
		// SE.

		var soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(217);

		// 拡張処理.

		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		// Sends the same session and master version fields as the list request; the reply goes to
		// _FrameExtendCallback.
		WWWForm sendForm = new WWWForm();
		sendForm.AddField("session_id", systemData.GetSessionId());
		sendForm.AddField("master_version", systemData.GetMasterVersion());

		network.RequestConnection("api/user_belongings/frame_extend", sendForm, this._FrameExtendCallback);
	}

	private void _FrameExtendCallback(string json)
	{
		var guiManager = GameManager.GetInstance().GetGUIManager();

		// The reply is merged through Reload, so only keys present in it replace held data. The
		// list, count and header are then rebuilt before the success alert appears.
		this.Reload(json);

		guiManager.GenerateAlertWindow("IDC_TEXT_0001846", "IDC_TEXT_0000004");
	}

	private void _ShowFrameUpgradeError(bool isOk)
	{
		//OKの時だけ
		if (isOk)
		{
			var guiManager = GameManager.GetInstance().GetGUIManager();
			// A second confirmation offers the gem purchase; _ToBuyGem acts only on the positive
			// choice.
			guiManager.GenerateConfirmWindow("IDC_TEXT_0001763", this._ToBuyGem, "IDC_TEXT_0001851", "IDC_TEXT_0000850");
		}
	}

	/// <summary>
	/// ジェム購入へ誘導
	/// </summary>
	/// <param name="isPositive"></param>
	private void _ToBuyGem(bool isPositive)
	{
		// Opens the gem purchase sub-menu on the positive answer; any other answer closes the
		// prompt with no effect.
		if (isPositive)
		{
			GemPurchaseMenuComponent.ShowSubMenuWindow();
		}

	}

	/// <summary>
	/// Sort by method which was defined.
	/// </summary>
	/// <param name="sort"></param>
	public void Sort(BELONGINGS_SORT sort, WEAPON_TYPE subFilter)
	{
		// The previous values are stored so _UpdateList detects the change and resets the scroll
		// position. Selections are cleared before reordering, and the detail panel is cleared with
		// handle -1 after the rebuild.
		m_sortOld = m_sort;
		m_sort = sort;

		m_subFilterOld = m_subFilter;
		m_subFilter = subFilter;
		
		this._Deselect();
		this._UpdateList();
		m_elementGrid.Reposition();

		this._UpdateDetail(-1);

		this._ChangeLabel();
	}

	/// <summary>
	/// Filter by method which was defined.
	/// </summary>
	/// <param name="category"></param>
	public void Filter(BELONGINGS_CATEGORY category)
	{
		// isDefault is true only when the category actually changes; then the sort returns to
		// newest first, the weapon sub-filter to none, and selections are cleared. Choosing the
		// current tab again keeps all three, which is the case when Reload calls Filter(m_filter).
		bool isDefault = (m_filter != category);

		m_filterOld = m_filter;
		m_filter = category;

		// Only the toggle that matches the category is set on explicitly; for example, category
		// value 2 matches the toggle at index 1. Colours are reapplied to every toggle, and
		// UpdateAnimation refreshes their look.
		var toggles = m_toggleGroup.list.ToArray();
		for (int i = 0; i < toggles.Length; i++)
		{
			var child = toggles[i];
			child.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2C1400"));
			child.SetPressedLabelColor(
				FSColorUtility.ToColor("#FFEFB8"),
				FSColorUtility.ToColor("#5C3118"));
			if ((int)m_filter == i + 1)
			{
				child.value = true;
			}
			child.UpdateAnimation();
		}

		// Replaces the group's change handler with an empty one, so category changes come only
		// through the button actions bound in Initialize.
		m_toggleGroup.onChange = () =>
		{
		};

		if (isDefault)
		{
			this.m_sort                 = BELONGINGS_SORT.BELONGINGS_SORT_GET_NWER;
			this.m_subFilter = WEAPON_TYPE.WEAPON_TYPE_NONE;
			this._Deselect();
		}

		// The detail panel is refreshed before the list. After a category change m_selectedHandle
		// is -1, so the panel clears.
		this._UpdateDetail(this.m_selectedHandle);
		this._UpdateList();
		
		_UpdateSellEnabled();
	}

	private void _Deselect()
	{
		// Clears every entry's flag and its icon highlight, and forgets the detail handle. Each
		// entry needs a wrapper in m_iconMap.
		for (int i = 0; i < m_elementList.Count; i++)
		{
			m_elementList[i].isMultiSelect = false;
			m_iconMap[m_elementList[i].handle].ToggleSelect(false);
		}
		m_selectedHandle = -1;
	}

	/// <summary>
	/// Load json response and save the response.
	/// </summary>
	/// <param name="json"></param>
	private void _LoadByJSON(string json)
	{
		// Initial parse. The hero list falls back to an empty list, but the item, weapon and armor
		// keys are read with the indexer and must be present, or the dictionary throws. Support
		// records are set only when their keys exist. It ends by rebuilding the entries, the count
		// label and the header.
		var paramManager		= GameManager.GetInstance().GetParamManager();
		Dictionary<string, object> dicList = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
		m_userHeroParamList = new List<UserHeroParam>();
		if (dicList.ContainsKey("user_hero_list"))
		{
			var heroList = dicList["user_hero_list"] as IList;
			m_userHeroParamList = paramManager.LoadParamListByJSON<UserHeroParam>(heroList);
		}

		var itemList = dicList["user_item_list"] as IList;
		m_userItemParamList = paramManager.LoadParamListByJSON<UserItemParam>(itemList);
		response.userItemList = m_userItemParamList;

		var weaponList = dicList["user_weapon_list"] as IList;
		m_userWeaponParamList = paramManager.LoadParamListByJSON<UserWeaponParam>(weaponList);
		response.userWeaponList = m_userWeaponParamList;
		response.userWeaponList = m_userWeaponParamList;

		var armorList = dicList["user_armor_list"] as IList;
		m_userArmorParamList = paramManager.LoadParamListByJSON<UserArmorParam>(armorList);
		response.userArmorList = m_userArmorParamList;

		if (dicList.ContainsKey("user_support_weapon"))
		{
			var support_weapon = dicList["user_support_weapon"] as IDictionary;
			m_userSupportWeaponParam = paramManager.LoadParamByJSON<UserSupportWeaponParam>(support_weapon);
		}
		if (dicList.ContainsKey("user_support_head_armor"))
		{
			var support_head_armor = dicList["user_support_head_armor"] as IDictionary;
			m_userSupportHeadArmorParam = paramManager.LoadParamByJSON<UserSupportHeadArmorParam>(support_head_armor);
		}
		if (dicList.ContainsKey("user_support_body_armor"))
		{
			var support_body_armor = dicList["user_support_body_armor"] as IDictionary;
			m_userSupportBodyArmorParam = paramManager.LoadParamByJSON<UserSupportBodyArmorParam>(support_body_armor);
		}
		if (dicList.ContainsKey("user_support_accessory"))
		{
			var support_accessory = dicList["user_support_accessory"] as IDictionary;
			m_userSupportAccessoryParam = paramManager.LoadParamByJSON<UserSupportAccessoryParam>(support_accessory);
		}
		if (dicList.ContainsKey("user_support_attachment"))
		{
			var support_attachment = dicList["user_support_attachment"] as IDictionary;
			m_userSupportAttachmentParam = paramManager.LoadParamByJSON<UserSupportAttachmentParam>(support_attachment);
		}

		//フレーム拡張に必要な情報
		response.needGemCountForFrameExtend = NumberUtility.ToIntOrZero(dicList.Get("need_magic_stone_count_for_frame_extend"));	// フレームひろげるに必要なストーン数
		response.frameExtendCount = NumberUtility.ToIntOrZero(dicList.Get("frame_extend_count"));	// フレーム拡張可能数

		//一覧の再構築
		this._BuildData();

		this._UpdateCount();

		this._UpdateHeader();
	}

	private void _UpdateCount()
	{
		// Counts entries, not quantities: each item stack is one entry whatever its count. For
		// example, 3 item stacks, 10 weapons and 5 armors show 18. Weapons and armors skipped for
		// missing master data are not counted.
		var paramManager = GameManager.GetInstance().GetParamManager();
		var gameData = GameManager.GetInstance().GetGameDataManager();
		var userData = gameData.GetUserData();
		if (userData.user != null)
		{
			string countText = NumberUtility.AddComma(m_elementList.Count);
			string curretMaxText = NumberUtility.AddComma(userData.user.max_item_num);
			m_lblInventoryCount.text = paramManager.GetMessage("IDC_TEXT_0001770", countText, curretMaxText);
		}
	}

	private void _BuildData()
	{
		// Handles start at 0 and increase across items, then weapons, then armors. They stay
		// unique within one build but can change between builds when records are added or removed.
		var paramManager = GameManager.GetInstance().GetParamManager();

		int handle = 0;

		m_elementList = new List<BelongingsElementData>();

		// Old wrappers are destroyed and removed from the map first. Keys are copied to an array
		// because the dictionary is modified inside the loop.
		foreach (int instanceID in m_iconMap.Keys.ToArray())
		{
			NGUITools.Destroy(m_iconMap[instanceID].gameObject);
			m_iconMap.Remove(instanceID);
		}

		//アイテム
		for (int i = 0; i < m_userItemParamList.Count; i++)
		{
			UserItemParam userItem = m_userItemParamList[i];

			// An item is listed even when its master data is missing; its name, text, price and
			// item category then keep their defaults.
			var itemParam = paramManager.GetItemParam(userItem.item_id);
			var data = new BelongingsElementData();
			data.category = BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT;
			data.handle = handle++;
			data.itemId = userItem.item_id;
			data.userItemId = userItem.id;
			data.count = userItem.count;
			// Items are dated by update_at, while weapons and armors use create_at. Only one
			// category is shown at a time, so date sorts compare like with like.
			DateTime time = DateTime.Parse(userItem.update_at);
			data.getDate = (int)_GetUnixTime(time);
			if(itemParam != null)
			{
				data.itemCategory = (BELONGINGS_ITEM_CATEGORY)itemParam.item_type;
				data.name = itemParam.name;
				// Turns literal backslash-n sequences from master data into real line breaks.
				data.description = itemParam.text.Replace("\\n", "\n");
				data.unitPrice = itemParam.sell_money;
			}
			m_iconMap[data.handle] = _GenerateObject(data);
			m_elementList.Add(data);
		}
		//武器
		for (int i = 0; i < m_userWeaponParamList.Count; i++)
		{
			UserWeaponParam userWeapon = m_userWeaponParamList[i];
			var weaponParam = paramManager.GetWeaponParam(userWeapon.weapon_id);
			//武器IDが不正のときはスキップ
			if(weaponParam == null)
			{
				continue;
			}

			// The handle is taken only after the master check, so skipped records leave no gap in
			// the numbering.
			var data = new BelongingsElementData();
			data.category = BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON;
			data.handle = handle++;
			data.weaponId = userWeapon.weapon_id;		// 武器ID
			data.userWeaponId = userWeapon.id;        // 所持武器ID
			data.isEquip = false;       // 装備しているか

			// A weapon counts as equipped when any hero's user_weapon_id equals its user id, and
			// the first such hero's id is stored.
			foreach (UserHeroParam userHero in m_userHeroParamList)
			{
				if (data.userWeaponId == userHero.user_weapon_id)
				{
					data.equipHeroId = userHero.hero_id;
					data.isEquip = true;	// 装備しているか
					break;
				}
			}

			//宛スキル設定
			data.isSubEquip = false;
			// Sub-equip is set when the user weapon id matches any of the thirty support slots.
			if (m_userSupportWeaponParam != null)
			{
				if (m_userSupportWeaponParam.support_weapon_id_1 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_2 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_3 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_4 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_5 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_6 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_7 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_8 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_9 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_10 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_11 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_12 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_13 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_14 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_15 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_16 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_17 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_18 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_19 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_20 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_21 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_22 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_23 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_24 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_25 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_26 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_27 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_28 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_29 == data.userWeaponId ||
					m_userSupportWeaponParam.support_weapon_id_30 == data.userWeaponId)
				{
					data.isSubEquip = true;
				}
			}


			data.skillFrameCount = userWeapon.skill_frame_num;
			// There are always four skill slots. A slot with skill id 0, or whose id has no action
			// skill master data, is left without a name, icon or text.
			data.skillInfoArray = new BELONGINGS_SKILL_INFO[4];
			data.skillInfoArray[0].skillId = userWeapon.action_skill_id_1;
			data.skillInfoArray[1].skillId = userWeapon.action_skill_id_2;
			data.skillInfoArray[2].skillId = userWeapon.action_skill_id_3;
			data.skillInfoArray[3].skillId = userWeapon.action_skill_id_4;
			data.skillInfoArray[0].skillIdUse = userWeapon.action_skill_id_1_use;
			data.skillInfoArray[1].skillIdUse = userWeapon.action_skill_id_2_use;
			data.skillInfoArray[2].skillIdUse = userWeapon.action_skill_id_3_use;
			data.skillInfoArray[3].skillIdUse = userWeapon.action_skill_id_4_use;
			for (int j = 0; j < data.skillInfoArray.Length; j++)
			{
				if (data.skillInfoArray[j].skillId != 0)
				{
					var skillParam = paramManager.GetActionSkillParam(data.skillInfoArray[j].skillId);
					if (skillParam != null)
					{
						data.skillInfoArray[j].name = skillParam.name;
						data.skillInfoArray[j].iconId = skillParam.icon_id;
						data.skillInfoArray[j].text = skillParam.text;
					}

				}
			}
			
			DateTime time = DateTime.Parse(userWeapon.create_at);
			// Seconds since 1970, truncated to int so the date comparators can subtract them.
			data.getDate = (int)_GetUnixTime(time);

			data.strengthening = userWeapon.strengthening; // 鍛錬値
			if(weaponParam !=null)
			{
				data.unitPrice = weaponParam.sell_money;
				data.rarity = weaponParam.rarity;									// レアリティ
				data.strengtheningGroupId = weaponParam.weapon_strengthening_group_id;		// 鍛錬グループID
				data.name = weaponParam.name;
				data.description = weaponParam.text;
				data.weapon_type = (WEAPON_TYPE)weaponParam.weapon_type;
				// The next fields hold the same stats one strengthening level higher; for example,
				// strengthening 3 gives stats at 3 and next stats at 4.
				data.phyAtk = StatusUtility.GetPhysicalAtk(weaponParam, userWeapon.strengthening, userWeapon.correction_value);    //	物理攻撃力
				data.phyDef = StatusUtility.GetPhysicalDef(weaponParam, userWeapon.strengthening, userWeapon.correction_value);    //	物理防御力
				data.magAtk = StatusUtility.GetMagicAtk(weaponParam, userWeapon.strengthening, userWeapon.correction_value);		//	魔法攻撃力
				data.magDef = StatusUtility.GetMagicDef(weaponParam, userWeapon.strengthening, userWeapon.correction_value);		//	魔法防御力
				data.critical = StatusUtility.GetCritical(weaponParam, userWeapon.strengthening);			//	クリティカル
				data.avoid = StatusUtility.GetEvasion(weaponParam, userWeapon.strengthening);				//	回避
				data.dex = StatusUtility.GetDexterity(weaponParam, userWeapon.strengthening);				//	命中
				data.hp = StatusUtility.GetHP(weaponParam, userWeapon.strengthening);						//	HP
				data.nextPhyAtk = StatusUtility.GetPhysicalAtk(weaponParam, userWeapon.strengthening + 1, userWeapon.correction_value);   //	物理攻撃力
				data.nextPhyDef = StatusUtility.GetPhysicalDef(weaponParam, userWeapon.strengthening + 1, userWeapon.correction_value);   //	物理防御力
				data.nextMagAtk = StatusUtility.GetMagicAtk(weaponParam, userWeapon.strengthening + 1, userWeapon.correction_value);    //	魔法攻撃力
				data.nextMagDef = StatusUtility.GetMagicDef(weaponParam, userWeapon.strengthening + 1, userWeapon.correction_value);    //	魔法防御力
				data.nextCritical = StatusUtility.GetCritical(weaponParam, userWeapon.strengthening + 1);    //	クリティカル
				data.nextAvoid = StatusUtility.GetEvasion(weaponParam, userWeapon.strengthening + 1);       //	回避
				data.nextDex = StatusUtility.GetDexterity(weaponParam, userWeapon.strengthening + 1);       //	命中
				data.nextHp = StatusUtility.GetHP(weaponParam, userWeapon.strengthening + 1);               //	HP
			}

			m_iconMap[data.handle] = _GenerateObject(data);
			m_elementList.Add(data);
		}
		//装備アイテム（防具）
		for (int i = 0; i < m_userArmorParamList.Count; i++)
		{
			UserArmorParam userArmor = m_userArmorParamList[i];
			var armorParam = paramManager.GetArmorParam(userArmor.armor_id);
			//防具IDが不正のときはスキップ
			if (armorParam == null)
			{
				continue;
			}

			BelongingsElementData data = new BelongingsElementData();
			data.handle = handle++;
			data.armorId = userArmor.armor_id;
			data.userArmorId = userArmor.id;
			data.isEquip = false;       // 装備しているか
			// Armor entries get none of the weapon or item ids, and only the first of the four
			// skill slots is filled, from the passive skill.
			data.skillFrameCount = 1;       // 装備アイテムの場合、フレーム数は1
			data.skillInfoArray = new BELONGINGS_SKILL_INFO[4];
			data.skillInfoArray[0].skillId = userArmor.passive_skill_id;
			data.skillInfoArray[0].skillIdUse = userArmor.passive_skill_id_use;
			if (data.skillInfoArray[0].skillId != 0)
			{
				var skillParam = paramManager.GetPassiveSkillParam(data.skillInfoArray[0].skillId);
				if (skillParam != null)
				{
					data.skillInfoArray[0].name = skillParam.name;
					data.skillInfoArray[0].iconId = skillParam.icon_id;
					data.skillInfoArray[0].text = skillParam.text;
				}

			}

			DateTime time = DateTime.Parse(userArmor.create_at);
			data.getDate = (int)_GetUnixTime(time);

			//userArmorの鍛錬値はAPIで既に補正しているので、そちらが正解。
			data.strengthening = userArmor.strengthening; // 鍛錬値
			if(armorParam !=null)
			{
				// The armor type decides the tab: head and body both go to the armor category,
				// while accessories and attachments get their own. Each type checks its own hero
				// slot and its own support record. A type outside these four leaves the category
				// and isSubEquip at their defaults.
				data.armor_type = (EquipDefine.ARMOR_TYPE)armorParam.armor_type;
				switch( data.armor_type)
				{
					case EquipDefine.ARMOR_TYPE.ARMOR_TYPE_HEAD:
					data.category = BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR;
					data.isEquip = false;       // 装備しているか

					foreach (UserHeroParam userHero in m_userHeroParamList)
					{
						if (data.userArmorId == userHero.user_head_armor_id)
						{
							data.equipHeroId = userHero.hero_id;
							data.isEquip = true;    // 装備しているか
							break;
						}
					}

					//宛スキル設定
					data.isSubEquip = false;
					if (m_userSupportHeadArmorParam != null)
					{
						if (m_userSupportHeadArmorParam.support_head_armor_id_1 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_2 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_3 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_4 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_5 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_6 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_7 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_8 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_9 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_10 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_11 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_12 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_13 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_14 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_15 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_16 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_17 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_18 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_19 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_20 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_21 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_22 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_23 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_24 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_25 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_26 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_27 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_28 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_29 == data.userArmorId ||
							m_userSupportHeadArmorParam.support_head_armor_id_30 == data.userArmorId)
						{
							data.isSubEquip = true;
							break;
						}
					}
					break;
					case EquipDefine.ARMOR_TYPE.ARMOR_TYPE_BODY:
					data.category = BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR;
					data.isEquip = false;       // 装備しているか

					foreach (UserHeroParam userHero in m_userHeroParamList)
					{
						if (data.userArmorId == userHero.user_body_armor_id)
						{
							data.equipHeroId = userHero.hero_id;
							data.isEquip = true;    // 装備しているか
							break;
						}
					}

					//宛スキル設定
					data.isSubEquip = false;
					if (m_userSupportBodyArmorParam != null)
					{
						if (m_userSupportBodyArmorParam.support_body_armor_id_1 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_2 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_3 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_4 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_5 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_6 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_7 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_8 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_9 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_10 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_11 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_12 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_13 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_14 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_15 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_16 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_17 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_18 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_19 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_20 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_21 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_22 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_23 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_24 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_25 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_26 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_27 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_28 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_29 == data.userArmorId ||
							m_userSupportBodyArmorParam.support_body_armor_id_30 == data.userArmorId)
						{
							data.isSubEquip = true;
							break;
						}
					}
					break;
					case EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ACCESSORY:
					data.category = BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE;
					data.isEquip = false;       // 装備しているか

					foreach (UserHeroParam userHero in m_userHeroParamList)
					{
						if (data.userArmorId == userHero.user_accessory_id)
						{
							data.equipHeroId = userHero.hero_id;
							data.isEquip = true;    // 装備しているか
							break;
						}
					}

					//宛スキル設定
					data.isSubEquip = false;
					if (m_userSupportAccessoryParam != null)
					{
						if (m_userSupportAccessoryParam.support_accessory_id_1 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_2 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_3 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_4 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_5 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_6 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_7 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_8 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_9 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_10 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_11 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_12 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_13 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_14 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_15 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_16 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_17 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_18 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_19 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_20 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_21 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_22 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_23 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_24 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_25 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_26 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_27 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_28 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_29 == data.userArmorId ||
							m_userSupportAccessoryParam.support_accessory_id_30 == data.userArmorId)
						{
							data.isSubEquip = true;
							break;
						}
					}
					break;
					case EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ATTACH:
					data.category = BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH;
					data.isEquip = false;       // 装備しているか

					foreach (UserHeroParam userHero in m_userHeroParamList)
					{
						if (data.userArmorId == userHero.user_attachment_id)
						{
							data.equipHeroId = userHero.hero_id;
							data.isEquip = true;    // 装備しているか
							break;
						}
					}

					//宛スキル設定
					data.isSubEquip = false;
					if (m_userSupportAttachmentParam != null)
					{
						if (m_userSupportAttachmentParam.support_attachment_id_1 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_2 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_3 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_4 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_5 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_6 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_7 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_8 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_9 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_10 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_11 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_12 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_13 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_14 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_15 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_16 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_17 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_18 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_19 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_20 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_21 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_22 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_23 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_24 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_25 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_26 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_27 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_28 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_29 == data.userArmorId ||
							m_userSupportAttachmentParam.support_attachment_id_30 == data.userArmorId)
						{
							data.isSubEquip = true;
							break;
						}
					}
					break;
				}

				data.name = armorParam.name;
				data.description = armorParam.text;
				// Attack stats are computed with a correction of 0, while defence stats use the
				// record's correction_value.
				data.phyAtk = StatusUtility.GetPhysicalAtk(armorParam, userArmor.strengthening, 0);    //	物理攻撃力
				data.phyDef = StatusUtility.GetPhysicalDef(armorParam, userArmor.strengthening, userArmor.correction_value);    //	物理防御力
				data.magAtk = StatusUtility.GetMagicAtk(armorParam, userArmor.strengthening, 0);		//	魔法攻撃力
				data.magDef = StatusUtility.GetMagicDef(armorParam, userArmor.strengthening, userArmor.correction_value);		//	魔法防御力
				data.critical = StatusUtility.GetCritical(armorParam, userArmor.strengthening);			//	クリティカル
				data.avoid = StatusUtility.GetEvasion(armorParam, userArmor.strengthening);				//	回避
				data.dex = StatusUtility.GetDexterity(armorParam, userArmor.strengthening);				//	命中
				data.hp = StatusUtility.GetHP(armorParam, userArmor.strengthening);						//	HP
				// One level above the current strengthening, for the preview stats.
				int strengthening = userArmor.strengthening + 1;
				data.nextPhyAtk = StatusUtility.GetPhysicalAtk(armorParam, strengthening, 0);   //	物理攻撃力
				data.nextPhyDef = StatusUtility.GetPhysicalDef(armorParam, strengthening, userArmor.correction_value);   //	物理防御力
				data.nextMagAtk = StatusUtility.GetMagicAtk(armorParam, strengthening, 0);    //	魔法攻撃力
				data.nextMagDef = StatusUtility.GetMagicDef(armorParam, strengthening, userArmor.correction_value);    //	魔法防御力
				data.nextCritical = StatusUtility.GetCritical(armorParam, strengthening);    //	クリティカル
				data.nextAvoid = StatusUtility.GetEvasion(armorParam, strengthening);       //	回避
				data.nextDex = StatusUtility.GetDexterity(armorParam, strengthening);       //	命中
				data.nextHp = StatusUtility.GetHP(armorParam, strengthening);               //	HP


				data.unitPrice = armorParam.sell_money;
				data.rarity = armorParam.rarity;									// レアリティ
				data.strengtheningGroupId = armorParam.armor_strengthening_group_id;      // 鍛錬グループID
				data.strArmor = armorParam.change_str;
				data.dexArmor = armorParam.change_dex;
				data.intArmor = armorParam.change_int;
				data.agiArmor = armorParam.change_agi;
				data.vitArmor = armorParam.change_vit;
			}

			m_iconMap[data.handle] = _GenerateObject(data);
			m_elementList.Add(data);
		}

		// A fresh generator replaces any running one, so icon building restarts against the new
		// wrappers.
		m_genIconRoutine = _GenerateObjectRoutine();
    }

	private IEnumerator m_genIconRoutine;
	/// <summary>
	/// Each step builds at most one icon and then waits a frame. It first takes the earliest grid
	/// child still lacking an item, which favours the sorted, shown wrappers, and otherwise any
	/// entry whose wrapper is still empty. When neither remains, the routine ends.
	/// </summary>
	private IEnumerator _GenerateObjectRoutine()
	{
		BelongingsElementData element = null;
		while(true) 
		{
			bool isGen = false;
			foreach(var child in m_elementGrid.GetChildList())
			{
				MenuItemWrapper wrap = child.GetComponent<MenuItemWrapper>();
				if(wrap.itemObj == null)
				{
					wrap.ExecuteGen();
					isGen = true;
					break;
				}
			}
			if(isGen)
			{
				yield return null;
				continue;
			}

			// Fallback search over all entries. Every handle in m_elementList must still be in
			// m_iconMap here.
			element = m_elementList.Find(x=> m_iconMap[x.handle].itemObj == null);
			if (element != null) {
				m_iconMap[element.handle].ExecuteGen();
				yield return null;
			} 
			else {
				break;
			}
		}
	}

	/// <summary>
	/// These accessors expose the current category, sort and sub-filter; Filter and Sort are the
	/// only public ways to change them.
	/// </summary>
	public BELONGINGS_CATEGORY GetFilter()
	{
		return m_filter;
	}

	public BELONGINGS_SORT GetSort()
	{
		return m_sort;
	}

	public WEAPON_TYPE GetSubFilter()
	{
		return m_subFilter;
	}

	/// <summary>
	/// Returns the first entry whose itemId matches. For item entries this is the master item id,
	/// not the user item id. Returns null when none matches.
	/// </summary>
	public BelongingsElementData GetItem(int itemId)
	{
		foreach(var element in m_elementList)
		{
			if(element.itemId == itemId)
			{
				return element;
			}
		}
		return null;
	}
	/// <summary>
	/// Request get list info.
	/// </summary>
	private void _RequestListInfo()
	{
		// Sends only the session id and master version. The JSON reply is passed straight to
		// Initialize, which sets up the whole menu.
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm sendForm = new WWWForm();
		sendForm.AddField("session_id", systemData.GetSessionId());
		sendForm.AddField("master_version", systemData.GetMasterVersion());

		network.RequestConnection("api/user_belongings/list_info", sendForm, this.Initialize);
	}
	/// <summary>
	/// Same request as _RequestListInfo, but the reply goes to _LoadByJSON, which rebuilds the data
	/// without rebinding buttons or reapplying the filter.
	/// </summary>
	private void ReloadListInfo()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm sendForm = new WWWForm();
		sendForm.AddField("session_id", systemData.GetSessionId());
		sendForm.AddField("master_version", systemData.GetMasterVersion());

		network.RequestConnection("api/user_belongings/list_info", sendForm, this._LoadByJSON);
	}

	private void _UpdateHeader()
	{
		// Refreshes the main menu's user data labels so they can reflect user data just changed by
		// a reply.
		var mains = SubMenuBase.GetMainMenu();
		var main = mains.compornent;


		main.UpdateUserDataLabels();
	}

	public UserItemParam SearchUserItemParam(int itemId)
	{
		// Returns the first owned item record with the given master item id, or null.
		foreach(var param in m_userItemParamList)
		{
			if(param.item_id == itemId)
			{
				return param;
			}
		}
		return null;
	}

	// アイテムエレメントの画面内のリストのパネル取り出し.
	public UIPanel GetScrollPanel()
	{
		// Shared by every icon wrapper through SetPanel in CallbackGenerateByBelongings.
		return this.m_elementScrollView.GetComponent<UIPanel>();
	}

	/// <summary>
	/// 指定時刻のUnix時間(秒単位)を返す
	/// </summary>
	/// <param name="targetTime"></param>
	/// <returns></returns>
	private long _GetUnixTime(System.DateTime targetTime)
	{
		// Converts to UTC before subtracting the epoch; ToUniversalTime treats a time of
		// Unspecified kind as local. For 1970-01-01 00:01:00 UTC the result is 60.
		System.DateTime UNIX_EPOCH = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		targetTime = targetTime.ToUniversalTime(); //Utcに変換。
		return (long)(targetTime - UNIX_EPOCH).TotalSeconds;
	}

	public override void CloseSelf()
	{
		// Only forwards to the base class.
		base.CloseSelf();
	}

	public UserWeaponParam GetUserWeaponParam( int id )
	{
		// Finds an owned weapon record by its user weapon id; returns null if none matches.
		return m_userWeaponParamList.Find(e => (e.id == id));
	}

	#endregion

}
