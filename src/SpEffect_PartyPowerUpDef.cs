/*
 * Raises physics and magic defence rates by value_1 for each party member of the owner's player
 * type. It keeps that list so End lowers the same characters again.
 */
using System.Collections.Generic;

public class SpEffect_PartyPowerUpDef : SpEffectNode
{
    /// <summary>
    /// Starts empty, so an End before any Begin loops over nothing.
    /// </summary>
    private List<CharacterCtrl> m_affectedCharaList = new List<CharacterCtrl>();
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_PartyPowerUpDef()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();
        SpeffectParam param = GetSpEffectParam();
        CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
        List<CharacterCtrl> charaList = charaManager.GetPartyCharacters(owner.GetPlayerType());

        int value = param.value_1;
        // A copy of the manager's list is kept, so later party changes do not alter which
        // characters End restores.
        m_affectedCharaList = new List<CharacterCtrl>(charaList);

        foreach (CharacterCtrl chara in charaList)
        {
            ChrActionProperties actionProperties = chara.GetActionProperties();
            actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, value);
            actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, value);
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
        SpeffectParam param = GetSpEffectParam();

        // End removes the party defence rates raised in Begin from the same characters.
        int value = (param.value_1) * -1;

        // Each member is lowered by the value_1 read now, which matches Begin only while the param
        // is unchanged.
        foreach (CharacterCtrl chara in m_affectedCharaList)
        {
            chara.GetActionProperties().AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE, value);
            chara.GetActionProperties().AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE, value);
        }
        // Emptying the list makes a repeated End subtract nothing more.
        m_affectedCharaList.Clear();

        base.EndSpEffect();
    }
};
