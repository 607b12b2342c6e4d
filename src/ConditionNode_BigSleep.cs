/*
 * Every override simply calls the base method, so this effect only tracks remaining turns and
 * changes no stats here.
 */
using UnityEngine;

public class ConditionNode_BigSleep : ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------

    // 開始時処理
    public override void BeginCondition()
    {
        base.BeginCondition();
    }
    // 更新
    public override void UpdateCondition()
    {
        base.UpdateCondition();
    }
    // 終了時処理
    public override void EndCondition()
    {
        base.EndCondition();
    }
}
