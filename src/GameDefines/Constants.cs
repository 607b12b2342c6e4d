using UnityEngine;

namespace GameDefines
{
    static class Constants
    {
        // アプリケーションのバージョン
        public const string APP_VERSION = "1.1.7";
        // タイトルに表示させるための変数
        public const string CLIENT_VERSION = "Ver " + APP_VERSION;

        // iOSのiTunesのアプリID定義
        private const string ITUNES_APP_ID = "YOUR_ITUNES_APP_ID"; // 本番
        private const string TEST_ITUNES_APP_ID = "YOUR_TEST_ITUNES_APP_ID"; // テスト用

		// Android
        private const string ANDROID_PACKAGE_NAME = "com.example.game"; // 本番
        private const string TEST_ANDROID_PACKAGE_NAME = "com.example.game.test"; // テスト用

		#if TestServer_RevaQA
        public const string ANDROID_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		#elif TestServer_MercuryQA
        public const string ANDROID_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		#elif TestServer_VenusQA
        public const string ANDROID_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		#else
        public const string ANDROID_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
		#endif

        // 関連ファイルパス定数
        // アプリケーションフレームレート
        public const int APP_FRAME_RATE = 30;
        // ダウンロード時のフレームレート
        public const int DOWNLOAD_FRAME_RATE = 30;

        // 広告MOVIE定数
        // 15秒動画視聴
        public const float AD_MOVIE_DURATION = 15f;
        
        // ファイル操作
        // アセットバンドルの拡張子
        public const string ASSETBUNDLE_EXTENSION = AssetBundleUtility.ASSETBUNDLE_EXTENSION;

        // フィールドボス、マルチバトル解放のために特別に解放を行う、1000の位のダンジョンID
        public const int MULTI_BATTLE_UNLOCK_DUNGEON_ID = 200500;
        // フィールドボス、マルチバトル解放のために特別にエフェクトを行う、1000の位のダンジョンID
        public const int MULTI_BATTLE_UNLOCK_PREV_DUNGEON_ID = 200450;
        // 全自動バトル解放のために特別に解放を行う、1000の位のダンジョンID
        public const int AUTO_BATTLE_UNLOCK_DUNGEON_ID = 200300;
        // 全自動バトル解放のために特別にエフェクトを行う、1000の位のダンジョンID
        public const int AUTO_BATTLE_UNLOCK_PREV_DUNGEON_ID = 200250;
        // サプライズ宝箱コンテンツ解放のために特別に解放を行う、1000の位のダンジョンID
        public const int SURPRISE_ROULETTE_UNLOCK_DUNGEON_ID = 200300;

        // ファイル拡張子
        // パラメータ置き場ファイル拡張子
        public const string PARAM_FILE_EXTENSION = ".assets";
        // アクションファイル拡張子
        public const string ACTION_FILE_EXTENSION = ".ae";

        // ファイルアクセス
        // アクションエディターファイルの各種パス
        public const string ACTION_FILE_VERSION = "version";
        public const string ACTION_FILE_EVENT_LIST = "eventList";
        public const string ACTION_FILE_ACTION_ID = "actionId";
        public const string ACTION_FILE_BEGIN = "begin";
        public const string ACTION_FILE_END = "end";
        public const string ACTION_FILE_SFX_ID = "sfxId";
        public const string ACTION_FILE_POS_X = "pos_x";
        public const string ACTION_FILE_POS_Y = "pos_y";
        public const string ACTION_FILE_POS_Z = "pos_z";
        public const string ACTION_FILE_ROT_X = "rot_x";
        public const string ACTION_FILE_ROT_Y = "rot_y";
        public const string ACTION_FILE_ROT_Z = "rot_z";
        public const string ACTION_FILE_TARGET_NAME = "targetName";
        public const string ACTION_FILE_SE_ID = "seId";
        public const string ACTION_FILE_FACIAL_TYPE = "facialType";
        public const string ACTION_FILE_SPEED = "speed";

        // 言語系定数
        // 日本語
        public const string LANGUAGE_JAPANESE = "日本語";
        // 英語
        public const string LANGUAGE_ENGLISH = "English";
        // 中国語
        public const string LANGUAGE_CHINESE = "中文简体字";

        // 勝利条件定数
        // 中盤ターン経過
        public const int VICTORY_POINT_MINUS_1 = 1;
        // 終盤ターン経過
        public const int VICTORY_POINT_PLUS_1 = 1;
        // 終盤ターン経過
        public const int VICTORY_POINT_PLUS_2 = 2;

