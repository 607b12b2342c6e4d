/*
 * Instantiates the PromotionVideo resource at the origin and adds and initializes a
 * PromotionVideoComponent on it before base initialization. Update does nothing, so playback is
 * left to that component.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// PV動画を再生するデモシーン
/// </summary>
public class PromotionVideoScene : SceneCtrl {

	private GameObject	m_promotionVideoObject	= null;
	
	private float		m_floatCount			= 0.0f;
	
	public PromotionVideoScene():base(){
	}
	
	public override IEnumerator Initialize() {
		m_promotionVideoObject = Object.Instantiate( Resources.Load("PromotionVideo"), Vector3.zero, Quaternion.identity ) as GameObject;
		if( m_promotionVideoObject != null )
		{
			PromotionVideoComponent	promotionVideoComponent	= m_promotionVideoObject.AddComponent<PromotionVideoComponent>();
			promotionVideoComponent.Initialize();
		}
		yield return base.Initialize();
	}
	
	public override void Update(){
	}
}
