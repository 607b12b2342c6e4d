/*
 * Controls a hero character on top of CharacterCtrl. It keeps the init parameters and a status
 * calculator, owns a HeroModelCtrl that holds the hero's transform, and turns passive-skill and
 * equipment data into special-effect handles. Initialize must run before anything else, because
 * almost every getter reads m_initInfo or m_statusCalculator. Combat stats come from the status
 * calculator with lower bounds applied, while static data such as id, sex, personality and voice
 * group is looked up on each call by chrId. The chicken condition swaps animation and skill
 * parameters, and auto-play swaps the operator, with a coroutine that later restores the original
 * one.
 */
using System;
using UnityEngine;

public class HeroCtrl : CharacterCtrl
{

	public HeroCtrl()
	{
	}

	/// <summary>
	/// Order matters. The init info and status calculator are stored first, and the calculator is
	/// bound to this hero. The model controller is built at the initial position and rotation
	/// before base.Initialize runs. The effect ids and their handles are set up after that, and the
	/// panel effect fires last.
	/// </summary>
	public override void Initialize (CharacterDefine.CHR_INIT_PARAM	 initParam) {
		m_initInfo				 = initParam; 
		m_statusCalculator			 = initParam.statusCalculator;
		m_statusCalculator.SetOwner (this);
		m_heroModelCtrl = new HeroModelCtrl ();
		if (m_heroModelCtrl != null) {
			m_heroModelCtrl.Initialize (this, initParam.position, initParam.rotation);
		}
		base.Initialize (initParam);

		HeroParam heroParam = GetHeroParam(); 
		m_passiveSkillId = heroParam.passive_skill_id;
		m_weaponSpEffectId1 = GetWeaponData().GetSpEffectId(WeaponDefine.SP_EFFECT_SLOT_ID.SLOT_ID_1);
		m_weaponSpEffectId2 = GetWeaponData().GetSpEffectId(WeaponDefine.SP_EFFECT_SLOT_ID.SLOT_ID_2);
		m_headArmorSpEffectId = GetBodyArmorData().GetArmorSkillId();
		m_bodyArmorSpEffectId = GetHeadArmorData().GetArmorSkillId();

		// Each stored id gets a handle from the special-effect controller. EnablePassive and
		// DisablePassive later use these handles to end or regenerate the effects. If there is no
		// effect controller, no handles are generated here.
		ChrSpEffectCtrl chrSpEffectCtrl = GetSpEffectCtrl(); 
		if (chrSpEffectCtrl != null) {
			ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

			// パッシブ
			if (m_passiveSkillId > 0) {
				PassiveSkillParam param = paramManager.GetPassiveSkillParam(m_passiveSkillId);
				if (param != null) {
					// The passive handle keeps the skill table's speffect_id. The same handle is
					// regenerated in EnablePassive from the same speffect_id.
					m_passiveSkillHandle = chrSpEffectCtrl.GenerateSpEffect(param.speffect_id);
				}
				else {
					DebugLog.LogError("パッシブスキルに無効な値が設定されています" + m_passiveSkillId);
				}
			}
			// 武器
			m_weaponSpEffectId1Handle = chrSpEffectCtrl.GenerateSpEffect(m_weaponSpEffectId1);
			m_weaponSpEffectId2Handle = chrSpEffectCtrl.GenerateSpEffect(m_weaponSpEffectId2);
			// 頭防具
			m_headArmorSpEffectIdHandle = chrSpEffectCtrl.GenerateSpEffect(m_headArmorSpEffectId);
			// 体防具
			m_bodyArmorSpEffectIdHandle = chrSpEffectCtrl.GenerateSpEffect(m_bodyArmorSpEffectId);
		}
		// パネル効果発動
		GetActionCtrl().OnPanelEffect();
	}

	// 更新
	public override void Update () {
		// モデル
		if (m_heroModelCtrl != null) {
			m_heroModelCtrl.Update ();
		}
		// CHRは親クラスの更新をコールします

		base.Update ();
	}

	public override int GetHeroId() {
		HeroParam heroParam = GetHeroParam();
		return heroParam.id;
	}

	public override string GetName() {
		return m_initInfo.name;
	}

	/// <summary>
	/// The model and the manipulator stored in the init info are destroyed before base.Destroy.
	/// </summary>
	public override void Destroy () {
		if (m_heroModelCtrl != null) {
			m_heroModelCtrl.Destroy ();
		}
		if (m_initInfo.manipurator != null) {
			m_initInfo.manipurator.Destroy ();
		}
		base.Destroy ();
	}

	public int GetHairModelId() {
		return m_initInfo.hairModelId;
	}

	public string GetHairTextureId() {
		return m_initInfo.hairTextureId;
	}

