/*
 * Builds the options sub-menu that sits over the main menu: Show loads the window prefab, Awake
 * shows a lock overlay until auto battle is unlocked, and Start switches the main menu to currency
 * display, wires each named button to a sound effect plus a scene action, and shows the unread
 * post count. Start saves the previous currency-info flag in m_orgIsActiveInfo and CloseSelf
 * writes it back, so the two must stay paired. Sign-out and return-to-title go through a confirm
 * window whose bool result decides whether the title scene is generated.
 */
using UIUtilities;
using UnityEngine;
/// <summary>
///   オプションウィンドウ
/// </summary>
public class OptionMenuWindow : SubMenuWindow
{
    /// <summary>
    /// お問い合わせURL
    /// </summary>
    private const string INQUIRY_URL = "http://game-publisher.example/support";
    /// <summary>
    /// Badge around the post count; SetPostLabel hides it when the unread count is zero.
    /// </summary>
    [SerializeField]
    private UISprite m_balloon;
    [SerializeField]
    private UILabel m_postLabel;
    /// <summary>
    /// Overlay that Awake keeps active for as long as the user has not unlocked auto battle.
    /// </summary>
    [SerializeField]
    private GameObject m_multiBattleLock;

    /// <summary>
    /// Currency-info flag as it was before Start forced it to true; CloseSelf restores it from
    /// here.
    /// </summary>
    bool m_orgIsActiveInfo;

    /// <summary>
    ///   コンストラクタ
    /// </summary>
    public OptionMenuWindow()
    {
    }

    /// <summary>
    /// Creates the window from its prefab through SubMenuBase.ShowWindow and hands back the
    /// OptionMenuWindow component on the new object.
    /// </summary>
    public static OptionMenuWindow Show()
    {
        string prefabName = "Scene/Option/OptionWindow";
        GameObject window = SubMenuBase.ShowWindow(prefabName);
        return window.GetComponent<OptionMenuWindow>();
    }

    /// <summary>
    ///   Awake
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        GameUserData userData = GameDataManager.GetInstance().GetUserData();

