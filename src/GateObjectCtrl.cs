/*
 * Exit gate that blocks movement until OpenGate is called. When player 1's hero steps on it, it
 * sends the party to the next floor, provided the gate was opened or the active map holds the gate
 * key.
 */
using UnityEngine;
using DungeonMapDefine;

public class GateObjectCtrl : DungeonMapObjectCtrl {
	/**********/
	// メンバ //

	// 開いたかどうか
	private bool m_openFlag;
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
		if(triggerChr.GetPlayerType() != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1 ||
		   triggerChr.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) {
			return;
		}
		// キー所持していなかったら飛ばす
		DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
		// Either an opened gate or a held key is enough to pass.
		DungeonMapCtrl dungeonMap = dungeonMapManager.GetActiveMap();

		if( !m_openFlag && !dungeonMap.IsRceiveGateKey() )
		{
			return;
		}
		// 次の層へのリクエスト
		dungeonMapManager.RequestNextFloor();
	}

	public void OpenGate(){
		m_openFlag = true;
	}

	// 移動可能か
	public override bool IsAbleToMove() {
		// A closed gate blocks movement even while the key is held.
		return m_openFlag;
	}

}
