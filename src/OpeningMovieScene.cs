/*
 * Plays the downloaded opening movie, then moves to the title scene in user-policy mode with the
 * language from the OpeningMovieAttribute. Initialize loads the movie prefab. If the movie file
 * exists in persistent data, it plays once the player reports ready; otherwise the exit coroutine
 * starts at once. The movie ending, or a tap after playback began, runs _beforeDispose, which
 * stops and unloads the player and then calls GotoMainMenu. There a flag stops the title scene
 * from being created twice.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// オープニング有りのシーン属性.
/// </summary>
public class OpeningMovieAttribute : Attribute
{
    public LanguageOptionDefine.LANGUAGE_TYPE languageType { get; set; }
}

/// <summary>
/// オープニングシーン.
/// </summary>
public class OpeningMovieScene : SceneCtrl
{
    /// <summary>
    /// 強制ロード終了のタイム.
    /// </summary>
    private const float LOADING_CM_TIME = 15.0f;
    /// <summary>
    /// ムービーのオブジェクトＩＤ.
    /// </summary>
    private GameObject m_movieObject;
    /// <summary>
    /// 最後に通信が始まった時間.
    /// </summary>
    private float m_timer;
    /// <summary>
    /// メインメニューに移行するフラグ.
    /// </summary>
    private bool m_isGotoMainMenu;
    /// <summary>
    /// Set when playback starts. Taps are ignored until then, so when the movie file is missing a
    /// tap has no effect.
    /// </summary>
    private bool m_isReady;
    /// <summary>
    /// 画面タップによるスキップ中フラグ.
    /// </summary>
    private bool m_tapSkip = false;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="OpeningMovieScene"/> class.
    /// </summary>
    public OpeningMovieScene()
        : base()
    {
    }
    
    /// 初期化.
    public override IEnumerator Initialize()
    {
        yield return null;
        m_movieObject = ResourceUtility.InstantiatePrefab("Scene/Opening/MoviePrefab");
        //オープニングファイルのダウンロード確認.
        string movieFilePath = Application.persistentDataPath + "/" + GameDefines.Constants.OPENING_MOVIE_FILE;
        if (System.IO.File.Exists(movieFilePath))
        {
            //ムービーの再生.
            MediaPlayerCtrl mediaplayerCtrl = GameObjectUtility.SafeGetComponent<MediaPlayerCtrl>(m_movieObject);
            mediaplayerCtrl.m_strFileName = "file://" + movieFilePath;
            mediaplayerCtrl.OnReady += () =>
            {
                mediaplayerCtrl.Play();
                m_isReady = true;
            };
            mediaplayerCtrl.OnEnd += () =>
            {
                // Coroutines run on a MonoBehaviour of the movie object, because the scene class
                // is not a MonoBehaviour.
                m_movieObject.GetComponent<MonoBehaviour>().StartCoroutine(_beforeDispose());
            };
            // Autoplay is off, so playback starts only in OnReady, which also turns on tap
            // skipping.
            mediaplayerCtrl.m_bAutoPlay = false;
        }
        else
        {
            //ダウンロードされていないときはオープニングを飛ばす.
            m_movieObject.GetComponent<MonoBehaviour>().StartCoroutine(_beforeDispose());
        }
        yield return base.Initialize();
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public override void Update()
    {
        if (!m_isReady)
        {
            return;
        }

        if (FsInput.GetTouch(0) == FsInput.TouchType.Began && m_tapSkip == false && m_movieObject != null)
        {
            m_tapSkip = true;

            m_movieObject.GetComponent<MonoBehaviour>().StartCoroutine(_beforeDispose());
        }
    }
    /// <summary>
    /// ムービーの終わりを検地したときに呼ばれる.
    /// </summary>
    private IEnumerator _beforeDispose()
    {
        MediaPlayerCtrl ctrl = m_movieObject.GetComponentInChildren<MediaPlayerCtrl>();

        if (ctrl != null)
        {
            ctrl.Stop();

            yield return null;
            ctrl.UnLoad();
            // After Stop, one frame passes before UnLoad, then half a second more before the
            // player component is destroyed. With no player found, the coroutine goes straight to
            // the title transition.
            yield return new WaitForSeconds(0.5f);
            
            Object.Destroy(ctrl);
        }
        GotoMainMenu();
    }

    /// <summary>
    /// メインメニューに移行する.
    /// </summary>
    private void GotoMainMenu()
    {
        if (m_isGotoMainMenu == false)
        {
            m_isGotoMainMenu = true;

            OpeningMovieAttribute titleAttribute = attribute as OpeningMovieAttribute;

            TitleAttribute attr = new TitleAttribute();
            attr.languageType = titleAttribute.languageType;
            attr.mode = TitleSceneDefine.WINDOW.MODE_USER_POLICY;
            GameManager.GetInstance().GetSceneManager().GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_TITLE, attr, true);
        }
    }

    /// <summary>
    /// 開放.
    /// </summary>
    public override void Dispose()
    {
        Object.Destroy(m_movieObject);
        m_movieObject = null;
        
        base.Dispose();
    }
}
