/*
 * Lets the user pick a count order and an item category for the parent BringWindow, then applies
 * them. Show plays a sound effect and loads the window. Initialize wires both toggle groups,
 * presets them from the parent's current sort and sub filter, and binds the decide button to
 * _Sort. _Sort passes the choices back through the parent's Sort and closes the window.
 */
using UnityEngine;

public class BringSortWindow : SubMenuWindow
{
	private BringWindow m_parent;

	[SerializeField]
	private MhtbToggleGroup m_toggleGroup1;

	[SerializeField]
	private MhtbButton m_button11;

	[SerializeField]
	private MhtbButton m_button12;

	[SerializeField]
	private MhtbToggleGroup m_toggleGroup2;

	[SerializeField]
	private MhtbButton m_button21;

	[SerializeField]
	private MhtbButton m_button22;

	[SerializeField]
	private MhtbButton m_button23;

	[SerializeField]
	private MhtbButton m_button24;

	[SerializeField]
	private MhtbButton m_button25;

	[SerializeField]
	private MhtbButton m_button26;

	[SerializeField]
	private MhtbButton m_decide;

	/// <summary>
	/// Set only at the end of Initialize, so presetting the toggles plays no sound.
	/// </summary>
	private bool m_initialized;

	public static BringSortWindow Show()
	{
		SoundManager.GetInstance().GenerateSE(222, 0f, false);
		string str = "Scene/Bring/BringSortWindow";
		GameObject gameObject = SubMenuBase.ShowWindow(str, null, true);
		return gameObject.GetComponent<BringSortWindow>();
	}

	public void Initialize(BringWindow parent)
	{
		this.m_parent = parent;
		this.m_toggleGroup1.onChange = delegate
		{
			if (!this.m_initialized)
			{
				return;
			}
			SoundManager.GetInstance().GenerateSE(221, 0f, false);
		};
		this.m_toggleGroup2.onChange = delegate
		{
			if (!this.m_initialized)
			{
				return;
			}
			SoundManager.GetInstance().GenerateSE(221, 0f, false);
		};
		MhtbToggle[] componentsInChildren = this.m_toggleGroup1.transform.GetComponentsInChildren<MhtbToggle>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			MhtbToggle mhtbToggle = componentsInChildren[i];
			mhtbToggle.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"), default(Color), default(Color), false);
			mhtbToggle.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"), default(Color), default(Color), false);
			// Toggle index 0 matches many-first and index 1 matches few-first. Any other sort
			// leaves this group's toggles as authored.
			if (i + 1 == 1 && this.m_parent.GetSort() == BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_COUNT_MANY)
			{
				mhtbToggle.value = true;
			}
			else if (i + 1 == 2 && this.m_parent.GetSort() == BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_COUNT_FEW)
			{
				mhtbToggle.value = true;
			}
			mhtbToggle.UpdateAnimation();
		}
		MhtbToggle[] componentsInChildren2 = this.m_toggleGroup2.transform.GetComponentsInChildren<MhtbToggle>();
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			MhtbToggle mhtbToggle2 = componentsInChildren2[j];
			mhtbToggle2.SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"), default(Color), default(Color), false);
			mhtbToggle2.SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"), default(Color), default(Color), false);
			// The toggle index is cast straight to the category enum, so child order must follow
			// the enum values; the toggle at index 2 stands for category value 2.
			if (this.m_parent.GetSubFilter() == (BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)j)
			{
				mhtbToggle2.value = true;
			}
			mhtbToggle2.UpdateAnimation();
		}
		this.m_decide.SetAction(new EventDelegate.Callback(this._Sort));
		this.m_initialized = true;
	}

	public void _Sort()
	{
		BelongingsMenuDefines.BELONGINGS_SORT sort = BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_NONE;
		BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY subFilter = BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_NONE;
		// A check index other than 0 or 1 leaves the sort as NONE.
		switch (this.m_toggleGroup1.GetCheckIndex() + 1)
		{
		case 1:
			sort = BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_COUNT_MANY;
			break;
		case 2:
			sort = BelongingsMenuDefines.BELONGINGS_SORT.BELONGINGS_SORT_COUNT_FEW;
			break;
		}
		// The category is read back by the same index-to-enum cast used when presetting.
		subFilter = (BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)this.m_toggleGroup2.GetCheckIndex();
		this.m_parent.Sort(sort, subFilter);
		this.CloseSelf();
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}

	public override bool IsVisibleGemGold()
	{
		return false;
	}
}
