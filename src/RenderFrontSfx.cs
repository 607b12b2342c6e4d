/*
 * At Start, sets each direct child's material render queue to rQueue, 4000 by default; the
 * object's own renderer and deeper descendants keep theirs.
 */
using UnityEngine;

public class RenderFrontSfx : MonoBehaviour
{
	[SerializeField]
	private int rQueue = 4000;

	void Start()
	{
		Transform transform = this.transform;
		for (int ii = 0; ii < transform.childCount; ii++)
		{
			GameObject childObject = transform.GetChild(ii).gameObject;
			if (childObject == null)
			{
				continue;
			}
			Renderer r = childObject.GetComponent<Renderer>();
			if (r == null || r.material == null)
			{
				continue;
			}
			r.material.renderQueue = rQueue;
		}
	}
}
