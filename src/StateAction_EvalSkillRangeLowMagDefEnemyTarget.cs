/*
 * Picks the AI's target for its current skill: the reachable enemy with the lowest magic defense.
 * _NearCharacter keeps characters that are alive, not the owner, on another side or charmed, and
 * that have a collider cell on one of the skill's selectable damage cells. It then ranks them.
 * ActionBegin sets the winner as the AI target, or clears the target when no candidate remains.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using StateDefine;								// 状態定義
using CharacterDefine;							// キャラクター定義
using InputDefines;								// 入力定義
using DamageDefines;							// ダメージ定義
using MapUtilities;                             // マップユーティリティ定義

public class StateAction_EvalSkillRangeLowMagDefEnemyTarget : StateAction
{
    public StateAction_EvalSkillRangeLowMagDefEnemyTarget()
    {
    }

    public override void ActionBegin(List<string> values)
    {
        ChrAI ai = GetAI();

        CharacterCtrl target = _NearCharacter(ai.GetOwner());

        if (target != null)
        {
            ai.SetTarget(target.GetTargetCtrl());
        }
        else
        {
            ai.SetTarget(null);
        }
    }

    private CharacterCtrl _NearCharacter(CharacterCtrl owner)
    {
        ChrAI ai                            = GetAI();
        CharacterDefine.SKILL_TYPE skillType    = ai.GetSkillType();
        ActionSkillParam param                  = owner.GetSkillParam(skillType);

        // Without parameters for the selected skill there is no damage area to test, so null is
        // returned and ActionBegin clears the target.
        if ( param == null )
        {
            return null;
        }

        CharacterManager chrManager         = GameManager.GetInstance().GetCharacterManager();
        List<CharacterCtrl> listChr         = chrManager.GetChrList();
        List<DAMAGE_SEARCH_INFO> damage_pos_list
                                            = DamageUtility.GetSelectableDamagePosList( param.id, owner.GetChrHandle() );
        
        // スコア一覧
        List<CharacterCtrl> list            = new List<CharacterCtrl>();

        foreach (CharacterCtrl ctrl in listChr)
        {
            if (ctrl == owner)
            {
                continue;
            }

            // HPが0の時は無視する
            if (ctrl.GetStatus().GetHpValue() <= 0 )
            {
                continue;
            }
        
            // 魅了状態だと味方として見なされるので、ここで魅了チェックを行う
            if (ctrl.GetPlayerType() == owner.GetPlayerType())
            {
                // 魅了状態なら敵だと認識する
                if ( !ctrl.IsCharm() )
                {
                    continue;
                }
            }

            int targetRow = ctrl.GetMapPosition()[0];
            int targetCol = ctrl.GetMapPosition()[1];
            
            bool bFind      = false;
            List<Vector2> listPos = ctrl.GetColliderPositionList();
            // A character with no collider cells cannot overlap the damage area and is dropped.
            if ( listPos != null && listPos.Count > 0 )
            {
                foreach( var pos in listPos )
                {
                    if ( damage_pos_list.Exists( e => e.pos[0] == pos[0] && e.pos[1] == pos[1] ) )
                    {
                        bFind = true;
                        break;
                    }
                }
            }
            else
            {
                continue;
            }

            if (!bFind)
            {
                continue;
            }

            list.Add( ctrl );
        }

        if (list.Count > 0)
        {
            // Ties on magic defense go to the fewest steps reported by the AI, then to the
            // shortest map distance from the owner. OrderBy is stable, so candidates equal on all
            // three keys keep the character manager's list order.
            CharacterCtrl result = list.OrderBy( t => t.GetMagicDefense() )
                                       .ThenBy( t => ai.GetMinStep( t.GetTargetCtrl().GetHandle() ) )
                                       .ThenBy( t => MapUtility.GetDistance( owner.GetMapPosition(), t.GetMapPosition() ) )
                                       .FirstOrDefault();

            return result;
        }

        return null;
    }

    public override bool IsEnd()
    {
        return false;
    }
}
