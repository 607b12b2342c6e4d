/*
 * Plays a character's counterattack and waits for it to finish. Begin points the character at
 * m_counterPos and calls CounterBegin. Update ends the node once the state controller's WaitAction
 * returns true. A missing or dead character ends the node in either method.
 */
using UnityEngine;

public class EventNode_Counter : EventNode
{
    private int[] m_counterPos;

    public EventNode_Counter()
    {
    }

    public override void Begin()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

        CharacterCtrl chara = chrManager.GetCharacterByHandle(m_chrHandle);

        if (chara == null || chara.IsDead())
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            return;
        }

        // カウンター処理
        chara.GetOperator().GetManipurator().SetTargetPos(m_counterPos);
        chara.GetActionCtrl().GetStateCtrl().CounterBegin();

        base.Begin();
    }

    public override void Update()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

        CharacterCtrl chara = chrManager.GetCharacterByHandle(m_chrHandle);

        if (chara == null || chara.IsDead())
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            return;
        }
        ChrStateCtrl stateCtrl = chara.GetActionCtrl().GetStateCtrl();
        // This is checked every frame. base.Update still runs on the frame the end state is set.
        if (stateCtrl.WaitAction())
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
        }

        base.Update();
    }

    // ------------------------
    // public methods
    public void SetCounterTargetPosition(int[] pos) { m_counterPos = pos; }
}