        // 発動数値定数
        // 発動数値減算
        public const int MOVE_DECREMENT_VALUE = -1;
        // 発動数値基本
        public const int MOVE_DEFAULT_VALUE = 0;
        // 発動数値小
        public const int MOVE_VALUE_ONE = 1;
        // 発動数値中
        public const int MOVE_VALUE_MEDIUM = 2;
        // 発動数値大
        public const int MOVE_VALUE_LARGE = 5;

        // タイマー定数
        // ゲーム開始セリフ表示時間
        public const float GAME_START_TIME = 1.5f;

        // タイマー定数
        // ミッションゲWindowで何秒間表示するか
        public const float BATTLE_MESSAGE_TIME = 2.0f;

        // サプライズエフェクトが終わるまでの時間
        public const float SURPRISE_EFFECT_END_TIME = 1.0f;

        //////////////////////////////////////////////

        // 持てる基本上限数
        public const int MAX_ITEM_COUNT = 100;

        // 錬金レシピ高価値
        public const int ALCHEMY_RECIPE_HIGH = 70;

        public const float CONDITION_VISIBLE_NEXT_TIME = 0.4f;
        //////////////////////////////////////////////

        // ModelTextureFilePath
        // 壁
        public const string WALL_PARTS_SIDE_PATH = "MapParts/map000101";
        public const string WALL_PARTS_CORNER_PATH = "MapParts/map000100";
        public const string WALL_PARTS_ALL_PATH = "MapParts/map000110";
        public const string WALL_PARTS_PILLAR = "MapParts/Pillar";

        // 床
        public const string MAP_PARTS_PATH = "MapParts/MapPanel";
        public const string MAP_PARTS_TEXTURE_PATH = "MapParts/Texture";

        // パーツのディレクトリパス
        // 装備
        public const string BODY_ARMOR_PATH = "ChrModel/Body/";
        public const string BODY_TEXTURE_PATH = "ChrModel/Body/Textures/";
        public const string HEAD_ARMOR_PATH = "ChrModel/Head/";
        public const string HEAD_TEXTURE_PATH = "ChrModel/Head/Texture/";

        // キャラモデル
        public const string FACE_MODEL_PATH = "ChrModel/Face/";
        public const string HAIR_MODEL_PATH = "ChrModel/Hair/";

        // 敵キャラモデル
        public const string ENEMY_MODEL_PATH = "ChrModel/Enemy/";
        public const string ENEMY_TEXTURE_PATH = "ChrModel/Enemy/Textures/";

        // MapObject
        public const string OBJECT_MODEL_PATH = "Object/Model/";
        public const string OBJECT_TEXTURE_PATH = "Object/Model/Textures/";
        public const string OBJECT_ANIMATOR_PATH = "Object/Animator/";

        //エフェクト
        public const string SFX_PATH = "Sfx/";

        // 武器
        public const string WEAPON_MODEL_PATH = "ChrModel/Weapon/";
        public const string WEAPON_TEXTURE_PATH = "ChrModel/Weapon/Textures/";

        // 装備アニメーターのパス
        public const string CHR_ANIMATOR_PATH = "ChrModel/Animator/";
        // 装備アニメーションクリップのパス
        public const string CHR_ANIMCLIP_PATH = "ChrModel/AnimClip/";

        // 注視ガイド表示用パネルのパス
        public const string MAP_PANEL_TEXTURE_PATH = "MapParts/Panel/";


        // 光の壁
        public const string LIGHT_WALL_PATH = "MapParts/Wall_of_light";

        // 戦術カットイン
        public const string TACTICAL_CUT_IN_PATH = "Tactical/TacticalCutIn";

        // 体力
        // HP
        public const string HP_HEART_HUD_PATH = "HpHud/HpSpHud";
        public const string HP_HUD_PATH = "HpHud/HpHud";
        public const string HP_FRAME_PATH = "HpHud/HpFrame";
        public const string HP_BAR_PATH = "HpHud/HpFrame/HpBar";
        public const string DAMAGE_HUD_PATH = "DamageHud/DamageHud";
        public const string HP_TEXTURE_PATH_ROOT = "HpHud/Texture/";
        public const string HP_TEXTURE_PATH_PERFECT = "hp5";
        public const string HP_TEXTURE_PATH_GOOD = "hp4";
        public const string HP_TEXTURE_PATH_NORMAL = "hp3";
        public const string HP_TEXTURE_PATH_BAD = "hp2";
        public const string HP_TEXTURE_PATH_VERY_BAD = "hp1";

