/*
 * Moves a character one tile per walk action. SetupMove reads the action type, picks the target
 * position and facing, handles light walls, updates the map position at once and enters WAIT.
 * Update then advances the world position over about 0.2 seconds, and FINISH clears the Walk
 * animation flag before returning to NONE. Under the LIGHT_WALL_DISSABLE lock, when light walls
 * block the way, a coroutine also moves the character along a sine arc toward the same target
 * while the state machine runs.
 */
using UnityEngine;
using System.Collections;

//
// キャラクターの移動処理のクラス
//
public class ChrMovementCtrl
{
    CharacterCtrl m_owner;

    //移動状態
    CharacterDefine.CHR_MOVE_STATE m_moveState = CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_NONE;

    //スタート座標
    Vector3 m_actionPrevPosition = Vector3.zero;

    //移動すべき位置
    Vector3 m_movePlanPosition = Vector3.zero;

    //移動しなきゃいけない方向
    Vector3 m_moveLength = Vector3.zero;

    //移動の速度格納
    Vector3 m_moveVelocity = Vector3.zero;

    //移動完了後のキャラクターの向き
    Quaternion m_movePlanQuaternion = Quaternion.identity;


    /// <summary>
    /// True only while the jump coroutine runs; read through IsJump.
    /// </summary>
    bool m_isJump;

    //*************************************************************** publicchr

