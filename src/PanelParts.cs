/*
 * Builds and drives the visuals of one map square. Initialize stores the grid point, spawns the
 * panel prefab at world (x, 0, y) with its frame and three cover textures, subscribes to the
 * skill-range event and fills three cover colour slots. ChangeTexture either redraws the flat
 * panel, or for effect ids 700 and 600 shrinks and hides it, spawns a second raised or sunken
 * model, and moves any character or map object on the square to the matching height. Flash
 * requests claim a free colour slot and write the target type's colour into both objects'
 * materials, and the stop calls free slots again. Destroy must run to release both objects and
 * remove the event handler, because the event manager keeps a delegate to this instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelParts
{
	/// <summary>
	/// The flat panel, created once by GenerateMapParts. Most methods return when it is null, but
	/// RotatePanel, GetComponent and StopPointFlashing(type) use it directly, so they need a
	/// successful GenerateMapParts first.
	/// </summary>
	private GameObject				m_mapObject;
	/// <summary>
	/// The bulge or depression model spawned by ChangeTexture for effect ids 700 and 600. It is
	/// destroyed before every two-argument ChangeTexture rebuild, and colour and flash changes are
	/// copied onto it while it exists.
	/// </summary>
	private GameObject				m_mapObject2;
	/// <summary>
	/// Grid coordinates of this square: x becomes world X and y becomes world Z wherever an object
	/// is placed.
	/// </summary>
	private DungeonMapDefine.DUNGEON_MAP_POINT_INFO	m_mapPointInfo;
	private bool					m_requestColor			= false;
	private DungeonMapDefine.POINT_TARGET_TYPE		m_pointTagetTypeList;
	/// <summary>
	/// Taken from the spawned prefab, so it stays null if GenerateMapParts returned early;
	/// SetVisibleArrow and the skill handler check for that.
	/// </summary>
	private PanelComponent			m_component;
	/// <summary>
	/// Three cover colour slots in fixed order. A slot whose pointTagetType is NONE is free for the
	/// next flash request.
	/// </summary>
	private List<ColorShader>		m_colorShaderList = new List<ColorShader>();
	private EventManager			m_eventManager;
	
	/// <summary>
	/// Point info must be stored before GenerateMapParts, which reads it to place the prefab. The
	/// handler added here stays registered until Destroy removes it.
	/// </summary>
	public void Initialize( DungeonMapDefine.DUNGEON_MAP_POINT_INFO pointInfo )
	{
		m_mapPointInfo = pointInfo;
		
		GenerateMapParts();

		m_eventManager = EventManager.GetInstance();
		m_eventManager.onIncludedInSkillSpecifiedRange.Add( _OnIncludedInSkillSpecifiedRange );

		_InitShaderInfo();
		
	}
	
	/// <summary>
	/// Returns a new two-element array each call, holding [x, y] from the stored point.
	/// </summary>
	public int[] GetPosition()
	{
		int[] pos = new int[ 2 ];
		pos[ 0 ] = m_mapPointInfo.x;
		pos[ 1 ] = m_mapPointInfo.y;
		return pos;
	}

	/// <summary>
	/// The slot order is 1, 2, 3, and _ApplyPointFlashing always claims the first free slot in this
	/// order. The same property names are written as defaults in GenerateMapParts.
	/// </summary>
	private void _InitShaderInfo()
	{
		ColorShader colorShader = new ColorShader();
		colorShader.colorName = PanelDefine.PANEL_PROPERTY.COVER_COLOR.GetVariable();
		colorShader.textureName = PanelDefine.PANEL_PROPERTY.COVER_TEX.GetVariable();
		m_colorShaderList.Add( colorShader );

		colorShader = new ColorShader();
		colorShader.colorName = PanelDefine.PANEL_PROPERTY.COVER_COLOR_2.GetVariable();
		colorShader.textureName = PanelDefine.PANEL_PROPERTY.COVER_TEX_2.GetVariable();
		m_colorShaderList.Add( colorShader );

		colorShader = new ColorShader();
		colorShader.colorName = PanelDefine.PANEL_PROPERTY.COVER_COLOR_3.GetVariable();
		colorShader.textureName = PanelDefine.PANEL_PROPERTY.COVER_TEX_3.GetVariable();
		m_colorShaderList.Add( colorShader );
	}
	
	/// <summary>
	/// m_eventManager is set only in Initialize, so Destroy needs Initialize to have run first.
	/// </summary>
	public void Destroy()
	{
		if( m_mapObject != null )
		{
			Object.Destroy( m_mapObject );
			m_mapObject = null;
		}

		if( m_mapObject2 != null )
		{
			Object.Destroy( m_mapObject2 );
			m_mapObject2 = null;
		}

		m_eventManager.onIncludedInSkillSpecifiedRange.Remove( _OnIncludedInSkillSpecifiedRange );
	}

	public void Update()
	{
	}
	
	public void SetPointTargetType( DungeonMapDefine.POINT_TARGET_TYPE type )
	{
	}
	
	/// <summary>
	/// Returns at once if the panel already exists, so repeated calls never spawn a second panel.
	/// </summary>
	public void GenerateMapParts()
	{
		if ( m_mapObject != null )
		{
			return;
		}

		
		Object loadObject = Resources.Load( "MapParts/MapPanel" );
		if ( loadObject == null )
		{
			DebugLog.LogError( "リソース無さそうです" );
			return;
		}

		int posX = m_mapPointInfo.x;
		int posZ = m_mapPointInfo.y;
		
		Vector3 pos = new Vector3( (float)posX, 0, (float)posZ );
		
		// The as cast yields null when the loaded asset is not a GameObject, and the next line
		// would then throw.
		m_mapObject = Object.Instantiate( loadObject, pos, Quaternion.identity ) as GameObject;
		m_component = m_mapObject.GetComponent<PanelComponent>();
		m_component.Initialize( m_mapPointInfo );
		
		m_mapObject.tag = "Map";

		//乗りで大きくなっても、線は普通の設定

		Renderer renderer = m_mapObject.GetComponent<Renderer> ();

		Texture mainTexture = MahotobiUtility.GetPanelTexture (1);

		// Reading renderer.material gives this renderer its own material instance, so the textures
		// and colours below change only this panel.
		Material material = renderer.material;
		material.SetTexture ("_FrameTex", mainTexture );

		//プロパティ毎セット
		Texture texture = Resources.Load<Texture>( "MapParts/Texture/cover_panel" );
		// All three cover slots start with the same cover texture and COVER_COLOR_DEFAULT, until a
		// flash request overwrites a slot's colour.
		material.SetTexture( PanelDefine.PANEL_PROPERTY.COVER_TEX.GetVariable(), texture );
		material.SetColor( PanelDefine.PANEL_PROPERTY.COVER_COLOR.GetVariable(), PanelDefine.Constants.COVER_COLOR_DEFAULT );

		material.SetTexture( PanelDefine.PANEL_PROPERTY.COVER_TEX_2.GetVariable(), texture );
		material.SetColor( PanelDefine.PANEL_PROPERTY.COVER_COLOR_2.GetVariable(), PanelDefine.Constants.COVER_COLOR_DEFAULT );

		material.SetTexture( PanelDefine.PANEL_PROPERTY.COVER_TEX_3.GetVariable(), texture );
		material.SetColor( PanelDefine.PANEL_PROPERTY.COVER_COLOR_3.GetVariable(), PanelDefine.Constants.COVER_COLOR_DEFAULT );
	}
	
	/// <summary>
	/// Turns the panel about the Y axis by player: player 1 gets 0, player 2 gets 90, player 3 gets
	/// 180 and player 4 gets -90 degrees. Any other value leaves the rotation as it is.
	/// </summary>
	public void RotatePanel( CharacterDefine.PLAYER_TYPE playerType )
	{
		switch(playerType)
		{
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
			m_mapObject.transform.eulerAngles = new Vector3 ( 0 , 0, 0);
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
			m_mapObject.transform.eulerAngles = new Vector3 ( 0 , 90, 0);
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
			m_mapObject.transform.eulerAngles = new Vector3 ( 0 , 180, 0);
			break;
		case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
			m_mapObject.transform.eulerAngles = new Vector3 ( 0 , -90, 0);
			break;
		}
	}

	/// <summary>
	/// On a null texture it logs and leaves the material alone. Otherwise it sets the main texture
	/// and clears the decal.
	/// </summary>
	public void ChangeTexture( int textureId )
	{
		if ( m_mapObject == null )
		{
			return;
		}

		Texture mainTexture = MahotobiUtility.GetPanelTexture (textureId);
		if( mainTexture == null )
		{
			DebugLog.LogError("テクスチャじゃない？:" + textureId);
			return;
		}

		m_mapObject.GetComponent<Renderer>().material.SetTexture("_MainTex",mainTexture);
		m_mapObject.GetComponent<Renderer>().material.SetTexture("_DecalTex",null);
			
	}

	/// <summary>
	/// Three paths. Effect 700 builds the bulge and effect 600 the depression. Any other id puts
	/// back a flat, full-size panel with the floor's normal texture, plus a decal unless the id is
	/// 0.
	/// </summary>
	public void ChangeTexture( int textureId , int panelEffectId )
	{
		if ( m_mapObject == null )
		{
			return;
		}

		// floorParam may be null; the normal texture and the bulge and depression textures then
		// stay null.
		DungeonMapCtrl map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		DungeonStageFloorParam floorParam = map.GetStageFloorParam();

		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		DungeonMapObjectManager dungeonMapObjectManager = GameManager.GetInstance().GetDungeonMapObjectManager();

		//乗った時

		MeshRenderer mplc = m_mapObject.GetComponent<MeshRenderer>();

		if( panelEffectId != 600 && panelEffectId != 700 )
		{
			Texture ridingTexture = null;
			// Effect id 0 means no decal. Any other id here loads textureId as the decal, so
			// ChangeTexture(5, 0) shows only the floor texture.
			if( panelEffectId != 0 )
			{
				ridingTexture = MahotobiUtility.GetPanelTexture (textureId);
			}

			// Removes a bulge or depression left by an earlier call, so the flat panel is the only
			// visual again.
			if( m_mapObject2 != null )
			{
				Object.Destroy (m_mapObject2);
				m_mapObject2 = null;
			}

			Texture normalTexture = null;
			if( floorParam != null )
			{
				normalTexture = MahotobiUtility.GetPanelTexture( floorParam.normal_panel_texture_id );
			}
			// Undoes the height and scale that the 700 branch (0.34, 0.3) or the 600 branch
			// (-0.49, 0.4) applied to the panel.
			Vector3 localPos = m_mapObject.transform.localPosition;
			localPos.y = 0;
			m_mapObject.transform.localPosition = localPos;
			Vector3 localScale = m_mapObject.transform.localScale;
			localScale.x = 1.0f;
			localScale.y = 1.0f;
			localScale.z = 1.0f;
			m_mapObject.transform.localScale = localScale;



			//乗ったキャラの情報取得
			int posX = m_mapPointInfo.x;
			int posY = m_mapPointInfo.y;

			// With no decal the square is drawn with the floor's texture alone; a figure standing on
			// it is still set back to its height below and the panel's renderer turned back on.
			if (ridingTexture == null)
			{
				m_mapObject.GetComponent<Renderer>().material.SetTexture("_MainTex",normalTexture);
				m_mapObject.GetComponent<Renderer>().material.SetTexture("_DecalTex",null);
				if( textureId != 0 )
				{
					DebugLog.LogError("テクスチャじゃない？:" + textureId);
				}
			}
			// _MainTex takes the floor's normal texture and _DecalTex the riding texture, which is
			// null when the effect id was 0.
			m_mapObject.GetComponent<Renderer>().material.SetTexture("_MainTex",normalTexture);
			m_mapObject.GetComponent<Renderer>().material.SetTexture("_DecalTex",ridingTexture);
			// A character on this square is set to height -0.4 when it is not a boss and the
			// effect is 1000 or 3300; bosses and all other effects get 0. For example, effect 3300
			// sinks a non-boss to -0.4 while a boss stays at 0.
			CharacterCtrl characterCtrl = characterManager.GetCharacterByPosition( posX, posY );
			if( characterCtrl != null )
			{
				Vector3 pos = characterCtrl.GetPosition();
				if( panelEffectId == 1000 || panelEffectId == 3300 )
				{
					pos.y = (!characterCtrl.IsBoss()) ? -0.4f : 0.0f;
				}
				else
				{
					pos.y = 0;
				}
				characterCtrl.SetPosition(pos);
			}

			// Map objects follow the same heights as characters, but without the boss exemption.
			DungeonMapObjectCtrl mapObjectCtrl = dungeonMapObjectManager.GetObjectByPosition(posX, posY);
			if (mapObjectCtrl != null )
			{
				Vector3 pos = mapObjectCtrl.GetPosition();
				if( panelEffectId == 1000 || panelEffectId == 3300 )
				{
					pos.y = -0.4f;
				}
				else
				{
					pos.y = 0;
				}
				mapObjectCtrl.SetPosition(pos);
			}

			// Turns the panel renderer back on after the 700 or 600 branch hid it.
			if( mplc != null )
			{
				mplc.enabled = true;
			}
		}
		else
		{
			//700 ふくらみ
			//600 くぼみ


			if( panelEffectId == 700 )
			{

				// Effect 700 (bulge). Any earlier second object is removed first, so at most one
				// exists at a time.
				if( m_mapObject2 != null )
				{
					Object.Destroy (m_mapObject2);
					m_mapObject2 = null;
				}

				if( m_mapObject2 != null )
				{
					return;
				}
				Object loadObject = Resources.Load( "MapParts/Hukurami" );
				if ( loadObject == null )
				{
					DebugLog.LogError( "リソース無さそうです" );
					return;
				}

				//初期位置
				Vector3 localPos = m_mapObject.transform.localPosition;
				// The flat panel is raised to 0.34, shrunk to 0.3 and stripped of textures, and
				// the hill model spawned at (x, 0, y) draws the square instead.
				localPos.y = 0.34f;
				m_mapObject.transform.localPosition = localPos;
				Vector3 localScale = m_mapObject.transform.localScale;
				localScale.x = 0.3f;
				localScale.y = 0.3f;
				localScale.z = 0.3f;
				m_mapObject.transform.localScale = localScale;
				m_mapObject.GetComponent<Renderer>().material.SetTexture("_MainTex",null);
				m_mapObject.GetComponent<Renderer>().material.SetTexture("_DecalTex",null);

				int posX = m_mapPointInfo.x;
				int posZ = m_mapPointInfo.y;
				
				Vector3 pos = new Vector3( (float)posX, 0, (float)posZ );

				m_mapObject2 = Object.Instantiate( loadObject, pos, Quaternion.identity ) as GameObject;
				m_mapObject2.tag = "Map";

				// The texture may be null when the floor has no stage parameters.
				m_mapObject2.GetComponent<Renderer>().material.SetTexture("_MainTex",_GetBuilingTexture());
				
				//乗ったキャラの情報取得
				CharacterCtrl characterCtrl = characterManager.GetCharacterByPosition( posX, posZ );
				// Non-boss characters stand on the bulge at height 0.35. Map objects are raised to
				// 0.35 whether or not a boss is present.
				if( characterCtrl != null && !characterCtrl.IsBoss() )
				{
					Vector3 charapos = characterCtrl.GetPosition();
					charapos.y = 0.35f;
					characterCtrl.SetPosition(charapos);
				}
				
				DungeonMapObjectCtrl mapObjectCtrl = dungeonMapObjectManager.GetObjectByPosition(posX, posZ);
				if (mapObjectCtrl != null )
				{
					Vector3 charapos = mapObjectCtrl.GetPosition();
					charapos.y = 0.35f;
					mapObjectCtrl.SetPosition(charapos);
				}

				// Sets the frame and the three cover slots as GenerateMapParts does, so the flash
				// colours later written to the second material use the same properties.
				Renderer renderer = m_mapObject2.GetComponent<Renderer>();
				if( renderer != null )
				{
					Texture texture = MahotobiUtility.GetPanelTexture(1);
					Material material = renderer.material;
					if( material != null )
					{
						material.SetTexture ("_FrameTex", texture );
						
						Texture texture2 = Resources.Load<Texture>( "MapParts/Texture/cover_panel" );
						if( texture2 != null )
						{
							material.SetTexture( PanelDefine.PANEL_PROPERTY.COVER_TEX.GetVariable(), texture2 );
							material.SetColor( PanelDefine.PANEL_PROPERTY.COVER_COLOR.GetVariable(), PanelDefine.Constants.COVER_COLOR_DEFAULT );
							
							material.SetTexture( PanelDefine.PANEL_PROPERTY.COVER_TEX_2.GetVariable(), texture2 );
							material.SetColor( PanelDefine.PANEL_PROPERTY.COVER_COLOR_2.GetVariable(), PanelDefine.Constants.COVER_COLOR_DEFAULT );
							
							material.SetTexture( PanelDefine.PANEL_PROPERTY.COVER_TEX_3.GetVariable(), texture2 );
							material.SetColor( PanelDefine.PANEL_PROPERTY.COVER_COLOR_3.GetVariable(), PanelDefine.Constants.COVER_COLOR_DEFAULT );
						}
					}
				}

				//塗りを見えなくする
				if( mplc != null )
				{
					// Hides the shrunk flat panel; the non-600/700 branch turns it back on.
					mplc.enabled = false;
				}
			}
			else if ( panelEffectId == 600 )
			{

				// Effect 600 (depression) follows the bulge steps with other values.
				if( m_mapObject2 != null )
				{
					Object.Destroy (m_mapObject2);
					m_mapObject2 = null;
				}
				
				if( m_mapObject2 != null )
				{
					return;
				}
				Object loadObject = Resources.Load( "MapParts/Kubomi" );
				if ( loadObject == null )
				{
					DebugLog.LogError( "リソース無さそうです" );
					return;
				}

				//初期位置
				Vector3 localPos = m_mapObject.transform.localPosition;
				// The panel sinks to -0.49 at scale 0.4, and non-boss characters and any map
				// object on the square drop to -0.5.
				localPos.y = -0.49f;
				m_mapObject.transform.localPosition = localPos;
				Vector3 localScale = m_mapObject.transform.localScale;
				localScale.x = 0.4f;
				localScale.y = 0.4f;
				localScale.z = 0.4f;
				m_mapObject.transform.localScale = localScale;
				m_mapObject.GetComponent<Renderer>().material.SetTexture("_MainTex",null);
				m_mapObject.GetComponent<Renderer>().material.SetTexture("_DecalTex",null);
				
				int posX = m_mapPointInfo.x;
				int posZ = m_mapPointInfo.y;
				
				Vector3 pos = new Vector3( (float)posX, 0, (float)posZ );
				
				m_mapObject2 = Object.Instantiate( loadObject, pos, Quaternion.identity ) as GameObject;
				
				m_mapObject2.tag = "Map";
				
				m_mapObject2.GetComponent<Renderer>().material.SetTexture("_MainTex",_GetDepressionTexture());
				
				//乗ったキャラの情報取得
				CharacterCtrl characterCtrl = characterManager.GetCharacterByPosition( posX, posZ );
				if( characterCtrl != null  && !characterCtrl.IsBoss() )
				{
					Vector3 charapos = characterCtrl.GetPosition();
					charapos.y = -0.5f;
					characterCtrl.SetPosition(charapos);
				}
				
				DungeonMapObjectCtrl mapObjectCtrl = dungeonMapObjectManager.GetObjectByPosition(posX, posZ);
				if (mapObjectCtrl != null )
				{
					Vector3 charapos = mapObjectCtrl.GetPosition();
					charapos.y = -0.5f;
					mapObjectCtrl.SetPosition(charapos);
				}

				Renderer renderer = m_mapObject2.GetComponent<Renderer>();
				if( renderer != null )
				{
					Texture texture = MahotobiUtility.GetPanelTexture(1);
					Material material = renderer.material;
					if( material != null )
					{
						material.SetTexture ("_FrameTex", texture );
						
						Texture texture2 = Resources.Load<Texture>( "MapParts/Texture/cover_panel" );
						if( texture2 != null )
						{
							material.SetTexture( PanelDefine.PANEL_PROPERTY.COVER_TEX.GetVariable(), texture2 );
							material.SetColor( PanelDefine.PANEL_PROPERTY.COVER_COLOR.GetVariable(), PanelDefine.Constants.COVER_COLOR_DEFAULT );

							material.SetTexture( PanelDefine.PANEL_PROPERTY.COVER_TEX_2.GetVariable(), texture2 );
							material.SetColor( PanelDefine.PANEL_PROPERTY.COVER_COLOR_2.GetVariable(), PanelDefine.Constants.COVER_COLOR_DEFAULT );

							material.SetTexture( PanelDefine.PANEL_PROPERTY.COVER_TEX_3.GetVariable(), texture2 );
							material.SetColor( PanelDefine.PANEL_PROPERTY.COVER_COLOR_3.GetVariable(), PanelDefine.Constants.COVER_COLOR_DEFAULT );
						}
					}
				}
				
				//塗りを見えなくする
				if( mplc != null )
				{
					mplc.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Clears the frame texture only on the flat panel, not on the second object.
	/// </summary>
	public void ClearLine()
	{
		if ( m_mapObject == null )
		{
			return;
		}

		Renderer renderer = m_mapObject.GetComponent<Renderer>();
		Material material = renderer.material;
		material.SetTexture ("_FrameTex", null);
	}

	/// <summary>
	/// Fetches the component again from the panel on each call instead of returning m_component,
	/// and needs the panel to exist.
	/// </summary>
	public PanelComponent GetComponent()
	{
		return m_mapObject.GetComponent<PanelComponent>();
	}

	/// <summary>
	/// Picks texture id 600101 in dungeon battles and 600201 otherwise. D7 pads the id to seven
	/// digits, so 600101 loads "MapParts/Texture/pa0600101". Returns null when the active map has
	/// no floor parameters.
	/// </summary>
	private Texture _GetBuilingTexture()
	{
		DungeonMapCtrl map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		DungeonStageFloorParam floorParam = map.GetStageFloorParam();

		Texture texture = null;
		if( floorParam != null )
		{
			GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
			int resouceId = 600201;
			if( battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON )
			{
				resouceId = 600101;
			}

			texture = Resources.Load<Texture> ("MapParts/Texture/" + string.Format("pa{0:D7}", resouceId));
		}
		return texture;
	}
	
	/// <summary>
	/// Same as the bulge lookup with ids 600100 (dungeon) and 600200 (other battles), for example
	/// "pa0600200".
	/// </summary>
	private Texture _GetDepressionTexture()
	{
		DungeonMapCtrl map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		DungeonStageFloorParam floorParam = map.GetStageFloorParam();
		
		Texture texture = null;
		if( floorParam != null )
		{
			GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
			int resouceId = 600200;
			if( battleData.GetBattleType() == GameDefines.BATTLE_TYPE.BATTLE_TYPE_DUNGEON )
			{
				resouceId = 600100;
			}
			
			texture = Resources.Load<Texture> ("MapParts/Texture/" + string.Format("pa{0:D7}", resouceId));
		}
		return texture;
	}

	/// <summary>
	/// One cover slot: the shader colour and texture property names, plus the target type that
	/// holds the slot, or NONE when the slot is free.
	/// </summary>
	private class ColorShader
	{
		public DungeonMapDefine.POINT_TARGET_TYPE	pointTagetType;
		public string								colorName;
		public string								textureName;
	}
	

	//--------------------------------------------------------
	// パネルの点滅を停止
	//--------------------------------------------------------
	public void StopPointFlashing( DungeonMapDefine.POINT_TARGET_TYPE pointTargetType )
	{
		Material material = m_mapObject.GetComponent<Renderer>().material;
		Material material2 = null;
		if( m_mapObject2 != null )
		{
			material2 = m_mapObject2.GetComponent<Renderer>().material;
		}
		foreach( ColorShader colorShader in m_colorShaderList )
		{
			if( colorShader.pointTagetType != pointTargetType )
			{
				continue;
			}
			colorShader.pointTagetType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_NONE;
			material.SetColor( colorShader.colorName, new Color( 0f, 0f, 0f, 0f ) );

			if( material2 != null )
			{
				material2.SetColor( colorShader.colorName, new Color( 0f, 0f, 0f, 0f ) );
			}
		}

		SetVisibleArrow( false );
	}
	//--------------------------------------------------------
	// パネルの点滅を停止
	//--------------------------------------------------------
	public void StopPointFlashing()
	{
		_ApplyPointFlashing( false, DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_NONE );

		SetVisibleArrow( false );
	}
	//--------------------------------------------------------
	// パネルの点滅を要求
	//--------------------------------------------------------
	public void RequestPointFlashing( DungeonMapDefine.POINT_TARGET_TYPE pointTargetType )
	{
		_ApplyPointFlashing( true, pointTargetType );
	}
	//--------------------------------------------------------
	// パネルの点滅を反映
	//--------------------------------------------------------
	private void _ApplyPointFlashing( bool isFlashTile, DungeonMapDefine.POINT_TARGET_TYPE pointTargetType )
	{
		if( m_mapObject == null )
		{
			return;
		}
		Renderer renderer = m_mapObject.GetComponent<Renderer>();
		Material material = renderer.material;
		Material material2 = null;
		if( m_mapObject2 != null )
		{
			renderer = m_mapObject2.GetComponent<Renderer>();
			material2 = renderer.material;
		}
		if( isFlashTile == true )
		{
			// Checked before claiming, so the same type never holds two slots.
			bool isExist = m_colorShaderList.Exists( ( ColorShader element ) =>
			{
				return element.pointTagetType == pointTargetType;
			} );
			if( isExist == true )
			{	// 要素が存在していた場合
				return;
			}
			foreach( ColorShader colorShader in m_colorShaderList )
			{
				if( colorShader.pointTagetType != DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_NONE )
				{
					continue;
				}
				
				colorShader.pointTagetType = pointTargetType;
				
				material.SetColor( colorShader.colorName, pointTargetType.GetColor() );
				if( material2 != null )
				{
					material2.SetColor( colorShader.colorName, pointTargetType.GetColor() );
				}
				// Stops after the first free slot, so one request colours one slot.
				break;
			}
		}
		else
		{
			foreach( ColorShader colorShader in m_colorShaderList )
			{
				colorShader.pointTagetType = DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_NONE;
				material.SetColor( colorShader.colorName, colorShader.pointTagetType.GetColor() );
				if( material2 != null )
				{
					material2.SetColor( colorShader.colorName, colorShader.pointTagetType.GetColor() );
				}
			}
		}
	}

	/// <summary>
	/// Runs on every subscribed panel for each square reported in a skill range. It flashes when
	/// (x, y) is this square, or when the character covering (x, y) also covers this square. For
	/// example, a character covering (3,3), (3,4), (4,3) and (4,4) that is hit at (3,3) makes the
	/// panel at (4,4) flash too.
	/// </summary>
	private void _OnIncludedInSkillSpecifiedRange( CharacterCtrl owner, int x, int y, CharacterDefine.SKILL_EFFECT_TYPE skillEffectType )
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();

		if( ( m_mapPointInfo.x != x ) || ( m_mapPointInfo.y != y ) )
		{
			CharacterCtrl character = characterManager.GetCharacterByColliderPosition( x, y );
			if( character == null )
			{
				return;
			}

			// The Vector2 components are floats, but comparing them with the integer grid values
			// is exact for whole-number coordinates.
			bool isInculded = character.GetColliderPositionList().Exists( ( Vector2 element ) =>
			{
				return ( element.x == m_mapPointInfo.x ) && ( element.y == m_mapPointInfo.y );
			} );
			if( isInculded == false )
			{	// ﾏｯﾌﾟ上にｺﾘｼﾞｮﾝ座標が存在していなかった場合
				return;
			}
		}
		// Repeated events for the same square are absorbed by the duplicate check in
		// _ApplyPointFlashing, so INPUT still holds a single slot.
		RequestPointFlashing( DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_INPUT );

		if( m_component != null )
		{
			m_component.OnIncludedInSkillSpecifiedRange( owner, skillEffectType );
		}
	}

	public GameObject GetMapObject()
	{
		return m_mapObject;
	}

	/// <summary>
	/// Sets the main colour of every renderer on both objects, including children. This is separate
	/// from the cover slot colours used for flashing.
	/// </summary>
	public void ChangeColor( Color color )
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
	}

	//--------------------------------------------------------
	// 行き先の三角表示のオン/オフを設定
	//--------------------------------------------------------
	public void SetVisibleArrow( bool isVisible, float angle=0 )
	{
		if( m_component == null )
		{
			return;
		}
		m_component.SetVisibleArrow( isVisible, angle );
	}
}
