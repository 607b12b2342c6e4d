/*
 * Warps every character in list order, running each Warp coroutine to its end before the next one
 * starts, and then ends the surprise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全員をワープさせる時の処理.
/// </summary>
public class SurpriseNode_Storm : SurpriseNode
{
  /// <summary>
  /// サプライズ発生開始.
  /// </summary>
  /// <returns>サプライズ発生開始の処理用コルーチン</returns>
  public override IEnumerator BeginSurprise()
  {  
    CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
    List<CharacterCtrl> chrList = chrManager.GetChrList();

    foreach( var ctrl in chrList)
    {
      CharacterActionCtrl actionCtrl = ctrl.GetActionCtrl();
      // ワープ.
      IEnumerator coroutine = actionCtrl.Warp();
      // The inner coroutine is stepped by hand, and each step becomes a single-frame yield here,
      // so any value Warp yields, such as a timed wait, is not passed on to Unity.
      while( coroutine.MoveNext())
      {
        yield return null;
      }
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
