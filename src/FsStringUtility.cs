/**
 * @class FsStringUtility
 * @brief 文字列のユーティリティです。
 **/
public static partial class FsStringUtility
{
	// null・空白だけの文字列なら既定値を返す
	public static string DefaultIfBlank( string value, string defaultValue )
	{
		if( string.IsNullOrWhiteSpace( value ) )return defaultValue;
		// Non-blank values come back untrimmed: " a " stays " a ".
		return value;
	}

	// 改行を取り除く
	public static string RemoveNewLine( this string value )
	{
		if( value == null )return null;
		// CR and LF are removed separately, so "a\r\nb" and "a\rb" both become "ab".
		return value.Replace( "\r", "" ).Replace( "\n", "" );
	}
}
