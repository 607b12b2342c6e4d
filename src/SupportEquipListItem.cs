/*
 * Acts as an equipment slot holding one MenuItemWrapper inside its item panel. Initialize
 * reparents the wrapper into the slot, points it at the parent menu's equipped panel, shows plus
 * values and clears selection. SetWrapper first sends the current wrapper back to the menu's
 * owned-equipment grid, or destroys it when its handle is negative, before adopting the new one.
 * ExchangeWrapper swaps wrappers between two slots.
 */
using UnityEngine;

/// <summary>
/// サポートエクィップ一覧の中の一項目
/// サポート武器とメインパーティの装備がいっしょになってるやつです
/// 装備スロットを兼ねてます 紛らわしい!
/// </summary>
public class SupportEquipListItem : BaseMonoBehaviour
{
	[SerializeField]
	private GameObject m_ItemPanel;
	
	private SupportEquipMenuComponent	m_parent;
	private MenuItemWrapper				m_menuItem;
	private bool						m_isReload;

	/// <summary>
	/// インスタンス生成
	/// </summary>
	public static SupportEquipListItem CreateInstance(SupportEquipMenuComponent menu, MenuItemWrapper wrap)
	{
		GameObject prefab = ResourceUtility.InstantiatePrefab("Scene/SupportEquip/SupportEquipListItem");
		var item = prefab.SafeGetComponent<SupportEquipListItem>();
		item.Initialize(menu, wrap);

		return item;
	}
	
	public void Initialize(SupportEquipMenuComponent menu, MenuItemWrapper wrap)
	{
		m_parent = menu;
		m_menuItem = wrap;
		
		wrap.SetParent(m_ItemPanel.transform);
		wrap.gameObject.ResetTransform();
		wrap.SetPanel(m_parent.GetEquippedPanel());

		wrap.SetActivePlusValues(true);
		wrap.ToggleSelect(false);
	}
	
	public bool FindMenuItemWrapper(MenuItemWrapper wrapper)
	{
		return m_menuItem == wrapper;
	}
	
	public MenuItemWrapper GetWrapper()
	{
		return m_menuItem; 
	}

	public void SetWrapper(MenuItemWrapper wrapper)
	{
		if(m_menuItem != null){
			if( m_menuItem.handle < 0 ){
				NGUITools.Destroy(m_menuItem.gameObject);
			}else{
				m_menuItem.SetParent(m_parent.GetHasEquipGrid().transform);
				m_menuItem.SetPanel(m_parent.GetHasEquipPanel());

				m_menuItem.SetActivePlusValues(false);
				m_menuItem.ToggleSelect(false);
			}
		}
		
		Initialize(m_parent, wrapper);

		// Turning the object off and on again re-runs the wrapper's OnDisable and OnEnable
		// handlers after it has been moved.
		m_menuItem.gameObject.SetActive(false);
		m_menuItem.gameObject.SetActive(true);
	}
	
	public void ExchangeWrapper( SupportEquipListItem other )
	{
		var myWrapper	= this.GetWrapper();
		var otWrapper	= other.GetWrapper();
		// Both wrappers are read before either Initialize call, since Initialize overwrites
		// m_menuItem.
		other.Initialize( m_parent, myWrapper );
		this.Initialize( m_parent, otWrapper );
		myWrapper.ToggleSelect(false);
		otWrapper.ToggleSelect(false);
	}
}
