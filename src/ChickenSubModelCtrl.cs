/*
 * Manages a second model shown when the owner turns into a chicken. It instantiates the chicken
 * prefab from an asset bundle at a given pose, hides its skinned meshes and sets up a sub animator
 * that can swap the owner's active animator between the original and the chicken one.
 * ToggleChicken forwards that switch, while the visibility of the skins is controlled separately
 * through SetVisibleOnlySkin. Position and rotation accessors act on the model transform.
 */
using UnityEngine;


/// <summary>
/// 子機モデルの管理クラス
/// </summary>
public class ChickenSubModelCtrl : ChrModelCtrl
{
    // 変数宣言 ----------------
    GameObject m_chickenModel;   // 本体モデル
    SkinnedMeshRenderer[] m_chickenModelSkins;
    ChickenSubAnimatorCtrl m_subAnimator; // アニメーター


    ///////////
    // メソッド
    //////////
    // コンストラクタ
    public ChickenSubModelCtrl()
    {
    }
    
    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="owner">所有者</param>
    /// <param name="position">位置</param>
    /// <param name="quaternion">クォータニオン</param>
    public void Initialize(CharacterCtrl owner,Vector3 position, Quaternion quaternion)
    {
        // The model has to exist before the animator setup, which looks up its body.
        _CreateChickenSubModel(position, quaternion);

        // 初期状態は非表示
        SetVisibleOnlySkin(false);

        // The sub animator reaches the body through owner.GetChickenSubModelCtrl(), not through
        // this instance, so the owner must already return a controller with a body at this point.
        m_subAnimator = new ChickenSubAnimatorCtrl();
        if (m_subAnimator != null)
        {
            m_subAnimator.Initialize(owner);
        }
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public override void Update()
    {
        if (m_subAnimator != null)
        {
            m_subAnimator.Update();
        }

    }

    public override void Destroy()
    {
        base.Destroy();

        if (m_subAnimator != null)
        {
            // Lets the sub animator release, through the resource manager, the animator controller
            // it loaded, before the model is destroyed.
            m_subAnimator.OnDestroy();
            m_subAnimator = null;
        }

        GameObject.Destroy(m_chickenModel);
        m_chickenModel = null;
    }


    /// <summary>
    /// 子機本体を取得
    /// </summary>
    public override GameObject GetBody()
    {
        return m_chickenModel;
    }

    /// <summary>
    /// 可視／不可視の切り替え(スキンのみ。ヤマ赤印等は対象じゃない)
    /// ※切り替え対象はすべての子要素に対して実施する
    /// </summary>
    /// <param name="visible">可視（true/false:不可視）</param>
    public override void SetVisibleOnlySkin(bool visible)
    {
        // Iterates the renderers gathered at creation, inactive children included, so the model
        // must have been created.
        foreach (SkinnedMeshRenderer skin in m_chickenModelSkins)
        {
            skin.enabled = visible;
        }
    }


    /// <summary>
    /// 位置をセットする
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
    /// 位置を取得する
    /// </summary>
    public override Vector3 GetPosition()
    {
        GameObject body = GetBody();
        return body != null ? body.transform.position : Vector3.zero;
    }

    /// <summary>
    /// クオータニオンをセットする
    /// </summary>
    public override void SetQuaternion(Quaternion quat)
    {
        GameObject body = GetBody();
        if (body != null)
        {
            body.transform.rotation = quat;
        }
    }

    /// <summary>
    /// クオータニオンを取得する
    /// </summary>
    public override Quaternion GetQuaternion()
    {
        GameObject body = GetBody();
        return body != null ? body.transform.rotation : Quaternion.identity;
    }

    /// <summary>
    /// 子機モデルを生成
    /// </summary>
    void _CreateChickenSubModel(Vector3 position, Quaternion quaternion)
    {
        ParameterManager parameterManager 
                = GameManager.GetInstance().GetParamManager();
        // Without the parameter manager no model is created, and GetBody returns null.
        if(parameterManager == null)
        {
            return;
        }

        // Resourcesに登録したprefab名を指定
        string strAssetName = "c3000800";

        // ローカルパスからロード
        var resourceObject = AssetBundleUtility.LoadAsset<GameObject>(strAssetName);

        // 生成
        if (resourceObject != null)
        {
            // The prefab comes from an asset bundle, unlike the egg model, which uses Resources.
            m_chickenModel = GameObject.Instantiate(resourceObject, position, quaternion) as GameObject;
        }
        

        if (m_chickenModel == null)
        {
            DebugLog.LogError("体の生成に失敗しています:" + strAssetName);
            return;
        }

        // メッシュ取得
        m_chickenModelSkins = m_chickenModel.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
    }

    /// <summary>
    /// ニワトリ状態を切り替える
    /// </summary>
    public void ToggleChicken(bool isChangeChicken)
    {
        // true switches the owner's animator to the chicken one; false switches it back to the
        // original.
        m_subAnimator.ToggleChicken(isChangeChicken);
    }


}
