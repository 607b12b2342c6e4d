/*
 * Computes a hero's combat stats from a hero master param plus the player's saved hero, gear and
 * support-gear records. Build stores the user records and resolves each one's master param through
 * the parameter manager. Every stat getter then re-runs IsAbleToCalc and returns -1 with an error
 * log when an armor slot holds the wrong armor type. The five attribute sums feed HP, attack,
 * defense, critical, evasion and hit, and the requirement checks compare gear against those same
 * sums, so one getter call recomputes them several times. An owner set through SetOwner is used
 * only to apply the buddy multiplier.
 */
using System.Collections.Generic;
using UnityEngine;
using CharacterDefine;


/// <summary>
/// The NonSerialized attribute below marks only m_owner, since a field attribute binds to the
/// single declaration that follows it.
/// </summary>
[System.Serializable]
public class HeroStatusCalculator
{
    //-------------------------------------------------------------------------------
    //! @brief 計算対象のユーザーパラム
    //-------------------------------------------------------------------------------
    [System.NonSerialized]
    private HeroCtrl	m_owner = null;
    /// <summary>
    /// Null until the first full Build that succeeds, because Build(HeroParam) leaves it as it was;
    /// while it is null, the five stat sums fall back to the bare master values.
    /// </summary>
    private UserHeroParam   m_userHeroParam = null;
    /// <summary>
    /// For the weapon, head, body and attachment slots, a getter counts the slot only when both
    /// this user record and the master param resolved from its id are non-null; the record's
    /// strengthening and correction values then scale the master numbers through StatusUtility.
    /// </summary>
    private UserWeaponParam m_userWeaponParam = null;
    private UserArmorParam  m_userBodyArmorParam = null;
    private UserArmorParam  m_userHeadArmorParam = null;
    private UserArmorParam  m_userAccessoryArmorParam = null;
    private UserArmorParam  m_userAttachArmorParam = null;

    /// <summary>
    /// Read only by the support-gear totals, which run only when both the matching support record
    /// and the list are non-null; the weapon list serves the support weapon, and the armor list
    /// serves the support head, body, attachment and accessory.
    /// </summary>
    private List<UserWeaponParam>   m_userWeaponParamList = null;
    private List<UserArmorParam>    m_userArmorParamList = null;
    /// <summary>
    /// Each support record is optional and adds a flat amount after the level and stat formulas, so
    /// it is not scaled by rate, though the buddy multiplier still applies to the attack and
    /// defense totals that include it.
    /// </summary>
    private UserSupportWeaponParam      m_userSupportWeapon = null;
    private UserSupportHeadArmorParam   m_userSupportHeadArmor = null;
    private UserSupportBodyArmorParam   m_userSupportBodyArmor = null;
    /// <summary>
    /// Unlike the other support records, this one feeds the five attribute sums rather than a final
    /// stat, so it reaches every formula derived from them, including the gear requirement checks.
    /// </summary>
    private UserSupportAccessoryParam   m_userSupportAccessory = null;
    private UserSupportAttachmentParam  m_userSupportAttachment = null;
    
    //-------------------------------------------------------------------------------
    //! @brief 計算元のパラム
    //-------------------------------------------------------------------------------
    private HeroParam   m_heroParam = null;
    /// <summary>
    /// Master params resolved in Build; the getters read base numbers such as HP, attack, defense,
    /// critical and stat requirements from these through StatusUtility.
    /// </summary>
    private WeaponParam m_weaponParam = null;
    private ArmorParam  m_bodyParam = null;
    private ArmorParam  m_headParam = null;
    /// <summary>
    /// The only master param reset to null on each full Build, and the only armor slot IsAbleToCalc
    /// never type-checks; its change_* values go straight into the stat sums.
    /// </summary>
    private ArmorParam  m_accessoryParam = null;
    private ArmorParam  m_attachParam = null;

    public HeroStatusCalculator( )
    {
    }

    /// <summary>
    /// Optional: with no owner, no buddy multiplier is applied. The owner is queried on every
    /// getter call, so a change in its buddy state shows on the next call.
    /// </summary>
    public void SetOwner( HeroCtrl heroCtrl )
    {
        m_owner = heroCtrl;
    }

