/*
 * Opens the help list in the main menu and fills its table with one HelpItem per distinct help
 * category. Parameters with scene 0, with no category, or with a category that an existing item
 * matches are skipped. Once all rows exist, the table is laid out and the scroll is reset.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// ヘルプ一覧のウィンドウ
/// </summary>
public class HelpListWindow : SubMenuWindow {

	[SerializeField]
	private UIScrollView m_scroll = null;

	[SerializeField]
	private UITable m_table = null;

	IEnumerator m_coroutine = null;

	public static HelpListWindow	Show() {
		SceneManager	sceneManager = GameManager.GetInstance().GetSceneManager();
		MainMenuScene	mainMenuScene = sceneManager.GetScene() as MainMenuScene;
		HelpListWindow	mebuComponent = null;
		if (mainMenuScene != null) {
			GameObject	gameObj = mainMenuScene.ShowSubWindow("Scene/Help/HelpListWindow");
			mebuComponent = gameObj.SafeGetComponent<HelpListWindow>();
			// Runs only when the window was created; outside the main menu Show returns null.
			mebuComponent._Initialize();
		}
		return mebuComponent;
	}

	private void _Initialize() {
		SetTitle("IDC_TEXT_0000128", MenuDefine.HINT_TYPE.HINT_TYPE_NONE);

		// Stops an earlier build if _Initialize runs again.
		if(m_coroutine != null){
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		m_coroutine = _OpenHelpList ();
		StartCoroutine (m_coroutine);
	}

	private IEnumerator _OpenHelpList() {

		List<HelpItem> itemList = new List<HelpItem> ();

		var helpManager = GameManager.GetInstance().GetHelpManager();
		
		var paramList = helpManager.GetTutorialParamList ();

		for (var i = 0; paramList.Count > i; i++) {

			var param = paramList [i];
			if( param.scene == 0) {
				continue;
			}

			if (string.IsNullOrEmpty (param.help_category)) {
				continue;
			}

			// 既に追加している
			if( itemList.Find( (o) => { return o.Contains( param );} ) != null
			) { 
				continue; 
			}

			var go = ResourceUtility.InstantiatePrefab("Scene/Help/HelpItem");
			go.transform.parent = m_table.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;

			var item = go.GetComponent<HelpItem>();
			item.Initialize( param );
			itemList.Add(item);
		}

		// Layout waits one frame after the rows are added.
		yield return null;

		m_table.Reposition ();
		m_scroll.ResetPosition ();
	}


}