        // 状態異常
        public const string CONDITION_TEXTURE_PATH_ROOT = "Condition/Texture/";
        public const string CONDITION_PATH_ROOT = "Condition/ConditionHud";
        
        // チームシンボル
        // 汎用的なシンボルディレクトリパス
        public const string TEAM_SYMBOL_ROOT_PATH = "TeamSymbol/"; 

        // チームシンボルテクスチャデータパス
        public const string TEAM_SYMBOL_FILE_PATH = "TeamSymbol";

		// チームシンボルテクスチャファイル名
		public const string TEAM_SYMBOL_PURPLE_TEAM				= "cursor_pur";
		public const string TEAM_SYMBOL_GREEN_TEAM				= "cursor_gre";
		public const string TEAM_SYMBOL_YELLOW_TEAM				= "cursor_yel";
		public const string TEAM_SYMBOL_RED_TEAM					= "cursor_red";
		public const string TEAM_SYMBOL_PLAYER					= "cursor_sky";
		public const string TEAM_SYMBOL_ENEMY						= "cursor_ora";

		public const string FACE_ICON_PATH						= "FaceIcon/";

		public const string CONDITION_ICON_ROOT_PATH      = "ConditionIcon";

		public const string TARGET_SYMBOL_PATH = "TargetSymbol/TargetSymbol";

        // 背景
        public const string BACK_GROUND_PATH = "BackGround/";

        // 方向矢印
        public const string DIRECTION_SYMBOL_PATH = "DirectionHud";

        // 会社ロゴ
        public const string COMPANY_LOGO_PATH = "Scene/Logo/company_logo";
        
        // チームロゴ
        public const string TEAM_LOGO_PATH = "Scene/Logo/team_logo";
        
        // ロゴシーン
        public const string LOGO_SCENE_PATH = "Scene/Logo/LogoScene";

        // 錬成シーン
        public const string ALCHEMY_SCENE_PATH    = "Scene/Alchemy/AlchemyScene";

        // 影
        public const string SHADOW_FILE_PATH = "Shadow/Shadow";

        // ガチャシーン
        public const string GACHA_SCENE_LIST_PATH      = "Scene/Gacha/GachaListScene";
        public const string GACHA_SCENE_DETAIL_PATH    = "Scene/Gacha/GachaDetailScene";
        public const string GACHA_SCENE_RESULT_PATH    = "Scene/Gacha/GachaResultScene";
        public const string GACHA_SCENE_PLAY_PATH      = "Scene/Gacha/GachaPlayScene";


        public const string SPRITESTUDIO_BUGU_GACHA_PATH = "Scene/Gacha/SpriteStudio/BuguGacha";
        public const string SPRITESTUDIO_CHAR_GACHA_PATH = "Scene/Gacha/SpriteStudio/CharGacha";

        // パーティシーン
        public const string PARTY_SCENE_PATH      = "Scene/Party/PartyScene";

        // 戦歴シーン
        public const string BATTLE_RECORD_SCENE_PATH      = "Scene/BattleRecord/BattleRecordScene";

        // バトルシーン
        public const string BATTLE_SCENE_PATH     = "Scene/Battle/BattleScene";
        
        // 所持品シーン
        public const string BELONGINGS_SCENE_PATH = "Scene/Belongings/BelongingsScene";

        // スタンプシーン
        public const string STAMP_SCENE_PATH = "Scene/Stamp/StampWindow";

        // ミッションシーン
        public const string MISSION_SCENE_PATH = "Scene/Mission/MissionWindow";

        // リポートメールシーン
        public const string POST_SCENE_PATH = "Scene/Post/PostScene";
        public const string POST_LIST_ITEM_PATH = "Scene/Post/PostListItem";
        public const string POST_RECEIVE_WINDOW_PATH = "Scene/Post/PostReceiveWindow";
        public const string POST_DETAIL_WINDOW_PATH = "Scene/Post/PostDetailWindow";

