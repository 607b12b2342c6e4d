/*
 * Keeps at most one window in each of six slots: a message window, a confirm window, an alert
 * window, a timed text popup, a timed item popup and a tutorial message. The confirm,
 * possession-frame and alert builders all empty the message, confirm and alert slots first, so
 * only one of those dialogs is shown at a time. Each builder then instantiates a prefab, fills its
 * labels, and registers button clicks so that a private close method runs before the caller's
 * callback. The timed popups only expire and animate when the owner calls Update, which adds up
 * Time.deltaTime. IsDialog reads every slot to report whether any window is showing.
 */
using UnityEngine;

public class GUIManager
{
    /// <summary>
    /// Message window built by GenerateMessageWindow; cleared by _CloseWindow or whenever another
    /// dialog is generated.
    /// </summary>
    GameObject m_commonWindow;
    /// <summary>
    /// Shared by the normal confirm, tutorial confirm and possession-frame windows, so opening one
    /// of them destroys any other.
    /// </summary>
    GameObject m_confirmWindow;
    /// <summary>
    /// Shared by GenerateWindow, GenerateWindowAddCloseEvent and GenerateMissionAlertWindow; the
    /// GenerateAlertWindow overloads reach it through GenerateWindow.
    /// </summary>
    GameObject m_alertWindow;
    GameObject m_textWindow;
    GameObject m_getItemWindow;
    TutorialMessageComponent m_tutorialMessageWindow;

    /// <summary>
    /// Seconds the text popup has been shown; reset to 0 in GenerateTextWindow and compared with
    /// m_viewMaxTime in Update.
    /// </summary>
    float m_viewTimer;
    float m_viewMaxTime;

    /// <summary>
    /// Seconds the item popup has been shown; drives both its lifetime and its grow-and-bounce
    /// animation in Update.
    /// </summary>
    float m_getItemViewTimer;
    float m_getItemViewMaxTime;

    /// <summary>
    /// Returns the instance held by GameManager; no instance is created here.
    /// </summary>
    public static GUIManager Get()
    {
        return GameManager.GetInstance().GetGUIManager();
    }


    public void Initialize()
    {
    }

    /// <summary>
    /// Advances both popup timers by Time.deltaTime; if it is not called, the popups stay on screen
    /// and never animate.
    /// </summary>
    public void Update()
    {
        // The text popup is destroyed on the first frame its timer reaches the time given at
        // creation, for example 2.0 s by default.
        if (m_textWindow != null)
        {
            m_viewTimer += Time.deltaTime;
            if (m_viewTimer >= m_viewMaxTime)
            {
                GameObject.Destroy(m_textWindow);
                m_textWindow = null;
            }
        }
        if( m_getItemWindow != null )
        {
            // Animation only runs when the popup has a MenuItemComponent child; its lifetime is
            // counted either way.
            MenuItemComponent menuItem = m_getItemWindow.GetComponentInChildren<MenuItemComponent>();
            if ( menuItem != null )
            {
                Vector3 pos = Vector3.zero;
                Vector3 scale = Vector3.zero;

                // Scale grows linearly over the first tenth of the lifetime. With the default 3.0
                // s the divisor is 0.3, so at 0.15 s the rate is 0.5, and from 0.3 s on it is
                // clamped to 1.
                float rate = m_getItemViewTimer / (m_getItemViewMaxTime / 10f);

                if (rate >= 1.0f)
                    rate = 1.0f;

                // Vertical hop for the first 0.4 s: y = sin(π·t/0.5)·180, which peaks at 180 when
                // t = 0.25, and at t = 0.4 gives sin(0.8π)·180 ≈ 106. After that the position is
                // no longer written, so it stays at the last value set; x and z are always written
                // as 0.
                if (m_getItemViewTimer < 0.4f ) 
                {
                    float angleRate = m_getItemViewTimer / 0.5f;

                    pos.y = Mathf.Sin(angleRate * Mathf.PI) * 180.0f;

                    menuItem.transform.localPosition = pos;
                }

                scale.x = rate;
                scale.y = rate;
                scale.z = rate;

                // The timer is read before it is advanced, so the first frame after creation uses
                // t = 0: scale zero and position zero.
                menuItem.transform.localScale = scale;
            }

            // Once the lifetime is reached, the popup is destroyed and the slot cleared before
            // LogWindow.Close(false) is called.
            m_getItemViewTimer += Time.deltaTime;
            if ( m_getItemViewTimer >= m_getItemViewMaxTime)
            {
                GameObject.Destroy( m_getItemWindow );
                m_getItemWindow = null;
                LogWindow.Close(false);
            }
        }
    }

