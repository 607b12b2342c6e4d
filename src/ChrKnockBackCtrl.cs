/*
 * Runs a character's knockback as a small state machine. RequestknockBack checks that the push can
 * happen and counts how many tiles away from the attacker can be crossed before a block. It then
 * moves the owner's map position at once and puts the body model under a new temporary parent.
 * Update slides that parent toward the planned spot over about 0.2 seconds, triggering gimmick
 * objects on the way, then restores the model. When a non-boss push is stopped by another
 * character, the two are stored so that ProcessChainKnockBack can push the blocker one tile.
 * Initialize must run first, since every method reads the owner it sets.
 */
using UnityEngine;
using System.Collections.Generic;
using VectorUtility;

public class ChrKnockBackCtrl 
{
  private CharacterCtrl m_owner = null;
  
  /// <summary>
  /// Displacement from the start point to the planned end point, set by RequestknockBack;
  /// _UpdateMove divides it by 0.2 to get its per-second step.
  /// </summary>
  private Vector3 m_knockBackLength = Vector3.zero;
  private Vector3 m_knockBackPlanPosition = Vector3.zero; //ノックバックすべき位置です
  /// <summary>
  /// Despite the name, this is the distance already covered in the current slide; it starts at zero
  /// and is compared with m_knockBackLength's magnitude to end the slide.
  /// </summary>
  private Vector3 m_knockBackVelocity = Vector3.zero;
  /// <summary>
  /// Rotation forced onto the parent on every slide frame; it is also handed to chained pushes and
  /// compared against in _CheckAndEffectObject.
  /// </summary>
  private Quaternion m_knockBackDirection = Quaternion.identity;
  /// <summary>
  /// Created for each knockback so the slide moves this object instead of the model; it is
  /// destroyed when the slide finishes.
  /// </summary>
  private GameObject m_parent;
  /// <summary>
  /// Character behind the latest request, set before the feasibility check; it is used for the
  /// gimmick direction test and passed on to the chain event.
  /// </summary>
  private CharacterCtrl m_triggerChr;
  /// <summary>
  /// NONE is idle, WAIT means the slide is running, and FINISH lasts one Update call before turning
  /// back into NONE.
  /// </summary>
  private CharacterDefine.CHR_KNOCK_BACK_STATE m_knockBackState = CharacterDefine.CHR_KNOCK_BACK_STATE.CHR_KNOCK_BACK_STATE_NONE;
  
  /// <summary>
  /// Blocking character found by a non-boss feasibility check, and the character that was being
  /// pushed into it. Only IsAbleToKnockBack sets these, and ProcessChainKnockBack uses and clears
  /// them.
  /// </summary>
  private CharacterCtrl m_extrudedChara;
  private CharacterCtrl m_extruder;

  public ChrKnockBackCtrl() 
  {
  }
  

  //******************************************* public ************
  public virtual void Initialize(CharacterCtrl chrCtrl)
  {
    m_owner = chrCtrl;
  }

  /// <summary>
  /// Advances at most one step per call. WAIT lasts until _UpdateMove reports FINISH, and FINISH
  /// becomes NONE on the next call. New knockbacks are refused until then, because the check
  /// requires NONE.
  /// </summary>
  public virtual void Update()
  {
    //ステートマシンを動かします
    CharacterDefine.CHR_KNOCK_BACK_STATE nextState = m_knockBackState;
    switch(m_knockBackState)
    {
    //-----------------------
    //待機
    case CharacterDefine.CHR_KNOCK_BACK_STATE.CHR_KNOCK_BACK_STATE_NONE:
      break;
    //-----------------------
    //準備開始
    case CharacterDefine.CHR_KNOCK_BACK_STATE.CHR_KNOCK_BACK_STATE_WAIT:
      _UpdateMove(ref nextState);
      break;
    //-----------------------
    //完了待ち
    case CharacterDefine.CHR_KNOCK_BACK_STATE.CHR_KNOCK_BACK_STATE_FINISH:
      nextState = CharacterDefine.CHR_KNOCK_BACK_STATE.CHR_KNOCK_BACK_STATE_NONE;
      break;
    }

    m_knockBackState = nextState;
  }

  /// <summary>
  /// True only during the slide; the one-call FINISH step already counts as not acting.
  /// </summary>
  public bool IsKnockBackAction()
  {
    return m_knockBackState == CharacterDefine.CHR_KNOCK_BACK_STATE.CHR_KNOCK_BACK_STATE_WAIT;
  }

