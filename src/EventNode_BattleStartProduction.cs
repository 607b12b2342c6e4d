/*
 * Plays the battle-start camera work from a coroutine started with no completion callback; the
 * event ends only when the camera work's onFinished fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventNode_BattleStartProduction : EventNode {


	public EventNode_BattleStartProduction() {


		
		
	}
	
	public override void Begin(){


		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		coroutineManager.Coroutine(ProductCoroutine(),null);
		
		base.Begin();
	}
	
	public override void Update () {
		
		
		
		
		base.Update();
	}

	public IEnumerator ProductCoroutine()
	{
		// The camera work starts after a half-second delay.
		yield return new WaitForSeconds(0.5f);
		
		//バトルスタート
		//カメラ作用を発生
		
		CameraWork_BattleStart camerawork = CameraWork.Play<CameraWork_BattleStart>();
		// While the camera work plays, the production camera also renders the Character layer and
		// the child ChrCamera is disabled; the finish delegate below undoes both, so these steps
		// must stay paired.
		Camera productCamera = camerawork.gameObject.GetComponent<Camera>();
		Camera chrCamera = camerawork.transform.Find("ChrCamera").GetComponent<Camera>();
		
		
		//専用カメラもキャラを映せるようにして対応。
		productCamera.cullingMask |= 1 << LayerMask.NameToLayer("Character");
		
		
		//キャラ用
		chrCamera.enabled = false;
		
		EventDelegate.Add(camerawork.onFinished, delegate {
			
			//専用カメラの、キャラを映せるのを無効に対応。
			productCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Character"));
			chrCamera.enabled = true;
			// The event's end is tied to the camera work finishing, not to Update.
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		});
	}
}
