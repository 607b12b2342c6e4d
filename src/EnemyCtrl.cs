/*
 * Drives one enemy character on top of CharacterCtrl. Initialize stores the init parameters,
 * builds an EnemyModelCtrl for the body, runs the base setup, then applies up to two passive
 * skills and starts the egg list. Most stat and skill getters look up the enemy's EnemyParam again
 * on each call by the stored id. Position and rotation are read from, and written through, the
 * model. Update ticks the model, any run-away controller and the eggs, clears the eggs once they
 * have all finished, then runs the base update. The chicken condition swaps in a fixed animation
 * set and a single attack skill, and eggs, grilling and running away build on that state.
 */
using UnityEngine;
using System.Collections.Generic;

using DungeonMapDefine;

public class EnemyCtrl : CharacterCtrl 
{
  /// <summary>
  /// Kept for the whole life of the enemy. chrId is the key for every EnemyParam lookup, and
  /// animId, playerType, heroType and chrOperator are read back by the getters below.
  /// </summary>
  private CharacterDefine.CHR_INIT_PARAM m_initInfo; 
  private EnemyModelCtrl m_enemyModelCtrl;
  /// <summary>
  /// Eggs laid by this enemy. The list is created in Initialize, so Update and the egg methods rely
  /// on Initialize having run.
  /// </summary>
  private List<ChickenMakeEggCtrl> m_eggCtrlList;
  /// <summary>
  /// Handle for the next egg. It starts at 0 and only grows, so handles are not reused after
  /// DestroyAllEgg clears the list: if eggs 0 and 1 are laid and cleared, the next egg gets 2.
  /// </summary>
  private int m_eggCtrlHandle;
  /// <summary>
  /// Null until RunAway is called; IsRunAway reports only whether this is set.
  /// </summary>
  private EnemyRunAwayCtrl m_runAwayCtrl;

  //---------------------------------------------------------
  // @brief 初期化
  // @param 
  //---------------------------------------------------------
  public override void Initialize( CharacterDefine.CHR_INIT_PARAM initParam )
  {
    ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

    // Must be stored before the model is built, because EnemyModelCtrl.Initialize calls back into
    // GetEnemyParam and GetEnemyId, and both read chrId from here.
    m_initInfo = initParam;

    m_enemyModelCtrl = new EnemyModelCtrl();

    if( m_enemyModelCtrl != null )
    {
      // While it builds, the model creates its effect at this enemy's position. GetPosition
      // already goes through m_enemyModelCtrl, so the field has to be assigned before this call.
      m_enemyModelCtrl.Initialize( this,initParam.position,initParam.rotation,initParam.scale );
    }

    // The base setup runs after the model exists and before the passive skills, so the effect and
    // action controllers used below are read only after it.
    base.Initialize( initParam );

    // パッシブスキル
    EnemyParam eParam = this.GetEnemyParam();
    ChrSpEffectCtrl spEffectCtrl = this.GetSpEffectCtrl();

    if( spEffectCtrl != null )
    {
      // Each of the two passive slots is used only when its id is above 0. The id is looked up as
      // a PassiveSkillParam and its speffect_id is applied; a missing row is skipped.
      if( eParam.passive_skill_1 > 0 )
      {
        PassiveSkillParam param = parameterManager.GetPassiveSkillParam(eParam.passive_skill_1);
        
        if( param != null )
        {
          spEffectCtrl.GenerateSpEffect( param.speffect_id,null );
        }
      }

      if( eParam.passive_skill_2 > 0 )
      {
        PassiveSkillParam param = parameterManager.GetPassiveSkillParam(eParam.passive_skill_2);
        
        if( param != null )
        {
          spEffectCtrl.GenerateSpEffect( param.speffect_id,null );
        }
      }
    }

    // The egg list is made last. Update iterates it, so Update must not run before Initialize.
    m_eggCtrlList = new List<ChickenMakeEggCtrl>();

    this.GetActionCtrl().OnPanelEffect();
  } // Initialize()

  //---------------------------------------------------------
  // @brief 更新
  // @param 
  //---------------------------------------------------------
  public override void Update()
  {
    // Order per frame: the model and its animator first, then the run-away rise and fade, then
    // each egg, then the egg cleanup, and the base update last.
    if( m_enemyModelCtrl != null )
    {
      m_enemyModelCtrl.Update();
    }


    if(m_runAwayCtrl!=null)
    {
      m_runAwayCtrl.Update();
    }

    foreach( var egg in m_eggCtrlList )
    {
      if( egg != null )
      {
        egg.Update();
      }
    }

    // IsFinishAllEgg is true for an empty list, so this also runs when there are no eggs and just
    // clears the empty list.
    if( this.IsFinishAllEgg() == true )
    {
      this.DestroyAllEgg();
    }

    base.Update();
  } // Update()

