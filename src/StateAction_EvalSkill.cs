/*
 * Turns the AI's chosen skill into an attack input and an aim cell. The skill's selectable damage
 * cells are grouped by the cell they are aimed at. Each group is scored by how many relevant
 * characters stand in its cells and by whether the AI's current target is among them, and the best
 * group that includes the target becomes the AI's target position. When a target position is
 * available, the skill input is set and thinking is marked finished; otherwise only an error is
 * logged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using CharacterDefine;

/////////////////////////////////////////////////////////////////////
/// <summary> スキル選択 </summary>
/////////////////////////////////////////////////////////////////////
public class StateAction_EvalSkill : StateAction
{

    /////////////////////////////////////////////////////////////////////
    /// <summary> コンストラクタ </summary>
    /////////////////////////////////////////////////////////////////////
    public StateAction_EvalSkill()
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

        DungeonMapObjectManager mapObjMgr = GameManager.GetInstance().GetDungeonMapObjectManager();

        // 選択したスキルの情報
        SKILL_TYPE skillType = owner.GetSkillType();
        // Skill types outside the six handled cases leave the input as INPUT_TYPE_NONE.
        InputDefines.INPUT_TYPE inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NONE;
        TargetCtrl target = owner.GetTarget();
        switch (skillType)
        {
            case SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK:
                inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_NORMAL_ATTACK;
                break;
            case SKILL_TYPE.SKILL_TYPE_SKILL_1:
                inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_1;
                break;
            case SKILL_TYPE.SKILL_TYPE_SKILL_2:
                inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_2;
                break;
            case SKILL_TYPE.SKILL_TYPE_SKILL_3:
                inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_3;
                break;
            case SKILL_TYPE.SKILL_TYPE_SKILL_4:
                inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_4;
                break;
            case SKILL_TYPE.SKILL_TYPE_SKILL_SP:
                inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_SKILL_SP;
                break;
        }

        ActionSkillParam param = chrOwner.GetSkillParam(skillType);
        // Without skill parameters nothing is set on the AI, and thinking stays unfinished.
        if (param == null)
        {
            DebugLog.AILog("エラー：スキルがないため攻撃できませんでした。");
            return;
        }

        // スキルから選択座標を取得
        List<DamageDefines.DAMAGE_SEARCH_INFO> damageInfoList = DamageUtility.GetSelectableDamagePosList(param.id, chrOwner.GetChrHandle());

        List<TargetInfo> targetInfoList = new List<TargetInfo>();

        foreach(var damageInfo in damageInfoList)
        {
            // 移動しない座標である
            int[] aimPos = damageInfo.targetPos ?? damageInfo.pos;
            // Entries aimed at the same cell share one TargetInfo. An entry's aim is targetPos
            // when set, otherwise its own pos, e.g. three damage cells that all have targetPos
            // (6,2) make a single candidate at (6,2).
            TargetInfo info = targetInfoList.Find((e) => e.targetX == aimPos[0] && e.targetY == aimPos[1]);
            // Bullet entries never create a candidate, though they still join the counting below
            // when a non-bullet entry shares their aim cell.
            if (info == null && damageInfo.isFromBullet == false)
            {
                info = new TargetInfo();
                info.targetX = aimPos[0];
                info.targetY = aimPos[1];

                targetInfoList.Add(info);
            }
        }

        foreach (var targetInfo in targetInfoList)
        {
            // Gathers every damage entry aimed at this candidate, using the same targetPos-or-pos
            // rule as above.
            var correspondList = damageInfoList.FindAll((e) => (e.targetPos ?? e.pos)[0] == targetInfo.targetX && (e.targetPos ?? e.pos)[1] == targetInfo.targetY);

            foreach(var info in correspondList)
            {
                // 対応する座標にキャラがいるか
                CharacterCtrl chrCtrl = chrMgr.GetCharacterByPosition(info.pos[0], info.pos[1]);
                // Occupancy is read from the entry's own pos, the cell the damage lands on, not
                // from the aim cell.
                if (chrCtrl != null)
                {
                    // 回復/支援スキルである
                    if ((param.type == 1 || param.type == 2 || param.type == 3 || param.type == 4 || param.type == 5))
                    {
                        // 回復対象が同じであるか
                        if (chrCtrl.GetPlayerType() == chrOwner.GetPlayerType())
                        {
                            // Skill types 1 to 5 score characters on the owner's own side.
                            targetInfo.count++;
                        }
                    }
                    else
                    {
                        // ダメージ対象が違うか
                        if (chrCtrl.GetPlayerType() != chrOwner.GetPlayerType())
                        {
                            // Any other skill type scores characters whose player type differs
                            // from the owner's.
                            targetInfo.count++;
                        }
                    }

                    // ターゲットが含まれているかを確認する
                    TargetCtrl checkTarget = chrCtrl.GetTargetCtrl();
                    if (checkTarget != null && target != null &&
                        checkTarget.GetHandle() == target.GetHandle())
                    {
                        targetInfo.isTargetInclude = true;
                    }
                }

                // 対応する座標にマップオブジェクトがいるか
                DungeonMapObjectCtrl mapObj = mapObjMgr.GetObjectByPosition(info.pos[0], info.pos[1]);
                // Map objects can mark the target as included but never add to the count.
                if (mapObj != null)
                {
                    // ターゲットが含まれているかを確認する
                    TargetCtrl checkTarget = mapObj.GetTargetCtrl();
                    if (checkTarget != null && target != null &&
                        checkTarget.GetHandle() == target.GetHandle())
                    {
                        targetInfo.isTargetInclude = true;
                    }
                }
            }
        }

        // 一番良い座標を選択
        if (targetInfoList.Count > 0)
        {
            // ターゲットを含む
            if (targetInfoList.Where((h) => h.isTargetInclude).ToList().Count > 0)
            {
                // Among the candidates that hold the current target, the one with the highest
                // count wins, e.g. counts 2 and 3 for two target-holding cells pick the 3. Ties
                // keep list order because OrderByDescending is stable.
                TargetInfo target_info = targetInfoList.
                                        Where((h) => h.isTargetInclude).
                                        OrderByDescending((h) => h.count).
                                        First();

                int[] targetPos = new int[2] { target_info.targetX, target_info.targetY };
                owner.SetTargetPos(targetPos);
            }
        }

        // When no candidate included the target, no new position is set here, so this test sees
        // whatever GetTargetPos already returns.
        if (owner.GetTargetPos() != null)
        {
            // 攻撃を促す
            owner.SetInputType(inputType);
            owner.SetFinishThinking(true);
        }
        else
        {
            DebugLog.AILog("エラー：ターゲットがいないため攻撃ができませんでした。");
        }
    }

    // ターゲットの情報
    private class TargetInfo
    {
        // ターゲットの座標X
        public int targetX { get; set; }


        // ターゲットの座標Y
        public int targetY { get; set; }


        // ターゲットを含むか
        public bool isTargetInclude { get; set; }

        
        // ターゲットに含まれる数
        public int count { get; set; }
    }
}
