/*
 * Moves to the next floor: closes any open retire menu, plays the next-floor cut-in, and ends the
 * event only when the cut-in calls NextState.
 */
using UnityEngine;



/// <summary>
/// 次のフロアへ進む
/// </summary>
public class EventNode_NextFloor : EventNode {

	public EventNode_NextFloor() {
	}

	public override void Begin() {
		RetireMenuBaseWindow window = RetireMenuBaseWindow.GetInstance();
		if (window != null) {
			window.RequestDestroy();
		}

		NextFloorComponent.StartCutIn(NextState);
		base.Begin();
	}

	public override void Update() {
	}

	public void NextState() {
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}
}
