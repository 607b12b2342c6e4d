/*
 * Lists the player's skill tickets that can go into one skill slot of an element, lets the player
 * pick one, and hands the choice to a confirmation window. Show loads the prefab, and Initialize
 * must be called next with the parent, the element and the slot index. Initialize filters the
 * parent's owned items by category, skill_type, weapon type and whether the element already has
 * that skill, and adds a row for each survivor through AddTitle. Clicking a row stores the ticket
 * and enables the fix button. The fix button closes this window and opens the confirm window with
 * the stored element, ticket and index.
 */
using System.Collections.Generic;
using UnityEngine;

// スキル付け替え選択画面
public class BelongingsSkillChangeWindow : SubMenuWindow
{
    /////////////////////////////////////////////////////////////////
    // メンバ変数
    // 選択済み付け替え表示ラベル
    [SerializeField] private UILabel m_lblSelectedTitle	= null;
    // 付け替えボタン
    [SerializeField] private MhtbButton m_btnFix		= null;
    // 付け替え候補リスト
    [SerializeField] private GameObject m_titleList		= null;
    // スクロールビュー
    [SerializeField] private UIScrollView m_scrollview	= null;

	// 親
	private BaseMonoBehaviour m_parent = null;
	// 元玩具
	private BelongingsElementData m_element = null;
	// スキル位置
	private int m_skillIndex = 0;
	// 現在選択中の付け替えチケット
	private BelongingsMenuDefines.SKILL_TICKET_ITEM m_currentTicket;
	/////////////////////////////////////////////////////////////////
	#region Singleton的メソッド
	// スキル付け替え選択画面の表示.
	public static BelongingsSkillChangeWindow Show() {
		string path = "Scene/Belongings/BelongingsSkillChangeWindow";
		// The returned component is not yet usable; Initialize supplies the parent, element and
		// slot that the callbacks later read.
		GameObject window = SubMenuBase.ShowWindow(path, null);
			
		// SKILLChangeWindow単体を返します.
		return window.GetComponent<BelongingsSkillChangeWindow>();
	}
	#endregion
	
