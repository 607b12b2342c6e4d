/*
 * Picks the AI's target for its current skill: the reachable enemy with the lowest physical
 * defense. A candidate must be alive, not the owner, on another side or charmed, and have a
 * collider cell on one of the skill's selectable damage cells. When the skill's wall_ai_thinking
 * flag is set, a target off the owner's row and column must also lie on an exact diagonal. Every
 * step along that diagonal must be one the active map reports as walkable. ActionBegin sets the
 * winner as the AI target or clears the target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using StateDefine;								// 状態定義
using CharacterDefine;							// キャラクター定義
using InputDefines;								// 入力定義
using DamageDefines;							// ダメージ定義
using MapUtilities;                             // マップユーティリティ定義

public class StateAction_EvalSkillRangeLowPhyDefEnemyTarget : StateAction
{
    public StateAction_EvalSkillRangeLowPhyDefEnemyTarget()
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
        ChrAI ai						= GetAI();
        // The active map is fetched up front because the diagonal line check below queries it one
        // cell at a time.
        DungeonMapCtrl mapCtrl			= GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        int row                         = owner.GetMapPosition()[0];
        int col                         = owner.GetMapPosition()[1];
        CharacterManager chrManager     = GameManager.GetInstance().GetCharacterManager();
        List<CharacterCtrl> listChr     = chrManager.GetChrList();

        CharacterDefine.SKILL_TYPE skillType    = ai.GetSkillType();
        ActionSkillParam param                  = owner.GetSkillParam(skillType);

        if ( param == null )
        {
            return null;
        }

        List<DAMAGE_SEARCH_INFO> damage_pos_list 
                                                = DamageUtility.GetSelectableDamagePosList(param.id, owner.GetChrHandle());
        
        // スコア一覧
        List<CharacterCtrl> list                = new List<CharacterCtrl>();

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
            
            bool bFind_Target   = false;
            List<Vector2> listPos = ctrl.GetColliderPositionList();
            if ( listPos != null && listPos.Count > 0 )
            {
                foreach( var pos in listPos )
                {
                    if ( damage_pos_list.Exists( e => e.pos[0] == pos[0] && e.pos[1] == pos[1] ) )
                    {
                        bFind_Target = true;
                        break;
                    }
                }
            }
            else
            {
                continue;
            }

            if (!bFind_Target)
            {
                continue;
            }

            // ここからは射線チェック

            int normalAtkRange = 0;
            int diffRow = (row > targetRow) ? Mathf.Abs(row - targetRow) : Mathf.Abs(targetRow - row);
            int diffCol = (col > targetCol) ? Mathf.Abs(col - targetCol) : Mathf.Abs(targetCol - col);
            normalAtkRange = (diffRow > diffCol) ? diffRow : diffCol;

            // A target that shares the owner's row or column skips the line check entirely. Only
            // off-axis targets are tested.
            if ( param.wall_ai_thinking && row != targetRow && col != targetCol )
            {
                // An off-axis target lies on a straight line from the owner only on a true
                // diagonal. For example, owner (2,2) and target (5,4) differ by 3 and 2, so that
                // target is dropped.
                if ( diffRow != diffCol )
                {
                    continue;
                }

                // Each direction is -1 or +1 toward the target, so every step moves one row and
                // one column.
                int row_dir     = ( row > targetRow ) ? -1 : 1;
                int col_dir     = ( col > targetCol ) ? -1 : 1;

                if ( row == targetRow )
                {
                    row_dir = 0;
                }

                if ( col == targetCol )
                {
                    col_dir = 0;
                }

                int[] own_pos = owner.GetMapPosition();

                bool bFind  = true;
                // The loop walks normalAtkRange single steps from the owner's cell. For owner
                // (2,2) and target (5,5) it tests (2,2) to (3,3), (3,3) to (4,4) and (4,4) to
                // (5,5). Any refused step drops the target.
                for ( int i = 0; i < normalAtkRange; i++ )
                {
                    if ( !mapCtrl.IsAbleToWalk( own_pos[0], 
                                       own_pos[1], 
                                       own_pos[0] + row_dir, 
                                       own_pos[1] + col_dir, 
                                       true, false, 
                                       true, null,
                                       true, false ) )
                    {
                        bFind = false;
                        break;
                    }

                    own_pos[0] += row_dir;
                    own_pos[1] += col_dir;
                }

                if ( !bFind )
                {
                    continue;
                }
            }

            list.Add( ctrl );
        }

        if (list.Count > 0)
        {
            // The lowest physical defense wins. Ties go to the fewest steps from the AI, then to
            // the shortest map distance from the owner, and the stable sort keeps list order for
            // full ties.
            CharacterCtrl result = list.OrderBy( t => t.GetPhisicalDefense() )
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
