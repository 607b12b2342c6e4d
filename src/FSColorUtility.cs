/*
 * Turns hex color codes into a Unity Color by parsing two-digit byte pairs. Also scales RGB while
 * keeping alpha.
 */
using UnityEngine;
using System;
using System.Globalization;

/**
 * @class FSColorUtility
 * @brief カラーコード("#RRGGBB" / "#RRGGBBAA"、#は省略可)からColorを作ります。
 **/
public static class FSColorUtility
{
	public static Color ToColor( this string code )
	{
		string hex = code.TrimStart( '#' );

		byte r = _ParseByte( hex, 0 );
		byte g = _ParseByte( hex, 2 );
		byte b = _ParseByte( hex, 4 );
		// Six digits give alpha 255. A code shorter than six digits makes Substring throw.
		// Example: "#FF8000" gives r 1, g about 0.502, b 0 and a 1.
		byte a = ( hex.Length >= 8 ) ? _ParseByte( hex, 6 ) : (byte)255;

		return new Color( r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f );
	}

	// RGBに倍率をかける(アルファはそのまま)
	public static Color MultiplyRGB( Color color, float value )
	{
		return new Color( color.r * value, color.g * value, color.b * value, color.a );
	}

	private static byte _ParseByte( string hex, int index )
	{
		return byte.Parse( hex.Substring( index, 2 ), NumberStyles.HexNumber, CultureInfo.InvariantCulture );
	}
}
