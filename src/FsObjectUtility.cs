/*
 * Deep-copies an object graph by reflection, using a reference-identity dictionary shared across
 * all recursive calls so that shared or cyclic references map to one copy. Primitives, enums,
 * strings, decimals and engine objects are returned as they are. Arrays are cloned and then each
 * element is copied. Other types get a new instance that is filled field by field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

/**
 * @class FsObjectUtility
 * @brief [Serializable]なオブジェクトを丸ごと複製します。
 *        参照先のオブジェクトも複製しますが、エンジンのオブジェクト(UnityEngine.Object)は複製せず同じものを指します。
 *        [NonSerialized]のフィールドは複製しません(既定値のまま)。
 **/
public static class FsObjectUtility
{
	public static object DeepCopy( object source )
	{
		return _Copy( source, new Dictionary<object, object>( ReferenceEqualityComparer.Instance ) );
	}

	private static object _Copy( object source, Dictionary<object, object> copied )
	{
		if( source == null )return null;

		Type type = source.GetType();
		if( type.IsPrimitive || type.IsEnum || source is string || source is decimal || source is UnityEngine.Object )
		{
			return source;
		}

		object done;
		if( copied.TryGetValue( source, out done ) )return done;

		if( type.IsArray )
		{
			var array = (Array)source;
			var copy = (Array)array.Clone();
			copied[source] = copy;
			int[] index = new int[array.Rank];
			_CopyArray( array, copy, 0, index, copied );
			return copy;
		}

		// No constructor runs, so skipped [NonSerialized] fields end up zero or null, not at their
		// initializer values.
		object result = RuntimeHelpers.GetUninitializedObject( type );
		if( !type.IsValueType )
		{
			// The copy is recorded before its fields are copied, so a cycle back to source finds
			// it. Value types are not recorded because GetValue boxes them afresh each time.
			copied[source] = result;
		}
		for( Type t = type; t != null; t = t.BaseType )
		{
			var fields = t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			foreach( var field in fields )
			{
				if( field.IsNotSerialized )continue;
				field.SetValue( result, _Copy( field.GetValue( source ), copied ) );
			}
		}
		return result;
	}

	private static void _CopyArray( Array source, Array copy, int dimension, int[] index, Dictionary<object, object> copied )
	{
		int length = source.GetLength( dimension );
		for( int i = 0; i < length; i++ )
		{
			index[dimension] = i;
			if( dimension + 1 < source.Rank )
			{
				_CopyArray( source, copy, dimension + 1, index, copied );
			}
			else
			{
				copy.SetValue( _Copy( source.GetValue( index ), copied ), index );
			}
		}
	}
}
