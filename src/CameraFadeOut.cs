using UnityEngine;
using System;

/// <summary>
/// 画面を覆った色を消すフェードアウト（色のアルファ color.a → 0）
/// フェードインが残したオブジェクトを使い、delay 秒待ってから duration 秒で消す
/// isKeep が false なら消えたらオブジェクトも破棄する
/// </summary>
public class CameraFadeOut : MonoBehaviour
{
	private Color		m_color;
	private bool		m_isKeep;
	private float		m_duration;
	private float		m_delay;
	private float		m_elapsed	= 0.0f;
	private Action		m_endAction;
	private UITexture	m_texture;

	public static void StartAlphaFade(Color color, bool isKeep, float duration, float delay, Action endAction)
	{
		GameObject go = GameObject.Find(CameraFadeIn.FADE_OBJECT_NAME);
		if (go == null)
		{
			go = new GameObject(CameraFadeIn.FADE_OBJECT_NAME);
		}
		CameraFadeOut fade = go.AddComponent<CameraFadeOut>();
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
		fade.m_texture.color = color;
	}

	public void Update()
	{
		if (m_delay > 0.0f)
		{
			m_delay -= Time.deltaTime;
			return;
		}

		m_elapsed += Time.deltaTime;
		float rate = m_duration <= 0.0f ? 1.0f : Mathf.Min(1.0f, m_elapsed / m_duration);
		Color color = m_color;
		color.a = m_color.a * (1.0f - rate);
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
