/*
 * Builds a flat mesh for a rating line graph and fills its axis labels. Records are copied, sorted
 * by ymd and cut to the newest ones that fit the X labels, then placed between two anchor objects:
 * X in equal steps, Y by where each rating falls between the lowest and highest rating shown. Each
 * pair of neighbouring points becomes a quad LINE_WIDTH wide. Labels are cleared first, so the
 * first null return leaves them all empty.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BattleRecordGraphBuilder
{
	// 折れ線の太さ
	private const float LINE_WIDTH = 4.0f;

	/// <summary>
	/// レーティング推移の折れ線メッシュを作る
	/// 新しい日付から X ラベルの数だけを古い順に左から並べ、Y は最小・最大レーティングの間で割り付ける
	/// 戦績が無ければ null(ラベルは空)
	/// </summary>
	public static Mesh CreateLineMesh(List<CentralBattleRecordDayParam> centralBattleRecordDayParamList, BattleRecordMenuDefines.RECORD_MODE recMode, GameObject minAnchor, GameObject maxAnchor, UILabel[] labelXList, UILabel[] labelYList)
	{
		foreach (UILabel label in labelXList)
		{
			label.text = string.Empty;
		}
		foreach (UILabel label in labelYList)
		{
			label.text = string.Empty;
		}

		if (recMode == BattleRecordMenuDefines.RECORD_MODE.RECORD_MODE_NONE || centralBattleRecordDayParamList == null || centralBattleRecordDayParamList.Count == 0 || labelXList.Length == 0)
		{
			return null;
		}

		// 古い順に並べて、最後の X ラベル数分
		List<CentralBattleRecordDayParam> recs = new List<CentralBattleRecordDayParam>(centralBattleRecordDayParamList);
		// Sorting a copy keeps the caller's list order unchanged; ymd is compared as a plain
		// number, which orders by date only when it holds the date as yyyymmdd digits, as the
		// label code below reads it.
		recs.Sort((a, b) => a.ymd.CompareTo(b.ymd));
		if (recs.Count > labelXList.Length)
		{
			recs = recs.GetRange(recs.Count - labelXList.Length, labelXList.Length);
		}

		int minRating = int.MaxValue;
		int maxRating = int.MinValue;
		foreach (CentralBattleRecordDayParam rec in recs)
		{
			minRating = Mathf.Min(minRating, rec.rating);
			maxRating = Mathf.Max(maxRating, rec.rating);
		}
		// A flat record still gets a range, so the line sits at the bottom instead of dividing by 0.
		if (maxRating == minRating)
		{
			maxRating = minRating + 1;
		}

		Vector3 min = minAnchor.transform.localPosition;
		Vector3 max = maxAnchor.transform.localPosition;
		// With a single X label stepX is 0, so every point would sit at min.x.
		float stepX = labelXList.Length > 1 ? (max.x - min.x) / (labelXList.Length - 1) : 0.0f;

		// 点の座標と X ラベル(月/日)
		List<Vector3> points = new List<Vector3>();
		for (int i = 0; i < recs.Count; i++)
		{
			// Example: ratings from 1000 to 1200 and a record of 1150 give rate 0.75, so its Y is
			// three quarters of the way from min.y to max.y; in the flat case the range of 1 puts
			// every point at min.y.
			float rate = (float)(recs[i].rating - minRating) / (maxRating - minRating);
			points.Add(new Vector3(min.x + stepX * i, Mathf.Lerp(min.y, max.y, rate), -10f));
			// Index i is always a valid label because recs was cut to at most labelXList.Length;
			// the month is the hundreds and thousands digits, the day the last two.
			labelXList[i].text = string.Format("{0}/{1}", (recs[i].ymd / 100) % 100, recs[i].ymd % 100);
		}

		// Y ラベルは下から最小〜最大を等分
		for (int i = 0; i < labelYList.Length; i++)
		{
			// Example: three Y labels over 1000 to 1200 read 1000, 1100 and 1200, the first label
			// being the lowest.
			float rate = labelYList.Length > 1 ? (float)i / (labelYList.Length - 1) : 0.0f;
			labelYList[i].text = Mathf.RoundToInt(Mathf.Lerp(minRating, maxRating, rate)).ToString();
		}

		// 一点だけなら線は引けない
		if (points.Count < 2)
		{
			return null;
		}

		// 線分ごとに太さを持った四角形(頂点4つ・三角形2つ)
		Vector3[] vertices = new Vector3[(points.Count - 1) * 4];
		int[] triangles = new int[(points.Count - 1) * 6];
		for (int i = 0; i < points.Count - 1; i++)
		{
			Vector3 dir = (points[i + 1] - points[i]).normalized;
			// side is dir turned 90 degrees in the XY plane, half the width long, so the quad
			// spans LINE_WIDTH across the segment; every point shares z -10.
			Vector3 side = new Vector3(-dir.y, dir.x, 0f) * (LINE_WIDTH * 0.5f);
			int v = i * 4;
			vertices[v + 0] = points[i] - side;
			vertices[v + 1] = points[i] + side;
			vertices[v + 2] = points[i + 1] + side;
			vertices[v + 3] = points[i + 1] - side;

			// Clockwise, as Unity culls the other side.
			int t = i * 6;
			triangles[t + 0] = v + 0;
			triangles[t + 1] = v + 1;
			triangles[t + 2] = v + 2;
			triangles[t + 3] = v + 0;
			triangles[t + 4] = v + 2;
			triangles[t + 5] = v + 3;
		}

		Mesh mesh = new Mesh();
		mesh.name = "LineMesh";
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		return mesh;
	}
}
