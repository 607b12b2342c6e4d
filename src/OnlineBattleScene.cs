/*
 * Runs the online multiplayer battle. Initialize builds the battle from the matching JSON through
 * _BattleStart, starts the base initialization on the coroutine manager and subscribes a pause
 * handler; on pause the handler drops the socket and returns to the first scene. Each Update runs
 * _UpdateOnline. That method shows a disconnect message once, then sends the local player's chosen
 * action to the server once per action count, or applies an action stored for another seat's hero
 * to its manipurator. The two counters record the last sent and the last applied action count.
 * ResteSendReqCount zeroes them, and Dispose removes the pause handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// オンラインバトルシーン
/// </summary>
public class OnlineBattleScene : SceneCtrl
{
	/// <summary>
	/// Highest multiple-action count already sent. An action goes out only when the character's
	/// count exceeds it: with this at 2 and the character at 3, one request is sent and this
	/// becomes 3, and later frames still at 3 send nothing.
	/// </summary>
	private int m_sendActCount;

	/// <summary>
	/// Action count last seen at ACTION_BEGIN for another seat's hero. The next stored input is
	/// looked up at this value plus one: after count 3 begins, the following wait-input phase reads
	/// action 4.
	/// </summary>
	private int m_reqActCount;

	// 通信の切断表示
	private bool m_showDisconnectMsg;

	/// <summary>
	/// 初期化(コルーチン)
	/// </summary>
	/// <returns>The async.</returns>
	public override IEnumerator Initialize()
	{
		// The battle is built synchronously before the base initialization is started. That
		// coroutine is not awaited here; this method only yields a single frame.
		CoroutineManager coManager = GameManager.GetInstance().GetCoroutineManager();

		_BattleStart();

		// 基底初期化処理の実行
		coManager.Coroutine(base.Initialize(), null);

		// Dispose removes this same handler; the two calls must stay paired, or the handler would
		// outlive the scene.
		EventManager.GetInstance().onApplicationPause.Add(_OnApplicationPause);

		m_showDisconnectMsg = false;

		yield return null;
	}

	/// <summary>
	/// Acts only when the app is paused; resuming does nothing. It removes the network object,
	/// saves a flag under KEY_NETWORK_ERROR_TO_TITLE, and loads the scene at build index 0.
	/// </summary>
	private void _OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true)
		{
			// 通信を切る
			GameManager.GetInstance().RemoveGameNetworkSocketIO();

			// タイトル画面へ飛ばすフラグをONにしておく

			SaveDataUtility.SetBool("KEY_NETWORK_ERROR_TO_TITLE", true);

			// タイトル画面へ飛ばす！
			UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		}
	}

	/// <summary>
	/// インスタンス取得
	/// </summary>
	public static OnlineBattleScene GetInstance()
	{
		// Returns null whenever the current scene is not an OnlineBattleScene, because of the
		// as-cast.
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		return sceneManager.GetScene() as OnlineBattleScene;
	}

	/// <summary>
	/// 更新
	/// </summary>
	override public void Update()
	{
		_UpdateOnline();
	}

	/// <summary>
	/// 更新オンライン
	/// </summary>
	private void _UpdateOnline()
	{
		BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
		GameDataManager dataManager = GameManager.GetInstance().GetGameDataManager();
		GameBattleData battleData = dataManager.GetBattleData();
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		CharacterDefine.PLAYER_TYPE playerType = battleData.GetPlayerType();
		CharacterCtrl chrController = stateManager.GetCurrentCharacter();

		// 通信切れ
		GameNetworkSocketIO socketIO = GameManager.GetInstance().GetNetworkSocketIO();
		// With no socket object, disconnect handling is skipped entirely. The message is
		// suppressed during the game-set event or once a result screen exists. The flag is still
		// set to true, so the check does not repeat every frame. The window's callback clears the
		// flag and moves to the title.
		if (socketIO != null && socketIO.IsConnect() == false)
		{
			// 通信切れウィンドウ表示
			if (m_showDisconnectMsg == false)
			{
				// シーンチェンジのイベントが入っていなくても表示
				if ((stateManager.IsEvent(typeof(EventNode_GameSet)) == false)
					&& BattleResultComponent.GetInstance() == null)
				{
					guiManager.GenerateMessageWindow(
						"IDC_TEXT_0002014",  // 通信が切断されました
						delegate()
						{
							m_showDisconnectMsg = false;
							SceneManager.GetInstance().MoveFromBattle(GameDefines.SCENE_TYPE.SCENE_TYPE_TITLE);
						}
					);
				}
				m_showDisconnectMsg = true;
			}
		}

		// The action sync below needs a current character; without one, only the disconnect check
		// runs.
		if (chrController == null) return;

		ChrConditionCtrl cond = chrController.GetActionCtrl().GetConditionCtrl();
		// While the current character has either of these conditions, no input is sent or applied
		// for it.
		if (cond.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER) || 
		    cond.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN))
		{
			return;
		}

		CharacterOperator chrOperator = chrController.GetOperator();
		// Only player-operated and network-operated characters exchange actions; any other
		// operator type is skipped.
		if (!(chrOperator is PlayerOperator) && !(chrOperator is NetworkOperator))
		{
			return;
		}

		CharacterDefine.PLAYER_TYPE	targetPlayerType = chrController.GetPlayerType();
		CharacterDefine.HERO_TYPE	targetHeroType = chrController.GetHeroType();
		int	targetActCount = chrController.GetActionCtrl().GetStateCtrl().GetMultipleActCount();
		GameDefines.BATTLE_CHR_STATE	battleState = stateManager.GetChrBattleState();
		EventNode_ObjectUse objectUseEvent = stateManager.GetEventList().Find(x => x is EventNode_ObjectUse) as EventNode_ObjectUse;

		// There are two cases, both for the leader hero (HERO_TYPE_PLAYER) only. If it belongs to
		// the local seat, its input is sent. If it belongs to another seat, stored input is
		// applied to it. Buddy heroes fall into neither branch.
		if (playerType == targetPlayerType && targetHeroType == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
		{
			ChrManipurator	manipurator = chrOperator.GetManipurator();

			InputDefines.INPUT_TYPE	inputType			= manipurator.GetInputType();

			int targetCharacterHandle	= manipurator.GetTargetCharacterHandle();

			if (battleState == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_BEGIN)
			{
				// Sends only when an input has been chosen and the action count is new, so each
				// action count is sent at most once.
				if (inputType != InputDefines.INPUT_TYPE.INPUT_TYPE_NONE && m_sendActCount < targetActCount)
				{
					m_sendActCount = targetActCount;

					if (socketIO != null)
					{
						socketIO.RequestDungeonAction(targetPlayerType, targetHeroType,
							m_sendActCount, inputType, manipurator.GetTargetPos(),
							targetCharacterHandle, false, manipurator.GetObjectUsePos());
					}
				}
			}
			else
			{
				// Outside ACTION_BEGIN, an object-use event in its ACTION_BEGIN state triggers a
				// request with the object-use flag true, reusing the last sent count.
				if (objectUseEvent != null)
				{
					if (objectUseEvent.GetUseState() == InputDefines.OBJECT_USE_STATE.OBJECT_USE_STATE_ACTION_BEGIN)
					{
						if (socketIO != null)
						{
							socketIO.RequestDungeonAction(targetPlayerType, targetHeroType,
								m_sendActCount, inputType, manipurator.GetTargetPos(),
								targetCharacterHandle, true, manipurator.GetObjectUsePos());
						}
					}
				}
			}
		}
		else if (targetHeroType == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
		{
			// In the wait-input phase, input stored in battleData for the next count is applied.
			// Target position, target handle and object-use position are copied onto the
			// manipurator. The stored action is then cleared so it is applied only once.
			if (battleState == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT)
			{
				InputDefines.INPUT_TYPE	inputType = battleData.GetInputType(targetPlayerType, targetHeroType, m_reqActCount + 1);
				if (inputType != InputDefines.INPUT_TYPE.INPUT_TYPE_NONE)
				{
					Debug.LogError("アクション消費:" + inputType);
					int[] targetPos = new int[2];
					targetPos = battleData.GetTargetPos(targetPlayerType, targetHeroType);
					int targetCharacterHandle = battleData.GetTargetCharacterHandle(targetPlayerType, targetHeroType);

					int[] objectUsePos = battleData.GetObjectUsePos(targetPlayerType, targetHeroType);

					ChrManipurator manipurator = chrOperator.GetManipurator();
					manipurator.RequestInput(inputType);
					manipurator.SetTargetPos(targetPos);
					manipurator.SetTargetCharacterHandle(targetCharacterHandle);
					manipurator.SetObjectUsePos(objectUsePos);
					
					battleData.ClearAction(targetPlayerType, targetHeroType);
				}
			}
			else if (battleState == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_BEGIN)
			{
				// Records the count of the action now starting, so the next lookup asks for the
				// following one.
				m_reqActCount = targetActCount;
			}
		}
	}

	/// <summary>
	/// シーン変更
	/// </summary>
	public void SceneChange()
	{
	}

	/// <summary>
	/// バトル開始
	/// </summary>
	private void _BattleStart()
	{
		// Order matters here: seat data and the random seed are set up first. The map is generated
		// before heroes are placed, because start positions and directions come from the active
		// map. Battle state stays inactive until loading finishes.
		DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		BattleStateManager battleState = GameManager.GetInstance().GetBattleStateManager();
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		BattleUIManager uiManager = GameManager.GetInstance().GetBattleUIManager();

		battleData.SetBattleType(GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL);

		string json = battleData.GetMatchingJson();

		// Seeds Unity's random generator with the matching id, so clients given the same id get
		// the same sequence. The seed is set before DecisionDora and character generation, so any
		// Random use in them draws from it.
		Random.InitState(battleData.GetOnlineMatchingId());

		battleState.DecisionDora();

		// プレイヤーが乱入した場合のことも考えてキャラクター生成
		chrManager.Reload();
		battleState.SetBattle(true);

		// MiniJSON yields nested Dictionary<string, object> and List<object>. The keys read below
		// must be present, or the lookups throw.
		Dictionary<string, object> json_data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

		// バトル開始時にマップを生成
		if (dungeonMapManager != null && battleData != null)
		{
			dungeonMapManager.AddOnlineMatchingJson(json);

			// マップ生成
			dungeonMapManager.GenerateFloor();
		}

		// 行動順マッチング
		Dictionary<long, int> actionOrderMatching = new Dictionary<long, int>();
		// Builds a map from user_id to turn order. If a user id appears twice, the later entry
		// wins. Values are parsed through ToString, so numbers or numeric strings both work.
		List<object> actionOrderList = json_data["action_order_list"] as List<object>;
		foreach (var item in actionOrderList)
		{
			var dicItem = item as Dictionary<string, object>;
			long id = long.Parse(dicItem["user_id"].ToString());
			int order = int.Parse(dicItem["order"].ToString());
			actionOrderMatching[id] = order;
		}

        // Only the values of user_data_list are used; each one is handed to BattleHeroBuilder.
        Dictionary<string, object> list = json_data["user_data_list"] as Dictionary<string, object>;
        foreach (var item in list)
        {
            Dictionary<string, object> obj = item.Value as Dictionary<string, object>;

			BattleHeroBuilder heroBuilder = new BattleHeroBuilder();
			// true  : NPC
			// false : others
			heroBuilder.Initialize(obj, false);
			
			List<CharacterDefine.CHR_INIT_PARAM> chrList = heroBuilder.GenerateInitInfoList();
			
			CharacterDefine.PLAYER_TYPE playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
			UserParam userParam = heroBuilder.GetUserParam();

			// Turn order chooses the seat: 1 maps to PLAYER_1, and so on up to 4 and PLAYER_4. Any
			// other order keeps PLAYER_1 and registers no name, id or rating. A user missing from
			// action_order_list makes this lookup throw KeyNotFoundException.
			switch (actionOrderMatching[userParam.id])
			{
			case 1:
				playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
				// 名前を登録しておこう
				battleData.SetUserName(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, userParam.name);
				battleData.SetPlayerTypeByUserId(playerType, userParam.id);
				battleData.SetRatingPoint(playerType, userParam.rating);
				battleData.SetTournamentTitle(playerType, 0);
				break;
			case 2:
				playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2;
				// 名前を登録しておこう
				battleData.SetUserName(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2, userParam.name);
				battleData.SetPlayerTypeByUserId(playerType, userParam.id);
				battleData.SetRatingPoint(playerType, userParam.rating);
				battleData.SetTournamentTitle(playerType, 0);
				break;
			case 3:
				playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3;
				// 名前を登録しておこう
				battleData.SetUserName(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3, userParam.name);
				battleData.SetPlayerTypeByUserId(playerType, userParam.id);
				battleData.SetRatingPoint(playerType, userParam.rating);
				battleData.SetTournamentTitle(playerType, 0);
				break;
			case 4:
				playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4;
				// 名前を登録しておこう
				battleData.SetUserName(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4, userParam.name);
				battleData.SetPlayerTypeByUserId(playerType, userParam.id);
				battleData.SetRatingPoint(playerType, userParam.rating);
				battleData.SetTournamentTitle(playerType, 0);
				break;
			default:
				break;
			}

			// 称号昇格フラグを登録しておく
			battleData.SetIsPromotedTitleInNextVictory(playerType, heroBuilder.IsPromotedTitleInNextVictory());
			
			DungeonMapCtrl currentDungeonMapCtrl = dungeonMapManager.GetActiveMap();

			// Each init entry gets the seat, position and rotation, then is written back into
			// chrList at the end of the iteration.
			for( int i = 0; i < chrList.Count; i++ )
			{
				CharacterDefine.CHR_INIT_PARAM	chrInitParam;
				chrInitParam = chrList[i];
				chrInitParam.playerType = playerType;

				Vector2	position = currentDungeonMapCtrl.GetHeroStartPos(playerType, chrInitParam.heroType);
				CharacterDefine.CHR_DIRECTION_TYPE	dir
						= currentDungeonMapCtrl.GetHeroStartDirType(playerType, chrInitParam.heroType);
				Quaternion	rotation = ChrUtilities.ChrUtility.ConvertToQuaternion(dir);

				// The map's 2D start position becomes world X and Z, with Y fixed at 0.
				chrInitParam.position =	new Vector3(position.x, 0f, position.y);
				chrInitParam.rotation = rotation;

				switch( chrInitParam.heroType )
				{
				// The local user's leader gets a UI manipulator and becomes the player hero, and
				// other users' leaders become network heroes. Buddies 1 and 2 are generated as
				// buddy heroes; any other hero type generates nothing.
				case CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER:
					// 自分なら
					if (battleData.GetUserId() == userParam.id)
					{
						battleData.SetPlayerType(playerType);
						// Panels are rotated to the local user's seat, so each
						// client sees its own hero from the same side.
						currentDungeonMapCtrl.RotateAllPanel(playerType);
						chrInitParam.manipurator = new ChrUIManipurator();
						chrManager.GeneratePlayerHero(chrInitParam);
					}
					else
					{
						chrManager.GenerateNetworkHero(chrInitParam);
					}
					break;
				case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1:
				case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2:
					chrManager.GenerateBuddyHero(chrInitParam);
					break;
				}

				chrList[i] = chrInitParam;
			}
        }

		// とりあえず描画オフっとこ
		List<CharacterCtrl>	chrList1 = chrManager.GetChrList();
		// Every generated character is hidden at this point.
		foreach( CharacterCtrl chr in chrList1 )
		{
			chr.GetModelCtrl().SetVisible(false);
		}

		if (cameraManager != null)
		{
			cameraManager.GenerateDungeonCamera();
		}

		if (uiManager != null)
		{
			uiManager.CreateBattleUI();
		}

		// The state manager is left inactive; OnlineMatchingLoadScene activates it once enough
		// loading syncs arrive. The start events are queued with priorities 102, 101, 97 and 95
		// for appearance, start production, tarot and battle start.
		if( battleState != null )
		{
			DungeonMapCtrl	activeMap = dungeonMapManager.GetActiveMap();
			DungeonStageFloorParam	param = activeMap.GetStageFloorParam();
			if( param != null )
			{
				battleState.SetPlayerActionTime(param.limit_time);
			}

			battleState.SetActiveState(false);
		
			EventNode eventNode;

			eventNode = new EventNode_CharaAppeared();
			eventNode.SetPriority(102);
			battleState.AddEvent(eventNode);

			eventNode = new EventNode_BattleStartProduction();
			eventNode.SetPriority(101);
			battleState.AddEvent(eventNode);

			eventNode = new EventNode_Tarot();
			eventNode.SetPriority(97);
			battleState.AddEvent(eventNode);	

			eventNode = new EventNode_BattleStart();
			eventNode.SetPriority(95);
			battleState.AddEvent(eventNode);
		}
	}

	/// <summary>
	/// Zeroes both counters, so the next action counts are sent and applied again from the start.
	/// </summary>
	public void ResteSendReqCount()
	{
		m_sendActCount = 0;
		m_reqActCount = 0;
	}

	/// <summary>
	/// マルチタッチフラグの取得
	/// </summary>
	public override bool IsMultiTouch()
	{
		// The battle scene accepts multi-touch input.
		return true;
	}

	/// <summary>
	/// リソース解放
	/// </summary>
	public override void Dispose()
	{
		// Removes the pause handler added in Initialize, so a later pause no longer sends the app
		// to the title scene.
		base.Dispose();
		EventManager.GetInstance().onApplicationPause.Remove(_OnApplicationPause);
	}
}
