/*
 * Polls Unity touch input once per frame into parallel per-finger lists of type, delta and
 * position. With no touches, it uses the left mouse button instead. It then derives a pinch from
 * the first two positions. The getters only read this snapshot, so values stay the same until
 * Update runs again. Out-of-range indices give None or zero. The last mouse position and pinch
 * distance carry over between frames in static fields.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @class FsInput
 * @brief タッチ入力です。GameManager.Updateが毎フレームUpdateを呼び、そのフレームの状態を保持します。
 *        タッチがないとき(エディタ・PC)はマウスの左ボタンを指0のタッチとして扱います。
 **/
public static class FsInput
{
	// タッチ開始の別名(呼び出し側の書き方に合わせたもの)。値は global::TouchType.Press
	public static class TouchType
	{
		/// <summary>
		/// These nested aliases hide the global TouchType inside FsInput, which is why global::
		/// qualifies it throughout.
		/// </summary>
		public const global::TouchType Began = global::TouchType.Press;
	}
	public static class TouchInfo
	{
		public const global::TouchType Began = global::TouchType.Press;
	}
	public static class TouchState
	{
		public const global::TouchType BEGIN = global::TouchType.Press;
	}

	/// <summary>
	/// All three lists are cleared and filled together, so index i refers to the same finger in
	/// each.
	/// </summary>
	private static List<global::TouchType> m_touchTypes = new List<global::TouchType>();
	private static List<Vector2> m_deltaPositions = new List<Vector2>();
	private static List<Vector2> m_positions = new List<Vector2>();

	private static Vector2 m_prevMousePosition = Vector2.zero;
	private static bool m_isPinched = false;
	private static float m_pinchDistance = 0.0f;
	private static float m_pinchDeltaDistance = 0.0f;

	// 2本指でタッチしているか
	public static bool IsPinched
	{
		get { return m_isPinched; }
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   入力状態の更新(1フレームに1回)
	 */
	//--------------------------------------------------------------------------
	public static void Update()
	{
		m_touchTypes.Clear();
		m_deltaPositions.Clear();
		m_positions.Clear();

		if( Input.touchCount > 0 )
		{
			for( int i = 0; i < Input.touchCount; i++ )
			{
				Touch touch = Input.GetTouch( i );
				// TouchTypeの値はTouchPhase(Began,Moved,Stationary,Ended,Canceled)の順
				m_touchTypes.Add( (global::TouchType)touch.phase );
				m_deltaPositions.Add( touch.deltaPosition );
				m_positions.Add( touch.position );
			}
		}
		else
		{
			_UpdateMouse();
		}

		_UpdatePinch();
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   指(index番目)のタッチの種類。タッチしていなければNone
	 */
	//--------------------------------------------------------------------------
	public static global::TouchType GetTouch( int index )
	{
		if( index < 0 || index >= m_touchTypes.Count )return global::TouchType.None;
		return m_touchTypes[index];
	}

	// 前のフレームからの移動量
	public static Vector2 GetDeltaPosition( int index )
	{
		if( index < 0 || index >= m_deltaPositions.Count )return Vector2.zero;
		return m_deltaPositions[index];
	}

	// 2本指の間の距離の前のフレームからの変化(広げると正)
	public static float GetPinchDeltaDistance()
	{
		return m_pinchDeltaDistance;
	}

	private static void _UpdateMouse()
	{
		Vector2 position = new Vector2( Input.mousePosition.x, Input.mousePosition.y );
		// The last mouse position is updated every frame, even with no button held, so a drag's
		// first delta is not a jump from an old spot. The press frame reports zero delta anyway.
		Vector2 delta = position - m_prevMousePosition;
		m_prevMousePosition = position;

		global::TouchType type = global::TouchType.None;
		if( Input.GetMouseButtonDown( 0 ) )
		{
			type = global::TouchType.Press;
			delta = Vector2.zero;
		}
		else if( Input.GetMouseButtonUp( 0 ) )
		{
			type = global::TouchType.Ended;
		}
		else if( Input.GetMouseButton( 0 ) )
		{
			type = ( delta.x != 0.0f || delta.y != 0.0f ) ? global::TouchType.Move : global::TouchType.Stationary;
		}

		// With no button activity nothing is added, so GetTouch(0) returns None and
		// GetDeltaPosition(0) returns zero.
		if( type == global::TouchType.None )return;
		m_touchTypes.Add( type );
		m_deltaPositions.Add( delta );
		m_positions.Add( position );
	}

	private static void _UpdatePinch()
	{
		// Fewer than two points resets pinch state, so the next two-finger frame starts fresh with
		// a zero delta.
		if( m_positions.Count < 2 )
		{
			m_isPinched = false;
			m_pinchDistance = 0.0f;
			m_pinchDeltaDistance = 0.0f;
			return;
		}

		// Example: fingers 100 px apart last frame and 120 px apart now give a delta of +20.
		float distance = ( m_positions[0] - m_positions[1] ).magnitude;
		// ピンチの始まりのフレームは変化なし
		m_pinchDeltaDistance = m_isPinched ? distance - m_pinchDistance : 0.0f;
		m_pinchDistance = distance;
		m_isPinched = true;
	}
}

/**
 * @class FsTouchType
 * @brief タッチの種類の別名です。
 **/
public static class FsTouchType
{
	public const TouchType Began = TouchType.Press;
}
