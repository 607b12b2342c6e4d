/*
 * Finds the model's neck bone at a fixed child path and forces a fixed uniform scale on it.
 */
using UnityEngine;

public class HeroModelBoneComponent : BaseMonoBehaviour {
	#region 変数
	private Transform	m_neckTrans		= null;			//!< 首の座標
	#endregion

	#region メソッド
	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="heroId">ヒーローID</param>
	public void Initialize( int heroId ) {
		// 首の座標を取得
		m_neckTrans = transform.transform.FindChild( "Root/Spine/Neck" );
	}

	public override void LateUpdate() {
		// 首の座標を変更
		if( m_neckTrans != null ) {
			// Reapplied on every LateUpdate call, so any other scale written to the neck is
			// overwritten; nothing happens if the path was not found.
			m_neckTrans.localScale = new Vector3( 1.3333334f, 1.3333334f, 1.3333334f );
		}
	}
	#endregion
}
