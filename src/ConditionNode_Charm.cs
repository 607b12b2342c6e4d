/*
 * Temporarily gives the owner the player type of the character that applied the effect, found
 * through the trigger handle, and hands control to a HeroOperator; both are restored when it ends.
 */
using UnityEngine;

public class ConditionNode_Charm : ConditionNode
{
    //------------------------
    // publicメソッド
    //------------------------

    // 開始時処理
    public override void BeginCondition()
    {
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        // SetTriggerHandle must have been called before BeginCondition, since this handle picks
        // the character whose player type is copied.
        int chrHandle = GetTriggerHandle();

        // キャラクタがいなくなっている可能性も
        CharacterCtrl triggerChr = characterManager.GetCharacterByHandle(chrHandle);

        if ( triggerChr != null)
        {
            // チャームを付けた人と同じように
            GetOwner().SetOverridePlayerType(triggerChr.GetPlayerType());

            // プレイヤーオペレータに
            if ( GetOwner().GetOperator() is HeroOperator == false )
            {
                GetOwner().ChangeOperator(new HeroOperator());
            }
        }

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
        // Resets the override and the operator even if BeginCondition found no trigger character
        // and changed neither.
        GetOwner().SetOverridePlayerType( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE );
        // オペレータを元に戻す
        GetOwner().ReturnOperator();
        base.EndCondition();
    }
}
