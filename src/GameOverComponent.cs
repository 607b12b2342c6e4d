/*
 * Shows the dungeon game-over screen and runs the player's three ways out of it: retire, continue
 * by spending magic stones, or continue by watching an ad video. A static entry point loads and
 * instantiates the prefab, keeps the live instance in _instance, hands it the caller's callback
 * and starts the _UpdateEffect coroutine. That coroutine wires the three buttons, waits until
 * m_gameOver is true, fades in the game-over image and then returns to the main menu. The continue
 * paths go through server requests whose callbacks call m_callback, set m_isDelete so Update
 * destroys the object, and queue a continue event on the battle state manager. The ad path is
 * driven by Update while m_loadingState is LOADING_STATE_UPDATE, which times playback against the
 * half-way and finish requests.
 */
using System.Collections;
using System.Collections.Generic;
using UIUtilities;
using UnityEngine;
using MiniJSON;

///
/// ゲームオーバー演出.
///
public class GameOverComponent : MonoBehaviour
{
	/// SPリソースパス
	private const string PATH_SPST_GAMESET = "UI/GameOver/GameOver";
	///ロードにかかる時間(CM)
	private const float LOADING_CM_TIME = 15f;

	///ローディング処理
	private enum LOADING_STATE
	{
		///無し
		LOADING_STATE_NONE,
		///更新中
		LOADING_STATE_UPDATE,
	}

	///
	/// インスタンス.
	///
	private static GameOverComponent _instance = null;
	/// <summary>
	/// Full-screen cover sprite; it is hidden and transparent until the game-over image has been
	/// shown, then faded to opaque over 0.5 seconds just before the scene change.
	/// </summary>
	[SerializeField]
	private UISprite m_spriteFade;
	[SerializeField]
	private ButtonHandler m_ratireBtnHandler;
	[SerializeField]
	private ButtonHandler m_continueBtnHandler;
	[SerializeField]
	private ButtonHandler m_adBtnHandler;
	[SerializeField]
	private GameObject m_gameOverWindow;
	[SerializeField]
	private GameObject m_lblContinueConifrm;
	[SerializeField]
	private UILabel m_label1;
	[SerializeField]
	private UILabel m_useGem;
	[SerializeField]
	private UISprite m_gameOverSprite;

	/// <summary>
	/// Caller's completion action, invoked by whichever path ends the screen: the end of the
	/// game-over effect, a successful magic-stone continue or the end of the ad.
	/// </summary>
	private System.Action	m_callback;
	/// <summary>
	/// Handle of the running _UpdateEffect, kept so StartEffect can stop it before starting a fresh
	/// one.
	/// </summary>
	private IEnumerator		m_coroutine;

	/// <summary>
	/// Deferred-destroy flag; Update destroys the object on the frame after it is set.
	/// </summary>
	private bool m_isDelete;
	/// <summary>
	/// Gate for _UpdateEffect: while false the coroutine idles with the buttons live; it is set
	/// true at creation through StartGameOverCutIn or when the retire request returns.
	/// </summary>
	private bool m_gameOver = false;
	// 経過時間
	private float m_timer;

	///コンティニュー表示されたオブジェクト
	private GameObject m_continueObject;
	///動画再生のためのオブジェクト
	private GameObject m_movieObject;
	///広告の半分見ていたか.
	private bool m_isAdHalf;

	///BGMの名前
	private string m_BgmName;

	///ローディング状態
	private LOADING_STATE m_loadingState;

	///動画プレイヤー
	private MediaPlayerCtrl m_mediaPlayerCtrl;

	/// <summary>
	/// ゲームオーバー演出.
	/// </summary>
	public static void StartCutIn( System.Action act )
	{
		// false leaves the screen waiting for the player's choice.
		_StartCutIn( act, false );
	}

	/// <summary>
	/// ゲームオーバー演出.
	/// </summary>
	public static void StartGameOverCutIn( System.Action act )
	{
		// true lets _UpdateEffect go straight to the game-over image without waiting for a button.
		_StartCutIn( act, true );
	}

