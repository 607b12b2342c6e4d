/*
 * Plays the boss-entrance cut-in and reports completion through a callback. StartCutIn
 * instantiates the prefab, stores it in the static _instance and starts the _UpdateEffect
 * coroutine. If loading, instantiation or the component lookup fails, the callback runs at once
 * instead. The coroutine can play a boss story first, then attaches the SpriteStudio animation,
 * swaps its texture, waits for playback to end, starts a BGM and calls _End. _End and
 * RequestDestroy only set m_isDelete; Update destroys the object on a later frame, and OnDestroy
 * clears _instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class BossAppearanceComponent : MonoBehaviour
{
	private const string PATH_SPST_BOSSAPPEARANCE = "UI/BossAppearance/BossAppearance";

	private static BossAppearanceComponent _instance;

	private Script_SpriteStudio_PartsRoot m_spriteStudio;

	[SerializeField]
	private UISprite m_spriteFade;

	private Action m_callback;

	private IEnumerator m_coroutine;

	private bool m_isDelete;

	/// <summary>
	/// On each early return, act runs immediately so the caller is not left waiting. Otherwise it
	/// is deferred to _End.
	/// </summary>
	public static void StartCutIn(int chrHandle, Action act)
	{
		UnityEngine.Object @object = Resources.Load(PATH_SPST_BOSSAPPEARANCE);
		if (@object == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate(@object, Vector3.zero, Quaternion.identity) as GameObject;
		if (gameObject == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}
		BossAppearanceComponent._instance = gameObject.GetComponent<BossAppearanceComponent>();
		if (BossAppearanceComponent._instance == null)
		{
			if (act != null)
			{
				act();
			}
			return;
		}
		BossAppearanceComponent._instance.SetCallback(act);
		BossAppearanceComponent._instance.StartEffect(chrHandle);
	}

	public static BossAppearanceComponent GetInstance()
	{
		return BossAppearanceComponent._instance;
	}

	private void OnDestroy()
	{
		if (this.m_spriteStudio != null)
		{
			// Destroys the SpriteStudio root with asset destruction allowed. It also nulls
			// _instance, so GetInstance returns null afterwards.
			UnityEngine.Object.DestroyImmediate(this.m_spriteStudio, true);
		}
		BossAppearanceComponent._instance = null;
		this.m_spriteFade = null;
		this.m_callback = null;
		this.m_coroutine = null;
		this.m_spriteStudio = null;
	}

	private void Update()
	{
		if (this.m_isDelete)
		{
			// Deletion waits for the first Update after _End or RequestDestroy sets the flag.
			UnityEngine.Object.Destroy(base.gameObject);
			this.m_isDelete = false;
		}
	}

	public void SetCallback(Action callback)
	{
		this.m_callback = callback;
	}

	public void StartEffect(int chrHandle)
	{
		// A running sequence is stopped first, so a second StartEffect restarts the cut-in instead
		// of running two at once.
		if (this.m_coroutine != null)
		{
			base.StopCoroutine(this.m_coroutine);
			this.m_coroutine = null;
		}
		this.m_coroutine = this._UpdateEffect(chrHandle);
		base.StartCoroutine(this.m_coroutine);
	}

	private IEnumerator _UpdateEffect(int chrHandle)
	{
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		SoundManager soundManager = SoundManager.GetInstance();
		DungeonMapManager dungeonManager = GameManager.GetInstance().GetDungeonMapManager();
		CharacterCtrl ctrl = chrManager.GetCharacterByHandle(chrHandle);
		BossCtrl bossCtrl = chrManager.GetCharacterByHandle(chrHandle) as BossCtrl;
		int bossId = bossCtrl.GetEnemyId();
		soundManager.FadeOutBGM(0.1f);
		this.m_spriteFade.alpha = 0f;
		UserDungeonStageParam userStageParam = dungeonManager.GetUserStageParam();
		// The story plays only when the stage status is 1 and the boss names a story. The
		// coroutine then waits until the story window's end action clears isPlaying.
		if (userStageParam != null && userStageParam.status == 1)
		{
			string appearanceStoryName = bossCtrl.GetAppearanceStoryName();
			if (!string.IsNullOrEmpty(appearanceStoryName))
			{
				StoryWindow storyWindow = StoryWindow.Show();
				storyWindow.InitializeFromLocal(appearanceStoryName);
				bool isPlaying = true;
				storyWindow.SetEndAction(delegate
				{
					isPlaying = false;
				});
				yield return new WaitWhile(() => isPlaying);
			}
		}
		bool loadEnd = false;
		UnityEngine.Object resSpriteStudio = null;
		AssetBundleUtility.LoadCompressedAssetFromPersistentData("bosswarning", delegate(UnityEngine.Object o)
		{
			loadEnd = true;
			resSpriteStudio = o;
		});
		// The load callback sets loadEnd, and the loop yields one frame at a time until then. A
		// null asset ends the cut-in through _End, so the callback still runs.
		while (!loadEnd)
		{
			yield return null;
		}
		if (resSpriteStudio == null)
		{
			this._End();
			yield break;
		}
		GameObject spriteStudio = UnityEngine.Object.Instantiate(resSpriteStudio, Vector3.zero, Quaternion.identity) as GameObject;
		if (spriteStudio == null)
		{
			this._End();
			yield break;
		}
		Transform child = base.transform.FindChild("SpriteStudio/View");
		spriteStudio.transform.parent = ((!(child != null)) ? null : child);
		spriteStudio.transform.localPosition = Vector3.zero;
		spriteStudio.transform.localRotation = Quaternion.identity;
		spriteStudio.transform.localScale = Vector3.one;
		// One frame passes after parenting and resetting the transform, before InstanceGetRoot is
		// called.
		yield return null;
		this.m_spriteStudio = Library_SpriteStudio.UtilityParts.InstanceGetRoot(spriteStudio);
		if (this.m_spriteStudio == null)
		{
			UnityEngine.Object.Destroy(spriteStudio);
			this._End();
			yield break;
		}
		this.m_spriteStudio.OffsetFrameStart = 0;
		this.m_spriteStudio.OffsetFrameEnd = 1;
		string texName = "boss warning_01";
		// These three enemy ids use the alternate texture here and, after playback, the other BGM
		// track.
		if (bossId == 3400 || bossId == 3500 || bossId == 3600)
		{
			texName = "boss warning_01_01";
		}
		Texture tex = AssetBundleUtility.LoadAsset<Texture>(texName);
		loadEnd = false;
		resSpriteStudio = null;
		AssetBundleUtility.LoadCompressedAssetFromPersistentData("bosswarning", delegate(UnityEngine.Object o)
		{
			loadEnd = true;
			resSpriteStudio = o;
		});
		while (!loadEnd)
		{
			yield return null;
		}
		// Only materials whose names start with the base texture name receive the loaded texture.
		foreach (Material m in this.m_spriteStudio.TableMaterial)
		{
			if (m != null && m.name.StartsWith("boss warning_01"))
			{
				m.mainTexture = tex;
			}
		}
		soundManager.GenerateSE(167, 0f, false);
		bool ssdEnd = false;
		this.m_spriteStudio.gameObject.SetActive(true);
		this.m_spriteStudio.PlayTimes = 1;
		// The end handler sets ssdEnd, which the WaitWhile below polls after a single play.
		this.m_spriteStudio.FunctionPlayEnd = delegate(GameObject g)
		{
			ssdEnd = true;
			return true;
		};
		ctrl.GetModelCtrl().GetChrAnimator().PlayAnime("Emotion");
		yield return new WaitWhile(() => !ssdEnd);
		if (bossId == 3400 || bossId == 3500 || bossId == 3600)
		{
			soundManager.GenerateBGM("bgm_m08.wav", 0f, 0f);
		}
		else
		{
			soundManager.GenerateBGM("bgm_m07.wav", 0f, 0f);
		}
		// A 0.2 second pause follows the BGM start before _End runs.
		yield return new WaitForSeconds(0.2f);
		this._End();
		yield break;
	}

	/// <summary>
	/// 終了: コールバックを呼び、次の Update で自身を削除する
	/// </summary>
	private void _End()
	{
		if (this.m_callback != null)
		{
			this.m_callback();
		}
		this.m_isDelete = true;
		this.m_coroutine = null;
	}

	public void RequestDestroy()
	{
		this.m_isDelete = true;
	}
}
