/*
 * Shows the description and treasure contents of the stage the parent menu has selected, and turns
 * its decide button into a move to party setup in dungeon mode. Initialize must run first: it
 * stores the parent that ReloadView and OnClickDecide read, and it wires the buttons. The
 * "DungeonInfo" and "ItemInfo" children act as two overlays, and every handler here leaves at most
 * one of them showing. Most paths also clear item selection through DeselectItem. The public
 * item-detail methods only write the overlay label and arrow position from what their callers pass
 * in.
 */
using UnityEngine;

using UIUtilities;
using EffectUtilitys;
using GameDefines;
using MenuDefine;

public class DeungeonSelectStageInfoComponent : BaseMonoBehaviour
{
#region SerializeFields

	[SerializeField] private UILabel m_dungeonInfoLabel;
	[SerializeField] private UIGrid m_itemGrid;
	[SerializeField] private GameObject m_itemInfo;
	[SerializeField] private GameObject m_itemArrow;
	[SerializeField] private MhtbButton m_detail;
	[SerializeField] private MhtbButton m_decide;
#endregion // SerializeFields

#region variables

	/// <summary>
	/// Parent menu that supplies the stage, treasure, user and dungeon params; it is null until
	/// Initialize stores it.
	/// </summary>
	private DungeonSelectMenuComponent	m_parent;

#endregion // variables

	//-------------------------------------------------------------------------
	/**
	* @brief	デストラクタ
	*/
	//-------------------------------------------------------------------------
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_dungeonInfoLabel = null;
		m_itemGrid = null;
		m_itemInfo = null;
		m_itemArrow = null;
		m_detail = null;
		m_decide = null;

		m_parent = null;
	}

