using UnityEngine;
using System;
using System.Collections;

namespace EffectUtilitys
{
	/// <summary>
	/// 演出用ユーティリティ
	/// </summary>
	public class EffectUtility
	{
		/// <summary>
		/// 0 から 1 まで duration 秒かけて進む値を毎フレーム渡す（最後は必ず 1）
		/// duration が 0 以下なら 1 を一度だけ渡す
		/// </summary>
		public static IEnumerator SmoothTimer(Action<float> action, float duration)
		{
			float val = 0.0f;
			while (true)
			{
				val = (duration <= 0.0f) ? 1.0f : Mathf.Min(1.0f, val + Time.deltaTime / duration);
				action(val);
				if (val >= 1.0f)
				{
					break;
				}
				yield return null;
			}
		}

		/// <summary>
		/// from から to へ、毎秒 speed の割合で補間した値を毎フレーム渡し、着いたら onEnd
		/// </summary>
		public static IEnumerator LerpAnimateCoroutine(float speed, float from, float to, Action<float> action, Action onEnd)
		{
			float t = 0.0f;
			while (true)
			{
				t = (speed <= 0.0f) ? 1.0f : Mathf.Min(1.0f, t + Time.deltaTime * speed);
				action(Mathf.Lerp(from, to, t));
				if (t >= 1.0f)
				{
					break;
				}
				yield return null;
			}

			if (onEnd != null)
			{
				onEnd();
			}
		}
	}
}