    public ChrMovementCtrl()
    {

    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public virtual void Initialize(CharacterCtrl owner)
    {
        m_owner = owner;
        m_isJump = false;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public virtual void Update()
    {
        //ステイトマシンを動かします
        CharacterDefine.CHR_MOVE_STATE nextState = m_moveState;
        switch (m_moveState)
        {
            //-----------------------
            //待機
            case CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_NONE:
                break;
            //-----------------------
            //準備開始
            case CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_WAIT:
                _UpdateMove( ref nextState );
                break;
            //-----------------------
            //完了待ち
            case CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_FINISH:
                m_owner.GetModelCtrl().GetChrAnimator().SetBool(false, "Walk");
                nextState = CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_NONE;
                break;
        }

        m_moveState = nextState;
    }

    /// <summary>
    /// 指定した移動が終了したかを返します
    /// </summary>
    public bool IsMoveFinish()
    {
        return (
            m_moveState == CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_FINISH ||
            m_moveState == CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_NONE
            );
    }

    /// <summary>
    /// 移動を強制終了します
    /// </summary>
    public void EndMove()
    {
        // Drops straight to NONE and skips the FINISH step that clears the Walk animation flag;
        // the map position set during setup is kept.
        m_moveState = CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_NONE;

        m_moveVelocity = Vector3.zero;
    }

    public void SetupMove()
    {
        // The state becomes WAIT for any action type. For a type that is not a walk, the target
        // keeps the current x and z, so only a height difference is moved.
        _SetupMove(ref m_moveState);
    }

    //*************************************************************** private
    private void _SetupMove(ref CharacterDefine.CHR_MOVE_STATE moveState)
    {
        CharacterActionCtrl actionCtrl = m_owner.GetActionCtrl();
        ChrStateCtrl chrStateCtrl = actionCtrl.GetStateCtrl();

        DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

        ChrActionProperties prop = m_owner.GetActionProperties();
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();

        CharacterDefine.CHR_ACTION_TYPE actionType = chrStateCtrl.GetActionType();

        //スタート地点
        m_actionPrevPosition = m_owner.GetPosition();

        int[] position = m_owner.GetMapPosition();

        //終着地点を取得
        _CalcGetMovePlanPosition(actionType, out m_movePlanPosition, out m_movePlanQuaternion);

        // Height comes from the map at the truncated target tile; bosses always use 0.
        float height = mapCtrl.GetMapPostionHeight((int)m_movePlanPosition.x, (int)m_movePlanPosition.z);
        if (m_owner.IsBoss())
        {
            height = 0f;
        }

        m_movePlanPosition = new Vector3(m_movePlanPosition.x, height, m_movePlanPosition.z);

        //方向
        m_moveLength = (m_movePlanPosition - m_actionPrevPosition);

        // Casting truncates toward zero; these tile offsets bound the wall checks and are added to
        // the map position below.
        int move_z_length = (int)m_moveLength.z;
        int move_x_length = (int)m_moveLength.x;

        m_moveVelocity = Vector3.zero;

        // Under the LIGHT_WALL_BREAK lock, the light wall on the path from the current tile is
        // destroyed first.
        if (prop.IsRequestLcoked(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_BREAK))
        {
            mapCtrl.DestroyLightWallWalk(position[0], position[1],
                                               position[0] + move_x_length, position[1] + move_z_length);
        }

        // 進行方向にある光るだけの壁を渡れないなら飛び越える
        if (prop.IsRequestLcoked(CharacterDefine.LOCK_TYPE.LOCK_TYPE_LIGHT_WALL_DISSABLE) &&
            !mapCtrl.IsAbleToPassNoBlockedLightWall(position[0], position[1],
                                                    position[0] + move_x_length, position[1] + move_z_length))
        {
            coroutineManager.Coroutine(_UpdateTargetObjectAction());
        }
        else
        {
            // Sound 231 plays only on the non-jump path; the jump coroutine plays 229 instead.
            SoundManager.GetInstance().GenerateSE(231);
        }

        //ボスだった場合:ここから判定
        if (m_owner.IsBoss())
        {
            // A boss clears the paths of all four tiles of its 2x2 area, then the walls at its
            // start and target anchor tiles.
            for (int i = 0; i < 2; ++i)
            {
                for (int j = 0; j < 2; ++j)
                {
                    int[] sourePos = new int[2];
                    sourePos[0] = position[0] + i;
                    sourePos[1] = position[1] + j;

                    mapCtrl.DestroyLightWallWalk(sourePos[0], sourePos[1],
                                                               sourePos[0] + move_x_length, sourePos[1] + move_z_length);
                }
            }
            mapCtrl.DestroyLightWallPos(position[0], position[1], true);
            mapCtrl.DestroyLightWallPos(position[0] + move_x_length, position[1] + move_z_length, true);
        }

        // The map position is updated before any visual movement happens.
        position[0] += move_x_length;
        position[1] += move_z_length;
        m_owner.SetMapPosition(position);
        
        //終着座標と座る
        moveState = CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_WAIT;
        
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
        SfxDefines.SFX_INIT_PARAM sfxInitProp = new SfxDefines.SFX_INIT_PARAM();
        sfxInitProp.sfxId = 36500;
        sfxInitProp.pos = m_owner.GetPosition() - Vector3.up;
        sfxManager.GenerateSfx(sfxInitProp);
    }

    /// <summary>
    /// Over 0.4 seconds, moves linearly toward m_movePlanPosition while y is replaced by
    /// sin(rate·π)·1.5. For example, at time 0.2 the rate is 0.5 and y peaks at 1.5. Time advances
    /// after the rate is read, so the first frame uses rate 0. On exit the character is placed
    /// exactly on the target.
    /// </summary>
    IEnumerator _UpdateTargetObjectAction()
    {
        CharacterCtrl chrCtrl = m_owner;

        SoundManager.GetInstance().GenerateSE(229);

        float duration = 0.4f;
        Vector3 fromPos = m_owner.GetPosition();
        Vector3 toPos = m_movePlanPosition;
        Vector3 vector = toPos - fromPos;
        float time = 0f;
        Vector3 currentPos = fromPos;

        m_isJump = true;
        while (true)
        {
            Vector3 velocity = (vector / duration) * Time.deltaTime;
            currentPos += velocity;

            float rate = time / duration;
            currentPos.y = Mathf.Sin(rate * Mathf.PI) * 1.5f;

            time += Time.deltaTime;
            if (time > duration)
            {
                break;
            }

            chrCtrl.SetPosition(currentPos);
            yield return null;
        }

        Vector3 pos = m_movePlanPosition;

        m_isJump = false;
        chrCtrl.SetPosition(pos);
    }

    /// <summary>
    /// 移動
    /// </summary>
    private void _UpdateMove(ref CharacterDefine.CHR_MOVE_STATE moveState)
    {
        // At 60 fps a one-tile step adds 5 × 1/60 ≈ 0.083 per frame, so it reaches the target in
        // about 12 frames and then snaps to m_movePlanPosition.
        Vector3 nowPos = m_owner.GetPosition();
        
        //不定期移動する時用
        Vector3 vellocity = (m_moveLength / 0.2f) * Time.deltaTime;

        //一定の速度で移動するなら
        m_moveVelocity += vellocity;
        Vector3 goalPos = nowPos + vellocity;

        // A diagonal step has length √2 and takes the same time, because the per-frame step scales
        // with the length.
        if (m_moveVelocity.magnitude >= m_moveLength.magnitude)
        {
            goalPos = m_movePlanPosition;
            moveState = CharacterDefine.CHR_MOVE_STATE.CHR_MOVE_STATE_FINISH;
        }

        m_owner.SetPosition(goalPos);
        m_owner.SetQuaternion(m_movePlanQuaternion);
    }

    private void _CalcGetMovePlanPosition(
        CharacterDefine.CHR_ACTION_TYPE actionType, 
        out Vector3 rMovePlanPos, 
        out Quaternion rMovePlanQuat )
    {
        // Action types not listed keep the current position and rotation. Each walk adds one unit
        // per axis it uses, so a diagonal moves one tile on both axes and faces that diagonal.
        rMovePlanPos = m_owner.GetPosition();
        rMovePlanQuat = m_owner.GetQuaternion();

        switch (actionType)
        {
            case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_WALK:
                rMovePlanPos = rMovePlanPos + Vector3.forward;
                rMovePlanQuat = Quaternion.LookRotation(Vector3.forward);
                break;
            case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_WALK:
                rMovePlanPos = rMovePlanPos + Vector3.back;
                rMovePlanQuat = Quaternion.LookRotation(Vector3.back);
                break;
            case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_RIGHT_WALK:
                rMovePlanPos = rMovePlanPos + Vector3.right;
                rMovePlanQuat = Quaternion.LookRotation(Vector3.right);
                break;
            case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_LEFT_WALK:
                rMovePlanPos = rMovePlanPos + Vector3.left;
                rMovePlanQuat = Quaternion.LookRotation(Vector3.left);
                break;
            //-----------------
            //斜め
            case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_RIGHT_WALK:
                rMovePlanPos = rMovePlanPos + (Vector3.right + Vector3.forward);
                rMovePlanQuat = Quaternion.LookRotation(Vector3.right + Vector3.forward);
                break;
            case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_FRONT_LEFT_WALK:
                rMovePlanPos = rMovePlanPos + (Vector3.left + Vector3.forward);
                rMovePlanQuat = Quaternion.LookRotation(Vector3.left + Vector3.forward);
                break;
            case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_RIGHT_WALK:
                rMovePlanPos = rMovePlanPos + (Vector3.right + Vector3.back);
                rMovePlanQuat = Quaternion.LookRotation(Vector3.right + Vector3.back);
                break;
            case CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_BACK_LEFT_WALK:
                rMovePlanPos = rMovePlanPos + (Vector3.left + Vector3.back);
                rMovePlanQuat = Quaternion.LookRotation(Vector3.left + Vector3.back);
                break;
        }
    }

    public bool IsJump()
    {
        return m_isJump;
    }
}