	/////////////////////////////////////////////////////////////////
	#region メソッド
	// 初期化処理
	public void Initialize(BaseMonoBehaviour parent, BelongingsElementData element, int skillIndex)
	{
		// Used to look up each owned item's skill_type and weapon_type during filtering.
		ParameterManager param = GameManager.GetInstance().GetParamManager();

		// 親の保管
		m_parent = parent;
		// 元玩具のデータ
		m_element = element;
		// 付け替えるスキルの位置
		m_skillIndex = skillIndex;

		// キャラクター情報から来ているかどうか
		if(m_parent is CharaMenuComponent) {
			// 背景パネルを表示する
			GameObject background = base.gameObject.transform.FindDeep("Background").gameObject;
			// The background is only turned on when opened from the character menu; otherwise it
			// keeps its prefab state.
			background.SetActive(true);
			// ガワを作ることで、CharaMenuComponent側で背景をクリックした時のイベントを止める
			UITexture texture = background.GetComponent<UITexture>();
			// An alpha of 0.01 keeps the texture practically invisible while it still exists as a
			// covering surface.
			texture.alpha = 0.01f;

			BoxCollider collider = base.gameObject.AddComponent<BoxCollider>();
			// The collider spans 2002 by 1146 so clicks land on this window instead of passing
			// through to the character menu.
			collider.size = new Vector3(2002, 1146, 0);

			UIPanel panel = base.gameObject.GetComponent<UIPanel>();
			// Depth 23 for the window and 24 for the scroll view keep the list drawn above the
			// window's own panel.
			panel.depth = 23;

			// スクロールビューの階層を上げる
			UIScrollView view = base.GetComponentInChildren<UIScrollView>();
			UIPanel scroll_panel = view.gameObject.GetComponent<UIPanel>();
			scroll_panel.depth = 24;
		} 

		//付け替えボタン.
		EventDelegate.Add(m_btnFix.onClick, OnClickFix);
		// The window starts with no selection: an empty label and a disabled button until
		// OnClickListItem runs.
		m_lblSelectedTitle.text = string.Empty;
		m_btnFix.isEnabled = false;

		// プレイヤーの所持エレメント一覧リストを取得する
		List<BelongingsElementData> element_list = null;
		// 付け替えウィンドウによって、所持アイテムのロード対象を変更する
		if(m_parent is BelongingsMenuComponent)
		{
			// The source list depends on the parent's type, since each parent exposes its items
			// through a different method.
			element_list = (m_parent as BelongingsMenuComponent).GetElementArray();
		}
		else if(m_parent is CharaMenuComponent)
		{
			element_list = (m_parent as CharaMenuComponent).GetItemElementArray();
		}
		foreach(var item in element_list)
		{
			// Only element-category entries with a known item parameter can become candidates.
			if(item.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT)
			{
				var cur_param = param.GetItemParam(item.itemId);
				if(cur_param != null)
				{
					// skill_type 1 is weapon-restricted: it passes when the item's weapon_type is
					// 0 or equals the element's weapon type. skill_type 2 skips that test, and any
					// other skill_type is never listed.
					if(cur_param.skill_type == 1)
					{
						// 武器の種類で判定
						if(cur_param.weapon_type == 0 || 
						(((int)m_element.weapon_type) == cur_param.weapon_type))
						{
							bool isEquip = false;
							// A ticket whose item id already appears as a skill id on the element
							// is skipped, so an equipped skill is not offered again.
							foreach(var skill in m_element.skillInfoArray)
							{
								if(skill.skillId == item.itemId)
								{
									isEquip = true;
									break;
								}
							}

							if(isEquip == false) {
								var new_ticket = new BelongingsMenuDefines.SKILL_TICKET_ITEM();
								new_ticket.ticketName = item.name;
								new_ticket.itemId = item.itemId;
							
								// Each candidate becomes one list row.
								AddTitle(new_ticket);
							}
						}
					}
					else if(cur_param.skill_type == 2)
					{
						// 武器の種類に関係なく付け替えれる
						bool isEquip = false;
						// This is the same equipped-skill check as the skill_type 1 branch, with
						// no weapon test.
						foreach(var skill in m_element.skillInfoArray)
						{
							if(skill.skillId == item.itemId)
							{
								isEquip = true;
								break;
							}
						}

						if(isEquip == false) {
							var new_ticket = new BelongingsMenuDefines.SKILL_TICKET_ITEM();
							new_ticket.ticketName = item.name;
							new_ticket.itemId = item.itemId;
						
							AddTitle(new_ticket);
						}
					}
				}
			}
		}

	}

	// ドロップリストへタイトルを追加する
	private void AddTitle(BelongingsMenuDefines.SKILL_TICKET_ITEM ticket)
	{
		// Every call repositions the grid and resets the scroll view, so the layout stays correct
		// after each added row.
		UIGrid grid = m_titleList.GetComponentInChildren<UIGrid>();
		var item = SkillListItem.Create(ticket, OnClickListItem);
		item.transform.parent = grid.transform;
		item.transform.localScale = Vector3.one;
		grid.Reposition();

		m_scrollview.ResetPosition();
	}

	// 更新処理
	public override void Update ()
	{
		base.Update ();
	}

	// 付け替えボタンを押したときのコールバック
	private void OnClickFix()
	{
		// This window is closed before the confirm window opens; the stored element, ticket and
		// slot are passed on to it.
		CloseSelf();

		// 最終確認画面を出す
		BelongingsSkillChangeConfirmWindow confirm_window = BelongingsSkillChangeConfirmWindow.Show(m_element, m_currentTicket, m_skillIndex, m_parent);

		// ここにイベントの終了時の設定を行う
		if(m_parent is BelongingsMenuComponent)
		{
			BelongingsMenuComponent component = m_parent as BelongingsMenuComponent;
			// UpdateSellEnabled runs when the confirm window closes, so the sell state is
			// recalculated after a change. A character-menu parent gets no close callback.
			confirm_window.onClose = component.UpdateSellEnabled;
		}
	}

	// 付け替え一覧が押された時のコールバック
	private void OnClickListItem(SkillListItem item)
	{
		// Each click replaces the previous selection; m_currentTicket is what OnClickFix passes to
		// the confirm window.
		m_currentTicket = item.ticket;
		m_lblSelectedTitle.text = m_currentTicket.ticketName;
		m_btnFix.isEnabled = true;
	}

	#endregion
}
