/*
 * Base class for events that run over time: Begin marks the event as updating, and subclasses set
 * m_state to END when their work is done, which IsEnd reports. Each event also carries an index, a
 * priority and a character handle.
 */
using UnityEngine;

public class EventNode {

	int m_index;

	int m_priority;
	
	/// <summary>
	/// -1 means no character has been set; subclasses look the character up by this handle.
	/// </summary>
	protected int m_chrHandle = -1;

	protected StateDefine.EVENT_STATE m_state;

	public EventNode() {

		
	}
	
	public virtual void Begin(){

		m_state = StateDefine.EVENT_STATE.EVENT_STATE_UPDATE;
	}
	
	public virtual void Update(){

		
	}
	
	
	public void SetIndex(int index){
		
		m_index = index;
	}
	
	public int GetIndex(){
		
		return m_index;
	}
	
	
	public void SetPriority(int priority){
		
		m_priority = priority;
	}
	
	public int GetPriority(){
		
		return m_priority;
	}

	public bool IsEnd() {
	
		return (m_state==StateDefine.EVENT_STATE.EVENT_STATE_END);
	
	}
	
	public void SetChrHandle(int handle){
		
		m_chrHandle = handle;
	}
	
	public int GetChrHandle(){
		
		return m_chrHandle;
	}

	public StateDefine.EVENT_STATE GetEventState()
	{

		return m_state;
	}
	
}
