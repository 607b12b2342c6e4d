/*
 * Builds a hero's 3D character at runtime by putting a body model together with head armor, face,
 * hair, attachment and weapon parts, then drives it with an animator. Generate3D turns the hero's
 * equipment into a HeroModelInfo, clears any earlier HeroModel and child objects from the
 * container, adds a new component and calls Initialize. Start then runs CreateModel on the shared
 * coroutine manager. CreateModel loads the body first because the other parts' skinned meshes are
 * rebound onto the body's bones by ReplaceBone, and their source instances are then destroyed.
 * Renderers stay hidden until the scheduled _InitAnimator installs an override controller, swaps
 * in clips, shows the body and fires the creation callback, which PlayAnime extends until creation
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ●●●●●●●●●●●<br />
/// NOTE : キャラモデルクラス<br />
/// ●●●●●●●●●●●<br />
/// </summary>
public class HeroModel : BaseMonoBehaviour
{
    // 指定可能なヒーローモデルタイプ
    enum HERO_MODEL_TYPE
    {
        /// <summary>
        /// Each value is an index into m_heroModel. BODY is index 1, which SetPosition uses
        /// directly.
        /// </summary>
        HERO_MODEL_TYPE_HEAD,
        HERO_MODEL_TYPE_BODY,
        HERO_MODEL_TYPE_HAIR,
        HERO_MODEL_TYPE_FACE,
        HERO_MODEL_TYPE_ATTACH,
        HERO_MODEL_TYPE_WEAPON,

        /// <summary>
        /// Not a real part. It only sizes the slot array, giving six slots.
        /// </summary>
        HERO_MODEL_TYPE_MAX
    };

    #region Field
    private CharacterDefine.HERO_TYPE m_heroType;                                       // モデルタイプ
    private int m_handle;                                                               // ヒーローハンドル
    /// <summary>
    /// Holds the instance created for each part, indexed by HERO_MODEL_TYPE. The head, face, hair,
    /// attach and weapon slots point at objects that are destroyed once their meshes or transforms
    /// have moved onto the body, so every reader checks each slot for null.
    /// </summary>
    GameObject[] m_heroModel = new GameObject[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_MAX];    // ヒーローモデルリスト
    HeroWeaponModelCtrl m_weaponModelCtrl;                                         // 武器制御
    private Animator m_animator;                                                    // アニメーター
    /// <summary>
    /// One per component. _InitAnimator wraps the loaded base controller in it, so that clips can
    /// be replaced by the name of the original clip.
    /// </summary>
    AnimatorOverrideController m_overrideController = new AnimatorOverrideController();
    /// <summary>
    /// The last skinned mesh taken from the face model, kept after it is reparented to the body so
    /// that ChangeFace can move its texture offset.
    /// </summary>
    private SkinnedMeshRenderer m_faceSkinnedMesh;
    /// <summary>
    /// Set only by Initialize. PlayAnime ignores every call while this is false.
    /// </summary>
    private bool m_isInitialized;       // 初期化フラグ
    /// <summary>
    /// Becomes true only at the end of _InitAnimator. It stays false if CreateModel stops early.
    /// </summary>
    private bool m_isFinished;          // 生成完了フラグ
    private HeroModelInfo m_info;       // ヒーローモデルの情報
    /// <summary>
    /// Runs once the animator is ready. PlayAnime chains its plays onto it while creation is still
    /// pending.
    /// </summary>
    private System.Action m_createCallBack; // 生成終了コールバック
    /// <summary>
    /// Every clip name requested through _GetAnimClip is added here, duplicates included, so that
    /// Destroy can release each of them.
    /// </summary>
    private List<string> m_loadAnimationNameList = new List<string>();
    private string m_layerName;
    #endregion

    /// <summary>
    /// Finds the hero's equipped head, body, weapon and attach items in the user's armor and weapon
    /// lists, then hands the result to the master-data overload.
    /// </summary>
    public static HeroModel Generate3D(GameObject container, HeroModelDefine.ModelInitParamByUserData param)
    {
        HeroModelDefine.ModelInitParamByMasterData materParam = new HeroModelDefine.ModelInitParamByMasterData();
        materParam.userHeroParam = param.userHeroParam;
        materParam.headArmorParam = MahotobiUtility.FindHeroHeadArmor(param.userHeroParam, param.userArmorList);
        materParam.bodyArmorParam = MahotobiUtility.FindHeroBodyArmor(param.userHeroParam, param.userArmorList);
        materParam.weaponParam = MahotobiUtility.FindHeroWeapon(param.userHeroParam, param.userWeaponList);
        materParam.attachArmorParam = MahotobiUtility.FindHeroAttachArmor(param.userHeroParam, param.userArmorList);
        materParam.layerName = param.layerName;
        return HeroModel.Generate3D(container, materParam);
    }

    /// <summary>
    /// Turns equipment parameters into a HeroModelInfo and attaches a freshly initialized HeroModel
    /// to the container. The model itself is built later, when Start runs.
    /// </summary>
    public static HeroModel Generate3D(GameObject container, HeroModelDefine.ModelInitParamByMasterData param)
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        UserHeroParam userHeroParam = param.userHeroParam;
        ArmorParam headArmorParam = param.headArmorParam;
        ArmorParam bodyArmorParam = param.bodyArmorParam;
        ArmorParam attachArmorParam = param.attachArmorParam;
        WeaponParam weaponParam = param.weaponParam;
        HeroParam heroParam = paramManager.GetHeroParam(userHeroParam.hero_id);
        // With no container given, a new root object is created at the origin to hold the model.
        if(container == null)
        {
            container = new GameObject("HeroModelContainer(Generated)");
            container.transform.localPosition = Vector3.zero;
        }

        //同じコンポーネントがついているものは消しておく
        foreach(HeroModel comp in container.GetComponents<HeroModel>())
        {
            // Releases the assets held by the old component before the component is removed. The
            // children are then cleared, so that no earlier parts stay under the container.
            comp.Destroy();
            NGUITools.Destroy(comp);
        }
        //子を削除しておく
        NGUITools.DestroyChildren(container.transform);

        HeroModel heroModel = container.AddComponent<HeroModel>();
        //Heroの情報を集めていく
        HeroModelInfo heroModelInfo = new HeroModelInfo();

        // Every field left unset here stays empty, and CreateModel later fills it from the hero's
        // initial equipment.
        heroModelInfo.heroId = heroParam.id;

        //ヘッドアーマー
        heroModelInfo.isHeadArmorHidden = userHeroParam.head_armor_hidden_flag;
        // Shown armor copies its ids and its hair-hiding flag. Hidden armor blanks the ids, so
        // hair is still drawn. When there is no armor parameter at all, the ids stay at their
        // defaults.
        if (headArmorParam != null && !userHeroParam.head_armor_hidden_flag)
        {
            heroModelInfo.headArmorModelId = headArmorParam.model_id;
            heroModelInfo.headArmorTextureId = headArmorParam.texture_id;
            heroModelInfo.hairHiddenFlag = headArmorParam.hair_hidden_flag;
        }
        else if(headArmorParam != null && userHeroParam.head_armor_hidden_flag)
        {
            heroModelInfo.headArmorModelId = string.Empty;
            heroModelInfo.headArmorTextureId = string.Empty;
        }

        //ボディーアーマー
        if(bodyArmorParam != null)
        {
            heroModelInfo.bodyArmorModelId = bodyArmorParam.model_id;
            // Heroes marked is_guri use the armor's guri texture instead of its normal texture.
            heroModelInfo.bodyArmorTextureId = heroParam.is_guri ? bodyArmorParam.guri_texture_id : bodyArmorParam.texture_id;
        }

        //武器
        if(weaponParam != null)
        {
            heroModelInfo.weaponModelId = weaponParam.model_id;
            heroModelInfo.weaponTextureId = weaponParam.texture_id;
        }

        //アタッチ系
        if(attachArmorParam != null)
        {
            heroModelInfo.attachArmorModelId = attachArmorParam.model_id;
            heroModelInfo.attachArmorTextureId = attachArmorParam.texture_id;
            heroModelInfo.attachJoint = attachArmorParam.joint_name;
        }
        
        //init
        heroModel.Initialize(heroModelInfo, false, null, param.layerName);

        return heroModel;
    }

	#region Mono

    /// <summary>
    /// Awakeでは、コンポーネントの初期化等の準備処理を行います。<br />
    /// </summary>
	public override void Awake()
	{
        base.Awake();
	}
    
    
    /// <summary>
    /// Startでは、情報の格納などのゲームに用いられる 変数の初期化処理を行います。<br />
    /// </summary>
    public override void Start()
    {
        base.Start();

        // The missing Initialize call is only logged. CreateModel still starts and depends on
        // m_info.
        if (!m_isInitialized)
        {
         DebugLog.LogError("初期化されていません。Initializeメソッドをコールしてください。");
        }
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        // The coroutine runs on the shared CoroutineManager, not on this component, so it is not
        // stopped when this component is destroyed. That is why CreateModel keeps checking this ==
        // null after each wait.
        coroutineManager.StartCoroutine(CreateModel());
    }

    /// <summary>
    /// 毎フレーム呼ばれる更新処理です。<br />
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// MonobehaviourのDestroy関数<br />
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Releases the loaded resources whenever Unity destroys the component.
        Destroy();
    }

    //初期化を解除
    public void Destroy()
    {
        // Releases assets by name. These are the armor ids, which CreateModel may already have
        // replaced with the initial models, the hero's initial models in every case, and each
        // recorded animation clip. It then destroys the live part objects and asks the resource
        // manager to unload. It reads m_info, so Initialize must have run first.
        ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        HeroParam heroParam = paramManager.GetHeroParam(m_info.heroId);

        //防具の解放
        resourceManager.RequestDestroy(m_info.bodyArmorModelId);
        resourceManager.RequestDestroy(m_info.headArmorModelId);
        resourceManager.RequestDestroy(m_info.attachArmorModelId);
        if (heroParam != null)
        {
            resourceManager.RequestDestroy(heroParam.initial_body_model);
            resourceManager.RequestDestroy(heroParam.initial_head_model);
            resourceManager.RequestDestroy(heroParam.initial_attachment_model);
        }
        if(m_loadAnimationNameList != null)
        {
            foreach(string anim in m_loadAnimationNameList)
            {
                resourceManager.RequestDestroy(anim);
            }
            m_loadAnimationNameList.Clear();
        }

        foreach (GameObject model in m_heroModel)
        {
            NGUITools.Destroy(model);
        }
        resourceManager.UnLoad();
    }
    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(HeroModelInfo info, bool isAddColider = true, System.Action callBack = null, string layerName = "Character")
    {
        m_isInitialized = true;
        m_isFinished = false;
        m_info = info;
        m_createCallBack = callBack;
        m_layerName = layerName;
        if (isAddColider)
        {
            GameObjectUtility.SafeAddModelCollider(this.gameObject);
        }
    }

    /// <summary>
    /// Loads and assembles the parts in a fixed order: body, head, face, hair, shader, attachment,
    /// weapon. Each later part binds to or attaches under the body. After each asynchronous wait
    /// the method stops if this component has been destroyed.
    /// </summary>
    public IEnumerator CreateModel()
    {
        // Unity makes a destroyed component compare equal to null, so this catches destruction
        // that happened before the coroutine started.
        if (this == null) { Destroy(); yield break; }
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        // An id of zero or below ends creation without any log, so IsGenerated stays false.
        if(m_info.heroId <= 0)
        {
            yield break;
        }

        HeroParam heroParam = paramManager.GetHeroParam(m_info.heroId);
        if(heroParam == null)
        {
            DebugLog.LogError("ヒーローパラムがありません。 ID:" + m_info.heroId);
            yield break;
        }

        // Empty ids are filled from the hero's initial equipment, and this writes into m_info. For
        // example, hidden head armor arrives with empty ids and ends up with the initial head
        // model id, but isHeadArmorHidden still prevents it from loading below.
        if(string.IsNullOrEmpty(m_info.bodyArmorModelId)) { m_info.bodyArmorModelId = heroParam.initial_body_model; }
        if (string.IsNullOrEmpty(m_info.bodyArmorTextureId)) { m_info.bodyArmorTextureId = heroParam.initial_body_texture; }
        if (string.IsNullOrEmpty(m_info.headArmorModelId)) { m_info.headArmorModelId = heroParam.initial_head_model; }
        if (string.IsNullOrEmpty(m_info.headArmorTextureId)) { m_info.headArmorTextureId = heroParam.initial_head_texture; }
        if (string.IsNullOrEmpty(m_info.attachArmorModelId)) { m_info.attachArmorModelId = heroParam.initial_attachment_model; }
        if (string.IsNullOrEmpty(m_info.attachArmorTextureId)) { m_info.attachArmorTextureId = heroParam.initial_attachment_texture; }

        //bodyArmorModel
        GameObject bodyResource = null;
        if (!string.IsNullOrEmpty(m_info.bodyArmorModelId))
        {
            bool isLoaded = false;
            // The callback sets isLoaded whether the asset was found or not, and WaitWhile
            // suspends the coroutine until then. If the component is already gone, the callback
            // releases the resources instead of keeping the result.
            resourceManager.LoadAssetAsync(m_info.bodyArmorModelId,
                (obj) =>
                {
                    if (this != null)
                    {
                        bodyResource = obj as GameObject;
                    }
                    else { Destroy(); }
                    isLoaded = true;
                }
                );
            yield return new WaitWhile(() => { return !isLoaded; });

            if (this == null) { Destroy(); yield break; }
        }
        else
        {
            bool isLoaded = false;
            resourceManager.LoadAssetAsync(heroParam.initial_body_model,
                (obj) =>
                {
                    if (this != null)
                    {
                        bodyResource = obj as GameObject;
                    }
                    else { Destroy(); }
                    isLoaded = true;
                }
                );
            yield return new WaitWhile(() => { return !isLoaded; });

            if (this == null) { Destroy(); yield break; }
        }

        // A body that loaded is cloned with every renderer disabled and then textured. If it did
        // not load, the initial body model is tried once more, and creation stops if that also
        // fails.
        GameObject bodyObj = null;
        if(bodyResource != null)
        {
            bodyObj = GameObject.Instantiate(bodyResource) as GameObject;
            if (bodyObj == null) { yield break; }
            // The renderers stay off until _InitAnimator turns them on, so the half-built parts
            // are never drawn.
            bodyObj.GetComponentsInChildren<Renderer>().ToList().ForEach(e => { e.enabled = false; });
            m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY] = bodyObj;
            Texture bodyTexture = null;
            if (!string.IsNullOrEmpty(m_info.bodyArmorTextureId))
            {
                bodyTexture = MahotobiUtility.GetBodyArmorTexture(m_info.bodyArmorTextureId);
            }
            else
            {
                bodyTexture = MahotobiUtility.GetBodyArmorTexture(heroParam.initial_body_texture);
            }
            if (bodyTexture != null)
            {
                ModelUtility.SetMaterialsTextureInChildren(bodyObj, bodyTexture);
            }
        }
        else
        {
            //やっぱりだめだったら...
            DebugLog.LogError("防具が生成できませんでした。初期装備で生成します。");
            bool isLoaded = false;
            resourceManager.LoadAssetAsync(heroParam.initial_body_model,
                (obj) =>
                {
                    if (this != null)
                    {
                        bodyResource = obj as GameObject;
                    }
                    else { Destroy(); }
                    isLoaded = true;
                }
                );
            yield return new WaitWhile(() => { return !isLoaded; });

            if (this == null) { Destroy(); yield break; }
            if(bodyResource == null) { yield break; }
            bodyObj = GameObject.Instantiate(bodyResource) as GameObject;
            if(bodyObj == null) { yield break; }
            bodyObj.GetComponentsInChildren<Renderer>().ToList().ForEach(e => { e.enabled = false; });
            m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY] = bodyObj;
            Texture bodyTexture = null;
            bodyTexture = MahotobiUtility.GetBodyArmorTexture(heroParam.initial_body_texture);
            if (bodyTexture != null)
            {
                ModelUtility.SetMaterialsTextureInChildren(bodyObj, bodyTexture);
            }
        }

        //headArmorModel
        GameObject headResource = null;
        // Four cases. An id that is set and not hidden loads that id. An empty id that is not
        // hidden loads the initial head model. Both hidden cases leave headResource null and build
        // no head.
        if (!string.IsNullOrEmpty(m_info.headArmorModelId))
        {
            if (!m_info.isHeadArmorHidden)
            {
                bool isLoaded = false;
                resourceManager.LoadAssetAsync(m_info.headArmorModelId,
                                        (obj) =>
                                        {
                                            if (this != null)
                                            {
                                                headResource = obj as GameObject;
                                            }
                                            else { Destroy(); }
                                            isLoaded = true;
                                        }
                                        );
                yield return new WaitWhile(() => { return !isLoaded; });

                if (this == null) { Destroy(); yield break; }
            }
            else
            {
                headResource = null;
            }
        }
        else
        if (!m_info.isHeadArmorHidden)
        {
            bool isLoaded = false;
            resourceManager.LoadAssetAsync(heroParam.initial_head_model,
                                        (obj) =>
                                        {
                                            if (this != null)
                                            {
                                                headResource = obj as GameObject;
                                            }
                                            else { Destroy(); }
                                            isLoaded = true;
                                        }
                                        );
            yield return new WaitWhile(() => { return !isLoaded; });

            if (this == null) { Destroy(); yield break; }
        }
        else
        {
            headResource = null;
        }

        if (headResource != null)
        {
            GameObject headObj = GameObject.Instantiate(headResource) as GameObject;
            headObj.GetComponentsInChildren<Renderer>().ToList().ForEach(e => { e.enabled = false; });
            m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HEAD] = headObj;
            Texture headTexture;
            if (!string.IsNullOrEmpty(m_info.headArmorTextureId))
            {
                headTexture = MahotobiUtility.GetHeadArmorTexture(m_info.headArmorTextureId);
            }
            else
            {
                headTexture = MahotobiUtility.GetHeadArmorTexture(heroParam.initial_head_texture);
            }
            if (headTexture != null)
            {
                ModelUtility.SetMaterialsTextureInChildren(headObj, headTexture);
            }

            // This visits every transform, including inactive ones. Only objects with a
            // SkinnedMeshRenderer are rebound, and ReplaceBone moves them under the body.
            // Destroying headObj afterwards therefore removes only the leftover head skeleton.
            foreach (Transform child in headObj.GetComponentsInChildren<Transform>(true))
            {
                SkinnedMeshRenderer mesh = child.GetComponent<SkinnedMeshRenderer>();
                if (mesh == null)
                {
                    continue;
                }

                ReplaceBone(bodyObj, child.gameObject);
            }

            GameObject.Destroy(headObj);
        }

        //faceModel
        GameObject faceResource = MahotobiUtility.GetFaceModel(heroParam.face_model_id);
        if (faceResource != null)
        {
            GameObject faceObj = GameObject.Instantiate(faceResource, Vector3.zero, Quaternion.identity) as GameObject;
            faceObj.GetComponentsInChildren<Renderer>().ToList().ForEach(e => { e.enabled = false; });
            m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_FACE] = faceObj;
            Texture faceTexture = MahotobiUtility.GetFaceTexture(heroParam.face_texture_id);
            if (faceTexture != null)
            {
                ModelUtility.SetMaterialsTextureInChildren(faceObj, faceTexture);
            }

            foreach (Transform child in faceObj.GetComponentsInChildren<Transform>(true))
            {
                SkinnedMeshRenderer mesh = child.GetComponent<SkinnedMeshRenderer>();
                if (mesh == null)
                {
                    continue;
                }

                ReplaceBone(bodyObj, child.gameObject);
                // If the face has several skinned meshes, the last one visited is kept for
                // ChangeFace.
                m_faceSkinnedMesh = mesh;
            }

            GameObject.Destroy(faceObj);
        }

        //hairModel
        if (!m_info.hairHiddenFlag)
        {
            GameObject hairResource = MahotobiUtility.GetHairModel(heroParam.hair_model_id);
            if (hairResource != null)
            {
                GameObject hairObj = GameObject.Instantiate(hairResource, Vector3.zero, Quaternion.identity) as GameObject;
                
                hairObj.GetComponentsInChildren<Renderer>().ToList().ForEach(e => { e.enabled = false; });
                
                m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_HAIR] = hairObj;
                // The hair texture is fetched with the same helper as the face texture.
                Texture hairTexture = MahotobiUtility.GetFaceTexture(heroParam.hair_texture_id);
                if (hairTexture != null)
                {
                    ModelUtility.SetMaterialsTextureInChildren(hairObj, hairTexture);
                }

                foreach (Transform child in hairObj.GetComponentsInChildren<Transform>(true))
                {
                    SkinnedMeshRenderer mesh = child.GetComponent<SkinnedMeshRenderer>();
                    if (mesh == null)
                    {
                        continue;
                    }

                    ReplaceBone(bodyObj, child.gameObject);
                }
                UnityEngine.Object.Destroy(hairObj);
            }
        }

        // One shader is applied to every renderer in the slots filled so far. The attachment and
        // weapon are created after this step and set their own shaders.
        Shader cShader = Resources.Load("Shader/CharacterTextureShader") as Shader;

        foreach (GameObject model in m_heroModel)
        {
            if (model != null)
            {
                Renderer[] renderers = model.GetComponentsInChildren<Renderer>();
                foreach (var r in renderers)
                {
                    r.material.shader = cShader;
                }
            }
        }

        if (!string.IsNullOrEmpty(m_info.attachArmorModelId))
        {
            //アタッチ
            bool isLoaded = false;
            // The attachment is built in its own coroutine. Its completion callback sets the flag
            // this method waits on.
            coroutineManager.Coroutine(_CreateAttachModel(), () => { isLoaded = true; });
            yield return new WaitWhile(() => { return !isLoaded; });

            if (this == null) { Destroy(); yield break; }
        }

        // The weapon is built at once. It needs the body's weapon joint, so it must come after the
        // body exists.
        _CreateWeaponModel();

        NGUITools.DestroyChildren(transform);
        Transform modelTran = bodyObj.transform;
        if (this != null)
        {
            NGUITools.DestroyChildren(transform);
            // The body becomes a child of this object at the origin with unit scale.
            // LookRotation(Vector3.back) turns it 180 degrees around Y.
            modelTran.transform.SetParent(transform);
            modelTran.localPosition = new Vector3(0f, 0f, 0f);
            modelTran.localRotation = Quaternion.LookRotation(Vector3.back);
            modelTran.localScale = Vector3.one;

            // Bodies with hero_type 2, or marked is_guri, are shrunk to 0.75 in every axis and
            // given a HeroModelBoneComponent set up with this hero id.
            if (heroParam.hero_type == 2 || heroParam.is_guri)
            {
                bodyObj.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                HeroModelBoneComponent comp = bodyObj.AddComponent<HeroModelBoneComponent>();
                comp.Initialize(m_info.heroId);
            }

            // The skinned meshes stay hidden until the animator is ready.
            SetVisibleOnlySkin(false);

            // The animator setup is scheduled through the coroutine manager with a zero delay
            // instead of being called directly here.
            coroutineManager.ExecuteCoroutineAction(() => { _InitAnimator(); }, 0f);
        }
        else
        {
            Destroy();
        }
    }

	/// <summary>
	/// Replaces the shader on every renderer of every live part. Reading Renderer.material gives
	/// each renderer its own material instance.
	/// </summary>
	public void ChangeShader(Shader shader)
    {
        foreach (GameObject model in m_heroModel)
        {
            if (model != null)
            {
                Renderer[] renderers = model.GetComponentsInChildren<Renderer>();
                foreach (var r in renderers)
                {
                    r.material.shader = shader;
                }
            }
        }
    }

    /// <summary>
    /// Overwrites each material color with white at the given alpha, so any earlier tint is lost.
    /// For example, 0.5 gives (1, 1, 1, 0.5).
    /// </summary>
    public void SetAlpha(float alpha)
    {
        foreach (GameObject model in m_heroModel)
        {
            if (model != null)
            {
                Renderer[] renderers = model.GetComponentsInChildren<Renderer>();
                foreach (var r in renderers)
                {
                    r.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
                }
            }
        }
    }

    public void SetPosition(Vector3 pos)
    {
        // Index 1 is the body slot, so the body must already exist when this is called.
        Transform modelTran = m_heroModel[1].transform;
        modelTran.localPosition = pos;
    }

    /// <summary>
    /// Loads the attachment model and joins it to the body. It is either placed at a named joint or
    /// rebound to the body's bones. A missing body, asset, instance or joint ends it early, leaving
    /// no attachment.
    /// </summary>
    private IEnumerator _CreateAttachModel()
    {
        ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
        if (this == null) { Destroy(); yield break; }

        GameObject body = GetBody();
        if (body == null)
        {
            yield break;
        }
        bool isLoaded = false;
        GameObject attachResource = null;
        // Uses the same wait-on-flag loading pattern as the body and head in CreateModel.
        resourceManager.LoadAssetAsync(m_info.attachArmorModelId,
                (obj) =>
                {
                    if (this != null)
                    {
                        attachResource = obj as GameObject;
                    }
                    else { Destroy(); }
                    isLoaded = true;
                }
            );
        yield return new WaitWhile(() => { return !isLoaded; });

        if (this == null) { Destroy(); yield break; }
        if (attachResource == null)
        {
            yield break;
        }

        GameObject attachModelObject = GameObject.Instantiate(attachResource) as GameObject;
        if (attachModelObject == null)
        {
            yield break;
        }
        attachModelObject.GetComponentsInChildren<Renderer>().ToList().ForEach(e => { e.enabled = false; });
        m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_ATTACH] = attachModelObject;
        Texture attachTexture = MahotobiUtility.GetAttachTexture(
            m_info.attachArmorTextureId);

        // The attachment gets the character shader only when its texture was found.
        if (attachTexture != null)
        {
            ModelUtility.SetMaterialsTextureInChildren(attachModelObject, attachTexture);
            Shader shader = Resources.Load("Shader/CharacterTextureShader") as Shader;
            if (attachModelObject != null)
            {
                Renderer[] renderers = attachModelObject.GetComponentsInChildren<Renderer>();
                foreach (var r in renderers)
                {
                    r.material.shader = shader;
                }
            }
        }

        if (!string.IsNullOrEmpty(m_info.attachJoint))
        {
            GameObject joint = body.FindDeep(m_info.attachJoint);
            if (joint == null)
            {
                DebugLog.LogError("アタッチのジョイントが見当たらない:"+m_info.attachJoint);
                yield break;
            }
            // GetComponentsInChildren lists the root first. Every transform is moved to the
            // joint's parent and reset, so the whole hierarchy is flattened there. The empty
            // attachment root and the original joint are then destroyed, and the attachment takes
            // the joint's place.
            Transform[] children = attachModelObject.GetComponentsInChildren<Transform>(true);
            foreach (Transform element in children)
            {
                element.parent = joint.transform.parent;
                element.gameObject.ResetTransform();
            }
            UnityEngine.Object.Destroy(attachModelObject);
            UnityEngine.Object.Destroy(joint);
        }
        else
        {
            ReplaceBone(body, attachModelObject);
            UnityEngine.Object.Destroy(attachModelObject);
        }
    }

    /// <summary>
    /// Places the weapon at the body's "R_Wep" joint. All of its transforms are moved to that
    /// joint's parent, and then the weapon root and the joint are destroyed. Without the joint, an
    /// error is logged and no weapon is created.
    /// </summary>
    private void _CreateWeaponModel()
    {
        GameObject body = GetBody();
        if(body == null) { return; }
        GameObject attachSlot = body.FindDeep("R_Wep");
        if (attachSlot == null)
        {
            DebugLog.LogError("アタッチ位置が見当たらない");
            return;
        }

        GameObject weaponResource = MahotobiUtility.GetWeaponModel(
            m_info.weaponModelId);
        if (weaponResource == null)
        {
            return;
        }

        GameObject weaponModelObject = GameObject.Instantiate(weaponResource) as GameObject;
        if (weaponModelObject == null)
        {
            return;
        }
        weaponModelObject.GetComponentsInChildren<Renderer>().ToList().ForEach(e => { e.enabled = false; });
        m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_WEAPON] = weaponModelObject;
        Texture weaponTexture = MahotobiUtility.GetWeaponTexture(
            m_info.weaponTextureId);
        if (weaponTexture != null)
        {
            ModelUtility.SetMaterialsTextureInChildren(weaponModelObject, weaponTexture);
        }
        // Weapons use their own weapon shader, not the character shader applied in CreateModel.
        Shader wShader = Resources.Load("Shader/WeaponTextureShader") as Shader;
        if (weaponModelObject != null)
        {
            Renderer[] renderers = weaponModelObject.GetComponentsInChildren<Renderer>();
            foreach (var r in renderers)
            {
                r.material.shader = wShader;
            }
        }

        Transform[] weaponChildren = weaponModelObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform element in weaponChildren)
        {
            element.parent = attachSlot.transform.parent;
        }
        UnityEngine.Object.Destroy(weaponModelObject);
        UnityEngine.Object.Destroy(attachSlot);
    }

    /// <summary>
    /// Rebinds every skinned mesh under target to the bones of root that have the same names, then
    /// moves the mesh under root, so that it follows root's skeleton and animator. Names not found
    /// in root are logged.
    /// </summary>
    private void ReplaceBone(GameObject root,GameObject target)
    { 
        if(target == null)
        {
            return;
        }
        SkinnedMeshRenderer[] meshes = target.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer mesh in meshes)
        {
            string rootBoneName = mesh.rootBone.name;
            int errorBoneCount = 0;
            Transform[] boneTransformArray = new Transform[mesh.bones.Length];
            foreach(Transform bone in mesh.bones)
            {
                Transform findBone = FindBoneName(root, bone.name);
                if(findBone != null)
                {
                    // Found bones are written at consecutive indices, counted by errorBoneCount.
                    // When every bone is found, bones [A, B, C] become root's [A', B', C'] in the
                    // same order.
                    boneTransformArray[errorBoneCount] = findBone;
                    errorBoneCount++;
                    // The root bone is swapped only when a matched bone has the same name as the
                    // mesh's original root bone.
                    if(findBone.name.Equals(rootBoneName))
                    {
                        mesh.rootBone = findBone;
                    }
                    continue;
                }

                DebugLog.LogError("ボーンが見つかりませんでした。名前：" + bone.name);
            }
            mesh.bones = boneTransformArray;
            mesh.transform.SetParent(root.transform);
        }
    }

    /// <summary>
    /// Searches every transform under root, including inactive ones and root itself, and returns
    /// the first one whose name matches exactly, or null if there is none. It does a full scan for
    /// each bone.
    /// </summary>
    private Transform FindBoneName(GameObject root, string name)
    {
        Transform[] childs = root.GetComponentsInChildren<Transform>(true);
        foreach(Transform child in childs)
        {
            if(child.name == name)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Changes only the skinned mesh renderers under the body. Other renderers, such as the mesh
    /// renderers moved over from the weapon, are left as they are.
    /// </summary>
    public void SetVisibleOnlySkin(bool visible)
    {
        GameObject body = GetBody();
        if(body != null)
        {
            foreach(SkinnedMeshRenderer mesh in body.transform.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                if(mesh != null)
                {
                    mesh.enabled = visible;
                }
            }
        }
    }

    /// <summary>
    /// Returns null until CreateModel has built the body.
    /// </summary>
    public GameObject GetBody()
    {
        return m_heroModel[(int)HERO_MODEL_TYPE.HERO_MODEL_TYPE_BODY];
    }

    /// <summary>
    /// Completes creation. It loads the hero's animator controller from the "ChrModel/Animator/"
    /// path, reuses or adds the Animator on the body, wraps the controller in the override
    /// controller, plays m_info.animName from the start on layer 0, and then replaces the common
    /// clips.
    /// </summary>
    public void _InitAnimator()
    {
        if(this == null || GetBody() == null) { Destroy(); return; }
        ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        HeroParam heroParam = paramManager.GetHeroParam(m_info.heroId);
        ChrAnimParam chrAnimParam = paramManager.GetChrAnimParam(heroParam.chr_anim_id);
        string path = "ChrModel/Animator/" + chrAnimParam.animator_name;
        Object Resource = resourceManager.LoadResource(path);
        RuntimeAnimatorController mAnimatorController = Resource as RuntimeAnimatorController;
        // Animator Setup
        Animator animator = GetBody().GetComponent<Animator>();
        if (animator == null)
        {
            animator = GetBody().AddComponent<Animator>();
        }
        m_animator = animator;
        m_animator.runtimeAnimatorController = mAnimatorController;
        if (m_animator != null)
        {
            m_overrideController.runtimeAnimatorController = m_animator.runtimeAnimatorController;
            m_animator.runtimeAnimatorController = m_overrideController;
            m_animator.Play(m_info.animName, 0, 0.0f);
        }
        _LoadCommonOverrideAnimation(chrAnimParam);
        if (m_animator != null)
        {
            // AlwaysAnimate keeps the animation running even while the model is off screen.
            m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }
        SetVisibleOnlySkin(true);
        // Turns on every renderer under the body, including those that CreateModel disabled when
        // the parts were created.
        GetBody().GetComponentsInChildren<Renderer>().ToList().ForEach(e => { e.enabled = true; });

        if (!string.IsNullOrEmpty(m_layerName))
        {
            UIUtilities.UIUtility.SetLayer(this, m_layerName);
        }

        // This is set before the callback is scheduled, so PlayAnime calls made from now on play
        // at once instead of being queued.
        m_isFinished = true;
        if (m_createCallBack != null && m_animator != null)
        {
            CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
            coroutineManager.ExecuteCoroutineAction(m_createCallBack, 0f);
        }
    }

    /// <summary>
    /// Each clip named in the hero's animation parameters replaces the base clip whose original
    /// name matches the given state name. Empty names are skipped, and a name that matches no
    /// original clip changes nothing.
    /// </summary>
    private void _LoadCommonOverrideAnimation(ChrAnimParam chrAnimParam)
    {
        //コモン
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.idle_name), "Idle");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.walk_name), "Walk");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.damage_name), "Damage");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.dead_name), "Dead");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.knockback_name), "KnockBack");

        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.condition_start_name), "ConditionStart");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.condition_loop_name), "ConditionLoop");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.use_item_name), "UseItem");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.victory_name), "Victory");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.instruction_name), "Instruction");

        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.pray_start_name), "PrayStart");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.pray_loop_name), "PrayLoop");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.pray_end_name), "PrayEnd");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.unique_skill_name), "UniqueSkill");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.emotion_name), "Emotion");

        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.result_name), "Result");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.skill_trigger_name), "SkillTrigger");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.skill_warning_name), "SkillWarning");
        _SetOverrideAnimClip(_GetAnimClip(chrAnimParam.menu_idle_name), "MenuIdle");
    }

    private AnimationClip _GetAnimClip(string name)
    {
        if(string.IsNullOrEmpty(name))
        {
            return null;
        }
        
        // The name is recorded before loading, so Destroy releases it even when the load returns
        // null.
        m_loadAnimationNameList.Add(name);
        AnimationClip clip = ResourceManager.GetInstance().LoadAsset<AnimationClip>(name);
        return clip;
    }

    private void _SetOverrideAnimClip(AnimationClip clip, string name)
    {
        if (clip == null || m_overrideController == null || m_animator == null)
        {
            return;
        }
        // The clips getter returns a copy of the array, so the changed pairs must be written back
        // with the setter. Every pair whose original clip has the given name is replaced, not only
        // the first.
        AnimationClipPair[] clipPair = m_overrideController.clips;
        for (int i = 0; i < m_overrideController.clips.Length; i++)
        {
            if (m_overrideController.clips[i].originalClip.name.Equals(name))
            {
                clipPair[i].overrideClip = clip;
            }
        }
        m_overrideController.clips = clipPair;
        m_animator.runtimeAnimatorController = m_overrideController;
    }

    /// <summary>
    /// Does nothing before Initialize. After creation it plays at once. Before that, it chains a
    /// play onto the creation callback, so calls run in order: PlayAnime("A") followed by
    /// PlayAnime("B") plays A and then B once the animator is ready.
    /// </summary>
    public void PlayAnime(string name)
    {
        if (this == null || m_isInitialized == false)
        {
            return;
        }
        if (m_isFinished)
        {
            if (m_animator != null)
            {
                m_animator.Play(name, 0, 0.0f);
            }
        }
        else
        {
            if (m_createCallBack == null)
            {
                m_createCallBack = () =>
                {
                    if (m_animator != null)
                    {
                        m_animator.Play(name, 0, 0.0f);
                    }
                };
            }
            else
            {
                System.Action oldCallback = m_createCallBack;
                m_createCallBack = () =>
                {
                    oldCallback();
                    if (m_animator != null)
                    {
                        m_animator.Play(name, 0, 0.0f);
                    }
                };
            }
        }
    }

    /// <summary>
    /// The clip is loaded through _GetAnimClip, so its name is recorded and Destroy releases it.
    /// </summary>
    public void SetOverrideAnimToAssetBundle(string animName, string name)
    {
        _SetOverrideAnimClip(_GetAnimClip(animName), name);
    }

    /// <summary>
    /// The clip is loaded from the "ChrModel/AnimClip/" path and is not recorded for release by
    /// Destroy.
    /// </summary>
    public void SetOverrideAnimToPrefab(string animName, string name)
    {
        _SetOverrideAnimClip(Resources.Load<AnimationClip>("ChrModel/AnimClip/" + animName), name);
    }

    /// <summary>
    /// Moves the face texture's _MainTex offset. An offset of (0.25, 0) shifts sampling by a
    /// quarter of the texture width. Because sharedMaterial is changed, every renderer that uses
    /// that material is affected.
    /// </summary>
    public void ChangeFace(Vector2 offcet)
    {
        if (m_faceSkinnedMesh != null && m_faceSkinnedMesh.sharedMaterial != null)
        {
            m_faceSkinnedMesh.sharedMaterial.SetTextureOffset("_MainTex", offcet);
        }
    }

    /// <summary>
    /// After CreateModel runs, empty ids in this info hold the hero's initial equipment ids.
    /// </summary>
    public HeroModelInfo GetHeroModelInfo()
    {
        return m_info;
    }

    /// <summary>
    /// True only after _InitAnimator has finished. It stays false if creation stopped early.
    /// </summary>
    public bool IsGenerated()
    {
        return m_isFinished;
    }
}
