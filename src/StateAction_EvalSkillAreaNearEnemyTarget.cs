/*
 * Picks the AI's enemy target for its selected skill from the characters standing on one of that
 * skill's selectable damage cells. _NearCharacter scores each candidate by its step distance from
 * the owner and keeps the closest. In the HP-priority action type, candidates that are as close or
 * closer are also weighed by HP ratio and by the owner's GetMinDistanceChara. ActionBegin sets the
 * result as the AI target and clears the target when no candidate qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

using StateDefine;								// 状態定義
using CharacterDefine;							// キャラクター定義
using InputDefines;								// 入力定義
using DamageDefines;							// ダメージ定義

public class StateAction_EvalSkillAreaNearEnemyTarget : StateAction
{
	
	public StateAction_EvalSkillAreaNearEnemyTarget()
	{
	}

	public override void ActionBegin(List<string> values)
	{
		// Only the two area action types run. Any other type returns here and leaves the AI's
		// existing target as it was.
		if (GetActionType() != ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_AREA_HP_HIGH_ENEMY_TARGET &&
			GetActionType() != ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_AREA_NEAR_ENEMY_TARGET)
		{
			return;
		}

		ChrAI ai = GetAI();

		CharacterCtrl target = _NearCharacter(ai.GetOwner());

		if (target != null)
		{
			ai.SetTarget(target.GetTargetCtrl());
		}
		else
		{
			ai.SetTarget(null);
		}
	}


	private struct SCORE_INFO
	{
		public CharacterCtrl target;
		public int score;
	}

	private CharacterCtrl _NearCharacter(CharacterCtrl owner)
	{
		ChrAI ai = GetAI();
		CharacterCtrl target = null;
		int row = owner.GetMapPosition()[0];
		int col = owner.GetMapPosition()[1];
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		List<CharacterCtrl> listChr = chrManager.GetChrList();

		SKILL_TYPE skillType		= ai.GetSkillType();
		ActionSkillParam param		= owner.GetSkillParam(skillType);

		if ( param == null )
		{
			return null;
		}

		List<DAMAGE_SEARCH_INFO> damage_pos_list = DamageUtility.GetSelectableDamagePosList(param.id, owner.GetChrHandle());

		bool is_my_pos = false;
		// This case applies when the skill offers exactly one damage cell, that cell is the
		// owner's own cell, and the skill targets enemies. Then is_my_pos switches off the self,
		// HP and ally filters below. Every listed character, the owner included, is then judged
		// only by whether it overlaps that cell.
		if ( damage_pos_list.Count == 1 && param.target_type == (int)CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_ENEMY )
		{
			DAMAGE_SEARCH_INFO info = damage_pos_list.GetFirst();

			if ( info.pos[0] == row && info.pos[1] == col )
			{
				is_my_pos = true;
			}
		}
		
		// スコア一覧
		List<SCORE_INFO> scoreList = new List<SCORE_INFO>();

		foreach (CharacterCtrl ctrl in listChr)
		{
			if ( !is_my_pos )
			{
				if (ctrl == owner )
				{
					continue;
				}

				// HPが0の時は無視する
				if (ctrl.GetStatus().GetHpValue() <= 0 )
				{
					continue;
				}
			
				// 魅了状態だと味方として見なされるので、ここで魅了チェックを行う
				if (ctrl.GetPlayerType() == owner.GetPlayerType())
				{
					// 魅了状態なら敵だと認識する
					if ( !ctrl.IsCharm() )
					{
						continue;
					}
				}
			}

			int targetRow = ctrl.GetMapPosition()[0];
			int targetCol = ctrl.GetMapPosition()[1];
			
			bool bFind		= false;
			List<Vector2> listPos = ctrl.GetColliderPositionList();
			// A character with no collider cells can never overlap the damage area, so it is
			// skipped outright.
			if ( listPos != null && listPos.Count > 0 )
			{
				foreach( var pos in listPos )
				{
					if ( damage_pos_list.Exists( e => e.pos[0] == pos[0] && e.pos[1] == pos[1] ) )
					{
						bFind = true;
						break;
					}
				}
			}
			else
			{
				continue;
			}

			if (!bFind)
			{
				continue;
			}

			int normalAtkRange = 0;
			int diffRow = (row > targetRow) ? Mathf.Abs(row - targetRow) : Mathf.Abs(targetRow - row);
			int diffCol = (col > targetCol) ? Mathf.Abs(col - targetCol) : Mathf.Abs(targetCol - col);
			// The score is the larger of the row and column gaps, which is the step count when a
			// diagonal move costs one. For example, owner (2,3) and target (5,4) give gaps of 3
			// and 1, so the score is 3.
			normalAtkRange = (diffRow > diffCol) ? diffRow : diffCol;

			// 最短ステップ数を距離とする
			SCORE_INFO info = new SCORE_INFO();
			info.target = ctrl;
			info.score = normalAtkRange;

			scoreList.Add(info);
		}

		if (scoreList.Count > 0)
		{
			CharacterCtrl tmp_ctrl = null;
			// Starting at int.MaxValue lets the first candidate always pass the distance test. In
			// HP mode that first candidate also overwrites tmp_hp_ratio, because tmp_ctrl is still
			// null.
			int tmp_score = int.MaxValue;
			float tmp_hp_ratio = 1.0f;

			// 最短距離を求める
			foreach (SCORE_INFO info in scoreList)
			{
			    // Outside HP-priority mode only a strictly smaller distance can replace the current
			    // best, so ties keep the first-listed character; in HP-priority mode equal
			    // distances go on to the HP comparison.
			    if (tmp_score < info.score ||
			        (tmp_score == info.score && GetActionType() != ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_AREA_HP_HIGH_ENEMY_TARGET))
			    {
					continue;    
			    }

				// HP優先モードなら、HPの条件も加味して比べる
				if ( GetActionType() == ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_AREA_HP_HIGH_ENEMY_TARGET )
				{
					ChrStatus status	= info.target.GetStatus();
					int hp				= status.GetHpValue();
					int max_hp			= status.GetMaxHpValue();
					float ratio			= (float)hp / (float)max_hp;

					// 割合大きくないならスキップ
					if ( tmp_ctrl != null && ratio <= tmp_hp_ratio )
					{
						tmp_ctrl	= owner.GetMinDistanceChara( new int[]{ info.target.GetChrHandle(), tmp_ctrl.GetChrHandle() } );

						if ( tmp_ctrl.GetChrHandle() == info.target.GetChrHandle() )
						{
							tmp_score		= info.score;
							tmp_hp_ratio	= ratio;
						}
						continue;
					}

					// HPを更新する
					tmp_hp_ratio = ratio;
				}

				tmp_ctrl	= info.target;
				tmp_score	= info.score;
			}
			target = tmp_ctrl;
		}

		return target;
	}

	public override bool IsEnd()
	{
		return false;
	}
}
