using LanguageOptionDefine;

namespace LanguageOptionDefine
{
	/// <summary>
	/// MAX is a count sentinel placed after the real languages, so new languages must be added
	/// before it.
	/// </summary>
	public enum LANGUAGE_TYPE
	{
		// なし
		NONE = 0,

		// 日本語
		JAPANESE,

		// 英語
		ENGLISH,

		// 中国語
		CHINESE,

		// 最大
		MAX,
	}
}
