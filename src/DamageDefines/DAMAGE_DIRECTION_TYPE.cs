namespace DamageDefines
{
	/// <summary>
	/// ダメージ位置のオフセットの向き（DamageParam.direction_type）
	/// </summary>
	public enum DAMAGE_DIRECTION_TYPE
	{
		DAMAGE_DIRECTION_TYPE_ABSOLUTE		= 0,	// マップの向きのまま
		DAMAGE_DIRECTION_TYPE_RELATIVE		= 1,	// キャラクターの向きに合わせて回す
	}
}
