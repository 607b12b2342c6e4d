/*
 * Loads a state machine from a UTF-8 JSON file and walks it once per AI think step. Reload reads
 * the file and builds the nodes in two passes: it first creates every node by handle, then
 * attaches actions and flows, because flows look up their goal node through GetStateNode. Thinking
 * clears the AI input, restarts at the first loaded node and moves from node to node in
 * _ThinkingState, running each node's actions and following its flows. Nodes get the owner and AI
 * given to Initialize through GetOwner and GetAi, so Initialize must run before Thinking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiniJSON;

// ステートマシン
public class StateData
{
    /// <summary>
    /// Nodes are kept in StateList order; index 0 is the entry node that every think step starts
    /// from.
    /// </summary>
    private List<StateNode> m_nodeList;
    private StateNode m_activeNode;
    private CharacterCtrl m_owner;
    private ChrAI m_ai;
    private bool m_isEnd;

    public StateData()
    {
        m_nodeList = new List<StateNode>();
    }

    private string _ReadFile(string path)
    {
        string tmpText = string.Empty;

        StreamReader sr = null;
        try
        {
            sr = new StreamReader(path, Encoding.GetEncoding("utf-8"));
            tmpText = sr.ReadToEnd();
        }
        catch (Exception ex)
        {
            DebugLog.LogError("AIのファイルが読み込めませんでした。PATH:" + path + ex.ToString());
        }
        finally
        {
            if (sr != null)
                sr.Dispose();
        }
        return tmpText;
    }

    public bool Initialize(CharacterCtrl owner, ChrAI ai, string path)
    {
        m_owner = owner;
        m_ai = ai;
        return Reload(path);
    }

    public bool Reload(string path)
    {
        // Nodes are cleared before the read, so a missing or empty file leaves no nodes and
        // returns false.
        m_nodeList.Clear();

        bool result = false;

        string json = _ReadFile(path);

        if (json == string.Empty)
        {
            return false;
        }

        result = _LoadStateMachineData(json);

        m_activeNode = m_nodeList.Count > 0 ? m_nodeList[0] : null;

        return result;
    }

    public void Update()
    {

    }

    public bool Thinking()
    {
        // Always returns true; the outcome is the input type left on the AI. Resetting it to none
        // here means any input found afterwards was set during this walk.
        m_ai.SetInputType(InputDefines.INPUT_TYPE.INPUT_TYPE_NONE);

        CharacterCtrl thinker = m_ai.GetOwner();

        DebugLog.WriteAiStart();

        if (m_nodeList.IsNotEmpty())
        {
            // The walk restarts at the entry node on every think step instead of resuming where
            // the previous step stopped.
            m_activeNode = m_nodeList[0];
        }

        _ThinkingState();

        // When no action set an input, idle is forced so the character still acts this turn.
        if(m_ai.GetInputType() == InputDefines.INPUT_TYPE.INPUT_TYPE_NONE)
        {
            DebugLog.LogError("AI処理抜けたけど入力なかった？(待機にしておきます)");
            m_ai.SetInputType(InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE);
        }

        DebugLog.WriteAiEnd();

        return true;
    }

	public void ThinkingState()
	{
		_ThinkingState();
	}

    private List<int> m_nodeHandleList = new List<int>();
    
    /// <summary>
    /// Runs the active node's actions, then stops if they report an end, if the AI reports thinking
    /// finished, if no flow passes, or if the passing flow leads back to the same node. Otherwise
    /// it moves to the flow's goal and repeats. For example, A's targeting action returns false and
    /// its flow to B passes; B's attack returns true, and the walk stops at B.
    /// </summary>
    private void _ThinkingState()
    {
        m_nodeHandleList.Clear();
        m_isEnd = false;

        while (true)
        {
            if (m_activeNode == null) break;

            //施行であったら
            m_isEnd = m_activeNode.ExecuteAction();
            int cnt = 0;
            int handle = m_activeNode.GetNodeHandle();
            // Counts earlier visits to this handle in the current walk. When 10 are found, the
            // node has just run for the 11th time, so the walk logs an error and ends with no
            // active node.
            foreach(int h in m_nodeHandleList)
            {
                if (h == handle)
                {
                    cnt++;
                    if (cnt >= 10)
                    {
                        DebugLog.LogError("１０回以上ループ。無限ループの可能性高い。（※ ただし挑発状態のとき10回ループします。）  アクションID:" + m_activeNode.GetActionId());
                        m_activeNode = null;
                        return;
                    }
                }
            }

            m_nodeHandleList.Add(handle);

            //実行しているアクションがまだ終わっていなかったら終了
            if (m_isEnd) break;

            // もう考えていいよフラグが立っていたらAI思考終わり
            if (m_ai.IsFinishThinking()) break;

            // 遷移条件statを調べて遷移する
            StateNode preNode = m_activeNode;
            // Returns the goal of the highest-priority flow whose conditions pass, or null when
            // none passes.
            m_activeNode = m_activeNode.ExecuteFlow();

            // 遷移条件が満たされていなかった or 遷移する先のNodeがなかった
            if (m_activeNode == null) break;

            // 遷移したけど、特別な指示がなく、次のノードと同じだったら、それ以上は再度調べる必要がない（アクション行わない or ずっと遷移条件が満たされていない）
            int hoge = m_activeNode.GetNodeHandle();
            int fuga = preNode.GetNodeHandle();
            if (fuga == hoge || m_activeNode == null) break;
        }
    }
    
    // NodeListからハンドルを使ってNodeを探す
    public StateNode GetStateNode(int handle)
    {
        foreach (StateNode node in m_nodeList)
        {
            if (node.GetNodeHandle() == handle)
            {
                return node;
            }
        }
        return null;
    }

    /// <summary>
    /// Expects a Version and a StateList of nodes. Each node has a Handle, an ActionList (Id,
    /// Values) and a FlowList; each flow has a goal Handle, a Priority and a FlowDataList of
    /// conditions with Id, Values and ReversalFlag. Returns false when the top level is not a JSON
    /// object, when parsing yields null or when the versions differ. A missing key throws from the
    /// dictionary indexer.
    /// </summary>
    public bool _LoadStateMachineData(string strValue)
    {
        Dictionary<string, object> loadedData = new Dictionary<string, object>();
        try
        {
            loadedData = (Dictionary<string, object>)Json.Deserialize(strValue);
        }
        catch (InvalidCastException ex)
        {
            DebugLog.LogError("選択されたファイルはプロジェクトファイルではないか、古い形式のプロジェクトです。" + ex.ToString());
            return false;
        }

        if (loadedData == null)
        {
            DebugLog.LogError("ファイルの読み込みに失敗しました。");
            return false;
        }

        // ファイルバージョンのチェック
        object version;
        loadedData.TryGetValue("Version", out version);
        string fileVersion = version.ToString();
        // object.Equals needs both type and value to match, so the deserialized Version must have
        // the same type as APP_VERSION, not just print the same text.
        if (!object.Equals(version, StateDefine.Constants.APP_VERSION))
        {
            DebugLog.LogError("バージョンが一致していません。 fileVersion=" + fileVersion + " editorVersion=" + StateDefine.Constants.APP_VERSION);
            return false;
        }

        // Nodeの初期化
        IList nodeDataList = (IList)loadedData["StateList"];
        // The first pass only creates nodes, so every handle exists before AddFlow resolves goal
        // handles in the second pass.
        foreach (Dictionary<string, object> nodeData in nodeDataList)
        {
            StateDefine.NODE_INIT_PARAM p = new StateDefine.NODE_INIT_PARAM();


            p.handle = int.Parse(nodeData["Handle"].ToString());

            this._CreateNode(p);
        }

        // ActionとFlowの初期化
        foreach (Dictionary<string, object> nodeData in nodeDataList)
        {
            int nodeHandle = int.Parse(nodeData["Handle"].ToString());
            // GetStateNode returns the first node with a matching handle, so nodes with duplicate
            // handles put all their actions and flows on the first of them.
            StateNode targetNode = GetStateNode(nodeHandle);

            // アクションの初期化
            IList actionDataList = (IList)nodeData["ActionList"];
            foreach (Dictionary<string, object> actionData in actionDataList)
            {
                StateDefine.ACTION_INIT_PARAM p = new StateDefine.ACTION_INIT_PARAM();
                p.actionId = int.Parse(actionData["Id"].ToString());
                // Each value is kept as its ToString text, so numbers from JSON reach actions as
                // strings.
                p.values = (actionData["Values"] as List<object>).ConvertAll(v => v.ToString());

                targetNode.AddAction(p);
            }

            //フローリストの取得
            IList flowDataList = (IList)nodeData["FlowList"];
            foreach (Dictionary<string, object> flowData in flowDataList)
            {
                StateDefine.FLOW_INIT_PARAM p = new StateDefine.FLOW_INIT_PARAM();
                p.flowIdList = new List<int>();
                p.valuesList = new List<List<string> > ();
                p.changeList = new List<int>();

                IList flowList = (IList)flowData["FlowDataList"];
                foreach (Dictionary<string, object> flow in flowList)
                {
                    int flowId = int.Parse(flow["Id"].ToString());
                    List<string> values = (flow["Values"] as List<object>).ConvertAll(v => v.ToString());
                    // This per-condition flag is checked in StateNode: the condition result is
                    // negated when the flag equals NEGATION_CONDITION, unless the condition
                    // handles reversal itself.
                    int change = int.Parse(flow["ReversalFlag"].ToString());
                    p.flowIdList.Add(flowId);
                    p.valuesList.Add(values);
                    p.changeList.Add(change);
                }

                int targetHandle = int.Parse(flowData["Handle"].ToString());
                p.goalNodeHandle = targetHandle;
                
                // Flows with higher priority are tried first by StateNode.ExecuteFlow.
                p.priority = int.Parse(flowData["Priority"].ToString());

                targetNode.AddFlow(p);
            }
        }
        return true;
    }

    /// <summary>
    /// New nodes are appended, so list order follows StateList order and the first node created
    /// becomes the entry node.
    /// </summary>
    private StateNode _CreateNode(StateDefine.NODE_INIT_PARAM initParam)
    {
        StateNode node = new StateNode();
        node.Initialize(initParam, this);

        m_nodeList.Add(node);
        return node;
    }

    public CharacterCtrl GetOwner()
    {
        return m_owner;
    }

    public ChrAI GetAi()
    {
        return m_ai;
    }


    public bool IsEnd()
        {
        return m_isEnd;
    }
}
