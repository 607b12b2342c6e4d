/*
 * Extension helpers that find child GameObjects by name or path, read components from them, toggle
 * active state and compute NGUI widget corners in world space. The Component overloads return
 * early on a null receiver and forward to the matching helpers. FindPathComponent goes through
 * FindPath. Both edge-center methods index into GetWorldCorners, whose order is bottom-left,
 * top-left, top-right, bottom-right.
 */
using UnityEngine;
using System;

/**
 * @class ComponentExtensions
 * @brief Component(Transform・ウィジェット)の拡張メソッドです。
 **/
public static class ComponentExtensions
{
	//--------------------------------------------------------------------------
	/**
	 * @brief   子階層を深く検索して名前の一致するオブジェクトを返す(自身を含む)
	 */
	//--------------------------------------------------------------------------
	public static GameObject FindDeep( this Component self, string name, bool includeInactive = false )
	{
		// Unity's overloaded == also treats a destroyed component as null, so a stale reference
		// returns null here instead of throwing.
		if( self == null )return null;
		return self.gameObject.FindDeep( name, includeInactive );
	}

	public static T FindDeepComponent<T>( this Component self, string name, bool includeInactive = false )
	{
		if( self == null )return default(T);
		return self.gameObject.FindDeepComponent<T>( name, includeInactive );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   パス("親/子/孫")で子オブジェクトを返す
	 *          直下のパスで見つからなければ子階層の中からそのパスを探す
	 * @param   includeInactive 子階層を探すとき非アクティブなものも含めるか
	 */
	//--------------------------------------------------------------------------
	public static GameObject FindPath( this Transform self, string path, bool includeInactive = false )
	{
		if( self == null )return null;

		// Transform.Find resolves the path relative to this transform only. The descendant search
		// below handles a path whose first segment sits deeper in the hierarchy.
		Transform child = self.Find( path );
		if( child != null )
		{
			return child.gameObject;
		}

		// GetComponentsInChildren lists this transform itself first, then its descendants in
		// hierarchy order, and the first hit wins. Inactive descendants are searched only when
		// includeInactive is true.
		var children = self.GetComponentsInChildren<Transform>( includeInactive );
		foreach( var trans in children )
		{
			child = trans.Find( path );
			if( child != null )
			{
				return child.gameObject;
			}
		}
		return null;
	}

	public static T FindPathComponent<T>( this Component self, string path, bool includeInactive = false )
	{
		if( self == null )return default(T);
		var obj = self.transform.FindPath( path, includeInactive );
		// A missing object and a missing component both give default(T), so the caller cannot tell
		// which lookup failed.
		if( obj == null )return default(T);
		return obj.GetComponent<T>();
	}

	public static void SetActive( this Component self, bool value )
	{
		if( self == null )return;
		self.gameObject.SetActive( value );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   ウィジェットの下辺・上辺の中央(ワールド座標)
	 */
	//--------------------------------------------------------------------------
	public static Vector3 GetWorldBottomCenter( this UIWidget self )
	{
		Vector3[] corners = GetWorldCorners( self );
		return ( corners[0] + corners[3] ) * 0.5f;
	}

	public static Vector3 GetWorldTopCenter( this UIWidget self )
	{
		Vector3[] corners = GetWorldCorners( self );
		return ( corners[1] + corners[2] ) * 0.5f;
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   ウィジェットの四隅(ワールド座標) : 左下,左上,右上,右下
	 *          ピボットと大きさから求める(回転は考えない)
	 */
	//--------------------------------------------------------------------------
	public static Vector3[] GetWorldCorners( UIWidget widget )
	{
		// px and py are the pivot's fractions of width and height, measured from the left and
		// bottom edges. Center and any pivot not listed keep 0.5.
		float px = 0.5f;
		float py = 0.5f;
		switch( widget.pivot )
		{
		case UIWidget.Pivot.TopLeft:		px = 0.0f; py = 1.0f; break;
		case UIWidget.Pivot.Top:			px = 0.5f; py = 1.0f; break;
		case UIWidget.Pivot.TopRight:		px = 1.0f; py = 1.0f; break;
		case UIWidget.Pivot.Left:			px = 0.0f; py = 0.5f; break;
		case UIWidget.Pivot.Right:			px = 1.0f; py = 0.5f; break;
		case UIWidget.Pivot.BottomLeft:		px = 0.0f; py = 0.0f; break;
		case UIWidget.Pivot.Bottom:			px = 0.5f; py = 0.0f; break;
		case UIWidget.Pivot.BottomRight:	px = 1.0f; py = 0.0f; break;
		}

		Transform trans = widget.transform;
		Vector3 scale = trans.lossyScale;
		Vector3 pos = trans.position;
		// Edges are offsets from the transform position, scaled by lossyScale. Example: width 100,
		// height 40, Pivot.TopLeft and scale 1 give left 0, right 100, bottom -40 and top 0.
		float left = -px * widget.width * scale.x;
		float bottom = -py * widget.height * scale.y;
		float right = left + widget.width * scale.x;
		float top = bottom + widget.height * scale.y;

		return new Vector3[]
		{
			new Vector3( pos.x + left, pos.y + bottom, pos.z ),
			new Vector3( pos.x + left, pos.y + top, pos.z ),
			new Vector3( pos.x + right, pos.y + top, pos.z ),
			new Vector3( pos.x + right, pos.y + bottom, pos.z ),
		};
	}
}
