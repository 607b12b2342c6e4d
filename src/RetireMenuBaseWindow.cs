/*
 * Runs the in-battle options window that can also end the battle. Show instantiates the
 * retire-menu prefab, removes its SoundMenuWindow component and keeps the RetireMenuBaseWindow in
 * a static field that GetInstance returns. Start binds three volume sliders, a mute toggle and a
 * camera toggle to saved settings, each change writing the value back and notifying the sound or
 * camera manager. Closing is deferred: RequestDestroy only sets m_isDelete, and the next Update
 * destroys the window together with any open RetireWindow. The retire button, hidden until
 * ShowRetireButton is called, opens a RetireWindow whose positive answer runs _Retire and queues
 * an immediate game-over event.
 */
using System.Collections.Generic;
using UIUtilities;
using UnityEngine;

/// <summary>
/// リタイアメニューウィンドウ.
/// </summary>
public class RetireMenuBaseWindow : BaseMonoBehaviour
{
    #region Serialize variables

    /// <summary>
    /// 閉じるボタン.
    /// </summary>
    [SerializeField]
    public MhtbButton m_closeBtn;

    /// <summary>
    /// リタイアすぼタン.
    /// </summary>
    [SerializeField]
    private MhtbButton m_retireButton;

    #endregion

    #region Private variables

    /// <summary>
    /// インスタンス.
    /// </summary>
    private static RetireMenuBaseWindow _instance = null;

    /// <summary>
    /// 削除フラグ.
    /// </summary>
    private bool m_isDelete = false;

    /// <summary>
    /// BGMスライダー.
    /// </summary>
    private UISlider m_bgmSlider;

    /// <summary>
    /// VOICEスライダー.
    /// </summary>
    private UISlider m_voiceSlider;

    /// <summary>
    /// SEスライダー.
    /// </summary>
    private UISlider m_effectSlider;

    /// <summary>
    /// ミュートトグル.
    /// </summary>
    private MhtbToggleGroup m_muteToggle;

    /// <summary>
    /// カメラタイプトグル.
    /// </summary>
    private MhtbToggleGroup m_autoToggle;

    #endregion

    /// <summary>
    /// ウィンドウ表示.
    /// </summary>
    /// <returns>ダイアログウィンドウ.</returns>
    public static RetireMenuBaseWindow Show()
    {
        string prefab_name = "Scene/Option/RetireMenuWindow";
        GameObject window = ResourceUtility.InstantiatePrefab( prefab_name );
        window.transform.localScale /= 540f;

        // BGM,VOICE,SE,MUTEはデフォルトのサウンドメニューで表示されているので削除する.
        SoundMenuWindow soundMenuWindow = window.GetComponent<SoundMenuWindow>();
        // Removing it keeps that component's own start-up from also hooking the same slider and
        // toggle children by name.
        NGUITools.Destroy( soundMenuWindow );

        RetireMenuBaseWindow instance = window.GetComponent<RetireMenuBaseWindow>();
        // The last window shown wins: a second Show replaces the stored instance.
        _instance = instance;

        return instance;
    }
    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The retire button starts hidden on each new window; only ShowRetireButton makes it
        // visible.
        m_retireButton.gameObject.SetActive( false );

