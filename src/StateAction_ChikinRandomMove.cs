/*
 * Picks a random walking direction for the owner, one grid cell away from its map position,
 * without reversing the previous move. Each of the eight directions is tested with the active
 * map's IsAbleToWalk from the current cell to the neighbour, and the passing directions are
 * gathered into a list. One is drawn at random, handed to the AI as its input and stored as the
 * previous direction for the next call. If nothing passes, the input becomes idle.
 */
using UnityEngine;
using System.Collections.Generic;
using CharacterDefine;

/////////////////////////////////////////////////////////////////////
/// <summary> チキン型モンスター用ランダム移動 </summary>
/////////////////////////////////////////////////////////////////////
public class StateAction_ChikinRandomMove : StateAction
{
    // 入力情報
    private struct INPUT_INFO
    {
        // 入力タイプ
        public InputDefines.INPUT_TYPE inputType;

        // 移動先座標
        public int[] targetPos;

        // コンストラクタ
        public INPUT_INFO(InputDefines.INPUT_TYPE inputType, int[] targetPos)
        {
            // ActionBegin builds its entries with the parameterless form and sets only inputType,
            // so targetPos stays null there.
            this.inputType = inputType;
            this.targetPos = targetPos;
        }
    };

    /////////////////////////////////////////////////////////////////////
    /// <summary> コンストラクタ </summary>
    /////////////////////////////////////////////////////////////////////
    public StateAction_ChikinRandomMove()
    {
    }

