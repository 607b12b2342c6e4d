/*
 * Creates and owns the game's subsystem managers, publishes itself as the static instance, and
 * forwards each frame's update to them. Initialize must run first: it sets the static instance,
 * builds each manager in a fixed order (two of them as components on the passed GameObject), then
 * picks the starting scene from a saved flag. Other code reaches the managers through GetInstance
 * and the getters, which return null until Initialize has built them. A Socket.IO connection is
 * added and torn down on demand on the network component's GameObject, replacing any previous one.
 */
using System;
using UnityEngine;
using SocketIO;

public class GameManager
{
	/// <summary>
	/// イベントマネージャ
	/// </summary>
	private EventManager m_eventManager = null;
	/// <summary>
	/// マップマネージャ
	/// </summary>
	private DungeonMapManager m_dungeonMapManager = null;
	/// <summary>
	/// キャラクタマネージャ
	/// </summary>
	private CharacterManager m_chrManager = null;
	/// <summary>
	/// シーンマネージャ
	/// </summary>
	private SceneManager m_sceneManager = null;
	/// <summary>
	/// パラメータマネージャ
	/// </summary>
	private ParameterManager m_paramManager = null;
	/// <summary>
	/// カメラマネージャ
	/// </summary>
	private CameraManager m_cameraManager = null;
	/// <summary>
	/// バトルステートマネージャ
	/// </summary>
	private BattleStateManager m_battleStateManager = null;
	/// <summary>
	/// ダメージマネージャ
	/// </summary>
	private DamageManager m_damageManager = null;
	/// <summary>
	/// Sfxマネージャ
	/// </summary>
	private SfxManager m_sfxManager = null;
	/// <summary>
	/// サウンドマネージャ
	/// </summary>
	private SoundManager m_soundManager = null;
	/// <summary>
	/// ネットワーク
	/// </summary>
	private GameNetwork m_network = null;
	/// <summary>
	/// ネットワーク
	/// </summary>
	private GameNetworkSocketIO m_networkSocketIO = null;
	/// <summary>
	/// データマネージャ
	/// </summary>
	private GameDataManager m_gameDataManager = null;
	/// <summary>
	/// ダメージHUDマネージャ
	/// </summary>
	private DamageHudManager m_damageHudManager = null;
	/// <summary>
	/// バレットマネージャ
	/// </summary>
	private BulletManager m_bulletManager = null;
	/// <summary>
	/// バトルUIマネージャ
	/// </summary>
	private BattleUIManager m_battleUiManager = null;
	/// <summary>
	/// リソースマネージャ
	/// </summary>
	private ResourceManager m_resourceManager = null;
	/// <summary>
	/// ゲーム設定
	/// </summary>
	private GameProperties m_gameProperties = null;
	/// <summary>
	/// guiマネージャ
	/// </summary>
	private GUIManager m_guiManager = null;
	/// <summary>
	/// コルーチンマネージャ
	/// </summary>
	private CoroutineManager m_coroutineManager = null;
	/// <summary>
	/// ターゲットマネージャ
	/// </summary>
	private TargetManager m_targetManager = null;
	/// <summary>
	/// ヘルプマネージャ
	/// </summary>
	private HelpManager m_helpManager = null;

	/// <summary>
	/// Set only by Initialize, so GetInstance returns null before that, and a later Initialize on
	/// another instance replaces it.
	/// </summary>
	private static GameManager g_gameManager = null;


	public GameManager()
	{
	
	}

