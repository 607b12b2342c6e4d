/*
 * Shows one treasure entry of a dungeon stage as a selectable icon under a stage-info parent.
 * Initialize looks up a recipe or an item parameter for the entry and builds a MenuItemComponent
 * child for it. Clicking that child runs OnClick, which fills the parent's detail panel from the
 * stored parameter. SetEmpty builds a placeholder icon with no click handler.
 */
using UnityEngine;

public class DungeonSelectItemComponent : BaseMonoBehaviour
{
	private DeungeonSelectStageInfoComponent m_parent;

	private ItemParam m_itemParam;

	private RecipeParam m_recipeParam;

	private MenuItemComponent m_menuItem;

	public static DungeonSelectItemComponent Generate()
	{
		GameObject gameObject = ResourceUtility.InstantiatePrefab("Scene/DungeonSelect/ItemElement");
		return gameObject.GetComponent<DungeonSelectItemComponent>();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		m_parent = null;
		m_itemParam = null;
		m_recipeParam = null;
		m_menuItem = null;
	}

	public void Initialize(DeungeonSelectStageInfoComponent parent, DungeonStageTreasureItemParam selectStageItemParam)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		m_parent = parent;
		// Type 7 entries treat target_id as a recipe id, and every other type treats it as an item
		// id, so the other parameter field is left null.
		if (selectStageItemParam.item_type == 7)
		{
			m_itemParam = null;
			m_recipeParam = paramManager.GetRecipeParam(selectStageItemParam.target_id);
			m_menuItem = MenuItemComponent.GenerateByRecipeParam(m_recipeParam);
		}
		else
		{
			m_itemParam = paramManager.GetItemParam(selectStageItemParam.target_id);
			m_recipeParam = null;
			m_menuItem = MenuItemComponent.GenerateByItemId(m_itemParam.id);
		}
		m_menuItem.SetViewCategory(false);
		m_menuItem.SetParent(base.gameObject);
		m_menuItem.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		m_menuItem.SetCallback(delegate
		{
			OnClick();
		});
		SetSelect(false);
	}

	public void SetEmpty()
	{
		// No parent and no parameters are set here, so only the icon is created.
		m_menuItem = MenuItemComponent.GenerateEmpty();
		m_menuItem.SetParent(base.gameObject);
		m_menuItem.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		SetSelect(false);
	}

	public void SetSelect(bool isSelect)
	{
		if (m_menuItem != null)
		{
			m_menuItem.ToggleSelect(isSelect);
		}
	}

	public void OnClick()
	{
		m_parent.DeselectItem();
		// The new state is the inverse of what IsSelected reports after the parent's DeselectItem
		// call. The same flag decides whether the detail panel is shown.
		bool isSelect = !m_menuItem.IsSelected();
		m_menuItem.ToggleSelect(isSelect);
		m_parent.SetShowItemDetail(isSelect);
		m_parent.SetShowItemDetailPos(base.transform.localPosition);
		if (m_recipeParam != null)
		{
			m_parent.UpdateItemDetailByRecipe(m_recipeParam);
		}
		else
		{
			m_parent.UpdateItemDetailByItem(m_itemParam);
		}
	}
}
