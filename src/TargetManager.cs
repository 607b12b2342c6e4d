/*
 * Holds the registered TargetCtrl objects in one list that callers add to, read and empty.
 */
using System.Collections.Generic;

/// <summary>
/// ターゲット管理。ターゲットになる対象が自分を登録する
/// </summary>
public class TargetManager
{
	/// <summary>
	/// Null until Initialize runs, so every other method needs that call first.
	/// </summary>
	private List<TargetCtrl> m_targetList = null;

	public void Initialize()
	{
		m_targetList = new List<TargetCtrl>();
	}

	public void AddTarget(TargetCtrl target)
	{
		m_targetList.Add(target);
	}

	public List<TargetCtrl> GetTargetList()
	{
		return m_targetList;
	}

	public void DestroyAll()
	{
		m_targetList.Clear();
	}
}
