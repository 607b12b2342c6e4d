/*
 * Fills the detail panel for a single notice. It shows the start date with the first 20 characters
 * of the title, the notice text cut to 403 characters, and the category's sprite and label. A
 * static factory instantiates the prefab and initializes it. Destroy removes the object held in
 * m_noticeDetailPrefab.
 */
using UnityEngine;

public class NoticeDetailComponent : BaseMonoBehaviour
{
	[SerializeField] private UILabel m_lblTitle;
	[SerializeField] private UISprite m_sprite;
	[SerializeField] private UILabel m_lblcutegory;
	[SerializeField] private UILabel m_lblDetail;
	[SerializeField] private GameObject m_noticeDetailPrefab;

	public static NoticeDetailComponent CreateInstance(NoticeParam param)
	{
		GameObject prefab = ResourceUtility.InstantiatePrefab("Scene/Notice/NoticeDetailListItem");
		NoticeDetailComponent comp = GameObjectUtility.SafeGetComponent<NoticeDetailComponent>(prefab);
		comp.Initialize(param);
		return comp;
	}

	public void Initialize(NoticeParam param)
	{
		// DateTime.Parse throws if start_date is not in a format it accepts.
		System.DateTime dateTime = System.DateTime.Parse(param.start_date);

		string title = string.Empty;
		if (param.title.Length > 20)
		{
			title = param.title.Substring(0, 20);
		}
		else
		{
			title = param.title;
		}
		m_lblTitle.text = dateTime.ToString("yyyy/MM/dd") + " " + title;

		if (param.text.Length > 403)
		{
			m_lblDetail.text = param.text.Substring(0, 403);
		}
		else
		{
			m_lblDetail.text = param.text;
		}

		m_sprite.spriteName = EnumExtensions.GetVariable((NOTICE_CATEGORY)param.category);
		m_lblcutegory.text = EnumExtensions.GetText((NOTICE_CATEGORY)param.category);
	}

	public void Destroy()
	{
		Object.Destroy(m_noticeDetailPrefab);
	}
}
