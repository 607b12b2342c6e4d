/*
 * Shows a dialog for choosing how the belongings menu is sorted and, for weapons, which weapon
 * type it is filtered to. Show loads the window prefab and returns its component, and Initialize
 * must be called next with the owning menu. Initialize lays out the keyed buttons for the menu's
 * current category and preselects those that match its current sort and sub-filter. Pressing
 * Decide runs _Sort, which takes the selected sort from "ToggleGroup" and the selected weapon type
 * from "ToggleGroup_Equip", hands both to the menu and closes the window.
 */
using System;
using UnityEngine;
using UIUtilities;

public class BelongingsSortWindow : SubMenuWindow
{
	/// <summary>
	/// Owning menu. It supplies the current filter, sort and sub-filter, and it receives the
	/// result, so _Sort depends on Initialize having set it.
	/// </summary>
	private BelongingsMenuComponent			m_parent;

	public static BelongingsSortWindow Show()
	{
		string filepath		= "Scene/Common/SortWindow";
		GameObject wnd		= ShowWindow( filepath );

		BelongingsSortWindow com	= wnd.GetComponent<BelongingsSortWindow>();
		return com;
	}
	
	/// <summary>
	/// The category chosen by the menu decides which keys get a label and a value and which are
	/// disabled. A category outside the three branches below leaves every key without a
	/// BelongingsSortItemComponent.
	/// </summary>
	public void Initialize( BelongingsMenuComponent parent )
	{
		m_parent = parent;

		// Decide is wired before the buttons are built, but it only acts on selections when
		// pressed.
		UIUtility.SetButtonAction( this.gameObject, "Decide", _Sort );

		if( m_parent.GetFilter() == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON ) // 武器
		{
			_SetButton( "Key11", "IDC_TEXT_0001066", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_GET_NWER, WEAPON_TYPE.WEAPON_TYPE_NONE );
			_SetButton( "Key12", "IDC_TEXT_0001078", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_PHY_ATK_DESC, WEAPON_TYPE.WEAPON_TYPE_NONE );
			_SetButton( "Key13", "IDC_TEXT_0001079", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_MAGIC_ATK_DESC, WEAPON_TYPE.WEAPON_TYPE_NONE );
			_SetButton( "Key14", "IDC_TEXT_0001080", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_SKILL_FRAME_MANY, WEAPON_TYPE.WEAPON_TYPE_NONE );
			_SetButton( "Key15", "IDC_TEXT_0001081", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_STRENGTHENING_DESC, WEAPON_TYPE.WEAPON_TYPE_NONE );
			_SetButton( "Key16", "IDC_TEXT_0001082", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_RARE_DESC, WEAPON_TYPE.WEAPON_TYPE_NONE );
			
			// The Key2x buttons pair sort NONE with a weapon type. Key21 uses weapon type NONE
			// too, so _SetButton preselects it when either the menu's sort or its sub-filter is
			// NONE.
			_SetButton( "Key21", "IDC_TEXT_0001068", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE, WEAPON_TYPE.WEAPON_TYPE_NONE );
			_SetButton( "Key22", "IDC_TEXT_0001070", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE, WEAPON_TYPE.WEAPON_TYPE_SWORD );
			_SetButton( "Key23", "IDC_TEXT_0001071", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE, WEAPON_TYPE.WEAPON_TYPE_LANCE );
			_SetButton( "Key24", "IDC_TEXT_0001072", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE, WEAPON_TYPE.WEAPON_TYPE_HAMMER );
			_SetButton( "Key25", "IDC_TEXT_0001069", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE, WEAPON_TYPE.WEAPON_TYPE_WAND );
			_SetButton( "Key26", "IDC_TEXT_0001073", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE, WEAPON_TYPE.WEAPON_TYPE_SCYTHE );
			
			_DesabledButton( "Key27" );
			_DesabledButton( "Key28" );
		}
		else if( m_parent.GetFilter() == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ARMOR ||
		         m_parent.GetFilter() == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ACCE ||
		         m_parent.GetFilter() == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ATTACH ) // 防具、アクセ、アタッチメント
		{
			// Armor, accessories and attachments offer four sort orders and no weapon-type choice,
			// so Key15 and Key16 and the whole Key2x row are disabled.
			_SetButton( "Key11", "IDC_TEXT_0001066", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_GET_NWER, WEAPON_TYPE.WEAPON_TYPE_NONE );
			_SetButton( "Key12", "IDC_TEXT_0002008", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_PHY_DEF_DESC, WEAPON_TYPE.WEAPON_TYPE_NONE );
			_SetButton( "Key13", "IDC_TEXT_0002009", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_MAGIC_DEF_DESC, WEAPON_TYPE.WEAPON_TYPE_NONE );
			_SetButton( "Key14", "IDC_TEXT_0001082", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_RARE_DESC, WEAPON_TYPE.WEAPON_TYPE_NONE );

			_DesabledButton( "Key15" );
			_DesabledButton( "Key16" );
			
			_DesabledButton( "Key21" );
			_DesabledButton( "Key22" );
			_DesabledButton( "Key23" );
			_DesabledButton( "Key24" );
			_DesabledButton( "Key25" );
			_DesabledButton( "Key26" );
			_DesabledButton( "Key27" );
			_DesabledButton( "Key28" );
		}
		else if( m_parent.GetFilter() == BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_ELEMENT ) // ユニット強化素材
		{
			// Upgrade materials can only be sorted by newest, so every other key is disabled.
			_SetButton( "Key11", "IDC_TEXT_0001066", BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_GET_NWER, WEAPON_TYPE.WEAPON_TYPE_NONE );
			
			_DesabledButton( "Key12" );
			_DesabledButton( "Key13" );
			_DesabledButton( "Key14" );
			_DesabledButton( "Key15" );
			_DesabledButton( "Key16" );
			
			_DesabledButton( "Key21" );
			_DesabledButton( "Key22" );
			_DesabledButton( "Key23" );
			_DesabledButton( "Key24" );
			_DesabledButton( "Key25" );
			_DesabledButton( "Key26" );
			_DesabledButton( "Key27" );
			_DesabledButton( "Key28" );
		}
	}

