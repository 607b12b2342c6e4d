/*
 * Holds one user collection row, marked Serializable: a count for a target id within a collection
 * type.
 */
using UnityEngine;
using P31RestKit;

public class UserCollectionParamDefine
{
	public int version = 1;
}

[System.Serializable]
public class UserCollectionParam
{
	public const string TABLE_NAME = "user_collection";

	public int number;
	public int id;
	public int user_id;
	public int collection_type;
	public int target_id;
	public int count;
	public string create_at;
	public string update_at;
}
