/*
 * Reads custom attributes on individual enum members through reflection and offers small
 * comparison helpers. Every attribute getter calls _GetAttribute, which gives null when the member
 * lacks the attribute. The getters turn that null into null or a default Color. Match returns a
 * Matcher that keeps the result of the first equal Pattern and hands it out from Default.
 */
using UnityEngine;
using System;
using System.Reflection;

/**
 * @class EnumExtensions
 * @brief 列挙子に付けたEnumMeta(DeadStoryName, AppearanceStoryName)属性の読み出しと、列挙子の比較です。
 **/
public static partial class EnumExtensions
{
	public static string GetVariable( this Enum self )
	{
		var meta = _GetAttribute<EnumMeta>( self );
		return ( meta != null ) ? meta.variable : null;
	}

	public static string GetVariable2( this Enum self )
	{
		var meta = _GetAttribute<EnumMeta>( self );
		return ( meta != null ) ? meta.variable2 : null;
	}

	public static Color GetColor( this Enum self )
	{
		var meta = _GetAttribute<EnumMeta>( self );
		return ( meta != null ) ? meta.color : default(Color);
	}

	public static string GetDeadStoryName( this Enum self )
	{
		var attr = _GetAttribute<DeadStoryName>( self );
		return ( attr != null ) ? attr.name : null;
	}

	public static string GetAppearanceStoryName( this Enum self )
	{
		var attr = _GetAttribute<AppearanceStoryName>( self );
		return ( attr != null ) ? attr.name : null;
	}

	// いずれかの値に一致するか
	public static bool In( this Enum self, params Enum[] values )
	{
		foreach( var value in values )
		{
			// Equals on enums compares type as well as value, so a member of another enum type
			// with the same number does not match.
			if( self.Equals( value ) )return true;
		}
		return false;
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   値による振り分け
	 *          type.Match<int>().Pattern( A, 1 ).Pattern( B, 2 ).Default( 0 )
	 *          最初に一致したPatternの値、どれにも一致しなければDefaultの値になる
	 */
	//--------------------------------------------------------------------------
	public static Matcher<TResult> Match<TResult>( this Enum self )
	{
		return new Matcher<TResult>( self );
	}

	public class Matcher<TResult>
	{
		private Enum m_value;
		private bool m_isMatched = false;
		private TResult m_result;

		public Matcher( Enum value )
		{
			m_value = value;
		}

		public Matcher<TResult> Pattern( Enum pattern, TResult result )
		{
			// Once matched, later patterns are ignored even when equal, so the earliest Pattern in
			// the chain wins.
			if( !m_isMatched && m_value.Equals( pattern ) )
			{
				m_isMatched = true;
				m_result = result;
			}
			return this;
		}

		public TResult Default( TResult result )
		{
			return m_isMatched ? m_result : result;
		}
	}

	internal static T _GetAttribute<T>( Enum value ) where T : System.Attribute
	{
		// ToString gives the member name. A value without a single named member, such as an
		// unnamed number or combined flags, finds no field and returns null.
		FieldInfo field = value.GetType().GetField( value.ToString() );
		if( field == null )return null;
		return (T)System.Attribute.GetCustomAttribute( field, typeof(T) );
	}
}
