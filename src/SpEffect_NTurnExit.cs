/// <summary>
/// Begin only forwards to the base. When the effect ends, the owner leaves the field through its
/// dead action controller's Exit, before base.EndSpEffect runs.
/// </summary>
public class SpEffect_NTurnExit : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_NTurnExit()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        //親
        base.BeginSpEffect(triggerChr);
    }

    //--------------------------------------------------------------//
    public override void EndSpEffect()
    {
        //退場
        GetOwner().GetActionCtrl().GetDeadActionCtrl().Exit();

        //親
        base.EndSpEffect();
    }
};
