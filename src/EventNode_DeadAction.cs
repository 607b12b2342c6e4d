/*
 * Stages a character's death as an event node driven by one coroutine started in Begin. Update
 * does nothing, and the coroutine sets the end state itself. It may first play a boss death story.
 * It then slows time, focuses and zooms on the dead character, and returns the camera to the
 * current character. It may then show the staff roll. After a story, it sends every other enemy
 * into its dead action.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventNode_DeadAction : EventNode
{
    public int triggerChrHandle { get; set; }

    public EventNode_DeadAction()
    {
    }

    public override void Begin()
    {
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        // No callback is passed, so the end of _Event is the only place this node is marked ended.
        coroutineManager.Coroutine(_Event(), null);
        base.Begin();
    }

    public override void Update()
    {
    }

    private CameraWork m_camerawork;

    private IEnumerator _Event()
    {
        var battleStateMgr = GameManager.GetInstance().GetBattleStateManager();
        var cameramgr = GameManager.GetInstance().GetCameraManager();
        var charamgr = GameManager.GetInstance().GetCharacterManager();
        var dmm = DungeonMapManager.GetInstance();
        var deadChara = charamgr.GetCharacterByHandle(m_chrHandle);
        var userStageParam = dmm.GetUserStageParam();

        bool isPlayStory = false;

        if (IsEvent(ENEMY_EVENT_TYPE.PLAY_STORY_BEFORE_FIRST_DEAD, deadChara) ||
            IsEvent(ENEMY_EVENT_TYPE.PLAY_STORY_STAFFROLL_AFTER_FIRST_DEAD, deadChara))
        {
            isPlayStory = true;
            // The story window is skipped when userStageParam.status is 3. isPlayStory is already
            // true either way, so the other enemies are still killed at the end.
            if (userStageParam.status != 3)
            {
                charamgr.PauseAnimation();

                bool isPlaying = true;
                var w = StoryWindow.Show();
                // The end action clears the flag polled below and resumes the animations paused
                // above.
                w.SetEndAction(() => {
                    isPlaying = false;
                    charamgr.ResumeAnimation();
                });
                var boss = charamgr.GetBossDeadOrAlive().GetFirst();
                if (boss != null)
                {
                    w.InitializeFromLocal(boss.GetDeadStoryName());
                }
                while (isPlaying) yield return null;
            }
        }

        Time.timeScale = deadChara.IsBoss() ? 0.5f : 0.05f;
        cameramgr.SetTarget(deadChara.GetTargetCtrl());
        cameramgr.SetCameraType(GameDefines.CAMERA_TYPE.CAMERA_TYPE_TARGET_FOCUS, false);

        var actionCtrl = deadChara.GetActionCtrl();
        actionCtrl.OneFlash();
        cameramgr.ZoomeIn(0.7f, 0.1f);

        var deadWaitSec = deadChara.IsBoss() ? 5.0f : 0.3f;
        // WaitForSeconds counts scaled time, so multiplying by timeScale keeps the real wait at
        // deadWaitSec. A boss waits 5.0 * 0.5 = 2.5 scaled seconds, which is 5 real seconds.
        // Others wait 0.3 * 0.05 = 0.015 scaled seconds, which is 0.3 real seconds.
        yield return new WaitForSeconds(deadWaitSec * Time.timeScale);
        Time.timeScale = 1.0f;
        cameramgr.ZoomeOut(0.7f, 0.0f);

        CharacterCtrl nextChara = battleStateMgr.GetCurrentCharacter();
        cameramgr.SetTarget(nextChara.GetTargetCtrl());
        cameramgr.ReturnCameraType();

        yield return new WaitForSeconds(2.0f);

        if (IsEvent(ENEMY_EVENT_TYPE.PLAY_STORY_STAFFROLL_AFTER_FIRST_DEAD, deadChara) &&
            userStageParam.status != 3)
        {
            // The wait is 2.5 s for each event queued at this moment. For example, three queued
            // events give a 7.5 s wait before the staff roll opens.
            yield return new WaitForSeconds(BattleStateManager.GetInstance().GetEventList().Count * 2.5f);

            bool isStaffRoll = true;
            var w = StaffRollWindow.Show();
            w.onEndAction = () => {
                isStaffRoll = false;
            };
            while (isStaffRoll) yield return null;
        }

        if (isPlayStory)
        {
            var allEnemy = charamgr.GetEnemyCtrlList();
            foreach (CharacterCtrl enemy in allEnemy)
            {
                if (enemy.GetChrHandle() == deadChara.GetChrHandle())
                {
                    continue;
                }
                //色設定
                enemy.GetModelCtrl().SetColor(Color.white);
                var stateCtrl = enemy.GetActionCtrl().GetDeadActionCtrl();
                // Every enemy except the dead one has its color reset to white and its dead action
                // started.
                stateCtrl.Dead(-1);
            }
        }

        m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
    }

    /// <summary>
    /// Returns true only when stage data exists, there is no living first boss, and any enemy, dead
    /// or alive, has the given event_type. The result comes from the whole enemy set rather than
    /// from deadChara.
    /// </summary>
    bool IsEvent(ENEMY_EVENT_TYPE eventType, CharacterCtrl deadChara)
    {
        var dmm = DungeonMapManager.GetInstance();
        if (dmm.GetUserStageParam() == null) return false;

        var firstBoss = CharacterManager.GetInstance().GetBossDeadOrAlive().FirstOrDefault();
        if (firstBoss != null && !firstBoss.IsDead()) return false;  // ボスが生きているなら消えないためやらない

        var allEnemy = CharacterManager.GetInstance().GetEnemyDeadOrAlive();
        foreach (CharacterCtrl enemy in allEnemy)
        {
            EnemyParam param = enemy.GetEnemyParam();

            if (param == null) continue;
            if (param.event_type == (int)eventType) return true;
        }

        return false;
    }
}
