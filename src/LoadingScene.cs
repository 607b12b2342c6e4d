/*
 * Base class for loading screens that show a video ad while a subclass loads in stages. Initialize
 * creates the movie object and runs the network's ad-start coroutine. It then points the player at
 * the downloaded ad file, or ends early through OnError if the file is missing. Update runs a
 * state machine: BEGIN waits for StartLoad, UPDATE plays the ad and reports it to the server, WAIT
 * waits for WaitLoad, and FINISH calls FinishLoad. sceneType should be set before Initialize,
 * since it goes to the ad-start call and the finish request.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System;

public abstract class LoadingScene : SceneCtrl
{
	/// <summary>
	/// States run in declaration order. FINISH is also entered directly when the movie object is
	/// gone or the ad file is missing.
	/// </summary>
	private enum LOADING_STATE
	{
		LOADING_STATE_BEGIN = 0,
		LOADING_STATE_UPDATE,
		LOADING_STATE_WAIT,
		LOADING_STATE_FINISH,
	}

	/// <summary>
	/// Minimum seconds before the ad may end. The 7.5-second half-time check in Update is half of
	/// this.
	/// </summary>
	private const float LOADING_CM_TIME = 15.0f;

	private LOADING_STATE m_loadingState = LOADING_STATE.LOADING_STATE_BEGIN;
	private float m_timer = 0.0f;
	private GameObject m_movieObject = null;
	private bool m_isClickURL = false;
	/// <summary>
	/// Makes sure the half-time report is sent once per scene instance.
	/// </summary>
	private bool m_isAdHalf = false;

	private MediaPlayerCtrl m_mediaPlayerCtrl;
	/*****************************************************************
	 * アクセス系
	 *****************************************************************/
	protected LoadingScene()
	{
	}

	/// <summary>
	/// ムービー再生中フラグのセットゲット属性
	/// </summary>
	/// <value></value>
	public bool IsPlayingMovie{ get; set; }


	/// <summary>
	/// ムービースキップフラグのセットゲット属性
	/// </summary>
	/// <value></value>
	public bool IsSkipMovie{ get; set; }


	/// <summary>
	/// 広告の再生されるシーン種別
	/// </summary>
	/// <value></value>
	public NetworkDefine.AD_SCENE_TYPE sceneType { get; set; }


	public bool isClickURL
	{
		get{ return m_isClickURL; }
		set{ m_isClickURL = value; }
	}

	public MediaPlayerCtrl GetMediaPlayerCtrl()
	{
		return m_mediaPlayerCtrl;
	}

	/*****************************************************************
	 * global
	 *****************************************************************/
	public override IEnumerator Initialize()
	{
		m_isClickURL = false;

		GameManager gameMgr = GameManager.GetInstance();
		CoroutineManager coManager = gameMgr.GetCoroutineManager();
		// Base initialization runs through the coroutine manager rather than being yielded, so it
		// proceeds alongside the ad setup below.
		coManager.Coroutine( base.Initialize(), null );

		// ムービー再生
		UnityEngine.Object resource = Resources.Load( "Movie/MoviePrefab" );
		m_movieObject = GameObject.Instantiate( resource, Vector3.zero, Quaternion.identity ) as GameObject;

		IEnumerator adStartCoroutine = gameMgr.GetNetwork().AdStartCoroutine( sceneType );
		// Stepping the ad-start coroutine by hand forwards each value it yields, so the ad name is
		// read only after it completes.
		while ( adStartCoroutine.MoveNext() )
		{
			yield return adStartCoroutine.Current;
		}

		// CM描画処理

		// ゲーム情報読み込み
		GameInfoData infoData = gameMgr.GetGameDataManager().GetInfoData();
		string moviePath = Application.persistentDataPath + "/" + infoData.GetAdName();

		if ( File.Exists( moviePath ) )
		{
			// ムービー再生
			MediaPlayerCtrl mediaplayerCtrl = m_movieObject.GetComponent<MediaPlayerCtrl>();
			m_mediaPlayerCtrl = mediaplayerCtrl;
			// The first-frame callback sends the display report once the video is ready.
			mediaplayerCtrl.OnVideoFirstFrameReady = this.OnReadyMediaPlayer;
			mediaplayerCtrl.m_strFileName = "file://" + moviePath;
			mediaplayerCtrl.m_bAutoPlay = true;
		}
		else
		{
			DebugLog.LogError( "[" + moviePath + "]が見つからなかった。" );
			// With the state set to FINISH, the next Update call goes to FinishLoad without the ad
			// timers or WaitLoad.
			m_loadingState = LOADING_STATE.LOADING_STATE_FINISH;
			this.OnError();
		}
 
		yield break;
	}

	// ムービー準備完了コールバック
	private void OnReadyMediaPlayer()
	{
		// レポート送信
		GameInfoData gameInfodata = GameDataManager.GetInstance().GetInfoData();
		// attribute is expected to be a LoadSceneAttribute. Its callSceneName is reported with the
		// ad id and the duration cut to a long.
		LoadSceneAttribute attr = this.attribute as LoadSceneAttribute;
		long duration = (long)MediaPlayerCtrlUtility.GetDuration(m_mediaPlayerCtrl);
		TapjoyUtility.TrackEventMovieAdDisplay(
			attr.callSceneName,
			gameInfodata.GetAdId(),
			duration
		);
	}


	public virtual bool StartLoad()
	{
		return true;
	}

	public virtual bool UpdateLoad()
	{
		return true;
	}

	public virtual bool WaitLoad()
	{
		return true;
	}

	public virtual void FinishLoad()
	{
	}

	public virtual void OnError()
	{
	}

	public override void Update()
	{
		switch( m_loadingState )
		{
		case LOADING_STATE.LOADING_STATE_BEGIN:
			if ( StartLoad() )
			{
				SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
				soundManager.DestroyBGM();

				// The current BGM is destroyed once StartLoad succeeds, before the ad timing
				// starts.
				m_loadingState = LOADING_STATE.LOADING_STATE_UPDATE;
			}
			break;
		case LOADING_STATE.LOADING_STATE_UPDATE:
			{
				// スキップ処理
				if( m_movieObject == null )
				{
					m_loadingState = LOADING_STATE.LOADING_STATE_FINISH;
				}
				else if ( IsSkipMovie )
				{
					m_loadingState = LOADING_STATE.LOADING_STATE_WAIT;
				}
				else
				{
					m_timer += Time.deltaTime;

					// Example: at 60 frames per second the timer passes 7.5 at about frame 451,
					// and the half-time request goes out on that frame only.
					if ( !m_isAdHalf && m_timer > 7.5f )
					{
						this._RequestAdHalfTime();
						m_isAdHalf = true;
					}

					MediaPlayerCtrl mediaplayerCtrl = m_movieObject.GetComponent<MediaPlayerCtrl>();

					// Both conditions must hold. A 10-second ad ends early, but the scene still
					// waits until 15 seconds. A 20-second ad holds the scene until it reaches END.
					if ( m_timer > LOADING_CM_TIME && mediaplayerCtrl.GetCurrentState () == MediaPlayerCtrl.MEDIAPLAYER_STATE.END )
					{
						this._RequestAdFinish();
						m_loadingState = LOADING_STATE.LOADING_STATE_WAIT;
					}
				}
			}
			break;
		case LOADING_STATE.LOADING_STATE_WAIT:
			if ( WaitLoad() )
			{
				CoroutineManager coroutineMgr = GameManager.GetInstance().GetCoroutineManager();
				// FINISH is entered 1.5 seconds after WaitLoad returns true, through the coroutine
				// manager rather than directly.
				coroutineMgr.ExecuteCoroutineAction( delegate()
				{
					m_loadingState = LOADING_STATE.LOADING_STATE_FINISH;
				}
				, 1.5f );
			}
			break;
		case LOADING_STATE.LOADING_STATE_FINISH:
			FinishLoad();
			break;
		default:
			break;
		}
	}

	public override void Dispose()
	{
		base.Dispose();
		
		// ムービー破棄
		MediaPlayerCtrlUtility.DestroyMovie(m_movieObject);
		m_movieObject = null;
	}

	/// <summary>
	/// 広告再生情報送信
	/// </summary>
	private void _RequestAdHalfTime()
	{
		GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		GameInfoData infoData = GameManager.GetInstance().GetGameDataManager().GetInfoData();

		WWWForm postData = new WWWForm();
		postData.AddField( "session_id", systemData.GetSessionId() );
		postData.AddField( "master_version", systemData.GetMasterVersion() );
		postData.AddField( "ad_id", infoData.GetAdId() );
		gameNetwork.RequestConnection( "api/ad/half_time", postData, AdHalfTimeCallback, null, true, null, false );
	}

	/// <summary>
	/// 広告再生情報送信のコールバック
	/// </summary>
	/// <param name="szResp"></param>
	private void AdHalfTimeCallback( string szResp )
	{
		GameInfoData gameInfodata = GameManager.GetInstance().GetGameDataManager().GetInfoData();
		// This flag becomes is_half_ok in the finish request, so it reads 1 only if the half-time
		// response arrived first.
		gameInfodata.SetAdHalfOk( true );
	}

	/// <summary>
	/// 広告再生終了送信
	/// </summary>
	private void _RequestAdFinish()
	{
		GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		GameInfoData infoData = GameManager.GetInstance().GetGameDataManager().GetInfoData();

		WWWForm postData = new WWWForm();
		
		// is_half_ok is 1 once the half-time response has been recorded, otherwise 0. scene
		// carries sceneType as an int.
		int is_Half_Ok = infoData.IsAdHalfOk() ? 1 : 0;
		
		postData.AddField( "session_id", systemData.GetSessionId() );
		postData.AddField( "master_version", systemData.GetMasterVersion() );
		postData.AddField( "ad_id", infoData.GetAdId() );
		postData.AddField( "is_half_ok", is_Half_Ok );
		postData.AddField( "scene", ( int )sceneType );
		gameNetwork.RequestConnection( "api/ad/finish", postData, null, null, true, null, false );
	}
}