	/// <summary>
	/// ゲームオーバー演出.
	/// </summary>
	private static void _StartCutIn( System.Action act, bool isImmediate )
	{
		// リトライメニューを破壊
		if( RetireMenuBaseWindow.GetInstance() != null )
		{
			// Removes any open retire menu so it is not left open under the game-over screen.
			RetireMenuBaseWindow.GetInstance().RequestDestroy();
		}
		UnityEngine.Object obj = Resources.Load( PATH_SPST_GAMESET );
		// Each failure below (no resource, no GameObject, no component) still runs the callback,
		// so the caller's follow-up goes ahead without the screen.
		if( obj == null )
		{
			if( act != null )
			{
				act();
			}
			return;
		}

		GameObject go = Instantiate( obj, Vector3.zero, Quaternion.identity ) as GameObject;
		if( go == null )
		{
			if( act != null )
			{
				act();
			}
			return;
		}

		_instance = go.GetComponent<GameOverComponent>();
		if( _instance == null )
		{
			if( act != null )
			{
				act();
			}
			return;
		}

		_instance.SetCallback( act );
		_instance.StartEffect();
		// Order matters: StartEffect runs the coroutine synchronously up to its first wait, and a
		// freshly created instance still has m_gameOver false there, so the coroutine yields one
		// frame; SetGameOver(true) is then seen on the next frame.
		_instance.SetGameOver( isImmediate );
	}

	/// <summary>
	/// インスタンスを取得.
	/// </summary>
	public static GameOverComponent GetInstance()
	{
		return _instance;
	}

	/// <summary>
	/// Fills the labels with the player's current magic stones, the continue cost and the remaining
	/// ad continues, and greys out and disables the ad button when no ad continues are left.
	/// </summary>
	void Start(){
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData();
		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
		GameUserData gameUserData = gameDataManager.GetUserData();
		BattleStateManager battleStateMgr = BattleStateManager.GetInstance();
		m_loadingState = LOADING_STATE.LOADING_STATE_NONE;

		//広告ボタンで変わる値を設定する
		m_label1.text = paramManager.GetMessage("IDC_TEXT_0000116",NumberUtility.AddComma(gameUserData.totalMagicStone));
		m_useGem.text = dungeonData.GetDungeonContinueNeedMagicStoneNum().ToString();
		m_gameOverSprite.gameObject.SetActive(false);

		string adCountStr = string.Format("{0}[FFFF00]{1}[-]",paramManager.GetMessage("IDC_TEXT_0000846"), paramManager.GetMessage("IDC_TEXT_0000172",gameUserData.adContinuableCount));
		
		UIUtilities.UIUtility.SetLabelInChildren(m_lblContinueConifrm,adCountStr);
		//広告残り回数が0だったら、ボタンを暗くして、クリック不可にする
		if(gameUserData.adContinuableCount == 0)
		{
			Color deactiveColor = FSColorUtility.ToColor("#727272FF");

			UIUtilities.UIUtility.SetSpriteColorInChildren(m_adBtnHandler.gameObject, deactiveColor);
			UIUtilities.UIUtility.SetLabelColorInChildren(m_adBtnHandler.gameObject, deactiveColor);
			m_adBtnHandler.SetTapEnabled(false);
		}

		battleStateMgr.ClearTurnDeadChara();
	}

	/// <summary>
	/// Handles the deferred destroy first; otherwise, during ad playback, it advances m_timer by
	/// frame time and sends the half-way and finish requests.
	/// </summary>
	void Update()
	{
		if( m_isDelete )
		{
			NGUITools.Destroy( gameObject );
			m_isDelete = false;
			// Clearing _instance makes GetInstance return null once the object is gone.
			_instance = null;
			return;
		}

		switch( m_loadingState )
		{
		case LOADING_STATE.LOADING_STATE_UPDATE:

			// m_timer is advanced only here, so it counts only frames spent in the ad-playback
			// state.
			m_timer += Time.deltaTime;

			//7.5秒を超えたら動画の再生率が半分を超えたことをAPIに伝える
			if(!m_isAdHalf && m_timer > 7.5f)
			{
				// m_isAdHalf keeps the half-way request to a single send.
				_RequestAdHalfTime();
				m_isAdHalf = true;
			}

			//15秒過ぎたら、コンティニューを演算する。
			//15秒
			MediaPlayerCtrl mediaPlayerCtrlScript = m_movieObject.GetComponent<MediaPlayerCtrl>();
			// Both conditions are needed: more than LOADING_CM_TIME seconds elapsed and the player
			// reporting END. For example, a video that ends at 12 seconds still waits until
			// m_timer passes 15. Switching back to LOADING_STATE_NONE stops the finish request
			// from being sent again.
			if( m_timer > LOADING_CM_TIME && mediaPlayerCtrlScript.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END )
			{
				_RequestAdFinish();
				m_loadingState = LOADING_STATE.LOADING_STATE_NONE;
			}
			break;
		}
	}

