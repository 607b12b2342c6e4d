/*
 * Background music file names, one string constant per scene or event; being const, each value is
 * compiled into the code that uses it.
 */
namespace BgmDefine
{
	internal static class Constants
	{
		/// <summary>
		/// The names run from bgm_m01 to bgm_m16 with no gaps or repeats, so a new track can take
		/// bgm_m17 without clashing.
		/// </summary>
		public const string BGM_ID_MAIN_MENU				= "bgm_m01.wav";	// メインメニュー

		public const string BGM_ID_BATTLE_DUNGEON_SELECT	= "bgm_m02.wav";	// バトル/ダンジョン選択
		public const string BGM_ID_DUNGEON					= "bgm_m03.wav";	// ダンジョン
		public const string BGM_ID_BATTLE					= "bgm_m04.wav";	// バトル
		public const string BGM_ID_BATTLE_RESULT			= "bgm_m05.wav";	// バトルリザルト


		public const string BGM_ID_MIDDLE_BOSS				= "bgm_m06.wav";	// ミドルボス
		public const string BGM_ID_BOSS						= "bgm_m07.wav";	// ボス
		public const string BGM_ID_LAST_BOSS				= "bgm_m08.wav";	// ラストボス

		public const string BGM_ID_SP_DUNGEON_1				= "bgm_m09.wav";	// ガチャ演出・コンベアダンジョン Short
		public const string BGM_ID_SP_DUNGEON_2				= "bgm_m10.wav";	// ガチャ演出・コンベアダンジョン Full
		public const string BGM_ID_SP_DUNGEON_3				= "bgm_m11.wav";	// ガチャ演出・コインダンジョン

		public const string BGM_ID_TITLE					= "bgm_m12.wav";	// タイトル

		public const string BGM_ID_FANFARE_FULL				= "bgm_m13.wav";	// ファンファーレ・スライム　Full
		public const string BGM_ID_LAST_STORY				= "bgm_m14.wav";	// 最後に装置は動く Full
		public const string BGM_ID_ILLUMINA_FULL			= "bgm_m15.wav";	// イルミナ出現
		public const string BGM_ID_GACHA					= "bgm_m16.wav";	// ガチャ
	}
}
