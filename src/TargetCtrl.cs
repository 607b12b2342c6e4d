/*
 * Base for targets that AI and cameras aim at. Subclasses supply position, HP and player type, and
 * this class keeps a handle and a copy of the turn-start position. CalcShortestStep runs a
 * best-first search over the active map from a character's cell until it reaches a cell within
 * distance 1 of this target. It expands the open node with the smallest value first and records
 * the path and the first step.
 */
using UnityEngine;
using System.Collections.Generic;
using MapUtilities;

/// <summary>
/// AI やカメラが狙う対象（キャラクター・マップオブジェクト・パネル）の基底
/// 対象はターゲットマネージャに登録される
/// </summary>
public class TargetCtrl
{
	/// <summary>
	/// ハンドルの種類ごとの開始値。キャラ・オブジェクト・パネルのハンドルが重ならないようにする
	/// </summary>
	protected const int HANDLE_OFFSET_OBJECT	= 10000;
	protected const int HANDLE_OFFSET_PANEL		= 20000;

	/// <summary>
	/// -1 until a subclass assigns a handle.
	/// </summary>
	protected int	m_handle		= -1;
	private int[]	m_startPosition	= null;		// ターン開始時の位置

	//-----------------------------------------------.
	// ハンドルの取得
	//-----------------------------------------------.
	public int GetHandle()
	{
		return m_handle;
	}

	//-----------------------------------------------.
	// マップ座標の取得
	//-----------------------------------------------.
	public virtual int[] GetPosition()
	{
		return null;
	}

	//-----------------------------------------------.
	// モデルの位置の取得
	//-----------------------------------------------.
	public virtual Vector3 GetModelPosition()
	{
		int[] pos = GetPosition();
		// Map X becomes world x and map Y becomes world z, at height 0. The base GetPosition
		// returns null, so a subclass must override one of the two before this is called.
		return new Vector3(pos[0], 0.0f, pos[1]);
	}

	//-----------------------------------------------.
	// HP（HP を持たない対象は 0）
	//-----------------------------------------------.
	public virtual int GetHp()
	{
		return 0;
	}

	public virtual int GetMaxHp()
	{
		return 0;
	}

	//-----------------------------------------------.
	// プレイヤータイプ（キャラクター以外は無し）
	//-----------------------------------------------.
	public virtual CharacterDefine.PLAYER_TYPE GetPlayerType()
	{
		return CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE;
	}

	//-----------------------------------------------.
	// ターン開始時の位置
	//-----------------------------------------------.
	public void SetStartPosition(int[] pos)
	{
		// The two coordinates are copied, so later changes to the caller's array do not move the
		// stored start.
		m_startPosition = pos != null ? new int[] { pos[0], pos[1] } : null;
	}

	public int[] GetBeginActionPosition()
	{
		return m_startPosition;
	}

	//-----------------------------------------------.
	// キャラクターからこの対象の隣（攻撃できる位置）までの最短経路を探す
	// 戻り値の dirX,dirY は最初の 1 歩の座標。既に隣にいる時は (-1,-1) のまま
	// 辿り着けない時は null
	//-----------------------------------------------.
	public SearchCalcData CalcShortestStep(int chrHandle, bool isChrCheck)
	{
		CharacterCtrl chr = GameManager.GetInstance().GetCharacterManager().GetCharacterByHandle(chrHandle);
		DungeonMapCtrl map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		int[] goal = GetPosition();
		if (chr == null || map == null || goal == null)
		{
			return null;
		}

		int[] start = chr.GetMapPosition();
		int width = map.GetWidth();
		int height = map.GetHeight();

		List<SearchCalcData> openList = new List<SearchCalcData>();
		HashSet<int> closed = new HashSet<int>();
		openList.Add(new SearchCalcData(start[0], start[1], MapUtility.GetMapDistance(start, goal)));
		// Cells are keyed as x*height+y, unique while y is below height. With height 10, (3,4)
		// gives 34.
		closed.Add(start[0] * height + start[1]);

		while (openList.Count > 0)
		{
			// 評価値の一番小さいものから調べる
			SearchCalcData current = openList[0];
			// Linear scan. On a tie the earliest entry in the list is kept.
			foreach (SearchCalcData data in openList)
			{
				if (data.GetValue() < current.GetValue())
				{
					current = data;
				}
			}
			openList.Remove(current);

			// Stops at the first node taken whose distance to the goal is at most 1. A start
			// already that close returns with its initial direction values.
			if (current.distance <= 1)
			{
				return current;
			}

			for (int dx = -1; dx <= 1; dx++)
			{
				for (int dy = -1; dy <= 1; dy++)
				{
					int nx = current.x + dx;
					int ny = current.y + dy;
					// Eight neighbours including diagonals, limited to the map bounds.
					if ((dx == 0 && dy == 0) || nx < 0 || ny < 0 || nx >= width || ny >= height)
					{
						continue;
					}
					if (closed.Contains(nx * height + ny))
					{
						continue;
					}
					if (!map.IsAbleToWalk(current.x, current.y, nx, ny, chr, isChrCheck, true, true))
					{
						continue;
					}
					// Cells are closed when queued rather than when expanded, so each cell is
					// queued at most once and the first path to reach it wins.
					closed.Add(nx * height + ny);

					int[] next = new int[] { nx, ny };
					SearchCalcData nextData = new SearchCalcData(nx, ny, MapUtility.GetMapDistance(next, goal));
					// The history is copied so that sibling branches do not share one list.
					nextData.history = new List<int[]>(current.history);
					nextData.history.Add(next);
					// Children of a node with empty history, such as the start, take their own
					// cell as the first step, and later nodes inherit it. Going from (2,2) to
					// (3,3) gives dirX=3 and dirY=3 for all descendants.
					nextData.dirX = current.history.Count == 0 ? nx : current.dirX;
					nextData.dirY = current.history.Count == 0 ? ny : current.dirY;
					openList.Add(nextData);
				}
			}
		}

		// The open list emptied before any cell near the goal was reached, so the target is
		// unreachable.
		return null;
	}
}
