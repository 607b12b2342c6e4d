/*
 * Makes the AI target the hero whose hero id matches the first value. It scans every character the
 * character manager lists, keeping only HeroCtrl instances, and clears the AI's target when none
 * matches.
 */
using UnityEngine;
using System.Collections.Generic;
using CharacterDefine;

/////////////////////////////////////////////////////////////////////
/// <summary> 仲間をターゲットにする処理 </summary>
/////////////////////////////////////////////////////////////////////
public class StateAction_BuddyTarget : StateAction
{
    /////////////////////////////////////////////////////////////////////
    /// <summary> コンストラクタ </summary>
    /////////////////////////////////////////////////////////////////////
    public StateAction_BuddyTarget()
    {
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary> 開始時アクション </summary>
    /////////////////////////////////////////////////////////////////////
    public override void ActionBegin(List<string> values)
    {
        // The first value must be a decimal hero id; an empty list or a non-numeric string makes
        // this throw before any target is changed.
        int heroId = int.Parse(values[0]);

        ChrAI owner = GetAI();

        CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

        // 対象のキャラクターを探す
        List<CharacterCtrl> chrList = chrMgr.GetChrList();

        CharacterCtrl target = null;
        // The loop does not stop at a match, so with duplicate hero ids the last one in list order
        // wins.
        foreach(var chr in chrList)
        {
            if (!(chr is HeroCtrl)) continue;

            int id = chr.GetHeroId();
            if (id == heroId)
            {
                target = chr;
            }
        }

        if (target != null)
        {
            owner.SetTarget(target.GetTargetCtrl());
        }
        else
        {
            // Cleared explicitly so that a target from an earlier action does not linger.
            owner.SetTarget(null);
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
