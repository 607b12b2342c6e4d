/*
 * Warp panel: plays sound effect 160 and hands the character's Warp coroutine to the game's
 * coroutine manager.
 */
using UnityEngine;
using UnityEngine.Networking;

//************************************************************
// パネル(ワープ)
//************************************************************
public class PanelNode_Warp : PanelNode
{
	/// -------------------------------------------------
	/// コンストラクタ
	/// </summary>
	public PanelNode_Warp() {}

	/// -------------------------------------------------
	/// パネル効果開始
	/// </summary>
	public override bool BeginPanelEffect(CharacterCtrl triggerChr)
	{
		if(triggerChr == null)
		{
			return false;
		}

		// サウンドマネージャ取得
		SoundManager soundMng = GameManager.GetInstance().GetSoundManager();

		// ＳＥ生成
		soundMng.GenerateSE(160, 0.0f, false);
		
		// ワープ状態へ
		CharacterActionCtrl actionCtrl = triggerChr.GetActionCtrl();
		// The coroutine is handed to the manager, so this method returns true without waiting for
		// the warp to finish.
		GameManager.GetInstance().GetCoroutineManager().Coroutine( actionCtrl.Warp(), null );

		return true;
	}
}
