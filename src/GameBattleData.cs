/*
 * Holds the state of one online battle session: the signed-in user, the matching id and sync
 * counters, per-player names, ratings and titles, battle and tactical point totals, per-player
 * statistics counters, item gains and a queue of other players' actions. Initialize or Reload must
 * run before the action queue is used, because m_actionHashList is only created there. Reload
 * replaces most per-battle collections with fresh ones, while m_loginId, m_password, m_userId and
 * m_name keep their values. Points come in through AddBattlePoint and AddTacticalPoint, which look
 * up parameters through GameManager's ParameterManager, and are read back by the point sums and
 * ranking methods. At the end SetResultHpRates and GetBattleResultData turn the counters into a
 * JSON array with one object per player, in rank order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public class GameBattleData
{
	/// <summary>
	/// Neither Initialize nor Reload touches the login id, so it lasts across battle restarts until
	/// SetLoginId is called again.
	/// </summary>
	private string m_loginId = string.Empty;
	/// <summary>
	/// Stays -1 until SignInSync finds a "user_id" key or SetUserId is called.
	/// </summary>
	private long m_userId = -1;
	private string m_name = string.Empty;
	/// <summary>
	/// -1 means no matching is active; OnlineMatchingStart sets a real id and seeds the Unity
	/// random generator with it.
	/// </summary>
	private int m_onlineMatchingId;

	/// <summary>
	/// These per-player arrays are indexed directly by (int)PLAYER_TYPE, so with a length of 5 any
	/// player type whose value is 0 to 4 can be stored.
	/// </summary>
	private string[] m_userName = new string[5];
	private int[] m_userRatingPoint = new int[5];
    private int[] m_titleId = new int[5];
    private int[] m_tournamentTitleId = new int[5];
    private bool[] m_isPromotedTitleInNextVictory = new bool[5];
    
    
    /// <summary>
    /// Keys are the decimal text of a user id and values are boxed PLAYER_TYPE values;
    /// SetPlayerTypeByUserId writes them and GetPlayerTypeByUserId and GetUserId(PLAYER_TYPE) read
    /// them.
    /// </summary>
    private Hashtable	m_playerTypeHash = new Hashtable();
	private int	m_matchingNum;
	private int m_loadingFinishSyncNum;
	private int m_battleStartSyncNum;
	private int m_disconnectNum;
	private string		m_matchingJson = string.Empty;
	/// <summary>
	/// The local player's own type; AddAction compares against it so that only other players'
	/// actions enter the queue.
	/// </summary>
	private CharacterDefine.PLAYER_TYPE	m_playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
	private bool m_isBattleStart;
	private string m_password = string.Empty;

	/// <summary>
	/// Three levels: player type, then hero type, then battle point id, ending in a signed running
	/// total for that id; every point reader below walks this nesting.
	/// </summary>
	private Dictionary<CharacterDefine.PLAYER_TYPE, Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>>> m_playerBattlePoints = new Dictionary<CharacterDefine.PLAYER_TYPE, Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>>>();
	/// <summary>
	/// Player type to tactical type to running total, filled only by the private AddTacticalPoint.
	/// </summary>
	private Dictionary<CharacterDefine.PLAYER_TYPE, Dictionary<GameDefines.TACTICAL_TYPE, int>> m_playerTacticalPoints = new Dictionary<CharacterDefine.PLAYER_TYPE, Dictionary<GameDefines.TACTICAL_TYPE, int>>();
    /// <summary>
    /// SetItemParam merges counts, so it keeps at most one entry per player and item id.
    /// </summary>
    private List<BattleResultDefine.ITEM_GET_INFO> m_itemGetInfoList = new List<BattleResultDefine.ITEM_GET_INFO>();
    /// <summary>
    /// First-in, first-out queue of action hashes; it stays null until Initialize or Reload creates
    /// it, so AddAction before either of those throws.
    /// </summary>
    private List<Hashtable> m_actionHashList;

	private GameDefines.BATTLE_TYPE m_battleType;
	/// <summary>
	/// Counters indexed as [(int)PLAYER_TYPE, (int)type]; GetBattleResultData reports skill columns
	/// 1 to 4 and action columns 1 to 5.
	/// </summary>
	private int[,] m_useSkillCount = new int[5, 5];
	private int[,] m_actionCount = new int[5, 6];
	/// <summary>
	/// HP percentages indexed as [(int)PLAYER_TYPE, (int)HERO_TYPE], written by SetResultHpRates.
	/// </summary>
	private int[,] m_resultHpRates = new int[5, 4];
	private int[] m_killCount = new int[5];
	private int[] m_deadCount = new int[5];
	private int[] m_actionTurnCount = new int[5];
	private float[] m_totalActionTime = new float[5];
	private bool[] m_disconnect = new bool[5];

	private int m_actionId;

	/// <summary>
	/// Reload also sets the matching id to -1, so Initialize gives the same state as Reload.
	/// </summary>
	public void Initialize()
	{
		m_onlineMatchingId = -1;
		Reload ();
	}


	///<summary>
	///	対戦途中に中断してromからやり直した場合の初期化（GameBattleDataはDontDestroyしている為）
	///</summary>
	public void Reload()
	{
		m_onlineMatchingId = -1;
		m_matchingNum = 0;
		m_loadingFinishSyncNum = 0;
		m_battleStartSyncNum = 0;
		m_disconnectNum = 0;
		// New arrays replace the old ones instead of being cleared in place, so any array
		// reference handed out earlier by GetRatingPointArray or GetResultHpRates keeps its old
		// values.
		m_userName = new string[5];
		m_userRatingPoint = new int[5];
        m_titleId = new int[5];
        m_tournamentTitleId = new int[5];
		m_playerTypeHash = new Hashtable ();
		m_matchingJson = string.Empty;
		m_playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
		m_isBattleStart = false;
		m_playerBattlePoints = new Dictionary<CharacterDefine.PLAYER_TYPE, Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>>>();
		m_playerTacticalPoints = new Dictionary<CharacterDefine.PLAYER_TYPE, Dictionary<GameDefines.TACTICAL_TYPE, int>>();
        m_itemGetInfoList = new List<BattleResultDefine.ITEM_GET_INFO>();
		m_actionHashList = new List<Hashtable>();
		m_battleType = GameDefines.BATTLE_TYPE.BATTLE_TYPE_NONE;
		m_useSkillCount = new int[5, 5];
		m_actionCount = new int[5, 6];
		m_resultHpRates = new int[5,4];
		m_killCount = new int[5];
		m_deadCount = new int[5];
		m_actionTurnCount = new int[5];
		m_totalActionTime = new float[5];
		m_disconnect = new bool[5];
		m_actionId = 0;
		for(int i = 0; i < 4; i++)
		{
			for(int j = 0; j < 5;j++)
			{
				m_useSkillCount[i,j] = 0;
			}
			for(int j = 0; j < 6; j++)
			{
				m_actionCount[i,j] = 0;
			}
			m_killCount[i] = 0;
			m_deadCount[i] = 0;
			m_actionTurnCount[i] = 0;
			m_totalActionTime[i] = 0f;
			m_disconnect[i] = false;
		}

		m_playerBattlePoints.Clear();
		m_playerTacticalPoints.Clear();
		m_isBattleStart = false;
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void Dispose()
	{
		Reload ();
	}

	/// <summary>
	/// Coroutine wrapper: the parsing finishes synchronously before the first yield, and the single
	/// yield lets it sit in a coroutine chain.
	/// </summary>
	public IEnumerator SignIn(string text)
	{
		SignInSync(text);

		yield return null;
	}

	public void SignInSync(string text)
	{
		// MiniJSON returns a Dictionary<string, object> for a JSON object; any other top-level
		// value makes this cast fail.
		var mapDataList = (Dictionary<System.String, System.Object>)Json.Deserialize(text);
		
		SignInSync (mapDataList);
	}

	public void SignInSync(IDictionary<string, object> mapDataList)
	{
		// Each key is optional, and a missing key leaves the previous value in place.
		if (mapDataList.ContainsKey ("user_id")) 
		{
			// The value goes through ToString before parsing, so a JSON number or a quoted number
			// both work; text that is not an integer makes long.Parse throw.
			m_userId = long.Parse (mapDataList ["user_id"].ToString ());
		}
		if (mapDataList.ContainsKey ("user_name"))
		{
			m_name = mapDataList ["user_name"].ToString ();
		}
	}

	public IEnumerator OnlineMatchingStart(string text)
	{
		// Only "online_matching_id" is read; without it the id and the random state stay
		// unchanged.
		var mapDataList = (Dictionary<System.String, System.Object>)Json.Deserialize(text);

		if (mapDataList.ContainsKey ("online_matching_id"))
		{
			m_onlineMatchingId = int.Parse (mapDataList ["online_matching_id"].ToString ());

			// Seeding with the matching id makes UnityEngine.Random produce the same sequence for
			// every run that starts from the same matching id.
			UnityEngine.Random.InitState(m_onlineMatchingId);
		}

		yield return null;
	}

	/// <summary>
	/// タクティカルポイント加算
	/// </summary>
	/// <param name="type">タクティカルtype</param>
	/// <param name="playerType">プレイヤータイプ</param>
	public void AddTacticalPoint(GameDefines.TACTICAL_TYPE type, CharacterDefine.PLAYER_TYPE playerType)
	{
		// Looks up the parameter row by the numeric value of the tactical type and hands it to the
		// private overload, which does the actual adding.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		TacticalParam param = parameterManager.GetTacticalParamByType((int)type);

		AddTacticalPoint(param, playerType);
	}

	/// <summary>
	/// タクティカルポイント加算
	/// </summary>
	/// <param name="param">TacticalParam</param>
	/// <param name="playerType">プレイヤータイプ</param>
	private void AddTacticalPoint(TacticalParam param, CharacterDefine.PLAYER_TYPE playerType)
	{
		// A missing parameter or a zero point returns before anything is stored, so no empty
		// dictionary is created for the player.
		if (param == null || param.point == 0)
			return;

		// The key comes from the parameter's own tactical_type field, not from the enum the public
		// overload was given.
		var type = (GameDefines.TACTICAL_TYPE)param.tactical_type;
		var disc = m_playerTacticalPoints.GetOrDefaultAdd(playerType, new Dictionary<GameDefines.TACTICAL_TYPE, int>());
		var point = disc.GetOrDefaultAdd(type, 0);

		// The int is a copy, so it has to be written back; a stored 30 plus a param.point of 15
		// leaves 45 under that tactical type.
		point += param.point;
		disc[type] = point;
	}

	/// <summary>
	/// バトルポイント加算
	/// </summary>
	/// <param name="id">バトルポイントid</param>
	/// <param name="playerType">プレイヤータイプ</param>
	public void AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID id, CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType) 
	{
		// Points for HERO_TYPE_NONE and HERO_TYPE_ENEMY are dropped, so only real heroes build up
		// totals.
		switch(heroType)
		{
		case CharacterDefine.HERO_TYPE.HERO_TYPE_NONE:
		case CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY:
			break;
		default:
			// Captured before the add below: it is true only when no player has any entry yet,
			// which marks this as the first point of the battle.
			bool isBattleStart = (m_playerBattlePoints.Count == 0);
			ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
			BattlePointParam param = parameterManager.GetBattlePointParam(id);
			AddBattlePoint(param, playerType, heroType);
			// The first point of the battle, unless it has the excluded id, earns an extra
			// ID_FIRST_GET_POINT entry worth param.point times paramFirst.value; for example 10
			// points with a value of 2 adds 20 more for the same player and hero.
			if (isBattleStart && id != BattlePointIdDefines.BATTLE_POINT_ID.ID_ARRIVE_CENTER_STAR_WHEN_POINT_NONE)
			{
				BattlePointParam paramFirst = parameterManager.GetBattlePointParam(BattlePointIdDefines.BATTLE_POINT_ID.ID_FIRST_GET_POINT);
				paramFirst.point = param.point * paramFirst.value;
				AddBattlePoint(paramFirst, playerType, heroType);
			}
			break;
		}
	}

	/// <summary>
	/// ポイントを加算使用
	/// </summary>
	/// <param name="pointType">バトルポイントタイプ</param>
	/// <param name="value">値(＋、－)</param>
	/// <param name="playerType">プレイヤータイプ</param>
	public void AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID pointType
		, int value
		, CharacterDefine.PLAYER_TYPE playerType
		, CharacterDefine.HERO_TYPE heroType)
	{
		var disc1 = m_playerBattlePoints.GetOrDefaultAdd(playerType, new Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>>());
		var disc2 = disc1.GetOrDefaultAdd(heroType, new Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>());
		var point = disc2.GetOrDefaultAdd(pointType, 0);
		
		point = point + value;
		// Each (player, hero, id) entry keeps its signed total, so deductions stay negative and are
		// summed by GetSubBattlePoint and GetHeroSubBattlePoint.
		disc2[pointType] = point;
	}

	/// <summary>
	/// ポイントを加算使用
	/// </summary>
	/// <param name="param">バトルポイントパラメータ</param>
	/// <param name="playerType">プレイヤータイプ</param>
	public void AddBattlePoint(BattlePointParam param
		, CharacterDefine.PLAYER_TYPE playerType
		, CharacterDefine.HERO_TYPE heroType )
	{
		// Reads the point id and amount from the parameter row and routes them to the value
		// overload.
		AddBattlePoint((BattlePointIdDefines.BATTLE_POINT_ID)param.point_type, param.point, playerType, heroType);
	}

	/// <summary>
	/// バトルポイントが多いプレイヤータイプを取得
	/// </summary>
	public CharacterDefine.PLAYER_TYPE GetPointTopPlayerType()
	{
		// Starts at PLAYER_TYPE_NONE with 0, so an empty table, or one where no player compares
		// above that start, returns PLAYER_TYPE_NONE.
		var topPlayerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE;	
		int top = 0;

		foreach (var type in m_playerBattlePoints)
		{
			int point = 0;

			foreach (var heroPointDic in type.Value)
			{
				foreach (var idPoint in heroPointDic.Value.Values)
				{
					point += idPoint;
				}
			}			
			
			// Each player's total across all heroes and ids is compared with the current leader
			// through BattlePointUtility.CompareTo, and a result above zero replaces the leader.
			if (BattlePointUtility.CompareTo (type.Key, point, topPlayerType, top) > 0) 
			{
				topPlayerType = type.Key;
				top = point;
			}
		}

		return topPlayerType;
	}

	/// <summary>
	/// バトルポイントを取得
	/// </summary>
	/// <returns>プレイヤーバトルポイント</returns>
	/// <param name="playerType">プレイヤータイプ</param>
	public int GetPlayerPoint(CharacterDefine.PLAYER_TYPE playerType)
	{
		// Gives the same total as GetBattlePoint, reached through GetBattlePointDictionary; a
		// player with no entries gets 0.
		var point = 0;
		var disc1 = GetBattlePointDictionary (playerType);
		
		if (disc1 != null)
		{
			foreach (var disc2 in disc1.Values)
			{
				foreach (var value in disc2.Values)
				{
					point += value;
				}
			}
		}
		
		return point;
	}

	/// <summary>
	/// バトルポイントに加減がなければtrue
	/// </summary>
	public bool IsBattlePointNone()
	{
		var point = 0;

		foreach (var disc1 in m_playerBattlePoints)
		{
			foreach (var disc2 in disc1.Value)
			{
				foreach (var value in disc2.Value.Values)
				{
					point += value;
				}
			}
		}
		
		// Sums every player's points together, so positive and negative entries could cancel out.
		// Entries written by AddBattlePoint may be negative.
		return point == 0;
	}
 
	
	/// <summary>
	/// プレイヤー番号をプレイヤータイプに変換
	/// </summary>
	private CharacterDefine.PLAYER_TYPE ToPlayerType(int playerIndex)
	{
		// Player index 0 maps to the enum value 1, index 3 to 4, the same mapping the
		// point-difference loops below use.
		return (CharacterDefine.PLAYER_TYPE)(playerIndex + 1);
	}
	
	/// <summary>
	/// タクティカルポイントを取得
	/// </summary>
	/// <returns>プレイヤータクティカルポイント</returns>
	/// <param name="type">プレイヤータイプ</param>
	public int GetTacticalPoint (CharacterDefine.PLAYER_TYPE type) {
		int point = 0;
		
		// A player with no tactical entries yields 0.
		if (m_playerTacticalPoints.ContainsKey (type)) 
		{
			Dictionary<GameDefines.TACTICAL_TYPE, int> disc = m_playerTacticalPoints [type];
			
			foreach (var val in disc.Values)
			{
				point += val;
			}
		}
		
		return point;
	}
	
	/// <summary>
	/// タクティカルポイントを取得
	/// </summary>
	/// <returns>プレイヤータクティカルポイントリスト</returns>
	/// <param name="type">プレイヤータイプ</param>
	public Dictionary<GameDefines.TACTICAL_TYPE, int> GetTacticalPointList (CharacterDefine.PLAYER_TYPE type) {
		
		// Returns the stored dictionary itself, not a copy, so changes made by the caller change
		// this object's totals; a player with no entries gives null.
		if (m_playerTacticalPoints.ContainsKey (type)) 
		{
			Dictionary<GameDefines.TACTICAL_TYPE, int> disc = m_playerTacticalPoints [type];
			
			return disc;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// バトルポイントを取得
	/// </summary>
	/// <returns>バトルポイント</returns>
	/// <param name="type">プレイヤータイプ</param>
	public int GetBattlePoint (CharacterDefine.PLAYER_TYPE type) {
		int point = 0;

		if (m_playerBattlePoints.ContainsKey (type)) 
		{
			Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>> disc1 = m_playerBattlePoints [type];

			foreach (var disc2 in disc1.Values)
			{
				foreach (var value in disc2.Values)
				{
					point += value;
				}
			}
		}
	
		return point;
	}

	/// <summary>
	/// 加算ポイントを取得
	/// </summary>
	/// <returns>加算ポイント</returns>
	/// <param name="type">プレイヤータイプ</param>
	public int GetAddBattlePoint (CharacterDefine.PLAYER_TYPE type) {
		// Only entries above zero count; for stored totals 10, -4 and 3 the result is 13.
		int point = 0;
		
		if (m_playerBattlePoints.ContainsKey (type)) 
		{
			Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>> disc1 = m_playerBattlePoints [type];
			
			foreach (var disc2 in disc1.Values)
			{
				foreach (var value in disc2.Values)
				{
					if(value > 0)
					{
						point += value;
					}
				}
			}
		}
		
		return point;
	}

	/// <summary>
	/// 減算ポイントを取得
	/// </summary>
	/// <returns>減算ポイント</returns>
	/// <param name="type">プレイヤータイプ</param>
	public int GetSubBattlePoint (CharacterDefine.PLAYER_TYPE type) {
		// Only entries below zero count, so the result is zero or negative; with the same 10, -4
		// and 3 it returns -4.
		int point = 0;
		
		if (m_playerBattlePoints.ContainsKey (type)) 
		{
			Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>> disc1 = m_playerBattlePoints [type];
			
			foreach (var disc2 in disc1.Values)
			{
				foreach (var value in disc2.Values)
				{
					if(value < 0)
					{
						point += value;
					}
				}
			}
		}
		
		return point;
	}

	/// <summary>
	/// 指定したバトルポイントIdの取得ポイントを取得
	/// </summary>
	/// <returns>指定したバトルポイント</returns>
	/// <param name="type">プレイヤータイプ</param>
	/// <param name="battlePointId">バトルポイントId</param>
	public int GetBattlePointById(CharacterDefine.PLAYER_TYPE type, BattlePointIdDefines.BATTLE_POINT_ID battlePointId) 
	{
		// Adds up one point id across all of the player's heroes, for example 5 from one hero and
		// 7 from another gives 12.
		int point = 0;
		
		if (m_playerBattlePoints.ContainsKey (type)) 
		{
			Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>> disc1 = m_playerBattlePoints [type];
			
			foreach (var disc2 in disc1.Values)
			{
				foreach (var value in disc2)
				{
					if(value.Key == battlePointId) 
					{
						point += value.Value;
					}
				}
			}
		}
		
		return point;
	}
	
	/// <summary>
	/// プレイヤーのバトルポイントを取得
	/// </summary>
	/// <returns>プレイヤーバトルポイント</returns>
	/// <param name="playerType">プレイヤータイプ</param>
	public Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>> GetBattlePointDictionary(CharacterDefine.PLAYER_TYPE playerType)
	{
		// Returns the live nested dictionary, or null when the player has no points.
		if (m_playerBattlePoints.ContainsKey (playerType)) 
		{
			return m_playerBattlePoints[playerType];		
		}
		else 
		{
			return null;
		}
	}

	/// <summary>
	/// プレイヤーのキャラクター別バトルポイント合計を取得
	/// </summary>
	/// <returns>キャラクター別バトルポイント合計</returns>
	/// <param name="playerType">プレイヤータイプ</param>
	public int GetHeroBattlePoint(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
	{
		int point = 0;		
		
		if (m_playerBattlePoints.ContainsKey (playerType)) 
		{
			Dictionary<CharacterDefine.HERO_TYPE, Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>> disc1 = m_playerBattlePoints [playerType];
			// A hero with no entries falls back to an empty dictionary, so the sum is 0.
			Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int> disc2 = disc1.GetOrDefault(heroType, new Dictionary<BattlePointIdDefines.BATTLE_POINT_ID, int>());
			
			foreach (var value in disc2.Values)
			{
				point += value;
			}
		}
		
		return point;
	}
	
	/// <summary>
	/// プレイヤーのキャラクター別加算バトルポイント合計を取得
	/// </summary>
	/// <returns>キャラクター別加算バトルポイント合計</returns>
	/// <param name="playerType">プレイヤータイプ</param>
	/// <param name="heroType">Hero type.</param>
	public int GetHeroAddBattlePoint(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
	{
		int point = 0;		
		
		// The player and then the hero must both be present, otherwise the result is 0; like
		// GetAddBattlePoint, only entries above zero count.
		if (m_playerBattlePoints != null && m_playerBattlePoints.ContainsKey (playerType) &&
		    m_playerBattlePoints[playerType].ContainsKey(heroType))
		{
			foreach (var value in m_playerBattlePoints[playerType][heroType].Values)
			{
				if(value > 0)
				{
					point += value;
				}
			}
		}
		
		return point;
	}
	
	
	/// <summary>
	/// プレイヤーのキャラクター別減算バトルポイント合計を取得
	/// </summary>
	/// <returns>キャラクター別減算バトルポイント合計</returns>
	/// <param name="playerType">プレイヤータイプ</param>
	/// <param name="heroType">Hero type.</param>
	public int GetHeroSubBattlePoint(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
	{
		int point = 0;		
		
		// Same lookup as GetHeroAddBattlePoint, but it sums only the entries below zero.
		if (m_playerBattlePoints != null && m_playerBattlePoints.ContainsKey (playerType) &&
		    m_playerBattlePoints[playerType].ContainsKey(heroType))
		{
			foreach (var value in m_playerBattlePoints[playerType][heroType].Values)
			{
				if(value < 0)
				{
					point += value;
				}
			}
		}
		
		return point;
	}
	
	/// <summary>
	/// 順位毎のバトルポイントを取得
	/// </summary>
	/// <returns></returns>
	public List<BattleDefine.BATTLE_POINT_INFO> GetRankBattlePointList() 
	{
		// Builds one entry each for players 1 to 4 with total points, rating and name, then sorts
		// them by points from highest down.
		var battlePontList = new List<BattleDefine.BATTLE_POINT_INFO>();
		
		var battlePoint1 = new BattleDefine.BATTLE_POINT_INFO();
		
		
		battlePoint1.point = GetBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
		battlePoint1.ratingPoint = GetRatingPoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
		battlePoint1.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
		battlePoint1.userName = GetUserName (battlePoint1.playerType);
		battlePontList.Add(battlePoint1);
		
		var battlePoint2 = new BattleDefine.BATTLE_POINT_INFO();
		
		battlePoint2.point = GetBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2);
		battlePoint2.ratingPoint = GetRatingPoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2);
		battlePoint2.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2;
		battlePoint2.userName = GetUserName (battlePoint2.playerType);
		battlePontList.Add(battlePoint2);
		
		var battlePoint3 = new BattleDefine.BATTLE_POINT_INFO();
		
		battlePoint3.point = GetBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3);
		battlePoint3.ratingPoint = GetRatingPoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3);
		battlePoint3.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3;
		battlePoint3.userName = GetUserName (battlePoint3.playerType);
		battlePontList.Add(battlePoint3);
		
		var battlePoint4 = new BattleDefine.BATTLE_POINT_INFO();
		
		battlePoint4.point = GetBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4);
		battlePoint4.ratingPoint = GetRatingPoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4);
		battlePoint4.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4;
		battlePoint4.userName = GetUserName (battlePoint4.playerType);
		battlePontList.Add(battlePoint4);
		
		// Subtracting a from b orders from highest down; for points 20, 35, 20 and 5 player 2
		// comes first, and List.Sort is not stable, so the order of the two 20s is not fixed.
		battlePontList.Sort((BattleDefine.BATTLE_POINT_INFO a, BattleDefine.BATTLE_POINT_INFO b) => {
			return b.point - a.point;
		});	

		return battlePontList;
	}

	/// <summary>
	/// 上位4つのバトルポイントを所有してるプレイヤーを多い順に並べる
	/// </summary>
	/// <returns>ポイント順のプレイヤータイプのLsit</returns>
	public List<CharacterDefine.PLAYER_TYPE> GetRankPlayerTypeList() 
	{
		// Same ranking as GetRankBattlePointList without rating or name, reduced at the end to the
		// player types in order.
		var battlePontList = new List<BattleDefine.BATTLE_POINT_INFO>();
		
		var battlePoint1 = new BattleDefine.BATTLE_POINT_INFO();
		int point1 = GetBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
		battlePoint1.point = point1;
		battlePoint1.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
		battlePontList.Add(battlePoint1);
		
		var battlePoint2 = new BattleDefine.BATTLE_POINT_INFO();
		int point2 = GetBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2);
		battlePoint2.point = point2;
		battlePoint2.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2;
		battlePontList.Add(battlePoint2);
		
		var battlePoint3 = new BattleDefine.BATTLE_POINT_INFO();
		int point3 = GetBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3);
		battlePoint3.point = point3;
		battlePoint3.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3;
		battlePontList.Add(battlePoint3);
		
		var battlePoint4 = new BattleDefine.BATTLE_POINT_INFO();
		int point4 = GetBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4);
		battlePoint4.point = point4;
		battlePoint4.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4;
		battlePontList.Add(battlePoint4);
		
		battlePontList.Sort((BattleDefine.BATTLE_POINT_INFO a, BattleDefine.BATTLE_POINT_INFO b) => {
			return b.point - a.point;
		});	
		
		List<CharacterDefine.PLAYER_TYPE> typeList = new List<CharacterDefine.PLAYER_TYPE>();
		foreach(var battlePoint in battlePontList)
		{
			typeList.Add(battlePoint.playerType);
		}
		
		return typeList;
	}

	public int GetOnlineMatchingId()
	{
		return m_onlineMatchingId;
	}

	public int GetMatchingNum()
	{
		return m_matchingNum;
	}

	public void SetMatchingNum(int num)
	{
		m_matchingNum = num;
	}

	public int GetLoadingFinishSyncNum()
	{
		return m_loadingFinishSyncNum;
	}

	public void SetLoadingFinishSyncNum(int num)
	{
		m_loadingFinishSyncNum = num;
	}

	public int GetBattleStartSyncNum()
	{
		return m_battleStartSyncNum;
	}

	public void SetBattleStartSyncNum(int num)
	{
		m_battleStartSyncNum = num;
	}

	public int GetDisconnectNum()
	{
		return m_disconnectNum;
	}

	/// <summary>
	/// Counts upward and is set back to 0 only by Reload.
	/// </summary>
	public void AddDisconnectNum()
	{
		m_disconnectNum += 1;
	}

	public bool IsBattleStart()
	{
		return m_isBattleStart;
	}

	/// <summary>
	/// Only sets the flag; Reload is the only place that clears it again.
	/// </summary>
	public void SetIsBattleStart()
	{
		m_isBattleStart = true;
	}

	public void SetLoginId(string loginId)
	{
		m_loginId = loginId;
	}
	public string GetLoginId()
	{
		return m_loginId;
	}
	public void SetPassword(string password)
	{
		m_password = password;
	}
	public string GetPassword()
	{
		return m_password;
	}

	public void SetUserId(long userId)
	{
		m_userId = userId;
	}
	public long GetUserId()
	{
		return m_userId;
	}

	public void SetUserName(string name)
	{
		m_name = name;
	}
	public string GetUserName()
	{
		return m_name;
	}

	/// <summary>
	/// The enum value is used as the array index, so it must be 0 to 4.
	/// </summary>
	public void SetUserName(CharacterDefine.PLAYER_TYPE playerType, string userName)
	{
		m_userName [(int)playerType] = userName;
	}

	public string GetUserName(CharacterDefine.PLAYER_TYPE playerType)
	{
		// NONE and ENEMY give an empty string; a player whose name was never set gives null,
		// because a new string array is filled with nulls.
		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE
		    || playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
		{
			return string.Empty;
		}

		return m_userName [(int)playerType];
	}
	public void SetRatingPoint(CharacterDefine.PLAYER_TYPE playerType, int point)
	{
		m_userRatingPoint [(int)playerType] = point;
	}
	
	public int GetRatingPoint(CharacterDefine.PLAYER_TYPE playerType)
	{
		// Only players 1 to 4 read the array, and every other type gives 0.
		switch (playerType) 
		{
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
				return m_userRatingPoint [(int)playerType];
			default:
				return 0;
		}
	}
	/// <summary>
	/// Returns the internal array, so writes through it change the stored ratings until Reload
	/// swaps in a new array.
	/// </summary>
	public int[] GetRatingPointArray()
	{
		return m_userRatingPoint;
	}

    public void SetTitle(CharacterDefine.PLAYER_TYPE playerType, int title)
    {
        m_titleId[(int)playerType] = title;
    }

    public TitleParam GetTitle(CharacterDefine.PLAYER_TYPE playerType)
    {
        // A type other than players 1 to 4 logs an error and returns an empty TitleParam instead
        // of indexing the array.
        if(playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1
                    && playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2
                    && playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3
                    && playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4) {
            DebugLog.LogError(String.Format("{0}の称号は未定義です。", playerType));
            return new TitleParam();
        }

        int titleId = m_titleId[(int)playerType];
        // The stored value is only a title id; the TitleParam itself comes from ParameterManager.
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        return paramManager.GetTitle(titleId);
    }

    public void SetTournamentTitle(CharacterDefine.PLAYER_TYPE playerType, int tournamentTitle)
    {
        m_tournamentTitleId[(int)playerType] = tournamentTitle;
    }

    public TitleParam GetTournamentTitle(CharacterDefine.PLAYER_TYPE playerType)
    {
        // Same guard as GetTitle, but it reads the tournament title id array.
        if (playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1
                    && playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2
                    && playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3
                    && playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4) {
            DebugLog.LogError(String.Format("{0}の大会称号は未定義です。", playerType));
            return new TitleParam();
        }
        int titleId = m_tournamentTitleId[(int)playerType];
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        return paramManager.GetTitle(titleId);
    }

    public void SetIsPromotedTitleInNextVictory(CharacterDefine.PLAYER_TYPE playerType, bool isPromotionBattle)
    {
        m_isPromotedTitleInNextVictory[(int)playerType] = isPromotionBattle;
    }

    public bool IsPromotedTitleInNextVictory(CharacterDefine.PLAYER_TYPE playerType) 
    {
        // A type other than players 1 to 4 logs an error and reports false.
        if (playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1
                    && playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2
                    && playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3
                    && playerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4) {
            DebugLog.LogError("不正な呼び出しです.");
            return false;
        }

        return m_isPromotedTitleInNextVictory[(int)playerType];

    }

	public void	SetPlayerTypeByUserId(CharacterDefine.PLAYER_TYPE playerType, long userId)
	{
		// A later call with the same user id replaces the earlier player type.
		m_playerTypeHash [userId.ToString ()] = playerType;
	}
	public CharacterDefine.PLAYER_TYPE GetPlayerTypeByUserId(int userId)
	{
		// The int id becomes the same decimal text the long setter stored, so ids within int range
		// match; an id that was never registered gives null, and unboxing null throws.
		return (CharacterDefine.PLAYER_TYPE)(int)m_playerTypeHash[userId.ToString()];
	}

	public string GetMatchingJson()
	{
		return m_matchingJson;
	}
	public void SetMatchingJson(string json)
	{
		m_matchingJson = json;
	}
	public CharacterDefine.PLAYER_TYPE GetPlayerType()
	{
		return m_playerType;
	}
	public void SetPlayerType(CharacterDefine.PLAYER_TYPE type)
	{
		m_playerType = type;
	}
	public void AddAction(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType ,int actCount ,InputDefines.INPUT_TYPE inputType, int[] targetPos, int targetCharacterHandle, int seed, bool isDecideObjectUse, int[] objectUsePos)
	{
		// The local player's own actions are not queued, so the queue holds only other players'
		// inputs.
		if (playerType == GetPlayerType ())
			return;

		// Every key is prefixed with the hero type name, so a reader has to ask for the same hero
		// that was used here; targetPos and objectUsePos each need at least two elements.
		var hash = new Hashtable();
		hash [heroType.ToString () + "_INPUT"] = inputType;
		hash [heroType.ToString () + "_ACT_COUNT"] = actCount;
		hash [heroType.ToString () + "_TARGET_X"] = targetPos [0];
		hash [heroType.ToString () + "_TARGET_Y"] = targetPos [1];
		hash [heroType.ToString () + "_TARGET_CHARACTER_HANDLE"] = targetCharacterHandle;
		hash [heroType.ToString () + "_SEED"] = seed;
		hash [heroType.ToString () + "_IS_DECIDE_OBJECT_USE"] = isDecideObjectUse;
		hash [heroType.ToString () + "_OBJECT_USE_X"] = objectUsePos [0];
		hash [heroType.ToString () + "_OBJECT_USE_Y"] = objectUsePos [1];
		m_actionHashList.Add (hash);
	}
	public void ClearAction(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
	{
		// Drops the front entry and ignores both arguments; on an empty queue RemoveAt throws.
		m_actionHashList.RemoveAt (0);
	}
	/// <summary>
	/// Only the front entry and the hero type decide the result, and playerType and actCount are
	/// not read; if the front entry was added for a different hero, the key is missing and the
	/// unboxing cast throws.
	/// </summary>
	public InputDefines.INPUT_TYPE GetInputType(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType, int actCount)
	{
		if (m_actionHashList.Count > 0)
			return (InputDefines.INPUT_TYPE)((int)m_actionHashList[0] [heroType.ToString () + "_INPUT"]);
		return InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
	}
	public int[] GetTargetPos(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
	{
		// An empty queue returns {0, 0}.
		int[] pos = new int[2];
		if (m_actionHashList.Count > 0) {
			pos [0] = (int)m_actionHashList [0] [heroType.ToString () + "_TARGET_X"];
			pos [1] = (int)m_actionHashList [0] [heroType.ToString () + "_TARGET_Y"];
		}
		return pos;
	}

	public bool IsDecideObjectUse(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
	{
		// An empty queue reports false.
		if (m_actionHashList.Count == 0)
			return false;
		return (bool)m_actionHashList [0] [heroType.ToString () + "_IS_DECIDE_OBJECT_USE"];
	}

	public int[] GetObjectUsePos(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
	{
		int[] pos = new int[2];
		if (m_actionHashList.Count > 0) {
			pos [0] = (int)m_actionHashList [0] [heroType.ToString () + "_OBJECT_USE_X"];
			pos [1] = (int)m_actionHashList [0] [heroType.ToString () + "_OBJECT_USE_Y"];
		}
		return pos;
	}

	public int GetTargetCharacterHandle(CharacterDefine.PLAYER_TYPE playerType, CharacterDefine.HERO_TYPE heroType)
	{
		// -1 is returned when the queue is empty.
		int characterHandle = -1;
		if (m_actionHashList.Count > 0) {
			characterHandle = (int)m_actionHashList [0] [heroType.ToString () + "_TARGET_CHARACTER_HANDLE"];
		}
		return characterHandle;
	}

	public int GetActionId()
	{
		return m_actionId;
	}
	public void SetActionId(int actionId)
	{
		m_actionId = actionId;
	}

	/// <summary>
	/// 勝利したプレイヤーとドベのプレイヤーのバトルポイント差を計算する
	/// </summary>
	/// <returns>プレイヤーとドベのプレイヤーのバトルポイント差</returns>
	public int CalcGetLowestPointDifference()
	{
		// The widest spread among players 1 to 4; for totals 30, 10, -5 and 20 it is 30 - (-5) =
		// 35.
		int maxPoint = Int32.MinValue;
		int minPoint = Int32.MaxValue;
		for(int playerIndex = 0; playerIndex < 4; ++playerIndex)
		{
			int playerPoint = GetBattlePoint((CharacterDefine.PLAYER_TYPE)(playerIndex+1));
			if(playerPoint > maxPoint)
			{
				maxPoint = playerPoint;
			}
			
			if(playerPoint < minPoint)
			{
				minPoint = playerPoint;
			}
		}
		
		return maxPoint - minPoint;
	}
	
	/// <summary>
	/// 勝利したプレイヤーと2位のプレイヤーのバトルポイント差を計算する
	/// </summary>
	/// <returns>プレイヤーと2位のプレイヤーのバトルポイント差</returns>
	public int CalcGetSecondPointDifference()
	{
		// First pass finds the top total among players 1 to 4.
		int maxPoint = Int32.MinValue;
		for(int playerIndex = 0; playerIndex < 4; ++playerIndex)
		{
			int playerPoint = GetBattlePoint((CharacterDefine.PLAYER_TYPE)(playerIndex+1));
			if( playerPoint > maxPoint)
			{
				maxPoint = playerPoint;
			}
		}
		// When all four players are tied there is no value below the top, so the difference is 0.
		int secondPoint = Int32.MinValue;
		for(int playerIndex = 0; playerIndex < 4; ++playerIndex)
		{
			int playerPoint = GetBattlePoint((CharacterDefine.PLAYER_TYPE)(playerIndex+1));
			// Only totals strictly below the top count, so a tie at the top is skipped; for 30,
			// 30, 20 and 10 the second value is 20 and the result is 10.
			if(playerPoint < maxPoint && playerPoint > secondPoint)
			{
				secondPoint = playerPoint;
			}
		}
		if (secondPoint == Int32.MinValue)
		{
			secondPoint = maxPoint;
		}
		return maxPoint - secondPoint;
	}
	
	public void SetBattleType(GameDefines.BATTLE_TYPE type)
	{
		m_battleType = type;
	}
	
	public GameDefines.BATTLE_TYPE GetBattleType()
	{
		return m_battleType;
	}
	
	public void AddUseSkillCount(CharacterDefine.PLAYER_TYPE playerType, BattleDefine.ACTION_SKILL_TYPE type)
	{
		// ENEMY is ignored, and every other type is used directly as the row index; the same rule
		// holds for the counters below.
		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
			return;
		m_useSkillCount[(int)playerType,(int)type]++;
	}
	public void AddActionCount(CharacterDefine.PLAYER_TYPE playerType, BattleDefine.ACTION_TYPE type)
	{
		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
			return;
		m_actionCount[(int)playerType,(int)type]++;
	}
	public void AddKillCount(CharacterDefine.PLAYER_TYPE playerType)
	{
		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
			return;
		m_killCount[(int)playerType]++;
	}
	public void AddDeadCount(CharacterDefine.PLAYER_TYPE playerType)
	{
		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
			return;
		m_deadCount[(int)playerType]++;
	}
	public void AddActionTurnCount(CharacterDefine.PLAYER_TYPE playerType)
	{
		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
			return;
		m_actionTurnCount[(int)playerType]++;
	}
	public int GetActionTurnCount(CharacterDefine.PLAYER_TYPE playerType)
	{
		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
			return 0;
		return m_actionTurnCount [(int)playerType];
	}
	public void AddTotalActionTime(CharacterDefine.PLAYER_TYPE playerType, float time)
	{
		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
			return;
		// Adds the time to the player's running total, which GetBattleResultData reports as
		// "sum_seconds".
		m_totalActionTime [(int)playerType] += time;
	}
	public float GetTotalActionTime(CharacterDefine.PLAYER_TYPE playerType)
	{

		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
			return 0f;

		return m_totalActionTime[(int)playerType];
	}
	public void SetDisconnect(CharacterDefine.PLAYER_TYPE playerType)
	{
		if (playerType == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY)
			return;
		m_disconnect[(int)playerType] = true;
	}

    /// <summary>
    /// アイテム獲得情報を保持
    /// </summary>
    /// <param name="param"></param>
    public void SetItemParam(CharacterDefine.PLAYER_TYPE playerType, TreasureItemRateParam param)
    {
        // Three cases: a known player and item id has its count increased, a known player with a
        // new item id gets a new entry, and an unknown player gets a new entry.
        if (m_itemGetInfoList.Exists(n => n.playerType == playerType))
        {
            if (m_itemGetInfoList.Exists(n => n.playerType == playerType && n.id == param.id))
            {
                //　値更新
                var item = m_itemGetInfoList.Find(a => a.playerType == playerType && a.id == param.id);
                item.count += param.count;
                // The updated value is stored by removing the old entry and appending it again, so
                // the merged item moves to the end of the list; for example counts 2 then 3 leave
                // one entry of 5.
                m_itemGetInfoList.Remove(m_itemGetInfoList.Find(a => a.playerType == playerType && a.id == param.id));
                m_itemGetInfoList.Add(item);
            }
            else
            {
                var item = new BattleResultDefine.ITEM_GET_INFO();
                item.id = param.id;
                item.count = param.count;
                item.playerType = playerType;
                m_itemGetInfoList.Add(item);
            }
        }
        else
        {
            var item = new BattleResultDefine.ITEM_GET_INFO();
            item.id = param.id;
            item.count = param.count;
            item.playerType = playerType;
            m_itemGetInfoList.Add(item);
        }
    }
	
	public long GetUserId(CharacterDefine.PLAYER_TYPE playerType)
	{
		// Linear scan over the player-type table; Hashtable order is not fixed, so if two user ids
		// map to the same type, either one may be returned.
		foreach (DictionaryEntry entry in m_playerTypeHash)
		{
			CharacterDefine.PLAYER_TYPE type = (CharacterDefine.PLAYER_TYPE)(int)m_playerTypeHash [entry.Key];
			if (type == playerType) 
			{
				// Parses the stored key text back into the numeric user id.
				return long.Parse(entry.Key.ToString());
			}
		}
		// 0 means no user id is registered for this player type.
		return 0;
	}
	
	public void SetResultHpRates()
	{
		// Must run while the hero list still exists, because it reads HP at that moment.
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		List<CharacterCtrl> listHero = characterManager.GetAllHeroList();
		foreach(CharacterCtrl characterCtrl in listHero)
		{
			ChrStatus chrStatus = characterCtrl.GetStatus();
			// The percentage is truncated toward zero: 37 HP out of 120 is 30.83 and is stored as
			// 30.
			m_resultHpRates[(int)characterCtrl.GetPlayerType(),(int)characterCtrl.GetHeroType()] = (int)((float)chrStatus.GetHpValue()/(float)chrStatus.GetMaxHpValue()*100.0f);
		}
	}

	public int[,] GetResultHpRates()
	{
		return m_resultHpRates;
	}

	public string GetBattleResultData (List<BattleResultDefine.PLAYER_RESULT_INFO> list )
	{

        // The order of the list sets the rank, so the caller must pass players already sorted;
        // index 0 becomes rank "1".
        List<Dictionary<string, object>> results = new List<Dictionary<string, object>>();
        for (int i = 0; i < list.Count; i++)
        {
		    Dictionary<string, object> result = new Dictionary<string, object> ();
		    // The user id is found through the player-type table and is "0" when no id was
		    // registered.
		    result ["user_id"] = GetUserId (list [i].playerType).ToString ();
		    // Skill type 1 is reported as the attack count; columns 2 to 4 follow below.
		    result ["attack_skill_count"] = m_useSkillCount [(int)list [i].playerType, 1].ToString ();
		    result ["rank"] = ( i + 1 ).ToString ();
		    result ["auxiliary_skill_count"] = m_useSkillCount[(int)list[i].playerType,2].ToString();
		    result ["recovery_skill_count"] = m_useSkillCount[(int)list[i].playerType,3].ToString();
		    result ["other_skill_count"] = m_useSkillCount[(int)list[i].playerType,4].ToString();
		    result ["main_move_count"] = m_actionCount[(int)list[i].playerType,1].ToString();
		    result ["main_attack_count"] = m_actionCount[(int)list[i].playerType,2].ToString();
		    result ["main_skill_count"] = m_actionCount[(int)list[i].playerType,3].ToString();
		    result ["main_mission_count"] = m_actionCount[(int)list[i].playerType,4].ToString();
		    result ["main_idle_count"] = m_actionCount[(int)list[i].playerType,5].ToString();
		    result ["kill_count"] = m_killCount[(int)list[i].playerType].ToString();
		    result ["dead_count"] = m_deadCount[(int)list[i].playerType].ToString();
		    // Point totals are the signed sums of all hero entries, the same value GetBattlePoint
		    // returns.
		    result ["point"] = GetBattlePoint(list[i].playerType).ToString();
		    result ["tactical_point"] = GetTacticalPoint(list[i].playerType).ToString();
		    result ["turn_count"] = m_actionTurnCount[(int)list[i].playerType].ToString();
		    result ["sum_seconds"] = m_totalActionTime[(int)list[i].playerType].ToString();
		    // The flag is sent as the text "1" or "0".
		    result ["disconnect"] = m_disconnect[(int)list[i].playerType]?"1":"0";
		    // Exactly one of the five count fields becomes "1" for a known tactical rank, and any
		    // other rank leaves all five at "0".
		    switch(list[i].tacticalRank)
		    {
		    case GameDefines.TACTICAL_RANK.TACTICAL_RANK_BAD:
			    result["bad_count"] = "1";
			    result["good_count"] = "0";
			    result["cool_count"] = "0";
			    result["fantastic_count"] = "0";
			    result["excellent_count"] = "0";
			    break;
		    case GameDefines.TACTICAL_RANK.TACTICAL_RANK_COOL:
			    result["bad_count"] = "0";
			    result["good_count"] = "1";
			    result["cool_count"] = "0";
			    result["fantastic_count"] = "0";
			    result["excellent_count"] = "0";
			    break;
		    case GameDefines.TACTICAL_RANK.TACTICAL_RANK_GOOD:
			    result["bad_count"] = "0";
			    result["good_count"] = "0";
			    result["cool_count"] = "1";
			    result["fantastic_count"] = "0";
			    result["excellent_count"] = "0";
			    break;
		    case GameDefines.TACTICAL_RANK.TACTICAL_RANK_FANTASTIC:
			    result["bad_count"] = "0";
			    result["good_count"] = "0";
			    result["cool_count"] = "0";
			    result["fantastic_count"] = "1";
			    result["excellent_count"] = "0";
			    break;
		    case GameDefines.TACTICAL_RANK.TACTICAL_RANK_EXCELLENT:
			    result["bad_count"] = "0";
			    result["good_count"] = "0";
			    result["cool_count"] = "0";
			    result["fantastic_count"] = "0";
			    result["excellent_count"] = "1";
			    break;
		    default:
			    result["bad_count"] = "0";
			    result["good_count"] = "0";
			    result["cool_count"] = "0";
			    result["fantastic_count"] = "0";
			    result["excellent_count"] = "0";
			    break;
		    }

            // アイテム獲得
            List<Dictionary<string, object>> itemResults = new List<Dictionary<string, object>>();
            // A player with no item gains sends a JSON null for "item_list" instead of an empty
            // array.
            if (m_itemGetInfoList.Exists(n => n.playerType == list[i].playerType))
            {
                foreach (var item in m_itemGetInfoList)
                {
                    if (item.playerType == list[i].playerType)
                    {
                        Dictionary<string, object> itemResult = new Dictionary<string, object>();
                        itemResult["treasure_item_rate_id"] = item.id;
                        itemResult["count"] = item.count;
                        itemResults.Add(itemResult);
                    }
                }
                result["item_list"] = itemResults;
            }
            else
            {
                result["item_list"] = null;
            }

            results.Add(result);
        }

        // Every numeric statistic was turned into a string above, but the item ids and counts are
        // serialized as numbers.
        return Json.Serialize(results);
	}
}
