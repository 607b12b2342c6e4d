/*
 * Plays one sound, then for every character resets the CT value, sets the remaining turns from
 * this node's GetRemainTurn, and spawns effect 35000 at that character's position. Then it calls
 * the base BeginSurprise and EndSurprise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全員のスキルCTを回復させる時の処理.
/// </summary>
public class SurpriseNode_SkillsUnlimited : SurpriseNode
{
  /// <summary>
  /// サプライズ発生開始.
  /// </summary>
  /// <returns>サプライズ発生開始の処理用コルーチン</returns>
  public override IEnumerator BeginSurprise()
  {  
    SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
    CharacterManager mgr = GameManager.GetInstance().GetCharacterManager();
    // With no character manager, the coroutine yields once and stops without the sound, the resets
    // or EndSurprise.
    if( mgr == null)
    {
      yield return 0;
      yield break;
    }
    
		SoundManager.GetInstance().GenerateSE( 228);

    List<CharacterCtrl> chrList = mgr.GetChrList();
    foreach( var ctrl in chrList)
    {
      // 行動順の値をすべて0にする.
      ChrStatus status = ctrl.GetStatus();
      status.ResetCtValue();
      // 行動可能回数を設定.
      status.SetRemainTurn( this.GetRemainTurn());

      // SFX生成.
      SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM();
      initParam.sfxId = 35000;
      initParam.pos = ctrl.GetPosition();
      sfxManager.GenerateSfx( initParam);
    }

    base.BeginSurprise();
    EndSurprise();
    yield break;
  }

  /// <summary>
  /// サプライズ発生中.
  /// </summary>
  public override void UpdateSurprise()
  {
    base.UpdateSurprise();
  }

  /// <summary>
  /// サプライズ終了.
  /// </summary>
  public override void EndSurprise()
  {
    base.EndSurprise();
    return;	
  }
}
