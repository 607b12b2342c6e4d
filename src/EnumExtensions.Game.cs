/*
 * Returns an enum member's EnumMeta text, translated through the parameter manager's message table
 * when it starts with IDC_. Also casts player types to integers.
 */
using System;

/**
 * @class EnumExtensions
 * @brief 列挙子の拡張メソッドのうち、ゲームのクラスを使うもの(表示用テキストの翻訳、プレイヤー番号)です。
 **/
public static partial class EnumExtensions
{
	// EnumMetaのテキストがこの接頭辞で始まるときはメッセージIDとして翻訳する
	private const string MESSAGE_ID_PREFIX = "IDC_";

	//--------------------------------------------------------------------------
	/**
	 * @brief   表示用テキスト。メッセージID("IDC_...")ならメッセージに置き換える
	 */
	//--------------------------------------------------------------------------
	public static string GetText( this Enum self )
	{
		var meta = _GetAttribute<EnumMeta>( self );
		if( meta == null )return null;

		string text = meta.Text;
		if( text != null && text.StartsWith( MESSAGE_ID_PREFIX ) )
		{
			// The whole text, prefix included, is passed as the message ID.
			return GameManager.GetInstance().GetParamManager().GetMessage( text );
		}
		return text;
	}

	// プレイヤー番号(1P〜4P)
	public static int ToPlayerIndex( this CharacterDefine.PLAYER_TYPE self )
	{
		return (int)self;
	}
}
