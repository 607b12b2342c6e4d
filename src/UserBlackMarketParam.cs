/*
 * Holds one user black market row linking a user to a black market entry and rate entry with a
 * status code.
 */
using UnityEngine;
using P31RestKit;

public class UserBlackMarketParamDefine
{
	public int version = 1;
}

public class UserBlackMarketParam
{
	public const string TABLE_NAME = "user_black_market";

	public int number;
	public int id;
	public int user_id;
	public int black_market_id;
	public int black_market_rate_id;
	public int status;
	public string create_at;
	public string update_at;
}
