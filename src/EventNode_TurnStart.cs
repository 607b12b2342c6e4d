/*
 * Instantiates the turn-start prefab from Resources, starts its effect and plays a sound.
 * NextState is called directly in Begin as well as passed as the effect's callback, so the node is
 * already marked ended when Begin returns. The later callback sets the same state again.
 */
using UnityEngine;


public class EventNode_TurnStart : EventNode
{
	GameObject m_turnstartObject;

	public override void Begin()
	{
		Object prefab =  Resources.Load("UI/TurnStart/TurnStart");
		m_turnstartObject = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		DungeonTurnStartComponent comp = m_turnstartObject.GetComponent<DungeonTurnStartComponent>();
		comp.SetCallBack(NextState);
		comp.StartEffect();
		NextState();

        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        soundManager.GenerateSE(175, 0, false);

        base.Begin();
	}

	public override void Update()
	{
		base.Update();
	}

	public void NextState()
	{
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}
}