	public int GetFaceModelId() {
		return m_initInfo.faceModelId;
	}

	public string GetFaceTextureId() {
		return m_initInfo.faceTextureId;
	}

	public int GetSwimModelId() {
		return m_initInfo.swimModelId;
	}

	public string GetSwimTexture() {
		return m_initInfo.swimTexture;
	}

	public ArmorData GetBodyArmorData() {
		return m_initInfo.bodyArmorData;
	}

	public ArmorData GetHeadArmorData() {
		return m_initInfo.headArmorData;
	}

	public ArmorData GetAttachArmorData() {
		return m_initInfo.attachArmorData;
	}

	public WeaponData GetWeaponData() {
		return m_initInfo.weaponData;
	}

	// 回避率
	public override float GetDeflection() {
		HeroParam heroParam = GetHeroParam();

		Int32				dexValue;
		dexValue = (int)(heroParam.dex + 80);
		return Mathf.Min(	1.00f, Mathf.Max(	0.80f, (float)(dexValue) / 100 ) );
	}

	// HP 
	public override int GetMaxHp() {
		return Mathf.Max(1, m_statusCalculator.GetHp());
	}

	// ヒット
	public override int GetHit() { 
		return Mathf.Max(0,m_statusCalculator.GetHit());
	}

	// クリティカル
	public override int GetCritical() {
		return Mathf.Max(0,m_statusCalculator.GetCritical());
	}

	// 回避
	public override int GetAvoid() { 
		return Mathf.Max(0,m_statusCalculator.GetAvoid());
	}

	// 物理パワー
	public override int GetPhisicalPower() {
		return Mathf.Max(0,m_statusCalculator.GetPhysicalAtk());
	}

	// 魔法パワー
	public override int GetMagicPower() { 
		return Mathf.Max(0,m_statusCalculator.GetMagicAtk());
	}

	// 物理防御 
	public override int GetPhisicalDefense() { 
		return Mathf.Max(0,m_statusCalculator.GetPhysicalDef());
	}

	// 魔法防御
	public override int GetMagicDefense() { 
		return Mathf.Max(0,m_statusCalculator.GetMagicDef());
	}

	// チャージタイム短縮係数 
	public override int GetCtDecrease() {
		Int32	ctDecrease = 0;		// 短縮係数

		// 器用ポイントに応じて短縮
		if (m_statusCalculator.GetDexPointSum() >= 130)
		{
			ctDecrease = 4	;
		}
		else if (m_statusCalculator.GetDexPointSum() >= 90)
		{
			ctDecrease = 3	;
		}
		else if (m_statusCalculator.GetDexPointSum() >= 60)
		{
			ctDecrease = 2	;
		}
		else if (m_statusCalculator.GetDexPointSum() >= 40)
		{
			ctDecrease = 1	;
		}

		return ctDecrease	;
	}

	/// <summary>
	/// The param manager lookup runs on every call and is not cached. Many getters here go through
	/// this method.
	/// </summary>
	public HeroParam GetHeroParam() {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		return paramManager.GetHeroParam(m_initInfo.chrId);
	}

	public override ChrModelCtrl GetModelCtrl() {
		return m_heroModelCtrl;
	}

	/// <summary>
	/// While the chicken condition is active, the fixed chicken animation set (201) replaces the
	/// hero's own animId.
	/// </summary>
	public override ChrAnimParam GetAnimParam() {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		CharacterActionCtrl actionCtrl = GetActionCtrl();
		if (actionCtrl != null) {
			ChrConditionCtrl chrCondCtrl = actionCtrl.GetConditionCtrl();
			if (chrCondCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN)) {
				return paramManager.GetChrAnimParam(201 /*チキン用アニメーション指定*/);
			}
		}

