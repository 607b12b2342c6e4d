/*
 * Manages the window for choosing which items to take into a dungeon. Initialize asks the server
 * for the owned and carried lists, and each reply replaces both lists and rebuilds both grids.
 * Tapping an owned or a carried item sends the whole new carry list to the edit API; that reply
 * refreshes everything again and shows the tapped item's detail. Sort and filter come from
 * BringSortWindow through Sort, which only rebuilds the grids locally without asking the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BelongingsMenuDefines;

/// <summary>
/// 持ち込みアイテム一覧ウィンドウ
/// ダンジョン用アイテムを取得し、BringSortWindow で選んだ並びと絞り込みで表示する
/// 所持アイテムを選ぶと持ち込み枠へ入れ、持ち込み枠のアイテムを選ぶと所持へ戻す(api/dungeon_item/edit)
/// </summary>
public class BringWindow : SubMenuWindow
{
	[SerializeField]
	private UIGrid m_itemGrid;

	[SerializeField]
	private UIGrid m_bringGrid;

	[SerializeField]
	private MhtbButton m_btnSort;

	[SerializeField]
	private BringDetailComponent m_detail;

	// 情報：並び順
	private BELONGINGS_SORT m_sort = BELONGINGS_SORT.BELONGINGS_SORT_NONE;
	// 情報：絞り込み
	private BELONGINGS_ITEM_CATEGORY m_subFilter = BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_NONE;
	// 情報：所持アイテム
	private List<UserItemParam> m_userItemList = new List<UserItemParam>();
	// 情報：持ち込みアイテム(並びが持ち込み枠の順)
	private List<UserDungeonItemParam> m_userDungeonItemList = new List<UserDungeonItemParam>();

	public static BringWindow Show()
	{
		SoundManager.GetInstance().GenerateSE(SeDefine.Constants.SE_ID_SHOW_WINDOW, 0f, false);
		GameObject gameObject = SubMenuBase.ShowWindow("Scene/Bring/BringWindow", null, true);
		BringWindow window = gameObject.GetComponent<BringWindow>();
		window.Initialize();
		return window;
	}

	public void Initialize()
	{
		m_btnSort.SetAction(_OnClickSort);
		// The list arrives by callback, so the grids stay as the prefab left them until the reply
		// comes.
		_RequestList();
	}

	public BELONGINGS_SORT GetSort()
	{
		return m_sort;
	}

	public BELONGINGS_ITEM_CATEGORY GetSubFilter()
	{
		return m_subFilter;
	}

	/// <summary>
	/// 並び替え(BringSortWindow の決定から呼ばれる)
	/// </summary>
	public void Sort(BELONGINGS_SORT sort, BELONGINGS_ITEM_CATEGORY subFilter)
	{
		m_sort = sort;
		m_subFilter = subFilter;
		_UpdateList();
	}

	private void _OnClickSort()
	{
		BringSortWindow window = BringSortWindow.Show();
		window.Initialize(this);
	}

	private void _RequestList()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm form = new WWWForm();
		form.AddField("session_id", systemData.GetSessionId());
		form.AddField("master_version", systemData.GetMasterVersion());
		network.RequestConnection(BringMenuDefines.Constants.API_PATH_LIST_INFO, form, delegate(string json)
		{
			_LoadList(json);
			_UpdateList();
		});
	}

	private void _LoadList(string json)
	{
		Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		IList list = dict.Get(NetworkDefine.Constants.API_RESPONSE_USER_ITEM_LIST) as IList;
		m_userItemList = paramManager.LoadParamListByJSON<UserItemParam>(list);
		// Both lists are replaced, not merged, so the grids always show what the latest reply
		// held.
		m_userDungeonItemList = paramManager.LoadParamListByJSON<UserDungeonItemParam>(dict.Get("user_dungeon_item_list") as IList);
	}

	/// <summary>
	/// 持ち込み枠を itemIds(アイテムID、枠の順)にする。応答の一覧で表示を更新し、選んだアイテムの詳細を
	/// 選んだ一覧の場所で出す(所持なら残り数つき)
	/// </summary>
	private void _RequestEdit(List<int> itemIds, int itemId, BRING_PLACE_TYPE placeType)
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm form = new WWWForm();
		form.AddField("session_id", systemData.GetSessionId());
		form.AddField("master_version", systemData.GetMasterVersion());
		// The ids go as JSON objects with an "id" key in carry-slot order; for example ids 5 and 7
		// become [{"id":5},{"id":7}].
		form.AddField("user_dungeon_item_id_list", MiniJSON.Json.Serialize(itemIds.ConvertAll(id => new Dictionary<string, int> { { "id", id } })));
		network.RequestConnection(BringMenuDefines.Constants.API_PATH_EDIT, form, delegate(string json)
		{
			_LoadList(json);
			_UpdateList();
			// 残り数は所持に残った数(持ち込み枠へ入れた分は所持から出ている)
			UserItemParam userItem = m_userItemList.Find(x => x.item_id == itemId) ?? new UserItemParam { item_id = itemId };
			m_detail.Initialize(userItem, placeType, userItem.count);
		});
	}

	private void _UpdateList()
	{
		NGUITools.DestroyChildren(m_itemGrid.transform);
		// The detail is reset on every rebuild, including after Sort, so it stays empty until an
		// edit reply fills it again.
		m_detail.Initialize(null, BRING_PLACE_TYPE.BRING_PLACE_TYPE_BELONGINGS, 0);

		// The NONE category shows every item.
		List<UserItemParam> items = m_userItemList.FindAll(x =>
			m_subFilter == BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_NONE || x.item_type == (int)m_subFilter);
		// Any other sort value, NONE included, keeps the order the reply gave; List.Sort is not
		// stable, so items with equal counts may change places.
		switch (m_sort)
		{
		case BELONGINGS_SORT.BELONGINGS_SORT_COUNT_MANY:
			items.Sort((a, b) => b.count.CompareTo(a.count));
			break;
		case BELONGINGS_SORT.BELONGINGS_SORT_COUNT_FEW:
			items.Sort((a, b) => a.count.CompareTo(b.count));
			break;
		}

		foreach (UserItemParam item in items)
		{
			UserItemParam userItem = item;
			MenuItemComponent menuItem = MenuItemComponent.GenerateByItemId(userItem.item_id);
			menuItem.SetParent(m_itemGrid.gameObject);
			menuItem.SetCallback(() =>
			{
				// The tapped item is appended at the end of the current carry list; no limit is
				// checked here, so the server's reply decides what is carried.
				List<int> itemIds = m_userDungeonItemList.ConvertAll(x => x.item_id);
				itemIds.Add(userItem.item_id);
				_RequestEdit(itemIds, userItem.item_id, BRING_PLACE_TYPE.BRING_PLACE_TYPE_BELONGINGS);
			});
		}
		m_itemGrid.Reposition();

		NGUITools.DestroyChildren(m_bringGrid.transform);
		foreach (UserDungeonItemParam item in m_userDungeonItemList)
		{
			UserDungeonItemParam dungeonItem = item;
			MenuItemComponent menuItem = MenuItemComponent.GenerateByItemId(dungeonItem.item_id);
			menuItem.SetParent(m_bringGrid.gameObject);
			menuItem.SetCallback(() =>
			{
				// The filter drops the tapped entry itself rather than every entry with its
				// item_id, so only one copy leaves the carry list.
				List<int> itemIds = m_userDungeonItemList.FindAll(x => x != dungeonItem).ConvertAll(x => x.item_id);
				_RequestEdit(itemIds, dungeonItem.item_id, BRING_PLACE_TYPE.BRING_PLACE_TYPE_BRING);
			});
		}
		m_bringGrid.Reposition();
	}
}
