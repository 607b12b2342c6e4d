/*
 * Panel that requests the attack power up 1 and defence power up conditions on every party
 * character of the triggering character's player type, including the trigger itself if it is in
 * that list.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * JOURNEY支援ノード
 */
public class PanelNode_Support : PanelNode
{
    public PanelNode_Support()
        : base()
    {
    }

    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        if (triggerChr == null)
        {
            return false;
        }

        CharacterManager charManager = GameManager.GetInstance().GetCharacterManager();
        CharacterDefine.PLAYER_TYPE playerType = triggerChr.GetPlayerType();
        List<CharacterCtrl> playerChars = charManager.GetPartyCharacters(playerType);
        // Party members without a condition controller are skipped; an empty party means no
        // effect, but the panel still returns true.
        foreach( CharacterCtrl player in playerChars )
        {
            ChrConditionCtrl chrConditionCtrl = player.GetActionCtrl().GetConditionCtrl();
		    if (chrConditionCtrl != null)
		    {
                chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_ATTACK_POWER_UP_1, true);
                chrConditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEF_POWER_UP, true);
            }
        }

        return true;
    }
}
