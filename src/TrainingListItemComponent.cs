/*
 * Shows one training-room card in the training menu grid. Initialize shows exactly one of several
 * panels based on a status value. For a hero in training, it also works out the remaining count
 * and the progress bar from server dates and from the boost settings held by the owning
 * TrainingMenuComponent. For the NOW and FINISH statuses, the owner must call the setters for the
 * menu component, hero and training before Initialize, because those cases read them. The owner
 * then calls SetTimeLeftCountDown on every tick, and when the count runs out the card closes its
 * detail window and asks the owner to reload. The purchase button leads to a confirm dialog that
 * posts a room-open request and hands the reply to the owner for a rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TrainingListItemComponent : MonoBehaviour {

	[SerializeField]
	UISprite m_background;			//	背景
	[SerializeField]
	GameObject m_trainig_active;	//	トレーニング中
	[SerializeField]
	GameObject m_training_wait;		//	トレーニング待ち
	[SerializeField]
	GameObject m_training_purchase;	//	未購入
	[SerializeField]
	GameObject m_training_none;		//	キャラカード表示
	[SerializeField]
	GameObject m_training_commingsoon;	//	近日登場 
	[SerializeField]
	GameObject m_anchor;	//	キャラ画像アンカー

	/// <summary>
	/// Progress is shown by setting this sprite's localScale.x to the elapsed fraction, from 0 to
	/// 1, rather than by changing its size.
	/// </summary>
	[SerializeField]
	UISprite m_progress;	//	経過状況を表示するバー

	[SerializeField]
	MhtbButton m_detailButton;	//	キャラカード押下

	[SerializeField]
	UILabel m_training_now_label;
	[SerializeField]
	UILabel m_training_finish_label;

	// 表示要素---------------------------------------------------
	[SerializeField]
	UILabel m_name;		//	トレーニング中キャラ名
	[SerializeField]
	UILabel m_timeLeft;	//	かかる時間
	[SerializeField]
	UILabel m_training_purchase_gem;	//	魔法石の個数
	[SerializeField]
	MhtbButton m_training_purchase_button;
	[SerializeField]
	MhtbButton m_training_wait_button;
	// ------------------------------------------------------------

	// データ
	TrainingMenuComponent	m_trainingMenuCompornent;
	TrainingParam			m_trainingPram;
	UserHeroParam			m_userHero;
	UserTrainingParam		m_userTraining;

	//モーダル
	TrainingDetailWindow	m_trainingDetailWindow;

	// カウントダウン
	private float	m_timeLeftCount;	private float	m_timeLeftCount2;

	private TrainingMenuDefine.TRAINING_STATUS	m_Status;

	/// <summary>
	/// Kept so that _ToBuyGem opens the gem shop only while this is still null; nothing in this
	/// class sets it back to null.
	/// </summary>
	private GemPurchaseMenuComponent	m_gemPurchaseMenuComponent = null;	//	魔法石ショップ表示用のコンポーネント

	// サーバ時間
	private string		m_serverNowTime;
	
	// インスタンス 生成
	public static TrainingListItemComponent Generate() {

		// Each call creates a new card from the prefab; the caller sets its parent to the grid and
		// resets its transform.
		GameObject gameObject = ResourceUtility.InstantiatePrefab("Scene/Training/TrainingListItem", true);
		TrainingListItemComponent Instance = gameObject.GetComponent<TrainingListItemComponent>();
		return Instance;

	}

	/// <summary>
	/// userHeroParam is only used by NOW and FINISH, where it is bound to the detail button; the
	/// name and level shown come from m_userHero instead.
	/// </summary>
	public void Initialize(TrainingMenuDefine.TRAINING_STATUS status, UserHeroParam userHeroParam = null) {

		ParameterManager param = GameManager.GetInstance().GetParamManager();
		List<TrainingMenuParam> trainingMenuParams = param.GetTrainingMenuParamList();
		m_Status = status;

		switch( status ) {

			case TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NONE:	//	何もない部屋

				m_trainig_active.SetActive(false);
				m_training_wait.SetActive(false);
				m_training_purchase.SetActive(false);
				m_training_none.SetActive(true);
				m_training_commingsoon.SetActive (false);
				m_detailButton.gameObject.SetActive(false);

				break;

			case TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_PURCHASE:	//	未購入

				m_trainig_active.SetActive(false);
				m_training_wait.SetActive(false);	
				m_training_purchase.SetActive(true);
				m_training_none.SetActive(false);
				m_training_commingsoon.SetActive (false);
				// _OnClickOpen reads m_trainingPram only when the button is clicked, so
				// SetTrainingParam may be called after Initialize for this status.
				m_training_purchase_button.SetAction( _OnClickOpen );
				m_detailButton.gameObject.SetActive(false);

				break;

			case TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_WAIT:		//	トレのすすめ
				
				m_trainig_active.SetActive(false);
				m_training_wait.SetActive(true);
				m_training_purchase.SetActive(false);
				m_training_none.SetActive(false);
				m_training_commingsoon.SetActive (false);
				m_training_wait_button.SetAction( _OnClickStart );
				m_detailButton.gameObject.SetActive(false);
				break;

			case TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NOW:		//	キャラがトレ中

				m_trainig_active.SetActive(true);
				m_training_wait.SetActive(false);
				m_training_purchase.SetActive(false);
				m_training_none.SetActive(false);
				m_training_commingsoon.SetActive (false);

				m_training_now_label.gameObject.SetActive(true);
				m_training_finish_label.gameObject.SetActive(false);

				// m_userHero must already be set through SetUserHeroParam, and its hero_id must
				// exist in the hero parameters.
				m_name.text =  param.GetHeroParam( m_userHero.hero_id).name + "  Lv "+m_userHero.level.ToString();

				// The training's training_menu_id must match an entry here, because the menu's
				// minute value is read below without a null check.
				TrainingMenuParam m_TrainingMenuParam = trainingMenuParams.Find( x => x.id == m_userTraining.training_menu_id );

				DateTime trainingBoostDate = DateTime.Parse( m_userTraining.calc_boost_date );
				DateTime trainingFinishDate = DateTime.Parse( m_userTraining.finish_date );
				DateTime serverNowTimeDate = DateTime.Parse( m_trainingMenuCompornent.GetServerTime() );

				TimeSpan ts		= trainingFinishDate - serverNowTimeDate;
				// calc_boost_date minus the menu length gives the boost start; boostTs is how long
				// has passed since then in server time.
				DateTime boostStartTime = trainingBoostDate.AddMinutes( -m_TrainingMenuParam.minute );
				TimeSpan boostTs = serverNowTimeDate - boostStartTime;

				DateTime endBoostTime = DateTime.Parse( m_trainingMenuCompornent.GetUserParam().end_boost_at );

				// The count is kept in boosted units, and the owner ticks faster during a boost to
				// match. For example, with 600 s left and a factor of 2, the count is 1200, and
				// ticks every 0.5 s bring it to zero after 600 real seconds.
				if( endBoostTime > serverNowTimeDate && endBoostTime >= trainingFinishDate ) {		// 終了日がブースト終了日より小さいとき

					m_timeLeftCount = (int)ts.TotalSeconds * TrainingMenuDefine.Constants.TRAINING_BOOST_DATA[ m_trainingMenuCompornent.GetUserParam().boost_type ][ 0 ];			// かかる時間（秒）
					// The full menu length in seconds; the progress bar divides by this.
					m_timeLeftCount2 = m_TrainingMenuParam.minute * 60;

				} else if( endBoostTime > serverNowTimeDate && endBoostTime < trainingFinishDate ) {	// 終了日がブースト終了日より大きいとき

					// The boost ends before the training does. For example, with a 30-minute menu
					// (1800) and 300 s since boost start at factor 2, the count is 1800 − 600 =
					// 1200.
					m_timeLeftCount2 = m_TrainingMenuParam.minute * 60;
					m_timeLeftCount = m_timeLeftCount2 - (float)boostTs.TotalSeconds * TrainingMenuDefine.Constants.TRAINING_BOOST_DATA[ m_trainingMenuCompornent.GetUserParam().boost_type ][ 0 ];			// かかる時間（秒）

				} else {	// それ以外（ブースト無し）

					// No boost is active, so the count is the real remaining time with the
					// fraction of a second dropped.
					m_timeLeftCount = (int)ts.TotalSeconds;	// かかる時間（秒）
					m_timeLeftCount2 = m_TrainingMenuParam.minute * 60;

				}

				// A finish time already in the past shows 0:00 instead of a negative time.
				if( m_timeLeftCount < 0.0f ) {
					m_timeLeftCount = 0.0f;
				}

				// Minutes are not wrapped into hours, so 3725 s shows as "62:05".
				int minute		= (int)m_timeLeftCount / 60;
				int second		= (int)m_timeLeftCount % 60;
				string strSecond	= second.ToString();
				if( second < 10 ) {
					strSecond = "0" + second;
				}

				m_timeLeft.text	=  minute + ":" + strSecond;	// かかる時間


				// The elapsed fraction is (total − remaining) / total; for example, 1800 and 1200
				// give 0.333.
				float nowProgress = m_timeLeftCount2 - m_timeLeftCount;
				nowProgress =  nowProgress / m_timeLeftCount2;
				Vector3 progress = m_progress.transform.localScale;
				progress.x = nowProgress;
				m_progress.transform.localScale = progress;

				// Reads equipment lists from the owner's TrainingData, which the owner fills from
				// the list reply.
				GenerateCharacterModel();

                m_detailButton.SetAction(() => _OnClickDetail( userHeroParam ));
				break;

			
			case TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_FINISH:	//	トレ終了

				m_trainig_active.SetActive(true);
				m_training_wait.SetActive(false);
				m_training_purchase.SetActive(false);
				m_training_none.SetActive(false);
				m_training_commingsoon.SetActive (false);

				m_training_now_label.gameObject.SetActive(false);
				m_training_finish_label.gameObject.SetActive(true);

				m_name.text =  param.GetHeroParam( m_userHero.hero_id).name + "  Lv "+m_userHero.level.ToString();
				// FINISH shows a fixed 0:00; SetTimeLeftCountDown leaves this status alone.
				m_timeLeft.text = "0:00";

				GenerateCharacterModel();

                m_detailButton.SetAction(() => _OnClickDetail(userHeroParam));
				break;


			case TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_COMMINGSOON:	//	近日登場

				m_trainig_active.SetActive(false);
				m_training_wait.SetActive(false);
				m_training_purchase.SetActive(false);
				m_training_none.SetActive(false);
				m_training_commingsoon.SetActive (true);
				break;
			
			case TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_OPENING:

				m_trainig_active.SetActive(false);
				m_training_wait.SetActive(false);
				m_training_purchase.SetActive(false);
				m_training_none.SetActive(true);
				// GetComponentsInChildren also returns the panel itself and skips inactive
				// children. Everything except objects named training_bg02 or training_none is
				// hidden while the unlock animation plays over the slot.
				foreach( Transform transfrom in m_training_none.transform.GetComponentsInChildren<Transform>() ) {
					if( transfrom.gameObject.name != "training_bg02" && transfrom.gameObject.name != "training_none" ) {
						transfrom.gameObject.SetActive( false );
					}
				}
				m_training_commingsoon.SetActive(false);
				m_detailButton.gameObject.SetActive(false);

				break;
		}

	}

	void GenerateCharacterModel() {
		// Builds the 3D hero under m_anchor on the CommonWindow layer from the owner's weapon and
		// armor lists and m_userHero.
		TrainingData traindata = m_trainingMenuCompornent.GetTrainingData();
		HeroModelDefine.ModelInitParamByUserData param = new HeroModelDefine.ModelInitParamByUserData();
		param.userArmorList = traindata.userArmorList;
		param.userWeaponList= traindata.userWeaponList;
		param.userHeroParam = m_userHero;
		param.layerName = "CommonWindow";

		HeroModel.Generate3D( m_anchor, param );
	}

	// カウントダウンするためのメソッド
	public void SetTimeLeftCountDown( float count ) {
		// Only a card still in training counts down; count comes from the owner, which passes 1
		// per tick.
		if( m_Status == TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NOW ) {
			
			m_timeLeftCount -= count;
			
			if( m_timeLeftCount > 0.0f ) {

				int minute		= (int)m_timeLeftCount / 60;
				int second		= (int)m_timeLeftCount % 60;
				string strSecond	= second.ToString();
				if( second < 10 ) {
					strSecond = "0" + second;
				}
				m_timeLeft.text	=  minute + ":" + strSecond;

				float nowProgress = m_timeLeftCount2 - m_timeLeftCount;
				nowProgress =  nowProgress / m_timeLeftCount2;
				Vector3 progress = m_progress.transform.localScale;
				progress.x = nowProgress;
				m_progress.transform.localScale = progress;

				if( m_trainingDetailWindow != null ) {
					
					// Keeps an open detail window in step with the card on every tick.
					m_trainingDetailWindow.SetTimeLeftProgress( m_timeLeft.text, m_progress.transform.localScale.x );
				}

			} else {
				
				// At zero the detail window is closed and the owner reloads the list, which
				// rebuilds the whole grid from fresh server data.
				if( m_trainingDetailWindow != null ) {
					m_trainingDetailWindow.CloseSelf();
					m_trainingDetailWindow = null;
				}
				m_trainingMenuCompornent.RequestGetListInfo();
			}


		}
	}

	public void SetTrainingMenuComponent( TrainingMenuComponent trainingMenuComport ) {
		m_trainingMenuCompornent = trainingMenuComport;
	}

	public void SetUserHeroParam( UserHeroParam userHero ) {
		m_userHero = userHero;
	}

	public void SetUserTrainingParam( UserTrainingParam userTraining ) {
		m_userTraining = userTraining;
	}

	//	開始ボタン押下
	void _OnClickStart() {

		SoundManager.GetInstance().GenerateSE(221);
		TrainingSettingWindow window = TrainingSettingWindow.Show();
		window.SetTrainingMenuCompornent( m_trainingMenuCompornent );
		window.SetTrainingParam( m_trainingPram );
		window.Initialize();

	}

	//	キャラカード押下
	void _OnClickDetail( UserHeroParam userHeroParam ) {

		// The reference is kept so that the countdown and CloseDetail can update or close this
		// window; the window gets this card so it can call back.
		m_trainingDetailWindow = TrainingDetailWindow.Show();
		m_trainingDetailWindow.Initialize( userHeroParam,  m_Status, m_trainingPram, m_trainingMenuCompornent, m_userHero, m_userTraining );
		m_trainingDetailWindow.SetTrainingListItemComponent( this );
		m_trainingDetailWindow.SetTimeLeft( m_timeLeft.text );
		m_trainingDetailWindow.SetTimeLeftProgress( m_timeLeft.text, m_progress.transform.localScale.x );
		ParameterManager param = GameManager.GetInstance().GetParamManager();
		m_trainingDetailWindow.SetHeroName( param.GetHeroParam( m_userHero.hero_id).name , "  Lv "+m_userHero.level.ToString() );
	}

	//	キャラカードを閉じる	外部呼び出し用
	public void CloseDetail() {
		// Only NOW cards close their window here; windows opened from a FINISH card are not closed
		// by this method.
		if( m_Status == TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NOW ) {
			if( m_trainingDetailWindow != null ) {
				m_trainingDetailWindow.CloseSelf();
				m_trainingDetailWindow = null;
			}
		}
	}

	//	開始ボタン押下
	void _OnClickOpen() {

		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		// The callback receives whether the user confirmed.
		guiManager.GenerateConfirmWindow( "IDC_TEXT_0002002", _RequestTrainingOpen, "IDC_TEXT_0000209", "IDC_TEXT_0000206" );
	}

	void _ToBuyGem( bool isPositive ) {
		if ( isPositive && null == m_gemPurchaseMenuComponent )	//	もし、肯定で、PurchaseMenuComponentが空だったら
		{
			m_gemPurchaseMenuComponent = GemPurchaseMenuComponent.ShowSubMenuWindow();	//	生成
		}
	}

	void _RequestTrainingOpen( bool isPositive ) {
		
		// Declining does nothing. An exact match of stone count to price is enough to proceed;
		// with too few stones, the user is instead offered the gem shop through _ToBuyGem.
		if( isPositive ) {
			GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
			GameUserData userData = gameDataManager.GetUserData();
			int stoneCount = userData.totalMagicStone;

			//魔法石不足チェック
			if( m_trainingPram.magic_stone_count <= stoneCount ) {
				
				//	通信
				GameNetwork network = GameManager.GetInstance().GetNetwork();
				GameDataManager scheduleManager = GameManager.GetInstance().GetGameDataManager();
				GameSystemData system = scheduleManager.GetSystemData();
				WWWForm form = new WWWForm();
				form.AddField("session_id", system.GetSessionId() );
				form.AddField("master_version", system.GetMasterVersion() );
				form.AddField("training_id", m_trainingPram.id );

				// The reply goes to _ResposeTrainingOpen.
				network.RequestConnection( "api/training/open", form, _ResposeTrainingOpen );

			
			} else {
				GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
				guiManager.GenerateConfirmWindow( "IDC_TEXT_0001763", _ToBuyGem, "IDC_TEXT_0001851", "IDC_TEXT_0000850" );
			}
		}
	}


	/// <summary>
	/// Parses the open reply: the new training list, plus the stone balance if present, which
	/// updates the header when the current scene is MainMenuScene.
	/// </summary>
	void _ResposeTrainingOpen( string json ) {

		ParameterManager param = GameManager.GetInstance().GetParamManager();
		Dictionary<string, object> info = (Dictionary<string, object >)MiniJSON.Json.Deserialize( json );
		List<UserTrainingParam> user_training_list = param.LoadParamListByJSON< UserTrainingParam >( info, "user_training_list" );

		UserMagicStoneParam	user_magic_stone = null;
		if( info.ContainsKey( "user_magic_stone" ) ) {
			IDictionary user_magic_stone_json = info[ "user_magic_stone" ] as IDictionary;
			user_magic_stone = param.LoadParamByJSON< UserMagicStoneParam >( user_magic_stone_json );
		}

		GameManager manager = GameManager.GetInstance();
		GameDataManager gameDataManager = GameManager.GetInstance().GetGameDataManager();
		GameUserData gameUser = gameDataManager.GetUserData();
		MainMenuScene main_menu = manager.GetSceneManager().GetScene() as MainMenuScene;
		
		if( main_menu != null ){
			main_menu.UpdateUserParam( gameUser.user, user_magic_stone );
		}
		// The server time is stored on the owner before the rebuild, so the new cards measure from
		// it. Passing true makes the last owned room play the unlock animation.
		m_serverNowTime = (string)info[ "now_date" ];
		m_trainingMenuCompornent.SetServerTime( m_serverNowTime );

		m_trainingMenuCompornent.ReSettingMenu( user_training_list, true );
	}

	public void SetNoCharaGemCount( int gem ) {
		m_training_purchase_gem.text = "x"+gem;
	}

	public void SetTrainingParam( TrainingParam trainParam ) {
		m_trainingPram = trainParam;
		// The param must not be null, because its stone price is shown at once.
		SetNoCharaGemCount ( m_trainingPram.magic_stone_count);
	}

	/// <summary>
	/// Changes only the stored status, not which panels are visible.
	/// </summary>
	public void SetStatus( TrainingMenuDefine.TRAINING_STATUS status ) {
		m_Status = status;
	}
}
