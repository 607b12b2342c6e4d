/*
 * Extension helpers that search a hierarchy by name, get or add components, reset the local
 * transform, start a shake tween and find a widget's right-edge midpoint. FindDeepComponent builds
 * on FindDeep. The null-tolerant wrappers in GameObjectUtility call SafeGetComponent and
 * ResetTransform from here.
 */
using UnityEngine;
using System;

/**
 * @class GameObjectExtensions
 * @brief GameObjectの拡張メソッドです。UIの設定はGameObjectExtensions.UI.cs(UIUtilityを呼ぶもの)にあります。
 **/
public static partial class GameObjectExtensions
{
	//--------------------------------------------------------------------------
	/**
	 * @brief   子階層を深く検索して名前の一致するオブジェクトを返す(自身を含む)
	 * @param   name            検索する名前
	 * @param   includeInactive 非アクティブなオブジェクトも検索するか
	 */
	//--------------------------------------------------------------------------
	public static GameObject FindDeep( this GameObject self, string name, bool includeInactive = false )
	{
		// Unity's == also treats a destroyed object as null here.
		if( self == null )return null;

		// The list starts with the receiver itself, so a receiver whose own name matches is
		// returned. Among duplicate names, the first in the list wins.
		var children = self.GetComponentsInChildren<Transform>( includeInactive );
		foreach( var child in children )
		{
			if( child.name == name )
			{
				return child.gameObject;
			}
		}
		return null;
	}

	public static T FindDeepComponent<T>( this GameObject self, string name, bool includeInactive = false )
	{
		var obj = self.FindDeep( name, includeInactive );
		if( obj == null )return default(T);
		return obj.GetComponent<T>();
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   コンポーネントを取得し、なければ追加して返す
	 */
	//--------------------------------------------------------------------------
	public static T SafeGetComponent<T>( this GameObject self ) where T : Component
	{
		var component = self.GetComponent<T>();
		if( component == null )
		{
			// AddComponent runs only when none is found, so repeated calls do not stack
			// duplicates.
			component = self.AddComponent<T>();
		}
		return component;
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   ローカルの位置・回転・スケールを初期値に戻す
	 */
	//--------------------------------------------------------------------------
	public static void ResetTransform( this GameObject self )
	{
		var trans = self.transform;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   オブジェクトを揺らす(CameraManager.ShakeCameraと同じ引数)
	 * @param   value   揺れ幅(x,y)
	 * @param   time    揺らす時間
	 * @param   delay   開始までの時間
	 */
	//--------------------------------------------------------------------------
	public static void ShakePosition( this GameObject self, float value, float time, float delay )
	{
		FSiTween.ShakePosition( self, FSiTween.Hash(
			"x", value,
			"y", value,
			"time", time,
			"delay", delay ) );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   ウィジェットの右辺の中央(ワールド座標)
	 */
	//--------------------------------------------------------------------------
	public static Vector3 GetWorldCenterRight( this GameObject self )
	{
		var widget = self.GetComponent<UIWidget>();
		// Without a UIWidget, the object's world position is returned.
		if( widget == null )return self.transform.position;

		// 左下,左上,右上,右下
		Vector3[] corners = ComponentExtensions.GetWorldCorners( widget );
		// Averaging the upper-right and lower-right corners, for example (4,6,0) and (4,2,0),
		// gives (4,4,0).
		return ( corners[2] + corners[3] ) * 0.5f;
	}
}
