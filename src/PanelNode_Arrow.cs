/*
 * Fires an arrow bullet back toward the triggering character from beyond the map edge the
 * character faces.
 */
using UnityEngine;

//! 矢
public class PanelNode_Arrow : PanelNode {
	//! 生成
	public PanelNode_Arrow () {
	}
	public override bool BeginPanelEffect( CharacterCtrl triggerChr ) {
		BulletManager bulletMng = GameManager.GetInstance ().GetBulletManager ();
		ParameterManager paramMng = GameManager.GetInstance ().GetParamManager ();
		DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		if ( triggerChr == null ) {
			return false;
		}
		BulletDefine.BULLET_INIT_PARAM initParam = new BulletDefine.BULLET_INIT_PARAM (  );
		Quaternion q = triggerChr.GetQuaternion ();
		// Only the yaw is used, and the forward vector is rounded to grid steps. For example, yaw
		// 90 gives dirX=1 and dirZ=0, and yaw 45 gives (1,1).
		var dir = Quaternion.Euler(0, q.eulerAngles.y, 0) * Vector3.forward;
		int dirX = (int)Mathf.RoundToInt(dir.x);
		int dirZ = (int)Mathf.RoundToInt(dir.z);
		int[] mapPosition = triggerChr.GetMapPosition ();
		// Steps cell by cell until the first position outside the map. For example, a character at
		// (2,3) facing +x on a map 6 cells wide ends at (6,3).
		while (true) {
			mapPosition [ 0 ] += dirX;
			mapPosition [ 1 ] += dirZ;
			if (!dungeonMap.IsInMap(mapPosition [ 0 ], mapPosition [ 1 ]))
				break;
		}
		SoundManager soundMng = GameManager.GetInstance().GetSoundManager();
		soundMng.GenerateSE (159);
		initParam.trapType = DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_ARROW;
		initParam.bulletId = 9003000;
		initParam.mapPosition = mapPosition;
		initParam.chrHandle = triggerChr.GetChrHandle ();
		// The bullet faces the reversed direction, back toward the character.
		initParam.quaternion = Quaternion.LookRotation (dir * -1);
		initParam.param = paramMng.GetBulletParam ( 9003000 );
		bulletMng.GenerateBullet ( initParam );
		return true;
	}
}
