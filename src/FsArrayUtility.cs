/*
 * Null-aware comparisons of int arrays, such as map coordinates, plus membership checks.
 */
using System;

/**
 * @class FsArrayUtility
 * @brief int配列(マップ座標など)の比較です。
 **/
public static class FsArrayUtility
{
	// 要素数と全要素が等しいか
	public static bool IntEquals( int[] a, int[] b )
	{
		// Two nulls are equal, and exactly one null is unequal.
		if( a == null || b == null )return a == b;
		if( a.Length != b.Length )return false;
		for( int i = 0; i < a.Length; i++ )
		{
			if( a[i] != b[i] )return false;
		}
		return true;
	}

	public static bool IntNotEquals( int[] a, int[] b )
	{
		return !IntEquals( a, b );
	}

	public static bool Contains( int[] array, int value )
	{
		// A null array contains nothing, so NotContains is true for it.
		if( array == null )return false;
		return Array.IndexOf( array, value ) >= 0;
	}

	public static bool NotContains( int[] array, int value )
	{
		return !Contains( array, value );
	}
}
