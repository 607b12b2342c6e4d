/*
 * Plays the character's item-use animation and ends the event once that character's motion is back
 * at idle.
 */
using UnityEngine;
using ChrUtilities;

/// <summary>
/// アイテムを使うイベントを行います。
/// </summary>
public class EventNode_UseItem : EventNode
{
	#region メンバ関数
	/// <summary>
	/// 開始
	/// </summary>
	public override void Begin()
	{
		// アクティブチェック
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();

		CharacterCtrl targetChr = characterManager.GetCharacterByHandle( m_chrHandle );// キャラ取得
		// A missing or dead character ends the event at once, and base.Begin is not reached.
		if( targetChr == null || targetChr.IsDead() == true ) {
			// キャラがいないので終了
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
			return;
		}

		{// アニメーションを再生
			ChrAnimatorCtrl animator = targetChr.GetModelCtrl().GetChrAnimator();
			animator.PlayAnime( "UseItem" );
		}

		base.Begin();
    }

	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();

		CharacterCtrl targetChr = characterManager.GetCharacterByHandle( m_chrHandle );// キャラ取得

		ChrMotionProperties prop = targetChr.GetMotionProperties();
		// Checked on every update; the node stays active until the idle motion node becomes active
		// after the UseItem animation.
		if( prop.IsActiveNode( CharacterDefine.NodeTypes.MOTION_NODE_TYPE_IDLE ) == true ) {
			// 待機中になった
			m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		}

		base.Update();
	}
	#endregion
}
