/*
 * Runs online matchmaking as a two-level state machine that Update polls every frame. m_stateType
 * cycles BEGIN → UPDATE → FINISH for the current m_matchingState, and _Finish moves
 * m_matchingState one step on and returns to BEGIN. The flow waits for a session id, asks the web
 * API for a node server address, then creates and connects the Socket.IO client. It requests a
 * matching, joins its room and counts users until four have joined, requests the matching finish,
 * then switches to the online battle scene once that scene is initialized. Network replies arrive
 * through callbacks that write GameManager state, and the polling steps read that state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineMatchingScene : SceneCtrl
{
	/// <summary>
	/// Steps of the flow in the order _Finish walks through them. SIGN_IN_INPUT_WAIT is left
	/// directly from _Update and NEXT_LOAD_SCENE is the last step, so _Finish has a case for
	/// neither.
	/// </summary>
	private enum MATCHING_SCENE_STATE
	{
		MATCHING_SCENE_STATE_SIGN_IN_INPUT_WAIT = 0 ,
		MATCHING_SCENE_STATE_GET_SERVER_ADDRESS,
		MATCHING_SCENE_STATE_SERVER_CONNECT,
		MATCHING_SCENE_STATE_MACHING_REQUEST,
		MATCHING_SCENE_STATE_MATCHING_UPDATE,
		MATCHING_SCENE_STATE_MATCHING_FINISH,

		MATCHIN_SCENE_STATE_SELECT_AD,

		MATCHIN_SCENE_STATE_NEXT_LOAD_SCENE,
	}

	/// <summary>
	/// Phase within the current step: BEGIN runs a start action once, UPDATE polls each frame until
	/// the step is done, and FINISH moves to the next step. Both fields start at their zero values,
	/// so a new scene begins in SIGN_IN_INPUT_WAIT with BEGIN.
	/// </summary>
	private enum STATE_TYPE
	{
		STATE_TYPE_BEGIN,
		STATE_TYPE_UPDATE,
		STATE_TYPE_FINISH,
	}

	private MATCHING_SCENE_STATE	m_matchingState;
	private STATE_TYPE	m_stateType;
	/// <summary>
	/// UI created in Initialize. It shows the joined-user count and is destroyed in Dispose.
	/// </summary>
	private OnlineMatchingComponent m_component;

	/// <summary>
	/// Packs the stage, the dungeon and the hero status list into an OnlineMatchingAttribute. Later
	/// steps read it back through the attribute property to send the stage id and to reopen the
	/// party menu on back.
	/// </summary>
	public static void GenerateScene(DungeonStageParam dungeonStageParam,DungeonParam dungeonParam, List<HeroStatusCalculator> statusList)
	{
		OnlineMatchingAttribute	onlineMatchingAttribute	= new OnlineMatchingAttribute();
		onlineMatchingAttribute.dungeonStage		= dungeonStageParam;
		onlineMatchingAttribute.dungeonParam		= dungeonParam;
		onlineMatchingAttribute.statusList			= statusList;

		
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		sceneManager.GenerateScene( GameDefines.SCENE_TYPE.SCENE_TYPE_MATCHING, onlineMatchingAttribute, true );
	}


	// インスタンスを取得
	public static OnlineMatchingScene GetInstance()
	{
		// Returns null when the current scene is not an OnlineMatchingScene, because the cast uses
		// as.
		SceneManager	sceneManager	= GameManager.GetInstance().GetSceneManager();
		return sceneManager.GetScene() as OnlineMatchingScene;
	}

	public override IEnumerator Initialize()
	{
		// The battle data gets a fixed login id and password before the UI is shown.
		// base.Initialize then sets the initialized flag and turns off multi-touch, since
		// IsMultiTouch is not overridden here.
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		battleData.SetLoginId("1");
		battleData.SetPassword("1");
		m_component = OnlineMatchingComponent.Show(this);
		yield return base.Initialize();
	}

	// 更新
	public override void Update()
	{
		switch (m_stateType)
		{
		case STATE_TYPE.STATE_TYPE_BEGIN:
			_Begin();
			break;
		case STATE_TYPE.STATE_TYPE_UPDATE:
			_Update();
			break;
		case STATE_TYPE.STATE_TYPE_FINISH:
			_Finish();
			break;
		}
	}

	private void _Begin()
	{
		switch (m_matchingState)
		{
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_GET_SERVER_ADDRESS:
				_BeginGetServerAddress();
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_SERVER_CONNECT:
				// While the Socket.IO client does not exist yet, this returns before switching to
				// UPDATE, so the connect is tried again on the next frame.
				if( !_BeginConnectionStart() )
				{
					return;
				}
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MACHING_REQUEST:
				_BeginMatchingStart();
				break;
			// These steps have no start action and go straight to polling.
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MATCHING_UPDATE:
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MATCHING_FINISH:
				break;
			case MATCHING_SCENE_STATE.MATCHIN_SCENE_STATE_SELECT_AD:
				break;
			case MATCHING_SCENE_STATE.MATCHIN_SCENE_STATE_NEXT_LOAD_SCENE:
				_BeginLoadScene();
				break;
		}

		// Reached after every start action except a failed connect, so each start action runs only
		// once per step.
		m_stateType	= STATE_TYPE.STATE_TYPE_UPDATE;
	}

	public void _BeginGetServerAddress()
	{
		//サーバーアドレス取得
		_RequestGetServerAddress();
	}

	private void _RequestGetServerAddress()
	{
		GameNetwork network							= GameManager.GetInstance().GetNetwork();
		GameSystemData systemData					= GameManager.GetInstance().GetGameDataManager().GetSystemData();
		
		WWWForm	form	= new WWWForm();
		form.AddField("session_id",					systemData.GetSessionId());
		form.AddField("master_version",				systemData.GetMasterVersion());
		
		//マッチング情報要求
		network.RequestConnection("api/online/matching/get_node_server_address",
		                          form, _CallbackGetServerAddress);
	}

	private void _CallbackGetServerAddress(string json)
	{
		// The address is read from node_server_address. When that key is absent, an empty string
		// is passed on. Creating the Socket.IO client here is what _UpdateGetServerAddress waits
		// for.
		Dictionary<string,object>	response	= (Dictionary<string,object>)MiniJSON.Json.Deserialize( json );
		string serverAddres = string.Empty;
		if(response.ContainsKey("node_server_address")){
			serverAddres = response["node_server_address"].ToString();
		}
		GameManager.GetInstance().AddGameNetworkSocketIO(serverAddres);
	}
	//! Socketio初期化開始
	public bool _BeginConnectionStart()
	{
		//ソケットサーバーへ接続
		GameNetworkSocketIO clientConnection = GameManager.GetInstance().GetNetworkSocketIO();
		// Returns false while the client has not been created, which makes _Begin retry on the
		// next frame.
		if(clientConnection == null){
			return false;
		}
		clientConnection.Connect();
		return true;
	}

	private void _BeginMatchingStart()
	{
		//マッチングを要求する
		GameNetwork network							= GameManager.GetInstance().GetNetwork();
		// Needs the attribute set by GenerateScene. The stage id is the only scene value sent with
		// the start request.
		OnlineMatchingAttribute	onlineMatchingAttribute	= attribute as OnlineMatchingAttribute;
		int dungeonStageId = onlineMatchingAttribute.dungeonStage.id;
		_RequestOnlineMatchingStart(dungeonStageId);
	}

	private void _RequestOnlineMatchingStart(int dungeonStageId)
	{
		GameNetwork network							= GameManager.GetInstance().GetNetwork();
		GameSystemData systemData					= GameManager.GetInstance().GetGameDataManager().GetSystemData();
		GameBattleData battleData					= GameManager.GetInstance().GetGameDataManager().GetBattleData();

		WWWForm	form	= new WWWForm();
		form.AddField("session_id",					systemData.GetSessionId());
		form.AddField("master_version",				systemData.GetMasterVersion());
		form.AddField("dungeon_stage_id",			dungeonStageId);
		
		//マッチング開始
		network.RequestConnection("api/online/matching/start",
		                          form, _CallbackOnlineMatchingStart);
	}

	private void _CallbackOnlineMatchingStart(string json){
		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		GameBattleData battleData					= GameManager.GetInstance().GetGameDataManager().GetBattleData();
		// The reply is handed to the battle data as a coroutine. _UpdateMatchingStart then polls
		// the battle data for a positive matching id.
		IEnumerator co = battleData.OnlineMatchingStart(json);
		coroutineManager.StartCoroutine(co);
	}



	private void _BeginLoadScene()
	{
		// 次のシーンにいく
		SceneManager	sceneManager = GameManager.GetInstance().GetSceneManager();
		if( sceneManager != null )
		{
			// Creates the battle scene as the next scene without switching to it.
			// _UpdateLoadingScene switches once that scene reports it is initialized.
			sceneManager.GenerateNextScene(GameDefines.SCENE_TYPE.SCENE_TYPE_ONLINE_BATTLE,null);
		}
	}

	/// <summary>
	/// 更新分岐
	/// </summary>
	private void _Update()
	{
		GameSystemData	systemData	= GameManager.GetInstance().GetGameDataManager().GetSystemData();
		switch (m_matchingState)
		{
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_SIGN_IN_INPUT_WAIT:
				// Leaves the wait once a session id exists. This step has no FINISH phase: it sets
				// the next step and BEGIN directly.
				if( !string.IsNullOrEmpty( systemData.GetSessionId() ) )
				{
					m_matchingState	= MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_GET_SERVER_ADDRESS;
					m_stateType	= STATE_TYPE.STATE_TYPE_BEGIN;
				}
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_GET_SERVER_ADDRESS:
				_UpdateGetServerAddress();
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_SERVER_CONNECT:
				_UpdateConnectionStart();
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MACHING_REQUEST:
				_UpdateMatchingStart();
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MATCHING_UPDATE:
				_UpdateMachingUpdate();
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MATCHING_FINISH:
				_UpdateMatchingFinish();
				break;
			case MATCHING_SCENE_STATE.MATCHIN_SCENE_STATE_SELECT_AD:
				_UpdateSelectAd();
				break;
			case MATCHING_SCENE_STATE.MATCHIN_SCENE_STATE_NEXT_LOAD_SCENE:
				_UpdateLoadingScene();
				break;
		}
	}

	private void _UpdateMatchingFinish(){
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		// battleData.SetMatchingJson stores the finish reply requested in
		// _RequestOnlineMatchingFinish. Any non-empty value ends this step.
		if(battleData.GetMatchingJson() != string.Empty){
			m_stateType	= STATE_TYPE.STATE_TYPE_FINISH;
		}
	}

	private void _UpdateMachingUpdate(){
		GameNetworkSocketIO socket = GameManager.GetInstance().GetNetworkSocketIO();
		// With no client the disconnect check is skipped and counting goes on.
		if(socket != null){
			if(!socket.IsConnect()){//切断されてたらタイトルに戻す
				DebugLog.LogError("ソケット通信が切断されました。");
				WindowUtility.GenerateToTitleErrorWindow(null);
				m_stateType	= STATE_TYPE.STATE_TYPE_FINISH;
				return;
			}
		}

		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		int userNum = battleData.GetMatchingNum();
		m_component.SetCount(userNum);
		// The count is shown on every frame. For example, counts of 1, 2 and 3 only update the UI.
		// At 4 or more, the back button is disabled, the finish request is sent once and the step
		// ends, because FINISH stops further polling here.
		if(userNum >= 4){
			m_component.SetEnabledBackButton(false);
			_RequestOnlineMatchingFinish();
			m_stateType	= STATE_TYPE.STATE_TYPE_FINISH;
		}
	}

	private void _RequestOnlineMatchingFinish()
	{
		GameNetwork network							= GameManager.GetInstance().GetNetwork();
		GameSystemData systemData					= GameManager.GetInstance().GetGameDataManager().GetSystemData();
		GameBattleData battleData					= GameManager.GetInstance().GetGameDataManager().GetBattleData();
		DungeonMapManager dungeonMapManager			= GameManager.GetInstance().GetDungeonMapManager();

		int onlineMatchingId = GameManager.GetInstance().GetGameDataManager().GetBattleData().GetOnlineMatchingId();

		OnlineMatchingAttribute	onlineMatchingAttribute	= attribute as OnlineMatchingAttribute;
		DungeonStageParam	stage					= onlineMatchingAttribute.dungeonStage;
		// The stage param and name go to the dungeon map manager before the finish request, so
		// they are set before the battle scene is loaded later.
		dungeonMapManager.SetStageParam( stage );
		dungeonMapManager.SetStageName( stage.name );
		int dungeonStageId = onlineMatchingAttribute.dungeonStage.id;
		
		// マッチング情報要求
		WWWForm	form	= new WWWForm();
		form.AddField("session_id",					systemData.GetSessionId());
		form.AddField("master_version",				systemData.GetMasterVersion());
		// The matching id is the one the start reply left in the battle data.
		form.AddField("online_matching_id",			onlineMatchingId);
		form.AddField("dungeon_stage_id",			dungeonStageId.ToString());

		network.RequestConnection("api/online/matching/finish",
		                          form, battleData.SetMatchingJson);
	}

	public void _UpdateGetServerAddress()
	{
		GameNetworkSocketIO clientConnection = GameManager.GetInstance().GetNetworkSocketIO();
		// The step ends as soon as _CallbackGetServerAddress has created the client. The reply
		// itself is not checked here.
		if( clientConnection != null )
		{
			m_stateType	= STATE_TYPE.STATE_TYPE_FINISH;
		}
	}

	//! Socketio初期化終了待ち
	public void _UpdateConnectionStart()
	{
		GameNetworkSocketIO clientConnection = GameManager.GetInstance().GetNetworkSocketIO();

		// Polls each frame until connected. Then the step ends and the connection request is sent
		// over the socket.
		if( clientConnection != null && clientConnection.IsConnect())
		{
			m_stateType	= STATE_TYPE.STATE_TYPE_FINISH;
			clientConnection.RequestConnection();
		}
	}
	
	private void _UpdateMatchingStart()
	{
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		int onlineMatchingId = battleData.GetOnlineMatchingId();
		GameNetworkSocketIO clientConnection = GameManager.GetInstance().GetNetworkSocketIO();
		// Joining the room needs both a matching id above 0 from the start reply and a live
		// socket. Whichever arrives last ends the step.
		if(onlineMatchingId > 0 && clientConnection != null && clientConnection.IsConnect()){
			m_stateType	= STATE_TYPE.STATE_TYPE_FINISH;
			clientConnection.RequestJoinRoom();
		}
	}
	
	/// <summary>
	/// Ends on its first poll, so this step lasts one BEGIN/UPDATE/FINISH cycle.
	/// </summary>
	private void _UpdateSelectAd()
	{
		//何らかの広告表示見送り
		m_stateType	= STATE_TYPE.STATE_TYPE_FINISH;
	}

	private void _UpdateLoadingScene()
	{
		GameManager	gameManager	= GameManager.GetInstance();

		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		// Waits for the scene created in _BeginLoadScene. Battle start is marked and the battle
		// state manager is turned on just before the switch.
		if( sceneManager != null && sceneManager.IsNextSceneInitialized() )
		{
			GameBattleData battleData	= gameManager.GetGameDataManager().GetBattleData();
			// 戦闘開始時に呼ぶ
			battleData.SetIsBattleStart();

			//! バトル開始更新をアクティブに
			BattleStateManager battleStateManager = gameManager.GetBattleStateManager();
			battleStateManager.SetActiveState( true );

			sceneManager.NextScene();
		}
	}

	public override void Dispose(){
		base.Dispose();
		// Destroys the UI created in Initialize, so Initialize must have run before this.
		GameObject.Destroy(m_component.gameObject);
		m_component = null;
	}
	
	private void _Finish()
	{
		// Maps each step to the next one. States without a case keep their value, and every call
		// returns to BEGIN.
		switch (m_matchingState)
		{
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_GET_SERVER_ADDRESS:
				m_matchingState	= MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_SERVER_CONNECT;
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_SERVER_CONNECT:
				m_matchingState	= MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MACHING_REQUEST;
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MACHING_REQUEST:
				m_matchingState	= MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MATCHING_UPDATE;
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MATCHING_UPDATE:
				m_matchingState	= MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MATCHING_FINISH;
				break;
			case MATCHING_SCENE_STATE.MATCHING_SCENE_STATE_MATCHING_FINISH:
				m_matchingState	= MATCHING_SCENE_STATE.MATCHIN_SCENE_STATE_SELECT_AD;
				break;
			case MATCHING_SCENE_STATE.MATCHIN_SCENE_STATE_SELECT_AD:
				m_matchingState	= MATCHING_SCENE_STATE.MATCHIN_SCENE_STATE_NEXT_LOAD_SCENE;
				break;
		}

		m_stateType	= STATE_TYPE.STATE_TYPE_BEGIN;
	}

	/// <summary>
	/// Leaves matching for the main menu. Battle data is reset only while the socket is connected,
	/// but the Socket.IO client is removed in every case. Once the main menu is created, the party
	/// menu opens in battle mode for the dungeon and stage taken from the attribute.
	/// </summary>
	private void _OnClickBackButton(){
		OnlineMatchingAttribute onlineMatchingAttribute  = attribute as OnlineMatchingAttribute;
		GameNetworkSocketIO socket = GameManager.GetInstance().GetNetworkSocketIO();
		GameDataManager	gameDataManager	= GameManager.GetInstance().GetGameDataManager();
		GameBattleData battleData = gameDataManager.GetBattleData();
		if(socket != null && socket.IsConnect()){
			battleData.Initialize();
		}
		GameManager.GetInstance().RemoveGameNetworkSocketIO();

		MainMenuScene.GenerateScene(new MainMenuSceneAttribute()
		                            {
			onGeneratedAction = ()=>{
				PartyMenuComponent.ChangeScene(
					PartyAttribute.DISP_MODE.BATTLE,
					onlineMatchingAttribute.dungeonParam, 
					onlineMatchingAttribute.dungeonStage);

			}
		});
	}

	/// <summary>
	/// Returns null when the scene was not created with an OnlineMatchingAttribute.
	/// </summary>
	public OnlineMatchingAttribute GetAttr()
	{
		return attribute as OnlineMatchingAttribute;
	}
}