        // オーブ購入系
        public const string GEM_SCENE_PATH = "Scene/GemPurchase/GemPurchaseScene";
        public const string GEM_LIST_ITEM_PATH = "Scene/GemPurchase/GemPurchaseListItem";
        public const string GEM_CONFIRM_WINDOW_PATH = "Scene/GemPurchase/PurchaseConfirmWindow";
        public const string GEM_COMPLETE_WINDOW_PATH = "Scene/GemPurchase/PurchaseCompleteWindow";
        public const string GEM_TEXTURE_PATH = "Scene/GemPurchase/Texture";

        // ショップシーン
        public const string SHOP_SCENE_PATH = "Scene/Shop/ShopScene";
        public const string SHOP_LIST_ITEM_PATH = "Scene/Shop/ShopListItem";
        public const string SHOP_OTHER_DETAIL_SCENE_PATH = "Scene/Shop/ShopOtherDetailScene";
        public const string SHOP_ITEM_TEXTURE_PATH = "Scene/Shop/Texture/Icon";


        // 儀式シーン
        public const string BRING_SCENE_PATH = "Scene/Bring/BringScene";

        // ダンジョンセレクトシーン
        public const string DUNGEON_SELECT_SCENE_PATH = "Scene/DungeonSelect/DungeonSelectScene";

        // アイコン画像のパス
        public const string HERO_ICON_PATH_FORMAT = "Character/ChrIC{0}";
        public const string WEAPON_ICON_PATH_FORMAT = "Icons/Weapon/ic{0}";
        public const string ARMOR_ICON_PATH_FORMAT  = "Icons/Armor/ic{0}";
        public const string ITEM_ICON_PATH_FORMAT   = "Icons/Item/ic{0}";
        public const string SHOP_ICON_PATH_FORMAT   = "Icons/Shop/ic{0}";
        public const string PATH_FORMAT_SKILL_ICON = "SkillIcon/sk{0}";
        public const string PATH_FORMAT_PASSIVE_SKILL_ICON = "Icons/PassiveSkill/ic{0}";

        public const string PATH_HERO_STAND_TEX = "Character/img";
        public const string PATH_HERO_STAND_ICON_TEX = "Character/chr_thum_{0}";
        public const string PATH_HERO_WALLPAPER_TEX = "Background/chr_bg_{0}";
        public const string PATH_HERO_WALLPAPER_ICON_TEX = "Background/chr_bg_thum_{0}";

        public const string GEM_ICON_PATH = "Icons/Currency/Gem";
        public const string GACHA_TICKET_ICON_PATH = "Icons/Currency/GachaTicket";
        public const string GOLD_ICON_PATH = "Icons/Currency/Gold";
        public const string TYPE_WEAPON_ICON_PATH = "Icons/Type/weapon";
        public const string TYPE_ARMOR_ICON_PATH = "Icons/Type/armor";
        public const string TYPE_ITEM_ICON_PATH = "Icons/Type/item";
        public const string LOCK_ICON_PATH = "Icons/lock";

        // アトラスファイルのパス
        public const string ATLAS_ROOT_PATH = "Atlas/";
        public const string ATLAS_ANDROID_FILE = "_android";
        public const string ATLAS_IOS_FILE = "_ios";

		// Movie シーンパス
		public const string OPENING_MOVIE_SCENE = "Scene/Opening/MoviePrefab";
		public const string FS_MOVIE_SCENE = "Scene/Logo/FSMoviePrefab";
		public const string TEAM_MOVIE_SCENE = "Scene/Logo/TeamMoviePrefab";
		
		// オープニング再生
        public static readonly string OPENING_MOVIE_FILE = "opening.mp4";

		// ロゴ：FSロゴ再生
		public static readonly string FS_LOGO_MOVIE_PATH = "Movie/fslogo.mp4";

		// ロゴ：チームロゴ再生
		public static readonly string GAME_TEAM_LOGO_MOVIE_PATH = "Movie/logo_anime.mp4";

        // プロデューサーメッセージシーン
        public const string PRODUCER_MESSAGE_SCENE = "Scene/ProducerMessage/ProducerMessageScene";

        public const string PROMOTION_VIDEO_PATH = "PromotionVideo";
        public const string PROMOTION_VIDEO_VIEW_PATH = "PV";

        public const string TITLE_PATH = "Title/Title";
        public const string TITLE_COLLISION_PANEL_PATH = "CollisionPanel";

