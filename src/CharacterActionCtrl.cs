/*
 * Holds the controllers every character action controller shares: movement, damage, death,
 * condition, HP condition, knock-back, shadow and avoidance. Initialize creates them all against
 * the owner, and Update ticks them in a fixed order each frame. Subclasses supply state and attack
 * controllers through GetStateCtrl and GetAttackCtrl. The hit and damage callbacks count events
 * within a turn and request tactical effects, and OnPanelEffect decides whether the panel under
 * the owner fires. Warp is a coroutine that hops the owner to a random valid tile. Turn counters
 * are cleared from outside through ResetOwnerTurnProperty and PartyTurnPropetiesReset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterActionCtrl
{
	private CharacterCtrl				m_owner				= null;

	private ChrMovementCtrl				m_movementCtrl		= null;

	private ChrDamageActionCtrl			m_damageActionCtrl	= null;
	private ChrDeadActionCtrl			m_deadActionCtrl	= null;
	private ChrConditionCtrl			m_conditionCtrl		= null;
	private ChrHpConditionCtrl			m_hpConditionCtrl	= null;

	private ChrKnockBackCtrl			m_knockBackCtrl		= null;

	private ChrShadowCtrl				m_shadowCtrl		= null;

	private ChrAvoidCtrl				m_avoidCtrl			= null;


	/// <summary>
	/// Node of a panel effect still in progress; it is ended before another panel fires, or in
	/// EndPanelEffect.
	/// </summary>
	private PanelNode					m_panelNode			= null;
	/// <summary>
	/// Last panel type stepped on, recorded only for owners that are not EnemyCtrl.
	/// </summary>
	private	PanelDefine.PANEL_TYPE		m_panelType			= PanelDefine.PANEL_TYPE.PANEL_TYPE_NONE;

	/// <summary>
	/// Non-friendly hits dealt since ResetOwnerTurnProperty; the next field counts damage taken
	/// since PartyTurnPropetiesReset.
	/// </summary>
	private	int							m_hitCount			= 0;
	private int							m_damageCount		= 0;

	private	bool						m_prevFlash			= false;
	/// <summary>
	/// Reserved map tile as x then y; GetReservePos returns a new two-element copy of it.
	/// </summary>
	private int[]						m_reservePos		= new int[2];

	public	CharacterActionCtrl()
	{
	}

	/// <summary>
	/// Every sub-controller gets the same owner; this must run before Update or any callback, since
	/// those read m_owner and the sub-controllers.
	/// </summary>
	public virtual void		Initialize( CharacterCtrl owner )
	{
		m_owner	= owner;

		m_movementCtrl	= new ChrMovementCtrl();
		if( m_movementCtrl != null )
		{
			m_movementCtrl.Initialize( m_owner );
		}
		m_damageActionCtrl	= new ChrDamageActionCtrl();
		if( m_damageActionCtrl != null )
		{
			m_damageActionCtrl.Initialize( m_owner );
		}
		m_deadActionCtrl	= new ChrDeadActionCtrl();
		if( m_deadActionCtrl != null )
		{
			m_deadActionCtrl.Initialize( m_owner );
		}
		m_conditionCtrl		= new ChrConditionCtrl();
		if( m_conditionCtrl != null )
		{
			m_conditionCtrl.Initialize( m_owner );
		}
		m_hpConditionCtrl	= new ChrHpConditionCtrl();
		if( m_hpConditionCtrl != null )
		{
			m_hpConditionCtrl.Initialize( m_owner );
		}
		m_knockBackCtrl		= new ChrKnockBackCtrl();
		if( m_knockBackCtrl != null )
		{
			m_knockBackCtrl.Initialize( m_owner );
		}
		m_shadowCtrl		= new ChrShadowCtrl();
		if( m_shadowCtrl != null )
		{
			m_shadowCtrl.Initialize( m_owner );
		}
		m_avoidCtrl			= new ChrAvoidCtrl();
		if( m_avoidCtrl != null )
		{
			m_avoidCtrl.Initialize( m_owner );
		}
	}

	public void		ResetOwnerTurnProperty()
	{
		m_hitCount	= 0;

		ChrStateCtrl		stateCtrl	= GetStateCtrl();
		if( stateCtrl != null )
		{
			// The hit counter feeds the multi-attack check in OnHitAttack; a state controller,
			// when a subclass supplies one, resets its own per-turn values.
			stateCtrl.ResetOwnerTurnProperty();
		}
	}

	public void		PartyTurnPropetiesReset()
	{
		m_damageCount	= 0;
	}

	/// <summary>
	/// Ticks the shared controllers with movement first and avoidance last; the state and attack
	/// controllers are not ticked here.
	/// </summary>
	public virtual void		Update()
	{
		if( m_movementCtrl != null )
		{
			m_movementCtrl.Update();
		}
		if( m_damageActionCtrl != null )
		{
			m_damageActionCtrl.Update();
		}
		if( m_conditionCtrl != null )
		{
			m_conditionCtrl.Update();
		}
		if( m_deadActionCtrl != null )
		{
			m_deadActionCtrl.Update();
		}
		if( m_hpConditionCtrl != null )
		{
			m_hpConditionCtrl.Update();
		}

		if( m_knockBackCtrl != null )
		{
			m_knockBackCtrl.Update();
		}

		if( m_shadowCtrl != null )
		{
			m_shadowCtrl.Update();
		}
		if( m_avoidCtrl != null )
		{
			m_avoidCtrl.Update();
		}
	}

	public virtual	void		OnHitAttack( DamageDefines.DAMAGE_RESULT result )
	{
		ChrActionProperties		properties	= m_owner.GetActionProperties();

		GameProperties			gProp		= GameManager.GetInstance().GetGameProperties();
		ChrTacticalEffectCtrl	effectCtrl	= m_owner.GetTacticalEffectCtrl();

		// Friendly fire neither counts as a hit nor adds to the party attack count, and it blocks
		// most effects below; miss and range-bomb trap effects are still requested for it.
		if (!result.isFriendFire)
		{
			m_hitCount++;

			gProp.AddPartyAttackCount( m_owner.GetPlayerType() );
		}
		if (result.isSleepingAttack && !result.isFriendFire)
		{
			effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_SLEEP_ATTACK, result );
		}

		if (result.isDefPowerDownAttack && !result.isFriendFire)
		{
			effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_DEF_POWER_DOWN_DAMAGE, result );
		}

		if (result.isChikinAttack && !result.isFriendFire)
		{
			effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_CHIKIN_ATTACK, result );
		}

		// The second and later non-friendly hits in the owner's turn request a multi-attack
		// effect: hit counts 1, 2 and 3 give none, one and one.
		if( m_hitCount > 1 && !result.isFriendFire)
		{
			effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_MULTI_ATTACK, result );
		}

		if (result.trapType == DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_RANGE_BOM)
		{
			effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_RANGE_TILE_TRIGGER, result );
		}

		if (result.isMiss)
		{
			effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_ATTACK_MISS, result );
		}

		if (result.trapType == DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_ARROW && !result.isFriendFire)
		{
			effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_ARROW_ATTACK, result );
		}

		if( result.trapType == DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_BOM && !result.isFriendFire)
		{
			effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_BOM_ATTACK, result );
		}

		if (result.isFinish && !result.isFriendFire)
		{
			effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_FINISH, result );

			// A finishing blow also becomes a multi finish when the party has attacked more than
			// once, and a quick finish when the owner has either quick flag.
			if( gProp.GetPartyAttackCount( m_owner.GetPlayerType() ) > 1 )
			{
				effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_MULTI_FINISH, result );
			}

			if( properties.IsFlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_QUICK ) ||
				properties.IsFlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_QUICK_TURN ) )
			{
				effectCtrl.RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_QUICK_FINISH, result );
			}
		}
	}

	public	void			OneFlash()
	{
		CoroutineManager	coMane	= GameManager.GetInstance().GetCoroutineManager();
		coMane.Coroutine( _OneFlash(), null );
	}

	/// <summary>
	/// Flashes in two 0.1 s phases: each colour channel rises from 1 to 3, then falls back. A 0.016
	/// s frame moves val by 0.16, which gives a channel value of 1.32.
	/// </summary>
	private				IEnumerator		_OneFlash()
	{
		float				duration	= 0.1f;

		float				val			= ( duration <= 0.0f ) ? 1.0f : 0.0f;
			
		while( true )
		{
			val	+=	Time.deltaTime / duration;
			
			float			alpha		= Mathf.Lerp( 1.0f, 3.0f, val );
			Color			color		= new Color( alpha, alpha, alpha, 1.0f );
			
			m_owner.GetModelCtrl().SetColor( color );
			
			if( val >= 1.0f )
			{
				break;
			}
			else
			{
				yield return	null;
			}
		}

		duration	= 0.1f;
		val			= ( duration <= 0.0f ) ? 1.0f : 0.0f;
		while( true )
		{
			val	+=	Time.deltaTime / duration;
			
			// Lerp clamps its t argument, so once val passes 1 the colour settles at exactly 1 and
			// the model ends white.
			float				alpha		= Mathf.Lerp( 1.0f, 3.0f, 1.0f-val );
			Color				color		= new Color( alpha, alpha, alpha, 1.0f );
			
			m_owner.GetModelCtrl().SetColor( color );
			
			if( val >= 1.0f )
			{
				break;
			}
			else
			{
				yield return	null;
			}
		}
	}

	public	void			UnRequestFlash()
	{
		// Sets the model colour to white, the same end state _OneFlash reaches.
		m_owner.GetModelCtrl().SetColor( Color.white );
	}

	public	void			RequestFlash()
	{
	}

	public void			ReservePos( int[] pos )
	{
		// Keeps a reference to the caller's array rather than a copy, so later writes to that
		// array by the caller change the reserved tile.
		m_reservePos	= pos;
	}

	public int[]		GetReservePos()
	{
		int[]		reservePos	= new int[2];

		reservePos[ 0 ]	= m_reservePos[ 0 ];
		reservePos[ 1 ]	= m_reservePos[ 1 ];

		return	reservePos;
	}

	public virtual	void		OnObjectEffect()
	{
		DungeonMapObjectManager		mObjMane	= GameManager.GetInstance().GetDungeonMapObjectManager();
		int[]						mapPos		= m_owner.GetMapPosition();
		// Only the object on the owner's current map tile reacts; if there is no object, nothing
		// happens.
		DungeonMapObjectCtrl		objCtrl		= mObjMane.GetObjectByPosition( mapPos[0], mapPos[1] );
		
		if( objCtrl != null )
		{
			objCtrl.OnEffect( m_owner );
		}
	}

	public virtual	void		OnPanelEffect()
	{
		DungeonMapManager			mapMane		= GameManager.GetInstance().GetDungeonMapManager();
		ParameterManager			paramMane	= GameManager.GetInstance().GetParamManager();
		DungeonMapCtrl				mapCtrl		= mapMane.GetActiveMap();

		int[]						mapPos		= m_owner.GetMapPosition();
		DungeonMapDefine.DUNGEON_MAP_POINT_INFO		pointInfo	= mapCtrl.GetMapPointInfo( mapPos[0], mapPos[1] );
	
		//パネルの演出が終わっていなければ終わらせる///
		if( m_panelNode != null )
		{
			// A panel effect still running from an earlier step is ended first, so at most one
			// panel node is held.
			m_panelNode.EndPanelEffect();
			m_panelNode	= null;
		}

		//敵なら紋章トラップか判断///
		MapPanel					mPanel		= pointInfo.mapPanel;
		if( mPanel != null )
		{
			bool			isMove	= mPanel.IsTriggerMove();	//移動すれば発動するかどうか///
			bool			isTrigger	= false;

			if( isMove )
			{
				// A movement-triggered panel fires only if the previous action was one of the
				// eight walks or a move; any other action, or no state controller, leaves
				// isTrigger false.
				ChrStateCtrl		stateCtrl	= GetStateCtrl();
				if( stateCtrl != null )
				{
					CharacterDefine.CHR_ACTION_TYPE		prevAction	= stateCtrl.GetPrevActionType();
					switch( prevAction )
					{
						case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:
						case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:
						case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:
						case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:
						case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:
						case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:
						case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:
						case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:
						case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_MOVE:
							isTrigger	= true;
							break;
					}
				}
			}
			else
			{
				isTrigger	= true;							//移動しな場合は常に発動///
			}

			// An enemy skips a panel paired with its enemy id in the ignore list and never records
			// m_panelType; any other owner fires the panel when triggered and always records its
			// type.
			EnemyCtrl		eCtrl	= m_owner as EnemyCtrl;
			if( eCtrl != null )
			{
				//敵とパネルがマッチするか///
				PanelParam		panelParam		= paramMane.GetPanelParam( mPanel.GetPanelId() );

				bool			isIgnoreMatch	= false;
				EnemyParam		param			= eCtrl.GetEnemyParam();
				List<PanelIgnoreParam>		pIgList	= paramMane.GetPanelIgnoreParamList();

				// Linear scan for an entry matching both enemy id and panel id; the first match
				// ends it.
				foreach( PanelIgnoreParam pIg in pIgList )
				{
					if( pIg.enemy_id == param.id && pIg.panel_id == panelParam.id )
					{
						isIgnoreMatch	= true;
						break;
					}
				}

				if( !isIgnoreMatch && isTrigger )
				{
					m_panelNode	= mPanel.OnPanelEffect( m_owner );
				}
			}
			else
			{
				if( isTrigger )
				{
					m_panelNode	= mPanel.OnPanelEffect( m_owner );
				}
				m_panelType	= mPanel.GetPanelType();
			}
		}
	}

	public virtual	void		EndPanelEffect()
	{
		if( m_panelNode != null )
		{
			m_panelNode.EndPanelEffect();
			m_panelNode	= null;
		}
	}

	public PanelDefine.PANEL_TYPE	GetPanelType()
	{
		return	m_panelType;
	}

	public virtual	void		OnDamage( DamageDefines.DAMAGE_INFO info, ref DamageDefines.DAMAGE_RESULT result )
	{
		ChrStatus		status	= m_owner.GetStatus();
		if( m_damageActionCtrl != null )
		{
			// The damage controller takes result by reference, so the flags checked below are its
			// values after that call.
			m_damageActionCtrl.OnDamage( info, ref result );
		}
		if( info.damageElementType != DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY && !result.isFriendFire && !result.isMiss )
		{
			m_damageCount++;
			// Counting starts from the second qualifying hit since PartyTurnPropetiesReset, and
			// only while the owner has HP left; recovery, friendly fire and misses are not
			// counted.
			if( m_damageCount > 1 && !result.isFriendFire && status.GetHpValue() > 0)
			{
				m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_RESIST, result );
			}

		}

		CameraManager			cManager		= GameManager.GetInstance().GetCameraManager();
		CameraCtrl				cameraCtrl		= cManager.GetActiveCamera();
		// Only a dungeon camera reacts to the action; other cameras are left alone.
		if( cameraCtrl is DungeonCamera )
		{
			DungeonCamera		dCamera			= cameraCtrl as DungeonCamera;
			dCamera.OnOneAction( m_owner );
		}
	}

	public virtual ChrStateCtrl		GetStateCtrl()
	{
		// The base class has no state controller; subclasses return their own.
		return	null;
	}

	public virtual ChrAttackCtrl	GetAttackCtrl()
	{
		return	null;
	}

	public virtual ChrMovementCtrl	GetMovementCtrl()
	{
		return	m_movementCtrl;
	}

	public ChrDeadActionCtrl		GetDeadActionCtrl()
	{
		return	m_deadActionCtrl;
	}

	public	ChrKnockBackCtrl		GetKnockBackCtrl()
	{
		return	m_knockBackCtrl;
	}

	public ChrAvoidCtrl				GetAvoidCtrl()
	{
		return	m_avoidCtrl;
	}

	public ChrHpConditionCtrl		GetHpConditionCtrl()
	{
		return	m_hpConditionCtrl;
	}

	public ChrShadowCtrl			GetShadowCtrl()
	{
		return	m_shadowCtrl;
	}

	public ChrConditionCtrl			GetConditionCtrl()
	{
		return	m_conditionCtrl;
	}

	public ChrDamageActionCtrl		GetDamageActionCtrl()
	{
		return	m_damageActionCtrl;
	}

	/// <summary>
	/// Runs as a coroutine and ends at once if there is no active map.
	/// </summary>
	public IEnumerator		Warp()
	{
		CameraManager			cameraManager		= GameManager.GetInstance().GetCameraManager();
		DungeonMapManager		mapManager			= GameManager.GetInstance().GetDungeonMapManager();
		DungeonMapCtrl			activeMap			= mapManager.GetActiveMap();

		//NULLチェック///
		if( activeMap != null )
		{
			Vector3		fromPos	= m_owner.GetPosition();
			Vector3		toPos	= fromPos;
			int[]		toMapPos	= null;

			int			width	= activeMap.GetWidth();
			int			height	= activeMap.GetHeight();
			
			List<int[]>			posList	= new List<int[]>();
			// Gathers every tile IsAbleToWarp accepts for the owner by scanning the whole width
			// times height of the map.
			for( int x=0; x<width; x++ )
			{
				for( int y=0; y<height; y++ )
				{
					if( activeMap.IsAbleToWarp( x, y, m_owner, true, true ) )
					{
						int[]	pos	= new int[2];
						pos[0]	= x;
						pos[1]	= y;

						posList.Add( pos );
					}
				}
			}
			
			// With no valid tile, toPos stays fromPos and the hop below plays in place.
			if( posList.Count > 0 )
			{
				// One candidate tile is picked at random with FSRandom.Range over 0 and the list
				// count.
				toMapPos	= posList[ FSRandom.Range( 0, posList.Count ) ];

				//位置を取得///
				float		posHeight	= activeMap.GetMapPostionHeight( toMapPos[ 0 ], toMapPos[ 1 ] );

				// A boss lands at height 0 and half a tile off on x and z, matching BossCtrl's
				// regular position.
				if( m_owner.IsBoss() )
				{
					posHeight	= 0.0f;
				}
				toPos	= new Vector3( toMapPos[0], posHeight, toMapPos[1] );
				if( m_owner.IsBoss() )
				{
					toPos	+= ( Vector3.forward + Vector3.right ) * 0.5f;
				}

				//座標を更新///
				m_owner.SetMapPosition( toMapPos );

				//操作していた場合は行動を強制キャンセル///
				CharacterOperator	opCtrl	= m_owner.GetOperator();
				// Clears any selection held by the owner's manipulator, then cancels the current
				// action through the state controller if there is one.
				opCtrl.GetManipurator().ClearSelect();

				//行動キャンセル///
				ChrStateCtrl			stateCtrl	= GetStateCtrl();
				if( stateCtrl != null )
				{
					stateCtrl.CancelCant();
				}
			}

			//カメラを固定にする+キャラにカメラを近づける///
			CameraCtrl				cameraCtrl		= cameraManager.GetActiveCamera();
			// The camera stops following, moves to a fixed point and then looks at the owner's
			// body on each frame of the hop.
			cameraCtrl.SetTarget( null );
			cameraCtrl.SetFocusOwner( -1 );
			cameraCtrl.SetPosition( new Vector3( -1.5f, 2.5f, -1.5f ) );

			//ワープ中は影を非表示にする///
			m_owner.GetActionCtrl().GetShadowCtrl().SetAlpha( 0.0f );

			//移動///
			Vector3				moveVel	= (toPos - fromPos);
			// The hop lasts 0.75 s: x and z advance in step with each frame's share of the move,
			// while y is replaced by a sine arc that peaks at 2 when time reaches 0.375 s.
			const float			cons_t	= 0.75f;
			float				time	= 0.0f;
			Vector3				curPos	= fromPos;

			while( true )
			{
				Vector3		velocity	= moveVel/cons_t * Time.deltaTime;
				curPos	+= velocity;

				float				rate	= time / cons_t;
				curPos.y	= Mathf.Sin( rate * Mathf.PI ) * 2.0f;

				time	+= Time.deltaTime;

				// The frame that passes 0.75 s breaks without moving the owner, and the final
				// SetPosition puts it exactly on toPos, so leftover per-frame drift does not
				// remain.
				if( time > cons_t )
				{
					break;
				}

				m_owner.SetPosition( curPos );
				cameraCtrl.LookAt( m_owner.GetModelCtrl().GetBody().transform );

				yield return	null;
			}

			//影を元に戻す///
			m_owner.GetActionCtrl().GetShadowCtrl().SetAlpha( 1.0f );

			//終了する///
			m_owner.SetPosition( toPos );
		}
	}
}