		return paramManager.GetChrAnimParam(m_initInfo.animId);
	}

	/// <summary>
	/// A player type override set on the base class takes priority. Otherwise the type given at
	/// init is used, which is what GetOriginPlayerType always returns.
	/// </summary>
	public override CharacterDefine.PLAYER_TYPE GetPlayerType() {
		if (GetOverridePlayerType() != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE) {
			return GetOverridePlayerType();
		}
		return m_initInfo.playerType;
	}

	public override CharacterDefine.PLAYER_TYPE GetOriginPlayerType() {
		return m_initInfo.playerType;
	}

	public override CharacterDefine.HERO_TYPE GetHeroType() {
		return m_initInfo.heroType;
	}

	/// <summary>
	/// Position and rotation are read from the model controller. The setters below update the model
	/// first and then the base copy, so both stay in step.
	/// </summary>
	public override Vector3 GetPosition() {
		return m_heroModelCtrl.GetPosition();
	}

	public override int GetHeroMissionDissableRate() {
		HeroParam heroParam = GetHeroParam();
		return heroParam.hero_mission_dissable_rate;
	}

	public override void SetPosition(Vector3 pos) {
		m_heroModelCtrl.SetPosition(pos);
		base.SetPosition (pos);
	}

	public override Quaternion GetQuaternion() {
		return m_heroModelCtrl.GetQuaternion();
	}

	public override void SetQuaternion(Quaternion quat) {
		m_heroModelCtrl.SetQuaternion(quat);
		base.SetQuaternion (quat);
	}

	/// <summary>
	/// While the chicken condition is active, only the normal attack resolves, to the chicken skill
	/// 11001. Every other skill type returns null. Otherwise the equipped weapon supplies the
	/// skill.
	/// </summary>
	public override ActionSkillParam GetSkillParam(CharacterDefine.SKILL_TYPE type) {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		CharacterActionCtrl actionCtrl = GetActionCtrl();

		if (actionCtrl != null) {
			ChrConditionCtrl chrCondCtrl = actionCtrl.GetConditionCtrl();
			if (chrCondCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN)) {
				switch (type) {
					default:
						return null;

					case CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK:
						return paramManager.GetActionSkillParam(11001 /*チキン化用*/);
				}
			}
		}

		WeaponData weaponData = GetWeaponData();
		return weaponData.GetSkillParam(type);
	}

	public override int GetPersonalityId() {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		HeroParam heroParam = paramManager.GetHeroParam(m_initInfo.chrId);
		return heroParam.personality_id;
	}

	public override CharacterDefine.SEX_TYPE GetSex() {
		HeroParam heroParam = GetHeroParam();
		return (CharacterDefine.SEX_TYPE)heroParam.sex;
	}

	// チキン化（トグル）
	public override void ToggleChicken(bool isChangeChicken) {
		// チキンになる場合はチキン化
		m_heroModelCtrl.SetVisibleOnlySkin(!isChangeChicken);
		base.ToggleChicken(isChangeChicken);

		// 共通パラメータのみ設定しなおす
		GetModelCtrl().GetChrAnimator().ReloadCommonOverrideAnimation();
	}

	// パッシブ + 武器、防具エフェクトを有効にする
	public override void EnablePassive() {
		ChrSpEffectCtrl chrSpEffectCtrl = GetSpEffectCtrl(); 
		if (chrSpEffectCtrl != null) {
			// パッシブ
			if (m_passiveSkillHandle == -1 && m_passiveSkillId > 0) {
				PassiveSkillParam param = GameManager.GetInstance().GetParamManager().GetPassiveSkillParam(m_passiveSkillId);
				if (param != null) {
					m_passiveSkillHandle = chrSpEffectCtrl.GenerateSpEffect(param.speffect_id);
				}
			}
			// 武器
			if (m_weaponSpEffectId1Handle == -1) {
				m_weaponSpEffectId1Handle = chrSpEffectCtrl.GenerateSpEffect(m_weaponSpEffectId1);
			}
			if (m_weaponSpEffectId2Handle == -1) {
				m_weaponSpEffectId2Handle = chrSpEffectCtrl.GenerateSpEffect(m_weaponSpEffectId2);
			}
			// 頭防具
			if (m_headArmorSpEffectIdHandle == -1) {
				m_headArmorSpEffectIdHandle = chrSpEffectCtrl.GenerateSpEffect(m_headArmorSpEffectId);
			}
			// 体防具
			if (m_bodyArmorSpEffectIdHandle == -1) {
				m_bodyArmorSpEffectIdHandle = chrSpEffectCtrl.GenerateSpEffect(m_bodyArmorSpEffectId);
			}
		}
	}

	// パッシブ + 武器、防具エフェクトを無効にする
	public override void DisablePassive() {
		ChrSpEffectCtrl chrSpEffectCtrl = GetSpEffectCtrl(); 
		if (chrSpEffectCtrl != null) {
			// パッシブ
			chrSpEffectCtrl.EndSpEffect(m_passiveSkillHandle);
			// 武器
			chrSpEffectCtrl.EndSpEffect(m_weaponSpEffectId1Handle);
			chrSpEffectCtrl.EndSpEffect(m_weaponSpEffectId2Handle);
			// 頭防具
			chrSpEffectCtrl.EndSpEffect(m_headArmorSpEffectIdHandle);
			// 体防具
			chrSpEffectCtrl.EndSpEffect(m_bodyArmorSpEffectIdHandle);

			m_passiveSkillHandle = -1;
			m_weaponSpEffectId1Handle = -1;
			m_weaponSpEffectId2Handle = -1;
			m_bodyArmorSpEffectIdHandle = -1;
			m_headArmorSpEffectIdHandle = -1;
		}
	}

	// ユーザー武器情報取得
	public UserHeroParam GetUserHeroParam () {
		return m_statusCalculator.GetUserHeroParam ();
	}

	// レベル取得
	public int GetLevel() {
		UserHeroParam userHeroParam = m_statusCalculator.GetUserHeroParam();
		if (userHeroParam != null) {
			return userHeroParam.level;
		}
		return -1;
    }

    public override void ReturnOperator() {
        this.ChangeOperator(m_initInfo.chrOperator);
    }

	/// <summary>
	/// Turning auto-play on destroys the current manipulator at once and installs a new
	/// HeroOperator. With isImmediate, it runs one Thinking pass right away. Turning it off does
	/// not switch operators at once; the coroutine below does that.
	/// </summary>
	public void ToggleAutoPlay(bool isAutoPlay, bool isImmediate=false) {
		ChrActionProperties actionProperties = GetActionProperties();
		actionProperties.FlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_AUTOPLAY, isAutoPlay);
		if (isAutoPlay) {
			GetOperator().GetManipurator().Destroy();
			HeroOperator heroOperator = new HeroOperator();

			ChangeOperator(heroOperator);

			if (isImmediate) {
				GetOperator().GetManipurator().Thinking();
			}
		}
		else {
			CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
			coroutineManager.Coroutine(_ReturnOperator());
		}
	}

	/// <summary>
	/// Waits frame by frame until the hero's current state ends, so the operator does not change in
	/// the middle of an action. The original operator is restored only if auto-play is still off by
	/// then. If auto-play was turned on again while waiting, the restore is skipped.
	/// </summary>
	private System.Collections.IEnumerator _ReturnOperator() {
		HeroStateCtrl stateCtrl = GetActionCtrl().GetStateCtrl() as HeroStateCtrl;
		
		while (!stateCtrl.IsStateEnd()) {
			yield return null;
		}
		
		ChrActionProperties actionProperties = GetActionProperties();
		if (!actionProperties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_IS_AUTOPLAY)) {
			GetOperator().GetManipurator().Destroy();
			ChangeOperator(m_initInfo.chrOperator);
		}
	}

	public bool IsHeadArmorHidden() {
		UserHeroParam userHeroParam = m_statusCalculator.GetUserHeroParam();

		if (userHeroParam != null) {
			return userHeroParam.head_armor_hidden_flag;
		}
		return false;
	}

	/// <summary>
	/// Adds the hero's own map cell (x, y) to the collider positions from the base class.
	/// </summary>
	public override System.Collections.Generic.List<Vector2> GetColliderPositionList() {
		System.Collections.Generic.List<Vector2> colliderPositionList = base.GetColliderPositionList();

		int[] position = GetMapPosition();
		colliderPositionList.Add(new Vector2(position[0], position[1]));

		return colliderPositionList;
	}

	/// <summary>
	/// The base behaviour always runs. After the first voice is generated, the flag is true, so
	/// later calls stop at the check and make no further voice until the flag is cleared.
	/// </summary>
	public override void RequestAttackVoice(VOICE_TYPE voiceType) {
		base.RequestAttackVoice (voiceType);
		if (m_isRequestAttackVoice == true) {
			return;
		}
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		//キャラクターボイス生成
		HeroParam heroParam = ParameterManager.GetInstance().GetHeroParam(GetHeroId());
		soundManager.GenerateVoice(heroParam.voice_group_id, (Int32)voiceType/*アクションボイス*/);

		m_isRequestAttackVoice = true;
	}
	
	/// <summary>
	/// True only for the two buddy hero types.
	/// </summary>
	public bool IsBuddy() {
		if (m_initInfo.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1
		    || m_initInfo.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2) {
			return true;
		}
		return false;
	}

	private Int32			m_passiveSkillId; 
	private Int32			m_weaponSpEffectId1;
	private Int32			m_weaponSpEffectId2;
	private Int32			m_headArmorSpEffectId;
	private Int32			m_bodyArmorSpEffectId;
	
	// パッシブ + 武器、防具のパッシブ処理
	private HeroModelCtrl	m_heroModelCtrl; 
	private CharacterDefine.CHR_INIT_PARAM m_initInfo;
	/// <summary>
	/// Effect handles from the special-effect controller. A value of -1 marks an effect that has
	/// been ended and must be generated again.
	/// </summary>
	private Int32			m_passiveSkillHandle; 
	private Int32			m_weaponSpEffectId1Handle; 
	private Int32			m_weaponSpEffectId2Handle; 
	private Int32			m_headArmorSpEffectIdHandle; 
	private Int32			m_bodyArmorSpEffectIdHandle; 
	private HeroStatusCalculator	m_statusCalculator; 
}
