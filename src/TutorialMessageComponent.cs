/*
 * Tutorial message popup. Generate instantiates the prefab and initializes it, and the text is the
 * message looked up by its key. When isClick is true, the button closes the popup and then runs
 * the callback; otherwise the button is disabled. The four-argument Initialize has an empty body.
 */
using UnityEngine;

public class TutorialMessageComponent : MonoBehaviour
{
	[SerializeField]
	UISprite				m_windowSprite; // チュートリアル枠用
	[SerializeField]
	UILabel					m_messageLabel;	// チュートリアルメッセージ用
	[SerializeField]
	MhtbButton				m_btn = null;
	[SerializeField]
	GameObject				m_guri;

	System.Action			m_closeCallBack;

	/*
	 * @brief	生成
	 */
	public static TutorialMessageComponent Generate(string msgKey, System.Action action, bool isClick)
	{
		GameObject pref = ResourceUtility.InstantiatePrefab("Scene/Tutorial/TutorialMessage");
		TutorialMessageComponent comp = pref.GetComponent<TutorialMessageComponent>();
		comp.Initialize(msgKey, action, isClick);
		return comp;
	}

	/*
	 * @brief	初期化
	 */
	public void Initialize(string msgKey, System.Action action, bool isClick)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		string msg = paramManager.GetMessage(msgKey);
		// A null or empty lookup shows the key itself in the label.
		m_messageLabel.text = !string.IsNullOrEmpty( msg ) ? msg : msgKey;
		m_closeCallBack = action;
		if (isClick)
		{
			m_btn.SetAction(_OnClose);
		}
		else
		{
			m_btn.isEnabled = false;
		}
	}

	/*
	 * @brief	初期化
	 */
	public void Initialize(GameDefines.TUTORIAL_MESSAGE_TYPE type, string key, System.Action action, bool isGuri)
	{
	}


	private void _OnClose()
	{
		// Unity destroys the object at the end of the frame, so the callback still runs after
		// Destroy is called here.
		GameObject.Destroy(this.gameObject);
		if (m_closeCallBack != null)
		{
			m_closeCallBack();
		}
	}
}
