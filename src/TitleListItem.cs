/*
 * A list row for one title. Create instantiates the prefab and stores the title and click
 * callback. Start shows the title's name and wires the child UIButton to OnClick, which passes
 * this row back so the caller can read titleData and its toggle.
 */
using System;
using UnityEngine;

public class TitleListItem : BaseMonoBehaviour
{
	[SerializeField]
	private UILabel m_lblName;

	[SerializeField]
	private MhtbToggle	m_toggle;

	public TitleParam		titleData;

	private Action<TitleListItem> m_callback;

	public static TitleListItem Create(TitleParam title,Action<TitleListItem> callback)
	{
		string prefabPath = "Scene/Battle/TitleListItem";
		GameObject prefabObj = ResourceUtility.InstantiatePrefab(prefabPath, true);
		var component = prefabObj.GetComponent<TitleListItem>();
		// Must be set before Start, which reads its name for the label.
		component.titleData = title;
		component.m_callback = callback;
		return component;
	}

	public override void Start () {
		base.Start();

		m_lblName.text = this.titleData.name;

		EventDelegate.Add(GetComponentInChildren<UIButton>().onClick, OnClick);
	}

	public override void Update () {
		base.Update();
	}

	public void OnClick()
	{ 
		// Passes the row itself to the callback stored by Create.
		ActionUtility.Call(m_callback, this);
	}

	public MhtbToggle GetToggle()
	{
		return m_toggle;
	}
}
