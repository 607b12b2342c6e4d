/*
 * Works out which grid cells an action skill or item action hits, for previewing and resolving
 * attacks on the dungeon map. Parameters come from the ParameterManager, reached through
 * GameManager. _GetAllDamagePosList turns an action's targeting rule into every candidate cell,
 * per facing direction and per footprint cell of the actor. Each candidate goes through
 * GetDamagePosList, which lays out the damage group with offsets from CalcGetDamageOffSet and wall
 * checks in DamageRecursive, and then through _DuplyByBullet for projectile extension. The
 * selection entry points narrow that list to one chosen target via _GetTargetDamagePosList and
 * append special-effect cells from GetSpEffectPosList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Holds only static helpers and no state of its own. Every call reads the current parameter
/// tables, characters and active map, so results reflect the game at the moment of the call.
/// </summary>
public class DamageUtility
{
    /// <summary>
    /// Counts the distinct damage_order values in a damage group, that is, how many separate hit
    /// steps the group has. Example: params with orders 1, 1 and 2 form two groups, so the result
    /// is 2.
    /// </summary>
    public static int GetDamageCount(int damageGroupId)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        List<DamageParam> damageParamList = paramManager.GetDamageParamListByGroupId(damageGroupId);

        var query = from param in damageParamList
                    group param by param.damage_order into damages
                    select damages;

        return query.Count();
    }

    /// <summary>
    /// Returns the parent of the group's first damage param, or that param itself when it is a
    /// root. Returns null when GetFirst yields null.
    /// </summary>
    public static DamageParam GetParentDamage(int damageGroupId)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        List<DamageParam> damageParamList = paramManager.GetDamageParamListByGroupId(damageGroupId);

        DamageParam firstDamage = damageParamList.GetFirst();
        if (firstDamage == null)
            return null;

        // A parent_id of 0 marks a root entry. Any other value is looked up as another DamageParam
        // id.
        if (firstDamage.parent_id == 0)
        {
            return firstDamage;
        }
        else
        {
            DamageParam parent = paramManager.GetDamageParam(firstDamage.parent_id);
            return parent;
        }
    }

    /// <summary>
    /// Lists every cell the character's skill could hit from where it stands, in all directions,
    /// for showing selectable cells. Returns null if the handle matches no character. Only the 8-
    /// and 4-direction target types are filtered further; all other types return the unfiltered
    /// list.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> GetSelectableDamagePosList(int actionSkillId, int chrHandle)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapCtrl dungeonMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        ActionSkillParam skillParam = paramManager.GetActionSkillParam(actionSkillId);

        CharacterCtrl chara = charaManager.GetCharacterByHandle(chrHandle);
        if (chara == null)
            return null;
        int[] charaPos = chara.GetMapPosition();

        // Passing a null facing makes the direction cases in _GetAllDamagePosList produce all
        // eight or all four directions instead of one.
        List<DamageDefines.DAMAGE_SEARCH_INFO> allDamagePosList = GetAllDamagePosList(actionSkillId, chrHandle, null);

        switch ((CharacterDefine.SKILL_TARGET_TYPE)skillParam.target_type)
        {
            case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_8DIRECTION:
            case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_4DIRECTION:
                List<DamageDefines.DAMAGE_SEARCH_INFO> beforeAreaCalcList = new List<DamageDefines.DAMAGE_SEARCH_INFO>();
                foreach (DamageDefines.DAMAGE_SEARCH_INFO info in allDamagePosList)
                {
                    // An entry is kept when the character has the bulging flag, or when light
                    // walls do not block a straight pass from the character's cell to the entry's
                    // aimed cell. Entries with no aimed cell, such as the fallback entry from
                    // GetDamagePosList, are tested by their hit cell instead.
                    if (
                            chara.GetActionProperties().IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_BULGING)
                            || dungeonMap.IsAbleToPassNoBlockedLightWall(
                                    charaPos[0], charaPos[1],
                                    (info.targetPos ?? info.pos)[0], (info.targetPos ?? info.pos)[1]
                                )
                        )
                    {
                        beforeAreaCalcList.Add(info);
                    }
                }
                return beforeAreaCalcList;
            default:
                return allDamagePosList;
        }
    }


    /// <summary>
    /// Item-action counterpart of GetSkillDamagePosList. A null item action yields an empty list
    /// rather than null.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> GetItemDamagePosList(
        ItemActionParam itemAction,
        CharacterCtrl owner,
        int[] targetPosition)
    {
        if (itemAction == null)
            return new List<DamageDefines.DAMAGE_SEARCH_INFO>();

        // Goes to the four-argument overload below, which differs from GetActionDamagePosList only
        // in reading the item action table.
        return GetItemDamagePosList(itemAction.id, itemAction.speffect_id, owner, targetPosition);
    }

    /// <summary>
    /// Resolves the skill's cells toward one chosen target cell. A null skill gives an empty list.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> GetSkillDamagePosList(
        ActionSkillParam actionSkill,
        CharacterCtrl owner,
        int[] targetPosition)
    {
        if (actionSkill == null)
            return new List<DamageDefines.DAMAGE_SEARCH_INFO>();

        return GetActionDamagePosList(actionSkill.id, actionSkill.speffect_id, owner, targetPosition);
    }

    /// <summary>
    /// Computes the cells hit when owner aims at targetPosition. owner must be non-null, because
    /// its position is read before the target null check. Map x and y become Unity x and z, so the
    /// facing is a yaw around the vertical axis.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> GetActionDamagePosList(int actionSkillId, int spEffectId, CharacterCtrl owner,
        int[] targetPosition)
    {
        int[] charaPosition = owner.GetMapPosition();

        if (targetPosition == null)
            return new List<DamageDefines.DAMAGE_SEARCH_INFO>();

        // 目標位置から角度求める
        Vector3 from = new Vector3(charaPosition[0], 0, charaPosition[1]);
        Vector3 to = new Vector3(targetPosition[0], 0, targetPosition[1]);
        Vector3 diff = to - from;
        // LookRotation cannot build a facing from a zero vector, so aiming at the owner's own cell
        // falls back to identity (facing +z). Example: owner (3,3) aiming at (4,4) gives diff
        // (1,0,1), a 45° yaw equal to the right-front rotation in _GetAllDamagePosList, so only
        // that direction survives. Aiming at (5,4) matches none of the eight rotations, so a
        // non-boss direction skill produces no direction entries.
        Quaternion lotQuat = (diff == Vector3.zero) ? Quaternion.identity : Quaternion.LookRotation(to - from);

        // セレクトに関する情報を按分して、ダメージの当たり判定終了時のポジション（データあるやつ）を取得
        List<DamageDefines.DAMAGE_SEARCH_INFO> result = GetTargetDamagePosList(actionSkillId, owner.GetChrHandle(), targetPosition, lotQuat);

        // Special-effect cells are appended after the damage cells. Passing the damage list makes
        // GetSpEffectPosList skip cells already present, so a party member standing in the blast
        // is not listed twice.
        result.AddRange(GetSpEffectPosList(owner, spEffectId, result));

        return result;
    }

    /// <summary>
    /// Same flow as GetActionDamagePosList, except that the first id is an item action id and is
    /// read from the item action table.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> GetItemDamagePosList(int actionSkillId, int spEffectId, CharacterCtrl owner,
                                                                                int[] targetPosition)
    {
        int[] charaPosition = owner.GetMapPosition();

        if (targetPosition == null)
            return new List<DamageDefines.DAMAGE_SEARCH_INFO>();

        // 目標位置から角度求める
        Vector3 from = new Vector3(charaPosition[0], 0, charaPosition[1]);
        Vector3 to = new Vector3(targetPosition[0], 0, targetPosition[1]);
        Vector3 diff = to - from;
        Quaternion lotQuat = (diff == Vector3.zero) ? Quaternion.identity : Quaternion.LookRotation(to - from);

        // セレクトに関する情報を按分して、ダメージの当たり判定終了時のポジション（データあるやつ）を取得
        List<DamageDefines.DAMAGE_SEARCH_INFO> result = GetItemTargetDamagePosList(actionSkillId, owner.GetChrHandle(), targetPosition, lotQuat);

        result.AddRange(GetSpEffectPosList(owner, spEffectId, result));

        return result;
    }


    // セレクトに関する情報から当たり判定終了時の情報を割り出す
    private static List<DamageDefines.DAMAGE_SEARCH_INFO> GetTargetDamagePosList(int actionSkillId, int triggerChrHandle, int[] targetPos, Quaternion? quat)
    {
        // Builds the full candidate list for the given facing, then keeps only entries that match
        // the actor's anchor cell and the chosen target.
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        ActionSkillParam skillParam = paramManager.GetActionSkillParam(actionSkillId);

        ActionParamBase paramBase = ActionParamBase.Generate(skillParam);
        // The facing is passed along, so non-boss direction skills only generate the direction
        // that matches it.
        List<DamageDefines.DAMAGE_SEARCH_INFO> allPosList = GetAllDamagePosList(actionSkillId, triggerChrHandle, quat);
        return _GetTargetDamagePosList(paramBase, allPosList, triggerChrHandle, targetPos, quat);
    }

    /// <summary>
    /// Item-table twin of GetTargetDamagePosList. Both end in the same _GetTargetDamagePosList
    /// filter.
    /// </summary>
    private static List<DamageDefines.DAMAGE_SEARCH_INFO> GetItemTargetDamagePosList(int actionItemId, int triggerChrHandle, int[] targetPos, Quaternion? quat)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        ItemActionParam itemParam = paramManager.GetItemActionParam(actionItemId);

        ActionParamBase paramBase = ActionParamBase.Generate(itemParam);
        List<DamageDefines.DAMAGE_SEARCH_INFO> allPosList = GetItemAllDamagePosList(actionItemId, triggerChrHandle, quat);
        return _GetTargetDamagePosList(paramBase, allPosList, triggerChrHandle, targetPos, quat);
    }

    /// <summary>
    /// Chooses which anchor cell and which aimed cell the candidate list must match, then returns
    /// the matching entries. A normal character uses its own cell and the target as given. A boss
    /// covers a 2x2 block starting at its map position, and its candidates carry one of four anchor
    /// cells, so the anchor has to be picked from the target.
    /// </summary>
    private static List<DamageDefines.DAMAGE_SEARCH_INFO> _GetTargetDamagePosList(ActionParamBase param, List<DamageDefines.DAMAGE_SEARCH_INFO> infoList, int triggerChrHandle, int[] targetPos, Quaternion? quat)
    {
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        CharacterCtrl chara = characterManager.GetCharacterByHandle(triggerChrHandle);

        int[] charaPos = chara.GetMapPosition();

        int[] newTargetPos = null;
        int[] newCharaPos = null;

        if (chara.IsBoss())
        {
            // With target_type 7 the target is snapped to one of four sides of the block. The
            // branches are tried in order: above (anchor (x, y+1), aim (x, y+2)), right (anchor
            // (x+1, y+1), aim (x+2, y+1)), below (anchor (x+1, y), aim (x+1, y-1)), left (anchor
            // (x, y), aim (x-1, y)). These are the same anchor/aim pairs that the boss part of the
            // 4-direction case in _GetAllDamagePosList creates.
            if (param.target_type == 7)
            {
                // Example: boss at (5,5) with target (6,9). Column 6 lies within the block's
                // columns 5..6 and 9 > 6, so the anchor becomes (5,6) and the aim (5,7).
                if ((targetPos[0] == charaPos[0] || targetPos[0] == charaPos[0] + 1)
                    && targetPos[1] > charaPos[1] + 1)
                {
                    newTargetPos = new int[2] { charaPos[0], charaPos[1] + 2 };
                    newCharaPos = new int[2] { charaPos[0], charaPos[1] + 1 };
                }
                else if ((targetPos[1] == charaPos[1] || targetPos[1] == charaPos[1] + 1)
                    && targetPos[0] > charaPos[0] + 1)
                {
                    newTargetPos = new int[2] { charaPos[0] + 2, charaPos[1] + 1 };
                    newCharaPos = new int[2] { charaPos[0] + 1, charaPos[1] + 1 };
                }
                else if ((targetPos[0] == charaPos[0] || targetPos[0] == charaPos[0] + 1)
                    && targetPos[1] < charaPos[1])
                {
                    newTargetPos = new int[2] { charaPos[0] + 1, charaPos[1] - 1 };
                    newCharaPos = new int[2] { charaPos[0] + 1, charaPos[1] };
                }
                else if ((targetPos[1] == charaPos[1] || targetPos[1] == charaPos[1] + 1)
                    && targetPos[0] < charaPos[0])
                {
                    newTargetPos = new int[2] { charaPos[0] - 1, charaPos[1] };
                    newCharaPos = new int[2] { charaPos[0], charaPos[1] };
                }
                else
                {
                    // 4 dir でとんでもない方向きめたときのやつ
                    newTargetPos = new int[2] { charaPos[0], charaPos[1] };
                    // Anchor and aim both become the block origin. Only entries with that anchor
                    // whose aim equals the origin or is null can then match.
                    newCharaPos = new int[2] { charaPos[0], charaPos[1] };
                }
            }
            else
            {
                // 4戦にあうターゲットポジションが無かった場合近い所にとりあえず向けるためとも言える
                float minDistance = float.MaxValue;
                // For other target types the target stays as chosen, and the anchor is the
                // footprint cell closest to it by MapUtility.GetDistance. Cells are tested in the
                // order (0,0), (0,1), (1,0), (1,1) from the boss position, and the strict
                // comparison keeps the earlier cell on a tie.
                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        int[] tempCharaPos = new int[2] { charaPos[0] + i, charaPos[1] + j };
                        float tempDistance = MapUtilities.MapUtility.GetDistance(tempCharaPos, targetPos);
                        if (tempDistance < minDistance)
                        {
                            minDistance = tempDistance;
                            newCharaPos = tempCharaPos;
                        }
                    }
                }

                newTargetPos = new int[2] { targetPos[0], targetPos[1] };
            }
        }
        else
        {
            // A non-boss anchor is its own cell, matching the single pass _GetAllDamagePosList
            // makes for it.
            newTargetPos = new int[2] { targetPos[0], targetPos[1] };
            newCharaPos = new int[2] { charaPos[0], charaPos[1] };
        }

        // Entries with no aimed cell match any target as long as the anchor fits, so they are kept
        // alongside the aimed entries.
        return infoList.Where(e => e.charaPos[0] == newCharaPos[0] && e.charaPos[1] == newCharaPos[1]
                        && ((e.targetPos == null) || (e.targetPos[0] == newTargetPos[0] && e.targetPos[1] == newTargetPos[1]))).ToList();
    }


    /// <summary>
    /// Expands a skill's targeting rule into all candidate entries. With the defaults, a null
    /// facing produces every direction. A handle that matches no character centres the result on a
    /// fixed cell.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> GetAllDamagePosList(int actionSkillId, int chrHandle = -1, Quaternion? targetQuat = null)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        ActionSkillParam skillParam = paramManager.GetActionSkillParam(actionSkillId);
        ActionParamBase param = ActionParamBase.Generate(skillParam);

        return _GetAllDamagePosList(param, chrHandle, targetQuat);
    }

    /// <summary>
    /// Item-table twin of GetAllDamagePosList.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> GetItemAllDamagePosList(int actionItemId, int chrHandle = -1, Quaternion? targetQuat = null)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        ItemActionParam itemParam = paramManager.GetItemActionParam(actionItemId);
        ActionParamBase param = ActionParamBase.Generate(itemParam);

        return _GetAllDamagePosList(param, chrHandle, targetQuat);
    }


    /// <summary>
    /// The core expansion. For each anchor cell of the actor (one for a normal character, four for
    /// a boss), it builds target cells according to target_type, resolves each through
    /// GetDamagePosList, and tags the results with that anchor. param.length is the reach around
    /// the anchor for the area types.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> _GetAllDamagePosList(ActionParamBase param, int chrHandle = -1, Quaternion? targetQuat = null)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();

        List<DamageDefines.DAMAGE_SEARCH_INFO> ret = new List<DamageDefines.DAMAGE_SEARCH_INFO>();

        // bullet may be null. _DuplyByBullet then returns the same entries it was given, with no
        // extension.
        BulletParam bullet = paramManager.GetBulletParam(param.bullet_id);
        CharacterCtrl chara = charaManager.GetCharacterByHandle(chrHandle);

        int[] charaPos = null;

        int multiple = 1;
        bool isBoss = false;

        // Without a character the expansion is centred on the fixed cell (5,5) and runs a single
        // pass. A boss doubles both loops, so the anchors (x,y), (x,y+1), (x+1,y) and (x+1,y+1)
        // are each processed.
        if (chara != null)
        {
            charaPos = chara.GetMapPosition();
            if (chara.IsBoss())
            {
                multiple = 2;
                isBoss = true;
            }
        }
        else
            charaPos = new int[2] { 5, 5 };

        // 元の配置を4つ増やすために２重ループする（bossだけ）
        for (int mpi = 0; mpi < multiple; mpi++)
        {
            for (int mpj = 0; mpj < multiple; mpj++)
            {
                // Each anchor's results are collected separately so they can be tagged with that
                // anchor afterwards.
                List<DamageDefines.DAMAGE_SEARCH_INFO> calcRet = new List<DamageDefines.DAMAGE_SEARCH_INFO>();
                switch ((CharacterDefine.SKILL_TARGET_TYPE)param.target_type)
                {
                    // 全域
                    case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_POS:
                        // Every cell in the square of side 2·length+1 around the anchor is a
                        // target, with identity facing. Example: length 1 gives 9 targets; length
                        // 0 gives only the anchor.
                        for (int i = -param.length; i <= param.length; ++i)
                        {
                            for (int j = -param.length; j <= param.length; ++j)
                            {
                                int[] targetPos = new int[2] { charaPos[0] + i + mpi, charaPos[1] + j + mpj };
                                calcRet.AddRange(GetDamagePosList(param.damage_group_id, targetPos, Quaternion.identity));
                            }
                        }
                        break;
                    // 敵に
                    case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_ENEMY:
                        // Same square, but only cells holding a character whose player type
                        // differs from the actor's.
                        for (int i = -param.length; i <= param.length; ++i)
                        {
                            for (int j = -param.length; j <= param.length; ++j)
                            {
                                int[] targetPos = new int[2] { charaPos[0] + i + mpi, charaPos[1] + j + mpj };
                                CharacterCtrl targetChara = charaManager.GetCharacterByPosition(targetPos[0], targetPos[1]);
                                if (targetChara != null && targetChara.GetPlayerType() != chara.GetPlayerType())
                                {
                                    calcRet.AddRange(GetDamagePosList(param.damage_group_id, targetPos, Quaternion.identity));
                                }
                            }
                        }
                        break;
                    // 味方に
                    case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_FRIEND:
                        // Same square, restricted to characters that share the actor's player
                        // type.
                        for (int i = -param.length; i <= param.length; ++i)
                        {
                            for (int j = -param.length; j <= param.length; ++j)
                            {
                                int[] targetPos = new int[2] { charaPos[0] + i + mpi, charaPos[1] + j + mpj };
                                CharacterCtrl targetChara = charaManager.GetCharacterByPosition(targetPos[0], targetPos[1]);
                                if (targetChara != null && targetChara.GetPlayerType() == chara.GetPlayerType())
                                {
                                    calcRet.AddRange(GetDamagePosList(param.damage_group_id, targetPos, Quaternion.identity));
                                }
                            }
                        }
                        break;
                    // 8方向
                    case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_8DIRECTION:

                        // 従来の向きは、LookRotation(left) → LookRotation(left + forward) となっていたが
                        // 4dir もある関係上、left + forward のときの表示を直感的なものにするため
                        // ここのLookRotationの引数を切り替える

                        // 左前
                        {
                            // Each of the eight blocks is included when no facing was requested,
                            // when its rotation equals the requested facing under Unity's
                            // approximate quaternion equality, or always for a boss. Its target is
                            // the adjacent cell in that direction, and _DuplyByBullet extends the
                            // block's cells along the same direction.
                            Quaternion lotQuat = Quaternion.LookRotation(Vector3.left + Vector3.forward);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] lfTargetPos = new int[2] { charaPos[0] - 1 + mpi, charaPos[1] + 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, lfTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, lfTargetPos, chrHandle));
                            }
                        }
                        // 前
                        {
                            Quaternion lotQuat = Quaternion.LookRotation(Vector3.forward);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] fTargetPos = new int[2] { charaPos[0] + mpi, charaPos[1] + 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, fTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, fTargetPos, chrHandle));
                            }
                        }
                        // 右前
                        {
                            Quaternion lotQuat = Quaternion.LookRotation(Vector3.right + Vector3.forward);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] rfTargetPos = new int[2] { charaPos[0] + 1 + mpi, charaPos[1] + 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, rfTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, rfTargetPos, chrHandle));
                            }
                        }
                        // 左
                        {
                            Quaternion lotQuat = Quaternion.LookRotation(Vector3.left);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] lTargetPos = new int[2] { charaPos[0] - 1 + mpi, charaPos[1] + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, lTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, lTargetPos, chrHandle));
                            }
                        }
                        // 右
                        {
                            Quaternion lotQuat = Quaternion.LookRotation(Vector3.right);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] rTargetPos = new int[2] { charaPos[0] + 1 + mpi, charaPos[1] + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, rTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, rTargetPos, chrHandle));
                            }
                        }
                        // 左下
                        {
                            Quaternion lotQuat = Quaternion.LookRotation(Vector3.left + Vector3.back);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] lbTargetPos = new int[2] { charaPos[0] - 1 + mpi, charaPos[1] - 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, lbTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, lbTargetPos, chrHandle));
                            }
                        }
                        // 下
                        {
                            Quaternion lotQuat = Quaternion.LookRotation(Vector3.back);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] bTargetPos = new int[2] { charaPos[0] + mpi, charaPos[1] - 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, bTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, bTargetPos, chrHandle));
                            }
                        }
                        // 右下
                        {
                            Quaternion lotQuat = Quaternion.LookRotation(Vector3.right + Vector3.back);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] rbTargetPos = new int[2] { charaPos[0] + 1 + mpi, charaPos[1] - 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, rbTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, rbTargetPos, chrHandle));
                            }
                        }
                        break;
                    // 4方向
                    case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_4DIRECTION:
                        // A boss fires in a single direction from each footprint cell: left from
                        // (0,0), back from (1,0), forward from (0,1) and right from (1,1). Each
                        // aims at the cell just outside the 2x2 block. The requested facing is not
                        // checked here, so all four are always produced.
                        if (chara != null && chara.IsBoss())
                        {
                            // 左
                            if (mpi == 0 && mpj == 0)
                            {
                                int[] lTargetPos = new int[2] { charaPos[0] - 1 + mpi, charaPos[1] + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, lTargetPos, Quaternion.LookRotation(Vector3.left));
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, Quaternion.LookRotation(Vector3.left), lTargetPos, chrHandle));
                            }
                            // 後
                            if (mpi == 1 && mpj == 0)
                            {
                                int[] rTargetPos = new int[2] { charaPos[0] + mpi, charaPos[1] - 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, rTargetPos, Quaternion.LookRotation(Vector3.back));
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, Quaternion.LookRotation(Vector3.back), rTargetPos, chrHandle));
                            }
                            // 前
                            if (mpi == 0 && mpj == 1)
                            {
                                int[] fTargetPos = new int[2] { charaPos[0] + mpi, charaPos[1] + 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, fTargetPos, Quaternion.LookRotation(Vector3.forward));
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, Quaternion.LookRotation(Vector3.forward), fTargetPos, chrHandle));
                            }
                            // 右
                            if (mpi == 1 && mpj == 1)
                            {
                                int[] bTargetPos = new int[2] { charaPos[0] + 1 + mpi, charaPos[1] + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, bTargetPos, Quaternion.LookRotation(Vector3.right));
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, Quaternion.LookRotation(Vector3.right), bTargetPos, chrHandle));
                            }
                        }
                        else
                        {
                            // Forward, left, right and back are each included under the same
                            // facing test as the 8-direction case. isBoss is false on this path,
                            // so only the facing decides.
                            Quaternion lotQuat = Quaternion.LookRotation(Vector3.forward);
                            // 前
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] fTargetPos = new int[2] { charaPos[0] + mpi, charaPos[1] + 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, fTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, fTargetPos, chrHandle));
                            }
                            // 左
                            lotQuat = Quaternion.LookRotation(Vector3.left);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] lTargetPos = new int[2] { charaPos[0] - 1 + mpi, charaPos[1] + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, lTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, lTargetPos, chrHandle));
                            }
                            // 右
                            lotQuat = Quaternion.LookRotation(Vector3.right);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] rTargetPos = new int[2] { charaPos[0] + 1 + mpi, charaPos[1] + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, rTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, rTargetPos, chrHandle));
                            }
                            // 後
                            lotQuat = Quaternion.LookRotation(Vector3.back);
                            if (targetQuat == null || lotQuat == targetQuat.GetValueOrDefault() || isBoss)
                            {
                                int[] bTargetPos = new int[2] { charaPos[0] + mpi, charaPos[1] - 1 + mpj };
                                var sourceList = GetDamagePosList(param.damage_group_id, bTargetPos, lotQuat);
                                calcRet.AddRange(_DuplyByBullet(sourceList, bullet, lotQuat, bTargetPos, chrHandle));
                            }                            
                        }
                        break;
                    // 十字・斜め方向（直線）
                    case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_ENEMY_STRAIGHT:
                        // Targets are cells on the anchor's row, column or diagonals within length
                        // that hold an EnemyCtrl; player type is not compared. Example: length 2
                        // checks 17 cells, two along each of eight directions plus the anchor
                        // itself.
                        for (int i = -param.length; i <= param.length; ++i)
                        {
                            for (int j = -param.length; j <= param.length; ++j)
                            {
                                // 十字と斜めにしか向けないようにしとく
                                if (i != 0 && j != 0 && Mathf.Abs(i) != Mathf.Abs(j))
                                    continue;

                                int[] targetPos = new int[2] { charaPos[0] + i + mpi, charaPos[1] + j + mpj };
                                EnemyCtrl targetChara = charaManager.GetCharacterByPosition(targetPos[0], targetPos[1]) as EnemyCtrl;
                                if (targetChara != null)
                                {
                                    calcRet.AddRange(GetDamagePosList(param.damage_group_id, targetPos, Quaternion.identity));
                                }
                            }
                        }
                        break;
                    // 対象（セルフ）
                    case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_SELF:
                        {
                            // The target is the anchor cell itself, so a boss gets one set of
                            // entries per footprint cell.
                            int[] lTargetPos = new int[2] { charaPos[0] + mpi, charaPos[1] + mpj };
                            calcRet.AddRange(GetDamagePosList(param.damage_group_id, lTargetPos, Quaternion.identity));
                        }
                        break;
                    // ひし形菱形
                    case CharacterDefine.SKILL_TARGET_TYPE.SKILL_TARGET_TYPE_RHOMBUS:
                        // Targets are cells within Manhattan distance length of the anchor.
                        // Example: length 1 gives 5 cells; length 2 gives 13.
                        for (int i = -param.length; i <= param.length; ++i)
                        {
                            for (int j = -param.length; j <= param.length; ++j)
                            {
                                if (Mathf.Abs(i) + Mathf.Abs(j) <= param.length)
                                {
                                    int[] targetPos = new int[2] { charaPos[0] + i + mpi, charaPos[1] + j + mpj };
                                    calcRet.AddRange(GetDamagePosList(param.damage_group_id, targetPos, Quaternion.identity));
                                }
                            }
                        }
                        break;
                        
                    // An unhandled target type produces nothing for this anchor.
                    default:
                        break;
                }

                // Every entry is tagged with the anchor it was computed from, and
                // _GetTargetDamagePosList matches on that tag.
                DamageDefines.DAMAGE_SEARCH_INFO[] infoArray = calcRet.ToArray();
                for (int i = 0; i < infoArray.Length; i++)
                {
                    infoArray[i].charaPos = new int[] { charaPos[0] + mpi, charaPos[1] + mpj };
                }

                ret.AddRange(infoArray.ToList());
            }
        }
        return ret;
    }

    // 指定された Quaternion にダメージを与える情報を返す
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> GetDamagePosList(
            int damageGroupId,
            int[] targetPos,
            Quaternion quat
        )
    {
        // ダメージが発生する座標を求める
        List<DamageDefines.DAMAGE_SEARCH_INFO> ret = new List<DamageDefines.DAMAGE_SEARCH_INFO>();

        // Group 0 means the action has no damage layout. A single entry then hits the target cell
        // itself, with pos and targetPos referring to the same array.
        if (damageGroupId == 0)
        {
            DamageDefines.DAMAGE_SEARCH_INFO info = new DamageDefines.DAMAGE_SEARCH_INFO();
            info.pos = targetPos;
            info.targetPos = targetPos;
            ret.Add(info);
            return ret;
        }

        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        // Each param of the group is placed relative to the target and rotated by quat.
        // DamageRecursive adds at most one entry per param and leaves out a child that a light
        // wall cuts off from its parent.
        List<DamageParam> damageParamList = paramManager.GetDamageParamListByGroupId(damageGroupId);
        foreach (DamageParam param in damageParamList)
        {
            DamageRecursive(ref ret, targetPos, param, quat);
        }

        // If no entry lies on the target's row or column, a plain entry for the target cell is
        // added, with no aimed cell and a default damage id. Example: target (3,3) with layout
        // cells (4,4) and (5,5) gets (3,3) added, while a cell at (3,6) shares x and prevents it.
        // An empty result also gets the target entry.
        bool wasHit = false;
        foreach (DamageDefines.DAMAGE_SEARCH_INFO info in ret)
        {
            if (info.pos[0] == targetPos[0] || info.pos[1] == targetPos[1])
            {
                wasHit = true;
            }
        }

        if (wasHit == false)
        {
            DamageDefines.DAMAGE_SEARCH_INFO info = new DamageDefines.DAMAGE_SEARCH_INFO();
            info.pos = targetPos;
            ret.Add(info);
        }

        return ret;
    }

    /// <summary>
    /// Extends each entry along quat to model a projectile. The input entries are always returned
    /// first. With a bullet, each entry is walked for bullet_length cells counting its own cell,
    /// and every further cell is appended as a copy flagged isFromBullet.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> _DuplyByBullet(
            List<DamageDefines.DAMAGE_SEARCH_INFO>
            infoList,
            BulletParam bulletParam,
            Quaternion quat,
            int[] targetPos,
            int chrHandle)
    {
        CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
        DungeonMapObjectManager dungeonMapObjectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
        DungeonMapCtrl curMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        CharacterCtrl chrCtrl = characterManager.GetCharacterByHandle(chrHandle);

        List<DamageDefines.DAMAGE_SEARCH_INFO> retList = new List<DamageDefines.DAMAGE_SEARCH_INFO>();
        int[] dirs = ChrUtilities.ChrUtility.ConvertEulerToMapDir(quat.eulerAngles.y);

        retList.AddRange(infoList);

        if (bulletParam != null)
        {
            foreach (DamageDefines.DAMAGE_SEARCH_INFO info in infoList)
            {
                for (int i = 0; i < bulletParam.bullet_length; i++)
                {
                    // Cell i is i steps from the entry. ConvertEulerToMapDir turns the yaw into
                    // the per-step map offset held in dirs.
                    int[] newPos = new int[2] { info.pos[0] + dirs[0] * i, info.pos[1] + dirs[1] * i };

                    // 複数遍してくる可能性もあるかもしれないので１コ目はスキップ
                    if (i != 0)
                    {
                        DamageDefines.DAMAGE_SEARCH_INFO newInfo = info;
                        newInfo.pos = newPos;
                        newInfo.isFromBullet = true;

                        retList.Add(newInfo);
                    }

                    // The stop checks run after the cell is added, so the cell where the bullet
                    // stops is still included. Example: bullet_length 3 from (2,2) heading +y adds
                    // (2,3); if an opposing character stands there, the walk ends and (2,4) is not
                    // added. The entry's own cell is checked at step 0 as well.
                    CharacterCtrl hitCharCtrl = characterManager.GetCharacterByColliderPosition(newPos[0], newPos[1]);
                    if (hitCharCtrl != null)
                    {
                        if (chrCtrl.GetPlayerType() != hitCharCtrl.GetPlayerType())
                        {
                            break;
                        }
                    }


                    // A map object that collides with bullets also ends the walk at this cell.
                    DungeonMapObjectCtrl hitCharDungeonMapObject = dungeonMapObjectManager.GetObjectByPosition(newPos[0], newPos[1]);
                    if (hitCharDungeonMapObject != null)
                    {
                        if (hitCharDungeonMapObject.IsCollideBullet())
                        {
                            break;
                        }
                    }

                    // オフセットの位置から次の位置の間に遮るものがあるか
                    int[] newPos2 = new int[2] { info.pos[0] + dirs[0] * (i + 1), info.pos[1] + dirs[1] * (i + 1) };
                    // Otherwise the walk goes on only if the bullet passes through walls or no
                    // wall blocks the edge to the next cell. A bullet_length of 0 or 1 adds
                    // nothing.
                    if (bulletParam.bullet_is_through || !curMap.IsBlockWall(newPos[0], newPos[1], newPos2[0], newPos2[1], false))
                    {
                        continue;
                    }
                    break;
                }
            }
        }

        return retList;
    }

    /// <summary>
    /// Produces cells for a special effect. Only the party-recovery type yields any: one friendly
    /// entry per living member of the owner's player type, at that member's map position. A
    /// non-positive id, an id with no param, or any other type yields an empty list.
    /// </summary>
    public static List<DamageDefines.DAMAGE_SEARCH_INFO> GetSpEffectPosList(CharacterCtrl owner, int spEffectId, List<DamageDefines.DAMAGE_SEARCH_INFO> ignorePosList = null)
    {
        CharacterManager characterManager = CharacterManager.GetInstance();

        List<DamageDefines.DAMAGE_SEARCH_INFO> retList = new List<DamageDefines.DAMAGE_SEARCH_INFO>();

        if (spEffectId <= 0)
        {
            return retList;
        }

        SpeffectParam sp = ParameterManager.GetInstance().GetSpEffectParam(spEffectId);
        if (sp == null)
        {
            return retList;
        }

        SpEffectDefine.SP_EFFECT_TYPE type = (SpEffectDefine.SP_EFFECT_TYPE)sp.type;
        switch (type)
        {
            case SpEffectDefine.SP_EFFECT_TYPE.SP_EFFECT_TYPE_PARTY_RECOVERY:
            {
                foreach (var chr in characterManager.GetAliveParty(owner.GetPlayerType()))
                {
                    DamageDefines.DAMAGE_SEARCH_INFO info = new DamageDefines.DAMAGE_SEARCH_INFO();
                    info.pos = chr.GetMapPosition();
                    info.damageHitType = DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_FRIENDLY;

                    if (ignorePosList != null)
                    {
                        // Cells are compared by their coordinates through IntEquals, and a match
                        // skips that member.
                        if (ignorePosList.Exists(x => FsArrayUtility.IntEquals(x.pos, info.pos)))
                            continue;
                    }
                    retList.Add(info);
                }
                break;
            }
		}

        return retList;
    }

    /// <summary>
    /// Adds one entry for damageParam at targetPos plus its rotated offset, unless its parent's
    /// cell (also relative to targetPos) is cut off from it by a light wall. Only the direct parent
    /// is checked; a missing parent or no active map skips the check. Example: target (4,4), parent
    /// offset (0,1), own offset (0,2) tests the passage from (4,5) to (4,6).
    /// </summary>
    private static void DamageRecursive(ref List<DamageDefines.DAMAGE_SEARCH_INFO> posList, int[] targetPos, DamageParam damageParam, Quaternion quat)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        DungeonMapCtrl curMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        bool isMove = true;

        if (damageParam == null)
        {
            return;
        }

        int baseX = 0;
        int baseZ = 0;

        int newX = 0;
        int newZ = 0;

        int[] offset = CalcGetDamageOffSet(damageParam, quat);

        if (damageParam.parent_id > 0)
        {
            DamageParam parent = paramManager.GetDamageParam(damageParam.parent_id);

            if (parent != null)
            {
                int[] parentOffset = CalcGetDamageOffSet(parent, quat);
                baseX = targetPos[0] + parentOffset[0];
                baseZ = targetPos[1] + parentOffset[1];
                newX = targetPos[0] + offset[0];
                newZ = targetPos[1] + offset[1];
                if (curMap != null)
                {
                    if (!curMap.IsAbleToPassNoBlockedLightWall(baseX, baseZ, newX, newZ))
                        isMove = false;
                }
            }
        }


        if (isMove)
        {
            DamageDefines.DAMAGE_SEARCH_INFO info = new DamageDefines.DAMAGE_SEARCH_INFO();
            
            if (targetPos != null)
                info.pos = new int[2] { targetPos[0] + offset[0], targetPos[1] + offset[1] };

            // Copies the param's ids, order and hit type, so later steps know which damage step
            // hit the cell. damageHitType is filter_group cast directly. targetPos gets its own
            // copy of the aimed cell, which _GetTargetDamagePosList compares against the selected
            // target.
            info.damageId = damageParam.id;
            info.damageParentId = damageParam.parent_id;
            info.order = damageParam.damage_order;
            info.damageHitType = (DamageDefines.DAMAGE_HIT_TYPE)damageParam.filter_group;
            

            //******************************************
            // 重ね打ち見栄え考慮用
            info.targetPos = new int[2] { targetPos[0], targetPos[1] };
            //******************************************

            posList.Add(info);
        }
    }


    /// <summary>
    /// Turns a param's offset into a map offset for facing quat. Absolute offsets are used as
    /// stored and relative ones are rotated by the yaw. Any other direction_type gives (0,0).
    /// </summary>
    public static int[] CalcGetDamageOffSet(DamageParam damageParam, Quaternion quat)
    {
		int x = 0;
		int z = 0;

		switch (damageParam.direction_type)
		{
			case (int)DamageDefines.DAMAGE_DIRECTION_TYPE.DAMAGE_DIRECTION_TYPE_ABSOLUTE:
			{
				x = damageParam.offset_x;
				z = damageParam.offset_z;
				break;
			}
			case (int)DamageDefines.DAMAGE_DIRECTION_TYPE.DAMAGE_DIRECTION_TYPE_RELATIVE:
			{
				int roundY = Mathf.RoundToInt(quat.eulerAngles.y);

				// 斜めの場合はどうしようもないから、クロス系の計算のときだけ特例処理

				if (damageParam.cross_calc)
				{
					// At yaws that round to a multiple of 90, the cross calculation rotates and
					// rounds the offset the same way as the non-cross path below.
					if (roundY % 90 == 0)
					{
						Vector3 baseLine = new Vector3(damageParam.offset_x, 0, damageParam.offset_z);
						Vector3 newLine = Quaternion.Euler(0, quat.eulerAngles.y, 0) * baseLine;

						int roundImgY = Mathf.RoundToInt(quat.eulerAngles.y);
						bool isIgnore = roundImgY == 0 || roundImgY == 90 || roundImgY == 180 || roundImgY == 270;

						if (Mathf.RoundToInt(newLine.x) == 0)
						{
							x = 0;
						}
						else if (isIgnore)
						{
							x = Mathf.RoundToInt(newLine.x);
						}
						else
						{
							x = (newLine.x > 0) ? Mathf.RoundToInt(newLine.magnitude) : Mathf.RoundToInt(-newLine.magnitude);
						}

						if (Mathf.RoundToInt(newLine.z) == 0)
						{
							z = 0;
						}
						else if (isIgnore)
						{
							z = Mathf.RoundToInt(newLine.z);
						}
						else
						{
							z = (newLine.z > 0) ? Mathf.RoundToInt(newLine.magnitude) : Mathf.RoundToInt(-newLine.magnitude);
						}
					}
					else
					{
						// メンドイから向いた方向にオフセット加算する形で対応。
						// よく分からんが表示上問題ない方向に向く？。

						Vector3 dir = Quaternion.Euler(0, quat.eulerAngles.y, 0) * Vector3.forward;

						//  x
						if (damageParam.offset_x > 0)
						{
							// At other yaws only offset_x is used and offset_z is ignored. A
							// positive offset_x gives x = -offset_x when facing +x and +offset_x
							// when facing -x, with z 0; otherwise x is 0 and z is offset_x when
							// facing +z, -offset_x when facing -z. Example: yaw 45 (dir about
							// (0.71, 0, 0.71)) gives (-2, 0) for offset_x 2 and (0, -1) for
							// offset_x -1.
							if (dir.z > 0 && dir.x > 0)
							{
								x -= damageParam.offset_x;
							}
							else if (dir.z < 0 && dir.x < 0)
							{
								x += damageParam.offset_x;
							}
							else if (dir.z < 0 && dir.x > 0)
							{
								x -= damageParam.offset_x;
							}
							else if (dir.z > 0 && dir.x < 0)
							{
								x += damageParam.offset_x;
							}
							z = 0;
						}
						else
						{
							x = 0;

							if (dir.x > 0 && dir.z > 0)
							{
								z += damageParam.offset_x;
							}
							else if (dir.z < 0 && dir.x < 0)
							{
								z -= damageParam.offset_x;
							}
							else if (dir.z < 0 && dir.x > 0)
							{
								z -= damageParam.offset_x;
							}
							else if (dir.z > 0 && dir.x < 0)
							{
								z += damageParam.offset_x;
							}
						}
					}
				}
				else
				{
					// Rotates (offset_x, offset_z) by the yaw. On cardinal yaws each component is
					// rounded. On other yaws each non-zero component becomes the full offset
					// length with its sign, so a diagonal line keeps its step count. Example:
					// offset (0,2) becomes (2,0) at yaw 90, and at yaw 45 rotates to about (1.41,
					// 1.41), giving (2,2).
					Vector3 baseLine = new Vector3(damageParam.offset_x, 0, damageParam.offset_z);
					Vector3 newLine = Quaternion.Euler(0, quat.eulerAngles.y, 0) * baseLine;

					int roundImgY = Mathf.RoundToInt(quat.eulerAngles.y);
					bool isIgnore = roundImgY == 0 || roundImgY == 90 || roundImgY == 180 || roundImgY == 270;

					// A component is first rounded to see whether it is zero. Example: offset
					// (1,0) at yaw 45 rotates to about (0.71, -0.71); both round to non-zero, so
					// the result is (1, -1).
					if (Mathf.RoundToInt(newLine.x) == 0)
					{
						x = 0;
					}
					else if (isIgnore)
					{
						x = Mathf.RoundToInt(newLine.x);
					}
					else
					{
						x = (newLine.x > 0) ? Mathf.RoundToInt(newLine.magnitude) : Mathf.RoundToInt(-newLine.magnitude);
					}

					if (Mathf.RoundToInt(newLine.z) == 0)
					{
						z = 0;
					}
					else if (isIgnore)
					{
						z = Mathf.RoundToInt(newLine.z);
					}
					else
					{
						z = (newLine.z > 0) ? Mathf.RoundToInt(newLine.magnitude) : Mathf.RoundToInt(-newLine.magnitude);
					}
				}
				break;
			}
		}

		// The result is [x, z], used as the map x and y offset from the target cell.
		int[] xz = new int[2];
		xz[0] = x;
		xz[1] = z;
		return xz;
	}

	
}
