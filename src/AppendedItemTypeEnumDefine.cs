/// <summary>
/// AppendedItemTypeEnumのクラスバージョン
/// 途中でEnumが変更されるといけないので、置いときます
/// </summary>
public class AppendedItemTypeEnumDefine
{
	public int version = 1;
}
