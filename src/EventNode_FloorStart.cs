/*
 * Runs the floor-start sequence through callbacks only, since Update is empty. Begin plays the
 * floor-start cut-in and passes NextState as its completion callback. The first NextState call
 * switches to the focus step and runs _Focus with NextState as its callback again; the second call
 * ends the event. _Focus moves the camera to the gate key, then the gate, then the player, and
 * holds on each.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EventNode_FloorStart : EventNode {

	private enum FLOOR_START_ENUM{
		FLOOR_START_CUTIN,
		FLOOR_START_FOCUS,
	};

	/// <summary>
	/// Defaults to FLOOR_START_CUTIN, the enum's first member, so the first NextState call always
	/// begins the focus step.
	/// </summary>
	private FLOOR_START_ENUM m_startState;

	public EventNode_FloorStart() {
	}

	public override void Begin() {
		FloorStartComponent.StartCutIn(NextState);
		base.Begin();
	}


	public override void Update() {
	}

	public void NextState() {
		CoroutineManager coroutine = GameManager.GetInstance().GetCoroutineManager();

		switch(m_startState) {
		case FLOOR_START_ENUM.FLOOR_START_CUTIN:
			m_startState = FLOOR_START_ENUM.FLOOR_START_FOCUS;
			// The same method serves as the completion callback, so the switch above advances one
			// step per call.
			coroutine.Coroutine(_Focus(), NextState );
			break;
		case FLOOR_START_ENUM.FLOOR_START_FOCUS:
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			break;
		}
	}

	private IEnumerator _Focus() {
		DungeonMapObjectManager objManager = GameManager.GetInstance().GetDungeonMapObjectManager();
		CameraManager cameraManager        = GameManager.GetInstance().GetCameraManager();
		CharacterCtrl chrCtrl              = GameManager.GetInstance().GetCharacterManager().GetPlayer();

		// 鍵
		List<DungeonMapObjectCtrl> objList = objManager.GetObjectList();
		DungeonMapObjectCtrl gateKey = objList.Find( delegate(DungeonMapObjectCtrl a) {
			return a is GateKeyObjectCtrl;
		} );

		// A missing key or gate is skipped without a wait, so a floor with neither spends only the
		// final 1 second.
		if( gateKey != null ) {
			cameraManager.SetTarget( gateKey.GetTargetCtrl() );
			yield return new WaitForSeconds( 1.2f );
		}

		// ゲート
		DungeonMapObjectCtrl gateObj = objList.Find( delegate(DungeonMapObjectCtrl a) {
			return a is GateObjectCtrl;
		} );

		if( gateObj != null ) {
			cameraManager.SetTarget( gateObj.GetTargetCtrl() );
			yield return new WaitForSeconds( 1.2f );
		}

		// 自キャラ
		if( chrCtrl != null ) {
			cameraManager.SetTarget( chrCtrl.GetTargetCtrl() );
		}

		yield return new WaitForSeconds( 1.0f );
	}
}
