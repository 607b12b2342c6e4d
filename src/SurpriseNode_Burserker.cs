/*
 * Puts every character the character manager lists into the berserker condition, one character at
 * a time, and then ends the surprise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SurpriseNode_Burserker : SurpriseNode
{
    public SurpriseNode_Burserker()
    {
    }

    public override IEnumerator BeginSurprise()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        List<CharacterCtrl> chrList = chrManager.GetChrList();
        foreach (CharacterCtrl ctrl in chrList)
        {
            ChrConditionCtrl conditionCtrl = ctrl.GetActionCtrl().GetConditionCtrl();
            conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER, true);
            // The 0.05 second pause staggers the requests, so a list of 10 characters takes about
            // half a second. An empty list ends the surprise with no wait.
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
