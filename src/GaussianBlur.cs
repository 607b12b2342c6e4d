using UnityEngine;

/// <summary>
/// 背景のぼかし（カメラの画像効果）。enabled で掛け外しする
/// </summary>
public class GaussianBlur : MonoBehaviour
{
}