    public void GenerateTutorialMessageWindow(
          string key
        , GameDefines.TUTORIAL_MESSAGE_TYPE type        
        , System.Action closeAction
        , bool isGuri
    ) {
    }

    /// <summary>
    /// Replaces any existing tutorial message, then stores the new component so that
    /// GetTutorialWindow and IsDialog can see it.
    /// </summary>
    public void GenerateTutorialMessageWindow(
            string messageKey,
            System.Action action,
            bool isClick = false
        )
    {
        if (m_tutorialMessageWindow != null)
        {
            NGUITools.Destroy(m_tutorialMessageWindow.gameObject);
            m_tutorialMessageWindow = null;
        }

        // ウィンドウ生成
        m_tutorialMessageWindow = TutorialMessageComponent.Generate(messageKey, action, isClick);
    }

    // テキスト表示（スキル名など使用）
    public void GenerateTextWindow(string message, params object[] msgArgs)
    {
        // Forwards with a lifetime of 2.0 s.
        GenerateTextWindow(message, 2.0f, msgArgs);
    }
    /// <summary>
    /// Only one text popup exists at a time, so a new call cuts the old one short. The label gets
    /// the message as given, with no ParameterManager lookup, unlike the dialog builders. If the
    /// prefab cannot be loaded, the method returns with the slot empty and the timers untouched.
    /// </summary>
    public void GenerateTextWindow(string message, float time = 2.0f, params object[] msgArgs)
    {
        if (m_textWindow != null)
        {
            GameObject.Destroy(m_textWindow);
            m_textWindow = null;
        }

        // ウィンドウ生成
        Object prefab = Resources.Load("ViewText");
        if (prefab == null)
        {
            return;
        }

        m_textWindow = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;

        // FindDeep searches for a child named "Label"; if there is none, the popup still appears
        // with the prefab's own text.
        GameObject messageObj = m_textWindow.FindDeep("Label");
        if (messageObj != null)
        {
            UILabel messageLabel = messageObj.GetComponent<UILabel>();

            messageLabel.text = message;

        }
        // Both timer fields are reset here, so a replaced popup restarts its full lifetime.
        m_viewTimer = 0.0f;
        m_viewMaxTime = time;
    }
    // テキスト表示（スキル名など使用）
    public void GenerateGetItemWindow(string message, params object[] msgArgs)
    {
        // Forwards with a lifetime of 3.0 s.
        GenerateGetItemWindow( message, 3.0f, msgArgs );
    }
    /// <summary>
    /// Same flow as GenerateTextWindow, but for the item slot. The time sets both the lifetime and
    /// the growth phase: with 3.0 s the item is fully scaled after 0.3 s.
    /// </summary>
    public void GenerateGetItemWindow(string message, float time = 3.0f, params object[] msgArgs)
    {
        if (m_getItemWindow != null)
        {
            GameObject.Destroy(m_getItemWindow);
            m_getItemWindow = null;
        }

        // ウィンドウ生成
        Object prefab = Resources.Load("GetItemText");
        if (prefab == null)
        {
            return;
        }

        m_getItemWindow = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;

        GameObject messageObj = m_getItemWindow.FindDeep("Label");
        if (messageObj != null)
        {
            UILabel messageLabel = messageObj.GetComponent<UILabel>();

            messageLabel.text = message;

        }
        m_getItemViewTimer = 0.0f;
        m_getItemViewMaxTime = time;
    }

    /// <summary>
    /// May return null when no item popup is showing or after Update has expired it.
    /// </summary>
    public GameObject GetGetItemWindow()
    {
        return m_getItemWindow;
    }