	/// <summary>
	/// Resolves the label text from the message id, then finds the key object at any depth and adds
	/// a fresh item component that carries the text, the sort and the weapon type.
	/// </summary>
	private void _SetButton( string key, string messageId, BelongingsMenuDefines.BELONGINGS_SORT sortType, WEAPON_TYPE subFilter )
	{
		ParameterManager param	= GameManager.GetInstance().GetParamManager();
		string value			= param.GetMessage( messageId );
		
		GameObject key11 = this.transform.FindDeep( key, true );
		BelongingsSortItemComponent item = key11.AddComponent<BelongingsSortItemComponent>();
		item.Initialize( value, sortType, subFilter );
		
		// Both onChange delegates are reassigned on every call. Each assignment replaces the
		// previous one, so each group ends with a single handler that plays a sound effect.
		MhtbToggleGroup toggleGroup = this.FindDeepComponent<MhtbToggleGroup>( "ToggleGroup" );
		toggleGroup.onChange = delegate() {
			SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();
			soundMgr.GenerateSE(221, 0.0f, false);
		};
		MhtbToggleGroup toggleGroup2 = this.FindDeepComponent<MhtbToggleGroup>( "ToggleGroup_Equip" );
		toggleGroup2.onChange = delegate() {
			SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();
			soundMgr.GenerateSE(221, 0.0f, false);
		};

		// Sort buttons carry weapon type NONE and match on the menu's sort, so a menu sort of
		// PHY_ATK_DESC preselects Key12 in the weapon layout. Weapon-type buttons carry sort NONE
		// and match on the sub-filter, so a sub-filter of LANCE preselects Key23.
		if( ( sortType == m_parent.GetSort() && subFilter == WEAPON_TYPE.WEAPON_TYPE_NONE ) ||
		    ( sortType == BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE && subFilter == m_parent.GetSubFilter() ) )
		{
			item.Select();
		}
	}

	/// <summary>
	/// Adds the same component as _SetButton, but marks it disabled instead of giving it text or
	/// values.
	/// </summary>
	private void _DesabledButton( string key )
	{
		GameObject key11 = this.transform.FindDeep( key, true );
		BelongingsSortItemComponent item = key11.AddComponent<BelongingsSortItemComponent>();
		item.Desiabled();
	}
	
	
	/// <summary>
	/// Both results start as NONE, so a group with nothing selected passes NONE to the menu.
	/// GetComponentsInChildren(true) also scans inactive children. The first selected item found
	/// wins.
	/// </summary>
	public void _Sort()
	{
		BelongingsMenuDefines.BELONGINGS_SORT sort = BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE;
		WEAPON_TYPE subFilter = WEAPON_TYPE.WEAPON_TYPE_NONE;
		
		MhtbToggleGroup toggleGroup = this.FindDeepComponent<MhtbToggleGroup>( "ToggleGroup" );
		foreach( var com in toggleGroup.GetComponentsInChildren<BelongingsSortItemComponent>( true ) )
		{
			if( com.IsSelect() )
			{
				sort = com.GetSort();
				break;
			}
		}

		MhtbToggleGroup toggleGroup2 = this.FindDeepComponent<MhtbToggleGroup>( "ToggleGroup_Equip" );
		foreach( var com in toggleGroup2.GetComponentsInChildren<BelongingsSortItemComponent>( true ) )
		{
			if( com.IsSelect() )
			{
				subFilter = com.GetSubFilter();
				break;
			}
		}

		// The menu re-sorts before the window closes.
		m_parent.Sort( sort, subFilter );
		
		this.CloseSelf();
	}
	
	
	public override void CloseSelf()
	{
		base.CloseSelf();
	}
	
	/// <summary>
	/// Keeps the gem and gold display hidden while this window is open.
	/// </summary>
	public override bool IsVisibleGemGold()
	{
		return false;
	}
}
