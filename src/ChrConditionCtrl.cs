/*
 * Keeps the list of active condition nodes for one character and decides when conditions are
 * added, refreshed or dropped. RequestCondition overloads resolve a ConditionsParam by id or by
 * type and roll against a rate. They check lock flags and build a node through _GetConditionNode,
 * then spawn effects, sounds or AI changes for the type. Finally they either refresh the matching
 * active node's remaining turns or begin and add the new node. Update drops nodes whose remaining
 * turns reach 0 and ends a forced-target condition once that target is gone. Initialize must run
 * first, since it creates the list every other method reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChrConditionCtrl {
  

  //持ち主.
  private CharacterCtrl m_owner;

  //状態異常の一覧.
  private List<ConditionNode> m_condition;

  /// <summary>
  /// コンストラクタ.
  /// </summary>
  public ChrConditionCtrl() {
  }

  /// <summary>
  /// 初期化.
  /// </summary>
  public void Initialize( CharacterCtrl owner ) {
    m_owner = owner;
    m_condition = new List<ConditionNode>();
  }

  /// <summary>
  /// 更新
  /// </summary>
  public void Update() {

    // 強制ターゲットの状態異常の場合.
    if (IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FORCE_TARGET)) {
      // Only AI-driven owners have a force target to check. Under any other manipulator the
      // condition stays until its turns run out.
      ChrAiManipurator aiMani = m_owner.GetOperator().GetManipurator() as ChrAiManipurator;
      if(aiMani != null) {
        ChrAI chrAI = aiMani.GetChrAI();
        if (!chrAI.IsAliveForceTarget()) {
          RemoveCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FORCE_TARGET);
        }
      }
    }

    // Walks forward and steps i back after RemoveAt, so the element shifted into slot i is not
    // skipped. For example, remaining turns [0,0,3] leave only [3].
    for( int i = 0; i < m_condition.Count; i++ ) {
      if ( 0 == m_condition[i].GetRemainTurn() ) {
        m_condition.RemoveAt( i );
        i--;
      }
    }
  }

  /// <summary>
  /// Forwards to every non-null node in list order. Nodes are removed only in Update, not here.
  /// </summary>
  public void OnCondition() {
    foreach ( ConditionNode node in m_condition ) {
      if ( node != null ) {
        node.OnCondition();
      }
    }
  }

  /// <summary>
  /// When isAll is true every node is ended; otherwise only nodes whose recovery_flag is false.
  /// Nodes stay in the list here, and Update drops them once GetRemainTurn returns 0.
  /// </summary>
  public void CleanCondition( bool isAll = false ) {
    foreach( ConditionNode node in m_condition ) {
      if ( node != null ) {
        ConditionsParam param = node.GetConditionsParam();
        if ( isAll ) {
          node.EndCondition();
        } else {
          if( !param.recovery_flag ) {
            node.EndCondition();  
          }
        }  
      }
    }
  }


  /// <summary>
  /// 状態異常アイコンのファイル名を取得.
  /// </summary>
  /// <returns></returns>
  public string GetConditionIconFileName( ConditionDefine.CONDITION_TYPE type ) {
    // Takes the first master param of that type. It returns string.Empty when none matches.
    List<ConditionsParam> list = GameManager.GetInstance().GetParamManager().GetConditionsParamList(); 
    ConditionsParam param = list.Find( x => x.condition_type == (int)type );
    if( param == null ) {
      return string.Empty;
    } 

    return param.icon_file_name;
  }

  /// <summary>
  /// 状態異常を削除.
  /// </summary>
  /// <param name="id"></param>
  public void RemoveCondition( int id ) {
    // FindAll builds a separate list, so EndCondition is called on every node with that id while
    // m_condition itself is left unchanged.
    m_condition.FindAll( 
      delegate( ConditionNode c ) {
        return c.GetConditionsId() == id;
      } ).ForEach(delegate(ConditionNode c) {
        c.EndCondition();
      } );
  }

  /// <summary>
  /// 状態異常を削除.
  /// </summary>
  /// <param name="type"></param>
  public void RemoveCondition( ConditionDefine.CONDITION_TYPE type ) {
    // Same as the id overload but matches by type, so nodes of every param id sharing that type
    // are ended.
    m_condition.FindAll( 
      delegate( ConditionNode c ) {
        return c.GetConditionsType() == type;
      } ).ForEach(delegate(ConditionNode c) {
        c.EndCondition();
      } );
  }

  /// <summary>
  /// 状態異常を取得する.
  /// </summary>
  /// <param name="type"></param>
  /// <returns></returns>
  private ConditionNode _GetConditionNode( ConditionDefine.CONDITION_TYPE type ) {
    // INVALID, both attack-invalid types and SILENT get the base ConditionNode, and
    // ATTACK_POWER_UP_1 and _2 share one class. Types not listed log an error and leave node null.
    ConditionNode node = null;
    switch ( type ) {
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_INVALID:
      node = new ConditionNode();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_POISON:
      node = new ConditionNode_Poison();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEADLY_POISON:
      node = new ConditionNode_DeadlyPoison();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_STUN:
      node = new ConditionNode_Stun();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_STUN:
      node = new ConditionNode_BigStun();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP:
      node = new ConditionNode_Sleep();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_RAY_DOWN:
      node = new ConditionNode_RayDown();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_RAY_DOWN:
      node = new ConditionNode_BigRayDown();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_ATTACK_POWER_UP_1:
      node = new ConditionNode_AttackPowerUp();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_ATTACK_POWER_UP_2:
      node = new ConditionNode_AttackPowerUp();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_ATTACK_POWER_UP:
      node = new ConditionNode_BigAttackPowerUp();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_ATTACK_POWER_DOWN:
      node = new ConditionNode_AttackPowerDown();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_ATTACK_POWER_DOWN:
      node = new ConditionNode_BigAttackPowerDown();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEF_POWER_UP:
      node = new ConditionNode_DefPowerUp();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_DEF_POWER_UP:
      node = new ConditionNode_BigDefPowerUp();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEF_POWER_DOWN:
      node = new ConditionNode_DefPowerDown();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_DEF_POWER_DOWN:
      node = new ConditionNode_BigDefPowerDown();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN:
      node = new ConditionNode_Chicken();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SWIMWEAR:
      node = new ConditionNode_Swimwear();
      break;
    
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER:
      node = new ConditionNode_Berserker();
      break;
    
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM:
      node = new ConditionNode_Charm();
      break;
      
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BLINDNESS:
      node = new ConditionNode_Blindness();
      break;
      
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_PROVOCATION:
      node = new ConditionNode_Provocation();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FORCE_TARGET:
      node = new ConditionNode_ForceTarget();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GOD_OF_DEATH:
      node = new ConditionNode_GodOfDeath();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GUST:
      node = new ConditionNode_Gust();
      break;
      
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEF_MAGIC_DOWN:
      node = new ConditionNode_MagicDefPowerDown();
      break;
      
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_DEF_MAGIC_UP:
      node = new ConditionNode_BigMagicDefPowerUp();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_HIT_UP:
      node = new ConditionNode_HitUp();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SPA:
      node = new ConditionNode_CompleAvoid();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_PHYSICAL_ATTACK_INVAILD:
      node = new ConditionNode();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_MAGIC_ATTACK_INVAILD:
      node = new ConditionNode();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SILENT:
      node = new ConditionNode();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FREEZE:
      node = new ConditionNode_Freeze();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_IMMOBILITY:
      node = new ConditionNode_Immobility();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_HUKURAMI:
      node = new ConditionNode_Hukurami();
      break;

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_KUBOMI:
      node = new ConditionNode_Kubomi();
      break;

    default:
      DebugLog.LogError( "Nodeがない？" + type );
      break;
    }

    return node;
  }

  /// <summary>
  /// 状態異常を要求する.
  /// </summary>
  /// <returns></returns>
  public bool RequestCondition( int conditionId ) {
    // Certain chance (rate 100), no trigger character (-1), and the event is raised.
    return RequestCondition( conditionId, 100, -1, true );
  }

  public bool RequestCondition( ConditionDefine.CONDITION_TYPE type, bool isEvent = true ) {
    ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
    // The type overloads take the first param whose condition_type matches and forward its id.
    // With no match they return false before any roll.
    ConditionsParam param = paramMgr.GetConditionsParamList().Find( (ConditionsParam p) => {return p.condition_type == (int)type;} );

    if ( param != null ) {
      return RequestCondition( param.id, 100, -1, isEvent );
    }
    return false;
  }

  /// <summary>
  /// 状態異常を要求する.
  /// </summary>
  /// <returns></returns>
  public bool RequestCondition( int conditionId, int rate ) {
    return RequestCondition( conditionId, rate, -1, true );
  }

  public bool RequestCondition( ConditionDefine.CONDITION_TYPE type, int rate, bool isEvent = true ) {
    ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
    ConditionsParam param = paramMgr.GetConditionsParamList().Find( (ConditionsParam p) => {return p.condition_type == (int)type;} );

    if ( param != null ) {
      return RequestCondition( param.id, rate, -1, isEvent );
    }
    return false;
  }

  public bool RequestCondition( ConditionDefine.CONDITION_TYPE type, int rate, int triggerChrHandle, bool isEvent = true ) {
    ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
    ConditionsParam param = paramMgr.GetConditionsParamList().Find( (ConditionsParam p) => {return p.condition_type == (int)type;} );

    if ( param != null ) {
      return RequestCondition( param.id, rate, triggerChrHandle, isEvent );
    }
    return false;
  }

  /// <summary>
  /// 状態異常を要求する.
  /// </summary>
  /// <returns></returns>
  public bool RequestCondition( int conditionId, int rate, int triggerChrHandle, bool isEvent = true ) {
    // Managers and action properties are fetched up front because the steps below use them on
    // different branches.
    CharacterManager chrMgr = GameManager.GetInstance().GetCharacterManager();

    ChrActionProperties actProp = m_owner.GetActionProperties();

    ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
    SfxManager sfxMgr = GameManager.GetInstance().GetSfxManager();
    SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();

    //パラメータの作成.
    ConditionsParam param = paramMgr.GetConditionsParam( conditionId );
    if ( param == null ) {
      return false;
    }

    {
      // The roll must be below rate. With rate 30 a roll of 29 passes and 30 fails; rate 0 or less
      // never passes.
      int random = FSRandom.Range( 0, 100 );
      if ( random >= rate ) {
        return false;
      }
    }

    // The owner's map cell is used only to place the invalid marker below.
    int[] pos = this.m_owner.GetMapPosition();

    // スタンは無効
    if ( actProp.IsRequestLcoked( CharacterDefine.LOCK_TYPE.LOCK_TYPE_STUN_CONDITIOND_DISSABLE ) &&
         ( param.condition_type == (int)ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_STUN ) ) {
      
      InvalidHudComponent.Generate(pos[0], pos[1]);
      return false;
    }

    // An owner already carrying the chicken flag rejects another chicken request without any
    // marker.
    if ( actProp.IsFlagSet( CharacterDefine.FLAG_TYPE.FLAG_TYPE_CHICKEN ) &&
         ( param.condition_type == (int)ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN ) ) {
      return false;
    }

    ConditionDefine.CONDITION_TYPE type = (ConditionDefine.CONDITION_TYPE)param.condition_type;
    // The node is created and initialized before it is known whether it will be kept. If the same
    // param id is already active, this node is dropped below without BeginCondition.
    ConditionNode node = _GetConditionNode( (ConditionDefine.CONDITION_TYPE)param.condition_type );
    node.Initialize( this.m_owner, param );
    node.SetTriggerHandle( triggerChrHandle );

    // These types cancel the owner's cant state before anything else, whether the condition turns
    // out new or only refreshed.
    switch ( type ) {
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN:
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BERSERKER:
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM:
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SILENT:
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_PROVOCATION:
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GUST:
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_STUN:
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_STUN:
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP:
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FREEZE: {

        this.m_owner.GetActionCtrl().GetStateCtrl().CancelCant();

      }
      break;
    }

    // Listed types spawn the shared effect and then jump into default. Every type therefore
    // reaches the type effects, the add or refresh step and the event below.
    switch ( type ) {
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM:            // チャーム
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_PROVOCATION:      // 挑発
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FORCE_TARGET:     // 強制ターゲット
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_GUST:             // 突風

    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_ATTACK_POWER_DOWN:     // 攻撃ダウン(大)
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_DEF_POWER_DOWN:        // 防御ダウン(大)
    
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEF_MAGIC_DOWN:        // 魔防ダウン
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_DEF_MAGIC_UP:        // 魔防アップ(大)
    
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_POISON:           // 毒
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FREEZE:           // 凍結.
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_IMMOBILITY:       // 金縛り.
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEADLY_POISON:    // 猛毒.
    case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SLEEP:            // 睡眠.
      {
        //エフェクト出現.
        SfxDefines.SFX_INIT_PARAM sfxParam = new SfxDefines.SFX_INIT_PARAM();
        sfxParam.sfxId = 36100;
        sfxParam.pos = this.m_owner.GetPosition();
        sfxMgr.GenerateSfx( sfxParam, null, null );
      }
      goto default;
    default:
      // Type-specific effects and sounds run only when the owner has a tactical effect controller;
      // the add or refresh step after this block does not depend on it.
      if ( this.m_owner.GetTacticalEffectCtrl() != null ) {

        switch ( type ) {
        case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_DEADLY_POISON:    // 猛毒.
        case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_POISON:            // 毒
          this.m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_CONDITION_POISON, false );
          // Both poison types play the same sound effect along with the poison tactical effect.
          soundMgr.GenerateSE( 122, 0.0f, false );
          break;

        case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_SWIMWEAR:
          this.m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_CONDITION_SWIM, false );
          break;

        case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHICKEN:
          this.m_owner.GetTacticalEffectCtrl().RequestTacticalEffect( GameDefines.TACTICAL_TYPE.TACTICAL_TYPE_CONDITION_CHIKIN, false );
          break;

        case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FORCE_TARGET:
            //AIを取得し、
            ChrAiManipurator aiMani = m_owner.GetOperator().GetManipurator() as ChrAiManipurator;
            if(aiMani != null) {

                //狙う相手を設定する.
                ChrAI chrAI = aiMani.GetChrAI();
                CharacterCtrl forceTarget = chrMgr.GetCharacter(triggerChrHandle);
                chrAI.SetForceTarget(forceTarget.GetTargetCtrl());
            }
            break;

        case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM:
          //エフェクト出現.
          SfxDefines.SFX_INIT_PARAM sfxParam = new SfxDefines.SFX_INIT_PARAM();
          sfxParam.sfxId = 38800;
          sfxParam.pos = this.m_owner.GetPosition();
          sfxMgr.GenerateSfx( sfxParam, null, null );
          break;

        case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_STUN:
        case ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BIG_STUN:
          //エフェクト出現.
          SfxDefines.SFX_INIT_PARAM sfxParam2 = new SfxDefines.SFX_INIT_PARAM();
          sfxParam2.sfxId = 39000;
          sfxParam2.pos = this.m_owner.GetPosition();
          sfxMgr.GenerateSfx( sfxParam2, null, null );
          break;
        }
      }

      //既に当該の状態異常にかかっているかどうかを見る.
      ConditionNode exist = m_condition.Find( ( ConditionNode c ) => { return c.GetConditionsParam().id == param.id;} );
      if ( exist != null ) {
        ConditionsParam conParam = exist.GetConditionsParam();
        if ( conParam.id == param.id ) {
          exist.SetRemainTurn( param.remain_turn );
        }
      } else {
        // BeginCondition runs before the node joins the list, once for each newly added node.
        node.BeginCondition();

        m_condition.Add( node );
      }


      // With isEvent false the condition still applies but onOccurredCondition listeners are not
      // told. A refresh raises the event just like a new node.
      if ( isEvent ) {
        ActionUtility.Calls( EventManager.GetInstance().onOccurredCondition, m_owner, param );
      }


      // Reached for both a new node and a refresh; the false results come only from the earlier
      // lookup, roll and lock checks.
      return true;
    }
  }

  /// <summary>
  /// 状態異常がかかっているかどうか.
  /// </summary>
  /// <param name="id"></param>
  /// <returns></returns>
  public bool IsCondition( int id ) {
    // Matches one exact param id, whereas the type overload matches any param of that type.
    return m_condition.Exists(delegate(ConditionNode c) {
      return c.GetConditionsParam().id == id;
    } );
  }

  public bool IsCondition( ConditionDefine.CONDITION_TYPE type ) {
    return m_condition.Exists(delegate(ConditionNode c) {
      return c.GetConditionsParam().condition_type == (int)type;
    } );
  }

  /// <summary>
  /// Scans every node rather than stopping early. It returns true when at least one non-null node
  /// has recovery_flag false, and false for an empty list.
  /// </summary>
  public bool IsBadCondition() {

    bool isBad = false;
    foreach ( ConditionNode node in m_condition ) {
      if ( node != null ) {
        ConditionsParam param = node.GetConditionsParam();
        if ( !param.recovery_flag ) {
          isBad = true;
        }
      }
    }

    return isBad;
  }

}
