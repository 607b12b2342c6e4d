/*
 * Plays the cut-in that opens a battle turn. A half-dark background fades in, two mirrored sword
 * pairs sweep in through keyframes alongside the phase label, the second pair bursts outward, then
 * everything fades and the object removes itself. StartCutIn loads and instantiates the prefab,
 * hands over the callback and starts the coroutine. If loading, instantiation or the component
 * lookup fails, it invokes the callback at once. _UpdateEffect drives the whole sequence through
 * _UpdateTrans. At its end it runs the callback, raises the post-start events and sets m_isDelete
 * so that the next Update destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using UIUtilities;
using GameDefines;
using MenuDefine;
using EffectUtilitys;

public class DungeonPlayerTurnStartComponent : BaseMonoBehaviour 
{
#region SerializeFields

	[SerializeField] private UISprite m_sprtSwordLeft;  // 左の剣
	[SerializeField] private UISprite m_sprtSwordRight;  // 右の剣
	[SerializeField] private UISprite m_sprtMessage;  // ターンエフェクト名
	[SerializeField] private UISprite m_sprtBlack;  // 黒背景

	[SerializeField] private UISprite m_sprtSwordLeft2;  // 弾け用左剣
	[SerializeField] private UISprite m_sprtSwordRight2;  // 弾け用右剣

#endregion // SerializeFields

#region variables

	/// <summary>
	/// Invoked once after the animation finishes, before the post-turn-start events are raised.
	/// </summary>
	private Action m_callback;

	//　削除用フラグ
	private bool m_isDelete;

	// コルーチン実行用
	private IEnumerator m_coroutine;
	#endregion // variables
#region inner types

	// 移動パラメータクラス
	private class MoveParam
	{
		/// <summary>
		/// A keyframe for one sprite. Defaults are no offset, no rotation, unit scale and alpha 0.
		/// Message keyframes use only scale and alpha.
		/// </summary>
		public Vector3	pos		= Vector3.zero;
		public Vector3 	rot 	= Vector3.zero;
		public Vector3	scale 	= Vector3.one;
		public float 	alpha;
	}
#endregion // inner types

#region public methods

	//-------------------------------------------------------------------------
	// onAwake.
	//-------------------------------------------------------------------------
	public override void Awake()
	{
		base.Awake();

		// Every sprite starts invisible, so nothing shows before the coroutine writes the first
		// pose.
		m_sprtBlack.alpha = 0.0f;
		m_sprtMessage.alpha = 0.0f;
		m_sprtSwordLeft.alpha = 0.0f;
		m_sprtSwordRight.alpha = 0.0f;
		m_sprtSwordLeft2.alpha = 0.0f;
		m_sprtSwordRight2.alpha = 0.0f;
	}

	//-------------------------------------------------------------------------
	// ターンスタート演出が始まった後に実行するコールバック設定.
	//-------------------------------------------------------------------------
	public void SetCallBack(Action action)
	{
		// Writes the same field as SetCallback.
		m_callback = action;
	}

	#endregion // public methods
	#region static methods

	//-------------------------------------------------------------------------
	// ターンスタート演出生成.
	//-------------------------------------------------------------------------
	public static void StartCutIn(Action act)
	{
		// Each failure path calls act right away, so the caller's continuation still runs when no
		// cut-in appears.
		UnityEngine.Object obj = Resources.Load("UI/TurnStart/PlayerTurnStart2");
		if (obj == null) {
			ActionUtility.Call(act);
			return;
		}

		GameObject go = Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
		if (null == go) {
			ActionUtility.Call(act);
			return;
		}

		DungeonPlayerTurnStartComponent component = go.GetComponent<DungeonPlayerTurnStartComponent>();
		if (null == component) {
			ActionUtility.Call(act);
			return;
		}
		// The callback is stored before the sequence starts; the coroutine reads it only after the
		// last fade.
		component.SetCallback(act);
		component.StartEffect();
	}

	//-------------------------------------------------------------------------
	// onStart.
	//-------------------------------------------------------------------------
	public override void Start()
	{
	}

	//-------------------------------------------------------------------------
	// onUpdate.
	//-------------------------------------------------------------------------
	public override void Update()
	{
		// 削除
		if( m_isDelete == true ){
			// Destruction is deferred to Update after the coroutine sets the flag; the flag is
			// cleared so Destroy is requested only once.
			Destroy(this.gameObject);
			m_isDelete = false;
		}
	}
	#endregion // static methods

	#region private methods

	//-------------------------------------------------------------------------
	// ターンスタート演出が始まった後に実行するコールバック設定.
	//-------------------------------------------------------------------------
	public void SetCallback(Action callback)
	{
		m_callback = callback;
	}

	//-------------------------------------------------------------------------
	// ターンスタート演出開始
	//-------------------------------------------------------------------------
	public void StartEffect()
	{
		// Restarting stops any running sequence first, so only one coroutine animates the sprites.
		// The stopped one never reaches its callback.
		if (m_coroutine != null) {
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	//-------------------------------------------------------------------------
	// ターンスタート演出
	//-------------------------------------------------------------------------
	public IEnumerator _UpdateEffect()
	{
		// Turn-start events fire before anything is drawn.
		ActionUtility.Calls(EventManager.GetInstance().onPlayerTurnStart);

		// If the reported turn owner is neither player nor enemy, the sprite names from the prefab
		// stay as they are.
		var stateManager = GameManager.GetInstance().GetBattleStateManager();

		// どちらの演出を出すか
		if (stateManager.GetStartTurnEffect() == TURN_HAVE.TURN_HAVE_PLAYER) {
			// 味方のターンスタート演出を出す
			m_sprtSwordLeft.spriteName = "player_phase_deco";
			m_sprtSwordRight.spriteName = "player_phase_deco";
			m_sprtSwordLeft2.spriteName = "player_phase_deco";
			m_sprtSwordRight2.spriteName = "player_phase_deco";
			m_sprtMessage.spriteName = "player_phase";
		} else if (stateManager.GetStartTurnEffect() == TURN_HAVE.TURN_HAVE_ENEMY) {
			// 敵のターンスタート演出を出す
			m_sprtSwordLeft.spriteName = "enemy_phase_deco";
			m_sprtSwordRight.spriteName = "enemy_phase_deco";
			m_sprtSwordLeft2.spriteName = "enemy_phase_deco";
			m_sprtSwordRight2.spriteName = "enemy_phase_deco";
			m_sprtMessage.spriteName = "enemy_phase";
		}

		// 黒背景をフェードインさせる
		var black = EffectUtility.SmoothTimer((weight) =>
			{
				// At weight 1 the background reaches only alpha 0.5.
				m_sprtBlack.alpha = weight * 0.5f;
			}, 0.3f);
		while (black.MoveNext())
		{
			yield return null;
		}

		// 移動パラメータ
		var leftParam = new List<MoveParam>();
		var rightParam = new List<MoveParam>();
		var msgParam = new List<MoveParam>();

		// ここから移動させる
		{
			// Nine keyframes follow for the sweep. Each left sword pose is mirrored for the right
			// by _CopyReverse, and each pose has a message keyframe at unit scale whose alpha
			// rises in step from 0 to 1. The first two entries are identical, so the first 0.05 s
			// step holds the swords still at alpha 0.
			var param = new MoveParam();
			param.pos = new Vector3(-935.0f, 206.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, 55.0f);
			param.scale = new Vector3(0.9f, 0.9f, 1.0f);
			param.alpha = 0.0f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 0.0f;
			msgParam.Add(msg);
		}
		{
			var param = new MoveParam();
			param.pos = new Vector3(-935.0f, 206.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, 55.0f);
			param.scale = new Vector3(0.9f, 0.9f, 1.0f);
			param.alpha = 0.0f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 0.0f;
			msgParam.Add(msg);
		}
		{
			var param = new MoveParam();
			param.pos = new Vector3(-734.0f, 126.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, 28.0f);
			param.scale = new Vector3(0.95f, 0.95f, 1.0f);
			param.alpha = 0.2f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 0.2f;
			msgParam.Add(msg);
		}
		{
			var param = new MoveParam();
			param.pos = new Vector3(-530.0f, 28.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, 3.0f);
			param.scale = new Vector3(1.0f, 1.0f, 1.0f);
			param.alpha = 0.4f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 0.4f;
			msgParam.Add(msg);
		}
		{
			var param = new MoveParam();
			param.pos = new Vector3(-337.0f, 25.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, -15.0f);
			param.scale = new Vector3(1.0f, 1.0f, 1.0f);
			param.alpha = 0.6f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 0.6f;
			msgParam.Add(msg);
		}
		{
			var param = new MoveParam();
			param.pos = new Vector3(-147.0f, 7.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, -32.0f);
			param.scale = new Vector3(1.0f, 1.0f, 1.0f);
			param.alpha = 0.8f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 0.8f;
			msgParam.Add(msg);
		}
		{
			var param = new MoveParam();
			// After reaching x 54, the left sword swings back to 10 and then to -33 at full alpha,
			// a short overshoot and settle.
			param.pos = new Vector3(54.0f, 1.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, -50.0f);
			param.scale = new Vector3(1.05f, 1.05f, 1.0f);
			param.alpha = 1.0f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 1.0f;
			msgParam.Add(msg);
		}
		{
			var param = new MoveParam();
			param.pos = new Vector3(10.0f, -2.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, -47.5f);
			param.scale = new Vector3(1.05f, 1.05f, 1.0f);
			param.alpha = 1.0f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 1.0f;
			msgParam.Add(msg);
		}
		{
			var param = new MoveParam();
			param.pos = new Vector3(-33.0f, 0.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, -45.0f);
			param.scale = new Vector3(1.05f, 1.05f, 1.0f);
			param.alpha = 1.0f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 1.0f;
			msgParam.Add(msg);
		}

		// The first keyframe becomes the starting pose and is removed. Each pass tweens from the
		// previous keyframe to the next in 0.05 s, so the eight passes take about 0.4 s.
		var beforeLeft = leftParam[0];
		var beforeRight = rightParam[0];
		var beforeMsg = msgParam[0];
		leftParam.RemoveAt(0);
		rightParam.RemoveAt(0);
		msgParam.RemoveAt(0);

		// All three lists have the same length, so counting leftParam is enough.
		while (leftParam.Count > 0) {
			var left = leftParam[0];
			var right = rightParam[0];
			var msg = msgParam[0];

			var co = _UpdateTrans(beforeLeft, left, beforeRight, right, beforeMsg, msg, 0.05f);
			while (co.MoveNext())
			{
				yield return null;
			}
			beforeLeft = left;
			beforeRight = right;
			beforeMsg = msg;
			leftParam.RemoveAt(0);
			rightParam.RemoveAt(0);
			msgParam.RemoveAt(0);
		}

		// ここから爆散させる
		var start = m_sprtSwordLeft2.transform.localScale;
		var end = new Vector3(1.2f, 1.2f, 0.0f);

		black = EffectUtility.SmoothTimer((weight) =>
			{
				m_sprtSwordLeft2.transform.localScale = Vector3.Lerp(start, end, weight);
				m_sprtSwordLeft2.alpha = Mathf.Lerp(1.0f, 0.0f, weight);
				m_sprtSwordRight2.transform.localScale = Vector3.Lerp(start, end, weight);
				m_sprtSwordRight2.alpha = Mathf.Lerp(1.0f, 0.0f, weight);
			}, 0.2f);
		while (black.MoveNext())
		{
			yield return null;
		}

		// 静止
		yield return new WaitForSeconds(0.2f);

		// ここからフェードアウトさせる
		{
			// The lists are empty after the sweep, so these two keyframes make a single 0.3 s
			// step. The swords grow from 1.05 to 2.0 and fade to 0, and the message grows to 1.2
			// and fades out.
			var param = new MoveParam();
			param.pos = new Vector3(-33.0f, 0.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, -45.0f);
			param.scale = new Vector3(1.05f, 1.05f, 1.0f);
			param.alpha = 1.0f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.0f, 1.0f, 1.0f);
			msg.alpha = 1.0f;
			msgParam.Add(msg);
		}
		{
			var param = new MoveParam();
			param.pos = new Vector3(-33.0f, 0.0f, 0.0f);
			param.rot = new Vector3(0.0f, 0.0f, -45.0f);
			param.scale = new Vector3(2.0f, 2.0f, 1.0f);
			param.alpha = 0.0f;

			leftParam.Add(param);
			rightParam.Add(_CopyReverse(param));
		}
		{
			var msg = new MoveParam();
			msg.scale = new Vector3(1.2f, 1.2f, 1.0f);
			msg.alpha = 0.0f;
			msgParam.Add(msg);
		}

		// 黒背景をフェードアウトさせる
		black = EffectUtility.SmoothTimer((weight) =>
			{
				// Fades the background from 0.5 back down to 0.
				m_sprtBlack.alpha = (1.0f - weight) * 0.5f;
			}, 0.3f);

		beforeLeft = leftParam[0];
		beforeRight = rightParam[0];
		beforeMsg = msgParam[0];
		leftParam.RemoveAt(0);
		rightParam.RemoveAt(0);
		msgParam.RemoveAt(0);

		while (leftParam.Count > 0) {
			var left = leftParam[0];
			var right = rightParam[0];
			var msg = msgParam[0];

			var co = _UpdateTrans(beforeLeft, left, beforeRight, right, beforeMsg, msg, 0.3f);
			// Because || short-circuits, black advances only after co has finished, so the
			// background fade follows the sword fade. _UpdateTrans also writes the second pair, so
			// this step sets their scale and alpha from the keyframes again after the burst.
			while (co.MoveNext() || black.MoveNext())
			{
				yield return null;
			}
			beforeLeft = left;
			beforeRight = right;
			beforeMsg = msg;
			leftParam.RemoveAt(0);
			rightParam.RemoveAt(0);
			msgParam.RemoveAt(0);
		}

		// コールバック
		if (m_callback != null) {
			// The caller's continuation runs before the post-turn-start events are raised.
			ActionUtility.Call(m_callback);
		}

		ActionUtility.Calls(EventManager.GetInstance().onPostPlayerTurnStart);

		// Clearing m_coroutine marks the sequence as finished for StartEffect.
		m_isDelete = true;
		m_coroutine = null;
	}

	//-------------------------------------------------------------------------
	// 移動パラメータの左右反転
	//-------------------------------------------------------------------------
	private MoveParam _CopyReverse(MoveParam org)
	{
		// Mirrors across the vertical axis: x position and z rotation are negated, while scale and
		// alpha are copied. Pos (-935, 206) with rotation 55 becomes (935, 206) with rotation -55.
		var n = new MoveParam();
		n.pos = org.pos;
		n.pos.x *= -1.0f;
		n.rot = org.rot;
		n.rot.z *= -1.0f;
		n.scale = org.scale;
		n.alpha = org.alpha;
		return n;
	}

	//-------------------------------------------------------------------------
	// 指定時間かかって移動する
	//-------------------------------------------------------------------------
	private IEnumerator _UpdateTrans(
		MoveParam bl, MoveParam al,
		MoveParam br, MoveParam ar,
		MoveParam bm, MoveParam am,
		float duration = 1.0f)
	{
		// Progress val rises by deltaTime / duration each frame. A duration of zero or less starts
		// val at 1, so the loop body never runs and no pose is written.
		var val = duration <= 0.0f ? 1.0f : 0.0f;
		while (val < 1.0f)
		{
			// Vector3.Lerp and Mathf.Lerp clamp t, so an overshooting val lands exactly on the
			// target. At 60 fps with duration 0.05, val goes about 0.33, 0.67, 1.0, which is three
			// frames.
			val += Time.deltaTime / duration;

			m_sprtSwordLeft.transform.localPosition = Vector3.Lerp(bl.pos, al.pos, val);
			m_sprtSwordLeft.transform.localEulerAngles = Vector3.Lerp(bl.rot, al.rot, val);
			m_sprtSwordLeft.transform.localScale = Vector3.Lerp(bl.scale, al.scale, val);
			m_sprtSwordLeft.alpha = Mathf.Lerp(bl.alpha, al.alpha, val);
			m_sprtSwordRight.transform.localPosition = Vector3.Lerp(br.pos, ar.pos, val);
			m_sprtSwordRight.transform.localEulerAngles = Vector3.Lerp(br.rot, ar.rot, val);
			m_sprtSwordRight.transform.localScale = Vector3.Lerp(br.scale, ar.scale, val);
			m_sprtSwordRight.alpha = Mathf.Lerp(br.alpha, ar.alpha, val);

			// The second pair follows the same keyframes as the first, so the two pairs overlap
			// until the burst.
			m_sprtSwordLeft2.transform.localPosition = Vector3.Lerp(bl.pos, al.pos, val);
			m_sprtSwordLeft2.transform.localEulerAngles = Vector3.Lerp(bl.rot, al.rot, val);
			m_sprtSwordLeft2.transform.localScale = Vector3.Lerp(bl.scale, al.scale, val);
			m_sprtSwordLeft2.alpha = Mathf.Lerp(bl.alpha, al.alpha, val);
			m_sprtSwordRight2.transform.localPosition = Vector3.Lerp(br.pos, ar.pos, val);
			m_sprtSwordRight2.transform.localEulerAngles = Vector3.Lerp(br.rot, ar.rot, val);
			m_sprtSwordRight2.transform.localScale = Vector3.Lerp(br.scale, ar.scale, val);
			m_sprtSwordRight2.alpha = Mathf.Lerp(br.alpha, ar.alpha, val);

			// The message's position and rotation are never changed; only its scale and alpha are.
			m_sprtMessage.transform.localScale = Vector3.Lerp(bm.scale, am.scale, val);
			m_sprtMessage.alpha = Mathf.Lerp(bm.alpha, am.alpha, val);

			// The frame that reaches the target ends the tween without yielding again.
			if( val >= 1.0f ){
				break;
			}

			yield return null;
		}
	}

	#endregion // private methods
}
