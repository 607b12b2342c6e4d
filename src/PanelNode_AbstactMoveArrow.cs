/*
 * Shared movement for arrow panels. It queues an arrow-move battle event at priority 95 for the
 * triggering character, carrying the given walk action and the panel's value_1, then plays sound
 * 162. A null character does nothing.
 */
using UnityEngine;

//! 移動の矢印の共通の機能パネルノード
public abstract class PanelNode_AbstactMoveArrow : PanelNode {
	//! 生成
	protected PanelNode_AbstactMoveArrow( ) {
	}
	
	//! 移動の矢印を実行する
	public void ExecuteMoveArrow( CharacterCtrl triggerChr, CharacterDefine.CHR_ACTION_TYPE actionType ) {
		if ( triggerChr == null ) {
			return;
		}
		PanelParam param = GetParam ();
		BattleStateManager bsmng = GameManager.GetInstance().GetBattleStateManager();
		int value = param.value_1;
		int chrHandle = triggerChr.GetChrHandle ();
		//同じかぶりでは動かない
		bsmng.RemoveArrowMoveEvent();
		EventNode_ArrowMove eventNode = new EventNode_ArrowMove();
		eventNode.SetChrHandle ( chrHandle );
		eventNode.SetActionType ( actionType );
		eventNode.SetValue ( value );
		eventNode.SetPriority( 95 ); 
		bsmng.AddEvent(eventNode);
		SoundManager soundMng = GameManager.GetInstance().GetSoundManager();
		soundMng.GenerateSE (162);
	}
}
