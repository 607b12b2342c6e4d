/*
 * Grid helpers on map coordinates stored as two-element int arrays, index 0 and index 1. They
 * compute differences, straight-line and map distances, adjacency, and lists of cells in a square
 * around a point, or around a 2x2 block for boss floors. A null coordinate gives null, -1, false
 * or an empty list instead of throwing. No result is clipped to map bounds, so the lists can
 * include coordinates outside the map.
 */
using UnityEngine;
using System;

namespace MapUtilities
{
	/// <summary>
	/// マップ座標計算用ユーティリティクラス
	/// 座標は独自計算になるのでVectorは使わない
	/// </summary>
	public class MapUtility
	{

		//--------------------------
		// マップ汎用ユーティリティ
		//--------------------------
		/// <summary>
		/// 差分を取得
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static int[] GetDiff(int[] from, int[] to)
		{
			int[] diff = null;
			if (from != null && to != null)
			{
				// The difference is to minus from: from {2,3} and to {5,1} give {3,-2}.
				diff = new int[]{to[0] - from[0], to[1] - from[1]};
			}

			return diff;
		}

		/// <summary>
		/// 距離（マップ上の距離ではない）を取得。
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static float GetDistance(int[] from, int[] to)
		{
			if (from != null && to != null)
			{
				// This is the Euclidean length of the difference: {3,-2} gives √13, about 3.61.
				return new Vector2(to[0] - from[0], to[1] - from[1]).magnitude;
			}

			return -1;
		}

		/// <summary>
		/// マップ上の距離を取得
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static int GetMapDistance(int[] from, int[] to)
		{
			if (from != null && to != null)
			{
				// This is the larger of the two absolute differences, so a diagonal step counts as
				// 1. {3,-2} gives 3.
				return Mathf.Max(
                    Mathf.Abs(to[0] - from[0]),
                    Mathf.Abs(to[1] - from[1])
                    );
			}

			return -1;
		}

		/// <summary>
		/// 周囲8マス以内か判定
		/// </summary>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <returns></returns>
		public static bool IsClosest(int[] from, int[] to)
		{
			int[] diff = GetDiff(from ,to);
			if (diff != null)
			{
				// The same cell is not adjacent to itself.
				if (diff[0] == 0 && diff[1] == 0)
				{
					return false;
				}

				if (Math.Abs(diff[0]) <= 1 && Math.Abs(diff[1]) <= 1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 指定した座標、指定した半径内の座標を取得
		/// </summary>
		/// <param name="mapPosition"></param>
		/// <param name="radius"></param>
		/// <returns></returns>
		public static System.Collections.Generic.List<int[]> GetMapPositionListInRadius(int[] mapPosition, int radius)
		{
			System.Collections.Generic.List<int[]> mapCordList = new System.Collections.Generic.List<int[]>();

			if (mapPosition != null)
			{
				// The result holds (2·radius+1)² cells including the centre: radius 1 gives 9. A
				// negative radius gives an empty list.
				for (int i = -radius; i <= radius; i++)
				{
					for (int j = -radius; j <= radius; j++)
					{
						mapCordList.Add(new int[] {mapPosition[0] + i, mapPosition[1] + j});
					}
				}
			}

			return mapCordList;
		}

		/// <summary>
		/// 指定した座標、指定した半径内の座標（ボスフロア用）を取得
		/// </summary>
		/// <param name="mapPosition"></param>
		/// <param name="radius"></param>
		/// <returns></returns>
		public static System.Collections.Generic.List<int[]> GetBossMapPositionListInRadius(int[] mapPosition, int radius)
		{
			System.Collections.Generic.List<int[]> mapCordList = new System.Collections.Generic.List<int[]>();
			
			if (mapPosition != null)
			{
				// The square is repeated at four offsets (0 or 1 on each axis) to cover a 2x2
				// origin block, so cells repeat. Radius 1 gives 36 entries but only 16 distinct
				// cells.
				for (int k = 0; k < 2; k++)
				{
					for (int l = 0; l < 2; l++)
					{
						for (int i = -radius; i <= radius; i++)
						{
							for (int j = -radius; j <= radius; j++)
							{
								mapCordList.Add(new int[] {
								mapPosition[0] + i + k,
								mapPosition[1] + j + l
								});
							}
						}
					}
				}
			}
			
			return mapCordList;
		}
		
		/// <summary>
		/// パネルタイプをカードのタイプに
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static BattleDefine.CARD_TYPE ToCardFromPanelType(PanelDefine.PANEL_TYPE type)
		{
			// Bulging and depression panels map to their card types; any other panel type gives
			// CARD_TYPE_NONE.
			return type.Match<BattleDefine.CARD_TYPE>()
				.Pattern(PanelDefine.PANEL_TYPE.PANEL_TYPE_BULGING, BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI)
				.Pattern(PanelDefine.PANEL_TYPE.PANEL_TYPE_DEPRESSION, BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI)
				.Default(BattleDefine.CARD_TYPE.CARD_TYPE_NONE);
		}
	}
}