  //---------------------------------------------------------
  // @brief 名前の取得
  // @param 
  //---------------------------------------------------------
  public override string GetName()
  {
    EnemyParam eParam = this.GetEnemyParam();
    return( eParam.name );
  } // GetName()

  //---------------------------------------------------------
  // @brief デフレクションの取得
  // @param 
  //---------------------------------------------------------
  public override float GetDeflection()
  {
    EnemyParam eParam = this.GetEnemyParam();
    // Stored as a percentage and scaled to a fraction, so a deflection of 25 returns 0.25.
    return( eParam.deflection*0.01f );
  } // GetDeflection()

  //---------------------------------------------------------
  // @brief カルマ率の取得
  // @param 
  //---------------------------------------------------------
  float _GetKarmaRate() 
  {
    return( 1.0f );
  } // _GetKarmaRate()

  //---------------------------------------------------------
  // @brief ヒットポイントの取得
  // @param 
  //---------------------------------------------------------
  public override int GetMaxHp() 
  {
    EnemyParam eParam = this.GetEnemyParam();
    // The stored value is converted to float and floored, so a whole number such as 120 comes back
    // unchanged.
    int hp = Mathf.FloorToInt((float)(eParam.hp));
    
    return( hp );
  } // GetMaxHp()

  //---------------------------------------------------------
  // @brief モデルIDの取得
  // @param 
  //---------------------------------------------------------
  public override int GetModelId() 
  {
    EnemyParam eParam = this.GetEnemyParam();
    // model_id is kept as a string, and int.Parse throws a FormatException if it is not a plain
    // integer.
    return( int.Parse(eParam.model_id) );
  } // GetModelId()

  //---------------------------------------------------------
  // @brief 命中の取得
  // @param 
  //---------------------------------------------------------
  public override int GetHit() 
  {
    EnemyParam eParam = this.GetEnemyParam();
    int hit = Mathf.FloorToInt((float)(eParam.hit));
    
    return( hit );
  } // GetHit()

  //---------------------------------------------------------
  // @brief クリティカルの取得
  // @param 
  //---------------------------------------------------------
  public override int GetCritical() 
  {
    EnemyParam eParam = this.GetEnemyParam();
    // critical_rate is floored with no cast first, so a rate of 12.7 would return 12.
    int critical = Mathf.FloorToInt(eParam.critical_rate);
    
    return( critical );
  } // GetCritical()

  //---------------------------------------------------------
  // @brief 回避の取得
  // @param 
  //---------------------------------------------------------
  public override int GetAvoid() 
  {
    EnemyParam eParam = this.GetEnemyParam();
    int avoid = Mathf.FloorToInt((float)(eParam.avoid));
    
    return( avoid );
  } // GetAvoid()

  //---------------------------------------------------------
  // @brief 物理力の取得
  // @param 
  //---------------------------------------------------------
  public override int GetPhisicalPower() 
  {
    EnemyParam eParam = this.GetEnemyParam();
    int power = Mathf.FloorToInt((float)(eParam.physical_power));
    
    return( power );
  } // GetPhisicalPower()

  //---------------------------------------------------------
  // @brief 魔法魔力の取得
  // @param 
  //---------------------------------------------------------
  public override int GetMagicPower() 
  {
    EnemyParam eParam = this.GetEnemyParam();
    int power = Mathf.FloorToInt((float)(eParam.magical_power));
    
    return( power );
  } // GetMagicPower()

  //---------------------------------------------------------
  // @brief 物理防御の取得
  // @param 
  //---------------------------------------------------------
  public override int GetPhisicalDefense() 
  {
    EnemyParam eParam = this.GetEnemyParam();
    int deffence = Mathf.FloorToInt((float)(eParam.physical_deffence));
    
    return( deffence );
  } // GetPhisicalDefense()

  //---------------------------------------------------------
  // @brief 魔法防御の取得
  // @param 
  //---------------------------------------------------------
  public override int GetMagicDefense() 
  {
    EnemyParam eParam = this.GetEnemyParam();
    int deffence = Mathf.FloorToInt((float)(eParam.magical_deffence));
    
    return( deffence );
  } // GetMagicDefense()

