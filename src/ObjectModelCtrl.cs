/*
 * Builds a map object's model. It loads the prefab from an asset bundle, spawns it at the map
 * position, puts an optional texture on its skinned meshes, and switches every renderer to a fixed
 * legacy shader. Then it creates an ObjectAnimatorCtrl, which fetches the spawned object back
 * through GetGameObject. Position, rotation and alpha calls all act on that spawned object and the
 * cached skinned meshes. Destroy removes the meshes, the object and the Animator component.
 */
using UnityEngine;

using DungeonMapDefine;

public class ObjectModelCtrl
{
    private ObjectAnimatorCtrl m_animatorCtrl;                //アニメーションコントローラー
    private GameObject m_gameObject;    
    private SkinnedMeshRenderer[] m_modelSkins = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ObjectModelCtrl()
    {
    }

    /// <summary>
    /// モデル生成
    /// </summary>
    /// <param name="objectCtrl"></param>
    public void Initialize(DungeonMapObjectCtrl objectCtrl, DUNGEON_MAP_OBJECT_INIT_PARAM initParam)
    {
        // Must come before the animator setup, which reads m_gameObject.
        _GenerateObject(initParam);

        m_animatorCtrl = new ObjectAnimatorCtrl();

        if (m_animatorCtrl != null)
        {
            m_animatorCtrl.Initialize(this, objectCtrl, initParam);
        }
    }

    public void Update()
    {
    }

    /// <summary>
    /// オブジェクトの生成
    /// </summary>
    /// <param name="initParam"></param>
    private void _GenerateObject(DUNGEON_MAP_OBJECT_INIT_PARAM initParam)
    {
        // ダウンロード出来たかどうかはここで判定
        Object res = AssetBundleUtility.LoadAsset<GameObject>(initParam.modelFileName);

        // On a missing prefab, m_gameObject and m_modelSkins stay null. The animator setup then
        // skips its work, but the transform accessors and SetAlpha need the object.
        if (res == null)
        {
            DebugLog.LogError("リソース無さそうです:" + initParam.modelFileName);
            return;
        }

        // mapPosition[0] becomes world X and mapPosition[1] becomes world Z, with Y at 0.
        Vector3 pos = new Vector3(initParam.mapPosition[0], 0, initParam.mapPosition[1]);

        m_gameObject = Object.Instantiate(res, pos, initParam.quat) as GameObject;

        // Passing true includes inactive children. The array is cached for the texture, SetAlpha
        // and Destroy.
        m_modelSkins = m_gameObject.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

        #region テクスチャ読み込み

        Texture tex = AssetBundleUtility.LoadAsset<Texture>(initParam.textureFileName);

        if (tex != null)
        {
            foreach (SkinnedMeshRenderer mesh in m_modelSkins)
            {
                // Reading renderer.material creates a per-renderer material instance, so each mesh
                // gets its own copy.
                mesh.material.mainTexture = tex;
            }
        }

        #endregion

        #region シェーダの書き替え用の参照スクリプト

        // Applies to every renderer under the object, not only the cached skinned meshes.
        Shader shader = Shader.Find("Legacy Shaders/Transparent/Cutout/Soft Edge Unlit");

        if (m_gameObject != null)
        {
            foreach (Renderer renderer in m_gameObject.GetComponentsInChildren<Renderer>())
            {
                renderer.material.shader = shader;
            }
        }

        #endregion
    }

    /// <summary>
    /// ゲームオブジェクトの取得
    /// </summary>
    /// <returns></returns>
    public GameObject GetGameObject()
    {
        return m_gameObject;
    }
    
    public Vector3 GetPosition()
    {
        return m_gameObject.transform.position;
    }

    public Quaternion GetQuaternion()
    {
        return m_gameObject.transform.rotation;
    }

    public void SetQuaternion(Quaternion qut)
    {
        m_gameObject.transform.rotation = qut;
    }

    public void SetPosition(Vector3 pos)
    {
        m_gameObject.transform.position = pos;
    }

    /// <summary>
    /// Destroys the skinned mesh components, then the GameObject, then the Animator component,
    /// clearing each reference.
    /// </summary>
    public virtual void Destroy()
    {
        if (m_modelSkins != null)
        {
            for (int i = 0; i < m_modelSkins.Length; i++)
            {
                SkinnedMeshRenderer mesh = m_modelSkins[i];
                if (mesh != null)
                {
                    Object.Destroy(mesh);
                }
                m_modelSkins[i] = null;
            }
            m_modelSkins = null;
        }

        if (m_gameObject != null)
        {
            GameObject.Destroy(m_gameObject);
            m_gameObject = null;
        }

        if (m_animatorCtrl != null)
        {
            m_animatorCtrl.Destroy();
        }

        m_animatorCtrl = null;
    }

    public virtual void SetAlpha(float alpha)
    {
        // Changes only alpha and keeps RGB. It affects only the cached skinned meshes and needs
        // them to exist.
        foreach (SkinnedMeshRenderer skin in m_modelSkins)
        {
            Color c = skin.material.color;

            skin.material.color = new Color(c.r, c.g, c.b, alpha);
        }
    }

    public ObjectAnimatorCtrl GetAnimatorCtrl()
    {
        return m_animatorCtrl;
    }
}
