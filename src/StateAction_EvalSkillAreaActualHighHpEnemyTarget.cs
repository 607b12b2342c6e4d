/*
 * Targets the living enemy with the highest HP among those the AI's chosen skill can reach.
 * _NearCharacter reads the selectable damage cells for that skill and keeps each other-side
 * character with HP above zero whose collider cells touch one of them. It orders the survivors by
 * HP, then by the AI's step count to them, then by map distance, and ActionBegin sets the first as
 * target or clears the target.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/////////////////////////////////////////////////////////////////////
/// <summary> スキルが届く内で近くで最もHPが高い敵キャラをターゲット </summary>
/////////////////////////////////////////////////////////////////////
public class StateAction_EvalSkillAreaActualHighHpEnemyTarget : StateAction
{
    
    /////////////////////////////////////////////////////////////////////
    /// <summary> コンストラクタ </summary>
    /////////////////////////////////////////////////////////////////////
    public StateAction_EvalSkillAreaActualHighHpEnemyTarget()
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
        ChrAI ai = GetAI();

        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        List<CharacterCtrl> chrList = chrMgr.GetChrList();

        // 選択したスキルの情報
        CharacterDefine.SKILL_TYPE skillType = ai.GetSkillType();
        
        // With no parameters for the chosen skill, no candidate is searched and the target gets
        // cleared.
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
            // The owner is skipped by reference, so it never targets itself.
            if (character == owner) continue;

            if (character.GetStatus().GetHpValue() <= 0)
                continue;

            // Every same-side character is skipped here, charmed or not.
            if (character.GetPlayerType() == owner.GetPlayerType())
            {
                continue;
            }

            int calcX = character.GetMapPosition()[0];
            int calcY = character.GetMapPosition()[1];

            bool judgePossible = false;

            // ターゲットとするキャラクターの座標を攻撃で届くか調べる
            List<Vector2> posList = character.GetColliderPositionList();
            // A character with no collider cells is never reachable and is dropped. Otherwise one
            // shared cell is enough, e.g. a large character on (3,3) and (4,3) counts when only
            // (4,3) is in the damage list.
            if(posList != null && posList.Count > 0)
            {
                // 座標リストに含まれているか
                foreach (var pos in posList)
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

            excludeTargetList.Add(character);
        }

        if (excludeTargetList.Count > 0)
        {
            // Highest HP comes first, so HP 80 beats HP 50. At equal HP, fewer steps from
            // GetMinStep win, and after that the shorter map distance from the owner.
            return excludeTargetList.OrderByDescending((t) => t.GetStatus().GetHpValue()).
                                     ThenBy((t) => ai.GetMinStep(t.GetTargetCtrl().GetHandle())).
                                     ThenBy((t) => MapUtilities.MapUtility.GetDistance(owner.GetMapPosition() , t.GetMapPosition())).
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
