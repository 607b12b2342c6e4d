/*
 * Sort and filter picker opened from TrainingSettingWindow. Initialize preselects the toggles from
 * the parent's current sort and filter and wires the decide button. _Sort passes the chosen values
 * to the parent's Sort, and closing without a decision calls SortCansel. The select sound on a
 * toggle change plays only once m_initialized is set, so preselection is silent.
 */
using UnityEngine;
using System.Collections.Generic;
/**
		修行キャラ絞込みウィンドウ
	 */
public class TrainingSortWindow : SubMenuWindow
{
	TrainingSettingWindow m_parent;

	[SerializeField]
	MhtbToggleGroup m_toggleGroup1;
	[SerializeField]
	MhtbToggleGroup m_toggleGroup2;
	[SerializeField]
	MhtbButton m_decide;

	/// <summary>
	/// Set by _Sort so that CloseSelf does not treat the close as a cancel.
	/// </summary>
	bool m_sortFlag;
	bool m_initialized;

	public static TrainingSortWindow Show()
	{
		SoundManager soundManager = SoundManager.GetInstance();
		soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT, 0.0f, false);
		string key = "Scene/Training/TrainingSortWindow";
		GameObject obj = SubMenuBase.ShowWindow(key, null, true);
		return obj.GetComponent<TrainingSortWindow>();
	}
	public void Initialize(TrainingSettingWindow parent)
	{
		m_parent = parent;

		m_toggleGroup1.onChange = () =>
		{
			if ( !m_initialized )
			{
				return;
			}
			//SE再生　ソート切り替え
			SoundManager soundManager = SoundManager.GetInstance();
			soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT, 0.0f, false);
		};
		m_toggleGroup2.onChange = () =>
		{
			if ( !m_initialized )
			{
				return;
			}
			//SE再生　ソート切り替え
			SoundManager soundManager = SoundManager.GetInstance();
			soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT, 0.0f, false);
		};

		List<MhtbToggle> list = m_toggleGroup1.list;

		for (var i = 0; i < list.Count; i++)
		{
			var item = list[i];
			item.SetDefaultLabelColor(
				FSColorUtility.ToColor("#ffffff"),
				FSColorUtility.ToColor("#2c1400"));
			item.SetPressedLabelColor(
				FSColorUtility.ToColor("#fffed4"),
				FSColorUtility.ToColor("#7d3500"));

			// Sort toggle i stands for sort value i + 1, so toggle 0 is selected when the parent's
			// sort is 1.
			if ((int)m_parent.GetSort() == i + 1)
			{
				item.value = true;
			}
			item.UpdateAnimation();
		}

		List<MhtbToggle> list2 = m_toggleGroup2.list;
		for (var i = 0; i < list2.Count; i++)
		{
			var item = list2[i];
			item.SetDefaultLabelColor(
				FSColorUtility.ToColor("#ffffff"),
				FSColorUtility.ToColor("#2c1400"));
			item.SetPressedLabelColor(
				FSColorUtility.ToColor("#fffed4"),
				FSColorUtility.ToColor("#7d3500"));

			// Filter toggles map directly: toggle i stands for WEAPON_TYPE value i.
			if ((int)m_parent.GetFilter() == i)
			{
				item.value = true;
			}
			item.UpdateAnimation();
		}

		m_decide.SetAction(_Sort);

		m_sortFlag = false;
		// Set last, so the onChange handlers stay silent while the toggles are preselected above.
		m_initialized = true;
	}

	public override void CloseSelf()
	{
		// Any close without a decision lets the parent restore its model anchor.
		if (!m_sortFlag)
		{
			//コールバック呼び出し
			m_parent.SortCansel();
		}
		base.CloseSelf();
	}

	public void _Sort()
	{
		TrainingMenuDefine.TRAINING_SORT sort =
			TrainingMenuDefine.TRAINING_SORT.TRAINING_SORT_NONE;
		WEAPON_TYPE filter = WEAPON_TYPE.WEAPON_TYPE_NONE;

		// Uses the same offsets as Initialize: with sort toggle 1 and filter toggle 0 checked, the
		// parent gets sort 2 and filter 0.
		sort = (TrainingMenuDefine.TRAINING_SORT)(m_toggleGroup1.GetCheckIndex() + 1);
		filter = (WEAPON_TYPE)m_toggleGroup2.GetCheckIndex();

		m_parent.Sort(sort, filter);
		m_sortFlag = true;
		CloseSelf();
	}
	/// <summary>
	/// 所持ゴールド、所持宝石表示を行うかどうか
	/// </summary>
	/// <returns>表示の有無</returns>
	public override bool IsVisibleGemGold()
	{
		return false;
	}
}
