/// <summary>メッセージ種別定義</summary>
public class MessageTypeEnumDefine
{
	/// <summary>バージョン</summary>
	public int version = 1;
}
