/*
 * Resolves one incoming hit on the character given to Initialize and then drives the short
 * hit-reaction sequence that follows it. OnDamage runs the avoid roll, conditions, the damage
 * formula, transfer of damage to a linked character, the HP change, death, battle points, voices,
 * sounds, effects and counter events, and it finishes by raising the onDamage event with the
 * filled result. It also sets m_shakeState to INIT, and Update, called repeatedly, then steps
 * _UpdateShake through INIT, BEGIN, WAIT and END. BEGIN starts the camera and time-scale
 * animation. m_isCritical and m_percentage carry values from OnDamage into that sequence, and
 * Initialize must run first because every path reads m_owner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DamageDefines;
using CharacterDefine;
using GameDefines;

/// <summary>
/// Holds the hit-reaction state for the character passed to Initialize.
/// </summary>
public class ChrDamageActionCtrl
{
	private CharacterCtrl		m_owner;
	/// <summary>
	/// NONE means no sequence is running. OnDamage sets INIT to start one, and _UpdateShake moves
	/// it back to NONE at END.
	/// </summary>
	private CHR_SHAKE_STATE		m_shakeState								= CHR_SHAKE_STATE.CHR_SHAKE_STATE_NONE;
	/// <summary>
	/// Written only when a hit leaves the target alive and deals positive damage. Other paths that
	/// start the shake reuse the previous value.
	/// </summary>
	private bool				m_isCritical								= false;
	/// <summary>
	/// Damage as a percent of HP before the hit. INIT halves it and WAIT uses it as seconds divided
	/// by 100. For example, 30 damage on 60 HP gives 50, which INIT halves to 25, so WAIT lasts
	/// 0.25 × timeScale.
	/// </summary>
	private float				m_percentage								= 0.0f;
	/// <summary>
	/// Time accumulated in the WAIT phase. INIT resets it.
	/// </summary>
	private float				m_waitTime									= 0.0f;

	public ChrDamageActionCtrl()
	{
	}

	/// <summary>
	/// Must run before OnDamage or Update, since both dereference m_owner.
	/// </summary>
	public void	Initialize( CharacterCtrl ctrl )
	{
		m_owner	= ctrl;
	}

	/// <summary>
	/// Advances the shake by at most one phase per call, so each phase takes at least one call.
	/// </summary>
	public void	Update()
	{
		if( CHR_SHAKE_STATE.CHR_SHAKE_STATE_NONE != m_shakeState ){
			_UpdateShake();
		}
	}

	/// <summary>
	/// Applies the hit in info to the owner and fills result with the miss, finish and tactical
	/// flags and with the point totals before and after the hit. A recovery element goes through
	/// the same path with its value negated. That negative amount lowers HP by a negative number,
	/// which raises it within the max-HP clamp.
	/// </summary>
	public void	OnDamage( DAMAGE_INFO info, ref DAMAGE_RESULT result )
	{
		BattleStateManager	battleStateManager	= GameManager.GetInstance().GetBattleStateManager();
		CharacterManager	characterManager	= GameManager.GetInstance().GetCharacterManager();
		SfxManager			sfxManager			= GameManager.GetInstance().GetSfxManager();
		ChrStatus			status				= m_owner.GetStatus();
		ChrSpEffectCtrl		spEffectCtrl		= m_owner.GetSpEffectCtrl();
		ChrDeadActionCtrl	deadActionCtrl		= m_owner.GetActionCtrl().GetDeadActionCtrl();
		ChrActionProperties	properties			= m_owner.GetActionProperties();
		ChrConditionCtrl	conditionCtrl		= m_owner.GetActionCtrl().GetConditionCtrl();
		DamageHudManager	damageHudManager	= GameManager.GetInstance().GetDamageHudManager();
		ParameterManager	paramManager		= GameManager.GetInstance().GetParamManager();
		ChrKnockBackCtrl	knockBackCtrl		= m_owner.GetActionCtrl().GetKnockBackCtrl();
		BattleStateManager  battleManager       = GameManager.GetInstance().GetBattleStateManager();
		SoundManager		soundManager		= GameManager.GetInstance().GetSoundManager();
		GameNetworkSocketIO	gameSocketIO		= GameManager.GetInstance().GetNetworkSocketIO();
		GameDataManager		gameDataManager		= GameManager.GetInstance().GetGameDataManager();
		GameBattleData		gameBattleData		= gameDataManager.GetBattleData();
		HeroParam			hParam				= paramManager.GetHeroParam( m_owner.GetHeroId() );
		ChrGameCalculator	gameCalculator		= m_owner.GetGameCalculator();
		int[]				myPos				= m_owner.GetMapPosition();

		bool isNoEffect = false;

		// A target already at 0 HP is left untouched and result stays unfilled. This check also
		// keeps the later division by current HP, used for nPercent, away from zero.
		if( status.GetHpValue() <= 0 )
		{
			return;
		}

		bool isDamageSkipFlag = false;

		// While either ray-down condition is active, trap damage changes nothing in the main
		// block. Sp effects, chicken grilling, the point snapshot and the event still run.
		if( DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_NONE != info.trapType ){
			if( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_RAY_DOWN ) ||
				conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_RAY_DOWN ) ){
				isDamageSkipFlag = true;
			}
		}

		// Snapshot of points before the hit. The attacker's total is recorded only when the handle
		// resolves to a character.
		CharacterCtrl	attackerCtrlTmp	= characterManager.GetCharacterByHandle( info.chrHandle );
		result.trapType					= info.trapType;
		result.beforeTargetPoint		= gameBattleData.GetPlayerPoint( m_owner.GetPlayerType() );
		if( attackerCtrlTmp != null )
		{
			result.beforeAttackerPoint	= gameBattleData.GetPlayerPoint( attackerCtrlTmp.GetPlayerType() );
		}

		// 回復タイプ以外の場合
		if( DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY != info.damageElementType ){
			ChrAvoidCtrl avoidCtrl = m_owner.GetActionCtrl().GetAvoidCtrl();
			// Clears the avoid state before each new roll.
			avoidCtrl.ResetAvoid();
			// Integer division. For example, avoid 30.2 rounds up to 31, and with hit 11 this
			// gives (31 − 11) / 2 = 10. AVOID_FIX is then added, and a positive COMPLE_AVOID_RATE
			// replaces the whole result.
			int tmpAvoid	= ( Mathf.CeilToInt( m_owner.GetAvoid() )- info.hit )/ 2;
			tmpAvoid		+= properties.GetValue( VALUE_TYPE.VALUE_TYPE_AVOID_FIX );
			tmpAvoid		= properties.GetValue( VALUE_TYPE.VALUE_TYPE_COMPLE_AVOID_RATE ) > 0 ? properties.GetValue( VALUE_TYPE.VALUE_TYPE_COMPLE_AVOID_RATE ) : tmpAvoid;

			// Mark attacks cannot be avoided. A successful roll sets isMiss and the skip flag, so
			// no HP change, condition or sp effect follows.
			if( ( ! info.isMarkAttack ) && ( FSRandom.Range( 0, 100 ) <= tmpAvoid ) ){
				m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_AVOID, result );
				avoidCtrl.RequestAvoid( info.chrHandle );
				isDamageSkipFlag = true;

				if( gameSocketIO != null )
				{
					gameSocketIO.OutputLog( m_owner.GetHeroType() + "が回避！" );
				}

				result.isMiss = true;
				
				soundManager.GenerateSE( 133 );
			}
		}
		else if( DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY == info.damageElementType && info.chrHandle != m_owner.GetChrHandle() )
		{
			// Only heals cast by another character reach here. A self-heal plays no voice.
			if( hParam != null )
			{
				soundManager.GenerateVoice( hParam.voice_group_id, 14 );
			}
		}

		// Runs even when the skip flag came from the ray-down check, and is blocked only by a
		// miss. The attacker handed over may be null.
		if( ! ( result.isMiss ) && ( 0 < info.spEffectId ) ){
			CharacterCtrl attackerCtrl = characterManager.GetCharacterByHandle( info.chrHandle );
			spEffectCtrl.GenerateSpEffect( info.spEffectId, attackerCtrl );
		}

		// Everything from here through the removal of the god-of-death condition is bypassed on an
		// avoid or on a ray-down trap hit.
		if( ! isDamageSkipFlag ){

		ConditionDefine.CONDITION_TYPE	conditionType		= ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_NONE;

		// conditionType keeps only a condition that this hit newly applied. The sleep check below
		// uses it so that a hit which puts the target to sleep does not also wake it.
		if( ( ! ( result.isMiss ) ) && ( 0 < info.conditionId ) ){
			bool condtionRequestResult	= conditionCtrl.RequestCondition( info.conditionId, info.conditionRate, info.chrHandle );
			if( condtionRequestResult ){
				ConditionsParam conditonParam	= paramManager.GetConditionsParam( info.conditionId );
				if( null != conditonParam ){
					conditionType				= ( ConditionDefine.CONDITION_TYPE )conditonParam.condition_type;
				}
			}
		}

		// ダメージ量設定
		int			damageValue	= info.value;

		// A target that was already asleep takes double base damage and wakes up. For example,
		// value 40 becomes 80.
		if( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP != conditionType && conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP ) ){
			damageValue	*= 2;
			conditionCtrl.RemoveCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP );
			m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_SLEEP_DAMAGE, result );
			result.isSleepingAttack = true;

			if( gameSocketIO != null )
			{
				gameSocketIO.OutputLog( "睡眠" );
			}
		}

		//ダメージ計算用残耐久値
		int			remain		= 0;

		//防御力計算
		int	defenseValue	= 0;
		// pDef is a percent multiplier on the chosen defense. For example, defense 50 with pDef 80
		// becomes round(50 × 0.8) = 40.
		int	pDef			= gameCalculator.GetCalcDefRate( info.damageElementType );
		switch( info.damageElementType ){
		case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS:
			defenseValue	= m_owner.GetPhisicalDefense();
			break;
		case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC:
			defenseValue	= m_owner.GetMagicDefense();
			break;
		case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY:
			damageValue		*= -1;
			defenseValue	= 0;
			pDef			= 0;
			break;
		}

		// Any pDef under 100 requests the defense-down effect and sets the matching result flag.
		if( pDef < 100 )
		{
			m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_DEF_POWER_DOWN_DAMAGE, result );
			result.isDefPowerDownAttack = true;
		}

		defenseValue	= Mathf.RoundToInt( defenseValue * ( pDef * 0.01f ) );


		if( gameSocketIO != null )
		{
			gameSocketIO.OutputLog( "防御力(途中):" + defenseValue );
		}

		//ダメージ発生回数を取得
		int			hitNum		= 1;

		if( info.damageParam != null )
		{
			// Number of hits in the damage group. The real-value formula below divides defense by
			// this count.
			hitNum = DamageUtility.GetDamageCount( info.damageParam.group_id );
		}

		DAMAGE_CALC_TYPE	usedDamageCalcType	= ( DAMAGE_CALC_TYPE ) info.damageCalcType;

		int					calculatedDamage	= -1;
		float				ratio				= 1.0f;

		// The value is a percent of max HP. For example, max HP 200 with value 25 gives 50, and a
		// physics subtraction rate of 20 makes the multiplier 0.8, giving 40. A recovery value
		// stays negative here, and Min only caps it from above.
		if( DAMAGE_CALC_TYPE.DAMAGE_CALC_TYPE_RATE == usedDamageCalcType ){
			//割合使用
			calculatedDamage	= Mathf.RoundToInt( status.GetMaxHpValue() * ( damageValue * 0.01f ) );
			float	subtraction = 1.0f;

			switch( info.damageElementType )
			{
			case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS:
				subtraction -= ( properties.GetValue( VALUE_TYPE.VALUE_TYPE_PHYSICS_DAMAGE_SUBTRACTION_RATE ) * 0.01f );
				calculatedDamage = Mathf.RoundToInt( calculatedDamage * subtraction );
				break;
			case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC:
				subtraction -= ( properties.GetValue( VALUE_TYPE.VALUE_TYPE_MAGIC_DAMAGE_SUBTRACTION_RATE ) * 0.01f );
				calculatedDamage = Mathf.RoundToInt( calculatedDamage * subtraction );
				break;
			}

			remain			= Mathf.Min( status.GetMaxHpValue(), calculatedDamage );
			ratio			= subtraction;
		}else{
			// Element type 2 uses the value as given, with no defense, reduction or power rate.
			switch( info.damageParam.element_type )
			{
			case 2:
			{
				calculatedDamage = damageValue;
				remain			= damageValue;
			}
			break;
			default:
			{
				//実数値使用
				float	rawUnit		= Mathf.Max( 0.0f, ( float )damageValue / ( float )( damageValue + ( defenseValue / hitNum ) ) );
				calculatedDamage	= Mathf.RoundToInt( damageValue * rawUnit );
				float	subtraction = 1.0f;

				switch( info.damageElementType )
				{
				case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS:
					subtraction -= ( properties.GetValue( VALUE_TYPE.VALUE_TYPE_PHYSICS_DAMAGE_SUBTRACTION_RATE ) * 0.01f );
					calculatedDamage = Mathf.RoundToInt( calculatedDamage * subtraction );
					// Any positive reduction rate marks the hit for the no-effect visual played
					// later. Only this branch sets it.
					if( subtraction < 1.0f )
					{
						isNoEffect = true;
					}
					break;
				case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC:
					subtraction -= ( properties.GetValue( VALUE_TYPE.VALUE_TYPE_MAGIC_DAMAGE_SUBTRACTION_RATE ) * 0.01f );
					calculatedDamage = Mathf.RoundToInt( calculatedDamage * subtraction );
					if( subtraction < 1.0f )
					{
						isNoEffect = true;
					}
					break;
				}

				if( gameSocketIO != null )
				{
					gameSocketIO.OutputLog( "計算前のダメージ量(途中):" + calculatedDamage );
				}

				// A 100% base plus the attacker's last power bonus. For example, 83 with a bonus
				// of 20 is 83 × 1.2 = 99.6, which rounds to 100.
				float	powerRate = 100.0f;

				switch( info.damageElementType )
				{
				case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS:
					powerRate += info.lastPhysicsPowerRate;
					break;
				case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC:
					powerRate += info.lastMagicPowerRate;
					break;
				}

				calculatedDamage = Mathf.RoundToInt( calculatedDamage * ( powerRate * 0.01f ) );

				// remain is clamped to the range 0..max HP, but calculatedDamage is not. The HUD
				// and the attacker's damage stat read the unclamped value.
				remain			= Mathf.Min( status.GetMaxHpValue(), Mathf.Max( 0, calculatedDamage ) );
				ratio			= subtraction;
			}
			break;
			}
		}

		// These overrides come after the formula, so ratio and isNoEffect keep the values the
		// formula produced.
		if( properties.IsFlagSet( FLAG_TYPE.FLAG_TYPE_NO_DAMAGE ) )
		{
			remain				= 0;
			calculatedDamage	= 0;
		}

		//攻撃封印時の処理
		switch( info.damageElementType )
		{
		// The attack-invalid conditions are read from the target's own condition controller.
		case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS:
			if( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_PHYSICAL_ATTACK_INVAILD ) )
			{
				remain				= 0;
				calculatedDamage	= 0;
			}
			break;
		case DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC:
			if( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_MAGIC_ATTACK_INVAILD ) )
			{
				remain				= 0;
				calculatedDamage	= 0;
			}
			break;
		}

		if( info.damageElementType != DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY ){
			// The sp effect parameter with fixed id 16000 supplies two percents: value_1 is the
			// share the owner keeps, and value_2 is the fraction of the rest that reaches the
			// linked character.
			SpeffectParam			transitionParam			= paramManager.GetSpEffectParam( 16000 );
			CharacterCtrl			relatedCtrl				= characterManager.GetCharacterByHandle( m_owner.GetDamageTransition() );

			// A transfer needs a linked character that exists, is alive and is not the owner
			// itself.
			if( relatedCtrl != null && transitionParam != null && relatedCtrl.GetChrHandle() != m_owner.GetChrHandle() && !relatedCtrl.IsDead() )
			{
				float				parcentage				= transitionParam.value_1;
				float				transitionParcentage	= transitionParam.value_2;
				parcentage *= 0.01f;
				transitionParcentage *= 0.01f;

				// Casts truncate. For example, 100 damage with 60% and 50% keeps 60, leaves 40,
				// and passes on 20.
				int					taisanSakushin			= ( int )( calculatedDamage * parcentage );
				int					transitionDamage		= calculatedDamage - taisanSakushin;

				transitionDamage = ( int )( transitionDamage * transitionParcentage );

				calculatedDamage = taisanSakushin;

				// The owner now loses only the share it keeps, clamped again to the range 0..max
				// HP.
				remain			= Mathf.Min( status.GetMaxHpValue(), Mathf.Max( 0, calculatedDamage ) );

				if( gameSocketIO != null )
				{
					gameSocketIO.OutputLog( "転移:" + transitionDamage + "ID:" + transitionParam.id );
				}

				// Transferred damage skips defense and goes straight to the linked character's HP,
				// with one of three random effects and a HUD number.
				if( 0 < transitionDamage ){
					SfxDefines.SFX_INIT_PARAM	transactionSfxInitInfo	= new SfxDefines.SFX_INIT_PARAM();
					List<int>					sfxIdList				= new List<int>();
					sfxIdList.Add( 10600 );
					sfxIdList.Add( 11000 );
					sfxIdList.Add( 12800 );

					transactionSfxInitInfo.sfxId					= sfxIdList[ FSRandom.Range( 0, sfxIdList.Count ) ];
					transactionSfxInitInfo.pos						= relatedCtrl.GetPosition() - ( Vector3.up * 0.5f );
					transactionSfxInitInfo.layerName				= "Sfx";
					sfxManager.GenerateSfx( transactionSfxInitInfo );

					DAMAGE_HUD_INFO		transactionDamageHudInfo	= new DAMAGE_HUD_INFO();

					transactionDamageHudInfo.pos					= relatedCtrl.GetMapPosition();
					transactionDamageHudInfo.value					= transitionDamage;
					transactionDamageHudInfo.isCritical				= info.isCritical;
					transactionDamageHudInfo.colorType				= DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_NORMAL;
					damageHudManager.GenerateDamageHud( transactionDamageHudInfo );

					ChrStatus			relatedCtrlStatus			= relatedCtrl.GetStatus();
					ChrDeadActionCtrl	relatedCtrlDeadActionCtrle	= relatedCtrl.GetActionCtrl().GetDeadActionCtrl();

					relatedCtrlStatus.SetHpValue( Mathf.Min( relatedCtrlStatus.GetMaxHpValue(), Mathf.Max( 0, relatedCtrlStatus.GetHpValue() - transitionDamage ) ) );

					bool isOharai = ( transitionDamage >= status.GetMaxHpValue() );

					// The death is credited to the character whose turn it is, or to the linked
					// character itself if none is found. For knock-back damage it is credited to
					// the linked character itself.
					if( relatedCtrlStatus.GetHpValue() <= 0 )
					{
						if( ! info.isKnockBackDamage )
						{
							int			currentChrHandle = battleManager.GetCurrentChrHandle();
							CharacterCtrl characterCtrl = characterManager.GetCharacter( currentChrHandle );
							relatedCtrlDeadActionCtrle.Dead( characterCtrl != null ? characterCtrl.GetChrHandle() : relatedCtrl.GetChrHandle(), isOharai );
						}else{
							relatedCtrlDeadActionCtrle.Dead( relatedCtrl.GetChrHandle(), isOharai );
						}
					}else{
						// A survivor resets to Idle before the Damage trigger so the reaction
						// starts from a known state.
						relatedCtrl.GetModelCtrl().GetChrAnimator().PlayAnime( "Idle" );
						relatedCtrl.GetModelCtrl().GetChrAnimator().SetTrigger( "Damage" );
					}
				}
			}
		}
	
		int		nRemain			= remain;
		// Taken before HP changes. For example, remain 30 against 120 HP gives 25.
		float	nPercent		= ( float )remain / ( float )status.GetHpValue() * 100.0f;		
		int		nRemainBefore	= status.GetHpValue();
		// HP stays clamped to the range 0..max HP, so a negative remain heals without
		// overshooting.
		status.SetHpValue( Mathf.Min( status.GetMaxHpValue(), Mathf.Max( 0, status.GetHpValue() - remain ) ) );

		if( gameSocketIO != null )
		{
			gameSocketIO.OutputLog( "ダメージID:" + ( info.damageParam != null ? info.damageParam.id.ToString() : "-" ) + " 位置X:" + info.mapPosition[ 0 ] + "位置Y:" + info.mapPosition[ 1 ] + " ダメージ倍率(計算前):" + info.attackRate + " クリティカル:" + info.isCritical + " 防御力:" + defenseValue + " ダメージ量(計算前):" + nRemain + " ダメージ量:" + remain + " HP:" + nRemainBefore + "⇒" + status.GetHpValue()
								+ "ヒット数:" + hitNum + " レシオ:" + ratio );
		}

		// True when this hit alone is at least the owner's max HP.
		bool isOhara = ( remain >= status.GetMaxHpValue() );

		// On death, the attacker handle goes to Dead and the shake starts, but m_isCritical and
		// m_percentage are not refreshed.
		if( status.GetHpValue() <= 0 ){
			deadActionCtrl.Dead( info.chrHandle, isOhara );
			result.isFinish			= true;
			m_shakeState			= CHR_SHAKE_STATE.CHR_SHAKE_STATE_INIT;
		}
		else
		{
			if( 0 < remain )
			{
				// Only one damage-action event is queued at a time. Later hits reuse the queued
				// one.
				if( ! battleStateManager.IsEvent( typeof( EventNode_DamageAction ) ) )
				{
					EventNode_DamageAction damageNode	= new EventNode_DamageAction();
					battleStateManager.AddEvent( damageNode );
				}
				m_shakeState		= CHR_SHAKE_STATE.CHR_SHAKE_STATE_INIT;
				m_isCritical		= info.isCritical;
				m_percentage		= nPercent;
			}
		}

		if( attackerCtrlTmp != null && attackerCtrlTmp.GetGroupType() == GROUP_TYPE.GROUP_TYPE_HERO )
		{
			HeroParam attackerHeroParam = paramManager.GetHeroParam( attackerCtrlTmp.GetHeroId() );
			if( attackerHeroParam != null )
			{
				// Integer percent of the target's max HP. For example, 40 on 120 gives 33, which
				// selects the middle voice, and 0 plays nothing.
				int percentDamage = ( remain * 100 ) / status.GetMaxHpValue();

				if( percentDamage > 0 )
				{
					if( percentDamage < 33 )
					{
						attackerCtrlTmp.RequestAttackVoice( VOICE_TYPE.ATTACK_NORMAL );
					}
					else if( percentDamage >= 33 && percentDamage < 66 )
					{
						attackerCtrlTmp.RequestAttackVoice( VOICE_TYPE.ATTACK_MIDDLE );
					}
					else
					{
						attackerCtrlTmp.RequestAttackVoice( VOICE_TYPE.ATTACK_STRONG );
					}
				}
			}
		}

		// A critical hit that deals damage plays only its own sound. Otherwise the damage param
		// sound and, for enemies that take damage, a boss or normal sound are played.
		if( info.isCritical && remain > 0)
		{
			//クリティカル時ダメージ音を生成
			soundManager.GenerateSE( 130 );
		}else{
			//ダメージ音生成
			if( info.damageParam != null )
			{
				soundManager.GenerateSE( info.damageParam.sound_id );
			}

			//エネミーダメージ音生成
			EnemyParam enemyParam = m_owner.GetEnemyParam();
			if( enemyParam != null && remain > 0 )
			{
				if( m_owner.IsBoss() )
				{
					soundManager.GenerateSE( 113 );
				}else{
					soundManager.GenerateSE( 112 );
				}
			}
		}

		// Any non-enemy hero with a parameter entry voices the hit, choosing by criticality.
		if( m_owner.GetHeroType() != HERO_TYPE.HERO_TYPE_ENEMY && hParam != null && remain > 0 )
		{
			if( info.isCritical )
			{
				soundManager.GenerateVoice( hParam.voice_group_id, 9 );
			}else{
				soundManager.GenerateVoice( hParam.voice_group_id, 8 );
			}
		}

		// Facing, the no-effect visual, friendly fire, points and kill bookkeeping all need a
		// non-negative attacker handle.
		if( 0 <= info.chrHandle )
		{
			CharacterCtrl		attackerCtrl	= characterManager.GetCharacter( info.chrHandle );
			// The owner turns toward the attacker only when it has no cant-state and the two are
			// on different tiles.
			if( attackerCtrl != null && CHR_CANT_STATE.CHR_CANT_STATE_NONE == m_owner.GetActionCtrl().GetStateCtrl().GetCantState() ){
				int[]				attackerPos	= attackerCtrl.GetMapPosition();
				//位置が異なっていれば回転
				if( ( myPos[ 0 ] != attackerPos[ 0 ] ) || ( myPos[ 1 ] != attackerPos[ 1 ] ) )
				{
					CHR_DIRECTION_TYPE	directionType 	= ChrUtilities.ChrUtility.ConvertToDirectionTypeFromPos( attackerPos[ 0 ], attackerPos[ 1 ], myPos[ 0 ], myPos[ 1 ] );
					Quaternion			rotation		= ChrUtilities.ChrUtility.ConvertToQuaternion( directionType );
					m_owner.SetQuaternion( rotation );
				}
			}

			// Played after any turn, so the visual uses the updated rotation.
			if( isNoEffect ){
				SfxDefines.SFX_INIT_PARAM	noEffectSfxInitInfo	= new SfxDefines.SFX_INIT_PARAM();
				noEffectSfxInitInfo.sfxId						= 38100;
				noEffectSfxInitInfo.pos							= m_owner.GetPosition();
				noEffectSfxInitInfo.quat						= m_owner.GetQuaternion();
				sfxManager.GenerateSfx( noEffectSfxInitInfo );
			}

			if( info.damageElementType != DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY )
			{
				// Same player type but a different hero type counts as friendly fire.
				if( attackerCtrl != null && attackerCtrl.GetPlayerType() == m_owner.GetPlayerType() && attackerCtrl.GetHeroType() != m_owner.GetHeroType() ){
					// 同じチームの味方からのダメージ
					m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_FRIEND_FIRE, result );
					result.isFriendFire = true;

					if( hParam != null )
					{
						soundManager.GenerateVoice( hParam.voice_group_id, 26 );
					}
				}

				if( info.deflection >= 100)
				{
					m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_MAX_RATE_DAMAGE , result );
				}

				if(info.attackRate > 100)
				{
					m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_ATK_POWER_UP_DAMAGE, result );
				}

				// Trap hits and hits with no resolved attacker earn no hit points. The attacker's
				// damage total adds calculatedDamage, which may be larger than the HP actually
				// lost.
				if( info.trapType == DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_NONE && attackerCtrl != null )
				{
					gameBattleData.AddBattlePoint( BattlePointIdDefines.BATTLE_POINT_ID.ID_HIT_ENEMY, attackerCtrl.GetPlayerType(), attackerCtrl.GetHeroType() );
					// The attacker's properties are read separately, so the counter-lock checks
					// further down still read the target's locks.
					ChrActionProperties attackerProperties = attackerCtrl.GetActionProperties();

					attackerProperties.AddValue( VALUE_TYPE.VALUE_TYPE_ATTACK_DAMAGE, calculatedDamage );
					int		partySize	= characterManager.GetPartyCharacters( attackerCtrl.GetPlayerType() ).Count;
					// An extra point goes to an attacker whose party has exactly one character.
					if( 1 == partySize )
					{
						gameBattleData.AddBattlePoint( BattlePointIdDefines.BATTLE_POINT_ID.ID_ATTACK_ENEMY_WHEN_ONE_CHAR_TEAM, attackerCtrl.GetPlayerType(), attackerCtrl.GetHeroType() );
					}
				}

				//チキン時の攻撃フラグ
				if( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN ) )
				{
					result.isChikinAttack = true;
				}

				// Kill bookkeeping. With an attacker present, the shake restarts, the attacker
				// gains 40 SP, and the adjacent-kill point goes to the character whose turn it is,
				// or to the attacker for knock-back damage. The teammate-killed point goes to the
				// owner's side even when the attacker is null.
				if( status.GetHpValue() <= 0 )
				{
					// 倒した味方
					if( attackerCtrl != null )
					{
						m_shakeState = CHR_SHAKE_STATE.CHR_SHAKE_STATE_INIT;

						attackerCtrl.GetStatus().AddSpValue( 40 );

						if( ! info.isKnockBackDamage )
						{
							int			currentChrHandle = battleManager.GetCurrentChrHandle();
							CharacterCtrl characterCtrl = characterManager.GetCharacter( currentChrHandle );
							if( characterCtrl != null )
							{
								gameBattleData.AddBattlePoint( BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL, 1, characterCtrl.GetPlayerType(), characterCtrl.GetHeroType() );
							}
						}else{
							gameBattleData.AddBattlePoint( BattlePointIdDefines.BATTLE_POINT_ID.ID_ADJACENT_KILL, 1, attackerCtrl.GetPlayerType(), attackerCtrl.GetHeroType() );
						}
					}
					gameBattleData.AddBattlePoint( BattlePointIdDefines.BATTLE_POINT_ID.ID_KILLED_MY_TEAMMATE, m_owner.GetPlayerType(), m_owner.GetHeroType() );

					//ポイントトップのプレイヤー(アリサ限定)を倒した
					if( m_owner.GetHeroType() == HERO_TYPE.HERO_TYPE_PLAYER && m_owner.GetPlayerType() == gameBattleData.GetPointTopPlayerType() )
					{
						// Applies only when the victim is the player hero of the side currently
						// leading on points.
						BattlePointParam param = paramManager.GetBattlePointParam( BattlePointIdDefines.BATTLE_POINT_ID.ID_KILL_POINT_TOP_ALISA );

						if( battleManager.GetCurrentTurn() >= 5 )								//進行ターンが5以上ならば続行
						{	
							if( attackerCtrl != null )
							{
								gameBattleData.AddBattlePoint( param, attackerCtrl.GetPlayerType(), attackerCtrl.GetHeroType() );
							}
						}
						
					}

				}
			}
		}

		//罠によるダメージ（同士討ち除く）
		if( 0 <= info.chrHandle && ( ! (result.isFriendFire) ) && DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_NONE != info.trapType )
		{
			// Trap tactical effects. A range bomb requests both the bomb effect and the range-tile
			// effect.
			if( DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_ARROW == info.trapType ){
				m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_ARROW_DAMAGE, result );
			}else if( DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_BOM == info.trapType || DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_RANGE_BOM == info.trapType ){
				m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_BOM_DAMAGE, result );
				if( DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_RANGE_BOM == info.trapType ){
					m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_RANGE_TILE_DAMAGE, result );
				}
			}
		}

		//スタン
		if( 0 < info.stunRate){
			// For example, with stunRate 30 a roll below 30 stuns the target.
			int stunRate	= FSRandom.Range( 0, 100 );
			if( stunRate < info.stunRate )
			{
				conditionCtrl.RequestCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_STUN, true );
			}
		}

		if( info.damageElementType != DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY ){
			bool	requestKnockBackResult	= false;

			// A dead target is never knocked back.
			if( 0 < info.knockBackValue && status.GetHpValue() > 0 ){
				requestKnockBackResult	= knockBackCtrl.RequestknockBack( info.chrHandle, info.knockBackValue, m_owner.GetQuaternion() );
			}

			// ノックバックでモーションが設定されていなかったらダメージモーション
			if( ! requestKnockBackResult && status.GetHpValue() > 0 )
			{
				m_owner.GetModelCtrl().GetChrAnimator().PlayAnime( "Idle" );
				m_owner.GetModelCtrl().GetChrAnimator().SetTrigger( "Damage" );
			}

			//ダメージが直接攻撃ならば反撃・エッグマジック発動
			if( ! requestKnockBackResult  && DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_NONE == info.trapType )
			{
				// Counter and egg events need a direct hit that caused no knock-back, an attacker
				// that still resolves, and one of the two lock flags on the target.
				if( null != characterManager.GetCharacterByHandle( info.chrHandle ) && ( properties.IsRequestLcoked( CharacterDefine.LOCK_TYPE.LOCK_TYPE_COUNTER ) || properties.IsRequestLcoked( CharacterDefine.LOCK_TYPE.LOCK_TYPE_MAKE_EGG_WHEN_DAMAGE ) ) )
				{
					CharacterCtrl	attackerCtrl		= characterManager.GetCharacterByHandle( info.chrHandle );
					int[]			distPos				= m_owner.GetMapPosition();
					// attackerCtrl is checked for null above. Counters need the attacker within one
					// tile, including diagonals, and are never triggered by a counter attack
					// itself.
					int[]			atPos				= attackerCtrl.GetMapPosition();
					int				dx					= Mathf.Abs( distPos[ 0 ] - atPos[ 0 ] );
					int				dy					= Mathf.Abs( distPos[ 1 ] - atPos[ 1 ] );
					//反撃・エッグマジック
					if( ! (result.isFriendFire) && CHR_ACTION_TYPE.CHR_ACTION_TYPE_COUNTER_ATTACK != info.actionType && ( dx <= 1 ) && ( dy <= 1 ) ){
						//反撃
						if( properties.IsRequestLcoked( CharacterDefine.LOCK_TYPE.LOCK_TYPE_COUNTER ) ){
							// When both locks are set the counter wins. The event aims at the
							// attacker's tile and acts as the owner.
							EventNode_Counter	counterEvent	= new EventNode_Counter();
							counterEvent.SetCounterTargetPosition( attackerCtrl.GetMapPosition() );
							counterEvent.SetChrHandle( m_owner.GetChrHandle() );
							battleManager.AddEvent( counterEvent );
						}else if( properties.IsRequestLcoked( CharacterDefine.LOCK_TYPE.LOCK_TYPE_MAKE_EGG_WHEN_DAMAGE ) ){
						//エッグマジック
							EventNode_ChikinCounter	chikinCounterEvent	= new EventNode_ChikinCounter();
							// The egg variant also records the attacker's handle and uses the
							// normal egg type.
							chikinCounterEvent.SetCounterTargetPosition( attackerCtrl.GetMapPosition() );
							chikinCounterEvent.SetChrHandle( m_owner.GetChrHandle() );
							chikinCounterEvent.SetAttackChrHandle( info.chrHandle );
							chikinCounterEvent.SetEggType( CharacterDefine.EGG_TYPE.EGG_TYPE_NORMAL );
							battleManager.AddEvent( chikinCounterEvent );
						}
					}
				}
			}
		}

		SfxDefines.SFX_INIT_PARAM	sfxInitInfo		= new SfxDefines.SFX_INIT_PARAM();
		if( 0 < info.sfxId ){
			// Map x and y are used as world x and z, at a fixed height of 0.5.
			sfxInitInfo.pos							= new Vector3( myPos[ 0 ], 0.5f, myPos[ 1 ] );
			sfxInitInfo.quat						= Quaternion.identity;
			sfxInitInfo.sfxId						= info.sfxId;
			sfxManager.GenerateSfx( sfxInitInfo );
		}

		if( DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY == info.damageElementType ){
			// The recovery HUD depends on info.value, not on remain, and negates the result so a
			// positive number shows. For example, −50 is displayed as 50.
			if( 0 < info.value ){
				DAMAGE_HUD_INFO	hudInfo		= new DAMAGE_HUD_INFO();
				hudInfo.pos					= m_owner.GetMapPosition();
				hudInfo.value				= calculatedDamage * -1;
				hudInfo.colorType			= DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_RECOVERY;
				damageHudManager.GenerateDamageHud( hudInfo );
			}
		}else if( 0 < remain ){
			// The HUD shows calculatedDamage, which can differ from the HP actually lost after
			// clamping.
			SfxDefines.SFX_INIT_PARAM	damageSfxInitInfo	= new SfxDefines.SFX_INIT_PARAM();
			List<int>					sfxIdList			= new List<int>();
			sfxIdList.Add( 10600 );
			sfxIdList.Add( 11000 );
			sfxIdList.Add( 12800 );
			damageSfxInitInfo.sfxId							= sfxIdList[ FSRandom.Range( 0, sfxIdList.Count ) ];
			damageSfxInitInfo.pos							= m_owner.GetPosition() - ( Vector3.up * 0.5f );
			damageSfxInitInfo.layerName						= "Sfx";
			sfxManager.GenerateSfx( damageSfxInitInfo );

			DAMAGE_HUD_INFO	damageHudInfo		= new DAMAGE_HUD_INFO();
			damageHudInfo.pos					= m_owner.GetMapPosition();
			damageHudInfo.value					= calculatedDamage;
			damageHudInfo.isCritical			= info.isCritical;
			damageHudInfo.colorType				= DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_NORMAL;
			damageHudManager.GenerateDamageHud( damageHudInfo );
		}

		if( ! ( result.isMiss ) && ( info.isElectricShock ) )
		{
			// Chains the hit to nearby characters and flags the range-tile effect. A missed hit
			// chains nothing.
			_ElectricShock( info );
			m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( TACTICAL_TYPE.TACTICAL_TYPE_RANGE_TILE_DAMAGE, result );
		}

		//神降臨
		if( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GOD_OF_DEATH ) )
		{
			// The god-of-death condition is removed after any hit that got past the skip check,
			// whatever the damage.
			conditionCtrl.RemoveCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GOD_OF_DEATH );
		}
	}

	//	空中のチキンを罠攻撃で焼く
	if( properties.IsFlagSet( FLAG_TYPE.FLAG_TYPE_CHICKEN ) ){
		// A chicken-flagged owner is grilled by arrow or bomb traps even when the damage itself
		// was skipped.
		if( DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_ARROW == info.trapType || DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_BOM == info.trapType || DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_RANGE_BOM == info.trapType ){
			m_owner.GrillChicken( info.chrHandle );
		}
	}

	// After-hit snapshot to pair with the before values in result.
	result.afterTargetPoint = gameBattleData.GetPlayerPoint( m_owner.GetPlayerType() );
	if( attackerCtrlTmp != null )
	{
		result.afterAttackerPoint = gameBattleData.GetPlayerPoint( attackerCtrlTmp.GetPlayerType() );
	}

	//被ダメージ時イベントコール
	ActionUtility.Calls< CharacterCtrl, DAMAGE_INFO, DAMAGE_RESULT >( EventManager.GetInstance().onDamage, m_owner, info, result );
	}

	/// <summary>
	/// Needs the attacker and a character on the source tile. For each entry in the owner's
	/// chain-step map, the key is a character handle and the value indexes the recursive damage
	/// param list. With three params, steps 0 to 2 get a hit and step 3 or more gets nothing. Each
	/// chained hit is built by the attacker's calculator and sent to the damage manager.
	/// </summary>
	private void	_ElectricShock( DAMAGE_INFO srcDamageInfo ){
		CharacterManager	characterManager			= GameManager.GetInstance().GetCharacterManager();
		DamageManager		damageManager			= GameManager.GetInstance().GetDamageManager();
		CharacterCtrl		attackerChrCtrl			= characterManager.GetCharacterByHandle( srcDamageInfo.chrHandle );
		CharacterCtrl		characterCtrl			= characterManager.GetCharacterByPosition( srcDamageInfo.mapPosition[ 0 ], srcDamageInfo.mapPosition[ 1 ] );
		ParameterManager	paramManager			= GameManager.GetInstance().GetParamManager();

		List< DamageParam >	damageParamList			= paramManager.GetDamageParamListRecursive( srcDamageInfo.damageParam.id );

		if( null != characterCtrl && null != attackerChrCtrl ){
			ChrGameCalculator		gameCalculator			= attackerChrCtrl.GetGameCalculator();
			if( 0 < damageParamList.Count ){
				Dictionary< int, int >	minStepDictionary	= characterManager.GetChainMinStep( m_owner.GetChrHandle() );

				foreach( System.Collections.Generic.KeyValuePair< int, int > portion in minStepDictionary ){
					if( damageParamList.Count > portion.Value ){
						CharacterCtrl chainCharacterCtrl	= characterManager.GetCharacterByHandle( portion.Key );
						if( chainCharacterCtrl != null ){
							// The tile hit originally is skipped, so that character is not hit
							// again by the chain.
							if( ( chainCharacterCtrl.GetMapPosition()[ 0 ] != srcDamageInfo.mapPosition[ 0 ] ) || ( chainCharacterCtrl.GetMapPosition()[ 1 ] != srcDamageInfo.mapPosition[ 1 ] ) ){
								DamageParam				damageParam				= damageParamList[ portion.Value ];
								
								ATTACK_INFO				attackInfo				= new ATTACK_INFO();
								attackInfo.damageParam							= damageParam;
								attackInfo.pos									= chainCharacterCtrl.GetMapPosition();
								
								DAMAGE_INFO				chainDamageInfo			= gameCalculator.CalcGetDamageInfo( attackInfo, true );
								damageManager.GenerateDamage( chainDamageInfo );
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A non-critical hit only slows time to 0.7, and the END phase restores it. A critical hit
	/// queues one intensive-line event at priority 100, zooms in, slows to 0.01 on arrival, then
	/// restores speed and zooms out.
	/// </summary>
	private void _StartDamageAnimation()
	{
		//Zoomモードで
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();

		float timescale = m_isCritical ? 0.01f : 0.7f;
		float stopTime = m_isCritical ? 0.2f : 0.5f;

		if(m_isCritical)
		{
			//カメラ
			BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();
			if( ! (battleStateManager.IsEvent( typeof( EventNode_IntensiveLine ) ) ) )
			{
				EventNode_IntensiveLine intensiveLineNode	= new EventNode_IntensiveLine();
				intensiveLineNode.SetPriority( 100 );
				battleStateManager.AddEvent( intensiveLineNode );
			}

			cameraManager.ZoomeIn( 0.6f, 0.1f , m_owner , delegate(){
				//クリティカルだったらスローにしてからズームアウト
				Time.timeScale = timescale;
				// The delay is computed after the slow-down, so it is 0.2 × 0.01 = 0.002.
				CoroutineManager.GetInstance().ExecuteCoroutineAction(  delegate (){
                Time.timeScale = 1.0f;
				cameraManager.ZoomeOut( 0.6f, 1.0f );
            },
            stopTime * Time.timeScale );
			} );
		}else{
			Time.timeScale = timescale;
		}
	}

	private void	_UpdateShake()
	{
		switch( m_shakeState )
		{
		// The percent is halved here so that a repeated INIT within one hit, as on a kill, still
		// starts from a fresh wait.
		case CHR_SHAKE_STATE.CHR_SHAKE_STATE_INIT:
			m_percentage	= m_percentage / 2;
			m_waitTime		= 0.0f;
			m_shakeState	= CHR_SHAKE_STATE.CHR_SHAKE_STATE_BEGIN;
			break;
		case CHR_SHAKE_STATE.CHR_SHAKE_STATE_BEGIN:
		{
			//死亡してないならダメージ演出
			if( ! m_owner.IsDead() ){
				// A dead owner still flashes and shakes but gets no camera or time-scale
				// animation.
				_StartDamageAnimation();
			}

			// 瞬間発光
			m_owner.GetActionCtrl().OneFlash();

			// 自身を少し震わす
			Vector3 shakeVector = -1 * ChrUtilities.ChrUtility.ConvertEulerToUnitVector3( m_owner.GetQuaternion().eulerAngles.y );
			Hashtable	param	= FSiTween.Hash( "islocal", true, "amount", shakeVector / 10 , "time", 0.5f );
			if( null != m_owner.GetModelCtrl().GetBody() )
				FSiTween.ShakePosition( m_owner.GetModelCtrl().GetBody(), param );

			GameManager.GetInstance().GetCameraManager().ShakeCamera( 0.1f, 0.2f, 0, true );

			m_shakeState	= CHR_SHAKE_STATE.CHR_SHAKE_STATE_WAIT;
		}
			break;
		case CHR_SHAKE_STATE.CHR_SHAKE_STATE_WAIT:
			m_waitTime							+= Time.deltaTime;
			// Time.deltaTime is scaled, and so is the threshold. For example, with percent 30 and
			// timeScale 0.7 the wait ends after 0.21. A critical hit can also end through the
			// percentage test when that limit is lower.
			if( m_isCritical && m_waitTime > 0.2f * Time.timeScale ){
				m_shakeState = CHR_SHAKE_STATE.CHR_SHAKE_STATE_END;
			}else if( m_waitTime > ( ( m_percentage / 100.0f ) * Time.timeScale ) ){
				m_shakeState = CHR_SHAKE_STATE.CHR_SHAKE_STATE_END;
			}
			break;
		case CHR_SHAKE_STATE.CHR_SHAKE_STATE_END:
			// Restores the time scale set by _StartDamageAnimation.
			Time.timeScale					= 1.0f;
			m_shakeState					= CHR_SHAKE_STATE.CHR_SHAKE_STATE_NONE;
			break;
		}
	}

	/// <summary>
	/// NONE means no hit reaction is in progress.
	/// </summary>
	public CHR_SHAKE_STATE	GetShakeState(){ return m_shakeState; }
}