#region public methods

	//-------------------------------------------------------------------------
	// 初期化
	//-------------------------------------------------------------------------
	public void Initialize(DungeonSelectMenuComponent parent)
	{
		m_parent = parent;

		m_detail.SetAction(OnClickDetail);
		m_decide.SetAction(OnClickDecide);
		
		// Both overlays start hidden.
		UIUtility.SetActive(this.gameObject, "DungeonInfo", false);
		UIUtility.SetActive(this.gameObject, "ItemInfo", false);

		// Clicking the item overlay itself closes it and clears any selection.
		UIUtility.SetButtonAction(m_itemInfo, OnClickItemInfo);
	}

	//-------------------------------------------------------------------------
	// ダンジョン表示
	//-------------------------------------------------------------------------
	public void SetActive(bool isActive)
	{
		// Every call, including hiding, resets both overlays and item selection, so a reopened
		// panel starts on the plain view; only activation rebuilds the contents.
		this.gameObject.SetActive(isActive);
		DeselectItem();
		UIUtility.SetActive(this.gameObject, "DungeonInfo", false);
		UIUtility.SetActive(this.gameObject, "ItemInfo", false);

		if (isActive) {
			ReloadView();
		}
	}

	//-------------------------------------------------------------------------
	// 情報のリロード
	//-------------------------------------------------------------------------
	private void ReloadView()
	{
		// Without a parent there is no stage to read, so whatever was shown before stays.
		if (null == m_parent) {
			return;
		}

		var param = m_parent.GetCurrentDungeonStageParam();

		// ダンジョンの説明文
		m_dungeonInfoLabel.text = param.detail;

		// 宝箱の中身
		m_itemGrid.Clear();

		// Keeps only treasure entries whose group id matches the stage's group, then orders them
		// by display_order ascending; for example, orders 3, 1, 2 become 1, 2, 3.
		var itemParamList = m_parent.GetDungeonStageTreasureItemParamList();
		var dungeonStageTreasureItemParamList = itemParamList.FindAll((itemParam) =>
			{
				return itemParam.group_id == param.dungeon_stage_treasure_item_group_id;
			});
		dungeonStageTreasureItemParamList.Sort((a, b) =>
			{
				return a.display_order - b.display_order;
			});
		
		// i is shared by both loops: real items fill the first slots, then empty slots pad the
		// grid to five. With 3 treasures, i ends at 3 and two empty slots follow. With 7, all
		// seven are shown and no padding is added.
		int i = 0;
		for (; i < dungeonStageTreasureItemParamList.Count; ++i)
		{
			var itemParam = dungeonStageTreasureItemParamList[i];
			var item = DungeonSelectItemComponent.Generate();
			item.Initialize(this, itemParam);
			item.transform.SetParent(m_itemGrid.transform);
			item.gameObject.ResetTransform();
		}

		for (; i < 5; ++i)
		{
			var item = DungeonSelectItemComponent.Generate();
			item.SetEmpty();
			item.transform.SetParent(m_itemGrid.transform);
			item.gameObject.ResetTransform();
		}

		// Positions are recalculated once, after every slot has been parented to the grid.
		m_itemGrid.RefleshPosition();
	}

	//-------------------------------------------------------------------------
	// 詳細ボタン押下時の処理
	//-------------------------------------------------------------------------
	private void OnClickDetail()
	{
		// SE再生
		var soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(221, 0.0f, false);

		// Toggles the dungeon overlay while forcing the item overlay shut and clearing selection,
		// so the two overlays never show together.
		var infoActive = UIUtility.GetActive(this.gameObject, "DungeonInfo");
		UIUtility.SetActive(this.gameObject, "DungeonInfo", !infoActive);
		DeselectItem();
		UIUtility.SetActive(this.gameObject, "ItemInfo", false);
	}

	//-------------------------------------------------------------------------
	// ダンジョンを決定するボタン押下時の処理
	//-------------------------------------------------------------------------
	private void OnClickDecide()
	{

		// パーティ編成に移動
		var tutorialWindow = TutorialWindow.GetInstance();
		// The tutorial window may be absent; when it exists, its child group is cleared before the
		// scene change.
		if (tutorialWindow != null)
		{
			tutorialWindow.CallClearChildGroup();
		}

		// The user's record for this stage and the owning dungeon are both looked up from the
		// stage's ids, then all three are handed to the party scene.
		var dungeonStageParam = m_parent.GetCurrentDungeonStageParam();
		var userDungeonStageParam = m_parent.GetUserDungeonStageParam(dungeonStageParam.id);

		PartyMenuComponent.ChangeScene(
			PartyAttribute.DISP_MODE.DUNGEON,
			m_parent.GetDungeonParam(dungeonStageParam.dungeon_id),
			dungeonStageParam,
			userDungeonStageParam);
	}

	//-------------------------------------------------------------------------
	// アイテム情報を表示
	//-------------------------------------------------------------------------
	public void SetShowItemDetail(bool isShow)
	{
		// Showing or hiding the item overlay always hides the dungeon overlay.
		UIUtility.SetActive(this.gameObject, "ItemInfo", isShow);
		UIUtility.SetActive(this.gameObject, "DungeonInfo", false);
	}

	//-------------------------------------------------------------------------
	// アイテム情報を表示する位置
	//-------------------------------------------------------------------------
	public void SetShowItemDetailPos(Vector3 pos)
	{
		// Only the arrow's x moves, offset 365 left of the given x; y and z are kept. A pos.x of
		// 500 puts the arrow at x 135.
		m_itemArrow.transform.localPosition = new Vector3(pos.x-365, m_itemArrow.transform.localPosition.y, m_itemArrow.transform.localPosition.z);
	}

	//-------------------------------------------------------------------------
	// アイテム欄クリック時の処理
	//-------------------------------------------------------------------------
	public void OnClickItemInfo()
	{
		UIUtility.SetActive(this.gameObject, "DungeonInfo", false);
		DeselectItem();
		UIUtility.SetActive(this.gameObject, "ItemInfo", false);
	}

	//-------------------------------------------------------------------------
	// アイテム選択の解除
	//-------------------------------------------------------------------------
	public void DeselectItem()
	{
		// Passing true includes inactive children, so hidden slots are deselected too.
		var items = m_itemGrid.GetComponentsInChildren<DungeonSelectItemComponent>(true);
		foreach (var item in items)
		{
			item.SetSelect(false);
		}
	}

	//-------------------------------------------------------------------------
	// アイテム情報の更新
	//-------------------------------------------------------------------------
	public void UpdateItemDetailByItem(ItemParam itemParam)
	{
		// The item overlay label shows the name, then a line break, then the text.
		UIUtility.SetLabel(m_itemInfo.gameObject, "Label", itemParam.name + "\n" + itemParam.text);
	}

	//-------------------------------------------------------------------------
	// アイテム情報の更新
	//-------------------------------------------------------------------------
	public void UpdateItemDetailByRecipe(RecipeParam recipeParam)
	{
		var paramManager = GameManager.GetInstance().GetParamManager();
		string resultName = string.Empty;
		// Picks the param table by recipe type to find the name of what the recipe produces. Any
		// other type leaves resultName empty, and the message is then built with an empty name.
		switch((RECIPE_TYPE)recipeParam.recipe_type)
		{
			case RECIPE_TYPE.ARMOR:
			{
				var param = paramManager.GetArmorParam(recipeParam.result_id);
				resultName = param.name;
			}
			break;
				
			case RECIPE_TYPE.WEAPON:
			{
				var param = paramManager.GetWeaponParam(recipeParam.result_id);
				resultName = param.name;
			}
			break;

			case RECIPE_TYPE.ITEM:
			{
				var param = paramManager.GetItemParam(recipeParam.result_id);
				resultName = param.name;
			}
			break;
		}

		// The result name is inserted into the message text identified by this key.
		UIUtility.SetLabel(m_itemInfo.gameObject, "Label", paramManager.GetMessage("IDC_TEXT_0002010", resultName));
	}

	public MhtbButton GetDecide() { return m_decide; }
	public MhtbButton GetDatail() { return m_detail; }

	public UIGrid GetItemGrid() { return m_itemGrid; }
#endregion // public methods
}
