/*
 * Loading scene that instantiates the title-load prefab and hands itself to its component. It
 * reports the start and update stages finished at once, shows the component's UI while waiting,
 * and moves to the main menu even on error.
 */
using UnityEngine;
using System.Collections;

public class TitleLoadScene : LoadingScene
{
	private TitleLoadComponent m_comp;

	public override IEnumerator Initialize()
	{
		GameObject prefab = ResourceUtility.InstantiatePrefab(
			"Scene/TitleLoad/TitleLoad"
		);
		m_comp = prefab.GetComponent<TitleLoadComponent>();
		m_comp.Initialize( this );

		sceneType = NetworkDefine.AD_SCENE_TYPE.DOWNLOAD;

		return base.Initialize ();
	}
	public override bool StartLoad ()
	{
		return true;
	}
	public override bool UpdateLoad ()
	{
		return true;
	}
	public override bool WaitLoad ()
	{
		m_comp.DisplayUI();
		return true;
	}
	public override void FinishLoad()
	{
	}
	public override void OnError()
	{
		base.OnError();
		ToMain();
	}
	public override void Dispose ()
	{
		NGUITools.Destroy( m_comp.gameObject );
		m_comp = null;
		base.Dispose ();
	}

	public void ToMain()
	{
		SceneManager mgr = GameManager.GetInstance().GetSceneManager();

		// This cast requires the scene's attribute to be a LoadSceneAttribute, since it supplies
		// the main menu attributes.
		LoadSceneAttribute attr = (LoadSceneAttribute)attribute;
		mgr.GenerateScene( GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, attr.mainmenuAttr );
		mgr.SetIsTransitioning( true );
	}
}