        // Inverted flag: a locked user (isUnlockedAutoBattle false) sees the lock overlay, an
        // unlocked one does not.
        m_multiBattleLock.SetActive(!userData.isUnlockedAutoBattle);
    }
    
    // Use this for initialization
    public override void Start()
    {
        // 通貨表示に変更する
        m_orgIsActiveInfo = SubMenuBase.GetMainMenu().compornent.isActiveMenuCurrencyInfo;
        // Read before it is overwritten so the original value survives for CloseSelf.
        SubMenuBase.GetMainMenu().compornent.isActiveMenuCurrencyInfo = true;

        // Assigned before base.Start() so anything the base start reads already sees true.
        isTweenAlpha = true;

        base.Start();
        SetTitle("IDC_TEXT_0000163", MenuDefine.HINT_TYPE.HINT_TYPE_NONE);

        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        MainMenuScene scene = sceneManager.GetScene() as MainMenuScene;

        // Without a MainMenuScene the method returns here, so no button gets an action, the post
        // label keeps its prefab state, the background filter is left as it was and OnInitialize
        // is not called.
        if(scene == null)
        {
            DebugLog.LogError("MainMenuSceneの取得に失敗しました。呼び出し部分の確認をしてください。");
            return;
        }
        scene.ToggleSubHome(true);

        var sm = SoundManager.GetInstance();
        // Each button handler plays sound effect 221 first and then runs its action; the lambdas
        // capture scene and sm, so they act on the scene found at start.
        _SetButtonAction("LeftArea/LeftScrollView/BtnBattle", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickBattleBtn();
        });
        _SetButtonAction("LeftArea/LeftScrollView/BtnDungeon", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickDungeonBtn(DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NONE);
        });
        _SetButtonAction("LeftArea/LeftScrollView/BtnTraining", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickTrainingBtn();
            // 戻ってきた時にBGMが変わるように暫定対応。
            scene.PlayMainMenuBGM("bgm_m01.wav");
        });
        _SetButtonAction("LeftArea/LeftScrollView/BtnAlchemy", () => {
            sm.GenerateSE(221, 0, false);
            // 戻ってきた時にBGMが変わるように暫定対応。
            scene.OnClickAlchemyBtn();
            scene.PlayMainMenuBGM("bgm_m01.wav");
        });
        _SetButtonAction("LeftArea/LeftScrollView/BtnChara", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickCharacterBtn();
            // 戻ってきた時にBGMが変わるように暫定対応。
            scene.PlayMainMenuBGM("bgm_m01.wav");
        });
        _SetButtonAction("RightArea/RightScrollView/BtnInventory", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickBelongingsBtn();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnBelongings", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickBelongingsBtn();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnShop", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickShopBtn();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnGacha", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickGachaBtn();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnSound", () => {
            sm.GenerateSE(221, 0, false);
            SoundMenuWindow.Show();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnInfo", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickNotificationBtn();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnPost", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickReceivingBtn();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnQuestionnaire", () => {
            sm.GenerateSE(221, 0, false);
            EnqueteListWindow.ShowSubMenuWindow();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnInquiry", () => {
            sm.GenerateSE(221, 0, false);
            this._Inquiry();
        });
        // The background-change window gets a callback that closes this options window.
        _SetButtonAction("RightArea/RightScrollView/BtnBackGround", () => {
            sm.GenerateSE(221, 0, false);
            TexChangeWindow.Show(() =>
            {
                CloseSelf();
            });
        });
        _SetButtonAction("RightArea/RightScrollView/BtnPolicy", () => {
            sm.GenerateSE(221, 0, false);
            this._Policy();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnLanguage", () => {
            sm.GenerateSE(221, 0, false);
            scene.OnClickLanguageOptionBtn();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnSignout", () => {
            sm.GenerateSE(221, 0, false);
            GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
            // The confirm window reports the user's choice as a bool to _RemoveSignoutTilteScene;
            // only true clears the stored login and goes to the title.
            guiManager.GenerateConfirmWindow("IDC_TEXT_0001965", this._RemoveSignoutTilteScene, "IDC_TEXT_0000209", "IDC_TEXT_0000206", false);
        });
        _SetButtonAction("RightArea/RightScrollView/BtnTitle", () => {
            sm.GenerateSE(221, 0, false);
            GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
            // Same confirm flow as sign-out, but the callback only returns to the title and keeps
            // the stored login.
            guiManager.GenerateConfirmWindow("IDC_TEXT_0001966", this._RemoveTitleScene, "IDC_TEXT_0000209", "IDC_TEXT_0000206", false);
        });
        _SetButtonAction("RightArea/RightScrollView/BtnHelp", () => {
            sm.GenerateSE(221, 0, false);
            this._Help();
        });
        _SetButtonAction("RightArea/RightScrollView/BtnCredit", () => {
            sm.GenerateSE(221, 0, false);
            CreditWindow.Show();
        });

        _SetButtonAction("RightArea/RightScrollView/BtnBreakdown", () => {
            sm.GenerateSE(221, 0, false);

            BreakdownOfWindow.Show();
        });

        // Uses the unread count the scene holds at this point; a later count is shown only through
        // another SetPostLabel call.
        SetPostLabel(scene.postUnreadCount);

        SubMenuBase.GetMainMenu().SetVisibleBackgroundFilter(false);
        this.OnInitialize();
    }

    /// <summary>
    /// 残フレーム毎に一回呼ばれる更新処理
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    private void _SetButtonAction(string name, EventDelegate.Callback callback)
    {
        // A path that is not found, or a node without a UIButton, is skipped silently, so a
        // renamed prefab child leaves that button without an action.
        Transform trans = this.transform.FindChild(name);
        if (trans != null)
        {
            UIButton button = trans.GetComponent<UIButton>();
            if (button != null)
            {
                EventDelegate.Add(button.onClick, callback);
            }
        }
    }

    /// <summary>
    /// Runs as the confirm-window callback; false (cancel) does nothing. On OK it stops the BGM,
    /// deletes the stored LoginId and Password keys and then reuses _RemoveTitleScene(true) for the
    /// scene change.
    /// </summary>
    private void _RemoveSignoutTilteScene(bool isOk)
    {
        if (isOk == true)
        {
            // サインアウト時はまずBGM停止
            SoundManager.GetInstance().DestroyBGM();
            // セーブデータを削除
            SaveDataUtility.DeleteKey("LoginId");
            SaveDataUtility.DeleteKey("Password");
            
            this._RemoveTitleScene(true);
        }
    }

    /// <summary>
    /// Confirm-window callback for the title button and final step of sign-out; the scene change is
    /// skipped when no SceneManager is available.
    /// </summary>
    private void _RemoveTitleScene(bool isOk)
    {
        if (isOk == true)
        {
            // タイトルへ
            SoundManager.GetInstance().DestroyBGM();

            SceneManager sm = GameManager.GetInstance().GetSceneManager();
            if (sm != null)
            {
                sm.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_TITLE);
            }
        }
    }

    private void _Inquiry()
    {
        // Opens the support address held in INQUIRY_URL outside the app through
        // Application.OpenURL.
        Application.OpenURL(INQUIRY_URL);
    }

    private void _Help()
    {
        HelpListWindow.Show();
    }

    private void _Policy()
    {
        // Opens the policy page through Application.OpenURL; its address is written inline rather
        // than kept in a constant.
        Application.OpenURL("http://game-publisher.example/top/service_game");
    }
    public void SetPostLabel(int count)
    {
        // Zero hides the balloon; any other value, negative included, is written as text, for
        // example 3 becomes "3".
        if (count == 0) {
            m_balloon.gameObject.SetActive(false);
        } else {
            m_postLabel.text = count.ToString();
        }
    }

    /// <summary>
    /// Undoes what Start set up: restores the saved currency-info flag, turns the sub-home off,
    /// turns the background filter back on only when the current sub-menu component is a
    /// CharaMenuComponent, and calls base.CloseSelf last.
    /// </summary>
    public override void CloseSelf()
    {
        // 現在表示状態をもとに戻す
        SubMenuBase.GetMainMenu().compornent.isActiveMenuCurrencyInfo = m_orgIsActiveInfo;

        SubMenuBase.GetMainMenu().ToggleSubHome(false);
        if (SubMenuBase.GetMainMenu().GetSubMenuComponent() is CharaMenuComponent)
        {
            SubMenuBase.GetMainMenu().SetVisibleBackgroundFilter(true);
        }
        base.CloseSelf();
    }
}
