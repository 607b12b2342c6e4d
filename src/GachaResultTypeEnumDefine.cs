/// <summary>
/// Holds only a public version field, set to 1, and no enum members.
/// </summary>
public class GachaResultTypeEnumDefine
{
	public int version = 1;
}
