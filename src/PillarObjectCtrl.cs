/*
 * Solid pillar that blocks movement; after the base setup it lifts its model by 0.009 units as a
 * depth correction.
 */
using UnityEngine;
using DungeonMapDefine;

public class PillarObjectCtrl : DungeonMapObjectCtrl {
	/**********/
	// メンバ //

	/**********/
	// メソッド //
	public override void Initialize(DUNGEON_MAP_OBJECT_INIT_PARAM initParam){
		base.Initialize(initParam);
		// 奥行補正
		Transform trans = GetModelCtrl().GetGameObject().transform;
		trans.localPosition += Vector3.up*0.009f;
	}

	// 更新
	public override void Update() {
		// 親の機能を呼び出し
		base.Update();
	}

	// 移動可能か
	public override bool IsAbleToMove() {
		return false;
	}

}
