using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// リザルト用の数字表示
/// 子の NumberSprite を桁として並べ、数値を一桁ずつ表示する
/// </summary>
public class ResultNumberObjUtility : MonoBehaviour
{
	/// <summary>
	/// 寄せ
	/// </summary>
	public enum ALIGNMENT
	{
		LEFT,
		RIGHT,
	}

	private List<NumberSprite> m_digitList = new List<NumberSprite>();
	private ALIGNMENT m_alignment = ALIGNMENT.RIGHT;
	private Color m_color = Color.white;

	/// <summary>
	/// 初期化(全桁非表示)
	/// </summary>
	/// <param name="isTop">一位の行か(桁を黄色で表示)</param>
	/// <param name="digitNum">桁数</param>
	/// <param name="space">桁の間隔</param>
	/// <param name="alignment">寄せ</param>
	public void Initialize(bool isTop, int digitNum, float space, ALIGNMENT alignment)
	{
		m_alignment = alignment;
		m_color = isTop ? Color.yellow : Color.white;

		m_digitList.Clear();
		NumberSprite[] digits = GetComponentsInChildren<NumberSprite>(true);
		for (int i = 0; i < digits.Length && i < digitNum; i++)
		{
			m_digitList.Add(digits[i]);
		}

		// Digits are laid out left to right from this object's origin; a right-aligned number ends
		// at the origin instead.
		float offset = (alignment == ALIGNMENT.RIGHT) ? -space * (m_digitList.Count - 1) : 0.0f;
		for (int i = 0; i < m_digitList.Count; i++)
		{
			m_digitList[i].transform.localPosition = new Vector3(offset + space * i, 0.0f, 0.0f);
			m_digitList[i].SetNumber(-1);
		}
	}

	/// <summary>
	/// 数値の設定
	/// 桁数を超える上の桁は表示しない
	/// </summary>
	public void SetNumber(int number, NumberObjOption option = null)
	{
		string text = Mathf.Abs(number).ToString();
		int count = m_digitList.Count;
		for (int i = 0; i < count; i++)
		{
			// Right alignment fills from the last digit object, left alignment from the first.
			int charIndex = (m_alignment == ALIGNMENT.RIGHT) ? text.Length - count + i : i;
			int digit = (0 <= charIndex && charIndex < text.Length) ? text[charIndex] - '0' : -1;
			m_digitList[i].SetNumber(digit, m_color);
		}
	}
}
