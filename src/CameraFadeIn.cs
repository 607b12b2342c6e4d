/*
 * Tints the screen with a colour through a UITexture on an object found by name, so a fade-out can
 * reuse what a fade-in left. Each start adds a new component to that object; Update first uses up
 * the delay, then sets the alpha from the elapsed share of the duration through _GetAlphaRate,
 * which subclasses override to change the curve. When finished it removes itself, or its whole
 * object, and then calls endAction.
 */
using UnityEngine;
using System;

/// <summary>
/// 画面を指定色で覆うフェードイン（色のアルファ 0 → color.a）
/// 全画面の UITexture を付けたオブジェクトを作り、delay 秒待ってから duration 秒で覆う
/// isKeep が true なら覆ったまま残す（フェードアウトで消す）
/// </summary>
public class CameraFadeIn : MonoBehaviour
{
	public const string FADE_OBJECT_NAME = "CameraFade";

	private Color		m_color;
	private bool		m_isKeep;
	private float		m_duration;
	private float		m_delay;
	private float		m_elapsed	= 0.0f;
	private Action		m_endAction;
	private UITexture	m_texture;

	public static void StartAlphaFade(Color color, bool isKeep, float duration, float delay, Action endAction)
	{
		_StartAlphaFade<CameraFadeIn>(color, isKeep, duration, delay, endAction);
	}

	protected static T _StartAlphaFade<T>(Color color, bool isKeep, float duration, float delay, Action endAction) where T : CameraFadeIn
	{
		GameObject go = GameObject.Find(FADE_OBJECT_NAME);
		if (go == null)
		{
			go = new GameObject(FADE_OBJECT_NAME);
		}
		T fade = go.AddComponent<T>();
		fade.m_color = color;
		fade.m_isKeep = isKeep;
		fade.m_duration = duration;
		fade.m_delay = delay;
		fade.m_endAction = endAction;
		fade.m_texture = go.GetComponent<UITexture>();
		if (fade.m_texture == null)
		{
			fade.m_texture = go.AddComponent<UITexture>();
		}
		return fade;
	}

	// 経過の割合(0 → 1)から色のアルファの割合
	protected virtual float _GetAlphaRate(float rate)
	{
		return rate;
	}

	public void Update()
	{
		if (m_delay > 0.0f)
		{
			m_delay -= Time.deltaTime;
			return;
		}

		m_elapsed += Time.deltaTime;
		// A duration of 0 or less jumps to the end on the first frame after the delay; with
		// duration 2 and 0.5 seconds elapsed, rate is 0.25 and alpha a quarter of color.a.
		float rate = m_duration <= 0.0f ? 1.0f : Mathf.Min(1.0f, m_elapsed / m_duration);
		Color color = m_color;
		color.a = m_color.a * _GetAlphaRate(rate);
		m_texture.color = color;

		if (rate >= 1.0f)
		{
			if (m_isKeep)
			{
				Destroy(this);
			}
			else
			{
				Destroy(gameObject);
			}
			if (m_endAction != null)
			{
				m_endAction();
			}
		}
	}
}
