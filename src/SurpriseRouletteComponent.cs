/*
 * Plays a roulette presentation: it dims the screen, plays a spawn animation, builds a vertical
 * list of entries from item IDs and scrolls them with wrap-around until the chosen entry is
 * reached. It then snaps that entry to the centre, pulses it, optionally plays a cut-in animation
 * and sound, starts the parent's surprise node and fades the screen back. Initialize runs this
 * full sequence, while EffectStart runs a shorter sequence with an optional SFX, the cut-in and
 * the surprise node but no roulette. Both coroutines keep their enumerators and spawned objects in
 * fields, so EffectCansel and OnDestroy can stop them and destroy what exists so far. Failures
 * that report a message go through _EndCallback, which still invokes the caller's callback so the
 * caller can continue.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EffectUtilitys;

/// <summary>
/// サプライズルーレットコンポーネント.
/// </summary>
public class SurpriseRouletteComponent : BaseMonoBehaviour
{
	/////////////////////////////////////////
	// 定数
	/////////////////////////////////////////

	// 矢印開始X座標.
	private const float ARROW_START_X = -1220.0f;

	// 矢印終了X座標.
	private const float ARROW_END_X = -780.0f;


	/////////////////////////////////////////
	// 公開変数
	/////////////////////////////////////////

	// 矢印オブジェクト.
	[SerializeField]
	private Transform m_arrowObj = null;

	// 減速カーブ.
	[SerializeField]
	private AnimationCurve m_arrowCurve = null;

	// スクロールビュー.
	[SerializeField]
	private UIScrollView m_scrollView = null;


	/////////////////////////////////////////
	// 変数
	/////////////////////////////////////////

	// サプライズ演出コルーチン.
	private IEnumerator	m_coroutine = null;

	// 演出開始コルーチン.
	private IEnumerator m_coroutineStart = null;

	// 演出用オブジェクト.
	private GameObject m_spawnObj = null;

	// オーディオ用.
	private SoundCtrl m_soundCtrl = null;

	// バックテクスチャ用.
	private GameObject m_backTexObj = null;

	// カットイン背景用.
	private GameObject m_cutInBackObject = null;


	/// <summary>
	/// 起動時.
	/// </summary>
	public override void Awake()
	{
		// The roulette panel is the scroll view's parent; it stays hidden until _UpdateEffect's
		// spawn animation passes frame 75.
		base.Awake();

		// ルーレットを非表示にする
		m_scrollView.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public override void OnDestroy()
	{
		// リストを破棄する
		if(m_scrollView != null)
		{
			// One atlas destroy request is issued per scroll view child, matching the one icon
			// that _CreateItemList sets up on each entry it parents there.
			for(int i = 0; i < m_scrollView.transform.childCount; i++)
			{
				// ここでアイコンの破棄申請
				MahotobiUtility.RequestIconAtlasDestroy(EnumExtensions.GetVariable(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SURPRISE));
			}
		}

		// コルーチンを破棄
		if(m_coroutine != null)
		{
			// Stopping the enumerator halts the sequence at its last yield, so the steps below
			// must remove whatever it had spawned by then.
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		// 演出開始コルーチンを破棄
		if(m_coroutineStart != null)
		{
			StopCoroutine(m_coroutineStart);
			m_coroutineStart = null;
		}

		// 演出終了 Effect削除
		if(m_spawnObj != null)
		{
			GameObject.DestroyImmediate(m_spawnObj, true);
			m_spawnObj = null;
		}

		// 演出終了 Audio削除
		if(m_soundCtrl != null)
		{
			m_soundCtrl.RequestDestroy();
		}

		// 演出終了 Back Tex
		if(m_backTexObj != null)
		{
			// Destroy is deferred to the end of the frame, unlike the DestroyImmediate calls used
			// for the spawn effect and the cut-in.
			GameObject.Destroy(m_backTexObj);
			m_backTexObj = null;
		}

		// 演出終了 Cut In
		if(m_cutInBackObject != null)
		{
			GameObject.DestroyImmediate(m_cutInBackObject, true);
			m_cutInBackObject = null;
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="idList">ItemIDリスト.</param>
	/// <param name="param">演出パラメータ.</param>
	/// <param name="index">決定したインデックス.</param>
	public void Initialize(List<int> idList, SurpriseParam param, int index, System.Action callback, int waitTurn, SurpriseRouletteCtrl parent)
	{
		// Stopping the previous run first means only one roulette sequence runs at a time on this
		// component.
		if(m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		// ルーレットを回す
		m_coroutine = _UpdateEffect(idList, param, index, callback, waitTurn, parent);

		// Starting from the stored enumerator lets EffectCansel and OnDestroy stop exactly this
		// run.
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// 演出を中断する.
	/// </summary>
	public void EffectCansel()
	{
		if(m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		// 演出開始コルーチンを破棄
		if(m_coroutineStart != null)
		{
			StopCoroutine(m_coroutineStart);
			m_coroutineStart = null;
		}

		// 演出終了 Effect削除
		if(m_spawnObj != null)
		{
			// The field keeps its reference here, but later null checks use Unity's overloaded
			// equality, which treats a destroyed object as null.
			GameObject.DestroyImmediate(m_spawnObj, true);
		}

		// 演出終了 Audio削除
		if(m_soundCtrl != null)
		{
			m_soundCtrl.RequestDestroy();
		}

		// 演出終了 Back Tex
		if(m_backTexObj != null)
		{
			GameObject.Destroy(m_backTexObj);
			m_backTexObj = null;
		}

		// 演出終了 Cut In
		if(m_cutInBackObject != null)
		{
			GameObject.DestroyImmediate(m_cutInBackObject, true);
			m_cutInBackObject = null;
		}
	}

	/// <summary>
	/// 演出を開始する.
	/// </summary>
	/// <param name="param">演出パラメータ.</param>
	/// <param name="callback">終了時のコールバック.</param>
	public void EffectStart(SurpriseParam param, System.Action callback, SurpriseRouletteCtrl parent)
	{
		// 演出開始コルーチンを破棄
		if(m_coroutineStart != null)
		{
			StopCoroutine(m_coroutineStart);
			m_coroutineStart = null;
		}

		// The start sequence is tracked separately from the roulette sequence, so stopping one
		// leaves the other running; both write m_cutInBackObject.
		m_coroutineStart = _UpdateEffectStart(param, callback, parent);
		StartCoroutine(m_coroutineStart);
	}

	/// <summary>
	/// エフェクトの更新.
	/// </summary>
	private IEnumerator _UpdateEffect(List<int> idList, SurpriseParam param, int stopIndex, System.Action callback, int waitTurn, SurpriseRouletteCtrl parent)
	{
		// サウンドマネージャー取得
		SoundManager sound_manager = GameManager.GetInstance().GetSoundManager();

		// バックテクスチャ
		UnityEngine.Object backTexRes = Resources.Load("SurpriseRoulette/BackTexture");
		// These two early exits end without invoking the callback, unlike the later failures that
		// go through _EndCallback.
		if(backTexRes == null)
		{
			yield break;
		}
		m_backTexObj = Instantiate(backTexRes, Vector3.zero, Quaternion.identity) as GameObject;
		if(m_backTexObj == null)
		{
			yield break;
		}
		UITexture blackTexture = m_backTexObj.FindDeep("Texture", true).GetComponent<UITexture>();

		// 暗くしてく
		float duration = 0.5f;
		// Each frame f grows by deltaTime/duration, so 0.5 s at 60 fps takes about 30 frames, and
		// Mathf.Lerp clamps f so the last frame sets alpha to exactly 0.5. The duration<=0 guard
		// starts f at 1, which skips the loop instead of dividing by zero.
		float f = (duration <= 0.0f) ? 1.0f : 0.0f;
		while(f < 1.0f)
		{
			f += (Time.deltaTime / duration);

			float a = Mathf.Lerp(0.0f, 0.5f, f);
			blackTexture.alpha = a;

			// Breaking here skips the final yield, so the next step begins in the same frame that
			// the end value is applied.
			if(f >= 1.0f)
			{
				break;
			}
			yield return null;
		}

		// アイテムリスト
		List<Transform> itemList = new List<Transform>();

		// 演出用オブジェクト読み込み
		UnityEngine.Object spawnRes = Resources.Load("SurpriseRoulette/SurpriseRouletteSpawn");
		if(spawnRes == null)
		{
			// エラー終了
			_EndCallback(callback, "サプライズルーレット開始演出用のSpriteStudioがありませんでした。");
			yield break;
		}

		// 生成
		m_spawnObj = Instantiate(spawnRes, Vector3.zero, Quaternion.identity) as GameObject;
		if(m_spawnObj == null)
		{
			// エラー終了
			_EndCallback(callback, "サプライズルーレット開始演出用のSpriteStudio作成に失敗しました。");
			yield break;
		}

		// SpriteStudioのパーツルート取得
		Script_SpriteStudio_PartsRoot sspr = m_spawnObj.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
		if(sspr == null)
		{
			GameObject.DestroyImmediate(m_spawnObj, true);
			_EndCallback(callback, "サプライズルーレット開始演出用のScript_SpriteStudio_PartsRoot取得に失敗しました。");
			yield break;
		}

		// 一回再生
		sspr.PlayTimes = 1;

		// アイテム追加
		float size = 100.0f;
		// The out value becomes 140, which is the spacing between entries and the step that
		// _Moving and _SetCenter use.
		itemList = _CreateItemList(idList, out size);

		// エラーチェック
		if(itemList == null || itemList.Count == 0)
		{
			// エラー終了
			GameObject.DestroyImmediate(m_spawnObj, true);
			// _CreateItemList returns null on any prefab or label failure, so this check covers
			// those cases as well as an empty ID list.
			_EndCallback(callback, "サプライズルーレットリストが空です。");
			yield break;
		}

		yield return new WaitForSeconds(0.1f);

		// 演出オブジェクト更新
		bool effectEnd = false;
		// Assigning the handler replaces any earlier one; the closure sets a captured local that
		// the loop below polls each frame.
		sspr.FunctionPlayEnd = delegate(GameObject o) { effectEnd = true; return true; };

		// カメラ振動開始
		GameManager.GetInstance().GetCameraManager().ShakeCamera(0.2f, 0.2f, 0.0f, true);

		// 生成音
		SoundManager.GetInstance().GenerateSE(258);

		// 終了待ち
		while(!effectEnd)
		{
			// スクロール開始
			if(sspr.FrameNoNow > 75)
			{
				// The panel appears once playback passes frame 75, before the animation ends; the
				// unconditional activation after the loop covers playback that finishes without
				// exceeding frame 75.
				m_scrollView.transform.parent.gameObject.SetActive(true);
			}
			yield return null;
		}

		// スクロール開始
		m_scrollView.transform.parent.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.2f);

		GameObject.DestroyImmediate(m_spawnObj, true);

		// 選択音開始
		m_soundCtrl = sound_manager.GenerateSE(106);

		// 演出が格好よくなるように止める場所を変更したものをセットする.
		int nextStopIndex = 0;
		// For more than two entries, the fast phase ends on the entry before the chosen one
		// (stopIndex 3 ends on entry 2; stopIndex 0 clamps to 0). _SetCenter later centres
		// stopIndex itself.
		if(itemList.Count > 2)
		{
			// 前の位置で止まる
			nextStopIndex = stopIndex - 1;

			if(nextStopIndex < 0)
			{
				nextStopIndex = 0;
			}
		}
		else
		{
			// リストのサイズが小さい場合はそのまま.
			nextStopIndex = stopIndex;
		}

		// 経過時間.
		float time = 0.0f;

		// 動く速さ
		float moveVal = 50.0f;

		// 矢印オブジェクト表示
		m_arrowObj.localPosition = new Vector3(ARROW_START_X, 0, 0);
		m_arrowObj.gameObject.SetActive(true);

		// 矢印の減速処理
		IEnumerator arrowCoroutine = EffectUtility.SmoothTimer((t)=>
		{
			// 矢印の動き更新
			float v = m_arrowCurve.Evaluate(t);
			// As the curve value goes from 0 to 1, the arrow slides from x -1220 to x -780. This
			// timer is never started as a coroutine; it advances only through the manual MoveNext
			// calls below.
			m_arrowObj.localPosition = new Vector3(Mathf.Lerp(ARROW_START_X, ARROW_END_X, v), 0, 0);
		}
		, 0.1f);

		// 指定の場所で止まったかのフラグ
		bool kansei = false;
		// kansei ends the fast phase and request ends the slow phase.
		bool request = false;

		// Counts wrap-callback hits during the slow phase only.
		int rouletteCount = 0;

		while(true)
		{
			// まだ止まっていないならずっと更新する.
			if(kansei == false)
			{
				// time uses deltaTime, so the fast phase cannot end before more than 1 s of game
				// time has passed, and only when the entry at nextStopIndex is at or below -size
				// inside _Moving.
				time += Time.deltaTime;

				// 動いている.
				_Moving(ref itemList, moveVal * Time.timeScale, size, (c) =>
				{
					// 指定時間を終えたら
					if(time > 1.0f && c == nextStopIndex)
					{
						// 完成.
						kansei = true;
					}
				});

				// When kansei has just been set, the loop does not yield and enters the slow
				// branch in the same frame.
				if(kansei == false)
				{
					yield return null;
				}
			}
			else
			{
				// 指定時間を過ぎたら遅い値から始まるようにする.
				if(moveVal < 10.0f)
				{
					moveVal = 10.0f;
				}

				// 止まっていたらだんだんと遅くする.
				_Moving(ref itemList, moveVal * Time.timeScale, size, (c) =>
				{
					// This counts every frame in which any entry sits at or below -size, not full
					// turns. An entry moving 50 per frame through -150, -200, -250 and -300 adds
					// four hits before it is wrapped, so five hits can arrive within a few frames.
					rouletteCount += 1;

					// 指定回数回ったら
					if(rouletteCount >= 5)
					{
						// 完成.
						request = true;
					}
				});

				// 徐々に矢印を動かす.
				if(rouletteCount > 3)
				{
					// From the fourth hit on, the arrow timer advances one step per slow-phase
					// frame.
					arrowCoroutine.MoveNext();
				}

				// リクエストがあったら終了.
				if(request)
				{
					break;
				}
				yield return null;
			}
		}

		// 止める処理を最後までさせる.
		while(arrowCoroutine.MoveNext())
		{
			yield return null;
		}

		// 中央に指定したものが降りるように調整する.
		_SetCenter(ref itemList, stopIndex, size);
		
		// 選択音終了
		m_soundCtrl.RequestDestroy();

		// 決定音
		sound_manager.GenerateSE(108);

		// 中心に要素を他より大きく広げる
		Transform stopTrans = itemList[stopIndex];

		// 大きくして

		duration = 0.2f;
		// This uses the same timing pattern as the fade: the chosen entry scales from 1 to 2.5
		// over 0.2 s and returns to 1 below.
		f = (duration <= 0.0f) ? 1.0f : 0.0f;
		while(f < 1.0f)
		{
			f += (Time.deltaTime / duration);

			float s = Mathf.Lerp(1.0f, 2.5f, f);

			stopTrans.localScale = new Vector3(s, s, s);

			if(f >= 1.0f)
			{
				break;
			}
			yield return null;
		}

		// 少し待って小さくする.
		yield return new WaitForSeconds(0.1f);

		duration = 0.2f;
		f = (duration <= 0.0f) ? 1.0f : 0.0f;
		while(f < 1.0f)
		{
			f += (Time.deltaTime / duration);

			float s = Mathf.Lerp(2.5f, 1.0f, f);

			stopTrans.localScale = new Vector3(s, s, s);

			if(f >= 1.0f)
			{
				break;
			}
			yield return null;
		}

		yield return new WaitForSeconds(1.0f);

		// 演出が存在したら演出待ち.
		SfxCtrl sfx_ctrl = null;
		Script_SpriteStudio_PartsRoot ss = null;
		bool play_end = true;
		// An id of zero or less skips both the cut-in and the sound and goes straight to the
		// surprise node.
		if(param.id > 0)
		{
			// 演出の対応
			if(!string.IsNullOrEmpty(param.sprite_studio_name))
			{
				// カットイン背景演出
				string path = string.Format("SurpriseRoulette/CutIn/{0}", param.sprite_studio_name);
				bool checkFlag = false;
				UnityEngine.Object ss_res = null;
				// The load reports through a callback, so checkFlag lets the coroutine poll each
				// frame until it fires; a failed load leaves ss_res null.
				AssetBundleUtility.LoadCompressedAssetFromPersistentData(param.sprite_studio_name, (o)=>
				{
					checkFlag = true;
					ss_res = o;
				});
				while(!checkFlag) yield return null;
				if(ss_res == null)
				{
					_EndCallback(callback, "サプライズルーレットのカットイン演出の読み込みに失敗しました。");
					yield break;
				}
				GameObject ss_obj = Instantiate(ss_res, Vector3.zero, Quaternion.identity) as GameObject;
				if(ss_obj == null)
				{
					_EndCallback(callback, "サプライズルーレットのカットイン演出の作成に失敗しました。");
					yield break;
				}
				yield return null;
				m_cutInBackObject = ss_obj;

				// SpriteStudioのパーツルート取得
				ss = GameObjectUtility.GetComponentInChildren<Script_SpriteStudio_PartsRoot>(m_cutInBackObject, true);
				// Without a parts root, play_end stays true and the wait below is skipped, but the
				// instance is still destroyed below.
				if(ss != null)
				{
					// 再生フラグ
					play_end = false;

					// 一回再生
					ss.PlayTimes = 1;

					// This handler is added with += and sets play_end, which the wait loop below
					// polls.
					ss.FunctionPlayEnd += 
					delegate(GameObject g) 
					{
						// 再生フラグ
						play_end = true;
						return true;
					};
				}
			}

			// サウンドがあったら再生する
			if(!string.IsNullOrEmpty(param.se))
			{
				sound_manager.GenerateSE(param.se, 0.0f);
			}
		}

		// 演出があるなら終了するまで待機
		if(ss != null)
		{
			while(!play_end)
			{
				yield return null;
			}
		}

		GameObject.DestroyImmediate(m_cutInBackObject, true);
		m_cutInBackObject = null;

		// 非表示.
		m_scrollView.transform.parent.gameObject.SetActive(false);
		m_arrowObj.gameObject.SetActive(false);

		// エラーチェック
		if(parent.GetSurpriseNode() == null)
		{
			// エラー終了
			_EndCallback(callback, "サプライズノードの作成に失敗しました。");
			yield break;
		}

		// 演出開始
		SurpriseDefine.SURPRISE_INIT_PARAM init_param = new SurpriseDefine.SURPRISE_INIT_PARAM();
		init_param.param = param;
		parent.GetSurpriseNode().Initialize(init_param);

		// 常時はEffectの終了まで待機する
		if(waitTurn == 0)
		{
			bool isEffectEnd = false;
			parent.GetSurpriseNode().SetEffectEndHandler(()=>
			{
				isEffectEnd = true;
			});
			parent.GetSurpriseNode().Begin();
			while(isEffectEnd == false)
			{
				yield return null;
			}
			while(sfx_ctrl != null)
			{
				if(sfx_ctrl.IsRequestDestroy())
				{
					break;
				}
				yield return null;
			}
		}

		// 明るくしていく
		duration = 0.5f;
		f = (duration <= 0.0f) ? 1.0f : 0.0f;
		while(f < 1.0f)
		{
			f += (Time.deltaTime / duration);

			float a = Mathf.Lerp(0.5f, 0.0f, f);
			blackTexture.alpha = a;

			if(f >= 1.0f)
			{
				break;
			}
			yield return null;
		}
		// The dim overlay is removed only after the fade back reaches alpha 0, and the callback
		// follows.
		Destroy(m_backTexObj);

		// 終了コールバック.
		if(callback != null)
		{
			callback.Invoke();
		}

		yield break;
	}

	/// <summary>
	/// エフェクトの更新.
	/// </summary>
	private IEnumerator _UpdateEffectStart(SurpriseParam param, System.Action callback, SurpriseRouletteCtrl parent)
	{
		// サウンドマネージャー取得
		SoundManager sound_manager = GameManager.GetInstance().GetSoundManager();

		// SFX
		SfxCtrl sfx_ctrl = null;
		// The SFX is placed at the map centre: a 20 x 30 map gives position (10, 0, 15).
		if(param.sfx_id > 0)
		{
			// エフェクト
			SfxManager sfx_manager = GameManager.GetInstance().GetSfxManager();
			DungeonMapCtrl map_ctrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
			int map_width = map_ctrl.GetWidth();
			int map_height = map_ctrl.GetHeight();

			SfxDefines.SFX_INIT_PARAM sfxInitParam = new SfxDefines.SFX_INIT_PARAM();
			sfxInitParam.sfxId				= param.sfx_id;
			sfxInitParam.pos				= new Vector3((float)map_width * 0.5f, 0.0f, (float)map_height * 0.5f);

			// SFX生成
			sfx_ctrl = sfx_manager.GenerateSfx( sfxInitParam );
		}

		// 演出が存在したら演出待ち.
		Script_SpriteStudio_PartsRoot ss = null;
		bool play_end = true;
		if(param.id > 0)
		{
			// 演出の対応
			if(!string.IsNullOrEmpty(param.sprite_studio_name))
			{
				// カットイン背景演出
				string path = string.Format("SurpriseRoulette/CutIn/{0}", param.sprite_studio_name);
				bool checkFlag = false;
				UnityEngine.Object ss_res = null;
				AssetBundleUtility.LoadCompressedAssetFromPersistentData(param.sprite_studio_name, (o)=>
				{
					checkFlag = true;
					ss_res = o;
				});
				while(!checkFlag) yield return null;
				if(ss_res == null)
				{
					_EndCallback(callback, "サプライズ開始演出のカットインの読み込みに失敗しました。");
					yield break;
				}
				GameObject ss_obj = Instantiate(ss_res, Vector3.zero, Quaternion.identity) as GameObject;
				if(ss_obj == null)
				{
					_EndCallback(callback, "サプライズ開始演出のカットインの作成に失敗しました。");
					yield break;
				}
				yield return null;
				m_cutInBackObject = ss_obj;

				// SpriteStudioのパーツルート取得
				ss = GameObjectUtility.GetComponentInChildren<Script_SpriteStudio_PartsRoot>(m_cutInBackObject, true);
				if(ss != null)
				{
					// 再生フラグ
					play_end = false;

					// 一回再生
					ss.PlayTimes = 1;

					ss.FunctionPlayEnd += 
					delegate(GameObject g) 
					{
						// 再生フラグ
						play_end = true;
						return true;
					};
				}
			}

			// サウンドがあったら再生する
			if(!string.IsNullOrEmpty(param.se))
			{
				// Here the SE field is parsed as an int, and int.Parse throws on non-numeric text,
				// which ends the coroutine; _UpdateEffect passes the string instead.
				int se = int.Parse(param.se);
				sound_manager.GenerateSE(se);
			}
		}

		// 演出があるなら終了するまで待機
		if(ss != null)
		{
			while(!play_end)
			{
				yield return null;
			}
		}

		GameObject.DestroyImmediate(m_cutInBackObject, true);
		m_cutInBackObject = null;

		// 非表示.
		m_scrollView.transform.parent.gameObject.SetActive(false);
		m_arrowObj.gameObject.SetActive(false);

		// エラーチェック
		if(parent.GetSurpriseNode() == null)
		{
			// エラー終了
			_EndCallback(callback, "サプライズノードの作成に失敗しました。");
			yield break;
		}

		// 演出開始
		if(parent.GetSurpriseNode() != null)
		{
			bool isEffectEnd = false;
			parent.GetSurpriseNode().SetEffectEndHandler(()=>
			{
				isEffectEnd = true;
			});
			parent.GetSurpriseNode().Begin();
			while(isEffectEnd == false)
			{
				yield return null;
			}
			// After the node finishes, the coroutine waits until the SFX reports a destroy request
			// before calling back.
			while(sfx_ctrl != null)
			{
				if(sfx_ctrl.IsRequestDestroy())
				{
					break;
				}
				yield return null;
			}
		}

		// 終了コールバック.
		if(callback != null)
		{
			callback.Invoke();
		}

		yield break;
	}

	/// <summary>
	/// エラーが発生した場合の終了処理.
	/// </summary>
	/// <param name="callback">コールバック.</param>
	private void _EndCallback(System.Action callback, string msg)
	{
		// 終了コールバック.
		if(callback != null)
		{
			// エラーでも進める
			callback.Invoke();
		}

		// The message is logged after the callback has run.
		if(!string.IsNullOrEmpty(msg))
		{
			DebugLog.LogError(msg);
		}
	}

	/// <summary>
	/// 指定のitemListからリストの作成.
	/// </summary>
	/// <param name="idList">IDリスト.</param>
	/// <returns>作成したリスト.</returns>
	private List<Transform> _CreateItemList(List<int> idList, out float size)
	{
		// Entries are spaced 140 units apart vertically.
		size = 140.0f;

		// 返却用
		List<Transform> list = new List<Transform>();

		// プレハブ取得
		UnityEngine.Object res = Resources.Load("SurpriseRoulette/RouletteItem");
		if(res == null)
		{
			DebugLog.LogError("サプライズルーレットアイテムのPrefabがありませんでした。");
			return null;
		}

		// 指定された数分ループ
		for(int i = 0; i < idList.Count; i++)
		{
			GameObject clone = Instantiate(res, Vector3.zero, Quaternion.identity) as GameObject;
			if(clone == null)
			{
				DebugLog.LogError("サプライズルーレットアイテムのPrefab作成に失敗しました。");
				return null;
			}

			// Nameを設定する
			UILabel lbl_name = clone.GetComponentInChildren<UILabel>();
			if(lbl_name == null)
			{
				DebugLog.LogError("サプライズルーレットアイテムのPrefabにUILabelがありません。");
				return null;
			}
			SurpriseParam param = ParameterManager.GetInstance().GetSurpriseParam(idList[i]);
			lbl_name.text = param.name;
			lbl_name.color = param.name_color.ToColor();

			// アイコンを設定する
			UISprite name_bg = clone.GetComponentInChildren<UISprite>();

			MahotobiUtility.SetupSurpriseIcon(name_bg, param.id);

			// データをセット
			clone.transform.parent = m_scrollView.transform;
			// Entry i starts at y = 140*i, so three IDs give 0, 140 and 280.
			clone.transform.localPosition = Vector3.up * size * i;
			clone.transform.localRotation = Quaternion.identity;
			clone.transform.localScale = Vector3.one;
			clone.name = i.ToString();

			// リストに追加
			list.Add(clone.transform);

			// 一個しかないとき用の特例
			if(idList.Count == 1)
			{
				// With one ID, the same transform is added twice, so the list has two slots and
				// the wrap neighbours in _Moving exist. _UpdateEffect then keeps stopIndex
				// unchanged because the count is not above 2.
				list.Add(clone.transform);
			}
		}

		return list;
	}

	/// <summary>
	/// 指定のリストの上下に移動する.
	/// </summary>
	/// <param name="list">リスト.</param>
	/// <param name="val">移動させる量.</param>
	/// <param name="size">リスト間アイテムのサイズ.</param>
	/// <param name="callback">リストが回ったときのコールバック.</param>
	private void _Moving(ref List<Transform> list, float val, float size, System.Action<int> callback)
	{
		// 作業用
		Vector3 pos = Vector3.zero;

		// スクロールしたあとの場所
		int scroll_index = -1;

		// Moves every entry by val (positive moves down) and fires callback(i) for each entry at
		// or below -size. It then wraps at most one entry, the last one found past ±1.8*size, to
		// the far end of the list.
		int max = list.Count;

		// 各アイテムを移動する.
		for(int i = 0; i < max; i++)
		{
			// アイテム位置更新.
			pos = list[i].localPosition;
			pos.y -= val;
			list[i].localPosition = pos;

			// 上下にスクロールしたかのチェック
			if(-size >= list[i].localPosition.y && callback != null)
			{
				// コールバック実行
				callback.Invoke(i);
			}

			// With size 140 the wrap line is -252. For entries at 0, 140 and 280 moving down,
			// entry 0 passing -252 is placed 140 above entry 2 (its previous index), back on top.
			if(-size * 1.8f >= list[i].localPosition.y)
			{
				scroll_index = i;
			}
			else if(val < 0)
			{
				// When moving up (negative val), an entry at or above +252 is wrapped below its
				// next index instead.
				if(size * 1.8f <= list[i].localPosition.y)
				{
					scroll_index = i;
				}
			}
		}

		// 範囲外に出たものを反対側へ回す.
		if(scroll_index != -1)
		{
			// 下に移動している
			if(val < 0)
			{
				// スクロールしたものの座標を入れ替え.
				list[scroll_index].localPosition = list[_GetNextIndex(scroll_index, max)].localPosition + Vector3.down * size;
			}
			else
			{
				// 上に移動している.
				list[scroll_index].localPosition = list[_GetPrevIndex(scroll_index, max)].localPosition + Vector3.up * size;
			} 
		}
	}

	/// <summary>
	/// 前のインデックスを返す.
	/// </summary>
	/// <param name="index">インデックス.</param>
	/// <param name="max">最大数.</param>
	/// <returns></returns>
	private int _GetPrevIndex(int index, int max)
	{
		// Index 0 wraps to max-1.
		if(((index - 1) >= 0))
		{
			index -= 1;
		}
		else
		{
			index = max - 1;
		}

		return index;
	}

	/// <summary>
	/// 次のインデックスを返す.
	/// </summary>
	/// <param name="index">インデックス.</param>
	/// <param name="max">最大数.</param>
	/// <returns></returns>
	private int _GetNextIndex(int index, int max)
	{
		// Index max-1 wraps to 0.
		if(((index + 1) <= max - 1))
		{
			index += 1;
		}
		else
		{
			index = 0;
		}

		return index;
	}

	/// <summary>
	/// 指定のIndexを中心に表示させる.
	/// </summary>
	/// <param name="index">インデックス.</param>
	private void _SetCenter(ref List<Transform> list, int index, float size)
	{
		// 指定のものを中心にする
		for(int i = 0; i < list.Count; i++)
		{
			// r is the distance ahead of index, modulo the count. With 5 entries and index 3:
			// entry 3 gets r 0 (y 0), entry 4 gets r 1 (y 140) and entry 0 gets r 2 (y 280).
			int r = i - index;
			if(r < 0)
			{
				r += list.Count;
			}

			// 移動
			list[i].localPosition = Vector3.up * size * r;
		}

		// 真下に位置するようにしたものの取得
		int next = _GetPrevIndex(index, list.Count);

		// 真下に配置する.
		if(list.Count != 0)
		{
			// The entry before index is moved directly below centre, so the centre has a neighbour
			// on each side; in the example above, entry 2 moves from 560 to -140.
			list[next].localPosition = new Vector3(0.0f, -size, 0.0f);
		}
	}
}
