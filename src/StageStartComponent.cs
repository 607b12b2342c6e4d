/*
 * Plays a stage-start cut-in. The static entry point loads and instantiates a prefab, hands it a
 * callback and starts a coroutine. The coroutine pauses the camera, writes the dungeon and stage
 * names, plays an effect and a sound, fades a window in, waits, then resumes the camera and fades
 * the label and panel out. The callback runs at the end, and a flag makes Update destroy the
 * object afterwards. If the prefab, the instance or the component cannot be obtained, the callback
 * is invoked at once so the caller still continues.
 */
using System.Collections;
using UnityEngine;

public class StageStartComponent : MonoBehaviour
{
	/** path */
	private const string PATH_SPST_FLOOR_START = "UI/StageStart/StageStart";
	
    /** effects */
	[SerializeField] private UILabel m_dungeonLabel;
	[SerializeField] private UIPanel m_fadePanel;
	[SerializeField] private UISprite m_window;
	
	private System.Action m_callback;
	private IEnumerator m_coroutine;
	/// <summary>
	/// Raised by the coroutine when it finishes; Update reads it and destroys the GameObject on a
	/// later frame.
	/// </summary>
	private bool m_isDelete;
	
	#region define static methods
	/**
	 * コンポジット生成
	 */
	public static void StartCutIn(System.Action act)
	{
		Object prefab = Resources.Load(PATH_SPST_FLOOR_START);
		if(prefab == null) {
			if(act != null) {
				act();
			}
			return;
		}
		
		GameObject o = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		if (o == null) {
			if (act != null) {
				act();
			}
			return;
		}
		
		StageStartComponent c = o.GetComponent<StageStartComponent>();
		if(c == null) {
			if(act != null) {
				act();
			}
			return;
		}
        
        c.SetCallback(act);
		c.StartEffect();
	}
	#endregion
	
	#region define unity eventreceiver
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_isDelete) {
			Destroy(this.gameObject);
			m_isDelete = false;
		}
	}
	#endregion
	
	#region define methods
	/**
	 * コールバック登録
	 */
	public void SetCallback(System.Action callback)
	{
		m_callback = callback;
	}
	
	/**
	 * エフェクト開始
	 */
	public void StartEffect()
	{
		// A restart stops the running coroutine first so two sequences never drive the same
		// widgets; the stopped run never reaches its callback.
		if(m_coroutine != null) {
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		
		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}
    
	/**
	 * エフェクト更新
	 */
	private IEnumerator _UpdateEffect()
	{
        #region Manager取得
		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
        DungeonMapManager dungeonManager = GameManager.GetInstance().GetDungeonMapManager();
        #endregion
		
		// カメラを止めておく
		cameraManager.SetActive(false);
		
		// ダンジョン名、階層名設定
		string dungeonName = dungeonManager.GetDungeonName();
		string stageName = dungeonManager.GetStageName();
		
		// Label text is the dungeon name, a full-width space, then the stage name.
		m_dungeonLabel.text = string.Empty;	// initialize
		m_dungeonLabel.text += dungeonName;
		m_dungeonLabel.text += "　";
		m_dungeonLabel.text += stageName;
		
        // 初期化
		m_dungeonLabel.alpha = 0.0f;
        // The fade panel starts opaque and the window transparent; the label stays hidden until
        // the emphasis step.
        m_fadePanel.alpha = 1.0f;
        m_window.alpha = 0.0f;

        // 演出前Wait
        {
            // dummy
            yield return new WaitForSeconds(0.1f);

            // エフェクト生成
            {
                SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();

                var init = new SfxDefines.SFX_INIT_PARAM();
                init.sfxId = 39900;
                init.layerName = "UIEffect";

                sfxManager.GenerateSfx(init, null, null);
            }

            // SE再生
            SoundManager.GetInstance().GenerateSE(276);
        }
		
		#region enter
		{
			// 画面を青く
			{
                float duration = 0.8f;
                // A non-positive duration starts value at 1, so the loop is skipped and no
                // division by zero happens.
                var value = (duration <= 0.0f) ? 1.0f : 0.0f;
				while(1.0f > value) {
                    // With 0.8 s at 60 fps each frame adds about 0.021, so the fade takes roughly
                    // 48 frames; the break lets the last alpha apply without yielding another
                    // frame.
                    value += Time.deltaTime / duration;
                    m_window.alpha = value;
                    if (value >= 1.0f) break;
                    yield return null;
                }
			}

            // emphasis
            {
                yield return new WaitForSeconds(0.6f);

                m_dungeonLabel.alpha = 1.0f;
            }
            
            // 待機
            yield return new WaitForSeconds(2.0f);
		}
		#endregion
		
		#region leave
		{
            // カメラを動かす
            cameraManager.SetActive(true);
            
			// 画面を元に戻す
			{
                float duration = 0.7f;
                var value = (duration <= 0.0f) ? 1.0f : 0.0f;
				while(1.0f > value) {
                    value += Time.deltaTime / duration;
                    // Label and panel fade together as value goes from 0 to 1 over 0.7 s.
                    m_dungeonLabel.alpha = 1.0f - value;
                    m_fadePanel.alpha = 1.0f - value;
                    if (value >= 1.0f) break;
                    yield return null;
                }
			}
		}
		#endregion
		
		// コールバック実行
		if(m_callback != null) {
			m_callback();
		}
		
		// Destruction is left to Update, after the callback has already run.
		m_isDelete = true;
		
		// Cleared so a later StartEffect does not try to stop a finished coroutine.
		m_coroutine = null;
	}
	#endregion
}
