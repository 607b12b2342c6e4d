/*
 * Runs the training menu screen as a grid of TrainingListItemComponent cards. Awake requests
 * api/training/list_info, and Initialize parses the reply into the user, heroes, equipment,
 * trainings, server time and boost list, then _SettingMenu rebuilds the grid. Update moves a local
 * copy of server time forward and ticks each owned-room card once per period, which is shorter
 * while a boost is active. Cards call back through RequestGetListInfo, ReSettingMenu and the
 * getters for server time, user and model data. After a room is opened, m_isOpen makes the last
 * owned card play an unlock animation, and the grid is rebuilt again when the animation ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TrainingMenuComponent : SubMenuComponent {

	[SerializeField]
	UIGrid m_grid;

	[SerializeField]
	MhtbButton m_boostButton;

	private UserParam						m_user;
	private List<UserHeroParam>				m_userHeroList;	//	ユーザ持ってるキャラカード
	private List<UserTrainingParam>			m_userTrainingList;	//判定つけるためモデル取得でつかうユーザトレーニング情報
	private string							m_serverNowTime;
	/// <summary>
	/// A local server clock that Update moves forward. Cards instead read m_serverNowTime, which
	/// changes only from replies or SetServerTime.
	/// </summary>
	private DateTime						m_serverNowDateTime;
	private List<TrainingBoostParam>		m_boostInfoList;
	/// <summary>
	/// Set when a reply shows an active boost, so that Update reloads once after the boost ends.
	/// </summary>
	private bool							m_boostFlag = false;

	/// <summary>
	/// Holds only owned-room cards; these are the only ones Update ticks.
	/// </summary>
	private List<TrainingListItemComponent>	m_trainingListItems;

	// サーバー時間取得用
	private DateTime m_oldTime;
	/// <summary>
	/// Seconds left over from the last tick, so that tick periods do not drift.
	/// </summary>
	private float m_oldTime_amari;

	// モデル表示
	TrainingData	m_trainingData = new TrainingData();


	///////////////////////////////OVERRIDE/////////////////////////////////



	public override void Awake() {
		// The list is requested here. Update does nothing until the reply adds cards, because it
		// checks the card count before reading m_user.
		base.Awake();
		
		SetTitle( "IDC_TEXT_0001945", MenuDefine.HINT_TYPE.HINT_TYPE_TRAINING );
		
		m_trainingListItems = new List<TrainingListItemComponent>();

		// サーバー時間取得用
		m_oldTime = DateTime.Now;
		m_oldTime_amari = 0.0f;



		//	データリクエスト
		_RequestGetListInfo();

	}

	public override void Start() {
		
		//	プレイヤーとヘッダーの表示を戻します
		SubMenuBase.GetMainMenu().SetVisibleCharacter(false, true);
		SubMenuBase.GetMainMenu().ChangeBackToHome();
		isTweenAlpha = true;

		base.Start();

		// チュートリアル
		GameManager manager = GameManager.GetInstance();
		manager.GetHelpManager().CheckRead( HelpDefine.SCENE_TYPE.SCENE_TYPE_TRAINING, 0, 0, null, 1.0f );
		
		// 背景読み込み
		GameUserData gameUser = GameManager.GetInstance().GetGameDataManager().GetUserData();
		MahotobiUtility.GetWallPapperTexture( gameUser.user.wallpaper_id, delegate(UnityEngine.Object obj){

			SubMenuBase.GetMainMenu().ChangeBackGround( obj as Texture, true );			

		} );
		
		SubMenuBase.GetMainMenu().SetVisibleBackgroundFilter( true);
	}


	public override void Update() {
		
		base.Update();


		// サーバー時間取得用
		if( m_trainingListItems.Count > 0 ) {

			DateTime now = DateTime.Now;
			TimeSpan delta = now - m_oldTime;
			double deltaSeconds = delta.TotalSeconds;

			float countTimer = 1.0f;		// 進む速さ（１に近いほど遅い）

			DateTime endBoostTime = DateTime.Parse( m_user.end_boost_at );
			// The boost end is checked against the local server clock, not the device clock.
			if( endBoostTime > m_serverNowDateTime ) {			// ブーストが終わっていないならカウントタイマーを短くする
				float boostLevel = TrainingMenuDefine.Constants.TRAINING_BOOST_DATA[ m_user.boost_type ][ 0 ];
				countTimer = countTimer / boostLevel;			// 時短バーストは，数値によってかかる時間が短くなる

			} else if( m_boostFlag == true ) {					// ブーストを使用した数秒を利用してサーバへ情報を取得しに行くためのフラグ管理
				m_boostFlag = false;
				_RequestGetListInfo();
				return;
			}


			// Without a boost the period is 1 s; at factor 2 it is 0.5 s. For example, with no
			// carry, a delta of 1.02 fires a tick and leaves a carry of 0.02, so the next tick
			// fires when the delta reaches 0.98.
			if( deltaSeconds >= ( countTimer - m_oldTime_amari ) ) {
				
				// The clock moves by real elapsed time even during a boost; the boost only
				// shortens the tick period.
				m_serverNowDateTime = m_serverNowDateTime.AddSeconds( deltaSeconds );
				
				m_oldTime_amari = (float)deltaSeconds - ( countTimer - m_oldTime_amari );

				float seconds = 1;

				foreach( TrainingListItemComponent trainingListItem in m_trainingListItems ) {
					// Each card gets exactly one unit per tick, however long the frame gap was.
					trainingListItem.SetTimeLeftCountDown( seconds );
				}

				m_oldTime = now;
			}

		}

	}




	///////////////////////////////REQUEST/////////////////////////////////



	void _RequestGetListInfo() {
		
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameDataManager serviceManager = GameManager.GetInstance().GetGameDataManager();
		GameSystemData system = serviceManager.GetSystemData();

		WWWForm form = new WWWForm();

		form.AddField("session_id", system.GetSessionId() );
		form.AddField("master_version", system.GetMasterVersion() );

		// The reply is handed to Initialize, which rebuilds the menu.
		network.RequestConnection( "api/training/list_info", form, delegate(string json) {

			Initialize( json );

		});

	}
	//	外部呼び出し用
	public void RequestGetListInfo() {
		_RequestGetListInfo();
	}

	void Initialize( string json ) {

		ParameterManager param = GameManager.GetInstance().GetParamManager();
		Dictionary<string, object> responseData = (Dictionary<string, object>)MiniJSON.Json.Deserialize( json );

		m_user					= param.LoadParamByJSON<UserParam>( responseData, "user" );
		m_userHeroList			= param.LoadParamListByJSON< UserHeroParam >( responseData, "user_hero_list" );
		m_trainingData.userWeaponList	= param.LoadParamListByJSON< UserWeaponParam >( responseData, "user_weapon_list" );	//	モデル表示のためにとる
		m_trainingData.userArmorList	= param.LoadParamListByJSON< UserArmorParam >( responseData, "user_armor_list" );
		m_userTrainingList		= param.LoadParamListByJSON< UserTrainingParam >( responseData, "user_training_list" );
		m_serverNowTime			= (string)responseData[ "now_date" ];
		m_serverNowDateTime = DateTime.Parse( m_serverNowTime );
		m_boostInfoList			= param.LoadParamListByJSON< TrainingBoostParam >( responseData, "boost_list" );
		
		DateTime endBoostTime = DateTime.Parse( m_user.end_boost_at );
		m_boostFlag = false;
		// The flag is true only if the boost outlasts the server time in this reply.
		if( endBoostTime > m_serverNowDateTime ) {
			m_boostFlag = true;

		}


		_SettingMenu();
		m_boostButton.SetAction( () => _OnClickBoost() );

		base.OnInitialize();

	}

	public UserParam GetUserParam() {
		return m_user;
	}
	public void SetUserParam( UserParam userParam ) {
		m_user = userParam;
	}

	public List<UserHeroParam> GetUserHeroList() {
		return m_userHeroList;
	}
	public void SetUserHeroList( List<UserHeroParam> userHeroList ) {
		m_userHeroList = userHeroList;
	}

	public List<UserTrainingParam> GetUserTrainingList() {
		return m_userTrainingList;
	}
	public void SetUserTrainingList( List<UserTrainingParam> userTrainingList ) {
		m_userTrainingList = userTrainingList;
	}

	public string GetServerTime() {
		return this.m_serverNowTime;
	}
	public void SetServerTime( string serverNowTime ) {
		m_serverNowTime = serverNowTime;
	}

	public List<TrainingBoostParam> GetUserBoostInfoList() {
		return m_boostInfoList;
	}

	private void _SettingMenu() {
		
		ParameterManager param = GameManager.GetInstance().GetParamManager();
		
		TrainingListItemComponent trainingListItem = null;

		//	フィールドのキャラカードを閉じる
		foreach( TrainingListItemComponent itemComport in m_grid.GetComponentsInChildren<TrainingListItemComponent>() ) {
			if( itemComport != null ) {
				itemComport.CloseDetail();			
			}
		}

		//	Gridの掃除
		m_grid.Clear();
		m_trainingListItems.Clear();

		List<TrainingParam>	m_trainingParam = param.GetTrainingParamList();

		// When the user has no rooms, the room with display_order 1 is offered for purchase and
		// the rest show as empty. None of these cards go into the tick list.
		if( m_userTrainingList.IsEmpty() == true ) {	//	最初はm_userTrainingList == 0


			foreach( TrainingParam trainingparm in m_trainingParam ) {
				if( trainingparm.display_order == 1 ) {
					trainingListItem = TrainingListItemComponent.Generate();
					trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_PURCHASE );	//未購入
					trainingListItem.SetTrainingParam( trainingparm );
					trainingListItem.SetTrainingMenuComponent( this );
					trainingListItem.transform.SetParent( m_grid.transform );
					trainingListItem.gameObject.ResetTransform();
				} else {
					trainingListItem = TrainingListItemComponent.Generate();
					trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NONE );	//	何もない部屋
					trainingListItem.transform.SetParent( m_grid.transform );
					trainingListItem.gameObject.ResetTransform();

				}
			}

			// Pads with empty cards up to 8; for example, 5 params give 3 extra. Nothing is added
			// if there are 8 or more.
			for( int i = m_trainingParam.Count; i < 8; i++ ) {
				trainingListItem = TrainingListItemComponent.Generate();
				trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NONE );
				trainingListItem.transform.SetParent( m_grid.transform );
				trainingListItem.gameObject.ResetTransform();

			}
					
				
		} else {	//	2回目以降は、すべてここを通る
				
			int index = 0;
			// The nth user training is paired with the nth TrainingParam, so the user list must
			// not be longer than the param list.
			foreach( UserTrainingParam userTraining in m_userTrainingList ) {

				trainingListItem = TrainingListItemComponent.Generate();
				trainingListItem.SetUserTrainingParam( userTraining );
				trainingListItem.SetTrainingParam( m_trainingParam[index] );
				trainingListItem.SetTrainingMenuComponent( this );

				if( userTraining.user_hero_id == 0 ) {	//	トレ中キャラがいない	userTraining.user_hero_id = 0
				
					// While a room opening is in progress, the last owned room shows OPENING and
					// its animation starts; other empty rooms wait for a hero.
					if( m_isOpen == true && index == (m_userTrainingList.Count - 1) ) {		// トレーニングルーム 開放演出
						trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_OPENING );
						_OpenNewRoom( index );

					} else {
						trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_WAIT );
					}

				} else {				//　トレ中キャラがいる

					// The training's hero must be in m_userHeroList, because the NOW and FINISH
					// setup reads it.
					UserHeroParam userHero = m_userHeroList.Find(	x => x.id == userTraining.user_hero_id );	//	キャラカード入手
					trainingListItem.SetUserHeroParam( userHero );	

					DateTime serverNowTimeDate = DateTime.Parse( m_serverNowTime );
					DateTime trainingFinishDate = DateTime.Parse( userTraining.finish_date );
					// This compares against the last reply's time, not the local clock that Update
					// moves forward.
					if( trainingFinishDate > serverNowTimeDate ) {

						trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NOW, userHero);	//	キャラがトレ中

					} else {

						trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_FINISH, userHero);	//	トレ終了

					}
				}
				trainingListItem.transform.SetParent( m_grid.transform );
				trainingListItem.gameObject.ResetTransform();

				m_trainingListItems.Add( trainingListItem );

				index++;
			}
			
			// The first room not owned is offered for purchase unless an opening is in progress;
			// the rest show as empty. For example, with 3 owned and 6 params, index 3 is the
			// purchase card and indexes 4–5 are empty.
			for( int i = m_userTrainingList.Count; i < m_trainingParam.Count; i++ ) {		//	未所持(なくなるまで)
				if( !m_isOpen && i == m_userTrainingList.Count ) {
					trainingListItem = TrainingListItemComponent.Generate();
					trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_PURCHASE );	//未購入
					trainingListItem.SetTrainingParam( m_trainingParam[i] );
					trainingListItem.SetTrainingMenuComponent( this );
					trainingListItem.transform.SetParent( m_grid.transform );
					trainingListItem.gameObject.ResetTransform();

				} else {
					trainingListItem = TrainingListItemComponent.Generate();
					trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NONE );	//	何もない部屋
					trainingListItem.transform.SetParent( m_grid.transform );
					trainingListItem.gameObject.ResetTransform();

				}
			}
			
			for( int i = m_trainingParam.Count; i < 8; i++ ) {
				trainingListItem = TrainingListItemComponent.Generate();
				trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_NONE );
				trainingListItem.transform.SetParent( m_grid.transform );
				trainingListItem.gameObject.ResetTransform();

			}


		}	
	
		// A coming-soon card is always placed last.
		trainingListItem = TrainingListItemComponent.Generate();
		trainingListItem.Initialize( TrainingMenuDefine.TRAINING_STATUS.TRAINING_STATUS_COMMINGSOON );
		trainingListItem.transform.SetParent( m_grid.transform );
		trainingListItem.gameObject.ResetTransform();

		// Lays out the grid only after all cards have been added as children.
		m_grid.Reposition();


		// サーバー時間取得用
		m_oldTime = DateTime.Now;
		// Together with m_oldTime above, this restarts the tick period so new countdowns begin
		// with a full interval.
		m_oldTime_amari = 0.0f;

	}


	/// <summary>
	/// Replaces only the training list; the user, heroes and boost data stay as they were from the
	/// last full reply.
	/// </summary>
	public void ReSettingMenu( List<UserTrainingParam> userTrainingList, bool isOpen = false ) {
		m_userTrainingList = userTrainingList;

		m_isOpen = isOpen;

		_SettingMenu();
	}


	//	時短ボタン押下
	void _OnClickBoost() {

		SoundManager.GetInstance().GenerateSE(221);
		TrainingBoostWindow boostWindow = TrainingBoostWindow.Show();
		DateTime endBoostDateTime = DateTime.Parse( m_user.end_boost_at );
		DateTime nowDatetime = DateTime.Now;
		// The boost window is told whether a boost is active, judged by the device clock rather
		// than server time.
		boostWindow.Initialize( this, ( m_user.boost_type != 0 && endBoostDateTime >= nowDatetime ) );

	}

	public TrainingData GetTrainingData() {
		return m_trainingData;
	}




	/// <summary>
	/// The unlock animation instance, which is destroyed when its playback ends.
	/// </summary>
	GameObject	m_animeObj;
	bool		m_isOpen = false;

	void _OpenNewRoom( int index ) {

		CoroutineManager manager = GameManager.GetInstance().GetCoroutineManager();
		manager.ExecuteCoroutineAction(() => {
			this.PlaySePurchase();
		}, 0.5f);

		SoundManager.GetInstance().GenerateSE(226);
		m_animeObj = ResourceUtility.InstantiatePrefab("SpriteStudio/Training/lock3", true);
		Script_SpriteStudio_PartsRoot Anime = m_animeObj.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();

		Transform viewAnchor = m_animeObj.transform.Find("View");

		// Three rooms per column: index / 3 picks the column and index % 3 picks the row. For
		// example, index 0 gives (−602, 113) and index 4 gives (0, −126).
		viewAnchor.transform.position = new Vector3( 602 * (index / 3 - 1),  -126 - 239 * ( index % 3 - 1), 0 );
		Anime.FunctionPlayEnd += _CallbackOpen;
	}

	public void PlaySePurchase() {
		SoundManager manager = GameManager.GetInstance().GetSoundManager();
		manager.GenerateSE( 227 );
	}

	/// <summary>
	/// Removes the animation and clears the opening state, then rebuilds so the new room shows as
	/// waiting and the next room becomes purchasable.
	/// </summary>
	private bool _CallbackOpen( GameObject obj ) {
		NGUITools.Destroy( m_animeObj );
		
		m_isOpen = false;

		_SettingMenu();

		return true;
	}

	public override void OnDestroyMenu() {
		
		// Turns off the background filter that Start enabled.
		SubMenuBase.GetMainMenu().SetVisibleBackgroundFilter( false );

		base.OnDestroyMenu();
	}


}
