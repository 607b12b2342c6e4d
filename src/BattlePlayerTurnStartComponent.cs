/*
 * Plays a turn-start cut-in for the battle: a dimmed backdrop, two mirrored pairs of sword sprites
 * that sweep in through keyframes, a phase message, and labels naming the current player.
 * StartCutIn loads and spawns the prefab, hands it the completion callback and starts the effect
 * coroutine; if any step on that path yields nothing, the callback runs at once instead. The
 * coroutine raises the turn-start event, styles sprites and labels from the battle state's current
 * player type, then runs a fade-in, a keyframed sweep, a scale-out of the second sword pair, a
 * short pause and a final fade. It then calls the callback and the post-turn-start event, and sets
 * a flag that Update reads to destroy the object on the next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EffectUtilitys;

/// <summary>
/// Turn Effect Manager.
/// </summary>
public class BattlePlayerTurnStartComponent : BaseMonoBehaviour
{
	#region SerializeField

	[UnityEngine.SerializeField] private UISprite	m_sprtSwordLeft		= null;			//! ソード左
	[UnityEngine.SerializeField] private UISprite	m_sprtSwordRight	= null;			//! ソード右
	[UnityEngine.SerializeField] private UISprite	m_sprtMessage		= null;			//! メッセージ
	[UnityEngine.SerializeField] private UISprite	m_sprtBlack			= null;			//! ブラック
	[UnityEngine.SerializeField] private UISprite	m_sprtSwordLeft2	= null;			//! ソード左2
	[UnityEngine.SerializeField] private UISprite	m_sprtSwordRight2	= null;			//! ソード右2

	[UnityEngine.SerializeField] private UILabel	m_lblPlayer			= null;			//! プレイヤー名
	[UnityEngine.SerializeField] private UILabel	m_lblUserName		= null;			//! ユーザー名

	#endregion

	/// <summary>
	/// コールバック
	/// </summary>
	private System.Action m_callback;

	/// <summary>
	/// 削除
	/// </summary>
	private	bool m_isDelete = false;

	/// <summary>
	/// コルチン
	/// </summary>
	private IEnumerator m_coroutine = null;

	/// <summary>
	/// Call.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// Every sprite starts fully transparent and both labels inactive, so nothing shows before
		// the coroutine runs; _UpdateEffect re-enables the labels and drives all the alphas from
		// here.
		m_sprtBlack.alpha = 0;
		m_sprtMessage.alpha = 0;
		m_sprtSwordLeft.alpha = 0;
		m_sprtSwordRight.alpha = 0;
		m_sprtSwordLeft2.alpha = 0;
		m_sprtSwordRight2.alpha = 0;
		m_lblPlayer.gameObject.SetActive(false);
		m_lblUserName.gameObject.SetActive(false);
	}

	/// <summary>
	/// Writes the same field as SetCallback, so whichever of the two is called last decides the
	/// completion action.
	/// </summary>
	public void SetCallBack( System.Action action )
	{
		m_callback = action;
	}

	public static void StartCutIn( System.Action act )
	{
		// The path is relative to a Resources folder; a missing asset gives null, and the callback
		// is then invoked directly so the caller's flow still continues with no cut-in shown.
		GameObject prefab = Resources.Load( "UI/TurnStart/PlayerTurnStart" ) as GameObject;
		if ( prefab == null ) {
			if ( act != null ) {
				act();
			}
			return;
		}

		GameObject go = Instantiate( prefab, Vector3.zero, Quaternion.identity ) as GameObject;
		if ( go == null ) {
			if ( act != null ) {
				act();
			}
			return;
		}

		// GetComponent on a GameObject looks only at that object, so the component must sit on the
		// prefab's root.
		BattlePlayerTurnStartComponent comp = go.GetComponent<BattlePlayerTurnStartComponent>();
		if ( comp == null ) {
			if ( act != null ) {
				act();
			}
			return;
		}

		// The callback is read only when the coroutine finishes, so it must be stored before that
		// point; setting it first keeps it in place.
		comp.SetCallback( act );
		comp.StartEffect();
	}

	/// <summary>
	/// Call.
	/// </summary>
	public override void Start()
	{
	}

	/// <summary>
	/// Call.
	/// </summary>
	public override void Update()
	{
		//! 削除
		if( m_isDelete ) {
			// Destruction happens here, one frame after the coroutine sets the flag, rather than
			// inside the coroutine; resetting the flag stops a second Destroy from being requested
			// before the object is gone.
			Destroy( gameObject );
			m_isDelete = false;
		}
	}

	/// <summary>
	/// 演出データを設定する.
	/// </summary>
	/// <param name="callback">演出終了後のコールバック</param>
	public void SetCallback( System.Action callback )
	{
		m_callback = callback;
	}

	/// <summary>
	/// エフェクトを始める.
	/// </summary>
	public void StartEffect()
	{
		// Stops any sequence already running so two coroutines never drive the same sprites; the
		// new iterator is kept in the field so a later call can stop it.
		if ( m_coroutine != null ) {
			StopCoroutine( m_coroutine );
			m_coroutine = null;
		}
		m_coroutine = _UpdateEffect();
		StartCoroutine( m_coroutine );
	}

	/// <summary>
	/// エフェクトの更新
	/// </summary>
	public IEnumerator _UpdateEffect()
	{
		// When started through StartEffect, this runs synchronously before the first yield, so
		// turn-start listeners fire before any sprite or label changes.
		ActionUtility.Calls( EventManager.GetInstance().onPlayerTurnStart );

		m_lblPlayer.gameObject.SetActive(true);
		m_lblUserName.gameObject.SetActive(true);


		BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
		// The player type picks the sprite set; any value other than the four player types falls
		// into the last branch.
		CharacterDefine.PLAYER_TYPE pt = stateManager.GetCurrentPlayerType();

		if ( pt == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1 ) {
			m_sprtSwordLeft.spriteName = "1p_phase_deco";
			m_sprtSwordRight.spriteName = "1p_phase_deco";
			m_sprtSwordLeft2.spriteName = "1p_phase_deco";
			m_sprtSwordRight2.spriteName = "1p_phase_deco";
			m_sprtMessage.spriteName = "1P_phase";

		} else if ( pt == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2 ) {
			m_sprtSwordLeft.spriteName = "2p_phase_deco";
			m_sprtSwordRight.spriteName = "2p_phase_deco";
			m_sprtSwordLeft2.spriteName = "2p_phase_deco";
			m_sprtSwordRight2.spriteName = "2p_phase_deco";
			m_sprtMessage.spriteName = "2P_phase";

		} else if ( pt == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3 ) {
			m_sprtSwordLeft.spriteName = "3p_phase_deco";
			m_sprtSwordRight.spriteName = "3p_phase_deco";
			m_sprtSwordLeft2.spriteName = "3p_phase_deco";
			m_sprtSwordRight2.spriteName = "3p_phase_deco";
			m_sprtMessage.spriteName = "3P_phase";

		} else if ( pt == CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4 ) {
			m_sprtSwordLeft.spriteName = "4p_phase_deco";
			m_sprtSwordRight.spriteName = "4p_phase_deco";
			m_sprtSwordLeft2.spriteName = "4p_phase_deco";
			m_sprtSwordRight2.spriteName = "4p_phase_deco";
			m_sprtMessage.spriteName = "4P_phase";

		} else {
			// Only the first sword pair and the message are renamed in this branch; the second
			// pair keeps its current sprite name.
			m_sprtSwordLeft.spriteName = "enemy_phase_deco";
			m_sprtSwordRight.spriteName = "enemy_phase_deco";
			m_sprtMessage.spriteName = "enemy_phase";
		}

		// For types outside the four players, _PlayerColor gives red and _PlayerName gives "1", so
		// the label reads "1P".
		m_lblPlayer.color		= _PlayerColor( pt );
		m_lblPlayer.text		= _PlayerName( pt ) + "P";

		m_lblUserName.color		= _PlayerColor( pt );
		// The user name is looked up in the battle data with the same player type that chose the
		// sprites.
		m_lblUserName.text		= GameManager.GetInstance().GetGameDataManager().GetBattleData().GetUserName( pt );

		// 黒
		IEnumerator black = EffectUtility.SmoothTimer( (float weight) => {
			// Scales the timer's weight by 0.5, so the overlay ends at half opacity when the
			// weight reaches 1; the loop below steps the inner iterator once per frame inside this
			// coroutine.
			m_sprtBlack.alpha = weight * 0.50f;
			// alpha
		}, 0.3f );
		while ( black.MoveNext() ) yield return null;

		// Three parallel keyframe lists: index i of each holds the pose for the same moment, and
		// they must stay the same length because the loops read and remove index 0 from all three
		// together.
		List<MoveParam> leftParam  = new List<MoveParam>();
		List<MoveParam> rightParam = new List<MoveParam>();
		List<MoveParam> msgParam   = new List<MoveParam>();
		{ // パラメーターセット
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( -935, 206, 0 );
			param.rot		= new Vector3( 0, 0, 55 );
			param.scale		= new Vector3( 0.9f, 0.9f, 1 );
			param.alpha		= 0;
			leftParam.Add( param );
			// The right sword gets a mirrored copy of each left keyframe, so the two sweep in
			// symmetrically.
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 0;
			msgParam.Add( msg );
		}
		{
			// This keyframe equals the first, so the first 0.05-second step holds the swords still
			// off to the side at alpha 0.
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( -935, 206, 0 );
			param.rot		= new Vector3( 0, 0, 55 );
			param.scale		= new Vector3( 0.9f, 0.9f, 1 );
			param.alpha		= 0;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 0;
			msgParam.Add( msg );
		}
		{
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( -734, 126, 0 );
			param.rot		= new Vector3( 0, 0, 28 );
			param.scale		= new Vector3( 0.95f, 0.95f, 1 );
			param.alpha		= 0.2f;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 0.2f;
			msgParam.Add( msg );
		}
		{
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( -530, 28, 0 );
			param.rot		= new Vector3( 0, 0,  3 );
			param.scale		= new Vector3( 1, 1, 1 );
			param.alpha		= 0.4f;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 0.4f;
			msgParam.Add( msg );
		}
		{
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( -337, 25, 0 );
			param.rot		= new Vector3( 0, 0, -15 );
			param.scale		= new Vector3( 1, 1, 1 );
			param.alpha		= 0.6f;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 0.6f;
			msgParam.Add( msg );
		}
		{
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( -147, 7, 0 );
			param.rot		= new Vector3( 0, 0, -32 );
			param.scale		= new Vector3( 1, 1, 1 );
			param.alpha		= 0.8f;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 0.8f;
			msgParam.Add( msg );
		}
		{
			MoveParam param = new MoveParam();
			// The last three keyframes overshoot and settle: x goes 54, 10, -33 while the rotation
			// eases -50, -47.5, -45, giving a small bounce at the end.
			param.pos		= new Vector3( 54, 1, 0 );
			param.rot		= new Vector3( 0, 0, -50 );
			param.scale		= new Vector3( 1.05f, 1.05f, 1 );
			param.alpha		= 1.0f;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 1.0f;
			msgParam.Add( msg );
		}
		{
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( 10, -2, 0 );
			param.rot		= new Vector3( 0, 0, -47.5f );
			param.scale		= new Vector3( 1.05f, 1.05f, 1 );
			param.alpha		= 1.0f;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 1.0f;
			msgParam.Add( msg );
		}
		{
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( -33, 0, 0 );
			param.rot		= new Vector3( 0, 0, -45 );
			param.scale		= new Vector3( 1.05f, 1.05f, 1 );
			param.alpha		= 1.0f;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 1.0f;
			msgParam.Add( msg );
		}

		// The first keyframe becomes the starting pose and is removed, so nine keyframes give
		// eight transitions; at 0.05 seconds each the sweep lasts about 0.4 seconds.
		MoveParam beforeLeft = leftParam[0];
		MoveParam beforeRight = rightParam[0];
		MoveParam beforeMsg = msgParam[0];

		leftParam.RemoveAt( 0 );
		rightParam.RemoveAt( 0 );
		msgParam.RemoveAt( 0 );

		while ( leftParam.Count > 0 ) {
			MoveParam left = leftParam[0];
			MoveParam right = rightParam[0];
			MoveParam msg   = msgParam[0];

			// Each step is driven frame by frame inside this coroutine; the previous target
			// becomes the next start, so the poses chain without jumps.
			IEnumerator co = _UpdateTrans( beforeLeft, left, beforeRight, right, beforeMsg, msg, 0.05f );
			while ( co.MoveNext() ) yield return null;

			beforeLeft = left;
			beforeRight = right;
			beforeMsg = msg;

			leftParam.RemoveAt( 0 );
			rightParam.RemoveAt( 0 );
			msgParam.RemoveAt( 0 );
		}


		// 拡大しながらフェードアウト
		Vector3 start = m_sprtSwordLeft2.transform.localScale;
		// The start scale is read from the left second sword and reused for the right one, so both
		// grow from the same size to 1.2 while fading out over 0.2 seconds.
		Vector3 end = new Vector3(1.2f, 1.2f, 0f);
		black = EffectUtility.SmoothTimer( (float weight) => {
			m_sprtSwordLeft2.transform.localScale = Vector3.Lerp(start, end, weight);
			m_sprtSwordLeft2.alpha = Mathf.Lerp(1.0f, 0, weight);
			
			m_sprtSwordRight2.transform.localScale = Vector3.Lerp(start, end, weight);
			m_sprtSwordRight2.alpha = Mathf.Lerp(1.0f, 0, weight);
			// alpha
		}, 0.2f );
		while ( black.MoveNext() ) yield return null;

		// 少し停止する
		yield return new WaitForSeconds( 0.2f );


		// 停止位置で拡大しながら消える
		{
			// The lists are empty after the sweep and are reused; these two keyframes give one
			// transition from the resting pose at full alpha to double scale at alpha 0, while the
			// message grows to 1.2 and fades.
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( -33, 0, 0 );
			param.rot		= new Vector3( 0, 0, -45 );
			param.scale		= new Vector3( 1.05f, 1.05f, 1 );
			param.alpha		= 1;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1, 1, 1 );
			msg.alpha		= 1;
			msgParam.Add( msg );
		}
		{
			MoveParam param = new MoveParam();
			param.pos		= new Vector3( -33, 0, 0 );
			param.rot		= new Vector3( 0, 0, -45 );
			param.scale		= new Vector3( 2.0f, 2.0f, 1 );
			param.alpha		= 0;
			leftParam.Add( param );
			rightParam.Add( _CopyReverse( param ) );

			MoveParam msg = new MoveParam();
			msg.scale		= new Vector3( 1.2f, 1.2f, 1 );
			msg.alpha		= 0;
			msgParam.Add( msg );
		}

		// 黒
		black = EffectUtility.SmoothTimer( (float weight) => {
			// The reverse of the fade-in: the overlay falls from half opacity towards 0 as the
			// weight rises.
			m_sprtBlack.alpha = (1 - weight) * 0.50f;
			// alpha
		}, 0.3f );


		beforeLeft = leftParam[0];
		beforeRight = rightParam[0];
		beforeMsg = msgParam[0];

		leftParam.RemoveAt( 0 );
		rightParam.RemoveAt( 0 );
		msgParam.RemoveAt( 0 );

		while ( leftParam.Count > 0 ) {
			MoveParam left = leftParam[0];
			MoveParam right = rightParam[0];
			MoveParam msg   = msgParam[0];

			// Because || short-circuits, black advances only once co is exhausted, so the backdrop
			// fade plays after the 0.3-second sword step rather than alongside it; this step also
			// drives the second sword pair again, from alpha 1 down to 0.
			IEnumerator co = _UpdateTrans( beforeLeft, left, beforeRight, right, beforeMsg, msg, 0.3f );
			while ( co.MoveNext() || black.MoveNext() ) yield return null;

			beforeLeft = left;
			beforeRight = right;
			beforeMsg = msg;

			leftParam.RemoveAt( 0 );
			rightParam.RemoveAt( 0 );
			msgParam.RemoveAt( 0 );
		}

		// The completion callback runs before the post-turn-start event is raised.
		if ( m_callback != null ) {
			m_callback();
		}

		ActionUtility.Calls( EventManager.GetInstance().onPostPlayerTurnStart );

		// 削除
		m_isDelete = true;
		// With the field cleared, a later StartEffect has nothing to stop; the flag set just above
		// lets Update destroy the object on the next frame.
		m_coroutine = null;
	}

	/// <summary>
	/// プレイヤーカラー.
	/// </summary>
	Color _PlayerColor( CharacterDefine.PLAYER_TYPE playerType )
	{
		// Red is the default, so any type outside the four players is shown in the first player's
		// colour.
		Color result = Color.red;

		switch ( playerType ) {
		  case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			result = Color.red;
			break;

		  case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
			result = new Color( 0.99f, 0.89f, 0.09f );
			break;

		  case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			result = new Color( 0.39f, 0.99f, 0.21f );
			break;

		  case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
			result = new Color( 0.89f, 0.37f, 0.99f );
			break;
		}

		return result;
	}

	/// <summary>
	/// プレイヤー番号.
	/// </summary>
	string _PlayerName( CharacterDefine.PLAYER_TYPE playerType )
	{
		// "1" is the default, so a type outside the four players is labelled as the first player.
		string result = "1";

		switch ( playerType ) {
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			result = "1";
			break;
			
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
			result = "2";
			break;
			
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			result = "3";
			break;
			
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
			result = "4";
			break;
		}
		
		return result;
	}

	/// <summary>
	/// 反転したパラメーター
	/// </summary>
	private MoveParam _CopyReverse( MoveParam org )
	{
		// Mirrors a pose across the vertical axis: x position and z rotation are negated, the rest
		// copied, e.g. pos (-935, 206) with rot 55 becomes (935, 206) with rot -55; a new object
		// is returned so the left keyframe is left unchanged.
		MoveParam result = new MoveParam();

		result.pos = org.pos;
		result.pos.x *= -1;

		result.rot = org.rot;
		result.rot.z *= -1;

		result.scale = org.scale;
		result.alpha = org.alpha;

		return result;
	}

	/// <summary>
	/// エフェクトの更新
	/// </summary>
	private IEnumerator _UpdateTrans( MoveParam bl, MoveParam al, MoveParam br, MoveParam ar, MoveParam bm, MoveParam am, float duration = 1.0f )
	{
		// A positive duration starts the weight at 0; a zero or negative duration starts it at 1,
		// so the loop body is skipped and no values are written.
		float fWeight = 0 >= duration ? 1.0f : 0.0f;
		while ( fWeight < 1.0f ) {
			// タイマー設定
			fWeight += Time.deltaTime / duration;

			// The weight can pass 1 on the last frame, and Unity's Lerp clamps t to [0, 1], so the
			// final frame lands exactly on the target; e.g. at 60 fps a 0.05-second step takes
			// weights of about 0.33, 0.67 and 1.0, three frames.
			m_sprtSwordLeft.transform.localPosition = Vector3.Lerp( bl.pos, al.pos, fWeight ); 
			m_sprtSwordLeft.transform.localEulerAngles = Vector3.Lerp( bl.rot, al.rot, fWeight );
			m_sprtSwordLeft.transform.localScale = Vector3.Lerp( bl.scale, al.scale, fWeight );
			m_sprtSwordLeft.alpha = Mathf.Lerp( bl.alpha, al.alpha, fWeight );

			m_sprtSwordRight.transform.localPosition = Vector3.Lerp( br.pos, ar.pos, fWeight );
			m_sprtSwordRight.transform.localEulerAngles = Vector3.Lerp( br.rot, ar.rot, fWeight );
			m_sprtSwordRight.transform.localScale = Vector3.Lerp( br.scale, ar.scale, fWeight );
			m_sprtSwordRight.alpha = Mathf.Lerp( br.alpha, ar.alpha, fWeight );

			// The second sword pair follows exactly the same keyframes as the first pair.
			m_sprtSwordLeft2.transform.localPosition = Vector3.Lerp( bl.pos, al.pos, fWeight ); 
			m_sprtSwordLeft2.transform.localEulerAngles = Vector3.Lerp( bl.rot, al.rot, fWeight );
			m_sprtSwordLeft2.transform.localScale = Vector3.Lerp( bl.scale, al.scale, fWeight );
			m_sprtSwordLeft2.alpha = Mathf.Lerp( bl.alpha, al.alpha, fWeight );

			m_sprtSwordRight2.transform.localPosition = Vector3.Lerp( br.pos, ar.pos, fWeight );
			m_sprtSwordRight2.transform.localEulerAngles = Vector3.Lerp( br.rot, ar.rot, fWeight );
			m_sprtSwordRight2.transform.localScale = Vector3.Lerp( br.scale, ar.scale, fWeight );
			m_sprtSwordRight2.alpha = Mathf.Lerp( br.alpha, ar.alpha, fWeight );

			// Only scale and alpha of the message are animated; the pos and rot of its keyframes
			// are never read.
			m_sprtMessage.transform.localScale = Vector3.Lerp( bm.scale, am.scale, fWeight );
			m_sprtMessage.alpha = Mathf.Lerp( bm.alpha, am.alpha, fWeight );

			// Leaves right after writing the final pose, so the step ends without yielding an
			// extra frame.
			if ( fWeight >= 1.0f ) {
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Holds one keyframe pose; the defaults give zero position and rotation, unit scale and alpha
	/// 0, and the message keyframes rely on them since they set only scale and alpha.
	/// </summary>
	private class MoveParam
	{
		public Vector3 pos = Vector3.zero;
		public Vector3 rot = Vector3.zero;
		public Vector3 scale = Vector3.one;
		public float alpha = 0;
	}

}
