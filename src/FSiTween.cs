/*
 * Per-object tween component for fading random shakes and relative moves. ShakePosition and
 * MoveAdd add a configured instance to the target. Update then waits out the delay and records the
 * start position on its first active frame. Each frame it applies the effect from elapsed time
 * over duration, and it removes itself at the end. ShakePosition first restores and removes a
 * running shake found by GetComponent, so repeated shakes leave no offset. MoveAdd adds alongside
 * existing tweens, so moves stack.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 位置の揺れと移動の Tween（iTween と同じ引数の Hashtable を使う）
/// 対象の GameObject に付いて毎フレーム動かし、終わったら外れる
/// </summary>
public class FSiTween : MonoBehaviour
{
	private enum TWEEN_TYPE
	{
		SHAKE_POSITION,
		MOVE_ADD,
	}

	private TWEEN_TYPE	m_type;
	private bool		m_isLocal	= false;
	private Vector3		m_amount	= Vector3.zero;
	private float		m_time		= 0.0f;
	private float		m_delay		= 0.0f;
	private float		m_elapsed	= 0.0f;
	private bool		m_isStarted	= false;
	private Vector3		m_startPosition;
	private Vector3		m_moved		= Vector3.zero;

	/// <summary>
	/// "名前", 値, "名前", 値 … の並びから Hashtable を作る
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		// Arguments are read as key, value pairs, and an odd trailing argument is dropped.
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>
	/// 位置を揺らす。amount（または x,y,z）の幅で time 秒、だんだん小さく揺れて元の位置に戻る
	/// islocal, delay も使える
	/// </summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		// 揺れている最中に揺らし直す時は、前の揺れを止めて元の位置から揺らす（位置がずれないように）
		FSiTween prev = target.GetComponent<FSiTween>();
		if (prev != null && prev.enabled && prev.m_type == TWEEN_TYPE.SHAKE_POSITION && prev.m_isStarted)
		{
			prev._SetPosition(prev.m_startPosition);
			prev.enabled = false;
			Destroy(prev);
		}

		FSiTween tween = target.AddComponent<FSiTween>();
		tween.m_type = TWEEN_TYPE.SHAKE_POSITION;
		tween.m_amount = _GetAmount(args);
		// islocal must be a boxed bool, while time and delay take any numeric type through
		// Convert. Defaults are world space, 1 second and no delay.
		tween.m_isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.m_time = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 1.0f;
		tween.m_delay = args.Contains("delay") ? System.Convert.ToSingle(args["delay"]) : 0.0f;
	}

	/// <summary>
	/// ローカル座標で amount だけ time 秒かけて動かす（0 秒ならすぐ）
	/// </summary>
	public static void MoveAdd(GameObject target, Vector3 amount, float time)
	{
		if (time <= 0.0f)
		{
			// With no positive time, the move is applied at once along the local rotation and no
			// component is added.
			target.transform.localPosition += target.transform.localRotation * amount;
			return;
		}
		FSiTween tween = target.AddComponent<FSiTween>();
		tween.m_type = TWEEN_TYPE.MOVE_ADD;
		tween.m_amount = amount;
		tween.m_isLocal = true;
		tween.m_time = time;
	}

	public void Update()
	{
		if (m_delay > 0.0f)
		{
			m_delay -= Time.deltaTime;
			return;
		}

		if (!m_isStarted)
		{
			m_startPosition = _GetPosition();
			m_isStarted = true;
		}

		m_elapsed += Time.deltaTime;
		// rate runs from 0 to 1. A time of zero or less finishes on the first active frame.
		float rate = m_time <= 0.0f ? 1.0f : Mathf.Min(1.0f, m_elapsed / m_time);

		switch (m_type)
		{
			case TWEEN_TYPE.SHAKE_POSITION:
				if (rate >= 1.0f)
				{
					_SetPosition(m_startPosition);
				}
				else
				{
					// The offset shrinks linearly: with amount 0.2 and rate 0.75, each axis is
					// random within ±0.05.
					float decay = 1.0f - rate;
					Vector3 offset = new Vector3(
						Random.Range(-m_amount.x, m_amount.x) * decay,
						Random.Range(-m_amount.y, m_amount.y) * decay,
						Random.Range(-m_amount.z, m_amount.z) * decay);
					_SetPosition(m_startPosition + offset);
				}
				break;
			case TWEEN_TYPE.MOVE_ADD:
				{
					// Only the change since the last applied offset is added, so other edits to
					// localPosition during the move are kept. Example: amount (0,2,0) at rate 0.5
					// adds (0,1,0); rate 1 adds the remaining (0,1,0).
					Vector3 target = m_amount * rate;
					transform.localPosition += transform.localRotation * (target - m_moved);
					m_moved = target;
				}
				break;
		}

		if (rate >= 1.0f)
		{
			Destroy(this);
		}
	}

	private Vector3 _GetPosition()
	{
		return m_isLocal ? transform.localPosition : transform.position;
	}

	private void _SetPosition(Vector3 pos)
	{
		if (m_isLocal)
		{
			transform.localPosition = pos;
		}
		else
		{
			transform.position = pos;
		}
	}

	private static Vector3 _GetAmount(Hashtable args)
	{
		if (args.Contains("amount"))
		{
			return (Vector3)args["amount"];
		}
		Vector3 amount = Vector3.zero;
		if (args.Contains("x")) { amount.x = System.Convert.ToSingle(args["x"]); }
		if (args.Contains("y")) { amount.y = System.Convert.ToSingle(args["y"]); }
		if (args.Contains("z")) { amount.z = System.Convert.ToSingle(args["z"]); }
		return amount;
	}
}
