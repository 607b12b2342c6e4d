/*
 * Waits for hit reactions to settle. Each Update scans all characters and ends the node once none
 * has a shake state other than CHR_SHAKE_STATE_NONE.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventNode_DamageAction : EventNode
{
    public EventNode_DamageAction()
    { }

    public override void Begin()
    {
        base.Begin();
    }
    public override void Update()
    {
        // 被弾待機リスト
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        List<CharacterCtrl> chrCtrlList = chrManager.GetChrList();
        // 待機者がいなくなったら終了
        CharacterCtrl waitChara = chrCtrlList.Find(x => x.GetActionCtrl().GetDamageActionCtrl().GetShakeState() != CharacterDefine.CHR_SHAKE_STATE.CHR_SHAKE_STATE_NONE);
        // An empty character list also gives null here, so the node ends.
        if (waitChara == null)
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
        }
    }
}
