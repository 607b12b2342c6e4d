// Stand-in for NGUI (Tasharen's UI plug-in): the tweens (UITweener, TweenAlpha, TweenScale, TweenPosition, TweenColor).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from `from` to `to` over `duration` seconds of the engine's clock, eased by `method`.
/// Playing forward runs the factor 0 to 1, reverse 1 to 0; at the end the tween disables itself and runs onFinished.
/// An enabled tween plays.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	static UITweener current;

	public Method method = Method.Linear;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	/// <summary>How much the factor moves per second: 1/duration, negative while playing in reverse.</summary>
	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	/// <summary>Where the tween is, 0 (from) to 1 (to), before easing.</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp(value, 0f, 1f); }
	}

	protected virtual void Start()
	{
		Update();
	}

	protected void Update()
	{
		mFactor += amountPerDelta * Time.deltaTime;

		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp(mFactor, 0f, 1f);
			Sample(mFactor, true);
			enabled = false;

			if (current != this)
			{
				UITweener before = current;
				current = this;
				// Callbacks added while these run wait for the next finish.
				List<EventDelegate> finished = onFinished;
				onFinished = new List<EventDelegate>();
				EventDelegate.Execute(finished);
				foreach (EventDelegate ed in onFinished)
				{
					if (ed != null && !finished.Contains(ed)) finished.Add(ed);
				}
				onFinished = finished;
				current = before;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>Adds a callback to run when the tween finishes.</summary>
	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	// Shows the tween at a factor, eased by the method.
	internal void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp(factor, 0f, 1f);
		if (method == Method.EaseIn)
		{
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		}
		else if (method == Method.EaseOut)
		{
			val = Mathf.Sin(0.5f * Mathf.PI * val);
		}
		else if (method == Method.EaseInOut)
		{
			const float pi2 = Mathf.PI * 2f;
			val = val - Mathf.Sin(val * pi2) / pi2;
		}
		else if (method == Method.BounceIn)
		{
			val = _BounceLogic(val);
		}
		else if (method == Method.BounceOut)
		{
			val = 1f - _BounceLogic(1f - val);
		}
		OnUpdate(val, isFinished);
	}

	static float _BounceLogic(float val)
	{
		if (val < 0.363636f) val = 7.5685f * val * val;
		else if (val < 0.727272f) val = 7.5625f * (val -= 0.545454f) * val + 0.75f;
		else if (val < 0.90909f) val = 7.5625f * (val -= 0.818181f) * val + 0.9375f;
		else val = 7.5625f * (val -= 0.9545454f) * val + 0.984375f;
		return val;
	}

	void _Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}

	/// <summary>Plays on from where the tween is towards `to`.</summary>
	public void PlayForward()
	{
		_Play(true);
	}

	/// <summary>Plays on from where the tween is back towards `from`.</summary>
	public void PlayReverse()
	{
		_Play(false);
	}

	/// <summary>Goes back to the start of the current direction (from when forward, to when in reverse).</summary>
	public void ResetToBeginning()
	{
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>The object's tween of that kind (added if missing), set to play once from the start over duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.enabled = true;
		return comp;
	}
}

/// <summary>Fades the object's widget or panel (or else the first one under it).</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;

	UIRect _Rect
	{
		get
		{
			if (mRect == null)
			{
				mRect = GetComponent<UIRect>();
				if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			}
			return mRect;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (_Rect != null) _Rect.alpha = Mathf.Lerp(from, to, factor);
	}
}

/// <summary>Scales the object (localScale).</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

/// <summary>Moves the object (localPosition).</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}

	/// <summary>Moves go from where it is to pos over duration seconds; at once when the duration is not positive.</summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>Tints the object's widget (or else the first one under it).</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (mWidget == null)
		{
			mWidget = GetComponent<UIWidget>();
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
		}
		if (mWidget == null) return;
		mWidget.color = new Color(
			Mathf.Lerp(from.r, to.r, factor),
			Mathf.Lerp(from.g, to.g, factor),
			Mathf.Lerp(from.b, to.b, factor),
			Mathf.Lerp(from.a, to.a, factor));
	}
}
