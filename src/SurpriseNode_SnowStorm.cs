/*
 * After a half-second pause and a sound, every character not standing on a depression panel gets a
 * stun request and effect 35300 at its position. It waits another half second and then ends
 * through the base BeginSurprise and EndSurprise. The active map and the character manager are
 * used without null checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全員に状態異常を付ける時の処理.
/// </summary>
public class SurpriseNode_SnowStorm : SurpriseNode
{ 
  /// <summary>
  /// サプライズ発生開始.
  /// </summary>
  /// <returns>サプライズ発生開始の処理用コルーチン</returns>
  public override IEnumerator BeginSurprise()
  {  
    yield return new WaitForSeconds( 0.5f);

    SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
    CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
    List<CharacterCtrl> chrList = chrManager.GetChrList();
    DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		SoundManager.GetInstance().GenerateSE( 149);

    foreach( var ctrl in chrList)
    {
      int[] owner_pos = ctrl.GetMapPosition();
      MapPanel mapPanel = activeMap.GetMapPanel( owner_pos[0], owner_pos[1]);
      // A character on a depression panel gets neither the stun nor the effect.
      if( mapPanel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_DEPRESSION)
      {
        continue;
      }
      ChrConditionCtrl conditionCtrl = ctrl.GetActionCtrl().GetConditionCtrl();
      if( conditionCtrl != null)
      {
        // The stun is only requested when the character has a condition controller; the effect is
        // spawned either way.
        conditionCtrl.RequestCondition( ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_STUN, 100, true);
      }

      // SFX生成.
      SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM();
      initParam.sfxId = 35300;
      initParam.pos = ctrl.GetPosition();
      sfxManager.GenerateSfx( initParam);
    }

    yield return new WaitForSeconds( 0.5f);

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
