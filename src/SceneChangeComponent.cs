/*
 * Plays a full-screen transition. StartCutIn instantiates the SceneChange prefab and starts a
 * coroutine that fades its contents in, runs the caller's action, waits for the scene manager to
 * finish transitioning, then fades out. When the prefab or its component cannot be found, the
 * action runs at once, so the caller's work happens with or without the effect. The coroutine ends
 * by raising m_isDelete, and the next Update destroys the object and clears the scene manager's
 * transitioning flag.
 */
using System;
using System.Collections;
using UIUtilities;
using UnityEngine;

public class SceneChangeComponent : MonoBehaviour {

	#region Constant

	// リソースパス定義
	/// <summary>リソースパス：ゲームオブジェクト【画面切り替え】</summary>
	private const string PATH_GAMEOBJECT_SCENE_CHANGE = "UI/SceneChange/SceneChange"; /** 画面切り替え */

	#endregion

	#region SerializeField


	/* シーンオブジェクト */
	[SerializeField]
	private GameObject m_contents;


	#endregion
	
	#region Field

	private Action m_callback;
	private IEnumerator m_coroutine;
	private bool m_isDelete = false;

	#endregion
    #region Field Static

	/// <summary>
	/// Set to the component created by the most recent StartCutIn; GetInstance returns it.
	/// </summary>
	private static SceneChangeComponent _instance = null;


	/// <summary>画面切り替えを開始する</summary>
	public static void StartCutIn(Action act)
	{
	        var resource = Resources.Load(PATH_GAMEOBJECT_SCENE_CHANGE);
	        if (resource == null)
	        {
	                if(act != null)
	                {
	                        act();
	                }
	                return;
	        }

	        var obj = Instantiate(resource, Vector3.zero, Quaternion.identity) as GameObject;
	        if (obj == null)
	        {
	                if (act != null)
	                {
	                        act();
	                }
	                return;
	        }
	        _instance = obj.GetComponent<SceneChangeComponent>();
	        if (_instance == null)
	        {
	                if (act != null)
	                {
	                        act();
	                }
	                return;
	        }

	        _instance.SetCallback(act);
	        _instance.StartEffect();

	}

        public static SceneChangeComponent GetInstance()
        {
                return _instance;
        }


    #endregion
    #region Method : Monobehaviour


	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// Destruction happens here rather than in the coroutine. The flag is cleared so it runs
		// once, and the transitioning flag is reset right after.
		if (m_isDelete == true) {
			Destroy(this.gameObject);
			m_isDelete = false;
			SceneManager sceneManager = GameManager.GetInstance ().GetSceneManager ();
			sceneManager.SetIsTransitioning (false);
		}
        }
        #endregion


	public void SetCallback(Action callback)
	{
	                m_callback = callback;
	}

	 public void StartEffect()
	{
		// A running effect is stopped before a new one starts, so only one coroutine drives the
		// alpha.
		if (m_coroutine != null) {
			StopCoroutine (m_coroutine);
			m_coroutine = null;
		}


		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);	    
	}

        private IEnumerator _UpdateEffect()
        {

                    /* 透明にしておく */
		UIUtilities.UIUtility.SetAlphaInChildren (m_contents, 0f);

		SceneManager sceneManager = GameManager.GetInstance ().GetSceneManager ();

		/* フェードする時間 */
		float duration = 1f;
		float progress = duration <= 0f ? 1f : 0f;

		// With 0.25 s, each frame adds deltaTime / 0.25; at 60 fps that is about 0.067, so the
		// fade-in lasts about 15 frames.
		duration = 0.25f;
		progress = duration <= 0f ? 1f : 0f;

		while (progress < 1f) {
	            progress += Time.deltaTime / duration;

			UIUtilities.UIUtility.SetAlphaInChildren (m_contents, progress);

			if (progress >= 1f) {
				break;
			}
				
	                yield return null;
		}

		// Alpha is set to exactly 1 because the last step can overshoot past 1.
		UIUtilities.UIUtility.SetAlphaInChildren (m_contents, 1f);

		if (m_callback != null) {
	                m_callback();
		}


		/* シーンが切り替えが完了するまで待機 */
		while( sceneManager.GetIsTransitioning() ){
			yield return null;
		}

		yield return new WaitForSeconds (0.5f);

		/* ロード画面のエフェクトを切る */
		GameObject effect = gameObject.FindDeep("load_effect", true);
		// The prefab needs a child named load_effect; it is hidden before the fade-out starts.
		effect.SetActive (false);

		// The fade-out takes 0.3 s and mirrors the fade-in, with alpha set to 1 − progress.
		duration = 0.3f;
		progress = duration <= 0f ? 1f : 0f;

		while (progress < 1f) {
			progress += Time.deltaTime / duration;
			UIUtilities.UIUtility.SetAlphaInChildren (m_contents, 1f - progress);

			if (progress >= 1f) {
				break;
			}

			yield return null;
		}

		UIUtilities.UIUtility.SetAlphaInChildren (m_contents, 0);
                    // Setting the flag hands destruction to Update on a later frame.
                    m_isDelete = true;

		m_coroutine = null;
	}

}
