/*
 * Targets the nearest living opponent of the owner, treating charmed characters on the owner's own
 * side as opponents. It checks no damage area or skill parameters. Candidates are ranked only by
 * the AI's step count and then by map distance from the owner, and HP plays no part in the
 * ranking.
 */
using System.Collections.Generic;
using System.Linq;

using StateDefine;								// 状態定義
using CharacterDefine;							// キャラクター定義
using InputDefines;								// 入力定義
using DamageDefines;							// ダメージ定義
using MapUtilities;                             // マップユーティリティ

public class StateAction_NearLowHpEnemyTarget : StateAction
{
	public StateAction_NearLowHpEnemyTarget()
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

		CharacterCtrl lowHpTarget = null;
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		List<CharacterCtrl> listChr = chrManager.GetChrList();

		List<CharacterCtrl> lowHpTargetList  = new List<CharacterCtrl>();

		foreach (CharacterCtrl ctrl in listChr)
		{
			if (ctrl == owner)
			{
				continue;
			}

			// HPが0の時は無視する
			if (ctrl.GetStatus().GetHpValue() <= 0)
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
			lowHpTargetList.Add( ctrl );
		}
		
		// With no candidate, lowHpTarget is still null, so null is returned and ActionBegin clears
		// the target.
		if (lowHpTargetList.Count > 0)
		{
            CharacterCtrl result = lowHpTargetList.OrderBy( t => ai.GetMinStep( t.GetTargetCtrl().GetHandle() ) )
                                                  .ThenBy( t => MapUtility.GetDistance( owner.GetMapPosition(), t.GetMapPosition() ) )
                                                  .FirstOrDefault();

            return result;
		}

		return lowHpTarget;
	}

	public override bool IsEnd()
	{
		return false;
	}
}
