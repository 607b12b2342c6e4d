/*
 * Targets a fallen ally with the AI's current skill. Candidates are characters on the owner's
 * side, other than the owner, whose HP is zero or below and whose collider cells overlap one of
 * the skill's selectable damage cells. The candidate with the fewest AI steps, then the shortest
 * map distance, becomes the AI target. With no candidate, or no skill parameters, the target is
 * cleared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using StateDefine;								// 状態定義
using CharacterDefine;							// キャラクター定義
using InputDefines;								// 入力定義
using DamageDefines;							// ダメージ定義
using MapUtilities;                             // マップユーティリティ 

public class StateAction_NearAllyTarget : StateAction
{
	public StateAction_NearAllyTarget()
	{
	}

	public override void ActionBegin(List<string> values)
	{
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


	private CharacterCtrl _NearCharacter(CharacterCtrl owner)
	{
		ChrAI ai = GetAI();

		SKILL_TYPE skillType    = ai.GetSkillType();
		ActionSkillParam param  = owner.GetSkillParam(skillType);

		// With no parameters for the selected skill there is no damage area, so null is returned
		// and the target is cleared.
		if ( param == null )
		{
			return null;
		}

		List<DAMAGE_SEARCH_INFO> damage_pos_list = DamageUtility.GetSelectableDamagePosList( param.id, owner.GetChrHandle() );

		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		List<CharacterCtrl> listChr = chrManager.GetChrList();

		List<CharacterCtrl> list  = new List<CharacterCtrl>();

		foreach (CharacterCtrl ctrl in listChr)
		{
			if (ctrl == owner)
			{
				continue;
			}

			// 生きている味方は除外（死んでいる味方がリザレクションの対象）
			if (ctrl.GetStatus().GetHpValue() > 0)
			{
				continue;
			}
		
			// 敵なら除外
			if (ctrl.GetPlayerType() != owner.GetPlayerType())
			{
				continue;
			}

			int targetRow = ctrl.GetMapPosition()[0];
			int targetCol = ctrl.GetMapPosition()[1];

			bool bFind      = false;
			List<Vector2> listPos = ctrl.GetColliderPositionList();
			// Characters without collider cells cannot overlap the damage area and are skipped.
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

			list.Add( ctrl );
		}
		
		if (list.Count > 0)
		{
			// The fewest steps from the AI wins, map distance from the owner breaks ties, and full
			// ties keep the character manager's list order.
			CharacterCtrl result = list.OrderBy( t => ai.GetMinStep( t.GetTargetCtrl().GetHandle() ) )
                                       .ThenBy( t => MapUtility.GetDistance( owner.GetMapPosition(), t.GetMapPosition() ) )
                                       .FirstOrDefault();

            return result;
		}

		return null;
	}

	public override bool IsEnd()
	{
		return false;
	}
}
