/*
 * Rebuilds a graph's line mesh on an anchor object from day records and, when a mesh results,
 * gives it a named shader and a one-pixel texture of a single colour.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BattleRecordGraphBuilder
{
	public static void UpdateLine(List<CentralBattleRecordDayParam> centralBattleRecordDayParamList, BattleRecordMenuDefines.RECORD_MODE recMode, GameObject lineAnchor, GameObject minAnchor, GameObject maxAnchor, UILabel[] labelXList, UILabel[] labelYList)
	{
		MeshFilter meshFilter = (MeshFilter)lineAnchor.GetComponent<MeshFilter>();
		// Frees the previous mesh before a replacement is built.
		NGUITools.Destroy(meshFilter.mesh);
		Mesh mesh = CreateLineMesh(centralBattleRecordDayParamList, recMode, minAnchor, maxAnchor, labelXList, labelYList);
		// On a null result, the material and texture are left unchanged.
		if (mesh != null) {
			meshFilter.mesh = mesh;
			MeshRenderer lineRenderer = (MeshRenderer)lineAnchor.GetComponent<MeshRenderer>();
			lineRenderer.material.shader = Shader.Find("CustamDecal");
			// A 1x1 texture set to one colour gives the line a uniform colour.
			Texture2D tex = new Texture2D(1,1);
			tex.SetPixel(0,0,FSColorUtility.ToColor("#C6800DFF"));
			tex.Apply();
			lineRenderer.material.mainTexture = tex;
		}
	}
}
