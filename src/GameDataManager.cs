using UnityEngine;

/// <summary>
/// Owns the player-side data stores (system, info, battle, user, dungeon). GameManager creates one
/// instance during its own Initialize.
/// </summary>
public class GameDataManager
{
	/// <summary>
	/// システムデータ
	/// </summary>
	private GameSystemData m_systemData = null;
	/// <summary>
	/// インフォメーションデータ
	/// </summary>
	private GameInfoData m_infoData = null;
	/// <summary>
	/// バトルデータ
	/// </summary>
	private GameBattleData m_battleData = null;
	/// <summary>
	/// ユーザーデータ
	/// </summary>
	private GameUserData m_userData = null;
	/// <summary>
	/// ダンジョンデータ
	/// </summary>
	private GameDungeonData m_dungeonData = null;

	/// <summary>
	/// constructor
	/// </summary>
	public GameDataManager()
	{
	
	}

	/// <summary>
	/// インスタンスの取得
	/// </summary>
	public static GameDataManager GetInstance()
	{
		// Returns null until GameManager.Initialize has run and built this manager.
		return GameManager.GetInstance().GetGameDataManager();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize()
	{
		// Every call replaces all five stores with new objects, so anything held in the previous
		// ones is dropped. Callers holding old references keep stale objects.
		m_systemData = new GameSystemData();
		if (m_systemData != null)	{ m_systemData.Initialize(); }
		m_infoData = new GameInfoData();
		if (m_infoData != null)	{ m_infoData.Initialize(); }
		m_battleData = new GameBattleData();
		if (m_battleData != null)	{ m_battleData.Initialize(); }
		m_userData = new GameUserData();
		if (m_userData != null)	{ m_userData.Initialize(); }
		m_dungeonData = new GameDungeonData();
		if (m_dungeonData != null) { m_dungeonData.Initialize(); }
	}

	/// <summary>
	/// システムデータの取得
	/// </summary>
	public GameSystemData GetSystemData()
	{
		return m_systemData;
	}

	/// <summary>
	/// インフォメーションデータの取得
	/// </summary>
	public GameInfoData GetInfoData()
	{
		return m_infoData;
	}

	/// <summary>
	/// バトルデータの取得
	/// </summary>
	public GameBattleData GetBattleData()
	{
		return m_battleData;
	}

	/// <summary>
	/// ユーザーデータの取得
	/// </summary>
	public GameUserData GetUserData()
	{
		return m_userData;
	}

	/// <summary>
	/// ダンジョンデータの取得
	/// </summary>
	public GameDungeonData GetDungeonData()
	{
		return m_dungeonData;
	}
}
