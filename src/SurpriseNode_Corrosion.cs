/*
 * Turns a percentage of the active map's panels into poison panels, picked at random without
 * repeats and one every 0.05 seconds. Silver-star and gold-star panels are left unchanged and do
 * not count toward the total. Each changed panel gets the mushroom type as its return panel id and
 * value_2 as its return count. With no active map, nothing changes and the surprise ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SurpriseNode_Corrosion : SurpriseNode
{
    public SurpriseNode_Corrosion()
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

            // value_1 is a percent of all cells. On a 10 by 8 map with value_1 = 25, maxNum is 80
            // and changeNum is (int)(80 * 0.25) = 20.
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

            // Every cell as {x, y} in x-major order. Each drawn cell is removed, so no cell is
            // tried twice.
            var panelList = Enumerable.Range(0, width)
                .Select(x => Enumerable.Range(0, height).Select(y => new int[] { x, y }))
                .SelectMany(array => array)
                .ToList();

            for (int i = 0; i < changeNum; ++i)
            {
                // This is the only way out once star cells have made the loop retry past the end
                // of the list.
                if (panelList.Count == 0)
                {
                    //もう変えられるパネルが無い
                    break;
                }

                int random = FSRandom.Range(0, panelList.Count);
                int[] pos = panelList[random];
                panelList.RemoveAt(random);

                MapPanel panel = activeMap.GetMapPanel(pos[0], pos[1]);
                // A cell with no panel still uses up one of the changeNum changes and the wait
                // below.
                if (panel != null)
                {
                    // Star panels are skipped without using up a change, because decrementing i
                    // makes the loop draw another cell in its place.
                    if (panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_1_SILVER_STAR
                        || panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_2_SILVER_STAR
                        || panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_3_SILVER_STAR
                        || panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_PLAYER_4_SILVER_STAR
                        || panel.GetPanelType() == PanelDefine.PANEL_TYPE.PANEL_TYPE_GOLD_STAR)
                    {
                        mapList.Remove(pos);
                        --i;
                        continue;
                    }

                    panel.SetReturnPanelId((int)PanelDefine.PANEL_TYPE.PANEL_TYPE_MUSHROOM);
                    panel.GeneratePanel((int)PanelDefine.PANEL_TYPE.PANEL_TYPE_POISON);
                    panel.SetReturnPanelCount(param.value_2);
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
