/// <summary>お知らせカテゴリ定義</summary>
public class NoticeCategoryEnumDefine
{
	/// <summary>バージョン</summary>
	public int version = 1;
}
