/*
 * A numeric stepper: two buttons raise or lower an integer by a fixed step within a min/max range,
 * a label shows it through a format string, and onChangeAction receives the new value and the
 * delta. Start wires the clicks and applies the default value. Every change runs UpdateValue and
 * then UpdateButton, which enables each button from the range and the optional external
 * conditions.
 */
using System;
using UnityEngine;

[AddComponentMenu("Indecrement")]
public class Indecrement : BaseMonoBehaviour
{
	public struct EventArgs
	{
		public int currentValue;

		public int changeValue;
	}

	[SerializeField]
	private MhtbButton m_btnIncrement;

	[SerializeField]
	private MhtbButton m_btnDecrement;

	[SerializeField]
	private UILabel m_lblValue;

	[SerializeField]
	private int m_changeValue = 1;

	[SerializeField]
	private string m_format = "{0}";

	[SerializeField]
	public int m_defaultValue;

	[SerializeField]
	private int m_max = int.MaxValue;

	[SerializeField]
	private int m_min;

	[HideInInspector]
	public int value;

	[HideInInspector]
	public Action<Indecrement, EventArgs> onChangeAction;

	[HideInInspector]
	public Func<bool> maxCondition;

	[HideInInspector]
	public Func<bool> minCondition;

	private bool _isEnabled = true;

	public int max
	{
		get
		{
			return this.m_max;
		}
		set
		{
			this.m_max = value;
		}
	}

	public int min
	{
		get
		{
			return this.m_min;
		}
		set
		{
			this.m_min = value;
		}
	}

	public bool isEnabled
	{
		get
		{
			return this._isEnabled;
		}
		set
		{
			this._isEnabled = value;
			// Setting false disables both buttons, and UpdateButton then leaves them alone until
			// this is true again.
			if (this.m_btnIncrement != null)
			{
				this.m_btnIncrement.SetEnabled(value);
			}
			if (this.m_btnDecrement != null)
			{
				this.m_btnDecrement.SetEnabled(value);
			}
		}
	}

	public void isActive(bool isActive)
	{
		this.m_btnIncrement.gameObject.SetActive(isActive);
		this.m_btnDecrement.gameObject.SetActive(isActive);
	}

	public override void Start()
	{
		base.Start();
		EventDelegate.Add(this.m_btnIncrement.onClick, new EventDelegate.Callback(this.OnClickIncrementButton));
		EventDelegate.Add(this.m_btnDecrement.onClick, new EventDelegate.Callback(this.OnClickDecrementButton));
		// This goes through the same path as a click, so listeners attached before Start also
		// receive the default value.
		this.UpdateValue(this.m_defaultValue);
		this.UpdateButton();
	}

	private void OnClickIncrementButton()
	{
		// A true maxCondition makes the click do nothing, with no sound and no change.
		if (FuncUtility.Call<bool>(this.maxCondition))
		{
			return;
		}
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT, 0f, false);
		this.UpdateValue(this.value + this.m_changeValue);
		this.UpdateButton();
	}

	private void OnClickDecrementButton()
	{
		if (FuncUtility.Call<bool>(this.minCondition))
		{
			return;
		}
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(SeDefine.Constants.SE_ID_SELECT, 0f, false);
		this.UpdateValue(this.value - this.m_changeValue);
		this.UpdateButton();
	}

	public void SetValue(int newValue)
	{
		this.UpdateValue(newValue);
		this.UpdateButton();
	}

	private bool IsInvalidValue(int value)
	{
		return value < this.m_min || value > this.m_max;
	}

	private void UpdateValue(int newValue)
	{
		// Out-of-range values are rejected unless equal to the current value, so re-setting the
		// same value refreshes the label and fires a zero delta. With min 0, max 5 and value 5, a
		// step of 1 gives 6, which is ignored.
		if (this.value != newValue && this.IsInvalidValue(newValue))
		{
			return;
		}
		int num = this.value;
		this.value = newValue;
		this.m_lblValue.text = string.Format(this.m_format, this.value);
		// The delta is taken from the old value: going from 3 to 5 reports changeValue 2.
		this.NotifyChangeEvent(newValue - num);
	}

	public void UpdateButton()
	{
		if (!this.isEnabled)
		{
			return;
		}
		// The conditions can only disable a button that the range check left enabled.
		this.m_btnDecrement.SetEnabled(this.value > this.m_min);
		if (FuncUtility.Call<bool>(this.minCondition))
		{
			this.m_btnDecrement.SetEnabled(false);
		}
		this.m_btnIncrement.SetEnabled(this.value < this.m_max);
		if (FuncUtility.Call<bool>(this.maxCondition))
		{
			this.m_btnIncrement.SetEnabled(false);
		}
	}

	private void NotifyChangeEvent(int changeValue)
	{
		Indecrement.EventArgs args = default(Indecrement.EventArgs);
		args.changeValue = changeValue;
		args.currentValue = this.value;
		ActionUtility.Call<Indecrement, Indecrement.EventArgs>(this.onChangeAction, this, args);
	}

	public void SetFormat(string format)
	{
		this.m_format = format;
	}
}
