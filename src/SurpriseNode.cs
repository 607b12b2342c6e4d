/*
 * Base for effects that last a number of turns. Initialize takes the parameter and its remaining
 * turns and starts InitSurprise as a coroutine, and Begin starts BeginSurprise. Each turn,
 * OnSurprise either counts down or ends the effect. Ending sets the destroy request and runs the
 * optional effect-end handler; derived classes override the virtual steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 便利な機能を提供するための基底クラス
/// ターン経過で効果を出す能力など
/// </summary>
public class SurpriseNode {
	private int m_remainTurn;
    private bool m_isRequestDestroy = false;
	private SurpriseParam m_param = null;
	//ターンの消費前に実際のエフェクトが終わるので、それはハンドラでSurpriseContainerに通知して破棄してもらう
	private System.Action m_effectEndHandler;

	public SurpriseNode() {}

	public virtual void Initialize( SurpriseDefine.SURPRISE_INIT_PARAM initParam )
	{
		m_param = initParam.param;
		m_remainTurn = initParam.param.remain_turn;

		GameManager.GetInstance().GetCoroutineManager().Coroutine( InitSurprise(), null );
	}

	public virtual void Begin()
	{
		GameManager.GetInstance().GetCoroutineManager().Coroutine( BeginSurprise(), null );
	}

	protected void RequestDestroy()
	{
		m_isRequestDestroy = true;
	}
	protected SurpriseParam GetSurpriseParam() {
		return m_param;
	}
	protected void SetSurpriseParam( SurpriseParam param ) {
		m_param = param;
	}
	public bool IsRequestDestroy() {
		return m_isRequestDestroy;
	}

	//ターン経過時に呼ぼう
	public virtual void OnSurprise()
	{
		// With remain_turn 2, the first two calls count down to 0 and the third call ends the
		// effect.
		if( m_remainTurn > 0 ) {
			UpdateSurprise();
		}else{
			EndSurprise();
		}
	}
	//ターン効果が無くならないとき、なるときの両方を呼んでもらう。
	public virtual void UpdateSurprise() {
		m_remainTurn--;
	}
	public virtual int GetRemainTurn() {
		return m_remainTurn;
	}

	public virtual IEnumerator InitSurprise() {
		yield return null;
	}

	public virtual IEnumerator BeginSurprise()
	{
		yield return null;
	}

	///ターンで終了するときに呼ばれる。
	///サプライズの終了として必要な処理を色々してくれる。
	public virtual void EndSurprise()
	{
		// Destroy is requested before the handler runs, so IsRequestDestroy already returns true
		// during the handler.
		m_isRequestDestroy = true;
		if( m_effectEndHandler != null ) {
			m_effectEndHandler();
		}
	}

	public void SetEffectEndHandler( Action handler ){
		m_effectEndHandler = handler;
	}
}
