/*
 * Right-walk arrow panel. It queues the move through ExecuteMoveArrow and reports success even
 * when there is no character.
 */
using UnityEngine;

//! 右方向の大きい移動の矢印
public class PanelNode_BigMoveArrowRight : PanelNode_AbstactMoveArrow {
	//! 生成
	public PanelNode_BigMoveArrowRight () {
	}
	public override bool BeginPanelEffect( CharacterCtrl triggerChr ) {
		ExecuteMoveArrow ( triggerChr, CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK );
		return true;
	}
}