  //ノックバックできるか判定
  public bool IsAbleToKnockBack(int handle, int knockBackValue, Quaternion quat, bool isCheckChr = true)
  {
    // Checks the owner; RequestknockBack uses this form with isCheckChr left true.
    return IsAbleToKnockBack(m_owner, handle, knockBackValue, quat, isCheckChr);
  }
  /// <summary>
  /// Returns true when at least one tile of push is possible, and on success also spawns the push
  /// effect, so calling it has a visible side effect. A false result may still leave a blocker
  /// stored for the chain push.
  /// </summary>
  public bool IsAbleToKnockBack(CharacterCtrl pushed, int handle, int knockBackValue, Quaternion quat, bool isCheckChr = true)
  {
    //ノックバック行動を許可しない（エネミー）
    EnemyParam param = pushed.GetEnemyParam();
    if (param != null && param.is_disallow_knockback)
    {
        return false;
    }
    //--------------------------

    CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
    ChrStatus chrStatus = pushed.GetStatus();
    ChrConditionCtrl chrConditionCtrl = pushed.GetActionCtrl().GetConditionCtrl();

    CharacterCtrl targetCtrl = chrManager.GetCharacterByHandle(handle);
    DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

    //----------
    //ノックバックアクションが入っていたら弾く
    if (m_knockBackState != CharacterDefine.CHR_KNOCK_BACK_STATE.CHR_KNOCK_BACK_STATE_NONE)
    {
      return false;
    }

    //----------
    //指向性光線を浴びているなら弾く
    if (chrConditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_RAY_DOWN) ||
        chrConditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_RAY_DOWN))
    {
      return false;
    }
    //----------
    //HPが0なら弾く
    if (chrStatus.GetHpValue() <= 0)
    {
      return false;
    }

    //---------
    //攻撃したキャラがいないケースはありえない
    if (targetCtrl == null)
    {
      DebugLog.LogError("キャラ以外からのノックバック？");
      return false;
    }
    // Map positions are two-element arrays of x and z tile indices.
    int[] position = pushed.GetMapPosition();

    //--------------
    //キャラクターの手前は元の位置を元に計算
    int[] EnemyPos = targetCtrl.GetMapPosition();
    int ope_x = 0;
    int ope_z = 0;
    // The push steps by the sign of the tile difference on each axis. With pushed at (5,3) and
    // attacker at (4,3), ope is (1,0), so the steps tested are (5,3)->(6,3), then (6,3)->(7,3),
    // and so on. An axis with equal coordinates gets step 0, so an attacker on a diagonal
    // neighbour pushes diagonally.
    if (position[0] > EnemyPos[0])
    {
      ope_x = 1;
    }
    else if (position[0] < EnemyPos[0])
    {
      ope_x = -1;
    }
    if (position[1] > EnemyPos[1])
    {
      ope_z = 1;
    }
    else if (position[1] < EnemyPos[1])
    {
      ope_z = -1;
    }

    //NGのインデックスを調べる
    int update_pos_cnt = 0;
    if (pushed.IsBoss())
    {
      // Bosses occupy 2x2 tiles. The inner j/k loops check the walls on the path of each of the
      // four occupied tiles, starting from sourePos; the 2x2 destination is checked from the
      // anchor tile only, as IsAbleToMove covers a boss's 2x2 area.
      for (int i = 0; i < knockBackValue; ++i)
      {
          bool isSuccess = true;
          // All four tiles are tested even after a failure; any single failure ends the count at
          // this step.
          for (int j = 0; j < 2; ++j)
          {
              for (int k = 0; k < 2; ++k)
              {
                  int[] sourePos = new int[2];
                  sourePos[0] = position[0] + j;
                  sourePos[1] = position[1] + k;

                  int tmp_x = sourePos[0] + (ope_x * i);
                  int tmp_z = sourePos[1] + (ope_z * i);

                  int tmpNext_x = sourePos[0] + (ope_x * i + ope_x);
                  int tmpNext_z = sourePos[1] + (ope_z * i + ope_z);

                  if (!mapCtrl.IsAbleToWalk(tmp_x, tmp_z, tmpNext_x, tmpNext_z, 
                          (j != 0 || k != 0), false, isCheckChr, pushed, true, false))
                  {
                      isSuccess = false;
                  }
              }
          }

          if (isSuccess)
          {
              ++update_pos_cnt;
          }
          else
          {
              break;
          }
      }
    }
    else
    {
      for (int i = 0; i < knockBackValue; ++i)
      {
        int tmp_x = position[0] + (ope_x * i);
        int tmp_z = position[1] + (ope_z * i);
        int tmpNext_x = position[0] + (ope_x * i + ope_x);
        int tmpNext_z = position[1] + (ope_z * i + ope_z);

        //通れなかった場合その手前の座標をセット
        if (mapCtrl.IsAbleToWalk(tmp_x, tmp_z, 
            tmpNext_x, tmpNext_z, 
            false, false, isCheckChr, pushed, true, false))
        {
          ++update_pos_cnt;
        }
        else
        {
          // A blocked step remembers any character standing on the next tile for the chain push;
          // when there is none, the stored fields are left as they were.
          CharacterCtrl obstacle = chrManager.GetCharacterByPosition(tmpNext_x, tmpNext_z);
          if (obstacle != null)
          {
            m_extrudedChara = obstacle;
            m_extruder = pushed;
          }

          break;
        }
      }
    }

    // A count of zero means no push. This includes a knockBackValue of 0 or less, where the loops
    // never run.
    if (update_pos_cnt < 1)
    {
      return false;
    }

    //--------------------
    //ノックバックのエフェクトを呼び出し
    SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
    SfxDefines.SFX_INIT_PARAM sfxInitProp = new SfxDefines.SFX_INIT_PARAM();
    sfxInitProp.sfxId = 6800; // 音以外は破壊パックのエフェクト流用
    // Places the effect half a tile back toward the attacker; with ope (1,0) it sits 0.5 along -x
    // from the pushed character.
    sfxInitProp.pos = pushed.GetPosition() + Vector3.right * (ope_x * -0.5f) + Vector3.forward * (ope_z * -0.5f);
    sfxManager.GenerateSfx(sfxInitProp);

    return true;
  }

  //ノックバック
  public bool RequestknockBack(int handle, int knockBackValue, Quaternion quat, bool isExtruding = true)
  {    
    CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
    CharacterCtrl targetCtrl = chrManager.GetCharacterByHandle(handle);
    DungeonMapCtrl mapCtrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

    //-------------
    //契機となったキャラクターを指定（連鎖ノックバック用）
    m_triggerChr = targetCtrl;


    //------------------
    //ノックバック可能か判定
    if (!IsAbleToKnockBack(handle, knockBackValue, quat))
    {
      ProcessChainKnockBack();
      return false;
    }

    //--------------------
    //パラメータのセット
    int[] position = m_owner.GetMapPosition();

    //座標のセット
    
    float adjust = m_owner.IsBoss() ? 0.5f : 0f;

    //キャラクターのノックバック先を
    //移動先を求めるために、準備
    int[] EnemyPos = targetCtrl.GetMapPosition();
    int ope_x = 0;
    int ope_z = 0;
    if (position[0] > EnemyPos[0])
    {
      ope_x = 1;
    }
    else if (position[0] < EnemyPos[0])
    {
      ope_x = -1;
    }
    if (position[1] > EnemyPos[1])
    {
      ope_z = 1;
    }
    else if (position[1] < EnemyPos[1])
    {
      ope_z = -1;
    }

    // Recomputes the count with the same walk checks as IsAbleToKnockBack, with character checks
    // on, so the owner moves exactly as far as those checks allow.
    int update_pos_cnt = 0;
    if (m_owner.IsBoss())
    {
        //NGのインデックスを調べる
        for (int i = 0; i < knockBackValue; ++i)
        {
            bool isSuccess = true;
            for (int j = 0; j < 2; ++j )
            {
                for (int k = 0; k < 2; ++k)
                {
                    int[] sourePos = new int[2];
                    sourePos[0] = position[0] + j;
                    sourePos[1] = position[1] + k;

                    if (!mapCtrl.IsAbleToWalk(sourePos[0] + (ope_x * i), sourePos[1] + (ope_z * i),
                        sourePos[0] + (ope_x * i + ope_x), sourePos[1] + (ope_z * i + ope_z),
                        (j != 0 || k != 0), false, true, m_owner, true, false))
                    {
                        isSuccess = false;
                    }
                }
            }

            if (isSuccess)
            {
                ++update_pos_cnt;
            }
            else
            {
                break;
            }
        }
    }
    else
    {
        //NGのインデックスを調べる
        for (int i = 0; i < knockBackValue; ++i)
        {
            if (mapCtrl.IsAbleToWalk(position[0] + (ope_x * i), position[1] + (ope_z * i), 
                position[0] + (ope_x * i + ope_x), position[1] + (ope_z * i + ope_z), 
                false, false, true, m_owner, true, false))
            {
                ++update_pos_cnt;
            }
            else
            {
                break;
            }
        }
    }

    // Start point on the ground plane, taken before position is advanced below.
    Vector3 moveStatPos = new Vector3(position[0] + adjust, 0.0f, position[1] + adjust);

    // Example: a non-boss at (5,3) with ope (1,0) and a count of 2 lands on tile (7,3). That gives
    // a planned position of (7,0,3) and a length of (2,0,0).
    position[0] += ope_x * update_pos_cnt;
    position[1] += ope_z * update_pos_cnt;
    m_owner.SetMapPosition(position);

    //ノックバック後の座標
    m_knockBackPlanPosition = new Vector3(position[0] + adjust,
        0.0f, 
        position[1] + adjust);

    //ノックバックすべき方向
    m_knockBackLength = (m_knockBackPlanPosition - moveStatPos).SetY0W0();

    //進行方向
    m_knockBackDirection = quat;

    //速度
    m_knockBackVelocity = Vector3.zero;


    //行動をキャンセルして待機アニメに設定
    m_owner.GetActionCtrl().GetStateCtrl().CancelCant();
    m_owner.GetModelCtrl().GetChrAnimator().PlayAnime("Idle");
    m_owner.GetModelCtrl().GetChrAnimator().SetTrigger("Damage");

    //ステータスをアクティブに
    m_knockBackState = CharacterDefine.CHR_KNOCK_BACK_STATE.CHR_KNOCK_BACK_STATE_WAIT;

    //ノックバックキャンセルしたい策
    GameObject model = m_owner.GetModelCtrl().GetBody();

    // The new parent copies the model's local transform, and the model is then reset under it. The
    // slide therefore moves only the parent, and _UpdateMove copies the parent's transform back
    // before destroying it.
    m_parent = new GameObject();

    m_parent.transform.localPosition = model.transform.localPosition;
    m_parent.transform.localRotation = model.transform.localRotation;
    m_parent.transform.localScale = model.transform.localScale;

    model.transform.SetParent(m_parent.transform);
    GameObjectExtensions.ResetTransform(model);

    //-----------------
    //エフェクト等の生成

    SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
    SfxDefines.SFX_INIT_PARAM sfxInitProp = new SfxDefines.SFX_INIT_PARAM();
    sfxInitProp.sfxId = 11600;
    sfxInitProp.pos = m_owner.GetPosition() - Vector3.up * 0.5f;
    sfxManager.GenerateSfx(sfxInitProp);

    SfxDefines.SFX_INIT_PARAM sfxInitProp2 = new SfxDefines.SFX_INIT_PARAM();
    sfxInitProp2.sfxId = 38900;
    sfxInitProp2.pos = m_owner.GetPosition();
    sfxManager.GenerateSfx(sfxInitProp2);


    return true;
  }

  
  //******************************************* private ************
  //進行方向を取得
  private List<Vector3> GetMovementPosList(Vector3 startPos, Vector3 destPos)
  {
    //-------------
    //進行方向を求める
    Vector3 delta = (destPos - startPos);
    int ope_x = 0;
    int ope_z = 0;
    if (delta.x > 0.0f)
    {
      ope_x = 1;
    }
    else if (delta.x < 0.0f)
    {
      ope_x = -1;
    }
    if (delta.z > 0.0f)
    {
      ope_z = 1;
    }
    else if (delta.z < 0.0f)
    {
      ope_z = -1;
    }

    //-------------
    //移動パスを求める
    int Length = Mathf.RoundToInt(Vector3.Distance (startPos, destPos)) + 1;
    List<Vector3> posList = new List<Vector3>();
    Vector3 nowPos = startPos;
    for (int i = 0; i < Length; ++i)
    {
      Vector3 pos = nowPos + new Vector3(ope_x, 0.0f, ope_z);
      nowPos = pos;
      posList.Add(pos);
      
      if (pos == destPos) break;
    }

    return posList;
  }

  /// <summary>
  /// Triggers gimmick objects on the rounded tile of pos. It fires only when the knockback
  /// direction's yaw equals the look from that tile toward the trigger character; the yaws are
  /// compared with Unity's quaternion equality tolerance.
  /// </summary>
  private void _CheckAndEffectObject(Vector3 pos)
  {
    //------------------
    //通過地点に回転体がある場合は作動
    Vector3 open = pos;
    int map_pos_x = Mathf.RoundToInt(open.x);
    int map_pos_z = Mathf.RoundToInt(open.z);

    Vector3 addVec = new Vector3(map_pos_x, 0.0f, map_pos_z);
    // Needs m_triggerChr to be set; RequestknockBack does this before any slide can start.
    Quaternion newQuat = Quaternion.LookRotation (m_triggerChr.GetPosition () - addVec);

    if (Quaternion.Euler(0.0f, m_knockBackDirection.eulerAngles.y, 0.0f) == Quaternion.Euler(0.0f, newQuat.eulerAngles.y, 0.0f))
    {
      DungeonMapObjectManager objectManager = DungeonMapObjectManager.GetInstance();
      List<DungeonMapObjectCtrl> obj_list = objectManager.GetObjectListByPosition(map_pos_x, map_pos_z);
      foreach (var obj in obj_list)
      {
        if (obj.IsRequestDestroy())
        {
          continue;
        }

        switch (obj.GetObjectId())
        {
        //------------------------
        //回転体
        case 100:
        //------------------------
        //移動ギミック:切り替え
        case 200:
        //------------------------
        //移動ギミック:感圧式
        case 300:
          obj.ObjectEffect(m_owner, null, false);
          break;
        }
      }
    }
  }
  //移動
  private void _UpdateMove(ref CharacterDefine.CHR_KNOCK_BACK_STATE knockBackState)
  {
    
    //まずはモデルを親オブジェクトから落として動かないようにし
    //親のOBJを動かして移動を表現する
    Vector3 nowPos = m_parent.transform.localPosition;
   
    //不定期移動する時用
    Vector3 vellocity = (m_knockBackLength / 0.2f) * Time.deltaTime;

    //一定の速度で移動するなら
    m_knockBackVelocity += vellocity;
    Vector3 goalPos = nowPos + vellocity;


    //------
    //移動先に何かギミックのオブジェクトがある場合は作動
    _CheckAndEffectObject(nowPos);

    //------
    //どこまで移動したか
    if (m_knockBackVelocity.magnitude >= m_knockBackLength.magnitude)
    {
      GameObject model = m_owner.GetModelCtrl().GetBody();

      //------
      //玉突きノックバック判定も行う
      ProcessChainKnockBack();

      //--------
      //追尾しているモデルがまだ移動中の可能性
      FSiTween ao = model.GetComponentInChildren<FSiTween>();
      // While an FSiTween is still found under the model, the state stays WAIT and this branch is
      // tried again next frame.
      if( ao == null )
      {
        //GoalPosにSetPosition:移動先セット(確定)
        goalPos = m_knockBackPlanPosition;

        //--------
        //完了
        knockBackState = CharacterDefine.CHR_KNOCK_BACK_STATE.CHR_KNOCK_BACK_STATE_FINISH;

        //--------
        //キャラクターのモデルを親オブジェクトから落とす、元の位置にセット、
        //--------
        model.transform.SetParent(null);
        model.transform.localPosition = m_parent.transform.localPosition;
        model.transform.localRotation = m_parent.transform.localRotation;
        model.transform.localScale = m_parent.transform.localScale;

        NGUITools.Destroy(m_parent);

        //元の位置にモデル座標をセット
        m_owner.SetPosition(m_owner.GetRegularPosition());


        // Records a move as the previous action, then runs OnPanelEffect after landing.
        m_owner.GetActionCtrl().GetStateCtrl().SetPrevAction(CharacterDefine.CHR_ACTION_TYPE.CHR_ACTION_TYPE_MOVE);
        //--------
        //ノックバック後のパネルエフェクト作動を走らせます

        m_owner.GetActionCtrl().OnPanelEffect();
      }
    }else{
      //移動する位置　＋　向きの強制上書き
      m_parent.transform.localPosition = goalPos;
      m_parent.transform.localRotation = m_knockBackDirection;
    }
  }

  /// <summary>
  /// Does nothing unless both chain fields are set. Otherwise it queues a pushing event and asks
  /// the blocker's own controller for a one-tile push from the pusher in the stored direction. That
  /// nested request can record and start a further chain, and these fields are cleared only after
  /// it returns.
  /// </summary>
  private void ProcessChainKnockBack()
  {
    if (m_extrudedChara != null && m_extruder != null)
    {
      //連鎖ノックバックのイベントを登録
      var eventNode = new EventNode_CharaPushing();
      eventNode.SetCollidedChara(m_extrudedChara);
      eventNode.SetChrHandle(m_extruder.GetChrHandle());
      eventNode.SetTriggerChr(m_triggerChr);
      eventNode.PushFactor(EventNode_CharaPushing.PUSH_FACTOR.ATTACK);

      BattleStateManager battleManager = BattleStateManager.GetInstance();
      battleManager.AddEvent(eventNode);

      //一つ先のキャラをノックバック
      m_extrudedChara.GetActionCtrl().GetKnockBackCtrl().RequestknockBack(m_extruder.GetChrHandle(), 1, m_knockBackDirection);

      //------------
      //もう使い終わったからクリアしておく
      m_extrudedChara = null;
      m_extruder = null;
    }
  }
}
