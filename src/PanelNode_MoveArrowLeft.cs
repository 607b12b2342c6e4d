/*
 * Arrow panel that passes the triggering character to the base class's ExecuteMoveArrow with the
 * left-walk action type, then returns true.
 */
using UnityEngine;

/*
 * パネルノード矢印 左向き
 */
public class PanelNode_MoveArrowLeft : PanelNode_AbstactMoveArrow
{
    public PanelNode_MoveArrowLeft()
        : base()
    {
    }

    /*
	 * パネル効果開始
	 */
    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        ExecuteMoveArrow(triggerChr, CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK);

        return true;
    }
}
