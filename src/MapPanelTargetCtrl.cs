/*
 * Targets a map panel and derives its handle from the panel's position.
 */
using UnityEngine;

/// <summary>
/// マップパネルのターゲット制御（ハンドルはパネルの座標から）
/// </summary>
public class MapPanelTargetCtrl : TargetCtrl
{
	private MapPanel m_panel = null;

	public void Initialize(MapPanel panel)
	{
		m_panel = panel;
		int[] pos = panel.GetPos();
		// For example, pos (3,7) gives HANDLE_OFFSET_PANEL + 307.
		m_handle = HANDLE_OFFSET_PANEL + pos[0] * 100 + pos[1];
	}

	public override int[] GetPosition()
	{
		return m_panel.GetPos();
	}
}