	/// <summary>
	/// コールバック関数を設定.
	/// </summary>
	public void SetCallback( System.Action callback )
	{
		m_callback = callback;
	}

	/// <summary>
	/// 演出を再生
	/// </summary>
	public void StartEffect()
	{
		// Fires the game-over event subscribers on every start of the effect, including restarts
		// after the gem purchase flow.
		ActionUtility.Calls(EventManager.GetInstance().onGameOver);
		// Stopping the old coroutine first keeps only one _UpdateEffect running.
		if( m_coroutine != null )
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	///マジックストーンでコンティニューを試みる. 
	public void MagicStoneContinue()
	{
		// Compares the locally held stone count with the continue cost; the server is asked to
		// perform the continue only when enough stones are held.
		GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData();

		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		//コンティニューできなければ、
		if( userData.totalMagicStone < dungeonData.GetDungeonContinueNeedMagicStoneNum() )
		{
			// Deactivating the object also stops its coroutines, which is why _PurchaseGem calls
			// StartEffect again when it reactivates the object.
			gameObject.SetActive(false);
			//宝石商へ
			guiManager.GenerateConfirmWindow("IDC_TEXT_0000422",
			                                 new System.Action<bool>(_PurchaseGem),
			                                 "IDC_TEXT_0000424", "IDC_TEXT_0000492", false);
			return;
		}

		// とりあえず演出はなし
		_RequestContinue();
	}

	//サーバとやり取り
	private void _RequestFailed()
	{
		// Retire button action: tells the server the dungeon failed, and only the response,
		// handled in _FailedCallback, lets _UpdateEffect move on to the game-over image.
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm form = new WWWForm();
		form.AddField("session_id",systemData.GetSessionId());
		form.AddField("master_version",systemData.GetMasterVersion());

		network.RequestConnection("api/dungeon/failed",form,_FailedCallback);
	}

	/// 終了したら
	private void _FailedCallback(string responseCode)
	{
		// Releases the wait loop in _UpdateEffect; the response body is not read.
		m_gameOver = true;
		SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.DestroyBGM();
		soundManager.GenerateSE(SeDefine.Constants.SE_ID_DUNGEON_GAMEOVER, 0.0f, false);
	}


	/// <summary>
	/// 広告でコンティニュー
	/// </summary>
	public void AdContinue()
	{
		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
		GameUserData gameUserData = gameDataManager.GetUserData();

		//残りコンティニュー回数を減らす。
		gameUserData.adContinuableCount--;

		_RequestAdStart();
	}

	/// <summary>
	/// 演出のアップデート
	/// </summary>
	private IEnumerator _UpdateEffect()
	{
		//システムボタンの動的な設定
		CharacterManager characterMgr = GameManager.GetInstance().GetCharacterManager();

		// Rebound on every start of the effect, so the buttons work again after a restart from the
		// gem purchase flow.
		m_ratireBtnHandler.SetClickAction(_RequestFailed);
		m_continueBtnHandler.SetClickAction(MagicStoneContinue);
		m_adBtnHandler.SetClickAction(AdContinue);

		m_spriteFade.gameObject.SetActive(false);
		m_spriteFade.alpha = 0.0f;

		// Idles one frame at a time until m_gameOver is set, either by StartGameOverCutIn or by
		// the retire response.
		while (m_gameOver == false)
		{
			yield return null;
		}
		List<CharacterCtrl> charaCtrl = characterMgr.GetChrList();
		// Only the first character reporting negative parts is switched back, because of the
		// break.
		foreach (CharacterCtrl chr in charaCtrl)
		{
			if (chr.GetIsNegativeParts() == true)
			{
				chr.SkillSetPositiveParts();
				break;
			}
		}

		//ゲームオーバーの画像を出す
		m_gameOverWindow.SetActive(false);
		m_gameOverSprite.gameObject.SetActive(true);
		m_spriteFade.gameObject.SetActive(true);
		float duration = 1.0f;
		m_gameOverSprite.alpha = 0.0f;

		// A non-positive duration starts val at 1, so the loop is skipped and the alpha jumps to
		// its final value. With duration 1.0 at 60 frames per second, each frame adds about
		// 0.0167, so the fade takes about 60 frames.
		float val = (duration <= 0.0f) ? 1.0f : 0.0f;
		while (val < 1.0f)
		{
			val += Time.deltaTime / duration;
			m_gameOverSprite.alpha = val;

			if (val >= 1.0f)
			{
				break;
			}
			yield return null;
		}
		// Set after the loop because the last step can overshoot 1.
		m_gameOverSprite.alpha = 1.0f;

		yield return new WaitForSeconds(2.0f);
		duration = 0.5f;
		val = (duration <= 0.0f) ? 1.0f : 0.0f;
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
		m_spriteFade.alpha = 1.0f;

		//演出後に実際の終了処理を実行
		if (m_callback != null)
		{
			// The callback runs before the main menu is opened.
			m_callback();
		}

		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		LoadSceneAttribute loadAttr = new LoadSceneAttribute();
		loadAttr.callSceneName = "ダンジョンゲームオーバー後";
		sceneManager.OpenMainMenuFromBattle(loadAttr);

		// Flags the destroy for the next Update; the coroutine ends right after this.
		m_isDelete = true;
		m_coroutine = null;

		yield break;
	}

	//引数がfalseの時はContinue選択前の画面に戻し、trueならGemゲット演出へ
	private void _PurchaseGem(bool isOK){
		if(isOK == false){
			gameObject.SetActive(true);
			StartEffect();
			return;
		}

		// On true, the gem purchase menu is opened and the dungeon UI camera is turned off while
		// the menu is shown. The menu's callback turns the camera back on, refreshes the stone
		// label with the new total and restarts the effect on the reactivated object.
		DungeonUIComponent uiComponent = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent() as DungeonUIComponent;
		DungeonGemPurchaseMenu gemMenu = DungeonGemPurchaseMenu.Show();
		//動的な値を代入
		UICamera camera = uiComponent.GetCamera().GetComponent<UICamera>();
		gemMenu.SetCallBack( () => {
			if( camera != null ){
				camera.gameObject.SetActive( true );
			}
			m_label1.text = GameManager.GetInstance().GetParamManager().GetMessage("IDC_TEXT_0000116",NumberUtility.AddComma(GameManager.GetInstance().GetGameDataManager().GetUserData().totalMagicStone));
			gameObject.SetActive(true);
			StartEffect();
		});

		if( camera != null ){
			camera.gameObject.SetActive( false );
		}
	}

	///コンティニューできるかどうかの確認
	private void _RequestContinue()
	{
		// The server performs the continue; the local stone check in MagicStoneContinue only
		// decides whether to offer the gem shop instead.
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		WWWForm form = new WWWForm();
		form.AddField("session_id",systemData.GetSessionId());
		form.AddField("master_version",systemData.GetMasterVersion());

		network.RequestConnection("api/dungeon/continue_magic_stone",form,_OnContinue);
	}

	///コンティニューできるかどうかののAPI通信終了
	private void _OnContinue(string json)
	{
		GameUserData gameUserData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		CharacterManager characterMgr = GameManager.GetInstance().GetCharacterManager();

		// The response's user_magic_stone object replaces the locally held stone data, and the
		// main menu scene, when it is the current scene, is given the new values.
		Dictionary<string, object> jsonDic =(Dictionary<string, object>)Json.Deserialize(json);

		IDictionary magicStoneIDictionary = jsonDic.Get("user_magic_stone") as IDictionary;
		UserMagicStoneParam userMagicStoneParam = paramManager.LoadParamByJSON<UserMagicStoneParam>( magicStoneIDictionary );

		//所持ジェムを更新
		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
		gameDataManager.GetUserData().magicStone = userMagicStoneParam;

		//MainMenuSceneだったら
		MainMenuScene mainMenuScene = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		if (mainMenuScene != null)
		{
			mainMenuScene.UpdateUserParam(gameUserData.user, userMagicStoneParam, null);
		}

		// Finishes the screen in the same way as AdFinishCallback: callback and deferred destroy,
		// then, here, a reset of the heroes' CT values before the continue event.
		if (m_callback != null)
		{
			m_callback();
		}
		m_isDelete = true;
		m_coroutine = null;

		characterMgr.ResetHeroesCtValue();

		//コンティニュー演出開始
		_Resurrection();
	}

	///言わずもがな。死にまくっていたヒーローを復活させる。
	private void _Resurrection()
	{
		// Fires the game-over event subscribers once more and queues an EventNode_Continue on the
		// battle state manager.
		ActionUtility.Calls(EventManager.GetInstance().onGameOver);
		BattleStateManager battleStateMgr = GameManager.GetInstance().GetBattleStateManager();
		EventNode eventNode = null;

		//待機ノードを生成
		eventNode = new EventNode_Continue();

		//イベントノードに登録
		battleStateMgr.AddEvent(eventNode);
	}

	/// <summary>
	/// 広告の表示開始リクエスト
	/// </summary>
	private void _RequestAdStart()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();

		//リソースの作成
		m_continueObject = ResourceUtility.InstantiatePrefab("UI/GameOver/ContinueLoad",true);		//ロード画面

		m_movieObject = ResourceUtility.InstantiatePrefab("Movie/MoviePrefab",true);	//動画

		//Nボタン
		UIUtility.SetButtonEnabledInChildren(gameObject, false);


		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm form = new WWWForm();
		form.AddField("session_id",systemData.GetSessionId());
		form.AddField("master_version",systemData.GetMasterVersion());
		//シーンの指定
		form.AddField("scene",(int)NetworkDefine.AD_SCENE_TYPE.CONTINUE);

		network.RequestConnection("api/ad/start",form, AdStartCallback);
	}

