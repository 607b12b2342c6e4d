/*
 * Drives a character from its own ChrAI through the ChrManipurator interface. Initialize creates
 * and initializes the AI, Thinking forwards to it, and Update runs the AI update and then caches
 * its input. GetInputType returns that cached value, not the AI's live one.
 */
using UnityEngine;
using InputDefines;

public class ChrAiManipurator : ChrManipurator
{
    private CharacterCtrl m_owner = null;
    private ChrAI m_chrAi = null;
    private InputDefines.INPUT_TYPE m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;

    public ChrAiManipurator()
    {

    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(CharacterCtrl owner)
    {
        m_owner = owner;

        m_chrAi = new ChrAI();
        if (m_chrAi != null)
        {
            m_chrAi.Initialize(m_owner);
        }
    }

    /// <summary>
    /// 思考
    /// </summary>
    public override void Thinking()
    {
        // There is no null check here, so Initialize must have run first.
        m_chrAi.Thinking();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
        if (m_chrAi != null)
        {
            m_chrAi.Update();
            // While IsActionNot is true the character gets no input this frame, whatever the AI
            // chose.
            if (m_owner.IsActionNot())
            {
                m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
            }
            else
            {
                m_inputType = m_chrAi.GetInputType();
            }
        }
    }

    /// <summary>
    /// ターゲット位置を指定位置に設定する
    /// </summary>
    public override void SetTargetPos(int[] pos)
    {
        m_chrAi.SetTargetPos(pos);
    }

    /// <summary>
    /// ターゲット座標を返す
    /// </summary>
    public override int[] GetTargetPos()
    {
        int[] targetPos = m_chrAi.GetTargetPos();
 
        return targetPos;
    }

    /// <summary>
    /// 入力情報を受け取る
    /// </summary>
    public override InputDefines.INPUT_TYPE GetInputType()
    {
        return m_inputType;
    }

    /// <summary>
    /// 入力情報をセットする
    /// </summary>
    public override void SetInputType(InputDefines.INPUT_TYPE inputType)
    {
        // A value set here lasts only until the next Update overwrites it.
        m_inputType = inputType;
    }

    /// <summary>
    /// 入力クリア
    /// </summary>
    private void _ClearInput()
    {

    }


    // AIクラスの取得
    public ChrAI GetChrAI()
    {
        return m_chrAi;
    }
}
