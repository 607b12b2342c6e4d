/*
 * Holds one message row, keyed by the string message_id, with no version class.
 */
using UnityEngine;
using P31RestKit;

public class MessageParam
{
	public const string TABLE_NAME = "message";
	
	public string message_id;
	public string message_text;
}
