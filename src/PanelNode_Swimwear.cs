/*
 * Swimwear panel: requests the swimwear condition on the stepping character unless it is null or
 * an enemy.
 */
using UnityEngine;
using UnityEngine.Networking;

//************************************************************
// パネル(水着)
//************************************************************
public class PanelNode_Swimwear : PanelNode
{
	/// -------------------------------------------------
	/// コンストラクタ
	/// </summary>
	public PanelNode_Swimwear() {}

	/// -------------------------------------------------
	/// パネル効果開始
	/// </summary>
	public override bool BeginPanelEffect(CharacterCtrl triggerChr)
	{
		if(triggerChr == null)
		{
			return false;
		}
		
		// 敵キャラ避け
		if( triggerChr.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY )
		{
			// Enemies get no effect, and the call reports false just as it does for a null
			// character.
			return false;
		}

		// 水着状態に変更
		ChrConditionCtrl conditionCtrl = triggerChr.GetActionCtrl().GetConditionCtrl();
		conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SWIMWEAR, true );

		return true;
	}
}
