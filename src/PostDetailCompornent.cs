/*
 * A post detail popup whose buttons both destroy it; the receive button also instantiates the post
 * receive window prefab.
 */
using UnityEngine;

public class PostDetailCompornent : MonoBehaviour
{
	public void Initialize ()
	{
		this._InitDisplay ();
	}

	private void _InitDisplay()
	{
	}



	public void	OnClickClose()
	{
		NGUITools.Destroy(this.gameObject);
	}

	public void	OnClickReceive()
	{
		NGUITools.Destroy(this.gameObject);

		// 受け取り窓口
		ResourceUtility.InstantiatePrefab("Scene/Post/PostReceiveWindow");
	}
}
