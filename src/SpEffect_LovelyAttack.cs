/*
 * Puts a condition on the effect's owner, chosen by the trigger character's sex: berserker for a
 * male trigger, charm for a female one. GetConditionTypeList reports a matching single-entry list.
 * It decides from the battle state manager's current character, since no sex is stored from Begin.
 */
using System.Collections.Generic;

public class SpEffect_LovelyAttack : SpEffectNode
{
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterDefine.SEX_TYPE triggerChrSex = triggerChr.GetSex();

        CharacterCtrl owner = GetOwner();
        ChrConditionCtrl conditionCtrl = owner.GetActionCtrl().GetConditionCtrl();

        // For any sex value other than male or female, no condition is requested, but
        // base.BeginSpEffect still runs.
        switch (triggerChrSex)
        {
            case CharacterDefine.SEX_TYPE.SEX_TYPE_MALE:
                conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER, true);
                break;
            case CharacterDefine.SEX_TYPE.SEX_TYPE_FEMALE:
                conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM, true);
                break;
        }

        base.BeginSpEffect(triggerChr);
    }

    public override void UpdateSpEffect()
    {
        base.UpdateSpEffect();
    }

    public override void EndSpEffect()
    {
        base.EndSpEffect();
    }

    public override List<ConditionDefine.CONDITION_TYPE> GetConditionTypeList()
    {
        BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();

        CharacterCtrl owner = battleStateManager.GetCurrentCharacter();

        // A sex other than male or female returns null rather than an empty list, so callers must
        // handle null.
        switch (owner.GetSex())
        {
            case CharacterDefine.SEX_TYPE.SEX_TYPE_MALE:
                return new List<ConditionDefine.CONDITION_TYPE>() { ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER };
            case CharacterDefine.SEX_TYPE.SEX_TYPE_FEMALE:
                return new List<ConditionDefine.CONDITION_TYPE>() { ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM };
            default:
                return null;
        }
    }
}
