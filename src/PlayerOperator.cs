/*
 * Operator whose manipulator is supplied from outside through SetManipurator; Initialize and
 * Update forward to it only when it is set.
 */
using UnityEngine;

using CharacterDefine;
using GameDefines;

public class PlayerOperator : CharacterOperator
{
    // 変数宣言 ----------------
    ChrManipurator m_chrManipurator;     // マニピュレーター


    // メソッド ----------------

    // コンストラクタ
    public PlayerOperator()
    {
    }
    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Initialize(CharacterCtrl ctrl)
    {
        // SetManipurator must be called before this, or the operator never initializes the
        // manipulator.
        if (m_chrManipurator != null)
        {
            m_chrManipurator.Initialize(ctrl);
        }

    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public override void Update()
    {
        if (m_chrManipurator != null)
        {
            m_chrManipurator.Update();
        }
    }

    /// <summary>
    /// マニピュレーターをセット
    /// </summary>
    public void SetManipurator(ChrManipurator manipurator)
    {
        m_chrManipurator = manipurator;
    }

    /// <summary>
    /// 移動のリクエストをセット
    /// </summary>
    public override void RequestInput(InputDefines.INPUT_TYPE inputType)
    {
        // Unlike the other methods, this one has no null check, so a manipulator must have been
        // set.
        m_chrManipurator.RequestInput(inputType);
        
    }

    /// <summary>
    /// マニュピュレーター情報を取得
    /// </summary>
    /// <returns>ChrManipulatorのインスタンス</returns>
    public override ChrManipurator GetManipurator()
    {
        return m_chrManipurator;
    }
}
