/*
 * A list row for one skill ticket: Create instantiates the prefab and stores the ticket and
 * callback, Start shows the ticket name and hooks the child button, and a click passes this row to
 * the callback.
 */
using UnityEngine;

public class SkillListItem : BaseMonoBehaviour
{
	[SerializeField]
	private UILabel m_lblName;

	public BelongingsMenuDefines.SKILL_TICKET_ITEM ticket;

	private System.Action<SkillListItem> m_callback;

	public static SkillListItem Create(BelongingsMenuDefines.SKILL_TICKET_ITEM ticket, System.Action<SkillListItem> callback)
	{
		string path = "Scene/Belongings/SkillListItem";
		GameObject gameObject = ResourceUtility.InstantiatePrefab(path, true);
		SkillListItem component = gameObject.GetComponent<SkillListItem>();
		component.ticket = ticket;
		component.m_callback = callback;
		return component;
	}

	public override void Start()
	{
		base.Start();
		this.m_lblName.text = this.ticket.ticketName;
		EventDelegate.Add(base.GetComponentInChildren<UIButton>().onClick, new EventDelegate.Callback(this.OnClick));
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClick()
	{
		ActionUtility.Call<SkillListItem>(this.m_callback, this);
	}
}
