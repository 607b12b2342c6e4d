/*
 * Plays the on-defeat presentation when one character is defeated by a character from the other
 * side. The first Update starts the _Event coroutine and moves to the wait state; the event then
 * finishes only when the coroutine sets m_state to end. The coroutine looks up the defeated
 * character through m_chrHandle and the attacker through triggerChrHandle, and stops early if
 * either is missing or both share a player type. Otherwise it freezes every character's animation,
 * stops the damage HUD and pauses effects, then shows the defeat window. It waits until the
 * window's end action undoes that freeze.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

// 撃破時の演出
public class EventNode_DefeatAction : EventNode {

    public enum DEFEAT_STATE
	{
		DEFEAT_STATE_START,
		DEFEAT_STATE_WAIT,
		DEFEAT_STATE_END,
    }

    private CameraWork m_camerawork;
	public DEFEAT_STATE m_defeatState;
	/// <summary>
	/// Handle of the character that caused the defeat; it must be set before the first Update,
	/// since the coroutine reads it once when it starts.
	/// </summary>
	public int triggerChrHandle { get; set;  }

	public EventNode_DefeatAction() {
	}

	public override void Begin() {
		base.Begin();
	}

	public override void Update() {
		// DEFEAT_STATE_START is the enum's first member and so the field's default; moving to WAIT
		// in the same step means the coroutine is started only once.
		switch( m_defeatState ) {
		case DEFEAT_STATE.DEFEAT_STATE_START:
		{
			CoroutineManager coroutine = GameManager.GetInstance().GetCoroutineManager();
			coroutine.Coroutine( _Event(), null );
			m_defeatState = DEFEAT_STATE.DEFEAT_STATE_WAIT;
		}
		break;
		// WAIT and END do nothing here; completion is signalled by the coroutine through m_state,
		// not through this switch.
		case DEFEAT_STATE.DEFEAT_STATE_WAIT:
		{
		}
		break;
		case DEFEAT_STATE.DEFEAT_STATE_END:
		{
		}
		break;
		}
    }

	private IEnumerator _Event() {
        CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl ctrl = chrManager.GetCharacterByHandle(m_chrHandle);
        CharacterCtrl triggerChr =  chrManager.GetCharacterByHandle(triggerChrHandle);
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        DamageHudManager damageHudManager = GameManager.GetInstance().GetDamageHudManager();

        // Both handles fall back to -1, but the check below exits whenever either character is
        // missing, so -1 never reaches the defeat window.
        int attackerHandle = -1;
        if (triggerChr != null) {
            attackerHandle = triggerChr.GetChrHandle();
        }

        int deadChrHandle = -1;
        if (ctrl != null) {
            deadChrHandle = ctrl.GetChrHandle();
        }
        // Exiting here happens before anything is frozen, so nothing needs to be restored.
        if (triggerChr == null || ctrl == null) {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            yield break;
        }

        // A character defeated by one of its own side gets no defeat presentation.
        if (triggerChr.GetPlayerType() ==  ctrl.GetPlayerType())
        {
            m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
            yield break;

        }


        // The same list object is captured by the end action below, so time scale 1 is restored on
        // exactly the characters frozen here.
        List<CharacterCtrl> chrList = chrManager.GetDeadOrAliveChrList();

        foreach(CharacterCtrl target in chrList) {
            target.GetModelCtrl().GetChrAnimator().SetAnimeTimeScale( 0f );
        }

		damageHudManager.StopHud();
        sfxManager.PauseSfx();

        // Captured by the end-action delegate; clearing it there releases the wait loop below.
        bool isPlayingDefeat = true;


        BattleDefeatComponent window = BattleDefeatComponent.Show(attackerHandle, deadChrHandle);
        window.SetEndAction(delegate ()
        {
            isPlayingDefeat = false;

            foreach (CharacterCtrl target in chrList) {
                target.GetModelCtrl().GetChrAnimator().SetAnimeTimeScale( 1f );
            }

            damageHudManager.PlayHud();
			sfxManager.PlaySfx();

        });

        // Polls once per frame, so the event stays open until the window runs its end action.
        while (isPlayingDefeat) {
            yield return null;
        }

        m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
    }

    private bool IsEvent(ENEMY_EVENT_TYPE eventType)
    {
        bool ture = true;

        DungeonMapManager mapManager = DungeonMapManager.GetInstance();
        if (mapManager.GetUserStageParam() == null)
        {
            return false;
        }

        bool isBossOnlyAlive = true;
        bool eventStoryFirst = false;
        bool eventStoryLast = false;

        List<CharacterCtrl> enemyChrList = CharacterManager.GetInstance().GetEnemyDeadOrAlive();
        foreach (CharacterCtrl chrCtrl in enemyChrList)
        {
            EnemyParam eParam = chrCtrl.GetEnemyParam();
            if (eParam != null)
            {
                if (eParam.event_type == 1)
                {
                    eventStoryFirst = true;
                }
                if (eParam.event_type == 2)
                {
                    eventStoryLast = true;
                }
            }

            if (chrCtrl.IsDead() == false)
            {
                isBossOnlyAlive = false;
            }
        }

        switch (eventType)
        {
            case ENEMY_EVENT_TYPE.PLAY_STORY_BEFORE_FIRST_DEAD:
            {
                if (isBossOnlyAlive && eventStoryFirst == ture)
                {
                    return true;
                }
            }
            break;

           case ENEMY_EVENT_TYPE.PLAY_STORY_STAFFROLL_AFTER_FIRST_DEAD:
           {
                if (isBossOnlyAlive && eventStoryLast == ture)
                {
                    return true;
                }

            }
            break;
        }

        return false;
    }

}
