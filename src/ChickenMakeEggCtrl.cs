/*
 * Runs one egg thrown by a chicken owner, from spawn to placement. Initialize rolls an egg colour
 * by weighted random and builds the model, which creates its animator. It then searches outward
 * from the owner for the nearest free, unreserved walkable tile and sets MOVE. In MOVE, Update
 * waits for the appear animation, nudges the egg half a tile, then slides it toward the goal until
 * the travelled distance reaches the goal vector and the state becomes GOAL. GOAL asks the dungeon
 * object manager to generate the egg once.
 */
using System;
using UnityEngine;
using ChrUtilities;
using CharacterDefine;
using VectorUtility;


public class ChickenMakeEggCtrl
{
    ///////////
    // 変数宣言
    //////////
    protected CharacterCtrl m_owner;                    // 親機character
    protected int m_handle;
    protected ChickenParam m_chickenParam;
    protected ChickenMakeEggModelCtrl m_eggModelCtrl;   // 卵のモデルコントローラ
    protected ChickenEggRateParam m_param;

    /// <summary>
    /// Goal tile as {x, y} map coordinates; null until _CalcEggGoalPosition sets it.
    /// </summary>
    protected int[] m_goalPosition;
    /// <summary>
    /// Offset from the owner's tile to the goal with Y cleared; its length is the distance the egg
    /// must travel.
    /// </summary>
    protected Vector3 m_toGoalVector;
    protected Vector3 m_movePosition;    

    /// <summary>
    /// In practice this accumulates the per-frame steps along the goal direction, and its magnitude
    /// is compared with m_toGoalVector to detect arrival.
    /// </summary>
    protected Vector3 m_currentDistance;    // 移動中の待機時間記録用
    protected Quaternion m_moveDirection;  // 移動時のクオータニオン方向。
                                            // 常に一定の方向を向いて移動するためのやつ。

    protected CharacterDefine.EGG_STATE m_eggState;     // 卵の状態
    protected bool m_isGeneratedObject;                 // 卵オブジェクトを生成済みか
    protected bool m_isRotate;                          // 回転させるか
    protected bool m_isApperingFinish;                  // 出現後の移動を開始済みか


