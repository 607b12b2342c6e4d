/*
 * Shows gacha results in one window that switches between a single-result detail view and a
 * multi-result icon grid. Show closes the current window only when it is also this window type,
 * opens the prefab, stores the draw data and calls Initialize. Initialize picks the mode from the
 * result count. Single mode fills the name, icon, rarity stars, and either character stats with a
 * passive skill icon or equipment stats with skill icons; multi mode builds one icon per result.
 * Skill icons go into a table whose parent stays hidden until AddEquipSkill adds the first entry.
 */
using UnityEngine;
using System.Collections.Generic;
using UIUtilities;

public class GachaResultWindow : SubMenuComponent
{
	[SerializeField]
	private UILabel m_lblTitle;

	[SerializeField]
	private UILabel m_lblMessage;

	// ひとつは以下が表示される
	[SerializeField]
	private UITexture m_texElementIcon;

	[SerializeField]
	private UILabel m_lblElementName;

	[SerializeField]
	private UITable m_tblRality;

	// 装備詳細
	[SerializeField]
	private GameObject m_equipDetailContents;

	// キャラ詳細
	[SerializeField]
	private GameObject m_charaDetailContents;

	[SerializeField]
	private UILabel m_lblCharaHpValue;

	[SerializeField]
	private UILabel m_lblCharaStrValue;

	[SerializeField]
	private UILabel m_lblCharaIntValue;

	[SerializeField]
	private UILabel m_lblCharaVitValue;

	[SerializeField]
	private UILabel m_lblCharaAgiValue;

	[SerializeField]
	private UILabel m_lblCharaDexValue;

	[SerializeField]
	private UILabel m_lblPassiveSkillTitle;

	[SerializeField]
	private UITexture m_texCharaSkill;

	[SerializeField]
	private UILabel m_lblMeritPointTitle;

	[SerializeField]
	private UILabel m_lblMeritPointValue;

	[SerializeField]
	private UITable m_tblEquipSkill;

	[SerializeField]
	private UILabel m_lblEquipSkillTitle;

	[SerializeField]
	private UILabel m_lblEquipHp;

	[SerializeField]
	private UILabel m_lblEquipPhysicalAtkValue;

	[SerializeField]
	private UILabel m_lblEquipPhysicalAtkLabel;

	[SerializeField]
	private UILabel m_lblEquipPhysicalDefValue;

	[SerializeField]
	private UILabel m_lblEquipPhysicalDefLabel;

	[SerializeField]
	private UILabel m_lblEquipMagicAtkValue;

	[SerializeField]
	private UILabel m_lblEquipMagicAtkLabel;

	[SerializeField]
	private UILabel m_lblEquipMagicDefValue;

	[SerializeField]
	private UILabel m_lblEquipMagicDefLabel;

	[SerializeField]
	private UILabel m_lblEquipCriticalValue;

	[SerializeField]
	private UILabel m_lblEquipCriticalLabel;

	[SerializeField]
	private UILabel m_lblEquipEvasionValue;

	[SerializeField]
	private UILabel m_lblEquipEvasionLabel;

	[SerializeField]
	private UILabel m_lblEquipAccuracyLabel;

	[SerializeField]
	private UILabel m_lblEquipAccuracyValue;

	[SerializeField]
	private UITable m_tblGachaButtons;

	// 一括
	[SerializeField]
	private UIGrid m_gridMultiIcons;

	[SerializeField]
	private UILabel m_lblMultiMessage;

	// 一つだけのときにアクティブ化
	[SerializeField]
	private GameObject m_singleDisplay;

	// 複数のとき、ここをアクティブ化
	[SerializeField]
	private GameObject m_multiDisplay;


	// Model
	private GachaMenuDefine.GachaItemInfo m_info;

	// データ
	private List<GachaMenuDefine.GachaResult> m_gachaResultList;


