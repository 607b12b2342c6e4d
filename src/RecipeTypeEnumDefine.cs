/// <summary>レシピ種別情報</summary>
public class RecipeTypeEnumDefine
{
	/// <summary>バージョン</summary>
	public int version = 1;
}
