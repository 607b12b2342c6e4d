/*
 * Formats integers for display with invariant-culture comma grouping, and converts loosely typed
 * values, such as those from parsed JSON, to long, int or bool. Every display helper goes through
 * AddComma and then adds a sign, a "-" for zero, a "99,999+" cap or zero padding. ToLongOrZero
 * tries boxed numeric types first, then integer text, then floating-point text, and falls back to
 * 0. ToIntOrZero and ToBool build on it.
 */
using System;
using System.Globalization;

/**
 * @class NumberUtility
 * @brief 数値の表示用の整形と、サーバーから受けた値(object)の数値への変換です。
 **/
public static class NumberUtility
{
	// 表示できる最大桁数(5桁)
	private const int FIVE_DIGIT_MAX = 99999;

	//--------------------------------------------------------------------------
	/**
	 * @brief   3桁ごとにカンマを入れる 1234567 → "1,234,567"
	 */
	//--------------------------------------------------------------------------
	public static string AddComma( long value )
	{
		// "#,0" groups thousands and always prints at least one digit, so 0 gives "0" and -1234
		// gives "-1,234". The invariant culture keeps the separator a comma on every device
		// locale.
		return value.ToString( "#,0", CultureInfo.InvariantCulture );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   値のないステータス(0)は "-" で表示する
	 */
	//--------------------------------------------------------------------------
	public static string SupplyMinus( int value )
	{
		// Only exact zero becomes "-". Negative values are still formatted, so -5 gives "-5".
		if( value == 0 )return "-";
		return AddComma( value );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   符号を付けて表示する 5 → "+5" / -5 → "-5"
	 */
	//--------------------------------------------------------------------------
	public static string FormatOperator( long value )
	{
		// Negative values already carry "-" from the format, so no sign is added. Zero counts as
		// non-negative: 0 gives "+0".
		if( value < 0 )return AddComma( value );
		return "+" + AddComma( value );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   5桁を超える数は "99,999+" に切り詰める
	 */
	//--------------------------------------------------------------------------
	public static string FiveDeigitConvert( int value )
	{
		// 100000 gives "99,999+", while 99999 itself gives "99,999". Smaller values, negatives
		// included, pass through unchanged.
		if( value > FIVE_DIGIT_MAX )return AddComma( FIVE_DIGIT_MAX ) + "+";
		return AddComma( value );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   桁数に満たない分を0で埋める PadZero(12, 7) → "0000012"
	 */
	//--------------------------------------------------------------------------
	public static string PadZero( int value, int length )
	{
		// PadLeft only adds characters and never truncates, so PadZero(1234567, 3) returns
		// "1234567".
		return value.ToString( CultureInfo.InvariantCulture ).PadLeft( length, '0' );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   JSONの値(文字列・数値・null)をintにする。変換できなければ0
	 */
	//--------------------------------------------------------------------------
	public static int ToIntOrZero( this object value )
	{
		// Follows the same rules as ToLongOrZero, so null or unparsable input gives 0.
		return (int)ToLongOrZero( value );
	}

	/// <summary>
	/// Checks run in this order: null, boxed long, int, bool as 1/0, floating-point types
	/// truncated, then the text parsed as an integer, then as a float. Anything left gives 0.
	/// Example: "12.7" fails the integer parse and becomes 12 through the double parse.
	/// </summary>
	public static long ToLongOrZero( this object value )
	{
		if( value == null )return 0;
		if( value is long )return (long)value;
		if( value is int )return (int)value;
		if( value is bool )return ( (bool)value ) ? 1 : 0;
		if( value is double || value is float || value is decimal )
		{
			// The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
			return (long)Convert.ToDouble( value, CultureInfo.InvariantCulture );
		}

		long result;
		// NumberStyles.Integer allows surrounding whitespace and a leading sign but no thousands
		// separator. So "1,000" fails here and in the float parse, and ends up as 0.
		if( long.TryParse( value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result ) )
		{
			return result;
		}
		double d;
		// Catches decimal and exponent text, for example "1e3" gives 1000.
		if( double.TryParse( value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d ) )
		{
			return (long)d;
		}
		return 0;
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   JSONの値をboolにする。true / "true" / 0以外の数値 が真
	 */
	//--------------------------------------------------------------------------
	public static bool ToBool( object value )
	{
		if( value == null )return false;
		if( value is bool )return (bool)value;

		bool result;
		// bool.TryParse ignores case, so "True" also works. Other text falls to the numeric rules,
		// where "1" gives true and "abc" gives 0, which is false.
		if( bool.TryParse( value.ToString(), out result ) )
		{
			return result;
		}
		return ToLongOrZero( value ) != 0;
	}
}
