/*
 * Confirms strengthening a belongings element by one level and sends the request. Initialize
 * fetches the strengthening row for the element's group at level strengthening+1. From that row it
 * fills up to five material slots, each showing owned over required, and the price, then wires
 * confirm to _RequestEnhance. _RequestEnhance posts the session, master version, a category code
 * and the user equipment id. _EnhanceCallback reloads the owning menu with the response, closes
 * this window and opens the finish window, whose close handler reselects the refreshed element.
 */
using System.Collections.Generic;
using UnityEngine;
using UIUtilities;

public class BelongingsUpgradeConfirmWindow : SubMenuWindow
{
	private BelongingsMenuComponent	m_parent;
	private BelongingsElementData	m_element;
	
	/// <summary>
	/// m_spriteArray and m_labelArray are indexed in parallel with itemList, so each needs at least
	/// five entries whenever a strengthening row is found.
	/// </summary>
	[SerializeField]
	private GameObject[]	m_spriteArray;
	[SerializeField]
	private UILabel[]		m_labelArray;
	[SerializeField]
	private UILabel			m_price;
	[SerializeField]
	private MhtbButton		m_confirm;
	
	public static BelongingsUpgradeConfirmWindow Show()
	{
		string filepath		= "Scene/Belongings/BelongingsUpgradeConfirmWindow";
		GameObject wnd		= ShowWindow( filepath );

		BelongingsUpgradeConfirmWindow com	= wnd.GetComponent<BelongingsUpgradeConfirmWindow>();
		return com;
	}
	
	public void Initialize( BelongingsMenuComponent parent, BelongingsElementData element )
	{
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();

		m_parent	= parent;
		m_element	= element;
		
		// price stays -1 and itemList stays empty when no row is found or the category is not
		// handled. In that case the slot loop does not run, the slots keep their prefab
		// visibility, and the price label shows -1 with commas added.
		int price = -1;
		List<BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO> itemList = new List<BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO>();

		if( element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON )
		{
			// For an element at strengthening 3, this reads the row for level 4.
			WeaponStrengtheningParam param = paramMgr.SearchWeaponStrengtheningParam( element.strengtheningGroupId, ( element.strengthening + 1 ) );
			if( param != null )
			{
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_1, param.item_id_1_count ) );
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_2, param.item_id_2_count ) );
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_3, param.item_id_3_count ) );
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_4, param.item_id_4_count ) );
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_5, param.item_id_5_count ) );
				price = param.price;
			}
		}
		else if( element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR ||
		         element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE  ||
		         element.category == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH )
		{
			ArmorStrengtheningParam param = paramMgr.SearchArmorStrengtheningParam( element.strengtheningGroupId, ( element.strengthening + 1 ) );
			if( param != null )
			{
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_1, param.item_id_1_count ) );
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_2, param.item_id_2_count ) );
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_3, param.item_id_3_count ) );
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_4, param.item_id_4_count ) );
				itemList.Add( new BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO( param.item_id_5, param.item_id_5_count ) );
				price = param.price;
			}
		}

		for( int i = 0 ; i < itemList.Count ; i++ )
		{
			BelongingsMenuDefines.BELONGINGS_ELEMENT_COUNT_INFO item = itemList[ i ];

			// An id of 0 or less marks an unused material slot, and both its icon and its label
			// are hidden.
			if( item.id > 0 )
			{
				m_spriteArray[ i ].SetActive( true );
				m_labelArray[ i ].gameObject.SetActive( true );
	
				// The menu's own copy of the material gives both the icon and the owned count.
				BelongingsElementData btlElement = m_parent.GetItem( item.id );

				MenuItemComponent menuItem = MenuItemComponent.GenerateByItemId( btlElement.itemId, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
				menuItem.SetParent( m_spriteArray[ i ] );
				menuItem.SetParentSortOrder( m_spriteArray[ i ].GetComponent<UIPanel>() );
				menuItem.HideCategory();
				
				menuItem.transform.localScale *= 0.375f;
				
				// 詳細ボタンを押したときの対応
				MhtbButton detailB = menuItem.gameObject.GetComponent<MhtbButton>();

				// Holding the icon opens its detail window below it, and releasing the icon closes
				// it.
				menuItem.SetDetailWindowPos( Vector3.down * 153.0f, true );
				detailB.SetActionHoldPress( menuItem.OpenDetail );
				detailB.SetActionFree( menuItem.CloseDetail );
				
				string count = MahotobiUtility.FormatInventoryCount( (long)btlElement.count );
				// Shows the formatted owned count over the required count, for example an owned
				// count of 12 against a requirement of 5 gives "12 / 5".
				m_labelArray[ i ].text = count + " / " + item.count;
			}
			else
			{
				m_spriteArray[ i ].SetActive( false );
				m_labelArray[ i ].gameObject.SetActive( false );
			}
		}

		m_price.text	= NumberUtility.AddComma( price );
		m_confirm.SetAction( this._RequestEnhance );
	}

	private void _RequestEnhance()
	{
		GameNetwork network				= GameManager.GetInstance().GetNetwork();
		GameSystemData gameSystemData	= GameManager.GetInstance().GetGameDataManager().GetSystemData();
		
		//パラメータ生成
		WWWForm param	= new WWWForm();
		param.AddField( "session_id", gameSystemData.GetSessionId() );
		param.AddField( "master_version", gameSystemData.GetMasterVersion() );

		// Category codes are 1 for a weapon with userWeaponId, 2 for head armor and 3 for body
		// armor, both with userArmorId. Accessories and attachments return here, so confirming
		// sends no request.
		switch( m_element.category )
		{
		    case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON:
				param.AddField( "category", 1.ToString() );
				param.AddField( "id", m_element.userWeaponId.ToString() );
			    break;
			case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR:
				if( m_element.armor_type == EquipDefine.ARMOR_TYPE.ARMOR_TYPE_HEAD )
				{
					param.AddField( "category", 2.ToString() );
				}
				else if( m_element.armor_type == EquipDefine.ARMOR_TYPE.ARMOR_TYPE_BODY )
				{
					param.AddField( "category", 3.ToString() );
				}
				param.AddField( "id", m_element.userArmorId.ToString() );
				break;
			case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE:
				return;
			case BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH:
				return;
		}

		network.RequestConnection( "api/user_equipment/enhance", param, _EnhanceCallback );
	}

	private void _EnhanceCallback( string json )
	{
		// Reloading first means GetCurrentElement in the close handler below finds the
		// post-enhance data. m_element still holds the data from before the enhance, and the
		// finish window reads its current and next stats from it.
		m_parent.Reload( json );
		this.CloseSelf();

		BelongingsUpgradeFinishWindow window = BelongingsUpgradeFinishWindow.Show();
		window.Initialize( m_parent, m_element );
		window.onClose = delegate() {
			m_parent.UpdateSellEnabled();
			BelongingsElementData equipElment = m_parent.GetCurrentElement( m_element );
			m_parent.SelectElement( equipElment.handle );
		};
		window.transform.localScale *= 540.0f;
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}
}
