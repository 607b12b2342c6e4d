/*
 * Text setters for UILabel that do nothing on a null label; strings beginning with the message-ID
 * prefix are replaced by their message from the game's parameter manager before being shown.
 */
using UnityEngine;

/**
 * @class UILabelExtensions
 * @brief UILabelの拡張メソッドです。ラベルがnullなら何もしません。
 **/
public static class UILabelExtensions
{
	// この接頭辞で始まる文字列はメッセージIDとして翻訳する(EnumExtensions.GetTextと同じ)
	private const string MESSAGE_ID_PREFIX = "IDC_";

	//--------------------------------------------------------------------------
	/**
	 * @brief   テキストを設定する。メッセージID("IDC_...")ならメッセージに置き換える
	 */
	//--------------------------------------------------------------------------
	public static void SetText( this UILabel self, string text )
	{
		if( self == null )return;

		// A null text skips the lookup and is assigned as null.
		if( text != null && text.StartsWith( MESSAGE_ID_PREFIX ) )
		{
			text = GameManager.GetInstance().GetParamManager().GetMessage( text );
		}
		self.text = text;
	}

	public static void SetText( this UILabel self, int value )
	{
		if( self == null )return;
		self.text = value.ToString();
	}
}
