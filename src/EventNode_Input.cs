/// <summary>
/// Requests input of the set type from a living character's manipulator, unless it is a
/// NetworkManipurator, and ends at once if the character is missing or dead. Update ends the event
/// on its first frame, without waiting for the input.
/// </summary>
public class EventNode_Input : EventNode {

	private InputDefines.INPUT_TYPE m_inputType;
	
	public EventNode_Input() {
	}

	public override void Begin() {
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl ctrl          = chrManager.GetCharacterByHandle(m_chrHandle);
        if (ctrl == null || ctrl.IsDead()) {
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		if (!(ctrl.GetOperator().GetManipurator() is NetworkManipurator)) {
			ctrl.GetOperator().GetManipurator().RequestInput(m_inputType);
		}

		base.Begin();
	}

	public override void Update() {
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		base.Update();
	}

	public void SetInput(InputDefines.INPUT_TYPE inputType) {
		m_inputType = inputType;
	}
}
