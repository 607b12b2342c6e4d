/*
 * Shows one hero's training detail window and drives its whole life cycle, from the running state
 * through finishing, quick-finishing or stopping a training. Each end action posts a form to a
 * server endpoint, and the JSON reply refreshes the training menu component. The finish reply also
 * sets up m_heroLevelUpInfo and starts the _UpdateExpResult coroutine, which animates the EXP
 * gauge frame by frame and pauses at each level gained to run a level-up roulette.
 * OnClickSkipCollider cuts that animation short and jumps the display to the final state, and
 * CloseSelf routes through it while the coroutine is still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;			// Dictionaryを使用するのに必要

/**
 * 訓練表示/ステータス　クラス
 */
public class TrainingDetailWindow : SubMenuWindow {
	/// <summary>
	/// Owner of the training data, server time and menu list; it is refreshed from every server
	/// reply.
	/// </summary>
	private TrainingMenuComponent m_trainingMenuCompornent;		// メインコンポーネント
	private TrainingParam m_trainingPram;						// 訓練パラメーター
	private UserTrainingParam m_userTraining;					// ユーザー使用データ
	/// <summary>
	/// EXP gained by this training, computed as after_exp minus before_exp from the finish reply.
	/// </summary>
	private int m_getSumExp;									// 取得EXP
	private HeroLevelParam m_levelParam;							// 英雄レベルパラメーター
	private HeroLevelParam m_prevLevelParam;
	/// <summary>
	/// Animation state shared by _TraningFinishJsonData, which fills it, _UpdateExpResult, which
	/// advances it, and OnClickSkipCollider, which reads its final level and EXP.
	/// </summary>
	private LevelUpRouletteDefine.HERO_LEVEL_UP_INFO	m_heroLevelUpInfo;		// レベルアップ情報
	private int m_levelUpHeroID;				// レベルアップした英雄ID
	/// <summary>
	/// Running EXP animation; while it is non-null, CloseSelf skips the animation instead of
	/// closing the window.
	/// </summary>
	private IEnumerator	m_coroutine;
	/// <summary>
	/// Nested roulette coroutine that _UpdateExpResult yields on, kept so a skip can stop it.
	/// </summary>
	private IEnumerator	m_rouletteCoroutine;
	private LevelUpRouletteDefine.LevelUpRoulette	m_lvupRoulette;
		
	/// <summary>
	/// Must be set through SetTrainingListItemComponent before a quick finish is confirmed, because
	/// _RequestTrainingQuickFinish updates its status.
	/// </summary>
	private TrainingListItemComponent m_trainingListItemComponent;	// リストのコンポーネント
	private UserHeroParam	m_userHeroParam;												// 使用している英雄

	/// <summary>
	/// Looping SE that plays while the gauge fills; it is paused during the roulette and released
	/// on finish or skip.
	/// </summary>
	private SoundCtrl										m_expSound;						// SEコントロール管理クラス

	// ラベルとゲージorアイコン
	[SerializeField]
	private UILabel m_charName;
	[SerializeField]
	private UILabel m_charLevel;
	[SerializeField]
	private GameObject m_anchor;		// アニメーション場所
	[SerializeField]
	private GameObject m_anchorLvUp;		// アニメーション場所(レベルアップ時)
	[SerializeField]
	private MhtbButton m_canselButton;
	[SerializeField]
	private MhtbButton m_quickFinishButton;

	[SerializeField]
	private UISprite m_progressTimeleft;
	[SerializeField]
	private UILabel m_labelTimeleft;


	[SerializeField]
	private GameObject m_nowGroup;		// 訓練中のグループ

	[SerializeField]
	private GameObject m_finishGroup;	// 訓練終了のグループ

	[SerializeField]
	private MhtbButton m_finishButton;
	[SerializeField]
	private UISprite m_progressExp;
	[SerializeField]
	private UILabel m_lavelExp;
	[SerializeField]
	private UILabel m_lavelGetExp;
	[SerializeField]
	private Script_SpriteStudio_PartsRoot m_levelUpSprite;
	
	[SerializeField]
	private UILabel m_uesdGem;

