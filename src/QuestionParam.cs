/*
 * Holds one question row with its display order and a reward given as type, id and count.
 */
using UnityEngine;
using P31RestKit;

public class QuestionParamDefine
{
	public int version = 1;
}

public class QuestionParam 
{
	public const string TABLE_NAME = "question";
	
	public int number;
	public int id;
	public string title;
	public int question_order;
	public int reward_type;
	public int reward_id;
	public int reward_count;
}
