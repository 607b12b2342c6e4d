/*
 * List<T> helpers where a null list reads as empty and GetFirst returns default(T). RemoveWhere
 * forwards to RemoveAll and still needs a non-null list.
 */
using System;
using System.Collections.Generic;

/**
 * @class ListExtensions
 * @brief Listの拡張メソッドです。
 **/
public static class ListExtensions
{
	// 先頭の要素。空(またはnull)なら既定値
	public static T GetFirst<T>( this List<T> self )
	{
		if( self == null || self.Count == 0 )return default(T);
		return self[0];
	}

	public static bool IsEmpty<T>( this List<T> self )
	{
		return self == null || self.Count == 0;
	}

	public static bool IsNotEmpty<T>( this List<T> self )
	{
		return !self.IsEmpty();
	}

	public static void RemoveWhere<T>( this List<T> self, Predicate<T> match )
	{
		self.RemoveAll( match );
	}
}