    /// <summary>
    /// The three shorter overloads all pass through to the four-argument version, with null filling
    /// in for the missing callback or arguments.
    /// </summary>
    public void GenerateMessageWindow(string message)
    {
        GenerateMessageWindow(message, null, null);
    }
    public void GenerateMessageWindow(string message, params object[] msgArgs)
    {
        GenerateMessageWindow(message, null, msgArgs);
    }
    public void GenerateMessageWindow(string message, System.Action onClick)
    {
        GenerateMessageWindow(message, onClick, null);
    }
    /// <summary>
    /// message is a key for ParameterManager.GetMessage. The three dialog slots are emptied first,
    /// while the text, item and tutorial windows are left as they are.
    /// </summary>
    public void GenerateMessageWindow(string message, System.Action onClick, object[] msgArgs)
    {
        if (m_commonWindow != null)
        {
            GameObject.Destroy(m_commonWindow);
            m_commonWindow = null;
        }
        if (m_confirmWindow != null)
        {
            GameObject.Destroy(m_confirmWindow);
            m_confirmWindow = null;
        }

        if (m_alertWindow != null)
        {
            GameObject.Destroy(m_alertWindow);
            m_alertWindow = null;
        }

        // Before the window appears, clears the selection on the player character's manipulator.
        // gameBattleData is used only when a CharacterManager exists.
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        ParameterManager param = GameManager.GetInstance().GetParamManager();
        if (characterManager != null)
        {
            CharacterCtrl characterCtrl = characterManager.GetPlayerCtrl(gameBattleData.GetPlayerType());
            if (characterCtrl != null)
            {
                characterCtrl.GetOperator().GetManipurator().ClearSelect();
            }
        }

        // ウィンドウ生成
        Object prefab = Resources.Load("CommonWindow");
        if (prefab == null)
        {
            return;
        }

        m_commonWindow = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;

        var msgObject = m_commonWindow.FindDeep("Label");
        if (msgObject != null)
        {
            var _label = msgObject.GetComponent<UILabel>();
            // The initial value is always replaced: with msgArgs the formatting overload of
            // GetMessage is used, otherwise the plain lookup.
            string outText = message;
            if(msgArgs != null)
                outText = param.GetMessage(message, msgArgs);
            else
                outText = param.GetMessage(message);

            _label.text = outText;
        }

        // 閉じるボタンにイベント登録
        GameObject colObject = m_commonWindow.FindDeep("Collider");
        if (colObject != null)
        {
            ButtonHandler button = colObject.GetComponent<ButtonHandler>();
            // _CloseWindow runs before onClick and clears the slot, so the callback can open a new
            // message window without it being destroyed. Without a "Collider" child, the window
            // can only be removed by CloseWindow or by another dialog.
            button.SetClickAction(() =>
                {
                    _CloseWindow();
                    ActionUtility.Call(onClick);
                });
        }
    }

    // デフォルトの2択ウィンドウ
    public void GenerateConfirmWindow(string message, System.Action<bool> callback, params object[] msgArgs)
    {
        // Uses the same positive and negative text keys as the defaults of the longer overload, so
        // both show the same button labels.
        _GenerateConfirmWindow(MenuDefine.CONFIRM_TYPE.CONFIRM_TYPE_NORMAL, message, callback, "IDC_TEXT_0000209", "IDC_TEXT_0000206", false, msgArgs);
    }

    public void GenerateConfirmWindow(string message, System.Action<bool> callback, string positiveText = "IDC_TEXT_0000209", string negativeText = "IDC_TEXT_0000206", bool isCureencyInfo = false, params object[] msgArgs)
    {
        _GenerateConfirmWindow(MenuDefine.CONFIRM_TYPE.CONFIRM_TYPE_NORMAL, message, callback, positiveText, negativeText, isCureencyInfo, msgArgs);
    }

    /// <summary>
    /// Text keys default to null, which keeps the tutorial prefab's own button labels, because
    /// _GenerateConfirmWindow only replaces a label when its key is not null.
    /// </summary>
    public void GenerateTutorialConfirmWindow(string message, System.Action<bool> callback, string positiveText = null, string negativeText = null, params object[] msgArgs)
    {
        _GenerateConfirmWindow(MenuDefine.CONFIRM_TYPE.CONFIRM_TYPE_TUTORIAL ,message, callback, positiveText, negativeText, false, msgArgs);
    }

