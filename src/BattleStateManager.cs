/*
 * Runs a turn-based battle one frame at a time, either stepping the head of a priority-ordered
 * event queue or running a chain of per-character phase actions. While any EventNode is queued,
 * only the first one is begun or updated and nothing else moves forward. Once the queue is empty,
 * queued BATTLE_ACTION_INFO entries run until one reports it is still busy, and when none remain
 * the current character steps to its next BATTLE_CHR_STATE and an action for that state is queued.
 * When the END phase wraps back to START, the code checks for game set, game over or floor clear,
 * and otherwise hands the turn to the next living character in m_turnChrHandleList, raising turn
 * and party-change events. SetActiveState(true) must run first to build the turn order and seed
 * the first action; the input time limit, the two destiny cards and their bonus rates, and a
 * per-turn dead list are also kept here.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;



public class BattleStateManager
{
	/// <summary>
	/// Only BATTLE_MAIN_STATE_BATTLE_UPDATE makes Update do any work; every other value leaves the
	/// battle idle.
	/// </summary>
	private GameDefines.BATTLE_MAIN_STATE m_currentMainState;
	/// <summary>
	/// Phase of the current character; _NextState advances it only after the action list has fully
	/// drained.
	/// </summary>
	private GameDefines.BATTLE_CHR_STATE m_currentChrBattleState;
	/// <summary>
	/// Handle of the character whose turn it is: -1 after Initialize or Dispose, 0 as a placeholder
	/// in SetActiveState until the first character is chosen.
	/// </summary>
	private int m_currentChrHandle;

	/// <summary>
	/// Pending phase actions; _BattleUpdate sorts them by descending priority on every pass and
	/// runs only the head.
	/// </summary>
	private List<GameDefines.BATTLE_ACTION_INFO> m_battleActionList = new List<GameDefines.BATTLE_ACTION_INFO>();
	/// <summary>
	/// Turn order. SetActiveState appends parties for player types 1 to 4, and _NextChrHandle
	/// appends any characters that are not yet listed; only Dispose replaces it.
	/// </summary>
	private List<int> m_turnChrHandleList = new List<int>();
	/// <summary>
	/// Only index 0 of this list runs; AddEvent re-sorts it by priority and then by insertion index
	/// whenever a queued event has a positive priority.
	/// </summary>
	private List<EventNode> m_eventNodeList = new List<EventNode>();
	/// <summary>
	/// Counter stamped onto each event in AddEvent and used as the tie-break so that equal-priority
	/// events keep their insertion order.
	/// </summary>
	private int m_eventIndex;

	/// <summary>
	/// Starts at 1 and grows each time _NextChrHandle wraps past the end of the turn order.
	/// </summary>
	private int m_currentTurn = 1;
	/// <summary>
	/// Full input time per turn, set by SetPlayerActionTime and used to refill m_inputTimer.
	/// </summary>
	private float m_actionLimitTime = 0;
	/// <summary>
	/// Outside dungeons this counts down the seconds left for input; in dungeons it counts up the
	/// seconds spent waiting; -1 means unset.
	/// </summary>
	private float m_inputTimer = 0;
	/// <summary>
	/// Set through SetBattle; together with auto battle it turns on the 10-turn limit in
	/// _BattleUpdate.
	/// </summary>
	private bool m_isOnlineBattle = false;
	private List<CharacterCtrl> m_turnDeadList = new List<CharacterCtrl>();

	/// <summary>
	/// Front and back destiny cards drawn by DecisionDora; CalcCardRate grants a bonus when a
	/// card's type matches.
	/// </summary>
	private DestinyCardParam m_dora;
	private DestinyCardParam m_uraDora;

	/// <summary>
	/// Dungeon-only turn banner flags: m_isTurnEffect and m_isStartTurnEffect are reset at the
	/// start of each round, and m_startTurnEffect records whether the player or the enemy side has
	/// acted first.
	/// </summary>
	private bool m_isTurnEffect = false;
	private GameDefines.TURN_HAVE m_startTurnEffect = GameDefines.TURN_HAVE.TURN_HAVE_NONE;
	private bool m_isStartTurnEffect = false;

	/// <summary>
	/// Holds the most recent surprise event that the turn-count check queued.
	/// </summary>
	private EventNode_Surprise m_eventNodeSurprise = null;

	public BattleStateManager () {
	}

	/// <summary>
	/// The instance comes from GameManager, so there is no static instance in this class.
	/// </summary>
	public static BattleStateManager GetInstance() {
		return GameManager.GetInstance().GetBattleStateManager();
	}

	public void Initialize() {
		m_currentChrHandle = -1;
		m_inputTimer = -1f;
	}

	/// <summary>
	/// Returns PLAYER_TYPE_NONE when the current handle does not resolve, for example the -1 left
	/// by Initialize.
	/// </summary>
	public CharacterDefine.PLAYER_TYPE GetCurrentPlayerType() {
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();

		CharacterCtrl ctrl = characterManager.GetCharacterByHandle(m_currentChrHandle);
		return ctrl != null ? ctrl.GetOriginPlayerType() : (CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE);
    }

	public CharacterCtrl GetCurrentCharacter() {
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl ctrl = characterManager.GetCharacterByHandle(m_currentChrHandle);
		return ctrl;
	}


    /// <summary>
    /// Per-frame entry point; the main state is changed only through SetBattleState, SetActiveState
    /// or Dispose.
    /// </summary>
    public void Update()
	{
		switch (m_currentMainState) {
		case GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_NONE:
			break;
		case GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_START_BEGIN:
			break;
		case GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_START_WAIT:
			break;
		case GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_START_FINISH:
			break;
		case GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_UPDATE:
			_BattleUpdate();
			break;
		case GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_END_BEGIN:
			break;
		case GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_END_WAIT:
			break;
		case GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_END_FINISH:
			break;
		}
	}

	/// <summary>
	/// Puts the manager back to its pre-battle values. The action, turn-order and event lists are
	/// replaced with new instances, so a list obtained earlier from GetEventList keeps its old
	/// contents, while m_turnDeadList is cleared in place. m_eventIndex, the turn banner flags and
	/// m_eventNodeSurprise are left as they are.
	/// </summary>
	public void Dispose() {
		m_currentChrHandle = -1;
		m_inputTimer = -1f;

		m_currentMainState = GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_NONE;
		m_currentChrBattleState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START;
		m_currentChrHandle = -1;
		m_battleActionList = new List<GameDefines.BATTLE_ACTION_INFO>();
		m_turnChrHandleList = new List<int>();
		m_eventNodeList = new List<EventNode>();
		m_currentTurn = 1;
		m_actionLimitTime = 0f;
		m_inputTimer = -1f;
		m_isOnlineBattle = false;
		m_turnDeadList.Clear();
		m_dora = null;
		m_uraDora = null;
	}

	/// <summary>
	/// バトルの状態を設定します
	/// </summary>
	/// <param name="state">State.</param>
	public void SetBattleState(GameDefines.BATTLE_MAIN_STATE state){
		// Stores the state only; none of the lists or the current character are touched.
		m_currentMainState = state;
	}

	public int GetCurrentTurn() {
		return m_currentTurn;
	}

	/// <summary>
	/// Outside dungeons this returns the seconds already used: with a limit of 30 and 12 left it
	/// returns 18. In dungeons the timer already counts up, so it is returned as is.
	/// </summary>
	public float GetActionTime() {
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
			return (m_actionLimitTime - m_inputTimer);
		} else {
			return m_inputTimer;
		}

	}
	/// <summary>
	/// Sets both values so that a countdown starts from a full limit.
	/// </summary>
	public void SetPlayerActionTime(float time) {
		m_actionLimitTime = time;
		m_inputTimer = time;
	}

	/// <summary>
	/// ドラ・裏ドラを決める
	/// </summary>
	public void DecisionDora() {

		// Both cards are drawn independently from the same rate group, so they can share a destiny
		// type; CalcCardRate allows for that case.
		ParameterManager param = GameManager.GetInstance().GetParamManager();
		DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        DungeonStageParam dungeonStageParam = dungeonMapManager.GetStageParam();
        m_dora = param.GetRandomDestinyCardByGroupId(dungeonStageParam.destiny_card_rate_group_id);
		m_uraDora = param.GetRandomDestinyCardByGroupId(dungeonStageParam.destiny_card_rate_group_id);

		GameNetworkSocketIO socket = GameManager.GetInstance().GetNetworkSocketIO();
		if (socket != null) {
			// A missing card is logged as 0.
			socket.OutputLog("表ドラ:" + ((m_dora != null) ? m_dora.destiny_type : 0) + " 裏ドラ:" + ((m_uraDora != null) ? m_uraDora.destiny_type : 0));
		}
	}

	/// <summary>
	/// アクティブの状態を設定します
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void SetActiveState(bool isActive) {
		// Activating starts the update state, starts the scene's BGM, builds the turn order and
		// queues the first character's START action plus a party-change event. Deactivating stops
		// updates and drops queued events and actions, but keeps the turn order and the turn
		// counter.
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();

		if (isActive) {
			m_currentChrHandle = 0;
			m_currentMainState = GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_UPDATE;
			// Dungeon scenes arm the turn banner and clear its latch so that _BattleUpdate can
			// record which side acts first.
			if (GameManager.GetInstance().GetSceneManager().GetScene() is DungeonScene) {
				m_isTurnEffect = true;
				soundManager.GenerateBGM("bgm_m06.wav", 0, 0);
				m_isStartTurnEffect = false;
				m_startTurnEffect = GameDefines.TURN_HAVE.TURN_HAVE_NONE;
			} else {
				// バトルシーンのBGM
				soundManager.GenerateBGM("bgm_m04.wav", 0, 0);
			}

			// 初期ターン相手情報作成
			{
				CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
				if (characterManager != null) {
					// CharaList順で
					_GenerateStartVO();
					// i from 0 to 3 maps to player types 1 to 4, and each party is sorted by
					// ascending hero-type value before its handles are appended; a party whose
					// hero types are 2, 0, 1 is listed as 0, 1, 2.
					for (int i = 0; i < 4; i++) {
						CharacterDefine.PLAYER_TYPE playerType = (CharacterDefine.PLAYER_TYPE)(i + 1);
						var m_playerList = characterManager.GetPartyCharacters(playerType);
						m_playerList.Sort((x, y) => (int)x.GetHeroType() - (int)y.GetHeroType());
						foreach (var partyChara in m_playerList) {
							m_turnChrHandleList.Add(partyChara.GetChrHandle());
						}
					}
				}

				// インデックス0のキャラをターンにセット
				CharacterCtrl chara = characterManager.GetCharacterByHandle(m_turnChrHandleList[0]);
				// The first handle in the turn order receives a START action. The begin-turn
				// events pass -1 as the previous handle, and because the party-change event is now
				// queued, _BattleUpdate plays it before the START action runs.
				if (chara != null) {
					GameDefines.BATTLE_ACTION_INFO info;
					info = new GameDefines.BATTLE_ACTION_INFO();
					info.chrHandle = chara.GetChrHandle();
					info.battleState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START;
					info.action = chara.GetActionCtrl().GetStateCtrl().Start;
					info.playerType = chara.GetPlayerType();
					info.heroType = chara.GetHeroType();
					m_battleActionList.Add(info);
					m_currentChrHandle = chara.GetChrHandle();

					EventManager eventManager = GameManager.GetInstance().GetEventManager();
					// このキャラのターン始まったぜ！！
					ActionUtility.Calls(eventManager.onCharaBeginTurn, chara);

					// このキャラのターンに変わったぜ！！
					ActionUtility.Calls(eventManager.onBeginTurn, -1, chara.GetChrHandle());


					// 一番最初はパーティチェンジ演出
					var e = new EventNode_PartyChange();
					e.SetNextChrHandle(chara.GetChrHandle());
					this.AddEvent(e);
				}
			}
		} else {
			// Turn order, turn counter and cards survive deactivation; Dispose is what resets
			// them.
			m_currentChrHandle = 0;
			m_currentMainState = GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_NONE;
			m_eventNodeList.Clear();
			m_battleActionList.Clear();
		}
	}

	/// <summary>
	/// 開始セリフ
	/// </summary>
	void _GenerateStartVO() {
		// Chooses the opening voice index. Dungeons always use index 1. Otherwise this player's
		// rating points are compared with the highest among the other players, and then levels are
		// compared: my 1200 points against a best rival of 1500 gives index 4; 1500 against 1200
		// with my level 20 against a best rival level of 18 gives index 6; anything else gives
		// index 3.
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		GameBattleData batteData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();

		HeroParam hero = ((HeroCtrl)characterManager.GetPlayerCtrl(batteData.GetPlayerType())).GetHeroParam();
		if (batteData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
			soundManager.GenerateVoice(hero.voice_group_id, 1, 0f);
		} else {
			// The array is read at indices 1 to 4, one per player type, so it needs at least five
			// elements.
			int[] ratingPointArray	= batteData.GetRatingPointArray();
			int myPt				= -1;
			int myLv				= -1;
			int enemyPt				= -1;
			int enemyLv				= -1;

			// PvPはPTが多い／Lvが高いで分類
			for(int i = 1; i <= 4; ++i) {
				if(i == (int)batteData.GetPlayerType()) {
					myPt	= ratingPointArray[i];
					HeroCtrl heroCtrl = characterManager.GetPlayerCtrl((CharacterDefine.PLAYER_TYPE)i) as HeroCtrl;
					if(heroCtrl != null) {
						myLv = heroCtrl.GetLevel();
					}
				} else {
					// Rival values start at -1 and only grow, so a slot without a HeroCtrl never
					// raises the rival level.
					enemyPt	= Mathf.Max(enemyPt, ratingPointArray[i]);
					HeroCtrl heroCtrl = characterManager.GetPlayerCtrl((CharacterDefine.PLAYER_TYPE)i) as HeroCtrl;
					if(heroCtrl != null) {
						enemyLv = Mathf.Max(enemyLv, heroCtrl.GetLevel());
					}
				}
			}

			// Equal points do not take this branch and fall through to the level comparison.
			if(myPt < enemyPt) {
				soundManager.GenerateVoice(hero.voice_group_id, 4, 0f);
			} else if(myLv > enemyLv) {
				soundManager.GenerateVoice(hero.voice_group_id, 6, 0f);
			} else {
				soundManager.GenerateVoice(hero.voice_group_id, 3, 0f);
			}
		}
	}

	public DestinyCardParam GetDora() {
		return m_dora;
	}

	public DestinyCardParam GetUraDora() {
		return m_uraDora;
	}

	public void ClearEventList() {
		m_eventNodeList.Clear();
	}

	/// <summary>
	/// ネットの時間
	/// </summary>
	public float GetTime() {
		// Reports the remaining input time clamped at zero, so the unset value -1 reads as 0;
		// dungeons always report 0.
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
			return (m_inputTimer > 0.0f) ? m_inputTimer : 0.0f;
		} else {
			return 0.0f;
		}
	}

	/// <summary>
	/// 弓矢の移動イベントを削除
	/// </summary>
	public void RemoveArrowMoveEvent() {
		// The index steps back after each removal so that the element shifted into the same slot
		// is also checked. Removing the running head event means the next event in line begins on
		// the next frame.
		for (int i = 0; i < m_eventNodeList.Count; i++) {
			var e = m_eventNodeList [i] as EventNode_ArrowMove;
			if (e != null) {
				m_eventNodeList.RemoveAt (i);
				i--;
			}
		}
	}

	/// <summary>
	/// ネットでの対戦状態か設定します
	/// </summary>
	/// <param name="isBattle">If set to <c>true</c> is battle.</param>
	public void SetBattle(bool isBattle) {
		m_isOnlineBattle = isBattle;
	}

	/// <summary>
	/// ネットでの対戦状態か取得
	/// </summary>
	/// <returns><c>true</c>, if battle was ised, <c>false</c> otherwise.</returns>
	public bool IsBattle() {
		return m_isOnlineBattle;
	}

	/// <summary>
	/// オートバトルフラグ取得
	/// </summary>
	/// <returns><c>true</c>, if auto battle was ised, <c>false</c> otherwise.</returns>
	public bool IsAutoBattle() {
		// Reads the battle type straight from GameDataManager's instance rather than through
		// GameManager.
		GameBattleData gameBattleData = GameDataManager.GetInstance().GetBattleData();
		return gameBattleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO;
	}

	/// <summary>
	/// 対戦フラグ取得
	/// </summary>
	/// <returns><c>true</c>, if normal battle, <c>false</c> otherwise.</returns>
	public bool IsNormalBattle() {
		GameBattleData gameBattleData = GameDataManager.GetInstance().GetBattleData();
		return gameBattleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL;
	}

	/// <summary>
	/// ダンジョンフラグ取得
	/// </summary>
	/// <returns><c>true</c>, if dungeon, <c>false</c> otherwise.</returns>
	public bool IsDungeon() {
		GameBattleData gameBattleData = GameDataManager.GetInstance().GetBattleData();
		return gameBattleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON;
	}

	/// <summary>
	/// 攻撃を追加する
	/// </summary>
	/// <param name="info">Info.</param>
	public void AddSubAction(GameDefines.BATTLE_ACTION_INFO info) {
		// The entry is appended, but _BattleUpdate sorts by descending priority before every run,
		// so a higher-priority entry runs ahead of the current phase action. List.Sort is not
		// stable, so entries with equal priority may change order.
		m_battleActionList.Add(info);
	}

	/// <summary>
	/// 現在のキャラのハンドルを取得します
	/// </summary>
	/// <returns>The current chr handle.</returns>
	public int GetCurrentChrHandle() {
		return m_currentChrHandle;
	}


	/// <summary>
	/// バトルステートの情報をリセットする
	/// </summary>
	public void ResetState() {
		// Restarts from the first handle in the turn order, not from the current character, so the
		// turn order must not be empty. Queued events stay in place and still run before the new
		// START action.
		m_battleActionList.Clear();
		// 初期ターン相手情報作成
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		// インデックス0のキャラをターンにセット
		CharacterCtrl chara = characterManager.GetCharacterByHandle(m_turnChrHandleList[0]);
		if (chara != null) {
			// Per-turn properties are reset before the START action is queued, so START sees a
			// fresh turn.
			chara.GetActionCtrl().ResetOwnerTurnProperty();
			GameDefines.BATTLE_ACTION_INFO info;
			info = new GameDefines.BATTLE_ACTION_INFO();
			info.chrHandle = chara.GetChrHandle();
			info.battleState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START;
			info.action = chara.GetActionCtrl().GetStateCtrl().Start;
			info.playerType = chara.GetPlayerType();
			info.heroType = chara.GetHeroType();
			m_battleActionList.Add(info);
			m_currentChrHandle = chara.GetChrHandle();
        }

		if (GameManager.GetInstance().GetSceneManager().GetScene() is DungeonScene) {
			m_isTurnEffect = true;
			m_isStartTurnEffect = false;
			m_startTurnEffect = GameDefines.TURN_HAVE.TURN_HAVE_NONE;
		}

		m_currentChrBattleState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START;
	}

	/// <summary>
	/// キャラバトル状態を取得します
	/// </summary>
	/// <returns>The chr battle state.</returns>
	public GameDefines.BATTLE_CHR_STATE GetChrBattleState() {
		return m_currentChrBattleState;
	}

	/// <summary>
	/// バトルメインステートを取得する
	/// </summary>
	/// <returns>The main state.</returns>
	public GameDefines.BATTLE_MAIN_STATE GetMainState() {
		return m_currentMainState;
	}

	/// <summary>
	/// 実行する魔法をスタックする
	/// </summary>
	/// <param name="eventNode">Event node.</param>
	public void AddEvent(EventNode eventNode) {
		// With every priority at zero or below, the list stays in insertion order. Once any event
		// has a positive priority, the whole list is rebuilt ordered by descending priority and
		// then by index: adding C (priority 2, index 7) to [A (0, 5), B (0, 6)] gives [C, A, B]. A
		// higher-priority arrival can therefore move ahead of a head event that is already
		// running.
		eventNode.SetIndex(m_eventIndex++);
		m_eventNodeList.Add(eventNode);

		var avtiveEvent = m_eventNodeList.Find(a => a.GetPriority() > 0);
		if (avtiveEvent != null) {
			m_eventNodeList = m_eventNodeList
				.OrderByDescending(e => e.GetPriority())
				.ThenBy(e => e.GetIndex())
				.ToList();
		}
	}

	/// <summary>
	/// イベントリストを取得
	/// </summary>
	/// <returns>The event list.</returns>
	public List<EventNode> GetEventList() {
		// Returns the live list; AddEvent's re-sort and Dispose swap in new instances, so callers
		// should not keep the reference.
		return m_eventNodeList;
	}

	/// <summary>
	/// 指定したイベントがあるかどうか
	/// </summary>
	/// <returns><c>true</c>, if class was evented, <c>false</c> otherwise.</returns>
	/// <param name="eventNodeClass">Event node class.</param>
	public bool IsEvent(Type eventNodeClass) {
		// Matches the exact runtime type only; subclasses of eventNodeClass do not count.
		return m_eventNodeList.Exists(x => x.GetType() == eventNodeClass);
	}

    private void _BattleUpdate()
    {
        GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();


        // HP gauge panels are re-layered by camera distance on every frame, whether or not events
        // are queued.
        HpConditionSort();
        // Only the head event advances. It gets Begin while its state is EVENT_STATE_BEGIN and
        // Update afterwards, so Begin is called on every frame until the event leaves that state.
        // A finished event is removed, and the next one begins on the following frame.
        if (m_eventNodeList.Count > 0)
        {
            EventNode prio = m_eventNodeList[0];
            if (prio.GetEventState() == StateDefine.EVENT_STATE.EVENT_STATE_BEGIN)
            {
                prio.Begin();
            }
            else
            {
                // 実行中は1フレームごとに更新
                prio.Update();
                if (prio.IsEnd())
                {
                    // リストから削除
                    m_eventNodeList.RemoveAt(0);
                }
            }
        }
        else if (m_eventNodeList.Count == 0)
        {
            // アクション再生
            while (true)
            {
                // Runs as many actions as finish within this frame; the loop stops at the first
                // action that reports it is still busy, or when the list is empty.
                if (m_battleActionList.Count > 0)
                {
                    m_battleActionList.Sort((GameDefines.BATTLE_ACTION_INFO a, GameDefines.BATTLE_ACTION_INFO b) =>
                        b.priority - a.priority
                    );
                    GameDefines.BATTLE_ACTION_INFO battleAction = m_battleActionList[0];
                    // 予約時に他のキャラに倒された場合リストから消して次のキャラ
                    CharacterCtrl chara = characterManager.GetCharacterByHandle(battleAction.chrHandle);
                    // The character may have died or gone after its action was queued; the entry
                    // is dropped without running and the next one is tried.
                    if (chara != null && chara.IsDead())
                    {
                        m_battleActionList.RemoveAt(0);
                        continue;
                    }
                    if (chara == null)
                    {
                        m_battleActionList.RemoveAt(0);
                        continue;
                    }
                    // Outside dungeons the countdown runs only while a player-hero entry waits for
                    // input, and only while time remains, so reaching zero queues at most one idle
                    // input. That input is queued only on the client whose player type owns the
                    // character; every client hides the touch sprites.
                    if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON)
                    {
                        if (m_currentChrBattleState == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT
                        && chara.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
                        {
                            if (m_inputTimer > 0.0f)
                            {
                                UpdateTime();
                                if (m_inputTimer <= 0)
                                {
                                    if (chara.GetPlayerType() == battleData.GetPlayerType())
                                    {
                                        DebugLog.OutputEachPlayerLog("ヒーロー種類:" + chara.GetHeroType() + "プレイヤー種類:" + chara.GetPlayerType() + " 自分のプレイヤー:" + battleData.GetPlayerType());
                                        var e = new EventNode_Input();
                                        e.SetChrHandle(chara.GetChrHandle());
                                        e.SetInput(InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE);
                                        this.AddEvent(e);
                                    }
                                    characterManager.HideAllTouchSprite();
                                }
                            }
                        }
                        else
                        {
                            // Any other phase or hero type zeroes the timer, so GetTime reports 0
                            // while actions play.
                            m_inputTimer = 0;
                        }
                    }
                    else
                    {
                        // In dungeons the timer counts up the time the player has spent deciding.
                        if (m_currentChrBattleState == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT
                        && chara.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
                        {
                            m_inputTimer += Time.deltaTime;
                        }

                        // Banner latch. The first player-hero action of a round records PLAYER; an
                        // enemy action records ENEMY only if PLAYER was recorded first and the
                        // latch has since been cleared through SetIsStartTurnEffect(false).
                        if (chara.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
                        {
                            if (m_startTurnEffect == GameDefines.TURN_HAVE.TURN_HAVE_NONE && !m_isStartTurnEffect)
                            {
                                m_startTurnEffect = GameDefines.TURN_HAVE.TURN_HAVE_PLAYER;
                                m_isStartTurnEffect = true;
                            }
                        }
                        else if (chara.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY
                        && m_startTurnEffect == GameDefines.TURN_HAVE.TURN_HAVE_PLAYER && !m_isStartTurnEffect)
                        {
                            m_startTurnEffect = GameDefines.TURN_HAVE.TURN_HAVE_ENEMY;
                            m_isStartTurnEffect = true;
                        }
                    }



                    // An action that returns true is finished and removed; false leaves it at the
                    // head so it is called again on the next frame; a null action is dropped
                    // without running.
                    if (battleAction.action != null)
                    {
                        if (battleAction.action())
                        {
                            // 終わったら次
                            m_battleActionList.RemoveAt(0);
                        }
                        else
                        {
                            // 実行中は待つ
                            break;
                        }
                    }
                    else
                    {
                        // アクションがnullのときは、行動しない（プレイヤー入力待ちなど）
                        m_battleActionList.RemoveAt(0);
                    }
                }
                else
                {
                    break;
                }
            }

            // 空なら、次のステートへ
            if (m_battleActionList.Count == 0)
            {
                // The phase advances only when every queued action finished in this frame's loop;
                // a busy action keeps the character in its current phase.
                m_currentChrBattleState = _NextState(m_currentChrBattleState);
                // 入力待ちになったら
                if (m_currentChrBattleState == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT)
                {
                    // Entering input refills the countdown to the full limit outside dungeons and
                    // restarts the dungeon count-up at zero.
                    if (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON)
                    {
                        m_inputTimer = m_actionLimitTime;
                    }
                    else
                    {
                        m_inputTimer = 0;
                    }
                }


                // A wait event is queued as the action begins, and another of 0.1 seconds at the
                // end; both run before the phase actions continue.
                if (m_currentChrBattleState == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_BEGIN)
                {
                    var e = new EventNode_Wait();
                    this.AddEvent(e);
                }
                if (m_currentChrBattleState == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_END)
                {
                    var e = new EventNode_Wait();
                    e.waitTime = 0.1f;
                    this.AddEvent(e);
                }

                // 一通りの行動が終わり、次のキャラへ
                if (m_currentChrBattleState == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START)
                {
                    // Checks run in this order: game set (non-dungeon only), game over, then floor
                    // clear (both dungeon only). Each queues its event and still lets the next
                    // action be appended below; the event runs first.
                    if (_IsGameSet() == true)
                    {
                        var e = new EventNode_GameSet();
                        battleData.SetResultHpRates();
                        this.AddEvent(e);
                    }
                    else if (_IsGameOver() == true)
                    {
                        // ゲームオーバー
                        var e = new EventNode_GameOver();
                        this.AddEvent(e);
                    }
                    else if (IsGameClear() == true)
                    {
                        // ゲームクリア
                        var e = new EventNode_NextFloor();
                        // The open window is closed before the next-floor event is queued.
                        WindowManager.GetInstance().CloseCurrentWindow();
                        this.AddEvent(e);
                    }
                    else
                    {
                        // The turn passes only when the previous character is dead or has used up
                        // its multiple actions (count at or above the limit, or marked finished).
                        // With a limit of 2, a count of 1 and no finish flag, the same character
                        // starts another cycle from START.
                        bool isNextTurn = false;
                        CharacterCtrl prevChara = characterManager.GetCharacterByHandle(m_currentChrHandle);
                        if (prevChara != null)
                        {
                            var ctrl = prevChara.GetActionCtrl().GetStateCtrl() as HeroStateCtrl;
                            bool isDrawMultiAct = false;
                            bool isSingleMultiAct = ctrl.GetMultipleActCount() >= ctrl.GetMultipleActLimit() || ctrl.IsFinishMultipleAct();
                            if (prevChara.IsDead() || (isSingleMultiAct && !isDrawMultiAct))
                            {
                                // The new character's per-turn properties are reset as soon as it
                                // is chosen.
                                m_currentChrHandle = _NextChrHandle(m_currentChrHandle, out isNextTurn);
                                CharacterCtrl chara = characterManager.GetCharacterByHandle(m_currentChrHandle);
                                if (chara != null)
                                {
                                    var actCtrl = chara.GetActionCtrl();
                                    actCtrl.ResetOwnerTurnProperty();
                                }

                                OnlineBattleScene onlineBattleScene = sceneManager.GetScene() as OnlineBattleScene;
                                if (onlineBattleScene != null)
                                {
                                    // ターンが回ってきたので送信回数をリセット
                                    onlineBattleScene.ResteSendReqCount();
                                }
                            }
                        }

                        EventManager eventManager = GameManager.GetInstance().GetEventManager();

                        // A wrap of the turn order starts a new round. In online or auto battles,
                        // wrapping while the turn is 10 or more still raises the turn to 11 and
                        // fires onAddTurn, then queues a game set and skips the per-round updates
                        // below. That game set does not go through _IsGameSet, so no
                        // alive-at-finish points are added on that path.
                        if (isNextTurn)
                        {
                            bool isTurnLimit = false;
                            if (IsBattle() || IsAutoBattle())
                            {
                                // 対戦の場合10ターンで終了
                                if (m_currentTurn >= 10)
                                {
                                    m_currentTurn++;
                                    ActionUtility.Calls(eventManager.onAddTurn);
                                    var e = new EventNode_GameSet();
                                    battleData.SetResultHpRates();
                                    this.AddEvent(e);
                                    isTurnLimit = true;
                                }
                            }
                            if (!isTurnLimit)
                            {
                                // ターンを増やす
                                m_currentTurn++;
                                ActionUtility.Calls(eventManager.onAddTurn);

                                if (GameManager.GetInstance().GetSceneManager().GetScene() is DungeonScene)
                                {
                                    m_isTurnEffect = true;
                                    m_isStartTurnEffect = false;
                                    m_startTurnEffect = GameDefines.TURN_HAVE.TURN_HAVE_NONE;
                                }

                                // 持続効果系の更新
                                DungeonMapObjectManager objm = GameManager.GetInstance().GetDungeonMapObjectManager();
                                // Map objects update their lasting effects once per round.
                                objm.UpdateOnTurnNext();

                                SurpriseRouletteCtrl surpriseRouletteCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl();
                                // 必ず出現させたいのでターン制ダンジョンでも動かします。
                                // 奇襲に関係する物を参照し、奇襲が起こるかチェックする
                                // ターン回数の判定
                                if (surpriseRouletteCtrl.GetTriggerTurn() > 0)
                                {
                                    if (surpriseRouletteCtrl.CheckTriggerTurn())
                                    {
                                        var e = new EventNode_SurpriseStart();
                                        this.AddEvent(e);
                                    }
                                    else
                                    {
                                        // アクション回数抽選
                                        if (surpriseRouletteCtrl.GetTriggerWaitTurn() < 0)
                                        {
                                            GameUserData userData = GameDataManager.GetInstance().GetUserData();
                                            // 残り3ターンは出現しないようにする
                                            // ダンジョンの場合は無条件で通過
                                            bool flag = (battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) ||
                                                (battleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON &&
                                                (10 - m_currentTurn) >= 4);
                                            if (
                                            flag
                                            && userData.isUnlockedSurpriseRoulette
                                            && m_currentTurn % surpriseRouletteCtrl.GetTriggerTurn() == 0)
                                            {
                                                m_eventNodeSurprise = new EventNode_Surprise();
                                                this.AddEvent(m_eventNodeSurprise);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The begin-turn event fires for a changed character, or when there was no
                        // previous character; a character that keeps its turn gets no new event.
                        CharacterCtrl nextChara = characterManager.GetCharacterByHandle(m_currentChrHandle);
                        if (prevChara != null && nextChara != null && prevChara.GetChrHandle() != nextChara.GetChrHandle())
                        {
                            // このキャラのターン始まったぜ！！
                            ActionUtility.Calls(eventManager.onCharaBeginTurn, nextChara);
                        }
                        else if (prevChara == null && nextChara != null)
                        {
                            // このキャラのターン始まったぜ！！
                            ActionUtility.Calls(eventManager.onCharaBeginTurn, nextChara);
                        }


                        // A party change plays when the turn crosses to another origin player
                        // type, or whenever the next character is a player hero, even within the
                        // same side.
                        bool isChangePlayerType = prevChara != null && nextChara != null
                                                  && !(prevChara.GetChrHandle() == nextChara.GetChrHandle());
                        if (isChangePlayerType)
                        {
                            if (prevChara.GetOriginPlayerType() != nextChara.GetOriginPlayerType()
                                || nextChara.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
                            {
                                ActionUtility.Calls(eventManager.onBeginTurn, prevChara.GetChrHandle(), nextChara.GetChrHandle());


                                var e = new EventNode_PartyChange();
                                e.SetNextChrHandle(nextChara.GetChrHandle());
                                this.AddEvent(e);
                            }
                        }
                        else if (prevChara == null && nextChara != null
                                 && nextChara.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
                        {
                            ActionUtility.Calls(eventManager.onBeginTurn, nextChara.GetChrHandle(), nextChara.GetChrHandle());

                            var e = new EventNode_PartyChange();
                            e.SetNextChrHandle(nextChara.GetChrHandle());
                            this.AddEvent(e);
                        }
                    }
                }

                // 次のアクションを追加する
                GameDefines.BATTLE_ACTION_INFO nextAction = _AddAction();
                // Queues the action for the new phase of whoever is now current, which may be a
                // newly chosen character starting at START.
                m_battleActionList.Add(nextAction);
            }
        }
    }

    public bool IsEventEmpty() {
        return m_eventNodeList.Count == 0;
    }

    private int _GetHeadChrHandle() {
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		int head = 0;
		while (true) {
			CharacterCtrl chara = characterManager.GetCharacterByHandle(m_turnChrHandleList[head]);
			if (chara != null && !chara.IsDead()) {
				break;
			}
			head++;
		}
		return head;
	}

	/// <summary>
	/// バトルの進行度を取得します
	/// </summary>
	/// <returns>The next state.</returns>
	/// <param name="battleState">Battle state.</param>
	private GameDefines.BATTLE_CHR_STATE _NextState(GameDefines.BATTLE_CHR_STATE battleState) {
		// A missing or dead current character jumps straight to START, skipping its remaining
		// phases, so that the next pass hands the turn to someone else.
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl chara = characterManager.GetCharacterByHandle(m_currentChrHandle);
		if (chara == null || chara.IsDead()) {
			// 死んでたら速攻で消してしまいましょう
			return GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START;
		}

		// Phases run START, WAIT_INPUT, ACTION_BEGIN, WAIT_ACTION, ACTION_FINISH, OBJECT_EFFECT,
		// CONDITION, SP_EFFECT, PANEL, END, then back to START; any value not listed also maps to
		// START.
		GameDefines.BATTLE_CHR_STATE nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START;
		switch (battleState) {
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_BEGIN;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_BEGIN:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_ACTION;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_ACTION:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_FINISH;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_FINISH:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_OBJECT_EFFECT;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_OBJECT_EFFECT:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_CONDITION;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_CONDITION:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_SP_EFFECT;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_SP_EFFECT:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_PANEL;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_PANEL:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_END;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_END:
			nextState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START;
			break;
		}
		return nextState;
	}


	/// <summary>
	/// キャラのステートを実行するアクションを追加
	/// </summary>
	/// <returns>The action.</returns>
	private GameDefines.BATTLE_ACTION_INFO _AddAction() {
		// Builds the action for the current phase from the character's state controller. If the
		// character cannot be found, the error is logged and an info with no action is returned.
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl chrCtrl = characterManager.GetCharacterByHandle(m_currentChrHandle);
		if (chrCtrl == null) {
			DebugLog.LogError("キャラいない？");
			return new GameDefines.BATTLE_ACTION_INFO();
		}
		ChrStateCtrl stateCtrl = chrCtrl.GetActionCtrl().GetStateCtrl();

		GameDefines.BATTLE_ACTION_INFO info;
		info = new GameDefines.BATTLE_ACTION_INFO();
		info.chrHandle = m_currentChrHandle;
		info.heroType = chrCtrl.GetHeroType();
		info.isSubAction = false;
		info.playerType = chrCtrl.GetPlayerType();

		Func<bool> act = null;
		switch (m_currentChrBattleState) {
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START:
			act = stateCtrl.Start;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT:
			act = stateCtrl.WaitInput;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_BEGIN:
			act = stateCtrl.BeginAction;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_ACTION:
			act = stateCtrl.WaitAction;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_FINISH:
			act = stateCtrl.FinishAction;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_CONDITION:
				act = stateCtrl.ConditionBegin;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_SP_EFFECT:
				act = stateCtrl.SpEffectBegin;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_OBJECT_EFFECT:
				act = stateCtrl.ObjectEffectBegin;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_PANEL:
				act = stateCtrl.PanelEffectBegin;
			break;
		case GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_END:
			act = stateCtrl.End;
			break;
		}
		// The delegate is bound to this character's controller now, so later changes to the
		// current handle do not redirect it.
		info.action = act;
		info.battleState = m_currentChrBattleState;
		return info;
	}

	/// <summary>
	/// ゲームオーバー判定
	/// </summary>
	bool _IsGameOver() {
		// Only dungeons can end in game over: the player hero is missing or dead.
		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
		GameBattleData gameBattleData = gameDataManager.GetBattleData();
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		if (gameBattleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
			return false;
		}

		// 死んだ
		HeroCtrl hero = characterManager.GetHero(CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		if (hero == null || hero.IsDead()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// ゲームクリア判定
	/// </summary>
	public bool IsGameClear() {
		// Dungeon-only: the floor is cleared once no enemies are alive, leaving out surprise
		// enemies.
		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
		GameBattleData gameBattleData = gameDataManager.GetBattleData();
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		if (gameBattleData.GetBattleType() != GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
			return false;
		}

		// 死んだ
		List<CharacterCtrl> aliveEnemyList = characterManager.GetAliveEnemiesExceptSurpriseEnemy();
		if (aliveEnemyList.Count == 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Non-dungeon battles end when the points added for the four players total at least
	/// total_get_point (for example 40 + 30 + 20 + 10 = 100 against a limit of 100), or when one or
	/// no player types remain alive. A true result also awards alive-at-finish points to each
	/// character from GetChrList by hero type, so every call that returns true adds those points
	/// again.
	/// </summary>
	bool _IsGameSet() {
		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
		GameBattleData gameBattleData = gameDataManager.GetBattleData();
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		CommonParam param = GameManager.GetInstance().GetParamManager().GetCommonParam();

		if (gameBattleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON) {
			return false;
		}

		int totalPoint = 0;
		for (int i = 0; i < 4; i++) {
			int pt = gameBattleData.GetAddBattlePoint((CharacterDefine.PLAYER_TYPE)(i + 1));
			totalPoint += pt;
		}

		HashSet<CharacterDefine.PLAYER_TYPE> alivePlayerTypeSet = characterManager.GetAlivePlayerTypeSet();

		// 規定ポイント到達、または生き残りが1プレイヤー以下
		if (totalPoint >= (param.total_get_point) || alivePlayerTypeSet.Count <= 1) {

			foreach(var chara in characterManager.GetChrList()) {
				switch (chara.GetHeroType()) {
					case CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER: {
						gameBattleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_ALISA, chara.GetPlayerType(), CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
						break;
					}
					case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1: {
						gameBattleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_BADY, chara.GetPlayerType(), CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1);
						break;
					}
					case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2: {
						gameBattleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_ALIVE_WHEN_FINISHED_BATTLE_BADY, chara.GetPlayerType(), CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2);
						break;
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Characters not yet in the turn order are appended at its end first. The search then walks
	/// forward circularly from the current handle and flags isNextTurn when it wraps. With [5, 6,
	/// 7, 8], current 7 and 8 dead, it wraps to 5 and returns 5 with isNextTurn set. If it comes
	/// back to the start without finding anyone alive, it returns the starting handle.
	/// </summary>
	private int _NextChrHandle(int chrHandle, out bool isNextTurn) {
		isNextTurn = false;

		var characterManager = GameManager.GetInstance().GetCharacterManager();
		if (characterManager != null)
		{
			var chrList = characterManager.GetChrList();
			foreach (var ctrl in chrList)
			{
				if (!m_turnChrHandleList.Exists(p => p == ctrl.GetChrHandle()))
				{
					m_turnChrHandleList.Add(ctrl.GetChrHandle());
				}
			}
		}
		int index = m_turnChrHandleList.FindIndex(o => o == chrHandle);
		int start = index;
		while (true) {
			index++;
			if (index >= m_turnChrHandleList.Count) {
				index = 0;
				isNextTurn = true;
			}
			CharacterCtrl chara = characterManager.GetCharacterByHandle(m_turnChrHandleList[index]);

			if (chara != null && !chara.IsDead()) {
				break;
			}
			if (start == index) {
				break;
			}
		}

		return m_turnChrHandleList[index];
	}

	/// <summary>
	/// バトルの状態を設定する
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="handle">Handle.</param>
	public void SetBattleChrState(GameDefines.BATTLE_CHR_STATE state, int handle) {
		// Jumps a character straight into a given phase: pending actions are discarded and
		// replaced by that phase's action, while queued events still run first.
		m_battleActionList.Clear();
		m_currentChrBattleState = state;
		m_currentChrHandle = handle;
		GameDefines.BATTLE_ACTION_INFO action = _AddAction();
		m_battleActionList.Add(action);
	}

	/// <summary>
	/// Turn演出Flag設定
	/// </summary>
	/// <param name="isTurnEffect"></param>
	public void SetIsTurnEffect(bool isTurnEffect) {
		m_isTurnEffect = isTurnEffect;
	}

	/// <summary>
	/// Turn演出Flag取得
	/// </summary>
	/// <returns><c>true</c>, if turn part was used, <c>false</c> otherwise.</returns>
	public bool IsTurnEffect() {
		return m_isTurnEffect;
	}

	/// <summary>
	/// Turn演出Flag設定
	/// </summary>
	public void SetIsStartTurnEffect(bool isTurnEffect) {
		m_isStartTurnEffect = isTurnEffect;
	}

	/// <summary>
	/// Turn演出Flag取得
	/// </summary>
	/// <returns><c>true</c>, if turn part was used, <c>false</c> otherwise.</returns>
	public bool IsStartTurnEffect() {
		return m_isStartTurnEffect;
	}

	/// <summary>
	/// Turn演出時ターン文字設定
	/// </summary>
	public void SetStartTurnEffect(GameDefines.TURN_HAVE turnEffect) {
		// Set to TURN_HAVE_PLAYER or TURN_HAVE_ENEMY by _BattleUpdate, and back to NONE at the
		// start of each round.
		m_startTurnEffect = turnEffect;
	}

	/// <summary>
	/// Turn演出時ターン文字取得
	/// </summary>
	public GameDefines.TURN_HAVE GetStartTurnEffect() {
		return m_startTurnEffect;
	}

	/// <summary>
	/// Subtracts this frame's time and clamps at zero: 0.5 left after a 0.016-second frame gives
	/// 0.484, and 0.01 left gives 0.
	/// </summary>
	public float UpdateTime() {
		m_inputTimer -= Time.deltaTime;
		m_inputTimer = Mathf.Max(0.0f, m_inputTimer);

		return m_inputTimer;
	}

	/// <summary>
	/// Refills the countdown to the full limit without changing the phase.
	/// </summary>
	public void TurnBackTimer() {
		m_inputTimer = m_actionLimitTime;
	}

	/// <summary>
	/// Returns a bonus from the destiny cards: half of src for a front-card match, and half again
	/// for a back-card match, or a quarter when both cards share the type. Because the back card's
	/// type is compared to type, the quarter applies exactly when both match, so src 100 gives 0,
	/// 50 or 75. Mathf.RoundToInt rounds halves to even, so 0.5 becomes 0.
	/// </summary>
	public int CalcCardRate(float src, BattleDefine.CARD_TYPE type) {
		BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();
		float rate = 0f;

		DestinyCardParam dora = battleStateManager.GetDora();
		if (dora != null && dora.destiny_type == (int)type) {
			rate += src * 0.5f;
		}

		DestinyCardParam uraDora = battleStateManager.GetUraDora();
		if (uraDora != null && uraDora.destiny_type == (int)type) {
			rate += (dora != null && dora.destiny_type == uraDora.destiny_type) ? src * 0.25f : src * 0.5f;
		}

		return (Mathf.RoundToInt(rate));
	}

	/// <summary>
	/// Same as CalcCardRate but counts only the front card, so the result is either 0 or half of
	/// src, rounded.
	/// </summary>
	public int CalcCardRateOnlyFront(float src, BattleDefine.CARD_TYPE type) {
		BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();
		float rate = 0f;

		DestinyCardParam dora = battleStateManager.GetDora();
		if (dora != null && dora.destiny_type == (int)type) {
			rate += src * 0.5f;
		}

		return (Mathf.RoundToInt(rate));
	}

	/// <summary>
	/// Sets each living character's HP gauge panel depth from its distance to the active camera, so
	/// that nearer gauges get larger depths: at 2.35 units the depth is 1000 - 235 = 765, and past
	/// 10 units it goes negative. Nothing happens without an active camera.
	/// </summary>
	public void HpConditionSort()
	{
		CameraManager camMgr = GameManager.GetInstance().GetCameraManager();
		CharacterManager charMgr = GameManager.GetInstance().GetCharacterManager();
		CameraCtrl cam = camMgr.GetActiveCamera();
		if(cam != null)
		{
			foreach(var chr in charMgr.GetChrList())
			{
				if(!chr.IsDead())
				{
					GameObject hpCondition = chr.GetActionCtrl().GetHpConditionCtrl().GetHpConditionObject();
					if(hpCondition != null)
					{
						UIPanel pan = hpCondition.transform.FindChild("root").gameObject.GetComponent<UIPanel>();
						if(pan != null)
						{
							float dist = Vector3.Distance(hpCondition.transform.position, cam.GetPosition());
							pan.depth = 1000 - (int)(dist * 100);
						}
					}
				}
			}
		}
	}	

	/// <summary>
	/// Collects characters that died this turn; the list is cleared by ClearTurnDeadChara or by
	/// Dispose.
	/// </summary>
	public void AddTurnDeadChara(CharacterCtrl chara) {
		m_turnDeadList.Add(chara);
	}

	public List<CharacterCtrl> GetTurnDeadList() {
		return m_turnDeadList;
	}

	public void ClearTurnDeadChara() {
		m_turnDeadList.Clear();
	}

}
