using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MH+用トグル
/// タップでオン・オフし、グループに入っていればグループ内の一つだけがオンになる
/// </summary>
public class MhtbToggle : MonoBehaviour
{
	/// <summary>
	/// 値が変わった時に呼ばれる
	/// </summary>
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>
	/// 所属しているグループ(MhtbToggleGroup.Add で設定される)
	/// </summary>
	public MhtbToggleGroup group { get; set; }

	#region メンバ変数
	private bool m_value = false;

	// 情報：オフ時・オン時のラベル色(null なら未設定で、ラベルは自分の色のまま)
	private LabelColor m_defaultColor = null;
	private LabelColor m_pressedColor = null;
	#endregion // メンバ変数

	/// <summary>
	/// オン・オフ
	/// グループ内でオンにすると他はオフになり、その後グループの onChange が呼ばれる
	/// </summary>
	public bool value
	{
		get { return m_value; }
		set
		{
			if (m_value == value)
			{
				return;
			}
			m_value = value;

			// Others in the group are turned off before this toggle's callbacks run, so a handler
			// reading the group sees the new single selection.
			if (m_value && group != null)
			{
				group._OnToggleChecked(this);
			}

			UpdateAnimation();
			EventDelegate.Execute(onChange);

			if (m_value && group != null)
			{
				group._NotifyChange();
			}
		}
	}

	#region public methods
	/// <summary>
	/// オフ時のラベル色(色, 縁取り色, グラデーション上, グラデーション下, グラデーション有効)
	/// </summary>
	public void SetDefaultLabelColor(Color color, Color effectColor, Color gradientTop = default(Color), Color gradientBottom = default(Color), bool applyGradient = false)
	{
		m_defaultColor = new LabelColor(color, effectColor, gradientTop, gradientBottom, applyGradient);
	}

	/// <summary>
	/// オン時のラベル色(色, 縁取り色, グラデーション上, グラデーション下, グラデーション有効)
	/// </summary>
	public void SetPressedLabelColor(Color color, Color effectColor, Color gradientTop = default(Color), Color gradientBottom = default(Color), bool applyGradient = false)
	{
		m_pressedColor = new LabelColor(color, effectColor, gradientTop, gradientBottom, applyGradient);
	}

	/// <summary>
	/// 現在の値に合わせてラベル色を反映する
	/// </summary>
	public void UpdateAnimation()
	{
		// Labels keep their own colours until a colour set for the current state is given.
		LabelColor labelColor = m_value ? m_pressedColor : m_defaultColor;
		if (labelColor == null)
		{
			return;
		}

		foreach (UILabel label in GetComponentsInChildren<UILabel>(true))
		{
			labelColor.Apply(label);
		}
	}
	#endregion // public methods

	#region NGUI event
	// 情報：タップ
	private void OnClick()
	{
		if (!enabled)
		{
			return;
		}

		// In a group a tap only checks (radio button); alone it flips (check box).
		if (group != null)
		{
			value = true;
		}
		else
		{
			value = !value;
		}
	}
	#endregion // NGUI event

	// ラベル色(色, 縁取り色, グラデーション上, グラデーション下, グラデーション有効)
	private class LabelColor
	{
		private readonly Color m_color;
		private readonly Color m_effectColor;
		private readonly Color m_gradientTop;
		private readonly Color m_gradientBottom;
		private readonly bool m_applyGradient;

		public LabelColor(Color color, Color effectColor, Color gradientTop, Color gradientBottom, bool applyGradient)
		{
			m_color = color;
			m_effectColor = effectColor;
			m_gradientTop = gradientTop;
			m_gradientBottom = gradientBottom;
			m_applyGradient = applyGradient;
		}

		public void Apply(UILabel label)
		{
			label.color = m_color;
			label.effectColor = m_effectColor;
			label.gradientTop = m_gradientTop;
			label.gradientBottom = m_gradientBottom;
			label.applyGradient = m_applyGradient;
		}
	}
}
