/*
 * One row in the notice list. It shows the date, the title cut to 20 characters and the category,
 * and hides its NEW mark for notices already seen. Clicking the row passes the stored NoticeParam
 * to onClickDetailButton, which the window sets to open the detail view.
 */
using UnityEngine;

public class NoticeItemCompornent : BaseMonoBehaviour
{
	[SerializeField] private UILabel m_lblDate;
	[SerializeField] private UILabel m_lblTitle;
	[SerializeField] private UISprite m_sprite;
	[SerializeField] private UILabel m_lblcutegory;
	[SerializeField] private UILabel m_new;
	[SerializeField] private GameObject m_noticeItemPrefab;

	private NoticeParam m_param;

    public System.Action<NoticeParam> onClickDetailButton;

	public static NoticeItemCompornent CreateInstance(NoticeParam param)
	{
		GameObject prefab = ResourceUtility.InstantiatePrefab("Scene/Notice/NoticeListItem");
		NoticeItemCompornent comp = GameObjectUtility.SafeGetComponent<NoticeItemCompornent>(prefab);
		comp.Initialize(param);
		return comp;
	}

	public void Initialize(NoticeParam param)
	{
		m_param = param;

		System.DateTime dateTime = System.DateTime.Parse(param.start_date);
		m_lblDate.text = dateTime.ToString("yyyy/MM/dd");

		// タイトルが長すぎるとリスト幅を超えるのでここで長すぎるタイトルはカットしておく.//
		if (param.title.Length > 20)
		{
			m_lblTitle.text = param.title.Substring(0, 20);
		}
		else
		{
			m_lblTitle.text = param.title;
		}

		m_sprite.spriteName = EnumExtensions.GetVariable((NOTICE_CATEGORY)param.category);
		m_lblcutegory.text = EnumExtensions.GetText((NOTICE_CATEGORY)param.category);

		UIUtilities.UIUtility.SetButtonActionInChildren(m_noticeItemPrefab, OnClickDetail, true);

		// 既読のお知らせならNEWのフラグを消す
		if (!string.Equals(SaveDataUtility.GetString("notice_start_date_key", string.Empty), string.Empty))
		{
			System.DateTime oldNoticeTime = System.DateTime.Parse(SaveDataUtility.GetString("notice_start_date_key", string.Empty));

			if (oldNoticeTime >= System.DateTime.Parse(param.start_date))
			{
				m_new.gameObject.SetActive(false);
			}
		}

	}

	/// <summary>
	/// ActionUtility.Call is given the handler and the stored param together. The window assigns
	/// this handler right after the row is created.
	/// </summary>
	public void OnClickDetail()
	{
		ActionUtility.Call(onClickDetailButton, m_param);
	}

}
