/*
 * Derives a character's combat numbers from its stats, active conditions and properties.
 * CalcGetDamageInfo turns an attack into a damage record: hit chance, element, attack rate from
 * GetCalcAttackRate, random deflection and range multipliers, overrides and the target cell.
 * CalcRandomInput picks a random attack or step for the owner, using GetInputInfoInRange to find
 * enemies that its normal attack can reach. GetCalcDefRate gives the matching defence percentage.
 * Initialize must run first, because every method reads m_owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// キャラクタ情報の計算処理
/// </summary>
public class ChrGameCalculator
{
    /// <summary>
    /// The character whose stats are used; set once by Initialize.
    /// </summary>
    private CharacterCtrl   m_owner  = null;

    public ChrGameCalculator()
    {
    }
    
    /*
     * @brief 初期化処理
     * @param CharacterCtrl owner 持ち主のポインタ
     * @return void
     */
    public virtual void Initialize( CharacterCtrl owner )
    {
        m_owner = owner;
    }

    /*
     * @brief 返すダメージ情報の作成
     * @param DamageDefines.ATTACK_INFO 攻撃情報
     * @param bool isTactical 戦術効果を有効にするか
     * @param bool isCritical クリティカルか
     * @return DamageDefines.DAMAGE_INFO ダメージ情報
     */
    public DamageDefines.DAMAGE_INFO CalcGetDamageInfo( DamageDefines.ATTACK_INFO info, bool isTactical = true, bool isCritical = false )
    {
        ChrActionProperties propertires = m_owner.GetActionProperties();
        DamageParam damageParam = info.damageParam;
        // Conditions are read from the owner, so the attacker's own hit-up, blindness and chicken
        // states shape the result.
        ChrConditionCtrl condition = m_owner.GetActionCtrl().GetConditionCtrl();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager(); ;
        CharacterManager chrMng = GameManager.GetInstance().GetCharacterManager();

        // The result always carries a map position; when damageParam is null, only the owner's
        // cell is filled in and everything else keeps its default.
        DamageDefines.DAMAGE_INFO ret = new DamageDefines.DAMAGE_INFO();
        ret.mapPosition = m_owner.GetMapPosition();
        if ( damageParam != null )
        {
            // Hit multiplier, adjusted by conditions below, starting at 100 percent.
            float hitFix = 1.0f;
            ret.damageParam = damageParam;
            ret.chrHandle = m_owner.GetChrHandle();
            ret.damageHitType = (DamageDefines.DAMAGE_HIT_TYPE)damageParam.filter_group;
            ret.damageType = DamageDefines.DAMAGE_TYPE.DAMAGE_TYPE_NORMAL;
            ret.groupType = m_owner.GetGroupType();
            // The stun rate is the owner's stored value plus the damage entry's own rate.
            ret.stunRate = propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_STUN_RATE ) + damageParam.stun_rate;

            // Condition entries 29 and 18 supply value_1 as a percentage: a hit-up value_1 of 50
            // raises hitFix to 1.5, a blindness value_1 of 30 lowers it by 0.3, and both apply
            // when both conditions are active.
            if ( condition.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_HIT_UP ) )
            {
                ConditionsParam param = paramManager.GetConditionsParam( 29 );
                hitFix += (float)( param.value_1 <= 0.0f ? param.value_1 : param.value_1 ) * 0.01f;
            }
            if ( condition.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BLINDNESS ) )
            {
                ConditionsParam param = paramManager.GetConditionsParam( 18 );
                hitFix -= (float)( param.value_1 <= 0.0f ? param.value_1 : param.value_1 ) * 0.01f;
            }

            // Absolute hit forces 100; otherwise the scaled hit is rounded up and then halved with
            // integer division, so hit 75 gives 37 at hitFix 1.0, and ceil(112.5) = 113 halved to
            // 56 at hitFix 1.5.
            ret.hit = propertires.IsFlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_ABSOLUTE_HIT ) ?
                      100 : Mathf.CeilToInt( m_owner.GetHit() * hitFix ) / 2;

            ret.playerType = m_owner.GetPlayerType();
            ret.sfxId = damageParam.sfx_id;

            ret.damageSfxId = damageParam.damage_sfx_id;
            ret.spEffectId = damageParam.speffect_id;
            ret.damageCalcType = damageParam.calc_type;
            ret.overrideTileId = damageParam.override_tile;
            ret.conditionId = damageParam.condition_id;
            ret.conditionRate = damageParam.condition_rate;
            ret.isMarkAttack = damageParam.surely_flg;
            // The last power and defence rates are only copied into the result; this method does
            // not apply them to the value.
            ret.lastPhysicsPowerRate = propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_PHYSICS_POWER_RATE );
            ret.lastMagicPowerRate = propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_MAGIC_POWER_RATE );
            ret.lastPhysicsDefRate = propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_PHYSICS_DEF_RATE );
            ret.lastMagicDefRate = propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_MAGIC_DEF_RATE );

            DamageDefines.DAMAGE_ELEMENT_TYPE elementType = (DamageDefines.DAMAGE_ELEMENT_TYPE)damageParam.element_type;
            int damageValue = 0;
            // The attack percentage is taken before the switch, so it reflects the element read
            // from the damage entry.
            int attackRate = GetCalcAttackRate( elementType );

            int charAddValueRate = 0;
            // A nonzero chr_add_value_rate adds that many percentage points per character in the
            // manager's list: 5 with 6 characters adds 30.
            if ( damageParam.chr_add_value_rate != 0 )
            {
                List<CharacterCtrl> chrs = chrMng.GetChrList();
                charAddValueRate = chrs.Count * damageParam.chr_add_value_rate;
            }

            // Only physical, magic and recovery elements set a base value; any other element
            // leaves it at 0, so the formulas below yield 0 unless an override applies.
            switch ( elementType )
            {
                case DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS:
                    elementType = DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS;
                    damageValue = m_owner.GetPhisicalPower();
                    break;

                case DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC:
                    elementType = DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC;
                    damageValue += m_owner.GetMagicPower();
                    break;

                case DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY:
                    elementType = DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY;
                    // Recovery uses magic power when calc_type is 0 and the entry's fixed value
                    // otherwise; the fixed value is still scaled by the multipliers below unless
                    // calc_type 1 or 2 overrides it.
                    if( damageParam.calc_type == 0 )
                    {
                        damageValue += m_owner.GetMagicPower();
                    }
                    else
                    {
                        damageValue += damageParam.value;
                    }
                    break;
            }

            // The recorded attackRate excludes the per-character bonus and the critical bonus that
            // are added next.
            ret.attackRate = attackRate;
            // The power-up tactical effect is requested only when the base rate exceeds 100, for a
            // primary hit with tactical effects enabled.
            if ( attackRate > 100 && !info.isChildDamage && isTactical )
            {
                m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_ATK_POWER_UP_ATTACK );
            }
            attackRate += charAddValueRate;

            if ( isCritical )
            {
                ret.isCritical = true;
                // A critical adds a flat 50 percentage points, so 120 becomes 170.
                attackRate += 50;
            }

            float deflectionMin = m_owner.GetDeflection();
            // Deflection is a random factor between the owner's minimum deflection and 1.0.
            float deflection = FSRandom.Range( deflectionMin, 1.0f );
            // Stored as a rounded percent, so a roll of 0.996 becomes 100 and requests the
            // max-rate tactical effect just below.
            int iDeflection = Mathf.RoundToInt( deflection * 100.0f );
            ret.deflection = iDeflection;

            if ( iDeflection == 100 && !info.isChildDamage && isTactical )
            {
                m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_MAX_RATE_ATTACK );
            }

            int oldValue = damageValue;
            // The base value is multiplied by deflection and by the rate percent, then truncated
            // by the int cast: power 200, deflection 0.75 and rate 150 give about 225.
            damageValue = (int)( damageValue * deflection * ( attackRate * 0.01f ) );

            int oldValue2 = damageValue;
            float rateMinMax = FSRandom.Range( damageParam.rate_min, damageParam.rate_max );
            // A second random multiplier, between the entry's rate_min and rate_max, is applied
            // and rounded to the nearest int.
            damageValue = Mathf.RoundToInt( damageValue * rateMinMax );

            int oldValue3 = damageValue;

            //デバッグ
            GameNetworkSocketIO socket = GameManager.GetInstance().GetNetworkSocketIO();
            // The debug log is sent only when a network socket exists; it shows the computed
            // value, before any override or chicken zeroing.
            if( socket != null )
            {
                socket.OutputLog( "ダメージID:" + damageParam.id + " 位置X:" + ( info.pos != null ? info.pos[0].ToString() : "-" ) + "位置Y:" + ( info.pos != null ? info.pos[1].ToString() : "-" ) + 
                                  " 攻撃力 = " + oldValue +
                                  " 攻撃時補正(パーセント) = " + attackRate +
                                  " 攻撃時補正(最終物理) = " + ret.lastPhysicsPowerRate +
                                  " 攻撃時補正(最終魔法) = " + ret.lastMagicPowerRate +
                                  " ふり幅 = " + deflection +
                                  " 中間ダメージ = " + oldValue2 +
                                  "効果最小最大結果 = " + rateMinMax +
                                  " 最終攻撃力:" + oldValue3 );
            }

            //オーバーライド設定なら
            if ( ret.damageCalcType == 2 ||
                 ret.damageCalcType == 1 )
            {
                // calc_type 1 and 2 replace the computed value with the entry's fixed value,
                // ignoring power, deflection and critical, although the tactical effects and the
                // recorded rate and deflection still come from the steps above.
                damageValue = damageParam.value;
            }

            if( condition.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN))
            {
                // An attacker under the chicken condition deals 0, even over an override.
                damageValue = 0;
            }

            ret.damageElementType = elementType;
            ret.value = damageValue;
            ret.knockBackValue = damageParam.knockback_value;
            ret.isElectricShock = damageParam.is_electric_shock;

            if ( info.pos != null )
            {
                // With an attack position, the target cell is that position plus an offset from
                // the damage entry, turned by the owner's rotation; without one, it stays the
                // owner's cell.
                int[] damagePos = new int[2];
                int[] damageOffset = DamageUtility.CalcGetDamageOffSet( damageParam, m_owner.GetQuaternion() );
                damagePos[0] = info.pos[0] + damageOffset[0];
                damagePos[1] = info.pos[1] + damageOffset[1];
                ret.mapPosition = damagePos;
            }
        }
        return ret;
    }

    /*
     * @brief ランダム入力カウント取得
     * @param int[] pos 現在位置
     * @return CharacterDefine.INPUT_INFO 入力カウンと
     */
    public CharacterDefine.INPUT_INFO CalcRandomInput( int[] pos )
    {
        DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        // Collects every walkable neighbour among the eight around pos; front adds 1 to pos[1] and
        // right adds 1 to pos[0], checked in the order front, front-right, back, back-right,
        // right, back-left, left, front-left.
        List<CharacterDefine.INPUT_INFO> moveInputs = new List<CharacterDefine.INPUT_INFO>();
        CharacterDefine.INPUT_INFO ret = new CharacterDefine.INPUT_INFO();

        //前
        if ( activeMap.IsAbleToWalk( pos[0], pos[1], pos[0], pos[1] + 1, m_owner, true, true, false ) )
        {
            CharacterDefine.INPUT_INFO info = new CharacterDefine.INPUT_INFO();
            info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT;
            moveInputs.Add( info );
        }

        //右前
        if ( activeMap.IsAbleToWalk( pos[0], pos[1], pos[0] + 1, pos[1] + 1, m_owner, true, true, false ) )
        {
            CharacterDefine.INPUT_INFO info = new CharacterDefine.INPUT_INFO();
            info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT;
            moveInputs.Add( info );
        }

        //後ろ
        if ( activeMap.IsAbleToWalk( pos[0], pos[1], pos[0], pos[1] - 1, m_owner, true, true, false ) )
        {
            CharacterDefine.INPUT_INFO info = new CharacterDefine.INPUT_INFO();
            info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK;
            moveInputs.Add( info );
        }

        //後右
        if ( activeMap.IsAbleToWalk( pos[0], pos[1], pos[0] + 1, pos[1] - 1, m_owner, true, true, false ) )
        {
            CharacterDefine.INPUT_INFO info = new CharacterDefine.INPUT_INFO();
            info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_RIGHT;
            moveInputs.Add( info );
        }

        //右
        if ( activeMap.IsAbleToWalk( pos[0], pos[1], pos[0] + 1, pos[1], m_owner, true, true, false ) )
        {
            CharacterDefine.INPUT_INFO info = new CharacterDefine.INPUT_INFO();
            info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT;
            moveInputs.Add( info );
        }

        //後ろ左
        if ( activeMap.IsAbleToWalk( pos[0], pos[1], pos[0] - 1, pos[1] - 1, m_owner, true, true, false ) )
        {
            CharacterDefine.INPUT_INFO info = new CharacterDefine.INPUT_INFO();
            info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_LEFT;
            moveInputs.Add( info );
        }
        
        //左
        if ( activeMap.IsAbleToWalk( pos[0], pos[1], pos[0] - 1, pos[1], m_owner, true, true, false ) )
        {
            CharacterDefine.INPUT_INFO info = new CharacterDefine.INPUT_INFO();
            info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_LEFT;
            moveInputs.Add( info );
        }

        //左前
        if ( activeMap.IsAbleToWalk( pos[0], pos[1], pos[0] - 1, pos[1] + 1, m_owner, true, true, false ) )
        {
            CharacterDefine.INPUT_INFO info = new CharacterDefine.INPUT_INFO();
            info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_LEFT;
            moveInputs.Add( info );
        }

        // Attack choices come from enemies that the normal attack skill can reach.
        List<CharacterDefine.INPUT_INFO> attackInputs = GetInputInfoInRange( pos, CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK );
        // When both kinds exist, a roll of 50 or more attacks and anything lower moves; otherwise
        // whichever list is non-empty is used, with each entry picked at random.
        if ( attackInputs.Count > 0 && moveInputs.Count > 0 )
        {
            int rate = FSRandom.Range( 0, 100 );
            if ( rate >= 50 )
            {
                ret = attackInputs[FSRandom.Range( 0, attackInputs.Count )];
            }
            else
            {
                ret = moveInputs[FSRandom.Range( 0, moveInputs.Count )];
            }
        }
        else if( attackInputs.Count > 0)
        {
            ret =  attackInputs[FSRandom.Range( 0, attackInputs.Count )];
        }
        else if ( moveInputs.Count > 0 )
        {
            ret =  moveInputs[FSRandom.Range( 0, moveInputs.Count )];
        }
        else
        {
            // With no attack and no walkable neighbour, the result is an idle input with no
            // target.
            ret = new CharacterDefine.INPUT_INFO();
            ret.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;
            ret.targetPos = null;
        }

        return ret;
    }

    /*
     * @brief 指定したスキルの範囲内にいるターゲットの座標を取得
     * @param int[] pos 現在の位置
     * @param CharacterDefine.SKILL_TYPE 指定するスキル
     * @return ret ターゲットの攻撃対象座標
     */
    public List<CharacterDefine.INPUT_INFO> GetInputInfoInRange( int[] pos, CharacterDefine.SKILL_TYPE type )
    {
        // Empty when the owner has no skill of this type or when no target passes the checks
        // below.
        List<CharacterDefine.INPUT_INFO> ret = new List<CharacterDefine.INPUT_INFO>();
        ActionSkillParam skillParam = m_owner.GetSkillParam( type );
        DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        CharacterManager chrMng = GameManager.GetInstance().GetCharacterManager();

        if ( skillParam != null )
        {
            int length = skillParam.length; //攻撃範囲
            // Scans the square of side 2*length+1 centred on pos, own cell included: length 2
            // checks 25 cells.
            for ( int i = -length; i <= length; i++ )
            {
                for ( int j = -length; j <= length; j++ )
                {
                    int[] findPos = new int[2];
                    findPos[0] = pos[0] + i;
                    findPos[1] = pos[1] + j;
                    // Only cells holding a character treated as an enemy for the owner's group and
                    // player type are considered; several enemies in the same direction give
                    // duplicate entries, which weights the random choice in CalcRandomInput.
                    if ( chrMng.IsExistCharacter( findPos[0], findPos[1], 
                        DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY, 
                        m_owner.GetGroupType(), m_owner.GetPlayerType() ) )
                    {
                        // The target is fetched again by position, and its own map position is
                        // used for the distance checks.
                        CharacterCtrl target = chrMng.GetCharacterByPosition( findPos[0], findPos[1] );
                        int[] targetPos = target.GetMapPosition();
                        int diffX = pos[0] > targetPos[0] ? Mathf.Abs( pos[0] - targetPos[0] ) : Mathf.Abs( pos[0] - targetPos[0] );
                        int diffY = pos[1] > targetPos[1] ? Mathf.Abs( pos[1] - targetPos[1] ) : Mathf.Abs( pos[1] - targetPos[1] );
                        // absDist is the larger of the two axis gaps, the number of king-moves to
                        // the target: from (5,5) to (7,6) it is 2.
                        int absDist = diffX > diffY ? diffX : diffY;

                        // xWay and yWay are the unit steps toward the target on each axis, and 0
                        // where the two are aligned.
                        int xWay = pos[0] > targetPos[0] ? -1 : 1;
                        int yWay = pos[1] > targetPos[1] ? -1 : 1;

                        if ( pos[0] == targetPos[0] )
                        {
                            xWay = 0;
                        }
                        if ( pos[1] == targetPos[1] )
                        {
                            yWay = 0;
                        }

                        // 障害物判定
                        if( skillParam.wall_ai_thinking )
                        {
                            // With wall checking, targets off the straight and diagonal lines are
                            // skipped, since both of their gaps are nonzero but unequal: (5,5) to
                            // (7,6) is skipped.
                            if ( diffX != diffY )
                            {
                                if ( diffX > 0 && diffY > 0 )
                                {
                                    continue;
                                }
                                else if ( diffY > 0 && diffX > 0 )
                                {
                                    continue;
                                }
                            }

                            bool isOK = true;
                            int[] curPos = new int[2];
                            curPos[0] = pos[0];
                            curPos[1] = pos[1];
                            // Walks absDist unit steps from pos toward the target; any blocked
                            // step drops this target.
                            for ( int k = 0; k < absDist; k++ )
                            {
                                if ( !activeMap.IsAbleToWalk( curPos[0], curPos[1], curPos[0] + xWay, curPos[1] + yWay, true, false, true ) )
                                {
                                    isOK = false;
                                    break;
                                }
                                curPos[0] += xWay;
                                curPos[1] += yWay;
                            }

                            if ( !isOK )
                            {
                                continue;
                            }
                        }

                        // Target types 4 and 8 keep only straight or diagonal lines, type 7 keeps
                        // only straight lines, and type 10 keeps targets whose summed gaps do not
                        // exceed length; other types accept any cell in the square.
                        if (skillParam.target_type == 4 ||
                             skillParam.target_type == 8)
                        {
                            if ( diffX != diffY )
                            {
                                if ( diffX > 0 && diffY > 0 )
                                {
                                    continue;
                                }
                                else if ( diffY > 0 && diffX > 0 )
                                {
                                    continue;
                                }
                            }
                        }
                        else if(skillParam.target_type == 7)
                        {
                            if ( diffX > 0 && diffY > 0 )
                            {
                                continue;
                            }
                        }
                        else if(skillParam.target_type == 10 )
                        {
                            // With length 2, a target at gaps 1 and 1 passes, and one at gaps 2
                            // and 1 is dropped.
                            if ( ( diffX + diffY ) > length )
                            {
                                continue;
                            }
                        }

                        CharacterDefine.INPUT_INFO info = new CharacterDefine.INPUT_INFO();
                        info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NORMAL_ATTACK;
                        int[] targetPosInfo = new int[2];
                        // The input aims at the adjacent cell in the target's direction, not at
                        // the target itself: from (5,5) toward (7,7) it is (6,6).
                        targetPosInfo[0] = pos[0] + xWay;
                        targetPosInfo[1] = pos[1] + yWay;
                        info.targetPos = targetPosInfo;
                        ret.Add( info );

                    }
                }
            }
        }

        return ret;
    }

    /*
     * @brief 属性ごとの攻撃力計算取得
     * @param DamageDefines.DAMAGE_ELEMENT_TYPE elementType 属性タイプ
     * @return int 属性タイプに基づいた式による値
     */
    public int GetCalcAttackRate( DamageDefines.DAMAGE_ELEMENT_TYPE elementType )
    {
        BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
        ChrActionProperties propertires = m_owner.GetActionProperties();
        // Percent rate starting at 100, to which bonuses are added as percentage points.
        int ret = 100;

        HeroCtrl hero = m_owner as HeroCtrl;
        if(hero != null)
        {
            HeroParam param = hero.GetHeroParam();
            // HeroCtrl owners add the card rate for their weapon's card, computed on a base of 100
            // and truncated to int.
            ret += (int)battleManager.CalcCardRate( 100.0f, ChrUtilities.ChrUtility.ToCardFromWeapon( (WEAPON_TYPE)param.weapon_type ) );
        }


        // Physical and magic add their own rate, their passive rate and the multi-character
        // power-up, then subtract the power-down; recovery adds only its recovery rate, and other
        // elements keep the base: 100 + 20 + 10 + 0 - 5 gives 125 for physical.
        switch ( elementType )
        {
            case DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS:
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_POWER_RATE );
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PASSIVE_PHYSICS_POWER_RATE );
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MULTI_CHR_POWERUP );
                ret -= propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN );
                break;

            case DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC:
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_POWER_RATE );
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PASSIVE_MAGIC_POWER_RATE );
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MULTI_CHR_POWERUP );
                ret -= propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_SUB_CHR_POWERDOWN );
                break;

            case DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY:
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_RECOVERY_POWER_RATE );
                break;
        }

        return ret;
    }

    /*
     * @brief 属性ごとの防御力計算取得
     * @param DamageDefines.DAMAGE_ELEMENT_TYPE elementType 属性タイプ
     * @return int 属性タイプに基づいた式による値
     */
    public int GetCalcDefRate( DamageDefines.DAMAGE_ELEMENT_TYPE elementType )
    {
        ChrActionProperties propertires = m_owner.GetActionProperties();
        // Defence percent starting at 100; physical and magic add both their own defence rate and
        // their last defence rate, while recovery and other elements stay at 100.
        int ret = 100;
        switch ( elementType )
        {
            case DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS:
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_PHYSICS_DEF_RATE );
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_PHYSICS_DEF_RATE );
                break;

            case DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC:
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_MAGIC_DEF_RATE );
                ret += propertires.GetValue( CharacterDefine.VALUE_TYPE.VALUE_TYPE_LAST_MAGIC_DEF_RATE );
                break;

            case DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY:
                break;
        }
        return ret;
    }
}
