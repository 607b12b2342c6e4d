/*
 * Fires an arrow trap bullet from the object's own map cell, using the triggering character's
 * rotation and handle.
 */
using UnityEngine;

//! 矢
public class ObjectNode_Arrow : ObjectNode {
	//! 生成
	public ObjectNode_Arrow () {
	}
	//! 開始
	public override void Begin( CharacterCtrl triggerChr ){
		CameraManager cameraMng = GameManager.GetInstance ().GetCameraManager ();
		BulletManager bulletMng = GameManager.GetInstance ().GetBulletManager ();
		ParameterManager paramMng = GameManager.GetInstance ().GetParamManager ();
		int[] mapPosition = GetMapPosition ();
		if ( triggerChr != null ) {
			// The camera follows the triggering character, not the trap cell.
			cameraMng.SetTarget( triggerChr.GetTargetCtrl () );
		}
		BulletDefine.BULLET_INIT_PARAM initParam = new BulletDefine.BULLET_INIT_PARAM (  );
		SoundManager soundMng = GameManager.GetInstance().GetSoundManager();
		soundMng.GenerateSE (159);
		initParam.trapType = DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_ARROW;
		// Bullet id 9003000 serves both as the bullet's id and as the key for its bullet
		// parameters, the same pair PanelNode_Arrow uses.
		initParam.bulletId = 9003000;
		initParam.mapPosition = mapPosition;
		initParam.chrHandle = triggerChr.GetChrHandle ();
		// The bullet starts at the trap cell but faces the way the triggering character faces.
		initParam.quaternion = triggerChr.GetQuaternion ();
		initParam.param = paramMng.GetBulletParam ( 9003000 );
		bulletMng.GenerateBullet ( initParam );
	}

	//! アクションログに記録するトラップが持つ座標のターゲットの種類
	public override DungeonMapDefine.POINT_TARGET_TYPE GetPointTargetType () {
		return DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK;
	}
}
