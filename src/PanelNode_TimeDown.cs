/*
 * Time-down panel whose begin step does nothing and reports success.
 */
using UnityEngine;
using UnityEngine.Networking;

//************************************************************
// パネル(時間減少)
//************************************************************
public class PanelNode_TimeDown : PanelNode
{
	/// -------------------------------------------------
	/// コンストラクタ
	/// </summary>
	public PanelNode_TimeDown() {}

	/// -------------------------------------------------
	/// パネル効果開始
	/// </summary>
	public override bool BeginPanelEffect(CharacterCtrl triggerChr)
	{
		// Returns true even for a null character, unlike the other panels, and leaves the
		// character untouched.
		return true;
	}
}