    /// <summary>
    /// Confirm-style window with integer results: the close and negative buttons report 0, the two
    /// positive buttons report 1 and 2, and the currency purchase button reports 4. It uses the
    /// confirm slot, so _CloseConfirmWindow closes it.
    /// </summary>
    public void GenerateCommonPossessionFrameWindow(string message, System.Action<int> callback, bool isCureencyInfo = false, params object[] msgArgs)
    {
        if (m_commonWindow != null)
        {
            GameObject.Destroy(m_commonWindow);
            m_commonWindow = null;
        }
        if (m_confirmWindow != null)
        {
            GameObject.Destroy(m_confirmWindow);
            m_confirmWindow = null;
        }
        if (m_alertWindow != null)
        {
            GameObject.Destroy(m_alertWindow);
            m_alertWindow = null;
        }

        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        ParameterManager param = GameManager.GetInstance().GetParamManager();
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        if (characterManager != null)
        {
            CharacterCtrl characterCtrl = characterManager.GetPlayerCtrl(gameBattleData.GetPlayerType());
            if (characterCtrl != null)
            {
                characterCtrl.GetOperator().GetManipurator().ClearSelect();
            }
        }

        // ウィンドウ生成
        m_confirmWindow = ResourceUtility.InstantiatePrefab("CommonPossessionFrameWindow", true);
        if (m_confirmWindow == null)
        {
            return;
        }

        // メッセージ
        GameObject messageObj = m_confirmWindow.FindDeep("Message");
        UILabel messageLabel = messageObj.GetComponent<UILabel>();
        messageLabel.text = param.GetMessage(message, msgArgs);

        // 閉じるボタンにイベント登録
        GameObject closeButtonObj = m_confirmWindow.FindDeep("CloseButton");
        if (closeButtonObj != null )
        {
            UIButton closeButton = closeButtonObj.GetComponent<UIButton>();
            // On each button, the close handler is registered before the callback, so the slot is
            // already cleared when the callback runs.
            EventDelegate.Add(closeButton.onClick, _CloseConfirmWindow);
            EventDelegate.Add(closeButton.onClick, () => { ActionUtility.Call(callback, 0); });
        }


        // 否定ボタンにイベント登録
        GameObject negButtonObj = m_confirmWindow.FindDeep("NegativeButton");
        UIButton negButton = negButtonObj.GetComponent<UIButton>();
        EventDelegate.Add(negButton.onClick, _CloseConfirmWindow);
        EventDelegate.Add(negButton.onClick, () => { ActionUtility.Call(callback, 0); });

        // 肯定①ボタンにイベント登録
        GameObject posButton_1_Obj = m_confirmWindow.FindDeep("PositiveButton_1");
        UIButton posButton_1 = posButton_1_Obj.GetComponent<UIButton>();
        EventDelegate.Add(posButton_1.onClick, _CloseConfirmWindow);
        EventDelegate.Add(posButton_1.onClick, () => { ActionUtility.Call(callback, 1); });

        // 肯定②ボタンにイベント登録
        GameObject posButton_2_Obj = m_confirmWindow.FindDeep("PositiveButton_2");
        UIButton posButton_2 = posButton_2_Obj.GetComponent<UIButton>();
        EventDelegate.Add(posButton_2.onClick, _CloseConfirmWindow);
        EventDelegate.Add(posButton_2.onClick, () => { ActionUtility.Call(callback, 2); });

        // 通貨情報
        if (isCureencyInfo)
        {
            GameObject currencyInfoObj = m_confirmWindow.FindDeep("CurrencyInfo");
            currencyInfoObj.SetActive(isCureencyInfo);

            GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();

            GameObject goldObj = currencyInfoObj.FindDeep("LblGold");
            UILabel goldLabel = goldObj.GetComponentInChildren<UILabel>();
            goldLabel.text = NumberUtility.AddComma(userData.money);

            GameObject gemObj = currencyInfoObj.FindDeep("LblGem");
            UILabel gemLabel = gemObj.GetComponentInChildren<UILabel>();
            gemLabel.text = NumberUtility.AddComma(userData.totalMagicStone);

            GameObject gemPurchaseObj = currencyInfoObj.FindDeep("BtnSubPurchase");
            UIButton gemPurchaseButton = gemPurchaseObj.GetComponentInChildren<UIButton>();
            EventDelegate.Add(gemPurchaseButton.onClick, _CloseConfirmWindow);
            EventDelegate.Add(gemPurchaseButton.onClick, () => { ActionUtility.Call<int>(callback, 4); });
        }

        soundManager.GenerateSE(222, 0f, false);
    }

