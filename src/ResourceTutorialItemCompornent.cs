/*
 * Builds one tutorial page for the download carousel from a TutorialParam: CreateInstance
 * instantiates the prefab, and _Initialize fills its texture and text. The resource name is kept
 * so that destroying the item asks ResourceManager to release that resource and unload.
 */
using System;
using UnityEngine;

public class ResourceTutorialItemCompornent : BaseMonoBehaviour   {

        [SerializeField]
        private UILabel m_text;
        [SerializeField]
        private UITexture m_texture;

        private String m_resourceName = String.Empty;

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>チュートリアルリストアイテムコンポーネント</returns>
	public static ResourceTutorialItemCompornent CreateInstance(TutorialParam tutorialParam)
	{
		var go = ResourceUtility.InstantiatePrefab("Scene/ResourceDownload/ResourceTutorialListItem");
		ResourceTutorialItemCompornent resourceTutorialItemCompornent = go.SafeGetComponent<ResourceTutorialItemCompornent>();
		resourceTutorialItemCompornent._Initialize(tutorialParam);
		return resourceTutorialItemCompornent;
	}

        public override void Awake()
        {
                base.Awake();
                // Awake clears the prefab's texture and text, so nothing shows until _Initialize
                // sets them.
                m_texture.mainTexture = null;
                m_text.text = null;
        }

        public override void OnDestroy()
        {
                base.OnDestroy();
                // Destroying the item, as ResetTipsData does through NGUITools.Destroy, is what
                // releases its tutorial resource.
                ResourceManager.GetInstance().RequestDestroy(m_resourceName);
                ResourceManager.GetInstance().UnLoad();
        }

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="tutorialParam">チュートリアルパラメータ</param>
	private void _Initialize(TutorialParam tutorialParam)
	{
                m_resourceName = tutorialParam.resource;
	        /* チュートリアルの画像を差し込む。TutorialParam.resourceから */
                MahotobiUtility.SetupResourceTutorialTexture(m_texture, m_resourceName);

	        /* チュートリアルで使用するテキストの代入 */
		m_text.text = tutorialParam.text;
	}

}
