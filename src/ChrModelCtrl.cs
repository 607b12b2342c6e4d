/*
 * Base model controller for a character. Almost every member is an empty or default virtual for
 * subclasses to override. The base itself keeps only the owner, a skill-selection event
 * subscription and a back-and-forth shake. Initialize adds _OnSelectBySkill to the event manager
 * and Destroy removes it, so the two must be paired. The shake relies on GetBody, which returns
 * null in this base class.
 */
using UnityEngine;

public class ChrModelCtrl
{
    /// <summary>
    /// shake_flg alternates the shake direction, and shake_time counts down the gap between shake
    /// steps.
    /// </summary>
    protected bool shake_flg = false;
    protected float shake_decay = 0.05f;
    protected float shake_time = 1f;

    protected Vector3 originPosition;
    protected Quaternion originRotation;
    protected float shake_intensity;

    protected bool m_isVisible = false;

    private CharacterCtrl m_owner;

    public ChrModelCtrl()
    {

    }

    public void Initialize(CharacterCtrl owner)
    {
        m_owner = owner;

        EventManager eventManager = GameManager.GetInstance().GetEventManager();
        eventManager.onSelectBySkill.Add(_OnSelectBySkill);
    }

    public void Shake()
    {
        originPosition = GetBody().transform.position;
        // Each step subtracts 0.05 from this starting intensity of 0.3, so the shake lasts roughly
        // six steps of 0.1 forward or back.
        shake_intensity = .3f;
    }

    protected virtual void _OnSelectBySkill(CharacterCtrl chara, DungeonMapDefine.POINT_TARGET_TYPE pointTargetType)
    {
    }

    public virtual void Destroy()
    {
        EventManager eventManager = GameManager.GetInstance().GetEventManager();
        eventManager.onSelectBySkill.Remove(_OnSelectBySkill);

        ChrAnimatorCtrl chrAnimator = GetChrAnimator();
        if (null != chrAnimator)
        {
            chrAnimator.Destroy();
        }
    }

    public virtual void ChangeFace(Vector2 offcet)
    {
    }

    public virtual void ChangeShader(Shader shader)
    {
    }

    public virtual GameObject GetBody()
    {
        return null;
    }

    public virtual ChrAnimatorCtrl GetChrAnimator()
    {
        return null;
    }

    public virtual void SetPosition(Vector3 pos)
    {
    }

    public virtual Vector3 GetPosition()
    {
        return Vector3.zero;
    }

    public virtual void SetQuaternion(Quaternion quat)
    {
    }

    public virtual Quaternion GetQuaternion()
    {
        return Quaternion.identity;
    }

    public virtual void SetVisible(bool visible)
    {
    }

    public virtual bool GetVisible()
    {
        return m_isVisible;
    }

    public virtual void SetVisibleOnlySkin(bool visible)
    {
    }

    public virtual void ToggleSwim(bool visible)
    {
    }

    public virtual void SetVisibleWepon(bool visible)
    {
    }

    public virtual void ChangeBodyTexture(string path)
    {
    }

    public virtual float GetAlpha()
    {
        return -1f;
    }
    public virtual void SetColor(Color color)
    {
    }

    public virtual void ChangeColor(Color color)
    {
    }

    public virtual void SetAlpha(float alpha)
    {
    }

    public virtual bool IsGenerateSuccess()
    {
        return false;
    }

    public virtual void SetLayer( int layer )
    {
    }

    /// <summary>
    /// shake_time drops by a fixed 0.02 per call rather than by frame time. Each step resets it to
    /// 0.05, so a step happens on every third call. Once intensity reaches zero or below, the body
    /// is snapped to the owner's regular position.
    /// </summary>
    public virtual void Update()
    {
        //揺れる
        if (shake_intensity > 0 && shake_time <= 0f)
        {
            if (shake_flg)
                GetBody().transform.Translate(Vector3.back / 10f);//各座標方向に定間隔に動かす
            else
                GetBody().transform.Translate(Vector3.forward / 10f);
            shake_intensity -= shake_decay;
            shake_time = .05f;
            shake_flg = !shake_flg;
            if (shake_intensity <= 0f)
            {
                GetBody().transform.position = m_owner.GetRegularPosition();
            }
        }
        if(shake_time > 0f)
        {
            shake_time -= 0.02f;
        }
    }
}
