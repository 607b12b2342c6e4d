/*
 * Unity entry component that drives the game. Awake fixes the screen resolution and keeps the
 * display awake. Start turns off multi-touch, builds the GameManager and sets up the Google in-app
 * billing plugin. Update forwards every frame to the manager. Pause and quit are passed to
 * EventManager subscribers, and quit also clears battle data and unloads unused assets.
 */
using UnityEngine;

public class MainScript : MonoBehaviour
{
    private GameManager m_gameManager = null;

    /// <summary>
    /// Unityから呼ばれるStart
    /// </summary>
    public void Start()
    {
        // 共通の初期化
        _Initialize();

        m_gameManager = new GameManager();

        // ゲームメインフロー
        if (m_gameManager != null)
        {
            // The manager receives this component's GameObject at initialization.
            m_gameManager.Initialize(gameObject);
        }

        GameObject go = GameObject.Find("GoogleIABEventListener");
        GameObjectUtility.SafeGetComponent<MhtbGoogleIABEventListener>(go);

        Prime31.GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_KEY");
        Prime31.GoogleIAB.enableLogging(true);
    }

    /// <summary>
    /// Unityから呼ばれるAwake。
    /// </summary>
    public void Awake()
    {
        var reverseBars = true;
        // The third argument of Screen.SetResolution is the fullscreen flag, so this requests
        // 960x540 in full screen.
        Screen.SetResolution(960, 540, reverseBars);
        // NeverSleep stops the device screen from dimming or sleeping while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Unityから呼ばれるUpdate
    /// </summary>
    public void Update()
    {
        // The manager exists only after Start has run.
        if (m_gameManager != null)
        {
            m_gameManager.Update();
        }
    }

    /// <summary>
    /// Unityから呼ばれるOnGUI
    /// </summary>
    public void OnGUI()
    {
    }

    //================================================================================
    // プライベート関数
    //================================================================================
    // 共通の初期化処理
    private void _Initialize()
    {
        // With multi-touch off, Unity reports only one touch at a time.
        Input.multiTouchEnabled = false;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        EventManager instance = EventManager.GetInstance();
        if (instance != null)
        {
            // pauseStatus is true when the app goes to the background and false when it resumes.
            ActionUtility.Calls(instance.onApplicationPause, pauseStatus);
        }
    }

    private void OnApplicationQuit()
    {
        EventManager instance = EventManager.GetInstance();
        if (instance != null)
        {
            ActionUtility.Calls(instance.onApplicationQuit);
        }

        // Battle data is cleared after the quit listeners have run, so they can still read it.
        SceneManager instance2 = SceneManager.GetInstance();
        if (instance2 != null)
        {
            instance2.ClearBattleData();
        }

        // Runs last so that assets released by the earlier steps can also be unloaded.
        Resources.UnloadUnusedAssets();
    }
}
