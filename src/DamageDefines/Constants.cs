using UnityEngine;

namespace DamageDefines
{
	/// <summary>
	/// 定数.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// 矢印ダンジョン移動コリジョン衝突時のダメージID
		/// </summary>
		public const int					PUSH_COLLISION_BY_ARROW_PANEL_DAMAGE_ID			= 1500;

		/// <summary>
		/// ノックバックダンジョン移動コリジョン衝突時のダメージID.
		/// キャラがバトルに移る時にノックバックをかけるために追加.
		/// </summary>
		public const int					PUSH_COLLISION_BY_KNOCKBACK_DAMAGE_ID			= 1501;

		/// <summary>
		/// 小爆弾ダメージID.
		/// </summary>
		public const int					SMALL_BOM_DAMAGE_ID								= 9000000;
		
		/// <summary>
		/// 中爆弾ダメージID.
		/// </summary>
		public const int					MIDDLE_BOM_DAMAGE_ID							= 9001000;
		
		/// <summary>
		/// 大爆弾ダメージID.
		/// </summary>
		public const int					BIG_BOM_DAMAGE_ID								= 9002000;
		
		/// <summary>
		/// HUDフォントサイズ.
		/// </summary>
		public const int					DAMAGE_HUD_FONT_SIZE							= 80;
		
		/// <summary>
		/// HUD生存時間.
		/// </summary>
		public const float					DAMAGE_HUD_DEAD_TIME							= 2.0f;
		
		/// <summary>
		/// 挑発スキルの回数.
		/// </summary>
		public const int					SKILL_PROVOKE_COUNT								= 1;
		
		/// <summary>
		/// 回復HUDカラー.
		/// </summary>
		public static readonly	Color		HUD_COLOR_RECOVARY								= Color.green;
		
		/// <summary>
		/// 通常ダメージHUDカラー.
		/// </summary>
		public static readonly	Color		HUD_COLOR_NORMAL_DAMAGE							= new Color( 1.00f, 0.45f, 0.20f );
		
		/// <summary>
		/// クリティカルダメージHUDカラー.
		/// </summary>
		public static readonly	Color		HUD_COLOR_CRITICAL_DAMAGE						= new Color( 1.00f, 0.45f, 0.05f );
	}
}