        //引き継ぎメニュー
        public const string DATA_MIGRATION_MENU_PATH = "Title/DataMigrationMenu";
        public const string DATA_MIGRATION_RETURN_BUTTON_PATH = "Anchor/ReturnButton";

		//利用規約、プライバシーポリシー
		public const string AGREEMENT_MENU_PATH = "Title/AgreementMenu";
		public const string AGREEMENT_MENU_AGREE_BUTTON_PATH = "Anchor/AgreeButton";
		public const string AGREEMENT_MENU_AGREEMENT_BUTTON_PATH = "Anchor/AgreementButton";
		public const string AGREEMENT_MENU_PRIVACY_POLICY_BUTTON_PATH = "Anchor/PrivacyPolicyButton";
		public const string AGREEMENT_MENU_CLOSE_BUTTON_PATH = "Anchor/CloseButton";

        // サインインシーン
        public const string SIGN_IN_PATH = "Scene/SignIn/SignIn";
        public const string SIGN_IN_SIGN_UP_BUTTON_PATH = "SignUpButton";
        public const string SIGN_IN_LOGIN_BUTTON_PATH = "LoginButton";

        public const string LOGIN_FAIL_WINDOW_PATH = "Scene/SignIn/LoginFailWindow";
        public const string LOGIN_FAIL_WINDOW_OK_BUTTON_PATH = "Anchor/OKButton";
        public const string LOGIN_FAIL_WINDOW_CLOSE_BUTTON_PATH = "Anchor/CloseButton";

        // サインアップシーン
        public const string SIGN_UP_PATH = "Scene/SignUp/SignUp";
        public const string SIGN_UP_SIGN_UP_BUTTON_PATH = "SignUpButton";
        public const string SIGN_UP_LOGIN_ID_PATH = "LoginIdPanel/LoginId";
        public const string SIGN_UP_PASSWARD_PATH = "PasswordPanel/Password";
        public const string SIGN_UP_USER_NAME_PATH = "UserNamePanel/UserName";

        public const string SIGN_UP_FAIL_WINDOW_PATH = "Scene/SignUp/SignUpFailWindow";
        public const string SIGN_UP_FAIL_WINDOW_OK_BUTTON_PATH = "Anchor/OKButton";
        public const string SIGN_UP_FAIL_WINDOW_CLOSE_BUTTON_PATH = "Anchor/CloseButton";

        // アンケートシーン
        public const string ENQUETE_SCROLL_VIEW_PATH = "ScrollView/Table";
        public const string ENQUETE_SECTION_OBJ_PATH = "Scene/Enquete/SectionObj";
        public const string ENQUETE_TOGGLE_PATH = "Scene/Enquete/Toggle";
        public const string ENQUETE_RADIO_PATH = "Scene/Enquete/RadioButton";
        public const string ENQUETE_TOGGLE_TEXT_PATH = "Text";
        public const string ENQUETE_PULL_DOWN_PATH = "Scene/Enquete/PullDown";
        public const string ENQUETE_ANSWER_BUTTON_PATH = "AnswerButton";

		// 言語切替オプション
        public const string FIRST_OPTION_PATH = "Scene/Title/FirstLanguageOption";
        public const string LANGUAGE_OPTION_PATH = "Scene/LanguageOption/LanguageOption";
        public const string LANGUAGE_OPTION_PULLDOWN_PATH = "PullDown";
        public const string LANGUAGE_OPTION_ENTER_BUTTON_PATH = "EnterButton";

        // メインメニューシーン
        public const string MAIN_MENU_PATH = "Scene/MainMenu/MainMenuScene";
        public const string MAIN_MENU_HOME_BUTTON_PATH = "Items_Button/HomeButton";
        public const string MAIN_MENU_ONLINE_BUTTON_PATH = "Items_Button/OnlineButton";
        public const string MAIN_MENU_CHARACTER_SELECT_BUTTON_PATH = "Items_Button/CharacterSelectButton";
        public const string MAIN_MENU_ITEM_BUTTON_PATH = "Items_Button/ItemButton";
        public const string MAIN_MENU_ALCHEMY_BUTTON_PATH = "Items_Button/AlchemyButton";
        public const string MAIN_MENU_OFFLINE_BUTTON_PATH = "Items_Button/OfflineButton";
        public const string MAIN_MENU_SHOP_BUTTON_PATH = "Items_Button/ShopButton";
        public const string MAIN_MENU_GHOST_BUTTON_PATH = "Items_Button/GhostButton";
        public const string MAIN_MENU_GOTCHA_BUTTON_PATH = "Items_Button/GotchaButton";
        public const string MAIN_MENU_NEWS_BUTTON_PATH = "Items_Button/NewsButton";
        public const string MAIN_MENU_ACCEPT_BUTTON_PATH = "Items_Button/AcceptButton";
        public const string MAIN_MENU_GEM_SHOP_BUTTON_PATH = "Items_Button/GemShopButton";
        public const string MAIN_MENU_OPTION_BUTTON_PATH = "Items_Button/OptionButton";