  //---------------------------------------------------------
  // @brief エネミーパラメーターの取得
  // @param 
  //---------------------------------------------------------
  public override EnemyParam GetEnemyParam()
  {
    ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

    // Looked up fresh on each call rather than cached, so every stat getter does one lookup per
    // call by chrId.
    return( parameterManager.GetEnemyParam(m_initInfo.chrId) );
  } // GetEnemyParam()

  //---------------------------------------------------------
  // @brief 敵IDの取得
  // @param 
  //---------------------------------------------------------
  public override int GetEnemyId()
  {
    return( m_initInfo.chrId );
  } // GetEnemyId()

  //---------------------------------------------------------
  // @brief モデルコントローラーの取得
  // @param 
  //---------------------------------------------------------
  public override ChrModelCtrl GetModelCtrl()
  {
    return( m_enemyModelCtrl );
  } // GetModelCtrl()

  //---------------------------------------------------------
  // @brief アニメパラメーターの取得
  // @param 
  //---------------------------------------------------------
  public override ChrAnimParam GetAnimParam() 
  {
    ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

    CharacterActionCtrl ctrl = this.GetActionCtrl();

    if( ctrl != null )
    {
      ChrConditionCtrl conditionCtrl = ctrl.GetConditionCtrl();

      // While the chicken condition is on, the fixed animation parameter 201 replaces the enemy's
      // own animId; otherwise animId from the init info is used.
      if( conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN) == true )
      { // 状態変化で置き換えている
        return( parameterManager.GetChrAnimParam(201) );
      }
    }

