/*
 * Derives equipment stats from master weapon and armor parameters and the player's owned-item
 * data, then turns them into support bonuses. Each stat getter adds a correction to a min and a
 * max value and passes both to CalcEquipStatus, which interpolates linearly by strengthening
 * level. The single-item support methods scale one item's stat by 0.07 with a floor of 1. The slot
 * methods walk 30 numbered fields by reflection, resolve each owned item through the list and the
 * ParameterManager, and sum the per-item bonuses. The accessory helpers turn the nonzero change_
 * fields into the same scaled values through CalcSupportBiasValue.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// ステータスユーティリティ
/// </summary>
public class StatusUtility
{
	/// <summary>
	/// Private and empty, so no instance can be created from outside; every member is reached
	/// statically.
	/// </summary>
	private StatusUtility()
	{
	}

	/// <summary>
	/// 武器の物理攻撃力計算
	/// </summary>
	/// <returns>物理攻撃力</returns>
	/// <param name="weaponParam">武器パラメータ</param>
	/// <param name="strengthening">武器の強化値</param>
	/// <param name="correction_value">武器の補正値</param>
	public static int GetPhysicalAtk( WeaponParam p, int strengthening, int correction_value = 0 )
	{
		// The correction from _CalcCorrectionValue is added to both ends of the range before
		// interpolating. For example, with correction 5 a stored range of 100 to 200 becomes 105
		// to 205, so every strengthening level gains the same 5.
		int min = p.physical_power + _CalcCorrectionValue( p.physical_power, correction_value );
		int max = p.max_physical_power + _CalcCorrectionValue( p.max_physical_power, correction_value );

		string temp = "元の最小攻撃力 = {0}　補正値 = {1}　補正後の最小攻撃力 = {2}　元の最大攻撃力 = {3}　補正値 = {4}　補正後の最大攻撃力 = {5}　";
		temp = temp.Replace( "{0}", p.physical_power.ToString() );
		temp = temp.Replace( "{1}", correction_value.ToString() );
		temp = temp.Replace( "{2}", min.ToString() );
		temp = temp.Replace( "{3}", p.max_physical_power.ToString() );
		temp = temp.Replace( "{4}", correction_value.ToString() );
		temp = temp.Replace( "{5}", max.ToString() );


		// Among the support paths, this is the only getter that receives the owned weapon's
		// correction_value, from the physical attack support methods. The other support calls pass
		// strengthening only, so their correction stays at the default 0.
		return CalcEquipStatus( min, max, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 防具の物理攻撃力計算
	/// </summary>
	/// <returns>物理攻撃力</returns>
	/// <param name="weaponParam">防具パラメータ</param>
	/// <param name="strengthening">防具の強化値</param>
	/// <param name="correction_value">防具の補正値</param>
	public static int GetPhysicalAtk( ArmorParam p, int strengthening, int correction_value = 0 )
	{
		// Mirrors the weapon overload field for field. A base stat of 0 gets no correction, so a
		// min of 0 stays 0 even when correction_value is nonzero.
		int min = p.physical_power + _CalcCorrectionValue( p.physical_power, correction_value );
		int max = p.max_physical_power + _CalcCorrectionValue( p.max_physical_power, correction_value );
		return CalcEquipStatus( min, max, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 武器の魔法攻撃力計算
	/// </summary>
	/// <returns>攻撃力</returns>
	/// <param name="weaponParam">武器パラメータ</param>
	/// <param name="strengthening">武器の強化値</param>
	public static int GetMagicAtk( WeaponParam p, int strengthening, int correction_value = 0 )
	{
		// The support magic attack methods call this without a third argument, so there the stored
		// min and max are used unchanged.
		int min = p.magical_power + _CalcCorrectionValue( p.magical_power, correction_value );
		int max = p.max_magical_power + _CalcCorrectionValue( p.max_magical_power, correction_value );
		return CalcEquipStatus( min, max, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 防具の魔法攻撃力計算
	/// </summary>
	/// <returns>攻撃力</returns>
	/// <param name="weaponParam">防具パラメータ</param>
	/// <param name="strengthening">防具の強化値</param>
	public static int GetMagicAtk( ArmorParam p, int strengthening, int correction_value = 0 )
	{
		int min = p.magical_power + _CalcCorrectionValue( p.magical_power, correction_value );
		int max = p.max_magical_power + _CalcCorrectionValue( p.max_magical_power, correction_value );
		return CalcEquipStatus( min, max, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 武器の物理防御力計算
	/// </summary>
	/// <returns>防御力</returns>
	/// <param name="weaponParam">武器パラメータ</param>
	/// <param name="strengthening">武器の強化値</param>
	public static int GetPhysicalDef( WeaponParam p, int strengthening, int correction_value = 0 )
	{
		// Weapons carry defence fields too; these go through the same correction and interpolation
		// as the attack stats.
		int min = p.physical_defence + _CalcCorrectionValue( p.physical_defence, correction_value );
		int max = p.max_physical_defence + _CalcCorrectionValue( p.max_physical_defence, correction_value );
		return CalcEquipStatus( min, max, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 防具の物理防御力計算
	/// </summary>
	/// <returns>防御力</returns>
	/// <param name="weaponParam">防具パラメータ</param>
	/// <param name="strengthening">防具の強化値</param>
	public static int GetPhysicalDef( ArmorParam p, int strengthening, int correction_value = 0 )
	{
		// Reached from the armor support methods with strengthening only, so here the correction
		// is 0.
		int min = p.physical_defence + _CalcCorrectionValue( p.physical_defence, correction_value );
		int max = p.max_physical_defence + _CalcCorrectionValue( p.max_physical_defence, correction_value );
		return CalcEquipStatus( min, max, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 武器の魔法防御力計算
	/// </summary>
	/// <returns>防御力</returns>
	/// <param name="weaponParam">武器パラメータ</param>
	/// <param name="strengthening">武器の強化値</param>
	public static int GetMagicDef( WeaponParam p, int strengthening, int correction_value = 0 )
	{
		// Magic defence follows the same min/max correction pattern as the other three weapon stat
		// getters.
		int min = p.magical_defence + _CalcCorrectionValue( p.magical_defence, correction_value );
		int max = p.max_magical_defence + _CalcCorrectionValue( p.max_magical_defence, correction_value );
		return CalcEquipStatus( min, max, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 防具の魔法防御力計算
	/// </summary>
	/// <returns>防御力</returns>
	/// <param name="weaponParam">防具パラメータ</param>
	/// <param name="strengthening">防具の強化値</param>
	public static int GetMagicDef( ArmorParam p, int strengthening, int correction_value = 0 )
	{
		// Used by every armor magic defence support method, always without a correction.
		int min = p.magical_defence + _CalcCorrectionValue( p.magical_defence, correction_value );
		int max = p.max_magical_defence + _CalcCorrectionValue( p.max_magical_defence, correction_value );
		return CalcEquipStatus( min, max, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 武器の会心確率計算
	/// </summary>
	/// <returns>会心確率</returns>
	/// <param name="weaponParam">武器パラメータ</param>
	/// <param name="strengthening">武器の強化値</param>
	public static int GetCritical( WeaponParam p, int strengthening )
	{
		// Critical, evasion, dexterity and HP take no correction; the stored base and max go
		// straight into the interpolation. For example, critical 5, max_critical 15,
		// max_strengthening 10 and strengthening 3 give a step of 1.0 and a result of 8.
		return CalcEquipStatus( p.critical, p.max_critical, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 防具の会心確率計算
	/// </summary>
	/// <returns>会心確率</returns>
	/// <param name="weaponParam">防具パラメータ</param>
	/// <param name="strengthening">防具の強化値</param>
	public static int GetCritical( ArmorParam p,int strengthening )
	{
		// Same interpolation as the weapon overload, driven by the armor's own max_strengthening.
		return CalcEquipStatus( p.critical, p.max_critical, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 武器の回避確率計算
	/// </summary>
	/// <returns>回避確率</returns>
	/// <param name="weaponParam">武器パラメータ</param>
	/// <param name="strengthening">武器の強化値</param>
	public static int GetEvasion( WeaponParam p, int strengthening )
	{
		// A max_strengthening of 0 makes this return the base evasion at any strengthening level.
		return CalcEquipStatus( p.evasion, p.max_evasion, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 防具の回避確率計算
	/// </summary>
	/// <returns>回避確率</returns>
	/// <param name="weaponParam">防具パラメータ</param>
	/// <param name="strengthening">防具の強化値</param>
	public static int GetEvasion( ArmorParam p, int strengthening )
	{
		// Armor evasion grows with strengthening exactly like the weapon version.
		return CalcEquipStatus( p.evasion, p.max_evasion, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 武器の行動順番確率計算
	/// </summary>
	/// <returns>行動順番確率</returns>
	/// <param name="weaponParam">武器パラメータ</param>
	/// <param name="strengthening">武器の強化値</param>
	public static int GetDexterity( WeaponParam p, int strengthening )
	{
		// The dexterity pair interpolates between dexterity and max_dexterity.
		return CalcEquipStatus( p.dexterity, p.max_dexterity, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 防具の行動順番確率計算
	/// </summary>
	/// <returns>行動順番確率</returns>
	/// <param name="weaponParam">防具パラメータ</param>
	/// <param name="strengthening">防具の強化値</param>
	public static int GetDexterity( ArmorParam p, int strengthening )
	{
		// Same as the weapon overload, but reads the armor's fields.
		return CalcEquipStatus( p.dexterity, p.max_dexterity, strengthening, p.max_strengthening );
	}

	/// <summary>
	/// 武器のHP計算
	/// </summary>
	/// <returns>HP</returns>
	/// <param name="weaponParam">武器パラメータ</param>
	/// <param name="strengthening">武器の強化値</param>
	public static int GetHP( WeaponParam p, int strengthening )
	{
		// HP interpolates between hp and max_hp.
		return CalcEquipStatus( p.hp, p.max_hp, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 防具のHP計算
	/// </summary>
	/// <returns>HP</returns>
	/// <param name="weaponParam">防具パラメータ</param>
	/// <param name="strengthening">防具の強化値</param>
	public static int GetHP( ArmorParam p, int strengthening )
	{
		// Armor HP, computed exactly like the weapon version.
		return CalcEquipStatus( p.hp, p.max_hp, strengthening, p.max_strengthening );
	}
	
	/// <summary>
	/// 武器の物理攻撃力計算
	/// </summary>
	/// <returns>物理攻撃力</returns>
	/// <param name="weaponPrm">武器パラメータ</param>
	/// <param name="userWeaponPrm">武器情報</param>
	public static int GetSupportWeaponPhysicalAtk( WeaponParam weaponPrm, UserWeaponParam userWeaponPrm )
	{
		// Starts at 0 so that a mismatch returns 0 rather than the floor of 1 that the scaling
		// applies.
		int value = 0;

		//IDが違うのは対象外
		if( weaponPrm.id != userWeaponPrm.weapon_id ) {
			// The master entry and the owned entry must describe the same weapon. A mismatch is
			// logged and the method gives no bonus.
			DebugLog.LogError( "指定しているIDが一致していません" );
			return value;
		}

		//補助武器の攻撃力は武器の攻撃力で算出する(最小1)
		value += Mathf.Max( 1, Mathf.RoundToInt( GetPhysicalAtk( weaponPrm, userWeaponPrm.strengthening, userWeaponPrm.correction_value ) * 0.07f ) );

		// Worked values: an attack of 200 gives 14; an attack of 10 gives 0.7, which rounds to 1;
		// an attack of 5 gives 0.35, which rounds to 0 and is lifted to 1 by the floor.
		return value;
	}
	
	// <summary>
	/// 補助武器の物理攻撃力計算
	/// </summary>
	/// <returns>物理攻撃力</returns>
	/// <param name="userSupportWeaponParam">補助武器情報</param>
	/// <param name="userWeaponParamList">武器情報リスト</param>
	public static int GetSupportWeaponPhysicalAtk( UserSupportWeaponParam userSupportWeaponParam, List<UserWeaponParam> userWeaponParamList )
	{
		// Fetched once before the loop; every filled slot resolves its master WeaponParam through
		// it.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		// The slots are separate numbered fields rather than an array, so they are read through
		// reflection on this type.
		Type objClass = typeof( UserSupportWeaponParam );
		int value = 0;

		//補助武器最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// The suffix is 1-based, support_weapon_id_1 through support_weapon_id_30, while i
			// runs from 0 to 29.
			string fieldName = "support_weapon_id_" + ( i + 1 ).ToString();
			// A public instance field with this exact name must exist. GetField returns null
			// otherwise, and the GetValue call then throws.
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportWeaponParam );

			// The value goes through its string form, so a null field or non-numeric text makes
			// this throw. IDs of 0 or below mark empty slots and are skipped.
			int userWeaponID = int.Parse( obj.ToString() );
			if( userWeaponID > 0 ) {
				// Slots hold owned-item ids, matched against UserWeaponParam.id, not against
				// master weapon ids. Find returns the first match or null, so an id missing from
				// the list is skipped silently.
				UserWeaponParam userWeaponParam = userWeaponParamList.Find(
					( UserWeaponParam x ) => x.id == userWeaponID );
				if( userWeaponParam != null ) {
					// The owned entry's weapon_id selects the master parameters; a null result
					// also skips the slot.
					WeaponParam weaponParam = parameterManager.GetWeaponParam( userWeaponParam.weapon_id );
					if( weaponParam != null ) {
						//武器種類補正値がついている武器のみ対象
						switch( (WEAPON_TYPE)weaponParam.weapon_type ) {
						// Only these five types add physical attack. Scythes and wands are counted
						// by GetSupportWeaponMagicAtk, and any other type adds nothing.
						case WEAPON_TYPE.WEAPON_TYPE_SWORD:
						case WEAPON_TYPE.WEAPON_TYPE_LANCE:
						case WEAPON_TYPE.WEAPON_TYPE_HAMMER:
						case WEAPON_TYPE.WEAPON_TYPE_DAGGER:
						case WEAPON_TYPE.WEAPON_TYPE_BOW:
							// Each counted slot adds at least 1, so three filled slots with tiny
							// attack values still total 3. If two slots hold the same owned id,
							// Find returns the same item twice and it is counted twice.
							value += Mathf.Max( 1, Mathf.RoundToInt( GetPhysicalAtk( weaponParam, userWeaponParam.strengthening, userWeaponParam.correction_value ) * 0.07f ) );
							break;
						default:
							//何もしない
							break;
						}
					}
				}
			}
		}

		// With every slot empty or unresolved, the sum stays 0.
		return value;
	}
	
	/// <summary>
	/// 武器の魔法攻撃力計算
	/// </summary>
	/// <returns>魔法攻撃力</returns>
	/// <param name="weaponPrm">武器パラメータ</param>
	/// <param name="userWeaponPrm">武器情報</param>
	public static int GetSupportWeaponMagicAtk( WeaponParam weaponPrm, UserWeaponParam userWeaponPrm )
	{
		// Same id check and 0 result as the physical attack version.
		int value = 0;
		
		//IDが違うのは対象外
		if( weaponPrm.id != userWeaponPrm.weapon_id ) {
			DebugLog.LogError( "指定しているIDが一致していません" );
			return value;
		}
		
		//補助武器の攻撃力は武器の攻撃力で算出する(最小1)
		value += Mathf.Max( 1, Mathf.RoundToInt( GetMagicAtk( weaponPrm, userWeaponPrm.strengthening ) * 0.07f ) );

		// The value above comes from GetMagicAtk with strengthening only, so the owned
		// correction_value does not enter magic attack.
		return value;
	}
	
	// <summary>
	/// 補助武器の魔法攻撃力計算
	/// </summary>
	/// <returns>魔法攻撃力</returns>
	/// <param name="userSupportWeaponParam">補助武器情報</param>
	/// <param name="userWeaponParamList">武器情報リスト</param>
	public static int GetSupportWeaponMagicAtk( UserSupportWeaponParam userSupportWeaponParam, List<UserWeaponParam> userWeaponParamList )
	{
		// Same slot walk as the physical version; only the type filter and the stat getter differ.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportWeaponParam );
		int value = 0;

		//補助武器最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// Reads the same support_weapon_id_ fields as the other weapon slot methods, so one
			// weapon set feeds all four weapon sums.
			string fieldName = "support_weapon_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportWeaponParam );
			
			// Empty slots are 0 or below and skipped, as in the physical loop.
			int userWeaponID = int.Parse( obj.ToString() );
			if( userWeaponID > 0 ) {
				UserWeaponParam userWeaponParam = userWeaponParamList.Find(
					( UserWeaponParam x ) => x.id == userWeaponID );
				if( userWeaponParam != null ) {
					WeaponParam weaponParam = parameterManager.GetWeaponParam( userWeaponParam.weapon_id );
					if( weaponParam != null ) {
						//武器種類補正値がついている武器のみ対象
						switch( (WEAPON_TYPE)weaponParam.weapon_type ) {
						// Only scythes and wands add magic attack, which are the types excluded
						// from the physical lists.
						case WEAPON_TYPE.WEAPON_TYPE_SCYTHE:
						case WEAPON_TYPE.WEAPON_TYPE_WAND:
							// Strengthening only; no correction is applied here.
							value += Mathf.Max( 1, Mathf.RoundToInt( GetMagicAtk( weaponParam, userWeaponParam.strengthening ) * 0.07f ) );
							break;
						default:
							//何もしない
							break;
						}
					}
				}
			}
		}
		
		return value;
	}
	
	/// <summary>
	/// 武器の物理防御力計算
	/// </summary>
	/// <returns>物理防御力</returns>
	/// <param name="weaponPrm">武器パラメータ</param>
	/// <param name="userWeaponPrm">武器情報</param>
	public static int GetSupportWeaponPhysicalDef( WeaponParam weaponPrm, UserWeaponParam userWeaponPrm )
	{
		// Returns 0, not 1, when the ids do not match.
		int value = 0;
		
		//IDが違うのは対象外
		if( weaponPrm.id != userWeaponPrm.weapon_id ) {
			DebugLog.LogError( "指定しているIDが一致していません" );
			return value;
		}
		
		//補助武器の物理防御力は武器の物理防御力で算出する(最小1)
		value += Mathf.Max( 1, Mathf.RoundToInt( GetPhysicalDef( weaponPrm, userWeaponPrm.strengthening ) * 0.07f ) );
		
		// The physical defence bonus uses the same 0.07 scale and floor of 1 as the attack
		// bonuses.
		return value;
	}
	
	// <summary>
	/// 補助武器の物理防御力計算
	/// </summary>
	/// <returns>物理防御力</returns>
	/// <param name="userSupportWeaponParam">補助武器情報</param>
	/// <param name="userWeaponParamList">武器情報リスト</param>
	public static int GetSupportWeaponPhysicalDef( UserSupportWeaponParam userSupportWeaponParam, List<UserWeaponParam> userWeaponParamList )
	{
		// Same slot walk as the attack sums, but it accumulates physical defence.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportWeaponParam );
		int value = 0;

		//補助武器最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// Same fields as the attack methods.
			string fieldName = "support_weapon_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportWeaponParam );
			
			int userWeaponID = int.Parse( obj.ToString() );
			if( userWeaponID > 0 ) {
				UserWeaponParam userWeaponParam = userWeaponParamList.Find(
					( UserWeaponParam x ) => x.id == userWeaponID );
				if( userWeaponParam != null ) {
					WeaponParam weaponParam = parameterManager.GetWeaponParam( userWeaponParam.weapon_id );
					if( weaponParam != null ) {
						//武器種類補正値がついている武器のみ対象
						switch( (WEAPON_TYPE)weaponParam.weapon_type ) {
						// Physical defence from support weapons is restricted to the same five
						// physical types as physical attack.
						case WEAPON_TYPE.WEAPON_TYPE_SWORD:
						case WEAPON_TYPE.WEAPON_TYPE_LANCE:
						case WEAPON_TYPE.WEAPON_TYPE_HAMMER:
						case WEAPON_TYPE.WEAPON_TYPE_DAGGER:
						case WEAPON_TYPE.WEAPON_TYPE_BOW:
							// Each matching weapon adds at least 1, even if its defence is 0.
							value += Mathf.Max( 1, Mathf.RoundToInt( GetPhysicalDef( weaponParam, userWeaponParam.strengthening ) * 0.07f ) );
							break;
						default:
							//何もしない
							break;
						}
					}
				}
			}
		}

		// The sum of the defence bonuses, or 0 when no slot resolves.
		return value;
	}
	
	/// <summary>
	/// 武器の魔法防御力計算
	/// </summary>
	/// <returns>魔法防御力</returns>
	/// <param name="weaponPrm">武器パラメータ</param>
	/// <param name="userWeaponPrm">武器情報</param>
	public static int GetSupportWeaponMagicDef( WeaponParam weaponPrm, UserWeaponParam userWeaponPrm )
	{
		// Same id guard as the other single-item methods.
		int value = 0;
		
		//IDが違うのは対象外
		if( weaponPrm.id != userWeaponPrm.weapon_id ) {
			DebugLog.LogError( "指定しているIDが一致していません" );
			return value;
		}
		
		//補助武器の魔法防御力は武器の魔法防御力で算出する(最小1)
		value += Mathf.Max( 1, Mathf.RoundToInt( GetMagicDef( weaponPrm, userWeaponPrm.strengthening ) * 0.07f ) );
		
		// The magic defence bonus is scaled by 0.07 with a minimum of 1.
		return value;
	}
	
	// <summary>
	/// 補助武器の魔法防御力計算
	/// </summary>
	/// <returns>魔法防御力</returns>
	/// <param name="userSupportWeaponParam">補助武器情報</param>
	/// <param name="userWeaponParamList">武器情報リスト</param>
	public static int GetSupportWeaponMagicDef( UserSupportWeaponParam userSupportWeaponParam, List<UserWeaponParam> userWeaponParamList )
	{
		// Magic defence sums count only the magic weapon types, like the magic attack sum.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportWeaponParam );
		int value = 0;

		//補助武器最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// 1-based field suffix, as in the other weapon loops.
			string fieldName = "support_weapon_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportWeaponParam );
			
			int userWeaponID = int.Parse( obj.ToString() );
			if( userWeaponID > 0 ) {
				UserWeaponParam userWeaponParam = userWeaponParamList.Find(
					( UserWeaponParam x ) => x.id == userWeaponID );
				if( userWeaponParam != null ) {
					WeaponParam weaponParam = parameterManager.GetWeaponParam( userWeaponParam.weapon_id );
					if( weaponParam != null ) {
						//武器種類補正値がついている武器のみ対象
						switch( (WEAPON_TYPE)weaponParam.weapon_type ) {
						// Scythes and wands only.
						case WEAPON_TYPE.WEAPON_TYPE_SCYTHE:
						case WEAPON_TYPE.WEAPON_TYPE_WAND:
							// Duplicated slot ids are counted once per slot.
							value += Mathf.Max( 1, Mathf.RoundToInt( GetMagicDef( weaponParam, userWeaponParam.strengthening ) * 0.07f ) );
							break;
						default:
							//何もしない
							break;
						}
					}
				}
			}
		}
		
		// Returns the accumulated magic defence bonus.
		return value;
	}
	
	/// <summary>
	/// 装備防具の物理防御力計算
	/// </summary>
	/// <returns>物理防御力</returns>
	/// <param name="armorPrm">防具パラメータ</param>
	/// <param name="userArmorPrm">防具情報</param>
	public static int GetSupportArmorPhysicalDef( ArmorParam armorPrm, UserArmorParam userArmorParam )
	{
		// Armor counterpart of the weapon check; the owned entry is matched by armor_id.
		int value = 0;
		
		//IDが違うのは対象外
		if( armorPrm.id != userArmorParam.armor_id ) {
			// A mismatch is logged and yields 0.
			DebugLog.LogError( "指定しているIDが一致していません" );
			return value;
		}
		
		//補助防具の物理防御力は防具の物理防御力で算出する(最小1)
		value += Mathf.Max( 1, Mathf.RoundToInt( GetPhysicalDef( armorPrm, userArmorParam.strengthening ) * 0.07f ) );
		
		// For example, a physical defence of 100 becomes a bonus of 7.
		return value;
	}

	/// <summary>
	/// 装備防具の魔法防御力計算
	/// </summary>
	/// <returns>魔法防御力</returns>
	/// <param name="armorPrm">防具パラメータ</param>
	/// <param name="userArmorPrm">防具情報</param>
	public static int GetSupportArmorMagicDef( ArmorParam armorPrm, UserArmorParam userArmorParam )
	{
		// Same guard and scaling as the physical version, applied to magic defence.
		int value = 0;
		
		//IDが違うのは対象外
		if( armorPrm.id != userArmorParam.armor_id ) {
			DebugLog.LogError( "指定しているIDが一致していません" );
			// A mismatch returns 0 before any scaling.
			return value;
		}
		
		//補助防具の魔法防御力は防具の魔法防御力で算出する(最小1)
		value += Mathf.Max( 1, Mathf.RoundToInt( GetMagicDef( armorPrm, userArmorParam.strengthening ) * 0.07f ) );
		
		// A magic defence of 0 still yields a bonus of 1 here.
		return value;
	}
	
	/// <summary>
	/// 補助頭防具の物理防御力計算
	/// </summary>
	/// <returns>物理防御力</returns>
	/// <param name="userSupportHeadArmorParam">補助頭防具情報</param>
	/// <param name="userArmorParamList">防具情報リスト</param>
	public static int GetSupportHeadArmorPhysicalDef( UserSupportHeadArmorParam userSupportHeadArmorParam, List<UserArmorParam> userArmorParamList )
	{
		// Armor slot loops follow the weapon slot pattern but resolve through GetArmorParam and
		// have no type filter.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportHeadArmorParam );
		int value = 0;

		//補助頭防具最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// Fields support_head_armor_id_1 to support_head_armor_id_30 must all exist on this
			// type.
			string fieldName = "support_head_armor_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportHeadArmorParam );
			
			// Slots with 0 or below are empty.
			int userArmorID = int.Parse( obj.ToString() );
			if( userArmorID > 0 ) {
				// Matched against UserArmorParam.id; the first match wins, and a missing id is
				// skipped.
				UserArmorParam userArmorParam = userArmorParamList.Find(
					( UserArmorParam x ) => x.id == userArmorID );
				if( userArmorParam != null ) {
					ArmorParam armorParam = parameterManager.GetArmorParam( userArmorParam.armor_id );
					if( armorParam != null ) {
						// Every resolved armor piece adds its scaled physical defence, whatever
						// its kind.
						value += Mathf.Max( 1, Mathf.RoundToInt( GetPhysicalDef( armorParam, userArmorParam.strengthening ) * 0.07f ) );
					}
				}
			}
		}
		
		// The sum over all 30 head slots.
		return value;
	}
	
	/// <summary>
	/// 補助体防具の物理防御力計算
	/// </summary>
	/// <returns>物理防御力</returns>
	/// <param name="userSupportBodyArmorParam">補助体防具情報</param>
	/// <param name="userArmorParamList">防具情報リスト</param>
	public static int GetSupportBodyArmorPhysicalDef( UserSupportBodyArmorParam userSupportBodyArmorParam, List<UserArmorParam> userArmorParamList )
	{
		// Same loop as the head armor sum over the body slot fields.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportBodyArmorParam );
		int value = 0;
		
		//補助体防具最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// The field prefix is the only thing that ties this loop to body armor.
			string fieldName = "support_body_armor_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportBodyArmorParam );
			
			int userArmorID = int.Parse( obj.ToString() );
			if( userArmorID > 0 ) {
				UserArmorParam userArmorParam = userArmorParamList.Find(
					( UserArmorParam x ) => x.id == userArmorID );
				if( userArmorParam != null ) {
					ArmorParam armorParam = parameterManager.GetArmorParam( userArmorParam.armor_id );
					if( armorParam != null ) {
						// At least 1 per resolved piece.
						value += Mathf.Max( 1, Mathf.RoundToInt( GetPhysicalDef( armorParam, userArmorParam.strengthening ) * 0.07f ) );
					}
				}
			}
		}
		
		return value;
	}
	
	/// <summary>
	/// 補助付属防具の物理防御力計算
	/// </summary>
	/// <returns>物理防御力</returns>
	/// <param name="userSupportAttachmentParam">補助付属防具情報</param>
	/// <param name="userArmorParamList">防具情報リスト</param>
	public static int GetSupportAttachmentPhysicalDef( UserSupportAttachmentParam userSupportAttachmentParam, List<UserArmorParam> userArmorParamList )
	{
		// Same loop over the attachment slot fields.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportAttachmentParam );
		int value = 0;
		
		//補助付属防具最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// Fields support_attachment_id_1 to support_attachment_id_30.
			string fieldName = "support_attachment_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportAttachmentParam );
			
			int userArmorID = int.Parse( obj.ToString() );
			if( userArmorID > 0 ) {
				UserArmorParam userArmorParam = userArmorParamList.Find(
					( UserArmorParam x ) => x.id == userArmorID );
				if( userArmorParam != null ) {
					ArmorParam armorParam = parameterManager.GetArmorParam( userArmorParam.armor_id );
					if( armorParam != null ) {
						// Each attachment adds at least 1 physical defence.
						value += Mathf.Max( 1, Mathf.RoundToInt( GetPhysicalDef( armorParam, userArmorParam.strengthening ) * 0.07f ) );
					}
				}
			}
		}
		
		return value;
	}
	
	/// <summary>
	/// 補助頭防具の魔法防御力計算
	/// </summary>
	/// <returns>魔法防御力</returns>
	/// <param name="userSupportHeadArmorParam">補助頭防具情報</param>
	/// <param name="userArmorParamList">防具情報リスト</param>
	public static int GetSupportHeadArmorMagicDef( UserSupportHeadArmorParam userSupportHeadArmorParam, List<UserArmorParam> userArmorParamList )
	{
		// The magic defence counterpart of GetSupportHeadArmorPhysicalDef.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportHeadArmorParam );
		int value = 0;
		
		//補助頭防具最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// Same head slot fields as the physical version.
			string fieldName = "support_head_armor_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportHeadArmorParam );
			
			int userArmorID = int.Parse( obj.ToString() );
			if( userArmorID > 0 ) {
				UserArmorParam userArmorParam = userArmorParamList.Find(
					( UserArmorParam x ) => x.id == userArmorID );
				if( userArmorParam != null ) {
					ArmorParam armorParam = parameterManager.GetArmorParam( userArmorParam.armor_id );
					if( armorParam != null ) {
						// Magic defence is scaled without a correction, floor 1.
						value += Mathf.Max( 1, Mathf.RoundToInt( GetMagicDef( armorParam, userArmorParam.strengthening ) * 0.07f ) );
					}
				}
			}
		}
		
		return value;
	}
	
	/// <summary>
	/// 補助体防具の魔法防御力計算
	/// </summary>
	/// <returns>魔法防御力</returns>
	/// <param name="userSupportBodyArmorParam">補助体防具情報</param>
	/// <param name="userArmorParamList">防具情報リスト</param>
	public static int GetSupportBodyArmorMagicDef( UserSupportBodyArmorParam userSupportBodyArmorParam, List<UserArmorParam> userArmorParamList )
	{
		// The magic defence sum over the body slots.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportBodyArmorParam );
		int value = 0;
		
		//補助体防具最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// Body slot field names, 1 to 30.
			string fieldName = "support_body_armor_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportBodyArmorParam );
			
			int userArmorID = int.Parse( obj.ToString() );
			if( userArmorID > 0 ) {
				UserArmorParam userArmorParam = userArmorParamList.Find(
					( UserArmorParam x ) => x.id == userArmorID );
				if( userArmorParam != null ) {
					ArmorParam armorParam = parameterManager.GetArmorParam( userArmorParam.armor_id );
					if( armorParam != null ) {
						// At least 1 per resolved piece.
						value += Mathf.Max( 1, Mathf.RoundToInt( GetMagicDef( armorParam, userArmorParam.strengthening ) * 0.07f ) );
					}
				}
			}
		}
		
		return value;
	}
	
	/// <summary>
	/// 補助付属防具の魔法防御力計算
	/// </summary>
	/// <returns>魔法防御力</returns>
	/// <param name="userSupportAttachmentParam">補助付属防具情報</param>
	/// <param name="userArmorParamList">防具情報リスト</param>
	public static int GetSupportAttachmentMagicDef( UserSupportAttachmentParam userSupportAttachmentParam, List<UserArmorParam> userArmorParamList )
	{
		// The magic defence sum over the attachment slots.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportAttachmentParam );
		int value = 0;
		
		//補助付属防具最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// Attachment slot field names, 1 to 30.
			string fieldName = "support_attachment_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( userSupportAttachmentParam );
			
			int userArmorID = int.Parse( obj.ToString() );
			if( userArmorID > 0 ) {
				UserArmorParam userArmorParam = userArmorParamList.Find(
					( UserArmorParam x ) => x.id == userArmorID );
				if( userArmorParam != null ) {
					ArmorParam armorParam = parameterManager.GetArmorParam( userArmorParam.armor_id );
					if( armorParam != null ) {
						// At least 1 per resolved piece.
						value += Mathf.Max( 1, Mathf.RoundToInt( GetMagicDef( armorParam, userArmorParam.strengthening ) * 0.07f ) );
					}
				}
			}
		}
		
		// 0 when no attachment resolves.
		return value;
	}
	
	/// <summary>
	/// 防具の変更されるパラメータのリストを取得
	/// </summary>
	/// <returns>防具の変更されるパラメータリスト</returns>
	/// <param name="armorParam">防具パラメータ</param>
	public static List<int> GetSupportArmorChangeStatusList( ArmorParam armorParam )
	{
		// Only the scaled values are stored; the entries do not record their stat, so only the
		// fixed order str, int, vit, agi, dex tells them apart.
		List<int> changeStatusList = new List<int>();
		
		//防具の変更パラメータを見る
		if( armorParam.change_str != 0 ) {
			// A zero field is skipped, so a negative field still adds an entry, and
			// CalcSupportBiasValue turns it into 1.
			changeStatusList.Add( CalcSupportBiasValue( armorParam.change_str ) );
		}
		if( armorParam.change_int != 0 ) {
			changeStatusList.Add( CalcSupportBiasValue( armorParam.change_int ) );
		}
		if( armorParam.change_vit != 0 ) {
			changeStatusList.Add( CalcSupportBiasValue( armorParam.change_vit ) );
		}
		if( armorParam.change_agi != 0 ) {
			changeStatusList.Add( CalcSupportBiasValue( armorParam.change_agi ) );
		}
		if( armorParam.change_dex != 0 ) {
			changeStatusList.Add( CalcSupportBiasValue( armorParam.change_dex ) );
		}

		// More than two nonzero fields are logged as an error, but the full list is still
		// returned.
		if( changeStatusList.Count > 2 ) {
			DebugLog.LogError( "アクセサリの変更パラメータが3つ以上設定されています！" );
		}
		
		return changeStatusList;
	}

	/// <summary>
	/// 防具の変更されるパラメータのリストを取得 + - 付き
	/// </summary>
	/// <param name="armorParam">防具パラメータ</param>
	public static List<string> GetSupportArmorChangeStatusListWithSign( ArmorParam armorParam )
	{
		// Used only to look up the localized stat labels.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		List<string> changeStatusList = new List<string>();

		//防具の変更パラメータを見る
		if( armorParam.change_str != 0 ) {
			// Each entry is a label from GetMessage, then a literal "+", then the scaled value.
			// For example, change_str 100 yields the strength label followed by "+7". The sign
			// never varies because CalcSupportBiasValue returns at least 1.
			changeStatusList.Add( parameterManager.GetMessage("IDC_TEXT_0000061") + "+" +  CalcSupportBiasValue( armorParam.change_str ).ToString() );
		}
		if( armorParam.change_int != 0 ) {
			changeStatusList.Add( parameterManager.GetMessage("IDC_TEXT_0000062") + "+" +  CalcSupportBiasValue( armorParam.change_int ).ToString() );
		}
		if( armorParam.change_vit != 0 ) {
			changeStatusList.Add( parameterManager.GetMessage("IDC_TEXT_0000063") + "+" +  CalcSupportBiasValue( armorParam.change_vit ).ToString() );
		}
		if( armorParam.change_agi != 0 ) {
			changeStatusList.Add( parameterManager.GetMessage("IDC_TEXT_0000064") + "+" +  CalcSupportBiasValue( armorParam.change_agi ).ToString() );
		}
		if( armorParam.change_dex != 0 ) {
			changeStatusList.Add( parameterManager.GetMessage("IDC_TEXT_0000065") + "+" +  CalcSupportBiasValue( armorParam.change_dex ).ToString() );
		}

		// Same over-two warning as the unsigned list; the entries are kept.
		if( changeStatusList.Count > 2 ) {
			DebugLog.LogError( "アクセサリの変更パラメータが3つ以上設定されています！" );
		}
		
		return changeStatusList;
	}
	
	/// <summary>
	/// 補助アクセサリの変更されるパラメータの値をすべてたしたものを取得
	/// </summary>
	/// <returns>値の合計値</returns>
	/// <param name="userSupportAccessoryParam">アクセサリパラメータ</param>
	/// <param name="userArmorParamList">防具情報リスト</param>
	/// <param name="statusType">パラメーターの種類</param>
	public static int GetSupportAccessoryParamChangeStatusSum(
		UserSupportAccessoryParam param, List<UserArmorParam> userArmorParamList, CharacterDefine.CHANGE_STATUS_TYPE statusType )
	{
		// Resolves each accessory slot's master ArmorParam.
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		Type objClass = typeof( UserSupportAccessoryParam );
		int sum = 0;


		//補助アクセサリ最大30枠分
		for( int i = 0; i < 30; i++ ) {
			// Fields support_accessory_id_1 to support_accessory_id_30.
			string fieldName = "support_accessory_id_" + ( i + 1 ).ToString();
			FieldInfo fieldInfo = objClass.GetField( fieldName );
			object obj = fieldInfo.GetValue( param );
			
			// Non-positive ids mark empty slots.
			int userArmorID = int.Parse( obj.ToString() );
			if( userArmorID > 0 ) {
				UserArmorParam userArmorParam = userArmorParamList.Find(
					( UserArmorParam x ) => x.id == userArmorID );
				if( userArmorParam != null ) {
					ArmorParam armorParam = parameterManager.GetArmorParam( userArmorParam.armor_id );
					if( armorParam != null ) {
						// statusType picks one change field. Each accessory with a nonzero value
						// in that field adds its scaled value, and any type not listed here adds
						// nothing.
						switch( statusType ) {
						//力の場合
						case CharacterDefine.CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_STR:
							if( armorParam.change_str != 0 ) {
								// For example, two accessories with change_str 100 and 10 add 7
								// and 1, for a total of 8.
								sum += CalcSupportBiasValue( armorParam.change_str );
							}
							break;
						
						//魔力の場合
						case CharacterDefine.CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_INT:
							if( armorParam.change_int != 0 ) {
								sum += CalcSupportBiasValue( armorParam.change_int );
							}
							break;
						
						//体の場合
						case CharacterDefine.CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_VIT:
							if( armorParam.change_vit != 0 ) {
								sum += CalcSupportBiasValue( armorParam.change_vit );
							}
							break;
						
						//素早さの場合
						case CharacterDefine.CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_AGI:
							if( armorParam.change_agi != 0 ) {
								sum += CalcSupportBiasValue( armorParam.change_agi );
							}
							break;
						case CharacterDefine.CHANGE_STATUS_TYPE.CHANGE_STATUS_TYPE_DEX:
							if( armorParam.change_dex != 0 ) {
								sum += CalcSupportBiasValue( armorParam.change_dex );
							}
							break;
						}
					}
				}
			}
		}
		
		// 0 when no accessory has the selected field set.
		return sum;
	}

	/// <summary>
	/// 装備時のステータス計算
	/// </summary>
	/// <returns>計算されたステータス</returns>
	/// <param name="min">最小値</param>
	/// <param name="max">最大値</param>
	/// <param name="strengthening">現在の強化値</param>
	/// <param name="maxStrengthening">最大強化値</param>
	public static int CalcEquipStatus( int min, int max, int strengthening, int maxStrengthening )
	{
		// A maxStrengthening of 0 or less means no scaling, so min is returned at any
		// strengthening; this also avoids a division by zero.
		if( maxStrengthening > 0 ) {
			int diff = max - min;
			// The step per level, e.g. min 10, max 30 and maxStrengthening 10 give 2.0, and
			// strengthening 5 then returns 10 + 10 = 20. Math.Round rounds halves to even, so min
			// 0, max 5, maxStrengthening 2 and strengthening 1 give 2, not 3. Strengthening is not
			// clamped, so levels past maxStrengthening go beyond max.
			double d = (double)diff / (double)maxStrengthening;

			//最小値 + ( 差分 * 割合 )で求める
			return min + (int)Math.Round( d * strengthening );
		}
		// Without a strengthening range the base value stands.
		return min;
	}
	
	/// <summary>
	/// 武器の補正値を計算する.
	/// </summary>
	/// <returns>武器の補正後のパラメータ値</returns>
	/// <param name="value">補正前のパラメータ値</param>
	/// <param name="correction_value">補正値</param>
	private static int _CalcCorrectionValue( int value, int correction_value )
	{
		// A zero base or a zero correction gives no adjustment, which also keeps the division
		// below from dividing by zero.
		if( value == 0 || correction_value == 0 ) {
			return 0;
		}
		// The base cancels out of value * correction_value / value, so for any nonzero base the
		// result is correction_value after float rounding; (120, 5) and (7, 5) both give 5.
		return Mathf.RoundToInt( (float)value * correction_value / value );
	}

	/// <summary>
	/// パラメータから補助で補正された値を計算する.
	/// 1以下は1になる
	/// </summary>
	/// <returns>補正後のパラメータ値</returns>
	/// <param name="value">補正前のパラメータ値</param>
	public static int CalcSupportBiasValue( int value )
	{
		// Mathf.RoundToInt rounds halves to even. For example, 100 gives 7, 10 gives 0.7, which
		// rounds to 1, and any value scaling below 0.5, including negatives, ends at the floor of
		// 1.
		return Mathf.Max( 1, Mathf.RoundToInt( value * 0.07f ) );
	}
}
