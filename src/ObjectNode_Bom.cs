/*
 * Explodes over the cells listed by the damage parameters for m_damageId, each one offset from the
 * bomb's cell. It creates damage and an effect on every cell inside the map that passes the walk
 * check from the bomb. First it tests whether the triggering character is within one cell of the
 * bomb, and that result picks between the bomb and range-bomb trap types for all damage it
 * creates.
 */
using UnityEngine;
using System.Collections.Generic;


//! 爆弾
public class ObjectNode_Bom : ObjectNode {
	/// <summary>
	/// Damage parameter id given at construction. Its recursive parameter list defines the blast
	/// cells.
	/// </summary>
	private int m_damageId;
	//! 生成
	public ObjectNode_Bom ( int damageId ) {
		m_damageId = damageId;
	}
	//! 開始
	public override void Begin( CharacterCtrl triggerChr ){
		SfxManager sfxMng = GameManager.GetInstance ().GetSfxManager ();
		DamageManager damageMng = GameManager.GetInstance ().GetDamageManager ();
		ParameterManager paramMng = GameManager.GetInstance ().GetParamManager ();
		DungeonMapCtrl dungeonMap = GameManager.GetInstance ().GetDungeonMapManager ().GetActiveMap ();
		int sfxId = 3900;
		int damageId = m_damageId;
		int[] mapPosition = GetMapPosition ();
		//自分の位置が中心の場合は2個目以上で発動する
		bool isFrameIgnoreDamage = true;
		int[] triggerChrMapPos = triggerChr.GetMapPosition ();
		// For example, with the trigger at (4,4) and the bomb at (5,3), mapX=1 and mapZ=-1 match,
		// so the flag becomes false and the normal bomb type is used. A bomb at (6,4) leaves it
		// true, and the range-bomb type is used.
		for( int mapX = -1; mapX <= 1; mapX++ ){ 
			for( int mapZ = -1; mapZ <= 1; mapZ++ ){
				if( ( triggerChrMapPos [0] + mapX) == mapPosition[ 0 ] 
				   && ( triggerChrMapPos [1] + mapZ) == mapPosition[ 1 ] ) {
					isFrameIgnoreDamage = false;
				}
			}
		}
		SoundManager soundMng = GameManager.GetInstance().GetSoundManager();
		soundMng.GenerateSE (157);
		List<DamageParam> damageParamList = paramMng.GetDamageParamListRecursive ( damageId );
		foreach (DamageParam damageParam in damageParamList) {
			DamageDefines.DAMAGE_INFO info;
			info = new DamageDefines.DAMAGE_INFO();
			info.trapType = isFrameIgnoreDamage? DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_RANGE_BOM : DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_BOM;
			info.chrHandle = triggerChr.GetChrHandle ();
			info.damageHitType = DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY;
			info.damageType = DamageDefines.DAMAGE_TYPE.DAMAGE_TYPE_NORMAL;
			info.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_NONE;
			info.hit = 100;
			info.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE;
			info.sfxId = damageParam.sfx_id;
			info.damageSfxId = damageParam.damage_sfx_id;
			info.spEffectId = damageParam.speffect_id;
			info.damageCalcType = damageParam.calc_type;
			info.value = damageParam.value;
			info.damageParam = damageParam;
			// Each parameter's offset is added to the bomb cell; for example, bomb (5,3) with
			// offset (-1,2) hits (4,5).
			int[] damageMapPos = new int[ 2 ];
			int offsetX = damageParam.offset_x;
			int offsetZ = damageParam.offset_z;
			damageMapPos [ 0 ] = mapPosition [ 0 ] + offsetX;
			damageMapPos [ 1 ] = mapPosition [ 1 ] + offsetZ;
			info.mapPosition = damageMapPos;
			int width = dungeonMap.GetWidth ();
			int height = dungeonMap.GetHeight ();
			// The cell must lie within width and height and pass IsAbleToWalk from the bomb cell
			// to it. A cell that fails gets neither damage nor effect.
			if( ( damageMapPos [ 0 ] >= 0 ) && ( damageMapPos [ 0 ] < width ) && ( damageMapPos [ 1 ] >= 0 ) && ( damageMapPos [ 1 ] < height ) 
			   && dungeonMap.IsAbleToWalk ( mapPosition [ 0 ], mapPosition [ 1 ], damageMapPos [ 0 ], damageMapPos [ 1 ], true, false )  ) {
				damageMng.GenerateDamage (info);
				// Because sfxId is fixed at 3900, only the in-map test decides. The effect spawns
				// at world position (x, 0, z) taken straight from the cell, and the light wall on
				// that cell is destroyed.
				if (sfxId > 0 && dungeonMap.IsInMap (damageMapPos [0], damageMapPos [1])) 
				{
					SfxDefines.SFX_INIT_PARAM param;
					param = new SfxDefines.SFX_INIT_PARAM();
					param.pos = new Vector3( damageMapPos [ 0 ], 0, damageMapPos [ 1 ] );
					param.sfxId = sfxId;
					sfxMng.GenerateSfx (param, null, null);
					dungeonMap.DestroyLightWallPos( damageMapPos [ 0 ], damageMapPos [ 1 ], false );
				}

			}
		}
	}
	
	//! アクションログに記録するトラップが持つ座標のターゲットの種類
	public override DungeonMapDefine.POINT_TARGET_TYPE GetPointTargetType () {
		return DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK;
	}
}
