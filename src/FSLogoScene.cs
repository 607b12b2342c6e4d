/*
 * Plays a logo movie as its own scene, then moves on to the games-team logo scene. The movie is
 * left to unload once playback reaches its END state. Initialize creates the movie object and sets
 * it up, Update polls its state each frame, and Dispose destroys it.
 */
using UnityEngine;
using System.Collections;

public class FSLogoScene : SceneCtrl
{
	private GameObject m_movieObject = null;

	public FSLogoScene()
	{
	}

	public override IEnumerator Initialize()
	{
		// ムービー再生
		m_movieObject = ResourceUtility.InstantiatePrefab( "Scene/Logo/FSMoviePrefab", true );
		MediaPlayerCtrl mediaplayerCtrl = GameObjectUtility.SafeGetComponent<MediaPlayerCtrl>( m_movieObject );
		mediaplayerCtrl.m_strFileName = GameDefines.Constants.FS_LOGO_MOVIE_PATH;
		// Autoplay starts the movie without a separate play call, so Update only has to watch for
		// the END state.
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
				mediaplayerCtrl.UnLoad();
				SceneChange();
			}
		}
	}

	/// <summary>
	/// シーン遷移
	/// </summary>
	public void SceneChange()
	{
		OpeningMovieAttribute attr = new OpeningMovieAttribute();
		GameManager.GetInstance().GetSceneManager().GenerateScene( GameDefines.SCENE_TYPE.SCENE_TYPE_GAMES_TEAM_LOGO, attr, false );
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
