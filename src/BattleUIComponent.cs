/*
 * Drives the battle HUD: a grid of per-player point panels, a remaining-turn label, a turn-start
 * message, and a countdown for the last seconds of a turn. Awake hides the label's parent and the
 * grid, and subscribes to the defeat-effect events; OnDestroy unsubscribes from them. Initialize
 * builds the grid from the battle data's rank point list and writes the turn text. After each hero
 * action, fresh points are copied into the panels and the grid is re-sorted. Coroutines then pulse
 * each panel that moved up in rank and send one flying effect per gained point toward that panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UIUtilities;

/// <summary>
/// battle用のユーザーインターフェース
/// </summary>
public class BattleUIComponent : UserGUIComponent
{
	#region SerializeField
	/// <summary>
	/// Every child of this grid must carry a BattlePlayerInfoItem, because the custom sort, the
	/// rank pass and the effects all read that component from the children.
	/// </summary>
	[SerializeField]
	// プレイヤー情報一覧
	private UIGrid m_playerInfoList;

	/// <summary>
	/// Only its parent is hidden and shown, in Awake and ShowUI; the remaining-turn text goes into
	/// its child labels.
	/// </summary>
	[SerializeField]
	// 獲得点数, ターン
	private GameObject m_lblMissionCondition;

	/// <summary>
	/// In OnBeginTurn this is always hidden in an AutoBattleScene; in other scenes it is shown only
	/// while m_currentPlayer differs from m_playerType.
	/// </summary>
	[SerializeField]
	// ターン開始のメッセージ
	private GameObject m_lblMessage;
	#endregion

	#region MonoBehaviour functions
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// 初期は非表示
		m_lblMissionCondition.transform.parent.SetActive(false);

		// 初期は非表示
		m_playerInfoList.SetActive(false);

		// 演出開始時にUIを非表示
		EventManager.GetInstance().onBeginDefeatEffect.Add(_OnBeginDefeatEffect);

		// 演出終了時にUIを表示
		EventManager.GetInstance().onFinishedDefeatEffect.Add(_OnFinishedDefeatEffect);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		// イベント登録解除
		EventManager.GetInstance().onBeginDefeatEffect.Remove(_OnBeginDefeatEffect);

		// イベント登録解除
		EventManager.GetInstance().onFinishedDefeatEffect.Remove(_OnFinishedDefeatEffect);
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();

		// プレイヤー情報一覧構築
		_BuildPlayerInfos();

		// ターン数を更新
		UpdateRimitTurnText();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update()
	{
		// 親クラスのメソッド
		base.Update();

		// カウントダウンを更新
		_UpdateCountDown();
	}
	#endregion

	/// <summary>
	/// カウントダウンを更新
	/// </summary>
	void _UpdateCountDown()
	{
		// The countdown runs only while m_currentPlayer equals m_playerType.
		if (m_currentPlayer != m_playerType)
		{
			return;
		}

		BattleStateManager battleStateManager = GameManager.GetInstance().GetBattleStateManager();

		// ターン残り時間
		float timer = battleStateManager.GetTime();

		// 5秒以上経過時は抜ける
		if (timer > 5f) { return; }

		// 経過していない時はカウントダウン表示
		if (timer > 0f)
		{
			// Rounding up makes the display count whole seconds down to 1. For example, 4.2
			// seconds left shows 5 and 0.3 shows 1; exactly 5.0 also shows 5, while anything above
			// 5 returned early.
			int count = Mathf.CeilToInt(timer);
			// This is called every frame while the timer is in (0, 5], not only when the number
			// changes.
			LogWindow.Show(string.Format("{0}", count), LogWindow.MODE.BASIC, null, true);
		}
	}
	/// <summary>
	/// 退却ボタン押下
	/// </summary>
	override protected void OnClickOptionButton()
	{
		// 親クラスのメソッド
		base.OnClickOptionButton();

		RetireMenuBaseWindow.Show();
	}

	/// <summary>
	/// キャラクターのアクション開始時
	/// </summary>
	public override void OnBeginChrAction(CharacterCtrl chara)
	{
		// 親クラスのメソッド
		base.OnBeginChrAction(chara);

		// バトルログを閉じる
		LogWindow.Close(false);
	}

	/// <summary>
	/// ヒーローのアクションが終了時
	/// </summary>
	protected override void OnHeroActionEnd(HeroStateCtrl heroStateCtrl)
	{
		// 親クラスのメソッド
		base.OnHeroActionEnd(heroStateCtrl);

		// プレイヤー情報更新
		_UpdatePlayerInfos();
	}

	/// <summary>
	/// プレイヤー情報一覧構築
	/// </summary>
	void _BuildPlayerInfos()
	{
		// Smooth animation makes each Reposition move panels gradually rather than snapping them
		// into place.
		m_playerInfoList.animateSmoothly = true;
		m_playerInfoList.sorting = UIGrid.Sorting.Custom;
		m_playerInfoList.onCustomSort = (Transform child1, Transform child2) =>
		{
			BattlePlayerInfoItem infoItem1 = child1.GetComponent<BattlePlayerInfoItem>();
			BattlePlayerInfoItem infoItem2 = child2.GetComponent<BattlePlayerInfoItem>();
			var info1 = infoItem1.info;
			var info2 = infoItem2.info;
			// The arguments are swapped: the second child's type and point are passed first, then
			// the first child's.
			return BattlePointUtility.CompareTo(info2.playerType, info2.point, info1.playerType, info1.point);
		};

		// ゲームデータ管理取得
		var gameDataManager = GameManager.GetInstance().GetGameDataManager();

		// バトルデータ取得
		var battleData = gameDataManager.GetBattleData();

		// 戦闘ポイント情報一覧
		List<BattleDefine.BATTLE_POINT_INFO> list = battleData.GetRankBattlePointList();

		// 子要素削除
		m_playerInfoList.Clear();

		// プレイヤー毎に処理
		foreach (var value in list)
		{
			// インスタンス生成
			var item = BattlePlayerInfoItem.CreateInstance(value);

			// プレイヤー情報一覧を親に
			item.transform.SetParent(m_playerInfoList.transform);

			// スケールを1に
			item.transform.localScale = Vector3.one;

			// 明暗設定
			item.SwitchBright(value.playerType == m_playerType);

			// プレイヤータイプ設定
			item.SetPlayerType(value.playerType);
		}

		// 整列する
		m_playerInfoList.Reposition();
	}

	/// <summary>
	/// プレイヤー情報更新
	/// </summary>
	void _UpdatePlayerInfos()
	{
		// Panels are matched to point entries by playerType, not by position, because the grid's
		// order can differ from the list's order.
		var coroutineManager = GameManager.GetInstance().GetCoroutineManager();

		// ゲームデータ管理取得
		var gameDataManager = GameManager.GetInstance().GetGameDataManager();

		// バトルデータ取得
		var battleData = gameDataManager.GetBattleData();

		// 戦闘ポイント情報一覧
		List<BattleDefine.BATTLE_POINT_INFO> list = battleData.GetRankBattlePointList();

		int total = 0;
		// プレイヤー毎に処理
		foreach (var trans in m_playerInfoList.GetChildList())
		{
			BattlePlayerInfoItem item = trans.GetComponent<BattlePlayerInfoItem>();

			// ポイント情報取得
			var param = list.Find(x =>
			{
				return x.playerType == item.info.playerType;
			});
			// Each panel's playerType has to appear in the list for Find to return its point.
			total += param.point;
			item.SetPoint(param.point);
		}

		// 整列する
		m_playerInfoList.Reposition();

		// プレイヤー毎に処理
		var list2 = m_playerInfoList.GetChildList();
		// After Reposition, index i in the returned child list is taken as rank i + 1.
		for (int i = 0; i < list2.Count; i++)
		{
			int count = i + 1;
			BattlePlayerInfoItem item = list2[i].GetComponent<BattlePlayerInfoItem>();
			// The rank is read before SetRank overwrites it, so it holds the previous rank, and 0
			// means no rank was set yet. For example, a panel ranked 3 that is now at index 0
			// gives 3 > 1 and pulses. A panel that moves down, say from rank 1 to index 1, does
			// not pulse.
			int rank = list2[i].GetComponent<BattlePlayerInfoItem>().GetRank();
			list2[i].GetComponent<BattlePlayerInfoItem>().SetRank(i + 1);
			if (rank != 0 && rank > count)
			{
				int c = 0;
				c = i;
				coroutineManager.Coroutine(_UpdateScale(c));
			}

			// One effect coroutine starts per point gained. For example, a previous point of 4 and
			// a new point of 7 start three effects, with j = 0, 1 and 2.
			if (item.GetPoint() > item.GetPrevPoint())
			{
				int c = 0;
				c = i;
				int loop = (item.GetPoint() - item.GetPrevPoint());
				for (int j = 0; j < loop; j++)
				{
					coroutineManager.Coroutine(_GenerateAddPointEffect(c, j));
				}

			}
		}
	}

	/// <summary>
	/// 加算数値演出を作成する
	/// </summary>
	private IEnumerator _GenerateAddPointEffect(int count, int loop)
	{
		// The child list is captured once at the start, and count indexes it at the end, roughly
		// 0.6 s and several frames later.
		var childList = m_playerInfoList.GetChildList();
		SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
		SfxDefines.SFX_INIT_PARAM sfxInitParam = new SfxDefines.SFX_INIT_PARAM();
		sfxInitParam.sfxId = 29900;
		sfxInitParam.layerName = "UIEffect";
		sfxInitParam.pos = new Vector3(0.0f, 0.0f, 0.0f);
		System.DateTime now = System.DateTime.Now;
		// Millisecond is at most 999, so rate stays in [0, 1] and varies per effect. For example,
		// 500 ms with count 1 and loop 2 gives 503 / 1002 ≈ 0.502, which makes upRange about
		// 0.0008.
		float rate = ((float)now.Millisecond + (float)count + (float)loop) / (999 + count + loop);
		bool isGenerating = true;
		GameObject sfxObject = null;
		var sfxCtrl = sfxManager.GenerateSfx(sfxInitParam, null, (SfxCtrl ctrl, GameObject go)=> {
			isGenerating = false;
			sfxObject = go;
		});
		// Suspends until GenerateSfx's callback supplies the object, because all the movement
		// below needs sfxObject.
		yield return new WaitWhile(() => {
		return isGenerating;	
		});

		// ジャンプしながら右下に移動
		Vector3 startPos = sfxObject.transform.position;
		float upRange = Mathf.Lerp(-0.2f, 0.2f, rate);
		float duration = 0.3f;
		// With a duration of 0.3, val starts at 0 and the loop lasts about 0.3 s of frames.
		var val = duration <= 0 ? 1f : 0f;
		var size = 2.5f;
		while (val < 1f)
		{
			val += Time.deltaTime / duration;
			// The vertical step follows the sine of global time multiplied by upRange, so it can
			// push the effect up or down. Each frame also adds rightward motion at 3 units per
			// second.
			sfxObject.transform.position = sfxObject.transform.position + (Vector3.up * upRange * Mathf.Sin(Time.time * 2.0f));
			sfxObject.transform.position = sfxObject.transform.position + (Vector3.right * 3.0f * Time.deltaTime);

			if (val >= 1f)
			{
				break;
			}

			yield return null;
		}

		// ミニバーに向かって移動
		startPos = sfxObject.transform.position;
		duration = 0.3f;
		val = duration <= 0 ? 1f : 0f;
		while (val < 1f)
		{
			val += Time.deltaTime / duration;
			// Moves from wherever the first phase ended to the panel's world position multiplied
			// by size (2.5). Vector3.Lerp clamps val, so an overshoot past 1 on the last frame
			// lands exactly on the target.
			sfxObject.transform.position = Vector3.Lerp(startPos, childList[count].transform.position * size, val);

			if (val >= 1f)
			{
				break;
			}

			yield return null;
		}
		// On arrival, the flying effect is destroyed and a second effect is spawned at the same
		// scaled panel position.
		sfxCtrl.RequestDestroy();
		SfxDefines.SFX_INIT_PARAM initParam = new SfxDefines.SFX_INIT_PARAM();
		initParam.sfxId = 29800;
		initParam.layerName = "UIEffect";
		initParam.pos = childList[count].transform.position * size;
		sfxManager.GenerateSfx(initParam, null, null);
		yield return null;
	}

	/// <summary>
	/// 順位が変動しているパネルの演出
	/// </summary>
	/// <param name="count">順位が更新されたパネルの番号</param>
	IEnumerator _UpdateScale(int count)
	{
		// The panel grows from scale 1 to 3 over 0.2 s, holds for 0.2 s, then shrinks back to 1
		// over 0.2 s.
		var childList = m_playerInfoList.GetChildList();
		var duration = 0.2f;
		var val = duration <= 0 ? 1f : 0f;
		while (val < 1f)
		{
			val += Time.deltaTime / duration;
			float scale = Mathf.Lerp(1.0f, 3.0f, val);
			childList[count].localScale = new Vector3(scale, scale, scale);

			if (val >= 1f)
			{
				break;
			}

			yield return null;
		}

		yield return new WaitForSeconds(0.2f);

		duration = 0.2f;
		val = duration <= 0 ? 1f : 0f;
		while (val < 1f)
		{
			val += Time.deltaTime / duration;
			float scale = Mathf.Lerp(3.0f, 1.0f, val);
			childList[count].localScale = new Vector3(scale, scale, scale);

			if (val >= 1f)
			{
				break;
			}

			yield return null;
		}

		// Sets the scale to exactly one after the shrink loop ends.
		childList[count].localScale = Vector3.one;
	}

	/// <summary>
	/// プレイヤー情報枠更新
	/// </summary>
	void _UpdatePlayerInfoFrames(CharacterCtrl chara)
	{
		// Nothing happens unless chara belongs to m_playerType. After that check, only the panel
		// whose playerType matches is made bright, and every other panel is dimmed.
		if (chara.GetPlayerType() != m_playerType)
		{
			return;
		}

		if (m_playerInfoList == null)
		{
			return;
		}

		// プレイヤー毎に処理
		foreach (var trans in m_playerInfoList.GetChildList())
		{
			BattlePlayerInfoItem item = trans.GetComponent<BattlePlayerInfoItem>();

			item.SwitchBright(chara.GetPlayerType() == item.info.playerType);
		}
	}

	/// <summary>
	/// ターン開始 キャラクターの切り替え中に実行される
	/// </summary>
	protected override void OnBeginTurn(int preChrHandle, int nextChrHandle)
	{
		// 親クラスのメソッド
		base.OnBeginTurn(preChrHandle, nextChrHandle);

		// シーンマネージャ
		SceneManager sm = GameManager.GetInstance().GetSceneManager();
		// Either the manager or its scene may be null; in that case the message visibility is left
		// unchanged.
		if (sm != null)
		{
			SceneCtrl scene = sm.GetScene();

			if (scene != null)
			{
				// 自動戦闘用シーンか？
				if (scene is AutoBattleScene)
				{
					// キャラクター操作表示
					m_lblMessage.SetActive(false);
				}
				else
				{
					// キャラクター操作表示
					m_lblMessage.SetActive(!(m_currentPlayer == m_playerType));
				}
			}
		}
	}

	/// <summary>
	/// ターン加算
	/// </summary>
	override protected void OnAddTurn()
	{
		// ターン数を更新
		UpdateRimitTurnText();
	}

	/// <summary>
	/// UI表示
	/// </summary>
	override protected void ShowUI()
	{
		// UI表示
		base.ShowUI();

		// 表示
		m_lblMissionCondition.transform.parent.SetActive(true);

		// 表示
		m_playerInfoList.SetActive(true);
	}

	/// <summary>
	/// 現在の総獲得ポイントを表示
	/// </summary>
	/// <param name="totalPoint">総獲得ポイント</param>
	void ShowCurrentTotalPoint(int totalPoint)
	{
		// 共通パラメータ
		var param = GameManager.GetInstance().GetParamManager().GetCommonParam();

		// 獲得ポイントの表示
		var message = ParameterManager.GetInstance().GetMessage("IDC_TEXT_0000152");
		m_lblMissionCondition.SetLabelInChildren(string.Format(message, totalPoint, param.total_get_point));
	}

	/// <summary>
	/// ターン表示
	/// </summary>
	void UpdateRimitTurnText()
	{
		// バトルステート管理
		var battleStateManager = GameManager.GetInstance().GetBattleStateManager();

		// パラメータ管理
		var parameterManager = GameManager.GetInstance().GetParamManager();

		// The argument counts turns remaining out of 10, including the current turn. For example,
		// turn 1 gives 10 and turn 10 gives 1.
		var str = parameterManager.GetMessage("IDC_TEXT_0000152", (10 - battleStateManager.GetCurrentTurn() + 1));

		m_lblMissionCondition.SetLabelInChildren(str);
	}
	private struct SCORE_INFO
	{
		public int score;
		public string name;
		public SCORE_INFO(int score, string name)
		{
			this.score = score;
			this.name = name;
		}
	}

	/// <summary>
	/// 演出開始時
	/// </summary>
	void _OnBeginDefeatEffect()
	{
		// UI表示切替
		SetVisibleUI(false);
	}

	/// <summary>
	/// 演出終了時
	/// </summary>
	void _OnFinishedDefeatEffect()
	{
		// UI表示切替
		SetVisibleUI(true);
	}
}
