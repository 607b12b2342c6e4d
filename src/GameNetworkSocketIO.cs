/*
 * Exchanges online battle messages with a Socket.IO server. Outgoing requests read the user id and
 * room from the shared battle data and emit "s_" events. Handlers registered in Initialize receive
 * "c_" events and write counts, action logs or disconnect state back into that same battle data.
 * Initialize must run before Connect or any request, because every one of them uses the stored
 * socket. Action log history entries are checked against the stored action id, and an entry that
 * does not fit is requested again from the room.
 */
using UnityEngine;
using SocketIO;

//! ソケットIOマネージャークラス
public class GameNetworkSocketIO : MonoBehaviour {
	/// <summary>
	/// Set only by Initialize. Connect guards against it being null, while the other methods assume
	/// Initialize has already run.
	/// </summary>
	private SocketIOComponent m_socket;
	public GameNetworkSocketIO(){
		
	}
	//! 初期化
	public void Initialize(SocketIOComponent socket){
		m_socket = socket;
		// Registers one handler per server-to-client event name. Each handler receives the event's
		// JSON payload in SocketIOEvent.data.
		m_socket.On ("c_room_num", _CallbackRoomNum);
		m_socket.On ("c_loading_finish_sync", _CallbackLoadingFinishSync);
		m_socket.On ("c_battle_start_sync", _CallbackBattleStartSync);
		m_socket.On ("c_action_log", _CallbackActionLog);
		m_socket.On ("c_action_log_history", _CallbackActionLogHistory);
		m_socket.On ("c_disconnect", _CallbackDisconnect);
	}
	//! 接続
	public void Connect(){
		// Logs an error and returns without connecting when no socket has been supplied yet.
		if( ( m_socket == null ) ){
			DebugLog.LogError("socket is null");
			return;
		}
		m_socket.Connect ();
	}
	//! 接続しているか
	public bool IsConnect(){
		// Reads the connection flag of the socket object held inside the component.
		return m_socket.socket.IsConnected;
	}
	//! 切断
	public void DisConnect(){
		m_socket.Close ();
	}
	//! コネクションリクエスト
	public void RequestConnection(){
		// The payload carries only the user id from the battle data, for example {"user_id": 42}.
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		long userId = battleData.GetUserId ();
		JSONObject send_data = new JSONObject(JSONObject.Type.OBJECT);
		send_data.AddField("user_id", userId);
		m_socket.Emit("s_connection", send_data);
	}
	//! アクションコールバックをリクエスト
	public void RequestActionCallback( int actionId ){
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		string userName = battleData.GetUserName ();
		
	}
	//! ログの出力
	public void OutputLog( string msg ){
		
	}
	//! クライアントアクションコールバックをリクエスト
	public void RequestClientActionCallback( CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType, CharacterDefine.CHR_ACTION_TYPE actionType ){
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		string userName = battleData.GetUserName ();
		
	}
	//! ルーム参加リクエスト
	public void RequestJoinRoom(){
		// Sends the pair {user_id, room}, where room is the online matching id kept in the battle
		// data.
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		long userId = battleData.GetUserId ();
		int room = battleData.GetOnlineMatchingId();
		JSONObject send_data = new JSONObject(JSONObject.Type.OBJECT);
		send_data.AddField("user_id", userId);
		send_data.AddField("room", room);
		m_socket.Emit("s_join_room", send_data);
	}
	//! ルーム人数受けとる
	private void _CallbackRoomNum(SocketIOEvent e){
		JSONObject data = e.data;
		// The count arrives as a string and goes through int.Parse, so a non-numeric value throws
		// inside this handler.
		int roomNum = int.Parse(data.GetField("room_num").str);
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		battleData.SetMatchingNum(roomNum);
	}
	//! ロード終了同期リクエスト
	public void RequestLoadingFinishSync(){
		// Uses the same user_id/room payload as the join request, under the loading-finished event
		// name.
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		long userId = battleData.GetUserId ();
		int room = battleData.GetOnlineMatchingId();
		JSONObject send_data = new JSONObject(JSONObject.Type.OBJECT);
		send_data.AddField("user_id", userId);
		send_data.AddField("room", room);
		m_socket.Emit("s_loading_finish_sync", send_data);
	}
	//! ロード終了同期
	private void _CallbackLoadingFinishSync(SocketIOEvent e){
		JSONObject data = e.data;
		// The sync count arrives as a numeric string, is parsed, and is stored unchanged in the
		// battle data.
		int syncNum = int.Parse(data.GetField("loading_finish_sync_num").str);
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		battleData.SetLoadingFinishSyncNum(syncNum);
	}
	//! バトル開始同期リクエスト
	public void RequestBattleStartSync(){
		// Uses the same payload shape again, under the battle-start event name.
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		long userId = battleData.GetUserId ();
		int room = battleData.GetOnlineMatchingId();
		JSONObject send_data = new JSONObject(JSONObject.Type.OBJECT);
		send_data.AddField("user_id", userId);
		send_data.AddField("room", room);
		m_socket.Emit("s_battle_start_sync", send_data);
	}
	//! バトル開始同期
	private void _CallbackBattleStartSync(SocketIOEvent e){
		JSONObject data = e.data;
		// Mirrors the loading-finish handler, for the battle-start count.
		int syncNum = int.Parse(data.GetField("battle_start_sync_num").str);
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		battleData.SetBattleStartSyncNum(syncNum);

	}
	//! ダンジョンアクションリクエスト
	public void RequestDungeonAction ( 
                                      CharacterDefine.PLAYER_TYPE playerType, 
                                      CharacterDefine.HERO_TYPE heroType, 
                                      int actCount,
                                      InputDefines.INPUT_TYPE inputType,
                                      int[] targetPos = null,
                                      int targetCharacterHandle = -1,
                                      bool isDecideObjectUse = false,
                                      int[] objectUsePos = null 
                                       ){
		// Packs one player input into a flat "log" object. Its keys are exactly the ones both
		// action-log handlers read back, and the outer object adds user_id, hero_type and room.
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		long userId = battleData.GetUserId ();
		int room = battleData.GetOnlineMatchingId ();
		int seed = 0;
		// A null target becomes {-1, -1}, so both TARGET_POS keys are always present and carry -1
		// for "no position".
		if (targetPos == null) {
			targetPos = new int[2];
			targetPos [0] = -1;
			targetPos [1] = -1;
		}
		JSONObject send_data = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject json_log = new JSONObject(JSONObject.Type.OBJECT);
		// Enums are sent as ints. The receiving handlers cast them back in the same way.
		json_log.AddField ("PLAYER_TYPE", (int)playerType);
		json_log.AddField ("HERO_TYPE", (int)heroType);
		json_log.AddField ("ACT_COUNT", actCount);
		json_log.AddField ("INPUT_TYPE", (int)inputType);
		json_log.AddField ("TARGET_POS_X", targetPos [0] );
		json_log.AddField ("TARGET_POS_Y", targetPos [1] );
		json_log.AddField ("TARGET_CHARACTER_HANDLE", targetCharacterHandle );
		json_log.AddField ("SEED", seed );
		json_log.AddField ("IS_DECIDE_OBJECT_USE", isDecideObjectUse);
		// Only the first two entries of objectUsePos are read. A null array sends -1 for both
		// axes.
		json_log.AddField ("OBJECT_USE_X", objectUsePos != null ? objectUsePos [0] : -1 );
		json_log.AddField ("OBJECT_USE_Y", objectUsePos != null ? objectUsePos [1] : -1 );
		send_data.AddField("user_id", userId);
		send_data.AddField ("hero_type", (int)heroType);
		send_data.AddField("room", room);
		send_data.AddField("log", json_log);
		m_socket.Emit("s_dungeon_action", send_data);
	}
	//! ダンジョンアクションログコールバック
	private void _CallbackActionLog(SocketIOEvent e){
		JSONObject data = e.data;
		// The payload nests the action under "data", which holds an integer action_id and an
		// action_log object with the key layout RequestDungeonAction sends.
		JSONObject msgData = data.GetField ("data");
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		int actionLogFirstId = (int)msgData.GetField ("action_id").i;
		// Stores the received id as the current action id. The history handler compares incoming
		// ids against this value.
		battleData.SetActionId( (int)msgData.GetField ("action_id").i );
		RequestActionCallback (actionLogFirstId);
		JSONObject jsonLog = msgData.GetField ("action_log");
		// Each numeric field is read as its long value and narrowed to int before being cast to
		// its enum.
		CharacterDefine.PLAYER_TYPE playerType = (CharacterDefine.PLAYER_TYPE)(int)jsonLog.GetField ("PLAYER_TYPE").i;
		CharacterDefine.HERO_TYPE heroType = (CharacterDefine.HERO_TYPE)(int)jsonLog.GetField ("HERO_TYPE").i;
		int actCount = (int)jsonLog.GetField ("ACT_COUNT").i;
		InputDefines.INPUT_TYPE inputType = (InputDefines.INPUT_TYPE)(int)jsonLog.GetField ("INPUT_TYPE").i;
		// Positions are rebuilt as two-element arrays. A position sent as -1 therefore arrives as
		// {-1, -1}, never as null.
		int[] targetPos = new int[2];
		targetPos [0] = (int) jsonLog.GetField ("TARGET_POS_X").i;
		targetPos [1] = (int) jsonLog.GetField ("TARGET_POS_Y").i;
		int targetCharacterHandle = (int) jsonLog.GetField ("TARGET_CHARACTER_HANDLE").i;
		int seed = (int)jsonLog.GetField ("SEED").i;
		bool isDecideObjectUse = jsonLog.GetField ("IS_DECIDE_OBJECT_USE").b;
		int[] objectUsePos = new int[2];
		objectUsePos [0] = (int)jsonLog.GetField ("OBJECT_USE_X").i;
		objectUsePos [1] = (int)jsonLog.GetField ("OBJECT_USE_Y").i;
		// Passes the decoded action to the battle data in the same argument order used for
		// sending, with the received seed included.
		battleData.AddAction ( 
		                      playerType, 
		                      heroType, 
		                      actCount,
		                      inputType,
		                      targetPos,
		                      targetCharacterHandle,
		                      seed,
		                      isDecideObjectUse,
		                      objectUsePos 
		                      ); 
	}
	//! ダンジョンアクションログ履歴コールバック
	private void _CallbackActionLogHistory(SocketIOEvent e){
		JSONObject data = e.data;
		// The history payload holds one entry under "action_log_history", containing action_id and
		// action_log.
		JSONObject historyData = data.GetField ("action_log_history");
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		int actionLogHistoryId = (int)historyData.GetField ("action_id").i;
		// For example, a stored id of 5 and a history id of 4 pass this check: the stored id
		// becomes 4 and entry 4 is added. A stored id of 7 with the same history id fails, and id
		// 4 is requested again.
		if (battleData.GetActionId () == ( actionLogHistoryId + 1 )) {
			//1つ足りないなら追加
			battleData.SetActionId ( (int)historyData.GetField ("action_id").i );
			// Decodes the entry field by field, exactly as _CallbackActionLog does.
			JSONObject jsonLog = historyData.GetField ("action_log");
			CharacterDefine.PLAYER_TYPE playerType = (CharacterDefine.PLAYER_TYPE)(int)jsonLog.GetField ("PLAYER_TYPE").i;
			CharacterDefine.HERO_TYPE heroType = (CharacterDefine.HERO_TYPE)(int)jsonLog.GetField ("HERO_TYPE").i;
			int actCount = (int)jsonLog.GetField ("ACT_COUNT").i;
			InputDefines.INPUT_TYPE inputType = (InputDefines.INPUT_TYPE)(int)jsonLog.GetField ("INPUT_TYPE").i;
			int[] targetPos = new int[2];
			targetPos [0] = (int) jsonLog.GetField ("TARGET_POS_X").i;
			targetPos [1] = (int) jsonLog.GetField ("TARGET_POS_Y").i;
			int targetCharacterHandle = (int) jsonLog.GetField ("TARGET_CHARACTER_HANDLE").i;
			int seed = (int)jsonLog.GetField ("SEED").i;
			bool isDecideObjectUse = jsonLog.GetField ("IS_DECIDE_OBJECT_USE").b;
			int[] objectUsePos = new int[2];
			objectUsePos [0] = (int)jsonLog.GetField ("OBJECT_USE_X").i;
			objectUsePos [1] = (int)jsonLog.GetField ("OBJECT_USE_Y").i;
			battleData.AddAction ( 
			                      playerType, 
			                      heroType, 
			                      actCount,
			                      inputType,
			                      targetPos,
			                      targetCharacterHandle,
			                      seed,
			                      isDecideObjectUse,
			                      objectUsePos 
			                      ); 
		}
		else{
			//足りないのでリトライ
			int room = battleData.GetOnlineMatchingId ();
			// The retry payload holds only the room and the history id just received, with no user
			// id.
			JSONObject send_data = new JSONObject(JSONObject.Type.OBJECT);
			send_data.AddField("room", room);
			send_data.AddField("action_id", actionLogHistoryId);
			m_socket.Emit("s_action_log_history", send_data);
		}
	}
	//! 切断を受け取る
	private void _CallbackDisconnect(SocketIOEvent e){
		JSONObject data = e.data;
		// The disconnected user's id arrives as a numeric string and is mapped to a player slot
		// through the battle data.
		int userId = int.Parse(data.GetField("user_id").str);
		GameDataManager gdmng = GameManager.GetInstance ().GetGameDataManager ();
		GameBattleData battleData = gdmng.GetBattleData ();
		BattleStateManager bsmng = GameManager.GetInstance ().GetBattleStateManager ();
		CharacterDefine.PLAYER_TYPE playerType = battleData.GetPlayerTypeByUserId ( userId );
		//2P相手の場合はオートプレイにする
		HeroCtrl hero = GameManager.GetInstance ().GetCharacterManager ().GetPlayerCtrl(playerType) as HeroCtrl;
		battleData.AddDisconnectNum ();
		if (hero != null) {
			battleData.SetDisconnect( playerType );
			hero.ToggleAutoPlay (true, false);
			hero.GetOperator().GetManipurator().Thinking (); 
		}
		//IDC_TEXT_0002013対戦相手( {0} )との通信が切断されました
		string[] messages = { battleData.GetUserName( playerType ) };
		//ゲームセット終了後にはメッセージ表示を行わない
		if (!bsmng.IsEvent (typeof(EventNode_GameSet)) && BattleResultComponent.GetInstance () == null) {
			GameManager.GetInstance ().GetGUIManager ().GenerateMessageWindow ("IDC_TEXT_0002013", messages);
		}
	}

}
