/*
 * A sort and filter dialog for the party menu. Show loads the window prefab, and Initialize must
 * then receive the party menu so that its current sort and filter can preselect the toggles. The
 * decide button passes the chosen values back through Sort and then closes the window. The first
 * toggle group maps list index i to sort value i+1, and the second maps index i straight to the
 * weapon filter value.
 */
using System;
using UIUtilities;
using UnityEngine;

public class PartySortWindow : SubMenuWindow
{
	PartyMenuComponent			m_parent;
	[SerializeField] MhtbToggleGroup
							m_toggleGroup1;
	[SerializeField] MhtbToggleGroup
							m_toggleGroup2;
	[SerializeField] MhtbButton
							m_decide;

	// ========================================
	static public PartySortWindow	Show()
	{
		string	resourcePath = "Scene/Party/PartySortWindow";
		var	window = ShowWindow(resourcePath);
		return window.GetComponent<PartySortWindow>();
	}

	// ========================================
	public void	Initialize(PartyMenuComponent parent)
	{
		m_parent = parent;
		m_toggleGroup1.onChange = () =>
		{
			SoundManager.GetInstance().GenerateSE(221,0,false);
		};

		m_toggleGroup2.onChange = () =>
		{
			SoundManager.GetInstance().GenerateSE(221,0,false);
		};

		var toggles1 = m_toggleGroup1.list;
		for(var cntL0 = 0; cntL0 < toggles1.Count ; ++cntL0)
		{
			var toggle = toggles1[cntL0];
			toggle.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"),
		                                       FSColorUtility.ToColor("#2c1400"),
		                                       Color.clear,Color.clear);
			toggle.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"),
		                                       FSColorUtility.ToColor("#7d3500"),
		                                       Color.clear,Color.clear);
			// Sort values are offset by one from toggle indices, so a current sort of 2 checks the
			// toggle at index 1. If nothing matches, no toggle in this group is preselected.
			if(((int)m_parent.GetSort()) == (cntL0+1))
			{
				toggle.value = true;
			}
			toggle.UpdateAnimation();
		}

		var toggles2 = m_toggleGroup2.list;
		for(var cntL0 = 0; cntL0 < toggles2.Count ; ++cntL0)
		{
			var toggle = toggles2[cntL0];
			toggle.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"),
		                                       FSColorUtility.ToColor("#2c1400"),
		                                       Color.clear,Color.clear);
			toggle.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"),
		                                       FSColorUtility.ToColor("#7d3500"),
		                                       Color.clear,Color.clear);
			if(((int)m_parent.GetFilter()) == ((int)cntL0))
			{
				toggle.value = true;
			}
			toggle.UpdateAnimation();
		}

		//決定
		m_decide.SetAction(new EventDelegate.Callback(_Sort));
	}

	public void	_Sort()
	{
		PartyMenuDefines.PARTY_SORT sort = PartyMenuDefines.PARTY_SORT.PARTY_SORT_NONE;
		WEAPON_TYPE	filter = WEAPON_TYPE.WEAPON_TYPE_NONE;

		// Reverses the offsets used in Initialize: checked index 1 gives sort 2, and the filter
		// index is cast unchanged.
		sort = (PartyMenuDefines.PARTY_SORT)(m_toggleGroup1.GetCheckIndex()+1);
		filter = (WEAPON_TYPE)(m_toggleGroup2.GetCheckIndex());

		m_parent.Sort(sort,filter);
		CloseSelf();
	}

	public override void	CloseSelf()
	{
		// Resets the main menu's home button effect before the base close runs.
		SubMenuBase.GetMainMenu().SetHomeBtnEffectCommons(false);
		base.CloseSelf();
	}

	public override bool	IsVisibleGemGold()
	{
		return false;
	}
}
