/*
 * Runs the battle-start sequence through callbacks instead of Update: the cut-in calls NextState
 * when done, the first NextState starts a 0.5 second focus wait that calls NextState again, and
 * the second call unloads unused assets and ends the event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventNode_BattleStart : EventNode {


	enum BATTLE_START_ENUM{


		BATTLE_START_CUTIN,
		BATTLE_START_FOCUS,

	}

	/// <summary>
	/// Defaults to BATTLE_START_CUTIN, the first member, so the first NextState call handles the
	/// end of the cut-in.
	/// </summary>
	BATTLE_START_ENUM m_startState;


	public EventNode_BattleStart() {
		
		
	}
	
	public override void Begin(){

		BattleStartComponent.StartCutIn(this.NextState);

		base.Begin();
	}
	
	public override void Update () {
	
	}

	public void NextState()
	{
		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();

		switch(m_startState){

		case BATTLE_START_ENUM.BATTLE_START_CUTIN:

			m_startState = BATTLE_START_ENUM.BATTLE_START_FOCUS;

			coroutineManager.Coroutine(this._Focus(),this.NextState);

			break;
		case BATTLE_START_ENUM.BATTLE_START_FOCUS:


			Resources.UnloadUnusedAssets(); 

			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;

			break;

		}


	}


	IEnumerator _Focus()
	{

		yield return new WaitForSeconds(0.5f);
	}
}
