/*
 * Builds two meshes for a radar chart in 0 to 1 local space. The filled polygon has its vertices
 * on evenly spaced axes at distances set by per-axis volumes, and the outline is a thin band along
 * the same polygon. Callers set values with SetVolume and then call CreateRadarChart, which reuses
 * or creates the meshes and materials. It fills each mesh in turn through one shared VertexHelper
 * and gives each a 1x1 texture of its color. OnDestroy destroys both materials and clears the
 * meshes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RadarChartHelper : MonoBehaviour
{
	const float RADIUS = 0.5f;

	[SerializeField]
	private float[] m_volumes = null;

	/// <summary>
	/// Number of axes; the meshes read volumes 0 through count - 1.
	/// </summary>
	[SerializeField]
	private int m_verticesCount = 5;

	[SerializeField]
	private float m_maxVolume = 1.0f;

	[SerializeField]
	private Color m_color = Color.white;

	[SerializeField]
	private Color m_color2 = Color.white;

	[SerializeField]
	private MeshFilter m_meshFilter = null;

	[SerializeField]
	private MeshRenderer m_meshRenderer = null;

	[SerializeField]
	private MeshFilter m_frameMeshFilter = null;

	[SerializeField]
	private MeshRenderer m_frameMeshRenderer;

	private Material m_material;
	private Material m_material2;
	/// <summary>
	/// One helper serves both meshes. Each build clears it, so a mesh must be filled from it before
	/// the next build starts.
	/// </summary>
	private VertexHelper m_helper = new VertexHelper();

	void Start()
	{
	}

	void Update()
	{
	}

	void OnDestroy()
	{
		if (m_material != null)
		{
			Destroy(m_material);
			m_material = null;
		}

		if (m_material2 != null)
		{
			Destroy(m_material2);
			m_material2 = null;
		}

		if (m_helper != null){
			m_helper.Clear();
		}

		if (m_meshFilter.mesh != null){
			m_meshFilter.mesh.Clear();
		}

		if(m_frameMeshFilter.mesh != null){
			m_frameMeshFilter.mesh.Clear();	
		}
	}

	// 基幹.
	public void CreateRadarChart()
	{
		if (m_meshFilter.mesh != null)
		{
			m_meshFilter.mesh.Clear();
		}
		else
		{
			m_meshFilter.mesh = new Mesh();
			m_meshFilter.mesh.name = "RaderMesh";
		}

		if (m_frameMeshFilter.mesh != null)
		{
			m_frameMeshFilter.mesh.Clear();
		}
		else
		{
			m_frameMeshFilter.mesh = new Mesh();
			m_frameMeshFilter.mesh.name = "FrameMesh";
		}

		if (m_material == null){
			m_material = new Material(Shader.Find("CustamDecal"));
		}

		if (m_material2 == null)
		{
			m_material2 = new Material(Shader.Find("CustamDecal"));
		}

		// A fresh 1x1 texture is made on each call, holding m_color; the frame gets m_color2 the
		// same way.
		Texture2D tex = new Texture2D(1, 1);
		tex.SetPixel(0, 0, m_color);
		tex.Apply();

		_CreateRadarMesh(m_helper);
		m_helper.FillMesh(m_meshFilter.mesh);
		m_meshRenderer.material = m_material;
		m_meshRenderer.material.mainTexture = tex;

		Texture2D tex2 = new Texture2D(1, 1);
		tex2.SetPixel(0, 0, m_color2);
		tex2.Apply();

		// This clears the helper, which is why the radar mesh is filled on the line before.
		_CreateFrameMesh(m_helper);
		m_helper.FillMesh(m_frameMeshFilter.mesh);
		m_frameMeshRenderer.material = m_material2;
		m_frameMeshRenderer.material.mainTexture = tex2;
	}

	//--------------------------
	// ボリューム設定
	//--------------------------
	public void SetVolume(int idx, float value)
	{
		if (m_volumes.Length <= idx)
		{
			// Growing keeps the existing values. Example: length 3 with idx 4 becomes length 5,
			// and index 3 stays 0.
			Array.Resize(ref m_volumes, idx + 1);	
		}

		m_volumes[idx] = value;
	}

	//--------------------------
	// ボリューム取得
	//--------------------------
	private float _GetVolume(int idx)
	{
		if (m_volumes.Length - 1 < idx)
		{
			return 0;
		}

		float volume = m_volumes[idx];
		// Only the upper end is clamped; a negative volume passes through unchanged.
		return volume > m_maxVolume ? m_maxVolume : volume;
	}

	// レーダー部分のメッシュ生成
	private void _CreateRadarMesh(UnityEngine.UI.VertexHelper vh)
	{
		vh.Clear();

		UIVertex vert = UIVertex.simpleVert;
		vert.color = m_color;
		// Center vertex, index 0, which every fan triangle shares.
		Vector2 v = _CreatePos(0.5f, 0.5f);

		vert.position = v;
		vh.AddVert(vert);

		for (int i = 1; i <= m_verticesCount; i++)
		{
			// Axes start at 90 degrees, straight up, and go clockwise. With 5 vertices the angles
			// are 90, 18, -54, -126 and -198 degrees.
			float direction = ((90 - 360f / m_verticesCount * (i - 1))) * Mathf.Deg2Rad;

			// The radius is 0.5 times the volume. Example: axis 0 with volume 1 lands at (0.5,
			// 1.0), the top edge of the unit square.
			float x = 0.5f + Mathf.Cos(direction) * 0.5f * _GetVolume(i - 1);
			float y = 0.5f + Mathf.Sin(direction) * 0.5f * _GetVolume(i - 1);

			v = _CreatePos(x, y);

			vert.position = v;
			vh.AddVert(vert);

			// Each fan triangle joins the center, this vertex and the next one; the last triangle
			// wraps back to vertex 1.
			vh.AddTriangle(0, i, i == m_verticesCount ? 1 : i + 1);
		}
	}

	// 枠のメッシュ生成
	private void _CreateFrameMesh(VertexHelper vh)
	{
		vh.Clear();

		UIVertex vert = UIVertex.simpleVert;
		vert.color = m_color2;

		// First loop: outer ring vertices 0 to n-1, placed at the full volume.
		for (int i = 0; i < m_verticesCount; i++)
		{
			float direction = ((90 - 360f / m_verticesCount * i)) * Mathf.Deg2Rad;

			float x = 0.5f + Mathf.Cos(direction) * 0.5f * _GetVolume(i);
			float y = 0.5f + Mathf.Sin(direction) * 0.5f * _GetVolume(i);

			Vector2 v = _CreatePos(x, y);

			vert.position = v;
			vh.AddVert(vert);

			// Joins outer i, outer i+1 and inner i, where inner i has index i+n and is added in
			// the second loop.
			vh.AddTriangle(i, (i == m_verticesCount - 1 ? 0 : i + 1), i + m_verticesCount);
		}

		for (int i = 0; i < m_verticesCount; i++)
		{
			float direction = ((90 - 360f / m_verticesCount * i)) * Mathf.Deg2Rad;

			// The inner ring sits 0.05 volume units inward, so the band is 0.025 units wide. A
			// volume of 0.05 puts its inner vertex on the center.
			float x = 0.5f + Mathf.Cos(direction) * 0.5f * (_GetVolume(i) - 0.05f);  // 小したやつ
			float y = 0.5f + Mathf.Sin(direction) * 0.5f * (_GetVolume(i) - 0.05f);

			Vector2 v = _CreatePos(x, y);

			vert.position = v;
			vh.AddVert(vert);

			// Joins inner i, outer i+1 and inner i+1; with the first loop this makes one quad per
			// edge, wrapping at the last axis.
			vh.AddTriangle(i + m_verticesCount, (i == m_verticesCount - 1 ? 0 : i + 1), (i == m_verticesCount - 1 ? m_verticesCount : (i + m_verticesCount) + 1));
		}
	}

	private Vector2 _CreatePos(float x, float y)
	{
		Vector2 v = Vector2.zero;
		v.x += x;
		v.y += y;

		return v;
	}
}
