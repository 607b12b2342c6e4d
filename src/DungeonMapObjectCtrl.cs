/*
 * Controls one object placed on a dungeon map cell, and serves as the base class that subclasses
 * such as treasure boxes override through its virtual members. Initialize copies the init
 * parameters and grid cell, builds the model, and sets the model's height from the panel type. It
 * also creates a roulette when asked, registers a target with the global target manager, and may
 * play an appear sound. ObjectEffect applies the object to a character through an ObjectNode
 * chosen by object id, then only flags the object for destruction. Destruction has two steps:
 * RequestDestroy raises a flag read through IsRequestDestroy, and Destroy releases the model and
 * roulette.
 */
using ChrUtilities;
using UnityEngine;

public class DungeonMapObjectCtrl
{
	/// <summary>
	/// Kept as passed in; the object id, handle, roulette flag and the isGenerateInit sound flag
	/// are all read from it after Initialize.
	/// </summary>
	private DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM	m_initParam;
	/// <summary>
	/// A two-element grid cell that belongs to this object alone; it is copied on the way in and
	/// out, so callers' arrays never alias it.
	/// </summary>
	private int[]							m_mapPosition;
	private ObjectModelCtrl				m_modelCtrl;
	/// <summary>
	/// Raised only by RequestDestroy, and reset to false on each Initialize.
	/// </summary>
	private bool							m_isRequestDestroy;
	private ItemRouletteCtrl				m_itemRouletteCtrl;
	private DungeonMapObjectTargetCtrl 	m_targetCtrl;

	public int GetObjectId()
	{
		return m_initParam.objectId;
	}

	/// <summary>
	/// Needs GameManager's active map and battle state, because the panel under the object's cell
	/// and the current turn are read during setup.
	/// </summary>
	public virtual void Initialize( DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam )
	{
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		m_initParam = initParam;
		m_mapPosition = new int[] {m_initParam.mapPosition[0], m_initParam.mapPosition[1]};

		//初期化
		m_modelCtrl = new ObjectModelCtrl();
		
		if( m_modelCtrl != null )
		{
			m_modelCtrl.Initialize( this, m_initParam );
		}

		// This runs after the model is initialized, so it replaces whatever height the model set:
		// bulging panels get 0.35, depressions -0.5, and poison or swamp panels -0.4. Any other
		// panel type keeps the model's own y.
		PanelDefine.PANEL_TYPE panelType = dungeonMap.GetMapPanel( m_mapPosition[0], m_mapPosition[1] ).GetPanelType();
		
		if( panelType == PanelDefine.PANEL_TYPE.PANEL_TYPE_BULGING )
		{
			Vector3 pos = m_modelCtrl.GetPosition();
			pos.y = 0.35f;
			m_modelCtrl.SetPosition( pos );
		}
		else if( panelType == PanelDefine.PANEL_TYPE.PANEL_TYPE_DEPRESSION )
		{
			Vector3 pos = m_modelCtrl.GetPosition();
			pos.y = -0.5f;
			m_modelCtrl.SetPosition( pos );
		}
		//毒、沼地の場合はちょっと下げる
		else if( panelType == PanelDefine.PANEL_TYPE.PANEL_TYPE_POISON
		      || panelType == PanelDefine.PANEL_TYPE.PANEL_TYPE_SWAMP )
		{
			Vector3 pos = m_modelCtrl.GetPosition();
			pos.y = -0.4f;
			m_modelCtrl.SetPosition( pos );
		}

		//ルーレットの生成
		if( m_initParam.isRoulette == true )
		{
			m_itemRouletteCtrl = new ItemRouletteCtrl();
			
			if( m_itemRouletteCtrl != null )
			{
				m_itemRouletteCtrl.Initialize( this );
			}
		}

		m_isRequestDestroy = false;
		
		//ターゲットの追加
		m_targetCtrl = new DungeonMapObjectTargetCtrl();
		m_targetCtrl.Initialize( this );
		// The same instance is returned later by GetTargetCtrl.
		GameManager.GetInstance().GetTargetManager().AddTarget( m_targetCtrl );

		BattleStateManager battleManager = GameManager.GetInstance().GetBattleStateManager();
		
		// 2ターン目以上の場合のみ出現SEを鳴らす
		if( 1 < battleManager.GetCurrentTurn() )
		{
			_GenerateSE();
		}
	}

