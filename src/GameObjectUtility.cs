/*
 * Null-tolerant wrappers around GameObject and Component calls, plus scene-wide search, child
 * removal and collider fitting. Methods given a GameObject or Component return early with null,
 * false or no effect when it is null or destroyed. Several then forward to the
 * GameObjectExtensions methods.
 */
using UnityEngine;
using System;

/**
 * @class GameObjectUtility
 * @brief GameObjectのユーティリティです。nullを渡しても落ちないようにしています。
 **/
public static class GameObjectUtility
{
	public static void SetActive( GameObject go, bool value )
	{
		if( go == null )return;
		go.SetActive( value );
	}

	public static void SetActive( Component component, bool value )
	{
		if( component == null )return;
		SetActive( component.gameObject, value );
	}

	public static bool IsActive( GameObject go )
	{
		if( go == null )return false;
		return go.activeSelf;
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   非アクティブなものも含めてシーン内から名前で検索する
	 */
	//--------------------------------------------------------------------------
	public static GameObject FindAll( string name )
	{
		// FindObjectsOfTypeAll also returns loaded assets such as prefabs, so a same-named asset
		// may be returned before a scene object. The first match in the array wins.
		var objects = Resources.FindObjectsOfTypeAll<GameObject>();
		foreach( var obj in objects )
		{
			if( obj.name == name )
			{
				return obj;
			}
		}
		return null;
	}

	public static T FindCompornent<T>( string name ) where T : Component
	{
		// GameObject.Find only sees active objects, so an inactive target gives null, unlike
		// FindAll.
		var obj = GameObject.Find( name );
		if( obj == null )return null;
		return obj.GetComponent<T>();
	}

	public static GameObject FindOrCreate( string name )
	{
		// An inactive object with this name is not found, so a second object with the same name is
		// created.
		var obj = GameObject.Find( name );
		if( obj == null )
		{
			obj = new GameObject( name );
		}
		return obj;
	}

	public static T SafeGetComponent<T>( GameObject go ) where T : Component
	{
		if( go == null )return null;
		return go.SafeGetComponent<T>();
	}

	public static T GetComponentInChildren<T>( GameObject go, bool includeInactive ) where T : Component
	{
		if( go == null )return null;
		return go.GetComponentInChildren<T>( includeInactive );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   子を全て削除する
	 *          親から外してから破棄するので、破棄が済む前(フレームの終わり)でも子の数に入らない
	 */
	//--------------------------------------------------------------------------
	public static void DestroyChildren( GameObject go )
	{
		if( go == null )return;

		Transform parent = go.transform;
		var children = new System.Collections.Generic.List<Transform>();
		// Children are collected first because detaching each one changes childCount and the
		// indices during the loop.
		for( int i = 0; i < parent.childCount; i++ )
		{
			children.Add( parent.GetChild( i ) );
		}
		foreach( var child in children )
		{
			child.parent = null;
			UnityEngine.Object.Destroy( child.gameObject );
		}
	}

	public static void ResetTransform( GameObject go )
	{
		if( go == null )return;
		go.ResetTransform();
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   モデルにコライダーがなければ描画範囲を覆うBoxColliderを付ける
	 */
	//--------------------------------------------------------------------------
	public static void SafeAddModelCollider( GameObject go )
	{
		if( go == null )return;
		if( go.GetComponent<Collider>() != null )return;

		var renderers = go.GetComponentsInChildren<Renderer>( true );
		var box = go.AddComponent<BoxCollider>();
		// The BoxCollider stays at its default size when there are no renderers.
		if( renderers.Length == 0 )return;

		Bounds bounds = renderers[0].bounds;
		for( int i = 1; i < renderers.Length; i++ )
		{
			bounds.Encapsulate( renderers[i].bounds );
		}
		Vector3 scale = go.transform.lossyScale;
		// Renderer bounds are in world space, so the centre is mapped to local space and the size
		// is divided by lossyScale. For example, a size of (4,2,2) under a scale of (2,2,2) gives
		// (2,1,1).
		Vector3 center = go.transform.InverseTransformPoint( bounds.center );
		box.center = center;
		box.size = new Vector3( bounds.size.x / scale.x, bounds.size.y / scale.y, bounds.size.z / scale.z );
	}
}
