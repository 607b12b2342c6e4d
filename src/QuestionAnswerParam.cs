/*
 * Holds one answer row, linked to its question group by question_group_id and ordered by
 * question_answer_order.
 */
using UnityEngine;
using P31RestKit;

public class QuestionAnswerParamDefine
{
	public int version = 1;
}

public class QuestionAnswerParam
{
	public const string TABLE_NAME = "question_answer";
	
	public int number;
	public int id;
	public int question_group_id;
	public string answer;
	public int question_answer_order;	
}