	public virtual void Update()
	{
		if (m_itemRouletteCtrl != null)
		{
			m_itemRouletteCtrl.Update();
		}
	}

	public virtual void OnDamage( DamageDefines.DAMAGE_INFO info )
	{
	}

	public virtual void OnEffect( CharacterCtrl triggerChr )
	{
	}

	public virtual void OnTurnNext()
	{
	}
	
	public int GetHandle()
	{
		return m_initParam.handle;
	}

	public virtual bool IsAbleToMove()
	{
		return false;
	}

	/// <summary>
	/// Returns a fresh copy, so editing the result does not move the object.
	/// </summary>
	public int[] GetMapPosition()
	{
		return new int[]{ m_mapPosition[0], m_mapPosition[1] };
	}
	
	public void SetMapPosition( int[] pos )
	{
		// Copies only the first two entries, so pos needs at least two elements; the model's world
		// position is not changed here.
		m_mapPosition = new int[] {pos[0],pos[1]};
	}

	public Vector3 GetPosition()
	{
		return m_modelCtrl.GetPosition();
	}

	public Quaternion GetQuaternion()
	{
		return m_modelCtrl.GetQuaternion();
	}
	
	public void SetQuaternion( Quaternion qut )
	{
		m_modelCtrl.SetQuaternion( qut );
	}
	
	public void SetPosition( Vector3 pos )
	{
		m_modelCtrl.SetPosition( pos );
	}

	public bool IsRequestDestroy()
	{
		return m_isRequestDestroy;
	}

	public void RequestDestroy()
	{
		// Only raises the flag; nothing is released until Destroy runs.
		m_isRequestDestroy = true;
	}

	/// <summary>
	/// After this m_modelCtrl is null, so GetPosition, SetPosition, the quaternion accessors,
	/// SetColor and SetActive throw a NullReferenceException if called.
	/// </summary>
	public virtual void Destroy()
	{
		if( m_modelCtrl != null )
		{
			m_modelCtrl.Destroy();
			m_modelCtrl = null;
		}

		if (m_itemRouletteCtrl != null)
		{
			m_itemRouletteCtrl.Destroy();
		}
	}

	public virtual ObjectModelCtrl GetModelCtrl()
	{
		return m_modelCtrl;
	}

	public virtual int GetAttackedChrHandle()
	{
		return -1;
	}

	// ItemRouletteCtrlをもっているか？
	public virtual bool HasItemRouletteCtrl()
	{
		return false;
	}

	// アクション中か？
	public virtual bool IsInAction()
	{
		return false;
	}

	public virtual void SetAction( bool action )
	{
	}

	// ルーレットのコントローラ
	public virtual ItemRouletteCtrl GetItemRouletteCtrl()
	{
		return m_itemRouletteCtrl;
	}

	//ターゲットコントローラーの取得
	public TargetCtrl GetTargetCtrl()
	{
		return m_targetCtrl;
	}
	
	public virtual int GetTreasureItemGroupId()
	{
		return -1;
	}
	
	// 出現SEを鳴らす
	private void _GenerateSE()
	{
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();

		if (!m_initParam.isGenerateInit)
		{
			// Sound id 105 plays only when isGenerateInit is false; Initialize calls this only
			// after turn 1.
			soundManager.GenerateSE( 105, 0.0f, false );
		}
	}
	
	public void SetColor( Color color )
	{
		// Applies the tint to every Renderer under the model, including inactive children' parents
		// only as Unity returns them; it does nothing when the model has no GameObject.
		GameObject model = m_modelCtrl.GetGameObject();

		if( model != null )
		{
			Renderer[] renderers = model.GetComponentsInChildren<Renderer>();
			foreach( Renderer renderer in renderers )
			{
				renderer.material.color = color;
			}
		}
	}
	
