/*
 * Public holder for a message label and the UITable named checkGroup.
 */
using UnityEngine;

public class EnqueteDetailCheckItem : BaseMonoBehaviour
{
	public UILabel lblMessage;

	public UITable checkGroup;
}
