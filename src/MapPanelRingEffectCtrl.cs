using UnityEngine;

/// <summary>
/// パネルのリング演出（スキル範囲に入ったマスを示す輪）
/// </summary>
public class MapPanelRingEffectCtrl : MonoBehaviour
{
	[SerializeField]
	protected GameObject m_ringObject = null;		// リングのオブジェクト

	/// <summary>
	/// リングを止める（非表示）
	/// </summary>
	public void StopRing()
	{
		if (m_ringObject != null)
		{
			m_ringObject.SetActive(false);
		}
	}
}
