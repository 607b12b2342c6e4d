/*
 * Shows the result of a strengthening. Initialize sets the element's icon and a fresh item card.
 * For weapons found in the menu's weapon list it also sets the name and a quality label. It then
 * shows the eight next-level stats, coloured green where they rise and red where they fall. The
 * confirm button only closes the window. While another window is opened over this one, the item
 * panel and particle root are hidden, and OnActive shows them again.
 */
using UnityEngine;
using UIUtilities;

public class BelongingsUpgradeFinishWindow : SubMenuWindow
{
	[SerializeField]
	private UIPanel			m_itemPanel;
	[SerializeField]
	private UILabel			m_name;
	[SerializeField]
	private UILabel			m_phyAtk;
	[SerializeField]
	private UILabel			m_phyDef;
	[SerializeField]
	private UILabel			m_magAtk;
	[SerializeField]
	private UILabel			m_magDef;
	[SerializeField]
	private UILabel			m_critical;
	[SerializeField]
	private UILabel			m_avoid;
	[SerializeField]
	private UILabel			m_dex;
	[SerializeField]
	private UILabel			m_hp;

	[SerializeField]
	private UILabel			m_lblQuality;

	[SerializeField]
	private MhtbButton		m_confirm;

	// パーティクルの親を回転させる
	[SerializeField]
	private GameObject		m_parRotation;
	
	public static BelongingsUpgradeFinishWindow Show()
	{
		string filepath		= "Scene/Belongings/BelongingsUpgradeFinishWindow";
		GameObject wnd		= ShowWindow( filepath );
		
		BelongingsUpgradeFinishWindow com	= wnd.GetComponent<BelongingsUpgradeFinishWindow>();
		return com;
	}

	public void Initialize( BelongingsMenuComponent parent, BelongingsElementData element )
	{
		ParameterManager paramMgr	= GameManager.GetInstance().GetParamManager();

		// Searches only the weapon list. For armor, the lookup by userWeaponId can find nothing,
		// so the userData uses further down are skipped in that case.
		UserWeaponParam userData = parent.response.userWeaponList.Find(x => ( x.id == element.userWeaponId ) );
		
		UIUtility.SetTexture( this.gameObject, "Icon", element.iconPath );
		
		if( userData != null )
		{
			m_name.text		= MahotobiUtility.GetFormatWeaponName( userData, -1 );
		}

		m_confirm.SetAction( this.CloseSelf );
		
		// Clears any card left by an earlier Initialize so only the card generated below remains.
		if( m_itemPanel.transform.childCount > 0 )
		{
			NGUITools.DestroyChildren( m_itemPanel.transform );
		}

		MenuItemComponent menuItem = MenuItemComponent.GenerateByBelongings( element );
		menuItem.SetParent( m_itemPanel.gameObject );
		
		// The labels show the next* values. The comparisons below colour each one against the
		// current value.
		m_phyAtk.text			= element.nextPhyAtk.ToString();
		m_phyDef.text			= element.nextPhyDef.ToString();
		m_magAtk.text			= element.nextMagAtk.ToString();
		m_magDef.text			= element.nextMagDef.ToString();
		m_critical.text			= element.nextCritical.ToString();
		m_avoid.text			= element.nextAvoid.ToString();
		m_dex.text				= element.nextDex.ToString();
		m_hp.text				= element.nextHp.ToString();

		if( userData != null )
		{
			// The quality text id and its colour both come from the weapon's correction_value.
			m_lblQuality.text		= paramMgr.GetMessage( MenuItemUtility.GetQualityText( userData.correction_value ) );
			m_lblQuality.color		= MenuItemUtility.GetQualityColor (userData.correction_value );
		}
		
		// With phyAtk 120 and nextPhyAtk 135, the label reads "135" in green. Equal values leave
		// the label's existing colour unchanged, and the other seven stats follow the same
		// pattern.
		if( element.phyAtk < element.nextPhyAtk )
		{
			m_phyAtk.color		= UnityEngine.Color.green;
		}
		else if( element.phyAtk > element.nextPhyAtk )
		{
			m_phyAtk.color		= UnityEngine.Color.red;
		}
		
		if( element.phyDef < element.nextPhyDef )
		{
			m_phyDef.color		= UnityEngine.Color.green;
		}
		else if( element.phyDef > element.nextPhyDef )
		{
			m_phyDef.color		= UnityEngine.Color.red;
		}
		
		if( element.magAtk < element.nextMagAtk )
		{
			m_magAtk.color		= UnityEngine.Color.green;
		}
		else if( element.magAtk > element.nextMagAtk )
		{
			m_magAtk.color		= UnityEngine.Color.red;
		}
		
		if( element.magDef < element.nextMagDef )
		{
			m_magDef.color		= UnityEngine.Color.green;
		}
		else if( element.magDef > element.nextMagDef )
		{
			m_magDef.color		= UnityEngine.Color.red;
		}
		
		if( element.critical < element.nextCritical )
		{
			m_critical.color	= UnityEngine.Color.green;
		}
		else if( element.critical > element.nextCritical )
		{
			m_critical.color	= UnityEngine.Color.red;
		}
		
		if( element.avoid < element.nextAvoid )
		{
			m_avoid.color		= UnityEngine.Color.green;
		}
		else if( element.avoid > element.nextAvoid )
		{
			m_avoid.color		= UnityEngine.Color.red;
		}
		
		if( element.dex < element.nextDex )
		{
			m_dex.color			= UnityEngine.Color.green;
		}
		else if( element.dex > element.nextDex )
		{
			m_dex.color			= UnityEngine.Color.red;
		}
		
		if( element.hp < element.nextHp )
		{
			m_hp.color			= UnityEngine.Color.green;
		}
		else if( element.hp > element.nextHp )
		{
			m_hp.color			= UnityEngine.Color.red;
		}
	}
	
	public override void CloseSelf()
	{
		base.CloseSelf();
	}

	/// <summary>
	/// Runs when this window becomes active again, and restores what OnOpenedWindow hid.
	/// </summary>
	public override void OnActive()
	{
		base.OnActive();

		m_itemPanel.gameObject.SetActive( true );
		m_parRotation.SetActive( true );	
	}
	
	public override void OnOpenedWindow( GameObject windowObj )
	{
		base.OnOpenedWindow( windowObj );
		
		// Only a different window opening hides the panel and particles. This window's own opening
		// leaves them as they are.
		if( windowObj.gameObject != this.gameObject )
		{
			m_itemPanel.gameObject.SetActive( false );
			m_parRotation.SetActive( false );		
		}
	}
}
