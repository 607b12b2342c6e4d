/*
 * Chooses one character's next input each turn and holds the targeting, skill, variable and search
 * data that its state data reads and writes. Initialize builds the primary StateData from a
 * per-personality file. Thinking then takes one of three inputs: the next step of a pending move
 * order, a random input under the berserker or chicken condition, or the result of
 * StateData.Thinking run against freshly computed shortest-step data for every target. Update
 * advances the state data only while the bullet manager is empty, and discards any sub-state
 * afterwards. The search dictionary exists only during Thinking, so GetMinStep and
 * GetSearchCalcData must be called from inside that window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using StateDefine;
using InputDefines;
using ChrUtilities;
using CharacterDefine;

public class ChrAI
{
    private CharacterCtrl m_owner = null;
    private StateData m_stateData = null;
    private Queue<InputDefines.INPUT_TYPE> m_instructionQueue = new Queue<InputDefines.INPUT_TYPE>();
    private InputDefines.INPUT_TYPE m_inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
    private TargetCtrl m_targetCtrl = null;
    private TargetCtrl m_forceTargetCtrl = null;
    private int[] m_targetPos = new int[2];
    private CharacterDefine.SKILL_TYPE m_skillType;
    private StateData m_subState = null;
    /// <summary>
    /// Sixty script slots read and written by index through GetVariable and SetVariable; an index
    /// outside 0..59 throws IndexOutOfRangeException.
    /// </summary>
    private int[] m_variableArray = new int[60];
    private InputDefines.INPUT_TYPE m_prevChikinInput = 0;
    private List<SKILL_SETTING_INFO> m_skillList = null;

    private bool m_isInput = false;
    private bool m_isFinishThinking = false;
    /// <summary>
    /// Pending move order set by AddMoveInstruction; ThinkingMoveInstruction clears it once the
    /// remaining path is one step or shorter.
    /// </summary>
    private int[] m_destination = null;

    private List<TargetCtrl> m_targetList = new List<TargetCtrl>();
    /// <summary>
    /// Keyed by target handle and non-null only between _CalcMinStep and the end of the same
    /// Thinking call.
    /// </summary>
    private Dictionary<int, SearchCalcData> m_searchDataDic = null;
    public ChrAI()
    {

    }
    /// <summary>
    /// ＡＩ初期化
    /// </summary>
    public void Initialize(CharacterCtrl chrCtrl)
    {
        m_stateData = new StateData();
        int personalityId = chrCtrl.GetPersonalityId();
        // The custom format pads positive ids to seven digits and writes negative ones in brackets
        // without a sign, so id 42 gives "sm0000042.sm" and -42 gives "sm[0000042].sm".
        string filePath = Application.persistentDataPath + "/sm" + personalityId.ToString("0000000;[0000000]") + ".sm";

        if (m_stateData != null)
        {
            m_stateData.Initialize(chrCtrl, this, filePath);
        }

        m_owner = chrCtrl;

        m_isInput = false;
    }

    /// <summary>
    /// ひきだし追加
    /// </summary>
    /// <param name="fileName"></param>
    public void GenerateSubState(string fileName)
    {
        // A sub-state that is still running is only logged; the new one replaces it.
        if (m_subState != null)
        {
            DebugLog.LogError("サブステート終わっていないのに追加された？");
        }

        string filePath = Application.persistentDataPath + "/" + fileName;

        m_subState = new StateData();

        // When loading the file fails, the sub-state is dropped, so GetSubState returns null.
        if (m_subState != null && !m_subState.Initialize(m_owner, this, filePath))
        {
            m_subState = null;
        }
    }

    public void EndSubState()
    {
        if (m_subState != null)
        {
            m_subState = null;
        }
    }

    public StateData GetSubState()
    {
        return m_subState;
    }



    public StateData GetStateData() 
    { 
        return m_stateData; 
    }
    /// <summary>
    /// オーナーのキャラクタークラスを返す
    /// </summary>
    public CharacterCtrl GetOwner() 
    {
        return m_owner; 
    }
    /// <summary>
    /// AIの更新
    /// </summary>
    public void Update()
    {
        // 敵弾が存在する場合思考を止める.
        BulletManager bulletManager = GameManager.GetInstance().GetBulletManager();
        // While any bullet exists the whole update is skipped, including the sub-state reset
        // below.
        if (!bulletManager.IsEmpty())
        {
            return;
        }

        if (m_stateData != null)
        {
            m_stateData.Update();
        }

        // Any sub-state is released once the main state has updated, so one created through
        // GenerateSubState lasts at most until the end of the next bullet-free Update.
        if (m_subState != null)
        {
            m_subState = null;
        }
    }
    /// <summary>
    /// 思考
    /// </summary>
    public void Thinking()
    {
        // Both flags are reset each turn, but m_inputType is not, so the previous turn's input
        // carries over unless a path below assigns a new one.
        m_isFinishThinking = false;
        m_isInput = false;

        ChrGameCalculator chrGameCalculator = m_owner.GetGameCalculator();
        ChrConditionCtrl conditionCtrl = m_owner.GetActionCtrl().GetConditionCtrl();

        int[] currentPos = m_owner.GetMapPosition();

        // The queue is rebuilt from the current position, so only its first entry is used here and
        // the rest are recomputed next turn. A pending move order takes precedence over every
        // other kind of thinking.
        ThinkingMoveInstruction();

        if (m_instructionQueue.Count > 0)
        {
            InputDefines.INPUT_TYPE input = m_instructionQueue.Dequeue();
            if (input != InputDefines.INPUT_TYPE.INPUT_TYPE_NONE)
            {
                m_inputType = input;
                // Returning here skips both the condition check and the state thinking for this
                // turn.
                return;
            }
        }

        // Berserker or chicken replaces scripted thinking with a random input. SetTargetPos also
        // clears the target object, so GetTargetPos then reports the random position.
        if (conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER) ||
            conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN))
        {
            if (!m_isInput)
            {
                CharacterDefine.INPUT_INFO info = chrGameCalculator.CalcRandomInput(currentPos);
                m_inputType = info.inputType;
                SetTargetPos(info.targetPos);

                m_isInput = true;
            }
        }
        if (!m_isInput)
        {
            // The step table must exist before StateData.Thinking, which may query GetMinStep; it
            // is released right after.
            _CalcMinStep();
            m_stateData.Thinking();

            // 検索データ領域解放
            m_searchDataDic.Clear();
            m_searchDataDic = null;
        }
		// Input is only left NONE when nothing chose one. Because the early return only happens
		// with a non-NONE input, every path through Thinking ends with some input other than NONE.
		if (m_inputType == INPUT_TYPE.INPUT_TYPE_NONE)
		{
            m_inputType = INPUT_TYPE.INPUT_TYPE_IDLE;
		}
    }

    /// <summary>
    /// 移動指示の思考
    /// </summary>
    private void ThinkingMoveInstruction()
    {
        if (m_destination == null)
        {
            return;
        }

        // Example: a destination two steps away queues two inputs and keeps the order. On the next
        // turn one step remains, so that step is queued and the order is cleared.
        m_instructionQueue.Clear();

        List<CharacterDefine.CHR_ACTION_TYPE> moveList;
        moveList = ChrUtility.ConvertToInputTypeListFromPos(m_owner, m_destination[0], m_destination[1]);

        foreach (CharacterDefine.CHR_ACTION_TYPE actionType in moveList)
        {
            m_instructionQueue.Enqueue(ChrUtility.ConvertToInputType(actionType));
        }

        if (moveList.Count <= 1)
        {
            m_destination = null;
        }
    }

    public void SetPrevChikinInput(InputDefines.INPUT_TYPE inputType)
    {
        m_prevChikinInput = inputType;
    }

    public InputDefines.INPUT_TYPE GetPrevChikinInput()
    {
        return m_prevChikinInput;
    }

    /// <summary>
    /// スキルをセットする.
    /// </summary>
    public void SetSkillType(CharacterDefine.SKILL_TYPE skillType)
    {
        ActionSkillParam skillParam = m_owner.GetSkillParam(skillType);
        DebugLog.AILog("●スキル設定＝" + skillType + "(インデックス：" + ChrUtility.GetStateSkillIndexByType(skillType) + ")" + (skillParam != null ? " スキル：【" + skillParam.name + "】": string.Empty));
        m_skillType = skillType;
    }
    
    /// <summary>
    /// スキルタイプを返す.
    /// </summary>
    public CharacterDefine.SKILL_TYPE GetSkillType()
    {
        return m_skillType;
    }
    /// <summary>
    /// 入力タイプの取得
    /// </summary>
    public InputDefines.INPUT_TYPE GetInputType() 
    { 
        return m_inputType; 
    }
    /// <summary>
    /// 入力タイプを設定
    /// </summary>
    public void SetInputType(InputDefines.INPUT_TYPE inputType) 
    { 
        m_inputType = inputType; 
    }
    public void SetVariable(int index, int value)
    {
        m_variableArray[index] = value;
    }

    public int GetVariable(int index)
    {
        return m_variableArray[index];
    }

    public void AddMoveInstruction(int[] destination)
    {
        m_destination = destination;
    }

    public bool HasInstruction()
    {
        return m_destination != null;
    }

    /// <summary>
    /// ターゲットリストをバインドする.
    /// </summary>
    public void SetTargetList(List<TargetCtrl> targetList)
    {
        m_targetList = targetList;
    }
    /// <summary>
    /// 指定したインデックスのターゲットを返す
    /// </summary>
    public TargetCtrl GetTargetByIndex(int index)
    {
        // Example: with three targets, index 3 gives 2 < 3 and returns null; a negative index
        // still reaches the list indexer and throws.
        if (m_targetList.Count - 1 < index)
        {
            return null;
        }

        return m_targetList[index];
    }
    /// <summary>
    /// ターゲットを返す
    /// </summary>
    public TargetCtrl GetTarget()
    {
        TargetCtrl targetCtrl = null;

        targetCtrl = m_targetCtrl;

        ChrConditionCtrl conditionCtrl = m_owner.GetActionCtrl().GetConditionCtrl();
        // Under FORCE_TARGET the forced target is returned even when it is null, and the normal
        // target is ignored.
        if (conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FORCE_TARGET))
        {
            targetCtrl = m_forceTargetCtrl;
        }

        return targetCtrl;
    }
    /// <summary>
    /// 強制ターゲットが存在するか
    /// </summary>
    public bool IsAliveForceTarget()
    {
        // Only a CharacterTargetCtrl whose character exists and is not dead counts; any other
        // TargetCtrl kind yields false.
        CharacterTargetCtrl chrTargetCtrl = m_forceTargetCtrl as CharacterTargetCtrl;

        if (chrTargetCtrl != null)
        {
            CharacterCtrl chrCtrl = chrTargetCtrl.GetChrCtrl();
            if (chrCtrl != null && !chrCtrl.IsDead())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// ターゲット座標を指定座標で設定する
    /// </summary>
    public void SetTargetPos(int[] pos)
    {
        // The array is stored as given, so later changes the caller makes to it show through
        // GetTargetPos.
        m_targetPos = pos;

        m_targetCtrl = null;
    }
    /// <summary>
    /// ターゲット座標を返す
    /// </summary>
    public int[] GetTargetPos()
    {
        TargetCtrl targetCtrl = GetTarget();
        ChrConditionCtrl conditionCtrl = m_owner.GetActionCtrl().GetConditionCtrl();

        int[] retPos = new int[2];

        // A target's live position is used only outside FORCE_TARGET. Under that condition, or
        // with no target, the stored coordinates are returned rather than the forced target's
        // position.
        if (targetCtrl != null && !conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FORCE_TARGET))
        {
            retPos = targetCtrl.GetPosition();
        }
        else
        {
            retPos = m_targetPos;
        }

        return retPos;
    }
    /// <summary>
    /// ターゲット情報を設定する
    /// </summary>
    public void SetTarget(TargetCtrl target) 
    { 
        m_targetCtrl = target;
    }
    /// <summary>
    /// 強制ターゲット情報を設定する
    /// </summary>
    public void SetForceTarget(TargetCtrl target) 
    { 
        m_forceTargetCtrl = target;
    }
    /// <summary>
    /// ターゲット情報をクリア
    /// </summary>
    public void ClearTarget() 
    {
        m_targetCtrl = null;
    }

    /// <summary>
    /// スキルリストを設定する。
    /// </summary>
    public void SetSkillSettingList(List<SKILL_SETTING_INFO> skillList)
    {
        m_skillList = skillList;
    }

    /// <summary>
    /// スキルリストを取得する。
    /// </summary>
    public List<SKILL_SETTING_INFO> GetSkillSettingList()
    {
        return m_skillList;
    }

    /// <summary>
    /// AI思考完了
    /// </summary>
    public void SetFinishThinking(bool isFinish) 
    { 
        m_isFinishThinking = isFinish; 
    }
    /// <summary>
    /// AI思考が完了しているか
    /// </summary>
    public bool IsFinishThinking() 
    { 
        return m_isFinishThinking; 
    }

    private void _CalcMinStep()
    {
        TargetManager targetManager = GameManager.GetInstance().GetTargetManager();

        m_searchDataDic = new Dictionary<int, SearchCalcData>();

        // Every target in the manager gets an entry; if a handle appears twice, the later result
        // is kept.
        foreach (TargetCtrl targetCtrl in targetManager.GetTargetList())
        {
            int targetHandle = targetCtrl.GetHandle();
            m_searchDataDic[targetHandle] = targetCtrl.CalcShortestStep(m_owner.GetChrHandle(), false); 
        }

    }

    public int GetMinStep(int targetHandle)
    {
        // A handle missing from the table throws KeyNotFoundException, while a stored null result
        // gives int.MaxValue, so a caller looking for a minimum treats it as farthest.
        SearchCalcData calcData = m_searchDataDic[targetHandle];
        if (calcData != null)
        {
            return calcData.GetValue();
        }

        return int.MaxValue;
    }

    public SearchCalcData GetSearchCalcData(int targetHandle)
    {
        return m_searchDataDic[targetHandle];
    }
}
