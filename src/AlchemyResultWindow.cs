/*
 * Shows the window that follows crafting. It fills the stat labels, name, quality and skill slots
 * from an AlchemyResultInfo, depending on the recipe type. Show loads the prefab, stores the
 * result and runs Initialize, which builds the item icon, the skill slots and, when requested, the
 * quality stamp animation. SetEvaluationText creates a SpriteStudio event controller. Its camera
 * is turned off when another window opens and on again in OnActive, it is hidden while the skill
 * detail window is up, and it is destroyed with this window. Closing reloads the alchemy or
 * belongings menu underneath.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// アイテム製造結果のサブウィンドウクラス。
/// </summary>
public class AlchemyResultWindow : SubMenuWindow
{
	/// <summary>
	/// Its children are cleared in Initialize before the generated item component is parented to
	/// it.
	/// </summary>
	[SerializeField]
	private UIPanel			m_itemPanel;			/// アイテムを置くパネル
	[SerializeField]
	private UILabel			m_lblElementName;		/// 頭防具等の名称を表示するラベル
	/// <summary>
	/// SetEvaluationText hides all three stamps and then shows at most one, chosen by quality index
	/// 0 to 2, 3 or 4.
	/// </summary>
	[SerializeField]
	private UISprite		m_stamp1;				/// 極悪ハンコ
	[SerializeField]
	private UISprite 		m_stamp2;				/// 優良ハンコ
	[SerializeField]
	private UISprite 		m_stamp3;				/// 優秀ハンコ

	[SerializeField]
	private UILabel			m_lblPhysicalAtkValue;	/// 物理攻撃値を表示するラベル
	[SerializeField]
	private UILabel			m_lblMagicAtkValue;		/// 魔法攻撃値を表示するラベル
	[SerializeField]
	private UILabel			m_lblHp;				/// 体力を表示するラベル
	[SerializeField]
	private UILabel			m_lblPhysicalDefValue;	/// 物理防御値を表示するラベル
	[SerializeField]
	private UILabel			m_lblMagicDefValue;		/// 魔法防御値を表示するラベル
	[SerializeField]
	private UILabel			m_lblQuality;			/// 品質を表示するラベル
	[SerializeField]
	private UILabel			m_lblCriticalValue;		/// クリティカル値を表示するラベル
	[SerializeField]
	private UILabel			m_lblEvasionValue;		/// 回避値を表示するラベル
	[SerializeField]
	private UILabel			m_lblAccuracyValue;		/// 命中値を表示するラベル


	/// <summary>
	/// Caption labels whose text keys switch between two sets, depending on whether the armor's
	/// armor_type is 3.
	/// </summary>
	[SerializeField]
	private MhtbLabel		m_lblPhysicalAtkLabel;	/// 物理攻撃値ラベル
	[SerializeField]
	private MhtbLabel		m_lblMagicAtkLabel;		/// 魔法攻撃値ラベル
	[SerializeField]
	private MhtbLabel		m_lblHpLabel;			/// 体力ラベル
	[SerializeField]
	private MhtbLabel		m_lblPhysicalDefLabel;	/// 物理防御値ラベル
	[SerializeField]
	private MhtbLabel		m_lblMagicDefLabel;		/// 魔法防御値ラベル
	[SerializeField]
	private MhtbLabel		m_lblCriticalLabel;		/// クリティカルラベル
	[SerializeField]
	private MhtbLabel		m_lblEvasionLabel;		/// 回避ラベル
	[SerializeField]
	private MhtbLabel		m_lblAccuracyLabel;		/// 命中値ラベル

	/// <summary>
	/// Indexed 0 to 3 by AddActionSkill and SetArmorSkill, so it needs at least four panels.
	/// </summary>
	[SerializeField]
	private UIPanel[]		m_skillPanelArray;		/// スキルを置くパネル配列
	[SerializeField]
	private MhtbButton		m_btnConfirm;			/// OKボタン
	[SerializeField]
	private UISprite		m_cmnSbg01;				/// 装備アイテム用背景スプライト
	[SerializeField]
	private UIGrid			m_skillGrid;			/// スキルグリッドスプライト
	[SerializeField]
	private UISprite		m_skillPanel;			/// war_skill用背景スプライト
	[SerializeField]
	private UISprite		m_cmnItemMessage;		/// type1テキスト用背景スプライト
	[SerializeField]
	private UILabel			m_cmnItemMessageLabel;	/// アイテム説明表示用

	/// <summary>
	/// Overwritten by every AddActionSkill call, so after SetWeaponSkill it refers to the last
	/// slot's component.
	/// </summary>
	private MenuSkillComponent m_skillComponent;	/// スキル用のUI
	/// <summary>
	/// Created only in SetEvaluationText, so it stays null when the window is shown with showStamp
	/// false; every later use checks it for null.
	/// </summary>
	private SpriteStudioEventCtrl m_spriteStudioEventCtrl; /// イベント再生用のController

	/// アイテム製造情報
	private AlchemyResultInfo m_result;

	/**
	 * 結果画面を表示します。
	 * @param showStamp 品質ハンコを表示するか
	 * @return AlchemyResultWindowを返す。
	 */
	public static AlchemyResultWindow Show(AlchemyResultInfo result, bool showStamp = true ) {
		string prefabName = "Scene/Alchemy/AlchemyResultWindow";

		GameObject subWindow = SubMenuBase.ShowWindow(prefabName);
		AlchemyResultWindow resultWindow = subWindow.GetComponent<AlchemyResultWindow>();
		// Must be assigned before Initialize, which reads the recipe and the user weapon or armor
		// from it at once.
		resultWindow.m_result = result;
		resultWindow.Initialize(showStamp);
		return resultWindow;
	}

	/// <summary>
	/// 一度だけ呼ばれる
	/// </summary>
	public override void Awake() {
		base.Awake();
	}

	/// <summary>
	/// 破棄する時に呼ばれる
	/// </summary>
	public override void OnDestroy() {
		// イベント再生ように生成したSpriteStuduioはDestroyする
		if (m_spriteStudioEventCtrl != null) {
			// Destroys the GameObject of the controller created in SetEvaluationText together with
			// this window.
			GameObject.Destroy(m_spriteStudioEventCtrl.gameObject);
		}

		base.OnDestroy();
	}

	/// <summary>
	/// Use this for initialization
	/// </summary>
	public override void Start() {
		base.Start();
	}

	/// <summary>
	/// 結果画面を初期化する。
	/// </summary>
	private void Initialize(bool showStamp = true) {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		RecipeParam recipe = m_result.recipe;
		RECIPE_TYPE type = (RECIPE_TYPE)recipe.recipe_type;
		// Level 0 is passed to every armor stat getter; weapon stats use the user weapon's
		// strengthening instead.
		int skillLLv = 0;
		MenuItemComponent component = null;
		// Item recipes never change this value. With showStamp, an item result therefore goes
		// through the 0 to 2 case of SetEvaluationText and shows m_stamp1.
		int qualityIndex = 2; //誰でもないはんこを基本の状態にする
		switch (type) {
		case RECIPE_TYPE.ARMOR:
		{
				ArmorParam armor = paramManager.GetArmorParam(recipe.result_id);
				m_cmnSbg01.gameObject.SetActive(true);
				m_skillGrid.gameObject.SetActive(false);
				m_skillPanel.gameObject.SetActive(false);
				m_cmnItemMessage.gameObject.SetActive(false);
				component = MenuItemComponent.GenerateByArmorId(armor.id);
				// armor_type 3 takes the else branch, which shows the raw change_* values in the
				// same five labels, swaps their captions, and hides HP, critical and accuracy. The
				// normal branch turns those back on explicitly.
				if (armor.armor_type != 3) { //護石じゃなかったら通常装備
					m_lblPhysicalAtkValue.text = NumberUtility.SupplyMinus(StatusUtility.GetPhysicalAtk(armor, skillLLv));
					// Only the defence getters take the user armor's correction_value; the other
					// armor stats depend on the armor and level alone.
					m_lblPhysicalDefValue.text = NumberUtility.SupplyMinus(StatusUtility.GetPhysicalDef(armor, skillLLv, m_result.userArmor.correction_value));
					m_lblMagicAtkValue.text = NumberUtility.SupplyMinus(StatusUtility.GetMagicAtk(armor, skillLLv));
					m_lblMagicDefValue.text = NumberUtility.SupplyMinus(StatusUtility.GetMagicDef(armor, skillLLv, m_result.userArmor.correction_value));
					m_lblCriticalValue.text = NumberUtility.SupplyMinus(StatusUtility.GetCritical(armor, skillLLv));
					m_lblEvasionValue.text = NumberUtility.SupplyMinus(StatusUtility.GetEvasion(armor, skillLLv));
					m_lblAccuracyValue.text = NumberUtility.SupplyMinus(StatusUtility.GetDexterity(armor, skillLLv));
					m_lblHp.text = NumberUtility.SupplyMinus(StatusUtility.GetHP(armor, skillLLv));
					m_lblHp.gameObject.SetActive(true);
					m_lblCriticalValue.gameObject.SetActive(true);
					m_lblAccuracyValue.gameObject.SetActive(true);
					m_lblHpLabel.gameObject.SetActive(true);
					m_lblCriticalLabel.gameObject.SetActive(true);
					m_lblAccuracyLabel.gameObject.SetActive(true);
					m_lblPhysicalAtkLabel.SetText("IDC_TEXT_0000051");
					m_lblPhysicalDefLabel.SetText("IDC_TEXT_0000052");
					m_lblEvasionLabel.SetText("IDC_TEXT_0000056");
					m_lblMagicAtkLabel.SetText("IDC_TEXT_0000053");
					m_lblMagicDefLabel.SetText("IDC_TEXT_0000054");
				} else { //護石だったら表示をかえる
					m_lblPhysicalAtkValue.text = armor.change_str.ToString();
					m_lblPhysicalDefValue.text = armor.change_int.ToString();
					m_lblMagicAtkValue.text = armor.change_agi.ToString();
					m_lblMagicDefValue.text = armor.change_dex.ToString();
					m_lblEvasionValue.text = armor.change_vit.ToString();
					m_lblHp.gameObject.SetActive(false);
					m_lblCriticalValue.gameObject.SetActive(false);
					m_lblAccuracyValue.gameObject.SetActive(false);
					m_lblHpLabel.gameObject.SetActive(false);
					m_lblCriticalLabel.gameObject.SetActive(false);
					m_lblAccuracyLabel.gameObject.SetActive(false);
					m_lblPhysicalAtkLabel.SetText("IDC_TEXT_0000061");
					m_lblPhysicalDefLabel.SetText("IDC_TEXT_0000062");
					m_lblEvasionLabel.SetText("IDC_TEXT_0000063");
					m_lblMagicAtkLabel.SetText("IDC_TEXT_0000064");
					m_lblMagicDefLabel.SetText("IDC_TEXT_0000065");
				}
				m_lblElementName.text = armor.name;
				// Quality text, colour and stamp index all derive from the same correction_value.
				m_lblQuality.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(m_result.userArmor.correction_value));
				m_lblQuality.color = MenuItemUtility.GetQualityColor(m_result.userArmor.correction_value);
				qualityIndex = MenuItemUtility.GetQualityIndex(m_result.userArmor.correction_value);
				SetArmorSkill();
			}
			break;
		case RECIPE_TYPE.WEAPON:
			{
				WeaponParam weapon = paramManager.GetWeaponParam(recipe.result_id);
				m_cmnSbg01.gameObject.SetActive(true);
				m_skillGrid.gameObject.SetActive(true);
				m_skillPanel.gameObject.SetActive(true);
				m_cmnItemMessage.gameObject.SetActive(false);
				component = MenuItemComponent.GenerateByWeaponId(weapon.id);
				// Attack and defence use both strengthening and correction_value, while critical,
				// evasion, accuracy and HP use strengthening only.
				m_lblPhysicalAtkValue.text = NumberUtility.SupplyMinus(StatusUtility.GetPhysicalAtk(weapon, m_result.userWeapon.strengthening, m_result.userWeapon.correction_value));
				m_lblPhysicalDefValue.text = NumberUtility.SupplyMinus(StatusUtility.GetPhysicalDef(weapon, m_result.userWeapon.strengthening, m_result.userWeapon.correction_value));
				m_lblMagicAtkValue.text = NumberUtility.SupplyMinus(StatusUtility.GetMagicAtk(weapon, m_result.userWeapon.strengthening, m_result.userWeapon.correction_value));
				m_lblMagicDefValue.text = NumberUtility.SupplyMinus(StatusUtility.GetMagicDef(weapon, m_result.userWeapon.strengthening, m_result.userWeapon.correction_value));
				m_lblCriticalValue.text = NumberUtility.SupplyMinus(StatusUtility.GetCritical(weapon, m_result.userWeapon.strengthening));
				m_lblEvasionValue.text = NumberUtility.SupplyMinus(StatusUtility.GetEvasion(weapon, m_result.userWeapon.strengthening));
				m_lblAccuracyValue.text = NumberUtility.SupplyMinus(StatusUtility.GetDexterity(weapon, m_result.userWeapon.strengthening));
				m_lblHp.text = NumberUtility.SupplyMinus(StatusUtility.GetHP(weapon, m_result.userWeapon.strengthening));
				// For example, name X with strengthening 2 is shown as X+2; a value of 0 or less
				// shows the bare name.
				if (m_result.userWeapon.strengthening > 0) { //錬成値あったら
					m_lblElementName.text = string.Format("{0}+{1}", weapon.name, m_result.userWeapon.strengthening);
				} else {
					m_lblElementName.text = weapon.name;
				}
				m_lblQuality.text = paramManager.GetMessage(MenuItemUtility.GetQualityText(m_result.userWeapon.correction_value));
				m_lblQuality.color = MenuItemUtility.GetQualityColor(m_result.userWeapon.correction_value);
				qualityIndex = MenuItemUtility.GetQualityIndex(m_result.userWeapon.correction_value);
				SetWeaponSkill();
			}
			break;
		case RECIPE_TYPE.ITEM:
			{
				ItemParam item = paramManager.GetItemParam(recipe.result_id);
				// Item results hide the stamps, the equipment background and the skill area, and
				// show the description box instead.
				m_stamp1.gameObject.SetActive(false);
				m_stamp2.gameObject.SetActive(false);
				m_stamp3.gameObject.SetActive(false);
				m_cmnSbg01.gameObject.SetActive(false);
				m_skillGrid.gameObject.SetActive(false);
				m_skillPanel.gameObject.SetActive(false);
				m_cmnItemMessage.gameObject.SetActive(true);
				component = MenuItemComponent.GenerateByItemId(item.id);
				m_lblElementName.text = item.name;
				m_cmnItemMessageLabel.text = item.text;
			}
			break;
		}
		
		if (showStamp) {
			SetEvaluationText(qualityIndex);
		} else {
			m_stamp1.gameObject.SetActive(false);
			m_stamp2.gameObject.SetActive(false);
			m_stamp3.gameObject.SetActive(false);
		}
		// Clears any earlier icon so that only the component built above sits in the item panel.
		NGUITools.DestroyChildren(m_itemPanel.transform);
		component.SetParent(m_itemPanel.gameObject);
		m_btnConfirm.SetAction(OnClickConfirm);
	}

	/// <summary>
	/// 武器前提スキルをつける。
	/// </summary>
	private void SetWeaponSkill() {
		AddActionSkill(0, m_result.userWeapon.action_skill_id_1);
		AddActionSkill(1, m_result.userWeapon.action_skill_id_2);
		AddActionSkill(2, m_result.userWeapon.action_skill_id_3);
		AddActionSkill(3, m_result.userWeapon.action_skill_id_4);
	}

	private void AddActionSkill(int index, int skillId) {
		// Hides whatever the panel already contains before the new component is parented to it;
		// the children are deactivated, not destroyed.
		for (int i = 0; i < m_skillPanelArray[index].transform.childCount; i++) {
			Transform child = m_skillPanelArray[index].transform.GetChild(i);
			child.gameObject.SetActive(false);
		}

		// Slots below skill_frame_num show their skill and accept taps; the rest get an empty,
		// unavailable component. For example, skill_frame_num 2 fills indices 0 and 1 and leaves 2
		// and 3 empty.
		if (index < m_result.userWeapon.skill_frame_num) {
			m_skillComponent = MenuSkillComponent.GenerateByActionSkillId(skillId);
			m_skillComponent.ToggleAvailable(true);
		} else {
			m_skillComponent = MenuSkillComponent.GenerateEmpty();
			m_skillComponent.ToggleAvailable(false);
		}
		m_skillComponent.SetParent(m_skillPanelArray[index].gameObject);

		// Only available slots get a callback. The delegate captures this call's index, so a tap
		// opens the detail window for that slot.
		if (m_skillComponent != null && m_skillComponent.IsAvailable() == true) {
			m_skillComponent.SetCallback(delegate{
				_ShowSkillDetailWindow(m_result.userWeapon, index);
			});
		}
	}

	/// <summary>
	/// スキル詳細を開く。
	/// </summary>
	private void _ShowSkillDetailWindow(UserWeaponParam userWeaponParam, int index) {
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
		WeaponParam weaponParam = paramMgr.GetWeaponParam(userWeaponParam.weapon_id);

		BelongingsElementData data = new BelongingsElementData();
		if (userWeaponParam != null) {
			data.category = BelongingsMenuDefines.BELONGINGS_CATEGORY.BELONGINGS_CATEGORY_WEAPON;
			data.weaponId = userWeaponParam.weapon_id;
			data.userWeaponId = userWeaponParam.id;
			data.skillFrameCount = userWeaponParam.skill_frame_num;
			// Always four entries, matching the four action skill fields. Name, icon and text are
			// filled only for non-zero IDs whose ActionSkillParam exists; other entries carry only
			// skillId and skillIdUse.
			data.skillInfoArray = new BelongingsMenuDefines.BELONGINGS_SKILL_INFO[4];
			data.skillInfoArray[0].skillId = userWeaponParam.action_skill_id_1;
			data.skillInfoArray[1].skillId = userWeaponParam.action_skill_id_2;
			data.skillInfoArray[2].skillId = userWeaponParam.action_skill_id_3;
			data.skillInfoArray[3].skillId = userWeaponParam.action_skill_id_4;
			data.skillInfoArray[0].skillIdUse = userWeaponParam.action_skill_id_1_use;
			data.skillInfoArray[1].skillIdUse = userWeaponParam.action_skill_id_2_use;
			data.skillInfoArray[2].skillIdUse = userWeaponParam.action_skill_id_3_use;
			data.skillInfoArray[3].skillIdUse = userWeaponParam.action_skill_id_4_use;
			for(int i = 0; i < data.skillInfoArray.Length; i++)
			{
				if(data.skillInfoArray[i].skillId != 0)
				{
					ActionSkillParam skillParam = paramMgr.GetActionSkillParam(data.skillInfoArray[i].skillId);
					if(skillParam != null)
					{
						data.skillInfoArray[i].name = skillParam.name;
						data.skillInfoArray[i].iconId = skillParam.icon_id;
						data.skillInfoArray[i].text = skillParam.text;
					}
				}
			}
			data.weapon_type = (WEAPON_TYPE)weaponParam.weapon_type;
		}

		// スキル詳細を開く前に、エフェクトを非表示にしておく
		if (m_spriteStudioEventCtrl != null) {
			m_spriteStudioEventCtrl.gameObject.SetActive(false);
		}

		BelongingsSkillDetailWindow skillDetailWindow = BelongingsSkillDetailWindow.Show();
		skillDetailWindow.Initialize(null, data, index);
		skillDetailWindow.onClose = () => {
			// スキル詳細を閉じた後に、エフェクトを再表示しておく
			if (m_spriteStudioEventCtrl != null) {
				m_spriteStudioEventCtrl.gameObject.SetActive(true);
			}
		};
	}

	/// <summary>
	/// 防具前提スキルをつける。
	/// </summary>
	private void SetArmorSkill() {
		// Armor has a single passive skill, so it goes into panel 0 after that panel's children
		// are destroyed, and panels 1 to 3 are hidden.
		NGUITools.DestroyChildren(m_skillPanelArray[0].transform);
		MenuSkillComponent component = MenuSkillComponent.GenerateByPassiveSkillId(m_result.userArmor.passive_skill_id);
		component.SetParent(m_skillPanelArray[0].gameObject);
		m_skillPanelArray[1].gameObject.SetActive(false);
		m_skillPanelArray[2].gameObject.SetActive(false);
		m_skillPanelArray[3].gameObject.SetActive(false);
	}

	/// <summary>
	/// OKボタンを押した時の処理。
	/// </summary>
	private void OnClickConfirm() {
		CloseSelf();
	}

	/// <summary>
	/// 評価の表示
	/// </summary>
	/// <param name="quality">品質のインデックス</param>
	private void SetEvaluationText(int quality) {
		// イベント再生に使用するControllerを生成
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		HeroParam heroParam = paramManager.GetHeroParam(this.m_result.hero_id);
		// The controller is kept for the window's lifetime; OnDestroy, OnActive, OnOpenedWindow
		// and the skill detail handlers all act on it.
		m_spriteStudioEventCtrl = SpriteStudioEventCtrl.Initialize(	"SpriteStudio/renkin/renkin_Control",
																	160,
																	SpriteStudioEventCtrl.GENERATE_MODE.RAW_DATA);
		m_spriteStudioEventCtrl.SetCameraClearFlags(CameraClearFlags.Depth);
		m_spriteStudioEventCtrl.SetEternal(true);

		// デフォルトタイトルは非表示
		m_stamp1.gameObject.SetActive(false);
		m_stamp2.gameObject.SetActive(false);
		m_stamp3.gameObject.SetActive(false);

		// Indices 0 to 2 share the first stamp. Each case plays a sound effect, queues two
		// SpriteStudio events, starts the stamp zoom and, when the hero exists, plays a voice. An
		// index outside 0 to 4 shows no stamp and queues no events, though Play is still called.
		switch (quality) {
		case 0:
		case 1:
		case 2:
			// 極悪
			SoundManager.GetInstance().GenerateSE(241, 0.0f, false);
			m_spriteStudioEventCtrl.AddEvent(SpriteStudioEvent.Create(0x68, 0x8a, false));
			m_spriteStudioEventCtrl.AddEvent(SpriteStudioEvent.Create(0x8b, 0xa0, true));
			StartCoroutine(_UpdateStamp(m_stamp1));
			if( heroParam != null )
			{
				soundManager.GenerateVoice(heroParam.voice_group_id, 29, 0.0f);
			}
			break;
		case 3:
			// 優良はんこ
			SoundManager.GetInstance().GenerateSE(263, 0.0f, false);
			m_spriteStudioEventCtrl.AddEvent(SpriteStudioEvent.Create(0x31, 0x50, false));
			m_spriteStudioEventCtrl.AddEvent(SpriteStudioEvent.Create(0x51, 0x66, true));
			StartCoroutine(_UpdateStamp(m_stamp2));
			if( heroParam != null )
			{
				soundManager.GenerateVoice(heroParam.voice_group_id, 30, 0.0f);
			}
			break;
		case 4:
			// 優秀はんこ
			SoundManager.GetInstance().GenerateSE(264, 0.0f, false);
			m_spriteStudioEventCtrl.AddEvent(SpriteStudioEvent.Create(0x00, 0x19, false));
			m_spriteStudioEventCtrl.AddEvent(SpriteStudioEvent.Create(0x1a, 0x2f, true));
			StartCoroutine(_UpdateStamp(m_stamp3));
			if( heroParam != null )
			{
				soundManager.GenerateVoice(heroParam.voice_group_id, 31, 0.0f);
			}
			break;
		}
		// イベント再生
		m_spriteStudioEventCtrl.Play(null);
	}
	
	public override void CloseSelf() {
		// The base close runs before the menu underneath is reloaded.
		base.CloseSelf();

		// 錬金メニュー経由で結果画面を開いていた場合の遷移処理
		AlchemyMenuComponent alchemyMenu = SubMenuBase.GetMainMenu().GetSubMenuComponent() as AlchemyMenuComponent;
		BelongingsMenuComponent belongingsMenu = SubMenuBase.GetMainMenu().GetSubMenuWindow() as BelongingsMenuComponent;
		// The alchemy menu is checked first, so if both casts succeed only it is reloaded; if
		// neither succeeds, only an error is logged.
		if (alchemyMenu != null) {
			alchemyMenu.Reload();
		} else if (belongingsMenu != null) {
			belongingsMenu.Reload(null);
		} else {
			DebugLog.LogError("錬金でも持ち物でもない画面が錬金結果画面を開いた。");
		}
	}

	/// <summary>
	/// ハンコを拡大状態から等倍へ縮めて表示するコルーチン
	/// </summary>
	/// <returns>The stamp.</returns>
	/// <param name="sprite">Sprite.</param>
	private IEnumerator _UpdateStamp(UISprite sprite) {
		sprite.gameObject.SetActive(true);

		// The callback sets the scale to 1 + 3(1 - f), so f = 0 gives 4x and f = 1 gives 1x; 0.3
		// is passed to the timer.
		IEnumerator co = EffectUtilitys.EffectUtility.SmoothTimer( (float f) => {
			float _t = f;
			sprite.transform.localScale = Vector3.one + new Vector3(3.0f, 3.0f, 3.0f) * (1 - _t);
		}, 0.3f );
		// Advances the inner enumerator by hand once per frame, so this coroutine ends only when
		// the timer's enumerator is exhausted.
		while( co.MoveNext() )
		{
			yield return null;
		}

		// Forces an exact 1x scale after the timer, whatever value the last callback produced.
		sprite.transform.localScale = Vector3.one;
	}

	public override void OnActive() {
		base.OnActive();
		// Turns the effect camera back on when this window becomes active again, undoing what
		// OnOpenedWindow turned off.
		if (this.m_spriteStudioEventCtrl != null) {
			// イベント再生のコントローラーのカメラを有効にしておく
			Camera cam = this.m_spriteStudioEventCtrl.GetComponent<Camera>();
			if (cam != null) {
				cam.enabled = true;
			}
		}
	}

	public override void OnOpenedWindow(GameObject windowObj) {
		base.OnOpenedWindow(windowObj);

		// Only windows other than this one disable the effect camera, so the effect stops
		// rendering while another window is open on top.
		if (windowObj.gameObject != this.gameObject && this.m_spriteStudioEventCtrl != null) {
			// イベント再生のコントローラーのカメラを無効にしておく
			Camera cam = this.m_spriteStudioEventCtrl.GetComponent<Camera>();
			if (cam != null) {
				cam.enabled = false;
			}
		}
	}
}