	///広告の表示開始リクエストのコールバック
	private void AdStartCallback(string json)
	{

		//BGMを止める
		SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();		//サウンドを止める。
		// The current BGM's asset name is saved so AdFinishCallback can start the same track
		// again.
		m_BgmName = soundMgr.GetBgmCtrl().GetInitParam().assetFileName;
		soundMgr.DestroyBGM();

		Dictionary<string, object> jsonDic =(Dictionary<string, object>)Json.Deserialize(json);

		//広告のIDと名前をGameInfoDataに設定
		GameInfoData gameInfoData = GameManager.GetInstance().GetGameDataManager().GetInfoData();
		// ad_id falls back to 0 when it is missing or not numeric, and the name falls back to an
		// empty string.
		gameInfoData.SetAdId(NumberUtility.ToIntOrZero(jsonDic.Get("ad_id")));
		gameInfoData.SetAdName(jsonDic.GetOrDefault("name",string.Empty).ToString());

		//動画を取得して、ここで再生
		//動画ファイルへのパス
		string filePath = Application.persistentDataPath + "/" + gameInfoData.GetAdName();

		// The video must already be in persistentDataPath under the ad name. If it is absent, the
		// ad is treated as finished without sending the finish request, m_loadingState stays NONE,
		// and the continue goes ahead at once.
		if(false == System.IO.File.Exists(filePath))
		{
			//見つからなかった場合は、広告の動画終了時の処理を呼ぶ
			DebugLog.LogError("[" + filePath +"]が見つからなかった。");
			AdFinishCallback(null);
			return;
		}

		MediaPlayerCtrl mediaPlayerCtrlScript = m_movieObject.GetComponent<MediaPlayerCtrl>();
		
		// Kept so OnReadyMediaPlayer can read the video duration from it.
		m_mediaPlayerCtrl = mediaPlayerCtrlScript;

		//動画の準備完了時に呼ばれる関数のセット
		mediaPlayerCtrlScript.OnVideoFirstFrameReady = OnReadyMediaPlayer;
		mediaPlayerCtrlScript.m_strFileName = "file://" + filePath;

		mediaPlayerCtrlScript.m_bAutoPlay = true;
		
		// From here on, Update times playback and sends the half-way and finish requests.
		m_loadingState = LOADING_STATE.LOADING_STATE_UPDATE;

	}