	//==========================================================================
	public static GachaResultWindow Show (
		GachaMenuDefine.GachaItemInfo info,
		List<GachaMenuDefine.GachaResult> gachaResultList
		)
	{
		MainMenuScene mainMenu = SubMenuBase.GetMainMenu();
		GameObject go = mainMenu.GetCurrentWindow();
		// Only a GachaResultWindow is closed here; this class derives from SubMenuComponent rather
		// than GachaResultWindowBase, so it neither uses CloseOther nor sets onClose.
		if(go.GetComponent<GachaResultWindow>() != null)
		{
		   mainMenu.CloseCurrentWindow();
		}

		const string RESOURCE_PATH = "Scene/Gacha/GachaResultWindow";
		GameObject newgo = SubMenuBase.ShowWindow (RESOURCE_PATH);
		GachaResultWindow comp = newgo.GetComponent<GachaResultWindow> ();
		// The result list and info must be set before Initialize, which reads both to choose and
		// fill a mode.
		comp.m_gachaResultList = gachaResultList;
		comp.m_info = info;
		comp.Initialize ();
		return comp;
	}

	private void InitSingleMode ()
	{
		// Initialize calls this only when the list holds exactly one result, so the first entry is
		// that result.
		GachaMenuDefine.GachaResult res = m_gachaResultList.GetFirst ();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		// 装備詳細をクリア
		m_tblEquipSkill.Clear ();
		// Clearing the skill table and hiding its parent first keeps the panel hidden unless
		// AddEquipSkill runs, e.g. for a weapon whose four skill ids are all 0.
		GameObjectUtility.SetActive (m_tblEquipSkill.transform.parent.gameObject, false);

		// rarity stays 0 for every StatusUtility call, while the stars use the parameter's rarity;
		// weaponRank goes only to the weapon's physical attack.
		int rarity = 0;
		int weaponRank = 5;

		switch ((GachaMenuDefine.GachaResultType)res.result_type) {
		// キャラクター（新キャラ・上限（SSSS）・加算）
		case GachaMenuDefine.GachaResultType.NEW_CHARA:
		case GachaMenuDefine.GachaResultType.HAD_CHARA_MAX_MERIT:
		case GachaMenuDefine.GachaResultType.HAD_CHARA_ADD_MERIT:
			HeroParam heroParam = paramManager.GetHeroParam (res.id);
			m_lblElementName.text = heroParam.name;

			HeroStatusCalculator calculator = new HeroStatusCalculator ();
			// Build must run before the getters, which read the stats it prepared from heroParam.
			calculator.Build (heroParam);

			m_lblCharaHpValue.SetText (calculator.GetHp ());
			m_lblCharaIntValue.SetText (calculator.GetIntPointSum ());
			m_lblCharaDexValue.SetText (calculator.GetDexPointSum ());
			m_lblCharaAgiValue.SetText (calculator.GetAgiPointSum ());
			m_lblCharaStrValue.SetText (calculator.GetStrPointSum ());
			m_lblCharaVitValue.SetText (calculator.GetVitPointSum ());

			// A skill id of 0 or below, or one with no passive skill parameter, leaves the skill
			// texture unchanged.
			SetCharaPassiveSkill (res.skill);


			// A character's portrait is loaded through the hero icon helper, as in multi mode.
			m_texElementIcon.mainTexture = MahotobiUtility.GetHeroIconTexture (heroParam.hero_icon_id);

			break;

		// 武器
		case GachaMenuDefine.GachaResultType.WEAPON:
			WeaponParam weaponParam = paramManager.GetWeaponParam (res.id);
			m_lblElementName.text = weaponParam.name;
			m_lblEquipPhysicalAtkValue.text = NumberUtility.FormatOperator (StatusUtility.GetPhysicalAtk (weaponParam, rarity, weaponRank));
			// For weapons only physical and magic attack are computed; every other stat is shown
			// as a formatted 0.
			m_lblEquipPhysicalDefValue.text = NumberUtility.FormatOperator (0L);
			m_lblEquipMagicAtkValue.text = NumberUtility.FormatOperator (StatusUtility.GetMagicAtk (weaponParam, rarity, 0));
			m_lblEquipMagicDefValue.text = NumberUtility.FormatOperator (0L);
			m_lblEquipCriticalValue.text = NumberUtility.FormatOperator (0L);
			m_lblEquipEvasionValue.text = NumberUtility.FormatOperator (0L);
			m_lblEquipAccuracyValue.text = NumberUtility.FormatOperator (0L);
			m_lblEquipHp.text = NumberUtility.FormatOperator (0L);
			m_lblEquipSkillTitle.text = "スキル";

			// 武器のスキル
			AddWeaponSkill (res.skill_first);
			AddWeaponSkill (res.skill_second);
			AddWeaponSkill (res.skill_third);
			AddWeaponSkill (res.skill_fource);

			SetRarity (weaponParam.rarity);

			m_texElementIcon.mainTexture = MahotobiUtility.GetWeaponIconTexture (weaponParam.icon_id);
			break;

		// 防具
		case GachaMenuDefine.GachaResultType.ARMOR:
		case GachaMenuDefine.GachaResultType.ATTACHMENT:
			ArmorParam armorParam = paramManager.GetArmorParam (res.id);
			m_lblElementName.text = armorParam.name;
			// Armor and attachments compute every stat from StatusUtility, each with rarity 0.
			m_lblEquipPhysicalAtkValue.text = NumberUtility.FormatOperator (StatusUtility.GetPhysicalAtk (armorParam, rarity, 0));
			m_lblEquipPhysicalDefValue.text = NumberUtility.FormatOperator (StatusUtility.GetPhysicalDef (armorParam, rarity, 0));
			m_lblEquipMagicAtkValue.text = NumberUtility.FormatOperator (StatusUtility.GetMagicAtk (armorParam, rarity, 0));
			m_lblEquipMagicDefValue.text = NumberUtility.FormatOperator (StatusUtility.GetMagicDef (armorParam, rarity, 0));
			m_lblEquipCriticalValue.text = NumberUtility.FormatOperator (StatusUtility.GetCritical (armorParam, rarity));
			m_lblEquipEvasionValue.text = NumberUtility.FormatOperator (StatusUtility.GetEvasion (armorParam, rarity));
			m_lblEquipAccuracyValue.text = NumberUtility.FormatOperator (StatusUtility.GetDexterity (armorParam, rarity));
			m_lblEquipHp.text = NumberUtility.FormatOperator (StatusUtility.GetHP (armorParam, rarity));
			m_lblElementName.text = armorParam.name;
			m_lblEquipSkillTitle.text = "パッシブスキル";

			// Armor has one passive skill slot, handled by the same empty-slot rules as weapon
			// skills.
			AddArmorPassiveSkill (res.skill);

			SetRarity (armorParam.rarity);
			m_texElementIcon.mainTexture = MahotobiUtility.GetArmorIconTexture (armorParam.icon_id);
			break;
		}

		//消費したメリットポイントを表示する
		m_lblMeritPointValue.SetText (
			res.merit_point_str > 0
			? res.merit_point_str.ToString ()
			: string.Empty
		);

		// メッセージ
		m_lblMessage.text = m_info.resultText;
	}