        m_isDelete = false;
    }

    /// <summary>
    /// スタート.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // _SetSliderAction returns null when the child or its UISlider is absent, so each control
        // is guarded before its saved value is applied and an absent control is just skipped.
        m_bgmSlider = this._SetSliderAction( "Sliderbgm/Slider", this._OnChangeBgm, 1f );
        if ( m_bgmSlider != null ) {
            m_bgmSlider.value = SaveDataUtility.GetFloat( "bgm_volume_key", 1f );
        }

        m_voiceSlider = this._SetSliderAction( "Slidervoice/Slider", this._OnChangeVoice, 1f );
        if ( m_voiceSlider != null ) {
            m_voiceSlider.value = SaveDataUtility.GetFloat( "voice_volume_key", 1f );
        }

        m_effectSlider = this._SetSliderAction( "SliderEffect/Slider", this._OnChangeEffect, 1f );
        if ( m_effectSlider != null ) {
            m_effectSlider.value = SaveDataUtility.GetFloat( "effect_key", 1f );
        }

        m_muteToggle = this._SetToggleAction( "ToggleMute", this._OnChangeMute );
        if ( m_muteToggle != null ) {
            bool mute = SaveDataUtility.GetBool( "mute_key", false );
            // Index 0 means muted and 1 means sound on: a stored true gives index 0, and
            // _OnChangeMute reads index 0 back as true.
            m_muteToggle.SetCheckIndex( mute ? 0 : 1 );
        }

        m_autoToggle = this._SetToggleAction( "ToggleAuto", this._OnChangeAuto );
        if ( m_autoToggle != null ) {
            // The stored camera index, default 0, selects the toggle entry directly.
            int index = SaveDataUtility.GetInt( "camera_type_key", 0 );
            m_autoToggle.SetCheckIndex( index );
        }

        m_retireButton.SetAction( this._OnClickRetire );
        // Close only raises the deletion flag; the object is removed in the next Update.
        m_closeBtn.SetAction( RequestDestroy );
    }

    /// <summary>
    /// 定期更新.
    /// </summary>
    public override void Update()
    {
        //  削除フラグが立ったら Destroy.
        if ( m_isDelete ) {
            //  リタイアメッセージウィンドウ開いたままになっているかも知れないので、そっちも閉じる.
            if ( RetireWindow.GetInstance() != null ) {
                // Also flags the RetireWindow found through its static accessor, so both windows
                // go away together.
                RetireWindow.GetInstance().RequestDestroy();
            }
            NGUITools.Destroy( this.gameObject );
        }
        base.Update();
    }

    /// <summary>
    /// ウィンドウのインスタンスを取得.
    /// </summary>
    /// <returns>ウィンドウインスタンス.</returns>
    public static RetireMenuBaseWindow GetInstance()
    {
        return _instance;
    }

    #region Private functions

    /// <summary>
    /// スライダーの設定.
    /// </summary>
    /// <param name="name">GameObject名.</param>
    /// <param name="callback">変更時のコールバック.</param>
    /// <param name="val">初期値（0 ~ 1）.</param>
    private UISlider _SetSliderAction( string name, EventDelegate.Callback callback, float val = 1f )
    {
        // Registers the callback on onChange first and sets the default value second. If onChange
        // fires for that default, the caller's slider field is still null at that moment, so the
        // handler's null guard keeps the saved volume from being overwritten with the default.
        UISlider uiSlider = null;
        Transform trans = this.transform.FindChild( name );
        if ( trans != null ) {
            uiSlider = trans.GetComponent<UISlider>();
            if ( uiSlider != null ) {
                EventDelegate.Add( uiSlider.onChange, callback );
                uiSlider.value = val;
            }
        }
        return uiSlider;
    }

    /// <summary>
    /// トグルの設定.
    /// </summary>
    /// <param name="name">GameObject名.</param>
    /// <param name="callback">変更時のコールバック.</param>
    private MhtbToggleGroup _SetToggleAction( string name, System.Action callback )
    {
        MhtbToggleGroup uiToggle = null;
        Transform trans = this.transform.FindChild( name );
        if ( trans != null ) {
            uiToggle = trans.GetComponent<MhtbToggleGroup>();
            if ( uiToggle != null ) {
                // Plain assignment, so it replaces any earlier onChange handler rather than adding
                // to it.
                uiToggle.onChange = callback;
            }
        }
        return uiToggle;
    }

    /// <summary>
    /// BGM音量変更時のイベント.
    /// </summary>
    private void _OnChangeBgm()
    {
        if ( m_bgmSlider != null ) {
            // Persists the slider value under bgm_volume_key, then calls ChangeVolume; the voice
            // and effect handlers follow the same pattern with their own keys.
            SaveDataUtility.SetFloat( "bgm_volume_key", m_bgmSlider.value );
            // 音量を変更する処理を実行する
            GameManager.GetInstance().GetSoundManager().ChangeVolume();
        }
    }

    /// <summary>
    /// VOICE音量変更時のイベント.
    /// </summary>
    private void _OnChangeVoice()
    {
        if ( m_voiceSlider != null ) {
            SaveDataUtility.SetFloat( "voice_volume_key", m_voiceSlider.value );
            // 音量を変更する処理を実行する
            GameManager.GetInstance().GetSoundManager().ChangeVolume();
        }
    }

    /// <summary>
    /// SE音量変更時のイベント.
    /// </summary>
    private void _OnChangeEffect()
    {
        if ( m_effectSlider != null ) {
            SaveDataUtility.SetFloat( "effect_key", m_effectSlider.value );
            // 音量を変更する処理を実行する
            GameManager.GetInstance().GetSoundManager().ChangeVolume();
        }
    }

    /// <summary>
    /// ミュート変更時のイベント.
    /// </summary>
    private void _OnChangeMute()
    {
        if ( m_muteToggle != null ) {
            // True is saved when the first toggle entry (index 0) is checked, matching the index
            // mapping used in Start.
            SaveDataUtility.SetBool( "mute_key", m_muteToggle.GetCheckIndex() == 0 );
            GameManager.GetInstance().GetSoundManager().ChangeMute();
        }
    }

    /// <summary>
    /// カメラタイプ変更時のイベント.
    /// </summary>
    private void _OnChangeAuto()
    {
        if ( m_autoToggle != null ) {
            // The index is always saved; it is applied to the camera only when the active camera
            // is a DungeonCamera, by casting it to CAMERA_BASE_TYPE, e.g. index 1 becomes
            // (CAMERA_BASE_TYPE)1.
            int index = m_autoToggle.GetCheckIndex();
            SaveDataUtility.SetInt( "camera_type_key", index );
            CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
            CameraCtrl camera = cameraManager.GetActiveCamera();
            if ( camera is DungeonCamera ) {
                DungeonCamera dungeonCamera = camera as DungeonCamera;
                dungeonCamera.SetBaseCameraType( (GameDefines.CAMERA_BASE_TYPE)index );
            }
        }
    }

    /// <summary>
    /// リタイアボタン押したら.
    /// </summary>
    private void _OnClickRetire()
    {
        RetireWindow win = RetireWindow.Show();
        // The RetireWindow calls _Retire with true when its retire button is pressed; closing it
        // runs no callback.
        win.SetCallBack( this._Retire );
    }

    /// <summary>
    /// リタイア開始.
    /// </summary>
    /// <param name="isPositive">OKが押されたら.</param>
    private void _Retire( bool isPositive )
    {
        // On false nothing happens. On true the steps run in this order: surprise events are
        // cancelled, this window is flagged for removal, and then the game-over event is queued.
        if ( isPositive ) {
            BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();

            // ステートに登録されている、サプライズイベントも終わるようにキャンセル.
            if ( battleStateManager.IsEvent( typeof( EventNode_Surprise ) ) ) {
                List<EventNode> eventList = battleStateManager.GetEventList();
                foreach ( EventNode eventNode in eventList ) {
                    // Exact type comparison, so only nodes whose runtime type is
                    // EventNode_Surprise itself are cancelled, not subclasses.
                    if ( eventNode.GetType() == typeof( EventNode_Surprise ) ) {
                        EventNode_Surprise surprise = eventNode as EventNode_Surprise;
                        surprise.Cansel();
                    }
                }
            }

            // 描写停止
            RequestDestroy();

            // ゲームオーバーEventNode作成
            EventNode_GameOver gameOverEventNode = new EventNode_GameOver();
            gameOverEventNode.SetIsImmediate( true );
            gameOverEventNode.SetPriority( 101 );
            battleStateManager.AddEvent( gameOverEventNode );
        }
    }

    #endregion

    /// <summary>
    /// リタイアボタンを表示.
    /// </summary>
    public void ShowRetireButton()
    {
        // The only way to reveal the button Awake hid; call it after Show.
        m_retireButton.gameObject.SetActive( true );
    }

    /// <summary>
    /// 削除フラグを立てる.
    /// </summary>
    public void RequestDestroy()
    {
        // Destruction happens in Update, not here, so the window stays for the rest of the current
        // frame.
        m_isDelete = true;
    }
}