	// 表示開始
	public static TrainingDetailWindow Show () {
		// Prefab path handed to the inherited ShowWindow; the returned object is expected to carry
		// this component.
		const string prefabAssetName = "Scene/Training/TrainingDetailWindow";
		GameObject gameObject = ShowWindow( prefabAssetName );
		TrainingDetailWindow trainingDetailWindow = gameObject.GetComponent<TrainingDetailWindow>();
		return trainingDetailWindow;
	}

	/**
	 * 初期化処理
	 * @param userHeroParam			表示する英雄
	 * @param status				トレーニングのステータス
	 * @param trainingPram			トレーニングパラメーター
	 * @param trainingMenuCompornent	トレーニングメニュー
	 * @param userHero				ユーザーの英雄情報
	 * @param userTraining			ユーザーの訓練情報
	 */
	public void Initialize(	UserHeroParam userHeroParam,
							TrainingMenuDefine.TRAINING_STATUS status,
							TrainingParam trainingPram,
							TrainingMenuComponent trainingMenuCompornent ,
							UserHeroParam userHero,
							UserTrainingParam userTraining ) {

		// Looked up here only to read the gem cost shown on the quick-finish button.
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		TrainingMenuParam trainingMenuPram = paramManager.GetTrainingMenuParam(userTraining.training_menu_id);

		// タイトル
		SetTitle( "IDC_TEXT_0001945" , MenuDefine.HINT_TYPE.HINT_TYPE_TRAINING );

		m_trainingMenuCompornent = trainingMenuCompornent;
		m_trainingPram = trainingPram;
		m_userTraining = userTraining;
		m_userHeroParam = userHeroParam;

		TrainingData trainingData = m_trainingMenuCompornent.GetTrainingData();

		// 表示するヒーロー
		HeroModelDefine.ModelInitParamByUserData modelInit = new HeroModelDefine.ModelInitParamByUserData();
		modelInit.userArmorList = trainingData.userArmorList;
		modelInit.userWeaponList = trainingData.userWeaponList;
		modelInit.userHeroParam = userHeroParam;
		// The 3D hero is built under m_anchor on that anchor's own layer, so the window's camera
		// renders it.
		modelInit.layerName = LayerMask.LayerToName(m_anchor.layer);
		HeroModel.Generate3D(m_anchor, modelInit);
		
		// レベルアップアニメをoffにしておく
		m_anchorLvUp.gameObject.SetActive(false);

		// ステータスごと
		if (status == TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NOW) {
			// 訓練中
			m_finishGroup.SetActive(false);

			// 即座に完了Btn
			m_quickFinishButton.SetAction(_OnClickQuickFinish);
			
			// キャンセルButton
			m_canselButton.SetAction (_OnClickStop);

			// 使用するジェム
			m_uesdGem.text = "x" + trainingMenuPram.magic_stone_count;
		} else if (status == TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_FINISH) {
			// 訓練終了
			m_nowGroup.SetActive(false);

			// 完了ボタン
			m_finishButton.SetAction( _OnClickFinish );

			// A training that has already ended needs no user action, so the finish request is
			// sent right away and the reply starts the EXP display. A status other than now or
			// finish leaves both groups as they are.
			_RequestTrainingFinish();
		}
	}