	private void InitMultiMode ()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		// One GachaIcon prefab per result, parented to the grid with its scale reset to one; a
		// result type outside the cases leaves icon null when it reaches SetTextureInChildren.
		foreach (GachaMenuDefine.GachaResult res in m_gachaResultList) {
			GameObject iconObj = ResourceUtility.InstantiatePrefab ("Scene/Gacha/GachaIcon", true);
			iconObj.transform.parent = m_gridMultiIcons.transform;
			iconObj.transform.localScale = Vector3.one;

			Texture icon = null;
			switch ((GachaMenuDefine.GachaResultType)res.result_type) {
			// キャラクター（新キャラ・上限（SSSS）・加算）
			case GachaMenuDefine.GachaResultType.NEW_CHARA:
			case GachaMenuDefine.GachaResultType.HAD_CHARA_MAX_MERIT:
			case GachaMenuDefine.GachaResultType.HAD_CHARA_ADD_MERIT:
				HeroParam heroParam = paramManager.GetHeroParam (res.id);
				icon = MahotobiUtility.GetHeroIconTexture (heroParam.hero_icon_id);
				break;

			// 武器
			case GachaMenuDefine.GachaResultType.WEAPON:
				WeaponParam weaponParam = paramManager.GetWeaponParam (res.id);
				icon = MahotobiUtility.GetWeaponIconTexture (weaponParam.icon_id);
				break;

			// 防具
			case GachaMenuDefine.GachaResultType.ARMOR:
			case GachaMenuDefine.GachaResultType.ATTACHMENT:
				ArmorParam armorParam = paramManager.GetArmorParam (res.id);
				icon = MahotobiUtility.GetArmorIconTexture (armorParam.icon_id);
				break;
			}

			UIUtility.SetTextureInChildren (iconObj, icon);
		}
	}

	//==========================================================================
	public void Initialize ()
	{
		// Exactly one result shows the single view and more than one shows the multi view. An
		// empty list hides both; the single view is then inactive, so InitMultiMode runs over no
		// results and builds nothing.
		GameObjectUtility.SetActive (m_singleDisplay, m_gachaResultList.Count == 1);
		GameObjectUtility.SetActive (m_multiDisplay, m_gachaResultList.Count > 1);

		if (GameObjectUtility.IsActive (m_singleDisplay)) {
			InitSingleMode ();
		} else {
			InitMultiMode ();
		}
		
	}

	/*!
	 * レアリティセット
	 */
	private void SetRarity( int rarity )
	{
		// The table is emptied, then one star texture object is created per rarity point; e.g.
		// rarity 4 gives four stars, and 0 or below gives none.
		m_tblRality.Clear ();

		for (int i = 0; i < rarity; i++) {
			GameObject o = new GameObject ();
			o.transform.parent = m_tblRality.transform;
			o.transform.localScale = Vector3.one;

			UITexture t = o.AddComponent<UITexture>();
			t.mainTexture = MahotobiUtility.GetIconTexture (MahotobiUtility.ICON_TYPE.STAR);
		}
	}

	private void AddWeaponSkill (int actionSkillId)
	{
		// A skill id of 0 or below marks an empty slot and adds nothing, and so does an id with no
		// action skill parameter.
		if (actionSkillId <= 0) {
			return;
		}
			
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		var comparam = paramManager.GetActionSkillParam (actionSkillId);
		if (comparam == null) {
			return;
		}
			
		// The path is a format pattern filled with the skill's icon_id.
		Texture icon = MahotobiUtility.ResourceLoad<Texture> ("SkillIcon/sk{0}", comparam.icon_id);
		AddEquipSkill (icon);
	}

	private void AddArmorPassiveSkill (int skillId)
	{
		// Same empty-slot rules as AddWeaponSkill, but the lookup uses the passive skill table and
		// its icon folder.
		if (skillId <= 0) {
			return;
		}

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		var param = paramManager.GetPassiveSkillParam (skillId);
		if (param == null) {
			return;
		}

		Texture icon = MahotobiUtility.ResourceLoad<Texture> ("Icons/PassiveSkill/ic{0}", param.icon_id);
		AddEquipSkill (icon);
	}

	/// <summary>
	/// Unlike AddArmorPassiveSkill, this sets the single character skill texture and leaves the
	/// equipment skill table alone.
	/// </summary>
	private void SetCharaPassiveSkill (int skillId)
	{
		if (skillId <= 0) {
			return;
		}

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		var param = paramManager.GetPassiveSkillParam (skillId);
		if (param == null) {
			return;
		}

		Texture icon = MahotobiUtility.ResourceLoad<Texture> ("Icons/PassiveSkill/ic{0}", param.icon_id);
		m_texCharaSkill.mainTexture = icon;
	}

	//==========================================================================
	private void AddEquipSkill (Texture icon)
	{
		// Activating the table's parent undoes the hide done at the start of InitSingleMode, so
		// the panel appears only once a skill icon is added.
		GameObjectUtility.SetActive (m_tblEquipSkill.transform.parent.gameObject, true);
		GameObject go = ResourceUtility.InstantiatePrefab("Scene/Gacha/GachaWeaponSkillListItem", true);
		go.transform.parent = m_tblEquipSkill.transform;
		go.transform.localScale = Vector3.one;
		if (go == null) {
			return;
		}
		// The icon is set only when the prefab root carries a UITexture; otherwise the entry stays
		// in the table without a texture.
		UITexture skillIcon = go.GetComponent<UITexture> ();
		if(skillIcon == null){
			return;
		}
		skillIcon.mainTexture = icon;
	}
}
