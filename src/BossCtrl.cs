/*
 * Builds a boss's stats, skills, animations and model placement from its init parameters and its
 * row in the enemy parameter table. Initialize stores the parameters and creates the enemy model
 * controller half a tile off on x and z. It then runs base initialisation, adds the two passive
 * skills and requests a wall-break lock. Every stat getter looks up the enemy row by character id
 * on each call instead of keeping it. Position and rotation setters update the model controller
 * before the base class. While the boss has the chicken condition, a fixed animation set replaces
 * its own and only one normal attack skill is available.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossCtrl : CharacterCtrl 
{
	/// <summary>
	/// Init parameters kept for later lookups (character id, animation id, player and hero type,
	/// operator); the stored position has its height set to zero.
	/// </summary>
	private CharacterDefine.CHR_INIT_PARAM				m_initInfo			= new CharacterDefine.CHR_INIT_PARAM();

	private EnemyModelCtrl								m_enemyModelCtrl	= null;

	public	BossCtrl()
	{
	}

	public override void			Initialize( CharacterDefine.CHR_INIT_PARAM initParam )
	{
		m_initInfo	= initParam;
		// The stored position loses its height, e.g. (4, 1.2, 7) becomes (4, 0, 7).
		m_initInfo.position	= new Vector3( m_initInfo.position.x, 0.0f, m_initInfo.position.z );
		m_enemyModelCtrl	= new EnemyModelCtrl();
		if( m_enemyModelCtrl != null )
		{
			// Offset of (0.5, 0, 0.5), the same one GetRegularPosition and
			// CharacterActionCtrl.Warp add for a boss.
			Vector3		opPos	= Vector3.forward + Vector3.right;
			opPos	*= 0.5f;
			m_enemyModelCtrl.Initialize( this, initParam.position+opPos, initParam.rotation, initParam.scale );
		}

		base.Initialize( initParam );

		// Runs after base.Initialize, which is where the special effect controller is read; both
		// passive skill ids from the enemy row are generated with a null second argument.
		EnemyParam			param		= GetEnemyParam();
		ChrSpEffectCtrl		spCtrl		= GetSpEffectCtrl();
		if( spCtrl != null )
		{
			spCtrl.GenerateSpEffect( param.passive_skill_1, null );
			spCtrl.GenerateSpEffect( param.passive_skill_2, null );
		}

		ChrActionProperties	properties	= GetActionProperties();
		properties.RequestLock( CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_BREAK );
	}

	public override void			Update()
	{
		if( m_enemyModelCtrl != null )
		{
			m_enemyModelCtrl.Update();
		}

		base.Update();
	}

	public override string		GetName()
	{
		EnemyParam			param	= GetEnemyParam();
		return	param.name;
	}

	private	float				_GetKarmaRate()
	{
		return	1.0f;
	}

	public override float		GetDeflection()
	{
		EnemyParam		param	= GetEnemyParam();
		// Converts the table's percentage to a fraction, e.g. a deflection of 25 returns 0.25.
		float			rate	= param.deflection * 0.01f;

		return	rate;
	}

	public override int			GetMaxHp()
	{
		EnemyParam		param	= GetEnemyParam();
		float			hp		= param.hp;
		// Table stats are floats and get floored, so 12.9 gives 12; hit, critical, avoid, powers
		// and defences below follow the same pattern.
		int				iValue	= Mathf.FloorToInt( hp );
		return	iValue;
	}

	public override int			GetModelId()
	{
		EnemyParam		param	= GetEnemyParam();

		// model_id is held as a string; int.Parse throws a FormatException if it is not a whole
		// number.
		return	int.Parse( param.model_id );
	}

	public override int			GetHit()
	{
		EnemyParam		param	= GetEnemyParam();
		float			hit		= param.hit;
		int				iValue	= Mathf.FloorToInt( hit );
		return	iValue;
	}


	public override int			GetCritical()
	{
		EnemyParam		param	= GetEnemyParam();
		float			critical= param.critical_rate;
		int				iValue	= Mathf.FloorToInt( critical );
		return	iValue;
	}

	public override int			GetAvoid()
	{
		EnemyParam		param	= GetEnemyParam();
		float			avoid	= param.avoid;
		int				iValue	= Mathf.FloorToInt( avoid );
		return	iValue;
	}

	public override int			GetPhisicalPower()
	{
		EnemyParam		param		= GetEnemyParam();
		float			power		= param.physical_power;
		int				iValue	= Mathf.FloorToInt( power );
		return	iValue;
	}

	public override int			GetMagicPower()
	{
		EnemyParam		param		= GetEnemyParam();
		float			power		= param.magical_power;
		int				iValue	= Mathf.FloorToInt( power );
		return	iValue;
	}

	public override int			GetPhisicalDefense()
	{
		EnemyParam		param		= GetEnemyParam();
		float			defense		= param.physical_deffence;
		int				iValue	= Mathf.FloorToInt( defense );
		return	iValue;
	}

	public override int			GetMagicDefense()
	{
		EnemyParam		param		= GetEnemyParam();
		float			defense		= param.magical_deffence;
		int				iValue	= Mathf.FloorToInt( defense );
		return	iValue;
	}

	public override EnemyParam	GetEnemyParam()
	{
		// Fetched from the parameter manager on each call, keyed by the init character id.
		ParameterManager	paramMane	= GameManager.GetInstance().GetParamManager();
		return	paramMane.GetEnemyParam( m_initInfo.chrId );
	}

	public override int				GetEnemyId()
	{
		return	m_initInfo.chrId ;
	}

	public override	ChrModelCtrl	GetModelCtrl()
	{
		return	m_enemyModelCtrl;
	}

	public override ChrAnimParam	GetAnimParam()
	{
		ParameterManager	paramMane	= GameManager.GetInstance().GetParamManager();

		CharacterActionCtrl	actionCtrl	= GetActionCtrl();
		if( actionCtrl != null )
		{
			ChrConditionCtrl	conditionCtrl	= actionCtrl.GetConditionCtrl();
			// While the chicken condition is on, the fixed animation parameter 201 replaces the
			// boss's own animation id.
			if( conditionCtrl.IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN ) )
			{
				return	paramMane.GetChrAnimParam( 201 );
			}
		}

		return	paramMane.GetChrAnimParam( m_initInfo.animId );
	}

	public override CharacterDefine.PLAYER_TYPE	GetPlayerType()
	{
		// An override player type takes precedence whenever it is not NONE; GetOriginPlayerType
		// ignores it.
		if( GetOverridePlayerType() != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE )
		{
			return	GetOverridePlayerType();
		}

		return	m_initInfo.playerType;
	}

	public override CharacterDefine.PLAYER_TYPE	GetOriginPlayerType()
	{
		return	m_initInfo.playerType;
	}

	public override CharacterDefine.HERO_TYPE	GetHeroType()
	{
		return	m_initInfo.heroType;
	}

	public override Vector3		GetPosition()
	{
		Vector3			pos	= m_enemyModelCtrl.GetPosition();
		return	pos;
	}

	public override List<Vector2>		GetColliderPositionList()
	{
		List<Vector2>	posList	= new List<Vector2>();

		int[]			mapPos	= GetMapPosition();

		// Each offset in the boss collider table is added to the boss's map tile, e.g. tile (3, 4)
		// with offset (1, 0) yields (4, 4).
		foreach( Vector2 basePos in CharacterDefine.Constants.BOSS_COLLIDER_POSITION )
		{
			Vector2		pos	= new Vector2( mapPos[0]+basePos.x, mapPos[1]+basePos.y );
			posList.Add( pos );
		}

		return	posList;
	}

	public override void		SetPosition( Vector3 pos )
	{
		// The model moves first, then the base class records the same position.
		m_enemyModelCtrl.SetPosition( pos );

		base.SetPosition( pos );
	}

	public override Quaternion 	GetQuaternion()
	{
		return	m_enemyModelCtrl.GetQuaternion();
	}

	public override void		SetQuaternion( Quaternion quat )
	{
		m_enemyModelCtrl.SetQuaternion( quat );

		base.SetQuaternion( quat );
	}

	public override bool		IsBoss()
	{
		return	true;
	}

	public override ActionSkillParam	GetSkillParam( CharacterDefine.SKILL_TYPE type )
	{
		ParameterManager		paramMane		= GameManager.GetInstance().GetParamManager();
		ActionSkillParam		skillParam		= null;

		CharacterActionCtrl		actionCtrl		= GetActionCtrl();
		if( actionCtrl != null )
		{
			// Under the chicken condition only the normal attack is usable, mapped to the fixed
			// skill 11001; every other skill type returns null.
			if( actionCtrl.GetConditionCtrl().IsCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN ) )
			{
				switch( type )
				{
					case CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK:
						return	paramMane.GetActionSkillParam( 11001 );
				}

				return	null;
			}
		}


		EnemyParam				param			= GetEnemyParam();
		// Slots 1 to 4 read action_skill_id_1 to _4 and the normal attack reads action_skill_id_5;
		// an id of zero or below, or any other skill type, returns null.
		switch( type )
		{
			case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1:
				skillParam	= ( param.action_skill_id_1 > 0 ) ? paramMane.GetActionSkillParam( param.action_skill_id_1 ) : null;
				break;
			case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2:
				skillParam	= ( param.action_skill_id_2 > 0 ) ? paramMane.GetActionSkillParam( param.action_skill_id_2 ) : null;
				break;
			case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3:
				skillParam	= ( param.action_skill_id_3 > 0 ) ? paramMane.GetActionSkillParam( param.action_skill_id_3 ) : null;
				break;
			case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4:
				skillParam	= ( param.action_skill_id_4 > 0 ) ? paramMane.GetActionSkillParam( param.action_skill_id_4 ) : null;
				break;
			case CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK:
				skillParam	= ( param.action_skill_id_5 > 0 ) ? paramMane.GetActionSkillParam( param.action_skill_id_5 ) : null;
				break;
		}

		return	skillParam;
	}

	public override int			GetPersonalityId()
	{
		EnemyParam		param	= GetEnemyParam();
		return	param.ai_id;
	}

	public override Vector3		GetRegularPosition()
	{
		// The base position is dropped to height 0 and shifted half a tile on x and z, e.g. (2, 1,
		// 5) becomes (2.5, 0, 5.5).
		Vector3		position	= base.GetRegularPosition();
		position.y	= 0.0f;

		Vector3		opPos	= Vector3.forward + Vector3.right;
		opPos	*= 0.5f;

		position			+= opPos;

		return	position;
	}

	public override void		ReturnOperator()
	{
		// Switches back to the operator given in the init parameters.
		ChangeOperator( m_initInfo.chrOperator );
	}

	public override int			GetHeight()
	{
		return	GetEnemyParam().height;
	}

	public	string				GetDeadStoryName()
	{
		// The enemy id is cast to ENEMY_ID to look up the death story name; the appearance lookup
		// below works the same way.
		return	EnumExtensions.GetDeadStoryName( (ENEMY_ID)GetEnemyId() );
	}

	public	string				GetAppearanceStoryName()
	{
		return	EnumExtensions.GetAppearanceStoryName( (ENEMY_ID)GetEnemyId() );
	}
}
