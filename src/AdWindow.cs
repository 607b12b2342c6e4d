/*
 * Shows an ad banner window. Show opens the window, stores the ad data and then calls Initialize,
 * so m_adParam must be set before Initialize reads it. Initialize sets the banner texture, makes a
 * tap open the ad's link when it has one, and, for a positive display time, starts a coroutine
 * that waits that many seconds and closes the window.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 広告バナーウィンドウ
/// バナーをタップすると広告リンクを開き、表示秒数が過ぎると閉じる
/// </summary>
public class AdWindow : SubMenuWindow
{
	[SerializeField]
	private UITexture m_texture;
	[SerializeField]
	private ButtonHandler m_btnHandler;

	private AdParam m_adParam = null;

	public static void Show(AdParam adParam)
	{
		var window = ShowWindow("UI/AdWindow/AdWindow");
		var component = window.SafeGetComponent<AdWindow>();
		component.m_adParam = adParam;
		component.Initialize();
	}

	public void Initialize()
	{
		m_texture.mainTexture = MahotobiUtility.GetAdTexture(m_adParam.resource_id);

		m_btnHandler.SetClickAction(() =>
		{
			if (!string.IsNullOrEmpty(m_adParam.url))
			{
				Application.OpenURL(m_adParam.url);
			}
		});

		// An ad with no display time stays until it is closed by hand.
		if (m_adParam.seconds > 0)
		{
			StartCoroutine(_CloseAfter(m_adParam.seconds));
		}
	}

	private IEnumerator _CloseAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		CloseSelf();
	}
}