    return( parameterManager.GetChrAnimParam(m_initInfo.animId) );
  } // GetAnimParam()

  //---------------------------------------------------------
  // @brief プレイヤータイプの取得
  // @param 
  //---------------------------------------------------------
  public override CharacterDefine.PLAYER_TYPE GetPlayerType()
  {
    // An override other than NONE takes priority over the type given at init. GetOriginPlayerType
    // always returns the init type.
    if( this.GetOverridePlayerType() != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE )
    {
      return( this.GetOverridePlayerType() );
    }

    return( m_initInfo.playerType );
  } // GetPlayerType()

  //---------------------------------------------------------
  // @brief プレイヤータイプの取得
  // @param 
  //---------------------------------------------------------
  public override CharacterDefine.PLAYER_TYPE GetOriginPlayerType()
  {
    return( m_initInfo.playerType );
  } // GetOriginPlayerType()

  //---------------------------------------------------------
  // @brief ヒーロータイプの取得
  // @param 
  //---------------------------------------------------------
  public override CharacterDefine.HERO_TYPE GetHeroType()
  {
    return( m_initInfo.heroType );
  } // GetHeroType()

  //---------------------------------------------------------
  // @brief ポジションの取得
  // @param 
  //---------------------------------------------------------
  public override Vector3 GetPosition()
  {
    // Read from the model body, so the result is Vector3.zero if the body was never created or has
    // been destroyed.
    return( m_enemyModelCtrl.GetPosition() );
  } // GetPosition()


  public override void SetPosition( Vector3 pos )
  {
    // The model moves first, then the base class gets the same position.
    m_enemyModelCtrl.SetPosition(pos);

    base.SetPosition( pos );
  }


  //---------------------------------------------------------
  // @brief クォータニオンの取得
  // @param 
  //---------------------------------------------------------
  public override Quaternion GetQuaternion()
  {
    // Returns identity when the body is missing, the same fallback GetPosition uses.
    return( m_enemyModelCtrl.GetQuaternion() );
  } // GetQuaternion()

  public override void SetQuaternion( Quaternion quat )
  {
    m_enemyModelCtrl.SetQuaternion(quat);

    base.SetQuaternion( quat );
  }

  //---------------------------------------------------------
  // @brief アクション情報の取得
  // @param 
  //---------------------------------------------------------
  public override ActionSkillParam GetSkillParam( CharacterDefine.SKILL_TYPE type )
  {
    ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

    ActionSkillParam aParam = null;

    CharacterActionCtrl ctrl = this.GetActionCtrl();

    if( ctrl != null )
    {
      ChrConditionCtrl conditionCtrl = ctrl.GetConditionCtrl();

      // As a chicken, only SKILL_1 is defined, as action skill 11001. Every other skill type
      // returns null and the enemy's own skill ids are ignored.
      if( conditionCtrl.IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN) == true )
      { // 状態変化で置き換えている
        switch( type )
        {
          case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1:
            {
              // チキン：こうげき
              return( parameterManager.GetActionSkillParam(11001) );
            }
        } 

        return( null );
      }
    }

    EnemyParam eParam = this.GetEnemyParam();

    // Slots 1 to 4 map to action_skill_id_1 to 4, and NORMAL_ATTACK maps to action_skill_id_5. An
    // id of 0 or less, or any other type, gives null.
    switch( type )
    {
      case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1:
        {
          aParam = ( eParam.action_skill_id_1 > 0 ? parameterManager.GetActionSkillParam(eParam.action_skill_id_1) : null );
        }
        break;

      case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_2:
        {
          aParam = ( eParam.action_skill_id_2 > 0 ? parameterManager.GetActionSkillParam(eParam.action_skill_id_2) : null );
        }
        break;

      case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_3:
        {
          aParam = ( eParam.action_skill_id_3 > 0 ? parameterManager.GetActionSkillParam(eParam.action_skill_id_3) : null );
        }
        break;

      case CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_4:
        {
          aParam = ( eParam.action_skill_id_4 > 0 ? parameterManager.GetActionSkillParam(eParam.action_skill_id_4) : null );
        }
        break;
        
      case CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK:
        {
          aParam = ( eParam.action_skill_id_5 > 0 ? parameterManager.GetActionSkillParam(eParam.action_skill_id_5) : null );
        }
        break;
    }

    return( aParam );
  } // GetSkillParam()

  //---------------------------------------------------------
  // @brief パーソナリティIDの取得
  // @param 
  //---------------------------------------------------------
  public override int GetPersonalityId() 
  {
    EnemyParam eParam = this.GetEnemyParam();

    return( eParam.ai_id );
  } // GetPersonalityId()

  //---------------------------------------------------------
  // @brief チキンモードに変更
  // @param 
  //---------------------------------------------------------
  public override void ToggleChicken( bool isChangeChicken )
  {
    // Skinned meshes are hidden when turning into a chicken and shown again when turning back.
    // This happens before the base toggle, and the animator's common overrides are reloaded after
    // it.
    m_enemyModelCtrl.SetVisibleOnlySkin( !isChangeChicken );
    base.ToggleChicken(isChangeChicken);

    this.GetModelCtrl().GetChrAnimator().ReloadCommonOverrideAnimation();
  } // ToggleChicken()
  
  //---------------------------------------------------------
  // @brief 卵を産む
  // @param 
  //---------------------------------------------------------
  public override void MakeEgg( CharacterDefine.EGG_TYPE type, ChickenParam param ) 
  {
    // チキンSE再生
    SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
    // The sound plays even for an egg type that creates no controller.
    soundManager.GenerateSE(109, 0.0f, false );
    
    ChickenMakeEggCtrl eggCtrl = null;
    
    // 卵作成
    switch( type )
    {
      case CharacterDefine.EGG_TYPE.EGG_TYPE_NORMAL:
        {
          eggCtrl = new ChickenMakeEggCtrl();
        }
        break;
        
      case CharacterDefine.EGG_TYPE.EGG_TYPE_BOMB:
        {
          eggCtrl = new ChickenMakeBombEggCtrl();
        }
        break;
    }
    
    // Only NORMAL and BOMB produce a controller, so any other type adds nothing and does not use
    // up a handle. The handle is passed in before it is incremented, so the first egg gets 0.
    if( eggCtrl != null )
    {
      eggCtrl.Initialize(this,m_eggCtrlHandle,param);
      m_eggCtrlHandle++;
      
      m_eggCtrlList.Add(eggCtrl);
    }
  } // MakeEgg()

  //---------------------------------------------------------
  // @brief 卵コントローラーのリストを取得
  // @param 
  //---------------------------------------------------------
  public override List<ChickenMakeEggCtrl> GetEggCtrlList()
  {
    return( m_eggCtrlList );
  } // GetEggCtrlList()
  
  //---------------------------------------------------------
  // @brief 卵コントローラーの取得
  // @param 
  //---------------------------------------------------------
  public override ChickenMakeEggCtrl GetEggCtrl( int handle )
  {
    // A linear search that returns the first egg with a matching handle. It returns null when none
    // matches, including after DestroyAllEgg.
    foreach( var ctrl in m_eggCtrlList )
    {
      if( ctrl.GetHandle() == handle )
      {
        return( ctrl );
      }
    }
    
    return( null );
  } // GetEggCtrl()

  //---------------------------------------------------------
  // @brief 卵が終了しているか?
  // @param 
  //---------------------------------------------------------
  public override bool IsFinishAllEgg()
  {
    // Null entries are ignored and an empty list counts as finished. For example, egg A finished
    // and egg B not finished gives false, so Update keeps both.
    bool isFinish = true;
    
    for( int ii = 0; ii < m_eggCtrlList.Count; ++ii )
    {
      ChickenMakeEggCtrl ctrl = m_eggCtrlList[ii];
      
      if( ctrl != null )
      {
        isFinish = isFinish && ctrl.IsFinish();
      }
    }

    return( isFinish );
  } // IsFinishAllEgg()
  
  //---------------------------------------------------------
  // @brief 卵を全て破棄
  // @param 
  //---------------------------------------------------------
  public override void DestroyAllEgg()
  {
    // Each egg is destroyed before the list is cleared. The handle counter is left as it is.
    foreach( var ctrl in m_eggCtrlList )
    { // 削除処理
      ctrl.Destroy();
    }
    m_eggCtrlList.Clear();
  } // DestroyAllEgg()

  //---------------------------------------------------------
  // @brief 焼かれる
  // @param 
  //---------------------------------------------------------
  public override void GrillChicken( int chrHandle )
  {
    BattleStateManager bStateManager = GameManager.GetInstance().GetBattleStateManager();
    CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();    

    ChrActionProperties properties = this.GetActionProperties();

    // Only the first grill has an effect: the burnt texture, the GRILLED flag and the counter
    // event are set up once, and later calls do nothing.
    if( properties.IsFlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_GRILLED) == false )
    { // 初回
      // モデルを焦がす
      m_enemyModelCtrl.ChangeBodyTexture("ChrModel/Enemy/Textures/c3000800_burnt");

      // フラグを立てる
      properties.FlagSet(CharacterDefine.FLAG_TYPE.FLAG_TYPE_GRILLED,true);

      CharacterCtrl attackOwner = chrManager.GetCharacterByHandle(chrHandle);

      if( attackOwner == null )
      {
        attackOwner = this;
      }

      // 爆発イベント
      EventNode_ChikinCounter eventNode = new EventNode_ChikinCounter();
      // The event is queued on the battle state manager with this enemy's handle, the bomb egg
      // type and chrHandle exactly as passed in.
      eventNode.SetChrHandle(this.GetChrHandle());
      eventNode.SetEggType(CharacterDefine.EGG_TYPE.EGG_TYPE_BOMB);
      eventNode.SetAttackChrHandle(chrHandle);
      
      bStateManager.AddEvent(eventNode);
    }
  } // GrillChicken()

  /// <summary>
  /// 逃げ出し開始
  /// </summary>
  public override void RunAway()
  {
    // Each call replaces any current run-away controller. Its Initialize starts the Dead animation
    // and sets the RUN_AWAY flag.
    m_runAwayCtrl = new EnemyRunAwayCtrl();
    if( m_runAwayCtrl != null )
    {
      m_runAwayCtrl.Initialize(this);
    }
  } // RunAway()

  /// <summary>
  /// 逃げ出し中
  /// </summary>
  public override bool IsRunAway()
  {
    // True from the first RunAway call on; nothing in this class sets the field back to null.
    if( m_runAwayCtrl != null )
    {
      return( true );
    }
    return( false );
  } // IsRunAway()

  public override int GetChickenExitTurn() 
  {
    ChrActionProperties properties = this.GetActionProperties();
    // Read from a value slot in the action properties, not from EnemyParam.
    return ( properties.GetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_CHICKEN_EXIT_TURN) );
  }

  //---------------------------------------------------------
  // @brief 戻る
  // @param 
  //---------------------------------------------------------
  public override void ReturnOperator()
  {
    // 戻る
    ChangeOperator( m_initInfo.chrOperator );
  } // ReturnOperator()

  public override List<Vector2> GetColliderPositionList()
  {
    // The base positions are extended with this enemy's own map cell, using map x and y as the
    // Vector2 x and y. For example, a map position [3,5] adds (3,5).
    List<Vector2> posList = base.GetColliderPositionList();

    int[] mPostion = this.GetMapPosition();
    Vector2 pos = new Vector2(mPostion[0],mPostion[1]);
    posList.Add(pos);

    return( posList );
  }

  public override int GetHeight()
  {
    // Height comes straight from EnemyParam, with one lookup per call.
    return( this.GetEnemyParam().height );
  }
} // class EnemyCtrl
