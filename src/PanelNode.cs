/*
 * Base panel placed at a map cell. Initialize stores the cell and the panel parameters, then runs
 * BeginPanelEffect and returns its result, so overrides can already read GetX, GetY and GetParam.
 * The base begin effect returns false and the other hooks do nothing. The panel type comes from
 * the parameter's effect_type.
 */
using UnityEngine;

//! パネルノード
public class PanelNode {
	//! x座標
	int m_x;
	//! y座標
	int m_y;
	//! パネルを制御するためのパラメーター
	PanelParam m_param;
	//! 生成
	public PanelNode () {
	}
	//! 初期化メソッド
	public bool Initialize (int x, int y, PanelParam param, CharacterCtrl triggerChr) {
		m_x = x;
		m_y = y;
		m_param = param;
		return BeginPanelEffect (triggerChr);
	}

	//! パネル開始効果
	public virtual bool BeginPanelEffect( CharacterCtrl triggerChr ) {
		return false;
	}
	
	//! パネル効果が実行されるタイミングでの内容
	public virtual void ActionEffect( CharacterCtrl triggerChr ) {
	}

	//! パネル終了効果
	public virtual void EndPanelEffect() {
	}

	//! パネルの情報を取得する
	protected PanelParam GetParam() {
		return m_param;
	}

	//! パネルの種類を取得する
	public PanelDefine.PANEL_TYPE GetPanelType() {
		return ( PanelDefine.PANEL_TYPE ) m_param.effect_type;
	}

	//! マップ上の X座標を取得する
	protected int GetX() {
		return m_x;
	}

	//! マップ上の Y座標を取得する
	protected int GetY() {
		return m_y;
	}
}
