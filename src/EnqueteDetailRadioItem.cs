/*
 * Public holder for a message label and the UITable named radioGroup.
 */
using UnityEngine;

public class EnqueteDetailRadioItem : BaseMonoBehaviour
{
	public UILabel lblMessage;

	public UITable radioGroup;
}
