/*
 * A sub-menu window that lists either hero pictures or wallpapers for the player to pick from.
 * Show opens the window prefab and sets the select type, the response data and the current id on
 * its component. Start, which runs after Show returns, uses these to choose the title and build
 * the list. The list items come from TexChangeWindow's response data, and the entry matching the
 * current id is framed. Picking an item moves the frame to it, closes the window and passes the
 * item to onSelectListItem.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using MenuDefine;

/// <summary>
/// テクスチャ変更リストウィンドウ
/// </summary>
public class TexChangeListWindow : SubMenuWindow
{
	/// <summary>
	/// 一覧用リスト
	/// </summary>
	public UIScrollView m_scroll;
	/// <summary>
	/// 一覧用グリッド
	/// </summary>
	public UIGrid m_grid;
	/// <summary>
	/// 選択タイプ
	/// </summary>
	public TexChangeWindowDefine.SELECT_TYPE m_selectType = TexChangeWindowDefine.SELECT_TYPE.CHARACTER;
	/// <summary>
	/// アイテムプレハブ
	/// </summary>
	private UnityEngine.Object m_resource = null;
	/// <summary>
	/// 選択 
	/// </summary>
	public Action<TexChangeListItem> onSelectListItem;
	/// <summary>
	/// チェック一覧
	/// </summary>
	private List<GameObject> m_checkList = new List<GameObject>();
	/// <summary>
	/// 選択中のidを格納
	/// </summary>
	private int m_selectedId = 0;
	/// <summary>
	/// 通信結果のデータ
	/// </summary>
	private TexChangeWindowDefine.ResponseData m_response = new TexChangeWindowDefine.ResponseData();

	/// <summary>
	/// ウィンドウオブジェクト作成
	/// </summary>
	public static TexChangeListWindow Show(TexChangeWindowDefine.ResponseData response, int selectedId,
																						TexChangeWindowDefine.SELECT_TYPE selectType = TexChangeWindowDefine.SELECT_TYPE.CHARACTER)
	{
		string path = "Scene/Option/TexChangeListWindow";
		var window = SubMenuBase.ShowWindow(path);
		var component = window.GetComponent<TexChangeListWindow>();

		// These fields must be set before Start, because Start reads them to choose the title and
		// build the list.
		if (component != null) {
			component.m_selectType	= selectType;
			component.m_response		= response;
			component.m_selectedId	= selectedId;
		}

		return component;
	}

	/// <summary>
	/// スタート
	/// </summary>
	public override void Start()
	{
		base.Start();

		if (m_resource == null) {
			m_resource = Resources.Load("Scene/Option/TexChangeItem");
		}

		string title = string.Empty;

		// A select type other than these two leaves the title empty.
		switch(m_selectType) {
			case TexChangeWindowDefine.SELECT_TYPE.CHARACTER:
				title = "IDC_TEXT_0001974";
				break;
			case TexChangeWindowDefine.SELECT_TYPE.BACKGROUND:
				title = "IDC_TEXT_0001973";
				break;
		}

		SetTitle(title, HINT_TYPE.HINT_TYPE_NONE);
		_CreateScrollList();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// 一覧リスト作成
	/// </summary>
	private void _CreateScrollList()
	{

		// Every created item is parented to the grid with a reset local transform and reports
		// clicks to _OnSelectListItem. Its IconSelect child, or null if that child is missing, is
		// appended to m_checkList, so the list keeps one entry per item in creation order.
		Action<TexChangeListItem> onCreateItem = (item) =>
		{
			item.onSelect = this._OnSelectListItem;
			item.transform.parent = m_grid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localEulerAngles = Vector3.zero;
			item.transform.localScale = Vector3.one;
			Transform tr = item.transform.FindChild("TexChange/Icon/IconSelect");
			m_checkList.Add(tr != null ? tr.gameObject : null);
		};
					

		List<int> targetIds = new List<int>();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		switch (m_selectType) {
			// One item is created per distinct wallpaper id among the user's heroes, and targetIds
			// records the ids already used. For example, heroes with wallpaper ids 3, 5 and 3
			// produce items for 3 and 5 only.
			case TexChangeWindowDefine.SELECT_TYPE.BACKGROUND:
				foreach (var userHero in m_response.userHeroList) {
					HeroParam heroParam = paramManager.GetHeroParam(userHero.hero_id);
					bool add = true;
					foreach(int id in targetIds) {
						if (heroParam.wallpaper_id == id) {
							add = false;
							break;
						}
					}

					if(false == add) {
						continue;
					}

					TexChangeListItem item = TexChangeListItem.CreateInstance(m_selectType, heroParam);
					onCreateItem(item);

					// The item whose wallpaper id matches the id passed to Show starts with the
					// selection frame.
					if (heroParam.wallpaper_id == m_selectedId) {
						item.SetSelectionFrame(true);
					}
					targetIds.Add(heroParam.wallpaper_id);
				}
				break;
			case TexChangeWindowDefine.SELECT_TYPE.CHARACTER:
				// One item is created per hero picture, including the default entry that
				// TexChangeWindow inserts at index 0.
				foreach (var heroPicture in m_response.heroPictureList) {
					TexChangeListItem item = TexChangeListItem.CreateInstance(m_selectType, heroPicture, null);
					onCreateItem(item);

					if (heroPicture.id == m_selectedId) {
						item.SetSelectionFrame(true);
					}
				}
				break;
		}

		// The grid is laid out and the scroll position is reset only once all items exist, so the
		// list starts at its first entry.
		m_grid.Reposition();
		m_scroll.ResetPosition();
	}

	/// <summary>
	/// リストアイテム選択時
	/// </summary>
	private void _OnSelectListItem(TexChangeListItem selection)
	{
		SoundManager.GetInstance().GenerateSE(201);
		// The frame is cleared from every grid child before the new choice is framed, so at most
		// one item is framed.
		foreach (Transform child in m_grid.GetChildList()) {
			TexChangeListItem item = child.GetComponent<TexChangeListItem>();
			item.SetSelectionFrame(false);
		}

		selection.SetSelectionFrame(true);
		// The window is closed before the caller's handler receives the selection.
		CloseSelf();
		onSelectListItem.Call(selection);
	}
}
