using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CharacterDefine
{
	/// <summary>
	/// 定数.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// ヒーロースキル限界値.
		/// </summary>
		public const int					HERO_SKILL_MAX							= 3;

		/// <summary>
		/// 移動速度.
		/// </summary>
		public const float					MOVE_SPEED								= 0.2f;

		/// <summary>
		/// ヌルキャラハンドル.
		/// </summary>
		public const int					NULL_CHARACTER_HANDLE					= -1;

		/// <summary>
		/// ターゲットなし.
		/// </summary>
		public const int					NO_TARGET								= -1;

		/// <summary>
		/// 基本クリティカル率.
		/// </summary>
		public const int					CRITICAL_RATE							= 50;

		/// <summary>
		/// レベルアップ時のステータス上昇量 MAX.
		/// </summary>
		public const int					LEVEL_UP_ST_MAX_POINT					= 4;

		/// <summary>
		/// レベルアッププロジェクター ルーレット回転角度 最大.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_MAX_RANGE				= ( 1024 / 32 ) * 5;			// アトラスの横サイズ/1コマの幅 * 表示枚数

		/// <summary>
		/// レベルアッププロジェクター ルーレット入場開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_ENTER_START			= 133;
		/// <summary>
		/// レベルアッププロジェクター ルーレット入場終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_ENTER_END				= 148;

		/// <summary>
		/// レベルアッププロジェクター ルーレット退場開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_LEAVE_START			= 150;
		/// <summary>
		/// レベルアッププロジェクター ルーレット退場終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_LEAVE_END				= LEVEL_UP_ROULETTE_LEAVE_START + ( 256 / 32 ) - 1 + 1;

		/// <summary>
		/// レベルアッププロジェクター ルーレット１個目 開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_ONE_START				= 0;
		/// <summary>
		/// レベルアッププロジェクター ルーレット１個目 終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_ONE_END				= 24;
		/// <summary>
		/// レベルアッププロジェクター ルーレット１個目 点滅 開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_ONE_FLASH_START		= 108;
		/// <summary>
		/// レベルアッププロジェクター ルーレット１個目 点滅 終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_ONE_FLASH_END			= LEVEL_UP_ROULETTE_ONE_FLASH_START + ( 160 / 32 );

		/// <summary>
		/// レベルアッププロジェクター ルーレット２個目 開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_TWO_START				= ( 800 / 32 );
		/// <summary>
		/// レベルアッププロジェクター ルーレット２個目 終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_TWO_END				= 50;
		/// <summary>
		/// レベルアッププロジェクター ルーレット２個目 点滅 開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_TWO_FLASH_START		= 114;
		/// <summary>
		/// レベルアッププロジェクター ルーレット２個目 点滅 終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_TWO_FLASH_END			= 119;

		/// <summary>
		/// レベルアッププロジェクター ルーレット３個目 開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_THREE_START			= ( 1632 / 32 );
		/// <summary>
		/// レベルアッププロジェクター ルーレット３個目 終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_THREE_END				= 75;
		/// <summary>
		/// レベルアッププロジェクター ルーレット３個目 点滅 開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_THREE_FLASH_START		= 120;
		/// <summary>
		/// レベルアッププロジェクター ルーレット３個目 点滅 終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_THREE_FLASH_END		= 125;

		/// <summary>
		/// レベルアッププロジェクター ルーレット４個目 開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_FOUR_START			= 76;
		/// <summary>
		/// レベルアッププロジェクター ルーレット４個目 終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_FOUR_END				= 107;
		/// <summary>
		/// レベルアッププロジェクター ルーレット４個目 点滅 開始.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_FOUR_FLASH_START		= 126;
		/// <summary>
		/// レベルアッププロジェクター ルーレット４個目 点滅 終了.
		/// </summary>
		public const int					LEVEL_UP_ROULETTE_FOUR_FLASH_END		= 131;

		/// <summary>
		/// 状態異常ID(毒).
		/// </summary>
		public const int					CONDITION_POISON_ID						= 100;

		/// <summary>
		/// 状態異常ID(魅了).
		/// </summary>
		public const int					CONDITION_CHARM_ID						= 110;

		/// <summary>
		/// 状態異常ID(強制ターゲット).
		/// </summary>
		public const int					CONDITION_FORCE_TARGET_ID				= 111;

		/// <summary>
		/// ダミーニワトリChrID.
		/// </summary>
		public const int					DUMMY_CHIKIN_CHR_ID						= 2000002;

		/// <summary>
		/// 嵐演出 移動時間.
		/// </summary>
		public const float					STORM_FLYING_TIME						= 0.75f;

		/// <summary>
		/// 嵐演出 移動高さ.
		/// </summary>
		public const float					STORM_FLYING_HEIGHT						= 2f;

		/// <summary>
		/// スキル発動アニメ速度率.
		/// </summary>
		public const float					ANIM_SPEED_RATE_SKILL					= 1.5f;

		/// <summary>
		///  ChickenBodyArmor ID (スキル使用後の状態).
		/// </summary>
		public const string					STATE_CHICKEN_BODY_ARMOR_ID				= "c3000800";

		/// <summary>
		/// ChikinChrAnimParam ID(スキル使用後の状態).
		/// </summary>
		public const int					STATE_CHICKEN_CHR_ANIM_PARAM_ID			= 201;

		/// <summary>
		/// WeaponSkill ID(スキル使用後の状態).
		/// </summary>
		public const int					STATE_CHICKEN_WEAPON_SKILL_ID			= 11001;

		/// <summary>
		/// アニメーション参照ファイル名.
		/// </summary>
		public const string					CHICKEN_ANIMATOR_FILE					= "ChickenAnimationController";

		/// <summary>
		/// グループ１：白.
		/// </summary>
		public const int					CHICKEN_GROUP_ID_WHITE					= 1;

		/// <summary>
		/// グループ２：虹.
		/// </summary>
		public const int					CHICKEN_GROUP_ID_RAINBOW				= 2;

		/// <summary>
		/// 白のID.
		/// </summary>
		public const int					CHICKEN_COLOR_RATE_ID_WHITE				= 100;

		/// <summary>
		/// 虹のID.
		/// </summary>
		public const int					CHICKEN_COLOR_RATE_ID_RAINBOW			= 101;

		/// <summary>
		/// テクスチャ参照ファイル名(白).
		/// </summary>
		public const string					CHICKEN_TEXTURE_FILE					= "c3000800";
		/// <summary>
		/// テクスチャ参照ファイル名(銀).
		/// </summary>
		public const string					CHICKEN_TEXTURE_FILE_SILVER				= "c3000800_black";
		/// <summary>
		/// テクスチャ参照ファイル名(金).
		/// </summary>
		public const string					CHICKEN_TEXTURE_FILE_GOLD				= "c3000800_gold";
		/// <summary>
		/// テクスチャ参照ファイル名(赤).
		/// </summary>
		public const string					CHICKEN_TEXTURE_FILE_RED				= "c3000800_red";
		/// <summary>
		/// テクスチャ参照ファイル名(チキン焼き).
		/// </summary>
		public const string					CHICKEN_TEXTURE_FILE_GRILL				= "c3000800_burnt";

		/// <summary>
		/// わっしょいマンの逃げるスピード.
		/// </summary>
		public const float					RUN_AWAY_SPEED							= 0.025f;

		/// <summary>
		/// 秒間無敵.
		/// </summary>
		public const float					INVISIBLE_SEC							= 0.7f;

		/// <summary>
		/// （ビンキン）卵カウンター残りスキル回数.
		/// </summary>
		public const SKILL_TYPE				EGG_COUNTER_SKILL						= SKILL_TYPE.SKILL_TYPE_SKILL_3;

		/// <summary>
		/// プレイヤー編成時のわっしょいマンの出現率.
		/// </summary>
		public const float					RATE_UP_PLAYER_BUDDY					= 1.2f;

		/// <summary>
		/// 到達レイドのAIPath.
		/// </summary>
		public const string					// ダンジョンで生成
											REACH_AI_PATH_DUNGEON					= "sm0015071.sm"
											// バトルで生成
											, REACH_AI_PATH_BATTLE					= "sm0015012.sm";

		/**
		 * ラストボス抗議を行う目玉ボス.
		 */
		public const int					LAST_BOSS_ID							= 2302;

		/**
		 * 勇者アギル.
		 */
		public const int					HERO_ID_1000000							= 1000000;

		/**
		 * 勇者ミオク.
		 */
		public const int					HERO_ID_1000200							= 1000200;

		/**
		 * 勇者ニーント.
		 */
		public const int					HERO_ID_1000300							= 1000300;

		/**
		 * 勇者メビ.
		 */
		public const int					HERO_ID_1000600							= 1000600;

		/**
		 * 勇者メビの弓持ちアニメ名.
		 */
		public const string					HERO_BOW_ANIM_NAME						= "anm1000101";

		/**
		 * 歩行アニメはスカルトナト同じ.
		 */
		public const string					HERO_WALK_M_ANIM_NAME					= "anm0090101", HERO_WALK_W_ANIM_NAME = "anm0090102";

		/**
		 * 待機アニメはスカルトナト同じ.
		 */
		public const string					HERO_IDLE_ANIM_NAME						= "anm0090301";

		/// <summary>
		/// ボスの当たり判定位置.
		/// </summary>
		public static readonly List<Vector2> BOSS_COLLIDER_POSITION = new List<Vector2>
		{
			new Vector2( 0.0f, 0.0f )
			, new Vector2( 0.0f, 1.0f )
			, new Vector2( 1.0f, 0.0f )
			, new Vector2( 1.0f, 1.0f )
		};

		/**  ガチャ専用のヒーローのIDリスト.
		 * @attention C#は、配列を定数にできないので読み取り専用でRに格納
		 */
		public static readonly ReadOnlyCollection<int> GACHA_PREMIUM_HEROS_ID_COLLECTION = Array.AsReadOnly(new int[]{	1000000,	/**<アギル	*/
																														1000100,	/**<ヴェルシェ	*/
																														1000200,	/**<ミオク		*/
																														1000300,	/**<ニント		*/
																														1000400,	/**<ジド		*/
																														1000500,	/**<アルトモ	*/
																														1000600,	/**<メビ		*/
																													});
	}
}
