/*
 * Holds one question group row, linked to a question by question_id and ordered by
 * question_group_order.
 */
using UnityEngine;
using P31RestKit;

public class QuestionGroupParamDefine
{
	public int version = 1;
}

public class QuestionGroupParam
{
	public const string TABLE_NAME = "question_group";
	
	public int number;
	public int id;
	public int question_id;
	public string question;
	public int answer_type;
	public int question_group_order;
}
