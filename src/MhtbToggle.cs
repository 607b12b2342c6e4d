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

	// 情報：オフ時のラベル色
	private Color m_defaultColor = Color.white;
	private Color m_defaultEffectColor = Color.black;
	private Color m_defaultGradientTop = Color.white;
	private Color m_defaultGradientBottom = Color.white;
	private bool m_defaultApplyGradient = false;
	private bool m_isDefaultColorSet = false;

	// 情報：オン時のラベル色
	private Color m_pressedColor = Color.white;
	private Color m_pressedEffectColor = Color.black;
	private Color m_pressedGradientTop = Color.white;
	private Color m_pressedGradientBottom = Color.white;
	private bool m_pressedApplyGradient = false;
	private bool m_isPressedColorSet = false;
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
		m_defaultColor = color;
		m_defaultEffectColor = effectColor;
		m_defaultGradientTop = gradientTop;
		m_defaultGradientBottom = gradientBottom;
		m_defaultApplyGradient = applyGradient;
		m_isDefaultColorSet = true;
	}

	/// <summary>
	/// オン時のラベル色(色, 縁取り色, グラデーション上, グラデーション下, グラデーション有効)
	/// </summary>
	public void SetPressedLabelColor(Color color, Color effectColor, Color gradientTop = default(Color), Color gradientBottom = default(Color), bool applyGradient = false)
	{
		m_pressedColor = color;
		m_pressedEffectColor = effectColor;
		m_pressedGradientTop = gradientTop;
		m_pressedGradientBottom = gradientBottom;
		m_pressedApplyGradient = applyGradient;
		m_isPressedColorSet = true;
	}

	/// <summary>
	/// 現在の値に合わせてラベル色を反映する
	/// </summary>
	public void UpdateAnimation()
	{
		// Labels keep their own colours until a colour set for the current state is given.
		if (m_value ? !m_isPressedColorSet : !m_isDefaultColorSet)
		{
			return;
		}

		foreach (UILabel label in GetComponentsInChildren<UILabel>(true))
		{
			if (m_value)
			{
				label.color = m_pressedColor;
				label.effectColor = m_pressedEffectColor;
				label.gradientTop = m_pressedGradientTop;
				label.gradientBottom = m_pressedGradientBottom;
				label.applyGradient = m_pressedApplyGradient;
			}
			else
			{
				label.color = m_defaultColor;
				label.effectColor = m_defaultEffectColor;
				label.gradientTop = m_defaultGradientTop;
				label.gradientBottom = m_defaultGradientBottom;
				label.applyGradient = m_defaultApplyGradient;
			}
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
}
