/// <summary>
/// 特殊効果ユーティリティ
/// </summary>
public class SpEffectUtility
{
	/// <summary>
	/// 特殊効果ノードを取得
	/// </summary>
	/// <returns>The sp effect node.</returns>
	/// <param name="spEffectType">Sp effect type.</param>
	public static SpEffectNode GetSpEffectNode(SpEffectDefine.SP_EFFECT_TYPE spEffectType)
	{
		// Maps a special effect type to its node; each case builds a fresh instance with new, so
		// every call gets an unshared node and state held in one node never reaches another.
		switch (spEffectType)
		{
			// Adding an effect type needs a case here, because a type without one falls to the
			// default branch and yields null instead of a node.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_POISON:
				return new SpEffect_Poison();

			// From here on the case label and the class name often differ in wording, so searching
			// by the enum name alone may not find the class: SP_EFFECT_TYPE_HUKURAMI builds
			// SpEffect_Bulging and SP_EFFECT_TYPE_KUBOMI builds SpEffect_Depression.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_HUKURAMI:
				return new SpEffect_Bulging();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_KUBOMI:
				return new SpEffect_Depression();

			// Every constructor in this switch is called without arguments, so no per-use data can
			// be passed to a node through this method; it must reach the node some other way after
			// it is returned.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_WARP:
				return new SpEffect_Warp();

			// The case bodies from here on carry deeper indentation than the ones above, but they
			// behave the same way: one new node per case and an immediate return.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_POWER_UP:
			                return new SpEffect_PowerUp();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_POWER_DOWN:
			                return new SpEffect_PowerDown();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_MAGIC_POWER_DOWN:
			                return new SpEffect_MagicPowerDown();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_MAGIC_SQUARE:
			                return new SpEffect_MagicSquare();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_SWAMP:
			                return new SpEffect_Swamp();

			// DISSABLE is spelled the same way in the enum value and the class name, here and in
			// the next case, so match that spelling exactly when adding related effects.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_CONDITION_DISSABLE:
			                return new SpEffect_ConditionDissable();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_WALL_DISSABLE:
			                return new SpEffect_WallDissable();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_WALL_BREAK:
			                return new SpEffect_WallBreak();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_COUNTER:
			                return new SpEffect_Counter();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_RECOVERY_POWER_UP:
			                return new SpEffect_RecoveryPowerUp();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_SP_USE_RATE:
			                return new SpEffect_SpUseRate();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_QUICK:
			                return new SpEffect_Quick();

			// STUN_POWER builds SpEffect_StunRate, not a class with Power in its name.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_STUN_POWER:
			                return new SpEffect_StunRate();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_DEF_POWER_UP:
			                return new SpEffect_DefPowerUp();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_ATK_POWER_UP:
			                return new SpEffect_AtkPowerUp();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_CURE:
			                return new SpEffect_Cure();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_REBORN:
			                return new SpEffect_Reborn();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_MOVE:
			                return new SpEffect_Move();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_KING_OF_KINGS:
			                return new SpEffect_KingOfKings();

			// PASSIVE_ATTACK_RATE builds SpEffect_PassivePowerUp.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_PASSIVE_ATTACK_RATE:
			                return new SpEffect_PassivePowerUp();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_N_TURN_EXIT:
			                return new SpEffect_NTurnExit();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_HP_DOWN:
			                return new SpEffect_HpDown();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_PARTY_RAY_DOWN:
			                return new SpEffect_PartyRayDown();

			// CHICKEN_SUMMON builds SpEffect_ChikinSummon, while the CHICKEN case below builds
			// SpEffect_Chicken, so the two spellings live side by side; SUMMON_RARE_CHIKIN further
			// down uses CHIKIN in both names.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_CHICKEN_SUMMON:
			                return new SpEffect_ChikinSummon();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_LOVELY_ATTACK:
			                return new SpEffect_LovelyAttack();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_CHICKEN:
			                return new SpEffect_Chicken();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_N_TURN_ACT:
			                return new SpEffect_NTurnAct();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_NO_DAMAGE:
			                return new SpEffect_NoDamage();

			// MAKE_EGG_WHEN_ATTACKED builds SpEffect_MakeEggWhenDamage.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_MAKE_EGG_WHEN_ATTACKED:
			                return new SpEffect_MakeEggWhenDamage();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_MAKE_EGG:
			                return new SpEffect_MakeEgg();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_TO_RAINBOW_CHICKEN:
			                return new SpEffect_ToRainbowChicken();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_EXIT_CHICKEN:
			                return new SpEffect_ExitChicken();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_MARTIAL_ATTACK:
			                return new SpEffect_MartialAttack();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_MARTIAL_DEFFENCE:
			                return new SpEffect_MartialDeffence();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_GOD_OF_WAR:
			                return new SpEffect_GodOfWar();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_WISDOM_ATTACK:
			                return new SpEffect_WisdomAttack();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_WISDOM_DEFFENCE:
			                return new SpEffect_WisdomDeffence();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_GOD_OF_INTELLIGENCE:
			                return new SpEffect_GodOfIntelligence();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_CRITICAL_ATTACK:
			                return new SpEffect_CriticalAttack();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_DODGE_BODY:
			                return new SpEffect_DodgeBody();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_ACCURATE_ATTACK:
			                return new SpEffect_AccurateAttack();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_GOD_OF_TECHNIQUE:
			                return new SpEffect_GodOfTechnique();

			// ENERGY_UP and SKILL_UP build classes with the same words, SpEffect_EnergyUp and
			// SpEffect_SkillUp.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_ENERGY_UP:
			                return new SpEffect_EnergyUp();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_SKILL_UP:
			                return new SpEffect_SkillUp();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_ENCHANT_CONDITION:
			                return new SpEffect_EnchantCondition();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_SUMMON_ENEMY:
			                return new SpEffect_SummonEnemy();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_GENERATE_THROW_OBJECT:
			                return new SpEffect_GenerateThrowObject();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_GENERATE_THROW_OBJECT_RANDOM:
			                return new SpEffect_GenerateThrowObjectRandom();

			// These recovery cases put RECOVERY first in the enum name but later in the class
			// name, for example RECOVERY_POISON_CONDITION builds SpEffect_PoisonRecovery and
			// RECOVERY_SLEEP_CONDITION builds SpEffect_SleepRecovery.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_RECOVERY_POISON_CONDITION:
			                return new SpEffect_PoisonRecovery();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_RECOVERY_SLEEP_CONDITION:
			                return new SpEffect_SleepRecovery();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_RECOVERY_BURSERKER_OR_CHARM_CONDITION:
			                return new SpEffect_RecoveryBurserkerOrCharm();

			// RECOVERY_SP_RECOVERY builds SpEffect_SpRecovery, dropping the repeated word.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_RECOVERY_SP_RECOVERY:
			                return new SpEffect_SpRecovery();

			// This case returns one fixed class like the others; nothing random is decided in this
			// method, so any choice among effects happens inside SpEffect_RandomSpEffect.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_RANDOM_SP_EFFECT:
			                return new SpEffect_RandomSpEffect();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_SUMMON_RARE_CHIKIN:
			                return new SpEffect_SummonRareChikin();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_ALL_RECOVERY:
			                return new SpEffect_AllRecovery();

			// PARTY_UP_ATK and PARTY_UP_DEF build SpEffect_PartyPowerUpAtk and
			// SpEffect_PartyPowerUpDef, adding the word Power that the enum names lack.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_PARTY_UP_ATK:
			                return new SpEffect_PartyPowerUpAtk();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_PARTY_UP_DEF:
			                return new SpEffect_PartyPowerUpDef();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_PARTY_CURE:
			                return new SpEffect_PartyCure();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_PARTY_REBORN:
			                return new SpEffect_PartyReborn();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_PARTY_RECOVERY:
			                return new SpEffect_PartyRecovery();

			// DUNGEON_ESCAPE, REGEN and ATK_DEF_POWER_UP build classes named with the same words.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_DUNGEON_ESCAPE:
			                return new SpEffect_DungeonEscape();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_REGEN:
			                return new SpEffect_Regen();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_ATK_DEF_POWER_UP:
			                return new SpEffect_AtkDefPowerUp();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_ALL_PROVOCATION:
			                return new SpEffect_AllProvocation();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_DAMAGE_TRANSITION:
			                return new SpEffect_DamageTransition();

			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_FREE_INSTRUCTION:
			                return new SpEffect_FreeInstruction();

			// This is the last explicit case; any type added to the enum after it still needs its
			// own case above the default branch.
			case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_HOPE_VOICE:
			                return new SpEffect_HopeVoice();

			// Any value without a case reaches here, including an integer cast to the enum that
			// matches no defined member.
			default:
				// String concatenation turns the enum into its member name, or into its number
				// when no member matches, so the log shows which type lacks a case.
				DebugLog.LogError("未実装の特殊効果が呼ばれた ID:" + spEffectType);
				// Callers receive null rather than an exception, so they must check the result
				// before using the node.
				return null;
		}
	}
}
