/*
 * Plays one sound from request to cleanup. Initialize stores the request and builds the _OnUpdate
 * coroutine, and each Update call advances it by one step. The coroutine gets a clip from an asset
 * bundle or from raw data, waits for it to load, adds an AudioSource to the sound manager's root
 * object and plays it, applying any fade set by FadeIn or FadeOut. When playback stops or
 * RequestDestroy is called, it raises the flag that IsRequestDelete reports, and Destroy then
 * releases the asset, removes the source and runs the callback. Volume and mute come from saved
 * settings chosen by sound type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class SoundCtrl
{
    /// <summary>
    /// _Fade uses this to turn a fade time in seconds into a per-step change, assuming one Update
    /// call per frame at 60 frames per second.
    /// </summary>
    private float FRAME_RATE = 60.0f;

    // 再生リクエスト
    private bool m_isRequestDestroy;
    private SoundDefines.CREATE_SOUND_INIT_PARAM m_initParam;

    private IEnumerator m_enumerator;
    private AudioSource m_audioSource;

    // コールバック用.
    private System.Action m_callback;

    // フェード用
    private float m_volumeBefore;
    private float m_volumeAfter;
    private float m_fadeTime;

    //アセット名の型
    private string m_assetName;

    /// <summary>
    /// Only prepares the coroutine; nothing loads or plays until the first Update call runs it up
    /// to its first yield.
    /// </summary>
    public void Initialize(SoundDefines.CREATE_SOUND_INIT_PARAM initParam)
    {
        m_isRequestDestroy = false;

        m_initParam = initParam;

        m_enumerator = _OnUpdate();
    }

    public void Update()
    {
        if (m_enumerator != null)
        {
            m_enumerator.MoveNext();
        }
    }

    public bool IsRequestDelete()
    {
        return m_isRequestDestroy;
    }

    public void RequestDestroy()
    {
        m_isRequestDestroy = true;
    }

    public void Destroy()
    {
        //アセットを使用していた場合は、参照カウンタを下げてあげる
        if(string.IsNullOrEmpty(m_assetName) == false)
        {
            ResourceManager resMgr = ResourceManager.GetInstance();
            resMgr.RequestDestroy(m_assetName);
        }
        if (m_audioSource != null)
        {
            // Removes only the AudioSource component, not the shared root object that every
            // SoundCtrl adds its source to.
            Object.Destroy(m_audioSource);
            m_audioSource = null;
        }

        m_callback.Call();

        // Cleared after cleanup, so IsRequestDelete reports false for this instance from now on.
        m_isRequestDestroy = false;
    }

    //--------------------------------------------
    //ポーズ関連
    //--------------------------------------------
    public void Pause()
    {
        if( m_audioSource != null )
        {
            // Pausing works by muting, so the clip keeps advancing while paused.
            m_audioSource.mute = true;
        }
    }
    public void UnPause()
    {
        if( m_audioSource != null )
        {
            // Restores the saved mute setting instead of unmuting outright, so a game muted in the
            // settings stays silent.
            m_audioSource.mute = SaveDataUtility.GetBool("mute_key",false);
        }
    }

    private IEnumerator _OnUpdate()
    {
        //PLAYを使わず再生する場合はNULLを返す
        if (m_initParam.id <= 0 && string.IsNullOrEmpty(m_initParam.assetFileName))
        {
            m_enumerator = null;
            yield break;
        }

        AudioClip audioClip = null;

        // リソースマネージャからはリクエスト実行.
        switch (m_initParam.generateMode)
        {
            case SoundDefines.GENERATE_MODE.ASSET_BUNDLE:
                //アセット名を取得
                m_assetName = _GetAssetName();

                bool isLoaded = false;

                ResourceManager resMgr = ResourceManager.GetInstance();
                // The callback sets isLoaded, and the loop below yields every frame until it
                // fires; audioClip stays null if the loaded object is not an AudioClip.
                resMgr.LoadAssetAsync(m_assetName, (Object obj) =>
                    {
                        audioClip = obj as AudioClip;
                        isLoaded = true;
                    }
                );

                while (!isLoaded) {
                    yield return( null );
                }
                break;

            case SoundDefines.GENERATE_MODE.RAW_DATA:
                audioClip = _GetRowdataClip();
                break;
                
            default:
                break;
        }

        // 指定したサウンドが存在しない場合はnullを返す
        if (audioClip == null) 
        {
            m_enumerator = null;
            yield break;
        }

        //　ロード中であれば待機.
        while (audioClip.loadState == AudioDataLoadState.Loading)
        {
            yield return null;
        }

        // ロード失敗していたらnullを返す.
        if (audioClip.loadState == AudioDataLoadState.Failed)
        {
            m_enumerator = null;
            yield break;
        }

        // サウンドのアクティベート.
        SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();
        m_audioSource = soundMgr.GetRootObject().AddComponent<AudioSource>();

        // オーディオソースのセットアップ
        m_audioSource.clip = audioClip;
        m_audioSource.loop = m_initParam.isLoop;
        m_audioSource.time = m_initParam.startTime;

        m_audioSource.volume = _GetVolume();

        m_audioSource.mute = SaveDataUtility.GetBool("mute_key",false);

        // 再生開始
		if (m_initParam.delay > 0.0f) {
			m_audioSource.PlayDelayed(m_initParam.delay);
		} else {
			m_audioSource.Play ();
		}

        // Runs while the source plays and no destroy is requested; with isLoop set, only
        // RequestDestroy or stopping the source from outside ends it. Fades advance only inside
        // this loop.
        while (m_audioSource.isPlaying && !m_isRequestDestroy)
        {
            //フェード処理
            _Fade();
            yield return null;
        }

        // サウンドの破棄リクエストをOn.
        m_isRequestDestroy = true;

        m_enumerator = null;
    }

    //----------------------------------------------
    //データがある場合は、配列からランダムにファイルを返す
    // アセット名を返す
    //----------------------------------------------
    private string _GetAssetName()
    {
        // BGM uses the given name, voices pick a weighted random name, and SE falls back to a name
        // built from the id, so id 42 gives so0000042; any other type gives null.
        switch (m_initParam.soundType)
        {
            case SoundDefines.SoundType.SOUND_TYPE_BGM:
                return m_initParam.assetFileName;

            case SoundDefines.SoundType.SOUND_TYPE_VOICE:
                return _GetVoiceFileName();

            case SoundDefines.SoundType.SOUND_TYPE_SE:
                if (string.IsNullOrEmpty(m_initParam.assetFileName))
                {
                    return string.Format("so{0:D7}", m_initParam.id);
                }
                return m_initParam.assetFileName;
                
        }
        return null;
    }

    //------------------------------------------
    //生データからAudioClipを生成して返す
    //-----------------------------------------
    private AudioClip _GetRowdataClip()
    {
        AudioClip clip = null;
        switch (m_initParam.soundType)
        {
            case SoundDefines.SoundType.SOUND_TYPE_BGM:
                string bgmPath = "Sound/BGM/" + m_initParam.assetFileName;
                bgmPath = bgmPath.Replace(".wav", string.Empty);
                clip = Resources.Load<AudioClip>(bgmPath);
                break;

            case SoundDefines.SoundType.SOUND_TYPE_SE:
                string sePath = "Sound/SE/so" + m_initParam.id.ToString("0000000;[0000000]");
                clip = (AudioClip)Resources.Load(sePath);
                break;

            case SoundDefines.SoundType.SOUND_TYPE_VOICE:
                string voiceFileName = _GetVoiceFileName();
                if (string.IsNullOrEmpty(voiceFileName) == false)
                {
                    string url = SoundDefines.Constants.SE_FILE_PATH +voiceFileName+".wav";
                    WWW www = new WWW( url );
                    clip = www.GetAudioClip(false,false);
                }
                break;
        }
        return clip;
    }

    //--------------------------------
    //Voiceを再生する場合、ランダムなファイル名をゲットする
    //--------------------------------
    private string _GetVoiceFileName()
    {
        string fileName = string.Empty;
        ParameterManager param = GameManager.GetInstance().GetParamManager();
        List<VoiceParam> voiceList = param.GetVoiceParamByType(m_initParam.id, m_initParam.voiceType);

        if (voiceList.Count > 0)
        {
            // Scales the current millisecond (0 to 999) to a point between 0 and the total rate,
            // and the loop picks the first entry whose running sum reaches it. For rates 3 and 7
            // at millisecond 499, range is about 4.99: 3 falls short and 10 reaches it, so the
            // second name wins. An empty list gives an empty string.
            float range = (System.DateTime.Now.Millisecond / 999f) * voiceList.Sum(x => x.rate);
            int sum = 0;
            foreach (VoiceParam val in voiceList)
            {
                sum += val.rate;
                if (range <= sum)
                {
                    fileName = val.name;
                    break;
                }
            }
        }
        return fileName;
    }

    //-----------------------
    // InitParamを返す
    //-----------------------
    public SoundDefines.CREATE_SOUND_INIT_PARAM GetInitParam()
    {
        return m_initParam;
    }

    //-----------------
    // AudioSourceを返す
    //-----------------
    public AudioSource GetAudiSource()
    {
        return m_audioSource;
    }

    //---------------------
    // ボリュームに値をいれる
    //---------------------
    private void _Fade()
    {
        if (m_fadeTime <= 0.0f)
            return;

        // Each step adds (after - before) / fadeTime / 60, so FadeOut(2) lowers the volume by
        // about 0.0083 per step, taking 120 steps from 1.0. A rising fade stops at its target, and
        // any fade stops at 0.
        m_audioSource.volume += (m_volumeAfter - m_volumeBefore) / m_fadeTime / FRAME_RATE;
        if (m_volumeAfter > m_volumeBefore && m_audioSource.volume >= m_volumeAfter)
        {
            m_audioSource.volume = m_volumeAfter;
            m_fadeTime = 0.0f;
        }
        else if (m_audioSource.volume <= 0.0f)
        {
            m_audioSource.volume = 0.0f;
            m_fadeTime = 0.0f;
        }

    }

    //-----------------------
    // フェードイン
    //-----------------------
    public void FadeIn(float fadeTime)
    {
        m_volumeBefore = 0f;
        m_volumeAfter = _GetVolume();
        m_fadeTime = fadeTime;
    }

    //-----------------------
    // フェードアウト
    //-----------------------
    public void FadeOut(float fadeTime)
    {
        m_volumeBefore = 1.0f;
        m_volumeAfter = 0.0f;
        m_fadeTime = fadeTime;
    }

    public void ChangeVolume()
    {
        if(null == m_audioSource)
        {
            return;
        }

        // Sets the volume directly, so a running fade carries on from the new value.
        if(m_audioSource.volume != _GetVolume())
        {
            m_audioSource.volume = _GetVolume();
        }
    }

    public void ChangeMute()
    {
        if(null == m_audioSource)
        {
            return;
        }
        m_audioSource.mute = SaveDataUtility.GetBool("mute_key",false);
    }

    /// <summary>
    /// Each sound type reads its own saved volume key, which defaults to 1. Other types play at 1.
    /// </summary>
    private float _GetVolume()
    {
        float volume = 1.0f;
        switch (m_initParam.soundType)
        {
            case SoundDefines.SoundType.SOUND_TYPE_BGM:
                volume = SaveDataUtility.GetFloat("bgm_volume_key", 1f);
                break;
            case SoundDefines.SoundType.SOUND_TYPE_SE:
                volume = SaveDataUtility.GetFloat("effect_key", 1f);
                break;
            case SoundDefines.SoundType.SOUND_TYPE_VOICE:
                volume = SaveDataUtility.GetFloat("voice_volume_key",1f);
                break;
            default:
                break;
        }
        return volume;
    }

    public void SetCallback(System.Action callback)
    {
        m_callback = callback;
    }
}
