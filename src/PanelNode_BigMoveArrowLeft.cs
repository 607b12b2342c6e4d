/*
 * Left-walk arrow panel. It queues the move through ExecuteMoveArrow and reports success even when
 * there is no character.
 */
using UnityEngine;

//! 左方向の大きい移動の矢印
public class PanelNode_BigMoveArrowLeft : PanelNode_AbstactMoveArrow {
	//! 生成
	public PanelNode_BigMoveArrowLeft () {
	}
	public override bool BeginPanelEffect( CharacterCtrl triggerChr ) {
		ExecuteMoveArrow ( triggerChr, CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK );
		return true;
	}
}
