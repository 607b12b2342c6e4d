/*
 * Chooses the reachable party member with the lowest HP ratio as the target of the AI's chosen
 * skill. Party members of the owner's player type with HP above zero are kept when one of their
 * collider cells lies in the skill's selectable damage cells. The target is cleared first and then
 * set to the best survivor, ordered by HP over max HP, then steps, then map distance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/////////////////////////////////////////////////////////////////////
/// <summary> スキルが届く内で近くで最もHPの少ないキャラをターゲット </summary>
/////////////////////////////////////////////////////////////////////
public class StateAction_EvalSkillAreaHeroTarget : StateAction
{
    /////////////////////////////////////////////////////////////////////
    /// <summary> コンストラクタ </summary>
    /////////////////////////////////////////////////////////////////////
    public StateAction_EvalSkillAreaHeroTarget()
    {

    }

    /////////////////////////////////////////////////////////////////////
    /// <summary> 開始時アクション </summary>
    /////////////////////////////////////////////////////////////////////
    public override void ActionBegin(List<string> values)
    {
        ChrAI owner = GetAI();
        CharacterCtrl chrOwner = owner.GetOwner();

        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        // 選択したスキルの情報
        CharacterDefine.SKILL_TYPE skillType = owner.GetSkillType();

        ActionSkillParam param = chrOwner.GetSkillParam(skillType);
        // Without skill parameters the method returns before the target is cleared, leaving the
        // previous target in place.
        if(param == null)
        {
            return;
        }

        // The party list is for the owner's side and includes the owner itself, so it can target
        // itself; members with no HP left are skipped below.
        List<CharacterCtrl> chrList = chrMgr.GetPartyCharacters(chrOwner.GetPlayerType());

        // スキルから選択座標を取得
        List<DamageDefines.DAMAGE_SEARCH_INFO> damageInfoList = DamageUtility.GetSelectableDamagePosList(param.id, chrOwner.GetChrHandle());

        List<CharacterCtrl> excludeTargetList = new List<CharacterCtrl>();
        foreach (var character in chrList)
        {
            // Repeats the player-type filter on the party list, so only the owner's side can pass.
            if (character.GetPlayerType() != chrOwner.GetPlayerType())
                continue;

            if (character.GetStatus().GetHpValue() <= 0)
                continue;

            int calcX = character.GetMapPosition()[0];
            int calcY = character.GetMapPosition()[1];

            bool judgePossible = false;
            
            // ターゲットとするキャラクターの座標を攻撃で届くか調べる
            List<Vector2> posList = character.GetColliderPositionList();
            // Members without collider cells are dropped, as are those whose collider cells all
            // lie outside the damage list.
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

            if (!judgePossible)
            {
                continue;
            }

            excludeTargetList.Add(character);
        }

        // Cleared up front so that the target stays null when no member qualifies.
        owner.SetTarget(null);

        if (excludeTargetList.Count > 0)
        {
            // Ratio ordering favours the most hurt member, e.g. 30/100 = 0.30 loses to 50/200 =
            // 0.25. Equal ratios fall back to fewer steps, then to the shorter distance from the
            // owner.
            CharacterCtrl chrCtrl = excludeTargetList.OrderBy((t) => ((float)t.GetStatus().GetHpValue() / (float)t.GetStatus().GetMaxHpValue())).
                                                    ThenBy((t) => owner.GetMinStep(t.GetTargetCtrl().GetHandle())).
                                                    ThenBy((t) => MapUtilities.MapUtility.GetDistance(chrOwner.GetMapPosition(), t.GetMapPosition())).
                                                    FirstOrDefault();

            // The list is non-empty here, so FirstOrDefault returns a member and GetTargetCtrl is
            // called on it.
            owner.SetTarget(chrCtrl.GetTargetCtrl());
        }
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
