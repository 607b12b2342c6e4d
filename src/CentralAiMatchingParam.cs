/*
 * Holds one row of the central_ai_matching table as public fields; dates are kept as strings
 * rather than date types.
 */
using UnityEngine;
using P31RestKit;

public class CentralAiMatchingParamDefine
{
	public int version = 1;
}

public class CentralAiMatchingParam
{
	public const string TABLE_NAME = "central_ai_matching";

	public int number;
	public int id;
	public int ai_rating;
	public int user_id;
	public string last_battle_date;
	public string penalty_reference_date;
	public string create_at;
	public string update_at;
}
