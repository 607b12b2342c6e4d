/*
 * Requests the ray-down condition on each member of the owner's party when the effect begins.
 * GetConditionTypeList reports that one condition type. Update and End only forward to the base.
 */
using System.Collections.Generic;

public class SpEffect_PartyRayDown : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_PartyRayDown()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl owner = GetOwner();
        List<CharacterCtrl> partyList = chrManager.GetPartyCharacters(owner.GetPlayerType());

        foreach (CharacterCtrl chr in partyList)
        {
            ChrConditionCtrl conditionCtrl = chr.GetActionCtrl().GetConditionCtrl();
            // Every listed member gets the same request, so an empty party list applies nothing.
            conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_RAY_DOWN, true);
        }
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
        return new List<ConditionDefine.CONDITION_TYPE>() { ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_RAY_DOWN };
    }
};