        // カットイン
        public const string CUT_IN_SKILL_NAME_PATH                = "Cutin/SkillName";
        public const string CUT_IN_SKILL_NAME_LABEL_PATH          = "cut_in_skill_name";

        // アイテムルーレット
        public const string ITEM_ROULLETE_PATH = "Object/Roulette/ItemRoulette";
        public const string ITEM_ROULLETE_ITEM_PATH = "Object/Roulette/ItemRouletteItem";

        public const string ITEM_ROULLETE_ICON_EQUIP_PATH = "Object/Roulette/buki_bougu_icon";
        public const string ITEM_ROULLETE_ICON_ELEMENT_PATH = "Object/Roulette/shizai";
        public const string ITEM_ROULLETE_ICON_ITEM_PATH = "Object/Roulette/shouhi";
        public const string ITEM_ROULLETE_ICON_SP_PATH = "Object/Roulette/tokusyu_icon";

        // ルーレットが止まるまでの時間
        public const float ITEM_ROULLETE_STOP_TIME = 3.0f;

        // ルーレットが止まった後に削除するまでの時間
        public const float ITEM_ROULLETE_STOP_DELETE_TIME = 1.5f;


        //////////////////////////////////////////////

        // カメラ関連
        // カメラの速さ
        public const float CAMERA_SPEED = 1000f;
        // カメラを内積0で終了する速さ
        public const float CAMERA_AUTO_COMPLETE_SPEED = 10f;
        // カメラをフォーカスする速さ
        public const float CAMERA_FOCUS_SPEED = 7f;

        // カメラの位置
        // 座標(x)
        public const float CAMERA_X_VEC_PLAYER_1 = 3f;
        public const float CAMERA_X_VEC_PLAYER_2 = 1.3f;
        public const float CAMERA_X_VEC_PLAYER_3 = 3f;
        public const float CAMERA_X_VEC_PLAYER_4 = 4.7f;

        // 座標(y)
        public const float CAMERA_Y_VEC_PLAYER_1 = 7.5f;
        public const float CAMERA_Y_VEC_PLAYER_2 = 7.5f;
        public const float CAMERA_Y_VEC_PLAYER_3 = 7.5f;
        public const float CAMERA_Y_VEC_PLAYER_4 = 7.5f;

        // 座標(z)
        public const float CAMERA_Z_VEC_PLAYER_1 = 1.3f;      
        public const float CAMERA_Z_VEC_PLAYER_2 = 3f;
        public const float CAMERA_Z_VEC_PLAYER_3 = 4.7f;
        public const float CAMERA_Z_VEC_PLAYER_4 = 3f;

        // カメラの頂点角度
        public const float CAMERA_X_ROT = 80f;
        public const float CAMERA_Y_ROT = 0f;
        public const float CAMERA_Z_ROT = 0f;

        // 1/4カメラの頂点角度
        public const float CAMERA_QUARTER_X_ROT = 40f;
        public const float CAMERA_QUARTER_Y_ROT = 45f;
        public const float CAMERA_QUARTER_Z_ROT = 0f;

        // 1/4カメラの位置
        public const float CAMERA_QUARTER_X_VEC = 0f;
        public const float CAMERA_QUARTER_Y_VEC = 4f;
        public const float CAMERA_QUARTER_Z_VEC = 0f;

        // 勝利カメラの頂点角度
        public const float CAMERA_X_ROT_PLAYER_1 = 80f;
        public const float CAMERA_Y_ROT_PLAYER_1 = 0f;
        public const float CAMERA_Z_ROT_PLAYER_1 = 0f;
        
        // オブジェが死ぬまでの時間
        public const float DEAD_DELETE_TIME = 1.5f;

        // ボスが死んだ時
        public const float DEAD_BOSS_DELETE_TIME = 2.5f;

