/*
 * Public holder for a message label, a content object and an integer id.
 */
using UnityEngine;

public class EnqueteDetailPullItem : BaseMonoBehaviour
{
	public UILabel lblMessage;

	public GameObject content;

	public int id;
}
