// Stand-in for NGUI (Tasharen's UI plug-in): buttons, progress bars, inputs, grids, tables and scroll views.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
	/// <summary>The children in sibling order, the inactive ones left out when activeOnly: what a grid or a table lays out.</summary>
	protected List<Transform> _GetChildren(bool activeOnly)
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t != null && (!activeOnly || t.gameObject.activeSelf)) list.Add(t);
		}
		return list;
	}
}

/// <summary>
/// Tints the object's widget by state: normal (defaultColor), hover, pressed, disabled.
/// The engine's touch reaches it as the OnHover/OnPress messages.
/// </summary>
public class UIButtonColor : UIWidgetContainer
{
	protected enum State { Normal, Hover, Pressed, Disabled }

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.gray;

	protected Color mDefaultColor;
	protected bool mInitDone = false;
	protected UIWidget mWidget;
	protected State mState = State.Normal;

	/// <summary>The normal color: at first the widget's own color.</summary>
	public Color defaultColor
	{
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			State st = mState;
			mState = State.Disabled;
			SetState(st);
		}
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void OnDisable()
	{
		if (mInitDone) SetState(State.Normal);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		SetState(isOver ? State.Hover : State.Normal);
	}

	// A touch screen has no hover, so letting go returns to normal.
	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		SetState(isPressed ? State.Pressed : State.Normal);
	}

	protected virtual void OnDragOver()
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		SetState(State.Pressed);
	}

	protected virtual void OnDragOut()
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		SetState(State.Normal);
	}

	protected virtual void SetState(State state)
	{
		if (!mInitDone) OnInit();
		if (mState == state) return;
		mState = state;
		if (mWidget == null) return;
		switch (state)
		{
			case State.Hover: mWidget.color = hover; break;
			case State.Pressed: mWidget.color = pressed; break;
			case State.Disabled: mWidget.color = disabledColor; break;
			default: mWidget.color = mDefaultColor; break;
		}
	}
}

/// <summary>
/// A button: a click runs onClick while the button is enabled; each state shows its sprite on the object's UISprite.
/// Enabled means the component is enabled and its collider is on, so touches reach it.
/// </summary>
public class UIButton : UIButtonColor
{
	static UIButton current;

	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	UISprite mSprite;
	string mNormalSprite;

	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
				foreach (UIButton btn in GetComponents<UIButton>()) btn.SetState(value ? State.Normal : State.Disabled);
			}
			else
			{
				enabled = value;
			}
		}
	}

	/// <summary>The sprite shown when nothing touches the button: at first the sprite's own.</summary>
	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			if (mSprite != null && !string.IsNullOrEmpty(mNormalSprite) && mNormalSprite == mSprite.spriteName)
			{
				mNormalSprite = value;
				_SetSprite(value);
			}
			else
			{
				mNormalSprite = value;
				if (mState == State.Normal) _SetSprite(value);
			}
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
	}

	protected virtual void OnEnable()
	{
		if (isEnabled)
		{
			if (mInitDone) OnHover(false);
		}
		else
		{
			SetState(State.Disabled);
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}

	protected override void SetState(State state)
	{
		base.SetState(state);
		if (mSprite == null) return;
		switch (state)
		{
			case State.Pressed: _SetSprite(pressedSprite); break;
			case State.Disabled: _SetSprite(disabledSprite); break;
			default: _SetSprite(mNormalSprite); break;
		}
	}

	void _SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
	}
}

/// <summary>A 0..1 value (a bar's fill, a scroll bar's place); onChange runs when it changes while the bar is active.</summary>
public class UIProgressBar : UIWidgetContainer
{
	static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp(value, 0f, 1f);
			if (mValue == val) return;
			mValue = val;
			if (current == null && NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}
}

public class UISlider : UIProgressBar
{
}

/// <summary>A text field: setting a new value runs onChange; onSubmit holds what runs when the text is sent.</summary>
public class UIInput : MonoBehaviour
{
	static UIInput current;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (current == null && EventDelegate.IsValid(onChange))
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}
}

