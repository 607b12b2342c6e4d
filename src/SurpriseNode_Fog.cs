/*
 * Requests the blindness condition on every character in the character manager's list, pausing
 * 0.05 seconds between characters, and then ends the surprise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SurpriseNode_Fog : SurpriseNode
{
    public SurpriseNode_Fog()
    {
    }

    public override IEnumerator BeginSurprise()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        List<CharacterCtrl> chrList = chrManager.GetChrList();
        // An empty list goes straight to ending the surprise with no wait.
        foreach (CharacterCtrl ctrl in chrList)
        {
            ChrConditionCtrl conditionCtrl = ctrl.GetActionCtrl().GetConditionCtrl();
            conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BLINDNESS, true);
            yield return new WaitForSeconds(0.05f);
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
