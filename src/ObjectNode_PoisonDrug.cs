/*
 * Targets the character standing on the object's cell, ignoring triggerChr, and does nothing when
 * the cell is empty. It requests conditions 10 and 13 in that order, then plays effect 4200 and
 * sound 155.
 */
using UnityEngine;

//! 毒薬
public class ObjectNode_PoisonDrug : ObjectNode {
	//! 生成
	public ObjectNode_PoisonDrug () {
	}
	//! 開始
	public override void Begin( CharacterCtrl triggerChr ){
		CameraManager cameraMng = GameManager.GetInstance ().GetCameraManager ();
		CharacterManager charaMng = GameManager.GetInstance ().GetCharacterManager ();
		SoundManager soundMng = GameManager.GetInstance ().GetSoundManager();
		int[] mapPosition = GetMapPosition ();
		CharacterCtrl chr = charaMng.GetCharacterByPosition ( mapPosition[ 0 ], mapPosition[ 1 ] );
		if ( chr != null ) {
			cameraMng.SetTarget( chr.GetTargetCtrl () );
			ChrConditionCtrl cond = chr.GetActionCtrl ().GetConditionCtrl ();
			if ( cond != null ) {
				cond.RequestCondition ( 10 );
				cond.RequestCondition ( 13 );
			}
			SfxManager sfxMng = GameManager.GetInstance().GetSfxManager();
			SfxDefines.SFX_INIT_PARAM param;
			param = new SfxDefines.SFX_INIT_PARAM();
			param.sfxId = 4200;
			param.pos = chr.GetPosition();
			sfxMng.GenerateSfx(param);
			soundMng.GenerateSE (155);
		}
	}
	//! アクションログに記録するトラップが持つ座標のターゲットの種類
	public override DungeonMapDefine.POINT_TARGET_TYPE GetPointTargetType () {
		// Reported as the special target type, unlike the assist type of
		// ObjectNode_HealthfinessDrug.
		return DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_SPECIAL;
	}
}
