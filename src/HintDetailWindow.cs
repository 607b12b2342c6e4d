/*
 * Modal hint popup. Show instantiates the prefab, stores the close callback and calls _Initialize,
 * which wires the close and detail buttons and starts the intro coroutine. The intro waits the
 * given delay, fades the backdrop to 0.6 alpha, then loads the hint image and texts and scales the
 * content in. With a null param the callback fires at once, and neither the buttons nor the effect
 * are set up.
 */
using System;
using System.Collections;
using UnityEngine;

public class HintDetailWindow : MonoBehaviour
{
	[SerializeField]
	private UILabel m_titleLabel;

	[SerializeField]
	private UILabel m_descLabel;

	[SerializeField]
	private UITexture m_blackTex;

	[SerializeField]
	private UITexture m_hintTex;

	[SerializeField]
	private Transform m_root;

	[SerializeField]
	private GameObject m_closeButton;

	[SerializeField]
	private ButtonHandler m_detailButton;

	private IEnumerator m_coroutine;

	public Action onClose;

	/// <summary>
	/// 表示
	/// </summary>
	public static HintDetailWindow Show(HintParam param, Action endCallback = null, float wait = 0.0f)
	{
		GameObject prefabObj = ResourceUtility.InstantiatePrefab("Scene/Hint/HintDetailWindow", true);
		var component = prefabObj.GetComponent<HintDetailWindow>();
		// Assigned before _Initialize, because the null-param path invokes it immediately.
		component.onClose = endCallback;
		component._Initialize(param, wait);

		return component;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void _Initialize(HintParam param, float wait)
	{
		if(param == null)
		{
			if(onClose != null)
			{
				onClose();
			}

			return;
		}

		// OnDestroy does not call onClose, so closing through this button is where the callback
		// runs.
		UIUtilities.UIUtility.SetButtonAction(m_closeButton, () => {

			if (gameObject != null)
			{
				if (onClose != null)
				{
					onClose();
				}

				Destroy(gameObject);
			}
		});

		m_detailButton.SetClickAction(() => {
			if (param != null)
			{
				Application.OpenURL(param.url);
			}
		});

		// The detail button appears only when the hint has a non-empty url.
		m_detailButton.gameObject.SetActive(!String.IsNullOrEmpty(param.url));

		//演出.
		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		m_coroutine = _UpdateEffect(param, wait);
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// 演出
	/// </summary>
	private IEnumerator _UpdateEffect(HintParam param, float wait)
	{
		m_root.localScale = Vector3.zero;
		m_blackTex.alpha = 0.005f; //モーダルが透明にならないため、かぎかっこに入れる.

		// With the default wait of 0 this still yields, so the fade starts a frame later.
		yield return new WaitForSeconds(wait);

		IEnumerator co = EffectUtilitys.EffectUtility.SmoothTimer((float t) => {
			m_blackTex.alpha = Mathf.Lerp(0.0f, 0.6f, t);
		}, 0.2f);

		while (co.MoveNext()) yield return null;

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		
		// The image and texts load only after the backdrop fade finishes. If the asset is not a
		// Texture, the cast yields null and the image is blank.
		UnityEngine.Object obj = AssetBundleUtility.LoadAsset<UnityEngine.Object>(param.resource);
		m_hintTex.mainTexture = obj as Texture;

		m_titleLabel.text = paramManager.GetMessage(param.title);
		m_descLabel.text = paramManager.GetMessage(param.text);

		co = EffectUtilitys.EffectUtility.SmoothTimer((float t) => {
			m_root.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t);
		}, 0.2f);

		while (co.MoveNext()) yield return null;
	}

	void OnDestroy()
	{
		// Drops the texture reference when the window goes away.
		m_hintTex.mainTexture = null;

		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
	}
}
