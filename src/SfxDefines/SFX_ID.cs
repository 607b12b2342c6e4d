namespace SfxDefines
{
	/// <summary>
	/// コードから指定する SFX の ID（SFX テーブルの ID）
	/// </summary>
	static class SFX_ID
	{
		public const int ID_NONE = 0;						// 無し（テーブルの sfx_id が 0 のもの）
		public const int FSID_SFX_VORTEX_START = 37200;		// タロットの渦の開始（仮の値：SFX テーブルの ID に合わせること）
	}
}
