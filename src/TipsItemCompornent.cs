/*
 * Builds one tip page for the download carousel: CreateInstance instantiates the TipsListItem
 * prefab, and _Initialize fills its image, title and text from a TipsParam.
 */
using System;
using UnityEngine;

/// <summary>
/// Tipsリストアイテム
/// </summary>
public class TipsItemCompornent : BaseMonoBehaviour   {

	[SerializeField]
	private GameObject m_itemPanel;
	[SerializeField]
	private UILabel m_text;
	[SerializeField]
	private UILabel m_detail;
	[SerializeField]
	private UITexture m_texture;

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>Tipsリストアイテムコンポーネント</returns>
	public static TipsItemCompornent CreateInstance(TipsParam tipsParam)
	{
		var go = ResourceUtility.InstantiatePrefab("Scene/ResourceDownload/TipsListItem");
		TipsItemCompornent tipsItemCompornent = go.SafeGetComponent<TipsItemCompornent>();
		tipsItemCompornent._Initialize(tipsParam);
		return tipsItemCompornent;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="tipsParam">Tipsパラメータ</param>
	private void _Initialize(TipsParam tipsParam)
	{
		UnityEngine.Object mObject;
		// The image is looked up under Tips/ by the param's texture name. When nothing is found,
		// the texture stays as the prefab set it and only the two labels change.
		mObject = Resources.Load("Tips/" + tipsParam.texture);

		if (mObject != null)
		{
			Texture texture = (Texture)mObject;
			m_texture.mainTexture = texture;
		}

		m_text.text = tipsParam.title;
		m_detail.text = tipsParam.text;
	}

}
