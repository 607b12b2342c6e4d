using UnityEngine;
using System;
using UIUtilities;

public class SignInWindow : BaseMonoBehaviour
{
	[SerializeField]
	private GameObject m_btnLogin;

	[SerializeField]
	private GameObject m_btnSignUp;

	[SerializeField]
	private UIInput m_inputId;

	[SerializeField]
	private UIInput m_inputPassword;

	public Action<EventArgs> onClickLogin{ private get; set; }
	public Action<EventArgs> onClickSignUp{ private get; set; }

	public class EventArgs
	{
		public string id;
		public string password;
	}

	public static SignInWindow Show()
	{
		var obj = WindowManager.GetInstance().ShowWindow("Scene/Title/SignInWindow");
		var window = obj.SafeGetComponent<SignInWindow>();
		window.Initialize();

		return window;
	}

	public void Initialize()
	{
		UIUtility.SetButtonActionInChildren(m_btnLogin, () =>
		{
			OnClickLogin();
		});
		UIUtility.SetButtonActionInChildren(m_btnSignUp, () =>
		{
			OnClickSignUp();
		});

		if (GameManager.GetInstance().GetSceneManager().GetScene() is TitleScene)
		{
			TitleScene ts = (TitleScene)GameManager.GetInstance().GetSceneManager().GetScene();
			ts.SetScreenTouchCollider(false);
		}
	}

	private void OnClickLogin()
	{
		if(string.IsNullOrEmpty(m_inputId.value))
		{
			WindowUtility.GenerateWindow ("IDを入力してください。", "OK");
			return;
		}

		if(string.IsNullOrEmpty(m_inputPassword.value))
		{
			WindowUtility.GenerateWindow ("パスワードを入力してください。", "OK");
			return;
		}

		if(m_inputPassword.value.Length<6)
		{
			WindowUtility.GenerateWindow ("パスワードは6文字以上です。", "OK");
			return;
		}

		//---禁則文字列チェック
		if(MahotobiUtility.IsContainsInputTaboo(m_inputId.value) == true)
		{
			WindowUtility.GenerateWindow ("「ID」に使用できない文字が含まれています", "OK");
			return;
		}
		if(MahotobiUtility.IsContainsInputTaboo(m_inputPassword.value) == true)
		{
			WindowUtility.GenerateWindow ("「パスワード」に使用できない文字が含まれています", "OK");
			return;
		}

		ActionUtility.Call (onClickLogin, MakeEventArgs());
	}
	private void OnClickSignUp()
	{
		ActionUtility.Call (onClickSignUp, MakeEventArgs());
	}
		
	private EventArgs MakeEventArgs()
	{
		return new EventArgs()
		{
			id = m_inputId.value,
			password = m_inputPassword.value
		};
	}
}
