/*
 * Chains two camera fades of one color: the zero-delay fade-in gets a callback that starts the
 * fade-out, which receives endAction.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CameraUtility {
	public static void Feed (Color color, float feedInDuration, float feedOutDuration, float feedOutDelay, Action endAction = null) {
		CameraFadeIn.StartAlphaFade (
			color, true, feedInDuration, 0.0f, 
			() => CameraFadeOut.StartAlphaFade (color, false, feedOutDuration, feedOutDelay, endAction)
		);
	}
}
