/*
 * Plays a gate-opening sequence as a coroutine on the shared CoroutineManager, so Begin returns at
 * once and the node reports its end only when the coroutine sets m_state, after about 4.3 seconds
 * of waits (0.3 + 1.5 + 2.0 + 0.5). SetObject must supply the gate before Begin. The sequence
 * moves the camera to the gate, plays its Open animation, shows a text window, and then returns
 * the camera to the current battle character.
 */
using UnityEngine;
using System.Collections;

public class EventNode_OpenGate : EventNode
{
	GateObjectCtrl		m_gateObject = null;

	public override void Begin()
	{
		// With no gate set, Begin returns without starting the sequence or calling base.Begin.
		if(m_gateObject == null)
		{
			return;
		}

		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		coroutineManager.Coroutine( _Event() );

		base.Begin();
	}

	public override void Update()
	{
		base.Update();
	}

	IEnumerator _Event()
	{
		yield return new WaitForSeconds(0.3f);
		m_gateObject.OpenGate();
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(161, 0f, false);
		BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
		CameraManager cameraManager		= GameManager.GetInstance().GetCameraManager();
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();

		cameraManager.SetTarget(m_gateObject.GetTargetCtrl());

		ObjectModelCtrl modelCtrl = m_gateObject.GetModelCtrl();
		ObjectAnimatorCtrl animatorCtrl = modelCtrl.GetAnimatorCtrl();
		animatorCtrl.PlayAnime("Open");
		
		yield return new WaitForSeconds(1.5f);

		string message = paramMgr.GetMessage("IDC_TEXT_0001975");
		guiManager.GenerateTextWindow(message, 2.0f);

		yield return new WaitForSeconds(2.0f);

		CharacterCtrl chrCtrl = battleManager.GetCurrentCharacter();
		cameraManager.SetTarget(chrCtrl.GetTargetCtrl());

		yield return new WaitForSeconds(0.5f);

		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}

	public void SetObject(GateObjectCtrl objectCtrl)
	{
		m_gateObject = objectCtrl;
	}
}
