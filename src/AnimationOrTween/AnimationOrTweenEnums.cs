namespace AnimationOrTween
{
	/// <summary>
	/// Direction enum used by the animations and tweens
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// The sign carries the direction. 0 means toggle, not a direction of its own.
		/// </summary>
		Reverse = -1,
		Toggle  =  0,
		Forward =  1,
	}

	/// <summary>
	/// Extra condition that can be used to enable or disable target objects
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// The values mirror the Direction signs: -1 disables after reverse, 1 after forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable        =  0,
		DisableAfterForward =  1,
	}

	/// <summary>
	/// Extra condition used by the tween commands to edit the animations.
	/// </summary>
	public enum EnableCondition
	{
		/// <summary>
		/// DoNothing is 0, the default for a new value.
		/// </summary>
		DoNothing              = 0,
		EnableThenPlay         = 1,
		IgnoreDisabledState    = 2,
	}

	/// <summary>
	/// Trigger condition for the animation player
	/// </summary>
	public enum Trigger
	{
		/// <summary>
		/// Values are implicit from 0 in this order, so OnClick is the default trigger.
		/// </summary>
		OnClick,        // Send play when clicked, send reverse when OnClick gets called again
		OnHover,        // Send play when hovered by finger or mouse, reverse when it's not
		OnPress,        // Send play when pressed, reverse when unpressed
		OnHoverTrue,    // Send play when hovered
		OnHoverFalse,   // Send play when not hovered
		OnPressTrue,    // Send play when pressed
		OnPressFalse,   // Send reverse when no longer pressed
		OnActivate,     // Send play when UICheckbox.isChecked is true, reverse when it's false
		OnActivateTrue, // Send play when UICheckbox.isChecked is true
		OnActivateFalse,// Send play when UICheckbox.isChecked is false
		OnDoubleClick,  // Send play when double-clicked, send reverse when OnDoubleClick gets called again
		OnSelect,       // Send play when UICheckbox is active
		OnSelectTrue,   // Send play when selected
		OnSelectFalse,  // Send play when deselected
	}
}
