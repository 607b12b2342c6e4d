/*
 * Instantly places the owner at the position its action controller has reserved, updating both map
 * and world coordinates. It then records a move as the previous action. Update and End only
 * forward to the base.
 */
using UnityEngine;

public class SpEffect_Move : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_Move()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        CharacterCtrl owner = GetOwner();
        CharacterActionCtrl actionCtrl = owner.GetActionCtrl();
        // The reserved position is read as two ints, index 0 as x and index 1 as the other map
        // axis.
        int[] reservePos = actionCtrl.GetReservePos();

        //座標を予約座標にする
        owner.SetMapPosition(reservePos);
        // The map y becomes the world z, and the world height is fixed at 0; for example, reserved
        // (3, 5) gives world (3, 0, 5).
        owner.SetPosition(new Vector3(reservePos[0], 0.0f, reservePos[1]));

        //前回の行動を移動にする
        ChrStateCtrl stateCtrl = owner.GetActionCtrl().GetStateCtrl();
        // This makes the state controller see a move as the last action, even though no move
        // action ran.
        stateCtrl.SetPrevAction(CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_MOVE);

        //親
        base.BeginSpEffect(triggerChr);
    }

    //--------------------------------------------------------------//
    public override void UpdateSpEffect()
    {
        //親
        base.UpdateSpEffect();
    }

    //--------------------------------------------------------------//
    public override void EndSpEffect()
    {
        //親
        base.EndSpEffect();
    }
};
