// スキルの卵を作るためのやつ
public class EventNode_MakeEgg : EventNode {

	public EventNode_MakeEgg() {
	}

	public override void Begin() {
		base.Begin();
	}

	/// <summary>
	/// Ends the event on its first update, so the node does nothing beyond Begin.
	/// </summary>
	public override void Update() {
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		base.Update();
	}
}
