/*
 * Arrow panel that passes the triggering character to the base class's ExecuteMoveArrow with the
 * back-walk action type, then returns true.
 */
using UnityEngine;

/*
 * パネルノード矢印 後方
 */
public class PanelNode_MoveArrowBack : PanelNode_AbstactMoveArrow
{
    public PanelNode_MoveArrowBack()
        : base()
    {
    }

    /*
	 * パネル効果開始
	 */
    public override bool BeginPanelEffect(CharacterCtrl triggerChr)
    {
        ExecuteMoveArrow(triggerChr, CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK);

        return true;
    }
}
