/// <summary>
/// Holds one weapon usage record in a single shape for day, month and total sources. Each Generate
/// overload copies its param field by field. GetEmpty gives a record with zero ints and null
/// strings.
/// </summary>
public class BattleRecordWeaponBase
{
	public int id;

	public int user_id;

	/// <summary>
	/// Holds the day value from a day param or the ym value from a month param. It is -1 for a
	/// total record, which has no period.
	/// </summary>
	public int ymd;

	public int weapon_type;

	public int use_count;

	public string create_at;

	public string update_at;

	public static BattleRecordWeaponBase Generate(CentralBattleRecordDayWeaponParam param)
	{
		return new BattleRecordWeaponBase
		{
			id = param.id,
			user_id = param.user_id,
			ymd = param.ymd,
			weapon_type = param.weapon_type,
			use_count = param.use_count,
			create_at = param.create_at,
			update_at = param.update_at
		};
	}

	public static BattleRecordWeaponBase Generate(CentralBattleRecordMonthWeaponParam param)
	{
		return new BattleRecordWeaponBase
		{
			id = param.id,
			user_id = param.user_id,
			ymd = param.ym,
			weapon_type = param.weapon_type,
			use_count = param.use_count,
			create_at = param.create_at,
			update_at = param.update_at
		};
	}

	/// <summary>
	/// Total records have no period, so ymd gets the -1 marker here instead of a copied field.
	/// </summary>
	public static BattleRecordWeaponBase Generate(CentralBattleRecordTotalWeaponParam param)
	{
		return new BattleRecordWeaponBase
		{
			id = param.id,
			user_id = param.user_id,
			ymd = -1,
			weapon_type = param.weapon_type,
			use_count = param.use_count,
			create_at = param.create_at,
			update_at = param.update_at
		};
	}

	public static BattleRecordWeaponBase GetEmpty()
	{
		BattleRecordWeaponBase battleRecordWeaponBase = new BattleRecordWeaponBase();
		return battleRecordWeaponBase;
	}
}
