/// <summary>
/// 装備アイテムパラメタ情報
/// </summary>
public interface EquipmentParam
{
    /// <summary>
    /// Implementers expose the id, display name and icon id of an equipment item.
    /// </summary>
    int GetId();
    string GetName();

    int GetIconId();
}