/// <summary>
/// Lays its active children out in cells from the origin, row by row (Horizontal) or column by column (Vertical),
/// starting a new line after maxPerLine cells (0: one line).
/// </summary>
public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine = 0;
	// Whether GetChildList leaves out the inactive children, as NGUI's; the layout here leaves them out always.
	public bool hideInactive = false;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Kept; there is no spring motion here, so children always move at once.
	public bool animateSmoothly = false;
	public Comparison<Transform> onCustomSort;

	bool mReposition = false;

	/// <summary>Lays the children out again on the next frame.</summary>
	public bool repositionNow
	{
		set { if (value) mReposition = true; }
	}

	/// <summary>The children (the active ones only if hideInactive), in sibling order unless the sorting says otherwise.</summary>
	public List<Transform> GetChildList() => _Sorted(_GetChildren(hideInactive));

	List<Transform> _Sorted(List<Transform> list)
	{
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	/// <summary>The index-th child of GetChildList, or null past its end.</summary>
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return (index < list.Count) ? list[index] : null;
	}

	/// <summary>Puts the transform under the grid and lays the grid out.</summary>
	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
		Reposition();
	}

	public void Reposition()
	{
		_ResetPosition(_Sorted(_GetChildren(true)));
	}

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
	}

	void _ResetPosition(List<Transform> list)
	{
		mReposition = false;
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>
/// Lays its active children out by their widgets' sizes: left to right, a new row after `columns` children (0: one row),
/// rows going down or up, padding around each cell; the pivot says which corner of the whole sits at the origin.
/// </summary>
public class UITable : UIWidgetContainer
{
	public enum Direction { Down, Up }

	public int columns = 0;
	public Direction direction = Direction.Down;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public Vector2 padding = Vector2.zero;

	bool mReposition = false;

	public bool repositionNow
	{
		set { if (value) mReposition = true; }
	}

	public List<Transform> GetChildList()
	{
		return _GetChildren(true);
	}

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void LateUpdate()
	{
		if (mReposition) Reposition();
	}

	public void Reposition()
	{
		mReposition = false;
		List<Transform> children = GetChildList();
		if (children.Count == 0) return;

		// Each child's size (its widgets, scaled), then each column's width and each row's height.
		int cols = columns > 0 ? columns : children.Count;
		int rows = (children.Count + cols - 1) / cols;
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		Vector2[] min = new Vector2[children.Count];
		Vector2[] max = new Vector2[children.Count];
		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			Vector2 mn, mx;
			NGUIMath.WidgetBounds(t, false, out mn, out mx);
			Vector3 s = t.localScale;
			min[i] = new Vector2(mn.x * s.x, mn.y * s.y);
			max[i] = new Vector2(mx.x * s.x, mx.y * s.y);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], max[i].x - min[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], max[i].y - min[i].y);
		}

		float xOffset = 0f, yOffset = 0f;
		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			int c = i % cols;
			int r = i / cols;
			float z = t.localPosition.z;
			float px = xOffset + padding.x - min[i].x;
			// top-aligned in its row, whichever way the rows go
			float py = (direction == Direction.Down) ?
				-yOffset - padding.y - max[i].y :
				yOffset + padding.y - min[i].y + rowHeight[r] - (max[i].y - min[i].y);
			t.localPosition = new Vector3(px, py, z);
			xOffset += colWidth[c] + padding.x * 2f;
			if (c == cols - 1)
			{
				xOffset = 0f;
				yOffset += rowHeight[r] + padding.y * 2f;
			}
		}

		if (pivot == UIWidget.Pivot.TopLeft) return;
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float width = 0f, height = 0f;
		foreach (float w in colWidth) width += w + padding.x * 2f;
		foreach (float h in rowHeight) height += h + padding.y * 2f;
		float fx = Mathf.Lerp(0f, width, po.x);
		float fy = Mathf.Lerp(-height, 0f, po.y);
		foreach (Transform t in children)
		{
			Vector3 pos = t.localPosition;
			t.localPosition = new Vector3(pos.x - fx, pos.y - fy, pos.z);
		}
	}
}

/// <summary>
/// A scrolled view: its object carries the clipping panel. Scrolling moves the object and shifts the panel's
/// clipOffset the other way, so the clipped area stays in place while the content moves.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>Scrolls back to the start (no offset) and puts the scroll bars at their start.</summary>
	public void ResetPosition()
	{
		if (!NGUITools.GetActive(this)) return;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			MoveRelative(new Vector3(co.x, co.y, 0f));
		}
		if (horizontalScrollBar != null) horizontalScrollBar.value = 0f;
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}

	internal void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			panel.clipOffset = new Vector2(co.x - relative.x, co.y - relative.y);
		}
	}
}

public class UIDragScrollView : MonoBehaviour
{
}

/// <summary>Scrolls the scroll view above it so that a child sits in the middle of the clipped area.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public void CenterOn(Transform target)
	{
		UIScrollView sv = GetComponentInParent<UIScrollView>();
		if (sv == null || sv.panel == null || target == null) return;
		Vector3 cp = NGUIMath.ToAncestor(target, sv.transform, Vector3.zero);
		Vector2 center = sv.panel.clipOffset;
		sv.MoveRelative(new Vector3(center.x - cp.x, center.y - cp.y, 0f));
	}
}

/// <summary>
/// Keeps a scrolled row of items in order: sorts the active children by where they are along the row
/// and spaces them itemSize apart from the origin.
/// </summary>
public class UIWrapContent : MonoBehaviour
{
	// The callers' rows (banners, tips) scroll sideways; NGUI's default spacing.
	const int itemSize = 100;

	public void SortBasedOnScrollMovement()
	{
		if (GetComponentInParent<UIScrollView>() == null) return;
		Transform myTrans = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t.gameObject.activeInHierarchy) children.Add(t);
		}
		children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		for (int i = 0; i < children.Count; ++i)
		{
			children[i].localPosition = new Vector3(i * itemSize, 0f, 0f);
		}
	}
}
