/*
 * Confirms a received mission reward. Show opens the window prefab through ShowWindow, stores the
 * mission detail and calls Initialize. Initialize wires the confirm button to close the window and
 * adds a reward icon by reward type. It also sets the reward name with a count message appended,
 * and the mission title.
 */
using UnityEngine;

public class MissionItemConfirmWindow : SubMenuWindow
{
	[SerializeField]
	private UILabel m_lblMissionTitle;
	[SerializeField]
	private GameObject m_itemPanel;
	[SerializeField]
	private UILabel m_lblItemName;
	[SerializeField]
	private MhtbButton m_btnConfirm;

	private MissionDetailParam m_detail;

	public System.Action onClickConfirm;

	public static MissionItemConfirmWindow Show( MissionDetailParam detail )
	{
		GameObject window = ShowWindow("Scene/Mission/MissionItemConfirmWindow");
		MissionItemConfirmWindow comp = window.GetComponent<MissionItemConfirmWindow>();
		// The detail must be assigned before Initialize, which reads it.
		comp.m_detail = detail;
		comp.Initialize();
		return comp;
	}

	public void Initialize()
	{
		ParameterManager param = GameManager.GetInstance ().GetParamManager ();
		// ボタンのsetAction
		m_btnConfirm.SetAction( OnClickConfirm );
		
		MenuItemComponent c = null;
		// The reward count is formatted once and appended to the name in each reward case.
		string countMessage = param.GetMessage("IDC_TEXT_0001825", m_detail.reward_count);
		// An unknown reward type adds no icon and leaves the name label as the prefab set it.
		switch ((MissionMenuDefine.MISSION_REWARD_TYPE)m_detail.reward_type)
		{
		case MissionMenuDefine.MISSION_REWARD_TYPE.GEM:
			c = MenuItemComponent.GenerateMagicStone();
			m_lblItemName.text = param.GetMessage("IDC_TEXT_0000269")+countMessage;
			break;
		case MissionMenuDefine.MISSION_REWARD_TYPE.GOLD:
			c = MenuItemComponent.GenerateGameMoney();
			m_lblItemName.text = param.GetMessage("IDC_TEXT_0000268")+countMessage;
			break;
		case MissionMenuDefine.MISSION_REWARD_TYPE.ITEM:
			c = MenuItemComponent.GenerateByItemId(m_detail.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			ItemParam itemParam = param.GetItemParam(m_detail.item_id);
			m_lblItemName.text = itemParam.name+countMessage;
			break;
		}
		if (c != null)
		{
			c.transform.SetParent(m_itemPanel.transform);
			c.gameObject.ResetTransform();
		}
		
		
		m_lblMissionTitle.text = m_detail.title.ToString();
	}

	private void OnClickConfirm()
	{
		CloseSelf();
	}
}
