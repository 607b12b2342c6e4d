/*
 * Holds the battle flow on a character for half a second. The event ends at once if the character
 * is missing or dead; otherwise a coroutine waits 0.5 seconds and then ends it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

// 戦闘画面のキャラクタにフォーカスを当てる
public class EventNode_FocusCharacter : EventNode {
	
	public EventNode_FocusCharacter() {
	}
	
	public override void Begin() {
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl ctrl          = chrManager.GetCharacterByHandle(m_chrHandle);
        if (ctrl == null) {
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}
		if (ctrl.IsDead()) {
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		CoroutineManager coroutine    = GameManager.GetInstance().GetCoroutineManager();
		coroutine.Coroutine(_Event(), null);

		base.Begin();
	}

	public override void Update() {
	}

	private IEnumerator _Event() {
		// 0.5秒留まる
		yield return new WaitForSeconds(0.5f);
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}
}
