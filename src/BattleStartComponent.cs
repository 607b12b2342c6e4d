/*
 * Plays the battle start cut-in. StartCutIn loads a prefab from Resources, instantiates it and
 * hands the callback to its BattleStartComponent; if loading, instantiating or finding the
 * component fails, it calls the callback straight away instead. StartEffect runs the _UpdateEffect
 * coroutine, which loads the "game_start" asset bundle, fades and scales a sprite over three timed
 * phases while the SpriteStudio animation plays once, and then waits for that animation to end.
 * _End fires the callback and the onPostBattleStart event, turns off the tarot camera, repositions
 * the battle buttons and flags the object so Update destroys it. Each early exit in the coroutine
 * also goes through _End.
 */
using System;
using System.Collections;
using UnityEngine;
/// <summary>
/// バトル開始演出
/// </summary>
public class BattleStartComponent : MonoBehaviour
{
	/// <summary>
	/// SpriteStudio
	/// </summary>
	[SerializeField]
	private Script_SpriteStudio_PartsRoot	m_spriteStudio = null;

	/// <summary>
	/// フェードスプライト.
	/// </summary>
	[SerializeField]
	private UISprite	m_fadeSprite = null;

	/// <summary>
	/// スプライト.
	/// </summary>
	[SerializeField]
	private UISprite	m_sprite = null;

	/// <summary>
	/// コールバック
	/// </summary>
	private Action	m_callback	= null;

	/// <summary>
	/// SpriteStudio
	/// </summary>
	private const string PATH_SPST_BATTLE_START = "UI/BattleStart/BattleStart";

	// コルーチン
	private IEnumerator m_coroutine = null;
	// 削除フラグ
	private bool m_isDelete = false;

	/// <summary>
	/// 演出開始
	/// 引数はコールバック.
	/// </summary>
	public static void StartCutIn(Action act)
	{
		UnityEngine.Object res = Resources.Load(PATH_SPST_BATTLE_START);

		if (res == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}

		GameObject obj = Instantiate(res, Vector3.zero, Quaternion.identity) as GameObject;
		if (obj == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}

		BattleStartComponent component = obj.GetComponent<BattleStartComponent>();
		if (component == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}

		// The callback must be set before StartEffect, because _End reads m_callback when the
		// effect finishes or fails.
		component.SetCallback(act);
		component.StartEffect();
	}

	/// <summary>
	/// Start
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{
		// 削除フラグ
		if (m_isDelete)
		{
			// Destruction is requested from Update after _End has set the flag; clearing the flag
			// keeps Destroy from being requested a second time.
			Destroy(gameObject);
			m_isDelete = false;
		}
	}

