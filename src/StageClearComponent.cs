/*
 * Plays the stage-clear result screen as a chain of coroutines on one spawned UI object. The chain
 * runs a victory intro, then the server result request, then the crown, winner and tactical-point
 * display, then obtained items and tactical bonuses, then per-hero EXP gauges with level-up
 * roulettes, and last a fade-out after a click. StartCutIn creates the object and starts
 * _UpdateEffect, and each phase starts the next; m_coroutine is reassigned as phases start so
 * StartEffect and OnClickSkipCollider can stop the running one. Phases share state through fields:
 * m_heroLevelUpList keeps per-slot gauge progress, m_bonusEnd ends the bonus wait, and
 * m_endActionFlag lets Update begin _UpdateEnd. The StartCutIn callback runs at once if setup
 * fails, otherwise at the end of _UpdateEnd, and the object then destroys itself through
 * m_isDelete.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;

public partial class StageClearComponent : BaseMonoBehaviour
{
	// 演出シーンパス
	private const string PATH_SPST_STAGE_CLEAR = "UI/StageClear/StageClear";
	/// <summary>
	/// SpriteStudio flash effect that _UpdateResult creates under the rank sprite when the rank
	/// appears.
	/// </summary>
	private const string PATH_SPST_FLASH = "UI/BattleStart/SpriteStudio/Flash";

	// インスタンス
	private static StageClearComponent _instance = null;

	// スプライト
	[SerializeField] private UISprite					m_spriteFade = null;
	/// <summary>
	/// Sprite scaled in first by _UpdateResult, over 0.6 seconds, before m_winnerSprite.
	/// </summary>
	[SerializeField] private UISprite					m_clownSprite = null;
	[SerializeField] private UISprite					m_winnerSprite = null;
	/// <summary>
	/// Group shown in _UpdateResult while the tactical point number spins and settles.
	/// </summary>
	[SerializeField] private GameObject					m_totalPointGroup = null;
	[SerializeField] private UISprite					m_rankTextSprite = null;
	[SerializeField] private UISprite					m_rankSprite = null;
	/// <summary>
	/// Shows random four-digit values while spinning, then the player's tactical point formatted
	/// with thousands separators.
	/// </summary>
	[SerializeField] private UILabel					m_tacticalPoint = null;
	[SerializeField] private GameObject					m_flash = null;

	[SerializeField] private GameObject					m_bgObjectGroup = null;

	[SerializeField] private GameObject					m_expGroup = null;
	/// <summary>
	/// One gauge per hero slot, where index 0 is the player and 1 and 2 are the buddies. The same
	/// index is used in m_heroLevelUpList and m_levelUpSpriteArray, and a gauge's parent is hidden
	/// when its hero is missing.
	/// </summary>
	[SerializeField] private UISprite[]					m_expGaugeArray = null;

	[SerializeField] private GameObject					m_fadeGroup = null;

	[SerializeField] private GameObject					m_stageClearGroup = null;
	[SerializeField] private GameObject					m_itemResultGroup = null;
	[SerializeField] private UILabel					m_dungeonNameLabel = null;
	[SerializeField] private UILabel					m_stageNameLabel = null;
	[SerializeField] private UILabel					m_expValueLabel = null;
	[SerializeField] private UILabel					m_moneyValueLabel = null;
	/// <summary>
	/// Level-up animation per hero slot, shown while that hero's roulette plays and hidden
	/// afterwards or on skip.
	/// </summary>
	[SerializeField] private Script_SpriteStudio_PartsRoot[] m_levelUpSpriteArray = null;

	/// <summary>
	/// Fixed slots for obtained items. Only as many slots as there are obtained items get filled,
	/// and any others keep an empty placeholder icon.
	/// </summary>
	[SerializeField] private UIPanel[]					m_menuItemArray = null;

	/// <summary>
	/// Panel for tactical rewards, shown only while _UpdateBonusResult steps through a non-empty
	/// reward list.
	/// </summary>
	[SerializeField] private UIPanel					m_BonusGroup = null;
	[SerializeField] private UIPanel					m_bonusIcon = null;
	[SerializeField] private UILabel					m_bonusName = null;
	/// <summary>
	/// Band behind the reward name, filled from 0 to 1 for each reward.
	/// </summary>
	[SerializeField] private UITexture					m_bonusNameBG = null;

	[SerializeField] private UISprite					m_stageClearSprite = null;

	[SerializeField] private Camera						m_uiCamera = null;
	[SerializeField] private Camera						m_bgCamera = null;

	/// <summary>
	/// Dimming overlay, raised from alpha 0 to 0.4 during the intro when the player did not escape.
	/// </summary>
	[SerializeField] private UITexture					m_fadeSprite = null;
	[SerializeField] private UITexture					m_background;

	// アクション
	private Action						m_callback = null;

	// コルーチン
	private IEnumerator					m_coroutine = null;
	/// <summary>
	/// The roulette's coroutine, yielded from inside _UpdateExpResult and kept here so
	/// OnClickSkipCollider can stop it.
	/// </summary>
	private IEnumerator					m_rouletteCoroutine = null;
	/// <summary>
	/// Roulette currently on screen, destroyed by OnClickSkipCollider when skipped.
	/// </summary>
	private LevelUpRouletteDefine.LevelUpRoulette m_lvupRoulette = null;

	// 判定フラグ
	private bool						m_isDelete = false;
	/// <summary>
	/// Set once the EXP phase finishes or is skipped. Update then starts _UpdateEnd on a mouse
	/// press and clears it.
	/// </summary>
	private bool						m_endActionFlag = false;

	// サウンド
	private SoundCtrl					m_expSound = null;
	private GameObject					m_cameraObject = null;
	/// <summary>
	/// True when the dungeon was left by escape. The STAGE CLEAR title is skipped, and the flag is
	/// stored with SetIsRiremito before the result request.
	/// </summary>
	private bool						m_isEscape = false;
	/// <summary>
	/// Set true by _UpdateBonusResult when it finishes; _UpdateItemResult polls it every frame
	/// before starting the EXP phase.
	/// </summary>
	bool								m_bonusEnd = false;
	/// <summary>
	/// Scene object named BackGround, hidden while results are shown and re-enabled in _UpdateEnd.
	/// </summary>
	private GameObject m_backGroundObject = null;

	/// <summary>
	/// One entry per hero slot in slot order, filled by _UpdateExpResult and read again by
	/// OnClickSkipCollider to finish the gauges.
	/// </summary>
	private List<LevelUpRouletteDefine.HERO_LEVEL_UP_INFO> m_heroLevelUpList = new List<LevelUpRouletteDefine.HERO_LEVEL_UP_INFO>();

	//-------------------------------------------------------------------------
	/**
	 * カットイン開始
	 */
	//-------------------------------------------------------------------------
	public static void StartCutIn( Action act, bool isEscape ) 
	{
		// 読み込み
		UnityEngine.Object original = Resources.Load( PATH_SPST_STAGE_CLEAR );
		// Every failure path below runs the callback immediately, so the caller's flow continues
		// without the result screen.
		if( original == null ) 
		{
			// 読み込み失敗
			if( act != null ) {
				act();
			}

			return;
		}

		// 戦闘スプライトスタジオインスタンスの生成
		GameObject go = GameObject.Instantiate( original, Vector3.zero, Quaternion.identity ) as GameObject;
		if( go == null ) 
		{
			// 生成失敗
			if( act != null ) {
				act();
			}

			return;
		}

		// An existing instance only causes an error log; _instance is then replaced by the new
		// object.
		if( _instance != null ) 
		{	
			DebugLog.LogError("エラー：ステージクリアのインスタンスがすでにある" );
		}

		_instance = go.GetComponent<StageClearComponent>();
		if( _instance == null ) 
		{ 
			// スクリプト取得失敗

			if( act != null ) {
				act(); 
			}

			return;
		}

		// Must be set before StartEffect, because the started coroutine reads it to decide whether
		// to show the title.
		_instance.m_isEscape = isEscape;

		_instance.SetCallback( act );
		// StartEffect starts _UpdateEffect, which then hands on to the later phases by itself.
		_instance.StartEffect();

		var soundManager = GameManager.GetInstance().GetSoundManager();

		soundManager.DestroyBGM();
		soundManager.GenerateSE( 173, 0f, false );
		soundManager.GenerateBGM( "bgm_m05.wav", 0f, 8f );
		// The animations here advance with Time.deltaTime, which Unity scales by timeScale, so
		// resetting it to 1 makes them play at normal speed.
		Time.timeScale = 1.0f;
	}

	//-------------------------------------------------------------------------
	/**
	 * インスタンス取得
	 */
	//-------------------------------------------------------------------------
	public static StageClearComponent GetInstance() 
	{
		return _instance;
	}

	//-------------------------------------------------------------------------
	/**
	 * 初期化
	 */
	//-------------------------------------------------------------------------
	public override void Awake() 
	{
		base.Awake();

		// The STAGE CLEAR title starts hidden; _UpdateEffect shows it only when the player did not
		// escape.
		m_stageClearSprite.gameObject.SetActive(false);

		// GameObject.Find returns only an active object with this name. Both later uses check for
		// null.
		var backGroundObject = GameObject.Find("BackGround");
		this.m_backGroundObject = backGroundObject;

		// The result background uses a fixed dungeon background index.
		m_background.mainTexture = MahotobiUtility.GetDungeonBgTexture(7);
	}

	//-------------------------------------------------------------------------
	/**
	 * 初期化
	 */
	//-------------------------------------------------------------------------
	private void Start() 
	{
	}

	//-------------------------------------------------------------------------
	/**
	 * 更新
	 */
	//-------------------------------------------------------------------------
	private void Update() 
	{
		// 削除判定
		if (m_isDelete ) {
			// Deletion happens here rather than where it is requested, so _UpdateEnd can run its
			// callback first and the object is destroyed on a later frame.
			Destroy(gameObject);
			m_isDelete = false;
		}

		// 終了処理の更新
		if (m_endActionFlag ) 
		{
			// GetMouseButton is true while the button is held. Clearing m_endActionFlag makes sure
			// _UpdateEnd is started only once.
			if( Input.GetMouseButton(0) ) 
			{
				m_coroutine = _UpdateEnd();
				StartCoroutine(m_coroutine);

				m_endActionFlag = false;
			}
		}
	}

	//-------------------------------------------------------------------------
	/**
	 * コールバック設定
	 */
	public void SetCallback( Action callback ) 
	{
		m_callback = callback;
	}

	//-------------------------------------------------------------------------
	/**
	 * エフェクト開始
	 */
	//-------------------------------------------------------------------------
	public void StartEffect() {
		// コルーチンが動いていれば止める
		if(m_coroutine != null) {
			// Stopping any running phase first keeps two sequences from driving the same widgets.
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		// コルーチン再生
		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	//-------------------------------------------------------------------------
	/**
	 * 終了処理
	 */
	//-------------------------------------------------------------------------
	private IEnumerator _UpdateEnd() {
		// Fades m_spriteFade from 0 to 1 over 0.5 seconds. At 60 fps each frame adds about 0.033,
		// so the fade takes roughly 30 frames.
		m_fadeGroup.SetActive(true);
		m_spriteFade.gameObject.SetActive(true);
		float duration = 0.5f;
		// A zero or negative duration starts at 1, so the loop is skipped and no division by that
		// duration takes place.
		float currentTime = duration <= 0f ? 1f : 0f;
		while( currentTime < 1f ) {
			currentTime += Time.deltaTime / duration;

			m_spriteFade.alpha = currentTime;

			if( currentTime >= 1f ) {
				
				break;
			}

			yield return null;
		}

		// Once the fade is full, the overlay is cleared and the dungeon backdrop is restored
		// before the panel is hidden.
		m_spriteFade.alpha = 0;

		if (m_backGroundObject != null) {
			m_backGroundObject.SetActive(true);
		}
		GameObject.Destroy(m_cameraObject);

		// エフェクトオブジェクト削除
		m_isDelete = true;

		// The object itself is destroyed by Update on a later frame; setting the panel alpha to 0
		// hides it right away.
		m_coroutine = null;
		UIPanel panel = this.GetComponent<UIPanel>();
		panel.alpha = 0;

		// コールバック受け渡し
		if( m_callback != null ) {
			// The callback from StartCutIn runs last, after the backdrop is back.
			m_callback();
		}
	}

	//-------------------------------------------------------------------------
	/**
	 * EXP処理
	 */
	//-------------------------------------------------------------------------
	private IEnumerator _UpdateExpResult() {

		// The title group is hidden and the gauges shown. m_itemResultGroup stays visible from the
		// item phase except while a roulette plays.
		m_stageClearGroup.SetActive(false);
		m_expGroup.SetActive(true);

		// マネージャー
		GameDataManager gameDataMaanger = GameManager.GetInstance().GetGameDataManager();
		GameDungeonData dungeonData = gameDataMaanger.GetDungeonData();
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		// 各冒険者の情報をもとめる
		HeroCtrl playerHero = chrManager.GetDeadOrAliveHero(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
		// The three slots are always the player and two buddies of player 1, taken dead or alive.
		HeroCtrl buddy1Hero = chrManager.GetDeadOrAliveHero(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 );
		HeroCtrl buddy2Hero = chrManager.GetDeadOrAliveHero(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2 );

		List<DungeonResultHeroData> dungeonHeroDataList = dungeonData.GetHeroResultDataList();

		HeroCtrl[] heroArray = new HeroCtrl[3];
		heroArray[0] = playerHero;
		heroArray[1] = buddy1Hero;
		heroArray[2] = buddy2Hero;

		int[] pointArray = new int[3];

		// レベルアップ情報
		for( int i = 0;i < heroArray.Length;i++ ) {
			LevelUpRouletteDefine.HERO_LEVEL_UP_INFO info = new LevelUpRouletteDefine.HERO_LEVEL_UP_INFO();

			// A missing hero hides its gauge row but still adds an entry, so list indices stay
			// aligned with the gauge and sprite arrays.
			if( heroArray[i] == null ) {
				m_expGaugeArray[i].gameObject.transform.parent.gameObject.SetActive(false);
				m_heroLevelUpList.Add( info );
				continue;
			}
			// Looks up this hero's result by hero id in the dungeon data reloaded from the server
			// in _UpdateResult.
			DungeonResultHeroData heroData = dungeonHeroDataList.Find( ( DungeonResultHeroData a ) =>
				{
					return a.heroId == heroArray[i].GetHeroId();
				}
			);

			HeroParam heroParam = paramManager.GetHeroParam( heroArray[i].GetHeroId() );

			// Without result data the entry is added as created and this hero's gauge is not set
			// up.
			if( heroData == null ) {
				m_heroLevelUpList.Add( info );
				continue;
			}

			// 獲得点数
			pointArray[i] = heroData.levelUpPoint;

			// 再生用のデータを作成
			info.heroCtrl = heroArray[i];
			info.prevHeroLevel = heroData.beforeLevel;
			info.prevExp = heroData.beforeExp;
			info.totalPoint = heroData.levelUpPoint;
			// Number of levels gained in total. OnClickSkipCollider uses it to work out the final
			// level.
			info.levelUpValue = heroData.afterLevel - heroData.beforeLevel;
			info.levelUpPointList = heroData.levelUpPointDetail;

			// レベルパラメータを検索
			HeroLevelParam levelParam =	paramManager.SearchHeroLevelParam( heroData.beforeLevel + 1 );

			// Maximum level from the hero's master parameters; gauges stop advancing levels once
			// it is reached.
			info.levelMax = heroParam.max_level;

			// ゲージ計算の基準となるレベルパラメータ
			info.levelParam = levelParam;

			// 現在のレベルパラメータを検索
			HeroLevelParam prevLevelParam = null;
			// Level 1 gets no table lookup here; a level-1 base of 0 EXP is used instead.
			if (heroData.beforeLevel > 1) {
				prevLevelParam = paramManager.SearchHeroLevelParam(heroData.beforeLevel);
			} else {
				prevLevelParam = new HeroLevelParam();
				prevLevelParam.level = 1;
			  	prevLevelParam.exp = 0;
			}

			// calcExp on the next lines is the EXP already earned inside the current level. For
			// example, beforeExp 130 with a level base of 100 gives 30.
			info.prevLevelParam = prevLevelParam;
			info.afterExp = heroData.afterExp;


			// 演算式・・・現在のtotalExpの値 - levelの基準値
			info.calcExp = heroData.beforeExp - prevLevelParam.exp;
			// time is the interpolation factor. Mathf.Lerp clamps it to 1, so each level segment
			// fills in about one second of frames.
			info.time = 0.0f;

			// 再生する数値の上限
			if( levelParam != null ) {
				// max is how far the gauge runs in this level: the whole span to the next level,
				// or only up to afterExp when the hero stops short of it.
				float max = (float)levelParam.exp - (float)prevLevelParam.exp;
				// totalExpがlevelParamのexpを超えてない場合。afterExpが最大値になる
				if( levelParam.exp > info.afterExp ) {
					max = (float)info.afterExp - (float)prevLevelParam.exp;
				}

				// Example: base 100, next level 200, beforeExp 130, afterExp 170 gives calcExp 30,
				// max 70, prevExp 130, maxExp 170, rate 0.3 and maxRate 0.7. A gauge 200 wide then
				// runs from 60 to 140.
				int prevExp = (int)Mathf.Lerp( (float)info.calcExp, max, info.time ) + prevLevelParam.exp;
				int maxExp = (int)max + prevLevelParam.exp;
				float rate = ( (float)prevExp - (float)prevLevelParam.exp ) / ( (float)levelParam.exp - (float)prevLevelParam.exp );
				float maxRate = ( (float)maxExp - (float)prevLevelParam.exp ) / ( (float)levelParam.exp - (float)prevLevelParam.exp );

				info.gaugeStart = m_expGaugeArray[i].width * rate;
				info.gaugeEnd = m_expGaugeArray[i].width * maxRate;

				// Lerp with 0 gives gaugeStart, so the gauge opens at the hero's starting fill,
				// and Min caps the fill at full.
				int gaugeW = (int)Mathf.Lerp( info.gaugeStart, info.gaugeEnd, 0.0f );
				float gaugeRate = (float)gaugeW / (float)m_expGaugeArray[i].width;
                m_expGaugeArray[i].fillAmount = Mathf.Min(1f,gaugeRate);
			}

			m_heroLevelUpList.Add( info );
		}

		// EXPが上がるたびループ
		var currentExp = 0;	

		// Looping sound for the count-up, paused during roulettes and destroyed when the loop ends
		// or on skip.
		m_expSound = SoundManager.GetInstance().GenerateSE( 219, 0f, true );

		// Each pass advances every hero by one frame. A level-up inside the pass waits for its
		// roulette before later heroes advance.
		while( true ) {
			currentExp++;
			// ゲージの上げげぺをするプレイヤーを選択
			for( int i = 0;i < m_heroLevelUpList.Count;i++ ) {
				LevelUpRouletteDefine.HERO_LEVEL_UP_INFO copyInfo = m_heroLevelUpList[i];
				HeroCtrl heroCtrl = heroArray[i];

				// 描画用のレベルパラメータ取得
				HeroLevelParam levelParam = copyInfo.levelParam;
				HeroLevelParam prevLevelParam = copyInfo.prevLevelParam;

				// レベルパラメータがなければ・・・
				if( levelParam == null ) {
					// With no next-level parameters, or nothing left to gain, this hero is not
					// animated in this pass.
					continue;
				}
				// 所得点数が０のプレイヤーもとばす
				if( copyInfo.prevExp >= copyInfo.afterExp ) {
					continue;
				}

				// Expを増やす処理
				copyInfo.time += Time.deltaTime;
				float max = (float)levelParam.exp - (float)prevLevelParam.exp;
				// totalExpがlevelParamのexpを超えてない場合。afterExpが最大値になる
				if( levelParam.exp > copyInfo.afterExp ) {
					max = (float)copyInfo.afterExp - (float)prevLevelParam.exp;
				}
				// prevExp is the displayed total EXP, moving from the starting value toward the
				// segment's end as time goes from 0 to 1.
				copyInfo.prevExp = (int)Mathf.Lerp( (float)copyInfo.calcExp, max, copyInfo.time ) + prevLevelParam.exp;
				
				// ゲージ演算
				{
					// The gauge width is interpolated in pixels and turned back into a fill ratio
					// of the sprite width.
					int gaugeW = (int)Mathf.Lerp( copyInfo.gaugeStart, copyInfo.gaugeEnd, copyInfo.time );
					float gaugeRate = (float)gaugeW / (float)m_expGaugeArray[i].width;
                    m_expGaugeArray[i].fillAmount = Mathf.Min(1f,gaugeRate);
				}

				// Expがlevelに達したらアニメ開始
				if( copyInfo.prevExp >= levelParam.exp ) {
					// Reaching the next level's threshold triggers a level-up; curHeroLevel keeps
					// the level before it for the roulette.
					int curHeroLevel = copyInfo.prevHeroLevel;

					// レベルが最大の場合は上記の演算と取得系は割愛
					if( copyInfo.prevHeroLevel < copyInfo.levelMax ) {
						// 次のlevelUp時に再生する情報を作成
						prevLevelParam = paramManager.SearchHeroLevelParam( copyInfo.prevHeroLevel + 1 );
						// Parameters for the level just reached and for the one after become the
						// new base and target. If the reached level has no parameters, the level
						// is not advanced.
						levelParam = paramManager.SearchHeroLevelParam( copyInfo.prevHeroLevel + 2 );

						if( prevLevelParam != null ) {
							copyInfo.prevHeroLevel++;
							copyInfo.levelUpCount++;
							copyInfo.prevLevelParam = prevLevelParam;
							copyInfo.levelParam = levelParam;
							// The new segment starts at zero EXP and an empty gauge, so only
							// gaugeEnd needs recalculating below.
							copyInfo.calcExp = 0;
							copyInfo.time = 0.0f;
							copyInfo.gaugeStart = 0.0f;

							// 再生する数値の上限
							if( levelParam != null ) {
								max = (float)levelParam.exp - (float)prevLevelParam.exp;
								// totalExpがlevelParamのexpを超えてない場合。afterExpが最大値になる
								if( levelParam.exp > copyInfo.afterExp ) {
									max = (float)copyInfo.afterExp - (float)prevLevelParam.exp;
								}

								int maxExp = (int)max + prevLevelParam.exp;
								float maxRate = ( (float)maxExp - (float)prevLevelParam.exp ) / ( (float)levelParam.exp - (float)prevLevelParam.exp );

								copyInfo.gaugeEnd = m_expGaugeArray[i].width * maxRate;
							}
						}
					}
					// Item results are hidden while the roulette is on screen and shown again once
					// it ends.
					m_itemResultGroup.SetActive(false);
					// levelUpアニメ再生用
					{
						// The count-up sound is paused rather than destroyed so it can resume
						// after the roulette.
						m_expSound.Pause();
						SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
						soundManager.GenerateSE( 135, 0f, false );
						m_levelUpSpriteArray[i].gameObject.SetActive(true);
						m_levelUpSpriteArray[i].AnimationPlay(	-1,
							1,
							-1,
							0.0f,
							Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE,
							string.Empty,
							int.MinValue,
							string.Empty,
							int.MaxValue );

						m_levelUpSpriteArray[i].HideSetForce( false, false, false );
					}

					HeroModelDefine.ModelInitParamByMasterData modelInit =
						new HeroModelDefine.ModelInitParamByMasterData();

					// A 3D model of the hero with current equipment, looked up by id, is handed to
					// the roulette.
					modelInit.userHeroParam = heroCtrl.GetUserHeroParam();
					modelInit.attachArmorParam = paramManager.GetArmorParam( heroCtrl.GetAttachArmorData().GetId() );
					modelInit.headArmorParam = paramManager.GetArmorParam( heroCtrl.GetHeadArmorData().GetId() );
					modelInit.bodyArmorParam = paramManager.GetArmorParam( heroCtrl.GetBodyArmorData().GetId() );
					modelInit.weaponParam = paramManager.GetWeaponParam( heroCtrl.GetWeaponData().GetId() );

					HeroModel heroModel = HeroModel.Generate3D( null, modelInit );

					// ルーレットの再生用の情報
					LevelUpRouletteDefine.LvupRouletteInitParam initParam =
						new LevelUpRouletteDefine.LvupRouletteInitParam();

					// 再生内容
					initParam.growthPoint = copyInfo.levelUpPointList[copyInfo.levelUpCount - 1];
					// When the level advanced, levelUpCount was just incremented, so the first
					// level-up reads entry 0 of levelUpPointList.
					initParam.beforeLevel = curHeroLevel;
					initParam.afterLevel = copyInfo.prevHeroLevel;
					initParam.heroModel = heroModel;

					// 生成
					m_lvupRoulette = LevelUpRouletteDefine.LevelUpRoulette.CreateInstance( initParam );
					// A click on the roulette calls OnClickSkipCollider, which ends the whole EXP
					// phase at once.
					m_lvupRoulette.SetClickAction(OnClickSkipCollider);
					m_rouletteCoroutine = m_lvupRoulette.UpdateCoroutine();

					// ルーレットが終了するまで待機
					yield return m_rouletteCoroutine;
					m_levelUpSpriteArray[i].gameObject.SetActive(false);
					m_itemResultGroup.SetActive(true);
					m_expSound.UnPause();
					// 最大レベルでない場合はゲージをリセットする			    
					if( copyInfo.prevHeroLevel < copyInfo.levelMax ) {
						// A hero at maximum level keeps its gauge; the others restart from empty
						// for the next level.
						m_expGaugeArray[i].fillAmount = 0f;
					}
				}
				 
				// The updated entry is written back so the next pass continues from it.
				m_heroLevelUpList[i] = copyInfo;
			}

			// ループの判定を行い、残っていた再びループ開始
			bool loop = false;

			// The loop goes on while any hero still has EXP to show and is below its maximum
			// level.
			for( int i = 0 ; i < m_heroLevelUpList.Count ; i++ ) {
				LevelUpRouletteDefine.HERO_LEVEL_UP_INFO copyInfo = m_heroLevelUpList[i];

					// 再生用のレベルより正味点数が大きければ
				// レベルが最大以内ならループを続行
				if( copyInfo.prevExp < copyInfo.afterExp  && copyInfo.prevHeroLevel < copyInfo.levelMax) 
				{
					loop = true;
					break;
				}
			}

			if( !loop ) {
				break;
			}


			yield return null;
		}
		// Normal end of the phase: the sound and roulette references are released, mirroring what
		// OnClickSkipCollider does on skip.
		m_expSound.RequestDestroy();
		m_lvupRoulette = null;
		m_coroutine = null;
		m_rouletteCoroutine = null;

		// 終了ボタンを押すことが可能になる
		yield return new WaitForSeconds(0.5f);
		// After a short pause the result screen accepts a click to close.
		m_endActionFlag = true;

	}

	//-------------------------------------------------------------------------
	/**
	 * 獲得アイテム処理
	 */
	//-------------------------------------------------------------------------
	private IEnumerator _UpdateItemResult() {

		DungeonMapManager dungeonManager = GameManager.GetInstance().GetDungeonMapManager();
		GameDataManager gameDataMaanger = GameManager.GetInstance().GetGameDataManager();
		GameDungeonData dungeonData = gameDataMaanger.GetDungeonData();
		List<DungeonMapDefine.DungeonGetItemData> dungeonGetItemList = dungeonData.GetDungeonGetItemList();

		// The item panel replaces the title, and the EXP and money totals are revealed with a
		// spinning-number effect.
		m_stageClearGroup.SetActive(false);
		m_itemResultGroup.SetActive(true);
		m_expGroup.SetActive(false);

		// ダンジョン名
		m_dungeonNameLabel.text = dungeonManager.GetDungeonName();

		// ステージ名
		m_stageNameLabel.text = dungeonManager.GetStageName();

		// EXPを画面に表示する
		m_expValueLabel.text = string.Empty;
		m_moneyValueLabel.text = string.Empty;

		// One looping sound covers both the EXP and the money count-ups.
		SoundCtrl moneySound = SoundManager.GetInstance().GenerateSE( 254, 0f, true );
		{
			float duration = 0.5f;
			float currentTime = duration <= 0f ? 1f : 0f;
			while( currentTime < 1f ) {
				currentTime += Time.deltaTime / duration;

				// Random four-digit values are shown each frame until 0.5 seconds pass, then the
				// real total replaces them.
				int randomValue = FSRandom.Range( 1000, 9999 );
				m_expValueLabel.text = randomValue.ToString("N0");

				if( currentTime >= 1f ) {
					int expValue = dungeonData.GetSumExp();
					m_expValueLabel.text = expValue.ToString("N0");

					break;
				}

				yield return null;
			}
		}


		// お金を画面に表示する
		{
			// テキスト
			float duration = 0.5f;
			float currentTime = duration <= 0f ? 1f : 0f;
			while( currentTime < 1f ) {
				currentTime += Time.deltaTime / duration;

				int randomValue = FSRandom.Range( 1000, 9999 );
				m_moneyValueLabel.text = randomValue.ToString("N0");

				if( currentTime >= 1f ) {
					int moneyValue = dungeonData.GetSumMoney();
					m_moneyValueLabel.text = moneyValue.ToString("N0");

					break;
				}

				yield return null;
			}
		}
		moneySound.RequestDestroy();

		// 獲得アイテム
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		// 一旦、初期化
		foreach( UIPanel panel in m_menuItemArray ) 
		{
			// Every slot first gets an empty placeholder so that slots without an item still show
			// an icon frame.
			var component = MenuItemComponent.GenerateEmpty( MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
			component.SetParent(panel.gameObject);
		}

		// Stops at whichever runs out first, slots or obtained items. For example, 6 slots and 4
		// items fill slots 0 to 3.
		int loopCount = 0;
		while( loopCount < m_menuItemArray.Length ) {
			if( loopCount >= dungeonGetItemList.Count ) {
				break;
			}
			DungeonMapDefine.DungeonGetItemData data = dungeonGetItemList[loopCount];

			// トレジャーカウントパラメータ取得
			TreasureItemRateParam treasureItemRateParam = paramManager.GetTreasureItemRateParam( data.treasure_item_rate_id );

			// The count shown is the sum over all obtained entries with the same item_id, not only
			// this entry's count.
			int itemTotalCount = dungeonGetItemList
				.Where( ( e ) => { return e.item_id == data.item_id; } )
				.Sum( ( e ) => { return e.item_count; } );

			// 元のコンポーネントを破棄
			NGUITools.DestroyChildren(m_menuItemArray[loopCount].gameObject.transform);

			// The slot's children, including the placeholder, were just destroyed; the icon chosen
			// by treasure type takes their place.
			MenuItemComponent component = null;
			// Icons come from master data for the id, and a missing record leaves component null.
			switch( (DungeonMapDefine.TREASURE_ITEM_TYPE)treasureItemRateParam.treasure_item_type ) {
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_WEAPON:
				{
					WeaponParam weaponParam = paramManager.GetWeaponParam( treasureItemRateParam.weapon_id );
					if( weaponParam != null ) {
						component = MenuItemComponent.GenerateByWeaponId( weaponParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
						component.SetParent(m_menuItemArray[loopCount].gameObject);
					}
				}
				break;
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ARMOR:
				{
					ArmorParam armorParam = paramManager.GetArmorParam( treasureItemRateParam.armor_id );
					if( armorParam != null ) {
						component = MenuItemComponent.GenerateByArmorId( armorParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
						component.SetParent(m_menuItemArray[loopCount].gameObject);
					}
				}
				break;
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ITEM:
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_STONE:
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_RECIPE:
				{
					ItemParam itemParam = paramManager.GetItemParam( treasureItemRateParam.item_id );
					if( itemParam != null ) {
						component = MenuItemComponent.GenerateByItemId( itemParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
						component.SetParent(m_menuItemArray[loopCount].gameObject);
					}
				}
				break;
			// Money gets no icon, so the slot stays empty and no count text is shown for it.
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_MONEY:
				// お金
				break;
			default:
				DebugLog.LogError( "取得アイテムが存在しない種別です。:" + treasureItemRateParam.treasure_item_type );
				break;
			}
			
			// ぷにゅう
			{
				// The slot pops from scale 2 back to 1 over 0.1 seconds, since scale = 1 + (1 -
				// t).
				float duration = 0.1f;
				float currentTime = duration <= 0f ? 1f : 0f;
				while( currentTime < 1f ) {
					currentTime += Time.deltaTime / duration;

					float scaleValue = 1.0f + ( 1.0f - currentTime );
					m_menuItemArray[loopCount].gameObject.transform.localScale = new Vector3( scaleValue, scaleValue, scaleValue );

					if( currentTime >= 1f ) {
						m_menuItemArray[loopCount].gameObject.transform.localScale = Vector3.one;
						break;
					}

					yield return null;
				}
			}

			// テキスト
			if( component != null ) {
				float duration = 0.1f;
				// A count label is shown at the icon's lower right before the spin.
				component.SetActivePlusRight();
				component.SetPlusValuesFontSize(35);
				component.SetPlusValuesOffset(new Vector3(105.0f, -80.0f, 0.0f));
				float currentTime = duration <= 0f ? 1f : 0f;
				while( currentTime < 1f ) {
					currentTime += Time.deltaTime / duration;

					// Spins two-digit values before settling on itemTotalCount.
					int randomValue = FSRandom.Range( 10, 99 );
					component.SetPlusValues( new string[2] { "×" + randomValue.ToString("N0"),string.Empty } );

					if( currentTime >= 1f ) {
						component.SetPlusValues( new string[2] { "×" + itemTotalCount.ToString("N0"),string.Empty } );
						break;
					}

					yield return null;
				}
			}

			loopCount++;
		}

		yield return new WaitForSeconds(0.3f);

		// m_bonusEnd is cleared before the bonus phase starts so this loop really waits for it.
		m_bonusEnd = false;
		// m_coroutine now refers to the bonus phase while this coroutine keeps polling.
		m_coroutine = _UpdateBonusResult();
		StartCoroutine( m_coroutine );

		while( m_bonusEnd == false )
			yield return null;

		yield return new WaitForSeconds(0.5f);

		// The EXP phase comes last; its end enables the closing click.
		m_coroutine = _UpdateExpResult();
		StartCoroutine( m_coroutine );
	}

	//-------------------------------------------------------------------------
	/**
	 * 演出更新処理
	 */
	//-------------------------------------------------------------------------
	private IEnumerator _UpdateEffect() {

		// バトル用状態の取得
		BattleStateManager stateManager = GameManager.GetInstance().GetBattleStateManager();
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		CoroutineManager coManager = GameManager.GetInstance().GetCoroutineManager();
		CharacterManager chrManager = GameManager.GetInstance().GetCharacterManager();

		m_stageClearGroup.SetActive(true);
		m_itemResultGroup.SetActive(false);
		m_expGroup.SetActive(false);

		// The battle state manager is switched off before the result sequence plays.
		stateManager.SetActiveState( false );

		m_bgObjectGroup.SetActive(false);
		m_fadeGroup.SetActive(false);

		// All result widgets start hidden or transparent; later phases reveal them one by one.
		m_spriteFade.alpha = 0;
		m_spriteFade.color = Color.black;
		m_winnerSprite.alpha = 0;
		m_clownSprite.alpha = 0;
		m_spriteFade.alpha = 0;
		m_totalPointGroup.SetActive(false);
		m_rankTextSprite.gameObject.SetActive(false);
		m_rankSprite.gameObject.SetActive(false);
		m_BonusGroup.gameObject.SetActive(false);

		// 見せる用のデータを作成

		PLAYER_RESULT_INFO info = new PLAYER_RESULT_INFO();

		CharacterDefine.PLAYER_TYPE playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
		// Average time per turn. The division is skipped when there were no turns, leaving the
		// total.
		int totalTrun = battleData.GetActionTurnCount(playerType);
		float totalTime = battleData.GetTotalActionTime(playerType);
		float aveTime = totalTime;

		if( totalTrun > 0 ) {
			aveTime /= totalTrun;
		}

		info.tacticalPoint = battleData.GetTacticalPoint( playerType );
		TacticalRankParam param = paramManager.GetTacticalRankParamByPoint( info.tacticalPoint );

		// Without a rank parameter for this point value, rank 0 is used.
		info.tacticalRank = (GameDefines.TACTICAL_RANK)( param != null ? param.tactical_rank_type : 0 );

		// 戦闘中の獲得点数
		info.point = battleData.GetBattlePoint(playerType);
		info.name = battleData.GetUserName( playerType);
		info.playerType = playerType;

		// 残ってる敵を倒れているか
		CharacterManager charaManager = CharacterManager.GetInstance();

		// Remaining surprise enemies vanish one per frame.
		foreach( CharacterCtrl chara in charaManager.GetAliveSurpriseEnemies() )
		{
			chara.Disappear();
			yield return null;
		}

		List<CharacterCtrl> partyList = chrManager.GetPartyCharacters( CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1 );

		// Each party member starts the Victory animation, one per frame.
		foreach( CharacterCtrl chrCtrl in partyList ){
			chrCtrl.GetModelCtrl().GetChrAnimator().PlayAnime("Victory");
			yield return null;
		}

		// 暗くする
		if( !m_isEscape ) {
			// When the player did not escape: dim to 0.4 alpha over 0.5 seconds, then shrink the
			// STAGE CLEAR title from 3x to 1x over 0.4 seconds and keep it on screen for a second.
			float duration = 0.5f;
			float currentTime = duration <= 0f ? 1f : 0f;
			while( currentTime < 1f ) {
				currentTime += Time.deltaTime / duration;

				float alpha = Mathf.Lerp( 0.0f, 0.4f, currentTime );
				m_fadeSprite.alpha = alpha;
				if( currentTime >= 1f ) {
					m_stageClearSprite.transform.localScale = Vector3.one;
					break;
				}

				yield return null;
			}

			// STAGECLEARの文字
			float size = 3.0f;
			m_stageClearSprite.gameObject.SetActive(true);
			m_stageClearSprite.transform.localScale = new Vector3( size, size, size );
			{
				float duration2 = 0.4f;
				float currentTime2 = duration2 <= 0f ? 1f : 0f;
				while( currentTime2 < 1f ) {
					currentTime2 += Time.deltaTime / duration2;

					m_stageClearSprite.transform.localScale = Vector3.one * Mathf.Lerp( size, 1.0f, currentTime2 );
					if( currentTime2 >= 1f ) {
						m_stageClearSprite.transform.localScale = Vector3.one;
						break;
					}

					yield return null;
				}
			}

			yield return new WaitForSeconds(1f);
			m_stageClearSprite.gameObject.SetActive(false);
		}
		else {
			m_stageClearSprite.gameObject.SetActive(false);
		}
		// The tarot end effect runs on the shared CoroutineManager, and the result is requested
		// only from its callback.
		TarotComponent tarot = TarotComponent.GetInstance();
		coManager.StartCoroutine(tarot.UpdateEndEffect(
			() =>
			{
				// info is a struct, so the lambda carries its own copy on to the request.
				_RequestResult(info);			
			}
			)
		);
	}
	/// <summary>
	/// Posts the dungeon result to api/dungeon/result with the session id, master version and every
	/// entry of the dungeon data dictionary. The reply goes to _ResultCallback together with the
	/// same info.
	/// </summary>
	private void _RequestResult(PLAYER_RESULT_INFO info) {
		// ネットワーク
		GameNetwork network = GameManager.GetInstance().GetNetwork();

		// データ
		GameSystemData gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		GameDungeonData dungeonDataInfo = GameManager.GetInstance().GetGameDataManager().GetDungeonData();
		// The escape flag is stored on the dungeon data before its dictionary is read.
		dungeonDataInfo.SetIsRiremito( m_isEscape );


		Dictionary<string, object> dic = dungeonDataInfo.GetDictionary();

		// フォーム作成
		WWWForm form = new WWWForm();
		form.AddField( "session_id", gameSystemData.GetSessionId() );
		form.AddField( "master_version", gameSystemData.GetMasterVersion() );
		// Form fields are strings, so list values become JSON text through MiniJSON and everything
		// else uses ToString.
		foreach( string key in dic.Keys ) {

			// object型はjson形式へ変換
			if( dic[key] is IList ) {
				string json = MiniJSON.Json.Serialize( dic[key] );
				form.AddField( key, json );
			}
			else {
				form.AddField( key, dic[key].ToString() );
			}
		}

		// リクエスト
		network.RequestConnection( "api/dungeon/result", form, ( json ) => { _ResultCallback( json, info ); }, null, true, null, false );
	}
	// ダンジョン結果コールバック
	private void _ResultCallback( string json ,PLAYER_RESULT_INFO info) {
		// The server reply starts the next phase, which becomes m_coroutine.
		m_coroutine = _UpdateResult( json ,info);
		StartCoroutine(m_coroutine);
	}

	//-------------------------------------------------------------------------
	/**
	 * ダンジョン結果の表示(王冠・戦術ポイント・ランク)
	 */
	//-------------------------------------------------------------------------
	private IEnumerator _UpdateResult( string json, PLAYER_RESULT_INFO info ) {
		// 結果の反映(経験値・獲得アイテム・報酬)
		GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData();
		// Reloads the dungeon data from the reply; the later phases read EXP, items and tactical
		// rewards from it.
		dungeonData.ReloadByJson( json );

		// The dungeon backdrop is hidden while the result background is shown; _UpdateEnd turns
		// it back on.
		if( m_backGroundObject != null ) {
			m_backGroundObject.SetActive(false);
		}
		// The result background group replaces the dungeon backdrop from here on.
		m_bgObjectGroup.SetActive(true);

		// 王冠拡大
		yield return _UpdateScaleIn( m_clownSprite, 0.6f );

		// 勝者拡大
		yield return _UpdateScaleIn( m_winnerSprite, 0.4f );

		// 戦術ポイント(数字を回してから確定)
		m_totalPointGroup.SetActive(true);
		{
			// The last random value stays for one frame after the loop ends, then the real
			// tactical point replaces it.
			float duration = 0.5f;
			float currentTime = duration <= 0f ? 1f : 0f;
			while( currentTime < 1f ) {
				currentTime += Time.deltaTime / duration;

				int randomValue = FSRandom.Range( 1000, 9999 );
				m_tacticalPoint.text = randomValue.ToString("N0");

				yield return null;
			}
			m_tacticalPoint.text = info.tacticalPoint.ToString("N0");
		}

		// ランク
		m_rankTextSprite.gameObject.SetActive(true);
		// The rank sprites appear together with a flash parented to the rank sprite at its origin.
		// If the flash cannot be generated, the rank shows without it.
		m_rankSprite.gameObject.SetActive(true);
		GameObject flash = SpriteStudioUtility.Generate( PATH_SPST_FLASH, true );
		if( flash != null ) {
			flash.transform.parent = m_rankSprite.transform;
			flash.transform.localPosition = Vector3.zero;
			flash.transform.localScale = Vector3.one;
		}

		yield return new WaitForSeconds(1.0f);

		// 獲得アイテムへ
		m_coroutine = _UpdateItemResult();
		// The item result phase follows after a one-second hold.
		StartCoroutine( m_coroutine );
	}

	//-------------------------------------------------------------------------
	/**
	 * スプライトを表示して、5倍から等倍へ縮めながらフェードインする
	 */
	//-------------------------------------------------------------------------
	private IEnumerator _UpdateScaleIn( UISprite sprite, float duration ) {
		// Example with 0.6 seconds: halfway, t = 0.5 gives scale 3 and alpha 0.5.
		sprite.gameObject.SetActive(true);
		float currentTime = duration <= 0f ? 1f : 0f;
		while( currentTime < 1f ) {
			currentTime += Time.deltaTime / duration;

			// Scale stops at 1x once t reaches 1, while alpha is set straight from t.
			float size = Mathf.Lerp( 5.0f, 1.0f, Mathf.Min( currentTime, 1f ) );
			sprite.transform.localScale = new Vector3( size, size, size );
			sprite.alpha = currentTime;

			yield return null;
		}
	}

	//-------------------------------------------------------------------------
	/**
	 * 戦術ボーナスの表示
	 * 終わったら m_bonusEnd を立てる
	 */
	//-------------------------------------------------------------------------
	private IEnumerator _UpdateBonusResult() {
		GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData();
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		// The tactical rewards come from the reloaded dungeon data.
		List<TreasureItemRateParam> rewardList = dungeonData.GetTacticalReward();

		// Without a tactical reward there is nothing to show and the EXP phase follows at once.
		if( rewardList == null || rewardList.Count == 0 ) {
			m_bonusEnd = true;
			yield break;
		}

		m_BonusGroup.gameObject.SetActive(true);
		foreach( TreasureItemRateParam reward in rewardList ) {
			// Each reward replaces the previous icon in the same spot, so they are shown one after
			// another.
			NGUITools.DestroyChildren( m_bonusIcon.transform );

			MenuItemComponent component = null;
			string name = string.Empty;
			// Types without a case here, such as money, give no icon and an empty name.
			switch( (DungeonMapDefine.TREASURE_ITEM_TYPE)reward.treasure_item_type ) {
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_WEAPON:
				{
					WeaponParam weaponParam = paramManager.GetWeaponParam( reward.weapon_id );
					if( weaponParam != null ) {
						component = MenuItemComponent.GenerateByWeaponId( weaponParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
						name = weaponParam.name;
					}
				}
				break;
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ARMOR:
				{
					ArmorParam armorParam = paramManager.GetArmorParam( reward.armor_id );
					if( armorParam != null ) {
						component = MenuItemComponent.GenerateByArmorId( armorParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
						name = armorParam.name;
					}
				}
				break;
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_ITEM:
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_STONE:
			case DungeonMapDefine.TREASURE_ITEM_TYPE.TREASURE_ITEM_TYPE_RECIPE:
				{
					ItemParam itemParam = paramManager.GetItemParam( reward.item_id );
					if( itemParam != null ) {
						component = MenuItemComponent.GenerateByItemId( itemParam.id, MenuDefine.MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE );
						name = itemParam.name;
					}
				}
				break;
			}
			if( component != null ) {
				component.SetParent( m_bonusIcon.gameObject );
			}
			m_bonusName.text = name;

			// 名前の帯を伸ばす
			{
				// The name band fills over 0.2 seconds, then the reward stays on screen for one
				// second.
				float duration = 0.2f;
				float currentTime = duration <= 0f ? 1f : 0f;
				while( currentTime < 1f ) {
					currentTime += Time.deltaTime / duration;

					m_bonusNameBG.fillAmount = Mathf.Min( currentTime, 1f );

					yield return null;
				}
			}

			yield return new WaitForSeconds(1.0f);
		}
		m_BonusGroup.gameObject.SetActive(false);

		// Lets the waiting _UpdateItemResult go on to the EXP phase.
		m_bonusEnd = true;
	}

	//-------------------------------------------------------------------------
	/**
	 * 削除リクエスト
	 */
	//-------------------------------------------------------------------------
	public void RequestDelete() 
	{
		// Only sets a flag; Update destroys the object on its next run.
		m_isDelete = true;
	}

	//-------------------------------------------------------------------------
	/**
	 * ルーレットスキップ処理
	 */
	//-------------------------------------------------------------------------
	private void OnClickSkipCollider() 
	{
		// 再生中のコルーチンを終了する
		if( m_coroutine != null ) {
			// Stops the running phase, which is the EXP phase while a roulette is up, along with
			// the roulette itself, so the rest of the EXP phase is finished here.
			StopCoroutine( m_coroutine );
			m_coroutine = null;
		}

		// ルーレットのコルーチン終了
		if( m_rouletteCoroutine != null ) {
			StopCoroutine( m_rouletteCoroutine );
			m_rouletteCoroutine = null;
		}

		if (m_lvupRoulette != null) {
			GameObject.Destroy (m_lvupRoulette.gameObject);
			m_lvupRoulette = null;
		}

		// サウンド終了
		if(m_expSound != null)
		{
			// The sound is destroyed here because the stopped phase will not reach its own
			// cleanup.
			m_expSound.RequestDestroy();
			m_expSound = null;
		}


		// ゲージのアニメーションとレベルアップのアニメーションを終わらせる
		int loopCount = 0;
		// Moves each gauge straight to its final fill. loopCount follows the list index so it
		// matches the gauge and sprite arrays, even for empty slots.
		foreach( LevelUpRouletteDefine.HERO_LEVEL_UP_INFO info in m_heroLevelUpList )
		{
			if( info.heroCtrl == null ) {
				loopCount++;
				continue;
			}

			ParameterManager paramManager = ParameterManager.GetInstance();

			// レベル差分から所得経験値を演算する
			int expMax = -1;
			// prevHeroLevel and levelUpCount rise together, so their difference stays fixed, and
			// adding levelUpValue gives the final level. For example, start at 5 with two
			// level-ups shown so far and 3 gained in total: 7 - 2 + 3 = 8.
			int calcExp = info.calcExp;

			// レベル差分
			int levelDif = info.prevHeroLevel - info.levelUpCount + info.levelUpValue;		// 開始時のレベルから変動値を足した値をレベルの差分にする

			// levelupの演算処理
			if( levelDif < info.levelMax ) 
			{
				// 獲得経験値を演算
				HeroLevelParam startLevelParam = paramManager.SearchHeroLevelParam( levelDif );
				if( startLevelParam != null ) 
				{
					// Example: final level base 200, next level 350, afterExp 260 gives calcExp
					// 60, expMax 150 and a fill of 0.4.
					calcExp = info.afterExp - startLevelParam.exp;	// totalExpから差分レベルの必要値を引く


					// 差分レベルの次レベルのパラメータを取得。
					HeroLevelParam endLevelParam = paramManager.SearchHeroLevelParam( startLevelParam.level + 1);
					if( endLevelParam != null ) 
					{
						expMax = endLevelParam.exp - startLevelParam.exp;			// 差分レベルの次レベルと真ん中のレベルの必要値を引く
					}
					else {
						// With no next level found, calcExp equals expMax, so the gauge shows
						// full.
						expMax = startLevelParam.exp;
						calcExp = expMax;
					}
				}
				else 
				{
					// Missing level data falls back to 1 over 1, a full gauge.
					expMax = 1;
					calcExp = 1;
				}
			}else{
				// レベルの値からMAXレベルと１個前のレベルを取得して比較する
				HeroLevelParam maxLevelParam = paramManager.SearchHeroLevelParam(info.levelMax );
				// At or above the maximum level, both values are the last level's span, giving a
				// full gauge.
				HeroLevelParam prevLevelParam = paramManager.SearchHeroLevelParam(info.levelMax - 1 );
				if( maxLevelParam != null && prevLevelParam != null ) {
					expMax = maxLevelParam.exp - prevLevelParam.exp;
					calcExp = maxLevelParam.exp - prevLevelParam.exp;
				}
				else 
				{
					expMax = 1;
					calcExp = 1;
				}
			}

			float gaugeRate = (float)calcExp / (float)expMax;

			m_expGaugeArray[loopCount].fillAmount = gaugeRate;
			m_levelUpSpriteArray[loopCount].gameObject.SetActive(false);
			loopCount++;
		}
		// Item results reappear and the closing click is enabled, as at the normal end of the EXP
		// phase.
		m_itemResultGroup.SetActive(true);
		m_endActionFlag = true;
	}

	//-------------------------------------------------------------------------
	/**
	 * プレイヤー結果情報構造体
	 */
	private struct PLAYER_RESULT_INFO
	{
		/// <summary>
		/// Built once in _UpdateEffect and passed by value through _RequestResult and
		/// _ResultCallback to _UpdateResult.
		/// </summary>
		public GameDefines.TACTICAL_RANK tacticalRank;			// ランク
		public int point;										// 獲得点数
		/// <summary>
		/// Tactical point from the battle data; it selects tacticalRank and is the number displayed
		/// in _UpdateResult.
		/// </summary>
		public int tacticalPoint;
		public CharacterDefine.PLAYER_TYPE playerType;			// プレイヤータイプ
		public string name;										// プレイヤーネーム
	}
}
