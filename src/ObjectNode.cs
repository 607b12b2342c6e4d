/*
 * Abstract base for objects placed in the dungeon. Initialize attaches the map object controller
 * that GetMapPosition reads. Subclasses override Begin to apply their effect and
 * GetPointTargetType to report their target kind.
 */
using UnityEngine;

//! オブジェクトノード
public abstract class ObjectNode{
	//! ダンジョンでオブジェクトを設置するための情報
	private DungeonMapObjectCtrl m_objCtrl;
	
	//! 座標ターゲットが持つ種類を取得する
	abstract public DungeonMapDefine.POINT_TARGET_TYPE GetPointTargetType();

	protected ObjectNode(){
		
	}

	//! 初期化する
	public void Initialize(DungeonMapObjectCtrl objCtrl){
		m_objCtrl = objCtrl;
	}

	//! 開始
	public virtual void Begin ( CharacterCtrl triggerChr ){
		
	}

	//! マップ座標を取得する
	public int[] GetMapPosition() {
		return m_objCtrl.GetMapPosition();
	}
}
