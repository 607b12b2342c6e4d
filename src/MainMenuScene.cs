/*
 * Builds and drives the main menu scene: it fetches the player's data from "api/top/init", then
 * instantiates the menu and background prefabs. It wires every menu button and shows the player's
 * labels, lock icons, banners, wallpaper and standing character. It also moves the screen between
 * three layers: the main menu, one sub menu parented under m_subMenuContents, and a stack of sub
 * windows kept in a UIGrid under m_subWindows. ShowSubMenu, ShowSubWindow, CloseCurrentWindow and
 * ShowMainMenu all toggle the same shared common objects and collider state, so the order of their
 * activation steps matters. Reserved windows such as tutorials, announcements and notices wait in
 * m_windowTask. They are shown only when no dialog and no sub window is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuScene : SceneCtrl
{
    /// <summary>
    /// Root of the instantiated menu prefab, created in Initialize and nulled in Dispose; every
    /// FindDeep lookup by button or label name searches under it, so those lookups only work after
    /// Initialize has run.
    /// </summary>
    GameObject                  m_scene;                    //!< プレハブ
    GameObject                  m_mainMenuContents;
    GameObject                  m_subMenuContents;
    GameObject                  m_subMenuCommons;
    GameObject                  m_effectSubMenuCommons;
    GameObject                  m_frontSubMenuCommons;
    GameObject                  m_subWindows;
    GameObject                  m_subWindowCommons;
    GameObject                  m_commons;
    UIPanel                     m_backFilter;
    GameObject                  m_lblTitle;
    SoundCtrl                   m_touchVoice;
    UITexture                   m_characterTexture;

    GameObject                  m_backGround;
    /// <summary>
    /// Background image objects stacked under m_backGround, oldest first; ChangeBackGround appends
    /// the newest at the end, and the removal loops always delete from index 0 so the newest
    /// survives.
    /// </summary>
    List<GameObject>            m_backGroundList            = new List<GameObject>();
    List<UserHeroStoryParam>    m_userHeroStoryParamList    = null;
    List<BannerParam>           m_bannerParamList           = null;

    /// <summary>
    /// Queue of windows and notices waiting to be shown; callers show its head only when no dialog
    /// and no sub window is open, and otherwise leave it queued for CloseCurrentWindow to show
    /// later.
    /// </summary>
    ShowWindowTask              m_windowTask                = new ShowWindowTask();
    /// <summary>
    /// Set only by OnClickGemPurchaseBtn, which opens the purchase window only while this is still
    /// null.
    /// </summary>
    GemPurchaseMenuComponent    m_gemPurchaseMenuComponent  = null;
    /// <summary>
    /// False until the first wallpaper callback in InitDisplay completes; it keeps later
    /// InitDisplay runs (after returning to the menu) from replacing the character texture again.
    /// </summary>
    bool                        m_isGenerateScreen          = false;
    /// <summary>
    /// Created in Initialize; until then _SetButtonCollider does nothing, while ShowSubWindow and
    /// CloseCurrentWindow use it without a check and so need Initialize to have run.
    /// </summary>
    ColliderManager             m_colliderManager;

    /// <summary>
    /// メインメニューコンポーネント取得用
    /// </summary>
    public MainMenuCompornent compornent { get; set; }

    /// <summary>
    /// 未読郵便物カウント
    /// </summary>
    public int postUnreadCount { get; private set; }

    /// <summary>
    /// 所持フレーム数
    /// </summary>
    public int possessionFrameNum { get; private set; }

    /// <summary>
    /// 現在受け取り可能な報酬/称号があるか
    /// </summary>
    public bool isAchieved { get; private set; }

    /// <summary>
    /// 補完ポイントが存在するか
    /// </summary>
    public bool isPointExist { get; private set; }

    /// <summary>
    /// シーン名を取得
    /// </summary>
    public string title
    {
        get
        {
            // Returns an empty string when the title object has no UILabel child, so callers never
            // get null.
            UILabel label = m_lblTitle.GetComponentInChildren<UILabel>();
            return label == null ? string.Empty : label.text;
        }
        set
        {
            // An empty or null title hides the whole title object, so the label text is only
            // written when there is something to show.
            GameObjectUtility.SetActive( m_lblTitle, !string.IsNullOrEmpty( value ) );
            if ( m_lblTitle.activeSelf )
            {
                UILabel label = m_lblTitle.GetComponentInChildren<UILabel>();
                if( label != null )
                {
                    label.text = value;
                }
            }
        }
    }

    GameObject                  m_mainIconList;             //!< メインメニューのアイコンのゲームオブジェクト
    /// <summary>
    /// Current BGM handle; PlayMainMenuBGM compares its asset name to avoid restarting the same
    /// track, and PlayBGM destroys it before creating a new one.
    /// </summary>
    SoundCtrl                   m_btmCtrl;


    //=========================================================================
    /**
    @brief  レスポンス
    */
    //-------------------------------------------------------------------------
    string                      m_response;
    /// <summary>
    /// Filled by _LoadByJSON only when the response has a "user" entry; InitDisplay, CheckResource
    /// and _CheckUnlockBattle read its fields without a null check, so the top/init response must
    /// include it.
    /// </summary>
    UserParam                   m_userParam;
    UserMagicStoneParam         m_userMagicStoneParam;
    CentralAiMatchingParam      m_centralAiMatchingParam;

    /// <summary>
    /// ローディング用の引数
    /// </summary>
    MainMenuSceneAttribute          m_attr;

    /// <summary>
    /// 処理中フラグ
    /// </summary>
    bool                            m_isProcessing = false;

    /// <summary>
    /// インスタンスの生成、シーン変更を行う
    /// </summary>
    public static MainMenuScene GenerateScene( MainMenuSceneAttribute attr = null )
    {
        // シーン変更
        SceneManager scene_manager = GameManager.GetInstance().GetSceneManager();
        // The attribute is passed to the scene manager, which hands it back to the new scene as
        // its attribute; Initialize later reads it as MainMenuSceneAttribute.
        scene_manager.GenerateScene( GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, attr );
        
        // The as-cast yields null if the scene manager's current scene is of another type.
        return scene_manager.GetScene() as MainMenuScene;
    }
 
    /// <summary>
    /// インスタンスの取得
    /// </summary>
    public static MainMenuScene GetInstance()
    {
        SceneManager scene_manager = GameManager.GetInstance().GetSceneManager();
        // Same lookup as GenerateScene without switching scenes; yields null while any other scene
        // is current.
        return scene_manager.GetScene() as MainMenuScene;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override IEnumerator Initialize()
    {
        // Reset so the first wallpaper callback of this scene sets the character texture.
        m_isGenerateScreen = false;

        m_attr = attribute as MainMenuSceneAttribute;

        GameManager         gameManager  = GameManager.GetInstance();
        CoroutineManager    coManager    = gameManager.GetCoroutineManager();

        // The request enumerator is stepped by hand, one MoveNext per frame, so Initialize keeps
        // control and only continues after the user data has been parsed; InitDisplay below
        // depends on m_userParam being filled by then.
        IEnumerator requestTask = _RequestGetUserDataCoroutine();
        while( requestTask.MoveNext() )
        {
            yield return null;
        }

        // The resource download runs only when the attribute asks for it, and after the user data,
        // because CheckResource reads the tutorial chapter from m_userParam.
        if( m_attr != null
            && m_attr.isCheckResource )
        {
            IEnumerator checkResourceTask = CheckResource();
            while( checkResourceTask.MoveNext() )
            {
                yield return null;
            }
        }

        // With an attribute its playBgm name is used; without one the default main menu track
        // plays.
        if( m_attr != null )
        {
            PlayMainMenuBGM( m_attr.playBgm );
        }
        else
        {
            PlayMainMenuBGM();
        }

        // コルーチン開始
        coManager.Coroutine( base.Initialize() );

        // Shows an input-blocking threshold on the "Ignore Raycast" layer; it stays up until
        // DestroyInitThreshold, which UpdateUserParam calls unless a tutorial chapter is pending.
        m_initThreshold = ThresholdComponent.Show( "Ignore Raycast", 100 );

        // メニュー読み込み
        m_scene = ResourceUtility.InstantiatePrefab("Scene/MainMenu/MainMenuScene");
        // Each common area is looked up once by object name under the prefab root; the rest of the
        // class toggles these cached objects instead of searching again.
        m_mainMenuContents      = GameObjectExtensions.FindDeep( m_scene, "MainMenuContents" );
        m_subMenuContents       = GameObjectExtensions.FindDeep( m_scene, "SubMenuContents" );
        m_subMenuCommons        = GameObjectExtensions.FindDeep( m_scene, "SubMenuCommons" );
        m_effectSubMenuCommons  = GameObjectExtensions.FindDeep( m_scene, "UIEffectRoot" );
        m_frontSubMenuCommons   = GameObjectExtensions.FindDeep( m_scene, "UIFrontRoot" );
        m_subWindows            = GameObjectExtensions.FindDeep( m_scene, "SubWindows" );
        m_subWindowCommons      = GameObjectExtensions.FindDeep( m_scene, "SubWindowCommons" );
        m_commons               = GameObjectExtensions.FindDeep( m_scene, "Commons" );
        m_backFilter            = GameObjectExtensions.FindDeepComponent<UIPanel>( m_scene, "BackFilter" );
        m_lblTitle              = GameObjectExtensions.FindDeep( m_scene, "SceneTitle" );
        compornent              = m_scene.GetComponent<MainMenuCompornent>();

        // 背景
        m_backGround = ResourceUtility.InstantiatePrefab( "Scene/MainMenu/MainBackGround" );
        // The character texture lives in the background prefab, not the menu prefab;
        // ChangeCharacterTexture searches m_scene instead only if this lookup gives null.
        m_characterTexture = GameObjectExtensions.FindDeepComponent<UITexture>(m_backGround, "Character");
        m_colliderManager = new ColliderManager();

        // Creates the main menu icon list under the main contents; SetActiveMultiBattleLock and
        // IsActiveMainIconList need this object.
        m_mainIconList = IconTraceCompornent.Create( m_mainMenuContents );

        // isAchieved and isPointExist were parsed during the request above, before compornent
        // existed, so they are pushed into the component here.
        compornent.SetAchieved( isAchieved );
        compornent.SetPointExist( isPointExist );

        // メニュー上のイベント設定
        SetupClickAction();

        InitDisplay();

        // Reloads parameters only when the game manager reports a switch to dummy JSON data.
        if ( GameManager.GetInstance().IsChangeDummyJSON() )
        {
            GameManager.GetInstance().GetParamManager().LoadParameter();
        }

        ResourceManager resMgr = ResourceManager.GetInstance();
        resMgr.UnLoadSpriteTexture();

        yield return base.Initialize();
    }

    // 名前指定して、テキスト設定する
    void SetLabelText( string labelObjName, string text )
    {
        // Looks the object up under the prefab root by name and silently returns when it is
        // missing.
        var labelObj = GameObjectExtensions.FindDeep( m_scene,labelObjName );
        if( labelObj == null )
        {
            return;
        }
        // The text must parse as an integer; a value of zero hides the whole badge object, so for
        // example an unread count of 0 shows no popup while 3 shows "3".
        if( int.Parse( text ) == 0 )
        {
            labelObj.SetActive( false );
            return;
        }
        labelObj.SetActive( true );

        var label = labelObj.GetComponentInChildren<UILabel>();
        if( label == null )
        {
            return;
        }
        label.text = text;
    }

    /// <summary>
    /// メニュー画面上のボタンアクション設定
    /// </summary>
    void SetupClickAction()
    {
        // それぞれの画面のボタンアクション設定
        BindClickAction( "BtnBattle",		new System.Action(OnClickBattleBtn),		SeDefine.Constants.SE_ID_DECIDE	);
        // Each button name is bound once to its handler and a sound effect id; the same handler
        // may serve several buttons, as with the three purchase buttons below.
        BindClickAction( "BtnParty",		new System.Action(OnClickParty),			SeDefine.Constants.SE_ID_DECIDE	);
        BindClickAction( "BtnInventory",	new System.Action(OnClickBelongingsBtn),	SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnMission",		new System.Action(OnClickMissionBtn),		SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnAlchemy",		new System.Action(OnClickAlchemyBtn),		SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnDungeon",		new System.Action(_OnClickDungeonBtn),		SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnShop",			new System.Action(OnClickShopBtn),			SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnGacha",		new System.Action(OnClickGachaBtn),			SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnCharacter",	new System.Action(OnClickCharacterBtn),		SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnTraining",		new System.Action(OnClickTrainingBtn),		SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnReceiving",	new System.Action(OnClickReceivingBtn),		SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnOption",		new System.Action(OnClickOptionBtn),		SeDefine.Constants.SE_ID_DECIDE );

        // Home and close are bound without a sound id, so BindClickAction plays nothing for them;
        // the home handler plays the cancel sound itself and the close handler plays it after
        // closing.
        BindClickAction( "BtnHome",			new System.Action(OnClickHomeButton) );
        BindClickAction( "BtnSubHome",		new System.Action(OnClickHomeButton) );
        BindClickAction( "BtnBack",			new System.Action(OnClickBackButton),		SeDefine.Constants.SE_ID_CANCEL	);
        BindClickAction( "BtnMenu",			new System.Action(OnClickOptionBtn),		SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnClose",		new System.Action(OnClickCloseButton) );
        BindClickAction( "BtnWindowBack",	new System.Action(OnClickBackWindowButton) );

        BindClickAction( "BtnPurchase",		new System.Action(OnClickGemPurchaseBtn),	SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnSubPurchase",	new System.Action(OnClickGemPurchaseBtn),	SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnSubWindowPurchase", new System.Action( OnClickGemPurchaseBtn ), SeDefine.Constants.SE_ID_DECIDE );

        BindClickAction( "BtnBattleRecord", new System.Action( OnClickBattleRecordBtn ), SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnStamp",		new System.Action(OnClickStampBtn),			SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BtnChangeTitle",	new System.Action(OnClickChangeTitleBtn),	SeDefine.Constants.SE_ID_DECIDE );

        BindClickAction( "BannarRightBtn",	new System.Action(OnClickRightBannerBtn),	SeDefine.Constants.SE_ID_DECIDE );
        BindClickAction( "BannarLeftBtn",	new System.Action(OnClickLeftBannerBtn),	SeDefine.Constants.SE_ID_DECIDE );

        // Initial visibility: all sub menu and sub window commons are hidden, the back,
        // window-back and sub-home buttons are off, the effect root is on and the front root is
        // off, which is the state ShowMainMenu also returns to.
        _SetSubMenuCommonActive( false );
        // サブウィンドウの共通ボタン( 元に戻るボタン＆背景フィルタ )表示設定(アクティブオフ 非表示)
        NGUITools.SetActive( m_subWindowCommons, false );
        // サブウィンドウのアクティブオフ(非表示)
        NGUITools.SetActive( m_subWindows, false );

        NGUITools.SetActive( m_commons, false );

        // サブウィンドウの共通ボタンアクティブオフ(非表示)
        UIUtilities.UIUtility.SetActive( m_scene, "BtnBack", false );
        // サブウィンドウの共通ボタンアクティブオフ(非表示)
        UIUtilities.UIUtility.SetActive( m_scene, "BtnWindowBack", false );
        //サブメニュー共通ボタンウィンドウの共通ボタンアクティブオフ(非表示)
        UIUtilities.UIUtility.SetActive( m_scene, "BtnSubHome", false );

        // HOMEエフェクト(演出/フレームの部分)アクティブオン
        NGUITools.SetActive( m_effectSubMenuCommons, true );
        // The front effect root starts hidden; SetHomeBtnEffect and _SetSubMenuCommonActive turn
        // it on later.
        NGUITools.SetActive( m_frontSubMenuCommons, false );
    }

    /// <summary>
    /// ボタンにクリックイベント設定
    /// </summary>
    /// <param name="buttonObjName">ボタンのオブジェクト名</param>
    /// <param name="action">イベントデリゲート</param>
    void BindClickAction( string buttonObjName, System.Action action, int seId = -1 )
	{
        // The sound manager is captured when the binding is made and reused by the closure on
        // every click.
        var soundMgr = SoundManager.GetInstance();
        var obj = GameObjectExtensions.FindDeep(m_scene, buttonObjName);
        var btn = obj.GetComponentInChildren<UIButton>();
        // EventDelegate.Add appends to the button's onClick list, so binding the same name twice
        // would run both handlers.
        EventDelegate.Add( btn.onClick, () =>
        {
            // A seId of -1, the default, means the click plays no sound effect before the action
            // runs.
            if( seId != -1 )
            {
                soundMgr.GenerateSE( seId );
            }
            ActionUtility.Call( action );
        });
    }

    /// <summary>
    /// ホームボタンのコリジョン設定
    /// </summary>
    public void SetHomeBtnCollider( bool isSet )
    {
        // Applies the same collider toggle to the home, sub-home and close objects.
        _SetButtonCollider( "Home", isSet );
        _SetButtonCollider( "BtnSubHome", isSet );
        _SetButtonCollider( "BtnClose", isSet );
    }

    /// <summary>
    /// ボタンのコリジョン設定
    /// </summary>
    /// <param name="isSet">有効にするときはtrue</param>
    public void SetButtonCollider( bool isSet )
    {
        // Enables or disables the colliders of the twelve main menu buttons together;
        // CloseCurrentWindow and the announcement callback re-enable them when the window queue is
        // empty.
        _SetButtonCollider( "BtnBattle", isSet );
        _SetButtonCollider( "BtnParty", isSet );
        _SetButtonCollider( "BtnInventory", isSet );
        _SetButtonCollider( "BtnMission", isSet );
        _SetButtonCollider( "BtnAlchemy", isSet );
        _SetButtonCollider( "BtnDungeon", isSet );
        _SetButtonCollider( "BtnShop", isSet );
        _SetButtonCollider( "BtnGacha", isSet );
        _SetButtonCollider( "BtnCharacter", isSet );
        _SetButtonCollider( "BtnTraining", isSet );
        _SetButtonCollider( "BtnReceiving", isSet );
        _SetButtonCollider( "BtnOption", isSet );
    }

    /// <summary>
    /// Disabling goes through the collider manager so that RestoreColliders can later re-enable the
    /// same colliders on the same object.
    /// </summary>
    void _SetButtonCollider( string buttonObjName, bool isSet )
    {
        // Does nothing before Initialize has created the collider manager.
        if( m_colliderManager == null )
        {
            return;
        }
        GameObject obj = GameObjectExtensions.FindDeep( m_scene, buttonObjName );
        if( !isSet )
        {
            m_colliderManager.DisableColliders( obj );
        }
        else
        {
            m_colliderManager.RestoreColliders( obj );
        }
    }

    /// <summary>
    /// ユーザーのデータをリクエスト
    /// </summary>
    private void _RequestGetUserData()
    {
        // Runs the request as a managed coroutine and calls InitDisplay when it finishes, so
        // returning to the menu refreshes every label from fresh server data.
        CoroutineManager.ExecuteCoroutine( _RequestGetUserDataCoroutine(), InitDisplay );
    }

    /// <summary>
    /// ユーザーのデータをリクエスト
    /// </summary>
    private IEnumerator _RequestGetUserDataCoroutine()
    {
        GameNetwork         network     = GameManager.GetInstance().GetNetwork();
        GameSystemData      systemData  = GameManager.GetInstance().GetGameDataManager().GetSystemData();

        WWWForm form = new WWWForm();
        // Session id and master version are sent with every request in this class.
        form.AddField( "session_id", systemData.GetSessionId() );
        form.AddField( "master_version", systemData.GetMasterVersion() );
        // Set before sending and cleared in the response callback; the loop below waits on it, and
        // OnClickHomeButton ignores presses while it is true.
        m_isProcessing = true;
        network.RequestConnection( "api/top/init", form, ( string response ) =>
        {
            // Parsing happens inside the callback, so all fields filled by _LoadByJSON are ready
            // before the flag is cleared.
            _LoadByJSON( response );
            m_isProcessing = false;
        } );

        // 通信完了するまで待つ
        while( m_isProcessing )
        {
            yield return null;
        }
    }

    /// <summary>
    /// JSONデータからユーザー情報を取り出す
    /// </summary>
    private void _LoadByJSON( string json )
    {
        // Unused assets are released before parsing, as this runs on every return to the menu.
        Resources.UnloadUnusedAssets();

        ParameterManager    paramManager    = GameManager.GetInstance().GetParamManager();
        GameUserData        userData        = GameDataManager.GetInstance().GetUserData();

        // The response must be a JSON object; MiniJSON returns object-valued dictionaries that the
        // cast relies on.
        Dictionary<string, object> dict = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize( json );

        // ユーザ情報
        if( dict.ContainsKey( "user" ) )
        {
            // The user, magic stone and AI matching entries are optional; when one is missing the
            // earlier value of its field is kept.
            var userDictionary = dict[ "user" ] as System.Collections.IDictionary;
            m_userParam = paramManager.LoadParamByJSON< UserParam >( userDictionary );
        }
        // ユーザ魔法石情報
        if( dict.ContainsKey( "user_magic_stone" ) )
        {
            var userMagicStoneDictionary = dict[ "user_magic_stone" ] as System.Collections.IDictionary;
            m_userMagicStoneParam = paramManager.LoadParamByJSON< UserMagicStoneParam >( userMagicStoneDictionary );
        }
        if( dict.ContainsKey( "central_ai_matching" ) )
        {
            var userDictionary = dict[ "central_ai_matching" ] as System.Collections.IDictionary;
            m_centralAiMatchingParam = paramManager.LoadParamByJSON< CentralAiMatchingParam >( userDictionary );
        }

        // ログインバナーリスト
        var banner_list = dict[ "banner_list" ] as System.Collections.IList;
        m_bannerParamList = paramManager.LoadParamListByJSON<BannerParam>( banner_list );

        // ストーリー情報
        var user_story_list = dict[ "user_hero_story_list" ] as System.Collections.IList;
        m_userHeroStoryParamList = paramManager.LoadParamListByJSON<UserHeroStoryParam>( user_story_list );

        // 未読郵便物数
        SetPostUnreadCount( NumberUtility.ToIntOrZero( DictionaryExtensions.Get<string, object>( dict, "unread_number" ) ) );

        // 所持フレーム数
        possessionFrameNum = NumberUtility.ToIntOrZero( DictionaryExtensions.Get<string, object>( dict, "possession_frame_num" ) );

        // 報酬/称号があるか
        isAchieved = NumberUtility.ToBool( DictionaryExtensions.Get<string, object>( dict, "is_achieved" ) );

        // 補完ポイントが存在するか
        isPointExist = NumberUtility.ToBool( DictionaryExtensions.Get<string, object>( dict, "is_point_exist" ) );

        // 開始ダンジョン情報
        List< UserDungeonParam >   startDungeonList = paramManager.LoadParamListByJSON< UserDungeonParam >( dict, "user_dungeon_list" );

        // Unlock flags are derived from the dungeon list before the roulette flag below;
        // _CheckUnlockBattle also uses m_userParam.id, so the "user" entry must have been parsed
        // above.
        _CheckUnlockBattle( userData, startDungeonList );

        // The roulette flag is true only when the list has an entry whose dungeon_id is 200300.
        var dungeonParam = startDungeonList.Find( delegate ( UserDungeonParam e )
        {
            return e.dungeon_id == 200300;
        } );

        userData.isUnlockedSurpriseRoulette = dungeonParam != null;
    }

    private void _CheckUnlockBattle( GameUserData userData, List<UserDungeonParam> userDungeonParamList )
    {
        // Multi battle counts as unlocked when the list contains dungeon id 200500.
        UserDungeonParam dungeonParam = userDungeonParamList.Find( ( UserDungeonParam e ) =>
        {
            return e.dungeon_id == 200500;
        } );

        userData.isUnlockedMultiBattle = dungeonParam != null;

        // The key is made per user by appending the user id, so several accounts on one device
        // keep separate last states.
        string unlockedMultiKey = string.Format( "{0}_{1}", "KEY_LAST_STATE_UNLOCKED_MULTI_BATTLE", m_userParam.id );
        // The tutorial is queued only on a change from a saved false to a current true; on a first
        // run the key is absent, so nothing is queued and the current state is just stored.
        if( SaveDataUtility.HasKey( unlockedMultiKey ) )
        {
            bool lastStateUnlockedMultiBattle = SaveDataUtility.GetBool( unlockedMultiKey, false );
            if( !lastStateUnlockedMultiBattle && userData.isUnlockedMultiBattle )
            {
                m_windowTask.AddWindow( typeof( TutorialWindow ), 0, null, (int)TutorialWindowDefine.ContentType.CONTENT_TYPE_MULTI_BATTLE );
            }
        }
        // The current state is always saved, so the tutorial for this change appears at most once:
        // the next call finds true stored.
        SaveDataUtility.SetBool( unlockedMultiKey, userData.isUnlockedMultiBattle );


        UserDungeonParam rankDungeonParam = userDungeonParamList.Find( ( UserDungeonParam e ) =>
        {
            return e.dungeon_id == 200300;
        } );

        // Auto battle unlocking uses the same dungeon id 200300 as the roulette flag in
        // _LoadByJSON.
        userData.isUnlockedAutoBattle = rankDungeonParam != null;

        string autoUnlockedBattleKey = string.Format( "{0}_{1}", "KEY_LAST_STATE_UNLOCKED_AUTO_BATTLE", m_userParam.id );
        // Same rule as the multi battle check: saved false plus current true queues the auto
        // battle tutorial window.
        if( SaveDataUtility.HasKey( autoUnlockedBattleKey ) )
        {
            bool unlockAutoBattle = SaveDataUtility.GetBool( autoUnlockedBattleKey, false );
            if( !unlockAutoBattle && userData.isUnlockedAutoBattle )
            {
                m_windowTask.AddWindow( typeof( TutorialWindow ), 0, null, (int)TutorialWindowDefine.ContentType.CONTENT_TYPE_AUTO_BATTLE );
            }
        }
        SaveDataUtility.SetBool( autoUnlockedBattleKey, userData.isUnlockedAutoBattle );
    }

    /// <summary>
    /// 未読郵便物の数を変更
    /// </summary>
    /// <param name="count"></param>
    public void SetPostUnreadCount( int count )
    {
        // Stores the count and refreshes the "CountPopup" badge, which SetLabelText hides when the
        // count is 0.
        postUnreadCount = count;
        SetLabelText( "CountPopup", postUnreadCount.ToString() );
    }

    /// <summary>
    /// 未読郵便物の数を取得
    /// </summary>
    public int GetPostUnreadCount()
    {
        return postUnreadCount;
    }

    private IEnumerator CheckResource()
    {
        // Any of the three early tutorial chapters means the tutorial is not finished and selects
        // the TUTORIAL download phase; every other chapter selects MAIN.
        bool isTutorialFinish = m_userParam.tutorial_chapter != (int)TutorialDefine.TUTORIAL_CHAPTER.BEGIN_BATTLE
            && m_userParam.tutorial_chapter != (int)TutorialDefine.TUTORIAL_CHAPTER.BEGIN_GACHA
            && m_userParam.tutorial_chapter != (int)TutorialDefine.TUTORIAL_CHAPTER.PARTY_MEMBER;

        ResourceDownloadDefine.PHASE downloadPhase = isTutorialFinish ? ResourceDownloadDefine.PHASE.MAIN : ResourceDownloadDefine.PHASE.TUTORIAL;
        bool isDownloading = true;
        // The download scene is created as the next scene; its completion callback clears the flag
        // that the second loop waits on.
        ResourceDownloadScene.GenerateNextScene( downloadPhase, () =>
        {
            isDownloading = false;
        } );
        var sceneManager = SceneManager.GetInstance();
        // Waits until the download scene has initialized before hiding this scene, so there is no
        // frame with neither scene shown.
        while( !sceneManager.IsNextSceneInitialized() )
        {
            yield return null;
        }
        SetActive( false );

        // Stays suspended until the download callback fires, which keeps Initialize from
        // continuing until resources are present.
        while( isDownloading )
        {
            yield return null;
        }
    }

    /// <summary>
    /// ユーザー情報表示
    /// </summary>
    private void InitDisplay()
    {
        // Constant true, used only to compare against the auto battle unlock flag below.
        bool UNLOCK_BATTLE = true;

        GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();

        MainMenuSceneAttribute mainMenuAttr = attribute as MainMenuSceneAttribute;

        // 今日だったらチェックを保持してあげる
        var text = SaveDataUtility.GetString( "KEY_DONT_SHOW_AD_DATETIME", string.Empty );

        // An empty saved date skips the reset; otherwise both strings must parse as dates.
        if( !string.IsNullOrEmpty( text ) )
        {
            var saveDatetime = System.DateTime.Parse( text );
            // 最後にログインした時間
            var lastLoginDatetime = System.DateTime.Parse( m_userParam.last_login_at );
            // チェックを保存したときと違う日
            if( lastLoginDatetime.DayOfYear != saveDatetime.DayOfYear )
            {
                SaveDataUtility.DeleteKey( "KEY_IS_DONT_SHOW_AD_IN_TODAY" );
            }
        }


        //本チュートリアルが終了しているか
        bool isFinishTutorial = m_userParam.tutorial_chapter != (int)TutorialDefine.TUTORIAL_CHAPTER.BEGIN_BATTLE
                             && m_userParam.tutorial_chapter != (int)TutorialDefine.TUTORIAL_CHAPTER.BEGIN_GACHA
                             && m_userParam.tutorial_chapter != (int)TutorialDefine.TUTORIAL_CHAPTER.PARTY_MEMBER;
        
        //初回起動であれば
        if( isFinishTutorial && mainMenuAttr != null && mainMenuAttr.isStartUp )
        {
            GameInfoData        infoData        = GameDataManager.GetInstance().GetInfoData();
            //メインウインドウで検査済みでなければ
            if( !infoData.IsShownAnnounce() )
            {
                GameNetwork         network    = GameManager.GetInstance().GetNetwork();
                GameSystemData      systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

                WWWForm formData = new WWWForm();
                formData.AddField( "session_id", systemData.GetSessionId() );
                formData.AddField( "master_version", systemData.GetMasterVersion() );

                network.RequestConnection( "api/announcement/list_info", formData, ( string json ) =>
                {
                    Dictionary< string, object > dic = ( Dictionary< string, object > )MiniJSON.Json.Deserialize( json );

                    // Missing keys yield null lists or a null date string through
                    // DictionaryExtensions.Get and the as-casts.
                    IList list	   = DictionaryExtensions.Get<string,object>( dic, "announcement_list" ) as IList;
                    List< AnnouncementDefine.AnnouncementParam > announceList   = ParameterManager.GetInstance().LoadParamListByJSON< AnnouncementDefine.AnnouncementParam >( list );

                    string nowDate      = DictionaryExtensions.Get<string,object>( dic, "now_date" ) as string;

                    IList dateList	   = DictionaryExtensions.Get<string,object>( dic, "package_shop_finish_date" ) as IList;
                    List< AnnouncementDefine.FinishDate > finishDateList = ParameterManager.GetInstance().LoadParamListByJSON< AnnouncementDefine.FinishDate >( dateList );

                    //優先度で並び替え
                    announceList.Sort(delegate(AnnouncementDefine.AnnouncementParam x1, AnnouncementDefine.AnnouncementParam x2){ return x1.priority.CompareTo(x2.priority); });
                    for( int loop = 0; loop < announceList.Count; loop++ )
                    {
                        AnnouncementDefine.AnnouncementParam announce = announceList[ loop ];

                        // Each announcement is offered to TryClearChecked before CanShowAnnounce
                        // decides whether it is queued.
                        AnnouncementWindow.TryClearChecked( announce );

                        if( !AnnouncementWindow.CanShowAnnounce( announce ) )
                        {
                            continue;
                        }

                        AnnouncementDefine.AnnouncementData data = new AnnouncementDefine.AnnouncementData();
                        data.param = announce;
                        // The finish date is matched by announcement id; Find gives null when none
                        // matches.
                        data.finish = finishDateList.Find( ( o ) => { return o.id == announce.id; } );
                        data.nowDate = nowDate;

                        // The loop index is passed as the window handle, so handles follow the
                        // sorted order and skipped entries leave gaps.
                        AddTask( typeof( AnnouncementWindow ), loop, data );
                    }

                    // Shows the head of the queue only when nothing else is in front; with an
                    // empty queue the menu buttons are re-enabled instead.
                    if( m_windowTask.IsQueue() )
                    {
                        if( !_IsDialog() && _CountSubWindow() == 0 )
                        {
                            m_windowTask.ShowWindow();
                        }
                    }
                    else
                    {
                        SetButtonCollider( true );
                    }
                } );

                //すでにメインウインドウでお知らせを表示させるかどうかのデータの通信を実行済みであるためtrueに設定
                infoData.SetIsShownAnnounce( true );
            }
        }

        // Passes the freshly parsed params; UpdateUserParam keeps any existing user data for those
        // that are null, and also decides whether the init threshold is removed.
        UpdateUserParam( m_userParam, m_userMagicStoneParam, m_centralAiMatchingParam );

        // 未読郵便物数とアラートの表示
		SetLabelText("CountPopup", postUnreadCount.ToString());

        // メインメニューオブジェクトアクティブオン
        NGUITools.SetActive( m_effectSubMenuCommons, true );
        NGUITools.SetActive( m_mainMenuContents, true );
        NGUITools.SetActive( m_mainIconList, true );

        // ダンジョン情報更新(ランキング戦の鍵)
        compornent.SetActiveMultiBattleLock( !userData.isUnlockedAutoBattle );
        // ダンジョン情報更新(鍵)
        SetActiveMultiBattleLock( userData.isUnlockedAutoBattle != UNLOCK_BATTLE );

        compornent.SetBannerData( m_bannerParamList );

        // 背景画像
        MahotobiUtility.GetWallPapperTexture(m_userParam.wallpaper_id, ( obj ) =>
        {
            // The wallpaper change fades in because isTween is true, unless no background existed
            // yet.
            ChangeBackGround(obj as Texture, true);
            if( !m_isGenerateScreen )
            {
                // The character texture is only set on the first generation; later returns to the
                // menu keep the current one.
                ChangeCharacterTexture(m_userParam.hero_picture_id);
            }

            //表示していない(フォローを促す)ならば
            if( m_userParam.support_equipment_notice )
            {
                m_windowTask.AddNotice(
                    ShowWindowNoticeData.Generate(
                        MainMenuDefine.NOTICE_TYPE.NOTICE_TYPE_SUPPORT
                    )
                );
            }

            if( m_windowTask.IsQueue() )
            {
                // After showing a queued window, the menu buttons lose their colliders if a dialog
                // or sub window actually opened.
                if( !_IsDialog() && _CountSubWindow() == 0 )
                {
                    m_windowTask.ShowWindow();
                    if( _IsDialog() || _CountSubWindow() > 0 )
                    {
                        SetButtonCollider( false );
                    }
                }
            }


            // 生成された時
            if ( mainMenuAttr != null )
            {
                ActionUtility.Call( mainMenuAttr.onGeneratedAction );
                mainMenuAttr.onGeneratedAction = null;
            }
            // Ends the scene transition and marks the screen as generated only after the wallpaper
            // has arrived.
            SceneManager.GetInstance().SetIsTransitioning( false );
            m_isGenerateScreen = true;
        });

        // Refreshes the achievement and point badges from the values parsed in _LoadByJSON.
        compornent.SetAchieved( isAchieved );
        compornent.SetPointExist( isPointExist );

        // Runs on every InitDisplay call, passing the story list parsed in _LoadByJSON.
        PlayStory();
    }

    /// <summary>
    /// メニューへ戻る処理
    /// </summary>
    public void ShowMainMenu()
    {
        //コンテンツを閉じるたびにファイルバージョンが変わっているかのチェックを行う
        ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
        // Resource unloading comes first, before any menu object is torn down.
        resourceManager.UnLoad();

        PlayMainMenuBGM();
        SetVisibleCharacter(true);

        compornent.isEnableWindowCurrencyInfo = true;

        // サブメニュー破棄
        SubMenuComponent subMenu = m_subMenuContents.transform.GetComponentInChildren<SubMenuComponent>();
        if ( subMenu != null )
        {
            subMenu.OnDestroyMenu();
        }

        // Closes the top sub window; true means it already started a user data reload, which lets
        // the end of this method skip a second request.
        bool isReload = CloseCurrentWindow();

        SetVisibleBackgroundFilter( false );

        // ウィンドウ破棄
        if ( m_subWindows.activeSelf )
        {
            // The grid is cleared only while the window area is active; inactive windows are left
            // for the next ShowSubWindow.
            var grid = m_subWindows.GetComponentInChildren<UIGrid>();
            grid.Clear();
        }
        NGUITools.SetActive( m_subWindows, false );

        // 共通オブジェクトシーン上から抜いて、アクティブオフ
        _SetSubMenuCommonActive( false );
        NGUITools.SetActive( m_subWindowCommons, false );
        NGUITools.SetActive( m_commons, false );

        // エフェクトもアクティブオフ
        NGUITools.SetActive( m_effectSubMenuCommons, false );

        // Destroys the sub menu objects, which leaves IsShownSubMenu false.
        GameObjectUtility.DestroyChildren( m_subMenuContents );

        // Requests fresh data, whose completion calls InitDisplay to reactivate the main contents
        // and icon list.
        if( !isReload )
        {
            _RequestGetUserData();
        }
    }
    /// <summary>
    /// サブメニューを表示
    /// </summary>
    /// <param name="prefabPath">表示する先</param>
    /// <param name="attr"></param>
    public GameObject ShowSubMenu( string prefabPath, Attribute attr = null )
    {
        ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
        // Loaded resources are released before a sub menu replaces the current one.
        resourceManager.UnLoad();		//!< キャッシュやメモリ解放

        // All open sub windows are removed, since a sub menu replaces the whole screen below them.
        CloseAllWindow();

        SubMenuComponent subMenu = m_subMenuContents.transform.GetComponentInChildren<SubMenuComponent>();
        if ( subMenu != null )
        {
            subMenu.OnDestroyMenu();
        }
        NGUITools.SetActive( m_subWindows, false );

        // Hides the main menu contents and icons and shows the sub menu commons and common area,
        // with the sub window commons off.
        NGUITools.SetActive( m_mainMenuContents, false );
        NGUITools.SetActive( m_mainIconList, false );
        _SetSubMenuCommonActive( true );
        NGUITools.SetActive( m_subWindowCommons, false );

        NGUITools.SetActive( m_commons, true );

        // 再生成のため、子のオブジェクトを破棄
        GameObjectUtility.DestroyChildren( m_subMenuContents );

        // The title is cleared, which hides the title object until the new sub menu sets one.
        title = string.Empty;

        compornent.SetHintBtnType( MenuDefine.HINT_TYPE.HINT_TYPE_NONE );

        var obj = ResourceUtility.InstantiatePrefab( prefabPath );
        if( obj != null )
        {
            // The new menu is parented under the sub menu container and its scale reset to one so
            // it matches the parent's scale.
            obj.transform.parent = m_subMenuContents.transform;
            obj.transform.localScale = Vector3.one;
        }

        var subMenuComp = obj.GetComponent<SubMenuComponent>();
        if ( attr != null )
        {
            // The attribute reaches the sub menu only when one is given; the new prefab must carry
            // a SubMenuComponent.
            subMenuComp.SetAttribute( attr );
        }

        return obj;
    }

    /// <summary>
    /// サブウィンドウを表示
    /// プレハブはPrefab/SubWindows/SubWindowsに配置
    /// </summary>
    /// <param name="prefabPath"></param>
    /// <param name="activeWindowCommons"></param>
    /// <param name="gridClearFlag"></param>
    /// <returns></returns>
    public GameObject ShowSubWindow( string prefabPath, Attribute attr = null, bool activeWindowCommons = true, bool gridClearFlag = false )
    {
        ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
        resourceManager.UnLoad();		//!< キャッシュやメモリ解放

        // 下層メニューは1枚しか見せないので共通部分を無効にしておく
        _SetSubMenuCommonActive( false );
        // サブウィンドウ 表示に変更
        NGUITools.SetActive( m_subWindows, true );
        // activeWindowCommons controls both the sub window commons and the effect root; the effect
        // root is turned back on below whenever the main menu contents are visible.
        NGUITools.SetActive( m_subWindowCommons, activeWindowCommons );
        NGUITools.SetActive( m_commons, true );

        // サブウィンドウ/元に戻るボタン アクティブオフ(非表示)
        UIUtilities.UIUtility.SetActive( m_subWindowCommons, "BtnSubHome", false );
        // サブウィンドウ/無効化用ボタン アクティブオン
        UIUtilities.UIUtility.SetActive( m_subWindowCommons, "BtnDisable", true );

        // サブウィンドウ/HOMEボタンエフェクト
        NGUITools.SetActive( m_effectSubMenuCommons, activeWindowCommons);
        NGUITools.SetActive( m_frontSubMenuCommons, false );

        UIGrid grid = m_subWindows.GetComponentInChildren<UIGrid>();
        // メインメニュー時は表示
        if( m_mainMenuContents.activeInHierarchy )
        {
            NGUITools.SetActive( m_effectSubMenuCommons, true );
        }
        // 元に戻るボタンと背景フィルタを表示する
        ToggleSubHome( true );

        // gridClearFlag drops every earlier window, so the new one becomes the only window; the
        // gacha button uses this.
        if( gridClearFlag )
        {
            grid.Clear();
        }

        // タイトル初期化
        title = string.Empty;

        // ヒントボタン初期化
        compornent.SetHintBtnType( MenuDefine.HINT_TYPE.HINT_TYPE_NONE );

        // Prefab/SubWindows/SubWindowsに配置
        var screenObj = ResourceUtility.InstantiatePrefab( prefabPath );
        if( screenObj != null )
        {
            // The new window is parented under the grid, which stacks windows in child order with
            // the last child on top.
            screenObj.transform.parent     = grid.transform;
            screenObj.transform.localScale = Vector3.one;
            screenObj.transform.localPosition = Vector3.zero;
        }

        if (attr != null)
        {
            var subMenu = screenObj.GetComponent<SubMenuBase>();
            subMenu.SetAttribute(attr);
        }

        // 一度生成して、階層情報いじられた後じゃないと呼べないので、
        // GirdのRepositionはここで呼ぶ
        grid.Reposition();

        // 子のUIPanelの深度を更新
        int windowDepth = 100;
        // Gives each window with panels the next sorting order starting at 101 in grid order;
        // windows without panels are skipped. With three windows where the second has none, orders
        // are 101, skipped, 102. Only the new window keeps its colliders.
        foreach( Transform screen in grid.GetChildList() )
        {
            UIPanel[] panel = screen.GetComponentsInChildren<UIPanel>();

            if( panel.Length == 0 )
            {
                continue;
            }

            windowDepth++;
            foreach( var p in panel )
            {
                p.sortingOrder = windowDepth;
            }
            if( screen == screenObj.transform )
            {
                // 生成したオブジェクトのみ
                m_colliderManager.RestoreColliders( screen.gameObject );
            }
            else
            {
                // 以前のウィンドウのコリジョンを無効に
                m_colliderManager.DisableColliders( screen.gameObject );
            }
        }

        // メニュー部分のコリジョンを切る
        m_colliderManager.DisableColliders( m_subMenuContents );

        // サブウィンドウ共通部分のオーダー更新
        UpdateCommonsOrder();

        // Activates the new window after layout and ordering, which may also show or hide the sub
        // menu underneath.
        _OnActiveSubScreen( screenObj );

        //サブウィンドウが開い時
        var sceneObj = m_scene.GetComponentsInChildren<SubMenuBase>();
        foreach( var obj in sceneObj )
        {
            obj.OnOpenedWindow( screenObj );
        }

        return screenObj;
    }

    /// <summary>
    /// サブウィンドウ共通部分の描画順を一番上のウィンドウに合わせて更新
    /// </summary>
    void UpdateCommonsOrder()
    {
        // Returns without changes when there is no grid, no child or no UIPanel on the top child
        // or its children.
        var grid = m_subWindows.GetComponentInChildren<UIGrid>();
        if( grid == null )
        {
            return;
        }

        var lastChild = grid.GetLastChild();
        if( lastChild == null )
        {
            return;
        }

        var panel = lastChild.GetComponent<UIPanel>();
        if( panel == null )
        {
            panel = lastChild.GetComponentInChildren<UIPanel>();
            if( null == panel )
            {
                return;
            }
        }

        // The back filter and both common panels take the top window's sorting order, so they draw
        // at the same level as the newest window.
        m_backFilter.sortingOrder = panel.sortingOrder;
        m_subWindowCommons.GetComponent<UIPanel>().sortingOrder = panel.sortingOrder;
        m_commons.GetComponent<UIPanel>().sortingOrder = panel.sortingOrder;
    }

    void OnClickHomeButton()
    {
        // While reserved windows are queued, the home button closes the top window instead of
        // going home.
        if( m_windowTask.IsQueue() )
        {
            OnClickCloseButton();
            return;
        }
        // Presses during a running user data request are ignored.
        if ( !m_isProcessing )
        {
            SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();
            soundMgr.GenerateSE( SeDefine.Constants.SE_ID_CANCEL );
            ShowMainMenu();
        }
    }

    void OnClickBackButton()
    {
        var subMenu = GetSubMenuComponent();
        // Forwards to the current sub menu, which decides where "back" leads.
        subMenu.OnClickBackHome();
    }

    void OnClickBackWindowButton()
    {
        SubMenuWindow currentWindow = GetSubMenuWindow();
        // Forwards the back press to the last SubMenuWindow under the window area.
        currentWindow.OnClickBack();
    }

    void OnClickCloseButton()
    {
        // Closes the last SubMenuWindow first, then notifies whichever window is now on top.
        GetSubMenuWindow().CloseSelf();

        var obj = GetCurrentWindow();

        if ( obj != null )
        {
            var sceneObj = GetCurrentWindow().GetComponentInChildren<SubMenuWindow>();
            if( null != sceneObj )
            {
                sceneObj.NotificationOnMainCloseButton();
            }
        }

        // The cancel sound plays after the close, unlike buttons bound with an id, which play
        // before their action.
        GameManager.GetInstance().GetSoundManager().GenerateSE( SeDefine.Constants.SE_ID_CANCEL );
    }

    /// <summary>
    /// ウィンドウを1つ削除する
    /// </summary>
    public bool CloseCurrentWindow()
    {
        // Stays false unless the last window closes with no sub menu left, when a user data reload
        // is started here.
        bool isReload = false;

        // このウィンドウにある、Sceneを無効化
        if ( GetCurrentWindow() == null )
        {
            return isReload;
        }

        // GetCurrentWindowIndex is Count - 1, so the top window is removed; with one window this
        // is index 0.
        var grid = m_subWindows.GetComponentInChildren<UIGrid>();
        var index = GetCurrentWindowIndex();
        grid.RemoveAt(index);

        //サブウィンドウがたたまれた時
        var sceneObj = m_scene.GetComponentsInChildren<SubMenuBase>();
        // All SubMenuBase components still under the scene root are told a window closed.
        foreach( var obj in sceneObj )
        {
            obj.OnClosedWindow();
        }

        //対象のコリジョンを有効化する
        if ( GetCurrentWindow() == null )
        {
            // もうサブウィンドウは無い
            _SetSubMenuCommonActive( IsShownSubMenu() );
            NGUITools.SetActive( m_subWindows, false );			// 共通部分も
            NGUITools.SetActive( m_subWindowCommons, false );
            NGUITools.SetActive( m_commons, IsShownSubMenu() );
            m_colliderManager.RestoreColliders( m_subMenuContents );

            if( !IsHomeBtnActive() )
            {
                // ホームボタンへのエフェクトを非表示
                SetHomeBtnEffectCommons( false );
            }

            // サブメニューも無いので、メニューへ戻る
            if ( !IsShownSubMenu() )
            {
                _RequestGetUserData();
                isReload = true;
            }
        }
        else
        {
            // With windows left, the commons follow the new top window and that window gets its
            // colliders back.
            UpdateCommonsOrder();
            m_colliderManager.RestoreColliders( GetCurrentWindow() );
            if( !UIUtilities.UIUtility.GetActive( m_subWindowCommons, "BtnSubHome" ) )
            {
                // ホームボタンへのエフェクトを非表示
                SetHomeBtnEffectCommons( false );
            }
        }

        // The title and hint button are taken from the new foremost window, or from the sub menu
        // if no window is left.
        GameObject foremostScreen = GetForemostScreen();
        if( foremostScreen != null )
        {
            title = foremostScreen.GetComponentInChildren<SubMenuBase>().title;
            compornent.SetHintBtnType( foremostScreen.GetComponentInChildren<SubMenuBase>().hintType );
            _OnActiveSubScreen( foremostScreen );
        }

        // ホームエフェクト
        UpdateHomeBtnEffect();

        // Each close gives a queued window a chance to appear; with an empty queue the main menu
        // buttons are re-enabled instead.
        if( m_windowTask.IsQueue() )
        {
            if( !_IsDialog() && _CountSubWindow() == 0 )
            {
                m_windowTask.ShowWindow();
            }
        }
        else
        {
            SetButtonCollider( true );
        }

        // Unused assets are released on every close.
        Resources.UnloadUnusedAssets();
        return isReload;
    }

    void _OnActiveSubScreen( GameObject obj )
    {
        // Tells the activated screen's SubMenuBase, if any, that it is active.
        var menu = obj.GetComponentInChildren<SubMenuBase>();
        if( menu != null )
        {
            menu.OnActive();
        }

        var window = obj.GetComponentInChildren<SubMenuWindow>();
        if( window != null )
        {
            // A window decides whether the sub menu behind it stays visible.
            m_subMenuContents.SetActive( window.IsVisibleBackMenu() );
        }

        var subMenu = obj.GetComponentInChildren<SubMenuComponent>();
        if( subMenu != null )
        {
            // Runs after the window check, so a screen carrying a SubMenuComponent always leaves
            // the sub menu visible.
            m_subMenuContents.SetActive( true );
        }
    }

    /// <summary>
    /// 一番上に表示されているウィンドウを取得
    /// </summary>
    public GameObject GetForemostScreen()
    {
        // A sub window takes precedence over the sub menu; null means only the main menu is shown.
        var window = GetCurrentWindow();
        if( window != null )
        {
            return window;
        }

        if( m_subMenuContents == null )
        {
            return null;
        }

        var subMenu = m_subMenuContents.GetComponentInChildren<SubMenuBase>();
        if( subMenu != null )
        {
            return subMenu.gameObject;
        }

        return null;
    }

	/// <summary>
	/// ウィンドウを全部削除する
	/// </summary>
	public void CloseAllWindow()
	{
		// Removes every window at once; unlike CloseCurrentWindow it sends no close notifications
		// and changes no colliders.
		var grid = m_subWindows.GetComponentInChildren<UIGrid>();
	    if( grid == null )
	    {
	        return;
	    }
		grid.Clear();
	}

    /// <summary>
    /// サブメニューを表示中かどうか
    /// </summary>
    bool IsShownSubMenu()
    {
        // True while any child exists under the sub menu container.
        return m_subMenuContents.transform.childCount > 0;
    }

    /// <summary>
    /// サブウィンドウを表示中かどうか
    /// </summary>
    bool IsShownWindow()
    {
        // The index is -1 when the grid has no children, so this is false.
        return GetCurrentWindowIndex() >= 0;
    }
	
    /// <summary>
    /// 表示中のウィンドウのインデックスを取得
    /// </summary>
    int GetCurrentWindowIndex()
    {
        var grid = m_subWindows.GetComponentInChildren<UIGrid>();
        var childList = grid.GetChildList();
        // Uses the grid's child list, so the last child is the top window; an empty grid gives -1.
        return childList.Count - 1;
    }

    /// <summary>
    /// 現在表示中のウィンドウのゲームオブジェクトを取得
    /// </summary>
    public GameObject GetCurrentWindow()
    {
        // Returns null while the window area is inactive, even if the grid still holds children,
        // as after ShowMainMenu.
        if ( m_subWindows == null || !m_subWindows.activeSelf )
        {
            return null;
        }

        var grid = m_subWindows.GetComponentInChildren<UIGrid>();
        var childList = grid.GetChildList();
        if( childList.Count == 0 )
        {
            return null;
        }

        return childList[ childList.Count - 1 ].gameObject;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickBattleBtn()
    {
        var gameDataMgr = GameManager.GetInstance().GetGameDataManager();
        // Returns without action when no game data manager or user data exists.
        var userData    = gameDataMgr != null ? gameDataMgr.GetUserData() : null;
        if( userData == null )
        {
            return;
        }

        // 解放されていないならアラート表示
        if( !userData.isUnlockedAutoBattle )
        {
            GUIManager.Get().GenerateAlertWindow( "IDC_TEXT_0000297", "IDC_TEXT_0000010" );
            return;
        }

        // Holding more frames than max_item_num opens the expansion dialog: with a limit of 100,
        // 101 frames shows it and 100 still enters battle.
        if( possessionFrameNum > userData.user.max_item_num )
        {
            // フレーム数所持数オーバーしている場合は、拡張アラート表示
            _OnClickFrameIncrease();
        }
        else
        {
            ShowSubMenu( "Scene/Battle/BattleScene" );
        }
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickParty()
    {
        // Opens the party screen in normal display mode.
        PartyAttribute attribute    = new PartyAttribute();
        attribute.mode              = PartyAttribute.DISP_MODE.NORMAL;
        ShowSubMenu("Scene/Party/PartyScene", attribute);
    }

    /// <summary>
    /// クリック処理（スタンプ設定）
    /// </summary>
    public void OnClickStampBtn()
    {
        // Opens the stamp screen as a sub window with default options.
        ShowSubWindow("Scene/Stamp/StampWindow");
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickMissionBtn()
    {
        // The mission screen opens through its own Show method rather than ShowSubMenu or
        // ShowSubWindow.
        MissionWindow.Show();
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickBelongingsBtn()
    {
        // Belongings open through the component's own Show method; _PossessionWindowAction also
        // reuses this.
        BelongingsMenuComponent.Show();
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickAlchemyBtn()
    {
        // Alchemy opens as a sub menu; _PossessionWindowAction also reuses this.
        ShowSubMenu("Scene/Alchemy/AlchemyScene");
    }

    /// <summary>
    /// Same flow as the public OnClickDungeonBtn with the type fixed to none.
    /// </summary>
    void _OnClickDungeonBtn()
    {
        DungeonSelectMenuDefines.DUNGEON_TYPE   dungeonType = DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NONE;

        DungeonSelectMenuComponent  component   = null;

        // リストに飛ばす
        var gameDataMgr = GameManager.GetInstance().GetGameDataManager();
        var userData    = gameDataMgr != null ? gameDataMgr.GetUserData() : null;
        if( userData == null )
        {
            return;
        }
        // Uses the same frame limit check as the battle button.
        if( possessionFrameNum > userData.user.max_item_num )
        {
            // フレーム数所持数オーバーしている場合は、拡張アラート表示
            _OnClickFrameIncrease();
        }
        else
        {
            component = DungeonSelectMenuComponent.ChangeScene(DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NONE);
            component.selectDungeonType = dungeonType;
        }
    }

    public void OnClickDungeonBtn( DungeonSelectMenuDefines.DUNGEON_TYPE  type = DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NONE )
    {
        DungeonSelectMenuComponent  component   = null;

        // リストに飛ばす
        var gameDataMgr = GameManager.GetInstance().GetGameDataManager();
        var userData    = gameDataMgr != null ? gameDataMgr.GetUserData() : null;
        if( userData == null )
        {
            return;
        }
        if( possessionFrameNum > userData.user.max_item_num )
        {
            // フレーム数所持数オーバーしている場合は、拡張アラート表示
            _OnClickFrameIncrease();
        }
        else
        {
            // The scene is always opened with type none; the requested type is applied afterwards
            // through selectDungeonType.
            component = DungeonSelectMenuComponent.ChangeScene(DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NONE);
            component.selectDungeonType = type;
        }
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickShopBtn()
    {
        // The shop opens as a sub window stacked on any already open.
        ShowSubWindow("Scene/Shop/ShopScene");
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickGachaBtn()
    {
        // ガチャ引く
        ShowSubWindow("Scene/Gacha/GachaListScene", null, true, true );
    }

    /// <summary>
    /// お知らせを見るボタンを押した時
    /// </summary>
    public void OnClickNotificationBtn()
    {
        NoticeWindow.ShowSubMenuWindow();
    }

    public void OnClickGemPurchaseBtn()
    {
        // Opens the purchase window only when no component is stored from an earlier call.
        if( null == m_gemPurchaseMenuComponent )
        {
            m_gemPurchaseMenuComponent = GemPurchaseMenuComponent.ShowSubMenuWindow();
        }
    }

    //!< 称号変更
    public void OnClickChangeTitleBtn()
    {
        TitleChangeWindow.Show( null );
    }


    /// <summary>
    /// 戦績クリック時
    /// </summary>
    public void OnClickBattleRecordBtn()
    { 
        // The battle record opens as a sub menu, replacing any current one.
        ShowSubMenu( "Scene/BattleRecord/BattleRecordScene" );
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickReceivingBtn()
    {
        // The post menu opens through its own Show method.
        PostMenuWindow.Show();
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickCharacterBtn()
    {
        ShowSubMenu( "Scene/Character/CharacterScene" );
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickTrainingBtn()
    {
        ShowSubMenu( "Scene/Training/TrainingScene" );
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    void OnClickOptionBtn()
    {
        OptionMenuWindow.Show();
    }

    /// <summary>
    /// サブメニューコンポーネント取得
    /// </summary>
    public SubMenuComponent GetSubMenuComponent()
    {
        return m_subMenuContents.GetComponentInChildren<SubMenuComponent>();
    }

    /// <summary>
    /// ウィンドウコンポーネント取得
    /// </summary>
    public SubMenuWindow GetSubMenuWindow()
    {
        var windowList = m_subWindows.GetComponentsInChildren<SubMenuWindow>();

        // The predicate always returns true, so this is the last SubMenuWindow found, or null when
        // there is none.
        return System.Array.FindLast(windowList, ( x ) =>
        {
            return true;
        } );
    }

    /// <summary>
    /// 一つ前のサブウィンドウのコンポーネント取得
    /// 他のが一つだけあるときはダメ
    /// </summary>
    public T GetSubMenuWindowComponent<T>() where T : class
    {
        // Searches only when more than one window is open and returns the first window, in
        // hierarchy order, that carries T; with zero or one window it returns null.
        if( _CountSubWindow() > 1 )
        {
            var windowList = m_subWindows.GetComponentsInChildren<SubMenuWindow>();
            foreach( var windowObj in windowList )
            {
                if( windowObj.GetComponents<T>().Length > 0 )
                {
                    return windowObj.GetComponent<T>();
                }
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    public void OnClickLanguageOptionBtn()
    {
        // The window is initialized right after it is shown.
        LanguageOptionSubMenuWindowComponent    window  = LanguageOptionSubMenuWindowComponent.Show();
        window.Initialize();
    }

    /// <summary>
    /// 破棄
    /// </summary>
    public override void Dispose()
    {
        // Teardown order: the sub menu is notified, the character texture is destroyed, then the
        // base scene, icon list, menu root and background.
        SubMenuComponent subMenu = null;
        
        if( m_subMenuContents != null )
        {
            subMenu = m_subMenuContents.transform.GetComponentInChildren<SubMenuComponent>();
        }
        if( subMenu != null )
        {
            subMenu.OnDestroyMenu();
        }

        // The texture assigned to the character is destroyed immediately, with its asset destroyed
        // too, so it does not outlive the scene.
        if( m_characterTexture.mainTexture != null )
        {
            Object.DestroyImmediate( m_characterTexture.mainTexture, true );
            m_characterTexture.mainTexture = null;
        }

        base.Dispose();
        Object.Destroy( m_mainIconList );

        Object.Destroy( m_scene );
        Object.Destroy( m_backGround );
        m_scene = null;
    }

    public void ChangeBackGround( string path, bool isTween = false)
    {
        // Loads the texture by Resources path, then follows the Texture overload.
        var loadedTexture = Resources.Load<Texture>(path);
        ChangeBackGround(loadedTexture, isTween);
    }

    public void ChangeBackGround(Texture backgroundTex, bool isTween = false)
    {
        // 背景読み込み
        GameObject backObj = ResourceUtility.InstantiatePrefab( m_backGround, "Scene/Common/BackgroundImage" );
        if (backObj == null )
        {
            return;
        }
        UIUtilities.UIUtility.SetTextureInChildren( backObj, backgroundTex );

        if (m_backGroundList.Count > 0)
        {
            // With a tween, older backgrounds drop one depth below the new one, which fades in
            // over 0.6 seconds and removes the old ones when done.
            if (isTween)
            {
                var newTexture = backObj.GetComponent<UITexture>();
                foreach (var background in m_backGroundList)
                {
                    var oldTexture = background.GetComponent<UITexture>();
                    oldTexture.depth = newTexture.depth - 1;
                }

                var tween = backObj.GetComponent<TweenAlpha>();
                tween.duration = 0.6f;
                tween.AddOnFinished(OnFinishedSetVisibleCharacter);
                tween.PlayForward();
            }
            else
            {
                // The step decrements and increments i, so i stays 0 and each pass removes the
                // front entry until the list is empty.
                for (int i = 0; i < m_backGroundList.Count; i--, ++i)
                {
                    NGUITools.Destroy(m_backGroundList[i].gameObject);
                    m_backGroundList[i] = null;
                    m_backGroundList.RemoveAt(i);
                }
            }
        }

        // The new background is always added last, so it is the entry the fade callback keeps.
        m_backGroundList.Add(backObj);
    }

    private void OnFinishedSetVisibleCharacter()
    {
        // Nothing is removed unless at least two backgrounds exist and the newest is fully opaque.
        if (m_backGroundList.Count > 1)
        {
            var newTexture = m_backGroundList[m_backGroundList.Count - 1].GetComponent<UITexture>();
            if (newTexture.color.a == 1.0f)
            {
                // With i held at 0, the oldest entry is removed each pass until only the newest
                // remains: with three entries, two passes leave one.
                for (var i = 0; i < m_backGroundList.Count - 1; --i, ++i)
                {
                    NGUITools.Destroy(m_backGroundList[i].gameObject);
                    m_backGroundList[i] = null;
                    m_backGroundList.RemoveAt(i);
                }
            }
        }
    }


    public void ChangeCharacterTexture(int heroPictureId)
    {
        // Falls back to a search under the menu root when the background lookup gave nothing.
        if( m_characterTexture == null )
        { 
            m_characterTexture = GameObjectExtensions.FindDeepComponent<UITexture>(m_scene, "Character");
        }

        // キャラクター画像を差し替え
        var paramManager        = GameManager.GetInstance().GetParamManager();
        HeroPictureParam param  = paramManager.GetHeroPictureParam( heroPictureId );
        // An unknown picture id clears the texture instead of loading one.
        if( param != null )
        {
            MahotobiUtility.GetHeroStandTexture( param.resource_id, ( obj ) =>
            {
                m_characterTexture.mainTexture  = obj as Texture;
                Vector3 localPosition           = m_characterTexture.transform.localPosition;
                Vector3 localScale              = m_characterTexture.transform.localScale;
                // The position comes from the picture param's offsets, and the scale is reset to 1
                // on both axes.
                localPosition.x                 = param.offset_x;
                localPosition.y                 = param.offset_y;
                localScale.x                    = 1.0f;
                localScale.y                    = 1.0f;
                m_characterTexture.transform.localPosition  = localPosition;
                m_characterTexture.transform.localScale     = localScale; 

                MhtbButton mhtbButton = m_characterTexture.GetComponentInChildren<MhtbButton>();
                if (mhtbButton != null)
                {
                    // Tapping the character plays its touch voice once the button is found.
                    mhtbButton.SetAction(onClickCharVoice);
                }
            });
        }
        else
        {
            m_characterTexture.mainTexture = null;
        }
    }

    private void onClickCharVoice()
    {
        var paramManager    = GameManager.GetInstance().GetParamManager();
        var userData        = GameManager.GetInstance().GetGameDataManager().GetUserData();

        // The voice follows the picture id in the current user data, not the id last passed to
        // ChangeCharacterTexture.
        HeroPictureParam heroPictureparam = paramManager.GetHeroPictureParam(userData.user.hero_picture_id);
        if (heroPictureparam != null)
        {
            HeroParam heroParam             = paramManager.GetHeroParam(heroPictureparam.hero_id);
            SoundManager soundManager       = GameManager.GetInstance().GetSoundManager();
            // タップしたら音声を更新
            if (m_touchVoice != null && !m_touchVoice.IsRequestDelete())
            {
                m_touchVoice.RequestDestroy();
                m_touchVoice = null;
            }
            m_touchVoice = soundManager.GenerateVoice(heroParam.voice_group_id, (int)VOICE_TYPE.TOUCH_REACTION);
        }
    }

    /// <summary>
    /// キャラクター立ち絵の表示/非表示を変更
    /// </summary>
    /// <param name="isVisible"></param>
    /// <param name="isTween"></param>
    public void SetVisibleCharacter(bool isVisible, bool isTween = true)
    { 
        // The tween always runs between 0 and 1, forward to show and reverse to hide; without
        // isTween the duration is 0 and the change is immediate.
        TweenAlpha alpha = GameObjectUtility.SafeGetComponent<TweenAlpha>( m_characterTexture.gameObject );
		alpha.from       = 0;
		alpha.to         = 1;
		// Set replaces any earlier finish handler, so only onFinishTweenAlphaVisible runs.
		EventDelegate.Set( alpha.onFinished, onFinishTweenAlphaVisible );

        if ( isVisible )
        {
            alpha.duration = isTween ? 0.8f : 0;
            alpha.PlayForward();
        }
        else
        {
            alpha.duration = isTween ? 0.8f : 0;
            alpha.PlayReverse();
        }
    }

	public void onFinishTweenAlphaVisible()
	{   
		TweenAlpha tweenAlpha = GameObjectUtility.SafeGetComponent<TweenAlpha>( m_characterTexture.gameObject );
		// A non-negative amountPerDelta means the tween ran forward, so the character is visible
		// and its tap action is bound again.
		if(tweenAlpha.amountPerDelta >= 0f){
			MhtbButton mhtbButton = m_characterTexture.GetComponentInChildren<MhtbButton>();
			mhtbButton.SetAction(onClickCharVoice);
		}
	}

    /// <summary>
    /// 「戻る」ボタンに変わる
    /// </summary>
    public void ChangeHomeToBack()
    {
        // Swaps the sub menu's home button for its back button and hides the effect root, then
        // recomputes the home effect.
        UIUtilities.UIUtility.SetActive( m_subMenuCommons, "BtnHome", false );
        UIUtilities.UIUtility.SetActive( m_subMenuCommons, "BtnBack", true );
        NGUITools.SetActive( m_effectSubMenuCommons, false );

        UpdateHomeBtnEffect();
    }

    /// <summary>
    /// 「HOME」ボタンに変わる
    /// </summary>
    public void ChangeBackToHome()
    {
        // Reverse of ChangeHomeToBack: home on, back off, effect root on.
        UIUtilities.UIUtility.SetActive( m_subMenuCommons, "BtnHome", true );
        UIUtilities.UIUtility.SetActive( m_subMenuCommons, "BtnBack", false );
        NGUITools.SetActive( m_effectSubMenuCommons, true );

        UpdateHomeBtnEffect();
    }

    /// <summary>
    /// HOMEボタンが表示されてるかどうか
    /// </summary>
    public bool IsHomeBtnActive()
    {
        // Reads the active state of "BtnHome" under the sub menu commons.
        return UIUtilities.UIUtility.GetActive( m_subMenuCommons, "BtnHome" );
    }

    /// <summary>
    /// サブウィンドウの「HOME」ボタンを「戻る」ボタンへ変更
    /// </summary>
    public void SubWindowChangeHomeToBack()
    {
        // Same swap as ChangeHomeToBack, applied to the sub window commons.
        UIUtilities.UIUtility.SetActive( m_subWindowCommons, "BtnSubHome", false );
        UIUtilities.UIUtility.SetActive( m_subWindowCommons, "BtnWindowBack", true );
        NGUITools.SetActive( m_effectSubMenuCommons, false );

        UpdateHomeBtnEffect();
    }

    /// <summary>
    /// サブウィンドウの「戻る」ボタンを「HOME」ボタンへ変更
    /// </summary>
    public void SubWindowChangeBackToHome()
    {
        // Restores the sub-home button on the sub window commons and hides the window back button.
        UIUtilities.UIUtility.SetActive( m_subWindowCommons, "BtnSubHome", true );
        UIUtilities.UIUtility.SetActive( m_subWindowCommons, "BtnWindowBack", false );
        NGUITools.SetActive( m_effectSubMenuCommons, true );

        UpdateHomeBtnEffect();
    }

    /// <summary>
    /// サブウィンドウの「HOME」, 「戻る」ボタン、背景フィルタの表示・非表示の制御
    /// </summary>
    /// <param name="isView"></param>
    public void ToggleSubHome( bool isView )
    {
        // The sub-home button and the disable object are always set to opposite states.
        UIUtilities.UIUtility.SetActive( m_subWindowCommons, "BtnSubHome", isView );
        // フィルタを非表示にする
        UIUtilities.UIUtility.SetActive( m_subWindowCommons, "BtnDisable", !isView );
        UpdateHomeBtnEffect();
    }

    /// <summary>
    /// HOMEボタンへのエフェクトを変更
    /// </summary>
    public void UpdateHomeBtnEffect()
    {
        // The component decides whether home is visible; the effect follows that answer.
        bool active = compornent.IsVisibleHome();
        SetHomeBtnEffect( active );
    }

    /// <summary>
    /// HOMEボタンへのエフェクトを表示/非表示
    /// </summary>
    /// <param name="visible">トグルフラグ</param>
    public void SetHomeBtnEffect( bool visible )
    {
        // Shows or hides the front effect root, then moves the "home_par_effect" object to the
        // "UIEffect" layer when visible and to "CommonWindow" otherwise.
        NGUITools.SetActive( m_frontSubMenuCommons, visible );
        GameObject uiFrontEffect = ComponentExtensions.FindDeep( m_effectSubMenuCommons.transform, "home_par_effect" );
        if( uiFrontEffect != null )
        {
            if( !visible )
            {
                uiFrontEffect.layer = LayerMask.NameToLayer( "CommonWindow" );
            }
            else
            {
                uiFrontEffect.layer = LayerMask.NameToLayer( "UIEffect" );
            }
        }
    }

    /// <summary>
    /// HOMEボタンへのパーティクルエフェクトを表示/非表示
    /// </summary>
    /// <param name="visible">トグルフラグ</param>
    public void SetHomeBtnEffectPar( bool visible )
    {
        // Same layer switch for the "home_par2" particle object, without touching the front root.
        GameObject uiFrontEffect = ComponentExtensions.FindDeep( m_effectSubMenuCommons.transform, "home_par2" );
        if( uiFrontEffect != null )
        {
            if( !visible)
            {
                uiFrontEffect.layer = LayerMask.NameToLayer( "CommonWindow" );
            }
            else
            {
                uiFrontEffect.layer = LayerMask.NameToLayer( "UIEffect" );
            }
        }
    }

    /// <summary>
    /// HOMEボタンへのエフェクトを表示/非表示
    /// </summary>
    /// <param name="visible">トグルフラグ</param>
    public void SetHomeBtnEffectCommons( bool visible )
    {
        // Shows or hides the effect root only.
        NGUITools.SetActive( m_effectSubMenuCommons, visible );
    }

    /// <summary>
    /// ユーザー情報を更新
    /// </summary>
    public void UpdateUserParam( UserMagicStoneParam userMagicStone )
    {
        // Convenience overload that updates only the magic stone data.
        UpdateUserParam( null, userMagicStone, null );
    }

    /// <summary>
    /// ユーザー情報を更新
    /// </summary>
    public void UpdateUserParam( UserParam userParam = null, UserMagicStoneParam userMagicStone = null, CentralAiMatchingParam centralAiMatchingParam = null )
    {
        // ユーザー情報設定
        GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
        // Null arguments leave the stored user, magic stone and matching data untouched.
        if( userParam != null )
        {
            userData.user = userParam;
        }
        if( userMagicStone != null )
        {
            userData.magicStone = userMagicStone;
        }
        if( centralAiMatchingParam != null )
        {
            userData.centralAiMatchingParam = centralAiMatchingParam;
        }

        // ユーザー情報表示更新
        compornent.UpdateUserDataLabels();

        //チュートリアル
        if( userParam != null )
        {
            // A pending tutorial chapter queues the tutorial window and keeps the init threshold
            // in place; any other case removes the threshold.
            if( userParam.tutorial_chapter == (int)TutorialDefine.TUTORIAL_CHAPTER.BEGIN_BATTLE //本チュートリアルの開始時はストーリー読了後にこちらのウインドウにてチュートリアルを開始する。
            || userParam.tutorial_chapter == (int)TutorialDefine.TUTORIAL_CHAPTER.BEGIN_GACHA
            || userParam.tutorial_chapter == (int)TutorialDefine.TUTORIAL_CHAPTER.PARTY_MEMBER )
            {
                AddTask( typeof( TutorialWindow ) );
            }
            else
            {
                DestroyInitThreshold();
            }
        }
        else
        {
            DestroyInitThreshold();
        }
    }

	/// <summary>
	/// 会話を再生する。
	/// </summary>
    private void PlayStory()
    {
        // Passes the story list parsed from the last top/init response.
        FirstStoryWindow.Show( m_userHeroStoryParamList );
    }

    /// <summary>
    /// 左ボタンが押された時
    /// </summary>
    public void OnClickLeftBannerBtn()
    {
        // Banner paging is ignored until the component exists.
        if( null != compornent )
        {
            compornent.SetBeforeBanner();
        }
    }

    /// <summary>
    /// 右ボタンが押された時
    /// </summary>
    public void OnClickRightBannerBtn()
    {
        if( null != compornent )
        {
            compornent.SetNextBanner();
        }
    }

    /// <summary>
    /// ウィンドウ表示の予約追加
    /// </summary>
    /// <param name="type"></param>
    /// <param name="handle"></param>
    /// <param name="args"></param>
    public void AddTask( System.Type type, int handle = 0, System.Object args = null )
    {
        // Queues a window for later display; it does not show it.
        m_windowTask.AddWindow( type, handle, args );
    }

    /// <summary>
    /// フレーム拡張クリックした場合
    /// </summary>
    private void _OnClickFrameIncrease()
    {
        GUIManager          guiManager      = GameManager.GetInstance().GetGUIManager();
        GameDataManager     gameDataManager = GameManager.GetInstance().GetGameDataManager();
        GameUserData        userData        = gameDataManager.GetUserData();
        ParameterManager    paramMgr        = GameManager.GetInstance().GetParamManager();
        // needValue is the stone cost shown in the dialog and matches the check in
        // _PossessionWindowAction; extendValue is the number of frames added.
        int                 needValue       = 2;
        int                 extendValue     = 5;

        string headerText       = paramMgr.GetMessage( "IDC_TEXT_0000269" );
        // Message arguments in order: header, cost, increase, current limit, new limit and stones
        // held. With a limit of 100 the limits read "100" and "105".
        object[] args           = { headerText, needValue, extendValue, NumberUtility.AddComma( userData.user.max_item_num ), NumberUtility.AddComma( userData.user.max_item_num + extendValue ), NumberUtility.AddComma( userData.totalMagicStone ) };
        guiManager.GenerateCommonPossessionFrameWindow( "IDC_TEXT_0001842", _PossessionWindowAction, true, args );
    }

    /// <summary>
    /// フレーム拡張ダイアログ選択時の処理
    /// </summary>
    /// <param name="ret"></param>
    private void _PossessionWindowAction( int ret )
    {
        GameDataManager     gameDataManager = GameManager.GetInstance().GetGameDataManager();
        GameUserData        userData        = gameDataManager.GetUserData();
        switch( ret )
        {
            // No button: nothing happens.
            case CommonPossessionFrame.BUTTON_NONE:
            break;
            case CommonPossessionFrame.BUTTON_KAKUCHOU:
                // Expansion is requested only with at least 2 stones, the needValue shown in the
                // dialog; with fewer, an error offers to buy stones.
                if( userData.totalMagicStone >= 2 )
                {
                    _RequestEnhance();
                }
                else
                {
                    _ShowFrameUpgradeError();
                }
            break;
            // The other buttons open belongings, alchemy or the stone purchase window.
            case CommonPossessionFrame.BUTTON_HAKO:
                OnClickBelongingsBtn();
            break;
            case CommonPossessionFrame.BUTTON_HATENOSUTONE:
                OnClickAlchemyBtn();
            break;
            case CommonPossessionFrame.BUTTON_SUTONE:
                GemPurchaseMenuComponent.ShowSubMenuWindow();
            break;
        }
    }

    /// <summary>
    /// フレーム拡張リクエスト
    /// </summary>
    private void _RequestEnhance()
    {
        GameNetwork     network     = GameManager.GetInstance().GetNetwork();
        GameSystemData  systemData  = GameManager.GetInstance().GetGameDataManager().GetSystemData();
        WWWForm         form        = new WWWForm();

        form.AddField( "session_id", systemData.GetSessionId() );
        form.AddField( "master_version", systemData.GetMasterVersion() );
        // The response goes to _FrameExtendCallback, which reloads the user data from it.
        network.RequestConnection( "api/user_belongings/frame_extend", form, _FrameExtendCallback );
    }

    /// <summary>
    /// フレーム拡張リクエスト終了
    /// </summary>
    /// <param name="json"></param>
    private void _FrameExtendCallback( string json )
    {
        GUIManager  guiManager  = GameManager.GetInstance().GetGUIManager();

        // The user data is refreshed from the response before the success sound and alert.
        Reload( json );

        // SE再生
        SoundManager.GetInstance().GenerateSE( SeDefine.Constants.SE_ID_REPAIR_SMALL );

        // 完了アラート
        guiManager.GenerateAlertWindow( "IDC_TEXT_0001846", "IDC_TEXT_0000004" );
    }

    /// <summary>
    /// フレーム拡張チェックにて、足りない場合に通知する
    /// </summary>
    private void _ShowFrameUpgradeError( )
    {
        GUIManager  guiManager  = GameManager.GetInstance().GetGUIManager();
        // The confirm result goes to _ToBuyGem, which opens the purchase window only on a positive
        // answer.
        guiManager.GenerateConfirmWindow( "IDC_TEXT_0001763", _ToBuyGem, "IDC_TEXT_0001851", "IDC_TEXT_0000850", false );
    }

    /// <summary>
    /// フレーム拡張チェックにて、足りない場合の通知の選択
    /// </summary>
    /// <param name="isPositive"></param>
    void _ToBuyGem( bool isPositive )
    {
        // A negative answer closes the prompt without further action.
        if( isPositive )
        {
            OnClickGemPurchaseBtn();
        }
    }

    /// <summary>
    /// レスポンスによるデータのリロード
    /// </summary>
    /// <param name="json"></param>
    public void Reload( string json )
    {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        GameUserData                userData    = GameManager.GetInstance().GetGameDataManager().GetUserData();
        // Unlike _LoadByJSON, this writes straight into the shared user data and leaves the
        // scene's own param fields as they were.
        Dictionary< string, object> dict        = ( Dictionary< string, object > )MiniJSON.Json.Deserialize( json );

        // ユーザ情報
        if( dict.ContainsKey( "user" ) )
        {
            var userDictionary = dict[ "user" ] as System.Collections.IDictionary;
            userData.user = paramManager.LoadParamByJSON< UserParam >( userDictionary );
        }
        // ユーザ魔法石情報
        if( dict.ContainsKey( "user_magic_stone" ) )
        {
            var userMagicStoneDictionary = dict[ "user_magic_stone" ] as System.Collections.IDictionary;
            userData.magicStone = paramManager.LoadParamByJSON< UserMagicStoneParam >( userMagicStoneDictionary );
        }

        // Also runs the tutorial check in UpdateUserParam, since the user param passed here is not
        // null.
        UpdateUserParam( userData.user, userData.magicStone );
    }

    /// <summary>
    /// サブメニュー共通部分表示切り替え
    /// </summary>
    /// <param name="isActive"></param>
    void _SetSubMenuCommonActive( bool isActive )
    {
        // The front effect root follows the sub menu commons only when no "BtnBack" object exists
        // under them.
        NGUITools.SetActive( m_subMenuCommons, isActive );
        GameObject obj = ComponentExtensions.FindDeep( m_subMenuCommons.transform, "BtnBack" );
        if( obj == null )
        {
            NGUITools.SetActive( m_frontSubMenuCommons, isActive );
        }
    }

    /// <summary>
    /// メインメニューアイコンが表示中か
    /// </summary>
    public bool IsActiveMainIconList()
    {
        // Reads activeSelf, so a parent being hidden does not change the answer.
        return m_mainIconList.gameObject.activeSelf;
    }

    /// <summary>
    /// メインメニューアイコン表示切り替え
    /// </summary>
    public void SetActiveMainIconList( bool isActive )
    {
        NGUITools.SetActive( m_mainIconList, isActive );
    }

    /// <summary>
    /// ランキング戦アイコン鍵表示切り替え
    /// </summary>
    /// <param name="active"></param>
    public void SetActiveMultiBattleLock( bool active )
    {
        // Does nothing when the icon list has no IconTraceCompornent.
        IconTraceCompornent comp = m_mainIconList.GetComponent<IconTraceCompornent>();
        if( comp != null )
        {
            comp.SetActiveMultiBattleLock( active );
        }
    }

    /// <summary>
    /// 背景のフィルタの表示/非表示
    /// </summary>
    /// <param name="isVisible"></param>
    public void SetVisibleBackgroundFilter(bool isVisible)
    {
        // The filter is looked up as a direct child named "BackFilter" of the background object.
        Transform backTexture = m_backGround.transform.Find("BackFilter");
        backTexture.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// メインメニューのBGM再生
    /// </summary>
    /// <param name="assetFileName"></param>
    public void PlayMainMenuBGM( string assetFileName = "bgm_m01.wav" )
    {
        if( m_btmCtrl != null )
        {
            // A request for the track already playing returns early, so the music does not
            // restart.
            if( m_btmCtrl.GetInitParam().assetFileName == assetFileName )
            {
                // 同曲のためBGM開始しない
                return;
            }
        }

        PlayBGM( assetFileName );
    }

    /// <summary>
    /// BGM再生
    /// </summary>
    /// <param name="assetFileName"></param>
    public void PlayBGM( string assetFileName )
    {
        if( m_btmCtrl != null )
        {
            // 以前のBGMは削除
            m_btmCtrl.RequestDestroy();
            m_btmCtrl = null;
        }

        SoundManager soundMgr = GameManager.GetInstance().GetSoundManager();
        m_btmCtrl = soundMgr.GenerateBGM( assetFileName );
    }

    /// <summary>
    /// サブウィンドウ数
    /// </summary>
    int _CountSubWindow()
    {
        // Counts the SubMenuWindow components that GetComponentsInChildren finds under the window
        // area.
        var windowList = m_subWindows.GetComponentsInChildren<SubMenuWindow>();
        return windowList.Length;
    }

    /// <summary>
    /// ダイアログ表示中か
    /// </summary>
    bool _IsDialog()
    {
        GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
        // Asks the GUI manager whether a dialog is open; used with _CountSubWindow to decide when
        // queued windows may be shown.
        return guiManager.IsDialog();
    }

    /// <summary>
    /// サブウィンドウ共通の表示非表示
    /// </summary>
    /// <param name="isVisible"></param>
    public void SetVisibleSubWindowCommons( bool isVisible )
    {
        // Toggles the effect root and the sub window commons together, then recomputes the home
        // effect.
        NGUITools.SetActive( m_effectSubMenuCommons, isVisible );
        m_subWindowCommons.gameObject.SetActive( isVisible );
        UpdateHomeBtnEffect();
    }

    /// <summary>
    /// Set in Initialize and cleared by DestroyInitThreshold.
    /// </summary>
    ThresholdComponent                          m_initThreshold;
    /// <summary>
    /// 初回読み込みのブロック破棄
    /// </summary>
    public void DestroyInitThreshold()
    {
        // Safe to call more than once: the reference is cleared after the first destroy.
        if( m_initThreshold != null )
        {
            m_initThreshold.Destroy();
            m_initThreshold = null;
        }
    }
}
