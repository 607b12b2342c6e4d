/*
 * Drives the surprise roulette in a dungeon. SetSurpriseTurn picks the roll interval. OnSurprise
 * draws a surprise by weighted rate from the active map's group, creates its node and plays the
 * roulette prefab. Types at or above the reaper value wait a random number of turns, and others
 * take effect when the roulette ends. CheckTriggerTurn counts the wait down, and OnSurpriseStart
 * then plays the effect. m_triggerWaitTurn is the shared state: -1 means nothing pending, 0 means
 * effect now, and a positive value means turns left.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// サプライズルーレットの制御
/// ルーレットを回すターンの間隔、決まったサプライズと発動までの残りターンを持つ
/// 奇襲（タイプ 1000 以降）は決まってから数ターン後に発動し、フィールド効果はその場で発動する
/// </summary>
public class SurpriseRouletteCtrl
{
	// ルーレットのプレハブ
	private const string ROULETTE_PREFAB_PATH = "SurpriseRoulette/SurpriseRoulette";
	// 奇襲（発動まで待つ）のサプライズタイプの開始値
	private const int WAIT_SURPRISE_TYPE_MIN = (int)SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_REAPER;

	/// <summary>
	/// Handlers are added by callers. Each event passes this controller, so handlers can read the
	/// id, node and remaining turns.
	/// </summary>
	public List<Action<SurpriseRouletteCtrl>> onFixSurprise			= new List<Action<SurpriseRouletteCtrl>>();	//!< サプライズ決定（発動待ち）
	public List<Action<SurpriseRouletteCtrl>> onEffectedSurprise	= new List<Action<SurpriseRouletteCtrl>>();	//!< サプライズ発動
	public List<Action<SurpriseRouletteCtrl>> onUpdateSurpriseTurn	= new List<Action<SurpriseRouletteCtrl>>();	//!< 発動までのターン更新

	private int							m_triggerTurn		= 0;		// ルーレットを回すターンの間隔（0 は回さない）
	private int							m_triggerWaitTurn	= -1;		// 発動までの残りターン（-1 は決まっていない）
	private int							m_surpriseId		= 0;		// 決まったサプライズ
	private SurpriseParam				m_surpriseParam		= null;
	private SurpriseNode				m_surpriseNode		= null;
	private SurpriseRouletteComponent	m_rouletteComponent	= null;

	public SurpriseRouletteCtrl()
	{
	}

	/// <summary>
	/// Resets to no roll interval and nothing pending.
	/// </summary>
	public void Initialize()
	{
		m_triggerTurn = 0;
		m_triggerWaitTurn = -1;
		m_surpriseId = 0;
		m_surpriseParam = null;
		m_surpriseNode = null;
		m_rouletteComponent = null;
	}

	/// <summary>
	/// ルーレットを回すターンの間隔を min～max から決める
	/// </summary>
	public void SetSurpriseTurn(int minTurn, int maxTurn)
	{
		// The +1 makes maxTurn selectable under an exclusive upper bound, so (3, 5) can pick 3, 4
		// or 5.
		m_triggerTurn = FSRandom.Range(minTurn, maxTurn + 1);
	}

	public void Update()
	{
		// 終わったサプライズは破棄要請を出すので、ここで手放す
		if (m_surpriseNode != null && m_surpriseNode.IsRequestDestroy())
		{
			// Once the node asks to be destroyed, GetSurpriseNode returns null.
			m_surpriseNode = null;
		}
	}

	public int GetTriggerTurn()
	{
		return m_triggerTurn;
	}

	public int GetTriggerWaitTurn()
	{
		return m_triggerWaitTurn;
	}

	public int GetSurpriseId()
	{
		return m_surpriseId;
	}

	public SurpriseNode GetSurpriseNode()
	{
		return m_surpriseNode;
	}

	/// <summary>
	/// ターン経過。発動待ちのサプライズの残りターンを減らし、発動するターンになったら true
	/// </summary>
	public bool CheckTriggerTurn()
	{
		// No countdown happens when nothing is pending (-1) or the wait is already 0.
		if (m_triggerWaitTurn <= 0)
		{
			return false;
		}

		m_triggerWaitTurn--;
		ActionUtility.Calls(onUpdateSurpriseTurn, this);

		// With a wait of 2, the first call leaves 1 and returns false, and the second leaves 0 and
		// returns true. onUpdateSurpriseTurn hears both decrements.
		return m_triggerWaitTurn == 0;
	}

	/// <summary>
	/// ルーレットを回してサプライズを決める。演出が終わったら callback
	/// </summary>
	public void OnSurprise(Action callback)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		int groupId = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().GetSurpriseGroupId();
		List<SurpriseRateParam> rateList = paramManager.GetSurpriseRateParamList(groupId);

		// idList and rateList share table order, which lets the drawn index map back to an id.
		List<int> idList = new List<int>();
		int total = 0;
		foreach (SurpriseRateParam rate in rateList)
		{
			idList.Add(rate.surprise_id);
			total += rate.rate;
		}

		// ルーレットに載せるものが無い
		if (idList.Count == 0)
		{
			// With nothing to draw, the callback still runs so the caller's flow continues, and no
			// state changes.
			if (callback != null) { callback(); }
			return;
		}

		// レートから抽選
		int rand = FSRandom.Range(0, total);
		int index = 0;
		int currentRate = 0;
		for (int i = 0; i < rateList.Count; i++)
		{
			currentRate += rateList[i].rate;
			// index is set before the test, so if the loop never breaks, the last entry is chosen.
			index = i;
			if (rand < currentRate)
			{
				break;
			}
		}

		m_surpriseId = idList[index];
		m_surpriseParam = paramManager.GetSurpriseParam(m_surpriseId);
		// The node is null for a type with no case in _CreateSurpriseNode.
		m_surpriseNode = _CreateSurpriseNode((SurpriseDefine.SURPRISE_TYPE)m_surpriseParam.surprise_type);

		int waitTurn = 0;
		if (m_surpriseParam.surprise_type >= WAIT_SURPRISE_TYPE_MIN)
		{
			// Only waiting types get a delay, drawn with the maximum included.
			waitTurn = FSRandom.Range(SurpriseDefine.Constants.SURPRISE_EFFECT_WAIT_MIN, SurpriseDefine.Constants.SURPRISE_EFFECT_WAIT_MAX + 1);
		}
		// This is set before the roulette plays so that its completion callback can tell an
		// immediate effect from a pending one.
		m_triggerWaitTurn = waitTurn;

		m_rouletteComponent = _CreateRoulette();
		m_rouletteComponent.Initialize(idList, m_surpriseParam, index, () =>
			{
				// A wait of 0 fires the effect now and returns to -1. Otherwise onFixSurprise
				// fires and CheckTriggerTurn starts counting.
				if (m_triggerWaitTurn == 0)
				{
					// その場で発動した
					m_triggerWaitTurn = -1;
					ActionUtility.Calls(onEffectedSurprise, this);
				}
				else
				{
					ActionUtility.Calls(onFixSurprise, this);
				}
				// The roulette object is destroyed before the caller's callback runs.
				_DestroyRoulette();
				if (callback != null) { callback(); }
			},
			waitTurn, this);
	}

	/// <summary>
	/// ルーレットを中断する（サプライズは決まらない）
	/// </summary>
	public void OnSurpriseCansel()
	{
		if (m_rouletteComponent != null)
		{
			m_rouletteComponent.EffectCansel();
		}
		_DestroyRoulette();

		// Clears the drawn surprise but keeps m_triggerTurn, so the interval still applies to
		// later rolls.
		m_triggerWaitTurn = -1;
		m_surpriseId = 0;
		m_surpriseParam = null;
		m_surpriseNode = null;
	}

	/// <summary>
	/// 発動待ちのサプライズを発動する。演出が終わったら callback
	/// </summary>
	public void OnSurpriseStart(Action callback)
	{
		// This relies on m_surpriseParam from the last OnSurprise. After OnSurpriseCansel that
		// field is null.
		m_rouletteComponent = _CreateRoulette();
		m_rouletteComponent.EffectStart(m_surpriseParam, () =>
			{
				// Back to -1 so CheckTriggerTurn stops counting. The node stays until it requests
				// destruction in Update.
				m_triggerWaitTurn = -1;
				ActionUtility.Calls(onEffectedSurprise, this);
				_DestroyRoulette();
				if (callback != null) { callback(); }
			},
			this);
	}

	//-----------------------------------------------.
	// 内部
	//-----------------------------------------------.
	private SurpriseRouletteComponent _CreateRoulette()
	{
		// Only one roulette exists at a time, so any current one is destroyed first.
		_DestroyRoulette();

		UnityEngine.Object prefab = Resources.Load(ROULETTE_PREFAB_PATH);
		GameObject go = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		SurpriseRouletteComponent component = go.GetComponent<SurpriseRouletteComponent>();
		if (component == null)
		{
			// Adds the component if the prefab lacks it, so callers always get one.
			component = go.AddComponent<SurpriseRouletteComponent>();
		}
		return component;
	}

	private void _DestroyRoulette()
	{
		if (m_rouletteComponent != null)
		{
			GameObject.Destroy(m_rouletteComponent.gameObject);
			m_rouletteComponent = null;
		}
	}

	private SurpriseNode _CreateSurpriseNode(SurpriseDefine.SURPRISE_TYPE type)
	{
		switch (type)
		{
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_CORROSION:			return new SurpriseNode_Corrosion();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_ROCK_FALL:			return new SurpriseNode_RockFall();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_HEAVY_RAIN:			return new SurpriseNode_HeavyRain();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_STORM:				return new SurpriseNode_Storm();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_FOG:				return new SurpriseNode_Fog();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_BURSERKER:			return new SurpriseNode_Burserker();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_GUST:				return new SurpriseNode_Gust();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_REAPER:				return new SurpriseNode_Reaper();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_HERO_OF_EVIL:		return new SurpriseNode_HeroOfEvil();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_SAGE_OF_EVIL:		return new SurpriseNode_SageOfEvil();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_ANGEL:				return new SurpriseNode_Angel();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_RARE_CHICKEN:		return new SurpriseNode_RareChicken();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_BLACK_ALISA:		return new SurpriseNode_BlackAlisa();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_GREAT_MAN:			return new SurpriseNode_GreatMan();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_FOOD_COURT:			return new SurpriseNode_FoodCourt();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_BOMB_FESTIVAL:		return new SurpriseNode_BombFestival();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_SKILL_UNLIMITED:	return new SurpriseNode_SkillsUnlimited();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_VOLCANO:			return new SurpriseNode_Volcano();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_SNOWSTORM:			return new SurpriseNode_SnowStorm();
			case SurpriseDefine.SURPRISE_TYPE.SURPRISE_TYPE_METEO:				return new SurpriseNode_Meteo();
		}
		// Types without a case get no node.
		return null;
	}
}
