/*
 * Halves the current HP of every character not standing on a depression panel, one at a time. Each
 * one gets an effect, a damage animation, two sounds and a damage number, with a half-second wait
 * after each. Characters on depression panels are skipped with no wait, so the total time grows
 * with the number of characters hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全員の残りHPを半分にする時の処理.
/// </summary>
public class SurpriseNode_Volcano : SurpriseNode
{
  /// <summary>
  /// サプライズ発生開始.
  /// </summary>
  /// <returns>サプライズ発生開始の処理用コルーチン</returns>
  public override IEnumerator BeginSurprise()
  {  
    SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
    CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
    List<CharacterCtrl> chrList = chrManager.GetChrList();

    DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
    DamageHudManager hudManager = GameManager.GetInstance().GetDamageHudManager();
    foreach ( var ctrl in chrList)
    {
      int[] owner_pos = ctrl.GetMapPosition();
      MapPanel mapPanel = activeMap.GetMapPanel( owner_pos[0], owner_pos[1]);
      if( mapPanel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_DEPRESSION)
      {
        continue;
      }
      ChrStatus status = ctrl.GetStatus();
      // The same value is both the new HP and the damage number shown; a character at 80 HP drops
      // to 40 and shows 40.
      int sub = Mathf.RoundToInt( status.GetHpValue() / 2);
      status.SetHpValue( sub);

      // 演出を生成.
      SfxDefines.SFX_INIT_PARAM initSfxParam = new SfxDefines.SFX_INIT_PARAM();
      initSfxParam.generateMode = SfxDefines.GENERATE_MODE.ASSET_BUNDLE;
      initSfxParam.sfxId = 34700;
      // The effect is placed from the map cell, with map x as world X and map y as world Z, not
      // from the character's world position.
      initSfxParam.pos = new Vector3( owner_pos[0], 0.0f, owner_pos[1]);
      sfxManager.GenerateSfx( initSfxParam);

      // Switching to Idle before the Damage trigger makes the hit animation start from a known
      // state.
      ctrl.GetModelCtrl().GetChrAnimator().PlayAnime( "Idle");
      ctrl.GetModelCtrl().GetChrAnimator().SetTrigger( "Damage");

			SoundManager.GetInstance().GenerateSE( 145);
			SoundManager.GetInstance().GenerateSE( 112);

      DamageDefines.DAMAGE_HUD_INFO info = new DamageDefines.DAMAGE_HUD_INFO();
      info.pos = owner_pos;
      info.value = sub;
      info.colorType = DamageDefines.DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_NORMAL;
      hudManager.GenerateDamageHud( info);

      // The wait sits inside the loop, so the next character is hit only after 0.5 seconds.
      yield return new WaitForSeconds( 0.5f);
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
