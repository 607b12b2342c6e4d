namespace StateDefine
{
	/// <summary>
	/// フローの条件の扱い（ステートデータの change、0 は条件のまま）
	/// </summary>
	public enum FLOW_CHANGE_STATE
	{
		NEGATION_CONDITION		= 1,	// 条件を否定する
	}
}
