/// <summary>
/// Apart from the static list, this class holds only a version field.
/// </summary>
public class EnemyEnumDefine
{
	public int version = 1;
	
	/// <summary>
	/// 突然現れる敵IDリスト.
	/// </summary>
	public static readonly int[] SURPRISE_ENEMY_IDS =
	{
		600,	// きのこ
		400,	// まろ
		100,	// ジュエルマスター
		300,	// ヌメウルフ
		500,	// コボルト
	};
}
