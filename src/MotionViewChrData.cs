using UnityEngine;

/// <summary>
/// モーションビューアー表示するキャラ準備情報
/// </summary>
public class MotionViewChrData
{
	/// <summary>
	/// Handle assigned once the character is generated; unset until then.
	/// </summary>
	public int								chrHandle				{ get; set; }			// 生成されたキャラクターハンドル
	public CharacterDefine.PLAYER_TYPE		playerType				{ get; set; }			// プレイヤータイプ
	public CharacterDefine.HERO_TYPE		heroType				{ get; set; }			// ヒーロータイプ
	public int								heroIndex				{ get; set; }			// ヒーロー番号
	public int								enemyIndex				{ get; set; }			// モンスター番号
	public int								bodyIndex				{ get; set; }			// 胴体番号
	public int								headIndex				{ get; set; }			// 頭番号
	public int								weaponIndex				{ get; set; }			// 武器番号
	/// <summary>
	/// Start coordinates are integers, so the character sits on whole grid positions.
	/// </summary>
	public int								x						{ get; set; }			// 座標X
	public int								y						{ get; set; }			// 座標y
	public Quaternion						dir						{ get; set; }			// 向き

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public MotionViewChrData()
	{
	}
}
