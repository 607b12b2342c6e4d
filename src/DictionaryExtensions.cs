/*
 * Dictionary lookups that fall back to a default instead of throwing. GetOrDefaultAdd also stores
 * that default, so later reads return the same value.
 */
using System;
using System.Collections.Generic;

/**
 * @class DictionaryExtensions
 * @brief キーがなくても例外にならないDictionaryの読み出しです。
 **/
public static class DictionaryExtensions
{
	// キーがなければ既定値(参照型ならnull)
	public static TValue Get<TKey, TValue>( this IDictionary<TKey, TValue> self, TKey key )
	{
		return self.GetOrDefault( key, default(TValue) );
	}

	public static TValue GetOrDefault<TKey, TValue>( this IDictionary<TKey, TValue> self, TKey key, TValue defaultValue )
	{
		TValue value;
		// A null dictionary or a null key gives the default rather than the exception that
		// TryGetValue throws on a null key.
		if( self != null && key != null && self.TryGetValue( key, out value ) )
		{
			return value;
		}
		return defaultValue;
	}

	// キーがなければ既定値を登録して返す
	public static TValue GetOrDefaultAdd<TKey, TValue>( this IDictionary<TKey, TValue> self, TKey key, TValue defaultValue )
	{
		TValue value;
		if( self.TryGetValue( key, out value ) )
		{
			return value;
		}
		self.Add( key, defaultValue );
		return defaultValue;
	}
}
