/*
 * Summons one of four boss enemies, chosen by a weighted roll, with a cut-in. The choice's
 * ENEMY_TYPE id looks up surprise parameters that may name a SpriteStudio asset and a sound effect
 * id. After a 0.5 second pause and the end of the cut-in animation, the enemy is generated. ANGEL
 * goes to a random player party that has characters, and the others go to the enemy side. The
 * spawned character drops from height 2.282 to its ground position over about two seconds while
 * the camera follows it. The cut-in object is then destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SurpriseNode_GreatMan : SurpriseNode
{
    /// <summary>
    /// Pairs by index with ENEMY and ENEMY_TYPE and totals 100. A roll of 30 passes 10 and then
    /// falls under 35, so DARK_HERO and type 1010 are chosen.
    /// </summary>
    public static int[] ENEMY_RATE = new int[] { 10, 25, 25, 40 };

    public static ENEMY_ID[] ENEMY = new ENEMY_ID[]
    {
        ENEMY_ID.REAPER,
        ENEMY_ID.DARK_HERO,
        ENEMY_ID.DARK_SAGE,
        ENEMY_ID.ANGEL
    };

    /// <summary>
    /// Ids passed to paramManager.GetSurpriseParam to fetch the cut-in asset name and sound for the
    /// chosen enemy.
    /// </summary>
    public static int[] ENEMY_TYPE = new int[]
    {
        1000,
        1010,
        1020,
        1030
    };

    public SurpriseNode_GreatMan()
    {
    }

    public override IEnumerator BeginSurprise()
    {
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        ENEMY_ID objectId = ENEMY_ID.REAPER;
        float rate = FSRandom.Range(0, 100);
        int temp = 0;

        // Matches the REAPER default above, used if the roll clears every weight.
        int enemy_type = ENEMY_TYPE[0];

        for (int ii = 0; ii < ENEMY.Length; ii++)
        {
            temp += ENEMY_RATE[ii];
            if (rate < temp)
            {
                objectId = ENEMY[ii];
                enemy_type = ENEMY_TYPE[ii];
                break;
            }
        }

        var surpriseParam = paramManager.GetSurpriseParam(enemy_type);

        GameObject cutInBackObject = null;
        Script_SpriteStudio_PartsRoot spriteStudioBack = null;

        // An id of 0 or less loads no asset and plays no sound, so only the fixed 0.5 second wait
        // comes before the spawn.
        if (surpriseParam.id > 0)
        {
            if (!string.IsNullOrEmpty(surpriseParam.sprite_studio_name))
            {
                var loadEnd = false;
                Object resSpriteStudio = null;
                // The load reports back through a callback, and the loop below polls its flag once
                // per frame until it fires.
                AssetBundleUtility.LoadCompressedAssetFromPersistentData(surpriseParam.sprite_studio_name, (o) =>
                {
                    loadEnd = true;
                    resSpriteStudio = o;
                });
                while (!loadEnd)
                {
                    yield return null;
                }

                // A failed load or instantiate leaves the coroutine here, with no enemy spawned
                // and EndSurprise not called.
                if (resSpriteStudio == null)
                {
                    yield break;
                }

                GameObject spriteStudio = Object.Instantiate(resSpriteStudio, Vector3.zero, Quaternion.identity) as GameObject;
                if (spriteStudio == null)
                {
                    yield break;
                }

                yield return null;

                cutInBackObject = spriteStudio;

                spriteStudioBack = cutInBackObject.GetComponentInChildren<Script_SpriteStudio_PartsRoot>(true);
                if (spriteStudioBack != null)
                {
                    // Set to play once, so the AnimationCheckPlay wait after the 0.5 second pause
                    // can finish.
                    spriteStudioBack.PlayTimes = 1;
                }
            }

            if (!string.IsNullOrEmpty(surpriseParam.se))
            {
                // int.Parse throws a FormatException if se is not a plain integer string.
                int se = int.Parse(surpriseParam.se);
                soundManager.GenerateSE(se);
            }
        }

        yield return new WaitForSeconds(0.5f);

        if (spriteStudioBack != null)
        {
            while (spriteStudioBack.AnimationCheckPlay())
            {
                yield return null;
            }
        }

        // Stays -1 unless GenerateGreatMan returns a handle; a negative value skips the drop
        // animation and its 1.5 second wait.
        int handle = -1;

        CharacterManager mgr = GameManager.GetInstance().GetCharacterManager();
        if (mgr == null)
        {
            yield break;
        }

        if (objectId != ENEMY_ID.ANGEL)
        {
            handle = mgr.GenerateGreatMan(objectId, CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY);
        }
        else
        {
            List<CharacterDefine.PLAYER_TYPE> playerList = new List<CharacterDefine.PLAYER_TYPE>();

            CharacterDefine.PLAYER_TYPE resPlayerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY;

            for (int index = 0; index < 4; ++index)
            {
                CharacterDefine.PLAYER_TYPE playerType = (CharacterDefine.PLAYER_TYPE)(index + 1);
                List<CharacterCtrl> ctrlList = mgr.GetPartyCharacters(playerType);
                if (ctrlList.Count > 0)
                {
                    playerList.Add(playerType);
                }
            }

            if (playerList.Count > 0)
            {
                resPlayerType = playerList[FSRandom.Range(0, playerList.Count)];
            }

            handle = mgr.GenerateGreatMan(ENEMY_ID.ANGEL, resPlayerType);
        }

        if (handle >= 0)
        {
            CharacterCtrl ctrl = mgr.GetCharacterByHandle(handle);
            Vector3 endPos = ctrl.GetPosition();

            Vector3 startPos = endPos;
            // The start point keeps the x and z of the spawn point but is lifted to height 2.282.
            startPos.y = 2.282f;

            Vector3 movePos = startPos;

            if (ctrl.GetActionCtrl() != null
                && ctrl.GetActionCtrl().GetShadowCtrl() != null)
            {
                // The shadow is hidden while the character is in the air and restored once it
                // lands.
                ctrl.GetActionCtrl().GetShadowCtrl().SetAlpha(0.0f);
            }

            GameManager.GetInstance().GetCameraManager().SetTarget(ctrl.GetTargetCtrl());

            float time = 0;

            // time grows by half of each frame's delta, so going from 0 to past 1 takes about two
            // seconds, while SmoothStep eases y from 2.282 down to the ground.
            while (time <= 1.0f)
            {
                movePos.y = Mathf.SmoothStep(startPos.y, endPos.y, time);
                ctrl.SetPosition(movePos);
                time += Time.deltaTime * 0.5f;

                yield return null;
            }

            // The last loop step uses a time just under or at 1, so the exact end position is set
            // afterwards.
            ctrl.SetPosition(endPos);

            if (ctrl.GetActionCtrl() != null
                && ctrl.GetActionCtrl().GetShadowCtrl() != null)
            {
                ctrl.GetActionCtrl().GetShadowCtrl().SetAlpha(1.0f);
            }

            yield return new WaitForSeconds(1.5f);
        }

        base.BeginSurprise();

        // The cut-in object is kept alive until after the drop animation and destroyed only here.
        if (cutInBackObject != null)
        {
            Object.Destroy(cutInBackObject);
        }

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
