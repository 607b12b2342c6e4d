using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MH+用トグルグループ
/// 子のトグル(と Add されたトグル)のうち一つだけをオンにする
/// </summary>
public class MhtbToggleGroup : MonoBehaviour
{
	/// <summary>
	/// グループ内のトグル(並び順がインデックス)
	/// </summary>
	public List<MhtbToggle> list = new List<MhtbToggle>();

	/// <summary>
	/// 選択が変わった時に呼ばれる
	/// </summary>
	public Action onChange { private get; set; }

	#region unity methods
	private void Awake()
	{
		// Toggles placed under the group in the prefab join it in hierarchy order.
		foreach (MhtbToggle toggle in GetComponentsInChildren<MhtbToggle>(true))
		{
			Add(toggle);
		}
	}
	#endregion // unity methods

	#region public methods
	/// <summary>
	/// トグルを追加
	/// </summary>
	public void Add(MhtbToggle toggle)
	{
		if (toggle == null || list.Contains(toggle))
		{
			return;
		}
		list.Add(toggle);
		toggle.group = this;

		// A toggle that joins already checked becomes the selection.
		if (toggle.value)
		{
			_OnToggleChecked(toggle);
		}
	}

	/// <summary>
	/// 全てのトグルを外す
	/// </summary>
	public void Clear()
	{
		foreach (MhtbToggle toggle in list)
		{
			if (toggle != null && toggle.group == this)
			{
				toggle.group = null;
			}
		}
		list.Clear();
	}

	/// <summary>
	/// オンになっているトグルのインデックス(無ければ-1)
	/// </summary>
	public int GetCheckIndex()
	{
		return list.FindIndex(x => x != null && x.value);
	}

	/// <summary>
	/// 指定インデックスのトグルをオンにする
	/// </summary>
	public void SetCheckIndex(int index)
	{
		if (index < 0 || index >= list.Count)
		{
			return;
		}
		list[index].value = true;
	}
	#endregion // public methods

	#region MhtbToggle から呼ばれる
	/// <summary>
	/// checked 以外をオフにする
	/// </summary>
	internal void _OnToggleChecked(MhtbToggle checkedToggle)
	{
		foreach (MhtbToggle toggle in list)
		{
			if (toggle != null && toggle != checkedToggle)
			{
				toggle.value = false;
			}
		}
	}

	internal void _NotifyChange()
	{
		if (onChange != null)
		{
			onChange();
		}
	}
	#endregion // MhtbToggle から呼ばれる
}
