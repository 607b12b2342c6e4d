/*
 * Shows the team logo movie as a scene and opens the producer-message scene when the movie reports
 * its END state. Initialize sets up the player, Update polls it each frame, and Dispose destroys
 * the movie object.
 */
using UnityEngine;
using System.Collections;

public class GamesTeamLogoScene : SceneCtrl
{
	private GameObject m_movieObject = null;

	public GamesTeamLogoScene()
	{
	}

	public override IEnumerator Initialize()
	{
		// Yields one frame first, so the movie prefab is created on a later frame than the one the
		// scene starts on.
		yield return null;
		// ムービー再生
		m_movieObject = ResourceUtility.InstantiatePrefab( "Scene/Logo/TeamMoviePrefab", true );
		MediaPlayerCtrl mediaplayerCtrl = GameObjectUtility.SafeGetComponent<MediaPlayerCtrl>( m_movieObject );
		mediaplayerCtrl.m_strFileName = GameDefines.Constants.GAME_TEAM_LOGO_MOVIE_PATH;
		mediaplayerCtrl.m_bAutoPlay = true;
		
		yield return base.Initialize();
	}

	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	public override void Update()
	{
		if ( m_movieObject != null )
		{
			MediaPlayerCtrl mediaplayerCtrl = m_movieObject.GetComponent<MediaPlayerCtrl>();

			if ( mediaplayerCtrl.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.END )
			{
				SceneChange();
			}
		}
	}

	/// <summary>
	/// シーン遷移
	/// </summary>
	public void SceneChange()
	{
		// Unlike the other logo scene, no attribute is handed to the next scene.
		GameManager.GetInstance().GetSceneManager().GenerateScene( GameDefines.SCENE_TYPE.SCENE_TYPE_PRODUCER_MESSAGE, null, false );
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public override void Dispose()
	{
		MediaPlayerCtrlUtility.DestroyMovie(m_movieObject);
		m_movieObject = null;

		base.Dispose ();
	}
}
