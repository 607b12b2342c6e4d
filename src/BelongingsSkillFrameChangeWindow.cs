/*
 * Confirms expanding an element's skill frames at the cost of one item with id 10040. Initialize
 * shows the item's name and owned count, one icon per frame and a message. Unlocked frames show
 * their skill or an empty icon, and the remaining slots show disabled empty icons. With enough
 * items, the confirm button sends the request; otherwise a red message appears and confirm only
 * closes. The response callback reloads the parent, closes this window, computes how many frames
 * changed, and opens the finish window.
 */
using UnityEngine;
using UIUtilities;

// スキル枠拡張確認画面
public class BelongingsSkillFrameChangeWindow : SubMenuWindow
{
	/////////////////////////////////////////////////////////////////
	#region メンバ変数
	// 親
	private BelongingsMenuComponent m_parent = null;
	// 元玩具
	private BelongingsElementData m_element  = null;
	// アイコンオブジェクトたち
	[SerializeField] private GameObject[] m_iconObj = null;
	#endregion

	/////////////////////////////////////////////////////////////////
	#region メソッド
	// スキル枠拡張確認ウィンドウの表示.
	public static BelongingsSkillFrameChangeWindow Show()
	{
		string path = "Scene/Belongings/BelongingsSkillFrameChangeWindow";
		GameObject window = SubMenuBase.ShowWindow(path, null);

		// SkillFrameAmplifyWindow単体を返します.
		return window.GetComponent<BelongingsSkillFrameChangeWindow>();
	}

	// 初期化処理
	public void Initialize(BelongingsMenuComponent parent, BelongingsElementData element)
	{
		var param = GameManager.GetInstance().GetParamManager();

		// 親の保管
		m_parent = parent;
		// 元玩具のデータ
		m_element = element;

		// The same id is used both for the item's display name and for counting how many the
		// player owns.
		const int kUpgradeItemId = 10040;
		const int kRequireItemNum = 1;// 消費スキルの石の数
		string itemName = string.Empty;// アイテム名
		var _item = param.GetItemParam(kUpgradeItemId);
		if(_item != null) {
			// If the item has no parameter entry, itemName stays empty.
			itemName = _item.name;
		}
		int itemCount = 0;// 所有アイテムの数
		var userItem = parent.SearchUserItemParam(kUpgradeItemId);
		if(userItem != null) {
			ItemParam tmpParam = param.GetItemParam(userItem.item_id);
			if(tmpParam != null)
			{
				// The count is taken only when the owned item also has a parameter entry;
				// otherwise it stays 0, which leads to the not-enough branch.
				itemCount = userItem.count;
			}
		}

		// Unlocked frames get a skill icon or an empty icon, marked with their used state.
		// m_iconObj needs at least skillFrameCount entries.
		for(int i = 0; i < element.skillFrameCount; i++)
		{
			if(i < element.skillFrameCount)
			{
				MenuSkillComponent skillComponent = null;
				if(i < element.skillFrameCount)
				{
					if(element.skillInfoArray[i].skillId > 0)
					{
						skillComponent = MenuSkillComponent.GenerateByActionSkillId(element.skillInfoArray[i].skillId);
					}
					else
					{
						skillComponent = MenuSkillComponent.GenerateEmpty();
					}
					if(skillComponent != null)
					{
						skillComponent.ToggleUsed(element.skillInfoArray[i].skillIdUse);
					}
				}
				else
				{
					skillComponent = MenuSkillComponent.GenerateEmpty();
					skillComponent.ToggleAvailable(false);
				}

				// The icon goes into the matching slot and takes that slot's layer, so it renders
				// with the window.
				skillComponent.SetParent(m_iconObj[i]);
				skillComponent.gameObject.layer = m_iconObj[i].layer;
			}
		}

		// 解放できない分は枠だけ生成
		for(int i = element.skillFrameCount; i < m_iconObj.Length; i++)
		{
			MenuSkillComponent skillComponent = null;
			skillComponent = MenuSkillComponent.GenerateEmpty();
			skillComponent.ToggleAvailable(false);

			// Slots beyond the unlocked count show a disabled empty frame.
			skillComponent.SetParent(m_iconObj[i]);
			skillComponent.gameObject.layer = m_iconObj[i].layer;
		}

		// ラベルの表示
		UIUtility.SetLabel(gameObject, "Required", NumberUtility.AddComma(kRequireItemNum));
		UIUtility.SetLabel(gameObject, "Belong", 	MahotobiUtility.FormatInventoryCount(itemCount));
		// With one item required, any owned count of 1 or more enables the request.
		if(itemCount >= kRequireItemNum)
		{
			UIUtility.SetLabel(gameObject, "Message", param.GetMessage("IDC_TEXT_0001285", itemName));
			UIUtility.SetButtonAction(gameObject, "Confirm", _RequestSkillFrameChange);
			
		}
		else
		{
			UIUtility.SetLabel(gameObject, "Message", param.GetMessage("IDC_TEXT_0001286", itemName));
			UIUtility.SetLabelColor(gameObject, "Message", Color.red);
			// Without enough items, the confirm button only closes the window.
			UIUtility.SetButtonAction(gameObject, "Confirm", CloseSelf);
		}
 	}

	// スキル枠拡張のネットワークを呼び出す
	private void _RequestSkillFrameChange()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData system_data = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm form = new WWWForm();
		form.AddField("session_id", system_data.GetSessionId());
		form.AddField("master_version", system_data.GetMasterVersion());
		// The element is identified to the server by userWeaponId, alongside the session id and
		// master version from system data.
		form.AddField("user_weapon_id", m_element.userWeaponId);

		string url = null;
		url = "api/user_equipment/change_skill_frame";

		// The response JSON is passed to _SkillFrameChangeCallback.
		network.RequestConnection(url, form, _SkillFrameChangeCallback);
	}

	// ネットワークが返ってきた後のコールバック
	private void _SkillFrameChangeCallback(string json)
	{
		// 増える前の現在の解放スキル数
		int currentSkillFrameNum = m_parent.GetCurrentElement(m_element).skillFrameCount;

		// 元武器の更新(アイテム数を変更するため)
		m_parent.Reload(json);

		// ウィンドウを閉じる
		CloseSelf();

		BelongingsElementData newElement = m_parent.GetCurrentElement(m_element);
		// The frame count is read before and after Reload. For example, 3 before and 4 after gives
		// 1, which the finish window reports.
		int skillFrameAmplifyNum = newElement.skillFrameCount - currentSkillFrameNum;

		// 増えたスキル数を表示する
		var window = BelongingsSkillFrameFinishWindow.Show(newElement, skillFrameAmplifyNum);
		// Sell availability is recalculated only after the finish window closes.
		window.onClose = ()=>{
			// 装備品の売却可能計算を行う
			m_parent.UpdateSellEnabled();
		};
	}
	#endregion
}
