/*
 * Builds one list entry for a hero. Initialize creates a wrapper, parents it to this item and the
 * scroll view panel, and registers it in the parent's map by hero id. The icon is created in the
 * wrapper callback, which routes taps back to the parent's Select by the element handle.
 */
using System.Linq;
using UnityEngine;

public class CharaListItemComponent : BaseMonoBehaviour
{
	private CharaMenuComponent m_parent;
	private CharaMenuDefines.HERO_ELEMENT m_element;
	
	private MenuItemWrapper m_item;
	
	public void Initialize( CharaMenuComponent parent, CharaMenuDefines.HERO_ELEMENT element )
	{
		m_parent = parent;
		m_element = element;

		m_item = MenuItemWrapper.GenerateWrapper( m_element.heroId, this.CallbackGenerateByHeroId );
		m_item.SetParent( this.transform );
		m_item.SetPanel( parent.GetScrollView().panel );
		m_item.gameObject.ResetTransform();	

		// This registration replaces any earlier wrapper stored under the same hero id.
		m_parent.GetHeroWrapMap()[m_element.heroId] = m_item;
	}

	void CallbackGenerateByHeroId( MenuItemWrapper wrapper )
	{
		m_item.itemObj = MenuItemComponent.GenerateByHeroId( wrapper.handle, false );
		m_item.itemObj.SetParent( m_item.gameObject );
		m_item.itemObj.SetCallback( this.Select );
		m_item.itemObj.ToggleSelect( false );
		m_item.itemObj.gameObject.ResetTransform();
	}

	public void Select()
	{
		m_parent.Select( m_element.handle );
	}

	public void SetSelect( int handle )
	{
		m_item.ToggleSelect( m_element.handle == handle );
	}

	public void ExecuteGen()
	{
		m_item.ExecuteGen();
	}
	
	public void SetEventObject()
	{
		//レベルアップポイントがある場合はイベントを出す
		if( null != m_item.itemObj ) {
			// itemObj is set only in CallbackGenerateByHeroId. The marker shows once the icon
			// exists and levelupPoint is above 0.
			m_item.itemObj.SetEventObjectActive( 0 < m_element.levelupPoint );
		}
	}
}
