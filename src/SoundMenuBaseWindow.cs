/*
 * Sound settings window built on BaseWindow: Show opens the sound prefab through the WindowManager
 * and returns its GameObject, and Start binds BGM, voice and effect sliders and a mute toggle to
 * the same save keys the other sound windows use, so a change here shows up in those windows too.
 * Each control change writes its value and asks the sound manager to reapply volume or mute.
 */
using UIUtilities;
using UnityEngine;

/// <summary>
/// サウンドメニューウィンドウ.
/// </summary>
public class SoundMenuBaseWindow : BaseWindow
{
    #region Private variables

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

    #endregion

    /// <summary>
    /// ウィンドウ表示.
    /// </summary>
    /// <returns>ウィンドウゲームオブジェクト.</returns>
    public static GameObject Show()
    {
        // Returns the GameObject rather than a component, unlike the other Show methods here.
        string prefabName = "Scene/Option/SoundWindow";
        //  生成
        return WindowManager.GetInstance().ShowWindow( prefabName );
    }

    /// <summary>
    /// スタート.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // Each control first gets the default 1, then its saved value if the child exists; an
        // absent child leaves the field null and its handler does nothing.
        m_bgmSlider = _SetSliderAction( "Sliderbgm/Slider", this._OnChangeBgm, 1f );
        if ( m_bgmSlider != null ) {
            m_bgmSlider.value = SaveDataUtility.GetFloat( "bgm_volume_key", 1f );
        }

        m_voiceSlider = _SetSliderAction( "Slidervoice/Slider", this._OnChangeVoice, 1f );
        if ( m_voiceSlider != null ) {
            m_voiceSlider.value = SaveDataUtility.GetFloat( "voice_volume_key", 1f );
        }

        m_effectSlider = _SetSliderAction( "SliderEffect/Slider", this._OnChangeEffect, 1f );
        if ( m_effectSlider != null ) {
            m_effectSlider.value = SaveDataUtility.GetFloat( "effect_key", 1f );
        }

        m_muteToggle = _SetToggleAction( "ToggleMute", this._OnChangeMute );
        if ( m_muteToggle != null ) {
            bool mute = SaveDataUtility.GetBool( "mute_key", false );
            // Checked index 0 means muted, 1 means not muted.
            m_muteToggle.SetCheckIndex( mute ? 0 : 1 );
        }
    }

    /// <summary>
    /// 定期更新.
    /// </summary>
    public override void Update()
    {
        base.Update();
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
        // The callback is registered before the default is set; during that assignment the field
        // that will hold this slider is still null, so the handler's null check skips the save.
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
                // Replaces rather than adds to the toggle's existing handler.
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
            // The new value is written before ChangeVolume is called.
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
            // Saved under effect_key, the same key the other windows read for the SE slider.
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
            // Stores true when index 0 is checked, then calls ChangeMute.
            SaveDataUtility.SetBool( "mute_key", m_muteToggle.GetCheckIndex() == 0 );
            GameManager.GetInstance().GetSoundManager().ChangeMute();
        }
    }

    #endregion
}
