/*
 * Ends the event after waitTime seconds by running _Wait through the coroutine manager, with
 * _NextState passed as the follow-up action.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 決められた時間待機するイベントクラスです。
/// </summary>
public class EventNode_Wait : EventNode
{
	#region メンバ変数
	/// <summary>
	/// Seconds to wait before the event ends; the default is 0.1.
	/// </summary>
	public float waitTime = 0.1f;
	#endregion

	#region メンバ関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void Begin()
	{
		CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();

		coroutineManager.Coroutine( _Wait(), _NextState );

		base.Begin();
    }

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		base.Update();
	}
	#endregion

	#region プライベート関数
	/// <summary>
	/// 待機
	/// </summary>
	private IEnumerator _Wait()
	{
		// WaitForSeconds counts scaled game time, so changing Time.timeScale stretches or shortens
		// the wait.
		yield return new WaitForSeconds( waitTime );
	}

	/// <summary>
	/// 次の状態へ
	/// </summary>
	private void _NextState()
	{
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
	}
	#endregion
}
