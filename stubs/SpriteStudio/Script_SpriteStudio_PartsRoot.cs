// Stand-in for SpriteStudio 5 Player for Unity (Script_SpriteStudio_PartsRoot): the animation root's play, stop, loop and end-callback control, run on the engine clock over a short placeholder animation; nothing is drawn.
using UnityEngine;

/// <summary>
/// Root of an imported SpriteStudio animation. The animation data are not here, so every
/// animation is a placeholder of PLACEHOLDER_FRAME_COUNT frames at PLACEHOLDER_FPS: frame numbers,
/// plays, loops and the end callback run as they would, only faster and with nothing drawn.
/// </summary>
public class Script_SpriteStudio_PartsRoot : MonoBehaviour
{
	/// <summary>How a play runs through its frames; NO_CHANGE keeps the current style.</summary>
	public enum PlayStyle
	{
		NO_CHANGE = -1,
		NORMAL = 0,
		PINGPONG,
	}

	/// <summary>Called when a play ends with this root's object; true tells the end is handled, false leaves it to the root, which destroys its object.</summary>
	public delegate bool FunctionCallBackPlayEnd(GameObject ObjectControl);

	private const int PLACEHOLDER_FRAME_COUNT = 30;
	private const float PLACEHOLDER_FPS = 30.0f;

	/// <summary>Number of plays before the end; 0 loops with no end. Read live, so a change ends the current loop.</summary>
	public int PlayTimes = 1;
	/// <summary>Start frame offset from the start label, taken by the next AnimationPlay.</summary>
	public int OffsetFrameStart = 0;
	/// <summary>End frame offset from the end label (the last frame), taken by the next AnimationPlay.</summary>
	public int OffsetFrameEnd = 0;
	/// <summary>Speed multiplier of the engine clock.</summary>
	public float RateTimeAnimation = 1.0f;
	public FunctionCallBackPlayEnd FunctionPlayEnd;
	public Material[] TableMaterial = new Material[0];

	private Texture2D[] m_tableTexture = new Texture2D[0];
	private int m_animationNo = 0;
	private PlayStyle m_playStyle = PlayStyle.NORMAL;
	private string m_labelStart = "_start";
	private string m_labelEnd = "_end";
	private int m_frameStart;
	private int m_frameEnd;
	private int m_frameNo;
	private float m_timePlay;
	private int m_countPlay;
	private bool m_isPlaying;
	private bool m_isHide;

	/// <summary>The frame shown now.</summary>
	public int FrameNoNow
	{
		get { return m_frameNo; }
	}

	/// <summary>
	/// Starts a play. Each argument at its "no change" value (-1, 0, NO_CHANGE, empty label,
	/// int.MinValue/int.MaxValue offsets) keeps the current setting: No is the animation index,
	/// TimesPlay the play count (0 loops), FrameInitial the first frame counted from the start
	/// frame, RateTime the speed.
	/// </summary>
	public void AnimationPlay(int No = -1, int TimesPlay = -1, int FrameInitial = -1, float RateTime = 0.0f,
		PlayStyle KindStylePlay = PlayStyle.NO_CHANGE, string LabelStart = "", int FrameOffsetStart = int.MinValue,
		string LabelEnd = "", int FrameOffsetEnd = int.MaxValue)
	{
		if (No >= 0)
		{
			m_animationNo = No;
		}
		if (TimesPlay >= 0)
		{
			PlayTimes = TimesPlay;
		}
		if (RateTime != 0.0f)
		{
			RateTimeAnimation = RateTime;
		}
		if (KindStylePlay != PlayStyle.NO_CHANGE)
		{
			m_playStyle = KindStylePlay;
		}
		if (!string.IsNullOrEmpty(LabelStart))
		{
			m_labelStart = LabelStart;
		}
		if (FrameOffsetStart != int.MinValue)
		{
			OffsetFrameStart = FrameOffsetStart;
		}
		if (!string.IsNullOrEmpty(LabelEnd))
		{
			m_labelEnd = LabelEnd;
		}
		if (FrameOffsetEnd != int.MaxValue)
		{
			OffsetFrameEnd = FrameOffsetEnd;
		}

		int frameLast = PLACEHOLDER_FRAME_COUNT - 1;
		m_frameStart = System.Math.Clamp(_FrameOfLabel(m_labelStart) + OffsetFrameStart, 0, frameLast);
		m_frameEnd = System.Math.Clamp(_FrameOfLabel(m_labelEnd) + OffsetFrameEnd, m_frameStart, frameLast);

		m_countPlay = 0;
		m_timePlay = (FrameInitial > 0) ? (FrameInitial / PLACEHOLDER_FPS) : 0.0f;
		m_isPlaying = true;
		_UpdateFrame();
	}

	/// <summary>Stops the play where it is; the end callback is not called.</summary>
	public void AnimationStop()
	{
		m_isPlaying = false;
	}

	/// <summary>True while a play runs.</summary>
	public bool AnimationCheckPlay()
	{
		return m_isPlaying;
	}

	/// <summary>Puts a texture in the texture table at that index.</summary>
	public void TextureChange(int Index, Texture2D DataTexture)
	{
		if (Index < 0)
		{
			return;
		}
		if (Index >= m_tableTexture.Length)
		{
			System.Array.Resize(ref m_tableTexture, Index + 1);
		}
		m_tableTexture[Index] = DataTexture;
	}

	/// <summary>Hides (true) or shows (false) the drawing.</summary>
	public void HideSetForce(bool FlagSwitch, bool FlagSetChild = false, bool FlagSetInstance = false)
	{
		m_isHide = FlagSwitch;
	}

	private void Start()
	{
		AnimationPlay();
	}

	private void Update()
	{
		if (!m_isPlaying)
		{
			return;
		}

		m_timePlay += Time.deltaTime * RateTimeAnimation;
		float timeOnePlay = _FrameCountOnePlay() / PLACEHOLDER_FPS;
		while (m_isPlaying && m_timePlay >= timeOnePlay)
		{
			m_countPlay++;
			if (PlayTimes > 0 && m_countPlay >= PlayTimes)
			{
				// A play ends on its end frame, a ping-pong play back on its start frame.
				m_isPlaying = false;
				m_frameNo = (m_playStyle == PlayStyle.PINGPONG) ? m_frameStart : m_frameEnd;
				if (FunctionPlayEnd != null && !FunctionPlayEnd(gameObject))
				{
					Object.Destroy(gameObject);
				}
				return;
			}
			m_timePlay -= timeOnePlay;
		}
		_UpdateFrame();
	}

	private int _FrameOfLabel(string label)
	{
		// The placeholder has only the built-in labels: "_end" is the last frame, any other the first.
		return (label == "_end") ? (PLACEHOLDER_FRAME_COUNT - 1) : 0;
	}

	private int _FrameCountOnePlay()
	{
		int count = m_frameEnd - m_frameStart + 1;
		// A ping-pong play runs forward and back again, not repeating its two turning frames.
		return (m_playStyle == PlayStyle.PINGPONG && count > 1) ? (count * 2 - 2) : count;
	}

	private void _UpdateFrame()
	{
		int count = m_frameEnd - m_frameStart + 1;
		int step = (int)(m_timePlay * PLACEHOLDER_FPS);
		if (step >= count)
		{
			step = (m_playStyle == PlayStyle.PINGPONG) ? (count * 2 - 2 - step) : (count - 1);
		}
		m_frameNo = m_frameStart + System.Math.Clamp(step, 0, count - 1);
	}
}
