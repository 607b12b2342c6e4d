/*
 * Runs the continue sequence as an event node. It uses the same two-step NextState as the entrance
 * event: the first call starts the coroutine with NextState as its callback, and the second call
 * marks the node ended. The coroutine revives each dead member of player 1's party with a fade-in
 * and refills the HP of the living ones. It then restores the first character found with negative
 * parts. Finally it sets the battle state, fires the dungeon-continue event and queues a player
 * turn start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EventNode_Continue : EventNode
{
    private enum REBORN_STATE
    {
        REBORN = 0,
        END,
    }

    private REBORN_STATE m_startState;

    public EventNode_Continue()
    {
    }

    public override void Begin()
    {
        NextState();
        base.Begin();
    }

    public override void Update()
    {
        base.Update();
    }

    // -------------------------------------------
    // private methods

    public void NextState()
    {
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        switch (m_startState)
        {
        // The default value REBORN makes the first call start the coroutine. The callback call
        // then finds END and finishes the node.
        case REBORN_STATE.REBORN:
            m_startState = REBORN_STATE.END;
            coroutineManager.Coroutine(_CharaAppeared(), NextState);
            break;
        case REBORN_STATE.END:
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            break;
        }
    }

    private IEnumerator _CharaAppeared()
    {
        yield return new WaitForSeconds(0.5f);

        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();

        // The DeadOrAlive list includes dead members. Sorting by hero type ascending sets the
        // order in which members are revived or healed.
        List<CharacterCtrl> playerList = chrManager.GetPartyCharactersDeadOrAlive(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
        playerList.Sort((x, y) => (int)x.GetHeroType() - (int)y.GetHeroType());
        foreach (CharacterCtrl chr in playerList)
        {
            // 1PLAYERだけ蘇生演出が合わるのでここで
            if (chr.IsDead())
            {
                yield return new WaitForSeconds(0.1f);

                // Alpha is set to zero before Reborn, so the revived model stays transparent until
                // the fade below.
                chr.GetModelCtrl().SetAlpha(0.0f);
                chr.Reborn(1.0f, true);

                cameraManager.SetTarget(chr.GetTargetCtrl());
                cameraManager.SetCameraType(GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS, false);

                Vector3 modelPos = chr.GetModelCtrl().GetPosition();
                // The effect is placed at ground height, using the model's x and z with y fixed at
                // 0.
                SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM()
                {
                    sfxId = 35100, // プレイヤーの効果音
                    pos = new Vector3(modelPos[0], 0.0f, modelPos[2]),
                };
                sfxManager.GenerateSfx(initParam);

                yield return new WaitForSeconds(0.1f);

                chr.GetModelCtrl().SetVisible(true);

                float duration = 0.2f;
                float val = duration <= 0f ? 1f : 0f;
                // With a 0.2 s duration, each frame adds deltaTime / 0.2, about 0.083 at 60 fps,
                // so alpha reaches 1 in roughly 12 frames.
                while (val < 1f)
                {
                    val += UnityEngine.Time.deltaTime / duration;
                    chr.GetModelCtrl().SetAlpha(val);
                    if (val >= 1f)
                    {
                        chr.GetModelCtrl().SetAlpha(1.0f);
                        break;
                    }
                    yield return null;
                }
            }
            else
            {
                // A living member gets its HP set to its max value, and the onRecovery callbacks
                // are called with that character.
                chr.GetStatus().SetHpValue(chr.GetStatus().GetMaxHpValue());
                ActionUtility.Calls<CharacterCtrl>(EventManager.GetInstance().onRecovery, chr);
            }
        }

        // 焼き鳥になっていたら元に戻す
        List<CharacterCtrl> charaCtrl = chrManager.GetChrList();
        foreach (CharacterCtrl chr in charaCtrl)
        {
            if (chr.GetIsNegativeParts())
            {
                chr.SkillSetPositiveParts();
                // The break stops at the first match, so at most one character is switched back to
                // positive parts per continue.
                break;
            }
        }

        yield return new WaitForSeconds(0.5f);

        BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
        GameDefines.BATTLE_CHR_STATE battleState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_START;

        // The state is START, or END if the battle is already cleared, and it is applied to the
        // player's handle.
        if (stateManager.IsGameClear())
        {
            battleState = GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_END;
        }

        CharacterCtrl player = chrManager.GetPlayer();
        stateManager.SetBattleChrState(battleState, player.GetChrHandle());
        // ターンスタートイベント発行
        EventManager eventManager = EventManager.GetInstance();
        ActionUtility.Calls(eventManager.onDungeonContinue);
        stateManager.SetStartTurnEffect(GameDefines.TURN_HAVE.TURN_HAVE_PLAYER);
        // The turn start node is queued after the start-turn effect is set for the player. The
        // coroutine then waits 1 s before the callback ends this node.
        EventNode_PlayerTurnStart eventNode = new EventNode_PlayerTurnStart();
        stateManager.AddEvent(eventNode);
        stateManager.SetIsStartTurnEffect(false);

        yield return new WaitForSeconds(1.0f);
    }
}
