/// <summary>商品アイテム価格種別情報</summary>
public class ShopPriceTypeEnumDefine
{
	/// <summary>バージョン</summary>
	public int version = 1;
}
