/*
 * First-time language picker on the title screen. Show opens a prefab that carries both language
 * window components and removes the sub-menu one. Initialize disables the title touch collider,
 * loads the current language and keeps confirm off until a choice arrives. Confirming saves the
 * choice and restores the collider. It then calls onClose or restarts at the logo scene, and
 * destroys the window.
 */
using UnityEngine;

public class LanguageOptionBaseWindowComponent : BaseWindow
{
	[SerializeField]
	private MhtbButton m_answerButton;

	[SerializeField]
	private MhtbButton m_pullDown;

	private LanguagelPullItemData m_pullItemData;

    public System.Action onClose = null;

	public static LanguageOptionBaseWindowComponent Show()
    {
        GameObject window = WindowManager.GetInstance().ShowWindow("Scene/Title/FirstLanguageOption");
		var subWindow = window.GetComponent<LanguageOptionSubMenuWindowComponent>();
		NGUITools.Destroy( subWindow );
		return window.GetComponent<LanguageOptionBaseWindowComponent>();
    }

    public void Initialize()
    {
		if( GameManager.GetInstance().GetSceneManager().GetScene() is TitleScene ) {
			TitleScene titleScene = GameManager.GetInstance().GetSceneManager().GetScene() as TitleScene;
			titleScene.SetScreenTouchCollider( false );
		}

		m_pullItemData = new LanguagelPullItemData();
		// -1 marks "no language"; it stays so when there is no user data yet.
		m_pullItemData.languageType = -1;

		var gameUserData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		if( gameUserData != null ) {
			m_pullItemData.languageType = gameUserData.user.language_type;
		}

        UIUtilities.UIUtility.SetButtonAction(m_answerButton.gameObject, OnClickEnter);
		UIUtilities.UIUtility.SetButtonAction(m_pullDown.gameObject, OnClickPullDown);

		// Disabled even when a stored language was loaded, so confirming always needs a choice
		// through the pull-down.
		m_answerButton.isEnabled = false;
		UILabelExtensions.SetText(m_pullDown.GetComponentInChildren<UILabel>(), LanguageUtility.ConvertValueToLanguage(m_pullItemData.languageType));
	}

    public void OnClickEnter() {

        // Saved locally on both paths below.
        SaveDataUtility.SetInt("language_option_key", m_pullItemData.languageType);
        
        if (GameManager.GetInstance().GetSceneManager().GetScene() is TitleScene) {
            TitleScene titleScene = GameManager.GetInstance().GetSceneManager().GetScene() as TitleScene;
	        titleScene.SetScreenTouchCollider( true );
        }
		
        // A caller that set onClose takes over from here; only without it does this window move to
        // the logo scene.
        if ( onClose != null ) {
            ActionUtility.Call( onClose );
        } else {
            _ChangeScene( (LanguageOptionDefine.LANGUAGE_TYPE)m_pullItemData.languageType );
        }
        NGUITools.Destroy( this.gameObject );
    }

	//引用UIButton.set onClick
	public void OnClickPullDown()
	{
        // サウンドが実行
        var soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSEFromRowData(201, 0.0f);

        SelectWindow selectWindow = SelectWindow.ShowWindow();
		// The same data instance goes to the selection window, and SelectCallBack reads
		// languageType back from it.
		selectWindow.InitializeLanguageWindow(m_pullItemData,SelectCallBack);
		selectWindow.EnableColider(false);
	}
    
    private void _ChangeScene( LanguageOptionDefine.LANGUAGE_TYPE languageType )
    {
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();

        // LanguageOption_Menuを削除
        WindowManager.GetInstance().CloseCurrentWindow();

        // 背景のテクスチャをクリア
        GameObject backgroundComp = GameObject.Find("BackGround");
        // Expects an object named "BackGround" with a BackGroundComponent in the scene.
        BackGroundComponent backGroundComponent = backgroundComp.GetComponent<BackGroundComponent>();
        backGroundComponent.ClearTexture();

        LogoAttribute _attribute = new LogoAttribute();
        _attribute.languageType = languageType;
        sceneManager.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_LOGO, _attribute);
    }

	private void SelectCallBack() {
		// A value of -1 means nothing was chosen, so the label and the confirm button stay as they
		// are.
		if (m_pullItemData.languageType != -1) {
            // サウンドが実行
            var soundManager = GameManager.GetInstance().GetSoundManager();
            soundManager.GenerateSEFromRowData(201, 0.0f);
            UILabelExtensions.SetText(m_pullDown.GetComponentInChildren<UILabel>(), LanguageUtility.ConvertValueToLanguage(m_pullItemData.languageType));
			m_answerButton.isEnabled = true;
		}
	}
}