	//オブジェクト使用時の効果
	public void ObjectEffect( CharacterCtrl targetChara, int[] mapPosition = null, bool isOnDamage = false )
	{
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		//使用された場所によって向きを変える
		ChrManipurator manipurator = targetChara.GetOperator().GetManipurator();
		
		// An explicit mapPosition wins; otherwise the cell stored on the character's manipulator
		// is used.
		int[]	usePos = mapPosition != null ? mapPosition : manipurator.GetObjectUsePos();
		
		int[] mapPos = targetChara.GetMapPosition();
		// The turn is decided by the manipulator's stored cell, even when mapPosition was passed.
		// Example: a character at (2,3) with usePos (2,4) is rotated from its own cell toward
		// (2,4); a stored (-1,-1) skips the turn.
		if( !_IsNullPos( manipurator.GetObjectUsePos() ) )
		{
			Quaternion quaternion = ChrUtility.ConvertPosToQuaternion(
			                           mapPos[0], mapPos[1],
			                           usePos[0], usePos[1] );
		
			targetChara.SetQuaternion( quaternion );
		}
		
		int objId = GetObjectId();
		
		ObjectNode objNode = null;
		// Each id builds exactly one node type with its fixed argument, for example 1300 builds a
		// recovery node with 50. Any id not listed logs an error and leaves objNode null.
		switch( objId )
		{
			//************ダメージオブジェクト**************
			case 100:
				objNode = new ObjectNode_Bom( 9000000 );
				break;
			case 200:
				objNode = new ObjectNode_Bom( 9001000 );
				break;
			case 300:
				objNode = new ObjectNode_Bom( 9002000 );
				break;
				
			//***********回復オブジェクト**************
			case 1500:
				objNode = new ObjectNode_Recovery( 100 );
				break;
			case 1300:
				objNode = new ObjectNode_Recovery( 50 );
				break;
			case 1600:
				objNode = new ObjectNode_Recovery( 30 );
				break;

			//***********状態回復効果の薬オブジェクト**************
			case 1200:
				objNode = new ObjectNode_PoisonDrug();
				break;
			case 1400:
				objNode = new ObjectNode_HealthfinessDrug();
				break;
			case 2700:
				objNode = new ObjectNode_Arrow();
				break;
			default:
				DebugLog.LogError( "対応されていないオブジェクトタイプ" );
				break;
		}

		// The node is initialized and begun before the map's OnEffect runs, and the node's point
		// target type is passed on with usePos.
		if( objNode != null )
		{
			objNode.Initialize( this );
			objNode.Begin( targetChara );

			// ポイントターゲットを設定したターゲットを全てポイントターゲット状態にする 
			dungeonMap.OnEffect( objNode.GetPointTargetType() , usePos );
		}
		
		// This runs in every case, including an unknown id, so the object is always flagged for
		// destruction once used.
		_DestroyObject(targetChara , isOnDamage );
	}

	// オブジェクトの削除
	private void _DestroyObject( CharacterCtrl targetCtrl , bool isOnDamage )
	{
		ChrManipurator manipurator = targetCtrl.GetOperator().GetManipurator();

		// Damage-triggered use keeps the character's current selection; a normal use clears it.
		if( !isOnDamage )
		{
			manipurator.ClearSelect();
		}

		RequestDestroy();
	}
	
	/// <summary>
	/// (-1,-1) is the "no cell" marker; a cell with only one coordinate at -1 counts as real. The
	/// array needs at least two elements.
	/// </summary>
	private bool _IsNullPos( int[] pos )
	{
		if( pos[0] == -1 && pos[1] == -1 )return true;
		
		return false;
	}
	
	public virtual bool IsCollideBullet()
	{
		return false;
	}

	public void SetActive( bool active )
	{
		m_modelCtrl.GetGameObject().SetActive( active );
	}
}
