public class BulletParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class BulletParam
{
	public const string TABLE_NAME = "bullet";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. 弾ＩＤ
	public int bullet_damage_id;			// 3. ダメージＩＤ
	public int bullet_sfx_id;			// 4. 弾ＳＦＸＩｄ
	public int bullet_exprosion_sfx_id;			// 5. 爆発ＳＦＸＩＤ
	public int bullet_length;			// 6. 弾飛距離
	/// <summary>
	/// bullet_length is an int distance, while bullet_speed is a float.
	/// </summary>
	public float bullet_speed;			// 7. 弾飛速度
	public bool bullet_is_through;			// 8. 貫通性
}
