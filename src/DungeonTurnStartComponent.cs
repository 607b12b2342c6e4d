/*
 * Plays a short turn-start banner showing the current battle turn, then runs a callback and
 * destroys itself. StartEffect restarts the _UpdateEffect coroutine. The coroutine fades the
 * backdrop in, fades the window and label in, holds for 0.5 seconds, fades them out and fades the
 * backdrop out. It then calls m_callback and sets m_isDelete, which Update acts on in the next
 * frame.
 */
using System;
using System.Collections;
using UnityEngine;

public class DungeonTurnStartComponent : MonoBehaviour
{
	[SerializeField]
	private UILabel m_label;

	[SerializeField]
	private UISprite m_fade;

	[SerializeField]
	private UITexture m_windowTexture;

	/// <summary>
	/// Must be set through SetCallBack before the effect finishes, because the coroutine calls it
	/// without a null check.
	/// </summary>
	private Action m_callback;

	private bool m_isDelete;

	private IEnumerator m_coroutine;

	public void SetCallBack(Action action)
	{
		m_callback = action;
	}

	public void StartEffect()
	{
		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	private void Update()
	{
		if (m_isDelete)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			m_isDelete = false;
		}
	}

	private IEnumerator _UpdateEffect()
	{
		BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
		int currentTurn = stateManager.GetCurrentTurn();
		m_label.text = m_label.text.Replace("{1}", currentTurn.ToString());
		m_fade.alpha = 0f;
		m_windowTexture.alpha = 0f;
		m_label.alpha = 0f;
		float duration = 0.2f;
		// rate goes from 0 to 1 over duration seconds. At 60 frames per second each frame adds
		// about 0.0167 / 0.2 ≈ 0.083, so a phase takes about 12 frames.
		float rate = ((!(duration <= 0f)) ? 0f : 1f);
		while (rate < 1f)
		{
			rate += Time.deltaTime / duration;
			m_fade.alpha = rate - 0.9f;
			if (rate >= 1f)
			{
				break;
			}
			yield return null;
		}
		duration = 0.2f;
		rate = ((!(duration <= 0f)) ? 0f : 1f);
		while (rate < 1f)
		{
			rate += Time.deltaTime / duration;
			m_windowTexture.alpha = rate;
			m_label.alpha = rate;
			if (rate >= 1f)
			{
				break;
			}
			yield return null;
		}
		yield return new WaitForSeconds(0.5f);
		duration = 0.2f;
		rate = ((!(duration <= 0f)) ? 0f : 1f);
		while (rate < 1f)
		{
			rate += Time.deltaTime / duration;
			m_windowTexture.alpha = 1f - rate;
			m_label.alpha = 1f - rate;
			if (rate >= 1f)
			{
				break;
			}
			yield return null;
		}
		duration = 0.2f;
		rate = ((!(duration <= 0f)) ? 0f : 1f);
		while (rate < 1f)
		{
			rate += Time.deltaTime / duration;
			m_fade.alpha = 1f - rate - 0.9f;
			if (rate >= 1f)
			{
				break;
			}
			yield return null;
		}
		m_callback();
		m_isDelete = true;
	}
}
