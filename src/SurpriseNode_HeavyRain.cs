/*
 * Turns a percentage of the active map's panels into rain panels, chosen at random one every 0.05
 * seconds. Each changed panel keeps its current panel id as its return id and takes value_2 as its
 * return count. Silver-star and gold-star panels are not changed. With no active map, the surprise
 * ends without changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SurpriseNode_HeavyRain : SurpriseNode
{
    public SurpriseNode_HeavyRain()
    {
    }

    public override IEnumerator BeginSurprise()
    {
        DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        SurpriseParam param = GetSurpriseParam();
        if (activeMap != null)
        {
            int width = activeMap.GetWidth();
            int height = activeMap.GetHeight();
            int maxNum = width * height;

            // On a 12 by 10 map with value_1 = 25, maxNum is 120 and changeNum is (int)(120 *
            // 0.25) = 30.
            float value = param.value_1 * 0.01f;
            int changeNum = (int)(maxNum * value);

            var mapList = new List<int[]>();
            for (int x = 0; x < width; ++x)
            {
                for (int y = 0; y < height; ++y)
                {
                    var pos = new int[2];
                    pos[0] = x;
                    pos[1] = y;
                    mapList.Add(pos);
                }


            }

            for (int i = 0; i < changeNum; ++i)
            {
                if (mapList.Count == 0)
                {
                    //もう変えられるパネルが無い
                    break;
                }

                int random = FSRandom.Range(0, mapList.Count);
                int[] pos = mapList[random];

                MapPanel panel = activeMap.GetMapPanel(pos[0], pos[1]);
                if (panel != null)
                {
                    // A star cell is dropped from the candidates but still uses up one of the
                    // changeNum passes, because continue advances i, so fewer than changeNum
                    // panels may change.
                    if (panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_1_SILVER_STAR
                        || panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_2_SILVER_STAR
                        || panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_3_SILVER_STAR
                        || panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_4_SILVER_STAR
                        || panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_GOLD_STAR)
                    {
                        mapList.RemoveAt(random);
                        continue;
                    }

                    // The current id is read before GeneratePanel replaces it with rain, so the
                    // panel returns to what it was.
                    panel.SetReturnPanelId(panel.GetPanelId());
                    panel.GeneratePanel((int)PanelDefine.PANEL_TYPE.PANEL_TYPE_RAIN);
                    panel.SetReturnPanelCount(param.value_2);
                    // Removing the cell after changing it keeps the same cell from being rained on
                    // twice.
                    mapList.RemoveAt(random);
                }

                yield return new WaitForSeconds(0.05f);
            }
        }

        base.BeginSurprise();
        EndSurprise();
    }

    public override void UpdateSurprise()
    {
        base.UpdateSurprise();
    }

    public override void EndSurprise()
    {
        base.EndSurprise();
    }
}
