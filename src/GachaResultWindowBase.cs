/*
 * Shared helpers for gacha result windows: one closes whichever result window is current, and one
 * runs the main menu's gacha button handler on close.
 */
using UnityEngine;


public abstract class GachaResultWindowBase : SubMenuWindow
{
	protected static void CloseOther()
	{	
		MainMenuScene mainMenu = SubMenuBase.GetMainMenu();
		GameObject go = mainMenu.GetCurrentWindow();
		if(go.GetComponent<GachaResultWindowBase>() != null)
		{
			mainMenu.CloseCurrentWindow();
		}
	}

	protected static void CloseAction()
	{
		MainMenuScene mainMenu = SubMenuBase.GetMainMenu();
		mainMenu.OnClickGachaBtn ();

	}
}
