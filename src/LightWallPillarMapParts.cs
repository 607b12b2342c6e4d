/*
 * Builds and tints a single pillar model for a light wall at a position taken from pillar info.
 * The pillar is built at once on Initialize, and only when the info is marked visible.
 */
using UnityEngine;

/// <summary>
/// ライトウォールピラーマップパーツ
/// </summary>
public class LightWallPillarMapParts
{
	// マップモデル
	private GameObject                             		m_mapObject;
	// ピラー情報
	private DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO m_lightWallInfo;
	// モデルスキン
	private SkinnedMeshRenderer[]                  m_modelSkins;
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="lightWallInfo">ライトウォールダンジョン情報</param>
	public void Initialize( DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO lightWallInfo )
	{
		m_lightWallInfo = lightWallInfo;
		
		GenerateMapParts();
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public void Destroy()
	{
		if( m_modelSkins != null )
		{
			for( int index = 0; index < m_modelSkins.Length; index++ )
			{
				SkinnedMeshRenderer skin = m_modelSkins[index];
				
				if( skin != null )
				{
					Object.Destroy( skin );
				}
				
				m_modelSkins[index] = null;
			}
			
			m_modelSkins = null;
		}
		
		Object.Destroy( m_mapObject );
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
	}
	
	/// <summary>
	/// マップパーツの生成
	/// </summary>
	public void GenerateMapParts()
	{
		// The same guard as the wall: nothing is built twice, and nothing at all is built for an
		// invisible pillar.
		if( m_mapObject != null || m_lightWallInfo.isVisible != true )
		{
			return;
		}
		
		Object assetObject = AssetBundleUtility.LoadAsset<GameObject>( "obj7001200" );
		
		if( assetObject == null )
		{
			DebugLog.LogError( "リソース無さそうです" );
			return;
		}
		
		Quaternion quaternion = Quaternion.identity;
		
		// The info's y becomes world z, and the base sits at height 0.
		Vector3 pos = new Vector3( m_lightWallInfo.x, 0, m_lightWallInfo.y );
		
		m_mapObject = Object.Instantiate( assetObject, pos, quaternion ) as GameObject;
		Vector3 originalScale = m_mapObject.transform.localScale;
		// Both horizontal scales are halved and the height is fixed at 0.75, matching the wall
		// halves' height.
		m_mapObject.transform.localScale = new Vector3( originalScale.x / 2, 0.75f, originalScale.z / 2 );
		m_modelSkins = m_mapObject.transform.GetComponentsInChildren<SkinnedMeshRenderer>( true );
		
		// モデルにテクスチャをあてる
		Texture texture = AssetBundleUtility.LoadAsset<Texture>( "tex_obj7001200" );
		
		if( texture != null )
		{
			foreach( SkinnedMeshRenderer smr in m_modelSkins )
			{
				smr.material.mainTexture = texture;
			}
		}
		
		//シェーダーを変更
		Shader shader = Shader.Find( "Legacy Shaders/Transparent/Cutout/Soft Edge Unlit" );
		
		// Uses the same texture and shader steps as the wall, so walls and pillars look alike.
		if( m_mapObject != null )
		{
			Renderer[] renderers = m_mapObject.GetComponentsInChildren<Renderer>();
			
			foreach( Renderer renderer in renderers )
			{
				renderer.material.shader = shader;
			}
		}
	}

	public void SetColor( Color color )
	{
		if( m_mapObject != null )
		{
			Renderer[] renderers = m_mapObject.GetComponentsInChildren<Renderer>();

			foreach( Renderer renderer in renderers )
			{
				renderer.material.color = color;
			}
		}
	}
}
