using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フロー制御ノード
/// </summary>
public class FlowNode
{
	/// <summary>
	/// フローノードのデータ
	/// </summary>
	private class FlowData
	{
		/// <summary>
		/// フローのインデックス
		/// </summary>
		public int index;
		
		/// <summary>
		/// フローID
		/// </summary>
		public int id;
		
		/// <summary>
		/// フローに使われる値
		/// </summary>
		public List<string> valuesList;
		
		/// <summary>
		/// 値を反転させるかどうか
		/// </summary>
		public int change;
	}

	/// <summary>
	/// 始点ノード
	/// </summary>
	private StateNode m_startNode;
	
	/// <summary>
	/// 終点ノード
	/// </summary>
	private StateNode m_goalNode;
	
	/// <summary>
	/// フロー情報データ
	/// </summary>
	private List<FlowData> m_flowDataList = new List<FlowData>();
	
	/// <summary>
	/// フローの優先度
	/// </summary>
	private int m_flowPriority;

	/// <summary>
	/// インスタンス生成
	/// </summary>
	public FlowNode()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="initParam">フローノードの初期化情報</param>
	public void Initialize(StateDefine.FLOW_INIT_PARAM initParam)
	{
		if(initParam.flowIdList != null)
		{
			for(int i = 0;i < initParam.flowIdList.Count;i++)
			{
				FlowData data = new FlowData();
				data.index =  i;
				data.id = initParam.flowIdList[i];
				// valuesList and changeList are indexed in step with flowIdList and must be at
				// least as long.
				data.valuesList = initParam.valuesList[i];
				data.change = initParam.changeList[i];
				m_flowDataList.Add(data);
			}
		}else
		{
			FlowData data = new FlowData();
			data.index = 0;
			// A node with no condition list gets one entry with id 0, which the evaluator treats
			// as always true. change is left at 0.
			data.id = 0;					//条件を指定していない場合は常時true
			data.valuesList = new List<string>();
			m_flowDataList.Add(data);
		}
		m_flowPriority = initParam.priority;
		m_startNode = initParam.startNode;
		m_goalNode = initParam.endNode;
	}

	/// <summary>
	/// フローに使われる値を取得
	/// </summary>
	/// <returns>フローの値</returns>
	/// <param name="index">フローのインデックス</param>
	public List<string> GetFlowValue(int index)
	{
		// The lookup only checks that the index exists. The value is then read by list position,
		// which works because index always equals the position it was added at.
		FlowData targetSearchInfo = m_flowDataList.Find(o=>o.index == index);
		if(targetSearchInfo == null)
		{
			return new List<string>();
		}
		return m_flowDataList[index].valuesList;
	}

	/// <summary>
	/// ゴールノードのハンドルを取得
	/// </summary>
	/// <returns>ゴールノードのハンドル</returns>
	public int GetGoalNodeHandle()
	{
		return m_goalNode.GetNodeHandle();
	}

	/// <summary>
	/// フローIDを取得
	/// </summary>
	/// <returns>フローID</returns>
	/// <param name="index">フローのインデックス</param>
	public int GetFlowId(int index)
	{
		FlowData targetSearchInfo = m_flowDataList.Find(o=>o.index == index);
		if(targetSearchInfo == null)
		{
			// -10 marks an index with no flow data, so callers must distinguish it from a real id.
			return -10;
		}
		return m_flowDataList[index].id;
	}

	/// <summary>
	/// フローの結果を反転させるかどうか
	/// </summary>
	/// <returns>true/false</returns>
	/// <param name="index">フローのインデックス</param>
	public int GetChange(int index)
	{
		FlowData targetSearchInfo = m_flowDataList.Find(o=>o.index == index);
		if(targetSearchInfo == null)
		{
			return -10;
		}
		return m_flowDataList[index].change;

	}
	
	/// <summary>
	/// フローの優先度を取得
	/// </summary>
	/// <returns>フローの優先度</returns>
	public int GetPriority()
	{
		return m_flowPriority;
	}

	/// <summary>
	/// フロー情報を持つ数を取得
	/// </summary>
	/// <returns>フロー情報数</returns>
	public int GetFlowDataCount()
	{
		return m_flowDataList.Count;
	}

	/// <summary>
	/// ゴールノードを取得
	/// </summary>
	/// <returns>ゴールノード</returns>
	public StateNode GetGoalNode()
	{
		return m_goalNode;
	}
	
	/// <summary>
	/// 始点ノードを取得
	/// </summary>
	/// <returns>始点ノード</returns>
	public StateNode GetStartNode()
	{
		return m_startNode;
	}
}