	/// <summary>
	/// Stops every part of the EXP animation, then draws the final state from afterHeroLevel and
	/// afterExp. Example with level 5 at exp 100, level 6 at 180 and afterExp 130: the bar spans 80
	/// and the hero is 30 into it, so the label reads "30/80" and the scale is 0.375.
	/// </summary>
	private void OnClickSkipCollider() {
		if (m_coroutine != null) {
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		if (m_rouletteCoroutine != null) {
			StopCoroutine(m_rouletteCoroutine);
			m_rouletteCoroutine = null;
		}
		if (m_lvupRoulette != null) {
			// The roulette's GameObject is destroyed here, because stopping its coroutine alone
			// would leave it on screen.
			Destroy(m_lvupRoulette.gameObject);
			m_lvupRoulette = null;
		}

		if (m_expSound != null)
		{
			m_expSound.RequestDestroy();
			m_expSound = null;
		}
		
		int expLength = -1;
		int nowExp    = -1;
		
		int level     = 1;
		
		ParameterManager		paramManager	= ParameterManager.GetInstance();
		// The existence of the next level's table row decides whether the hero is below the level
		// cap.
		HeroLevelParam nextLevelParam = paramManager.SearchHeroLevelParam(m_heroLevelUpInfo.afterHeroLevel + 1);
		if (nextLevelParam != null) {
			HeroLevelParam levelParam = paramManager.SearchHeroLevelParam(m_heroLevelUpInfo.afterHeroLevel);
			if (levelParam == null) {
				// If a table row is missing, the method returns before touching the labels, and
				// the level-up sprite stays as it was.
				return;
			}
			// レベルアップしてない場合
			expLength	= nextLevelParam.exp - levelParam.exp;
			nowExp		= m_heroLevelUpInfo.afterExp - levelParam.exp;
			level		= levelParam.level;
		}
		else {
			// レベルMaxの場合
			HeroLevelParam maxLevelParam = paramManager.SearchHeroLevelParam(m_heroLevelUpInfo.afterHeroLevel);
			// At the cap the bar spans the last two levels and is drawn full, so nowExp equals
			// expLength.
			HeroLevelParam nextMaxLevelParam = paramManager.SearchHeroLevelParam(m_heroLevelUpInfo.afterHeroLevel - 1);
			if (nextMaxLevelParam == null || maxLevelParam == null) {
				return;
			}
			expLength	= maxLevelParam.exp - nextMaxLevelParam.exp;
			nowExp		= expLength;
			level		= maxLevelParam.level;
		}

		m_lavelExp.text = nowExp + "/" + expLength;
		m_charLevel.text = "Lv " + level;
		float expRate = (float) nowExp / (float) expLength;
		m_progressExp.transform.localScale = new Vector3(expRate, 1f, 1f);

		m_levelUpSprite.gameObject.SetActive(false);
	}

	/**
	 * 更新処理
	 */
	public override void Update () {
	}

	/**
	 * 経験値関係表示処理
	 */
	private IEnumerator _UpdateExpResult() {
		// Despite its name, this local holds the ParameterManager that supplies level rows when
		// the hero levels up.
		ParameterManager gameManager = GameManager.GetInstance().GetParamManager();
		int exp = 0;

		// Looping SE started for the gauge fill; the same handle is paused, resumed and released
		// further down.
		m_expSound = SoundManager.GetInstance().GenerateSE(219, 0f, true);

		while (true) {
			exp++;

			// Each step reads the shared info into copyInfo, advances it, and assigns it back to
			// m_heroLevelUpInfo before the end check.
			var copyInfo = m_heroLevelUpInfo;

			HeroLevelParam levelParam = copyInfo.levelParam;
			HeroLevelParam prevLevelParam = copyInfo.prevLevelParam;

			if (levelParam == null) {
				continue;
			}

			// Time accumulates in seconds, and Mathf.Lerp clamps its factor to 1, so each level's
			// fill reaches its target after one second.
			copyInfo.time += Time.deltaTime;

			// The target is the span of the current level, or a shorter span when afterExp falls
			// inside this level. Example: prev.exp 100, level.exp 180, afterExp 150 gives max 50,
			// and with calcExp 20 at time 0.5 prevExp is 35 + 100 = 135.
			float max = (float)levelParam.exp - prevLevelParam.exp;
			if (levelParam.exp > copyInfo.afterExp) {
				max = copyInfo.afterExp - prevLevelParam.exp;
			}
			copyInfo.prevExp = (int)Mathf.Lerp((float)copyInfo.calcExp, max, copyInfo.time) + prevLevelParam.exp;

			// ゲージ
			float gaugeW = (int)Mathf.Lerp(copyInfo.gaugeStart, copyInfo.gaugeEnd, copyInfo.time);
			float gaugeRate = gaugeW / m_progressExp.width;
			Vector3 expfill = m_progressExp.transform.localScale;
			expfill.x = Mathf.Min(1f, gaugeRate);
			m_progressExp.transform.localScale = expfill;

			// ラベル
			m_lavelExp.text = (copyInfo.prevExp - prevLevelParam.exp) + "/" + (levelParam.exp - prevLevelParam.exp);

			// Next
			if (copyInfo.prevExp >= levelParam.exp) {

				// The level before the increment is kept so the roulette can show the change from
				// the old level to the new one.
				int curHeroLevel = copyInfo.prevHeroLevel;

				// 前のレベルのパラメーターを取得
				if (copyInfo.prevHeroLevel < m_heroLevelUpInfo.levelMax) {
					// Rows for prevHeroLevel + 1 and + 2 become the new lower and upper bounds of
					// the bar. Progress, time and the gauge start are reset so the next level
					// fills from zero.
					prevLevelParam = gameManager.SearchHeroLevelParam(copyInfo.prevHeroLevel + 1);

					// 次のレベルのパラメーターを取得
					levelParam	 = gameManager.SearchHeroLevelParam(copyInfo.prevHeroLevel + 2);
		
					if (prevLevelParam != null) {
						
						copyInfo.prevHeroLevel++;
						copyInfo.levelUpCount++;
						copyInfo.prevLevelParam = prevLevelParam;
						copyInfo.levelParam = levelParam;
						copyInfo.calcExp = 0;
						copyInfo.time = 0;
						copyInfo.gaugeStart = 0;

						// レベル
						m_charLevel.text = "Lv " + copyInfo.prevHeroLevel;

						// The level above can be missing at the top of the table. In that case
						// gaugeEnd keeps its old value.
						if (levelParam != null) {
							max = (float)levelParam.exp - prevLevelParam.exp;
							if ( levelParam.exp > copyInfo.afterExp ) {
								max = copyInfo.afterExp - prevLevelParam.exp;
							}
							// The end of the new gauge is max as a share of the full level span.
							// For example, if afterExp lands 30 into a span of 80 on a 200-wide
							// gauge, gaugeEnd is 75.
							int maxExp = (int)max + prevLevelParam.exp;
							float maxRate = ((float)maxExp - (float)prevLevelParam.exp) / ((float)levelParam.exp - (float)prevLevelParam.exp);
							copyInfo.gaugeEnd = m_progressExp.width * maxRate;
						}
					}
				}

				// 訓練経験値上がらない
				SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
				soundManager.GenerateSE(135, 0.0f, false);

				// The looping fill sound is silenced while the level-up effect and roulette run.
				m_expSound.Pause();

				// エクスプレッション(レベルアップ)
				m_levelUpSprite.gameObject.SetActive(true);
				m_levelUpSprite.AnimationPlay(-1, 1, -1, 0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
				m_levelUpSprite.HideSetForce( false , false , false );


				// ヒーローを生成
				TrainingData trainingData = m_trainingMenuCompornent.GetTrainingData();

				HeroModelDefine.ModelInitParamByUserData modelInit = new HeroModelDefine.ModelInitParamByUserData();
				modelInit.userArmorList = trainingData.userArmorList;
				modelInit.userWeaponList = trainingData.userWeaponList;
				modelInit.userHeroParam = m_userHeroParam;

				// A separate hero model, with no parent anchor, is handed to the roulette for its
				// own display.
				HeroModel heroModel = HeroModel.Generate3D(null, modelInit);

				// ルーレットを生成
				LevelUpRouletteDefine.LvupRouletteInitParam initParam = default(LevelUpRouletteDefine.LvupRouletteInitParam);
				// levelUpCount has just been incremented, so the first level gained reads index 0
				// of the list sent as levelup_point_detail.
				initParam.growthPoint = copyInfo.levelUpPointList[copyInfo.levelUpCount - 1];
				initParam.beforeLevel = curHeroLevel;
				initParam.afterLevel  = copyInfo.prevHeroLevel;
				initParam.heroModel = heroModel;

				m_lvupRoulette = LevelUpRouletteDefine.LevelUpRoulette.CreateInstance( initParam );
				
				// カラーダイアローグのクリックイベントを登録
				m_lvupRoulette.SetClickAction( () => OnClickSkipCollider() );
	
				m_rouletteCoroutine = m_lvupRoulette.UpdateCoroutine();
				// Yielding the roulette's IEnumerator suspends this coroutine until the roulette
				// coroutine completes.
				yield return m_rouletteCoroutine; // 開始
				
				// 訓練
				m_levelUpSprite.gameObject.SetActive(false);

				// 最大経験値じゃない場合はEXPをリセットする
				if (copyInfo.prevHeroLevel < m_heroLevelUpInfo.levelMax) { 
					// Below the cap, the bar is emptied for the next level. At the cap it stays
					// full.
					expfill.x = 0;
					m_progressExp.transform.localScale = expfill;
				}

				// 訓練経験値上がる
				m_expSound.UnPause();
			}

			// 結果ダイアローグ情報を更新
			m_heroLevelUpInfo = copyInfo;

			// 最後に取得した経験値に達した場合、処理を終わる
			if (copyInfo.prevExp == copyInfo.afterExp || copyInfo.prevHeroLevel >= m_heroLevelUpInfo.levelMax) {
				break;
			}

			yield return null; // ここから次のフレームに処理が回る
		}
		
		// Normal completion releases the fill sound and clears the references, so CloseSelf will
		// close on its next call.
		m_expSound.RequestDestroy();

		m_lvupRoulette = null;
		m_coroutine	= null;
		m_rouletteCoroutine		= null;
	}

	/**
	 * 終了
	 */
	public override void CloseSelf() {
		// The first close request during the EXP animation only finishes it instantly; the window
		// closes on a later request.
		if (m_coroutine != null) {
			OnClickSkipCollider();
		} else {
			m_trainingListItemComponent = null;
			base.CloseSelf();
		}
	}

	/**
	 * タイムリーフの表示
	 */
	public void SetTimeLeftProgress(string timeleft , float timeleft_amo) {
		m_labelTimeleft.text = timeleft;
		Vector3 scale = m_progressTimeleft.transform.localScale;
		// timeleft_amo is used directly as the x scale, so a value of 1 draws the full bar.
		scale.x = timeleft_amo;
		m_progressTimeleft.transform.localScale = scale;
	}

	/**
	 * 英雄の名前を設定する
	 */
	public void SetHeroName(string name , string level) {
		m_charName.text = name;
		m_charLevel.text = level;
	}

	/**
	 * 終了ボタン
	 */
	private void _OnClickFinish() {
		CloseSelf();
	}

	/**
	 * 訓練完了
	 */
	public void TrainingFinish() {
		// Switches from the running view to the finished view, for example when the countdown ends
		// while the window is open. It then asks the server to settle the training.
		m_nowGroup.SetActive(false);
		m_finishGroup.SetActive(true);
		// 完了ボタン
		m_finishButton.SetAction( _OnClickFinish );
		_RequestTrainingFinish();
	}

	/**
	 * 訓練終了処理
	 */
	private void _RequestTrainingFinish() {
		// Posts the session, master version and training id. A reply goes to
		// _RespomseTrainingFinish, and a failure closes the window.
		GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
		GameSystemData gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm form = new WWWForm();
		form.AddField( "session_id" , gameSystemData.GetSessionId() );
		form.AddField( "master_version" , gameSystemData.GetMasterVersion() );
		form.AddField( "training_id" , m_trainingPram.id );
		gameNetwork.RequestConnection( "api/training/finish" , form , _RespomseTrainingFinish , _RespomseTrainingFlailure );
	}
	/// <summary>
	/// On a failed finish request the window closes without showing any result.
	/// </summary>
	private void _RespomseTrainingFlailure() {
		CloseSelf();
	}
	/**
	 * 訓練の終了処理
	 * @param json jsonデータ
	 */
	private void _RespomseTrainingFinish( string json ) {
		// 訓練終了情報処理
		_TraningFinishJsonData( json );
	}

	/**
	 * 訓練即座に完了処理
	 */
	private void _OnClickQuickFinish() {
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
		GameUserData gameUserData = gameDataManager.GetUserData();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		TrainingMenuParam trainingMenuPram = paramManager.GetTrainingMenuParam(m_userTraining.training_menu_id);

		// When the user holds fewer gems than the menu's cost, the user is offered the gem shop
		// instead of the quick-finish confirmation.
		if (trainingMenuPram.magic_stone_count > gameUserData.totalMagicStone) {
			guiManager.GenerateConfirmWindow( "IDC_TEXT_0001763" ,  _ToBuyGem , "IDC_TEXT_0001851" , "IDC_TEXT_0000850", false );
			return;
		}

		// 訓練完了
		guiManager.GenerateConfirmWindow( "IDC_TEXT_0002000" ,  _RequestTrainingQuickFinish , "IDC_TEXT_0000209" , "IDC_TEXT_0000206", false );
	}

	/**
	 * 石を購入しに行く
	 */
	private void _ToBuyGem(bool isPositive) {
		if (!isPositive) {
			return;
		}

		// The window closes before the purchase menu opens.
		CloseSelf();

		GemPurchaseMenuComponent.ShowSubMenuWindow();
	}

	/**
	 * サーバー問い合わせ
	 * 訓練完了リクエスト
	 */
	private void _RequestTrainingQuickFinish(bool isPositive) {
		if (isPositive) {
			// The list item is marked finished before the request is sent, and this request has no
			// failure callback.
			m_trainingListItemComponent.SetStatus(TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_FINISH);
			
			// 訓練終了リクエスト
			GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
			GameSystemData gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		
			WWWForm form = new WWWForm();
			form.AddField( "session_id" , gameSystemData.GetSessionId() );
			form.AddField( "master_version" , gameSystemData.GetMasterVersion() );
			form.AddField( "training_id" , m_trainingPram.id );
			gameNetwork.RequestConnection( "api/training/quick_finish" , form , _ResponseTrainingQuickFinish );
		}
	}

	/**
	 * 訓練完了の受け取り処理
	 * @param json jsonデータ
	 */
	private void _ResponseTrainingQuickFinish( string json ) {
		// The quick-finish reply switches the window to the finished view, then reuses the normal
		// finish parsing.
		m_nowGroup.SetActive(false);
		m_finishGroup.SetActive(true);

		// 完了ボタン
		m_finishButton.SetAction( _OnClickFinish );

		// 訓練終了情報処理
		_TraningFinishJsonData( json );
	}

	/**
	 * 訓練終了情報処理
	 * @param json jsonデータ
	 */
	private void _TraningFinishJsonData( string json ) {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		// The reply is cast to a dictionary without checks, and the keys read below are required
		// apart from user_magic_stone and levelup_point_detail.
		Dictionary<string,object> jsonResult = (Dictionary<string,object>)MiniJSON.Json.Deserialize( json );
		GameUserData gameUserData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		if ( jsonResult.ContainsKey( "user_magic_stone" ) ) {
			IDictionary user_magic_stone_data = jsonResult.Get("user_magic_stone") as IDictionary;
			UserMagicStoneParam userMagicStonePram = paramManager.LoadParamByJSON<UserMagicStoneParam>(user_magic_stone_data);
			// The gem total is pushed to the main menu only when the current scene is a
			// MainMenuScene.
			MainMenuScene mainMenu = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
			if (mainMenu != null) {
				mainMenu.UpdateUserParam(gameUserData.user, userMagicStonePram);
			}
		}
		
		List<UserHeroParam> userHerolist	= paramManager.LoadParamListByJSON<UserHeroParam>( jsonResult , "user_hero_list" );
		List<UserTrainingParam> userTrainingList	= paramManager.LoadParamListByJSON<UserTrainingParam>( jsonResult , "user_training_list" );
		string nowDate						= (string)jsonResult["now_date"];
		m_trainingMenuCompornent.SetServerTime( nowDate );
		m_trainingMenuCompornent.SetUserHeroList( userHerolist );
		
		// The menu is rebuilt from the server's training list before the EXP display is set up.
		m_trainingMenuCompornent.ReSettingMenu( userTrainingList, false );
		
		int heroId							= int.Parse( jsonResult["hero_id"].ToString() );
		// The names are kept from the code: nowExp and resExp hold the levels before and after,
		// while prevExp and afterExp hold the EXP values.
		int nowExp							= int.Parse( jsonResult["before_level"].ToString() );
		int resExp							= int.Parse( jsonResult["after_level"].ToString() );
		int prevExp							= int.Parse( jsonResult["before_exp"].ToString() );
		int afterExp						= int.Parse( jsonResult["after_exp"].ToString() );
		int levelUpPoint					= int.Parse( jsonResult["level_up_point"].ToString() );
		List<int> levelUpPointList			= new List<int>();
		// An absent or non-list levelup_point_detail leaves the list empty.
		if (jsonResult.ContainsKey("levelup_point_detail")) {
			object levelupPointDetail = jsonResult["levelup_point_detail"];
			List<object> lvList = levelupPointDetail as List<object>;
			if (lvList != null) {
				foreach (object obj in lvList) {
					levelUpPointList.Add(int.Parse(obj.ToString()));
				}
			}
		}
		
		m_levelUpHeroID						= heroId;
		HeroParam heroParam = paramManager.GetHeroParam(m_levelUpHeroID);
		// A hero below its level cap gets the animated fill, and a capped hero gets a static full
		// bar.
		if (nowExp < heroParam.max_level) {
			// レベルアップ時の計算情報
			m_heroLevelUpInfo		= new LevelUpRouletteDefine.HERO_LEVEL_UP_INFO();
			m_heroLevelUpInfo.prevHeroLevel	= nowExp;
			m_heroLevelUpInfo.afterHeroLevel= resExp;
			m_heroLevelUpInfo.prevExp		= prevExp;
			m_heroLevelUpInfo.totalPoint	= levelUpPoint;
			m_heroLevelUpInfo.levelUpValue	= resExp - nowExp;
			m_heroLevelUpInfo.levelUpPointList = levelUpPointList;
			m_heroLevelUpInfo.levelMax		= heroParam.max_level;
			
			// The bar for level n runs from the level-n row to the level-n+1 row.
			m_levelParam = paramManager.SearchHeroLevelParam(nowExp + 1);
			m_heroLevelUpInfo.levelParam	= m_levelParam;
			m_prevLevelParam = null;
			// Level 1 has no row below it, so a row with exp 0 stands in as the lower bound.
			if (nowExp > 1) {
				m_prevLevelParam = paramManager.SearchHeroLevelParam(nowExp);
			} else {
				m_prevLevelParam = new HeroLevelParam();
				m_prevLevelParam.exp = 0;
			}
			
			m_heroLevelUpInfo.prevLevelParam = m_prevLevelParam;
			m_heroLevelUpInfo.afterExp		= afterExp;
			// calcExp is the progress into the current level at the start. For example, with
			// prevExp 120 and a lower bound of 100 it is 20.
			m_heroLevelUpInfo.calcExp		= prevExp - m_prevLevelParam.exp;
			m_heroLevelUpInfo.time			= 0;
			
			m_getSumExp						= afterExp - prevExp;
			
			m_lavelGetExp.text = m_getSumExp.ToString();
			
			// レベル
			m_charLevel.text = "Lv " + nowExp;
			
			m_heroLevelUpInfo.prevLevelParam = m_prevLevelParam;
			
			HeroLevelParam levelParam = m_heroLevelUpInfo.levelParam;
			HeroLevelParam prevLevelParam = m_heroLevelUpInfo.prevLevelParam;
			
			// The initial bar shows the progress before training. With bounds 100 and 180 and
			// prevExp 120, it shows "20/80" at 0.25.
			float expRate = ((float)m_heroLevelUpInfo.prevExp - (float)prevLevelParam.exp) / ((float)levelParam.exp - (float)prevLevelParam.exp);
			m_lavelExp.text = (m_heroLevelUpInfo.prevExp - prevLevelParam.exp) + "/" + (levelParam.exp - prevLevelParam.exp);
			Vector3 expfill = m_progressExp.transform.localScale;
			expfill.x = Mathf.Min(1f, expRate);
			m_progressExp.transform.localScale = expfill;
			
			float max = (float)levelParam.exp - prevLevelParam.exp;
			if ( levelParam.exp > m_heroLevelUpInfo.afterExp ) {
				max = m_heroLevelUpInfo.afterExp - prevLevelParam.exp;
			}
			// With time 0 the start is the current progress. With a width of 200 and afterExp 150,
			// gaugeStart is 50 and gaugeEnd is 125.
			int startExp = (int)Mathf.Lerp((float)m_heroLevelUpInfo.calcExp, max, m_heroLevelUpInfo.time) + prevLevelParam.exp;
			int endExp = (int)(max) + prevLevelParam.exp;
			
			expRate = ( (float)startExp - (float)prevLevelParam.exp ) / ( (float)levelParam.exp - (float)prevLevelParam.exp );
			float expEndRate = ( (float)endExp - (float)prevLevelParam.exp ) / ( (float)levelParam.exp - (float)prevLevelParam.exp );
			m_heroLevelUpInfo.gaugeStart = m_progressExp.width * expRate;
			m_heroLevelUpInfo.gaugeEnd = m_progressExp.width * expEndRate;
			
			// The coroutine is stored so that CloseSelf and the skip logic can detect and stop it.
			m_coroutine = _UpdateExpResult();
			StartCoroutine( m_coroutine );
		}
		else {
			// MAXの場合
			HeroLevelParam maxLevelParam = paramManager.SearchHeroLevelParam(heroParam.max_level - 1);
			HeroLevelParam nextLvParam = paramManager.SearchHeroLevelParam(heroParam.max_level);
			m_getSumExp = afterExp - prevExp;
			m_lavelGetExp.text = m_getSumExp.ToString();
			m_charLevel.text = "Lv " + nowExp;
			
			// A missing row counts as 0. The bar is labelled as the full cap span over itself and
			// drawn full.
			int exp = maxLevelParam != null ? maxLevelParam.exp : 0;
			int heroMaxExp = nextLvParam != null ? nextLvParam.exp : 0;
			int expLength = heroMaxExp - exp;
			
			m_lavelExp.SetText(expLength + "／" + expLength);
			Vector3 expfill = m_progressExp.transform.localScale;
			expfill.x = 1f;
			m_progressExp.transform.localScale = expfill;
		}
	}
	
	// 訓練時間TEXT
	[SerializeField]
	private UILabel m_timeLeft;
	public void SetTimeLeft(string timeleft) {
		m_timeLeft.text = timeleft;
	}

	
	/**
	 * 訓練停止
	 */
	private void _OnClickStop() {
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		guiManager.GenerateConfirmWindow( "IDC_TEXT_0002001" , _RequestTrainingStop , "IDC_TEXT_0000209" , "IDC_TEXT_0000206", false );
	}
	
	/**
	 * サーバー問い合わせ
	 * 訓練中止リクエスト
	 */
	private void _RequestTrainingStop( bool isPositive ) {
		// A cancelled confirmation sends nothing. This request has no failure callback.
		if ( isPositive ) {
			// 訓練中止リクエスト
			GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
			GameSystemData gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
			
			WWWForm form = new WWWForm();
			form.AddField( "session_id" , gameSystemData.GetSessionId() );
			form.AddField( "master_version" , gameSystemData.GetMasterVersion() );
			form.AddField( "training_id" , m_trainingPram.id );
			gameNetwork.RequestConnection( "api/training/stop" , form , _ResponseTrainingStop );
		}
	}

	/**
	 * 訓練停止の受け取り処理
	 * @param json jsonデータ
	 */
	private void _ResponseTrainingStop( string json ) {

		// ゲームオブジェクトを非表示
		this.gameObject.SetActive( false );
		
		// 表示オフ
		m_nowGroup.SetActive(false);
		// The window is hidden before the reply is applied. It then closes normally, because
		// m_coroutine is null on this path.
		m_finishGroup.SetActive(false);
		
		// 訓練停止情報処理
		_TraningStopJsonData( json );

		// 自分自身を落とす
		this.CloseSelf();
	}
	
	/**
	 * 訓練停止情報処理
	 * @param json jsonデータ
	 */
	private void _TraningStopJsonData( string json ) {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		Dictionary<string,object> jsonResult = (Dictionary<string,object>)MiniJSON.Json.Deserialize( json );
		
		// A stop reply carries only the training list and the server time, so the hero and EXP
		// data stay untouched.
		List<UserTrainingParam> userTrainingList	= paramManager.LoadParamListByJSON<UserTrainingParam>( jsonResult , "user_training_list" );
		string nowDate						= (string)jsonResult["now_date"];
		m_trainingMenuCompornent.SetServerTime( nowDate );
		m_trainingMenuCompornent.ReSettingMenu( userTrainingList, false );
	}

	/**
	 * リストアイテムコンポーネント設定
	 * @param training 設定するコンポーネント
	 */
	public void SetTrainingListItemComponent( TrainingListItemComponent training ) {
		m_trainingListItemComponent = training;
	}

	/**
	 * リストアイテムコンポーネント取得
	 * @return 現在設定されているコンポーネント
	 */
	public TrainingListItemComponent GetTrainingListItemComponent() {
		return m_trainingListItemComponent;
	}
}