    /// <summary>
    /// The type picks the prefab: CONFIRM_TYPE_NORMAL loads CommonConfirmWindow and plays the sound
    /// effect, and any other value loads the tutorial prefab silently. The sound is played before
    /// instantiation, so it plays even if the prefab fails to load.
    /// </summary>
    void _GenerateConfirmWindow(MenuDefine.CONFIRM_TYPE type, string message, System.Action<bool> callback, string positiveText = "IDC_TEXT_0000209", string negativeText = "IDC_TEXT_0000206", bool isCureencyInfo = false, object[] msgArgs = null)
    {
        if (m_commonWindow != null)
        {
            GameObject.Destroy(m_commonWindow);
            m_commonWindow = null;
        }
        if (m_confirmWindow != null)
        {
            GameObject.Destroy(m_confirmWindow);
            m_confirmWindow = null;
        }
        if( m_alertWindow != null )
        {
            GameObject.Destroy(m_alertWindow);
            m_alertWindow = null;
        }

        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        ParameterManager param = GameManager.GetInstance().GetParamManager();
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        if (characterManager != null)
        {
            CharacterCtrl characterCtrl = characterManager.GetPlayerCtrl(gameBattleData.GetPlayerType());
            if (characterCtrl != null)
            {
                characterCtrl.GetOperator().GetManipurator().ClearSelect();
            }
        }

		string filePath = null;
		switch (type) 
		{
		case MenuDefine.CONFIRM_TYPE.CONFIRM_TYPE_NORMAL:
			filePath = "CommonConfirmWindow";
			soundManager.GenerateSE(222, 0f, false);
			break;
		
		default:
			filePath = "Scene/Tutorial/TutorialConfirmWindow";
			break;
		}
		
		
        // ウィンドウ生成
		m_confirmWindow = ResourceUtility.InstantiatePrefab(filePath, true);
        if (m_confirmWindow == null)
        {
            return;
        }

        // メッセージ
        GameObject messageObj = m_confirmWindow.FindDeep("Message");
        UILabel messageLabel = messageObj.GetComponent<UILabel>();
        // msgArgs may be null here when the caller passed none.
        messageLabel.text = param.GetMessage( message, msgArgs );

        // 閉じるボタンにイベント登録
        GameObject closeButtonObj = m_confirmWindow.FindDeep("CloseButton");
        if (closeButtonObj != null)
        {
            UIButton closeButton = closeButtonObj.GetComponent<UIButton>();
            EventDelegate.Add(closeButton.onClick, _CloseConfirmWindow);
            // Close and negative report false, and only the positive button reports true.
            EventDelegate.Add(closeButton.onClick, () => { ActionUtility.Call<bool>(callback, false); });
        }

        // 否定ボタンにイベント登録
        GameObject negButtonObj = m_confirmWindow.FindDeep("NegativeButton");
        UIButton negButton = negButtonObj.GetComponent<UIButton>();
        EventDelegate.Add(negButton.onClick, _CloseConfirmWindow);
        EventDelegate.Add(negButton.onClick, () => { ActionUtility.Call<bool>(callback, false); });
        // A null key leaves the prefab's own label text, which is how the tutorial variant keeps
        // its labels.
        if (negativeText != null)
        {
            negButtonObj.GetComponentInChildren<UILabel>().text = param.GetMessage(negativeText);
        }

        // 肯定ボタンにイベント登録
        GameObject posButtonObj = m_confirmWindow.FindDeep("PositiveButton");
        UIButton posButton = posButtonObj.GetComponent<UIButton>();
        EventDelegate.Add(posButton.onClick, _CloseConfirmWindow);
        EventDelegate.Add(posButton.onClick, () => { ActionUtility.Call<bool>(callback, true); });
        if (positiveText != null)
        {
            posButtonObj.GetComponentInChildren<UILabel>().text = param.GetMessage(positiveText);
        }

        // 通貨情報
        if (isCureencyInfo)
        {
            GameObject currencyInfoObj = m_confirmWindow.FindDeep("CurrencyInfo");
            currencyInfoObj.SetActive(isCureencyInfo);

            GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();

            GameObject goldObj = currencyInfoObj.FindDeep("LblGold");
            UILabel goldLabel = goldObj.GetComponentInChildren<UILabel>();
            goldLabel.text = NumberUtility.AddComma(userData.money);            

            GameObject gemObj = currencyInfoObj.FindDeep("LblGem");
            UILabel gemLabel = gemObj.GetComponentInChildren<UILabel>();
            gemLabel.text = NumberUtility.AddComma(userData.totalMagicStone);

			GameObject gemPurchaseObj = currencyInfoObj.FindDeep("BtnSubPurchase");
            UIButton gemPurchaseButton = gemPurchaseObj.GetComponentInChildren<UIButton>();
            EventDelegate.Add(gemPurchaseButton.onClick, _CloseConfirmWindow);
            // In this window the purchase button closes the dialog and opens the gem purchase
            // submenu instead of calling callback, so callback never fires on that path.
            EventDelegate.Add(gemPurchaseButton.onClick, ShowGemPurchaseMenuComponent);
        }
    }

    /// <summary>
    /// Instance wrapper around the static call, registered on the purchase button's onClick.
    /// </summary>
    void ShowGemPurchaseMenuComponent()
    {
        GemPurchaseMenuComponent.ShowSubMenuWindow();
    }

