/*
 * Creates a character's drop shadow once, during Initialize. It instantiates a prefab loaded from
 * Resources, swaps in a circle texture and enlarges it for bosses. It then parents the shadow to
 * the body model so the shadow follows it. SetAlpha later adjusts the alpha of the shadow's
 * texture.
 */
using UnityEngine;

/// <summary>
/// キャラクターの影に関する制御クラス
/// </summary>
public class ChrShadowCtrl
{
    private CharacterCtrl m_owner;

    /// <summary>
    /// 影オブジェクト
    /// </summary>
    private GameObject m_shadowObject;


    public ChrShadowCtrl()
    {
    }

    //++++++++++++++++++++++++public
    /// <summary>
    /// 初期化処理
    /// </summary>
    public virtual void Initialize(CharacterCtrl owner)
    {
        m_owner = owner;
        _CreateShadowObject();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public virtual void Update()
    {
    }

    /// <summary>
    /// 影オブジェクトの取得
    /// </summary>
    public virtual GameObject GetShadowObject()
    {
        return m_shadowObject;
    }

    public void SetAlpha(float alpha)
    {
        // Uses the first UITexture found on the shadow or its children, and changes nothing if
        // there is none.
        UITexture texture = m_shadowObject.GetComponentInChildren<UITexture>();
        if (null != texture)
        {
            texture.alpha = alpha;
        }
    }

    //++++++++++++++++++++++++private

    /// <summary>
    /// 影オブジェクトの作成
    /// </summary>
    private void _CreateShadowObject()
    {
        string path = "Shadow/Shadow";

        Object resource = Resources.Load(path);
        if (resource != null)
        {
            m_shadowObject = (Object.Instantiate(resource, Vector3.zero, Quaternion.identity)) as GameObject;
        }

        //キャラクターモデルの準備
        GameObject body = m_owner.GetModelCtrl().GetBody();
        if (body != null)
        {
            // Without a child named Texture, the shadow is left unparented at the world origin.
            GameObject texture_obj = GameObjectExtensions.FindDeep(m_shadowObject, "Texture", true);
            if (texture_obj == null)
            {
                return;
            }

            //テクスチャをセット
            UITexture uiTexture = texture_obj.GetComponent<UITexture>();
            Texture tex = Resources.Load<Texture>("Shadow/shadow_circle");
            uiTexture.mainTexture = tex;


            // Boss shadows are scaled 2.5 times on every axis of the texture child.
            if (m_owner.IsBoss())
            {
                Vector3 localScale = uiTexture.transform.localScale;
                localScale *= 2.5f;
                uiTexture.transform.localScale = localScale;
            }

            //影を親のモデルにセットする
            m_shadowObject.transform.parent = body.transform;

            //親座標のローカルにする
            m_shadowObject.transform.localPosition = Vector3.zero;
            m_shadowObject.transform.localRotation = Quaternion.identity;
            // The local transform is reset in body space before the world position and rotation
            // below override it.
            m_shadowObject.transform.localScale = Vector3.one;
            // This sets the world position from the body's world position, lifted 0.01 so the
            // shadow draws just above the floor.
            m_shadowObject.transform.position = body.transform.position + new Vector3(0, 0.01f, 0);
            // Points the object's forward axis at world up, whatever the body's rotation is at
            // this moment.
            m_shadowObject.transform.rotation = Quaternion.LookRotation(Vector3.up);
        }
    }
}
