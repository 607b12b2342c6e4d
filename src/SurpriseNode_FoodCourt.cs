/*
 * Drops a random number of food objects onto random walkable cells of the active map. The number
 * comes from FSRandom.Range over value_1 and value_2. Each object's id is chosen by a weighted
 * roll. After each object is generated, the active camera is pointed at the last thrown object for
 * 0.7 seconds before the next drop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SurpriseNode_FoodCourt : SurpriseNode
{
    /// <summary>
    /// Weights that pair index by index with ITME and total 100. A roll of 90 gives running totals
    /// 55, 85 and then 100, so ITME[2] = 1500 is chosen.
    /// </summary>
    public static int[] ITME_RATE = new int[] { 55, 30, 15 };

    public static int[] ITME = new int[] { 1600, 1300, 1500 };

    public SurpriseNode_FoodCourt()
    {
    }

    public override IEnumerator BeginSurprise()
    {
        DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        SurpriseParam param = GetSurpriseParam();
        DungeonMapObjectManager objManager = GameManager.GetInstance().GetDungeonMapObjectManager();
        CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        CameraCtrl dungeonCamera = cameraManager.GetActiveCamera();

        int min = param.value_1;
        int max = param.value_2;
        int count = FSRandom.Range(min, max);

        for (int i = 0; i < count; i++)
        {
            List<int[]> posList = activeMap.GetIsAbleToMovePosList();
            // Used when the roll clears every running total.
            int objectId = 1600;

            float rate = FSRandom.Range(0, 100);
            int temp = 0;

            for (int ii = 0; ii < ITME_RATE.Length; ii++)
            {
                temp += ITME_RATE[ii];
                if (rate < temp)
                {
                    objectId = ITME[ii];
                    break;
                }
            }

            // An empty walkable list makes this pass spawn nothing and skip the wait, while i
            // still advances.
            if (posList.Count > 0)
            {
                int rand = FSRandom.Range(0, posList.Count);
                int[] pos = posList[rand];
                DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM initParam = new DungeonMapDefine.DUNGEON_MAP_OBJECT_INIT_PARAM();
                initParam.objectId = objectId;
                initParam.mapPosition = pos;
                initParam.quat = ChrUtilities.ChrUtility.ConvertToQuaternion(CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK);
                // Id 1600 formats to "obj0001600", and the texture name gets the same digits after
                // "tex_obj".
                initParam.modelFileName = "obj" + objectId.ToString("0000000;[00000000]");
                initParam.textureFileName = "tex_obj" + objectId.ToString("0000000;[00000000]");
                initParam.animatorFileName = "obj" + objectId.ToString("0000000;[00000000]");
                objManager.GenerateThrrowObjectCtrl(initParam, true);

                List<DungeonMapObjectCtrl> objList = objManager.GetObjectList();
                // The camera follows the last ThrrowObjectCtrl in the object list, which should be
                // the one appended just above.
                dungeonCamera.SetTarget(objList.FindLast(a => a is ThrrowObjectCtrl).GetTargetCtrl());

                yield return new WaitForSeconds(0.7f);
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
