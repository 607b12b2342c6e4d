/// <summary>
/// スキルとアイテムのアクションに共通のパラメータ（ダメージ範囲の計算用）
/// </summary>
public class ActionParamBase
{
	/// <summary>
	/// Each field is copied as it is from whichever param is given; no range is checked here.
	/// </summary>
	public int damage_group_id;		// ダメージグループＩＤ
	public int bullet_id;			// 弾ＩＤ
	public int target_type;			// 効果対象タイプ
	public int length;				// 射程距離

	/// <summary>
	/// Returns null for a null param, otherwise a new instance, so changing the result never
	/// touches the source param's fields.
	/// </summary>
	public static ActionParamBase Generate(ActionSkillParam param)
	{
		if (param == null)
		{
			return null;
		}
		return _Generate(param.damage_group_id, param.bullet_id, param.target_type, param.length);
	}

	public static ActionParamBase Generate(ItemActionParam param)
	{
		if (param == null)
		{
			return null;
		}
		return _Generate(param.damage_group_id, param.bullet_id, param.target_type, param.length);
	}

	private static ActionParamBase _Generate(int damage_group_id, int bullet_id, int target_type, int length)
	{
		ActionParamBase ret = new ActionParamBase();
		ret.damage_group_id = damage_group_id;
		ret.bullet_id = bullet_id;
		ret.target_type = target_type;
		ret.length = length;
		return ret;
	}
}
