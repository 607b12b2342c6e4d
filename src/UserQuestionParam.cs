/*
 * Holds one user_question row storing which answer ID a user gave within a survey question group,
 * with string timestamps.
 */
using UnityEngine;

public class UserQuestionParamDefine
{
	public int version = 1;
}

/** user_questionテーブルクラス **/
public class UserQuestionParam {

	public  const string TABLE_NAME = "user_question";

	// レコードの管理番号 
	public int number;

	// ID 
	public int id;

	// ユーザーID 
	public int user_id;

	// アンケート設問グループID 
	public int question_group_id;

	// アンケート設問回答ID 
	public int question_answer_id;

	// 登録日時 
	public string create_at;

	// 更新日時 
	public string update_at;

}
