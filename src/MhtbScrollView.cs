using System;
using UnityEngine;

/// <summary>
/// MH+用スクロールビュー
/// 一番下までスクロールしたことを onScrollBottom で知らせる
/// </summary>
public class MhtbScrollView : UIScrollView
{
	/// <summary>
	/// スクロール方向
	/// </summary>
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	/// <summary>
	/// スクロール方向
	/// </summary>
	public Movement movement = Movement.Horizontal;

	/// <summary>
	/// 一番下までスクロールした時に呼ばれる
	/// </summary>
	public Action onScrollBottom { private get; set; }

	// 情報：一番下に着いている(離れるまで onScrollBottom を呼び直さない)
	private bool m_isBottom = false;

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	/// <summary>
	/// 横に動かす必要があるか
	/// The scroll bars are shown only while the content overflows the view, so a shown bar means
	/// there is something to scroll to.
	/// </summary>
	public bool shouldMoveHorizontally
	{
		get { return (movement == Movement.Horizontal || movement == Movement.Unrestricted) && horizontalScrollBar != null && horizontalScrollBar.gameObject.activeInHierarchy; }
	}

	/// <summary>
	/// 縦に動かす必要があるか
	/// </summary>
	public bool shouldMoveVertically
	{
		get { return canMoveVertically && verticalScrollBar != null && verticalScrollBar.gameObject.activeInHierarchy; }
	}

	private void Start()
	{
		if (verticalScrollBar != null)
		{
			EventDelegate.Add(verticalScrollBar.onChange, _OnChangeVertical);
		}
	}

	private void _OnChangeVertical()
	{
		// 0.999 or more counts as the bottom, the same margin the scroll arrows use.
		bool isBottom = verticalScrollBar.value >= 0.999f;
		if (isBottom && !m_isBottom && onScrollBottom != null)
		{
			onScrollBottom();
		}
		m_isBottom = isBottom;
	}
}
