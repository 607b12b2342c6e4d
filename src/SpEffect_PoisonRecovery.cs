/// <summary>
/// Removes both the poison and the deadly poison conditions from the owner when the effect begins.
/// Update and End only forward to the base.
/// </summary>
public class SpEffect_PoisonRecovery : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_PoisonRecovery()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();

        ChrConditionCtrl conditionCtrl = owner.GetActionCtrl().GetConditionCtrl();
        // Both removals run one after the other, so either poison type is cleared whichever one
        // the owner has.
        conditionCtrl.RemoveCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_POISON);
        conditionCtrl.RemoveCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEADLY_POISON);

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
};
