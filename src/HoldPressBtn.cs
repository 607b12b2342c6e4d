/*
 * Records whether the button is held down and runs an optional callback when it is pressed or
 * released.
 */
using UnityEngine;

[RequireComponent (typeof (UIButton))]
public class HoldPressBtn : MonoBehaviour {

	public bool pressed {get;private set;}
	
	void Update (){
		
	}
	
	System.Action actionHoldPress = null;
	System.Action actionFree = null;
	
	void OnPress(bool pressed) {
		
		// The state is stored before any callback runs, so callbacks read the new value; an unset
		// callback is skipped.
		this.pressed = pressed;
		if( pressed && actionHoldPress != null )
			actionHoldPress();
		else if( !pressed && actionFree != null  )
			actionFree();
	}
		
	public void SetActionHoldPress (System.Action action){
		actionHoldPress = action;
	}
	
	public void  SetActionFree (System.Action action)
	{
		actionFree = action;
	}
}
