/*
 * Plays a full-screen transition between dungeon floors and then destroys itself. StartCutIn loads
 * and spawns the prefab, stores the caller's callback and starts one coroutine. On a floor below
 * the top, the coroutine fades to black, shows the floor image, generates the next floor, points
 * the camera at the current character, and fades the image and the black out. On the top floor it
 * skips the fades and queues the stage-clear events instead. The callback runs at the end, and
 * Update destroys the object on the next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NextFloorComponent : MonoBehaviour
{
	private const string PATH_GAMEOBJECT_NEXT_FLOOR = "UI/NextFloor/NextFloor";

	[SerializeField]
	private UISprite m_spriteFade;
	[SerializeField]
	private UITexture m_logoTexture;

	private System.Action m_callback;
	private IEnumerator m_coroutine;
	private bool m_isDelete;

	/// <summary>
	/// このクラスで開始させるにはこれを呼ばなければ始まらない.
	/// </summary>
	/// <param name="act"></param>
	public static void StartCutIn(System.Action act)
	{
		// リソースの参照を取る
		Object res = Resources.Load(PATH_GAMEOBJECT_NEXT_FLOOR);
		// If the prefab cannot be loaded, spawned or found, the callback still runs at once, so
		// the caller's flow does not stall on a missing effect.
		if (res == null)
		{
			if (null != act)
			{
				act();
			}
			return;
		}

		// インスタンス化
		GameObject nextFloorObj = Instantiate(res, Vector3.zero, Quaternion.identity) as GameObject;
		if (nextFloorObj == null)
		{
			if (null != act)
			{
				act();
			}
			return;
		}

		// Componentの参照取得
		NextFloorComponent c = nextFloorObj.GetComponent<NextFloorComponent>();
		if (c == null)
		{
			if (null != act)
			{
				act();
			}
			return;
		}

		// 演出を作動
		c.SetCallback(act);
		c.StartEffect();
	}

	private void Start()
	{
	}

	/// <summary>
	/// Destroying here rather than inside the coroutine lets the coroutine finish its last step
	/// first. The flag is set after the callback has run.
	/// </summary>
	private void Update()
	{
		// 削除コール
		if (m_isDelete)
		{
			Destroy(gameObject);
			m_isDelete = false;
		}
	}

	/// <summary>
	/// コールバック設定
	/// </summary>
	/// <param name="callback"></param>
	public void SetCallback(System.Action callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// Stops any effect already running before starting a new one, so two fades never write to the
	/// same widgets.
	/// </summary>
	public void StartEffect()
	{
		if (m_coroutine != null)
		{
			base.StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		m_coroutine = _UpdateEffect();
		base.StartCoroutine(m_coroutine);
	}

	IEnumerator _UpdateEffect()
	{
		/*
		 * 1.真っ黒な画面に
		 * 2.フロアアイコンを表示
		 * 3.次フロアの生成
		 * 4.フロアアイコンをフェードアウトで削除
		 * 5.黒の方もフェードアウトで削除
		 */

		m_spriteFade.alpha = 0.0f;
		// Color.black has an alpha of 1, so assigning the colour makes the sprite opaque. That is
		// why alpha is set back to 0 straight after.
		m_spriteFade.color = Color.black;
		m_spriteFade.alpha = 0.0f;

		m_logoTexture.alpha = 0.0f;

		CameraManager cameraManager = GameManager.GetInstance().GetCameraManager();
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
		DungeonMapManager dungeonManager = GameManager.GetInstance().GetDungeonMapManager();

		List<CharacterCtrl> partyList = chrManager.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);

		foreach (CharacterCtrl chrCtrl in partyList)
		{
			chrCtrl.GetActionCtrl().UnRequestFlash();
		}

		// 1秒待つ
		yield return new WaitForSeconds(1.0f);

		float duration = 1.0f;
		// Each fade starts val at 0, or at 1 when the duration is zero or less. A value of 1 skips
		// the loop and avoids dividing by zero.
		float val = (duration <= 0.0f) ? 1.0f : 0.0f;

		if (dungeonManager.GetCurrentFloor() != dungeonManager.GetMaxFloor())
		{
			//フロア名画像以外はフェードにかからない
			duration = 0.5f;
			val = (duration <= 0.0f) ? 1.0f : 0.0f;

			// 真っ黒にする
			while (val < 1.0f)
			{
				// Each frame adds its share of the duration to val. Example: with a duration of
				// 0.5 at 60 fps, val grows by about 0.033 per frame and reaches 1 after about 30
				// frames.
				val += Time.deltaTime / duration;
				m_spriteFade.alpha = val;
				if (val >= 1.0f)
				{
					break;
				}
				yield return null;
			}
			// val can overshoot 1 on the last frame, so the alpha is pinned to exactly 1.
			m_spriteFade.alpha = 1.0f;

			duration = 0.4f;
			val = (duration <= 0.0f) ? 1.0f : 0.0f;

			// 1フロアっぽい画像を表示
			while (val < 1.0f)
			{
				val += Time.deltaTime / duration;
				m_logoTexture.alpha = val;
				if (val >= 1.0f)
				{
					break;
				}
				yield return null;
			}
			m_logoTexture.alpha = 1;
		}

		// The party models and HP displays are turned on for both outcomes, before the floor
		// branch.
		foreach (CharacterCtrl chrCtrl in partyList)
		{
			chrCtrl.GetModelCtrl().SetVisible(true);
		}

		chrManager.SetVisibleAllCharaHpCondition(true);

		//最上階のフロアだったら
		if (dungeonManager.GetCurrentFloor() == dungeonManager.GetMaxFloor())
		{
			if (GameManager.GetInstance().GetDungeonMapManager().tutotialState == DungeonMapManager.TUTORIAL_STATE.FLOAR_3)
			{
				//チュートリアル用会話イベントをセーブして抜ける
				EventNode_TutorialFloor3_Clear eventNode3clear = new EventNode_TutorialFloor3_Clear();
				stateManager.AddEvent(eventNode3clear);
			}

			//クリア会話のイベントをセーブして抜ける
			EventNode_StageClear eventNode = new EventNode_StageClear();
			stateManager.AddEvent(eventNode);
		}
		else
		{
			// 実際に新しいフロアが生成される時間
			GameManager.GetInstance().GetDungeonMapManager().NextFloorGenerate();

			// The floor-2 tutorial event is queued once. Moving the state to FLOAR_2 stops this
			// branch from matching again.
			if (GameManager.GetInstance().GetDungeonMapManager().tutotialState == DungeonMapManager.TUTORIAL_STATE.FLOAR_1)
			{
				EventNode_TutorialFloor2 eventNode2 = new EventNode_TutorialFloor2();
				stateManager.AddEvent(eventNode2);
				GameManager.GetInstance().GetDungeonMapManager().tutotialState = DungeonMapManager.TUTORIAL_STATE.FLOAR_2;
			}
			// The camera is pointed at the current character again only after the new floor has
			// been generated.
			cameraManager.SetTarget(stateManager.GetCurrentCharacter().GetTargetCtrl());
			cameraManager.GetActiveCamera().ReturnCameraType();
			foreach (CharacterCtrl chrCtrl in partyList)
			{
				chrCtrl.GetModelCtrl().SetAlpha(1);
				chrCtrl.GetActionCtrl().GetShadowCtrl().SetAlpha(1);
			}

			yield return new WaitForSeconds(0.4f);

			duration = 0.4f;
			val = (duration <= 0.0f) ? 1.0f : 0.0f;

			// フロア画像をフェードアウト
			while (val < 1.0f)
			{
				val += Time.deltaTime / duration;
				m_logoTexture.alpha = 1f - val;
				if (val >= 1.0f)
				{
					break;
				}
				yield return null;
			}
			m_logoTexture.alpha = 0;

			// This is checked again after NextFloorGenerate has run, so it compares the floor
			// values as they are after generation.
			if (dungeonManager.GetCurrentFloor() != dungeonManager.GetMaxFloor())
			{
				//フロア名画像以外はフェードにかからない
				duration = 0.5f;
				val = (duration <= 0.0f) ? 1.0f : 0.0f;

				// 黒をフェードアウト
				while (val < 1.0f)
				{
					val += Time.deltaTime / duration;
					m_spriteFade.alpha = 1f - val;
					if (val >= 1.0f)
					{
						break;
					}
					yield return null;
				}
				m_spriteFade.alpha = 0;
			}
		}

		// SetCallbackによるコールバック
		if (null != m_callback)
		{
			m_callback();
		}

		// 終わったら自爆
		m_isDelete = true;

		m_coroutine = null;

		yield break;
	}


}
