/*
 * Moves one bullet across the map grid cell by cell and applies its damage. Initialize records the
 * launch cell and spawns the bullet's effect. Update then cycles through three states: NONE waits
 * until the effect is ready and takes one grid step in _SetupMove, MOVE slides the effect toward
 * that cell over MOVE_END_TIME, and FINISH counts the step until bullet_length steps are done.
 * OnHitAttack handles a hit, generating damage at most once per cell and ending bullets that do
 * not pierce. The end is signalled through m_requestDestroy.
 */
using UnityEngine;
using BulletDefine;
using SfxDefines;
using DamageDefines;
using ChrUtilities;
using System.Collections.Generic;
using CharacterDefine;
using VectorUtility;
//==================================================================================
// BulletCtrl.cs
//==================================================================================
public class BulletCtrl{
	//==============================================================================
	// private field
	//==============================================================================
	private const float				MOVE_END_TIME = 0.2f;
	private BulletDefine.BULLET_INIT_PARAM			m_initParam;
	/// <summary>
	/// Grid cell the bullet occupies, X then Z; after Initialize it is the same array as the init
	/// param's mapPosition, and _SetupMove changes it in place.
	/// </summary>
	private int[]					m_bulletPos = new int[2];
	/// <summary>
	/// World position of the effect, which slides between cells while m_bulletPos already holds the
	/// destination cell.
	/// </summary>
	private Vector3					m_position;
	private BULLET_STATE			m_bulletState;
	private Vector3					m_movePlanPosition;
	private Quaternion				m_movePlanQuaternion;
	/// <summary>
	/// World offset of one step after SetY0W0; _UpdateMove scales each frame's motion by it.
	/// </summary>
	private Vector3					m_moveLength;
	private Vector3					m_actionPrevPosition;
	/// <summary>
	/// Distance covered so far in the current step, compared with m_moveLength to end the step.
	/// </summary>
	private Vector3					m_moveVelocity;
	/// <summary>
	/// Steps completed, compared with bullet_length in the FINISH state.
	/// </summary>
	private int						m_count;
    /// <summary>
    /// Cells where damage was already generated, so a piercing bullet damages each cell at most
    /// once.
    /// </summary>
    List<int[]>                     m_damageGenPosList = new List<int[]>();
    bool                            m_requestDestroy;
	private SfxCtrl					m_bulletSfx;
	/// <summary>
	/// Set by the effect's creation callback; Update does not take the first step before this.
	/// </summary>
	private bool					m_isGeneratedSfx;
//==================================================================================
// public method
//==================================================================================
	public BulletCtrl(){
	}
	//----------------------------------------------------
	public void Initialize( BULLET_INIT_PARAM info )
	{
		m_initParam = info;
		m_bulletPos = info.mapPosition;
		// Grid X and Z map to world X and Z, with Y at zero.
		m_position = new Vector3( m_bulletPos[0], 0.0f, m_bulletPos[1] );
		// Must run after m_initParam is set, since it reads the launch cell and the effect id from
		// it.
		_CreateBullet();
	}
	//----------------------------------------------------
	public bool IsRequestDestroy()
	{
		return m_requestDestroy;
	}
	//----------------------------------------------------
	public int GetBulletHandle()
	{
		return m_initParam.bulletHandle;
	}
	//----------------------------------------------------
	public int GetChrHandle()
	{
		return m_initParam.chrHandle;
	}
	//----------------------------------------------------
	public void Destroy()
	{
		if( m_bulletSfx != null )
		{
            m_bulletSfx.RequestDestroy();
        }
    }
	//----------------------------------------------------
	public void Update()
	{
		bool isUpdated = false;
		BULLET_STATE state = m_bulletState;
		switch(state)
		{
			case BULLET_STATE.BULLET_STATE_NONE:
				if( m_isGeneratedSfx )
				{
					// A failed setup leaves the state at NONE, but it has already requested
					// destruction.
					if( _SetupMove(ref state) == false )
					{
						isUpdated = true;
					}
				}
				break;
			case BULLET_STATE.BULLET_STATE_MOVE:
				_UpdateMove(ref state);
				isUpdated = true;
				break;
			case BULLET_STATE.BULLET_STATE_FINISH:
				m_count++;
				// With bullet_length 3, the third pass through FINISH brings m_count to 3 and ends
				// the bullet; earlier passes return to NONE to take the next step.
				if( m_initParam.param.bullet_length <= m_count )
				{
					m_requestDestroy = true;
					isUpdated = true;
				}
				else
				{
					state = BULLET_STATE.BULLET_STATE_NONE;
				}
                break;
        }
        if (isUpdated)
        {
			m_bulletState = state;
		}
        m_bulletState = state;
        if (m_bulletSfx != null)
        {
            // The effect follows the interpolated world position and the launch facing on every
            // frame, whatever the state.
            m_bulletSfx.SetPosition(m_position);
            m_bulletSfx.SetRotation(m_movePlanQuaternion);
        }
    }
    //----------------------------------------------------
    public void OnHitAttack()
    {
        // Damage needs a positive damage id and a cell not yet damaged; a repeat hit in the same
        // cell skips the damage but can still end the bullet below.
        if( 0 < m_initParam.param.bullet_damage_id && _IsGeneratedDamagePos() == false )
        {
            // Only a shot that is not from a trap, with a live owner, uses the owner's stats; any
            // other source uses the fixed damage table values.
            if (0 <= m_initParam.chrHandle && m_initParam.trapType == DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_NONE
                && GameManager.GetInstance().GetCharacterManager().GetCharacterByHandle(m_initParam.chrHandle) != null)
            {
                _GenerateDamage();
            }
            else
            {
                _GenerateNonOwnerDamage();
            }
            // A copy is stored because m_bulletPos changes in place on each step, so a stored
            // reference would always match the current cell.
            int[] damagePos = new int[2];
            damagePos[0] = m_bulletPos[0];
            damagePos[1] = m_bulletPos[1];
            m_damageGenPosList.Add(damagePos);
        }
        if (m_initParam.param.bullet_is_through == false)
        {
            // A non-piercing bullet ends on any hit, including one in a cell that was already
            // damaged.
            m_requestDestroy = true;
        }
    }
    //----------------------------------------------------
    bool _IsGeneratedDamagePos()
    {
        foreach (int[] damagePos in m_damageGenPosList)
        {
            if (damagePos[0] == m_bulletPos[0] && damagePos[1] == m_bulletPos[1])
            {
                return true;
            }
        }
        return false;
    }
    //----------------------------------------------------
    bool _GenerateNonOwnerDamage()
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        DamageParam damageParam = paramManager.GetDamageParam(m_initParam.param.bullet_damage_id);
        DamageManager damageManager = GameManager.GetInstance().GetDamageManager();
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        DAMAGE_INFO damageInfo = new DAMAGE_INFO();
        // Without a damage table entry no damage or explosion is generated.
        if (damageParam == null)
        {
            return false;
        }
        damageInfo.trapType = m_initParam.trapType;
        damageInfo.chrHandle = m_initParam.chrHandle;
        damageInfo.damageHitType = DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY;
        damageInfo.damageType = DAMAGE_TYPE.DAMAGE_TYPE_NORMAL;
        damageInfo.groupType = GROUP_TYPE.GROUP_TYPE_NONE;
        damageInfo.hit = 100;
        damageInfo.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE;
        damageInfo.sfxId = damageParam.sfx_id;
        damageInfo.damageSfxId = damageParam.damage_sfx_id;
        damageInfo.spEffectId = damageParam.speffect_id;
        damageInfo.damageCalcType = damageParam.calc_type;
        damageInfo.value = damageParam.value;
        int[] position = new int[2];
        int offsetX = damageParam.offset_x;
        int offsetZ = damageParam.offset_z;
        // The damage lands at the bullet's cell shifted by the table offset: from cell (4, 7) with
        // offset (1, 0) it hits (5, 7), and the explosion effect is placed there too.
        position[0] = m_bulletPos[0] + offsetX;
        position[1] = m_bulletPos[1] + offsetZ;
        damageInfo.mapPosition = position;
        damageManager.GenerateDamage(damageInfo);
        if (0 < m_initParam.param.bullet_exprosion_sfx_id)
        {
            SFX_INIT_PARAM param = new SFX_INIT_PARAM();
            param.pos = new UnityEngine.Vector3(position[0], 0.0f, position[1]);
            param.sfxId = m_initParam.param.bullet_exprosion_sfx_id;
            sfxManager.GenerateSfx(param);
        }
        return true;
    }
    //----------------------------------------------------
    bool _GenerateDamage()
    {
        CharacterCtrl emitterChara = GameManager.GetInstance().GetCharacterManager().GetCharacterByHandle(m_initParam.chrHandle);
        DamageManager damageManager = GameManager.GetInstance().GetDamageManager();
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        BulletManager bulletManager = GameManager.GetInstance().GetBulletManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        // The owner's calculator turns the table entry and the bullet's cell into the final
        // damage, given the owner's current critical flag.
        ChrGameCalculator paramCalc = emitterChara.GetGameCalculator();
        ChrActionProperties actionProperties = emitterChara.GetActionProperties();
        ATTACK_INFO atkInfo = new ATTACK_INFO();
        atkInfo.damageParam = paramManager.GetDamageParam(m_initParam.param.bullet_damage_id);
        atkInfo.pos = m_bulletPos;
        DAMAGE_INFO damageInfo = paramCalc.CalcGetDamageInfo(atkInfo, true, actionProperties.IsFlagSet(FLAG_TYPE.FLAG_TYPE_IS_CRITICAL));
        // sfxId and bulletId are read from atkInfo after CalcGetDamageInfo, since nothing here
        // assigns them.
        if (0 < atkInfo.sfxId)
        {
            SFX_INIT_PARAM param = new SFX_INIT_PARAM();
            param.pos = new UnityEngine.Vector3(damageInfo.mapPosition[0], 0.0f, damageInfo.mapPosition[1]);
            param.sfxId = atkInfo.sfxId;
            sfxManager.GenerateSfx(param);
        }
        if (0 < atkInfo.bulletId)
        {
            BULLET_INIT_PARAM param = new BULLET_INIT_PARAM();
            // A chained bullet starts from the owner's current cell and facing, not from this
            // bullet's cell; the cell is copied so the new bullet's in-place steps leave the
            // owner's array untouched.
            int[] pos = emitterChara.GetMapPosition();
            int[] wpos = new int[] { pos[0], pos[1] };
            param.mapPosition = wpos;
            param.bulletId = atkInfo.bulletId;
            param.chrHandle = emitterChara.GetChrHandle();
            param.quaternion = emitterChara.GetQuaternion();
            param.param = paramManager.GetBulletParam(atkInfo.bulletId);
            bulletManager.GenerateBullet(param);
        }
        damageManager.GenerateDamage(damageInfo);
        // Tells whether the calculator marked the hit as critical.
        return damageInfo.isCritical;
    }
    //----------------------------------------------------
    public int[] GetPosition()
    {
        // Returns a copy so callers cannot move the bullet by writing to the array.
        int[] ret = new int[2];
        ret[0] = m_bulletPos[0];
        ret[1] = m_bulletPos[1];
        return ret;
    }
