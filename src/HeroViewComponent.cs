/*
 * Shows a hero model with its own camera, running one scripted presentation at a time as a
 * coroutine. PlayGoUp and PlayWalk each stop any running sequence and start a new one. That
 * sequence rebuilds the model through _CreateModel, positions the camera and root, sets the face
 * and animation, and plays an idle. OnDestroy handles teardown and also discards the previous
 * model when a new one is built.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ヒーローの表示
/// </summary>
public class HeroViewComponent : MonoBehaviour {
	[SerializeField] private Camera m_camera = null;
	/// <summary>
	/// NaN marks that the camera's original depth has not been captured yet.
	/// </summary>
	private float m_cameraBaseDepth = float.NaN;	//!< カメラの初期深度

	private GameObject	m_root			= null;			//!< 描画用ルートオブジェクト
	private HeroModel	m_heroModel		= null;			// ヒーローモデル
	private IEnumerator m_coroutine		= null;			//!< コルーチン情報

	#region メソッド
	/// <summary>
	/// 破棄
	/// </summary>
	private void OnDestroy() {
		// モデル情報を破棄
		if( m_heroModel != null ) {
			m_heroModel.Destroy();
		}
		// ルートを破棄
		if( m_root != null ) {
			Destroy( m_root );
			m_root = null;
		}

		// Frees assets no longer referenced once the model is gone; this also runs when
		// _CreateModel reuses this method to swap models.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// ゴーアップ
	/// </summary>
	/// <param name="heroId">ヒーローID</param>
	public void PlayGoUp( int heroId,string animName ) {
		if( m_coroutine != null ) {
			// Stops a sequence still in progress so two coroutines do not drive the same root and
			// camera at once.
			StopCoroutine( m_coroutine );
			m_coroutine = null;
		}

		m_coroutine = _UpdateGoUp( heroId,animName );
		StartCoroutine( m_coroutine );
	}

	/// <summary>
	/// ウォーク
	/// </summary>
	/// <param name="heroId">ヒーローID</param>
	public void PlayWalk( int heroId,string animName,System.Action callback ) {
		if( m_coroutine != null ) {
			StopCoroutine( m_coroutine );
			m_coroutine = null;
		}

		m_coroutine = _UpdateWalk( heroId,animName,callback );
		StartCoroutine( m_coroutine );
	}
	#endregion

	#region プライベートメソッド
	/// <summary>
	/// ゴーアップ更新
	/// </summary>
	/// <param name="heroId">ヒーローID</param>
	private IEnumerator _UpdateGoUp( int heroId,string animName ) {
		// モデル生成
		_CreateModel( heroId );

		// モデルの生成完了待ち
		while( m_heroModel == null ) {
			yield return null;
		}

		// カメラ調整
		float	orthographicSizeMax	= 1.2f;
		m_camera.orthographicSize		= orthographicSizeMax;
		_SetCameraPosition( new Vector3( -1.5f,1.3f,0.0f ) );

		// 表示位置調整
		m_root.transform.localPosition = Vector3.down;
		yield return null;

		// 表情設定
		m_heroModel.ChangeFace( new Vector2( 0.5f,0.0f ) );
		yield return null;

		_SetAnimToAssetBundle( animName,"MenuIdle" );

		// ゴーアップ
		TweenPosition	goUpEffect	= TweenPosition.Begin( m_root,0.7f,Vector3.zero );
		// The root starts one unit below the origin, and NGUI's TweenPosition slides it up to the
		// origin over 0.7 seconds; the coroutine does not wait for the tween before starting the
		// idle.
		goUpEffect.method			= UITweener.Method.EaseInOut;
		yield return null;

		// 待機
		_PlayAnim( "MenuIdle" );

		// Cleared at the end so a later Play call finds no running sequence to stop.
		m_coroutine = null;
	}

	/// <summary>
	/// ウォーク更新
	/// </summary>
	/// <param name="heroId">ヒーローID</param>
	private IEnumerator _UpdateWalk( int heroId,string animName,System.Action callback ) {
		// モデル生成
		_CreateModel( heroId );

		// モデルの生成完了待ち
		while( m_heroModel == null ) {
			yield return null;
		}

		// カメラ調整
		float	orthographicSizeMax	= 1.2f;
		float	orthographicSizeMin	= 0.3f;
		m_camera.orthographicSize		= orthographicSizeMax;
		_SetCameraPosition( new Vector3( 0.0f,0.6f,0.0f ) );
		Vector3	pos			= new Vector3( 2.6f,0.0f,0.0f );
		Vector3	ang			= new Vector3( 0.0f,90.0f,0.0f );
		// Places the hero 2.6 units to the side, turned 90 degrees about Y, so it can be moved in
		// toward the origin.
		m_root.transform.localPosition	= pos;
		m_root.transform.localEulerAngles	= ang;
		yield return null;

		// 表情設定
		m_heroModel.ChangeFace( new Vector2( 0.5f,0.0f ) );
		yield return null;

		_SetAnimToPrefab( animName,"Idle" );
		yield return null;

		// 待機
		_PlayAnim( "Idle" );

		yield return new WaitForSeconds( 2.0f );

		// カメラ寄り
		// 移動
		System.Collections.IEnumerator co = null;
		co = EffectUtilitys.EffectUtility.SmoothTimer( delegate( float val ){
			m_root.transform.localPosition	= Vector3.Lerp( pos,Vector3.zero,val );
		},3.0f );
		// Steps the timer enumerator once per frame inside this coroutine, so the next stage waits
		// until the timer built with 3.0 finishes; the position is then set to exactly zero in
		// case the last step fell short.
		while( co.MoveNext() ){
			yield return null;
		}
		m_root.transform.localPosition	= Vector3.zero;

		// 回転
		co = EffectUtilitys.EffectUtility.SmoothTimer( delegate( float val ){
			m_root.transform.localEulerAngles = Vector3.Lerp( ang,Vector3.zero,val );
		},0.3f );
		while( co.MoveNext() ){
			yield return null;
		}
		m_root.transform.localEulerAngles = Vector3.zero;

		// After the turn, the Idle override is swapped to an asset-bundle clip under the same name
		// before it is played again.
		_SetAnimToAssetBundle( "anm0090301","Idle" );
		yield return null;

		// 待機
		_PlayAnim( "Idle" );
		yield return new WaitForSeconds( 0.2f );

		// カメラ寄る
		co = EffectUtilitys.EffectUtility.SmoothTimer( delegate( float val ){
			// Zooms in by shrinking the orthographic size from 1.2 to 0.3; the final size is then
			// set exactly.
			m_camera.orthographicSize = Mathf.Lerp( orthographicSizeMax,orthographicSizeMin,val );
		},0.3f );
		while( co.MoveNext() ){
			yield return null;
		}
		m_camera.orthographicSize = orthographicSizeMin;
		yield return new WaitForSeconds( 0.2f );

		// Cleared before the callback runs, so a callback that starts another sequence does not
		// stop this one as if it were still running.
		m_coroutine = null;

		if( callback != null ) {
			callback();
		}
	}

	/// <summary>
	/// ヒーローモデル生成.
	/// </summary>
	/// <param name="heroId">ヒーローID</param>
	private void _CreateModel( int heroId ) {
		// 現在のモデルを破棄
		if( m_root != null ) {
			// Reuses the teardown to destroy the previous model and root before a new one is
			// built.
			OnDestroy();
		}

		// ヒーローモデルを生成
		m_root = new GameObject( "HeroModel" );
		m_root.transform.parent = transform;
		m_heroModel = m_root.AddComponent< HeroModel >();

		HeroModelInfo instanceInitParam = new HeroModelInfo();
		instanceInitParam.heroId = heroId;
		// Only heroId is set on the info; the other HeroModelInfo fields keep their defaults.
		m_heroModel.Initialize( instanceInitParam,false,null,"Character" );

		m_root.transform.localRotation	= Quaternion.identity;

		m_root.transform.localPosition	= new Vector3( 0.0f,0.0f,0.0f );

		// キャラクターレイヤーに設定
		m_root.gameObject.layer = LayerMask.NameToLayer( "Character" );
	}

	public void _SetAnimToAssetBundle( string animName,string name ) {
		if( m_heroModel != null ) {
			m_heroModel.SetOverrideAnimToAssetBundle( animName,name );
		}
	}

	public void _SetAnimToPrefab( string animName,string name ) {
		if( m_heroModel != null ) {
			m_heroModel.SetOverrideAnimToPrefab( animName,name );
		}
	}

	public void _SetCameraPosition( Vector3 pos ) {
		if( m_camera != null ) {
			m_camera.transform.localPosition = pos;
			// Depth is set one above the camera's original depth, however many times this is called.
			if( float.IsNaN( m_cameraBaseDepth ) ) {
				m_cameraBaseDepth = m_camera.depth;
			}
			m_camera.depth = m_cameraBaseDepth + 1.0f;
		}
	}

	public void _PlayAnim( string animName ) {
		if( m_heroModel != null ) {
			m_heroModel.PlayAnime( animName );
		}
	}
	#endregion
}
