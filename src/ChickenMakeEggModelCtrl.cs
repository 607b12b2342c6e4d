/*
 * Owns the egg's visible model. It instantiates the egg prefab from Resources at the owner's pose,
 * gathers its skinned meshes and retextures them to the colour in the egg controller's parameters.
 * It then creates the egg animator on the model body. The egg controller moves and turns the egg
 * through the position and rotation accessors, which act on the model transform and fall back to
 * zero or identity when no model exists. Destroy tears down the meshes, the model and the
 * animator.
 */
using System;
using UnityEngine;
using VectorUtility;
using CharacterDefine;

public class ChickenMakeEggModelCtrl : ChrModelCtrl
{
    // 変数宣言 ----------------
    protected GameObject m_eggModel;
    protected SkinnedMeshRenderer[] m_eggModelSkins;
    protected CharacterCtrl m_owner;
    /// <summary>
    /// Created by Initialize; the egg controller reads it through GetMakeEggAnimatorCtrl to time
    /// the move.
    /// </summary>
    protected ChickenMakeEggAnimatorCtrl m_eggAnimatorCtrl;
    ///////////
    // メソッド
    //////////
    // コンストラクタ
    public ChickenMakeEggModelCtrl()
    {

    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="owner">所有者</param>
    public virtual void Initialize(CharacterCtrl owner,ChickenMakeEggCtrl eggCtrl)
    {

        m_owner = owner;

        // The model and skin list must exist before recolouring and before the animator is
        // attached to the body.
        _CreateEggModel(owner.GetPosition(), owner.GetQuaternion());

        // Relies on eggCtrl having already chosen its parameters.
        _ChangeEggColor(eggCtrl.GetParam());

        m_eggAnimatorCtrl = new ChickenMakeEggAnimatorCtrl();
        if (m_eggAnimatorCtrl != null)
        {
            m_eggAnimatorCtrl.Initialize(m_owner,this);
        }

    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public override void Update()
    {
        if (m_eggAnimatorCtrl != null)
        {
            m_eggAnimatorCtrl.Update();
        }
    }

    /// <summary>
    /// 本体を取得
    /// </summary>
    public override GameObject GetBody()
    {
        return m_eggModel;
    }

    /// <summary>
    /// 位置をセット
    /// </summary>
    public override void SetPosition(Vector3 pos)
    {
        GameObject body = GetBody();
        if (body != null)
        {
            body.transform.position = pos;
        }
    }

    /// <summary>
    /// 位置を取得
    /// </summary>
    public override Vector3 GetPosition()
    {
        GameObject body = GetBody();
        return body != null ? body.transform.position : Vector3.zero;
    }

    /// <summary>
    /// クオータニオンをセット
    /// </summary>
    /// <param name="quat">クオータニオン</param>
    public override void SetQuaternion(Quaternion quat)
    {
        GameObject body = GetBody();
        if (body != null)
        {
            body.transform.rotation = quat;
        }
    }

    /// <summary>
    /// クオータニオンを取得
    /// </summary>
    public override Quaternion GetQuaternion()
    {
        GameObject body = GetBody();
        return body != null ? body.transform.rotation : Quaternion.identity;
    }

    /// <summary>
    /// 卵のモデルを生成
    /// </summary>
    /// <param name="position">位置</param>
    /// <param name="quaternion">クォータニオン</param>
    protected void _CreateEggModel(Vector3 position, Quaternion quaternion)
    {

        ParameterManager parameterManager
                = GameManager.GetInstance().GetParamManager();
        // Without the parameter manager no model is created, and m_eggModel stays null.
        if (parameterManager == null)
        {
            return;
        }

        // Resourcesに登録したprefab名を指定
        string strAssetName = "Object/Model/obj3010800";

        // ローカルパスからロード
        var resourceObject = Resources.Load(strAssetName);

        // 生成
        if (resourceObject != null)
        {
            m_eggModel = GameObject.Instantiate(resourceObject, position, quaternion) as GameObject;
        }

        // A failed load or instantiate logs an error and leaves the skin list unset; the true
        // argument in the lookup below also collects renderers on inactive children.
        if (m_eggModel == null)
        {
            DebugLog.LogError("モデルの生成に失敗しています:" + strAssetName);
            return;
        }

        // メッシュ取得
        m_eggModelSkins = m_eggModel.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
    }

    void _ChangeEggColor(ChickenEggRateParam param)
    {
        // 色を変える
        string strAssetName = string.Empty;

        // Maps egg_type to a texture path; white uses the same path that the bomb egg applies.
        switch ((EGG_COLOR_TYPE)param.egg_type)
        {
            // 白
            case EGG_COLOR_TYPE.EGG_COLOR_WHITE:
                strAssetName = "Object/Model/Textures/obj3010800";
                break;

            // 銀色
            case EGG_COLOR_TYPE.EGG_COLOR_SILVER:
                strAssetName = "Object/Model/Textures/obj3010800_silver";
                break;

            // 金色
            case EGG_COLOR_TYPE.EGG_COLOR_GOLD:
                strAssetName = "Object/Model/Textures/obj3010800_gold";
                break;
            // 虹
            case EGG_COLOR_TYPE.EGG_COLOR_RAINBOW:
                strAssetName = "Object/Model/Textures/obj3010800_rainbow";
                break;

            // 未実装はテクスチャを変更しない
            default:
                // Unknown types keep the path empty, so the texture is left unchanged.
                DebugLog.LogError("未実装の卵です。 ID:" + param.egg_type);
                break;

        }

        // 未実装の場合は何もしない
        if (strAssetName != string.Empty)
        {
            // テクスチャは子機テクスチャのため、現在はリソース直接指定
            Texture tex = Resources.Load(strAssetName) as Texture;

            // マテリアル差し替え
            foreach (SkinnedMeshRenderer mesh in m_eggModelSkins)
            {
              // Renderer.material gives each renderer its own material instance, so only this
              // egg's meshes change.
              mesh.material.mainTexture = tex;
            }
        }
    }

    public override void Destroy()
    {
        // Tears down in order: base cleanup, the collected skinned mesh components, the model
        // GameObject, then the animator controller's component.
        base.Destroy();

        if (m_eggModelSkins != null)
        {
            for (int i = 0; i < m_eggModelSkins.Length; i++)
            {
                var skin = m_eggModelSkins[i];
                if (skin != null)
                {
                    GameObject.Destroy(skin);
                }
                // Each entry is cleared even when its component was already gone.
                m_eggModelSkins[i] = null;
            }
            m_eggModelSkins = null;
        }

        if (m_eggModel != null)
        {
            GameObject.Destroy(m_eggModel);
            m_eggModel = null;
        }

        if (m_eggAnimatorCtrl != null)
        {
            m_eggAnimatorCtrl.Destroy();
        }
        m_eggAnimatorCtrl = null;
    }
    public ChickenMakeEggAnimatorCtrl GetMakeEggAnimatorCtrl()
    {
        return m_eggAnimatorCtrl;
    }

}
