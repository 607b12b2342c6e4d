/*
 * Shows one announcement in a popup. Show opens the prefab and stores the announcement data, then
 * Initialize fills a countdown to the end date, loads the banner texture and wires the tap action.
 * Closing and tapping stay off until the texture arrives. A per-announcement "don't show today"
 * flag lives in save data: OnChecked writes the flag with the current time, CanShowAnnounce reads
 * it, and TryClearChecked deletes the flag once the user's last login falls on a different
 * calendar day from the stored time.
 */
using UnityEngine;
using System;
using UIUtilities;

public class AnnouncementWindow : SubMenuWindow
{
	[SerializeField]
	private GameObject m_texture;
	[SerializeField]
	private ButtonHandler m_btnHandler;
	[SerializeField]
	private GameObject m_checkbox;
	[SerializeField]
	private UILabel m_labelTitleRight;
	[SerializeField]
	private UILabel m_labelValueRight;
	[SerializeField]
	private UILabel m_labelDateRight;
	[SerializeField]
	private UILabel m_labelTitleLeft;
	[SerializeField]
	private UILabel m_labelValueLeft;
	[SerializeField]
	private UILabel m_labelDateLeft;

	private AnnouncementDefine.AnnouncementData m_announceParam = null;
	private static bool s_isShown = false;

	public static void Show(AnnouncementDefine.AnnouncementData announce, bool enableCheckBox = true)
	{
		var window = ShowWindow("UI/AnnounceWindow/AnnounceWindow");
		var component = window.SafeGetComponent<AnnouncementWindow>();
		// The data must be set before Initialize, which reads it for the countdown, texture and
		// tap action.
		component.m_announceParam = announce;
		component.Initialize(enableCheckBox);
	}

	public static void TryClearChecked(AnnouncementDefine.AnnouncementParam announceParam)
	{
		var user = GameDataManager.GetInstance().GetUserData().user;
		// A missing key yields an empty string, so an announcement never checked leaves everything
		// as is.
		string s = SaveDataUtility.GetString(GetCheckedDateKey(announceParam), string.Empty);
		if( !string.IsNullOrEmpty(s) )
		{
			var d = DateTime.Parse(s);
			// Only calendar dates are compared: checked on one day with a last login on the next
			// removes the flag, while the stored date string is kept.
			if( DateTime.Parse(user.last_login_at).Date != d.Date )
			{
				SaveDataUtility.DeleteKey(GetCheckedBoolKey(announceParam));
			}
		}
	}

	public static bool CanShowAnnounce(AnnouncementDefine.AnnouncementParam announceParam)
	{
		// A flag never saved defaults to false, so the announcement shows.
		return !SaveDataUtility.GetBool(GetCheckedBoolKey(announceParam), false);
	}

	/// <summary>
	/// Both keys append id and resource, giving each announcement its own flag and date entry.
	/// </summary>
	private static string GetCheckedBoolKey(AnnouncementDefine.AnnouncementParam announceParam)
	{
		return "KEY_IS_DONT_SHOW_ANNOUNCEMENT_IN_TODAY" + announceParam.id + announceParam.resource;
	}
	private static string GetCheckedDateKey(AnnouncementDefine.AnnouncementParam announceParam)
	{
		return "KEY_DONT_SHOW_ANNOUNCEMENT_DATETIME" + announceParam.id + announceParam.resource;
	}

	public override void Awake()
	{
		base.Awake();
		// Clears the texture so nothing stale shows before the asynchronous load in Initialize.
		m_texture.SetTextureInChildren(null);
	}

