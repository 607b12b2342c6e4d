/*
 * Represents one state of the machine: an ordered list of actions and a list of outgoing flows to
 * other nodes. ExecuteAction builds a fresh action object for each entry through a switch on its
 * id and runs it with the AI from the owning StateData. ExecuteFlow sorts flows by descending
 * priority and returns the goal node of the first flow with a passing condition; each condition is
 * likewise a new object built per evaluation in _ExcuteFlow. Initialize must run before AddFlow,
 * because goal handles are resolved through the owning StateData.
 */
using System;
using System.Collections.Generic;

// 状態ノード
public class StateNode
{
    /// <summary>
    /// Set by Initialize; supplies the AI to actions and conditions and resolves goal handles in
    /// AddFlow.
    /// </summary>
    private StateData m_ownerData;
    private List<FlowNode> m_flowNodeList;
    private List<ActionNode> m_actionNodeList;

    private string m_name;
    /// <summary>
    /// Stays -1 until Initialize copies the handle from the loaded data.
    /// </summary>
    private int m_handle = -1;
    private int m_flowHandle;
    private int m_actionHandle;

    public StateNode()
    {
        // Both lists start empty; a node loaded with no flows always gets null from ExecuteFlow,
        // which ends the walk there.
        m_flowNodeList = new List<FlowNode>();
        m_actionNodeList = new List<ActionNode>();
    }

    public void Initialize(StateDefine.NODE_INIT_PARAM initParam, StateData data)
    {
        m_handle = initParam.handle;

        m_ownerData = data;
    }

    //このステートにやらせたいことをすべてここに
    //なんかアクションが起こせれば終了
    public bool ExecuteAction()
    {

        // Runs every action in list order and returns only the last one's IsEnd, because each
        // result overwrites the previous one; with no actions it returns false. For example, a
        // targeting action returning false followed by a skill returning true yields true, but the
        // reverse order yields false.
        bool result = false;
        foreach (ActionNode action in m_actionNodeList)
        {
            int actionId = action.GetActionId();
            List<string> values = action.GetActionValue();

            result = _ExcuteAction(actionId, values);
        }
        return result;
    }

    /// <summary>
    /// Returns the first action's id, or 0 when the node has no actions; StateData uses it in its
    /// loop error log.
    /// </summary>
    public int GetActionId()
    {

        foreach (ActionNode action in m_actionNodeList)
        {
            int actionId = action.GetActionId();
            return actionId;
        }
        return 0;
    }

    /// <summary>
    /// Sorting ascending by priority and then reversing gives descending order, e.g. priorities 1,
    /// 5, 3 are tried as 5, 3, 1. The stored list is reordered on every call, and List.Sort is not
    /// stable, so flows with equal priority have no guaranteed order.
    /// </summary>
    public StateNode ExecuteFlow()
    {
        StateNode result = null;
        m_flowNodeList.Sort((a, b) => {
            return a.GetPriority() - b.GetPriority();
        });

        m_flowNodeList.Reverse();


        foreach (FlowNode flow in m_flowNodeList)
        {
            int numData = flow.GetFlowDataCount();

            bool isExcute = false;
            // The conditions of one flow are OR-ed: the flow fires if any one passes, e.g. results
            // false, true, false fire it. Every condition is still evaluated, and a flow with no
            // conditions never fires.
            for (int i = 0; i < numData; i++)
            {
                int flowId = flow.GetFlowId(i);
                List<string> values = flow.GetFlowValue(i);
                int change = flow.GetChange(i);

                isExcute = _ExcuteFlow(flowId, values, change) ? true : isExcute;
            }

            StateNode node = flow.GetGoalNode();

            // The first passing flow in priority order wins, and flows with lower priority are not
            // evaluated.
            if (isExcute)
            {
                return node;
            }
        }

        return result;
    }

    /// <summary>
    /// Resolves the goal through the owning StateData. A handle with no matching node drops the
    /// flow silently, and a second flow to a goal already in use is ignored, so only the first flow
    /// per goal node is kept.
    /// </summary>
    public void AddFlow(StateDefine.FLOW_INIT_PARAM initParam)
    {
        StateNode node = m_ownerData.GetStateNode(initParam.goalNodeHandle);
        if (node != null)
        {
            //すでに追加していたら何もしない
            foreach (FlowNode n in m_flowNodeList)
            {
                // Compared by reference, which works because GetStateNode returns the stored node
                // objects.
                StateNode tgt = n.GetGoalNode();
                if (tgt == node) return;
            }

            // The parameter gets this node as start and the resolved goal as end before it is
            // passed to the flow's Initialize.
            initParam.startNode = this;
            initParam.endNode = node;
            FlowNode flow = new FlowNode();
            flow.Initialize(initParam);

            m_flowNodeList.Add(flow);
            m_flowHandle++;
        }
    }

