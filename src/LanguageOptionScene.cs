/*
 * Decides whether a language still has to be picked. If a saved choice exists, the scene hands
 * straight over to the logo scene. Otherwise it shows the language window over a background
 * illustration. Either way the choice reaches the next scene in a LogoAttribute built from saved
 * data.
 */
using UnityEngine;
using System.Collections;

public class LanguageOptionScene : SceneCtrl
{
	private GameObject m_SceneObj = null;

	public LanguageOptionScene()
	{
	}

	public override IEnumerator Initialize()
	{
		if ( SaveDataUtility.HasKey( "language_option_key" ) )
		{
			this.ChangeScene( GameDefines.SCENE_TYPE.SCENE_TYPE_LOGO );
			yield return base.Initialize();
			yield break;
		}
			
		// 保存データが無い場合は・・・
		LanguageOptionBaseWindowComponent comp = LanguageOptionBaseWindowComponent.Show();
		comp.Initialize();
		m_SceneObj = comp.gameObject;

		GameObject backGroundObj = GameObject.Find( "BackGround" );
		BackGroundComponent bgComponent = backGroundObj.GetComponent<BackGroundComponent>();
		bgComponent.SetTexture( "UI/001_background_illust" );

		yield return base.Initialize();
	}

	public void ChangeScene( GameDefines.SCENE_TYPE type )
	{
		LogoAttribute attr = new LogoAttribute();
		// Passes 0 as the default before casting the stored int to the language enum.
		attr.languageType = (LanguageOptionDefine.LANGUAGE_TYPE)SaveDataUtility.GetInt( "language_option_key", 0 );
		GameManager.GetInstance().GetSceneManager().GenerateScene( type, attr, false );
	}

	public override void Dispose()
	{
		base.Dispose();
		Object.Destroy( m_SceneObj );
	}
}
