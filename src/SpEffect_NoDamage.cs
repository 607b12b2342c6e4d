/// <summary>
/// Turns the owner's no-damage flag on in Begin and off in End, so the protection lasts exactly as
/// long as the effect.
/// </summary>
public class SpEffect_NoDamage : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_NoDamage()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        // The flag is set to true rather than counted, so two overlapping effects share one flag.
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();

        //変数のセットフラグをオンにして効果発動
        actionProperties.FlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_NO_DAMAGE, true);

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
        // The flag is cleared outright, so if another source had also set it, that source's
        // protection is lost.
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();

        //変数のセットフラグをオフにして効果消滅
        actionProperties.FlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_NO_DAMAGE, false);

        //親
        base.EndSpEffect();
    }
};
