/*
 * Member plate whose lifecycle, Initialize and SetNumber bodies are empty; only StartEffect acts,
 * stopping any coroutine held in m_coroutine before starting one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MemberPlateComponent : MonoBehaviour
{
	private IEnumerator m_coroutine;

	private void Start ()
	{
	}

	private void Update ()
	{
	}

	public void Initialize(CharacterDefine.PLAYER_TYPE playerType,string name, UIAtlas atlas)
	{
	}

	public void SetNumber(long val, NumberObjOption option = null)
	{
	}

	public void StartEffect(long val, NumberObjOption option = null)
	{
		if( null != m_coroutine)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		StartCoroutine(m_coroutine);
	}
}
