/*
 * Applies one damage event to the map cell it targets. GenerateDamage damages the map for magic or
 * no-element hits, damages every map object on that cell, plays the damage sound effect, then
 * checks each character for a hit. A character is hit if it stands on the cell, or, for a boss, if
 * the cell is in its 2x2 area. It must also pass the group rules in IsHitTypeGroup and not already
 * be listed in the hit records. Hits are recorded so repeat damage from the same group or parent
 * with the same order is skipped until ClearHitInfo empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

//************************************************************************************************
// DamageManager
//************************************************************************************************
public class DamageManager
{
    /// <summary>
    /// Hit records for damage that carried a damageParam; only ClearHitInfo removes them.
    /// </summary>
    private List<DAMAGE_HIT_INFO> m_hitInfoList = new List<DAMAGE_HIT_INFO>();

    public DamageManager()
    {
    }

    //============================================================
    // 初期化処理
    //============================================================
    public void Initialize()
    {
    }

    /// <summary>
    /// Once this runs, the same damage step can hit the same character again.
    /// </summary>
    public void ClearHitInfo()
    {
        m_hitInfoList.Clear();
    }

    //============================================================
    // 生成処理
    //============================================================
    public void GenerateDamage(DamageDefines.DAMAGE_INFO info)
    {
        var dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        var objManager = GameManager.GetInstance().GetDungeonMapObjectManager();
        var chrManager = GameManager.GetInstance().GetCharacterManager();

        if (chrManager == null) return;

        var chrList = chrManager.GetChrList();

        int[] mapPosition = info.mapPosition;

        //mapの破壊
        if (dungeonMap != null)
        {
            // Only magic or no-element damage reaches the map; other elements still hit objects
            // and characters.
            if (info.damageElementType == DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC
                || info.damageElementType == DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_NONE)
            {
                dungeonMap.OnDamage(info.mapPosition, info.chrHandle);
            }
        }

        //オプジェクトの衝突
        var objList = objManager.GetObjectList();

        foreach (var obj in objList)
        {
            var pos = obj.GetMapPosition();
            if (pos == null || mapPosition == null) continue;

            // Objects match on exact cell only, with no 2x2 area for them.
            if (pos[0] == mapPosition[0] && pos[1] == mapPosition[1])
            {
                obj.OnDamage(info);
            }
        }

        //! SE
        if (info.damageSfxId > 0 && dungeonMap != null && dungeonMap.IsInMap(mapPosition[0], mapPosition[1]))
        {
            var initParam = new SfxDefines.SFX_INIT_PARAM();

            initParam.pos = new Vector3(mapPosition[0], 0.0f, mapPosition[1]);

            initParam.quat = Quaternion.identity;

            initParam.sfxId = info.damageSfxId;

            SfxManager.GetInstance().GenerateSfx(initParam, null, null);
        }

        foreach (var chr in chrList)
        {
            bool hit = false;

            var pos = chr.GetMapPosition();
            // Skips when either position is null.
            if (pos == null || mapPosition == null) continue;

            if (chr.IsBoss())
            {
                // A boss covers its cell and the next cells in +x and +y: a boss at (3,5) is hit
                // by damage at (3,5), (4,5), (3,6) or (4,6).
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        var tmpPos = new int[]{
                            pos[0] + i,
                            pos[1] + j
                        };

                        if (tmpPos[0] == mapPosition[0] && tmpPos[1] == mapPosition[1]) { hit = true; }
                    }
                }
            }
            else {
                if (pos[0] == mapPosition[0] && pos[1] == mapPosition[1])
                {
                    hit = true;
                }
            }

            if (!hit) {
                continue;
            }
            // MCDD-3473ダメージ重複回避
            if (info.damageParam != null && m_hitInfoList.Exists(a => a.chrHandle == chr.GetChrHandle() && a.damageGroupId == info.damageParam.group_id && a.damageOrderId == info.damageParam.damage_order)) {
                continue;
            }
            // MCMT-833ダメージ重複回避
            if (info.damageParam != null && m_hitInfoList.Exists(a => a.chrHandle == chr.GetChrHandle() && a.damageParentId == info.damageParam.parent_id && a.damageOrderId == info.damageParam.damage_order))
            {
                continue;
            }

            var chrGroupType = info.groupType;
            var chrGroupType1 = chr.GetGroupType();

            var playerType = info.playerType;
            var chrPlayerType = chr.GetOriginPlayerType();
            var chrPlayerType1 = chr.GetPlayerType();

            // Tried first with the target's origin player type. If that fails and its current
            // player type differs, it is tried again with the current type; the character is
            // skipped only if both tries fail.
            if (!IsHitTypeGroup(info.damageHitType, chrGroupType, chrGroupType1, playerType, chrPlayerType))
            {
                // 操作キャラ以外は継続
                if (chrPlayerType != chrPlayerType1)
                {
                    if (!IsHitTypeGroup(info.damageHitType, chrGroupType, chrGroupType1, playerType, chrPlayerType1))
                    {
                        continue;
                    }
                }
                else
                {
                    continue;
                }
                
            }

            if (hit)
            {
                var tmp = new DAMAGE_HIT_INFO();
                tmp.chrHandle = chr.GetChrHandle();
                if (info.damageParam != null)
                {
                    tmp.damageGroupId = info.damageParam.group_id;
                    // MCMT-833ダメージ重複回避
                    if (info.damageParam.parent_id > 0)
                    {
                        tmp.damageParentId = info.damageParam.parent_id;
                    }
                    else
                    {
                        tmp.damageParentId = info.damageParam.id;
                    }
                    tmp.damageOrderId = info.damageParam.damage_order;
                    // Damage with no damageParam records no hit and is never skipped as a repeat.
                    m_hitInfoList.Add(tmp);
                }

                var result = new DamageDefines.DAMAGE_RESULT();

                // The target fills result through ref; the attacker then gets the same result if
                // its handle still resolves to a character.
                chr.OnDamage(info, ref result);

                var fromChr = chrManager.GetCharacter(info.chrHandle);

                if (fromChr != null)
                {
                    fromChr.OnHitAttack(result);
                }
            }
        }
    }

    /// <summary>
    /// type1 and playerType1 belong to the attacker (the damage info), type2 and playerType2 to the
    /// target. The answer defaults to true, so any pairing not listed below hits.
    /// </summary>
    public bool IsHitTypeGroup(DamageDefines.DAMAGE_HIT_TYPE hitType, DamageDefines.GROUP_TYPE type1, DamageDefines.GROUP_TYPE type2
        , CharacterDefine.PLAYER_TYPE playerType1, CharacterDefine.PLAYER_TYPE playerType2)
    {
        // An attacker with no group hits everyone whatever the hit type.
        if (type1 == DamageDefines.GROUP_TYPE.GROUP_TYPE_NONE)
        {
            return true;
        }

        var ret = true;

        switch (hitType)
        {
            // Friendly damage only hits the attacker's own side: heroes skip enemies, bosses and
            // heroes of another player type, while enemies and bosses skip heroes.
            case DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_FRIENDLY:
                {
                    switch (type1)
                    {
                        case DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO:
                            {
                                switch (type2)
                                {
                                    case DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY:
                                    case DamageDefines.GROUP_TYPE.GROUP_TYPE_BOSS:
                                        ret = false;
                                        break;
                                    // MCMT-334
                                    case DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO:
                                        if (playerType1 != playerType2)
                                        {
                                            ret = false;
                                        }
                                        break;

                                }
                            }
                            break;
                        case DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY:
                        case DamageDefines.GROUP_TYPE.GROUP_TYPE_BOSS:
                            {
                                switch (type2)
                                {
                                    case DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO:
                                        ret = false;
                                        break;
                                }
                            }
                            break;
                    }

                }
                break;
            // Enemy damage skips targets on the attacker's own side. A hero hits another hero only
            // if their player types differ. An enemy or boss hits another enemy or boss only if
            // their player types differ. Cross pairs such as hero against enemy stay true.
            case DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY:
                {
                    switch (type1)
                    {
                        case DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO:
                            {
                                switch (type2)
                                {
                                    case DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO:
                                        ret = playerType1 == playerType2
                                            ? false : true;
                                        break;
                                }
                            }
                            break;
                        case DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY:
                        case DamageDefines.GROUP_TYPE.GROUP_TYPE_BOSS:
                            {
                                switch (type2)
                                {
                                    case DamageDefines.GROUP_TYPE.GROUP_TYPE_ENEMY:
                                    case DamageDefines.GROUP_TYPE.GROUP_TYPE_BOSS:
                                        ret = playerType1 == playerType2
                                            ? false : true;
                                        break;
                                }
                            }
                            break;
                    }

                }
                break;
            // ALL keeps the default true for every pairing.
            case DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ALL:
                break;
        }


        return ret;
    }

    /// <summary>
    /// One recorded hit, keyed by target handle plus group id or root id, together with the damage
    /// order.
    /// </summary>
    private struct DAMAGE_HIT_INFO
    {
        public int chrHandle;
        public int damageGroupId;
        public int damageParentId;
        public int damageOrderId;
    }
}
