/// <summary>
/// While active, holds the owner's make-egg-when-damage lock and adds 3 to its counter skill id
/// value. End releases the lock and subtracts the same 3.
/// </summary>
public class SpEffect_MakeEggWhenDamage : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_MakeEggWhenDamage()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        // Lock and skill id are changed in the same step so that End, which undoes both, leaves
        // the value where it was before Begin.
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();

        //ロック
        actionProperties.RequestLock(CharacterDefine.LOCK_TYPE.LOCK_TYPE_MAKE_EGG_WHEN_DAMAGE);

        //発動するスキルをセット
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_COUNTER_SKILL_ID, 3);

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
        // The -3 here must match the +3 in Begin. If only one side changed, the counter skill id
        // value would drift after each activation.
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();

        //ロック解除
        actionProperties.RequestUnlock(CharacterDefine.LOCK_TYPE.LOCK_TYPE_MAKE_EGG_WHEN_DAMAGE);

        //発動するスキルをセット
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_COUNTER_SKILL_ID, -3);

        //親
        base.EndSpEffect();
    }
};
