/*
 * Drives a bomb egg thrown by a chicken owner. Initialize builds a bomb model with a fixed
 * texture, picks a random walkable tile as the goal and switches to MOVE. Update then runs the
 * shared move step until the state becomes GOAL. It waits for the bomb animator to finish its
 * "Move" clip, then spawns the bomb on the goal tile and makes the owner run away.
 */
using System;
using UnityEngine;
using ChrUtilities;
using CharacterDefine;
using VectorUtility;

public class ChickenMakeBombEggCtrl:ChickenMakeEggCtrl
{
    ///////////
    // メソッド
    //////////
    // コンストラクタ
    public ChickenMakeBombEggCtrl()
    {
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Initialize(CharacterCtrl owner, int handle, ChickenParam param)
    {
        m_owner = owner;
        m_handle = handle;
        // Unlike the base Initialize, no egg colour is rolled, so m_param stays unset; the bomb
        // model does not read it.
        m_chickenParam = param;
        
        // ボムのため、卵の色は固定
        m_eggModelCtrl = new ChickenMakeBombEggModelCtrl();
        if (m_eggModelCtrl != null)
        {
            m_eggModelCtrl.Initialize(owner,this);
        }

        // Must come after the model is created, because choosing the goal rotates the model.
        _CalcEggGoalPosition();

    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public override void Update()
    {

        var dungeonMapObjectManager = GameManager.GetInstance().GetDungeonMapObjectManager();

        switch (m_eggState)
        {
            case CharacterDefine.EGG_STATE.EGG_STATE_MOVE:
                _UpdateMove(ref m_eggState);
                break;

            
            case CharacterDefine.EGG_STATE.EGG_STATE_GOAL:


                // The flag keeps the bomb spawn and RunAway to a single time, even though GOAL is
                // visited every frame.
                if (!m_isGeneratedObject)
                {
                    if (m_eggModelCtrl.GetMakeEggAnimatorCtrl().IsFinish())
                    {
                        dungeonMapObjectManager.GenerateEggBomb(new int[] { m_goalPosition[0], m_goalPosition[1] }, m_chickenParam);
                        m_isGeneratedObject = true;

                        GetOwner().RunAway();
                    }
                    
                }
            break;
            default:
            break;
        }

        if (m_eggModelCtrl != null)
        {
            m_eggModelCtrl.Update();
        }
    }
    
    /// <summary>
    /// 卵のゴール座標を決める
    /// </summary>
    protected override void _CalcEggGoalPosition()
    {
        var dunMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        int[] selfPos = m_owner.GetMapPosition();

        // If the list is null or empty, no goal is set and the state is never switched to MOVE.
        var isAbleToMovePosList = dunMapCtrl.GetIsAbleToMovePosList();

        if (isAbleToMovePosList != null)
        {
            if (isAbleToMovePosList.Count > 0)
            {
                // ランダムでゴール地点決める
                int randomPos = FSRandom.Range(0, isAbleToMovePosList.Count);
                m_goalPosition = isAbleToMovePosList[randomPos];

                Vector3 fowerdVect = new Vector3(selfPos[0] - m_goalPosition[0], 0, selfPos[1] - m_goalPosition[1]);
                // Rotation is skipped when the goal is within one tile on both axes. For example,
                // owner (4,4) and goal (5,3) give offsets (-1,1), so m_isRotate is false; goal
                // (6,4) gives (-2,0), so it is true.
                if (Math.Abs(Mathf.RoundToInt(fowerdVect.x)) <= 1 && Math.Abs(Mathf.RoundToInt(fowerdVect.z)) <= 1)
                {
                    m_isRotate = false;
                }
                else
                {
                    m_isRotate = true;
                }

                // 子機の方向をゴール地点に向ける
                CHR_DIRECTION_TYPE chrDir = ChrUtilities.ChrUtility.ConvertToDirectionTypeFromPos(m_goalPosition[0], m_goalPosition[1], selfPos[0], selfPos[1]);
                Quaternion quat = ChrUtilities.ChrUtility.ConvertToQuaternion(chrDir);

                m_eggModelCtrl.SetQuaternion(quat);

                // 親機のマップ座標をワールド座標へ
                Vector3 onPosition = new Vector3(selfPos[0], 0, selfPos[1]);

                // These lines make selfPos equal to the goal tile, while onPosition keeps the
                // owner's tile.
                selfPos[0] += m_goalPosition[0] - selfPos[0];
                selfPos[1] += m_goalPosition[1] - selfPos[1];

                m_movePosition = new Vector3(selfPos[0], 0, selfPos[1]);

                // ゴールへのベクトルを求める
                m_toGoalVector = (m_movePosition - onPosition).SetY0W0();

                m_moveDirection = quat;
                m_currentDistance = Vector3.zero;

                //卵を飛ばすステートへ移行
                m_eggState = CharacterDefine.EGG_STATE.EGG_STATE_MOVE;
                // Owner and egg both face the reverse of the goal vector, away from the goal.
                m_owner.SetQuaternion(Quaternion.LookRotation(-m_toGoalVector));
                m_eggModelCtrl.SetQuaternion(Quaternion.LookRotation(-m_toGoalVector));
            }
        }
    }

    /// <summary>
    /// Forwards to the base check, which becomes true once the bomb has been spawned.
    /// </summary>
    public bool IsFinish()
    {
        return base.IsFinish();
    }
}