    public void GenerateAlertWindow(string messageId, params object[] msgArg)
    {
        // Uses the default positive text key and no callback.
        GenerateAlertWindow(messageId, "IDC_TEXT_0000010", null, msgArg);
    }

    public void GenerateAlertWindow(string messageId, string positiveText,params object[] msgArgs)
    {
        GenerateAlertWindow(messageId, positiveText, null, msgArgs);
    }

    /// <summary>
    /// Resolves both the message key and the button key to display text here, because
    /// GenerateWindow writes its strings to the labels unchanged.
    /// </summary>
    public void GenerateAlertWindow(string message, string positiveTextId = "IDC_TEXT_0000010", System.Action callback = null, params object[] msgArgs)
    {
        ParameterManager param = GameManager.GetInstance().GetParamManager();
        string messageText = param.GetMessage(message, msgArgs);
        string positiveText = param.GetMessage(positiveTextId);

        GenerateWindow(messageText, positiveText, callback);
    }

    /// <summary>
    /// tutorialメッセージを含んだwindowを作る。
    /// tutorialメッセージは外部から操作するためにreturn
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public GameObject GenerateTutorialTitle(string message)
    {
        ParameterManager param = GameManager.GetInstance().GetParamManager();

        // ウィンドウ生成
        var obj = ResourceUtility.InstantiatePrefab("Scene/Tutorial/TutorialConfirmWindow", true);
        if (obj == null)
        {
            return null;
        }

        // メッセージ
        GameObject messageObj = obj.FindDeep("Message");
        UILabel messageLabel = messageObj.GetComponent<UILabel>();
        messageLabel.text = param.GetMessage(message);

        GameObject closeButtonObj = obj.FindDeep("CloseButton");
        NGUITools.Destroy(closeButtonObj);
    
        GameObject negButtonObj = obj.FindDeep("NegativeButton");
        NGUITools.Destroy(negButtonObj);

        GameObject posButtonObj = obj.FindDeep("PositiveButton");
        NGUITools.Destroy(posButtonObj);

        return obj;
    }


    /// <summary>
    /// message and positiveText are display text, not keys; a null positiveText falls back to the
    /// text of the default key. The callback is tied only to the positive button. With
    /// isAbleToClose false the close button is hidden, so the positive button is the only way out.
    /// </summary>
    public void GenerateWindow(string message, string positiveText=null, System.Action callback = null, bool isAbleToClose = true)
    {
        if (m_commonWindow != null)
        {
            GameObject.Destroy(m_commonWindow);
            m_commonWindow = null;
        }

        if (m_confirmWindow != null)
        {
            GameObject.Destroy(m_confirmWindow);
            m_confirmWindow = null;
        }

        if( m_alertWindow != null )
        {
            GameObject.Destroy(m_alertWindow);
            m_alertWindow = null;
        }

        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        if (characterManager != null)
        {
            CharacterCtrl characterCtrl = characterManager.GetPlayerCtrl(gameBattleData.GetPlayerType());
            if (characterCtrl != null)
            {
                characterCtrl.GetOperator().GetManipurator().ClearSelect();
            }
        }

        // ウィンドウ生成
        m_alertWindow = ResourceUtility.InstantiatePrefab("CommonAlertWindow", true);
        if (m_alertWindow == null)
        {
            return;
        }

        // メッセージ
        GameObject messageObj = m_alertWindow.FindDeep("Message");
        UILabel messageLabel = messageObj.GetComponent<UILabel>();
        messageLabel.text = message;

        // 閉じるボタンにイベント登録
        GameObject closeButtonObj = m_alertWindow.FindDeep("CloseButton");
        // CloseButton is dereferenced without a null check in either branch, so the alert prefab
        // must contain it.
        UIButton closeButton = closeButtonObj.GetComponent<UIButton>();
        if (isAbleToClose)
        {
            EventDelegate.Add(closeButton.onClick, _CloseAlertWindow);
        }
        else
        {
            closeButton.gameObject.SetActive(false);
        }

        // 肯定ボタンにイベント登録
        GameObject posButtonObj = m_alertWindow.FindDeep("PositiveButton");
        UIButton posButton = posButtonObj.GetComponent<UIButton>();
        EventDelegate.Add(posButton.onClick, _CloseAlertWindow);
        EventDelegate.Add(posButton.onClick, () => { ActionUtility.Call(callback); });
        // 肯定ボタンのラベル置き換え
        if (positiveText == null)
        {
            ParameterManager param = GameManager.GetInstance().GetParamManager();
            positiveText = param.GetMessage("IDC_TEXT_0000010");
        }
        // The label is set after the fallback, so it always receives either the given text or the
        // default message.
        posButtonObj.GetComponentInChildren<UILabel>().text = positiveText;

        soundManager.GenerateSE(222, 0f, false);
    }

