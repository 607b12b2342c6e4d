/*
 * Builds and owns the scene object for one dungeon wall cell. Initialize stores the map point and
 * wall type and instantiates a prefab chosen by type, placed at the point and rotated per type,
 * with one shader set on all its renderers. ChangeTexture and SetColor later restyle every
 * renderer, and Destroy removes the object so GenerateMapParts can build it again. Each method
 * that touches the object does nothing while it is null.
 */
using UnityEngine;

public class WallParts
{
	DungeonMapDefine.DUNGEON_MAP_POINT_INFO m_pointInfo;
	GameObject m_mapObject;

	DungeonMapDefine.WALL_TYPE m_wallType;

	public WallParts()
	{
	}
	
	public void Initialize(DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo,DungeonMapDefine.WALL_TYPE wallType)
	{
		m_pointInfo = pointInfo;
		m_wallType = wallType;
		GenerateMapParts();
	}

	public void Destroy()
	{
		if(m_mapObject!=null){
			GameObject.Destroy(m_mapObject);
			m_mapObject = null;
		}
	}
	
	public void Update()
	{
		
	}

	public void GenerateMapParts()
	{
		// An existing object makes this a no-op, so repeated calls never create a second wall.
		if(m_mapObject!=null){
			return;
		}

		string modelPathId = string.Empty;


		// Straight walls, corner walls and WALL_TYPE_ALL each load a different prefab.
		switch(m_wallType)
		{

		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT:
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK:
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_LEFT:
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_RIGHT:

			modelPathId= "MapParts/map000101";
			break;

		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT_RIGHT:
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK_LEFT:
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT_LEFT:
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK_RIGHT:
			modelPathId= "MapParts/map000100";
			break;

		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_ALL:
			modelPathId= "MapParts/map000110";
			break;
		}

		UnityEngine.Object obj = Resources.Load(modelPathId);
		// A missing prefab is logged and leaves m_mapObject null, so later texture and color calls
		// do nothing.
		if(obj==null){
			DebugLog.LogError("リソース無さそうです:"+m_wallType);

			return;
		}


		int xIndex = m_pointInfo.x;
		int zIndex = m_pointInfo.y;

		
		// The point's y index becomes the world z coordinate; walls sit on the y = 0 plane, one
		// unit per cell.
		Vector3 pos= new Vector3(xIndex,0.0f,zIndex);



		m_mapObject= GameObject.Instantiate(obj,pos,Quaternion.identity) as GameObject;


		m_mapObject.tag = "Map";
		
		Renderer renderer = m_mapObject.GetComponent<Renderer>();
		
		Shader tmpShaeder =Resources.Load("Shader/CharacterTextureShader") as Shader;
		
		if(renderer!=null){
			renderer.material.shader = tmpShaeder;
		}
		
		
		// GetComponentsInChildren also returns the root's own renderer, so every renderer in the
		// hierarchy gets the shader.
		Renderer[] rendererList = m_mapObject.GetComponentsInChildren<Renderer>();
		
		foreach(Renderer renderer2 in rendererList){
			
			renderer2.material.shader =tmpShaeder;
		}


		// Corner types reuse a straight wall's facing: FRONT_LEFT as LEFT, FRONT_RIGHT as FRONT,
		// BACK_RIGHT as RIGHT and BACK_LEFT as BACK; WALL_TYPE_ALL keeps the identity rotation.
		switch(m_wallType)
		{
			
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_LEFT:

		

			m_mapObject.transform.localRotation = Quaternion.LookRotation(Vector3.forward);
			break;
			
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK:
			m_mapObject.transform.localRotation = Quaternion.LookRotation(Vector3.left);
			break;
			
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT:
			m_mapObject.transform.localRotation = Quaternion.LookRotation(Vector3.right);
			break;
			
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_RIGHT:
			m_mapObject.transform.localRotation = Quaternion.LookRotation(Vector3.back);
			break;
			
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT_LEFT:
			
				m_mapObject.transform.localRotation = Quaternion.LookRotation(Vector3.forward);
		
			break;
			
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_FRONT_RIGHT:
			m_mapObject.transform.localRotation = Quaternion.LookRotation(Vector3.right);
			break;
			
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK_RIGHT:
			m_mapObject.transform.localRotation = Quaternion.LookRotation(Vector3.back);
			break;
			
		case DungeonMapDefine.WALL_TYPE.WALL_TYPE_BACK_LEFT:
			m_mapObject.transform.localRotation = Quaternion.LookRotation(Vector3.left);
			break;
		}


		//ローテーション対策
		m_mapObject.transform.localScale = new Vector3(1,1,1);
	}

	public void ChangeTexture(string id)
	{
		
		if(m_mapObject==null){
			return;
		}
		
		// The texture is looked up by id on each call and applied to every renderer of the wall.
		Texture tex =  MahotobiUtility.GetMapWalllTexture(id);
		
		Renderer renderer = m_mapObject.GetComponent<Renderer>();
		
		
		
		
		if(renderer!=null){
			renderer.material.mainTexture = tex;

		}
		
		Renderer[] rendererList = m_mapObject.GetComponentsInChildren<Renderer>();
		
		foreach(Renderer renderer2 in rendererList){
			
			renderer2.material.mainTexture= tex;
		}
		
	}

	public void SetColor(Color color)
	{
		if(m_mapObject==null){
			return;
		}
		Renderer renderer = m_mapObject.GetComponent<Renderer>();
		// The shader is set again on every renderer before the color; reading Renderer.material
		// gives each renderer its own material instance, so the color affects only this wall.
		Shader tmpShaeder =Resources.Load("Shader/CharacterTextureShader") as Shader;

		if(renderer!=null){
			renderer.material.shader =tmpShaeder;
			renderer.material.color = color;
		}
		Renderer[] rendererList = m_mapObject.GetComponentsInChildren<Renderer>();
		
		foreach(Renderer renderer2 in rendererList){
			renderer2.material.shader =tmpShaeder;
			renderer2.material.color = color;
		}
	}
	
	public GameObject GetMapObject()
	{
		return m_mapObject;
	}

}
