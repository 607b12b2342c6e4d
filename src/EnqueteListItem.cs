/*
 * Fills one list row for a questionnaire and forwards a tap on its answer button to the owning
 * list window. Initialize shows the title and a reward icon, name and count according to
 * reward_type, and sets the new marker from a saved flag kept per questionnaire. OnClickAnswer
 * sets that flag before asking the parent to open the detail window, so the marker stays hidden on
 * later loads.
 */
using global::UIUtilities;
using UnityEngine;

public class EnqueteListItem : BaseMonoBehaviour
{
	/// <summary>
	/// Instantiates the row prefab, and the caller attaches it to a parent afterwards.
	/// </summary>
	public static EnqueteListItem CreateInstance()
	{
		GameObject go = ResourceUtility.InstantiatePrefab("Scene/Enquete/EnqueteListItem", true);
		return go.SafeGetComponent<EnqueteListItem>();
	}

	public void Initialize(EnqueteListWindow parent, QuestionParam param)
	{
		this.m_parent = parent;
		this.m_param = param;
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		// Type 1 is an item: its name is shown and the reward count appears as ×count, e.g. ×3.
		// Types 2 and 3 show ×1 and put the count into a localized message instead. Any other type
		// sets no labels, not even the title.
		if (this.m_param.reward_type == 1)
		{
			ItemParam itemParam = paramManager.GetItemParam(this.m_param.reward_id);
			this.m_lblTitle.SetText(param.title);
			this.m_lblAttachItemCount.SetText(string.Format("×{0}", this.m_param.reward_count));
			this.m_lblCount.SetText(itemParam.name);
			MenuItemComponent menuItemComponent = MenuItemComponent.GenerateByItemId(itemParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE);
			menuItemComponent.SetParent(this.m_texIcon);
		}
		else if (this.m_param.reward_type == 2)
		{
			this.m_lblTitle.SetText(param.title);
			this.m_lblAttachItemCount.SetText(string.Format("×{0}", 1));
			this.m_lblCount.SetText(paramManager.GetMessage("IDC_TEXT_0000190", new object[]
			{
				this.m_param.reward_count
			}));
			MenuItemComponent menuItemComponent2 = MenuItemComponent.GenerateMagicStone();
			menuItemComponent2.SetParent(this.m_texIcon);
		}
		else if (this.m_param.reward_type == 3)
		{
			this.m_lblTitle.SetText(param.title);
			this.m_lblAttachItemCount.SetText(string.Format("×{0}", 1));
			this.m_lblCount.SetText(paramManager.GetMessage("IDC_TEXT_0000078", new object[]
			{
				this.m_param.reward_count
			}));
			MenuItemComponent menuItemComponent3 = MenuItemComponent.GenerateGameMoney();
			menuItemComponent3.SetParent(this.m_texIcon);
		}
		// The key holds the questionnaire id, so each questionnaire keeps its own flag,
		// and answering one hides the new marker only on that one.
		if (SaveDataUtility.GetBool("notice_start_date_key_{0}".Replace("{0}", this.m_param.id.ToString()), false))
		{
			this.m_new.SetActive(false);
			this.m_clear.SetActive(false);
		}
		else
		{
			// While the flag is unset the new marker shows, and the clear marker stays hidden
			// either way.
			this.m_new.SetActive(true);
			this.m_clear.SetActive(false);
		}
		this.m_btnAnswer.GetComponent<MhtbButton>().isEnabled = true;
		this.m_btnAnswer.SetButtonActionInChildren(new EventDelegate.Callback(this.OnClickAnswer), true);
	}

	/// <summary>
	/// The flag is stored as soon as the button is pressed, before any answer is sent, so leaving
	/// the detail window without answering still hides the new marker.
	/// </summary>
	private void OnClickAnswer()
	{
		SoundManager.GetInstance().GenerateSE(221, 0f, false);
		SaveDataUtility.SetBool("notice_start_date_key_{0}".Replace("{0}", this.m_param.id.ToString()), true);
		this.m_parent.MoveAnswer(this.m_param.id);
	}

	[Inject]
	private UILabel m_lblTitle;

	[Inject]
	private GameObject m_new;

	[Inject]
	private GameObject m_clear;

	[Inject]
	private GameObject m_texIcon;

	[Inject]
	private UILabel m_lblCount;

	[Inject]
	private GameObject m_btnAnswer;

	[Inject]
	private UILabel m_lblAttachItemCount;

	/// <summary>
	/// Set by Initialize, and MoveAnswer is called on it with this row's questionnaire id.
	/// </summary>
	private EnqueteListWindow m_parent;

	private QuestionParam m_param;
}
