/*
 * Sushi panel: heals the stepping character by value_1 percent of max HP, capped at max HP.
 */
using UnityEngine;
using UnityEngine.Networking;

//************************************************************
// パネル(寿司)
//************************************************************
public class PanelNode_Sushi : PanelNode
{
	/// -------------------------------------------------
	/// コンストラクタ
	/// </summary>
	public PanelNode_Sushi() {}

	/// -------------------------------------------------
	/// パネル効果開始
	/// </summary>
	public override bool BeginPanelEffect(CharacterCtrl triggerChr)
	{
		if(triggerChr == null)
		{
			return false;
		}

		ChrStatus chrStatus = triggerChr.GetStatus ();
		PanelParam param = GetParam ();
		// value_1 is a percent of max HP. With max 200, HP 50 and value_1 30, the heal gives 50 +
		// 60 = 110, and a float fraction is truncated.
		int healRate = param.value_1;

		// ＨＰ回復
		chrStatus.SetHpValue( Mathf.Min( chrStatus.GetMaxHpValue() , (int)( chrStatus.GetHpValue() + ((float)chrStatus.GetMaxHpValue() * (float)healRate * 0.01f))));

		return true;
	}
}
