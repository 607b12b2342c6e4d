/*
 * Base for a special effect on a character. Initialize looks up the parameters by id, sets the
 * remaining turns and calls BeginSpEffect. Each OnSpEffect call then either counts down a turn or
 * calls EndSpEffect, which sets the flag IsRequestDestroy reports. Subclasses apply changes on
 * begin and undo them on end.
 */
using UnityEngine;
using System.Collections.Generic;


public class SpEffectNode {

	private CharacterCtrl						m_owner;

	private int									m_remainTurn;

	private bool								m_isRequestDestroy;

	// スペエフェクトパラメータ
	private SpeffectParam						m_param;

	private int									m_handle;

    public virtual void Initialize(CharacterCtrl owner, SpEffectDefine.SP_EFFECT_INIT_PARAM initParam, CharacterCtrl triggerChr )
	{
		m_owner = owner;

		ParameterManager paramater = GameManager.GetInstance().GetParamManager();
		
		SpeffectParam param = paramater.GetSpEffectParam( initParam.spEffectId );
		// The handle is kept even when the lookup fails; in that case BeginSpEffect never runs and
		// the parameters stay null.
		m_handle = initParam.handle;
		if ( param == null ) {
			return;
		}

		m_param = param;
		m_remainTurn = param.continue_turn;

        BeginSpEffect(triggerChr);
	}

	protected CharacterCtrl GetOwner()
	{
		return m_owner;
	}

	// 削除リクエスト
	protected void RequestDestroy()
	{
		m_isRequestDestroy = true;
	}
	
	protected SpeffectParam GetSpEffectParam()
	{
		return m_param;
	}

	public void SetSpEffectParam(SpeffectParam param)
	{
		m_param = param;
	}

	// 削除リクエストされてるか? 
	public bool IsRequestDestroy()
	{
		return m_isRequestDestroy;
	}

	// スペエフェクト開始更新。
	public virtual void OnSpEffect()
	{
		// A count of -1 never decrements. With continue_turn 2, the first two calls count down to
		// 0 and the third ends the effect.
		if (m_remainTurn > 0 || m_remainTurn == -1) {
			UpdateSpEffect();
		}
		else {
			EndSpEffect ();
		}
	}

	// スペエフェクト更新するとき
	public virtual void UpdateSpEffect()
	{
		if (m_remainTurn > 0) {
			m_remainTurn --;
		}
	}

	// スペエフェクト始まるとき
	public virtual void BeginSpEffect(CharacterCtrl triggerChr)
	{
	}

	// スペエフェクト終わるとき
	public virtual void EndSpEffect()
	{
		m_isRequestDestroy = true;
	}

	// ステータスが切り替わったとき
	public virtual void OnChangeState()
	{
	}

	// ハンドル取得
	public virtual int GetHandle()
	{
		return m_handle;
	}

	// Trigger_Targetで指定しているコンディション
	public virtual List<ConditionDefine.CONDITION_TYPE> GetConditionTypeList()
	{
		return null;
	}
}
