/*
 * Turns NGUI's OnPress and OnClick messages into three callbacks: a tap, a long tap and the
 * release of a long tap. OnPress starts a press timer, Update fires the long tap once after 0.5
 * seconds, and OnClick drops the click that ends a long tap. The same component can dim a child
 * UISprite in a loop or flash it white, then restore the colour read when the sprite was first
 * fetched.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// UIButtonを使わないボタン
/// タップ・長押し・長押し解除を NGUI の OnPress / OnClick メッセージで受ける
/// </summary>
public class ButtonHandler : MonoBehaviour
{
	/// <summary>
	/// 長押しとみなす時間(秒)
	/// </summary>
	private const float LONG_TAP_TIME = 0.5f;

	#region メンバ変数
	// 情報：タップ時の処理
	private Action m_clickAction;
	// 情報：長押し時の処理
	private Action m_longTapAction;
	// 情報：長押しを離した時の処理
	private Action m_releaseLongTapAction;

	// 情報：タップ有効
	private bool m_isTapEnabled = true;
	// 情報：押下中
	private bool m_isPressed = false;
	// 情報：長押し成立
	private bool m_isLongTap = false;
	// 情報：押下時間
	private float m_pressTime = 0.0f;

	// 情報：点滅・明るくする対象
	private UISprite m_sprite = null;
	/// <summary>
	/// Read once, when _GetSprite first finds the sprite. OnFlashStop, Reload and the end of
	/// _Bright all restore it.
	/// </summary>
	private Color m_defaultColor = Color.white;
	/// <summary>
	/// The running enumerators are kept because StopCoroutine needs that same instance to stop the
	/// run.
	/// </summary>
	private IEnumerator m_flashRoutine = null;
	private IEnumerator m_brightRoutine = null;
	#endregion // メンバ変数

	#region public methods
	/// <summary>
	/// タップ時の処理を設定(前の設定は置き換える)
	/// </summary>
	public void SetClickAction(Action action)
	{
		m_clickAction = action;
	}

	/// <summary>
	/// 長押し時の処理を設定
	/// </summary>
	public void SetLongTapAction(Action action)
	{
		m_longTapAction = action;
	}

	/// <summary>
	/// 長押しを離した時の処理を設定
	/// </summary>
	public void SetReleaseLongTapAction(Action action)
	{
		m_releaseLongTapAction = action;
	}

	/// <summary>
	/// タップの有効設定
	/// </summary>
	public void SetTapEnabled(bool enabled)
	{
		m_isTapEnabled = enabled;
		// A press in progress is dropped, so no long tap fires after the tap is turned off.
		if (!enabled)
		{
			m_isPressed = false;
			m_isLongTap = false;
		}
	}

	/// <summary>
	/// 点滅開始
	/// </summary>
	public void OnFlashStart()
	{
		// Stopping first keeps two flash loops from writing the colour at once, and each new flash
		// starts from the default colour.
		OnFlashStop();
		if (_GetSprite() == null)
		{
			return;
		}
		m_flashRoutine = _Flash();
		StartCoroutine(m_flashRoutine);
	}

	/// <summary>
	/// 点滅停止(色を元に戻す)
	/// </summary>
	public void OnFlashStop()
	{
		if (m_flashRoutine != null)
		{
			StopCoroutine(m_flashRoutine);
			m_flashRoutine = null;
		}
		if (m_sprite != null)
		{
			m_sprite.color = m_defaultColor;
		}
	}

	/// <summary>
	/// delay秒後、time秒かけて白く光らせてから元の色に戻す
	/// </summary>
	public void OnBrightSprite(float time, float delay)
	{
		if (_GetSprite() == null)
		{
			return;
		}
		if (m_brightRoutine != null)
		{
			StopCoroutine(m_brightRoutine);
		}
		// A flash still running is replaced, so the new one starts again from white.
		m_brightRoutine = _Bright(time, delay);
		StartCoroutine(m_brightRoutine);
	}

	/// <summary>
	/// スプライトを取り直し、元の色に戻す
	/// </summary>
	public void Reload()
	{
		if (m_brightRoutine != null)
		{
			StopCoroutine(m_brightRoutine);
			m_brightRoutine = null;
		}
		if (m_sprite != null)
		{
			m_sprite.color = m_defaultColor;
		}
		m_sprite = null;
		// Fetching again takes the sprite as it is now, and its current colour becomes the new
		// default.
		_GetSprite();
	}
	#endregion // public methods

	#region NGUI event
	// 情報：押した・離した
	private void OnPress(bool isPressed)
	{
		if (!enabled || !m_isTapEnabled)
		{
			return;
		}

		if (isPressed)
		{
			m_isPressed = true;
			m_isLongTap = false;
			// Each press measures its hold time from zero.
			m_pressTime = 0.0f;
			return;
		}

		m_isPressed = false;
		// m_isLongTap stays set here so that the OnClick after this release can recognise the long
		// tap and drop it.
		if (m_isLongTap && m_releaseLongTapAction != null)
		{
			m_releaseLongTapAction();
		}
	}

	// 情報：タップ
	private void OnClick()
	{
		if (!enabled || !m_isTapEnabled)
		{
			return;
		}

		// The click that ends a long tap is not a tap.
		if (m_isLongTap)
		{
			m_isLongTap = false;
			return;
		}

		if (m_clickAction != null)
		{
			m_clickAction();
		}
	}
	#endregion // NGUI event

	#region unity methods
	private void Update()
	{
		// With no long-tap action, a hold never becomes a long tap, so its click still counts as a
		// tap.
		if (!m_isPressed || m_isLongTap || m_longTapAction == null)
		{
			return;
		}

		m_pressTime += Time.deltaTime;
		// At 30 frames a second, each frame adds about 0.033, so the long tap fires on about the
		// 15th frame of holding.
		if (m_pressTime >= LONG_TAP_TIME)
		{
			m_isLongTap = true;
			m_longTapAction();
		}
	}
	#endregion // unity methods

	#region private methods
	private UISprite _GetSprite()
	{
		if (m_sprite == null)
		{
			// The search covers this object itself before its children.
			m_sprite = GetComponentInChildren<UISprite>();
			if (m_sprite != null)
			{
				m_defaultColor = m_sprite.color;
			}
		}
		return m_sprite;
	}

	private IEnumerator _Flash()
	{
		float time = 0.0f;
		while (true)
		{
			time += Time.deltaTime;
			// Dims to half brightness and back once a second.
			float rate = 1.0f - Mathf.PingPong(time, 0.5f);
			// Alpha keeps its default value. For example, at 0.25 seconds the rate is 0.75.
			m_sprite.color = new Color(m_defaultColor.r * rate, m_defaultColor.g * rate, m_defaultColor.b * rate, m_defaultColor.a);
			yield return null;
		}
	}

	private IEnumerator _Bright(float time, float delay)
	{
		if (delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}

		float elapsed = 0.0f;
		while (elapsed < time)
		{
			elapsed += Time.deltaTime;
			// With a time of 0.4, at 0.2 seconds elapsed the colour is halfway back. Lerp clamps
			// an overshoot on the last frame.
			m_sprite.color = Color.Lerp(Color.white, m_defaultColor, elapsed / time);
			yield return null;
		}
		m_sprite.color = m_defaultColor;
		// Clearing the field lets Reload and OnBrightSprite see that no brightening is running.
		m_brightRoutine = null;
	}
	#endregion // private methods
}
