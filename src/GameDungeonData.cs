/*
 * Holds the state of one dungeon run and the rewards returned when it is cleared. During play,
 * AddGetItem, AddFellDownEnemy, RescueHero and SetIsRiremito build up state. GetDictionary
 * combines that state with the live scene, battle and hero data into the request body sent at
 * stage clear. ReloadByJson then parses the clear response into hero results, clear and tactical
 * rewards, and summed exp and money, which the getters expose. Initialize and Clear reset the run
 * state, so they belong at dungeon entry and exit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameDungeonData
{
	/*
	*　アイテムリスト
	*/
	List<DungeonMapDefine.DungeonGetItemData> m_itemList; // ダンジョン内で獲得するもの

	/*
	*　囚われているキャラが存在するか
	*/
	bool m_isJailBreak;

	/*
	*　囚われているキャラのid
	*/
	int m_jailHeroId;

	/*
	*　リムリミトが存在するか
	*/
	bool m_isRiremito;

	/*
	* 一度落下したことがあるエネミーのデータ
	*/
	List<DungeonMapDefine.DungeonFellDownEnemyData> m_fellDownEnemyList;
	
	/*
	*　コンティニューに必要な魔石の数
	*/
	int m_dungeonContinueNeedMagicStoneNum;

	/*
	* ダンジョン報酬
	*/
	List<DungeonResultHeroData> m_heroResultDataList;
	/// <summary>
	/// These stay null, and the sums stay zero, from Clear until ReloadByJson fills them, so
	/// callers of the getters must expect null before a clear response arrives.
	/// </summary>
	DungeonStageRewardRateParam m_clearReward;
	List<TreasureItemRateParam> m_tacticalReward;
	int m_sumExp;
	int m_sumMoney;

	/// <summary>
	/// Clear does not touch this, so a tutorial party set once stays until it is replaced.
	/// </summary>
	UserPartyParam m_tutorialUserPartyParam;

	/// <summary>
	/// ダンジョンが開始されるごとに呼ばれるはず
	/// </summary>
	public void Initialize()
	{
		// Starting a dungeon uses the same reset as leaving one, so state from an earlier run
		// cannot carry over even if Clear was skipped.
		Clear();
	}

	/// <summary>
	/// ダンジョンから抜けるごとに呼ばれるはず
	/// </summary>
	public void Clear()
	{
		// The lists are recreated rather than emptied, so a list handed out earlier by
		// GetDungeonGetItemList keeps its old contents. The continue cost and the tutorial party
		// are not reset here and persist across runs.
		m_itemList = new List<DungeonMapDefine.DungeonGetItemData>();
		m_isJailBreak         = false;
		m_jailHeroId          = 0;
		m_isRiremito          = false;
		m_fellDownEnemyList   = new List<DungeonMapDefine.DungeonFellDownEnemyData>();
		m_heroResultDataList  = null;
		m_clearReward         = null;
		m_tacticalReward      = null;
		m_sumExp              = 0;
		m_sumMoney            = 0;
	}

	/*
	* GameManager.ExecuteDungeonClearのレスポンスを受け取りJSONで再読込
	*/
	public void ReloadByJson(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		// The response is expected to be a JSON object. Each key below is optional, and a missing
		// key leaves its field at the previous value, except the hero list, which is always
		// replaced (empty when hero_list is absent).
		Dictionary<string, object> dic = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
		m_heroResultDataList = new List<DungeonResultHeroData>();
		if (dic.ContainsKey("hero_list"))
		{
			IList heroList = dic["hero_list"] as IList;
			foreach (var x in heroList)
			{
				var dicHero = x as Dictionary<string, object>;
				DungeonResultHeroData resultData = new DungeonResultHeroData();
				resultData.Initialize(dicHero);
				m_heroResultDataList.Add(resultData);
			}
		}

		if (dic.ContainsKey("clear_reward"))
		{
			Dictionary<string, object> dicReward = dic["clear_reward"] as Dictionary<string, object>;
			m_clearReward = paramManager.LoadParamByJSON<DungeonStageRewardRateParam>(dicReward);
		}

		if (dic.ContainsKey("tactical_reward"))
		{
			IList tacticalList = dic["tactical_reward"] as IList;
			m_tacticalReward = paramManager.LoadParamListByJSON<TreasureItemRateParam>(tacticalList);
		}

		if (dic.ContainsKey("sum_exp"))
		{
			// Going through ToString accepts whatever numeric type the parser produced; 1500
			// becomes "1500" and then 1500, while text that is not an integer makes int.Parse
			// throw.
			m_sumExp = int.Parse(dic["sum_exp"].ToString());
		}

		if (dic.ContainsKey("sum_money"))
		{
			m_sumMoney = int.Parse(dic["sum_money"].ToString());
		}
	}

	// stage clear時に送るもの
	public Dictionary<string, object> GetDictionary()
	{
		GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		SceneManager sceneMgr         = GameManager.GetInstance().GetSceneManager();
		
		Dictionary<string, object> dic = new Dictionary<string, object>();

		// Must be called while the current scene is a DungeonScene, because the stage id and the
		// chest item list come from it.
		DungeonScene scene = sceneMgr.GetScene() as DungeonScene;
		DungeonSceneAttribute attribute = scene.attribute as DungeonSceneAttribute;

		// Each collected entry is sent as its rate id and its pickup count, not its item_count.
		dic["item_list"] = m_itemList.Select(x => new Dictionary<string, int>()
		{
			{ "treasure_item_rate_id", x.treasure_item_rate_id },
			{ "count", x.count },
		}).ToList();

		//リセリア宝箱で取得したアイテム
		dic["user_dungeon_item_id_list"] = scene
			.GetUserDungeonItemList()
			.FindAll(x => x.item_id != 0)
			.Select(x => new Dictionary<string, int>() { { "id", x.item_id } })
			.ToList();

		// Booleans are sent as 1 or 0.
		dic["is_jail_break"]    = m_isJailBreak ? 1 : 0;
		dic["jail_hero_id"]     = m_jailHeroId;
		dic["is_riremito"]      = m_isRiremito ? 1 : 0;
		dic["fell_down_enemy_list"] = m_fellDownEnemyList.Select(x => new Dictionary<string, int>(){
			{ "enemy_id"  , x.enemy_id },
			{ "count"     , x.count },
		}).ToList();
		
		// Only player 1's tactical point is sent.
		dic["tactical_point"] = gameBattleData.GetTacticalPoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
		dic["dungeon_stage_id"] = attribute.dungeonStage.id;

		// The HP values are built as string pairs and serialized into one JSON string under
		// hp_data.
		var additionalParam = new Dictionary<string, string>();
		
		CharacterManager characterMgr = GameManager.GetInstance().GetCharacterManager();
		var heroList = characterMgr.GetAllHeroList();
		foreach (var hero in heroList)
		{
			var status = hero.GetStatus();
			switch (hero.GetHeroType())
			{
				case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1:
					// HP is sent as a truncated percentage: 37 of 120 gives 30.83, which the int
					// cast turns into 30, sent as "30".
					additionalParam["buddy_1"] = ((int)(((float)status.GetHpValue() / status.GetMaxHpValue()) * 100)).ToString();
					break;
				case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2:
					additionalParam["buddy_2"] = ((int)(((float)status.GetHpValue() / status.GetMaxHpValue()) * 100)).ToString();
					break;
			}
		}

		// A buddy not found among the heroes is reported as "-1", so both keys are always present.
		if (!additionalParam.ContainsKey("buddy_1")) additionalParam["buddy_1"] = "-1";
		if (!additionalParam.ContainsKey("buddy_2")) additionalParam["buddy_2"] = "-1";
		
		dic["hp_data"] = new JSONObject(additionalParam).ToString();
		return dic;
	}

	// 牢獄から解放
	public void RescueHero(int jailHeroId)
	{
		m_jailHeroId = jailHeroId;
		m_isJailBreak = true;
	}

	// 牢屋から脱獄したかどうか確認
	public bool IsJailBreak()
	{
		return m_isJailBreak;
	}

	// 牢屋から脱獄したキャラのid
	public int GetJailHeroId()
	{
		return m_jailHeroId;
	}

	// 一度落下したエネミーを追加
	public void AddFellDownEnemy(int enemyId)
	{
		// Entries are unique per enemy id; a repeat fall raises the existing count instead of
		// adding a second entry.
		DungeonMapDefine.DungeonFellDownEnemyData data = m_fellDownEnemyList.Find(x => x.enemy_id == enemyId);
		if(data != null)
		{
			data.count++;
		}
		else
		{
			m_fellDownEnemyList.Add(new DungeonMapDefine.DungeonFellDownEnemyData(enemyId));
		}
	}

	// 獲得したアイテムを追加
	public void AddGetItem(TreasureItemRateParam param)
	{
		// Entries are keyed by item_id. A second pickup of the same item raises count by one and
		// adds the param's count to item_count, so count tracks pickups and item_count tracks
		// quantity.
		DungeonMapDefine.DungeonGetItemData data = m_itemList.Find(x => x.item_id == param.item_id);
		if ( data != null )
		{
			data.count++;
			data.item_count += param.count;
		}
		else
		{
			DungeonMapDefine.DungeonGetItemData itemData = new DungeonMapDefine.DungeonGetItemData(param);
			m_itemList.Add(itemData);
		}
	}

	// 獲得したアイテム一覧を取得
	public List<DungeonMapDefine.DungeonGetItemData> GetDungeonGetItemList()
	{
		// Returns the live list, so a caller's changes affect what GetDictionary sends.
		return m_itemList;
	}

	// リムリミトが存在するか
	public void SetIsRiremito( bool isRiremito)
	{
		m_isRiremito = isRiremito;
	}
	/// <summary>
	/// GetHeroResultDataList
	/// ダンジョンヒーロー情報を取得する
	/// </summary>
	public List<DungeonResultHeroData> GetHeroResultDataList()
	{
		return m_heroResultDataList;
	}

	/// <summary>
	/// GetClearReward
	/// クリア報酬を取得する
	/// </summary>
	public DungeonStageRewardRateParam GetClearReward()
	{
		return m_clearReward;
	}

	/// <summary>
	/// GetTacticalReward
	/// 戦術報酬を取得する
	/// </summary>
	public List<TreasureItemRateParam> GetTacticalReward()
	{
		return m_tacticalReward;
	}

	/// <summary>
	/// GetSumExp
	/// 経験値を取得する
	/// </summary>
	public int GetSumExp()
	{
		return m_sumExp;
	}

	/// <summary>
	/// GetSumMoney
	/// PCOINを取得する
	/// </summary>
	public int GetSumMoney()
	{
		return m_sumMoney;
	}

	/// <summary>
	/// コンティニューに必要な魔石の数をセット
	/// </summary>
	public void SetDungeonContinueNeedMagicStoneNum(int count){m_dungeonContinueNeedMagicStoneNum = count;}
	public int GetDungeonContinueNeedMagicStoneNum(){return m_dungeonContinueNeedMagicStoneNum;}

	/// <summary>
	/// チュートリアル用パーティーセット
	/// </summary>
	public void SetTutorialUserPartyParam(UserPartyParam userPartyParam)
	{
		m_tutorialUserPartyParam = userPartyParam;
	}

	public UserPartyParam GetTutorialUserPartyParam()
	{
		return m_tutorialUserPartyParam;
	}
}
