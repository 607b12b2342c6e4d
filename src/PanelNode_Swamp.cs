/*
 * Swamp panel: begin stores the character's handle and starts special effect 170 on it; end finds
 * the character by that handle and stops that effect. The handles stay -1 until BeginPanelEffect
 * sets them, so EndPanelEffect depends on Begin having run first.
 */
using UnityEngine;
using UnityEngine.Networking;

//************************************************************
// パネル(泥沼)
//************************************************************
public class PanelNode_Swamp : PanelNode
{
	private int						m_triggerChrHandle		= -1;
	private int						m_spEffectHandle		= -1;
	/// -------------------------------------------------
	/// コンストラクタ
	/// </summary>
	public PanelNode_Swamp() {}

	/// -------------------------------------------------
	/// パネル効果開始
	/// </summary>
	public override bool BeginPanelEffect(CharacterCtrl triggerChr)
	{
		if(triggerChr == null)
		{
			return false;
		}

		// 足止め効果発動
		m_triggerChrHandle = triggerChr.GetChrHandle();

		// スペシャルエフェクト開始
		ChrSpEffectCtrl spEffectCtrl = triggerChr.GetSpEffectCtrl();
		m_spEffectHandle = spEffectCtrl.GenerateSpEffect(170, null);

		return true;
	}

	/// -------------------------------------------------
	/// パネル効果終了
	/// </summary>
	public override void EndPanelEffect()
	{
		CharacterManager chrMng = GameManager.GetInstance ().GetCharacterManager ();

		CharacterCtrl triggerChr = chrMng.GetCharacterByHandle (m_triggerChrHandle);
		// If no character matches the stored handle, the effect is not stopped and the method does
		// nothing.
		if(triggerChr != null)
		{
			// スペシャルエフェクト停止
			ChrSpEffectCtrl spEffectCtrl = triggerChr.GetSpEffectCtrl();
			spEffectCtrl.EndSpEffect( m_spEffectHandle );
		}
	}
}