        // アニメーションを遅らせる時間
        public const float DEAD_ANIM_DELAY_TIME = 0.5f;

        // 驚かすエフェクトを出すまでの時間
        public const float SURPRISE_STOP_TIME = 1.3f;
        // 矢印を出てくる完了する時間
        public const float SURPRISE_ARROR_SPAWN_TIME = 0.85f;

        // 画
        public const int ASPECT_HEIGHT = 1080;
        public const int ASPECT_WIDTH = 1920;

        // 壁の数
        public const int LIGHT_WALL_NUM = 15;

        // カットインエフェクト終了時間
        public const float CUT_IN_TIME = 3.5f;
        // 戦術カットインエフェクト終了時間
        public const float TACTICAL_CUT_IN_TIME = 1.5f;
        // カットイン後ろの表示時間
        public const float CUT_IN_BACK_TIME = 1.7f;
        // 再度カット表示するまでの時間
        public const float CUT_IN_VIEW_TIME = 1.5f;

        // 戦術作成直下エフェクトY位置
        public const float TACTICAL_EFFECT_Y        = 0.7f;
        public const float TACTICAL_EFFECT_OFFSET_Y = -0.1f;

        //////////////////////////////////////////////

        // フィールド開始位置
        public const CharacterDefine.CHR_DIRECTION_TYPE PLAYER_1_DIRECTION_TYPE                 = CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT_RIGHT;
        public const int PLAYER_1_HERO_0_START_POS_X_OFFSET                                     = 1;
        public const int PLAYER_1_HERO_0_START_POS_Y_OFFSET                                     = 1;
        public const int PLAYER_1_HERO_1_START_POS_X_OFFSET                                     = 1;
        public const int PLAYER_1_HERO_1_START_POS_Y_OFFSET                                     = 0;
        public const int PLAYER_1_HERO_2_START_POS_X_OFFSET                                     = 0;
        public const int PLAYER_1_HERO_2_START_POS_Y_OFFSET                                     = 1;

        public const CharacterDefine.CHR_DIRECTION_TYPE PLAYER_2_DIRECTION_TYPE                 = CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK_RIGHT;
        public const int PLAYER_2_HERO_0_START_POS_X_OFFSET                                     = 1;
        public const int PLAYER_2_HERO_0_START_POS_Y_OFFSET                                     = -2;
        public const int PLAYER_2_HERO_1_START_POS_X_OFFSET                                     = 1;
        public const int PLAYER_2_HERO_1_START_POS_Y_OFFSET                                     = -1;
        public const int PLAYER_2_HERO_2_START_POS_X_OFFSET                                     = 0;
        public const int PLAYER_2_HERO_2_START_POS_Y_OFFSET                                     = -2;

        public const CharacterDefine.CHR_DIRECTION_TYPE PLAYER_3_DIRECTION_TYPE                 = CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_BACK_LEFT;
        public const int PLAYER_3_HERO_0_START_POS_X_OFFSET                                     = -2;
        public const int PLAYER_3_HERO_0_START_POS_Y_OFFSET                                     = -2;
        public const int PLAYER_3_HERO_1_START_POS_X_OFFSET                                     = -2;
        public const int PLAYER_3_HERO_1_START_POS_Y_OFFSET                                     = -1;
        public const int PLAYER_3_HERO_2_START_POS_X_OFFSET                                     = -1;
        public const int PLAYER_3_HERO_2_START_POS_Y_OFFSET                                     = -2;

        public const CharacterDefine.CHR_DIRECTION_TYPE PLAYER_4_DIRECTION_TYPE                 = CharacterDefine.CHR_DIRECTION_TYPE.CHR_DIRECTION_TYPE_FRONT_LEFT;
        public const int PLAYER_4_HERO_0_START_POS_X_OFFSET                                     = -2;
        public const int PLAYER_4_HERO_0_START_POS_Y_OFFSET                                     = 1;
        public const int PLAYER_4_HERO_1_START_POS_X_OFFSET                                     = -2;
        public const int PLAYER_4_HERO_1_START_POS_Y_OFFSET                                     = 0;
        public const int PLAYER_4_HERO_2_START_POS_X_OFFSET                                     = -1;
        public const int PLAYER_4_HERO_2_START_POS_Y_OFFSET                                     = 1;
        
        //////////////////////////////////////////////

