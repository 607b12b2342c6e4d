/**
 * @file    RewardItemComponent.cs
 * @brief   報酬アイテムコンポーネント.
 */

using UnityEngine;

/// <summary>
/// Popup showing one dungeon stage reward: Show builds it from a prefab, and Initialize fills the
/// icon, name and description according to the reward's type.
/// </summary>
public class RewardItemComponent : BaseWindow
{
	[SerializeField]
	private UIPanel		m_itemPanel;		// アイテム画像表示領域.
	[SerializeField]
	private UILabel		m_itemName;			// アイテム名表示用テキスト.
	[SerializeField]
	private UILabel		m_itemText;			// アイテム説明文表示用テキスト.

	/// <summary>
	/// Show assigns this before calling Initialize, which reads it; any other caller of Initialize
	/// must set it first.
	/// </summary>
	public DungeonStageRewardRateParam param { private get; set; }

	/**
	 * 生成して表示する.
	 */
	public static RewardItemComponent Show(DungeonStageRewardRateParam param)
	{
		string prefabName = "UI/StageClear/RewardItem";

		GameObject obj = ResourceUtility.InstantiatePrefab(prefabName, true);
		// Places the popup at depth -1.5 inside its parent.
		obj.transform.localPosition = new Vector3(0f, 0f, -1.5f);
		RewardItemComponent component = obj.GetComponent<RewardItemComponent>();

		component.param = param;
		component.Initialize();

		return component;
	}

	/**
	 * 初期化する.
	 */
	public void Initialize()
	{
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();

		// アイテム情報を表示する.

		DungeonMapDefine.TREASURE_ITEM_TYPE itemType = (DungeonMapDefine.TREASURE_ITEM_TYPE)this.param.treasure_item_type;
		// For each item kind, the icon and texts are filled only when the matching parameter
		// record exists; a missing record leaves the labels untouched and logs nothing.
		switch (itemType)
		{
		case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_WEAPON:		// 武器.
			{
				WeaponParam weaponParam = paramMgr.GetWeaponParam(this.param.weapon_id);
				
				if (weaponParam != null)
				{
					MenuItemComponent menuItemComponent = MenuItemComponent.GenerateByWeaponId(weaponParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
					menuItemComponent.SetParent(m_itemPanel.gameObject);

					m_itemName.text = weaponParam.name;
					m_itemText.text = weaponParam.text;
				}
			}
			break;

		case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ARMOR:		// 防具.
			{
				ArmorParam armorParam = paramMgr.GetArmorParam(this.param.armor_id);

				if (armorParam != null)
				{
					MenuItemComponent menuItemComponent = MenuItemComponent.GenerateByArmorId(armorParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
					menuItemComponent.SetParent(m_itemPanel.gameObject);

					m_itemName.text = armorParam.name;
					m_itemText.text = armorParam.text;
				}
			}
			break;

		case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ITEM:		// アイテム.
		// Spirit stones share the item lookup and icon path.
		case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_STONE:		// 精霊石.
			{
				ItemParam itemParam = paramMgr.GetItemParam(this.param.item_id);

				if (itemParam != null)
				{
					MenuItemComponent menuItemComponent = MenuItemComponent.GenerateByItemId(itemParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
					menuItemComponent.SetParent(m_itemPanel.gameObject);

					m_itemName.text = itemParam.name;
					m_itemText.text = itemParam.text;
				}
			}
			break;

		case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_RECIPE:		// 料理.
			{
				// Recipes are looked up by item_id, not by a separate recipe field.
				RecipeParam recipeParam = paramMgr.GetRecipeParam(this.param.item_id);

				if (recipeParam != null)
				{
					MenuItemComponent menuItemComponent = MenuItemComponent.GenerateByRecipeParam(recipeParam);
					menuItemComponent.SetParent(m_itemPanel.gameObject);

					// The recipe name fills both labels, since no description text is read for
					// recipes.
					string name = RecipeUtility.GetRecipeName(recipeParam);
					m_itemName.text = name;
					m_itemText.text = name;
				}
			}
			break;

		case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_MONEY:		// お金.
			{
				// Money shows the count followed by a localized message string and gets no icon.
				m_itemName.text = this.param.count + paramMgr.GetMessage("IDC_TEXT_0000268");
				m_itemText.text = string.Empty;
			}
			break;
		default:
			// Unknown types only log an error; the popup is still returned, with its labels as
			// they were.
			DebugLog.LogError("取得アイテムが存在しない種別です。:" + this.param.treasure_item_type);
			break;
		}
	}

	/**
	 * コンポーネントを削除する.
	 */
	public void Destroy()
	{
		NGUITools.Destroy(this.gameObject);

		this.OnDestroy();
	}
}
