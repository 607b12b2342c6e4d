/*
 * Raises physics and magic power rates by value_1 for each member of the owner's party. It
 * remembers exactly those members so that End lowers the same characters by the same amount.
 */
using System.Collections.Generic;

public class SpEffect_PartyPowerUpAtk : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_PartyPowerUpAtk()
        : base()
    {
    }

    /// <summary>
    /// Set in Begin and cleared to null by End. It stays null before the first Begin and after each
    /// End.
    /// </summary>
    private List<CharacterCtrl> m_targetList = null;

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
        // A copy is kept, so End reverts the characters that Begin raised, even if the manager's
        // party list changes in between.
        m_targetList = new List<CharacterCtrl>(charaList);

        foreach (CharacterCtrl chara in charaList)
        {
            ChrActionProperties actionProperties = chara.GetActionProperties();
            actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, value);
            actionProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value);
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

        // End lowers the party rates raised in Begin for the same characters.
        int value = (param.value_1) * -1;

        // Guarding on null means an End with no preceding Begin, or a second End, changes nothing.
        if (m_targetList != null)
        {
            foreach (CharacterCtrl chara in m_targetList)
            {
                ChrActionProperties charaProperties = chara.GetActionProperties();
                charaProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE, value);
                charaProperties.AddValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE, value);
            }
            // Clearing the reference makes the revert run once per Begin.
            m_targetList = null;
        }

        base.EndSpEffect();
    }
};
