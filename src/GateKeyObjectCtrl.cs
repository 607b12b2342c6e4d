/*
 * Key tile that, when player 1 steps on it, records the gate key on the active map and removes
 * itself; it never blocks movement.
 */
using UnityEngine;
using DungeonMapDefine;

public class GateKeyObjectCtrl : DungeonMapObjectCtrl {
	/**********/
	// メンバ //

	/**********/
	// メソッド //
	public override void Initialize(DUNGEON_MAP_OBJECT_INIT_PARAM initParam){
		base.Initialize(initParam);
	}

	// 更新
	public override void Update() {
		// 親の機能を呼び出し
		base.Update();
	}
	
	// 乗った時の効果
	public override void OnEffect(CharacterCtrl triggerChr) {
		// 何も乗ってないときの処理は飛ばす
		if(triggerChr == null) {
			return;
		}
		// PC以外のキャラクターの処理は飛ばす //
		if(triggerChr.GetPlayerType() != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1) {
			return;
		}
		// キーを受け取り
		DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
		DungeonMapCtrl dungeonMap = dungeonMapManager.GetActiveMap();
		// The key is held by the active map, where GateObjectCtrl checks it with IsRceiveGateKey.
		dungeonMap.RceiveGateKey();
		// 破棄要求
		RequestDestroy();
	}

	// 移動可能か
	public override bool IsAbleToMove() {
		return true;
	}

}
