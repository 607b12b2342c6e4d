/*
 * Wraps the Animator on an egg model. Initialize loads the egg animation controller from Resources
 * and puts it on the model body. The queries read layer 0's current state, so the egg controller
 * can tell when the appear clip has ended and when the finish clip has played out. Subclasses
 * change only which tag counts as finished.
 */
using UnityEngine;

public class ChickenMakeEggAnimatorCtrl
{
    // 変数宣言 ----------------
    protected CharacterCtrl m_owner;                      // 親機character
    protected Animator m_animator;    // アニメーター
    bool m_isFinish;            // 終了フラグ

    // メソッド ----------------

    // コンストラクタ
    public ChickenMakeEggAnimatorCtrl()
    {
    }

    /// 初期化処理
    public void Initialize(CharacterCtrl owner,ChickenMakeEggModelCtrl modelCtrl)
    {
        m_owner = owner;

        // Resourceからアニメーションコントローラーを取得
        string strAssetName = "Object/Animator/MakeEggAnimationController";
        var eggControllerObject = Resources.Load(strAssetName);

        GameObject obj = modelCtrl.GetBody();
        // The model body must exist here; an Animator already on it is reused, otherwise one is
        // added.
        m_animator = obj.GetComponent<Animator>();
        if (m_animator == null)
        {
            m_animator = obj.AddComponent<Animator>();
        }

        m_animator.runtimeAnimatorController = eggControllerObject as RuntimeAnimatorController;
    }

    /// 毎フレーム処理
    public void Update()
    {
    }

    /// 終了処理
    public void Destroy()
    {
        // Removes only the Animator component; the model GameObject is destroyed by the model
        // controller.
        if (m_animator != null)
        {
            GameObject.Destroy(m_animator);
            m_animator = null;
        }
    }

    /// アニメ再生
    public void PlayAnime(string name)
    {
        if (m_animator != null)
        {
            // Restarts the named state on layer 0 from its beginning, even if it is already
            // playing.
            m_animator.Play(name, 0, 0f);
        }
    }

    /// トリガー再生
    public void SetTrigger(string triggerName)
    {
        if (m_animator != null)
        {
            m_animator.SetTrigger(triggerName);
        }
    }
    
    /// <summary>
    /// 出現アニメーション中か
    /// </summary>
    /// <returns>true:出現アニメーション中</returns>
    public bool IsAppering()
    {
        var stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);
        bool isState = stateInfo.IsTag("Appering");
        return isState;
    }

    /// <summary>
    /// アニメーションクリップの再生時間を経過したか
    /// </summary>
    /// <returns>true:再生時間は経過していない,false:再生時間を経過した</returns>
    public bool IsInClipLength()
    {
        // For example, a normalized time of 0.8 returns true and 1.2 returns false.
        var stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);

        // Compares normalized time against one full play of the clip.
        if (stateInfo.normalizedTime <= 1f)
        {
            return true;
        }

        return false;
    }

    /// 終了処理
    public virtual bool IsFinish()
    {
        var stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);
        // True only once a state tagged "Finish" has played through at least once; any other state
        // returns false whatever its time.
        bool isState = stateInfo.IsTag("Finish");

        if (isState)
        {
            if (stateInfo.normalizedTime >= 1f)
            {
                return true;
            }
        }
        return false;
    }
}
