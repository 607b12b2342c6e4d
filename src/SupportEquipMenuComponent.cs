using UnityEngine;

/// <summary>
/// 支援装備メニュー
/// 装備中の枠(SupportEquipListItem)と所持装備の一覧を持つ
/// </summary>
public class SupportEquipMenuComponent : SubMenuWindow
{
	// 装備中の支援装備を表示するパネル
	[SerializeField]
	private UIPanel m_equippedPanel;

	// 所持装備を並べるグリッドとそのパネル
	[SerializeField]
	private UIGrid m_hasEquipGrid;
	[SerializeField]
	private UIPanel m_hasEquipPanel;

	// 呼び出し元のキャラメニュー
	private CharaMenuComponent m_parent;

	public static SupportEquipMenuComponent Show()
	{
		GameObject window = SubMenuBase.ShowWindow(SupportEquipMenuDefine.Constants.PATH_PREFAB_SCENE);
		return window.SafeGetComponent<SupportEquipMenuComponent>();
	}

	public void Initialize(CharaMenuComponent parent)
	{
		m_parent = parent;
		OnInitialize();
	}

	public UIPanel GetEquippedPanel()
	{
		return m_equippedPanel;
	}

	public UIGrid GetHasEquipGrid()
	{
		return m_hasEquipGrid;
	}

	public UIPanel GetHasEquipPanel()
	{
		return m_hasEquipPanel;
	}
}
