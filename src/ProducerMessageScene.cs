/*
 * Shows the producer message by fading its prefab in over three seconds and back out over the same
 * time, then opens the opening-movie scene. Both phases are driven by the TweenAlpha finish
 * callback, and m_state tells them apart, so Update has nothing to do.
 */
using UnityEngine;
using System.Collections;

public class ProducerMessageScene : SceneCtrl
{
	private enum CHANGE_TYPE
	{
		MESSAGE_IN,
		MESSAGE_OUT
	}
	
	private GameObject           m_sceneObject   = null;
	/// <summary>
	/// MESSAGE_IN while fading in. It switches to MESSAGE_OUT when the reverse play starts.
	/// </summary>
	private CHANGE_TYPE          m_state;
	
	public ProducerMessageScene()
	{
	}
	
	public override IEnumerator Initialize()
	{
		// フレームワークが自己破綻しないように、0.6秒待機して
		// 正常にフレームが流れ始めてから処理をします。
		yield return new WaitForSeconds( 0.6f );
		
		m_sceneObject = ResourceUtility.InstantiatePrefab( "Scene/ProducerMessage/ProducerMessageScene", true );
		TweenAlpha tween = GameObjectUtility.SafeGetComponent<TweenAlpha>( m_sceneObject );
		tween.duration = 3.0f;
		tween.from     = 0.0f;
		tween.to       = 1.0f;
		EventDelegate.Set( tween.onFinished, onFinishTweenAlphaVisible );
		
		m_state = CHANGE_TYPE.MESSAGE_IN;
		
		yield return base.Initialize();
	}
	
	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	public override void Update()
	{
	}
	
	private void onFinishTweenAlphaVisible()
	{
		if ( m_state == CHANGE_TYPE.MESSAGE_IN )
		{
			
			TweenAlpha tween = GameObjectUtility.SafeGetComponent<TweenAlpha>( m_sceneObject );
			// Reverse play runs the same 3-second tween from 1 back to 0 and fires this callback
			// again, which then takes the else branch.
			tween.PlayReverse();
			m_state = CHANGE_TYPE.MESSAGE_OUT;
		}
		else
		{
			SceneChange();
		}
	}


	/// <summary>
	/// シーン遷移
	/// </summary>
	public void SceneChange()
	{
		OpeningMovieAttribute attr = new OpeningMovieAttribute();
		GameManager.GetInstance().GetSceneManager().GenerateScene( GameDefines.SCENE_TYPE.SCENE_TYPE_OPENING_MOVIE, attr, false );
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public override void Dispose()
	{
		Object.Destroy( m_sceneObject );
		
		base.Dispose ();
	}
}
