/*
 * Arrow panel that passes the triggering character to the base class's ExecuteMoveArrow with the
 * front-walk action type, then returns true.
 */
using UnityEngine;

/*
 * パネルノード矢印 前方
 */
public class PanelNode_MoveArrowFront : PanelNode_AbstactMoveArrow
{
    public PanelNode_MoveArrowFront()
        : base()
    {
    }

    /*
	 * パネル効果開始
	 */
    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        ExecuteMoveArrow(triggerChr, CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK);

        return true;
    }
}
