using UnityEngine;

/// <summary>
/// 入力ブロック(画面全体を覆うコライダー)
/// Show で生成し、Destroy で破棄するまで下のUIへのタップを止める
/// </summary>
public class ThresholdComponent : MonoBehaviour
{
	// 画面全体を覆うサイズ(UIルートの座標系)
	private static readonly Vector3 COLLIDER_SIZE = new Vector3(2002, 1146, 0);

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="layerName">レイヤー名</param>
	/// <param name="depth">パネルの深度(大きいほど手前)</param>
	public static ThresholdComponent Show(string layerName, int depth)
	{
		GameObject obj = new GameObject("Threshold");
		obj.layer = LayerMask.NameToLayer(layerName);

		UIPanel panel = obj.AddComponent<UIPanel>();
		panel.depth = depth;

		BoxCollider collider = obj.AddComponent<BoxCollider>();
		collider.size = COLLIDER_SIZE;

		return obj.AddComponent<ThresholdComponent>();
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void Destroy()
	{
		Object.Destroy(gameObject);
	}
}
