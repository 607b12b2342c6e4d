/*
 * Shows one decimal digit. It keeps ten child objects named "0" to "9", tints all of them and
 * activates only the one that matches the number.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumberSprite : MonoBehaviour
{
	private List<GameObject> m_numberList = new List<GameObject>();

	public void Awake()
	{
		for (int i = 0; i < 10; i++)
		{
			// If a digit child is missing, the loop stops early, so the list keeps only the digits
			// found before the gap.
			GameObject obj = gameObject.FindDeep(""+i, true);
			if (obj == null)
			{
				DebugLog.LogError("ナンバーが足りない");
				return;
			}
			obj.SetActive(false);
			m_numberList.Add(obj);
		}
	}

	public void SetNumber(int number)
	{
		SetNumber(number, Color.white);
	}

	public void SetNumber(int number, Color color)
	{
		Color c = color;
		for (int i = 0; i < m_numberList.Count; i++)
		{
			GameObject obj = m_numberList[i];
			// The list index stands for the digit, so 7 shows child "7". A value such as -1 or 12
			// matches no index and hides every digit.
			obj.SetActive(i == number);
			UISprite sprite = obj.GetComponent<UISprite>();
			if (sprite == null)
			{
				continue;
			}
			sprite.color = c;
		}
	}

}
