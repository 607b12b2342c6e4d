namespace WeaponDefine
{
	/// <summary>
	/// 武器の特殊効果の枠（WeaponData.GetSpEffectId の番号）
	/// </summary>
	static class SP_EFFECT_SLOT_ID
	{
		public const int SLOT_ID_1 = 0;		// 枠１
		public const int SLOT_ID_2 = 1;		// 枠２
	}
}