    ///////////
    // メソッド
    //////////
    // コンストラクタ
    public ChickenMakeEggCtrl()
    {
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public virtual void Initialize(CharacterCtrl owner,int handle,ChickenParam param)
    {
        m_owner = owner;
        m_handle = handle;
        m_chickenParam = param;
        
        m_isApperingFinish = false;

        // The colour is chosen before the model is built, because the model reads it through
        // GetParam to pick its texture.
        m_param = _DecideEggColor();

        m_eggModelCtrl = new ChickenMakeEggModelCtrl();
        if(m_eggModelCtrl != null)
        {
            m_eggModelCtrl.Initialize(owner,this);
        }

        // Must follow model creation, because it rotates the egg model.
        _CalcEggGoalPosition();
        
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public virtual void Update()
    {

        var dungeonMapObjectManager = GameManager.GetInstance().GetDungeonMapObjectManager();
        
        switch(m_eggState)
        {
            case CharacterDefine.EGG_STATE.EGG_STATE_MOVE:
                // _UpdateMove may switch m_eggState to GOAL through the ref argument; the GOAL
                // branch then runs on the next Update.
                _UpdateMove(ref m_eggState);
            break;
            case CharacterDefine.EGG_STATE.EGG_STATE_GOAL:


                // The flag stops GOAL from generating a second egg on later frames.
                if (!m_isGeneratedObject)
                {
                    dungeonMapObjectManager.GenerateEgg(new int[]{ m_goalPosition[0], m_goalPosition[1] },m_param);
                    m_isGeneratedObject = true;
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
    /// 終了処理
    /// </summary>
    public void Destroy()
    {
        // Releases the model, which also destroys its animator, and clears the reference.
        m_eggModelCtrl.Destroy();
        m_eggModelCtrl = null;
    }

    //////////////// Getter関数 //////////////////
    /// <summary>
    /// オーナーとなっているキャラクターを取得
    /// </summary>
    /// <returns>オーナーキャラクターのインスタンス</returns>
    public CharacterCtrl GetOwner()
    {
        return m_owner;
    }
    /// 卵のモデルコントローラ取得
    public ChickenMakeEggModelCtrl GetEggModelCtrl()
    {
        return m_eggModelCtrl;
    }

    /// <summary>
    /// 卵のゴール座標を決める
    /// </summary>
    protected virtual void _CalcEggGoalPosition()
    {
        var dunMapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
        int[] selfPos = m_owner.GetMapPosition();

        // Ring radius in tiles. Ring n is the square border where |i| or |j| equals n, and ring 0
        // is the owner's own tile.
        int fareTileNum = 0;
        float targetLength = float.MaxValue;
        m_isRotate = true;
        while(true)
        {
            for (int i = -fareTileNum; i <= fareTileNum; i++)
            {
                for (int j = -fareTileNum; j <= fareTileNum; j++)
                {
                    // The three clauses together select cells where |i| == n or |j| == n, the
                    // border of the (2n+1) square; inner cells were already checked by earlier
                    // rings.
                    if(Mathf.Abs(i) == fareTileNum && Mathf.Abs(j) == fareTileNum ||
                            Mathf.Abs(i) == fareTileNum && Mathf.Abs(j) != fareTileNum ||
                            Mathf.Abs(i) != fareTileNum && Mathf.Abs(j) == fareTileNum
                    )
                    {
                        // 外周で0マスが一番自分に近いか
                        if (dunMapCtrl.IsAbleToMove(selfPos[0] + i, selfPos[1] + j, null, true, true))
                        {
                            // Within a ring the smallest offset length wins, and ties keep the
                            // first cell found because the comparison is strict. For example, ring
                            // 1 around (5,5) visits (4,4) before (4,5), and (4,5) at length 1
                            // replaces (4,4) at about 1.41.
                            if (new Vector2(i, j).magnitude < targetLength)
                            {
                                int goalX = selfPos[0] + i;
                                int goalY = selfPos[1] + j;

                                // すでに卵の予約が入っていないか
                                bool isAlreadyReserve = false;
                                // A tile that is already the goal of any controller in the owner's
                                // egg list is skipped.
                                foreach(var egg in m_owner.GetEggCtrlList())
                                {
                                    int[] chickenMakeEggCtrlPos = egg.GetGoalPosition();
                                    if (goalX == chickenMakeEggCtrlPos[0] && goalY == chickenMakeEggCtrlPos[1])
                                    {
                                        isAlreadyReserve = true;
                                    }
                                }

                                // すでに卵の予約が入っていなければ
                                if (!isAlreadyReserve)
                                {
                                    // ゴール決定
                                    m_goalPosition = new int[] { goalX, goalY };
                                    targetLength = new Vector2(i, j).magnitude;

                                    // Any goal in ring 0 or ring 1 clears m_isRotate.
                                    if (Mathf.Abs(i) <= 1 && Mathf.Abs(j) <= 1)
                                    {
                                        m_isRotate = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // 今の周のなかで一番近い場所を選んでいるので、見つけたらブレイク
            if (m_goalPosition != null)
            {
                break;
            }

            fareTileNum++;
            

            // 見つからなかったら自分の位置をゴールにする
            if (fareTileNum > dunMapCtrl.GetWidth() || fareTileNum > dunMapCtrl.GetHeight())
            {
                // When the radius passes the map's width or height with no free tile, the egg
                // falls back to the owner's own tile, and the goal vector becomes zero.
                DebugLog.LogError("卵の置き場がないです");
                m_goalPosition = new int[] { selfPos[0], selfPos[1] };

                break;
            }
        }

        if (m_goalPosition != null)
        {

            // 子機の方向をゴール地点に向ける
            CHR_DIRECTION_TYPE chrDir = ChrUtilities.ChrUtility.ConvertToDirectionTypeFromPos(m_goalPosition[0], m_goalPosition[1], selfPos[0], selfPos[1]);
            Quaternion quat = ChrUtilities.ChrUtility.ConvertToQuaternion(chrDir);

            m_eggModelCtrl.SetQuaternion(quat);

            // 親機のマップ座標をワールド座標へ
            Vector3 onPosition = new Vector3(selfPos[0], 0, selfPos[1]);

            // These lines turn selfPos into the goal tile while onPosition keeps the owner's tile,
            // so m_movePosition is the goal in map units.
            selfPos[0] += m_goalPosition[0] - selfPos[0];
            selfPos[1] += m_goalPosition[1] - selfPos[1];

            m_movePosition = new Vector3(selfPos[0], 0, selfPos[1]);

            // ゴールへのベクトルを求める
            m_toGoalVector = (m_movePosition- onPosition).SetY0W0();

            m_moveDirection = quat;
            // Each move starts from zero travelled distance; _UpdateMove later replaces this with
            // the half-tile appear nudge.
            m_currentDistance = Vector3.zero;

            //卵を飛ばすステートへ移行
            m_eggState = CharacterDefine.EGG_STATE.EGG_STATE_MOVE;
            // Owner and egg face opposite to the goal vector; _UpdateMove repeats this on every
            // move frame.
            m_owner.SetQuaternion(Quaternion.LookRotation(-m_toGoalVector));
            m_eggModelCtrl.SetQuaternion(Quaternion.LookRotation(-m_toGoalVector));

        }
    }
    /// <summary>
    /// 卵が移動中か
    /// </summary>
    /// <param name="moveState"></param>
    protected void _UpdateMove(ref CharacterDefine.EGG_STATE moveState)
    {
        // 出現アニメーションが終わっていたら
        if (!m_eggModelCtrl.GetMakeEggAnimatorCtrl().IsAppering())
        {
            Vector3 calcPos;
            
            // 卵が移動目標位置以上に移動しているならそれ以上移動しない
            if (m_currentDistance.magnitude >= m_toGoalVector.magnitude)
            {
                // On arrival the egg snaps exactly onto the goal, covering any overshoot from the
                // last step.
                calcPos = m_movePosition;
                moveState = CharacterDefine.EGG_STATE.EGG_STATE_GOAL;
            }
            else
            {
                // 卵の移動していい時間を超えてないなら飛ばす
                var moveVector = m_eggModelCtrl.GetPosition();

                // Speed is 2 units per second along the goal direction. For example, a one-tile
                // goal has 0.5 left after the nudge, which takes about 0.25 s, roughly 15 frames
                // at 60 fps.
                var multiNum = m_toGoalVector.normalized * 2.0f * Time.deltaTime; 

                m_currentDistance += multiNum;
                calcPos = moveVector + multiNum;
            }
            
            m_eggModelCtrl.SetPosition(calcPos);


            // This rotation is overwritten again at the end of the method by the
            // look-away-from-goal rotation.
            m_eggModelCtrl.SetQuaternion(m_moveDirection);
        }
        // 出現アニメーションの途中ならアニメーションが終わってから動かす
        else if(m_eggModelCtrl.GetMakeEggAnimatorCtrl().IsAppering())
        {
            // アニメーションクリップを経過したら1回のみ飛ばす
            if (!m_eggModelCtrl.GetMakeEggAnimatorCtrl().IsInClipLength() && !m_isApperingFinish)
            {

                // The half-tile jump is applied to the model and also stored as travelled
                // distance, so the remaining slide is the goal length minus 0.5.
                m_eggModelCtrl.GetMakeEggAnimatorCtrl().PlayAnime("Move");

                m_currentDistance = Vector3.zero + m_toGoalVector.normalized/2;
                m_eggModelCtrl.SetPosition(m_eggModelCtrl.GetPosition() + m_toGoalVector.normalized/2);
                
                m_isApperingFinish = true;
            }
        }

        m_owner.SetQuaternion(Quaternion.LookRotation(-m_toGoalVector));
        m_eggModelCtrl.SetQuaternion(Quaternion.LookRotation(-m_toGoalVector));
    }

    /// <summary>
    /// 卵の色を乱数によって決める
    /// </summary>
    ChickenEggRateParam _DecideEggColor()
    {

        // レートを読み込む
        var parameterManager = GameManager.GetInstance().GetParamManager();
        // Only entries whose group_id matches the owner's chicken group take part, and their rates
        // sum to the roll range.
        var paramList = parameterManager.GetChickenEggRateParamList();

        var chrCtrlActionProps = m_owner.GetActionProperties();
        var groupId = chrCtrlActionProps.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_GROUP_ID);

        int total = 0;
        var eggList = new System.Collections.Generic.List<ChickenEggRateParam>();

        // 全部足したレートを求める
        foreach (var param in paramList)
        {
            if (param.group_id == groupId)
            {
                eggList.Add(param);
                total += param.rate;
            }
        }

        // レートが低い順にソート
        eggList.Sort(
            (ChickenEggRateParam left, ChickenEggRateParam right) =>
            {
                return left.rate - right.rate;
            }
        );

        // The ascending sort followed by Reverse leaves the list with the highest rate first.
        eggList.Reverse();

        // レートから乱数
        int rand = FSRandom.Range(0, total);

        // Cumulative walk: with rates 60, 30, 10 (total 100), a roll of 70 passes 60, stops at 90
        // and picks the rate-30 entry. If the roll never falls below the running sum, the last
        // entry is kept; with no matching entries the result is null.
        int currentrate = 0;

        // 卵を決める
        ChickenEggRateParam result = null;
        foreach (var egg in eggList)
        {
            currentrate += egg.rate;

            result = egg;

            if (rand < currentrate)
            {
                break;
            }
        }

        return result;
    }




    /// <summary>
    /// 卵の生成を終えているか
    /// </summary>
    /// <returns>true:終了,false:終了していない</returns>
    public bool IsFinish()
    {
        return m_isGeneratedObject;
    }

    public int GetHandle()
    {
        return m_handle;
    }
    public int[] GetGoalPosition()
    {
        // Returns a copy, so callers cannot change the reserved goal.
        return new int[] 
        { 
            m_goalPosition[0], 
            m_goalPosition[1],
        };
    }
    public ChickenEggRateParam GetParam()
    {
        return m_param;
    }
}
