// Stand-in for Easy Movie Texture (MediaPlayerCtrl): the movie player's states and callbacks; there is no decoder here, so a movie told to play shows a blank first frame and ends on the next frame.
using UnityEngine;

/// <summary>
/// Movie player component. With no decoder, a loaded movie is READY at once, and a movie that
/// plays reaches END on the next Update, which calls OnEnd. Its first frame (blank, nothing is drawn)
/// is ready when a loaded movie starts to play (OnVideoFirstFrameReady); the length and position are 0 ms.
/// </summary>
public class MediaPlayerCtrl : MonoBehaviour
{
	public enum MEDIAPLAYER_STATE
	{
		NOT_READY = 0,
		READY = 1,
		END = 2,
		PLAYING = 3,
		PAUSED = 4,
		STOPPED = 5,
		ERROR = 6,
	}

	public delegate void VideoReady();
	public delegate void VideoEnd();
	public delegate void VideoFirstFrameReady();

	/// <summary>The movie loaded on Start.</summary>
	public string m_strFileName;
	/// <summary>Plays the movie as soon as Start has loaded it.</summary>
	public bool m_bAutoPlay = true;

	public VideoReady OnReady;
	public VideoEnd OnEnd;
	public VideoFirstFrameReady OnVideoFirstFrameReady;

	private MEDIAPLAYER_STATE m_currentState = MEDIAPLAYER_STATE.NOT_READY;

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return m_currentState;
	}

	/// <summary>Plays the loaded movie (or the paused/stopped one again).</summary>
	public void Play()
	{
		if (m_currentState == MEDIAPLAYER_STATE.NOT_READY)
		{
			return;
		}
		bool firstFrame = m_currentState == MEDIAPLAYER_STATE.READY;
		m_currentState = MEDIAPLAYER_STATE.PLAYING;
		if (firstFrame && OnVideoFirstFrameReady != null)
		{
			OnVideoFirstFrameReady();
		}
	}

	public void Stop()
	{
		if (m_currentState != MEDIAPLAYER_STATE.NOT_READY)
		{
			m_currentState = MEDIAPLAYER_STATE.STOPPED;
		}
	}

	/// <summary>Releases the movie; a later Play does nothing until another is loaded.</summary>
	public void UnLoad()
	{
		m_currentState = MEDIAPLAYER_STATE.NOT_READY;
	}

	/// <summary>The movie's length in ms: 0, as nothing here reads it.</summary>
	public int GetDuration()
	{
		return 0;
	}

	/// <summary>The play position in ms: 0, as no frame is ever shown.</summary>
	public int GetSeekPosition()
	{
		return 0;
	}

	private void Start()
	{
		if (string.IsNullOrEmpty(m_strFileName))
		{
			return;
		}
		m_currentState = MEDIAPLAYER_STATE.READY;
		if (OnReady != null)
		{
			OnReady();
		}
		if (m_bAutoPlay)
		{
			Play();
		}
	}

	private void Update()
	{
		if (m_currentState != MEDIAPLAYER_STATE.PLAYING)
		{
			return;
		}
		m_currentState = MEDIAPLAYER_STATE.END;
		if (OnEnd != null)
		{
			OnEnd();
		}
	}
}
