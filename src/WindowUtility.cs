/*
 * Shows modal error and message windows through GUIManager after closing any tutorial and loading
 * windows. The two error windows supply default text when none is given and, on confirmation,
 * either reload the first scene or return to the main menu; the other two pass straight through to
 * GUIManager. Every method does nothing when GUIManager.Get returns null.
 */
using System;
using UnityEngine;

/// <summary>
/// WindowUtility.
/// </summary>
public class WindowUtility
{
    /// <summary>
    /// Private constructor keeps the class from being instantiated; only its static methods are
    /// used.
    /// </summary>
    private WindowUtility() { }

	public static void GenerateToTitleErrorWindow(string message = null)
	{
		var paramManager = GameManager.GetInstance().GetParamManager();

		var guiManager = GUIManager.Get();

		if (guiManager == null)
		{
			return;
		}

		TutorialWindow.Close();
		WaitLoadingWindow.Close();

		// A blank message falls back to the built-in network-error text, and a blank lookup for
		// the button text falls back to "OK".
		var messageText = FsStringUtility.DefaultIfBlank( message, "ネットワークエラーが発生しました。\nタイトルへ戻ります。" );
		var yesText     = FsStringUtility.DefaultIfBlank( paramManager.GetMessage("IDC_TEXT_0000209"), "OK" );

		guiManager.GenerateWindow(
			messageText,
			yesText,
			() =>
			{
				WaitLoadingWindow.Close();
				TutorialWindow.Close();

				//　エラー発生時にタイトルに戻る時はいつかのアプリ起動時に手動でAPIを叩かないとユーザーログインされていないためAPIが撃てない。
				SaveDataUtility.SetBool("KEY_NETWORK_ERROR_TO_TITLE", true);
				// Build index 0 is loaded; the saved flag is set first so it is already stored
				// when that scene starts.
				UnityEngine.SceneManagement.SceneManager.LoadScene(0);
			},
			false
		);
	}

	public static void GenerateToMenuErrorWindow(string message = null)
	{
		var paramManager = GameManager.GetInstance().GetParamManager();

		var guiManager = GUIManager.Get();

		if (guiManager == null)
		{
			return;
		}

		WaitLoadingWindow.Close();
		TutorialWindow.Close();

		string messageText = FsStringUtility.DefaultIfBlank( message, "ネットワークエラーが発生しました。\nメインメニューへ戻ります。" );
        string yesText     = FsStringUtility.DefaultIfBlank( paramManager.GetMessage("IDC_TEXT_0000209"), "OK" );

		guiManager.GenerateWindow(
			messageText,
			yesText,
			() =>
			{
				WaitLoadingWindow.Close();
				TutorialWindow.Close();
				
				var sceneManager = GameManager.GetInstance().GetSceneManager();
				// If the main menu is already the current scene, its windows are closed and the
				// menu shown in place; otherwise the scene manager moves to it.
				var mainMenuScene = sceneManager.GetScene() as MainMenuScene;

				if (mainMenuScene != null)
				{
					mainMenuScene.CloseAllWindow();
					mainMenuScene.ShowMainMenu();
				}
				else
				{
					sceneManager.MoveFromBattle(GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, null);
				}
			},
			false
		);
	}
	
	public static void GenerateAlertWindow(string message, string positiveText = null, Action callback = null)
	{
		GUIManager guiManager = GUIManager.Get();

		if (guiManager == null)
		{
			return;
		}
		
		WaitLoadingWindow.Close();
		TutorialWindow.Close();

		guiManager.GenerateAlertWindow( message, positiveText, callback );
	}

    public static void GenerateWindow( string message, string positiveText = null, Action callback = null )
    {
        GUIManager guiManager = GUIManager.Get();

        if( guiManager == null )
        {
            return;
        }

        WaitLoadingWindow.Close();
        TutorialWindow.Close();

        guiManager.GenerateWindow( message, positiveText, callback, true );
    }
}