	/// <summary>
	///  初期化
	/// </summary>
	public void Initialize(GameObject parrent)
	{
		// Caps rendering at 30 frames per second for the whole application.
		Application.targetFrameRate = 30;        // フレームレートを設定
		// Published before any manager is built, so a manager whose Initialize calls
		// GameManager.GetInstance() gets this object, but getters for managers built later in this
		// list still return null at that point.
		g_gameManager = this;

		m_sceneManager = new SceneManager();
		if (m_sceneManager != null)	{ m_sceneManager.Initialize(); }
		m_paramManager = new ParameterManager();
		if (m_paramManager != null)	{ m_paramManager.Initialize(); }
		m_eventManager = new EventManager();
		if (m_eventManager != null)	{ m_eventManager.Initialize(); }
		m_dungeonMapManager = new DungeonMapManager ();
		if (m_dungeonMapManager != null)	{ m_dungeonMapManager.Initialize(); }
		m_chrManager = new CharacterManager();
		if (m_chrManager != null)	{ m_chrManager.Initialize(); }
		m_cameraManager = new CameraManager();
		if (m_cameraManager != null)	{ m_cameraManager.Initialize(); }
		m_battleStateManager = new BattleStateManager();
		if (m_battleStateManager != null)	{ m_battleStateManager.Initialize(); }
		m_damageManager = new DamageManager();
		if (m_damageManager != null)	{ m_damageManager.Initialize(); }
		m_sfxManager = new SfxManager();
		if (m_sfxManager != null)	{ m_sfxManager.Initialize(); }
		m_soundManager = new SoundManager();
		if (m_soundManager != null)	{ m_soundManager.Initialize(); }
		m_battleUiManager = new BattleUIManager();
		if (m_battleUiManager != null)	{ m_battleUiManager.Initialize(); }
		// AddComponent ties the network and coroutine manager to the parrent GameObject, so they
		// live and die with it, unlike the plain objects above. AddGameNetworkSocketIO later adds
		// its components to this same network GameObject.
		m_network = parrent.AddComponent<GameNetwork>();
		if (m_network != null)	{ m_network.Initialize(); }
		m_coroutineManager = parrent.AddComponent<CoroutineManager>();
		if (m_coroutineManager != null)	{ m_coroutineManager.Initialize(); }
		// GameDataManager.GetInstance goes through GetGameDataManager, so that call yields null
		// until this line has run.
		m_gameDataManager = new GameDataManager();
		if (m_gameDataManager != null)	{ m_gameDataManager.Initialize(); }
		m_damageHudManager = new DamageHudManager();
		if (m_damageHudManager != null)	{ m_damageHudManager.Initialize(); }
		m_bulletManager = new BulletManager();
		if (m_bulletManager != null)	{ m_bulletManager.Initialize(); }
		m_gameProperties = new GameProperties();
		if (m_gameProperties != null)	{ m_gameProperties.Initialize(); }
		m_resourceManager = new ResourceManager();
		if( m_resourceManager != null )	{ m_resourceManager.Initialize(); }
		m_guiManager = new GUIManager();
		if( m_guiManager != null )	{ m_guiManager.Initialize(); }
		m_targetManager = new TargetManager();
		if (m_targetManager != null) { m_targetManager.Initialize(); }
		m_helpManager = new HelpManager();
		if ( m_helpManager != null ) { m_helpManager.Initialize(); }

		// A saved flag, false when absent, sends startup straight to the title scene instead of
		// the logo scene. On that branch the generated scene's Initialize is not called here,
		// while the logo scene is initialized right after generation.
		bool isNetworkError = SaveDataUtility.GetBool("KEY_NETWORK_ERROR_TO_TITLE", false);
		if (isNetworkError) {
			m_sceneManager.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_TITLE, null, false);
		} else {
			m_sceneManager.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_LOGO, null, false);							// シーンの初期化
			SceneCtrl scene = m_sceneManager.GetScene();								// シーンの取得
			scene.Initialize();															// 各シーンの初期化
		}
		// Cleared on both branches, so the title shortcut applies to one startup only; the next
		// launch starts at the logo again unless the flag is set anew.
		SaveDataUtility.SetBool ("KEY_NETWORK_ERROR_TO_TITLE", false);

	}

	/// <summary>
	/// インスタンスの取得
	/// </summary>
	public static GameManager GetInstance()
	{
		return g_gameManager;
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		// Ticks managers in a fixed order, scene first and input last, skipping any that is still
		// null. Managers not listed here, such as parameters, damage, game data, targets and help,
		// are not ticked by this method.
		if (m_sceneManager != null)	{ m_sceneManager.Update(); }
		if (m_battleUiManager != null) { m_battleUiManager.Update(); }
		if (m_eventManager != null) { m_eventManager.Update(); }
		if (m_dungeonMapManager != null) { m_dungeonMapManager.Update(); }
		if (m_chrManager != null) { m_chrManager.Update(); }
		if (m_cameraManager != null) { m_cameraManager.Update(); }
		if (m_battleStateManager != null) { m_battleStateManager.Update(); }
		if (m_sfxManager != null) { m_sfxManager.Update(); }
		if (m_soundManager != null) { m_soundManager.Update(); }
		if (m_damageHudManager != null) { m_damageHudManager.Update(); }
		if (m_bulletManager != null) { m_bulletManager.Update(); }
		if (m_resourceManager != null) { m_resourceManager.Update(); }
		if (m_guiManager != null) { m_guiManager.Update(); }
		FsInput.Update();
	}

	public GUIManager GetGUIManager()
	{
		return m_guiManager;
	}

	/// <summary>
	/// SceneManagerの取得
	/// </summary>
	public SceneManager GetSceneManager()
	{
		return m_sceneManager;
	}

	/// <summary>
	/// キャラ管理マネージャー
	/// </summary>
	public CharacterManager GetCharacterManager() {
		return m_chrManager;
	}

	/// <summary>
	/// イベント管理マネージャー
	/// </summary>
	public EventManager GetEventManager()
	{
		return m_eventManager;
	}

	/// <summary>
	/// マップ管理マネージャー
	/// </summary>
	public DungeonMapManager GetDungeonMapManager()
	{
		return m_dungeonMapManager;
	}

	/// <summary>
	/// カメラマネージャー
	/// </summary>
	public CameraManager GetCameraManager()
	{
		return m_cameraManager;
	}

	/// <summary>
	/// ターゲットマネージャー
	/// </summary>
	public TargetManager GetTargetManager()
	{
		return m_targetManager;
	}

	/// <summary>
	/// ヘルプマネージャー
	/// </summary>
	public HelpManager GetHelpManager()
	{
		return m_helpManager;
	}

	/// <summary>
	/// バトルUIマネージャー
	/// </summary>
	public BattleUIManager GetBattleUIManager()
	{
		return m_battleUiManager;
	}

	/// <summary>
	/// パラメータマネージャの取得
	/// </summary>
	public ParameterManager GetParamManager()
	{
		return m_paramManager;
	}

	/// <summary>
	/// バトルステートマネージャの取得
	/// </summary>
	public BattleStateManager GetBattleStateManager()
	{
		return m_battleStateManager;
	}

	/// <summary>
	/// ダメージマネージャの取得
	/// </summary>
	public DamageManager GetDamageManager()
	{
		return m_damageManager;
	}

	/// <summary>
	/// SFXマネージャの取得
	/// </summary>
	public SfxManager GetSfxManager()
	{
		return m_sfxManager;
	}

	/// <summary>
	/// サウンドマネージャの取得
	/// </summary>
	public SoundManager GetSoundManager()
	{
		return m_soundManager;
	}

	/// <summary>
	/// ネットワークの取得
	/// </summary>
	public GameNetwork GetNetwork()
	{
		return m_network;
	}

	/// <summary>
	/// コルーチンマネージャの取得
	/// </summary>
	public CoroutineManager GetCoroutineManager()
	{
		return m_coroutineManager;
	}

	/// <summary>
	/// ネットワーク生成
	/// </summary>
	public void AddGameNetworkSocketIO(string url)
	{
		// Removing first disconnects and destroys any existing Socket.IO pair, so repeated calls
		// with a new url keep one wrapper in the field. m_network comes from Initialize, so
		// calling this before it throws NullReferenceException.
		RemoveGameNetworkSocketIO ();
		m_networkSocketIO = m_network.gameObject.AddComponent<GameNetworkSocketIO> ();
		if (m_networkSocketIO != null)
		{
			// The socket component goes on the same GameObject as the wrapper and gets its url
			// before being handed over; RemoveGameNetworkSocketIO finds it again there through
			// GetComponent, so the two must stay together.
			SocketIOComponent socket = m_network.gameObject.AddComponent<SocketIOComponent> ();
			socket.Initialize (url);
			m_networkSocketIO.Initialize (socket);
		}
	}

	/// <summary>
	/// ネットワーク破棄
	/// </summary>
	public void RemoveGameNetworkSocketIO()
	{
		if (m_networkSocketIO != null)
		{
			// Only an open connection is disconnected before the components go away.
			if (m_networkSocketIO.IsConnect ())
			{
				m_networkSocketIO.DisConnect ();
			}
			// Unity's Destroy takes effect at the end of the current frame, so the components
			// still exist right after these calls; clearing the field makes GetNetworkSocketIO
			// return null at once.
			UnityEngine.Object.Destroy (m_networkSocketIO.GetComponent<SocketIOComponent>());
			UnityEngine.Object.Destroy (m_networkSocketIO);
			m_networkSocketIO = null;
		}
	}

	/// <summary>
	/// ネットワークの取得
	/// </summary>
	public GameNetworkSocketIO GetNetworkSocketIO()
	{
		return m_networkSocketIO;
	}
	 
	/// <summary>
	/// データマネージャーの取得
	/// </summary>
	public GameDataManager GetGameDataManager()
	{
		return m_gameDataManager;
	}

	/// <summary>
	/// ダメージHUDマネージャーの取得
	/// </summary>
	public DamageHudManager GetDamageHudManager()
	{
		return m_damageHudManager;
	}

	/// <summary>
	/// バレットマネージャの取得
	/// </summary>
	public BulletManager GetBulletManager()
	{
		return m_bulletManager;
	}

	/// <summary>
	/// リソースマネージャーの取得
	/// </summary>
	public ResourceManager GetResourceManager()
	{
		return m_resourceManager;
	}

	/// <summary>
	/// マップオブジェクトマネージャーの取得
	/// </summary>
	public DungeonMapObjectManager GetDungeonMapObjectManager()
	{
		// Forwards to the dungeon map manager; before Initialize has built it this throws
		// NullReferenceException instead of returning null.
		return m_dungeonMapManager.GetDungeonMapObjectManager ();
	}

	/// <summary>
	/// ゲーム設定
	/// </summary>
	public GameProperties GetGameProperties()
	{
		return m_gameProperties;
	}

	/// <summary>
	/// モーションビューアでゲーム起動するか
	/// </summary>
	public bool IsMotionViewScene()
	{
		// Always returns false; the answer depends on no field or setting.
		bool is_view = false;
		return is_view;
	}

	/// <summary>
	/// ダミーJSONに差し替えるか
	/// </summary>
	public bool IsChangeDummyJSON()
	{
		// Always returns false, like IsMotionViewScene.
		bool is_change = false;
		return is_change;
	}

	/// <summary>
	/// SNSログインをスキップしてログインする
	/// </summary>
	public bool IsSkipToSignIn()
	{
		// Always returns false.
		bool skip = false;
		return skip;
	}
}
