/*
 * Plays a full-screen help sequence. After a delay it fades in a dark backdrop and shows one page,
 * an image and a text, per parameter, advancing on each new touch. It then fades out and destroys
 * itself, and OnDestroy calls onClose.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class HelpDetailWindow : MonoBehaviour {

	[SerializeField]
	private UILabel m_descLabel = null;

	[SerializeField]
	private UITexture m_blackTex = null;

	[SerializeField]
	private UITexture m_helpTex = null;

	[SerializeField]
	private GameObject m_root = null;

	private bool m_next = false;

	public Action onClose = null;

	private IEnumerator m_coroutine = null;

	public static HelpDetailWindow Show(List<TutorialParam> paramList, Action endCallback = null, float wait = 1.0f, float alpha = 0.7f) {
		GameObject window = ResourceUtility.InstantiatePrefab("Scene/Help/HelpDetailWindow");
		
		HelpDetailWindow detail = window.GetComponent<HelpDetailWindow>();
		// With an empty list, _Initialize returns without starting the sequence.
		detail._Initialize(paramList, wait, alpha);
		detail.onClose = endCallback;
		return detail;
	}
    
	private void _Initialize(List<TutorialParam> paramList, float wait, float alpha) {

		if (paramList.Count == 0) {
			if(onClose != null) {
				onClose();
			}
			return;
		}

		if(m_coroutine != null){
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		m_coroutine = _UpdateEffect (paramList, wait, alpha);
		StartCoroutine (m_coroutine);
	}

	private IEnumerator _UpdateEffect(List<TutorialParam> paramList, float wait, float alpha) {

		m_blackTex.alpha = 0.005f;

		m_root.SetActive (false);

		yield return new WaitForSeconds (wait);

		// SmoothTimer is stepped by hand, one MoveNext per frame, and drives the backdrop from 0
		// to the given alpha over 0.3 seconds.
		IEnumerator co = EffectUtilitys.EffectUtility.SmoothTimer ((t) => {
			m_blackTex.alpha = Mathf.Lerp (0, alpha, t);
		}, 0.3f);
		while( co.MoveNext()){
			yield return null;
		}
		
		m_root.SetActive (true);

		// Cleared so that a touch made during the delay or fade does not skip the first page.
		m_next = false;

		var count = 0;
		// Example with three pages: count goes 0, 1, 2, with a touch between pages, and the third
		// touch makes count 3, which ends the loop.
		while (paramList.Count > count) {
			var param = paramList [count];
			var obj = AssetBundleUtility.LoadAsset<UnityEngine.Object>(param.resource);
			m_helpTex.mainTexture = obj as Texture;
			m_descLabel.text = param.text;

			while (m_next == false) {
				yield return null;
			}
			m_next = false;
			count++;
			if(paramList.Count <= count){
				break;
			}
		}

		m_root.SetActive (false);
		m_helpTex.mainTexture = null;
		m_descLabel.text = string.Empty;


		co = EffectUtilitys.EffectUtility.SmoothTimer ((t) => {
			m_blackTex.alpha = Mathf.Lerp (alpha, 0, t);
		}, 0.3f);
		while (co.MoveNext()) {
			yield return null;
		}

		// Destroying the object runs OnDestroy, which invokes onClose.
		if (this.gameObject != null) {
			GameObject.Destroy (this.gameObject);
		}
	}
	private void Update() {
		// Only the start of the first touch counts, so holding a finger down advances a single
		// page.
		if(FsInput.GetTouch(0) == FsInput.TouchInfo.Began){
			m_next = true;
		}
	}

	private void OnDestroy() {
		if(m_coroutine != null){
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		if(onClose != null) {
			onClose();
		}
	}
	
}