    /// <summary>
    /// Only userHeroParam is required; each null gear slot is skipped both here and in every
    /// getter. Master params for slots other than the accessory passed as null are not cleared, so
    /// such a slot emptied on a later Build keeps its previous master param.
    /// </summary>
    public bool Build( UserHeroParam userHeroParam, UserWeaponParam userWeaponParam = null, UserArmorParam userBodyArmorParam = null, UserArmorParam userHeadArmorParam = null, UserArmorParam userAccessoryArmorParam = null, UserArmorParam userAttachArmorParam = null, List<UserWeaponParam> userWeaponParamList = null, List<UserArmorParam> userArmorParamList = null, UserSupportWeaponParam userSupportWeaponParam = null, UserSupportHeadArmorParam userSupportHeadArmorParam = null, UserSupportBodyArmorParam userSupportBodyArmorParam = null, UserSupportAccessoryParam userSupportAccessoryParam = null, UserSupportAttachmentParam userSupportAttachmentParam = null )
    {
        // The parameter manager is the single source of master data; each id taken from the user
        // records below is resolved through it.
        ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

        // A null hero record aborts before any field is written, so the state from the previous
        // Build stays intact.
        if ( userHeroParam == null )
        {
            DebugLog.LogError( "ユーザーパラムがありません。" );
            return false;
        }

        // Every user reference is overwritten, including with null, so a slot missing from this
        // call drops out of all getters even where its old master param remains.
        m_userHeroParam = userHeroParam;
        m_userWeaponParam = userWeaponParam;
        m_userBodyArmorParam = userBodyArmorParam;
        m_userHeadArmorParam = userHeadArmorParam;
        m_userAccessoryArmorParam = userAccessoryArmorParam;
        m_userAttachArmorParam = userAttachArmorParam;
        m_userWeaponParamList = userWeaponParamList;
        m_userArmorParamList = userArmorParamList;
        m_userSupportWeapon = userSupportWeaponParam;
        m_userSupportHeadArmor = userSupportHeadArmorParam;
        m_userSupportBodyArmor = userSupportBodyArmorParam;
        m_userSupportAccessory = userSupportAccessoryParam;
        m_userSupportAttachment = userSupportAttachmentParam;

        // Resolved from hero_id on each call; the stat sums read str, vit, intelligence, agi and
        // dex from this object.
        m_heroParam = parameterManager.GetHeroParam( m_userHeroParam.hero_id );
        if ( m_userWeaponParam != null )
        {
            m_weaponParam = parameterManager.GetWeaponParam( m_userWeaponParam.weapon_id );
        }
        if ( m_userBodyArmorParam != null )
        {
            m_bodyParam = parameterManager.GetArmorParam( m_userBodyArmorParam.armor_id );
        }
        
        if ( m_userHeadArmorParam != null )
        {
            m_headParam = parameterManager.GetArmorParam( m_userHeadArmorParam.armor_id );
        }

        // Cleared first because the stat sums test only this master param, not the user accessory
        // record.
        m_accessoryParam = null;
        if ( m_userAccessoryArmorParam != null )
        {
            m_accessoryParam = parameterManager.GetArmorParam( m_userAccessoryArmorParam.armor_id );
        }

        if ( m_userAttachArmorParam != null )
        {
            m_attachParam = parameterManager.GetArmorParam( m_userAttachArmorParam.armor_id );
        }

        // The type check runs after everything has been stored, so a mismatched record stays in
        // place and every later stat getter returns -1 until a Build with valid slots.
        return IsAbleToCalc();
    }

