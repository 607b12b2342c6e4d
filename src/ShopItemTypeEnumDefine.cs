/// <summary>商品アイテム種別情報</summary>
public class ShopItemTypeEnumDefine
{
	/// <summary>バージョン</summary>
	public int version = 1;
}
