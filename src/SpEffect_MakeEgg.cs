/// <summary>
/// Makes the owner lay an egg when the effect begins, using the chicken parameters for the owner's
/// chicken group id value. A grilled owner lays a bomb egg and the effect's End runs at once. Any
/// other owner lays a normal egg.
/// </summary>
public class SpEffect_MakeEgg : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_MakeEgg()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        //チキンパラメータ取得
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        ChrActionProperties actionProperties = GetOwner().GetActionProperties();
        int chickenGroupId = actionProperties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_GROUP_ID);
        // If no chicken param exists for the group id, no egg is made, but base.BeginSpEffect
        // still runs.
        ChickenParam chickenParam = paramManager.GetChickenParamByType(chickenGroupId);
        // In the grilled branch, EndSpEffect is called before base.BeginSpEffect below, so the
        // base sees End first.
        if (chickenParam != null)
        {
            //焼かれたチキンは爆発する
            if (actionProperties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_GRILLED))
            {
                //爆発卵生成
                GetOwner().MakeEgg(CharacterDefine.EGG_TYPE.EGG_TYPE_BOMB, chickenParam);

                //スペシャリティ終了
                EndSpEffect();
            }
            else
            {
                //通常卵生成
                GetOwner().MakeEgg(CharacterDefine.EGG_TYPE.EGG_TYPE_NORMAL, chickenParam);
            }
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
};
