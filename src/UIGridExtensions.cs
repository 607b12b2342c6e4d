/*
 * Extension methods that clear, count, remove and re-lay the children of NGUI grids and tables,
 * reading the child order from GetChildList and removing children through one helper that detaches
 * each child before destroying it.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @class UIGridExtensions
 * @brief UIGrid・UITableの子の操作です。
 **/
public static class UIGridExtensions
{
	// 子を全て削除
	public static void Clear( this UIGrid self )
	{
		GameObjectUtility.DestroyChildren( self.gameObject );
	}

	public static void Clear( this UITable self )
	{
		GameObjectUtility.DestroyChildren( self.gameObject );
	}

	public static int Count( this UIGrid self )
	{
		return self.GetChildList().Count;
	}

	public static int Count( this UITable self )
	{
		return self.GetChildList().Count;
	}

	// 並びの最後の子。子がなければnull
	public static Transform GetLastChild( this UIGrid self )
	{
		List<Transform> list = self.GetChildList();
		if( list.Count == 0 )return null;
		return list[list.Count - 1];
	}

	// 並びのindex番目の子を削除
	public static void RemoveAt( this UIGrid self, int index )
	{
		List<Transform> list = self.GetChildList();
		// An out-of-range index does nothing: with 3 children only 0 to 2 remove one.
		if( index < 0 || index >= list.Count )return;
		_Destroy( list[index] );
	}

	// 指定の子を削除
	public static void Remove( this UITable self, Transform child )
	{
		// Ignores null and any transform that is not a direct child of this table.
		if( child == null || child.parent != self.transform )return;
		_Destroy( child );
	}

	// 今すぐ並べ直す
	public static void RefleshPosition( this UIGrid self )
	{
		self.Reposition();
	}

	// 並べ直して、スクロールビューを先頭に戻す
	public static void Reflesh( this UIGrid self )
	{
		self.Reposition();
		var scrollView = self.GetComponentInParent<UIScrollView>();
		if( scrollView != null )
		{
			scrollView.ResetPosition();
		}
	}

	private static void _Destroy( Transform child )
	{
		// Object.Destroy removes the object only at the end of the frame, so detaching it first
		// takes it out of the children at once.
		child.parent = null;
		Object.Destroy( child.gameObject );
	}
}
