using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BelongingsMenuDefines;

/// <summary>
/// 持ち込みアイテム一覧ウィンドウ
/// ダンジョン用アイテムを取得し、BringSortWindow で選んだ並びと絞り込みで表示する
/// </summary>
public class BringWindow : SubMenuWindow
{
	[SerializeField]
	private UIGrid m_itemGrid;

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

	public static BringWindow Show()
	{
		SoundManager.GetInstance().GenerateSE(222, 0f, false);
		GameObject gameObject = SubMenuBase.ShowWindow("Scene/Bring/BringWindow", null, true);
		BringWindow window = gameObject.GetComponent<BringWindow>();
		window.Initialize();
		return window;
	}

	public void Initialize()
	{
		m_btnSort.SetAction(_OnClickSort);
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
			Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
			ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
			IList list = dict.Get(NetworkDefine.Constants.API_RESPONSE_USER_ITEM_LIST) as IList;
			m_userItemList = paramManager.LoadParamListByJSON<UserItemParam>(list);
			_UpdateList();
		});
	}

	private void _UpdateList()
	{
		NGUITools.DestroyChildren(m_itemGrid.transform);
		m_detail.Initialize(null, BRING_PLACE_TYPE.BRING_PLACE_TYPE_BELONGINGS, 0);

		// The NONE category shows every item.
		List<UserItemParam> items = m_userItemList.FindAll(x =>
			m_subFilter == BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_NONE || x.item_type == (int)m_subFilter);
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
				m_detail.Initialize(userItem, BRING_PLACE_TYPE.BRING_PLACE_TYPE_BELONGINGS, userItem.count);
			});
		}
		m_itemGrid.Reposition();
	}
}