	///広告動画の15秒の半分をみたことのリクエスト
	private void _RequestAdHalfTime()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		GameInfoData infoData = GameManager.GetInstance().GetGameDataManager().GetInfoData();
		WWWForm form = new WWWForm();
		form.AddField("session_id",systemData.GetSessionId());
		form.AddField("master_version",systemData.GetMasterVersion());
		form.AddField("ad_id",infoData.GetAdId());

		network.RequestConnection("api/ad/half_time",form, AdHalfTimeCallback);
	}

	///広告動画の15秒の半分をみたことのリクエスト	のコールバック
	private void AdHalfTimeCallback(string json)
	{
		GameInfoData gameInfoData = GameManager.GetInstance().GetGameDataManager().GetInfoData();
		// Read by _RequestAdFinish when it builds the is_half_ok field.
		gameInfoData.SetAdHalfOk(true);
	}

	///広告を最後まで見終えたことのリクエスト
	private void _RequestAdFinish()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();

		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		GameInfoData infoData = GameManager.GetInstance().GetGameDataManager().GetInfoData();
		WWWForm form = new WWWForm();
		//見終えたかどうか
		int halfOk = infoData.IsAdHalfOk() ? 1:0;

		// is_half_ok is 1 only when the info data's half-way flag is set, which AdHalfTimeCallback
		// does when the half-way response arrives.
		form.AddField("session_id",systemData.GetSessionId());
		form.AddField("master_version",systemData.GetMasterVersion());
		form.AddField("ad_id",infoData.GetAdId());
		form.AddField("is_half_ok", halfOk);	//半分以上再生したかどうか
		//シーンの指定
		form.AddField("scene",(int)NetworkDefine.AD_SCENE_TYPE.CONTINUE);

		network.RequestConnection("api/ad/finish",form, AdFinishCallback);
	}

	///広告を最後まで見終えた終了時のリクエストコールバック
	private void AdFinishCallback(string json)
	{
		//BGMの再生
		SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();		//サウンドを再生する。
		// m_BgmName was saved in AdStartCallback before the file check, so it is also set on the
		// missing-video path.
		soundMgr.GenerateBGM(m_BgmName,0.0f, 0.0f);

		//動画プレイヤーを削除
		MediaPlayerCtrlUtility.DestroyMovie(m_movieObject);
		m_movieObject=null;
		Destroy(m_continueObject);
		m_continueObject = null;
		
		// Runs after both objects are destroyed, so their assets are no longer referenced and can
		// be unloaded.
		Resources.UnloadUnusedAssets();

		if (m_callback != null)
		{
			m_callback();
		}
		m_isDelete = true;
		m_coroutine = null;

		//コンティニュー演出開始
		_Resurrection();

		return;
	}

	/// <summary>
	/// ゲームオーバーかどうか設定.
	/// </summary>
	private void SetGameOver( bool isGameOver )
	{
		m_gameOver = isGameOver;
	}

	///削除リクエスト
	public void RequestDelete()
	{
		// Lets outside code close the screen; the object is destroyed in the next Update.
		m_isDelete = true;
	}

	///動画プレイヤーの準備が完了した時のコールバック
	void OnReadyMediaPlayer()
	{
		// Reports the ad display with its id and the video duration read from the player kept in
		// m_mediaPlayerCtrl.
		GameInfoData gameInfoData = GameDataManager.GetInstance().GetInfoData();
		long durationTime = MediaPlayerCtrlUtility.GetDuration(m_mediaPlayerCtrl);	//再生時間を取得
		TapjoyUtility.TrackEventMovieAdDisplay("ダンジョンコンティニュー", gameInfoData.GetAdId(), durationTime);
	}

}
