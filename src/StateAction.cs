using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The base state action does nothing and reports that it has finished immediately.
/// </summary>
public class StateAction
{
	ChrAI m_ai;
	StateDefine.ACTION_TYPE_ENUM m_actionType;

	/// <summary>
	/// ステートアクションの初期化
	/// </summary>
	public virtual void Initialize(ChrAI ai, StateDefine.ACTION_TYPE_ENUM type)
	{
		m_ai = ai;
		m_actionType = type;
	}

	/// <summary>
	/// ステートアクションの開始
	/// </summary>
	public virtual void ActionBegin(List<string> values)
	{
	}

	/// <summary>
	/// AIの習得
	/// </summary>
	protected ChrAI GetAI()
	{
		return m_ai;
	}

	/// <summary>
	/// アクションタイプの習得
	/// </summary>
	protected StateDefine.ACTION_TYPE_ENUM GetActionType()
	{
		return m_actionType;
	}

	/// <summary>
	/// ステートアクションが終了している
	/// </summary>
	public virtual bool IsEnd()
	{
		return true;
	}
}
