/*
 * Runs the title screen and the start-up flow behind it. A tap plays a sound and checks the app
 * version. If the app is current, ShowWindow walks through language, user policy and sign-in or
 * sign-up, skipping any step whose saved key exists, and each window's callback calls ShowWindow
 * for the next step. After login, the sign-in response fills the game data, the client master data
 * is requested, and the scene switches to the main menu. m_requestSignIn blocks a second login
 * request until an error clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TitleScene : SceneCtrl
{
	private GameObject m_titleObject;

	private bool m_requestSignIn = false;

	public override IEnumerator Initialize()
	{
		// Waits for the scene change component to go away before building the title object.
		while( SceneChangeComponent.GetInstance () != null ) {
			yield return( null );
		}

		m_titleObject = TitleComponent.CreateScene();
		if ( m_titleObject != null ) {
            var titleComponent = m_titleObject.SafeGetComponent<TitleComponent>();
            titleComponent.onClickScreen = OnClickScreen;
            titleComponent.Initialize();
        }
		yield return base.Initialize();
	}

    public void SetScreenTouchCollider( bool active )
    {
        TitleComponent titleComp = m_titleObject.GetComponent<TitleComponent>();

        titleComp.SetActiveCollider(active);
    }

    private void OnClickScreen()
    {

        SoundManager soundMgr = SoundManager.GetInstance();
        soundMgr.GenerateSE(244, 0.0f, false);

        // Only LATEST continues into the window flow. An outdated app gets a window whose button
        // opens the store page, and an error shows the window that returns to the title.
        AppVersionChecker.Check(result => {
            switch (result) {
            case AppVersionChecker.RESULT.LATEST:
                ShowWindow(TitleSceneDefine.WINDOW.MODE_LANGUAGE_OPTION);
                break;
            case AppVersionChecker.RESULT.NEED_UPDATE:
                //アプリ更新のお知らせ
                GUIManager.Get().GenerateWindow("最新バージョンへアップデートしてください", "OK", () =>
                {
                    Application.OpenURL(GameDefines.Constants.GetStoreUrl());
                    return;
                }, true /*閉じない*/);
                break;
            case AppVersionChecker.RESULT.ERROR:
                // エラー
                WindowUtility.GenerateToTitleErrorWindow(null);
                break;
            }
         });
    }

    public void ShowWindow(TitleSceneDefine.WINDOW mode)
    {
        var windowMgr = WindowManager.GetInstance();
        // Closes the current window first, so each step replaces the previous one, including when
        // a step recurses straight into the next.
        windowMgr.CloseCurrentWindow();

        TitleComponent titleComponent = m_titleObject.GetComponent<TitleComponent>();
        switch (mode)
        {
            case TitleSceneDefine.WINDOW.MODE_LANGUAGE_OPTION:
				// A saved language choice skips on to the policy step. Otherwise the language
				// window turns touch-to-start off while open and back on when closed, so the flow
				// restarts on the next tap.
				if (SaveDataUtility.HasKey("language_option_key"))
				{
					ShowWindow(TitleSceneDefine.WINDOW.MODE_USER_POLICY);
				}
				else
				{
					var window = LanguageOptionBaseWindowComponent.Show();
					window.Initialize();
					window.onClose = () => {
	                    titleComponent.SetActiveTouchToStart(true);
					};

					if (titleComponent != null){
						titleComponent.SetActiveTouchToStart(false);
					}
				}
			break;
            case TitleSceneDefine.WINDOW.MODE_USER_POLICY:
                titleComponent.SetActiveCollider(true);
                // Only the presence of the agreed-policy key is checked, not its value.
                if (IsUserPolicyAgreedAlready())
                {
                    ShowWindow(TitleSceneDefine.WINDOW.MODE_SIGN_IN);
                }
                else
                {
                    var window = AgreementWindow.Show();
                    window.onClickAgree = OnClickAgreed;
                }
                break;
            case TitleSceneDefine.WINDOW.MODE_SIGN_IN:
                // With a saved login ID and password, sign-in starts without showing the window.
                if (CanAutoSignIn())
                {
                    var args = new SignInWindow.EventArgs();
                    args.id = SaveDataUtility.GetString("LoginId", string.Empty);
                    args.password = SaveDataUtility.GetString("Password", string.Empty);
                    _OnClickLogin(args);
                }
                else
                {
                    var window = SignInWindow.Show();
                    window.onClickLogin = _OnClickLogin;
                    window.onClickSignUp = _OnClickSignUp;
                }
                break;
            case TitleSceneDefine.WINDOW.MODE_SIGN_UP:
                {
                    var window = SignUpWindow.Show();
                    // Registration reuses the login handler, so the sign-up window's arguments go
                    // straight into a login request.
                    window.onClickRegister = _OnClickLogin;
                    window.onClickCancel = _OnClickCancel;
                }
                break;
            case TitleSceneDefine.WINDOW.MODE_ENQUETE:
                FirstEnqueteRequestQuestionParma();
                break;
        }
    }

    public void FirstEnqueteRequestQuestionParma()
    {
        var network = GameManager.GetInstance().GetNetwork();
        var systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        var form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());
        form.AddField("master_version", systemData.GetMasterVersion());

        network.RequestConnection("api/question/list_info",form,FirstEnqueteLoadByJson);
    }

    private void FirstEnqueteLoadByJson(string json)
    {
        ParameterManager paramater = GameManager.GetInstance().GetParamManager();

        var dictionary = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
        var questionList = dictionary.Get("question_list") as IList;
        List<QuestionParam> questionListParam = paramater.LoadParamListByJSON<QuestionParam>(questionList);

        LocalizeUtility.LocalizationByParam(ref questionListParam, "title");

        //フォーマット整形
        QuestionParam param00 = questionListParam.Find(x => x.question_order == 1);

        if (param00 != null)
        {
            FirstEnqueteDetailWindow.Show(param00);
        }
        else
        {
            SceneManager mgr = GameManager.GetInstance().GetSceneManager();
            var attribute = new MainMenuSceneAttribute();
            attribute.isStartUp = true;
            attribute.isCheckResource = true;
            mgr.SetIsTransitioning( true );
            mgr.GenerateScene( GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, attribute );
        }
    }

    private void OnClickAgreed()
    {
        ShowWindow(TitleSceneDefine.WINDOW.MODE_SIGN_IN);
    }

    /// <summary>
    /// Saves the language as an int under the key whose presence makes ShowWindow skip the language
    /// step.
    /// </summary>
    private void _OnSelectionLanguage(LanguageOptionDefine.LANGUAGE_TYPE langType)
    {
        SaveDataUtility.SetInt("language_option_key", (int)langType);        
    }

    public override void Dispose()
    {
        base.Dispose();

        WindowManager windowMgr = WindowManager.GetInstance();
        windowMgr.CloseAllWindow();

        UnityEngine.Object.Destroy(m_titleObject);
    }

	public void _OnClickLogin(SignInWindow.EventArgs args)
    {
		WaitLoadingWindow.Show();

		// The flag stays set once a request starts and only _OnLoginError clears it, so taps or
		// auto sign-in during a pending request send nothing. The loading window is shown either
		// way.
		if (m_requestSignIn)
		{
			return;
		}
		m_requestSignIn = true;
    	NetworkUtility.RequestLogin( args.id, args.password, _SignInCallback, _OnLoginError );
    }

    private void _OnClickSignUp(SignInWindow.EventArgs args)
    {
        SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();
        soundMgr.GenerateSEFromRowData(201);

		ShowWindow(TitleSceneDefine.WINDOW.MODE_SIGN_UP);
    }



    static private bool CanAutoSignIn()
    {
        return SaveDataUtility.HasKey( "LoginId" ) && SaveDataUtility.HasKey( "Password" );
    }

    static private bool IsUserPolicyAgreedAlready()
    {
        return SaveDataUtility.HasKey("AgreedUserPolicyVersion");
    }
    
    private void _OnClickCancel(SignUpWindow.EventArgs args)
    {
		ShowWindow(TitleSceneDefine.WINDOW.MODE_SIGN_IN);
    }

	// SignIn.
    private void _SignInCallback(string json)
    {
        Dictionary<string, object> dic = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        GameDataManager gameDataManager = GameDataManager.GetInstance();

		// SystemData
		// 初期化用の呼び出し.
		GameSystemData systemData = gameDataManager.GetSystemData();
		// System data is synced before the master request, which reads the session ID from it.
		systemData.SignInSync(json);

		// BattleData.
		GameBattleData battleData = gameDataManager.GetBattleData();
		battleData.SignInSync(json);
		
		// UserData.
		GameUserData userData = gameDataManager.GetUserData();
        userData.fsPoint = (long)NumberUtility.ToLongOrZero(dic.Get("point"));


        // The main menu starts only after the parameter manager has loaded the master data and
        // called back.
        _RequestGetMaster(json, () => {

			WaitLoadingWindow.Close();

			SceneManager mgr = GameManager.GetInstance().GetSceneManager();


            var attribute = new MainMenuSceneAttribute();
            attribute.isStartUp = true;
            attribute.isCheckResource = true;
            mgr.SetIsTransitioning( true );
            mgr.GenerateScene( GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, attribute );
        } );
    }

    private void _RequestGetMaster(string json, Action callback)
    {
        CoroutineManager mgr = GameManager.GetInstance().GetCoroutineManager();
        mgr.StartCoroutine(_RequestGetMasterAsync(json, callback));
    }

    /// <summary>
    /// Sends the request and yields once. The response is handled in the callbacks, and a failure
    /// goes to _OnLoginError.
    /// </summary>
    private IEnumerator _RequestGetMasterAsync(string json, Action callback)
    {
        GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        WWWForm form = new WWWForm();
        form.AddField("session_id", systemData.GetSessionId());

        GameNetwork network = GameManager.GetInstance().GetNetwork();
        network.RequestConnection("api/client_data/list_info", form,
            (string json2) =>
            {
                ParameterManager mgr = GameManager.GetInstance().GetParamManager();
                mgr.LoadParameterByNetworkSync(json2, true,callback);
            },
            _OnLoginError,
            false,
            null,
            // サーバーからの問い合わせでサーバーステータスをチェックしない
            true);

        yield return null;
    }



    private void _OnLoginError()
    {
		WaitLoadingWindow.Close();

        // Deleting the saved credentials makes CanAutoSignIn false, so the next sign-in step shows
        // the window instead of retrying them.
        SaveDataUtility.DeleteKey("LoginId");
        SaveDataUtility.DeleteKey("Password");
		// Clearing the flag lets the next login attempt send a request.
		m_requestSignIn = false;
    }

    private void _OnSignUpError()
    {
    }
}
