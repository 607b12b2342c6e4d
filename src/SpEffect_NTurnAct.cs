/// <summary>
/// Sets the owner's N-turn action count to value_1 minus one and raises the N-turn-remain flag. End
/// only forwards to the base.
/// </summary>
public class SpEffect_NTurnAct : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_NTurnAct()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        // The added amount first cancels the current count and then adds value_1 - 1. With a
        // current count of 2 and value_1 of 3, it adds -2 + 3 - 1 = 0, leaving the count at 2.
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();

        //行動順の取得が後になる場合は1回減らす
        int additionalValue = -actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_N_TURN_ACT_COUNT) + GetSpEffectParam().value_1 - 1;

        //N回行動宣言
        actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_N_TURN_ACT_COUNT, additionalValue);

        //フラグ
        actionProperties.FlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_N_TURN_ACT_REMAIN, true);
        
        //親
        base.BeginSpEffect(triggerChr);
    }

    //--------------------------------------------------------------//
    public override void EndSpEffect()
    {
        //親
        base.EndSpEffect();
    }
};
