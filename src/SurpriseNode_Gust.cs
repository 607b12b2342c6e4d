/*
 * Gives the gust condition to every character in one randomly chosen player party. Players 1 to 4
 * that have at least one party character are the candidates. If none qualify, the target stays
 * PLAYER_TYPE_NONE and no condition is applied. Conditions are requested one character at a time
 * with a 0.05 second pause, and then the surprise ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SurpriseNode_Gust : SurpriseNode
{
    public SurpriseNode_Gust()
    {
    }

    public override IEnumerator BeginSurprise()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        List<CharacterCtrl> player1ChrList = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
        List<CharacterCtrl> player2ChrList = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2);
        List<CharacterCtrl> player3ChrList = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3);
        List<CharacterCtrl> player4ChrList = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4);

        // Filled in player order 1 to 4. With only players 1 and 3 present, random index 0 picks
        // player 1 and index 1 picks player 3.
        var existPlayerList = new List<CharacterDefine.PLAYER_TYPE>();


        if (player1ChrList.Count > 0)
        {
            existPlayerList.Add(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
        }

        if (player2ChrList.Count > 0)
        {
            existPlayerList.Add(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2);
        }

        if (player3ChrList.Count > 0)
        {
            existPlayerList.Add(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3);
        }

        if (player4ChrList.Count > 0)
        {
            existPlayerList.Add(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4);
        }

        CharacterDefine.PLAYER_TYPE targetPlayerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE;

        if (existPlayerList.Count > 0)
        {
            targetPlayerType = existPlayerList[FSRandom.Range(0, (int)(existPlayerList.Count))];
        }

        if (targetPlayerType != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE)
        {
            // The party list is read again for the chosen player instead of reusing one of the
            // four lists above.
            List<CharacterCtrl> targetChrList = chrManager.GetPartyCharacters(targetPlayerType);
            foreach (CharacterCtrl ctrl in targetChrList)
            {
                ChrConditionCtrl conditionCtrl = ctrl.GetActionCtrl().GetConditionCtrl();
                conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GUST, true);
                // An empty party here means no pause and an immediate end.
                yield return new WaitForSeconds(0.05f);
            }
        }

        base.BeginSurprise();
        EndSurprise();
    }

    public override void UpdateSurprise()
    {
        base.UpdateSurprise();
    }

    public override void EndSurprise()
    {
        base.EndSurprise();
    }
}
