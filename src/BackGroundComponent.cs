using UnityEngine;

public class BackGroundComponent : MonoBehaviour
{
	[SerializeField]
	UITexture	m_texture;

	// Use this for initialization
	public void Initialize()
	{
	}
	
	// Update is called once per frame
	public void Update()
	{
	}

	/// <summary>
	/// Resources.Load returns null for an unknown path, and the texture is then cleared.
	/// </summary>
	public void SetTexture(string path)
	{
		m_texture.mainTexture = Resources.Load(path) as Texture;
	}

	public void ClearTexture()
	{
		m_texture.mainTexture = null;
	}

	public void SetBlur(bool enabled)
	{
		// Expects a GaussianBlur component among the children.
		var blur = GetComponentInChildren<GaussianBlur>();
		blur.enabled = enabled;
	}
}