//==================================================================================
// private method
//==================================================================================
    bool _SetupMove( ref BULLET_STATE state )
	{
		CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
		DungeonMapCtrl dungeonMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		// Rotating forward by the yaw alone gives the step direction, rounded to whole cells: yaw
		// 90 gives (1, 0, 0), and yaw 45 gives (0.71, 0, 0.71), which rounds to the diagonal (1,
		// 0, 1).
		UnityEngine.Vector3 vec = Quaternion.Euler( 0.0f, m_initParam.quaternion.eulerAngles.y, 0.0f ) * UnityEngine.Vector3.forward;
		vec = new Vector3( Mathf.RoundToInt(vec.x), 0.0f, Mathf.RoundToInt(vec.z) );
		m_actionPrevPosition = m_position;
		m_movePlanQuaternion = m_initParam.quaternion;
		m_movePlanPosition = m_position + vec;
		// The effect step uses this rounded vector, while the grid step below uses dir from
		// ConvertEulerToMapDir.
		m_moveLength = (m_movePlanPosition - m_actionPrevPosition).SetY0W0();
		int[] dir = ChrUtility.ConvertEulerToMapDir( m_initParam.quaternion.eulerAngles.y );
		m_moveVelocity = UnityEngine.Vector3.zero;

        // attemptDir is the same array as m_bulletPos, so the additions below move the bullet's
        // cell directly.
        int[] attemptDir = m_bulletPos;

        CharacterCtrl chr = m_initParam.chrHandle >= 0 ? charaManager.GetCharacter(m_initParam.chrHandle) : null;

        // いんぺーだーすたーとだけは動く
        bool isImpederStart = chr != null && (m_count == 0 && (chr.GetActionProperties().IsFlagSet(FLAG_TYPE.FLAG_TYPE_BULGING)));
        
        // Moving is allowed on the owner's first step when it has the bulging flag, for any
        // piercing bullet, or when the map allows walking from the current cell to the next.
        bool canMove =  isImpederStart || 
                        (m_initParam.param.bullet_is_through || dungeonMapCtrl.IsAbleToWalk(attemptDir[0], attemptDir[1],
                        attemptDir[0] + dir[0], attemptDir[1] + dir[1], true, false, true, null, true));

		if(canMove)
		{
            attemptDir[0] += dir[0];
            attemptDir[1] += dir[1];
            m_bulletPos = attemptDir;

			state = BULLET_STATE.BULLET_STATE_MOVE;
			return true;
		}
		else
		{
			// A blocked bullet is destroyed rather than left standing in place.
			m_requestDestroy = true;
			return false;
		}
	}
	//----------------------------------------------------
	void _UpdateMove( ref BULLET_STATE state )
	{
		Vector3 prevPosition = m_position;

		// Each frame covers the step length divided by MOVE_END_TIME, times the frame time. A
		// one-cell step at 60 frames per second moves about 0.083 per frame and takes about 12
		// frames. A diagonal step moves proportionally farther per frame and so takes the same
		// time.
		Vector3 deltaLength = m_moveLength / MOVE_END_TIME * UnityEngine.Time.deltaTime;
		m_moveVelocity += deltaLength;
		Vector3 movePosition = prevPosition + deltaLength;
		if( m_moveVelocity.magnitude >= m_moveLength.magnitude )
		{
			// Snapping to the planned position removes the last frame's overshoot.
			movePosition = m_movePlanPosition;
			state = BULLET_STATE.BULLET_STATE_FINISH;
		}
		m_position = movePosition;
	}
	//----------------------------------------------------
	void _CreateBullet()
	{
		SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
		SFX_INIT_PARAM param = new SFX_INIT_PARAM();
		int[] pos = m_initParam.mapPosition;
		BulletParam dataParam = m_initParam.param;

		// Without bullet data no effect is created, so m_isGeneratedSfx stays false and Update
		// never leaves NONE.
		if( dataParam == null ){
			return;
		}

		param.pos = new UnityEngine.Vector3( pos[0], 0.0f, pos[1] );
		param.sfxId = dataParam.bullet_sfx_id;
		// The callback sets the flag that Update waits on before the first step.
		m_bulletSfx = sfxManager.GenerateSfx( param, null, (ctrl, go)=> {
			m_isGeneratedSfx = true;
		} );
	}

}
