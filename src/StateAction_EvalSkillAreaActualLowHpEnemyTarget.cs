/*
 * Targets the reachable enemy with the lowest HP for the AI's chosen skill. It follows the same
 * flow as the high-HP variant: it filters characters by life, side and whether any collider cell
 * lies in the skill's selectable damage cells. It then orders the rest and sets the first as
 * target, or clears the target when none remain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/////////////////////////////////////////////////////////////////////
/// <summary> スキルが届く内で近くで最もHPの低い敵キャラをターゲット </summary>
/////////////////////////////////////////////////////////////////////
public class StateAction_EvalSkillAreaActualLowHpEnemyTarget : StateAction
{

    /////////////////////////////////////////////////////////////////////
    /// <summary> コンストラクタ </summary>
    /////////////////////////////////////////////////////////////////////
    public StateAction_EvalSkillAreaActualLowHpEnemyTarget()
    {

    }

    /////////////////////////////////////////////////////////////////////
    /// <summary> 開始時アクション </summary>
    /////////////////////////////////////////////////////////////////////
    public override void ActionBegin(List<string> values)
    {
        ChrAI owner = GetAI();

        CharacterCtrl chrCtrl = _NearCharacter(owner.GetOwner());

        // Any earlier target is replaced, with null when nothing qualifies.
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
        ChrAI ai = GetAI();

        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        List<CharacterCtrl> chrList = chrMgr.GetChrList();

        // 選択したスキルの情報
        CharacterDefine.SKILL_TYPE skillType = ai.GetSkillType();

        // A missing skill parameter returns null, which clears the target.
        ActionSkillParam param = owner.GetSkillParam(skillType);
        if (param == null)
        {
            return null;
        }

        // スキルから選択座標を取得
        List<DamageDefines.DAMAGE_SEARCH_INFO> damageInfoList = DamageUtility.GetSelectableDamagePosList(param.id, owner.GetChrHandle());

        List<CharacterCtrl> excludeTargetList = new List<CharacterCtrl>();
        foreach (var character in chrList)
        {
            // Skipped by reference, so the owner never targets itself.
            if (character == owner) continue;

            if (character.GetStatus().GetHpValue() <= 0)
                continue;

            // Same-side characters are skipped unless charmed, so a charmed ally can be targeted
            // like an enemy.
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
            // Characters without collider cells are dropped; otherwise a single collider cell
            // inside the damage list makes the character reachable.
            if (posList != null && posList.Count > 0)
            {
                // 座標リストに含まれているか
                foreach (var pos in posList)
                {
                    // 含まれている
                    if (damageInfoList.Exists((e) => e.pos[0] == pos[0] && e.pos[1] == pos[1]))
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

            if (!judgePossible)
            {
                continue;
            }

            excludeTargetList.Add(character);
        }

        if (excludeTargetList.Count > 0)
        {
            // Lowest absolute HP comes first, e.g. HP 20 beats HP 35 whatever their maximums. Ties
            // go to fewer steps from GetMinStep, then to the shorter map distance. The count check
            // above keeps First from running on an empty list.
            return excludeTargetList.OrderBy((t) => t.GetStatus().GetHpValue()).
                                     ThenBy((t) => ai.GetMinStep(t.GetTargetCtrl().GetHandle())).
                                     ThenBy((t) => MapUtilities.MapUtility.GetDistance(owner.GetMapPosition(), t.GetMapPosition())).
                                     First();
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
