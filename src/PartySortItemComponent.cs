/*
 * A toggle row in the party sort list that stores a sort type and a weapon filter, shows or hides
 * itself, and reads or sets the MhtbToggle on its own object.
 */
using UIUtilities;
using UnityEngine;

public class PartySortItemComponent : MonoBehaviour
{
	PartyMenuDefines.PARTY_SORT	m_sortType;
	WEAPON_TYPE					m_filter;

	// ====================================
	// public メソッド
	// ====================================

	public void	Initialize(string label, PartyMenuDefines.PARTY_SORT sortType,WEAPON_TYPE weaponType)
	{
		UIUtility.SetLabel(this.gameObject,"Label",label);

		m_sortType = sortType;
		m_filter = weaponType;

		this.transform.gameObject.SetActive(true);
	}

	/// <summary>
	/// Resets both stored values to their NONE members before hiding, so a hidden row reports no
	/// sort or filter.
	/// </summary>
	public void	Desiabled()
	{
		m_sortType = PartyMenuDefines.PARTY_SORT.PARTY_SORT_NONE;
		m_filter = WEAPON_TYPE.WEAPON_TYPE_NONE;

		this.transform.gameObject.SetActive(false);
	}

	public PartyMenuDefines.PARTY_SORT	GetSort()
	{
		return m_sortType;
	}

	public WEAPON_TYPE	GetSubFilter()
	{
		return m_filter;
	}

	public bool	IsSelect()
	{
		var	toggle = this.transform.GetComponent<MhtbToggle>();
		return toggle.value;
	}
	
	public void	Select()
	{
		MhtbToggle toggle = this.transform.GetComponent<MhtbToggle>();
		toggle.value = true;
	}
}
