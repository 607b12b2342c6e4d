/*
 * Operator for a networked character that creates its own NetworkManipurator on Initialize and
 * forwards each Update to it.
 */
using UnityEngine;

public class NetworkOperator : CharacterOperator
{
    // 変数宣言 ----------------
    NetworkManipurator m_networkManipurator;
    // メソッド ----------------

    // コンストラクタ
    public NetworkOperator()
    {
    }
    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Initialize(CharacterCtrl ctrl)
    {
        m_networkManipurator = new NetworkManipurator();
        if (m_networkManipurator != null)
        {
            m_networkManipurator.Initialize(ctrl);
        }
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public override void Update()
    {
        if (m_networkManipurator != null)
        {
            m_networkManipurator.Update();
        }
    }

    /// <summary>
    /// マニュピュレーター情報を取得
    /// </summary>
    /// <returns>ChrManipulatorのインスタンス</returns>
    public override ChrManipurator GetManipurator()
    {
        // Null until Initialize runs.
        return m_networkManipurator;
    }
}
