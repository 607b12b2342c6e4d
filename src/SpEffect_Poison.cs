/*
 * Puts the poison condition on the effect's owner when the effect begins. GetConditionTypeList
 * reports that single condition type. Update and End only forward to the base, so ending the
 * effect does not remove the poison.
 */
using System.Collections.Generic;

public class SpEffect_Poison : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_Poison()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();
    
        // With no owner, no condition is requested, but base.BeginSpEffect still runs.
        if (owner != null)
        {
            ChrConditionCtrl conditionCtrl = owner.GetActionCtrl().GetConditionCtrl();

            conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_POISON,true);
        }

        //親
        base.BeginSpEffect(triggerChr);
    }

    //--------------------------------------------------------------//
    public override void UpdateSpEffect()
    {
        //親
        base.UpdateSpEffect();
    }

    //--------------------------------------------------------------//
    public override void EndSpEffect()
    {
        //親
        base.EndSpEffect();
    }

    public override List<ConditionDefine.CONDITION_TYPE> GetConditionTypeList()
    {
        // A new single-entry list is built on each call.
        return new List<ConditionDefine.CONDITION_TYPE>() { ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_POISON };
    }
};
