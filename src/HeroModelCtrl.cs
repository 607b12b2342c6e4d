/*
 * Builds a hero's model from the owner's equipment and hero parameters, then changes its
 * visibility, colour, shader, layer and transform. Initialize stores the owner and runs
 * _CreateHeroModel, then creates the animator and weapon controllers. _CreateHeroModel
 * instantiates the body first. The face, hair, head armour, swim and attachment parts are each
 * instantiated separately; ReplaceBone rebinds their skinned meshes by name to the body's bones
 * and moves them under the body, and the leftover instances are destroyed. m_heroModelSkins keeps
 * those renderers per slot, and m_isSwimming, set by ToggleSwim, decides which slots
 * SetVisibleOnlySkin shows.
 */
using UnityEngine;

public class HeroModelCtrl : ChrModelCtrl
{
  // ヒーローモデルタイプ
  private enum HERO_MODEL_TYPE
  {
    /// <summary>
    /// 頭
    /// </summary>
    HERO_MODEL_TYPE_HEAD = 0,
    /// <summary>
    /// 胴体
    /// </summary>
    HERO_MODEL_TYPE_BODY,
    /// <summary>
    /// 髪
    /// </summary>
    HERO_MODEL_TYPE_HAIR,
    /// <summary>
    /// 顔
    /// </summary>
    HERO_MODEL_TYPE_FACE,
    /// <summary>
    /// アクセ1
    /// </summary>
    HERO_MODEL_TYPE_ACCESSORY_1,
    /// <summary>
    /// アクセ2
    /// </summary>
    HERO_MODEL_TYPE_ACCESSORY_2,
    /// <summary>
    /// スイム用
    /// </summary>
    HERO_MODEL_TYPE_SWIM,
    /// <summary>
    /// 当り判定用モデル
    /// </summary>
    HERO_MODEL_TYPE_HIT,
    /// <summary>
    /// 最大
    /// </summary>
    HERO_MODEL_TYPE_MAX,
  }

  // モデル
  private GameObject[] m_heroModel = new GameObject[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_MAX];
  // モデルメッシュ  
  private SkinnedMeshRenderer[][] m_heroModelSkins = new SkinnedMeshRenderer[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_MAX][];

  private SkinnedMeshRenderer m_swimSkin;

  /// <summary>
  /// Set only by ToggleSwim and read by SetVisibleOnlySkin, so re-showing skins keeps either the
  /// head and body meshes or the swim meshes hidden, matching the current swim state.
  /// </summary>
  private bool m_isSwimming;

  private HeroCtrl m_owner;

  private ChrAnimatorCtrl m_animator;

  private HeroWeaponModelCtrl m_weaponModelCtrl;

  /// <summary>
  /// Cleared only when the body armour asset fails to load and the hero's initial body model is
  /// used instead; IsGenerateSuccess reports it.
  /// </summary>
  private bool m_isGenerateSuccess;

  public HeroModelCtrl()
  { }

  /// <summary>
  /// m_owner must be set before _CreateHeroModel, because that method reads the armour data, model
  /// ids and HeroParam from the owner.
  /// </summary>
  public void Initialize( HeroCtrl owner, Vector3 position, Quaternion quaternion )
  {
    // Reset on every Initialize, so a false value describes only the latest build.
    m_isGenerateSuccess = true;

    m_owner = owner;

    _CreateHeroModel(position, quaternion);

    m_animator = new ChrAnimatorCtrl();
    if( m_animator != null )
    {
      m_animator.Initialize( m_owner );
    }

    m_weaponModelCtrl = new HeroWeaponModelCtrl();
    if( m_weaponModelCtrl != null )
    {
      m_weaponModelCtrl.Initialize( m_owner );
    }

    // This class declares only the three-argument Initialize, so this call resolves to the
    // inherited one-argument Initialize and runs after the model, animator and weapon controller
    // exist.
    Initialize( owner );
  }

  public override void Update()
  {
    // The animator is advanced before the base update runs in the same frame.
    if( m_animator != null )
    { m_animator.Update(); }
    base.Update();
  }

  /// <summary>
  /// Reads renderer.material, which gives each renderer its own material instance; only objects
  /// still held in m_heroModel are covered, and the weapon model is not.
  /// </summary>
  public override void ChangeShader( Shader shader )
  {
    foreach( GameObject child in m_heroModel )
    {
      if( child != null )
      {
        Renderer[] renderers = child.GetComponentsInChildren<Renderer>();
        foreach( Renderer renderer in renderers )
        {
          renderer.material.shader = shader;
        }
      }
    }
  }

