/*
 * Clears conditions from every character the character manager lists as the owner's party, calling
 * CleanCondition(false) on each. Update and End add nothing beyond the base.
 */
using System.Collections.Generic;

public class SpEffect_PartyCure : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_PartyCure()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();
        CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
        // The list comes from GetPartyCharacters for the owner's player type; the owner is
        // affected only if that list includes it.
        List<CharacterCtrl> charaList = charaManager.GetPartyCharacters(owner.GetPlayerType());

        foreach (CharacterCtrl chara in charaList)
        {
            ChrConditionCtrl conditionCtrl = chara.GetActionCtrl().GetConditionCtrl();
            // Each member gets the same call; an empty party list changes nothing.
            conditionCtrl.CleanCondition(false);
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
        base.EndSpEffect();
    }
};
