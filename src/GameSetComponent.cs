/*
 * Plays the game-set effect over the battle. A sprite grows and fades in, holds, and fades out;
 * then the tarot end effect runs, and finally a cover sprite fades to opaque before the caller's
 * callback. StartCutIn stops point flashing on the active dungeon map, loads and instantiates the
 * prefab, disables the battle UI camera and starts the coroutine; if any load step fails, the
 * callback runs at once.
 */
using System.Collections;
using UnityEngine;

///
/// ゲームセット演出.
///
public class GameSetComponent : MonoBehaviour
{
	/// SPリソースパス
	private const string PATH_SPST_GAMESET = "UI/gameset/GameSet";

	[SerializeField]
	private UISprite	m_spriteFade;
	[SerializeField]
	private UISprite	m_fadeSprite;
	[SerializeField]
	private UISprite	m_sprite;

	private System.Action	m_callback;
	private IEnumerator		m_coroutine;

	private bool m_isDelete;

	/// <summary>
	/// ゲームセット演出.
	/// </summary>
	public static void StartCutIn(System.Action act)
	{

		//現在表示中のマップを取得します。
        DungeonMapCtrl activeMap = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();

		//点滅させていたらグルングルンしますので、
		//ストップさせます。
		activeMap.StopAllPointFlashing();

		// The map flashing has already been stopped even when loading fails below.
		UnityEngine.Object obj = Resources.Load(PATH_SPST_GAMESET);
		if (obj == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}

		GameObject go = Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
		if (go == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}

		GameSetComponent instance = go.GetComponent<GameSetComponent>();
		if (instance == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}

		GameObject battleUIComponent = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent().gameObject;

		// Reached only when the effect really starts; only the first Camera found under the battle
		// UI component is disabled.
		Camera camera = battleUIComponent.GetComponentInChildren<Camera>();
		camera.enabled = false;

		instance.SetCallback(act);
		instance.StartEffect();
	}

	void Start()
	{

	}

	void Update()
	{
		if (m_isDelete)
		{
			Destroy(gameObject);
			m_isDelete = false;
		}
	}

	/// <summary>
	/// コールバック関数を設定.
	/// </summary>
	public void SetCallback(System.Action callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// 演出を再生
	/// </summary>
	public void StartEffect()
	{
		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// 演出のアップデート
	/// </summary>
	private IEnumerator _UpdateEffect()
	{
		m_sprite.alpha = 1f;
		m_fadeSprite.alpha = 0f;

		float duration = 0.3f;
		float val = (duration <= 0.0f) ? 1.0f : 0.0f;

		duration = 0.4f;
		val = (duration <= 0.0f) ? 1.0f : 0.0f;
		// Over 0.4 seconds the sprite scales and fades in together while the fade sprite rises to
		// a third; at val 0.5 the scale and alpha are 0.5 and the fade sprite alpha is about 0.17.
		while (val < 1.0f)
		{
			val += Time.deltaTime / duration;
			m_sprite.transform.localScale = Vector3.one * val;
			m_sprite.alpha = val;
			m_fadeSprite.alpha = val / 3f;
			if (val >= 1.0f)
			{
				break;
			}
			yield return null;
		}

		yield return new WaitForSeconds(1.5f);

		duration = 0.2f;
		val = (duration <= 0.0f) ? 1.0f : 0.0f;
		while (val < 1.0f)
		{
			val += Time.deltaTime / duration;
			m_sprite.alpha = 1.0f - val;
			m_fadeSprite.alpha = (1.0f - val) / 3f;
			if (val >= 1.0f)
			{
				break;
			}
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		CoroutineManager coManager = GameManager.GetInstance().GetCoroutineManager();
	    TarotComponent tarot = TarotComponent.GetInstance();
	    bool isFinish = false;
		// Runs on the CoroutineManager rather than on this object; the lambda's flag lets this
		// coroutine wait for it to end.
		coManager.StartCoroutine( tarot.UpdateEndEffect( () =>
	    {
	       isFinish = true; 
	    }));
        while (false == isFinish)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);

        duration = 0.5f;
        val = (duration <= 0.0f) ? 1.0f : 0.0f;
        // The cover fades to fully opaque over 0.5 seconds before the callback.
        while (val < 1.0f)
        {
            val += Time.deltaTime / duration;
            m_spriteFade.alpha = val;

            if (val >= 1.0f)
            {
                break;
            }
            yield return null;
        }

        if (m_callback != null)
        {
            m_callback();
        }
        m_isDelete = true;
        m_coroutine = null;

		// Keeps the coroutine suspended after the callback; Update destroys the object on a
		// following frame, which ends it.
		yield return new WaitForSeconds(1000.5f);
	}
}
