/*
 * Assigns one texture to every material of every renderer under a GameObject, including inactive
 * renderers.
 */
using UnityEngine;

/**
 * @class ModelUtility
 * @brief 3Dモデルのユーティリティです。
 **/
public static class ModelUtility
{
	//--------------------------------------------------------------------------
	/**
	 * @brief   子階層の全てのレンダラーのマテリアルにテクスチャを設定する
	 * @param   propertyName    テクスチャのプロパティ名。nullならメインテクスチャ
	 */
	//--------------------------------------------------------------------------
	public static void SetMaterialsTextureInChildren( GameObject go, Texture texture, string propertyName = null )
	{
		if( go == null )return;

		var renderers = go.GetComponentsInChildren<Renderer>( true );
		foreach( var renderer in renderers )
		{
			// Reading Renderer.materials gives per-renderer material instances, so materials
			// shared with other renderers are left unchanged.
			foreach( var material in renderer.materials )
			{
				if( material == null )continue;
				if( propertyName == null )
				{
					material.mainTexture = texture;
				}
				else
				{
					material.SetTexture( propertyName, texture );
				}
			}
		}
	}
}
