/// <summary>
/// Holds the schema version and enemy_parts rows: for an enemy id, a model name, a texture name and
/// the joint they attach to.
/// </summary>
public class EnemyPartsParamDefine
{
	public int version = 1;				// 1. バージョン
}

public class EnemyPartsParam
{
	public const string TABLE_NAME = "enemy_parts";

	public int number;		// 1. テーブル内シーケンス
	public int id;			// 2. カスタマイズＩＤ
	public int enemy_id;			// 3. ガチャシーケンス
	public string model_name;			// 4. モデル名
	public string texture_name;			// 5. テクスチャ名
	public string joint_name;			// 6. 装着部位名
}
