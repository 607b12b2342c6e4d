/*
 * Lets the player pick a main recipe filter and a sub filter, then hands the choice back. Show
 * opens the prefab and stores any FilterInfo passed in. Start, which Unity runs after Show
 * returns, builds both toggle groups from that info and wires the fix button. Main toggles call
 * UpdateSubFilter, which shows the sub buttons with icons and labels for main indexes 1 and 5 and
 * hides them otherwise. Pressing fix reads the checked index of each group, passes a new
 * FilterInfo to action and closes.
 */
using UnityEngine;
using System;
using AlchemyMenuDefine;

public class RecipeTypeSelectionWindow : SubMenuWindow
{
	/// <summary>
	/// Carries the choice in and out; the main filter is matched to toggle position by its integer
	/// value.
	/// </summary>
	public class FilterInfo
	{
		public MainFilter mainFilter;
		public int subFilterIndex;
	}

	private const int INDEX_FILTER_ALL = 0;
	private const int FILTER_BUTTON_COUNT = 8;

	[SerializeField]
	private MhtbToggleGroup m_toggleGroup1;
	[SerializeField]
	private MhtbButton m_button11;
	[SerializeField]
	private MhtbButton m_button12;
	[SerializeField]
	private MhtbButton m_button13;
	[SerializeField]
	private MhtbButton m_button14;
	[SerializeField]
	private MhtbButton m_button15;
	[SerializeField]
	private MhtbButton m_button16;
	[SerializeField]
	private MhtbButton m_button17;

	[SerializeField]
	private MhtbToggleGroup m_toggleGroup2;
	[SerializeField]
	private MhtbButton m_button21;
	[SerializeField]
	private MhtbButton m_button22;
	[SerializeField]
	private MhtbButton m_button23;
	[SerializeField]
	private MhtbButton m_button24;
	[SerializeField]
	private MhtbButton m_button25;
	[SerializeField]
	private MhtbButton m_button26;
	[SerializeField]
	private MhtbButton m_button27;
	[SerializeField]
	private MhtbButton m_button28;

	[SerializeField]
	private UISprite m_sprite21;
	[SerializeField]
	private UISprite m_sprite22;
	[SerializeField]
	private UISprite m_sprite23;
	[SerializeField]
	private UISprite m_sprite24;
	[SerializeField]
	private UISprite m_sprite25;
	[SerializeField]
	private UISprite m_sprite26;
	[SerializeField]
	private UISprite m_sprite27;
	[SerializeField]
	private UISprite m_sprite28;

	[SerializeField]
	private UILabel m_label21;
	[SerializeField]
	private UILabel m_label22;
	[SerializeField]
	private UILabel m_label23;
	[SerializeField]
	private UILabel m_label24;
	[SerializeField]
	private UILabel m_label25;
	[SerializeField]
	private UILabel m_label26;
	[SerializeField]
	private UILabel m_label27;
	[SerializeField]
	private UILabel m_label28;

	[SerializeField]
	private GameObject m_btnFix;

	private FilterInfo m_filterInfo = new FilterInfo();
	private MainFilter m_currentMainFilter = default(MainFilter);
	private int m_currentSubFilterIndex = 0;

	/// <summary>
	/// Must be assigned by the caller after Show; OnClickFix passes it the chosen filters.
	/// </summary>
	public Action<FilterInfo> action;

	public static RecipeTypeSelectionWindow Show(FilterInfo info)
	{
		string path = "Scene/Alchemy/RecipeTypeSelectionWindow";
		GameObject obj = ShowWindow(path);
		var window = obj.GetComponent<RecipeTypeSelectionWindow>();
		// A null info keeps the default FilterInfo, whose main filter has its default value and
		// whose sub index is 0.
		if (info != null)
		{
			window.m_filterInfo = info;
		}
		return window;
	}

	public override void Start()
	{
		base.Start();

		BuildFilterButtons();

		UIUtilities.UIUtility.SetButtonActionInChildren(m_btnFix, OnClickFix);
	}

	private void OnClickFix()
	{
		var result = new FilterInfo();
		// The toggle index is cast straight to MainFilter, so toggle order in the hierarchy must
		// follow enum order. The sub index is read even when the sub buttons are hidden.
		result.mainFilter = (MainFilter)m_toggleGroup1.GetCheckIndex();
		result.subFilterIndex = m_toggleGroup2.GetCheckIndex();

		ActionUtility.Call(action, result);
		CloseSelf();
	}

	private void BuildFilterButtons()
	{
		// Toggles come in child order from GetComponentsInChildren, and their index i is what gets
		// compared with the stored filters.
		MhtbToggle[] toggle1 = m_toggleGroup1.transform.GetComponentsInChildren<MhtbToggle>();

		for (int i = 0; i < toggle1.Length; i++)
		{
			// ラベルの選択前カラーの設定
			toggle1[i].SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));

