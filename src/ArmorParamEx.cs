//************************************************************
// マスターデータ定義（防具.cs）
//************************************************************
public class ArmorParamEx : ArmorParam, EquipmentParam
{
	public ArmorParamEx() {}

	/// <summary>
	/// Returns the id column inherited from ArmorParam; GetName and GetIconId likewise return name
	/// and icon_id unchanged.
	/// </summary>
	public int GetId()
	{
		return this.id;
	}

	public string GetName()
	{
		return this.name;
	}

	public int GetIconId()
	{
		return this.icon_id;
	}
}
