/*
 * Shows one mission row and claims its reward. CreateInstance instantiates the row prefab, stores
 * the user progress and mission detail, then fills titles, the progress count, the status stamp
 * and a reward icon chosen by reward type. The accept button plays a sound and posts the claim.
 * The response updates the magic stone total on the MainMenuScene and opens
 * MissionItemConfirmWindow, whose onClose is set to this row's onReceived callback.
 */
using UnityEngine;
using System.Collections;

public class MissionItemCompornent : BaseMonoBehaviour
{
	[SerializeField]
	private UISprite m_line;
	[SerializeField]
	private UISprite m_frame;
	[SerializeField]
	private UISprite m_stamp;
	[SerializeField]
	private UILabel m_lblTitle;
	[SerializeField]
	private UILabel m_lblAcquisitionDate;
	[SerializeField]
	private UILabel m_lblValidDate;
	[SerializeField]
	private UILabel m_lblCount;
	[SerializeField]
	private UILabel m_lblItemName;
	[SerializeField]
	private GameObject m_itemPanel;
	[SerializeField]
	private MhtbButton m_acceptBtn;
	public System.Action onReceived;

	private UserMissionDetailParam m_userMission;
	private MissionDetailParam m_detail;

	public static MissionItemCompornent CreateInstance( UserMissionDetailParam userMission, MissionParam mission, MissionDetailParam detail )
	{
		GameObject obj = ResourceUtility.InstantiatePrefab("Scene/Mission/MissionListItem");
		MissionItemCompornent comp = GameObjectUtility.SafeGetComponent<MissionItemCompornent>(obj);
		// Both fields must be set before _Initialize, which reads them.
		comp.m_userMission = userMission;
		comp.m_detail = detail; 
		comp._Initialize();

		return comp;
	}

	private void _Initialize()
	{
		ParameterManager param = GameManager.GetInstance().GetParamManager();
		m_lblTitle.text = m_detail.title.ToString();
		m_lblCount.text = string.Format("×{0}", m_detail.reward_count);
		// This default name is kept for GEM rewards; the GOLD and ITEM cases below overwrite it.
		m_lblItemName.text = param.GetMessage("IDC_TEXT_0000269");
		// Shows progress as user count over required count; for example, 3 and 10 give "3/10".
		m_lblValidDate.text = string.Format("{0}/{1}", m_userMission.count, m_detail.count);
		m_lblAcquisitionDate.text = param.GetMessage("IDC_TEXT_0001345");
		// Status ON hides the stamp and disables accept. CLEAR shows the stamp and enables accept.
		// Any other value shows the stamp, disables accept and swaps the row and frame sprites.
		if (m_userMission.status == (int)MissionMenuDefine.MISSION_STATE.MISSION_STATE_ON)
		{
			m_stamp.alpha = 0;
			m_acceptBtn.isEnabled = false;
		}
		else if (m_userMission.status == (int)MissionMenuDefine.MISSION_STATE.MISSION_STATE_CLEAR)
		{
			m_stamp.alpha = 1;
			m_acceptBtn.isEnabled = true;
		}
		else
		{
			m_stamp.alpha = 1;
			m_acceptBtn.isEnabled = false;
			m_line.spriteName = "cmn_listbg_neg";
			m_frame.spriteName = "cmn_subwindow_01";
		}

		MenuItemComponent c = null;
		// A reward type outside these three cases leaves c null, so no icon is added.
		switch ((MissionMenuDefine.MISSION_REWARD_TYPE)m_detail.reward_type)
		{
		case MissionMenuDefine.MISSION_REWARD_TYPE.GEM:
			c = MenuItemComponent.GenerateMagicStone();
			break;
		case MissionMenuDefine.MISSION_REWARD_TYPE.GOLD:
			c = MenuItemComponent.GenerateGameMoney();
			m_lblItemName.text = param.GetMessage("IDC_TEXT_0000268");
			break;
		case MissionMenuDefine.MISSION_REWARD_TYPE.ITEM:
			c = MenuItemComponent.GenerateByItemId(m_detail.item_id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			ItemParam itemParam = param.GetItemParam(m_detail.item_id);
			m_lblItemName.text = itemParam.name;
			break;
		}
        if (c != null)
        {
            c.transform.SetParent(m_itemPanel.transform);
            c.gameObject.ResetTransform();
        }

		// 受け取りボタン
		m_acceptBtn.SetAction( OnClickAccept );
	}
	
	// 報酬受け取り処理
	private void OnClickAccept()
	{
		SoundManager sndM = GameManager.GetInstance().GetSoundManager();
		sndM.GenerateSE( 201 );
		
		RequestReceiveReward();
	}
	
	private void RequestReceiveReward()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		
		WWWForm form = new WWWForm();
		form.AddField( "session_id", systemData.GetSessionId() );
		form.AddField( "master_version", systemData.GetMasterVersion() );
		
		form.AddField( "mission_detail_id", m_detail.id );
		
		// The session, master version and mission detail id identify the claim; the reply string
		// goes to _LoadByJson.
		network.RequestConnection( "api/mission/receive_reward", form, new System.Action<string>(_LoadByJson ) );
	}
	
	private void _LoadByJson(string json)
	{
		ParameterManager param = GameManager.GetInstance().GetParamManager();

		// Only "user_magic_stone" is read from the reply. The current scene is cast to
		// MainMenuScene to push the new total.
		var dic = MiniJSON.Json.Deserialize(json) as global::System.Collections.Generic.IDictionary<string, object>;
		//user_magic_stone
		var magicDic = dic.Get("user_magic_stone") as global::System.Collections.IDictionary;
		var magicStone = param.LoadParamByJSON<UserMagicStoneParam>(magicDic);

		var scene = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		scene.UpdateUserParam(magicStone);

		var win = MissionItemConfirmWindow.Show(m_detail);
		// The row's callback fires when the confirm window closes. Accept is disabled so this row
		// cannot post the claim again.
		win.onClose = onReceived;
		m_acceptBtn.isEnabled = false;
	}

}