			// ラベルの選択中カラーの設定
			toggle1[i].SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));

			if ((int)m_filterInfo.mainFilter == i)
			{
				toggle1[i].value = true;
			}

			// チェックされた時の挙動
	
			var b = toggle1[i].gameObject.GetComponent<MhtbButton>();
			// Pressing a main toggle rebuilds the sub buttons for the newly checked filter.
			b.SetAction(UpdateSubFilter);
			toggle1[i].UpdateAnimation();
		}

		MhtbToggle[] toggle2 = m_toggleGroup2.transform.GetComponentsInChildren<MhtbToggle>();

		for (int i = 0; i < toggle2.Length; i++)
		{
			// ラベルの選択前カラーの設定
			toggle2[i].SetDefaultLabelColor(FSColorUtility.ToColor("#ffffff"), FSColorUtility.ToColor("#2c1400"));

			// ラベルの選択中カラーの設定
			toggle2[i].SetPressedLabelColor(FSColorUtility.ToColor("#fffed4"), FSColorUtility.ToColor("#7d3500"));

			if (m_filterInfo.subFilterIndex == i)
			{
				toggle2[i].value = true;
			}

			// チェックされた時の挙動
			var b = toggle2[i].gameObject.GetComponent<MhtbButton>();
			// Sub toggles only play a sound; their selection is read when fix is pressed.
			b.SetAction(PushSubFilter);

			toggle2[i].UpdateAnimation();
		}

		// Shows the sub buttons for the initial main filter; this also plays the sound effect once
		// when the window opens.
		UpdateSubFilter();
	}

	private void UpdateSubFilter()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		var soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE(221, 0, false);

		// 武具フィルター
		if (m_toggleGroup1.GetCheckIndex() == 1)
		{
			m_button21.gameObject.SetActive(true);
			m_button22.gameObject.SetActive(true);
			m_button23.gameObject.SetActive(true);
			m_button24.gameObject.SetActive(true);
			m_button25.gameObject.SetActive(true);
			m_button26.gameObject.SetActive(true);
			// Only six sub buttons show for index 1; buttons 7 and 8 still get icons and labels
			// but stay hidden.
			m_button27.gameObject.SetActive(false);
			m_button28.gameObject.SetActive(false);

			m_sprite21.spriteName = "cmn_icon_type_all";
			m_sprite22.spriteName = "cmn_icon_type_sword";
			m_sprite23.spriteName = "cmn_icon_type_spear";
			m_sprite24.spriteName = "cmn_icon_type_sickle";
			m_sprite25.spriteName = "cmn_icon_type_hammer";
			m_sprite26.spriteName = "cmn_icon_type_wand";
			m_sprite27.spriteName = "cmn_icon_type_knife";
			m_sprite28.spriteName = "cmn_icon_type_bow";

			m_label21.text = paramManager.GetMessage("IDC_TEXT_0001095");
			m_label22.text = paramManager.GetMessage("IDC_TEXT_0001714");
			m_label23.text = paramManager.GetMessage("IDC_TEXT_0001715");
			m_label24.text = paramManager.GetMessage("IDC_TEXT_0001718");
			m_label25.text = paramManager.GetMessage("IDC_TEXT_0001716");
			m_label26.text = paramManager.GetMessage("IDC_TEXT_0001717");
			m_label27.text = paramManager.GetMessage("IDC_TEXT_0001720");
			m_label28.text = paramManager.GetMessage("IDC_TEXT_0001719");
		}
		// 消耗品フィルター
		else if (m_toggleGroup1.GetCheckIndex() == 5)
		{
			// For index 5, six sub buttons show; sprites and labels 7 and 8 keep whatever they
			// held before.
			m_button21.gameObject.SetActive(true);
			m_button22.gameObject.SetActive(true);
			m_button23.gameObject.SetActive(true);
			m_button24.gameObject.SetActive(true);
			m_button25.gameObject.SetActive(true);
			m_button26.gameObject.SetActive(true);
			m_button27.gameObject.SetActive(false);
			m_button28.gameObject.SetActive(false);

			m_sprite21.spriteName = "cmn_icon_type_all";
			m_sprite22.spriteName = "cmn_icon_type_heal";
			m_sprite23.spriteName = "cmn_icon_type_attack";
			m_sprite24.spriteName = "cmn_icon_type_support";
			m_sprite25.spriteName = "cmn_icon_type_alchemy";
			m_sprite26.spriteName = "cmn_icon_type_other";

			m_label21.text = paramManager.GetMessage("IDC_TEXT_0001095");
			m_label22.text = paramManager.GetMessage("IDC_TEXT_0001096");
			m_label23.text = paramManager.GetMessage("IDC_TEXT_0001097");
			m_label24.text = paramManager.GetMessage("IDC_TEXT_0001098");
			m_label25.text = paramManager.GetMessage("IDC_TEXT_0001099");
			m_label26.text = paramManager.GetMessage("IDC_TEXT_0001100");
		}
		// その他
		else
		{
			// Any other main index hides all eight sub buttons.
			m_button21.gameObject.SetActive(false);
			m_button22.gameObject.SetActive(false);
			m_button23.gameObject.SetActive(false);
			m_button24.gameObject.SetActive(false);
			m_button25.gameObject.SetActive(false);
			m_button26.gameObject.SetActive(false);
			m_button27.gameObject.SetActive(false);
			m_button28.gameObject.SetActive(false);
		}
	}

	private void PushSubFilter()
	{
		var soundManager = GameManager.GetInstance().GetSoundManager();
		// Plays the same sound effect as a main toggle press; the selection itself is read in
		// OnClickFix.
		soundManager.GenerateSE(221, 0, false);
	}

	public override void CloseSelf()
	{
		base.CloseSelf();
	}

	public override bool IsVisibleGemGold()
	{
		// Returns false for the base class's gem and gold visibility query.
		return false;
	}
}
