/*
 * Reads loosely formatted date strings with one regex and writes their numbers into the tokens of
 * a format string. Also builds local-time timestamps for the last second of the 15th and of the
 * last day of the current month.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

/**
 * @class DateUtility
 * @brief サーバーの日時文字列("yyyy-MM-dd HH:mm:ss")の表示用整形と、月の区切りの日時です。
 **/
public static class DateUtility
{
	/// <summary>
	/// Groups 1–3 are year, month and day, separated by any single non-digit. Then come an optional
	/// hour and minute, and an optional second inside that.
	/// </summary>
	private static readonly Regex m_dateRegex = new Regex( @"^\s*(\d+)\D(\d+)\D(\d+)(?:\D+(\d+)\D(\d+)(?:\D(\d+))?)?" );

	//--------------------------------------------------------------------------
	/**
	 * @brief   日時文字列を書式(yyyy, MM, dd, HH, mm, ss)に入れ直す
	 *          "0000-00-00 00:00:00" のような未設定の日時もそのまま数字を入れる
	 * @return  日時として読めない文字列は空文字
	 */
	//--------------------------------------------------------------------------
	public static string Format( string format, string date )
	{
		if( string.IsNullOrEmpty( date ) )return string.Empty;

		Match match = m_dateRegex.Match( date );
		if( !match.Success )return string.Empty;

		string result = format;
		// Tokens are case-sensitive, so "MM" is month and "mm" is minute. Missing time groups
		// become "0" and pad to "00". Example: a date with no time part and the format "HH:mm"
		// gives "00:00". Values longer than the pad width are not cut.
		result = result.Replace( "yyyy", _Group( match, 1 ).PadLeft( 4, '0' ) );
		result = result.Replace( "MM", _Group( match, 2 ).PadLeft( 2, '0' ) );
		result = result.Replace( "dd", _Group( match, 3 ).PadLeft( 2, '0' ) );
		result = result.Replace( "HH", _Group( match, 4 ).PadLeft( 2, '0' ) );
		result = result.Replace( "mm", _Group( match, 5 ).PadLeft( 2, '0' ) );
		result = result.Replace( "ss", _Group( match, 6 ).PadLeft( 2, '0' ) );
		return result;
	}

	// 今月の15日の終わり
	public static DateTime GetHalfOfMonth()
	{
		DateTime now = DateTime.Now;
		return new DateTime( now.Year, now.Month, 15, 23, 59, 59 );
	}

	// 今月の末日の終わり
	public static DateTime GetEndOfMonth()
	{
		DateTime now = DateTime.Now;
		return new DateTime( now.Year, now.Month, DateTime.DaysInMonth( now.Year, now.Month ), 23, 59, 59 );
	}

	private static string _Group( Match match, int index )
	{
		var group = match.Groups[index];
		return group.Success ? group.Value : "0";
	}
}
