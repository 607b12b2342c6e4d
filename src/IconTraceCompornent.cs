/*
 * Keeps a target transform in step with a scroll view's vertical scrolling. Create instantiates
 * the icon list prefab and binds its component to the "LeftButtons" UIScrollView under the given
 * root. Initialize records a base Y from the panel's clip offset plus the target's local Y. Each
 * LateUpdate then sets the target's Y to that base minus the current clip offset, so the target
 * follows the scroll.
 */
using UnityEngine;

public class IconTraceCompornent : MonoBehaviour
{
	[SerializeField]
	private Transform m_target;

	[SerializeField]
	private GameObject m_battleButton;

	private UIScrollView m_scrollView;
	private bool m_initialized = false;

	private float m_baseY;
	private Vector3 m_move = Vector3.zero;

	public static GameObject Create(GameObject root)
	{
		GameObject obj = ResourceUtility.InstantiatePrefab("Scene/MainMenu/MainIconList");
		if ( obj != null )
		{
			IconTraceCompornent comp = obj.GetComponent<IconTraceCompornent>();
			if ( comp != null )
			{
				Transform leftButtonRoot = root.transform.FindChild("LeftButtons");
				if ( leftButtonRoot != null )
				{
					comp.Initialize(leftButtonRoot.GetComponent<UIScrollView>());
				}
			}
		}

		return obj;
	}
	
	void LateUpdate ()
	{
		_OnUpdate();
	}

	public void Initialize(UIScrollView view)
	{
		if ( m_initialized ) { return; }

		if ( view == null || m_target == null || view.panel == null ) { return; }
		
		m_scrollView = view;
		// Example: clipOffset.y 10 and target y 50 give a base of 60; when clipOffset.y later
		// reaches 30, _OnUpdate places the target at y 30. X and Z stay as captured here.
		m_baseY = m_scrollView.panel.clipOffset.y + m_target.localPosition.y;
		m_move = m_target.localPosition;

		m_initialized = true;
	}

	public void SetActiveMultiBattleLock(bool active)
	{
		m_battleButton.SetActive(active);
	}

	private void _OnUpdate()
	{
		// Initialize may have returned early on a null view, panel or target, and then the target
		// is never moved.
		if ( m_initialized == false ) { return; }

		m_move.y = m_baseY - m_scrollView.panel.clipOffset.y;
		m_target.localPosition = m_move;
	}
}