    /////////////////////////////////////////////////////////////////////
    /// <summary> 開始時アクション </summary>
    /////////////////////////////////////////////////////////////////////
    public override void ActionBegin(List<string> values)
    {
        // マップを取得
        DungeonMapCtrl map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        ChrAI owner = GetAI();

        CharacterCtrl character = owner.GetOwner();

        // 中心座標を基準に移動可能か考える
        int[] mapPos = owner.GetOwner().GetMapPosition();

        // 前回の方向
        InputDefines.INPUT_TYPE prevInput = owner.GetPrevChikinInput();

        // 移動できる方向のリスト
        List<INPUT_INFO> checkList = new List<INPUT_INFO>();


        // 前方向 →←で前回「後方向」でないか
        if (prevInput != InputDefines.INPUT_TYPE.INPUT_TYPE_BACK)
        {
            // Each direction is skipped when the previous input was its exact opposite, so after a
            // BACK move FRONT is never offered here.
            int[] startPos = new int[2] { mapPos[0], mapPos[1] };

            // 歩ける範囲内であるか
            if (map.IsAbleToWalk(startPos[0], startPos[1], startPos[0], startPos[1] + 1, character))
            {
                // Only the direction type is stored; the tested cell is not kept in the entry.
                INPUT_INFO info = new INPUT_INFO();
                info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT;
                checkList.Add(info);
            }
        }

        // 右方向 →←で前回「左方向」でないか
        if (prevInput != InputDefines.INPUT_TYPE.INPUT_TYPE_LEFT)
        {
            // This block tests the same right cell as the right check below, which adds RIGHT a
            // second time and so doubles its weight in the random pick.
            int[] startPos = new int[2] { mapPos[0], mapPos[1] };

            // 歩ける範囲内であるか
            if (map.IsAbleToWalk(startPos[0], startPos[1], startPos[0] + 1, startPos[1], character))
            {
                INPUT_INFO info = new INPUT_INFO();
                info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT;
                checkList.Add(info);
            }
        }

        // 斜め前方向 →←で前回「後斜め方向」でないか
        if (prevInput != InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_LEFT)
        {
            // Front-right tests the cell at x+1, y+1. With front as y+1 and right as x+1, the
            // diagonals combine both axes, e.g. from (4,7) front-right is (5,8) and back-left is
            // (3,6).
            int[] startPos = new int[2] { mapPos[0], mapPos[1] };

            // 歩ける範囲内であるか
            if (map.IsAbleToWalk(startPos[0], startPos[1], startPos[0] + 1, startPos[1] + 1, character))
            {
                INPUT_INFO info = new INPUT_INFO();
                info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT;
                checkList.Add(info);
            }
        }

        // 後方向 →←で前回「前方向」でないか
        if (prevInput != InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT)
        {
            // Offered unless the last move was FRONT; together with the front check, this keeps
            // the owner from stepping straight back onto the cell a completed FRONT move came
            // from.
            int[] startPos = new int[2] { mapPos[0], mapPos[1] };

            // 歩ける範囲内であるか
            if (map.IsAbleToWalk(startPos[0], startPos[1], startPos[0], startPos[1] - 1, character))
            {
                INPUT_INFO info = new INPUT_INFO();
                info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK;
                checkList.Add(info);
            }
        }

        // 斜め後方向 →←で前回「前斜め方向」でないか
        if (prevInput != InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_LEFT)
        {
            int[] startPos = new int[2] { mapPos[0], mapPos[1] };

            // 歩ける範囲内であるか
            if (map.IsAbleToWalk(startPos[0], startPos[1], startPos[0] + 1, startPos[1] - 1, character))
            {
                INPUT_INFO info = new INPUT_INFO();
                info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_RIGHT;
                checkList.Add(info);
            }
        }

        // 右方向 →←で前回「左方向」でないか
        if (prevInput != InputDefines.INPUT_TYPE.INPUT_TYPE_LEFT)
        {
            int[] startPos = new int[2] { mapPos[0], mapPos[1] };

            // 歩ける範囲内であるか
            if (map.IsAbleToWalk(startPos[0], startPos[1], startPos[0] + 1, startPos[1], character))
            {
                INPUT_INFO info = new INPUT_INFO();
                info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT;
                checkList.Add(info);
            }
        }

        // 前斜め方向 →←で前回「後斜め方向」でないか
        if (prevInput != InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_RIGHT)
        {
            // Back-left is gated on FRONT_RIGHT, its opposite diagonal, matching the front-right
            // check that is gated on BACK_LEFT.
            int[] startPos = new int[2] { mapPos[0], mapPos[1] };

            // 歩ける範囲内であるか
            if (map.IsAbleToWalk(startPos[0], startPos[1], startPos[0] - 1, startPos[1] - 1, character))
            {
                INPUT_INFO info = new INPUT_INFO();
                info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_LEFT;
                checkList.Add(info);
            }
        }

        // 左方向 →←で前回「右方向」でないか
        if (prevInput != InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT)
        {
            int[] startPos = new int[2] { mapPos[0], mapPos[1] };

            // 歩ける範囲内であるか
            if (map.IsAbleToWalk(startPos[0], startPos[1], startPos[0] - 1, startPos[1], character))
            {
                INPUT_INFO info = new INPUT_INFO();
                info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_LEFT;
                checkList.Add(info);
            }
        }

        // 後斜め方向 →←で前回「前斜め方向」でないか
        if (prevInput != InputDefines.INPUT_TYPE.INPUT_TYPE_BACK_RIGHT)
        {
            int[] startPos = new int[2] { mapPos[0], mapPos[1] };

            // 歩ける範囲内であるか
            if (map.IsAbleToWalk(startPos[0], startPos[1], startPos[0] - 1, startPos[1] + 1, character))
            {
                INPUT_INFO info = new INPUT_INFO();
                info.inputType = InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT_LEFT;
                checkList.Add(info);
            }
        }

        // 移動できる座標をランダムから選択
        InputDefines.INPUT_TYPE nextInput = InputDefines.INPUT_TYPE.INPUT_TYPE_IDLE;
        // With every neighbour blocked or excluded, the list is empty and the owner idles instead
        // of moving.
        if (checkList.Count > 0)
        {
            // For example, after a previous LEFT with only the front and back cells open, the list
            // is [FRONT, BACK] and the drawn index picks between them.
            nextInput = checkList[FSRandom.Range(0, checkList.Count)].inputType;
        }

        // IDLE is also stored as the previous input; since no check is gated on IDLE, the next
        // call considers all eight directions.
        owner.SetInputType(nextInput);

        // 前回の方向を記録
        owner.SetPrevChikinInput(nextInput);
    }
}