    /// <summary>
    /// Actions are appended in file order, which matters because ExecuteAction reports only the
    /// last action's result.
    /// </summary>
    public void AddAction(StateDefine.ACTION_INIT_PARAM initParam)
    {
        ActionNode action = new ActionNode();
        action.Initialize(initParam);
        m_actionNodeList.Add(action);
        m_actionHandle++;
    }

    public int GetNodeHandle()
    {
        return m_handle;
    }

    /// <summary>
    /// Evaluates one condition. The two NONE types always pass without applying the reversal flag,
    /// SIMPLE_SKILL always fails, and an unknown id logs an error and fails. Any other id builds a
    /// new StateFlow subclass bound to the AI.
    /// </summary>
    private bool _ExcuteFlow(int flowId, List<string> values, int change)
    {
        bool result = false;

        StateFlow item = null;

        switch ((StateDefine.FLOW_TYPE_ENUM)flowId)
        {
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_NONE:
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_NONE_2:
                return true;
            // Each case creates a new condition object per evaluation, so no condition object is
            // reused across evaluations.
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_OWNER_PANEL_TYPE:    item = new StateFlow_OwnerPanelType(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_EVAL_SKILL_ENABLE:   item = new StateFlow_EvalSkillEnable(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_EVAL_SKILL_ATTACK_SKILL:   item = new StateFlow_EvalSkillAttackSkill(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_EVAL_SKILL_RECOVERY_SKILL: item = new StateFlow_EvalSkillRecoverySkill(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_EVAL_SKILL_CONDITION_RECOVERY_SKILL: item = new StateFlow_EvalSkillConditionRecoverySkill(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_EVAL_SKILL_BUFF_SKIL:      item = new StateFlow_EvalSkillBuffSkill(); break;
            // Sets the result without creating a condition, so item stays null and the method
            // returns false below.
            case StateDefine.FLOW_TYPE_ENUM.SN_FLOW_TYPE_EVAL_SKILL_SIMPLE_SKILL:   result = false; break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_EXIST:        item = new StateFlow_TargetExist(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_EVAL_SKILL_TARGET_RANGE:   item = new StateFlow_EvalSkillTargetRange(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_HP_LOW:       item = new StateFlow_TargetHpLow(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_CONDITION:    item = new StateFlow_TargetCondition(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_IS_BAD_CONDITION: item = new StateFlow_TargetIsBadCondition(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_IS_PLAYER:    item = new StateFlow_TargetIsPlayerGroup(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_RANGE_LOW:    item = new StateFlow_TargetRangeLow(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_IS_CONDITION_BY_SKILL: item = new StateFlow_TargetIsConditionBySkill(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_VARIABLE_EQUALE:     item = new StateFlow_VariableEquale(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_AROUND_ENEMY_NUM_HIGHER: item = new StateFlow_TargetAroundEnemyNumHigher(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_EVAL_SKILL_AREA_RANGE_NOT_PLAYER: item = new StateFlow_EvalSkillAreaRangeNotPlayer(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_EVAL_SKILL_AREA_ENEMY_COUNT: item = new StateFlow_AreaEnemyChrNum(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_EVAL_SKILL_AREA_ALLY_COUNT: item = new StateFlow_AreaAllyChrNum(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_BELONG: item = new StateFlow_TargetBelong(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_LIGHT_WALL_ADJOIN: item = new StateFlow_TargetLightWallAdJoin(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_TARGET_CURRENT_PANEL: item = new StateFlow_TargetPanelType(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_SKILL_INDEX: item = new StateFlow_SkillIndex(); break;
            case StateDefine.FLOW_TYPE_ENUM.SM_FLOW_TYPE_DEAD_FRIEND: item = new StateFlow_DeadFriend(); break;
            default: DebugLog.LogError("未実装の条件:" + flowId); break;
        }

        if (item != null)
        {
            // Bound to the AI that StateData received in its Initialize.
            item.Initialize(m_ownerData.GetAi());
            // Conditions that report custom reversal receive the flag and apply it themselves, so
            // the negation below is skipped for them.
            if(item.IsCustomReverse())
            {
                return item.BeginFlow(values, change);
            }

            result = item.BeginFlow(values);

            // Other conditions are negated only when the flag equals NEGATION_CONDITION; e.g. a
            // condition that returns true with that flag yields false. Any other flag value leaves
            // the result unchanged.
            return (change == (int)StateDefine.FLOW_CHANGE_STATE.NEGATION_CONDITION) ? !result : result;
        }
        return false;
    }

    /// <summary>
    /// Maps an action id to a new StateAction subclass and sets per-type options where one class
    /// serves several ids. It then initializes the action with the AI and the id, starts it with
    /// the string values and returns its IsEnd. NONE and unknown ids build nothing and return
    /// false.
    /// </summary>
    private bool _ExcuteAction(int actionId, List<string> strValues)
    {
        StateAction action = null;

        switch ((StateDefine.ACTION_TYPE_ENUM)actionId)
        {
            // NONE leaves action null, so the method returns false.
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_NONE: /* 未登録アクションはそもそもエディタにはいないので放置*/ break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_ATTACK:  action = new StateAction_Attack(); break;
            // The four skill slots and the special skill share one class; SetActionType records
            // which of them this action is for.
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_1:
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_2:
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_3:
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_4:
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_SP:
                action = new StateAction_Skill();
                StateAction_Skill actSkill = action as StateAction_Skill;
                actSkill.SetActionType((StateDefine.ACTION_TYPE_ENUM)actionId);
                break;
            // All eight movement directions share one class, which gets its direction through
            // SetActionType.
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_FRONT_MOVE: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_FRONT_RIGHT_MOVE: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_RIGHT_MOVE: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_BACK_RIGHT_MOVE: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_BACK_MOVE: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_LEFT_BACK_MOVE: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_LEFT_MOVE: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_FRONT_LEFT_MOVE: 
                action = new StateAction_Move();
                StateAction_Move actMove = action as StateAction_Move;
                actMove.SetActionType((StateDefine.ACTION_TYPE_ENUM)actionId);
                break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_PLAYER_TARGET: action = new StateAction_PlayerTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_BUDDY_TARGET: action = new StateAction_BuddyTarget();break;
            // Both ids build the same class; the id is also passed on to Initialize below.
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_AREA_HP_HIGH_ENEMY_TARGET:
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_AREA_NEAR_ENEMY_TARGET:
                action = new StateAction_EvalSkillAreaNearEnemyTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_IDLE: action = new StateAction_Idle();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_SETTING: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_SETTING_RANDOM:  action = new StateAction_SkillSetting(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEXT_SKILL: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEXT_SKILL_RANDOM:     action = new StateAction_NextSkill();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_TARGET_RECOVERY_SETTING: action = new StateAction_TargetRecoverySetting();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SETTING_AREA_SKILL_ENEMY:action = new StateAction_RangeSkillSettingEnemy();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SETTING_AREA_SKILL_ALISA: action = new StateAction_RangeSkillSettingPlayer();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_LOW_HP_ENEMY_TARGET: action = new StateAction_LowHpEnemyTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_LOW_HP_ALLY_TARGET: action = new StateAction_LowHpAllyTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEAR_PANEL_TARGET: action = new StateAction_NearPanelTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_OBJECT_TARGET: action = new StateAction_ObjectTarget(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEAR_TREASURE_BOX_TARGET: action = new StateAction_NearTreasureBoxTarget(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEAR_ALLY_TARGET: action = new StateAction_NearAllyTarget(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_TARGET_LEAVE: action = new StateAction_TargetLeave();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SURPRISE_RESULT: action = new StateAction_SurpriseResult();break;
            // NEAR_ENEMY_TARGET and NEAR_HP_ENEMY_TARGET both build
            // StateAction_NearLowHpEnemyTarget.
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEAR_ENEMY_TARGET: action = new StateAction_NearLowHpEnemyTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEAR_HP_ENEMY_TARGET: action = new StateAction_NearLowHpEnemyTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_RANGE_ACTUAL_HP_LOW_ENEMY_TARGET: action = new StateAction_EvalSkillAreaActualLowHpEnemyTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_RANGE_ACTUAL_HP_HIGH_ENEMY_TARGET: action = new StateAction_EvalSkillAreaActualHighHpEnemyTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_AREA_LOW_HP_ENEMY_TARGET: action = new StateAction_EvalSkillAreaLowHpEnemyTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_AREA_HERO_TARGET: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_AREA_LOW_HP_HERO_TARGET: 
                action = new StateAction_EvalSkillAreaHeroTarget();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_TARGET_FOLLOW: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_TARGET_FOLLOW_AXIS_NON_FIX: 
                action = new StateAction_TargetFollow();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL: action = new StateAction_EvalSkill();break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_NEXT_TARGET: action = new StateAction_NextTarget();break;
            // The four list ids share one class, configured by two flags: enemy versus ally, and
            // low versus high sort. Only the LOW ids set the low flag and only the ENEMY ids set
            // the enemy flag, so HIGH_HP_ALLY relies on the class defaults.
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_LOW_HP_ENEMY_TARGET_LIST: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_LOW_HP_ALLY_TARGET_LIST: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_HIGH_HP_ENEMY_TARGET_LIST: 
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_HIGH_HP_ALLY_TARGET_LIST: 
                action = new StateAction_TargetList();
                StateAction_TargetList targetList = action as StateAction_TargetList;
                switch ((StateDefine.ACTION_TYPE_ENUM)actionId)
                {
                    case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_LOW_HP_ENEMY_TARGET_LIST: 
                        targetList.SetEnemyTarget(true);
                        targetList.SetLowSort(true);
                        break;
                    case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_HIGH_HP_ENEMY_TARGET_LIST: 
                        targetList.SetEnemyTarget(true);
                        break;
                    case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_LOW_HP_ALLY_TARGET_LIST: 
                        targetList.SetLowSort(true);
                        break;
                    case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_HIGH_HP_ALLY_TARGET_LIST: 
                        break;
                }
                break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_BEGIN_SUB_STATE: action = new StateAction_BeginSubState(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_END_SUB_STATE: action = new StateAction_EndSubState(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_VARIABLE_SET: action = new StateAction_VariableSet(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_VARIABLE_ADD: action = new StateAction_VariableAdd(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_VARIABLE_SUB: action = new StateAction_VariableSub(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_RANDOM_VARIABLE_SET: action = new StateAction_RandomVariableSet(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SELF_TARGET: action = new StateAction_SelfTarget(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_CHIKIN_RANDOM_MOVE: action = new StateAction_ChikinRandomMove(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_CHICKEN_EXIT_TURN: action = new StateAction_SetChickenExitTurn(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_SKILL_INDEX_SETTING: action = new StateAction_SkillIndexSetting(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_TARGET_LEADER: action = new StateAction_TargetLeader(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_FLOOR_ENEMY_COUNT: action = new StateAction_FloorEnemyCount(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_RANGE_LOW_PHY_DEF_ENEMY_TARGET: action = new StateAction_EvalSkillRangeLowPhyDefEnemyTarget(); break;
            case StateDefine.ACTION_TYPE_ENUM.SM_ACTION_TYPE_EVAL_SKILL_RANGE_LOW_MAG_DEF_ENEMY_TARGET: action = new StateAction_EvalSkillRangeLowMagDefEnemyTarget(); break;
            default:
                break;
        }

        if (action != null)
        {
            // Initialize receives the id as well, so classes shared by several ids still get the
            // exact one.
            action.Initialize(m_ownerData.GetAi(), (StateDefine.ACTION_TYPE_ENUM)actionId);
            action.ActionBegin(strValues);
            // IsEnd is read right after ActionBegin returns, so the result reflects the state
            // ActionBegin left behind.
            return action.IsEnd();
        }

        return false;
    }

    /// <summary>
    /// Pairs a character with an integer score.
    /// </summary>
    private struct SCORE_INFO
    {
        public CharacterCtrl target;
        public int score;
        public SCORE_INFO(CharacterCtrl target, int score)
        {
            this.target = target;
            this.score = score;
        }
    }

    /// <summary>
    /// Pairs a grid coordinate with an integer score.
    /// </summary>
    private struct CALC_INFO
    {
        public int x;
        public int y;
        public int score;

        public CALC_INFO(int x, int y, int score)
        {
            this.x = x;
            this.y = y;
            this.score = score;
        }
    }
}
