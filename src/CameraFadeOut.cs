using UnityEngine;
using System;

/// <summary>
/// 画面を覆った色を消すフェードアウト（色のアルファ color.a → 0）
/// フェードインが残したオブジェクトを使い、delay 秒待ってから duration 秒で消す
/// isKeep が false なら消えたらオブジェクトも破棄する
/// </summary>
public class CameraFadeOut : CameraFadeIn
{
	public static new void StartAlphaFade(Color color, bool isKeep, float duration, float delay, Action endAction)
	{
		CameraFadeOut fade = _StartAlphaFade<CameraFadeOut>(color, isKeep, duration, delay, endAction);
		fade.GetComponent<UITexture>().color = color;
	}

	protected override float _GetAlphaRate(float rate)
	{
		return 1.0f - rate;
	}
}
