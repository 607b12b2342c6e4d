/*
 * Drives the Animator on a map object's model. Initialize loads a controller from Resources under
 * "Object/Animator/", reuses or adds an Animator on the model's GameObject, and assigns the
 * controller. PlayAnime, SetTrigger and Destroy do nothing when no Animator was set up;
 * IsDamageFinish needs one to exist.
 */
using UnityEngine;

using DungeonMapDefine;

public class ObjectAnimatorCtrl
{
    /// <summary>
    /// アニメーター
    /// </summary>
    private Animator m_animator;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ObjectAnimatorCtrl()
    {
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="objectCtrl"></param>
    /// <param name="initParam"></param>
    public void Initialize(ObjectModelCtrl modelCtrl, DungeonMapObjectCtrl objectCtrl, DUNGEON_MAP_OBJECT_INIT_PARAM initParam)
    {
        //アニメーションファイルが存在すれば
        if (initParam.animatorFileName != string.Empty)
        {
            // The load happens before the model check. If it returns null, an Animator is still
            // attached, but with no controller.
            Object animeObj = Resources.Load("Object/Animator/" + initParam.animatorFileName);

            GameObject modelObject = modelCtrl.GetGameObject();

            if (modelObject != null)
            {
                m_animator = modelObject.GetComponent<Animator>();
                if (m_animator == null)
                {
                    //存在しなければアタッチする
                    m_animator = modelCtrl.GetGameObject().AddComponent<Animator>();
                }

                if (animeObj != null)
                {
                    //アニメーションファイルをセットする
                    m_animator.runtimeAnimatorController = animeObj as RuntimeAnimatorController;
                }
            }
        }
    }

    public void Update()
    {
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public void Destroy()
    {
        // Removes only the Animator component. The model GameObject belongs to ObjectModelCtrl.
        if (m_animator != null)
        {
            GameObject.Destroy(m_animator);
            m_animator = null;
        }
    }

    /// <summary>
    /// アニメーションの再生
    /// </summary>
    /// <param name="name"></param>
    public void PlayAnime(string name)
    {
        if (m_animator != null)
        {
            // Restarts the state on layer 0 from normalized time 0, even if it is already playing.
            m_animator.Play(name, 0, 0);
        }
    }

    public void SetTrigger(string triggerName)
    {
        if (m_animator != null)
        {
            m_animator.SetTrigger(triggerName);
        }
    }

    /// <summary>
    /// ダメージを受けるアニメーションが終わったか
    /// </summary>
    /// <returns></returns>
    public bool IsDamageFinish()
    {
        // Uses m_animator without a null check, so it relies on Initialize having found or added
        // one.
        AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);

        bool tag = stateInfo.IsTag("Finish");

        // normalizedTime reaches 1 when the clip has played through once, whatever its length in
        // seconds.
        if (tag && stateInfo.normalizedTime >= 1.0f)
        {
            return true;
        }

        return false;
    }
}
