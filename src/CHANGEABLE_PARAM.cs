/// <summary>
/// AI の変数（ChrAI の 0～59 番）のうち、プログラムが読み書きする番号
/// StateDefine.Constants の VARIABLE_TYPE_*（51～55）と同じ並び
/// </summary>
public enum CHANGEABLE_PARAM
{
	TARGET_RECOVERY_SITUATION_STATUS	= StateDefine.Constants.VARIABLE_TYPE_HP_RECOVERY_RATE,	// 51 回復の判定対象
	SKILL_SETTING_INDEX					= StateDefine.Constants.VARIABLE_TYPE_EVAL_SKILL,		// 54 評価中のスキルの番号（StateAction_SkillIndexSetting が 0 に戻す）
	COUNT_TYPE_THINK_ELAPSED			= 56,													// 思考してからの経過カウント
}
