/*
 * Builds and runs an enemy's visible body from its parts rows. Initialize stores the owner and
 * scale, then _CreateEnemyModel sorts the parts by id and instantiates the first as the body at
 * the given pose with shader, texture, layer and scale. It then attaches the remaining parts,
 * either at a named joint or by rebinding them to the body's bones, caches the skinned meshes and
 * adds an effect for some enemies; only after that is the animator created. Position and rotation
 * go straight through the body's transform. The cached skinned meshes carry the chicken visibility
 * switch, the burnt texture and the alpha fade.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using EffectUtilitys;

public class EnemyModelCtrl : ChrModelCtrl
{
  private GameObject m_enemyModel;
  /// <summary>
  /// Set only after the body and its parts are built. The skin methods below expect it to be set.
  /// </summary>
  private SkinnedMeshRenderer[] m_enemyModelSkins;

  private CharacterCtrl m_owner;

  private ChrAnimatorCtrl m_animator;

  /// <summary>
  /// Starts true in Initialize and turns false only when the body prefab cannot be instantiated. An
  /// enemy with no parts rows still reports success.
  /// </summary>
  private bool m_isGenerateSuccess;
  
  private float m_scale;
  /// <summary>
  /// Guards the select pulse, so a second selection during the animation does not stack another
  /// scale change.
  /// </summary>
  private bool m_isSelectAnimating;
  
  /// <summary>
  /// Null for every enemy except those given an effect in _CreateEnemyEffect.
  /// </summary>
  private SfxCtrl m_sfxCtrl;

  //---------------------------------------------------------
  // @brief 初期化
  // @param 
  //---------------------------------------------------------
  public void Initialize( CharacterCtrl owner, Vector3 position, Quaternion quaternion, float scale )
  {
    // Set to true before creation, so only the failure branch in _CreateEnemyModel can clear it.
    m_isGenerateSuccess = true;
    
    // The owner and scale must be set before _CreateEnemyModel, which reads both.
    m_owner = owner;

    m_scale = scale;

    this._CreateEnemyModel(position,quaternion);

    // The animator is built after the body, with the same owner.
    m_animator = new ChrAnimatorCtrl();

    if( m_animator != null )
    {
      m_animator.Initialize( m_owner );
    }

    Initialize(owner);
  } // Initialize()

  //---------------------------------------------------------
  // @brief 更新
  // @param 
  //---------------------------------------------------------
  public override void Update()
  {
    if( m_animator != null )
    {
      m_animator.Update();
    }

    // The effect is moved to the owner's pose each frame. For an EnemyCtrl owner, that pose is
    // read back from this model's own body.
    if(m_sfxCtrl!=null)
    {
      m_sfxCtrl.SetPosition( m_owner.GetPosition() );
      m_sfxCtrl.SetRotation( m_owner.GetQuaternion() );
    }
    base.Update();
  } // Update()

  //---------------------------------------------------------
  // @brief 破棄
  // @param 
  //---------------------------------------------------------
  public override void Destroy()
  {
    // Once the body is destroyed and the field cleared, GetBody returns null and the position and
    // rotation getters fall back to zero and identity.
    base.Destroy();

    if( m_sfxCtrl != null )
    {
      m_sfxCtrl.RequestDestroy();
    }

    GameObject.Destroy(m_enemyModel);
    m_enemyModel = null;
  } // Destroy()

  //---------------------------------------------------------
  // @brief シェーダの差し替え
  // @param 
  //---------------------------------------------------------
  public override void ChangeShader( Shader shader )
  {
    // Renderer.materials returns this renderer's own material instances, so the shader change
    // stays on this model and covers every material slot.
    Renderer[] rArray = m_enemyModel.GetComponentsInChildren<Renderer>();
    
    foreach( var ren in rArray )
    {
      foreach( var mat in ren.materials )
      {
        mat.shader = shader;
      }
    }
  } // ChangeShader()

  //---------------------------------------------------------
  // @brief スキルで選択された
  // @param 
  //---------------------------------------------------------
  protected override void _OnSelectBySkill( CharacterCtrl chara, DungeonMapDefine.POINT_TARGET_TYPE pointTargetType )
  {
    base._OnSelectBySkill(chara, pointTargetType);

    // The base handler always runs. The pulse starts only when none is running, the selecting
    // character is this model's owner, and the target type is ATTACK.
    if( m_isSelectAnimating == true )
    {
      return;
    }
    
    if( chara.GetChrHandle() == m_owner.GetChrHandle() )
    { // 自分
      if( pointTargetType == DungeonMapDefine.POINT_TARGET_TYPE.POINT_TARGET_TYPE_ATTACK )
      { // 攻撃ターゲット
        CoroutineManager.ExecuteCoroutine( this.SkillSelectAnimation(),null );        
      }
    }
  } // _OnSelectBySkill()

  //---------------------------------------------------------
  // @brief キャラクター選択アニメーション
  //---------------------------------------------------------
  private IEnumerator SkillSelectAnimation()
  {
    m_isSelectAnimating = true;

    // Two phases of 0.07 s each: grow by up to 0.1, then shrink by up to 0.1 from whatever scale
    // the first phase reached. x is used for all three axes, so starting from 1.0 at val 0.5 the
    // scale is 1.05 on each axis.
    float duration = 0.07f;
    float increase = 0.1f;

    Transform tran = m_enemyModel.transform;
    
    Vector3 localScale = tran.localScale;
    IEnumerator cor = EffectUtility.SmoothTimer( (float val)=>
    {
      float newScale = localScale.x + val*increase;

      tran.localScale = new Vector3(newScale,newScale,newScale);
    },duration );
    
    // The timer enumerator is stepped by hand, one step per frame, so this coroutine ends only
    // after both timers finish.
    while( cor.MoveNext() == true )
    {
      yield return( null );
    }

    localScale = tran.localScale;
    cor = EffectUtility.SmoothTimer( (float val)=>
    {
      float newScale = localScale.x - val*increase;

      tran.localScale = new Vector3(newScale,newScale,newScale);
    },duration );
    while( cor.MoveNext() == true )
    {
      yield return( null );
    }

    m_isSelectAnimating = false;
  } // SkillSelectAnimation()

  //---------------------------------------------------------
  // @brief アニメーション
  // @param 
  //---------------------------------------------------------
  public override ChrAnimatorCtrl GetChrAnimator()
  {
    return( m_animator );
  } // GetChrAnimator()

  //---------------------------------------------------------
  // @brief 体FBXの取得
  // @param 
  //---------------------------------------------------------
  public override GameObject GetBody()
  {
    return( m_enemyModel );
  } // GetBody()

  //---------------------------------------------------------
  // @brief 表示のON/OFF
  // @param 
  //---------------------------------------------------------
  public override void SetVisible( bool visible )
  {
    // The flag is stored even when there is no body. The object and the effect are switched only
    // when the body exists.
    m_isVisible = visible;

    if( m_enemyModel != null )
    {
      m_enemyModel.SetActive(visible);


      if(m_sfxCtrl!=null)
      {
        m_sfxCtrl.SetVisible( visible );
      }
    }
  } // SetVisible()

  //---------------------------------------------------------
  // @brief カラーの設定
  // @param 
  //---------------------------------------------------------
  public override void SetColor( Color color )
  {
    if( m_enemyModel != null ) 
    {
      Renderer[] parent = m_enemyModel.GetComponentsInChildren<Renderer>();
      for( int i = 0; i < parent.Length; ++i )
      {
        // Renderer.material is the first material of each renderer, as its own instance, so only
        // that slot is tinted.
        parent[i].material.color = color;
      }
    }
  } // SetColor()

  //---------------------------------------------------------
  // @brief スキンのメッシュのみ表示に
  // @param 
  //---------------------------------------------------------
  public override void SetVisibleOnlySkin( bool visible )
  {
    // Only SkinnedMeshRenderer components are toggled; other renderers and the body object stay as
    // they are.
    for( int ii = 0; ii < m_enemyModelSkins.Length; ++ii )
    {
      if( m_enemyModelSkins[ii] != null )
      {
        SkinnedMeshRenderer mesh = m_enemyModelSkins[ii];

        if( mesh != null )
        {
          mesh.enabled = visible;
        }
      }
    }
  } // SetVisibleOnlySkin()

  //---------------------------------------------------------
  // @brief ポジションの設定
  // @param 
  //---------------------------------------------------------
  public override void SetPosition( Vector3 pos )
  {
    GameObject body = this.GetBody();

    if( body != null )
    {
      body.transform.position = pos;
    }
  } // SetPosition()

  public override Vector3 GetPosition()
  {
    GameObject body = this.GetBody();

    return (body!=null)?( body.transform.position ) : Vector3.zero;
  } // GetPosition()

  //---------------------------------------------------------
  // @brief クォータニオンの設定
  // @param 
  //---------------------------------------------------------
  public override void SetQuaternion( Quaternion quat )
  {
    GameObject body = this.GetBody();
    
    if( body != null )
    {
      body.transform.rotation = quat;
    }
  } // SetQuaternion()

  //---------------------------------------------------------
  // @brief クォータニオンの取得
  // @param 
  //---------------------------------------------------------
  public override Quaternion GetQuaternion()
  {
    GameObject body = this.GetBody();

    return (body!=null)?( body.transform.rotation) : Quaternion.identity;
  } // GetQuaternion()

  //---------------------------------------------------------
  // @brief 体FBXの生成
  // @param 
  //---------------------------------------------------------
  void _CreateEnemyModel( Vector3 position, Quaternion quaternion )
  {
    ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

    if( paramManager == null )
    {
      return;
    }

    // Parts rows are fetched by the owner's enemy id. With no rows nothing is built and the
    // success flag stays true.
    List<EnemyPartsParam> partsParamList = paramManager.GetEnemyPartsParamList( m_owner.GetEnemyParam().id );

    if( partsParamList.Count < 1 )
    { // パーツの存在しないエネミーは無視する
      return;
    }

    // Sorted by ascending id so the lowest-id row becomes the main body: ids 3, 1, 2 become 1, 2,
    // 3, and row 1 is the body.
    partsParamList.Sort( (EnemyPartsParam x,EnemyPartsParam y)=>
    {
    return(x.id-y.id);
    } );

    EnemyPartsParam partsParam = partsParamList[0];

    // メインパーツ
    GameObject prefab = MahotobiUtility.GetEnemyPartsModel(partsParam.model_name);

    if( prefab != null )
    {
      m_enemyModel = GameObject.Instantiate(prefab,position,quaternion) as GameObject;
    }

    // On failure the model name is logged, the model is marked as not generated, and the method
    // returns before the parts, skins, effect and bone component.
    if( m_enemyModel == null )
    {
      DebugLog.LogError("体の生成に失敗しています:"+partsParam.model_name);
      m_isGenerateSuccess = false;
      return;
    }

    // シェーダーの読み込み
    Shader shader = Resources.Load("Shader/CharacterTextureShader") as Shader;

    if( m_enemyModel != null )
    {
      // A uniform scale from Initialize, so 1.5 gives (1.5, 1.5, 1.5).
      m_enemyModel.transform.localScale = Vector3.one * m_scale;
      // The root and every renderer's object go on the Character layer.
      m_enemyModel.layer = LayerMask.NameToLayer( "Character" );

      Renderer[] rendererArray = m_enemyModel.GetComponentsInChildren<Renderer>();
      foreach( var ren in rendererArray )
      {
        ren.gameObject.layer = LayerMask.NameToLayer( "Character" );
        // マテリアルの取得
        foreach( var mat in ren.materials )
        {
          string name = mat.name;
          name = name.Replace("(Instance)", string.Empty );
          name = name.Trim();

          // Every material of the body gets the shader and the main part's texture, whatever its
          // own name.
          Texture texture = MahotobiUtility.GetTexture(partsParam.texture_name);
          
          mat.shader = shader;
          mat.mainTexture = texture;
        }
      }
    }

    // The first row is removed so that only attachment parts are passed on.
    partsParamList.RemoveAt(0);
    this._CreateEnemyPartsModel(partsParamList);

    // Taken after the parts are attached, inactive children included; the chicken, burn and fade
    // code works on this array.
    m_enemyModelSkins = m_enemyModel.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

    // エフェクト生成
    this._CreateEnemyEffect();
    
    // ボーン情報を任意のタイミングで使用できるように、コンポーネントを付与しておく
    ChrModelBoneComponent boneComponent = m_enemyModel.AddComponent<ChrModelBoneComponent>();
    // The bone component is added last, once all parts are attached.
    boneComponent.Initialize( m_owner );
  } // _CreateEnemyModel

  //---------------------------------------------------------
  // @brief パーツFBXの生成
  // @param 
  //---------------------------------------------------------
  void _CreateEnemyPartsModel( List<EnemyPartsParam> partsParamList )
  { // なしでもOK
    // Each row is one part prefab. A missing prefab or a failed instantiation returns at once, so
    // that part and all later ones are skipped.
    if( m_enemyModel != null )
    {
      foreach( var partsParam in partsParamList )
      {
        GameObject prefab = MahotobiUtility.GetEnemyPartsModel(partsParam.model_name);

        if( prefab == null )
        {
          return;
        }

        GameObject parts = GameObject.Instantiate(prefab) as GameObject;

        if( parts == null )
        {
          return;
        }

        Texture texture = MahotobiUtility.GetTexture(partsParam.texture_name);

        // The part's texture is applied only when it loads; otherwise the prefab keeps its own.
        if( texture != null )
        {
          ModelUtility.SetMaterialsTextureInChildren( parts, texture, null );
        }

        // シェーダーの読み込み
        Shader shader = Resources.Load("Shader/CharacterTextureShader") as Shader;
        Renderer[] rendererArray = parts.GetComponentsInChildren<Renderer>();

        foreach( var ren in rendererArray )
        {
          ren.gameObject.layer = LayerMask.NameToLayer( "Character" );
          // マテリアルの取得
          foreach( var mat in ren.materials )
          {
            mat.shader = shader;
          }          
        }
        
        GameObject parent = null;
        if( string.IsNullOrEmpty(partsParam.joint_name) == false )
        { // 指示ありの場合は、ジョイント名がつく先に付ける
          // With a joint name, every transform of the part, its root included, is moved to the
          // joint's parent at local position zero, flattening the part there. The emptied part
          // root and the joint object are then destroyed, so the part takes the joint's place. A
          // joint that cannot be found is logged and stops all later parts.
          parent = m_enemyModel.FindDeep( partsParam.joint_name,true );
          if( parent == null )
          {
            DebugLog.LogError("アタッチ位置が見当たらない");
            return;
          }

          Transform[] allChildren = parts.GetComponentsInChildren<Transform>(true);
          foreach (Transform child in allChildren) 
          {
            child.parent = parent.transform.parent;
            child.localPosition = Vector3.zero; // ローカル座標をリセットするためにVector3に設定
          }

          GameObject.Destroy( parts );
          GameObject.Destroy( parent );
        }
        else
        { // 指定なしは肉体全体に
          // Without a joint, the part's skinned meshes are rebound to the body's bones and moved
          // under the body, so destroying the leftover part object keeps them.
          this.ReplaceBone(m_enemyModel,parts);

          GameObject.Destroy(parts);
        }
      }
    }    
  } // _CreateEnemyPartsModel

  //------------------------------------------
  // @brief エネミーエフェクトの生成
  // @param 
  //------------------------------------------
  void _CreateEnemyEffect()
  {
    SfxManager sfxManager = SfxManager.GetInstance();

    SfxDefines.SFX_INIT_PARAM sfxInitParam;
    sfxInitParam = new SfxDefines.SFX_INIT_PARAM();

    Vector3 pos = m_owner.GetPosition();

    ENEMY_ID chrId = (ENEMY_ID)m_owner.GetEnemyId();

    // Only ENVY gets an effect, id 33600 at the owner's position. For any other id, m_sfxCtrl
    // stays null.
    switch( chrId )
    {
      case ENEMY_ID.ENVY:
      { // 羨望
        sfxInitParam.sfxId = 33600;
        sfxInitParam.pos = pos;
        m_sfxCtrl = sfxManager.GenerateSfx( sfxInitParam,null,null );
      }
      break;
      

    default:
      {
      }
      break;
    }
  } // _CreateEnemyEffect()

  //------------------------------------------
  // @brief 子要素のNameをチェックし、合致した時にTransformを返します。
  // @param root : GameObject
  // @param name : string
  //------------------------------------------
  private Transform FindBoneName( GameObject root, string name )
  {
    // Searches inactive children and the root itself, and returns the first transform in
    // GetComponentsInChildren order whose name matches exactly, or null.
    Transform[] children = root.GetComponentsInChildren<Transform>(true);
    foreach (Transform child in children) 
    {
      if (child.name == name ) 
      {
        return child;
      }
    }
    return null;
  }

  //------------------------------------------
  // @brief Rootのモデルにあるボーン情報をtargetに渡す処理
  // @brief これによりエネミー部位単位でロードしても対応が可能になります
  // @param root   : GameObject
  // @param target : GameObject
  //------------------------------------------
  private void ReplaceBone( GameObject root, GameObject target )
  {
    if (target == null) 
    {
      return;
    }

    SkinnedMeshRenderer[] renderers = target.GetComponentsInChildren<SkinnedMeshRenderer>();
    foreach (SkinnedMeshRenderer skinnedMesh in renderers) 
    {
      // Each bone of the part's mesh is matched by name in the body. A match on the mesh's root
      // bone name also becomes the new rootBone.
      string rootBoneName = skinnedMesh.rootBone.name;
      int   boneCount = 0;
      // Matches are written in order from the front of an array the size of the original bone
      // list. An unmatched bone is logged and leaves one slot at the end null.
      Transform[] boneArray = new Transform[skinnedMesh.bones.Length];
      foreach (Transform bone in skinnedMesh.bones) 
      {
        Transform targetBone = FindBoneName(root, bone.name);
        if (targetBone != null) 
        {
          boneArray[boneCount] = targetBone;
          boneCount++;

          if (targetBone.name.Equals(rootBoneName)) 
          {
            skinnedMesh.rootBone = targetBone;
          }
        }
        else 
        {
          // ボーンが見つからない
          DebugLog.LogError("ボーンが見つかりませんでした。名前："+bone.name);
        }
      }
      
      // ボーンの差し替え
      skinnedMesh.bones = boneArray;
      // Moving the mesh under the body root is what lets it survive when the part object is
      // destroyed.
      skinnedMesh.transform.SetParent(root.transform);
    }
  }
  

  //---------------------------------------------------------
  // @brief 体の色変更
  // @param 
  //---------------------------------------------------------
  public override void ChangeBodyTexture( string path )
  { // 焼き鳥に使用
    // Resources.Load returns null for a path it cannot find, and that null is then set as the
    // texture.
    Texture texture = Resources.Load(path) as Texture;

    foreach( var skin in m_enemyModelSkins )
    {
      skin.material.mainTexture = texture;
    }
  } // ChangeBodyTexture()

  //---------------------------------------------------------
  // @brief アルファの取得
  // @param 
  //---------------------------------------------------------
  public override float GetAlpha()
  { // フェードアウトに使用
    // Reads the first cached skin only; -1 means there are no skins.
    float alpha = -1.0f;

    foreach( var skin in m_enemyModelSkins )
    {
      alpha = skin.material.color.a;

      break;
    }

    return( alpha );
  } // GetAlpha()


  //---------------------------------------------------------
  // @brief アルファの設定
  // @param 
  //---------------------------------------------------------
  public override void SetAlpha( float alpha )
  { // フェードアウトに使用
    // Keeps each skin's colour and replaces only the alpha. The run-away fade calls this each
    // frame with a lower value.
    foreach( var skin in m_enemyModelSkins )
    {
      Color color = skin.material.color;
      skin.material.color = new Color( color.r, color.g, color.b, alpha );
    }
  } // SetAlpha()

  //---------------------------------------------------------
  // @brief 生成成功データか?
  // @param 
  //---------------------------------------------------------
  public override bool IsGenerateSuccess() 
  {
    return( m_isGenerateSuccess );
  } // IsGenerateSuccess()
} // class EnemyModelCtrl