        // ファイル関連
        // プロトタイプバトル設定のセーブデータファイル
        public const string PROT_BATTLE_SETTING_JSON_FILENAME           = "protBattleSceneSetting.json";

        // プロトタイプオンラインバトル設定のセーブデータファイル
        public const string PROT_ONLINE_BATTLE_SETTING_JSON_FILENAME    = "protOnlineBattleSceneSetting.json";

        // プロトタイプオフラインダンジョン設定のセーブデータファイル
        public const string PROT_OFFLINE_DUNGEON_SETTING_JSON_FILENAME  = "protOfflineDungeonSceneSetting.json";

        // デバッグメニュー設定のセーブデータファイル
        public const string DEBUG_MENU_JSON_FILENAME                    = "debugMenu.json";

        //////////////////////////////////////////////

        // プロトタイプバトルシーン設定のJsonのキー
        // 選択している勇者ID
		public const string SAVE_JSON_SELECT_HERO_DATA_ID               = "select_hero_data_id";
        // 選択している勇者の名前
        public const string SAVE_JSON_SELECT_HERO_NAME                  = "select_hero_name";

        // 選択している装備武器ID
        public const string SAVE_JSON_SELECT_WEAPON_ID                      = "select_weapon_id";
        public const string SAVE_JSON_SELECT_WEAPON_NAME                    = "select_weapon_name";
        public const string SAVE_JSON_SELECT_WEAPON_SKILL_ID_1              = "select_weapon_skill_id_1";
        public const string SAVE_JSON_SELECT_WEAPON_SKILL_NAME_1            = "select_weapon_skill_name_1";
        public const string SAVE_JSON_SELECT_WEAPON_SKILL_ID_2              = "select_weapon_skill_id_2";
        public const string SAVE_JSON_SELECT_WEAPON_SKILL_NAME_2            = "select_weapon_skill_name_2";
        public const string SAVE_JSON_SELECT_WEAPON_SKILL_ID_3              = "select_weapon_skill_id_3";
        public const string SAVE_JSON_SELECT_WEAPON_SKILL_NAME_3            = "select_weapon_skill_name_3";

        // 選択している装備防具：体用ID
        public const string SAVE_JSON_SELECT_BODY_ARMOR_ID               = "select_body_armor_id";
        public const string SAVE_JSON_SELECT_BODY_ARMOR_NAME             = "select_body_armor_name";

        // 選択している装備防具：頭用ID
        public const string SAVE_JSON_SELECT_HEAD_ARMOR_ID               = "select_head_armor_id";
        public const string SAVE_JSON_SELECT_HEAD_ARMOR_NAME             = "select_head_armor_name";

        //////////////////////////////////////////////

        // 接続先に応じたアプリ名
        public static string GetAppliName()
        {
            NetworkDefine.NETWORK_TYPE networkType = (NetworkDefine.NETWORK_TYPE)SaveDataUtility.GetInt("NetworkType", 0);
            return EnumExtensions.GetVariable2(networkType);
        }

        // iOSのアプリID
        public static string GetIOSAppId()
        {
            return ITUNES_APP_ID;
        }

        // Androidのパッケージ名
        public static string GetAndroidAppId()
        {
            return ANDROID_PACKAGE_NAME;
        }

        // ストアのURL
        public static string GetStoreUrl()
        {
            return string.Format("https://play.google.com/store/apps/details?id={0}", GetAndroidAppId());
        }

        // アセット置き場
        public static string GetAssetsPath()
        {
            return Application.persistentDataPath;
        }

        // ダウンロードしたアセットバンドルのパス
        public static string GetDownloadPath(string path)
        {
            return Application.persistentDataPath + "/" + path + ASSETBUNDLE_EXTENSION;
        }

        // ダウンロード先ディレクトリ
        public static string GetDownloadDir()
        {
            return Application.persistentDataPath;
        }
    }

    static class CharaRareTypeExt
    {
        public static string IconBgName(CHARA_RARE_TYPE type)
        {
            string[] names = {
                "frame_bg_rare1",
                "frame_bg_rare2",
                "frame_bg_rare3",
                "frame_bg_rare4"
            };
            return names[(int)type];
        }

        public static string IconFrameName(CHARA_RARE_TYPE type)
        {
            string[] names = {
                "frame_rare1",
                "frame_rare2",
                "frame_rare3",
                "frame_rare4"
            };
            return names[(int)type];
        }
    }
}
