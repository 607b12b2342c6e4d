using UnityEngine;

/**
 * @class UILabelExtensions
 * @brief UILabelの拡張メソッドです。ラベルがnullなら何もしません。
 **/
public static class UILabelExtensions
{
	public static void SetText( this UILabel self, string text )
	{
		if( self == null )return;
		self.text = text;
	}

	public static void SetText( this UILabel self, int value )
	{
		self.SetText( value.ToString() );
	}
}
