/*
 * Drives a recipe crafting menu. It fetches the user's recipes from the server, fills a scrollable
 * grid with them, shows the selected recipe's stats, materials and price, and sends the craft
 * button to a key-selection window or a confirm window. Awake starts the request, and the response
 * flows through Initialize into _LoadByJSON, which runs GenerateIconWrap, ShowRecepiList and
 * SetKeyMaterials in that order. The grid holds one inactive wrapper per known recipe, and icon
 * content is generated lazily: up to fifteen at once, the rest one per frame by a routine that
 * Update steps. m_selectionRecipe, m_hasEnoughMaterial and m_hasKey are shared state written on
 * selection and read by the button, key icons and craft handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AlchemyMenuComponent : SubMenuComponent
{
	private const string PATH_PREFAB_RECIPE_LIST_ITEM = "Scene/Alchemy/RecipeListItem";

	private const string FORMAT_MATERIAL = "{0}　×{1}";

	[SerializeField]
	private MhtbButton m_sort;

	[SerializeField]
	private UILabel m_sortLabel;

	[SerializeField]
	private UIScrollView m_recipeScrollView;

	[SerializeField]
	private UIGrid m_recipeGrid;

	[SerializeField]
	private UIDragScrollView m_recipeScrollViewCollider;

	[SerializeField]
	private UIPanel m_itemPanel;

	[SerializeField]
	public UILabel m_lblRecipeName;

	[SerializeField]
	public GameObject m_detail;

	[SerializeField]
	public GameObject m_detail_acc;

	[SerializeField]
	private UILabel m_lblPhysicalAtkValue;

	[SerializeField]
	private UILabel m_lblMagicAtkValue;

	[SerializeField]
	private UILabel m_lblHp;

	[SerializeField]
	private UILabel m_lblPhysicalDefValue;

	[SerializeField]
	private UILabel m_lblMagicDefValue;

	[SerializeField]
	private UILabel m_lblCriticalValue;

	[SerializeField]
	private UILabel m_lblEvasionValue;

	[SerializeField]
	private UILabel m_lblAccuracyValue;

	[SerializeField]
	private UILabel m_lblStrValue;

	[SerializeField]
	private UILabel m_lblAgiValue;

	[SerializeField]
	private UILabel m_lblVitValue;

	[SerializeField]
	private UILabel m_lblIntValue;

	[SerializeField]
	private UILabel m_lblDexValue;

	[SerializeField]
	private GameObject[] m_spriteMaterialArray;

	[SerializeField]
	private UILabel[] m_lblMaterialArray;

	[SerializeField]
	private UILabel m_price;

	[SerializeField]
	private UIScrollView m_keyScrollView;

	[SerializeField]
	private UIGrid m_keyGrid;

	[SerializeField]
	private UIDragScrollView m_keyScrollViewCollider;

	[SerializeField]
	private GameObject m_alertMessage;

	[SerializeField]
	private MhtbButton m_btnDoAlchemy;

	[SerializeField]
	private UISprite m_subWindow;

	/// <summary>
	/// Master recipe definitions from "recipe_list"; user recipes point into it through recipe_id,
	/// and filters run over it.
	/// </summary>
	private List<RecipeParam> m_recipeList = new List<RecipeParam>();

	private RecipeListItemCompornent m_selectionRecipe;

	/// <summary>
	/// Recipes the user owns; each entry's id is the m_iconMap key and the wrapper handle, and its
	/// order is the order ShowRecepiList walks.
	/// </summary>
	private List<UserRecipeParam> m_userRecipeList;

	/// <summary>
	/// Appended by AddKeyMaterial on every load; repeated ids are dropped when
	/// OnClickAlchemyOrKeyMaterialSelection builds the window's list.
	/// </summary>
	private List<ItemParam> m_keyItemList = new List<ItemParam>();

	private List<UserItemParam> m_userItemList = new List<UserItemParam>();

	/// <summary>
	/// Gets one entry each time CallbackGenerateWrap builds an icon; ShowRecepiList finds entries
	/// by the wrapper handle.
	/// </summary>
	private List<RecipeListItemCompornent> m_itemList = new List<RecipeListItemCompornent>();

	/// <summary>
	/// Null until a filter is picked; while non-null, Initialize reapplies it after each load so a
	/// Reload keeps the filter.
	/// </summary>
	public RecipeTypeSelectionWindow.FilterInfo m_currentFilter
	{
		get;
		private set;
	}

	/// <summary>
	/// Recomputed on each selection by SetNeedMaterials; false when money, any material, or (for
	/// non type 1 recipes) every checked key is short, and it alone decides the craft button.
	/// </summary>
	private bool m_hasEnoughMaterial;

	/// <summary>
	/// Cleared only when SetNeedMaterials finds none of the checked key items owned; AddKeyMaterial
	/// reads it to tint new key icons red.
	/// </summary>
	private bool m_hasKey;

	/// <summary>
	/// Stays true across Reload, so the greeting voice in Initialize plays only after the first
	/// load.
	/// </summary>
	private bool m_voiceOneInit;

	/// <summary>
	/// Wrapper per user recipe id, created in GenerateIconWrap; Reload needs it to exist, so Reload
	/// only works after a first load.
	/// </summary>
	private Dictionary<int, MenuItemWrapper> m_iconMap;

	/// <summary>
	/// Replaced each time ShowRecepiList runs, so a new list abandons any icon generation still
	/// pending from the old one.
	/// </summary>
	private IEnumerator m_genIconRoutine;

	/// <summary>
	/// Blanks labels and hides the preview before the asynchronous request, since Initialize only
	/// runs when the response arrives.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		m_lblRecipeName.text = null;
		GameObjectUtility.SetActive(m_itemPanel.gameObject, false);
		UILabel[] lblMaterialArray = m_lblMaterialArray;
		foreach (UILabel label in lblMaterialArray)
		{
			label.text = null;
		}
		m_price.text = null;
		m_alertMessage.SetActive(false);
		m_voiceOneInit = false;
		_RequestGetUserRecipeInfo();
	}

	public override void Start()
	{
		GetMainMenu().SetVisibleCharacter(false);
		GetMainMenu().ChangeBackToHome();
		isTweenAlpha = true;
		base.Start();
		GameManager.GetInstance().GetHelpManager().CheckRead(HelpDefine.SCENE_TYPE.SCENE_TYPE_ALCHEMY);
	}

	public override void Update()
	{
		// Advances the icon routine one step per frame; a finished routine just keeps returning
		// false from MoveNext.
		if (m_genIconRoutine != null)
		{
			m_genIconRoutine.MoveNext();
		}
		base.Update();
	}

	/// <summary>
	/// Destroys every toggle and wrapper and empties the icon bookkeeping before refetching, so the
	/// coming GenerateIconWrap starts from an empty grid.
	/// </summary>
	public void Reload()
	{
		MhtbToggleGroup component = m_recipeGrid.GetComponent<MhtbToggleGroup>();
		component.list.ForEach(delegate(MhtbToggle x)
		{
			NGUITools.Destroy(x.gameObject);
		});
		component.list.Clear();
		m_iconMap.Values.ToList().ForEach(delegate(MenuItemWrapper x)
		{
			NGUITools.Destroy(x.gameObject);
		});
		m_iconMap.Clear();
		m_itemList.Clear();
		_RequestGetUserRecipeInfo();
	}

	/// <summary>
	/// Sends the session id and master version; the callback hands the raw JSON to Initialize.
	/// </summary>
	public void _RequestGetUserRecipeInfo()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm form = new WWWForm();
		form.AddField("session_id", systemData.GetSessionId());
		form.AddField("master_version", systemData.GetMasterVersion());
		network.RequestConnection("api/recipe/list_info", form, delegate(string json)
		{
			Initialize(json);
		});
	}

	/// <summary>
	/// Button actions are bound here, after data arrives, so the sort and craft buttons do nothing
	/// before the list exists.
	/// </summary>
	private void Initialize(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		m_lblRecipeName.text = string.Empty;
		m_sort.SetAction(OnClickRecipeType);
		m_btnDoAlchemy.SetAction(OnClickAlchemyOrKeyMaterialSelection);
		SetTitle("IDC_TEXT_0001688", MenuDefine.HINT_TYPE.HINT_TYPE_ALCHEMY);
		UIGridExtensions.Clear(m_recipeGrid);
		_ClearDetail();
		_LoadByJSON(json);
		if (!m_voiceOneInit)
		{
			m_voiceOneInit = true;
			GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
			HeroPictureParam heroPictureParam = paramManager.GetHeroPictureParam(userData.user.hero_picture_id);
			if (heroPictureParam != null)
			{
				HeroParam heroParam = paramManager.GetHeroParam(heroPictureParam.hero_id);
				SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
				if (m_recipeList != null)
				{
					// Voice choice by owned recipe count: 70 or more gives voice 38, fewer gives
					// 27 (e.g. 69 owned -> 27).
					if (m_userRecipeList != null && m_userRecipeList.Count >= 70)
					{
						soundManager.GenerateVoice(heroParam.voice_group_id, 38);
					}
					else
					{
						soundManager.GenerateVoice(heroParam.voice_group_id, 27);
					}
				}
			}
		}
		// _LoadByJSON has already shown the unfiltered list; this rebuilds it with the saved
		// filter.
		if (m_currentFilter != null)
		{
			ShowFilterList();
		}
		Texture dungeonBgTexture = MahotobiUtility.GetDungeonBgTexture(6);
		GetMainMenu().ChangeBackGround(dungeonBgTexture);
		OnInitialize();
	}

	/// <summary>
	/// Returns the detail side to its empty state and disables the craft button; it is re-enabled
	/// only through _UpdateButton after a selection.
	/// </summary>
	private void _ClearDetail()
	{
		NGUITools.DestroyChildren(m_itemPanel.transform);
		m_lblRecipeName.text = string.Empty;
		m_detail.SetActive(false);
		m_detail_acc.SetActive(false);
		GameObject[] spriteMaterialArray = m_spriteMaterialArray;
		foreach (GameObject spriteMaterial in spriteMaterialArray)
		{
			spriteMaterial.SetActive(false);
		}
		UILabel[] lblMaterialArray = m_lblMaterialArray;
		foreach (UILabel label in lblMaterialArray)
		{
			label.gameObject.SetActive(false);
		}
		m_price.text = string.Empty;
		m_alertMessage.SetActive(false);
		m_btnDoAlchemy.isEnabled = false;
		m_subWindow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Order matters: GenerateIconWrap needs both lists, ShowRecepiList needs m_iconMap, and
	/// SetKeyMaterials reads m_hasKey as left by any selection ShowRecepiList made.
	/// </summary>
	private void _LoadByJSON(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		Dictionary<string, object> dictionary = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
		IList itemJson = dictionary.Get("item_list") as IList;
		List<UserItemParam> userItemList = paramManager.LoadParamListByJSON<UserItemParam>(itemJson);
		m_userItemList = userItemList;
		IList userRecipeJson = dictionary.Get("user_recipe_list") as IList;
		m_userRecipeList = paramManager.LoadParamListByJSON<UserRecipeParam>(userRecipeJson);
		IList recipeJson = dictionary.Get("recipe_list") as IList;
		m_recipeList = paramManager.LoadParamListByJSON<RecipeParam>(recipeJson);
		GenerateIconWrap();
		ShowRecepiList();
		SetKeyMaterials(userItemList);
	}

	/// <summary>
	/// A user recipe whose recipe_id is missing from m_recipeList gets no wrapper. This is why
	/// ShowRecepiList, which only touches ids found in a subset of m_recipeList, always finds its
	/// key.
	/// </summary>
	private void GenerateIconWrap()
	{
		m_iconMap = new Dictionary<int, MenuItemWrapper>();
		for (int i = 0; i < m_userRecipeList.Count; i++)
		{
			UserRecipeParam userRecipe = m_userRecipeList[i];
			RecipeParam recipeData = m_recipeList.Find((RecipeParam x) => x.id == userRecipe.recipe_id);
			if (!(recipeData == null))
			{
				// Wrappers start inactive and empty; CallbackGenerateWrap fills them when
				// ExecuteGen runs. A repeated user recipe id overwrites the earlier wrapper.
				m_iconMap[userRecipe.id] = MenuItemWrapper.GenerateWrapper(userRecipe.id, CallbackGenerateWrap);
				m_iconMap[userRecipe.id].SetPanel(m_recipeScrollView.panel);
				m_iconMap[userRecipe.id].SetParent(m_recipeGrid.transform);
				m_iconMap[userRecipe.id].gameObject.ResetTransform();
				m_iconMap[userRecipe.id].gameObject.SetActive(false);
			}
		}
	}

	private void OnClickRecipeType()
	{
		RecipeTypeSelectionWindow recipeTypeSelectionWindow = RecipeTypeSelectionWindow.Show(m_currentFilter);
		recipeTypeSelectionWindow.action = OnChangeRecipeType;
	}

	/// <summary>
	/// The button label updates even when the choice is unchanged; only a different main filter or
	/// sub index rebuilds the list.
	/// </summary>
	private void OnChangeRecipeType(RecipeTypeSelectionWindow.FilterInfo filter)
	{
		m_sortLabel.text = filter.mainFilter.GetText();
		if (m_currentFilter != null && m_currentFilter.mainFilter == filter.mainFilter && m_currentFilter.subFilterIndex == filter.subFilterIndex)
		{
			return;
		}
		m_currentFilter = filter;
		ShowFilterList();
	}

	/// <summary>
	/// Requires a selected recipe, which holds because the button is enabled only after a
	/// selection. Type 2 always needs a key, and type 3 only when the armor type is 1 or 2. Every
	/// other case, including type 3 with armor type 3, goes straight to the confirm window with no
	/// key.
	/// </summary>
	private void OnClickAlchemyOrKeyMaterialSelection()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		bool needsKey = false;
		if (m_selectionRecipe.recipeData.recipe_type == 2)
		{
			needsKey = true;
		}
		else if (m_selectionRecipe.recipeData.recipe_type == 3)
		{
			ArmorParam armorParam = paramManager.GetArmorParam(m_selectionRecipe.recipeData.result_id);
			if (armorParam != null && armorParam.armor_type == 1)
			{
				needsKey = true;
			}
			else if (armorParam != null && armorParam.armor_type == 2)
			{
				needsKey = true;
			}
		}
		if (needsKey)
		{
			// The key list holds only keys with a positive owned count, each id once, sorted by
			// ascending id.
			List<ItemParam> keyList = new List<ItemParam>();
			foreach (ItemParam keyItem in m_keyItemList)
			{
				ItemParam key = keyItem;
				if (m_userItemList.Exists((UserItemParam ele) => ele.item_id == key.id && ele.count > 0) && !keyList.Exists((ItemParam ele) => ele.id == key.id))
				{
					keyList.Add(key);
				}
			}
			keyList.Sort((ItemParam x, ItemParam y) => x.id - y.id);
			KeyMaterialSelectionWindow.Show(m_userItemList, m_selectionRecipe, keyList);
		}
		else
		{
			AlchemyConfirmWindow.Show(m_userItemList, m_selectionRecipe, AlchemyMenuDefine.KeyMaterial.NONE);
		}
	}

	/// <summary>
	/// Hides every wrapper, then shows the user recipes that match. Only those with index below 15
	/// are generated now, and the index counts all user recipes, not shown ones: with a filter
	/// matching indexes 3 and 20, icon 3 is built at once and icon 20 by the routine.
	/// </summary>
	private void ShowRecepiList(Predicate<RecipeParam> match = null)
	{
		ClearRecipeList();
		_ClearDetail();
		List<RecipeParam> list = ((match != null) ? m_recipeList.FindAll(match) : m_recipeList);
		for (int i = 0; i < m_userRecipeList.Count; i++)
		{
			UserRecipeParam userRecipe = m_userRecipeList[i];
			RecipeParam recipe = list.Find((RecipeParam x) => x.id == userRecipe.recipe_id);
			if (recipe == null)
			{
				continue;
			}
			m_iconMap[userRecipe.id].gameObject.SetActive(true);
			if (i < 15)
			{
				m_iconMap[userRecipe.id].ExecuteGen();
			}
			// Once something is selected, the rest of the loop only activates wrappers. Until
			// then, the first shown recipe whose icon already exists and has a toggle becomes the
			// selection.
			if (!(m_selectionRecipe == null))
			{
				continue;
			}
			RecipeListItemCompornent listItem = m_itemList.Find((RecipeListItemCompornent x) => x.menuItem.handle == userRecipe.id);
			if (!(m_iconMap[userRecipe.id].itemObj == null))
			{
				MhtbToggle component = m_iconMap[userRecipe.id].itemObj.GetComponent<MhtbToggle>();
				if (!(component == null))
				{
					m_selectionRecipe = listItem;
					component.value = true;
					OnSelectionRecepiItem(listItem);
				}
			}
		}
		m_recipeGrid.Reposition();
		m_recipeScrollView.ResetPosition();
		// Fires the scrollbar's change handlers so listeners see the reset scroll position.
		if (m_recipeScrollView.verticalScrollBar != null && EventDelegate.IsValid(m_recipeScrollView.verticalScrollBar.onChange))
		{
			EventDelegate.Execute(m_recipeScrollView.verticalScrollBar.onChange);
		}
		m_genIconRoutine = _GenerateObjectRoutine();
	}

	/// <summary>
	/// Called by a wrapper when it generates its icon. It resolves handle -&gt; user recipe -&gt;
	/// recipe, builds the icon and its click callback, and joins the toggle group that
	/// OnSelectionRecepiItem walks to deselect others.
	/// </summary>
	private void CallbackGenerateWrap(MenuItemWrapper wrap)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		MhtbToggleGroup component = m_recipeGrid.GetComponent<MhtbToggleGroup>();
		UserRecipeParam userRecipeParam = m_userRecipeList.Find((UserRecipeParam x) => x.id == wrap.handle);
		RecipeParam recipeParam = m_recipeList.Find((RecipeParam x) => x.id == userRecipeParam.recipe_id);
		wrap.itemObj = MenuItemComponent.GenerateByRecipeParam(recipeParam);
		RecipeResult recipeResult = paramManager.GetRecipeResult(recipeParam);
		if (!(wrap.itemObj == null))
		{
			RecipeListItemCompornent item = new RecipeListItemCompornent
			{
				recipeData = recipeParam,
				recipeResult = recipeResult
			};
			wrap.itemObj.SetCallback(delegate
			{
				OnSelectionRecepiItem(item);
			});
			wrap.itemObj.SetParent(wrap.gameObject);
			item.menuItem = wrap;
			m_itemList.Add(item);
			MhtbToggle mhtbToggle = wrap.itemObj.gameObject.AddComponent<MhtbToggle>();
			component.Add(mhtbToggle);
			// If nothing is selected yet, the first icon generated becomes the selection, covering
			// the case where ShowRecepiList found no built icon.
			if (m_selectionRecipe == null)
			{
				m_selectionRecipe = item;
				mhtbToggle.value = true;
				OnSelectionRecepiItem(item);
			}
		}
	}

	/// <summary>
	/// Wrappers are hidden, not destroyed, so icons built earlier are reused when a later filter
	/// shows them again.
	/// </summary>
	private void ClearRecipeList()
	{
		m_recipeGrid.GetComponentsInChildren<MenuItemWrapper>().ToList().ForEach(delegate(MenuItemWrapper x)
		{
			x.ToggleSelect(false);
		});
		m_recipeGrid.GetComponentsInChildren<MenuItemWrapper>().ToList().ForEach(delegate(MenuItemWrapper x)
		{
			x.gameObject.SetActive(false);
		});
		m_selectionRecipe = null;
	}

	/// <summary>
	/// Deselects every other toggle in the group, rebuilds the preview icon and fills name,
	/// materials and price. It then shows the stat panel for the recipe's result type.
	/// </summary>
	private void OnSelectionRecepiItem(RecipeListItemCompornent clickedItem)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		MhtbToggle component = clickedItem.menuItem.itemObj.gameObject.GetComponent<MhtbToggle>();
		foreach (MhtbToggle item in component.group.list)
		{
			if (!(component == item))
			{
				MenuItemComponent otherItem = item.gameObject.GetComponent<MenuItemComponent>();
				otherItem.ToggleSelect(false);
			}
		}
		clickedItem.menuItem.ToggleSelect(true);
		GameObjectUtility.SetActive(m_itemPanel.gameObject, true);
		NGUITools.DestroyChildren(m_itemPanel.transform);
		MenuItemComponent menuItemComponent = MenuItemComponent.GenerateByRecipeParam(clickedItem.recipeData);
		menuItemComponent.SetParent(m_itemPanel.gameObject);
		m_selectionRecipe = clickedItem;
		RecipeParam recipeData = clickedItem.recipeData;
		RecipeResult recipeResult = clickedItem.recipeResult;
		m_lblRecipeName.text = recipeResult.label;
		SetNeedMaterials(recipeData);
		m_price.text = NumberUtility.AddComma(recipeData.price);
		// Price shows red when the user's money is below it; SetNeedMaterials makes the same check
		// for the button.
		if (userData.money < recipeData.price)
		{
			m_price.color = Color.red;
		}
		else
		{
			m_price.color = FSColorUtility.ToColor("#2c1400ff");
		}
		m_subWindow.gameObject.SetActive(true);
		// value stays 0 and is passed to every StatusUtility call below.
		int value = 0;
		switch ((RECIPE_TYPE)recipeData.recipe_type)
		{
		case RECIPE_TYPE.ARMOR:
		{
			m_detail.SetActive(true);
			ArmorParam armorParam = paramManager.GetArmorParam(recipeData.result_id);
			if (armorParam != null)
			{
				m_lblPhysicalAtkValue.text = NumberUtility.SupplyMinus(StatusUtility.GetPhysicalAtk(armorParam, value, 0));
				m_lblPhysicalDefValue.text = NumberUtility.SupplyMinus(StatusUtility.GetPhysicalDef(armorParam, value, 0));
				m_lblMagicAtkValue.text = NumberUtility.SupplyMinus(StatusUtility.GetMagicAtk(armorParam, value, 0));
				m_lblMagicDefValue.text = NumberUtility.SupplyMinus(StatusUtility.GetMagicDef(armorParam, value, 0));
				m_lblCriticalValue.text = NumberUtility.SupplyMinus(StatusUtility.GetCritical(armorParam, value));
				m_lblEvasionValue.text = NumberUtility.SupplyMinus(StatusUtility.GetEvasion(armorParam, value));
				m_lblAccuracyValue.text = NumberUtility.SupplyMinus(StatusUtility.GetDexterity(armorParam, value));
				m_lblHp.text = NumberUtility.SupplyMinus(StatusUtility.GetHP(armorParam, value));
				m_lblStrValue.text = armorParam.change_str.ToString();
				m_lblVitValue.text = armorParam.change_vit.ToString();
				m_lblIntValue.text = armorParam.change_int.ToString();
				m_lblAgiValue.text = armorParam.change_agi.ToString();
				m_lblDexValue.text = armorParam.change_dex.ToString();
				// Armor type 3 uses the accessory panel; the other armor types use the normal stat
				// panel.
				if (armorParam.armor_type != 3)
				{
					m_detail.SetActive(true);
					m_detail_acc.SetActive(false);
				}
				else
				{
					m_detail.SetActive(false);
					m_detail_acc.SetActive(true);
				}
			}
			else
			{
				Debug.LogError("対象の防具パラムはありません。:" + recipeData.result_id);
			}
			break;
		}
		case RECIPE_TYPE.WEAPON:
		{
			m_detail.SetActive(true);
			m_detail_acc.SetActive(false);
			WeaponParam weaponParam = paramManager.GetWeaponParam(recipeData.result_id);
			if (weaponParam != null)
			{
				m_lblPhysicalAtkValue.text = NumberUtility.SupplyMinus(StatusUtility.GetPhysicalAtk(weaponParam, value, 0));
				m_lblPhysicalDefValue.text = NumberUtility.SupplyMinus(StatusUtility.GetPhysicalDef(weaponParam, value, 0));
				m_lblMagicAtkValue.text = NumberUtility.SupplyMinus(StatusUtility.GetMagicAtk(weaponParam, value, 0));
				m_lblMagicDefValue.text = NumberUtility.SupplyMinus(StatusUtility.GetMagicDef(weaponParam, value, 0));
				m_lblCriticalValue.text = NumberUtility.SupplyMinus(StatusUtility.GetCritical(weaponParam, value));
				m_lblEvasionValue.text = NumberUtility.SupplyMinus(StatusUtility.GetEvasion(weaponParam, value));
				m_lblAccuracyValue.text = NumberUtility.SupplyMinus(StatusUtility.GetDexterity(weaponParam, value));
				m_lblHp.text = NumberUtility.SupplyMinus(StatusUtility.GetHP(weaponParam, value));
			}
			else
			{
				Debug.LogError("対象の武器パラムはありません。:" + recipeData.result_id);
			}
			break;
		}
		case RECIPE_TYPE.ITEM:
			m_detail.SetActive(false);
			m_detail_acc.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Clears the key grid and adds four fixed key items in that order.
	/// </summary>
	private void SetKeyMaterials(List<UserItemParam> userItemList)
	{
		UIGridExtensions.Clear(m_keyGrid);
		AddKeyMaterial(AlchemyMenuDefine.KeyMaterial.SILVER_STICK);
		AddKeyMaterial(AlchemyMenuDefine.KeyMaterial.GOLD_STICK);
		AddKeyMaterial(AlchemyMenuDefine.KeyMaterial.RAINBOW_STICK);
		AddKeyMaterial(AlchemyMenuDefine.KeyMaterial.ORICHALCUM);
	}

	/// <summary>
	/// The enum value is used directly as the item id. An unknown item is skipped, and an unowned
	/// one shows a count of 0.
	/// </summary>
	private void AddKeyMaterial(AlchemyMenuDefine.KeyMaterial keyMaterial)
	{
		ItemParam itemParam = GameManager.GetInstance().GetParamManager().GetItemParam((int)keyMaterial);
		if (itemParam == null)
		{
			return;
		}
		UserItemParam userItemParam = m_userItemList.Find((UserItemParam x) => x.item_id == (int)keyMaterial);
		int num = ((userItemParam != null) ? userItemParam.count : 0);
		m_keyItemList.Add(itemParam);
		GameObject keyObject = ResourceUtility.InstantiatePrefab(m_keyGrid.gameObject, "Scene/Alchemy/KeyItem", true);
		if (!(keyObject == null))
		{
			m_keyScrollView.ResetPosition();
			UIGridExtensions.RefleshPosition(m_keyGrid);
			KeyItemComponent component = keyObject.GetComponent<KeyItemComponent>();
			component.ReloadInfo(itemParam.id, num);
			// Key icons made while m_hasKey is false start red; SetNeedMaterials recolours
			// existing ones on later selections.
			if (!m_hasKey)
			{
				component.ToRed();
			}
		}
	}

	/// <summary>
	/// Resets both flags to true; money, then each of the five material slots, may clear
	/// m_hasEnoughMaterial before the key check.
	/// </summary>
	private void SetNeedMaterials(RecipeParam recipe)
	{
		GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		m_hasEnoughMaterial = true;
		m_hasKey = true;
		if (userData.money < recipe.price)
		{
			m_hasEnoughMaterial = false;
		}
		AddNeedMaterial(0, recipe.item_id_1, recipe.item_num_1);
		AddNeedMaterial(1, recipe.item_id_2, recipe.item_num_2);
		AddNeedMaterial(2, recipe.item_id_3, recipe.item_num_3);
		AddNeedMaterial(3, recipe.item_id_4, recipe.item_num_4);
		AddNeedMaterial(4, recipe.item_id_5, recipe.item_num_5);
		UserItemParam userItemParam = m_userItemList.Find((UserItemParam x) => x.item_id == 1);
		UserItemParam userItemParam2 = m_userItemList.Find((UserItemParam x) => x.item_id == 2);
		UserItemParam userItemParam3 = m_userItemList.Find((UserItemParam x) => x.item_id == 3);
		UserItemParam userItemParam4 = m_userItemList.Find((UserItemParam x) => x.item_id == 4);
		// For any recipe type other than 1, owning none of items 1 to 4 (absent or count <= 0)
		// clears both flags and tints every key icon red. Type 1 tints them white. Owning at least
		// one leaves the tint unchanged.
		if (recipe.recipe_type != 1)
		{
			if ((userItemParam == null || userItemParam.count <= 0) && (userItemParam2 == null || userItemParam2.count <= 0) && (userItemParam3 == null || userItemParam3.count <= 0) && (userItemParam4 == null || userItemParam4.count <= 0))
			{
				m_hasEnoughMaterial = false;
				m_hasKey = false;
				KeyItemComponent[] componentsInChildren = m_keyGrid.GetComponentsInChildren<KeyItemComponent>();
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					if (componentsInChildren[i] != null)
					{
						componentsInChildren[i].ToRed();
					}
				}
			}
		}
		else
		{
			KeyItemComponent[] componentsInChildren = m_keyGrid.GetComponentsInChildren<KeyItemComponent>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				if (componentsInChildren[i] != null)
				{
					componentsInChildren[i].ToWhite();
				}
			}
		}
		_UpdateButton();
	}

	private void _UpdateButton()
	{
		if (m_hasEnoughMaterial)
		{
			m_alertMessage.SetActive(false);
			m_btnDoAlchemy.isEnabled = true;
		}
		else
		{
			m_alertMessage.SetActive(true);
			m_btnDoAlchemy.isEnabled = false;
		}
	}

	/// <summary>
	/// An itemId of 0 or below hides the slot. Otherwise the slot's old icon is destroyed and a
	/// smaller one with hold-to-view detail is built, then owned is compared against needed.
	/// </summary>
	private void AddNeedMaterial(int index, int itemId, int needCount)
	{
		if (itemId > 0)
		{
			m_spriteMaterialArray[index].SetActive(true);
			m_lblMaterialArray[index].gameObject.SetActive(true);
			ItemParam itemParam = GameManager.GetInstance().GetParamManager().GetItemParam(itemId);
			MenuItemComponent[] componentsInChildren = m_spriteMaterialArray[index].GetComponentsInChildren<MenuItemComponent>();
			foreach (MenuItemComponent oldIcon in componentsInChildren)
			{
				UnityEngine.Object.Destroy(oldIcon.gameObject);
			}
			MenuItemComponent materialIcon = MenuItemComponent.GenerateByItemId(itemId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			materialIcon.SetParent(m_spriteMaterialArray[index]);
			materialIcon.SetParentSortOrder(m_spriteMaterialArray[index].GetComponent<UIPanel>());
			materialIcon.HideCategory();
			// Shrinks the copied icon to 0.375 of its scale to fit the material slot.
			materialIcon.transform.localScale *= 0.375f;
			MhtbButton component = materialIcon.gameObject.GetComponent<MhtbButton>();
			materialIcon.SetDetailWindowPos(Vector3.one, false);
			component.SetActionHoldPress(materialIcon.OpenDetail);
			component.SetActionFree(materialIcon.CloseDetail);
			UserItemParam userItemParam = m_userItemList.Find((UserItemParam x) => x.item_id == itemParam.id);
			int ownedCount = ((userItemParam == null) ? 0 : userItemParam.count);
			// Label reads owned/needed as formatted by FormatInventoryCount; owning 3 of 5 shows
			// red and blocks the craft button.
			m_lblMaterialArray[index].text = string.Format("{0}/{1}", MahotobiUtility.FormatInventoryCount((long)ownedCount), MahotobiUtility.FormatInventoryCount((long)needCount));
			if (needCount > ownedCount)
			{
				m_lblMaterialArray[index].color = Color.red;
				m_hasEnoughMaterial = false;
			}
			else
			{
				m_lblMaterialArray[index].color = FSColorUtility.ToColor("#2c1400ff");
			}
		}
		else
		{
			m_spriteMaterialArray[index].SetActive(false);
			m_lblMaterialArray[index].gameObject.SetActive(false);
		}
		UIUtilities.UIUtility.GridSortInParent(m_spriteMaterialArray[index]);
	}

	/// <summary>
	/// Shows the main-menu character again, which Start hid.
	/// </summary>
	public override void OnDestroyMenu()
	{
		base.OnDestroyMenu();
		GetMainMenu().SetVisibleCharacter(true);
	}

	/// <summary>
	/// Maps the filter to a predicate on recipe_type. Armor filters pick armor_type 3, 2 or 1, and
	/// sub index NONE means the whole item or weapon category. Any other sub index must equal the
	/// result's item_type or weapon_type.
	/// </summary>
	private void ShowFilterList()
	{
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
		switch (m_currentFilter.mainFilter)
		{
		case AlchemyMenuDefine.MainFilter.ALL:
			ShowRecepiList();
			break;
		case AlchemyMenuDefine.MainFilter.ACCESSARY:
			ShowRecepiList((RecipeParam x) => x.recipe_type == 3 && paramMgr.GetArmorParam(x.result_id).armor_type == 3);
			break;
		case AlchemyMenuDefine.MainFilter.BODY_ARMOR:
			ShowRecepiList((RecipeParam x) => x.recipe_type == 3 && paramMgr.GetArmorParam(x.result_id).armor_type == 2);
			break;
		case AlchemyMenuDefine.MainFilter.HEAD_ARMOR:
			ShowRecepiList((RecipeParam x) => x.recipe_type == 3 && paramMgr.GetArmorParam(x.result_id).armor_type == 1);
			break;
		case AlchemyMenuDefine.MainFilter.ITEM:
			switch ((BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)m_currentFilter.subFilterIndex)
			{
			case BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_NONE:
				ShowRecepiList((RecipeParam x) => x.recipe_type == 1);
				break;
			default:
				ShowRecepiList((RecipeParam x) => x.recipe_type == 1 && paramMgr.GetItemParam(x.result_id).item_type == m_currentFilter.subFilterIndex);
				break;
			}
			break;
		case AlchemyMenuDefine.MainFilter.WEAPON:
			switch ((WEAPON_TYPE)m_currentFilter.subFilterIndex)
			{
			case WEAPON_TYPE.WEAPON_TYPE_NONE:
				ShowRecepiList((RecipeParam x) => x.recipe_type == 2);
				break;
			default:
				ShowRecepiList((RecipeParam x) => x.recipe_type == 2 && paramMgr.GetWeaponParam(x.result_id).weapon_type == m_currentFilter.subFilterIndex);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Each frame it builds at most one missing icon among the active wrappers
	/// (GetComponentsInChildren skips inactive ones), so filtered-out recipes are not generated. It
	/// ends once every shown wrapper has an icon.
	/// </summary>
	private IEnumerator _GenerateObjectRoutine()
	{
		while (true)
		{
			bool isGen = false;
			MenuItemWrapper[] componentsInChildren = m_recipeGrid.GetComponentsInChildren<MenuItemWrapper>();
			foreach (MenuItemWrapper wrap in componentsInChildren)
			{
				if (!(wrap.itemObj != null))
				{
					wrap.ExecuteGen();
					isGen = true;
					break;
				}
			}
			if (isGen)
			{
				yield return null;
				continue;
			}
			break;
		}
	}
}