	public void Initialize(bool enableCheckBox = true)
	{
		if (enableCheckBox)
		{
			m_checkbox.SetToggleActionInChildren(OnChecked);
		}
		else
		{
			// Without a checkbox, the parent holding it is hidden and no toggle action is
			// attached.
			m_checkbox.transform.parent.gameObject.SetActive(false);;
		}

		m_checkbox.GetComponent<BoxCollider>().center = new Vector3(215, 0, 0);
		m_checkbox.GetComponent<BoxCollider>().size = new Vector3(500, 80, 0);

		// Labels start empty, so no countdown shows when there is no finish data or the end time
		// has already passed.
		m_labelTitleRight.text = string.Empty;
		m_labelValueRight.text = string.Empty;
		m_labelDateRight.text = string.Empty;
		m_labelTitleLeft.text = string.Empty;
		m_labelValueLeft.text = string.Empty;
		m_labelDateLeft.text = string.Empty;

		if( m_announceParam.finish != null ) {
		    ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
			
			// Both times must match this exact format, or ParseExact throws.
			var nowDate = DateTime.ParseExact(m_announceParam.nowDate, "yyyy-MM-dd HH:mm:ss", null);
			var finDate = DateTime.ParseExact(m_announceParam.finish.finish_date, "yyyy-MM-dd HH:mm:ss", null);
			
			if( finDate >= nowDate ) {
				var diff = finDate - nowDate;

				// With a day or more left only whole days show, with title and unit text; e.g. 2
				// days 5 hours shows "2".
				if( diff.Days > 0 ) {

					m_labelTitleRight.text = paramManager.GetMessage("IDC_TEXT_0000368");
					m_labelTitleLeft.text = paramManager.GetMessage("IDC_TEXT_0000368");
					
					m_labelValueRight.text = diff.Days.ToString();
					m_labelValueLeft.text = diff.Days.ToString();
					
					m_labelDateRight.text = paramManager.GetMessage("IDC_TEXT_0000369");
					m_labelDateLeft.text = paramManager.GetMessage("IDC_TEXT_0000369");
					// Labels are laid out right to left: the value sits left of the date label by
					// its width and the title left of both, e.g. widths 40 and 30 put the value at
					// -40 and the title at -70. The left set copies these positions.
					float offx = m_labelDateRight.width;
					m_labelValueRight.transform.localPosition = new Vector3( -offx, 0, 0 );
					offx = m_labelValueRight.width + offx;
					m_labelTitleRight.transform.localPosition = new Vector3( -offx, 0, 0 );
					m_labelTitleLeft.transform.localPosition = m_labelTitleRight.transform.localPosition;
					m_labelValueLeft.transform.localPosition = m_labelValueRight.transform.localPosition;
					m_labelDateLeft.transform.localPosition = m_labelDateRight.transform.localPosition;
				}
				else {
					m_labelTitleRight.text = paramManager.GetMessage("IDC_TEXT_0000368");
					m_labelTitleLeft.text = paramManager.GetMessage("IDC_TEXT_0000368");

					// Under a day shows hours and two-digit minutes, e.g. 3 h 5 min gives "3:05",
					// with no unit text.
					m_labelValueRight.text = diff.Hours.ToString() + ":" + diff.Minutes.ToString("D2");
					m_labelValueLeft.text = diff.Hours.ToString() + ":" + diff.Minutes.ToString("D2");
					m_labelDateRight.text = string.Empty;
					m_labelDateLeft.text = string.Empty;
					float offx = m_labelDateRight.width;
					m_labelValueRight.transform.localPosition = new Vector3( -offx, 0, 0 );
					offx = m_labelValueRight.width + offx;
					m_labelTitleRight.transform.localPosition = new Vector3( -offx, 0, 0 );
					m_labelTitleLeft.transform.localPosition = m_labelTitleRight.transform.localPosition;
					m_labelValueLeft.transform.localPosition = m_labelValueRight.transform.localPosition;
					m_labelDateLeft.transform.localPosition = m_labelDateRight.transform.localPosition;
				}
			}
		}

		// The home button collider and the banner tap stay off until the texture callback turns
		// them back on.
		_CloseEnable(false);

		m_btnHandler.enabled = false;
		MahotobiUtility.GetAnnounceTexture(m_announceParam.param.resource, (UnityEngine.Object obj) =>
		{
			m_texture.SetTextureInChildren(obj as Texture);
			m_texture.GetComponent<BoxCollider>().size = new Vector3(1178, 600, 0);

			_CloseEnable(true);

			m_btnHandler.enabled = true;
		});

		// The tap action is set only when the checkbox is enabled; otherwise none is set here.
		if (enableCheckBox)
		{
			m_btnHandler.SetClickAction (
				() =>
				{
					// Transition types not listed do nothing; a non-empty url is opened as well,
					// even after a transition.
					switch(m_announceParam.param.transition_type)
					{
					case (int)AnnouncementDefine.TRANSITION_TYPE.EVENT_DUNGEON:
						DungeonSelectMenuComponent.ChangeScene(DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_EVENT);
						break;
					case (int)AnnouncementDefine.TRANSITION_TYPE.GACHA:
						SubMenuBase.GetMainMenu().OnClickGachaBtn();
						break;
					case (int)AnnouncementDefine.TRANSITION_TYPE.GEM:
						SubMenuBase.GetMainMenu().OnClickGemPurchaseBtn();
						break;
					}
					if (!string.IsNullOrEmpty(m_announceParam.param.url))
					{
						Application.OpenURL(m_announceParam.param.url);
					}
				}
			);
		}
	}

	private void _CloseEnable(bool active) {
		MainMenuScene mainMenu = MainMenuScene.GetInstance();
		// Skipped when no MainMenuScene instance exists.
		if( mainMenu != null ) {
			mainMenu.SetHomeBtnCollider(active);
		}
	}	

	private void OnChecked(bool isChecked)
	{
		// Unchecking stores false but still rewrites the date with the current time.
		SaveDataUtility.SetBool( GetCheckedBoolKey(m_announceParam.param), isChecked );

		SaveDataUtility.SetString( GetCheckedDateKey(m_announceParam.param), System.DateTime.Now.ToString() );
	}
}
