/*
 * Builds the visible parts of one light wall between two grid points: two half-depth wall models
 * placed side by side along the wall and one pillar at each end. The pillars are
 * LightWallPillarMapParts objects kept in a list. Models are built only when the wall info is
 * marked visible and only once. SetColor tints the walls and the pillars, and Destroy tears all of
 * them down.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ライトウォールマップパーツ
/// </summary>
public class LightWallMapParts
{
	// マップモデル
	private GameObject                             		m_mapObject;
	/// <summary>
	/// The second wall half; m_mapObject is the one offset toward the positive side.
	/// </summary>
	private GameObject                             		m_mapObject2;
	// ライトウォールダンジョン情報
	private DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO      m_lightWallInfo;
	// モデルスキン
	private SkinnedMeshRenderer[]                  		m_modelSkins;
	private SkinnedMeshRenderer[]                  		m_modelSkins2;
	// ライトウォールピラー情報リスト
	private List<DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO> m_lightWallPillarList = new List<DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO>( 0 );
	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="lightWallInfo">ライトウォールダンジョン情報</param>
	public void Initialize( DungeonMapDefine.DUNGEON_LIGHT_WALL_INFO lightWallInfo )
	{
		// The info must be set before building, because GenerateMapParts reads visibility and
		// endpoints from it.
		m_lightWallInfo = lightWallInfo;
		
		GenerateMapParts();
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void Destroy()
	{
		// Skin components are destroyed one by one and the array entries are nulled before each
		// wall GameObject is destroyed.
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
		
		if( m_modelSkins2 != null )
		{
			for( int index = 0; index < m_modelSkins2.Length; index++ )
			{
				SkinnedMeshRenderer skin = m_modelSkins2[index];
				
				if( skin != null )
				{
					Object.Destroy( skin );
				}
				
				m_modelSkins2[index] = null;
			}
			
			m_modelSkins2 = null;
		}
		
		Object.Destroy( m_mapObject2 );
		
		foreach( DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO lightWallPillarInfo in m_lightWallPillarList )
		{
			lightWallPillarInfo.lightWallPillarMapParts.Destroy();
		}
		
		// The list is emptied, but m_mapObject keeps its reference, so a later GenerateMapParts on
		// this instance still returns at its guard.
		m_lightWallPillarList.Clear();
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
		// Returns early when the wall already exists or is not visible. An invisible wall
		// therefore gets no models and no pillars, and SetColor and Destroy then find an empty
		// list.
		if( m_mapObject != null || m_lightWallInfo.isVisible != true )
		{
			return;
		}
		
		Object assetObject = AssetBundleUtility.LoadAsset<GameObject>( "obj7001300" );
		
		if( assetObject == null )
		{
			DebugLog.LogError( "リソース無さそうです" );
			return;
		}

		// マップモデル座標調整
		float x = m_lightWallInfo.x1 + ( m_lightWallInfo.x2 - m_lightWallInfo.x1 ) / 2.0f;
		float y = m_lightWallInfo.y1 + ( m_lightWallInfo.y2 - m_lightWallInfo.y1 ) / 2.0f;
		Quaternion quaternion = Quaternion.identity;
		int x1 = m_lightWallInfo.x1;
		int x2 = m_lightWallInfo.x2;
		float pillarX = 0.5f;
		float pillarY = 0.0f;
		float pos1X = 0.25f;
		float pos1Y = 0.0f;

		// Differing x coordinates mean the wall runs across, so the model is turned 90 degrees
		// about Y and the half and pillar offsets move onto the y axis. Continuing the example:
		// halves at z 4.25 and 3.75, pillars at (2.5, 4.5) and (2.5, 3.5).
		if( x1 != x2 )
		{
			quaternion = Quaternion.Euler( 0, 90, 0 );
			pillarX = 0.0f;
			pillarY = 0.5f;
			pos1X = 0.0f;
			pos1Y = 0.25f;
		}

		Vector3 pos1 = new Vector3( x + pos1X, 0, y + pos1Y );
		Vector3 pos = new Vector3( x - pos1X, 0, y - pos1Y );

		m_mapObject = Object.Instantiate( assetObject, pos1, quaternion ) as GameObject;
		Vector3 originalScale = m_mapObject.transform.localScale;
		// Depth is halved so each of the two models covers half the span, and the height is fixed
		// at 0.75 while the model's own x scale is kept.
		m_mapObject.transform.localScale = new Vector3( originalScale.x, 0.75f, originalScale.z / 2 );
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
		
		if( m_mapObject != null )
		{
			Renderer[] renderers = m_mapObject.GetComponentsInChildren<Renderer>();
			
			foreach( Renderer renderer in renderers )
			{
				renderer.material.shader = shader;
			}
		}
		
		m_mapObject2 = Object.Instantiate( assetObject, pos, quaternion ) as GameObject;
		m_mapObject2.transform.localScale = new Vector3( originalScale.x, 0.75f, originalScale.z / 2 );
		m_modelSkins2 = m_mapObject2.transform.GetComponentsInChildren<SkinnedMeshRenderer>( true );
		// モデルにテクスチャをあてる
		if( texture != null )
		{
			foreach( SkinnedMeshRenderer smr in m_modelSkins2 )
			{
				smr.material.mainTexture = texture;
			}
		}
		
		if( m_mapObject2 != null )
		{
			Renderer[] renderers = m_mapObject2.GetComponentsInChildren<Renderer>();
			
			foreach( Renderer renderer in renderers )
			{
				renderer.material.shader = shader;
			}
		}
		
		// 柱情報生成と設定
		DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO lightWallPillarInfo1
			= new DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO();
		lightWallPillarInfo1.x = x + pillarX;
		lightWallPillarInfo1.y = y + pillarY;
		lightWallPillarInfo1.isVisible = m_lightWallInfo.isVisible;
		m_lightWallPillarList.Add( lightWallPillarInfo1 );
		
		DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO lightWallPillarInfo2
			= new DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO();
		lightWallPillarInfo2.x = x - pillarX;
		lightWallPillarInfo2.y = y - pillarY;
		lightWallPillarInfo2.isVisible = m_lightWallInfo.isVisible;
		m_lightWallPillarList.Add( lightWallPillarInfo2 );
		
		// 柱マップパーツ生成
		for( int index = 0; index < m_lightWallPillarList.Count; index++ )
		{
			// Each entry is read into a local, given its own pillar parts, which build their model
			// at once from the entry, and then stored back into the list.
			DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO lightWallPillarInfo = m_lightWallPillarList[index];
			lightWallPillarInfo.lightWallPillarMapParts = new LightWallPillarMapParts();
			lightWallPillarInfo.lightWallPillarMapParts.Initialize( m_lightWallPillarList[index] );
			m_lightWallPillarList[index] = lightWallPillarInfo;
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
		
		if( m_mapObject2 != null )
		{
			Renderer[] renderers = m_mapObject2.GetComponentsInChildren<Renderer>();
			foreach( Renderer renderer in renderers )
			{
				renderer.material.color = color;
			}
		}

		foreach ( DungeonMapDefine.DUNGEON_LIGHT_WALL_PILLAR_INFO pillarInfo in m_lightWallPillarList )
		{
			pillarInfo.lightWallPillarMapParts.SetColor( color );
		}
	}
}
