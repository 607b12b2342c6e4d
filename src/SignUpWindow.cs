using System;
using UnityEngine;

public class SignUpWindow : BaseMonoBehaviour
{
	[SerializeField]
	private GameObject m_btnRegister;

	[SerializeField]
	private GameObject m_btnCancel;

	[SerializeField]
	private UIInput m_inputId;

	[SerializeField]
	private UIInput m_inputPassword;

	[SerializeField]
	private UIInput m_inputCheckPassword;

	[SerializeField]
	private UIInput m_inputUserName;

	public Action<SignInWindow.EventArgs > onClickRegister{ private get; set; }
	public Action<EventArgs >  onClickCancel{ private get; set; }

	public class EventArgs
	{
		public string id;
		public string password;
		public string passwordCheck;
		public string userName;
	}

	public static SignUpWindow Show()
	{
		var obj = WindowManager.GetInstance().ShowWindow("Scene/Title/SignUpWindow");
		var window = obj.SafeGetComponent<SignUpWindow>();
		window.Initialize();

		return window;
	}

	LanguageOptionDefine.LANGUAGE_TYPE m_language;
	bool m_request;

	public void Initialize()
	{
		MhtbButton btn = m_btnRegister.GetComponent<MhtbButton>();
		btn.isEnabled = false;

		UIUtilities.UIUtility.SetButtonActionInChildren(m_btnRegister,() =>
		{
			OnClickSignUp();
		});
		UIUtilities.UIUtility.SetButtonActionInChildren(m_btnCancel, () =>
		{
			OnClickCancel();
		});

		EventDelegate.Add (m_inputCheckPassword.onSubmit, () => {
			_InputCallback();
		});

		EventDelegate.Add (m_inputId.onSubmit, () => {
			_InputCallback();
		});

		EventDelegate.Add (m_inputPassword.onSubmit, () => {
			_InputCallback();
		});

		EventDelegate.Add (m_inputUserName.onSubmit, () => {
			_InputCallback();
		});


		EventDelegate.Add (m_inputCheckPassword.onChange, () => {
			_InputCallback();
		});

		EventDelegate.Add (m_inputId.onChange, () => {
			_InputCallback();
		});

		EventDelegate.Add (m_inputPassword.onChange, () => {
			_InputCallback();
		});

		EventDelegate.Add (m_inputUserName.onChange, () => {
			_InputCallback();
		});
	}

	private void _InputCallback()
	{
		MhtbButton btn = m_btnRegister.GetComponent<MhtbButton>();
		if(_IsSignUpInputSuccess())
		{
			btn.isEnabled = true;
		}
		else
		{
			btn.isEnabled = false;
		}
	}

	private bool _IsSignUpInputSuccess()
	{
		if(string.IsNullOrEmpty(m_inputId.value))
		{
			return false;
		}
		if(string.IsNullOrEmpty(m_inputPassword.value))
		{
			return false;
		}
		if(string.IsNullOrEmpty(m_inputUserName.value))
		{
			return false;
		}
		if(string.IsNullOrEmpty(m_inputCheckPassword.value))
		{
			return false;
		}

		return true;
	}

	private void OnClickSignUp()
	{
		if(m_request == true)
		{
			return;
		}

		m_request = true;

		var guiManager = GUIManager.Get ();
		var soundManager = GameManager.GetInstance ().GetSoundManager ();
		soundManager.GenerateSEFromRowData (201);

		EventArgs args = new EventArgs ();
		args.id = m_inputId.value;
		args.password = m_inputPassword.value;
		args.passwordCheck = m_inputCheckPassword.value;
		args.userName = m_inputUserName.value;

		if(string.IsNullOrEmpty( args.id ))
		{
			m_request = false;
			return;
		}

		if(string.IsNullOrEmpty( args.password ))
		{
			m_request = false;
			return;
		}

		if(string.IsNullOrEmpty( args.userName ))
		{
			m_request = false;
			return;
		}

		if(args.password.Length<6)
		{
			guiManager.GenerateWindow("パスワードは6文字以上です。", "OK", null, true);
			m_request = false;
			return;
		}

		if(!args.password.Equals(args.passwordCheck))
		{
			guiManager.GenerateWindow("パスワードとパスワード確認が一致しません。", "OK", null, true);
			m_request = false;
			return;
		}
			
		if(args.userName.Length<2)
		{
			guiManager.GenerateWindow("ユーザー名は2文字以上です。", "OK", null, true);
			m_request = false;
			return;
		}

		if(args.userName.Length>10)
		{
			guiManager.GenerateWindow("ユーザー名は10文字以内です。", "OK", null, true);
			m_request = false;
			return;
		}
	
		//---禁則文字列チェック
		if(MahotobiUtility.IsContainsInputTaboo(m_inputId.value) == true)
		{
			guiManager.GenerateWindow("「ID」に使用できない文字が含まれています", "OK", null, true);
			m_request = false;
			return;
		}
		if(MahotobiUtility.IsContainsInputTaboo(m_inputPassword.value) == true)
		{
			guiManager.GenerateWindow("「パスワード」に使用できない文字が含まれています", "OK", null, true);
			m_request = false;
			return;
		}
		if(MahotobiUtility.IsContainsInputTaboo(m_inputUserName.value) == true)
		{
			guiManager.GenerateWindow("「ユーザ名」に使用できない文字が含まれています", "OK", null, true);
			m_request = false;
			return;
		}

		if (SaveDataUtility.HasKey ("language_option_key")) {
			m_language = (LanguageOptionDefine.LANGUAGE_TYPE)SaveDataUtility.GetInt ("language_option_key");
		}

		//ここまで来たら、サインアップ！
		WaitLoadingWindow.Show ();

		byte[] keyByte = Encrypt.GetCsrfToken();
		byte[] ivByte = Encrypt.GetCsrfToken();

		string encryptedPassword = Encrypt.EncryptString(args.password,keyByte);
		string csrfByteString = Convert.ToBase64String (keyByte);
		string encryptedIv = Encrypt.EncryptString(csrfByteString,ivByte);

		WWWForm wwwForm = new WWWForm ();
		wwwForm.AddField ("login_id", args.id);
		wwwForm.AddField ("password", encryptedPassword);
		wwwForm.AddField ("user_name", args.userName);
		wwwForm.AddField("language_type", (int)m_language);
		wwwForm.AddField ("encrypt", Convert.ToBase64String (ivByte));
		wwwForm.AddField ("encrypt_iv", encryptedIv);

		GameNetwork network = GameManager.GetInstance ().GetNetwork ();
		network.RequestConnection ("api/system/sign_up", wwwForm, (json) =>
		{
			_SignUpCallback(json, args.id, args.password);
		},
		()=>
		{
			m_request = false;
		},true);
	}
	private void OnClickCancel()
	{
		ActionUtility.Call (onClickCancel, MakeEventArgs());
	}

	private EventArgs MakeEventArgs()
	{
		return new EventArgs()
		{
			id = m_inputId.value,
			password = m_inputPassword.value,
			passwordCheck = m_inputCheckPassword.value,
			userName = m_inputUserName.value
		};
	}

	private void _SignUpCallback(string json, string id, string password)
	{
		SignInWindow.EventArgs args = new SignInWindow.EventArgs ();
		args.id = id;
		args.password = password;

		ActionUtility.Call (onClickRegister, args);
	}
}
