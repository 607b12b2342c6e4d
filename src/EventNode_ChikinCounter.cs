/*
 * Drives a counterattack by a chicken-type character and waits until its eggs have played out.
 * Begin aims the character at m_counterPos and calls its SKILL_3 action. It skips this if the
 * character is missing, is dead, or is grilled with a non-bomb egg type. Begin also gives the
 * attacker's handle to the map object manager as the roulette target. Update then runs two phases.
 * BEFORE_MAKE_EGG waits for an egg controller to appear. AFTER_MAKE_EGG waits until every egg is
 * finished, then ends the node and releases the attacker's action.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventNode_ChikinCounter : EventNode
{
    private enum CHICKEN_STATE
    {
        BEFORE_MAKE_EGG = 0,
        AFTER_MAKE_EGG,
    }

    private int[] m_counterPos;
    private CHICKEN_STATE m_chickenState;
    private CharacterDefine.EGG_TYPE m_eggType;
    /// <summary>
    /// This is the handle of the character being countered. It is set with SetAttackChrHandle
    /// before Begin and read again at the end to release that character's action.
    /// </summary>
    private int m_attackChrHandle;

    public EventNode_ChikinCounter()
    {
    }

    public override void Begin()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapObjectManager dmoManager = GameManager.GetInstance().GetDungeonMapObjectManager();

        CharacterCtrl chara = chrManager.GetCharacterByHandle(m_chrHandle);

        if (chara == null || chara.IsDead())
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            return;
        }

        // This is set before the grilled check, so the roulette target is updated even when the
        // counter is skipped.
        dmoManager.SetRouletteTargetChrHandle(m_attackChrHandle);

        // A grilled character still counters when the egg type is EGG_TYPE_BOMB. With any other
        // egg type, the node ends without a counter.
        ChrActionProperties charaProperties = chara.GetActionProperties();
        // ※焼き鳥状態だったらカウンターさせない
        if (charaProperties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_GRILLED)
            && m_eggType != CharacterDefine.EGG_TYPE.EGG_TYPE_BOMB)
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            return;
        }

        // カウンター処理
        chara.GetOperator().GetManipurator().SetTargetPos(m_counterPos);
        chara.GetActionCtrl().GetStateCtrl().CallAction(CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_SKILL_3);
        m_chickenState = CHICKEN_STATE.BEFORE_MAKE_EGG;

        base.Begin();
    }

    public override void Update()
    {
        switch (m_chickenState)
        {
            case CHICKEN_STATE.BEFORE_MAKE_EGG:
                _UpdateBeforeMakeEgg();
                break;
            case CHICKEN_STATE.AFTER_MAKE_EGG:
                _UpdateAfterMakeEgg();
                break;
        }
    }

    // --------------------------
    // private methods
    private void _UpdateBeforeMakeEgg()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl chara = chrManager.GetCharacterByHandle(m_chrHandle);

		// In this phase, death ends the node at once. The after-egg phase checks only for a
		// missing character.
		if (chara == null || chara.IsDead())
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            return;
        }

        if (chara != null)
        {
            List<ChickenMakeEggCtrl> eggCtrlList = chara.GetEggCtrlList();
            // The phase switches as soon as one egg controller exists. A null or empty list keeps
            // the node polling every frame.
            if (eggCtrlList != null && eggCtrlList.Count > 0)
            {
                m_chickenState = CHICKEN_STATE.AFTER_MAKE_EGG;
            }
        }
        base.Update();
    }

    private void _UpdateAfterMakeEgg()
    {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapObjectManager dmoManager = GameManager.GetInstance().GetDungeonMapObjectManager();
        CharacterCtrl chara = chrManager.GetCharacterByHandle(m_chrHandle);
        if (chara == null)
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            return;
        }

        ChrActionProperties charaProperties = chara.GetActionProperties();
        if (chara != null && chara != null && chara.IsFinishAllEgg())
        {
            // Once all eggs are finished, a grilled chicken ends the node only after it has died,
            // and until then the node keeps polling. A chicken that is not grilled ends the node
            // once the map object manager is no longer in action.
            if (charaProperties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_GRILLED))
            {
                if (chara.IsDead())
                {
                    CharacterCtrl attackChara = chrManager.GetCharacterByHandle(m_attackChrHandle);
                    if (attackChara != null)
                    {
                        // If the attacker still exists, SetActionEnd(true) is called on its state
                        // controller. A missing attacker is skipped, and the node still ends.
                        attackChara.GetActionCtrl().GetStateCtrl().SetActionEnd(true);
                    }
                    m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
                }
            }
            else
            {
                if (!dmoManager.IsInAction())
                {
                    CharacterCtrl attackChara = chrManager.GetCharacterByHandle(m_attackChrHandle);
                    if (attackChara != null)
                    {
                        attackChara.GetActionCtrl().GetStateCtrl().SetActionEnd(true);
                    }
                    m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
                }
            }
        }
        base.Update();
    }

    // ------------------------
    // public methods
    public void SetCounterTargetPosition(int[] pos) { m_counterPos = pos; }
    public void SetEggType(CharacterDefine.EGG_TYPE type) { m_eggType = type; }
    public void SetAttackChrHandle(int handle)
    {
        m_attackChrHandle = handle;
    }
}
