/// <summary>ショップカテゴリ情報</summary>
public class ShopCategoryEnumDefine
{
	/// <summary>バージョン</summary>
	public int version = 1;
}
