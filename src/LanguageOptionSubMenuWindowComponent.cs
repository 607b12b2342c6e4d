/*
 * Language option reached from the menus. Show plays a sound and opens a prefab that carries both
 * language window components, removing the first-run one. Initialize loads the user's current
 * language and enables confirm if one is known. Confirming sends the choice to the server. The
 * reply reloads the user data and shows an alert whose callback stops the BGM, saves the language
 * locally and restarts at the logo scene so the new language applies.
 */
using UnityEngine;
using UIUtilities;

public class LanguageOptionSubMenuWindowComponent : SubMenuWindow {

	[SerializeField]
	private MhtbButton	m_answerButton;

	[SerializeField]
	private MhtbButton	m_pullDown;

	private LanguagelPullItemData	m_pullItemData;

	public static LanguageOptionSubMenuWindowComponent Show()
    {
        // サウンドが実行
        var soundManager = SoundManager.GetInstance();
        soundManager.GenerateSE(222, 0.0f, false);

        var window = ShowWindow("Scene/LanguageOption/LanguageOption");
		var baseWindow = window.GetComponent<LanguageOptionBaseWindowComponent>();
		NGUITools.Destroy( baseWindow );
		return window.GetComponent<LanguageOptionSubMenuWindowComponent>();
    }

    public void Initialize()
    {
		var gameUserData = GameManager.GetInstance().GetGameDataManager().GetUserData();

		m_pullItemData = new LanguagelPullItemData();
		m_pullItemData.languageType = -1;

		if( gameUserData != null ) {
			m_pullItemData.languageType = gameUserData.user.language_type;
		}

        UIUtility.SetButtonAction(m_answerButton.gameObject, OnClickEnter);
		UIUtility.SetButtonAction(m_pullDown.gameObject, OnClickPullDown);

		// Unlike the first-run window, a language already present on the user data lets the player
		// confirm at once.
		m_answerButton.isEnabled = (m_pullItemData.languageType != -1) ? true : false;
		UILabelExtensions.SetText(m_pullDown.GetComponentInChildren<UILabel>(), LanguageUtility.ConvertValueToLanguage(m_pullItemData.languageType));

		SetTitle("IDC_TEXT_0000001",MenuDefine.HINT_TYPE.HINT_TYPE_NONE);
	}

	public void OnClickEnter() {
		_RequestChangeLanguage();
	}

	//引用UIButton.set onClick
	public void OnClickPullDown()
	{
        // サウンドが実行
        var soundManager = SoundManager.GetInstance();
        soundManager.GenerateSE(221, 0.0f, false);

        SelectWindow selectWindow = SelectWindow.ShowSubMenuWindow();
		selectWindow.InitializeLanguageWindow(m_pullItemData,SelectCallBack);
		selectWindow.EnableColider(false);
	}

	/// <summary>
	/// サーバーに言語設定リクエスト
	/// </summary>
	private void _RequestChangeLanguage() {

		var network = GameManager.GetInstance().GetNetwork ();
		var systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		var wwwForm = new WWWForm ();
		// The session id and master version are sent with the language value, and the reply goes
		// to _ChangeLanguageCallback.
		wwwForm.AddField ("session_id", systemData.GetSessionId ());
		wwwForm.AddField ("master_version", systemData.GetMasterVersion ());
		wwwForm.AddField ("language_type", m_pullItemData.languageType.ToString());

		network.RequestConnection ("api/option/change_language", wwwForm, _ChangeLanguageCallback);
	}

	private void _ChangeLanguageCallback(string json) {
		var gameUserData = GameManager.GetInstance ().GetGameDataManager ().GetUserData ();
		// The reply JSON is loaded into the user data before the alert is shown.
		gameUserData.ReloadByJson (json);

        var guiManager = GameManager.GetInstance().GetGUIManager();

        // The scene change is passed as the alert's callback rather than run here.
        guiManager.GenerateAlertWindow(
            "IDC_TEXT_0000215",
            "IDC_TEXT_0000010",
            (_ChangeScene)
        );
	}

    /// <summary>
    /// シーン移動をする
    /// </summary>
    private void _ChangeScene()
    {
        // The BGM is destroyed before the logo scene is created.
        SoundManager.GetInstance().DestroyBGM();

        // 今選択した言語を保存
        SaveDataUtility.SetInt("language_option_key", m_pullItemData.languageType);

        // 言語適応させる為にシーンを切り替える
        LogoAttribute _attribute = new LogoAttribute();
        // The stored int is cast back to the enum that the logo scene takes.
        _attribute.languageType = (LanguageOptionDefine.LANGUAGE_TYPE)m_pullItemData.languageType;
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        sceneManager.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_LOGO, _attribute);
    }

    private void SelectCallBack() {
		// A value of -1 means no choice was made in the selection window, so the button and the
		// label are left unchanged.
		if (m_pullItemData.languageType != -1) {
			m_answerButton.isEnabled = true;
            UILabelExtensions.SetText(m_pullDown.GetComponentInChildren<UILabel>(), LanguageUtility.ConvertValueToLanguage(m_pullItemData.languageType));
        }
    }

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	public override void CloseSelf()
	{
		base.CloseSelf();
	}

	public override bool IsVisibleGemGold()
	{
		return false;
	}

}