    /// <summary>
    /// Same as GenerateWindow, except that the close button also calls closeCallback after closing.
    /// When isAbleToClose is false the close button is hidden, so closeCallback can never fire.
    /// </summary>
    public void GenerateWindowAddCloseEvent(string message, string positiveText=null, System.Action callback = null, System.Action closeCallback = null, bool isAbleToClose = true)
    {
        if (m_commonWindow != null)
        {
            GameObject.Destroy(m_commonWindow);
            m_commonWindow = null;
        }

        if (m_confirmWindow != null)
        {
            GameObject.Destroy(m_confirmWindow);
            m_confirmWindow = null;
        }

        if( m_alertWindow != null )
        {
            GameObject.Destroy(m_alertWindow);
            m_alertWindow = null;
        }

        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        if (characterManager != null)
        {
            CharacterCtrl characterCtrl = characterManager.GetPlayerCtrl(gameBattleData.GetPlayerType());
            if (characterCtrl != null)
            {
                characterCtrl.GetOperator().GetManipurator().ClearSelect();
            }
        }

        // ウィンドウ生成
        m_alertWindow = ResourceUtility.InstantiatePrefab("CommonAlertWindow", true);
        if (m_alertWindow == null)
        {
            return;
        }

        // メッセージ
        GameObject messageObj = m_alertWindow.FindDeep("Message");
        UILabel messageLabel = messageObj.GetComponent<UILabel>();
        messageLabel.text = message;

        // 閉じるボタンにイベント登録
        GameObject closeButtonObj = m_alertWindow.FindDeep("CloseButton");
        UIButton closeButton = closeButtonObj.GetComponent<UIButton>();
        if (isAbleToClose)
        {
            EventDelegate.Add(closeButton.onClick, _CloseAlertWindow);
            EventDelegate.Add(closeButton.onClick, () => { ActionUtility.Call(closeCallback); });
        }
        else
        {
            closeButton.gameObject.SetActive(false);
        }

        // 肯定ボタンにイベント登録
        GameObject posButtonObj = m_alertWindow.FindDeep("PositiveButton");
        UIButton posButton = posButtonObj.GetComponent<UIButton>();
        EventDelegate.Add(posButton.onClick, _CloseAlertWindow);
        EventDelegate.Add(posButton.onClick, () => { ActionUtility.Call(callback); });
        // 肯定ボタンのラベル置き換え
        if (positiveText == null)
        {
            ParameterManager param = GameManager.GetInstance().GetParamManager();
            positiveText = param.GetMessage("IDC_TEXT_0000010");
        }
        posButtonObj.GetComponentInChildren<UILabel>().text = positiveText;

        soundManager.GenerateSE(222, 0f, false);
    }

    /// <summary>
    /// Both keys are resolved before anything is destroyed. Unlike GenerateWindowAddCloseEvent, the
    /// close and positive buttons call the same callback.
    /// </summary>
    public void GenerateMissionAlertWindow(string messageId, string positiveTextId = null, System.Action callback = null, bool isAbleToClose = true, params object[] msgArgs)
    {  
        ParameterManager param = GameManager.GetInstance().GetParamManager();
        string message = param.GetMessage(messageId, msgArgs);
        string positiveText = param.GetMessage(positiveTextId);
        if (m_commonWindow != null)
        {
            GameObject.Destroy(m_commonWindow);
            m_commonWindow = null;
        }

        if (m_confirmWindow != null)
        {
            GameObject.Destroy(m_confirmWindow);
            m_confirmWindow = null;
        }

        if( m_alertWindow != null )
        {
            GameObject.Destroy(m_alertWindow);
            m_alertWindow = null;
        }

        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        if (characterManager != null)
        {
            CharacterCtrl characterCtrl = characterManager.GetPlayerCtrl(gameBattleData.GetPlayerType());
            if (characterCtrl != null)
            {
                characterCtrl.GetOperator().GetManipurator().ClearSelect();
            }
        }

        // ウィンドウ生成
        m_alertWindow = ResourceUtility.InstantiatePrefab("CommonAlertWindow", true);
        if (m_alertWindow == null)
        {
            return;
        }

        // メッセージ
        GameObject messageObj = m_alertWindow.FindDeep("Message");
        UILabel messageLabel = messageObj.GetComponent<UILabel>();
        messageLabel.text =message;

        // 閉じるボタンにイベント登録
        GameObject closeButtonObj = m_alertWindow.FindDeep("CloseButton");
        UIButton closeButton = closeButtonObj.GetComponent<UIButton>();
        if (isAbleToClose)
        {
            EventDelegate.Add(closeButton.onClick, _CloseAlertWindow);
            EventDelegate.Add(closeButton.onClick, () => { ActionUtility.Call(callback); });
        }
        else
        {
            closeButton.gameObject.SetActive(false);
        }

        // 肯定ボタンにイベント登録
        GameObject posButtonObj = m_alertWindow.FindDeep("PositiveButton");
        UIButton posButton = posButtonObj.GetComponent<UIButton>();
        EventDelegate.Add(posButton.onClick, _CloseAlertWindow);
        EventDelegate.Add(posButton.onClick, () => { ActionUtility.Call(callback); });
        // 肯定ボタンのラベル置き換え
        if (positiveText == null)
        {
            positiveText = param.GetMessage("IDC_TEXT_0000010");
        }
        posButtonObj.GetComponentInChildren<UILabel>().text = positiveText;

        soundManager.GenerateSE(222, 0f, false);
    }

