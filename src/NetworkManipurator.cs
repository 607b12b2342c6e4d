/*
 * Supplies input for a character driven from outside local play. Each Update clears the current
 * input and applies any pending request once. When it is this character's turn to input under the
 * berserker or chicken condition, it rolls one random action and target tile from the game
 * calculator. The target is held as a position plus a character handle that is resolved through
 * the character manager on demand.
 */
using UnityEngine;
using CharacterDefine;

public class NetworkManipurator : ChrManipurator
{
    CharacterCtrl           m_owner;                                    // このマニピュレーターの所持者
    InputDefines.INPUT_TYPE m_inputType;                                // プレイヤーの入力
    /// <summary>
    /// Pending input set by RequestInput; consumed and reset to none on the next Update.
    /// </summary>
    InputDefines.INPUT_TYPE m_requestInputType; // リクエスト(PC用)
    bool                    m_isInput;                                  // プレイヤーが入力したか
    int[]                   m_targetPos = new int[2];                   // ターゲットの移動先
    /// <summary>
    /// -1 until a target is set.
    /// </summary>
    int                     m_targetHandle = -1;                        // ターゲットにしているキャラクタのハンドル

    // コンストラクタ
    public NetworkManipurator()
    {
    }
    /// 初期化処理
    public override void Initialize(CharacterCtrl owner)
    {
        m_owner = owner;
        m_isInput = false;
    }

    //////////////////////////////////////////////
    //! 更新処理
    /// <summary>
    /// 更新処理
    /// </summary>
    public override void Update()
    {

        // Input lasts only until the next Update, so readers see a set or requested value for one
        // update cycle.
        _ClearInput();

        // インプットのリクエストを処理
        if (m_requestInputType != InputDefines.INPUT_TYPE.INPUT_TYPE_NONE)
        {
            m_inputType = m_requestInputType;
            m_requestInputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
        }

        // バトル状態の取得
        var battleStatusManager = GameManager.GetInstance().GetBattleStateManager();
        var condition = m_owner.GetActionCtrl().GetConditionCtrl();
        var calculator = m_owner.GetGameCalculator();
        var mapPosition = m_owner.GetMapPosition();

        // 現在のキャラクタのハンドルを取得
        int currentChrHandle = battleStatusManager.GetCurrentChrHandle();

        // キャラクタの入力情報を更新
        if (currentChrHandle == m_owner.GetChrHandle() && battleStatusManager.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_BEGIN)
        {
            // The start of this character's action reopens the one-roll gate for its next input
            // phase.
            m_isInput = false;
        }

        // 狂戦士の入力処理
        if (currentChrHandle == m_owner.GetChrHandle() && battleStatusManager.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT)
        {
            if (condition.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER) ||
                condition.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN))
            {
                // m_isInput limits the random roll to once per input phase. Because input is
                // cleared at the top of every Update, the rolled action is only visible until the
                // next Update.
                if (!m_isInput)
                {
                    CharacterDefine.INPUT_INFO input = calculator.CalcRandomInput(mapPosition);
                    m_inputType = input.inputType;
                    m_targetPos = input.targetPos;
                    m_isInput = true;
                }
            }
        }
        
    }

    /// 移動のリクエストをセット
    public override void RequestInput(InputDefines.INPUT_TYPE inputType)
    {
        m_requestInputType = inputType;
    }

    // 入力取得
    public override InputDefines.INPUT_TYPE GetInputType()
    {
        return m_inputType;
    }
    public override void SetInputType(InputDefines.INPUT_TYPE inputType)
    {
        m_inputType = inputType;
    }
    void _ClearInput()
    {
        m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
    }

    // 座標取得
    public override int[] GetTargetPos()
    {
        return m_targetPos;
    }

    // 目標座標設定
    public override void SetTargetPos(int[] targetPos)
    {
        m_targetPos = targetPos;
    }

    // 対象設定
    public override void SetTargetCharacter(CharacterCtrl ctrl)
    {
        // Stores only the handle; GetTargetCharacter looks the character up again on each call.
        m_targetHandle = ctrl.GetChrHandle();
    }
    public override void SetTargetCharacterHandle(int handle)
    {
        m_targetHandle = handle;
    }

    // 対象取得
    public override CharacterCtrl GetTargetCharacter()
    {
        CharacterManager manager = GameManager.GetInstance().GetCharacterManager();
        return manager.GetCharacterByHandle(m_targetHandle);
    }
    public override int GetTargetCharacterHandle()
    {
        return m_targetHandle;
    }
}