  /// <summary>
  /// The base teardown runs first, then every slot is destroyed and set to null so later calls
  /// through this controller skip it.
  /// </summary>
  public override void Destroy()
  {
    base.Destroy();
    for( int i = 0; i < m_heroModel.Length; i++ )
    {
      Object.Destroy( m_heroModel[i] );
      m_heroModel[i] = null;
    }
  }

  public override ChrAnimatorCtrl GetChrAnimator()
  {
    return m_animator;
  }

  /// <summary>
  /// Writes to sharedMaterial, so the offset reaches every renderer sharing that material; for
  /// example, an offset of (0.25, 0) shifts the sampled main texture by a quarter of its width.
  /// </summary>
  public override void ChangeFace( Vector2 offcet )
  {
    if( m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_FACE] != null )
    {
      for( int i = 0; i < m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_FACE].Length; i++ )
      {
        SkinnedMeshRenderer skin = m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_FACE][i];
        if( skin != null )
        {
          Renderer renderer = skin.GetComponent<Renderer>();
          renderer.sharedMaterial.SetTextureOffset("_MainTex", offcet);
        }
      }
    }
  }

  public override GameObject GetBody()
  {
    return m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY];
  }

  /// <summary>
  /// Activates or deactivates whole slot GameObjects, unlike SetVisibleOnlySkin, which only toggles
  /// renderers and leaves the objects active.
  /// </summary>
  public override void SetVisible( bool visible )
  {
    m_isVisible = visible;
    for( int i = 0; i < (int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_MAX; i++ )
    {
      GameObject model = m_heroModel[i];
      if( model != null )
      {
        model.SetActive( visible );
      }
    }
  }

  /// <summary>
  /// Replaces the whole material colour with a white tint, so a colour set earlier by SetColor or
  /// ChangeColor is lost; alpha 0.5 gives (1, 1, 1, 0.5).
  /// </summary>
  public override void SetAlpha( float alpha )
  {
    foreach( GameObject child in m_heroModel )
    {
      if( child != null )
      {
        Renderer[] renderers = child.GetComponentsInChildren<Renderer>();
        foreach( Renderer renderer in renderers )
        {
          renderer.material.color = new Color( 1.0f, 1.0f, 1.0f, alpha );
        }
      }
    }
  }

  public override void SetColor( Color color )
  {
    foreach (GameObject child in m_heroModel)
    {
      if (child != null)
      {
        Renderer[] renderers = child.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
          renderer.material.color = color;
        }
      }
    }
  }

  /// <summary>
  /// Swim skins are shown only when visible is true and the hero is swimming, head and body only
  /// when visible is true and not swimming, and every other slot follows visible. For example,
  /// visible true while swimming enables the swim, face and hair skins and disables head and body.
  /// </summary>
  public override void SetVisibleOnlySkin( bool visible )
  {
    for( int i = 0; i < m_heroModelSkins.Length; i++ )
    {
      if( m_heroModelSkins[i] != null )
      {
        bool shown = visible;
        if( i == (int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_SWIM )
        { shown = visible && m_isSwimming; }
        else if( i == (int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HEAD || i == (int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY )
        { shown = visible && !m_isSwimming; }
        for( int j = 0; j < m_heroModelSkins[i].Length; j++ )
        {
          SkinnedMeshRenderer skin = m_heroModelSkins[i][j];
          if( skin != null )
          {
            skin.enabled = shown;
          }
        }
      }
    }
    // m_weaponModelCtrl is created in Initialize, so this call needs Initialize to have run first.
    m_weaponModelCtrl.SetVisibleOnlySkin( visible );
  }

  /// <summary>
  /// Records the swim state, then enables the swim skins and disables the head and body skins, or
  /// the reverse when false. It does not consult the visibility last passed to SetVisibleOnlySkin.
  /// </summary>
  public override void ToggleSwim( bool visible )
  {
    m_isSwimming = visible;
    if( m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HEAD] != null )
    {
      for( int i = 0; i < m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HEAD].Length; i++ )
      {
        SkinnedMeshRenderer skin = m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HEAD][i];
        if( skin != null )
        {
          skin.enabled = !visible;
        }
      }
    }
    if( m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY] != null )
    {
      for( int i = 0; i < m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY].Length; i++ )
      {
        SkinnedMeshRenderer skin = m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY][i];
        if( skin != null )
        {
          skin.enabled = !visible;
        }
      }
    }
    if( m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_SWIM] != null )
    {
      for( int i = 0; i < m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_SWIM].Length; i++ )
      {
        SkinnedMeshRenderer skin = m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_SWIM][i];
        if( skin != null )
        {
          skin.enabled = visible;
        }
      }
    }
  }

  /// <summary>
  /// Affects only the weapon model's renderers, not the hero's own skins.
  /// </summary>
  public override void SetVisibleWepon( bool visible )
  {
    m_weaponModelCtrl.SetVisibleOnlySkin( visible );
  }

  /// <summary>
  /// Moving the body root also moves everything parented to it, including the rebound part meshes
  /// and the hit collider.
  /// </summary>
  public override void SetPosition( Vector3 pos )
  {
    GameObject body = GetBody();
    if (body != null)
    {
      body.transform.position = pos;
    }
  }

  /// <summary>
  /// Falls back to the world origin when there is no body.
  /// </summary>
  public override Vector3 GetPosition()
  {
    if (GetBody() != null)
    {
      return GetBody().transform.position;
    }
    else
    {
      return Vector3.zero;
    }
  }

  public override void SetQuaternion( Quaternion quat )
  {
    GameObject body = GetBody();
    if (body != null)
    {
      body.transform.rotation = quat;
    }
  }

  public override Quaternion GetQuaternion()
  {
    if (GetBody() != null)
    {
      return GetBody().transform.rotation;
    }
    else
    {
      return Quaternion.identity;
    }
  }

  /// <summary>
  /// The body is built first because every later part is rebound to its bones. An early return
  /// leaves the remaining slots empty.
  /// </summary>
  private void _CreateHeroModel( Vector3 position, Quaternion quaternion )
  {
    // The manager is only null-checked here; the model and texture ids come from the owner.
    ParameterManager manager = GameManager.GetInstance().GetParamManager();
    if( manager == null )
    { return; }

    // ボディ
    ArmorData bodyArmorData = m_owner.GetBodyArmorData();
    ArmorData headArmorData = m_owner.GetHeadArmorData();
    ArmorData attachArmorData = m_owner.GetAttachArmorData();
    HeroParam param = m_owner.GetHeroParam();

    // 防具(ボディ)生成
    string armorModelId = bodyArmorData.GetArmorModelId();
    // An empty armour model id selects the hero's initial body model from HeroParam.
    GameObject rootBundle = !( string.IsNullOrEmpty (armorModelId ) ) ? AssetBundleUtility.LoadAsset<GameObject>( armorModelId ) : AssetBundleUtility.LoadAsset<GameObject>( param.initial_body_model );

    GameObject model = null;
    if( rootBundle != null )
    {
      model = Object.Instantiate( rootBundle, position, quaternion ) as GameObject;
      if( model == null )
      { return; }

      m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY] = model;
      m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY] = model.transform.GetComponentsInChildren<SkinnedMeshRenderer>( true );

      // The texture follows the same empty-id test as the model, so an armour model is never
      // paired with the initial body texture.
      Texture texture = !( string.IsNullOrEmpty( armorModelId ) ) ? MahotobiUtility.GetBodyArmorTexture( bodyArmorData.GetArmorTexture() ) : MahotobiUtility.GetBodyArmorTexture( param.initial_body_texture );
      if( texture != null )
      {
        ModelUtility.SetMaterialsTextureInChildren( model, texture, null );
      }
    }
    else
    {
      // The fallback loads the initial body model and texture with no further choice, then marks
      // the build as unsuccessful.
      DebugLog.LogError( "防具が生成できませんでした。初期装備で生成します。" );
      rootBundle = AssetBundleUtility.LoadAsset<GameObject>(param.initial_body_model);
      model = Object.Instantiate(rootBundle, position, quaternion) as GameObject;
      if (model == null)
      { return; }

      m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY] = model;
      m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY] = model.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

      Texture texture = MahotobiUtility.GetBodyArmorTexture( param.initial_body_texture );
      if( texture != null )
      {
        ModelUtility.SetMaterialsTextureInChildren(model, texture, null);
      }

      m_isGenerateSuccess = false;
    }
    
    // The face instance is placed at the origin only so it can be rebound; its skinned meshes end
    // up under the body.
    GameObject faceModel = MahotobiUtility.GetFaceModel( m_owner.GetFaceModelId() );
    if( faceModel != null )
    {
      GameObject generatedFace = Object.Instantiate(faceModel, Vector3.zero, Quaternion.identity) as GameObject;

      m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_FACE] = generatedFace;
      m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_FACE] = generatedFace.transform.GetComponentsInChildren<SkinnedMeshRenderer>( true );

      Texture texture = MahotobiUtility.GetFaceTexture( m_owner.GetFaceTextureId() );
      if( texture != null )
      {
        ModelUtility.SetMaterialsTextureInChildren( generatedFace, texture, null );
      }

      // Inactive children are included, but ReplaceBone itself collects only active
      // SkinnedMeshRenderers under each transform it is given.
      Transform[] allChildren = generatedFace.GetComponentsInChildren<Transform>(true);
      foreach (Transform child in allChildren)
      {
        SkinnedMeshRenderer skinnedMeshRenderer = child.GetComponent<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer == null) continue;

        ReplaceBone( model, child.gameObject );
      }

      // The skins were already reparented under the body, so destroying the leftover face instance
      // does not remove them, and m_heroModelSkins still refers to those renderers.
      Object.Destroy( generatedFace );
    }

    // Head armour that hides hair skips the hair model entirely, unless that armour is hidden.
    if( !( m_owner.GetHeadArmorData().IsHairHidden() ) || m_owner.IsHeadArmorHidden() )
    {
      GameObject hairModel = MahotobiUtility.GetHairModel( m_owner.GetHairModelId() );
      if( hairModel != null )
      {
        GameObject generatedHair = Object.Instantiate(hairModel, Vector3.zero, Quaternion.identity) as GameObject;

        m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HAIR] = generatedHair;
        m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HAIR] = generatedHair.transform.GetComponentsInChildren<SkinnedMeshRenderer>( true );

        // The hair texture is looked up through GetFaceTexture, using the hair texture id.
        Texture texture = MahotobiUtility.GetFaceTexture( m_owner.GetHairTextureId() );
        if( texture != null )
        {
          ModelUtility.SetMaterialsTextureInChildren( generatedHair, texture, null );
        }

        Transform[] allChildren = generatedHair.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in allChildren)
        {
          SkinnedMeshRenderer skinnedMeshRenderer = child.GetComponent<SkinnedMeshRenderer>();
          if (skinnedMeshRenderer == null) continue;

          ReplaceBone( model, child.gameObject );
        }

        Object.Destroy( generatedHair );
      }
    }

    // 防具(頭)生成
    armorModelId = headArmorData.GetArmorModelId();
    // The head armour asset is loaded even when the armour is hidden; the condition below then
    // skips building it, so the head slot stays empty.
    GameObject headRootBundle = !( string.IsNullOrEmpty ( armorModelId ) ) ? AssetBundleUtility.LoadAsset<GameObject>( armorModelId ) : AssetBundleUtility.LoadAsset<GameObject>( param.initial_head_model );
    if( headRootBundle != null && !( m_owner.IsHeadArmorHidden() ) )
    {
      GameObject generatedHead  = Object.Instantiate(headRootBundle, Vector3.zero, Quaternion.identity) as GameObject;

      m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HEAD] = generatedHead;
      m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HEAD] = generatedHead.transform.GetComponentsInChildren<SkinnedMeshRenderer>( true );

      Texture headTexture = !( string.IsNullOrEmpty ( armorModelId ) ) ? MahotobiUtility.GetHeadArmorTexture( headArmorData.GetArmorTexture() ) : MahotobiUtility.GetHeadArmorTexture( param.initial_head_texture );
      if( headTexture != null )
      {
        ModelUtility.SetMaterialsTextureInChildren( generatedHead, headTexture, null );
      }

      Transform[] allChildren = generatedHead.GetComponentsInChildren<Transform>(true);
      foreach (Transform child in allChildren)
      {
        SkinnedMeshRenderer skinnedMeshRenderer = child.GetComponent<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer == null) continue;

        ReplaceBone( model, child.gameObject );
      }

      Object.Destroy( generatedHead );
    }
 
    // スイミングモデル用
    GameObject swimModel = MahotobiUtility.GetBodyArmorModel( m_owner.GetSwimModelId() );
    if( swimModel != null )
    {
      GameObject generatedSwimModel = Object.Instantiate( swimModel, Vector3.zero, Quaternion.identity) as GameObject;
      m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_SWIM] = generatedSwimModel;
      m_heroModelSkins[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_SWIM] = generatedSwimModel.transform.GetComponentsInChildren<SkinnedMeshRenderer>( true );

      Texture texture = MahotobiUtility.GetBodyArmorTexture( m_owner.GetSwimTexture() );
      if( texture != null )
      {
        ModelUtility.SetMaterialsTextureInChildren( generatedSwimModel, texture, null );
      }

      Transform[] allChildren = generatedSwimModel.GetComponentsInChildren<Transform>(true);
      foreach (Transform child in allChildren)
      {
        SkinnedMeshRenderer skinnedMeshRenderer = child.GetComponent<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer == null) continue;

        // Swim meshes start disabled so that only ToggleSwim(true) or SetVisibleOnlySkin while
        // swimming reveals them.
        skinnedMeshRenderer.enabled = false; // 最初は表示しない

        ReplaceBone( model, child.gameObject );
      }

      Object.Destroy( generatedSwimModel );
    }

    // Missing attachment data or an id of 0 falls back to the hero's initial attachment model and
    // texture.
    if( attachArmorData != null && attachArmorData.GetId() != 0 )
    {
      _CreateAttachModel( attachArmorData );
    }
    else
    {
      GameObject attachModel = AssetBundleUtility.LoadAsset<GameObject>(param.initial_attachment_model); // アタッチ
      if (attachModel != null)
      {
        GameObject modelInstance = GameObject.Instantiate(attachModel) as GameObject; // 生成
        if (modelInstance != null)
        {
          Texture texture = MahotobiUtility.GetAttachTexture(param.initial_attachment_texture);
          if (texture != null)
          {
            // The layer and shader are set on this instance only when a texture was found.
            ModelUtility.SetMaterialsTextureInChildren(modelInstance, texture, null);

            Shader shader = (Shader)Resources.Load("Shader/CharacterTextureShader");
            if (modelInstance != null)
            {
              modelInstance.layer = LayerMask.NameToLayer("Character");
              Renderer[] renderers = modelInstance.GetComponentsInChildren<Renderer>(); // レイヤーとシェイダー
              foreach (Renderer renderer in renderers)
              {
                renderer.gameObject.layer = LayerMask.NameToLayer("Character");
                renderer.material.shader = shader;
              }
            }
          }

          // The attachment's skins are rebound to the body, and the leftover instance is destroyed
          // without being stored in a slot.
          ReplaceBone(model, modelInstance);
          Object.Destroy(modelInstance);
        }
      }
    }

    // By this point the body is non-null, because both body branches return when instantiation
    // fails, so parenting the collider to it is sound.
    Object prefab = Resources.Load("Collider/ChrHit");
    if( prefab != null)
    {
      m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HIT] = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
      m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HIT].transform.parent = m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY].transform;
      // Places the collider half a unit above the body's origin in the body's local space.
      m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HIT].transform.localPosition = Vector3.up * 0.5f;

      ChrDataComponent data = m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HIT].AddComponent<ChrDataComponent>();
	  data.Initialize(m_owner);
    }
 
    // The body's renderers now include the part meshes moved under it, so those meshes also get
    // the Character layer and this shader.
    Shader toonShader = (Shader)Resources.Load("Shader/CharacterTextureShader");
    foreach( GameObject child in m_heroModel )
    {
      if( child != null )
      {
        child.layer = LayerMask.NameToLayer("Character");
        Renderer[] renderers = child.GetComponentsInChildren<Renderer>();
        foreach( Renderer renderer in renderers )
        {
          renderer.gameObject.layer = LayerMask.NameToLayer("Character");
          renderer.material.shader = toonShader;
        }
      }
    }

    // These heroes get their body scaled to 0.75 on every axis and an extra bone component keyed
    // by param.id.
    if (param.hero_type == 2 || param.is_guri)
    {
      model.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
      HeroModelBoneComponent component = model.AddComponent<HeroModelBoneComponent>();
      component.Initialize(param.id);
    }

    // Every hero whose build reaches this point gets the shared bone component.
    ChrModelBoneComponent modelBoneComponent = model.AddComponent<ChrModelBoneComponent>();
    modelBoneComponent.Initialize(m_owner);
  }

  /// <summary>
  /// Same recolouring as SetColor, and it also passes the colour on to the weapon model.
  /// </summary>
  public override void ChangeColor(Color color)
  {
    foreach (GameObject child in m_heroModel)
    {
      if (child != null)
      {
        Renderer[] renderers = child.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
          renderer.material.color = color;
        }
      }
    }

    m_weaponModelCtrl.ChangeColor(color);
  }

  /// <summary>
  /// For each active skinned renderer in target, finds bones of the same name under root, swaps
  /// rootBone when a name matches, and moves the renderer under root. A bone that is not found is
  /// logged and leaves no entry in its place; for example, bones [A, B, C] with B absent give [A',
  /// C', null].
  /// </summary>
  private void ReplaceBone( GameObject root, GameObject target )
  {
    if( target == null )
    { return; }

    SkinnedMeshRenderer[] skins = target.GetComponentsInChildren<SkinnedMeshRenderer>();
    foreach( SkinnedMeshRenderer skin in skins )
    {
      string rootBoneName = skin.rootBone.name;

      int count = 0;

      Transform[] newBones = new Transform[skin.bones.Length];
      foreach (Transform child in skin.bones)
      {
        Transform targetBone = FindBoneName(root, child.name);

        if (targetBone != null)
        {
          newBones[count] = targetBone;
          count++;

          if (targetBone.name.Equals(rootBoneName))
          {
            skin.rootBone = targetBone;
          }
        }
        else
        {
          DebugLog.LogError("ボーンが見つかりませんでした。名前：" + child.name);
        }
      }

      skin.bones = newBones;
      skin.transform.SetParent( root.transform );
    }
  }

  /// <summary>
  /// Searches root and all of its descendants, inactive ones included, and returns the first
  /// transform whose name matches, or null. Each call walks the whole hierarchy.
  /// </summary>
  private Transform FindBoneName( GameObject root, string name )
  {
    Transform[] children = root.GetComponentsInChildren<Transform>(true);
    foreach (Transform child in children)
    {
      if (child.name == name)
      {
        return child;
      }
    }

    return null;
  }

  /// <summary>
  /// Needs a body and returns silently if the asset or its instance is missing. With a joint name,
  /// the attachment's transforms replace that joint; without one, its skins are rebound like the
  /// other parts.
  /// </summary>
  void _CreateAttachModel( ArmorData data )
  {
    GameObject modelRoot = GetBody();
    if( modelRoot == null )
    { return; }

    GameObject model = AssetBundleUtility.LoadAsset<GameObject>(data.GetArmorModelId()); // アタッチ
    if (model == null)
    { return; }

    GameObject modelInstance = GameObject.Instantiate(model) as GameObject; // 生成
    if (modelInstance == null)
    { return; }

    Texture texture = MahotobiUtility.GetAttachTexture(data.GetArmorTexture()); // テクスチャ
    // The shader and layer are applied only when a texture was found.
    if (texture != null)
    {
      ModelUtility.SetMaterialsTextureInChildren(modelInstance, texture, null);

      Shader shader = (Shader)Resources.Load("Shader/CharacterTextureShader");
      if (modelInstance != null)
      {
        modelInstance.layer = LayerMask.NameToLayer("Character");
        Renderer[] renderers = modelInstance.GetComponentsInChildren<Renderer>(); // レイヤーとシェイダー
        foreach (Renderer renderer in renderers)
        {
          renderer.gameObject.layer = LayerMask.NameToLayer("Character");
          renderer.material.shader = shader;
        }
      }
    }

    if( !( string.IsNullOrEmpty( data.GetJointName() ) ) )
    {
      GameObject modelBoneRoot = GameObjectExtensions.FindDeep(modelRoot, data.GetJointName(), true);
      if (modelBoneRoot == null)
      {
        DebugLog.LogError( "アタッチのジョイントが見当たらない" );
        return;
      }

      // Every transform, the instance root included, is moved directly under the joint's parent,
      // which flattens the attachment hierarchy, so destroying the instance afterwards removes
      // only its root object.
      Transform[] childrenTransforms = modelInstance.GetComponentsInChildren<Transform>(true);
      foreach (Transform child in childrenTransforms)
      {
        child.parent = modelBoneRoot.transform.parent;
        // Each transform is reset to the local origin of the joint's parent.
        GameObjectExtensions.ResetTransform(child.gameObject);
      }

      Object.Destroy(modelInstance);
      // The original joint object is destroyed, together with anything still parented to it.
      Object.Destroy(modelBoneRoot);
    }
    else
    {
      ReplaceBone(modelRoot, modelInstance);
      Object.Destroy(modelInstance);
    }
  }

  public override bool IsGenerateSuccess()
  {
    return m_isGenerateSuccess;
  }

  /// <summary>
  /// Applies the layer to every object under each slot, then to the weapon model.
  /// </summary>
  public override void SetLayer(int layer)
  {
    foreach( GameObject model in m_heroModel )
    {
      if( model != null )
      {
        NGUITools.SetLayer( model, layer );
      }
    }
    m_weaponModelCtrl.SetLayer( layer );
  }
}
