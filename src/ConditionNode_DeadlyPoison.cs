/*
 * On each update, deals damage equal to a percentage of the owner's maximum HP and shows it
 * through the damage HUD. If that kills the owner, it credits the character that applied the
 * effect and reports the death. The base class then counts the turn down.
 */
using UnityEngine;

public class ConditionNode_DeadlyPoison : ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------

    // 開始時処理
    public override void BeginCondition()
    {
        base.BeginCondition();
    }
    // 更新
    public override void UpdateCondition()
    {
        CharacterCtrl owner = GetOwner();
        ConditionsParam param = GetConditionsParam();

        ChrStatus status = owner.GetStatus();

        DamageHudManager damageHudManager = GameManager.GetInstance().GetDamageHudManager();

        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();


        int damage = param.value_1;
        int currentHp = status.GetHpValue();
        int maxHp = status.GetMaxHpValue();

        // value_1 is a percent of max HP, rounded to the nearest int: maxHp 333 with value_1 10
        // gives 33.3, which becomes 33.
        int damageValue = Mathf.RoundToInt(maxHp * (damage * 0.01f));

        // HPの減少
        status.SetHpValue(Mathf.Max(0,currentHp - damageValue));

        // ダメージハッド
        DamageDefines.DAMAGE_HUD_INFO dmgHudInfo;
        dmgHudInfo = new DamageDefines.DAMAGE_HUD_INFO();
        dmgHudInfo.pos = owner.GetMapPosition();
        // The HUD shows the full computed damage even when it exceeds the HP that was left, since
        // the stored HP is clamped separately.
        dmgHudInfo.value = damageValue;
        dmgHudInfo.colorType = DamageDefines.DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_POISON;
        damageHudManager.GenerateDamageHud(dmgHudInfo);


        // HPが0になったら死ぬ
        if (status.GetHpValue() <= 0)
        {

			// キルした人にも点数を付与
			if( GetTriggerHandle() > -1 ) {
				CharacterCtrl trChr = characterManager.GetCharacter( GetTriggerHandle() );

				if( trChr != null ) {
					var data = GameManager.GetInstance().GetGameDataManager().GetBattleData();
					data.AddBattlePoint( BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL,1,trChr.GetPlayerType(),trChr.GetHeroType() );
				}
			}

            // 死亡情報を送信
            ChrDeadActionCtrl deadCtrl = owner.GetActionCtrl().GetDeadActionCtrl();
            if (deadCtrl != null)
            {
                // Any handle of -1 or below is passed as -1; the death is reported whether or not
                // the killer was found.
                deadCtrl.Dead(GetTriggerHandle() > -1 ? GetTriggerHandle() : -1, false);
            }
        }

        // Runs even after a death, so the remaining-turn count is still decremented.
        base.UpdateCondition();
    }
    // 終了時処理
    public override void EndCondition()
    {
        base.EndCondition();
    }
}
