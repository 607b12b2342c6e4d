/*
 * Defines the actions and transition conditions that drive a character AI's state machine, plus
 * the node that stores an action's id and parameters. Each StateAction subclass does its work once
 * in ActionBegin: it parses string parameters and writes into the ChrAI, either the target list,
 * the chosen target or a numbered variable. Each StateFlow subclass turns string parameters and
 * the current game state into a boolean from BeginFlow. That state covers the owner, the AI's
 * target, the selected skill, the active dungeon map and the character list. Flows reach the AI
 * only through GetAI, so Initialize must run before BeginFlow. Numbered AI variables are the
 * shared state: the variable actions write them, and flows such as StateFlow_VariableEquale and
 * StateFlow_SkillIndex read them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DamageDefines;
using ChrUtilities;
using System.Linq;

/// <summary>
/// ターゲットリスト作成アクション
/// </summary>
public class StateAction_TargetList : StateAction
{
	/// <summary>
	/// 昇順
	/// </summary>
	private bool m_lowSort = false;

	/// <summary>
	/// 敵をターゲットにする
	/// </summary>
	private bool m_enemyTarget = false;

	/// <summary>
	/// ターゲットリスト作成アクションの処理開始
	/// </summary>
	/// <param name='values'>
	/// values[0]		ターゲットの最大数
	/// </param>
	public override void ActionBegin(List<string> values)
	{
		// values[0] is the cap on how many candidates are collected; int.Parse throws on
		// non-numeric text, and a cap of zero or less yields an empty list.
		int maxNum = int.Parse(values[0]);
		ChrAI ai = GetAI();
		CharacterCtrl owner = ai.GetOwner();
		// Owner grid position, used below as the origin for the straight-line distance tiebreak.
		int[] pos = owner.GetMapPosition();

		List<TargetCtrl> targetCtrlList = new List<TargetCtrl>();

		// ターゲット優先度取得
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		// i counts only accepted candidates, so skipped characters do not use up the cap.
		int i = 0;
		foreach (CharacterCtrl chr in charaManager.GetChrList())
		{
			// The cap is checked before sorting, so the list holds the first maxNum matching
			// characters in the manager's order, and only those are ranked.
			if ((i >= maxNum))
			{
				break;
			}
			
			//敵対関係を確認する
			if (m_enemyTarget)
			{
				//敵なのか
				if (chr.GetPlayerType() == owner.GetPlayerType())
				{
					// With m_enemyTarget set, characters that share the owner's player type are
					// skipped.
					continue;
				}
			}
			else
			{
				//味方なのか
				if (chr.GetPlayerType() != owner.GetPlayerType())
				{
					// Without m_enemyTarget, only characters that share the owner's player type
					// are kept, and the owner itself is not excluded.
					continue;
				}
			}

			targetCtrlList.Add(chr.GetTargetCtrl());
			i++;
		}
		
		// Primary key is the HP ratio computed in float: descending puts the healthiest first,
		// ascending the most wounded. Ties are broken by ai.GetMinStep for the target handle, then
		// by the Euclidean grid distance from the owner. Example, descending: targets at 80/100
		// and 30/100 come out in that order, and two at 50/100 are ordered by fewer steps.
		if (!m_lowSort)
		{
			//降順の場合
			targetCtrlList = targetCtrlList
			.OrderByDescending(a => (float)a.GetHp() / a.GetMaxHp())
			.ThenBy(t => ai.GetMinStep(t.GetHandle()))
			.ThenBy(t => new Vector2(pos[0]-t.GetPosition()[0], pos[1]-t.GetPosition()[1]).magnitude)
			.ToList();
		}
		else
		{
			//昇順の場合
			targetCtrlList = targetCtrlList
			.OrderBy(a => (float)a.GetHp() / a.GetMaxHp())
			.ThenBy(t => ai.GetMinStep(t.GetHandle()))
			.ThenBy(t => new Vector2(pos[0]-t.GetPosition()[0], pos[1]-t.GetPosition()[1]).magnitude)
			.ToList();
		}


		// The list is stored even when empty. SetTarget runs only when there is a first element,
		// so an empty result does not itself change the AI's target. The think-elapsed counter is
		// then reset to 0 in every case.
		ai.SetTargetList(targetCtrlList);
		
		// 並び替えた先頭の対象を優先ターゲットに設定
		if (0 < targetCtrlList.Count)
		{
			ai.SetTarget(targetCtrlList[0]);
		}
		// カウンターをリセットする
		ai.SetVariable((int)CHANGEABLE_PARAM.COUNT_TYPE_THINK_ELAPSED, 0);
	}

	/// <summary>
	/// 昇順に並び変えるか
	/// </summary>
	/// <param name="isLow">If set to <c>true</c> is low.</param>
	public void SetLowSort(bool isLow)
	{
		// Read by ActionBegin, so it must be set before the action begins to affect the sort
		// direction.
		m_lowSort = isLow;
	}

	/// <summary>
	/// 敵をターゲットにするか
	/// </summary>
	/// <param name="isEnemy">If set to <c>true</c> is enemy.</param>
	public void SetEnemyTarget(bool isEnemy)
	{
		// Read by ActionBegin to choose between same-player-type and other-player-type candidates.
		m_enemyTarget = isEnemy;
	}

	/// <summary>
	/// 終了判定
	/// </summary>
	/// <returns>終了の有無(true:終了 false:終了していない)</returns>
	public override bool IsEnd()
	{
		// Returns false unconditionally, so this action never reports itself finished.
		return false;
	}
}

/// <summary>
/// 判定対象設定アクション
/// </summary>
public class StateAction_TargetRecoverySetting : StateAction
{
	/// <summary>
	/// 判定対象設定アクションの処理開始
	/// </summary>
	/// <param name='values'>
	/// values[0]		変更後の判定対象
	/// </param>
	public override void ActionBegin(List<string> values)
	{
		// An empty parameter list leaves the variable untouched.
		if (values.Count == 0)
		{
			// 要素数が0の場合はなにもしない
			return;
		}
		// 判定対象設定
		ChrAI ai = GetAI();
		// The parsed value is written as is into the TARGET_RECOVERY_SITUATION_STATUS variable,
		// with no range check here.
		int newState = int.Parse(values[0]);
		ai.SetVariable((int)CHANGEABLE_PARAM.TARGET_RECOVERY_SITUATION_STATUS, newState);
	}

	/// <summary>
	/// 終了判定
	/// </summary>
	/// <returns>終了の有無(true:終了 false:終了していない)</returns>
	public override bool IsEnd()
	{
		return false;
	}
}

/// <summary>
/// 変数増加アクション
/// </summary>
public class StateAction_VariableAdd : StateAction
{
	/// <summary>
	/// 変数増加アクションの処理開始
	/// </summary>
	/// <param name='values'>
	/// values[0]		変数の種類
	/// values[1]		加算する値
	/// </param>
	public override void ActionBegin(List<string> values)
	{
		// Needs both the variable number and the amount; fewer than two entries does nothing.
		if (values.Count < 2)
		{
			// 要素数が足りない場合はなにもしない
			return;
		}
		ChrAI ai = GetAI();
		int num = int.Parse(values[0]);
		int add = int.Parse(values[1]);
		// Read-modify-write on the AI variable. Example: variable 3 holds 5 and values are
		// ["3","2"], so variable 3 becomes 7. The int sum wraps on overflow in the default
		// unchecked context.
		int val = ai.GetVariable(num);

		// 変数を加算する
		ai.SetVariable(num, val + add);
	}

	/// <summary>
	/// 終了判定
	/// </summary>
	/// <returns>終了の有無(true:終了 false:終了していない)</returns>
	public override bool IsEnd()
	{
		return false;
	}
}

/// <summary>
/// 変数設定アクション
/// </summary>
public class StateAction_VariableSet : StateAction
{
	/// <summary>
	/// 変数設定アクションの処理開始
	/// </summary>
	/// <param name='values'>
	/// values[0]		変数の種類
	/// values[1]		設定する値
	/// </param>
	public override void ActionBegin(List<string> values)
	{
		if (values.Count < 2)
		{
			// 要素数が足りない場合はなにもしない
			return;
		}
		ChrAI ai = GetAI();
		int num = int.Parse(values[0]);
		// Overwrites the variable outright with no read of its old value; e.g. ["3","0"] sets
		// variable 3 to 0.
		int set = int.Parse(values[1]);

		// 変数を設定する
		ai.SetVariable(num, set);
	}

	/// <summary>
	/// 終了判定
	/// </summary>
	/// <returns>終了の有無(true:終了 false:終了していない)</returns>
	public override bool IsEnd()
	{
		return false;
	}
}

/// <summary>
/// 変数減算アクション
/// </summary>
public class StateAction_VariableSub : StateAction
{
	/// <summary>
	/// 変数減算アクションの処理開始
	/// </summary>
	/// <param name='values'>
	/// values[0]		変数の種類
	/// values[1]		減算する値
	/// </param>
	public override void ActionBegin(List<string> values)
	{
		if (values.Count < 2)
		{
			// 要素数が足りない場合はなにもしない
			return;
		}
		ChrAI ai = GetAI();
		int num = int.Parse(values[0]);
		int sub = int.Parse(values[1]);
		// Example: variable 3 holds 5 and values are ["3","2"], so variable 3 becomes 3. A
		// negative amount increases the value.
		int val = ai.GetVariable(num);

		// 変数を減算する
		ai.SetVariable(num, val - sub);
	}

	/// <summary>
	/// 終了判定
	/// </summary>
	/// <returns>終了の有無(true:終了 false:終了していない)</returns>
	public override bool IsEnd()
	{
		return false;
	}
}

/// <summary>
/// アクションノード
/// </summary>
public class ActionNode
{
	/// <summary>
	/// アクションID
	/// </summary>
	private int m_actionId = -1;

	/// <summary>
	/// アクションの値 
	/// </summary>
	private List<string> m_actionValues = new List<string>();

	/// <summary>
	/// インスタンス生成
	/// </summary>
	public ActionNode()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="initParam">アクションの初期化情報</param>
	public void Initialize(StateDefine.ACTION_INIT_PARAM initParam)
	{
		// m_actionId stays -1 until Initialize runs.
		m_actionId = initParam.actionId;
		// Stores the same List reference as initParam.values, so later changes through either
		// reference are seen by both.
		m_actionValues = initParam.values;
	}

	/// <summary>
	/// アクションIDの取得
	/// </summary>
	/// <returns>アクションID</returns>
	public int GetActionId()
	{
		return m_actionId;
	}

	/// <summary>
	/// アクションValueのリストを取得
	/// </summary>
	/// <returns>アクションValueのリスト</returns>
	public List<string> GetActionValue()
	{
		// Returns the stored list itself, not a copy, so callers that modify it change this node's
		// values.
		return m_actionValues;
	}
}

/// <summary>
/// 遷移条件の基底クラス
/// </summary>
public class StateFlow
{
	/// <summary>
	/// 所有者
	/// </summary>
	private ChrAI m_ai = null;

	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow ()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	/// <param name='values'>Values.</param>
	public virtual bool BeginFlow(List<string> values)
	{
		// The base flow evaluates to false; each condition overrides one of the two BeginFlow
		// overloads.
		return false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="ai">判定の所有者</param>
	public virtual void Initialize(ChrAI ai)
	{
		// Sets the AI that GetAI returns; every subclass calls GetAI().GetOwner(), so calling
		// BeginFlow before this would dereference null.
		m_ai = ai;
	}

	/// <summary>
	/// 評価処理開始
	/// </summary>
	/// <param name="values">評価する値</param>
	/// <param name="isReverse">反転させるか</param>
	public virtual bool BeginFlow(List<string> values, int isReverse)
	{
		// Overload that receives the reversal flag; subclasses whose IsCustomReverse returns true
		// override this one, as StateFlow_TargetIsPlayerGroup does.
		return false;
	}

	/// <summary>
	/// AIの取得
	/// </summary>
	/// <returns>The ai.</returns>
	protected ChrAI GetAI()
	{
		return m_ai;
	}

	/// <summary>
	/// 反転させるか
	/// </summary>
	/// <returns>false:動的反転させない　true:動的反転させる</returns>
	public virtual bool IsCustomReverse()
	{
		// Returns false by default; a true value marks a flow that applies the reversal flag
		// inside BeginFlow itself.
		return false;
	}
}

/// <summary>
/// エリア内の味方数を条件に使用するフロー
/// </summary>
public class StateFlow_AreaAllyChrNum : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_AreaAllyChrNum()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		// values[0] is the minimum count; an empty list fails the condition.
		if (values.Count == 0)
		{
			return false;
		}
		
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		ChrAI ai = GetAI();
		CharacterCtrl owner = ai.GetOwner();

		List<CharacterCtrl> chrCtrlList = charaManager.GetChrList();
		
		CharacterDefine.SKILL_TYPE skilltype = ai.GetSkillType();
		ActionSkillParam aspam = owner.GetSkillParam(skilltype);

		// スキルでのターゲット可能なポジション情報リスト
		if (aspam == null)
		{
			// Without a parameter for the AI's current skill type there is no area to measure, so
			// the condition fails.
			return false;
		}
		int areaChrNum = int.Parse(values[0]);
		int allyNum = 0;
		
		DamageDefines.GROUP_TYPE myGroupType = owner.GetGroupType();
		
		// Grid cells the owner's current skill can select, keyed by skill id and owner handle.
		List<DamageDefines.DAMAGE_SEARCH_INFO> damagePosList = DamageUtility.GetSelectableDamagePosList(aspam.id, owner.GetChrHandle());

		foreach (CharacterCtrl chr in chrCtrlList)
		{
			// The loop counts characters whose cell is not among the selectable cells, and it does
			// not skip the owner.
			int[] targetMapPos = chr.GetMapPosition();

			// ターゲット可能なポジション以外にいるキャラを数える
			if (!damagePosList.Exists(e => (e.pos[0] == targetMapPos[0] && e.pos[1] == targetMapPos[1])))
			{
				
				// HERO counts as an ally only for a HERO owner, while ENEMY and BOSS count as
				// allies of each other. Any other group type is never counted.
				switch (chr.GetGroupType())
				{
				case DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO:
					{
						if (myGroupType == DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO)
						{
							allyNum++;
						}
					}
					break;
				case DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY:
				case DamageDefines.GROUP_TYPE.GROUP_TYPE_BOSS:
					{
						if (myGroupType == DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY || myGroupType == DamageDefines.GROUP_TYPE.GROUP_TYPE_BOSS)
						{
							allyNum++;
						}
					}
					break;
				}
			}
		}
		// Example: values ["2"] with three allied characters outside the area gives true, and
		// values ["0"] is true whenever the skill parameter exists.
		return (allyNum >= areaChrNum);
	}
}

/// <summary>
/// エリア内の敵数を判定条件に使用するフロー
/// </summary>
public class StateFlow_AreaEnemyChrNum : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_AreaEnemyChrNum()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		// Same structure as the ally count, with the group pairing inverted.
		if (values.Count == 0)
		{
			return false;
		}
		
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		ChrAI ai = GetAI();
		CharacterCtrl owner = ai.GetOwner();

		List<CharacterCtrl> chrCtrlList = charaManager.GetChrList();

		CharacterDefine.SKILL_TYPE skilltype = ai.GetSkillType();
		ActionSkillParam aspam = owner.GetSkillParam(skilltype);
		
		// スキルでのターゲット可能なポジション情報リスト
		if (aspam == null)
		{
			return false;
		}
		
		int areaChrNum = int.Parse(values[0]);
		int enemyNum = 0;
		
		DamageDefines.GROUP_TYPE myGroupType = owner.GetGroupType();
		
		List<DamageDefines.DAMAGE_SEARCH_INFO> damagePosList = DamageUtility.GetSelectableDamagePosList(aspam.id, owner.GetChrHandle());
		
		foreach (CharacterCtrl chr in chrCtrlList)
		{
			// As in the ally flow, only characters outside the skill's selectable cells are
			// counted.
			int[] targetMapPos = chr.GetMapPosition();
			
			// ターゲット可能なポジション以外にいるキャラを数える
			if (!damagePosList.Exists(e => (e.pos[0] == targetMapPos[0] && e.pos[1] == targetMapPos[1])))
			{
				
				// A HERO counts as an enemy of an ENEMY or BOSS owner, and ENEMY and BOSS count as
				// enemies of a HERO owner.
				switch (chr.GetGroupType())
				{
				case DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO:
					{
						if (myGroupType == DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY || myGroupType == DamageDefines.GROUP_TYPE.GROUP_TYPE_BOSS)
						{
							enemyNum++;
						}
					}
					break;
				case DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY:
				case DamageDefines.GROUP_TYPE.GROUP_TYPE_BOSS:
					{
						if (myGroupType == DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO)
						{
							enemyNum++;
						}
					}
					break;
				}
			}
		}

		// Example: values ["1"] and one opposing character outside the area gives true.
		return (enemyNum >= areaChrNum);
	}
}

/// <summary>
/// 味方のキャラが死んでいるかどうか
/// </summary>
public class StateFlow_DeadFriend : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_DeadFriend()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		
		CharacterCtrl owner = GetAI().GetOwner();

		// The list includes dead members of the owner's player type, so Exists reports whether any
		// of them is dead.
		List<CharacterCtrl> allFriendChrList = charaManager.GetPartyCharactersDeadOrAlive(owner.GetPlayerType());

		return allFriendChrList.Exists(c=>c.IsDead());
	}
}

/// <summary>
/// 自分が状態異常回復系のスキルを所有しているかどうか
/// </summary>
public class StateFlow_EvalSkillConditionRecoverySkill : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_EvalSkillConditionRecoverySkill()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		
		CharacterCtrl owner = ai.GetOwner();
		CharacterDefine.SKILL_TYPE skilltype = ai.GetSkillType();
		ActionSkillParam aspam = owner.GetSkillParam(skilltype);
		
		if (aspam == null)
		{
			return false;
		}
		// True only when the current skill's effect type is condition recovery; a missing
		// parameter gives false.
		return (aspam.type == (int)CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_CONDITION_RECOVERY);
	}
}

/// <summary>
/// エリア対象が非プレイヤーグループ
/// </summary>
public class StateFlow_EvalSkillAreaRangeNotPlayer : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_EvalSkillAreaRangeNotPlayer()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		ChrAI ai = GetAI();
		CharacterCtrl owner = ai.GetOwner();
		List<CharacterCtrl> chrCtrlList = charaManager.GetChrList();

		CharacterDefine.SKILL_TYPE skilltype = ai.GetSkillType();
		ActionSkillParam aspam = owner.GetSkillParam(skilltype);
		
		// スキルでのターゲット可能なポジション情報リスト
		if (aspam == null)
		{
			return false;
		}
		// Selectable cells of the owner's current skill, compared against every character's cell.
		List<DamageDefines.DAMAGE_SEARCH_INFO> damagePosList = DamageUtility.GetSelectableDamagePosList(aspam.id, owner.GetChrHandle());
		
		foreach (CharacterCtrl chr in chrCtrlList)
		{
			
			// The first character found outside the selectable cells that shares the owner's
			// player type and is HERO_TYPE_PLAYER makes the result false. If there is none,
			// including when the list is empty, the result is true.
			int[] pos = chr.GetMapPosition();

			// ターゲット可能なポジション以外にいるキャラを確認する
			if (!damagePosList.Exists(e => (e.pos[0] == pos[0] && e.pos[1] == pos[1])))
			{

				if (chr != null)
				{
					if (chr.GetPlayerType() == owner.GetPlayerType())
					{
						if (chr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
						{
							return false;
						}
					}
				}
			}
		}
		
		return true;
	}
}

/// <summary>
/// 自分が攻撃スキルを所有しているかどうか
/// </summary>
public class StateFlow_EvalSkillAttackSkill : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_EvalSkillAttackSkill()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		
		CharacterCtrl owner = ai.GetOwner();
		CharacterDefine.SKILL_TYPE skilltype = ai.GetSkillType();
		ActionSkillParam aspam = owner.GetSkillParam(skilltype);
		
		if (aspam == null)
		{
			return false;
		}
		// True only when the current skill's effect type is attack.
		return (aspam.type == (int)CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_ATTACK);
	}
}

/// <summary>
/// 自分がバフスキルを所有しているかどうか
/// </summary>
public class StateFlow_EvalSkillBuffSkill : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_EvalSkillBuffSkill()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		
		CharacterCtrl owner = ai.GetOwner();
		CharacterDefine.SKILL_TYPE skilltype = ai.GetSkillType();
		ActionSkillParam aspam = owner.GetSkillParam(skilltype);
		
		if (aspam == null)
		{
			return false;
		}

		// True only when the current skill's effect type is buff.
		return (aspam.type == (int)CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_BUFF);
	}
}

/// <summary>
/// 使用するスキルが使用可能か
/// </summary>
public class StateFlow_EvalSkillEnable : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_EvalSkillEnable()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		
		CharacterCtrl owner = ai.GetOwner();
		CharacterDefine.SKILL_TYPE skilltype = ai.GetSkillType();
		ActionSkillParam aspam = owner.GetSkillParam(skilltype);
		ChrStatus status = owner.GetStatus();

		// Logging only; the returned value is decided separately below.
		if (aspam != null)
		{
			// スキルのクール状況をログに出力する
			if (!status.IsCantUseSkill(skilltype))
			{
				ChrStatus.ChrSkillParam csp = status.GetChrSkill(skilltype);

				string skillId = "";
				// Builds the skill label for the log: the normal attack gets its own label, and
				// other types use their numeric enum value.
				if (skilltype == CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK)
				{
					skillId = "通常攻撃";
				}
				else
				{
					skillId = "スキル" + (int)skilltype;
				}

				DebugLog.AILog(skillId + "はクール中。スキル：【" + aspam.name + "(ID:" + aspam.id + ")】クール：" + csp.value + "/" + csp.ctValue);
			}
		}

		// True only when a parameter exists for the current skill type and the status reports that
		// skill type as unusable.
		return (aspam != null) && status.IsCantUseSkill(skilltype);
	}
}

/// <summary>
/// 自分が回復スキルを所有しているかどうか
/// </summary>
public class StateFlow_EvalSkillRecoverySkill : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_EvalSkillRecoverySkill()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		
		CharacterCtrl owner = ai.GetOwner();
		CharacterDefine.SKILL_TYPE skilltype = ai.GetSkillType();
		ActionSkillParam aspam = owner.GetSkillParam(skilltype);
		
		if (aspam == null)
		{
			return false;
		}
		// True only when the current skill's effect type is recovery.
		return (aspam.type == (int)CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_RECOVERY);
	}
}
/// <summary>
/// ターゲットがスキルの範囲内にいるか
/// </summary>
public class StateFlow_EvalSkillTargetRange : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_EvalSkillTargetRange()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		return _CheckSkillArea();
	}

	/// <summary>
	/// スキルの範囲をチェック
	/// </summary>
	bool _CheckSkillArea()
	{
		ChrAI ai = GetAI();
		CharacterCtrl owner = ai.GetOwner();

		CharacterDefine.SKILL_TYPE skilltype = ai.GetSkillType();
		ActionSkillParam aspam = owner.GetSkillParam(skilltype);

		// スキルでのターゲット可能なポジション情報リスト
		if (aspam == null)
		{
			return false;
		}
		// Cells the current skill can select; the target must occupy one of them.
		List<DamageDefines.DAMAGE_SEARCH_INFO> damagePosList = DamageUtility.GetSelectableDamagePosList(aspam.id, owner.GetChrHandle());

		// No target means nothing to check, so the result is false.
		TargetCtrl targetCtrl = ai.GetTarget();
		if (targetCtrl == null)
		{
			return false;
		}

		// プラス効果のスキルを他軍に使用していないかチェックする
		CharacterTargetCtrl ctctrl = targetCtrl as CharacterTargetCtrl;
		if (ctctrl != null)
		{
			CharacterCtrl targetChr = ctctrl.GetChrCtrl();
			if (targetChr != null)
			{
				// For buff, recovery, condition-recovery and reborn skills, a character target of
				// a different player type is rejected with a log before the position test.
				if (aspam.type == (int)CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_BUFF ||
					aspam.type == (int)CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_RECOVERY ||
					aspam.type == (int)CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_CONDITION_RECOVERY ||
					aspam.type == (int)CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_CONDITION_RECOVERY ||
					aspam.type == (int)CharacterDefine.SKILL_EFFECT_TYPE.SKILL_EFFECT_TYPE_REBORN)
				{
					if (targetChr.GetPlayerType() != owner.GetPlayerType())
					{
						DebugLog.AILog("他軍にプラス効果をかけようとしたのではじきます。　ターゲットプレイヤー種別：" + targetChr.GetPlayerType() + ":" + (int)targetChr.GetPlayerType() + "　自身プレイヤー種別：" + owner.GetPlayerType() + ":" + (int)owner.GetPlayerType());
						return false;
					}
				}
			}
		}

		// ターゲット可能なポジションにターゲットがいるかどうか
		bool bExistTargetPos = false;

		int[] pos = targetCtrl.GetPosition();

		// Only character targets are tested. For any other TargetCtrl, or a character without
		// collider positions, bExistTargetPos stays false.
		if (ctctrl != null)
		{
			CharacterCtrl chr = ctctrl.GetChrCtrl();
			
			if (chr != null)
			{
				List<Vector2> posList = chr.GetColliderPositionList();
				if (posList != null && 0 < posList.Count)
				{
					// The target is in range if any of its collider cells matches a selectable
					// cell. Example: colliders at (3,4) and (4,4) with (4,4) selectable gives
					// true.
					foreach(Vector2 pos2 in posList)
					{
						// ターゲット可能なポジションにいるキャラを把握しておく
						if (damagePosList.Exists(e => (e.pos[0] == pos2[0] && e.pos[1] == pos2[1])))
						{
							bExistTargetPos = true;
							break;
						}
					}
				}
			}
		}

		return bExistTargetPos;
	}
}

/// <summary>
/// 自分のパネルの種類を判定
/// </summary>
public class StateFlow_OwnerPanelType : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_OwnerPanelType()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		// values[0] is the panel id to match; the list must hold at least one entry for this index
		// to succeed.
		int panelType = int.Parse(values[0]);

		CharacterCtrl owner = ai.GetOwner();
		DungeonMapManager mapManager = GameManager.GetInstance().GetDungeonMapManager();
		DungeonMapCtrl currentMap = mapManager.GetActiveMap();

		int[] pos = owner.GetMapPosition();
		// Looks up the panel under the owner on the active map; no panel at that cell gives false.
		MapPanel panel = currentMap.GetMapPanel(pos[0], pos[1]);
		if (panel == null)
		{
			return false;
		}
		int id = panel.GetPanelId();
		// Compares the panel id directly with the parsed number.
		return (id == panelType);
	}
}

/// <summary>
/// スキル選択位置を判定
/// </summary>
public class StateFlow_SkillIndex : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_SkillIndex()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		if (values.Count < 1)
		{
			return false;
		}
		
		// The expected skill index in the state system's numbering.
		int ValueInt = int.Parse(values[0]);
		
		ChrAI ai = GetAI();

		// SKILL_SETTING_INDEX is an AI variable, so the variable actions can change which skill
		// setting is inspected here.
		int skillSettingIndex = ai.GetVariable((int)CHANGEABLE_PARAM.SKILL_SETTING_INDEX);

		// 現在設定中のスキルのパラメータを取得する
		if (ai.GetSkillSettingList().Count > skillSettingIndex)
		{
			StateDefine.SKILL_SETTING_INFO currentTargetAttackSkillInfo = ai.GetSkillSettingList()[skillSettingIndex];
			
			// The setting's skill type is converted with ChrUtility.GetStateSkillIndexByType
			// before comparing. An index at or beyond the list count gives false.
			return ValueInt == ChrUtility.GetStateSkillIndexByType(currentTargetAttackSkillInfo.skillType);
		}

		return false;
	}
}

/// <summary>
/// 自分の周囲に光の壁があって通過できないかを判定
/// </summary>
public class StateFlow_TargetLightWallAdJoin : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetLightWallAdJoin()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		TargetCtrl targetCtrl = ai.GetTarget();
		CharacterCtrl owner = ai.GetOwner();

		DungeonMapManager mapManager = GameManager.GetInstance().GetDungeonMapManager();
		DungeonMapCtrl currentMap = mapManager.GetActiveMap();

		int[] posSelf = owner.GetMapPosition();

		// The target is not used further, but a missing target still makes the condition false.
		if (targetCtrl == null)
		{
			return false;
		}

		// Tests the eight neighbouring cells. Example: an owner at (5,5) checks (4,4) to (6,6)
		// except (5,5), and the first move the light-wall check refuses returns true.
		for (int i = -1; i <= 1; i++)
		{
			for (int j = -1; j <= 1; j++)
			{
				if (i == 0 && j == 0)
				{
					continue;
				}
				if (currentMap.IsAbleToPassNoBlockedLightWall(posSelf[0], posSelf[1], posSelf[0]+i, posSelf[1]+j) == false)
				{
					return true;
				}
			}
		}

		return false;
	}
}

/// <summary>
/// 自分の周囲nマス以内に敵がnum人以上いるかどうか
/// </summary>
public class StateFlow_TargetAroundEnemyNumHigher : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetAroundEnemyNumHigher()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		int n;
		int num;
		int i,j;

		// values[0] is the radius n and values[1] the required count num.
		if(values.Count < 2)
	    {
		    return false;
		}

		n = int.Parse(values[0]);
		num = int.Parse(values[1]);
		
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		List<CharacterCtrl> targetCtrlList = new List<CharacterCtrl>();

		CharacterCtrl owner = GetAI().GetOwner();

		int[] pos = owner.GetMapPosition();

		// Scans a square of side 2n+1 around the owner, skipping the centre. For example, n=2
		// visits 24 cells. With n=0 or less no cell is visited and the count stays 0.
		for (i = -n; i <= n ; ++i)
		{
			for (j = -n; j <= n ;++j)
			{

				if((i == 0) && (j == 0))	
				{
					continue;
				}

				CharacterCtrl targetCtrl = charaManager.GetCharacterByPosition(
					pos[0] + i,
					pos[1] + j		
				);

				// 敵キャラクターを数える
				if (targetCtrl != null)
				{
					// Any character whose player type differs from the owner's counts as an enemy
					// here, regardless of group type.
					if(targetCtrl.GetPlayerType() != owner.GetPlayerType())
					{
						targetCtrlList.Add(targetCtrl);
					}
				}
			}
		}

		// Example: n=1, num=2 and two opposing characters in adjacent cells gives true; num of 0
		// or less is always true.
		return(targetCtrlList.Count >= num);

	}

}

/// <summary>
/// AIの所有者がターゲットに属している
/// </summary>
public class StateFlow_TargetBelong : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetBelong()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		TargetCtrl targetCtrl = ai.GetTarget();
		CharacterCtrl owner = ai.GetOwner();

		if (targetCtrl == null)
		{
			return false;
		}
		// True when the target shares the owner's player type; a missing target gives false.
		return owner.GetPlayerType() == targetCtrl.GetPlayerType();
	}
}

/// <summary>
/// 自分が指定の状態異常にかかっているか
/// </summary>
public class StateFlow_TargetCondition : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetCondition()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		ChrAI ai = GetAI();
		// values[0] is a condition parameter id, not a CONDITION_TYPE value, and the list must
		// hold at least one entry.
		int value = int.Parse(values[0]);
		ChrConditionCtrl conditionCtrl = ai.GetOwner().GetActionCtrl().GetConditionCtrl();

		// 条件の数
		int condNum = Enum.GetNames(typeof(ConditionDefine.CONDITION_TYPE)).Length - 1;
		// Walks the CONDITION_TYPE values 0 to count-2, skipping INVALID. For each, it finds the
		// condition parameter with that condition_type. The first type whose parameter id equals
		// values[0] decides the result from the owner's condition state. Example: if the parameter
		// for type 3 has id 12, values ["12"] returns IsCondition of type 3. With no match the
		// result is false.
		for (int i = 0; i < condNum; i++)
		{
			ConditionDefine.CONDITION_TYPE type = (ConditionDefine.CONDITION_TYPE)i;
			if (type == ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_INVALID)
			{
				continue;
			}
			
			ConditionsParam cp = paramManager.GetConditionsParamList().Find(c => c.condition_type == (int)type);
			if (cp == null)
			{
				continue;
			}
			
			if (cp.id != value)
			{
				continue;
			}
			return conditionCtrl.IsCondition(type);
		}
		return false;
	}
}

/// <summary>
/// ターゲットの存在判定
/// </summary>
public class StateFlow_TargetExist : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetExist()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		TargetCtrl targetCtrl = ai.GetTarget();
		// True whenever the AI currently holds any target, character or not.
		return !(targetCtrl == null);
	}
}

/// <summary>
/// ターゲットのHPが指定の割合以下かどうか
/// </summary>
public class StateFlow_TargetHpLow : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetHpLow()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		if (values.Count == 0)
		{
			return false;
		}
		
		ChrAI ai = GetAI();
		TargetCtrl targetCtrl = ai.GetTarget();
		if (targetCtrl == null)
		{
			return false;
		}
		int percent = int.Parse(values[0]);
		// Threshold is MaxHp times percent / 100, rounded with Mathf.RoundToInt, which sends .5 to
		// the even integer. Example: MaxHp 250 and percent 30 give 75, so HP 75 or less passes.
		// MaxHp 5 and percent 50 give 2.5, which rounds to 2.
		int hp = Mathf.RoundToInt(targetCtrl.GetMaxHp() * percent * 0.01f);
		
		return (targetCtrl.GetHp() <= hp);
	}
}

/// <summary>
/// 自分がバッドステータスにかかっているか
/// </summary>
public class StateFlow_TargetIsBadCondition : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetIsBadCondition()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		CharacterCtrl owner = ai.GetOwner();
		ChrConditionCtrl conditionCtrl = owner.GetActionCtrl().GetConditionCtrl();

		// Checks the owner, not the AI's target, and returns whatever the owner's condition
		// controller reports for bad conditions.
		return conditionCtrl.IsBadCondition();
	}
}

/// <summary>
/// ターゲットが状態異常スキルにかかっているか
/// </summary>
public class StateFlow_TargetIsConditionBySkill : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetIsConditionBySkill()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		ChrAI ai = GetAI();
		// Only character targets can be checked; any other target type logs and fails.
		CharacterTargetCtrl targetChr = ai.GetTarget() as CharacterTargetCtrl;
		
		if (targetChr == null)
		{
			DebugLog.AILog("ターゲットのキャラがいませんでした。");
			return false;
		}
		CharacterCtrl chrCtrl = targetChr.GetChrCtrl();
		if (chrCtrl == null)
		{
			DebugLog.AILog("ターゲットのキャラがいませんでした。");
			return false;
		}

		ChrConditionCtrl conditionCtrl = chrCtrl.GetActionCtrl().GetConditionCtrl();

		// 対象チェックのスキルリスト取得
		List<StateDefine.SKILL_SETTING_INFO> skillInfoList = ai.GetSkillSettingList();
		if (skillInfoList == null)
		{
			DebugLog.AILog("スキル一覧が取得できませんでした。");
			return false;
		}
		// The current skill comes from the SKILL_SETTING_INDEX variable, and an index outside the
		// list fails with a log.
		int index = ai.GetVariable((int)CHANGEABLE_PARAM.SKILL_SETTING_INDEX);
		if (index < 0 || skillInfoList.Count <= index)
		{
			DebugLog.AILog("スキルが取得できませんでした。");
			return false;
		}
		// 現在のスキル
		StateDefine.SKILL_SETTING_INFO skillInfo = skillInfoList[index];

		// 使用スキルパラメータ取得
		ActionSkillParam useSkillParam = skillInfo.skillParam;

		// ダメージパラメータ取得
		List<DamageParam> damageList = paramManager.GetDamageParamListByGroupId(useSkillParam.damage_group_id);
		// Each damage entry of the skill's damage group is checked in order. True is returned only
		// if none of them would apply a condition the target already has.
		foreach (DamageParam damage in damageList)
		{
			// 状態異常効果がついているかをチェック
			if (damage.condition_id > 0)
			{
				// A direct condition id above zero that the target already has means reapplying is
				// pointless, so the result is false.
				if (conditionCtrl.IsCondition(damage.condition_id))
				{
					DebugLog.AILog("状態異常ありなので抜ける=" + damage.condition_id);
					return false;
				}
			}

			// SPエフェクトの状態異常チェック
			if (damage.speffect_id > 0)
			{
				// The SP effect is resolved to a node. If no node exists for its type, only this
				// damage entry is skipped.
				if (damage.speffect_id > 0)
				{
					SpeffectParam spParam = paramManager.GetSpEffectParam(damage.speffect_id);
					
					if (spParam != null)									
					{
						SpEffectNode spNode = SpEffectUtility.GetSpEffectNode((SpEffectDefine.SP_EFFECT_TYPE)spParam.type);
						if (spNode == null)
						{
							// 効果なし
							continue;
						}
						// The node needs the parameter before GetConditionTypeList can report the
						// conditions it applies.
						spNode.SetSpEffectParam(spParam);
						List<ConditionDefine.CONDITION_TYPE> ctList = spNode.GetConditionTypeList();
						if (ctList != null)
						{
							foreach (ConditionDefine.CONDITION_TYPE cond in ctList)
							{
								if (conditionCtrl.IsCondition(cond))
								{
									DebugLog.AILog("SPエフェクトの状態異常ありなので抜ける=" + damage.condition_id);
									return false;
								}
							}
						}
					}
					else
					{
						// An SP effect id with no parameter is logged as an error and fails the
						// whole check.
						DebugLog.LogError("存在しないSPエフェクトです。ID:" + damage.speffect_id);
						return false;
					}	
				}
			}
		}
		// Reached when the target has none of the skill's conditions, including when the damage
		// list is empty.
		return true;
	}
}

/// <summary>
/// ターゲットがプレイヤーグループかどうか
/// </summary>
public class StateFlow_TargetIsPlayerGroup : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetIsPlayerGroup()
	{
	}

	/// <summary>
	/// 評価処理開始
	/// </summary>
	/// <param name="values">評価する値</param>
	/// <param name="isReverse">反転させるか</param>
	public override bool BeginFlow(List<string> values, int isReverse)
	{
		ChrAI ai = GetAI();
		CharacterTargetCtrl target = ai.GetTarget() as CharacterTargetCtrl;
		if (target != null)
		{
			// Player group here means the target character is a HeroCtrl. isReverse equal to 1
			// negates the result, and any other value leaves it unchanged.
			bool result = (target.GetChrCtrl() is HeroCtrl);
			return (isReverse == 1 ? !result : result);
		}
		else
		{
			DebugLog.AILog("ターゲットがキャラクターではありません：" + target);
		}
		// A non-character target gives false regardless of isReverse.
		return false;
	}

	/// <summary>
	/// 反転させるか
	/// </summary>
	/// <returns>false:動的反転させない　true:動的反転させる</returns>
	public override bool IsCustomReverse()
	{
		// Returns true to mark that this flow applies the reversal itself through the two-argument
		// BeginFlow.
		return true;
	}
}

/// <summary>
/// ターゲットが指定したパネルのタイプにいるかどうか
/// </summary>
public class StateFlow_TargetPanelType : StateFlow
{

	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetPanelType()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		ChrAI ai = GetAI();
		// values[0] is the panel id to match and must be present.
		int panelType = int.Parse(values[0]);

		TargetCtrl targetCtrl = ai.GetTarget();
		
		if (targetCtrl == null)
		{
			return false;
		}
		DungeonMapManager mapManager = GameManager.GetInstance().GetDungeonMapManager();
		DungeonMapCtrl currentMap = mapManager.GetActiveMap();
	
		int[] pos = targetCtrl.GetPosition();
		// Uses the target's position rather than the owner's; no panel at that cell gives false.
		MapPanel panel = currentMap.GetMapPanel(pos[0], pos[1]);
		if (panel == null)
		{
			return false;
		}
		int id = panel.GetPanelId();
		return (id == panelType);
	}
}

/// <summary>
/// 判定のターゲットの距離によって次のステートへ遷移する
/// </summary>
public class StateFlow_TargetRangeLow : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_TargetRangeLow()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		if (values.Count == 0)
		{
			return false;
		}
		ChrAI ai = GetAI();
		CharacterCtrl owner = ai.GetOwner();
		int range = int.Parse(values[0]);
		TargetCtrl target = ai.GetTarget();
		
		if (target == null)
		{
			return false;
		}
		
		int ownerMapX = owner.GetMapPosition()[0];
		int ownerMapY = owner.GetMapPosition()[1];
		int[] targetPosList = target.GetPosition();
		
		int targetPosX = targetPosList[0];
		int targetPosY = targetPosList[1];
		
		// Both branches of each ternary give the absolute difference.
		int disX = (ownerMapX > targetPosX ? Mathf.Abs(ownerMapX - targetPosX) : Mathf.Abs(targetPosX - ownerMapX));
		int disY = (ownerMapY > targetPosY ? Mathf.Abs(ownerMapY - targetPosY) : Mathf.Abs(targetPosY - ownerMapY));
		// Chebyshev distance, so diagonal steps count as one. Example: owner (2,3) and target
		// (5,1) give disX 3 and disY 2, so dis is 3, and range 3 passes.
		int dis = Mathf.Max(disX, disY);
		
		return (dis <= range);
	}
}

/// <summary>
/// 変数が指定の数値かどうか
/// </summary>
public class StateFlow_VariableEquale : StateFlow
{
	/// <summary>
	/// インスタンス生成
	/// </summary>
	public StateFlow_VariableEquale()
	{
	}

	/// <summary>
	/// 処理開始
	/// </summary>
	public override bool BeginFlow(List<string> values)
	{
		// 要素数が不足してるかどうかチェック
		if (values.Count < 2)
		{
			return false;
		}
		// values[0] selects the AI variable and values[1] is the expected value; e.g. ["3","7"] is
		// true when variable 3 holds exactly 7.
		ChrAI ai = GetAI();
		int num = int.Parse(values[0]);
		int value = int.Parse(values[1]);
		// 変数の値が指定の値と等しいかどうかチェック
		return (ai.GetVariable(num) == value);
	}
}
