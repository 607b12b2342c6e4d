/*
 * Turns value_1 percent of the map's cells into panel types 600 and 700 in turn, picking cells at
 * random without repeats. Star panels are left as they are. Each changed panel stores its old id
 * and value_2 as its return count. Every pick, changed or not, shakes the camera and waits 0.05
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 岩石が落下してくる時の処理.
/// </summary>
public class SurpriseNode_RockFall : SurpriseNode
{
  /// <summary>
  /// サプライズ発生開始.
  /// </summary>
  /// <returns>サプライズ発生開始の処理用コルーチン</returns>
  public override IEnumerator BeginSurprise()
  {  
    DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
    SurpriseParam param = this.GetSurpriseParam();

    if( activeMap != null)
    {
      int width = activeMap.GetWidth();
      int height = activeMap.GetHeight();
      int allCount = width * height;

      float ratio = param.value_1 * 0.01f;

      // 対象マスは、全体のマスの数の「value_1」の値の比率（%）
      // valueは20 なら 20% の比率で変化する。
      int target = (int)( allCount * ratio);
      List<int[]> panelList = new List<int[]>();
      for( int x = 0; x < width; x++)
      {
        for( int y = 0; y < height; y++)
        {
          int[] pos = new int[2];
          pos[0] = x;
          pos[1] = y;
          panelList.Add( pos);
        }
      }

      // Builds a second list of every [x, y] cell, so a cell can be removed from the pick pool
      // once it has been chosen.
      List<int[]> offsetList = Enumerable.Range( 0, width)
                               .Select( i => Enumerable.Range( 0, height).Select( j => new int[] {i,j}))
                               .SelectMany( array => array).ToList<int[]>();
      
      int panelType = 600;
      for( int i = 0; i < target; i++)
      {
        if( panelList.Count == 0)
        {
          break;
        }

        int random = FSRandom.Range( 0, offsetList.Count);
        int[] pos = offsetList[random];
        // Removing the chosen entry means no cell is picked twice.
        offsetList.RemoveAt( random);
        MapPanel panel = activeMap.GetMapPanel( pos[0], pos[1]);
        if( panel != null)
        {
          // スター上のタイルは反映しない.
          if( ( panel.GetPanelType() != PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_1_SILVER_STAR) &&
              ( panel.GetPanelType() != PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_2_SILVER_STAR) &&
              ( panel.GetPanelType() != PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_3_SILVER_STAR) &&
              ( panel.GetPanelType() != PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_4_SILVER_STAR) &&
              ( panel.GetPanelType() != PanelDefine.PANEL_TYPE.PANEL_TYPE_GOLD_STAR))
          {
            panelList.RemoveAt( random);

            // The current id is saved before GeneratePanel replaces the panel, so the panel knows
            // what to return to.
            panel.SetReturnPanelId( panel.GetPanelId());
            panel.GeneratePanel( panelType);
            panel.SetReturnPanelCount( param.value_2);
            // The type only alternates after a panel has really changed: with three changes, the
            // results are 600, 700, 600.
            if( panelType == 600)
            {
              panelType = 700;
            }
            else
            {
              panelType = 600;
            }
          }
        }

        // ゴゴゴゴ.
        GameManager.GetInstance().GetCameraManager().ShakeCamera( 0.1f, 0.2f, 0.0f, true);
        // Each pick costs 0.05 seconds, so 9 picks take at least 0.45 seconds.
        yield return new WaitForSeconds( 0.05f);
      }
    }

    base.BeginSurprise();
    this.EndSurprise();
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
