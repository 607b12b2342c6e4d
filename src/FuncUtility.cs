/*
 * Only a null Func<T> is guarded; exceptions from the func itself still propagate.
 */
using System;

/**
 * @class FuncUtility
 * @brief nullでもよいFuncの呼び出しです。nullなら既定値を返します。
 **/
public static class FuncUtility
{
	public static T Call<T>( Func<T> func )
	{
		if( func == null )return default(T);
		return func();
	}
}
