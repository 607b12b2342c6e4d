/*
 * Targets the reachable opponent with the lowest HP ratio, with an extra straight-line check for
 * skills flagged wall_ai_thinking. The one-argument _NearCharacter tries origin cells across the
 * owner's footprint and returns the first result from the two-argument overload. That overload
 * filters characters by life, side, charm and collider cells within the skill's selectable damage
 * cells, then orders them by HP ratio, steps and distance. ActionBegin sets the found character as
 * target or clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/////////////////////////////////////////////////////////////////////
/// <summary> スキルが届く内で近くで最もHPの低い敵キャラをターゲット </summary>
/////////////////////////////////////////////////////////////////////
public class StateAction_EvalSkillAreaLowHpEnemyTarget : StateAction
{

    /////////////////////////////////////////////////////////////////////
    /// <summary> コンストラクタ </summary>
    /////////////////////////////////////////////////////////////////////
    public StateAction_EvalSkillAreaLowHpEnemyTarget()
    {

    }

    /////////////////////////////////////////////////////////////////////
    /// <summary> 開始時アクション </summary>
    /////////////////////////////////////////////////////////////////////
    public override void ActionBegin(List<string> values)
    {
        ChrAI owner = GetAI();

        CharacterCtrl chrCtrl = _NearCharacter(owner.GetOwner());

        if (chrCtrl != null)
        {
            owner.SetTarget(chrCtrl.GetTargetCtrl());
        }
        else
        {
            owner.SetTarget(null);
        }
    }

    // 近くの敵キャラを探す
    CharacterCtrl _NearCharacter(CharacterCtrl owner)
    {
        // A boss tries four origins and any other owner tries one. With the owner at (10,4), a
        // boss checks (10,4), (10,5), (11,4) and (11,5) in that order, and the first origin that
        // yields a candidate ends the search.
        int xMax = owner.IsBoss() ? 2 : 1;
        int yMax = owner.IsBoss() ? 2 : 1;
        for (int addX = 0; addX < xMax; ++addX)
        {
            for (int addY = 0; addY < yMax; ++addY)
            {
                var pos = owner.GetMapPosition();
                var chrCtrl = _NearCharacter(pos[0] + addX, pos[1] + addY);
                if (chrCtrl != null)
                {
                    return chrCtrl;
                }
            }
        }

        return null;
    }

    // 近くの敵キャラを探す
    CharacterCtrl _NearCharacter(int x, int y)
    {
        ChrAI ai = GetAI();

        CharacterCtrl owner = ai.GetOwner();

        // The x and y passed in act as the origin for the distance and alignment tests below; the
        // skill lookup and the corner walk still use the owner itself.
        DungeonMapCtrl map   = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        int originalOwnerX = x;
        int originalOwnerY = y;

        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        List<CharacterCtrl> chrList = chrMgr.GetChrList();

        // 選択したスキルの情報
        CharacterDefine.SKILL_TYPE skillType = ai.GetSkillType();

        ActionSkillParam param = owner.GetSkillParam(skillType);
        if(param == null)
        {
            return null;
        }

        // スキルから選択座標を取得
        List<DamageDefines.DAMAGE_SEARCH_INFO> damageInfoList = DamageUtility.GetSelectableDamagePosList(param.id, owner.GetChrHandle());

        List<CharacterCtrl> excludeTargetList = new List<CharacterCtrl>();
        foreach (var character in chrList)
        {
            if (character == owner) continue;

            if (character.GetStatus().GetHpValue() <= 0)
                continue;

            // Same-side characters pass only while charmed.
            if (character.GetPlayerType() == owner.GetPlayerType())
            {
                // 魅了状態である
                if (!character.IsCharm()) continue;
            }

            int calcX = character.GetMapPosition()[0];
            int calcY = character.GetMapPosition()[1];

            bool judgePossible = false;

            // ターゲットとするキャラクターの座標を攻撃で届くか調べる
            List<Vector2> posList = character.GetColliderPositionList();
            if(posList != null && posList.Count > 0)
            {
                // 座標リストに含まれているか
                foreach(var pos in posList)
                {
                    // 含まれている
                    if(damageInfoList.Exists((e) => e.pos[0] == pos[0] && e.pos[1] == pos[1]))
                    {
                        judgePossible = true;
                        break;
                    }
                }
            }
            else
            {
                continue;
            }

            if(!judgePossible)
            {
                continue;
            }

            // ゴースト包囲は距離に限らず当たっていれば良い
            {
                // step is the larger axis gap between origin and candidate, e.g. origin (3,3) and
                // candidate (5,6) give subX 2, subY 3 and step 3.
                int step = 0;

                // 対象の座標が敵の座標と同じでない
                int subX = (originalOwnerX > calcX) ? Mathf.Abs(originalOwnerX - calcX) : Mathf.Abs(calcX - originalOwnerX);
                int subY = (originalOwnerY > calcY) ? Mathf.Abs(originalOwnerY - calcY) : Mathf.Abs(calcY - originalOwnerY);

                // 距離を設定
                step = (subX > subY) ? subX : subY;
                // The check applies only when wall_ai_thinking is set and the candidate shares
                // neither row nor column with the origin; candidates in a straight line along an
                // axis are accepted as they are.
                if (param.wall_ai_thinking && originalOwnerX != calcX && originalOwnerY != calcY)
                {
                    // Off-axis candidates must lie on an exact diagonal, so (5,6) from (3,3) is
                    // dropped while (5,5) goes on to the walk.
                    if (subX != subY)
                    {
                        continue;
                    }
                    // This is the unit step toward the candidate on each axis, e.g. from (3,3) to
                    // (5,5) it is (+1,+1).
                    int addX = (originalOwnerX > calcX) ? -1 : 1;
                    int addY = (originalOwnerY > calcY) ? -1 : 1;

                    if (originalOwnerX == calcX)
                    {
                        addX = 0;
                    }

                    if (originalOwnerY == calcY)
                    {
                        addY = 0;
                    }

                    int[] mapPos = owner.GetMapPosition();
                    bool isCornerCut = true;
                    // Walks step diagonal cells from the owner's map position, two cells in the
                    // (5,5) example, and drops the candidate at the first move IsAbleToWalk
                    // refuses.
                    for (int i = 0; i < step; i++)
                    {
                        if (!map.IsAbleToWalk(mapPos[0], mapPos[1], mapPos[0] + addX, mapPos[1] + addY, true, false, true, null, true, false))
                        {
                            isCornerCut = false;
                            break;
                        }

                        mapPos[0] += addX;
                        mapPos[1] += addY;
                    }

                    if (!isCornerCut)
                    {
                        continue;
                    }
                }
            }

            excludeTargetList.Add(character);
        }

        if (excludeTargetList.Count > 0)
        {
            // Lowest current-over-max HP comes first, e.g. 15/60 = 0.25 is chosen over 12/40 =
            // 0.30. Ties go to fewer steps, then to the shorter distance from the owner's map
            // position.
            return excludeTargetList.OrderBy((t) => ((float)t.GetStatus().GetHpValue() / (float)t.GetStatus().GetMaxHpValue())).
                                     ThenBy((t) => ai.GetMinStep(t.GetTargetCtrl().GetHandle())).
                                     ThenBy((t) => MapUtilities.MapUtility.GetDistance(owner.GetMapPosition(), t.GetMapPosition())).
                                     FirstOrDefault();
        }

        return null;
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary> 終了チェック </summary>
    /////////////////////////////////////////////////////////////////////
    public override bool IsEnd()
    {
        // 即時終了
        return false;
    }
}
