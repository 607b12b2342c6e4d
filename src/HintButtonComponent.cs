/*
 * Button that opens the hint window for its hint type. SetHintType changes that type and hides the
 * button when the type is NONE or has no hint data.
 */
using UnityEngine;

public class HintButtonComponent : MonoBehaviour
{
	[SerializeField]
	private MenuDefine.HINT_TYPE m_key = MenuDefine.HINT_TYPE.HINT_TYPE_DUNGEON;

	public void OnClick()
	{
		//SE.
		SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();
		soundMgr.GenerateSE(221, 0f, false);

		//パラメータ.
		ParameterManager param = GameManager.GetInstance().GetParamManager();
		// The hint type is cast to int and used as the hint id; the window opens with no close
		// callback.
		HintParam data = param.GetHintParam((int)m_key);

		HintDetailWindow.Show(data, null);
	}

	public void SetHintType(MenuDefine.HINT_TYPE hintType)
	{
		m_key = hintType;

		ParameterManager param = GameManager.GetInstance().GetParamManager();
		HintParam data = param.GetHintParam((int)m_key);

		gameObject.SetActive(data != null && MenuDefine.HINT_TYPE.HINT_TYPE_NONE != m_key );
	}
}