    /// <summary>
    /// Swaps only the hero master param; user records and gear master params from an earlier full
    /// Build stay in place, so with no earlier full Build the stat sums return the bare master
    /// values.
    /// </summary>
    public bool Build( HeroParam heroParam )
    {
        m_heroParam = heroParam;

        return IsAbleToCalc();
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, each clause is a null-guarded type test, and a
    /// null slot always passes. Body and head are checked on both the user record and the master
    /// param, the attachment only on its master param, and the accessory not at all. Every stat
    /// getter calls it first, so a failure is logged again on each call.
    /// </summary>
    public bool IsAbleToCalc()
    {
        if( m_userBodyArmorParam != null && m_userBodyArmorParam.armor_type != (int)EquipDefine.ARMOR_TYPE.ARMOR_TYPE_BODY ||
            m_userHeadArmorParam != null && m_userHeadArmorParam.armor_type != (int)EquipDefine.ARMOR_TYPE.ARMOR_TYPE_HEAD ||
            m_bodyParam != null && m_bodyParam.armor_type != (int)EquipDefine.ARMOR_TYPE.ARMOR_TYPE_BODY ||
            m_headParam != null && m_headParam.armor_type != (int)EquipDefine.ARMOR_TYPE.ARMOR_TYPE_HEAD ||
            m_attachParam != null && m_attachParam.armor_type != (int)EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ATTACH )
        {
            DebugLog.LogError( "防具のカテゴリが不正です。" );
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sum of the master base, allocated points, merit points, the equipped accessory's change_str
    /// and the support accessory total. Example: base 10, str_point 5, merit 2, accessory +3 and no
    /// support gives 20. Without a user hero record only the base is returned, and -1 when a slot
    /// type is invalid.
    /// </summary>
    public int GetStrPointSum()
    {
        if ( IsAbleToCalc() == true )
        {
            if ( m_userHeroParam != null )
            {
                int nChangeValueByAccessory = 0;

                if( m_accessoryParam != null )
                {
                    nChangeValueByAccessory += m_accessoryParam.change_str;
                }

                // Needs both the support accessory and the armor list; if either is null this term
                // adds nothing instead of failing.
                if ( m_userSupportAccessory != null && m_userArmorParamList != null )
                {
                    nChangeValueByAccessory += StatusUtility.GetSupportAccessoryParamChangeStatusSum( m_userSupportAccessory, m_userArmorParamList, CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_STR );
                }

                return ( m_heroParam.str + m_userHeroParam.str_point + m_userHeroParam.merit_str_point + nChangeValueByAccessory );
            }
            else
            {
                return m_heroParam.str;
            }
        }

        // Reached only when IsAbleToCalc fails; -1 is the failure value every stat getter returns.
        DebugLog.LogError( "情報が不完全なのにSTR(筋力)ポイントを計算しました。" );
        return -1;
    }

    /// <summary>
    /// Same shape as GetStrPointSum using the vit fields; it feeds HP and both defense formulas.
    /// </summary>
    public int GetVitPointSum()
    {
        if ( IsAbleToCalc() == true )
        {
            if ( m_userHeroParam != null )
            {
                int nChangeValueByAccessory = 0;

                if ( m_accessoryParam != null )
                {
                    nChangeValueByAccessory += m_accessoryParam.change_vit;
                }

                if ( m_userSupportAccessory != null && m_userArmorParamList != null )
                {
                    nChangeValueByAccessory += StatusUtility.GetSupportAccessoryParamChangeStatusSum( m_userSupportAccessory, m_userArmorParamList, CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_VIT );
                }

                return ( m_heroParam.vit + m_userHeroParam.vit_point + m_userHeroParam.merit_vit_point + nChangeValueByAccessory );
            }
            else
            {
                return m_heroParam.vit;
            }
        }

        DebugLog.LogError( "情報が不完全なのにVIT(体力)ポイントを計算しました。" );
        return -1;
    }

    /// <summary>
    /// Same shape as GetStrPointSum, though the master field is named intelligence; it feeds magic
    /// attack and magic defense.
    /// </summary>
    public int GetIntPointSum()
    {
        if ( IsAbleToCalc() == true )
        {
            if ( m_userHeroParam != null )
            {
                int nChangeValueByAccessory = 0;

                if ( m_accessoryParam != null )
                {
                    nChangeValueByAccessory += m_accessoryParam.change_int;
                }

                if ( m_userSupportAccessory != null && m_userArmorParamList != null )
                {
                    nChangeValueByAccessory += StatusUtility.GetSupportAccessoryParamChangeStatusSum( m_userSupportAccessory, m_userArmorParamList, CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_INT );
                }

                return ( m_heroParam.intelligence + m_userHeroParam.int_point + m_userHeroParam.merit_int_point + nChangeValueByAccessory );
            }
            else
            {
                return m_heroParam.intelligence;
            }
        }

        DebugLog.LogError( "情報が不完全なのにINT(知力)ポイントを計算しました。" );
        return -1;
    }

    /// <summary>
    /// Same shape as GetStrPointSum using the agi fields; it feeds critical and evasion.
    /// </summary>
    public int GetAgiPointSum()
    {
        if ( IsAbleToCalc() == true )
        {
            if ( m_userHeroParam != null )
            {
                int nChangeValueByAccessory = 0;

                if ( m_accessoryParam != null )
                {
                    nChangeValueByAccessory += m_accessoryParam.change_agi;
                }

                if ( m_userSupportAccessory != null && m_userArmorParamList != null )
                {
                    nChangeValueByAccessory += StatusUtility.GetSupportAccessoryParamChangeStatusSum( m_userSupportAccessory, m_userArmorParamList, CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_AGI );
                }

                return ( m_heroParam.agi + m_userHeroParam.agi_point + m_userHeroParam.merit_agi_point + nChangeValueByAccessory );
            }
            else
            {
                return m_heroParam.agi;
            }
        }

        DebugLog.LogError( "情報が不完全なのにAGI(敏捷)ポイントを計算しました。" );
        return -1;
    }

    /// <summary>
    /// Same shape as GetStrPointSum using the dex fields; it feeds hit.
    /// </summary>
    public int GetDexPointSum()
    {
        if ( IsAbleToCalc() == true )
        {
            if ( m_userHeroParam != null )
            {
                int nChangeValueByAccessory = 0;

                if ( m_accessoryParam != null )
                {
                    nChangeValueByAccessory += m_accessoryParam.change_dex;
                }

                if ( m_userSupportAccessory != null && m_userArmorParamList != null )
                {
                    nChangeValueByAccessory += StatusUtility.GetSupportAccessoryParamChangeStatusSum( m_userSupportAccessory, m_userArmorParamList, CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_DEX );
                }

                return ( m_heroParam.dex + m_userHeroParam.dex_point + m_userHeroParam.merit_dex_point + nChangeValueByAccessory );
            }
            else
            {
                return m_heroParam.dex;
            }
        }

        DebugLog.LogError( "情報が不完全なのにDEX(器用)ポイントを計算しました。" );
        return -1;
    }
    
    /// <summary>
    /// HP is 80 per VIT point plus 80 per level plus flat gear HP from the weapon, head, body and
    /// attachment; the accessory counts only through its VIT change, and no buddy multiplier
    /// applies. Example: VIT 20, level 5 and no gear gives 1600 + 400 = 2000.
    /// </summary>
    public int GetHp()
    {
        if ( IsAbleToCalc() == true )
        {
            int hp = GetVitPointSum() * 80;            
            hp = hp + (int)((m_userHeroParam.level) * 80);
            
            // Gear HP uses only the strengthening level and skips the requirement check that
            // attack and defense apply.
            if ( m_weaponParam != null && m_userWeaponParam != null )
            {
                hp = hp + StatusUtility.GetHP( m_weaponParam, m_userWeaponParam.strengthening );
            }

            if ( m_headParam != null && m_userHeadArmorParam != null )
            {
                hp = hp + StatusUtility.GetHP( m_headParam, m_userHeadArmorParam.strengthening );
            }
            
            if ( m_bodyParam != null && m_userBodyArmorParam != null )
            {
                hp = hp + StatusUtility.GetHP( m_bodyParam, m_userBodyArmorParam.strengthening );
            }
            
            if ( m_attachParam != null && m_userAttachArmorParam != null )
            {
                hp = hp + StatusUtility.GetHP( m_attachParam, m_userAttachArmorParam.strengthening );
            }
            
            return hp;
        }
        
        DebugLog.LogError( "情報が不完全なのにHPを計算しました。" );
        return -1;
    }

    /// <summary>
    /// Same VIT term as GetHp, but with a fixed 80 in place of level times 80 and no gear, which
    /// equals GetHp at level 1 with nothing equipped. Example: VIT 20 gives 1680.
    /// </summary>
    public int GetDefaultHp()
    {
        if ( IsAbleToCalc() == true )
        {
            int hp = GetVitPointSum() * 80;
            hp = hp + 80;
            return hp;
        }

        DebugLog.LogError( "情報が不完全なのにHPを計算しました。" );
        return -1;
    }

    /// <summary>
    /// With request_flag true the weapon's stat requirements are ignored; with false, the weapon
    /// attack is halved when any requirement is above the hero's matching sum.
    /// </summary>
    public int GetPhysicalAtk( bool request_flag = false )
    {
        if ( IsAbleToCalc() == true )
        {
            float cons = 0f;
            // cons is level*30 plus STR*30, and rate STR/150 scales the weapon attack. Example:
            // level 10 and STR 30 give cons 1200 and rate 0.2.
            cons = (int)((m_userHeroParam.level) *30);
            cons += GetStrPointSum() * 30f;

            float rate = 0f;
            rate = GetStrPointSum() / 150.0f;

            // 基本攻撃力の加算
            float base_atk = 0f;
            if ( m_weaponParam != null && m_userWeaponParam != null )
            {
                if( request_flag == false )
                {
                    // Mathf.RoundToInt rounds halves to the even integer, so a weapon attack of
                    // 101 halves to 50 and one of 103 to 52.
                    base_atk += IsHaveWeaponReqStatus( m_weaponParam ) == true ? StatusUtility.GetPhysicalAtk( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value ) : Mathf.RoundToInt( (float)StatusUtility.GetPhysicalAtk( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value ) * 0.5f );
                }
                else
                {
                    base_atk += StatusUtility.GetPhysicalAtk( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value );
                }
            }

            // Truncated toward zero after adding rate*base and base. Example: cons 1200, rate 0.2
            // and base 100 give 1200 + 20 + 100 = 1320.
            int total_atk = (int)(cons + rate * base_atk + base_atk);
            // The support weapon bonus is added after truncation, outside the rate scaling.
            if ( m_userSupportWeapon != null && m_userWeaponParamList != null )
            {
                total_atk += StatusUtility.GetSupportWeaponPhysicalAtk( m_userSupportWeapon, m_userWeaponParamList );
            }

            // バディなら強化
            if ( m_owner != null && m_owner.IsBuddy() == true )
            {
                // Applied last and rounded, so the support bonus is boosted too. Example: 1320
                // becomes 1584.
                total_atk = Mathf.RoundToInt( (float)total_atk * 1.2f );
            }

            return total_atk;
        }

        DebugLog.LogError( "情報が不完全なのに基本物理攻撃力を計算しました。" );
        return -1;
    }

    /// <summary>
    /// Same formula as GetPhysicalAtk, with INT in place of STR and the weapon's magic attack; the
    /// requirement check still compares all five stats.
    /// </summary>
    public int GetMagicAtk( bool request_flag = false )
    {
        if ( IsAbleToCalc() == true )
        {
            float cons = 0f;
            cons = (int)((m_userHeroParam.level) *30);
            cons += GetIntPointSum() * 30.0f;

            float rate = 0f;
            rate = GetIntPointSum() / 150.0f;

            // 基本攻撃力の加算
            float base_atk = 0f;
            if ( m_weaponParam != null && m_userWeaponParam != null )
            {
                if( request_flag == false )
                {
                    base_atk += IsHaveWeaponReqStatus( m_weaponParam ) == true ? StatusUtility.GetMagicAtk( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value ) : Mathf.RoundToInt( (float)StatusUtility.GetMagicAtk( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value ) * 0.5f );
                }
                else
                {
                    base_atk += StatusUtility.GetMagicAtk( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value );
                }
            }

            int total_atk = (int)(cons + rate * base_atk + base_atk);
            if ( m_userSupportWeapon != null && m_userWeaponParamList != null )
            {
                total_atk += StatusUtility.GetSupportWeaponMagicAtk( m_userSupportWeapon, m_userWeaponParamList );
            }

            // バディなら強化
            if ( m_owner != null && m_owner.IsBuddy() == true )
            {
                total_atk = Mathf.RoundToInt( (float)total_atk * 1.2f );
            }

            return total_atk;
        }

        DebugLog.LogError( "情報が不完全なのに基本魔法攻撃力を計算しました。" );
        return -1;
    }

    /// <summary>
    /// Defense draws on two stats: cons is level*30 plus (VIT+STR)*30, and rate (VIT+STR)/200
    /// scales the summed gear defense. The weapon counts toward defense as well as the armor
    /// pieces.
    /// </summary>
    public int GetPhysicalDef( bool request_flag = false )
    {
        if ( IsAbleToCalc() == true )
        {
            float base_def = 0f;
            float cons = 0f;

            cons = (int)((m_userHeroParam.level) *30);
            cons += GetVitPointSum() * 30.0f;
            cons += GetStrPointSum() * 30.0f;

            float rate = 0f;
            rate = (GetVitPointSum() + GetStrPointSum()) / 200.0f;

            // 武器・防具の防御力を加算
            if ( m_weaponParam != null && m_userWeaponParam != null )
            {
                if( request_flag == false )
                {
                    base_def += IsHaveWeaponReqStatus( m_weaponParam ) == true ? StatusUtility.GetPhysicalDef( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value ) : Mathf.RoundToInt( (float)StatusUtility.GetPhysicalDef( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value ) * 0.5f );
                }
                else
                {
                    base_def += StatusUtility.GetPhysicalDef( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value );
                }
            }

            // Armor pieces are halved separately: each compares its own requirements through
            // IsHaveArmorReqStatus, so one unmet piece does not reduce the others.
            if ( m_headParam != null && m_userHeadArmorParam != null )
            {
                if( request_flag == false )
                {
                    base_def += IsHaveArmorReqStatus( m_headParam ) == true ? StatusUtility.GetPhysicalDef( m_headParam, m_userHeadArmorParam.strengthening, m_userHeadArmorParam.correction_value ) : Mathf.RoundToInt( (float)StatusUtility.GetPhysicalDef( m_headParam, m_userHeadArmorParam.strengthening, m_userHeadArmorParam.correction_value ) * 0.5f );
                }
                else
                {
                    base_def += StatusUtility.GetPhysicalDef( m_headParam, m_userHeadArmorParam.strengthening, m_userHeadArmorParam.correction_value );
                }
            }

            if ( m_bodyParam != null && m_userBodyArmorParam != null )
            {
                if( request_flag == false )
                {
                    base_def += IsHaveArmorReqStatus( m_bodyParam ) == true ? StatusUtility.GetPhysicalDef( m_bodyParam, m_userBodyArmorParam.strengthening, m_userBodyArmorParam.correction_value ) : Mathf.RoundToInt( (float)StatusUtility.GetPhysicalDef( m_bodyParam, m_userBodyArmorParam.strengthening, m_userBodyArmorParam.correction_value ) * 0.5f );
                }
                else
                {
                    base_def += StatusUtility.GetPhysicalDef( m_bodyParam, m_userBodyArmorParam.strengthening, m_userBodyArmorParam.correction_value );
                }
            }

            if ( m_attachParam != null && m_userAttachArmorParam != null )
            {
                if( request_flag == false )
                {
                    // The attachment always passes 0 as its correction value, unlike the weapon,
                    // head and body slots.
                    base_def += IsHaveArmorReqStatus( m_attachParam ) == true ? StatusUtility.GetPhysicalDef( m_attachParam, m_userAttachArmorParam.strengthening, 0 ) : Mathf.RoundToInt( (float)StatusUtility.GetPhysicalDef( m_attachParam, m_userAttachArmorParam.strengthening, 0 ) * 0.5f );
                }
                else
                {
                    base_def += StatusUtility.GetPhysicalDef( m_attachParam, m_userAttachArmorParam.strengthening, 0 );
                }
            }

            // Example: level 10, VIT 20 and STR 30 give cons 1800 and rate 0.25; with base 200 the
            // total is 1800 + 200 + 50 = 2050.
            int total_def = (int)(cons + (base_def + rate * base_def));
            // Support bonuses are added flat after truncation; the support accessory is absent
            // here because it already counts through the stat sums.
            if ( m_userSupportWeapon != null && m_userWeaponParamList != null )
            {
                total_def += StatusUtility.GetSupportWeaponPhysicalDef( m_userSupportWeapon, m_userWeaponParamList );
            }
            if ( m_userSupportHeadArmor != null && m_userArmorParamList != null )
            {
                total_def += StatusUtility.GetSupportHeadArmorPhysicalDef( m_userSupportHeadArmor, m_userArmorParamList );
            }
            if ( m_userSupportBodyArmor != null && m_userArmorParamList != null )
            {
                total_def += StatusUtility.GetSupportBodyArmorPhysicalDef( m_userSupportBodyArmor, m_userArmorParamList );
            }
            if ( m_userSupportAttachment != null && m_userArmorParamList != null )
            {
                total_def += StatusUtility.GetSupportAttachmentPhysicalDef( m_userSupportAttachment, m_userArmorParamList );
            }

            // バディなら強化
            if ( m_owner != null && m_owner.IsBuddy() == true )
            {
                total_def = Mathf.RoundToInt( (float)total_def * 1.2f );
            }

            return total_def;
        }

        DebugLog.LogError( "情報が不完全なのに物理防御力を計算しました。" );
        return -1;
    }

    /// <summary>
    /// Mirrors GetPhysicalDef, with INT replacing STR in both cons and rate and each gear piece's
    /// magic defense in place of its physical defense.
    /// </summary>
    public int GetMagicDef( bool request_flag = false )
    {
        if ( IsAbleToCalc() == true )
        {
            float base_def = 0f;
            float cons = 0f;

            cons = (int)((m_userHeroParam.level) *30);
            cons += GetVitPointSum() * 30.0f;
            cons += GetIntPointSum() * 30.0f;

            float rate = 0f;
            rate = ( GetVitPointSum() + GetIntPointSum() ) / 200.0f;
            if ( m_weaponParam != null && m_userWeaponParam != null )
            {
                if( request_flag == false )
                {
                    base_def += IsHaveWeaponReqStatus( m_weaponParam ) == true ? StatusUtility.GetMagicDef( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value ) : Mathf.RoundToInt( (float)StatusUtility.GetMagicDef( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value ) * 0.5f );
                }
                else
                {
                    base_def += StatusUtility.GetMagicDef( m_weaponParam, m_userWeaponParam.strengthening, m_userWeaponParam.correction_value );
                }
            }
            
            if ( m_headParam != null && m_userHeadArmorParam != null )
            {
                if( request_flag == false )
                {
                    base_def += IsHaveArmorReqStatus( m_headParam ) == true ? StatusUtility.GetMagicDef( m_headParam, m_userHeadArmorParam.strengthening, m_userHeadArmorParam.correction_value ) : Mathf.RoundToInt( (float)StatusUtility.GetMagicDef( m_headParam, m_userHeadArmorParam.strengthening, m_userHeadArmorParam.correction_value ) * 0.5f );
                }
                else
                {
                    base_def += StatusUtility.GetMagicDef( m_headParam, m_userHeadArmorParam.strengthening, m_userHeadArmorParam.correction_value );
                }
            }
            
            if ( m_bodyParam != null && m_userBodyArmorParam != null )
            {
                if( request_flag == false )
                {
                    base_def += IsHaveArmorReqStatus( m_bodyParam ) == true ? StatusUtility.GetMagicDef( m_bodyParam, m_userBodyArmorParam.strengthening, m_userBodyArmorParam.correction_value ) : Mathf.RoundToInt( (float)StatusUtility.GetMagicDef( m_bodyParam, m_userBodyArmorParam.strengthening, m_userBodyArmorParam.correction_value ) * 0.5f );
                }
                else
                {
                    base_def += StatusUtility.GetMagicDef( m_bodyParam, m_userBodyArmorParam.strengthening, m_userBodyArmorParam.correction_value );
                }
            }
            
            if ( m_attachParam != null && m_userAttachArmorParam != null )
            {
                if( request_flag == false )
                {
                    base_def += IsHaveArmorReqStatus( m_attachParam ) == true ? StatusUtility.GetMagicDef( m_attachParam, m_userAttachArmorParam.strengthening, 0 ) : Mathf.RoundToInt( (float)StatusUtility.GetMagicDef( m_attachParam, m_userAttachArmorParam.strengthening, 0 ) * 0.5f );
                }
                else
                {
                    base_def += StatusUtility.GetMagicDef( m_attachParam, m_userAttachArmorParam.strengthening, 0 );
                }
            }

            int total_def = (int)(cons + (base_def + rate * base_def));
            if ( m_userSupportWeapon != null && m_userWeaponParamList != null )
            {
                total_def += StatusUtility.GetSupportWeaponMagicDef( m_userSupportWeapon, m_userWeaponParamList );
            }
            if ( m_userSupportHeadArmor != null && m_userArmorParamList != null )
            {
                total_def += StatusUtility.GetSupportHeadArmorMagicDef( m_userSupportHeadArmor, m_userArmorParamList );
            }
            if ( m_userSupportBodyArmor != null && m_userArmorParamList != null )
            {
                total_def += StatusUtility.GetSupportBodyArmorMagicDef( m_userSupportBodyArmor, m_userArmorParamList );
            }
            if ( m_userSupportAttachment != null && m_userArmorParamList != null )
            {
                total_def += StatusUtility.GetSupportAttachmentMagicDef( m_userSupportAttachment, m_userArmorParamList );
            }

            // バディなら強化
            if ( m_owner != null && m_owner.IsBuddy() == true )
            {
                total_def = Mathf.RoundToInt( (float)total_def * 1.2f );
            }

            return total_def;
        }

        DebugLog.LogError( "情報が不完全なのに魔法防御力を計算しました。" );
        return -1;
    }

    /// <summary>
    /// Critical is AGI*0.4 plus each gear piece's critical at its strengthening, truncated, then
    /// boosted for a buddy; requirements and request flags play no part. Example: AGI 24 and no
    /// gear give 9.6, truncated to 9, or 11 for a buddy.
    /// </summary>
    public int GetCritical()
    {
        if ( IsAbleToCalc() == true )
        {
            // 敏捷 * 0.4
            float critical = GetAgiPointSum() * 0.4f;

            // 武器、防具で加算
            if ( m_weaponParam != null && m_userWeaponParam != null )
            {
                critical += StatusUtility.GetCritical( m_weaponParam, m_userWeaponParam.strengthening );
            }
            if ( m_headParam != null && m_userHeadArmorParam != null )
            {
                critical += StatusUtility.GetCritical( m_headParam, m_userHeadArmorParam.strengthening );
            }
            if ( m_bodyParam != null && m_userBodyArmorParam != null )
            {
                critical += StatusUtility.GetCritical( m_bodyParam, m_userBodyArmorParam.strengthening );
            }
            if ( m_attachParam != null && m_userAttachArmorParam != null )
            {
                critical += StatusUtility.GetCritical( m_attachParam, m_userAttachArmorParam.strengthening );
            }

            // Truncation happens before the buddy multiplier, so the fraction lost here is not
            // scaled.
            int result = (int)critical;

            // バディなら強化
            if ( m_owner != null && m_owner.IsBuddy() == true )
            {
                result = Mathf.RoundToInt( (float)result * 1.2f );
            }

            return result;
        }

        DebugLog.LogError( "情報が不完全なのに会心力を計算しました。" );
        return -1;
    }

    /// <summary>
    /// Evasion starts from the AGI sum one-to-one and adds each gear piece's evasion before
    /// truncating. Example: AGI 25 and gear 3 give 28, or 34 for a buddy.
    /// </summary>
    public int GetAvoid()
    {
        if ( IsAbleToCalc() == true )
        {
            float avoid = GetAgiPointSum();

            // 武器、防具で加算
            if ( m_weaponParam != null && m_userWeaponParam != null )
            {
                avoid += StatusUtility.GetEvasion( m_weaponParam, m_userWeaponParam.strengthening );
            }
            if ( m_headParam != null && m_userHeadArmorParam != null )
            {
                avoid += StatusUtility.GetEvasion( m_headParam, m_userHeadArmorParam.strengthening );
            }
            if ( m_bodyParam != null && m_userBodyArmorParam != null )
            {
                avoid += StatusUtility.GetEvasion( m_bodyParam, m_userBodyArmorParam.strengthening );
            }
            if ( m_attachParam != null && m_userAttachArmorParam != null )
            {
                avoid += StatusUtility.GetEvasion( m_attachParam, m_userAttachArmorParam.strengthening );
            }

            int nResult = ( int ) avoid;

            // バディなら強化
            if ( m_owner != null && m_owner.IsBuddy() == true )
            {
                nResult = Mathf.RoundToInt( (float)nResult * 1.2f );
            }

            return nResult;
        }

        DebugLog.LogError( "情報が不完全なのに回避力を計算しました。" );
        return -1;
    }

    /// <summary>
    /// Mirrors GetAvoid, with the DEX sum and each gear piece's dexterity value.
    /// </summary>
    public int GetHit()
    {
        if ( IsAbleToCalc() == true )
        {
            float hit = GetDexPointSum();

            // 武器、防具で加算
            if ( m_weaponParam != null && m_userWeaponParam != null )
            {
                hit += StatusUtility.GetDexterity( m_weaponParam, m_userWeaponParam.strengthening );
            }
            if ( m_headParam != null && m_userHeadArmorParam != null )
            {
                hit += StatusUtility.GetDexterity( m_headParam, m_userHeadArmorParam.strengthening );
            }
            if ( m_bodyParam != null && m_userBodyArmorParam != null )
            {
                hit += StatusUtility.GetDexterity( m_bodyParam, m_userBodyArmorParam.strengthening );
            }
            if ( m_attachParam != null && m_userAttachArmorParam != null )
            {
                hit += StatusUtility.GetDexterity( m_attachParam, m_userAttachArmorParam.strengthening );
            }

            int nResult = (int)hit;

            // バディなら強化
            if ( m_owner != null && m_owner.IsBuddy() == true )
            {
                nResult = Mathf.RoundToInt( (float)nResult * 1.2f );
            }

            return nResult;
        }

        DebugLog.LogError( "情報が不完全なのに命中力を計算しました。" );
        return -1;
    }

    /// <summary>
    /// These master-param getters return the references held since the last Build, with no type
    /// check or recomputation.
    /// </summary>
    public HeroParam GetHeroParam()
    {
        return m_heroParam;
    }

    public WeaponParam GetWeaponParam()
    {
        return m_weaponParam;
    }

    public ArmorParam GetArmorBodyParam()
    {
        return m_bodyParam;
    }
    
    public ArmorParam GetArmorHeadParam()
    {
        return m_headParam;
    }

    public ArmorParam GetArmorAttachParam()
    {
        return m_attachParam;
    }

    /// <summary>
    /// The master param's five stat fields act as minimums: each must be at most the hero's
    /// matching sum, and any single one above it fails the check. Example: a weapon needing STR 40
    /// fails for a hero whose STR sum is 30. All five sums are recomputed on each call.
    /// </summary>
    public bool IsHaveWeaponReqStatus( WeaponParam param )
    {
        if ( param.str > GetStrPointSum()
            || param.intelligence > GetIntPointSum()
            || param.vit > GetVitPointSum()
            || param.agi > GetAgiPointSum() 
            || param.dex > GetDexPointSum() ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same comparison as IsHaveWeaponReqStatus, for armor; the defense getters call it separately
    /// for each piece.
    /// </summary>
    public bool IsHaveArmorReqStatus( ArmorParam param )
    {
        if ( param.str > GetStrPointSum()
            || param.intelligence > GetIntPointSum()
            || param.vit > GetVitPointSum()
            || param.agi > GetAgiPointSum() 
            || param.dex > GetDexPointSum() ) {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// The user-record getters return what the last full Build stored, null slots included;
    /// Build(HeroParam) leaves them unchanged.
    /// </summary>
    public UserHeroParam GetUserHeroParam()
    {
        return m_userHeroParam;
    }

    public UserWeaponParam GetUserWeaponParam()
    {
        return m_userWeaponParam;
    }

    public UserArmorParam GetUserBodyArmorParam()
    {
        return m_userBodyArmorParam;
    }

    public UserArmorParam GetUserHeadArmorParam()
    {
        return m_userHeadArmorParam;
    }
    
    /// <summary>
    /// No stat getter reads this record; the sums use only the accessory master param resolved from
    /// it.
    /// </summary>
    public UserArmorParam GetUserAccessoryArmorParam()
    {
        return m_userAccessoryArmorParam;
    }

    public UserArmorParam GetUserAttachArmorParam()
    {
        return m_userAttachArmorParam;
    }
}
