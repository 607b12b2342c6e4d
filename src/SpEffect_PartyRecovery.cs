/*
 * Heals each living member of the owner's party by value_1 percent of their max HP, capped at max
 * HP. For each healed member it spawns a visual effect, a recovery damage number and a sound. Dead
 * members get nothing. It also holds a helper that picks a random free map panel around a point.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpEffect_PartyRecovery : SpEffectNode
{
    //--------------------------------------------------------------//
    // ctor
    //--------------------------------------------------------------//
    public SpEffect_PartyRecovery()
        : base()
    {
    }

    //--------------------------------------------------------------//
    // コールバック
    //--------------------------------------------------------------//
    public override void BeginSpEffect(CharacterCtrl triggerChr)
    {
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        DamageHudManager damageHudManager = GameManager.GetInstance().GetDamageHudManager();

        CharacterCtrl owner = GetOwner();
        SpeffectParam param = GetSpEffectParam();
        CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
        // The dead-or-alive list is used, and the IsDead check below filters out dead members.
        List<CharacterCtrl> charaList = charaManager.GetPartyCharactersDeadOrAlive(owner.GetPlayerType());

        foreach (CharacterCtrl chara in charaList)
        {
            //生存中だったら回復
            if (!chara.IsDead())
            {
                ChrStatus status = chara.GetStatus();
                // With max HP 200 and value_1 of 25, this gives round(200 * 0.25) = 50. Dividing
                // by 100.0f keeps the fraction; integer division would drop it.
                int recoveryValue = Mathf.RoundToInt(status.GetMaxHpValue() * (param.value_1 / 100.0f));

                // HP never exceeds max: at 180 of 200, adding 50 gives min(200, 230) = 200.
                status.SetHpValue(Mathf.Min(status.GetMaxHpValue(), status.GetHpValue() + recoveryValue));

                //エフェクト
                Vector3 position = chara.GetModelCtrl().GetPosition();

                SfxDefines.SFX_INIT_PARAM sfxParam;
                sfxParam = new SfxDefines.SFX_INIT_PARAM();
                // The effect is placed at the model's x and z with height 0.
                sfxParam.sfxId = 200;
                sfxParam.pos = new Vector3(position[0], 0.0f, position[2]);
                sfxManager.GenerateSfx(sfxParam, null, null);

                //ダメージHud
                DamageDefines.DAMAGE_HUD_INFO info;
                info = new DamageDefines.DAMAGE_HUD_INFO();
                info.colorType = DamageDefines.DAMAGE_COLOR_TYPE.DAMAGE_COLOR_TYPE_RECOVERY;
                // The number shown is the computed amount, not the HP actually gained. In the
                // capped example above it shows 50, although only 20 was restored.
                info.value = recoveryValue;
                info.pos = chara.GetMapPosition();
                damageHudManager.GenerateDamageHud(info);

                //サウンド
                SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
                // The sound is played once per healed member, so a party of three living members
                // plays it three times.
                soundManager.GenerateSE(153, 0.0f, false);
            }
        }

        //親
        base.BeginSpEffect(triggerChr);

    }

    //--------------------------------------------------------------//
    private int[] _GetRequestPosition(int x, int y, int range)
    {
        // Scans the square from (x - range, y - range) to (x + range, y + range) and keeps panels
        // that exist on the active map and hold no character. A range of 1 checks 9 cells.
        CharacterManager charaMgr = GameManager.GetInstance().GetCharacterManager();
        DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        List<int[]> goodPosList = new List<int[]>();

        for (int i = -range; i <= range; ++i)
        {
            for (int j = -range; j <= range; ++j)
            {
                if (dungeonMap.GetMapPanel(x + i, y + j) != null &&
                   charaMgr.GetCharacterByPosition(x + i, y + j) == null)
                {
                    goodPosList.Add(new int[2] { x + i, y + j });
                }
            }
        }

        if (goodPosList.Count > 0)
        {
            // A random pick among the free cells. Null is returned when none exist, so callers
            // must handle null.
            return goodPosList[FSRandom.Range(0, goodPosList.Count)];
        }
        else
        {
            return null;
        }
    }

    //--------------------------------------------------------------//
    public override void UpdateSpEffect()
    {
        //親
        base.UpdateSpEffect();

    }
    //--------------------------------------------------------------//
    public override void EndSpEffect()
    {
        base.EndSpEffect();
    }
};
