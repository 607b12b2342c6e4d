/*
 * Deals damage each update equal to a percentage of the owner's max HP, set by value_1. Updates
 * are skipped while the owner has the CHICKEN flag. Each hit spawns a poison-coloured damage HUD
 * at the owner's map position. If HP reaches 0, the triggering character, when there is one, gets
 * an adjacent-kill battle point, and the owner's dead action starts. base.UpdateCondition runs on
 * every path, including the CHICKEN skip.
 */
using UnityEngine;

public class ConditionNode_Poison : ConditionNode
{
	// Method
	//--------------------------------------------------
	public ConditionNode_Poison()
	{
	}
	
	// 状態異常にかかった
	public override void BeginCondition()
	{
		base.BeginCondition();
	}
	
	public override void UpdateCondition()
	{
		CharacterCtrl Owner = GetOwner();
		ChrActionProperties Property = Owner.GetActionProperties();
		ConditionsParam Param = GetConditionsParam();
		ChrStatus Status = Owner.GetStatus();
		DamageHudManager HudMng = GameManager.GetInstance().GetDamageHudManager();
		CharacterManager ChrMng = GameManager.GetInstance().GetCharacterManager();
		
		// チキン状態異常中かどうかをチェック
		if ( Property.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_CHICKEN) == true )
		{
			// チキンアドバンス状態ならスルー
		}
		else
		{
			int PoisonRate = Param.value_1;
			int OldHp = Status.GetHpValue();
			int MaxHp = Status.GetMaxHpValue();
			
			// Example: max HP 1000 with value_1 = 5 gives 1000 × 0.05 = 50 damage; max HP 333 at
			// 10 gives 33.3, which rounds to 33.
			int DamageValue = Mathf.RoundToInt( MaxHp * ( PoisonRate*0.01f ) ); // 全体HPの%の形で毒ダメージを計算
			Status.SetHpValue( Mathf.Max(0, OldHp-DamageValue) ); // ダメージ値と残りHPを比較し大きい方が採用される(HPが0以下になるのを防ぐ)
	
			// ダメージHUD作製
			DamageDefines.DAMAGE_HUD_INFO DamageInfo = new DamageDefines.DAMAGE_HUD_INFO();
			// The HUD shows the computed damage rather than the HP actually lost: with 30 HP left
			// and 50 damage, HP drops to 0 but the HUD still shows 50. A damage of 0 still spawns
			// a HUD.
			DamageInfo.pos   = Owner.GetMapPosition();
			DamageInfo.value = DamageValue;
			DamageInfo.colorType = DamageDefines.DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_POISON;
			HudMng.GenerateDamageHud( DamageInfo );
			
			// HPが0になったら戦闘不能状態に移行
			if ( Status.GetHpValue() <= 0 )
			{
				ChrDeadActionCtrl DeadActionCtrl = Owner.GetActionCtrl().GetDeadActionCtrl();
				if ( DeadActionCtrl != null )
				{
					// The battle point is awarded only for a non-negative trigger handle that
					// resolves to a character; Dead then receives that handle, or -1 for any
					// negative handle.
					if ( GetTriggerHandle() > -1 )
					{
						CharacterCtrl Chr = ChrMng.GetCharacter( GetTriggerHandle() );
						if ( Chr != null )
						{
							GameBattleData BattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
							BattleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL, 1, Chr.GetPlayerType(), Chr.GetHeroType() );
						}
					}
					// 戦闘不能アクション開始.
					DeadActionCtrl.Dead( GetTriggerHandle() > -1 ? GetTriggerHandle(): -1, false );
				}
			}
		}
		
		// 親クラスの更新処理を呼び出し
		base.UpdateCondition();
		
		return;
	}
	
	// 状態異常が解除された
	public override void EndCondition()
	{
		base.EndCondition();
	}
	
}
