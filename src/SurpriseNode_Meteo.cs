/*
 * Picks two different random map cells as meteor targets and collects the 3x3 block around each,
 * clipped to the map and without duplicates, into m_targetList, which InitSurprise flashes as a
 * warning. BeginSurprise then plays the fall effects and kills every non-boss character standing
 * on a collected cell. InitSurprise must run before BeginSurprise, because only InitSurprise fills
 * m_target1, m_target2 and m_targetList. If the active map is null at init, both targets stay at
 * (0,0) and the list stays empty, so the effects still play but no character is hit.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 隕石落下時の処理.
/// </summary>
public class SurpriseNode_Meteo : SurpriseNode
{
  #region private
  /// <summary>
  /// ターゲットリスト.
  /// </summary>
  private List<int[]> m_targetList = new List<int[]>();
  
  /// <summary>
  /// ターゲットその1.
  /// </summary>
  private int[] m_target1 = new int[2];

  /// <summary>
  /// ターゲットその2.
  /// </summary>
  private int[] m_target2 = new int[2];
  #endregion
  
  #region public
  /// <summary>
  /// Initializes a new instance of the <see cref="SurpriseNode_Meteo"/> class.
  /// </summary>
  public SurpriseNode_Meteo()
  {
  }

  /// <summary>
  /// ターゲットリスト取得.
  /// </summary>
  /// <returns></returns>
  public List<int[]> GetTargetList()
  {
    // Returns the field itself, not a copy, so a caller that edits this list changes the cells
    // BeginSurprise strikes.
    return( m_targetList);
  }

  /// <summary>
  /// 初期化.
  /// </summary>
  /// <returns>初期化処理用コルーチン</returns>
  public override IEnumerator InitSurprise()
  {
    SurpriseParam param = GetSurpriseParam();

    DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
    if( activeMap != null)
    {
      // 設置可能な座標をリストにして得る
      List<int[]> settablePosList = new List<int[]>();

      int width = activeMap.GetWidth();
      int height = activeMap.GetHeight();
      // Builds one [x, y] entry for every cell, width times height entries in all.
      for( int x = 0; x < width; x++)
      {
        for( int y = 0; y < height; y++)
        {
          int[] pos = new int[2];
          pos[0] = x;
          pos[1] = y;
          settablePosList.Add( pos);
        }
      }
      // Ordering by a fresh random key for each element shuffles the list, so the first two
      // entries are two different random cells.
      settablePosList = settablePosList.OrderBy( (a) => FSRandom.Range(0.0f, 1.0f)).ToList();

      // とりあえず上位二つをターゲットにしよう.
      m_target1[0] = settablePosList[0][0];
      m_target1[1] = settablePosList[0][1];

      // Reading index 1 requires the map to have at least two cells.
      m_target2[0] = settablePosList[1][0];
      m_target2[1] = settablePosList[1][1];

      // 周辺の座標をリストに追加する. 既にリストに追加されているまたはマップ外なら追加しない.
      Action<int, int> localAddList = (addX, addY) => 
        {
          // Cells outside the map are dropped, so a target on an edge gives fewer than nine cells;
          // a target at corner (0,0) keeps only (0,0), (0,1), (1,1) and (1,0).
          if( activeMap.IsInMap( addX, addY) == true)
          {
            // リストに無ければ追加する.
            if( m_targetList.FindIndex( (o) => o[0] == addX && o[1] == addY) == -1)
            {
              int[] add = new int[2];
              add[0] = addX;
              add[1] = addY;
              // The duplicate check covers the whole list, including the first target's block, so
              // overlapping blocks share cells once and the list holds between 2 and 18 cells.
              m_targetList.Add( add);
            }
          }
        };
      // 周辺一マス分のエリアを取得する.
      Action<int, int> localSelectArea = (baseX, baseY) => 
        {
          // The centre is added first, then the eight neighbours in a fixed ring; this order is
          // the order of flashing and of damage later.
          localAddList( baseX + 0, baseY + 0);
          
          localAddList( baseX + 0, baseY + 1);
          localAddList( baseX + 1, baseY + 1);
          localAddList( baseX + 1, baseY + 0);
          localAddList( baseX + 1, baseY - 1);
          localAddList( baseX + 0, baseY - 1);
          localAddList( baseX - 1, baseY - 1);
          localAddList( baseX - 1, baseY + 0);
          localAddList( baseX - 1, baseY + 1);
        };

      localSelectArea( m_target1[0], m_target1[1]);
      localSelectArea( m_target2[0], m_target2[1]);

      // ターゲットをロックオンする.
      foreach( int[] pos in m_targetList)
      {
        // Every collected cell flashes with the charge target type before anything falls.
        activeMap.RequestPointFlashing( pos[0], pos[1], DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_CHARGE);
      }
    }

    SetSurpriseParam( param);
    
    yield return null;
  }

  /// <summary>
  /// サプライズ発生開始.
  /// </summary>
  /// <returns>サプライズ発生開始の処理用コルーチン</returns>
  public override IEnumerator BeginSurprise()
  {  
    SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();

    yield return new WaitForSeconds( 0.5f);
    
		SoundManager.GetInstance().GenerateSE( 7024);

    // 演出を生成.
    SfxDefines.SFX_INIT_PARAM sfxInitParam = new SfxDefines.SFX_INIT_PARAM();
    sfxInitParam.sfxId = 3300;

    // Map x becomes world X and map y becomes world Z, at height 0.
    sfxInitParam.pos = new Vector3( m_target1[0], 0.0f, m_target1[1]);
    SfxCtrl meteo1 = sfxManager.GenerateSfx( sfxInitParam);

    sfxInitParam.pos = new Vector3( m_target2[0], 0.0f, m_target2[1]);
    // Both meteor effects use the same init parameter, and only pos changes between the two calls.
    SfxCtrl meteo2 = sfxManager.GenerateSfx( sfxInitParam);
    
    yield return new WaitForSeconds( 1.4f);

    CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
    // If no sfx manager or camera object is found, the camera effect and its wait are skipped and
    // the kill step follows directly.
    if( sfxManager != null && CameraManager.GetInstance().GetActiveCamera().GetCamera() != null)
    {
      // 演出を生成.
      SfxDefines.SFX_INIT_PARAM initSfxParam = new SfxDefines.SFX_INIT_PARAM();
      initSfxParam.generateMode = SfxDefines.GENERATE_MODE.ASSET_BUNDLE;
      initSfxParam.sfxId = 25200;
      // The spawn callback parents the effect to the active camera, so it stays 1.5 units in front
      // of the view wherever the camera moves.
      SfxCtrl sfxCtrl = sfxManager.GenerateSfx( initSfxParam, null, ( ctrl, go) => {
        CameraCtrl cameraCtrl = cameraManager.GetActiveCamera();
        
        // 子に入れる.
        go.transform.SetParent( cameraCtrl.GetCamera().transform);
        
        // カメラにくっつける.
        go.transform.localPosition = new Vector3( 0.0f, 0.0f, 1.5f);
        go.transform.localRotation = Quaternion.identity;
      });
      // エフェクトがカメラから見て奥に出ないようにレイヤを変更.
      if( sfxCtrl != null)
      {
        // The effect is only moved to the "Sfx" layer when the spawn returned a control.
        sfxCtrl.SetLayer( LayerMask.NameToLayer( "Sfx"));
      }
      // Waits frame by frame until the camera effect asks to be destroyed; a null control means
      // there is no wait.
      while( sfxCtrl != null && sfxCtrl.IsRequestDestroy() == false)
      {
        yield return null;
      }
    }
    
    yield return new WaitForSeconds( 0.5f);

    CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
    DamageHudManager damageHudManager = GameManager.GetInstance().GetDamageHudManager();
    foreach ( int[] pos in m_targetList)
    {
      CharacterCtrl ctrl = chrManager.GetCharacterByPosition( pos[0], pos[1]);
      if( ctrl != null)
      {
        // Bosses on a struck cell take nothing, not even a damage number.
        if( ctrl.IsBoss() == false)
        {
          DamageDefines.DAMAGE_HUD_INFO hudInfo = new DamageDefines.DAMAGE_HUD_INFO();
          hudInfo.pos = pos;
          // The shown number is a fixed 99999, and Dead(-1) follows whatever the character's real
          // HP is.
          hudInfo.value = 99999;
          hudInfo.colorType = DamageDefines.DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_NORMAL;
          damageHudManager.GenerateDamageHud( hudInfo);

          ctrl.GetActionCtrl().GetDeadActionCtrl().Dead(-1);
					SoundManager.GetInstance().GenerateSE( 112);
        }
      }
    }

    // Waits for the first meteor effect and then the second, so the surprise cannot end while
    // either is still playing.
    while ( meteo1 != null && meteo1.IsRequestDestroy() == false)
    {
      yield return null;
    }

    while ( meteo2 != null && meteo2.IsRequestDestroy() == false)
    {  
      yield return null;
    }

    // The base call and EndSurprise run only after every wait above has finished.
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
  #endregion
}
