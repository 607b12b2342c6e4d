/*
 * One stage panel in the stage list of the dungeon selection screen. Initialize records the parent
 * menu, the stage and the user status, sets the New and Clear markers, and hooks the Frame button
 * to OnClick, which asks the parent to SelectStage. The parent's Reload then calls Select on every
 * panel to show which one is chosen.
 */
using UIUtilities;
using UnityEngine;

public class StageElementComponent : MonoBehaviour
{
	[SerializeField]
	private UISprite m_select;

	[SerializeField]
	private UISprite m_select2;

	private DungeonSelectMenuComponent m_parent;

	private DungeonStageParam m_param;

	private DungeonSelectMenuDefines.USER_STAGE_STATUS m_status;

	public void Start()
	{
	}

	public void Update()
	{
	}

	public void Initialize(DungeonSelectMenuComponent parent, DungeonStageParam stageParam, DungeonSelectMenuDefines.USER_STAGE_STATUS status)
	{
		m_parent = parent;
		m_param = stageParam;
		m_status = status;
		// CLEAR and NEW stages use m_select as their highlight and hide m_select2; every other
		// status uses m_select2 instead, and Select follows the same split.
		switch (m_status)
		{
		case DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_CLEAR:
			UIUtility.SetActive(base.gameObject, "New", false);
			UIUtility.SetActive(base.gameObject, "Clear", true);
			m_select.alpha = 1f;
			m_select2.alpha = 0f;
			break;
		case DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_NEW:
			UIUtility.SetActive(base.gameObject, "New", true);
			UIUtility.SetActive(base.gameObject, "Clear", false);
			m_select.alpha = 1f;
			m_select2.alpha = 0f;
			break;
		default:
			UIUtility.SetActive(base.gameObject, "New", false);
			UIUtility.SetActive(base.gameObject, "Clear", false);
			m_select.alpha = 0f;
			m_select2.alpha = 1f;
			break;
		}
		UIUtility.SetLabel(base.gameObject, "Title", string.Empty);
		UIUtility.SetLabel(base.gameObject, "SubTitle", stageParam.name);
		UIUtility.SetButtonAction(base.gameObject, "Frame", delegate
		{
			OnClick();
		});
	}

	public void OnClick()
	{
		m_parent.SelectStage(m_param.id);
	}

	public void Select(bool isSelect)
	{
		if (isSelect)
		{
			// Only selection plays the select sound, and Resources.UnloadUnusedAssets is
			// registered as that sound's callback.
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			SoundCtrl soundCtrl = soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT);
			soundCtrl.SetCallback(delegate
			{
				Resources.UnloadUnusedAssets();
			});
		}
		switch (m_status)
		{
		case DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_CLEAR:
			m_select.alpha = ((!isSelect) ? 0f : 1f);
			m_select2.alpha = 0f;
			break;
		case DungeonSelectMenuDefines.USER_STAGE_STATUS.USER_STAGE_STATUS_NEW:
			m_select.alpha = ((!isSelect) ? 0f : 1f);
			m_select2.alpha = 0f;
			break;
		default:
			m_select.alpha = 0f;
			m_select2.alpha = ((!isSelect) ? 0f : 1f);
			break;
		}
	}

	public DungeonStageParam GetParam()
	{
		return m_param;
	}
}
