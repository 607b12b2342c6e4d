/// <summary>
/// Holds one user's battle statistics in a single shape, whichever period they were collected over.
/// The three Generate overloads copy field by field from the day, month and total parameter types,
/// and each returns null for a null argument. They differ only in ymd: the day overload copies ymd,
/// the month overload copies ym, and the total overload stores -1, so ymd identifies the period
/// kind as well as the period. None of them sets isNew, which stays false; GetEmpty returns a
/// record whose numbers are all zero and whose strings are null.
/// </summary>
public class BattleRecordBase
{
	public	int	id;
	public	int	battle_type;
	/// <summary>
	/// Filled from ymd for day records, from ym for month records, and set to -1 for total records.
	/// </summary>
	public	int	ymd;
	public	int	user_id;
	public	int	battle_count;
	public	int	rating;
	public	int	rank_1;
	public	int	rank_2;
	public	int	rank_3;
	public	int	rank_4;
	public	int	attack_skill_count;
	public	int	auxiliary_skill_count;
	public	int	recovery_skill_count;
	public	int	other_skill_count;
	public	int main_move_count;
	public	int main_attack_count;
	public	int main_skill_count;
	public	int main_mission_count;
	public	int main_idle_count;
	public	int	kill_count;
	public	int	dead_count;
	public	int	point;
	public	int	tactical_point;
	public int	turn_count;	
	/// <summary>
	/// The only fractional statistic; copied unchanged from every source type.
	/// </summary>
	public float	sum_seconds;	
	public int	disconnect_count;		
	public	int	bad_count;
	public	int	good_count;
	public int	cool_count;
	public int	fantastic_count;
	public int	excellent_count;
	/// <summary>
	/// The timestamps are kept as strings exactly as received; no parsing is done here.
	/// </summary>
	public string create_at;
	public string update_at;
	/// <summary>
	/// No Generate overload assigns this, so it keeps its default of false unless the caller sets
	/// it.
	/// </summary>
	public bool isNew;

	public static BattleRecordBase Generate(CentralBattleRecordDayParam param)
	{
		// A null argument gives a null result rather than an empty record; callers that need a
		// non-null value can use GetEmpty.
		if (param == null)
			return null;

		BattleRecordBase result = new BattleRecordBase
		{
			id = param.id,
			battle_type = param.battle_type,
			ymd = param.ymd,
			user_id = param.user_id,
			battle_count = param.battle_count,
			rating = param.rating,
			rank_1 = param.rank_1,
			rank_2 = param.rank_2,
			rank_3 = param.rank_3,
			rank_4 = param.rank_4,
			attack_skill_count = param.attack_skill_count,
			auxiliary_skill_count = param.auxiliary_skill_count,
			recovery_skill_count = param.recovery_skill_count,
			other_skill_count = param.other_skill_count,
			main_move_count = param.main_move_count,
			main_attack_count = param.main_attack_count,
			main_skill_count = param.main_skill_count,
			main_mission_count = param.main_mission_count,
			main_idle_count = param.main_idle_count,
			kill_count = param.kill_count,
			dead_count = param.dead_count,
			point = param.point,
			tactical_point = param.tactical_point,
			turn_count = param.turn_count ,
			sum_seconds = param.sum_seconds,
			disconnect_count = param.disconnect_count,
			bad_count = param.bad_count,
			good_count = param.good_count,
			cool_count = param.cool_count,
			fantastic_count = param.fantastic_count,
			excellent_count = param.excellent_count,
			create_at = param.create_at,
			update_at = param.update_at
		};

		return result;
	}

	public static BattleRecordBase Generate(CentralBattleRecordMonthParam param)
	{
		if (param == null)
			return null;

		// The month parameter's ym is stored in ymd, so day and month records share one field and
		// callers must know which kind they hold.
		BattleRecordBase result = new BattleRecordBase
		{
			id = param.id,
			battle_type = param.battle_type,
			ymd = param.ym,
			user_id = param.user_id,
			battle_count = param.battle_count,
			rating = param.rating,
			rank_1 = param.rank_1,
			rank_2 = param.rank_2,
			rank_3 = param.rank_3,
			rank_4 = param.rank_4,
			attack_skill_count = param.attack_skill_count,
			auxiliary_skill_count = param.auxiliary_skill_count,
			recovery_skill_count = param.recovery_skill_count,
			other_skill_count = param.other_skill_count,
			main_move_count = param.main_move_count,
			main_attack_count = param.main_attack_count,
			main_skill_count = param.main_skill_count,
			main_mission_count = param.main_mission_count,
			main_idle_count = param.main_idle_count,
			kill_count = param.kill_count,
			dead_count = param.dead_count,
			point = param.point,
			tactical_point = param.tactical_point,
			turn_count = param.turn_count,
			sum_seconds = param.sum_seconds,
			disconnect_count = param.disconnect_count,
			bad_count = param.bad_count,
			good_count = param.good_count,
			cool_count = param.cool_count,
			fantastic_count = param.fantastic_count,
			excellent_count = param.excellent_count,
			create_at = param.create_at,
			update_at = param.update_at
		};

		return result;
	}

	public static BattleRecordBase Generate(CentralBattleRecordTotalParam param)
	{
		if (param == null)
			return null;

		// Total records have no period, and ymd is set to -1 to mark that; every other field is
		// copied as in the other overloads.
		BattleRecordBase result = new BattleRecordBase
		{
			id = param.id,
			battle_type = param.battle_type,
			ymd = -1,
			user_id = param.user_id,
			battle_count = param.battle_count,
			rating = param.rating,
			rank_1 = param.rank_1,
			rank_2 = param.rank_2,
			rank_3 = param.rank_3,
			rank_4 = param.rank_4,
			attack_skill_count = param.attack_skill_count,
			auxiliary_skill_count = param.auxiliary_skill_count,
			recovery_skill_count = param.recovery_skill_count,
			other_skill_count = param.other_skill_count,
			main_move_count = param.main_move_count,
			main_attack_count = param.main_attack_count,
			main_skill_count = param.main_skill_count,
			main_mission_count = param.main_mission_count,
			main_idle_count = param.main_idle_count,
			kill_count = param.kill_count,
			dead_count = param.dead_count,
			point = param.point,
			tactical_point = param.tactical_point,
			turn_count = param.turn_count,
			sum_seconds = param.sum_seconds,
			disconnect_count = param.disconnect_count,
			bad_count = param.bad_count,
			good_count = param.good_count,
			cool_count = param.cool_count,
			fantastic_count = param.fantastic_count,
			excellent_count = param.excellent_count,
			create_at = param.create_at,
			update_at = param.update_at
		};

		return result;
	}

	public static BattleRecordBase GetEmpty()
	{
		// Every numeric field is 0, the strings are null and isNew is false, giving a zero-valued
		// record to use where no data exists.
		return new BattleRecordBase();
	}
}
