/*
 * Abstract window base; CloseSelf closes the WindowManager's current window.
 */
using UnityEngine;

public abstract class BaseWindow : BaseMonoBehaviour, Window
{
	public override void Start ()
	{
	}
	
	public virtual void CloseSelf()
	{
		WindowManager.GetInstance().CloseCurrentWindow ();
	}
}
