/// <summary>
/// Turns the owner's quick flag on in Begin and off in End, so the flag tracks whether this effect
/// is active. Update only forwards to the base.
/// </summary>
public class SpEffect_Quick : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_Quick()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();
        // The flag is a plain boolean rather than a counter, so overlapping quick effects share
        // it.
        ChrActionProperties actionProperties = owner.GetActionProperties();

        //スペシャルティの効果が発動していることを表すフラグを立てる
        actionProperties.FlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_QUICK, true);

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
        CharacterCtrl owner = GetOwner();
        ChrActionProperties actionProperties = owner.GetActionProperties();

        // This clears the flag outright, even if another quick source set it as well.
        actionProperties.FlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_QUICK, false);

        //親
        base.EndSpEffect();
    }
};
