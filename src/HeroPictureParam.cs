public class HeroPictureParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class HeroPictureParam
{
	public const string TABLE_NAME = "hero_picture";

	public int number;		// 1. テーブル内シーケンス
	public int id;		// 2. ID
	public int hero_id;		// 3. キャラマスタID
	public int get_type;		// 4. 獲得手段
	public int resource_id;		// 5. 画像リソースｉｄ
	public int icon_id;		// 6. アイコン画像リソースｉｄ
	public string name;		// 7. 画像の名前
	/// <summary>
	/// Float offsets that adjust the centring of the picture.
	/// </summary>
	public float offset_x;		// 8. オフセットＸ方向（センタリング調整）
	public float offset_y;		// 9. オフセットＹ方向（センタリング調整）
}
