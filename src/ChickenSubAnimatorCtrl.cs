using UnityEngine;

/// <summary>
/// 子機のアニメーター管理クラス
/// </summary>
public class ChickenSubAnimatorCtrl
{
    // ----------------------------------
    // メンバ変数定義
    private CharacterCtrl m_owner;                  // オーナー
    // アニメーション
    Animator m_orgAnimator;
    Animator m_chickenAnimator;
    // ----------------------------------
    // メソッド定義
    // ----------------------------------
    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="owner"></param>
    public void Initialize(CharacterCtrl owner)
    {

        // The owner must already hold its chicken sub model and main model animator here.
        m_owner = owner;

        ChickenSubModelCtrl chickenSubModelCtrl = owner.GetChickenSubModelCtrl();


        // リソース管理
        ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
        // Resourcesから子機アニメーションコントローラーを取得
        string strAssetName = "ChrModel/Animator/" + m_owner.GetAnimParam().animator_name;
        // Loaded through the resource manager; OnDestroy releases the same path.
        var chickenObject = resourceManager.LoadResource(strAssetName, ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_NORMAL);


        GameObject obj = chickenSubModelCtrl.GetBody();
        m_orgAnimator = m_owner.GetModelCtrl().GetChrAnimator().GetAnimator();
        m_chickenAnimator = obj.GetComponent<Animator>();
        if (m_chickenAnimator == null)
        {
            m_chickenAnimator = obj.AddComponent<Animator>();
        }

        m_chickenAnimator.runtimeAnimatorController = chickenObject as RuntimeAnimatorController;
        if (m_orgAnimator != null)
        {
            // Assumes the owner's controller is an override controller: a copy of it has its base
            // switched to the chicken controller, and the chicken Animator then uses it, so the
            // owner's overrides carry over.
            var orgController = Object.Instantiate(m_orgAnimator.runtimeAnimatorController) as AnimatorOverrideController;
            orgController.runtimeAnimatorController = m_chickenAnimator.runtimeAnimatorController;
            m_chickenAnimator.runtimeAnimatorController = orgController;
        }
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    public void Update()
    {
    }

    /// <summary>
    /// ニワトリ状態を切り替える
    /// </summary>
    public void ToggleChicken(bool isChangeChicken)
    {
        // Switches which Animator the owner's model plays through; both were set in Initialize.
        if (isChangeChicken)
        {
            m_owner.GetModelCtrl().GetChrAnimator().SetAnimator(m_chickenAnimator);
        }
        else
        {
            m_owner.GetModelCtrl().GetChrAnimator().SetAnimator(m_orgAnimator);
        }
    }


    public void OnDestroy()
    {
        ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
        var animParam = m_owner.GetAnimParam();

        if (animParam != null)
        {
            // Released by the same path used to load it, as long as animation params are still
            // present.
            resourceManager.RequestDestroy("ChrModel/Animator/" + animParam.animator_name);
        }
    }
}