	public void SetCallback(Action callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// 終了: コールバック、タロットのカメラをオフ、ボタンの配置を戻す
	/// </summary>
	private void _End()
	{
		// The callback runs before the event and before the camera and button cleanup below.
		if (m_callback != null)
		{
			m_callback();
		}

		ActionUtility.Calls(EventManager.GetInstance().onPostBattleStart);

		m_isDelete = true;
		// Clearing the handle means a later StartEffect does not try to stop a coroutine that has
		// already finished.
		m_coroutine = null;

		// タロットのカメラをオフ
		TarotComponent component = TarotComponent.GetInstance();

		if (component != null)
		{
			component.CameraOff();
		}

		// ボタンの配置を戻す
		GameManager.GetInstance().GetBattleUIManager().GetGUIComponent().gridBehaviourButtonsReposition();
	}

	/// <summary>
	/// 演出開始
	/// </summary>
	public void StartEffect()
	{
		// すでにコルーチンが起動していたら中断する
		if (m_coroutine != null)
		{
			// Restarting stops the running effect first, so two coroutines never animate the same
			// sprites at once.
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		// コルーチン起動
		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// 演出のコルーチン
	/// </summary>
	private IEnumerator _UpdateEffect()
	{
		// Sprite state is reset at the start so the fade-in below always begins from a hidden
		// sprite and a transparent fade layer.
		m_sprite.gameObject.SetActive(false);
		m_sprite.alpha = 1.0f;
		m_fadeSprite.alpha = 0;

		bool loadEnd = false;
		UnityEngine.Object resSpriteStudio = null;

		// Spritestudioの読み込み
		AssetBundleUtility.LoadCompressedAssetFromPersistentData("game_start", (obj) =>
		{
			loadEnd = true;
			resSpriteStudio = obj;
		});

		// 待機
		while (!loadEnd) yield return null;

		// The load callback sets loadEnd even when it returns null, so the wait above ends in both
		// cases and a failed load ends the effect here.
		if (resSpriteStudio == null)
		{
			// If the bundle fails to load, the callback is still called and this object is removed.
			_End();
			yield break;
		}

		GameObject spriteStudio = Instantiate(resSpriteStudio, Vector3.zero, Quaternion.identity) as GameObject;
		if (spriteStudio == null)
		{
			_End();
			yield break;
		}

		// 初期化
		Transform child = transform.FindChild("SpriteStudio/View");
		// When the "SpriteStudio/View" child is missing, the animation is placed at the scene
		// root.
		spriteStudio.transform.parent = (child != null) ? child : null;
		spriteStudio.transform.localPosition = Vector3.zero;
		spriteStudio.transform.localRotation = Quaternion.identity;
		spriteStudio.transform.localScale = Vector3.one;

		yield return null;

		m_spriteStudio = Library_SpriteStudio.UtilityParts.InstanceGetRoot(spriteStudio);
		if (m_spriteStudio == null)
		{
			Destroy(spriteStudio);
			_End();
			yield break;
		}

		m_spriteStudio.OffsetFrameStart = 0;
		m_spriteStudio.OffsetFrameEnd = 1;

		// The SpriteStudio object stays inactive until the fade-in phase below has finished.
		m_spriteStudio.gameObject.SetActive(false);

		//「ん」表示
		float duration = 0.3f;
		float val = (duration <= 0) ? 1.0f : 0;
		SoundManager.GetInstance().GenerateSE(251, 0f, false);

		//「ん」のfadeIn再生
		m_sprite.gameObject.SetActive(true);
		duration = 0.4f;
		val = (duration <= 0) ? 1.0f : 0;
		// val rises from 0 to 1 over duration seconds; at 60 fps each frame adds about 0.0167 /
		// 0.4 ≈ 0.042, so the fade takes about 24 frames, and the fade layer peaks at alpha 1/3.
		while (val < 1)
		{
			val += Time.deltaTime / duration;
			m_sprite.transform.localScale = Vector3.one * val;
			m_sprite.alpha = val;
			m_fadeSprite.alpha = val / 3.0f;
			// On the last frame val can pass 1 slightly (for example 1.02), so the final scale and
			// alpha may overshoot a little; breaking here avoids waiting one more frame.
			if (val >= 1)
			{
				break;
			}
			yield return null;
		}

		// SpriteStudio
		bool ssdEnd = false;
		m_spriteStudio.gameObject.SetActive(true);
		m_spriteStudio.PlayTimes = 1;
		// ssdEnd is set only from this play-end callback, and the final wait below depends on it.
		m_spriteStudio.FunctionPlayEnd = delegate(GameObject g) { ssdEnd = true; return true; };

		duration = 0.7f;
		val = (duration <= 0) ? 1.0f : 0;

		//「ん」の拡大再生
		while (val < 1)
		{
			val += Time.deltaTime / duration;
			// Mathf.Lerp clamps its third argument, so an overshooting val still stops the scale
			// at 1.1.
			m_sprite.transform.localScale = Vector3.one * Mathf.Lerp(1, 1.1f, val);
			if (val >= 1)
			{
				break;
			}
			yield return null;
		}

		duration = 0.4f;
		val = (duration <= 0) ? 1.0f : 0;
		//「ん」の拡大再生+FadeOut
		while (val < 1)
		{
			val += Time.deltaTime / duration;
			m_sprite.transform.localScale = Vector3.one * Mathf.Lerp(1.1f, 1.6f, val);
			// With an overshooting val the alpha on the last frame can drop slightly below zero.
			m_sprite.alpha = 1.0f - val;
			m_fadeSprite.alpha = (1.0f - val) / 3.0f;
			if (val >= 1)
			{
				break;
			}
			yield return null;
		}

		// The three sprite phases take about 1.5 s in total; the effect ends only once the
		// SpriteStudio animation has also reported its end.
		while (!ssdEnd)
		{
			yield return null;
		}

		// 終了
		_End();
	}
}
