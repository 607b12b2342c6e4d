/*
 * Shows a kill announcement when the current battle character defeats one or more opponents.
 * SetDeadCharaList appends to the dead list, and Begin starts UpdateEffect. The coroutine ends
 * without effect if the attacker is an enemy, or if only one other character died outside a
 * dungeon. Otherwise it subtracts same-side deaths, notifies multi-kill listeners and spawns an
 * effect chosen by the remaining count. For a count above one it plays a 3-second scene with a
 * sound, a close camera and a victory animation. During it the other characters, map objects and
 * hero HP displays are hidden, and they are restored afterwards. It then ends the event and
 * notifies post-multi-kill listeners.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class EventNode_MultiDead : EventNode {
	private List<CharacterCtrl> m_deadList = new List<CharacterCtrl>();

	public EventNode_MultiDead() {
	}

	public override void Begin() {
		// The attacker is read from the battle state when the coroutine starts, so the dead list
		// must be set before Begin.
		base.Begin();

		CoroutineManager.ExecuteCoroutine(UpdateEffect(), null);
	}

	private IEnumerator UpdateEffect() {
		SfxManager sfxManager         = SfxManager.GetInstance();
		CharacterManager charaManager = CharacterManager.GetInstance();
		CharacterCtrl attacker        = BattleStateManager.GetInstance().GetCurrentCharacter();
		ChrAnimatorCtrl chrAnimatorCtrl = attacker.GetModelCtrl().GetChrAnimator();

		// 敵がキルするとできない
		if (attacker.GetPlayerType() == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY) {
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			yield break;
		}

		Vector3 attackerPos= attacker.GetPosition();

		SfxDefines.SFX_INIT_PARAM initParam;
		initParam          = new SfxDefines.SFX_INIT_PARAM();
		initParam.pos      = attackerPos;
		initParam.quat     = Quaternion.identity;
		initParam.layerName   = "Sfx";

		// Example: three opponents and one ally of the attacker die; the count starts at 4, the
		// loop below takes it to 3, and the triple-kill branch is chosen.
		int killCount = m_deadList.Count;
		if (m_deadList.Exists( e => e.GetChrHandle() == attacker.GetChrHandle() )) {
			killCount--;
		}

		if (killCount == 1 && !BattleStateManager.GetInstance().IsDungeon()) {
			// マルチキルでなかったので表示しない
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			yield break;
		}

		foreach(CharacterCtrl chara in m_deadList) {
			if (chara.GetPlayerType() == attacker.GetPlayerType()) {
				killCount--;
			}
		}

		ActionUtility.Calls(EventManager.GetInstance().onMultiKill);

		if (killCount == 1) {
			// KO
			initParam.sfxId = 39500;
		} else if (killCount == 2) {
			// double kill
			initParam.sfxId = 39600;
		} else if (killCount == 3) {
			// triple kill
			initParam.sfxId = 39700;
		} else if (killCount >= 4) {
			// multi kill
			initParam.sfxId = 39800;
		}

		sfxManager.GenerateSfx( initParam, null, null );

		if (killCount > 1) {
			SoundManager.GetInstance().GenerateSE(163, 0, false);
			CameraManager cameraManager   = CameraManager.GetInstance();

			ActingCamera actingCamera = cameraManager.GetActingCamera();

			DungeonMapObjectManager dungeonMapObjManager = DungeonMapObjectManager.GetInstance();

			// カメラは手前から見る視線にする
			Vector3 resultVec          = Quaternion.Euler(0, attacker.GetQuaternion().eulerAngles.y, 0) * (Vector3.forward * 2.0f);
			Vector3 cameraPos          = attackerPos + resultVec + Vector3.up * 1.5f;
			actingCamera.MoveTo(cameraPos, 0.0f, 2.8f);
			actingCamera.LookAt(new Vector3(attackerPos.x, attackerPos.y + 1.0f, attackerPos.z), 0.1f, 2.8f);

			// 振り返りをする
			chrAnimatorCtrl.PlayAnime("Victory");
			// Every character except the attacker is hidden for the 3-second hold and shown again
			// afterwards.
			charaManager.SetVisibleExcludeTarget(attacker.GetChrHandle(), false);
			dungeonMapObjManager.SetActiveAllObjects(false);

			foreach (CharacterCtrl chara in charaManager.GetAllHeroList()) {
				chara.GetActionCtrl().GetHpConditionCtrl().SetActive(false);
			}

			yield return new WaitForSeconds(3.0f);

			chrAnimatorCtrl.PlayAnime("Idle");
			charaManager.SetVisibleExcludeTarget(attacker.GetChrHandle(), true);
			dungeonMapObjManager.SetActiveAllObjects(true);

			foreach (CharacterCtrl chara in charaManager.GetAllHeroList()) {
				chara.GetActionCtrl().GetHpConditionCtrl().SetActive(true);
			}
		}

		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;

		ActionUtility.Calls(EventManager.GetInstance().onPostMultiKill);
	}

	public void SetDeadCharaList(List<CharacterCtrl> deadList) {
		// Appends rather than replaces, so repeated calls add up and duplicates are kept.
		m_deadList.AddRange(deadList);
	}
}
