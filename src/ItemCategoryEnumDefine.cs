/// <summary>
/// A class with one public instance field, version, set to 1.
/// </summary>
public class ItemCategoryEnumDefine
{
    public int version = 1;
}