    /// <summary>
    /// Closes only the message window slot; confirm and alert windows close through their own
    /// buttons or when another dialog replaces them.
    /// </summary>
    public void CloseWindow()
    {
        _CloseWindow();
    }
    /// <summary>
    /// Re-enables the main menu button colliders only when a message window actually existed,
    /// whereas the confirm and alert closers re-enable them unconditionally.
    /// </summary>
    void _CloseWindow()
    {
        if(m_commonWindow != null )
        {
            if( MainMenuScene.GetInstance() != null )
            {
                MainMenuScene.GetInstance().SetButtonCollider( true );
            }
            GameObject.Destroy(m_commonWindow);
            m_commonWindow = null;
        }
    }

    /// <summary>
    /// Registered as the first onClick handler on every confirm and possession-frame button, so the
    /// slot is null before the caller's callback runs.
    /// </summary>
    void _CloseConfirmWindow()
    {
        if (MainMenuScene.GetInstance() != null)
        {
            MainMenuScene.GetInstance().SetButtonCollider(true);
        }
        if (m_confirmWindow != null)
        {
            NGUITools.Destroy(m_confirmWindow);
            m_confirmWindow = null;
        }
    }

    /// <summary>
    /// Registered first on the alert buttons; runs before any callback, so a callback that opens a
    /// new alert keeps it.
    /// </summary>
    void _CloseAlertWindow()
    {
        if (MainMenuScene.GetInstance() != null)
        {
            MainMenuScene.GetInstance().SetButtonCollider(true);
        }
        if ( m_alertWindow != null )
        {
            NGUITools.Destroy( m_alertWindow );
            m_alertWindow = null;
        }
    }

    /// <summary>
    /// Acts only when a tutorial message is tracked: it re-enables the main menu colliders, then
    /// destroys the window's GameObject.
    /// </summary>
    public void CloseTutorialWindow()
    {
        if (m_tutorialMessageWindow != null)
        {
            if (MainMenuScene.GetInstance() != null)
            {
                MainMenuScene.GetInstance().SetButtonCollider(true);
            }
            NGUITools.Destroy(m_tutorialMessageWindow.gameObject);
        }
    }

    public TutorialMessageComponent GetTutorialWindow()
    {
        return m_tutorialMessageWindow;
    }

    /// <summary>
    /// True if any of the six slots holds a window that is active in the hierarchy, so the timed
    /// text and item popups count as dialogs too. Unity's null comparison treats destroyed objects
    /// as null, and windows from GenerateTutorialTitle are not counted.
    /// </summary>
    public bool IsDialog()
    {
        if( (m_commonWindow != null && m_commonWindow.activeInHierarchy) ||
            (m_confirmWindow != null && m_confirmWindow.activeInHierarchy) ||
            (m_alertWindow != null && m_alertWindow.activeInHierarchy) ||
            (m_textWindow != null && m_textWindow.activeInHierarchy) ||
            (m_getItemWindow != null && m_getItemWindow.activeInHierarchy) ||
            (m_tutorialMessageWindow != null && m_tutorialMessageWindow.gameObject.activeInHierarchy) )
            {
            return true;
            }
        return false;
    }
}
