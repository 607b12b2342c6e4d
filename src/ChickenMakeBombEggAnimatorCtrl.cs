using UnityEngine;

public class ChickenMakeBombEggAnimatorCtrl : ChickenMakeEggAnimatorCtrl
{

    // メソッド ----------------

    // コンストラクタ
    public ChickenMakeBombEggAnimatorCtrl()
    {
    }

    /// 終了処理
    public override bool IsFinish()
    {
        // Finishes on the state tagged "Move" rather than "Finish", once its normalized time
        // reaches the end of the clip.
        var stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);
        bool isState = stateInfo.IsTag("Move");

        if (isState)
        {
            if (stateInfo.normalizedTime >= 1.0f)
            {
                return true;
            }
        }
        return false;
    }
}
