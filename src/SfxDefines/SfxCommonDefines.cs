using UnityEngine;

namespace SfxDefines
{
	/// <summary>
	/// 共通定数.
	/// </summary>
	static class Constants
	{
		// ランタン関係.
		/// <summary>
		/// ランタンのパーツ名（ライト）.
		/// </summary>
		public const string LANTERN_PARTS_NAME_LIGHT = "light";
		/// <summary>
		/// ランタンのパーツ名（炎ループ01）.
		/// </summary>
		public const string LANTERN_PARTS_NAME_FIRE_LOOP_01 = "3D_Fire_01_Loop_01";
		/// <summary>
		/// ランタンのパーツ名（炎ループ02）.
		/// </summary>
		public const string LANTERN_PARTS_NAME_FIRE_LOOP_02 = "3D_Fire_01_Loop_02";
		/// <summary>
		/// ランタンのパーツ名（炎ループ03）.
		/// </summary>
		public const string LANTERN_PARTS_NAME_FIRE_LOOP_03 = "3D_Fire_01_Loop_03";
		/// <summary>
		/// ランタンのパーツ名（破片）.
		/// </summary>
		public const string LANTERN_PARTS_NAME_FRAGMENTS = "Fragments";
		/// <summary>
		/// ランタンのパーツ名（オーラ01）.
		/// </summary>
		public const string LANTERN_PARTS_NAME_AURA_01 = "Aura_01";
		/// <summary>
		/// ランタンのパーツ名（オーラ02）.
		/// </summary>
		public const string LANTERN_PARTS_NAME_AURA_02 = "Aura_02";

		/// <summary>
		/// 回復の SFXID.
		/// </summary>
		public const int HEAL_SFX_ID = 100;

		/// <summary>
		/// 星ゲットの SFXID.
		/// </summary>
		public const int STAR_GET_SFX_ID = 2500;

		/// <summary>
		/// 警告の SFXID.
		/// </summary>
		public const int SKILL_WARNING_SFX_ID = 26200;

		/// <summary>	パワーアップのバフ  </summary>
		public const int POWER_UP_BUFF_SFX_ID = 800;

		/// <summary>	パワーダウンのバフ  </summary>
		public const int POWER_DOWN_BUFF_SFX_ID = 4200;

		/// <summary>	壁崩壊のバフ  </summary>
		public const int DESTROY_WALL_SFX_ID = 8700;

		/// <summary>	踏んだ時  </summary>
		public const int TAP_SFX_ID = 6600;

		/// <summary>	宝箱オープン  </summary>
		public const int TREASURE_BOX_SFX_ID = 9100;

		/// <summary>	火柱SFX  </summary>
		public const int FLAME_SFX_ID = 9700;

		/// <summary>	攻撃対象箇所の演出の音  </summary>
		public const int TARGET_ATTACK_SFX_ID = 27200;

		/// <summary>	回復対象箇所の演出の音  </summary>
		public const int TARGET_RECOVERY_SFX_ID = 28900;

		/// <summary>	膨張状態のループSFXのID  </summary>
		public const int PANEL_BULGING_LOOP = 35500;

		/// <summary>	膨張状態のON/OFFのSFXのID  </summary>
		public const int PANEL_BULGING_ON = 35700;

		/// <summary>	凹み状態のループSFXのID  </summary>
		public const int PANEL_DEPRESSION_LOOP = 35510;

		/// <summary>	凹み状態のON/OFFのSFXのID  </summary>
		public const int PANEL_DEPRESSION_ON = 35710;

		/// <summary> インテンシブラインのSFX </summary>
		public const int INTENSIVELINE_SFX_ID = 34500;
		/// <summary>
		/// The same ID is used for both events so that the two sounds stay in sync; changing it
		/// changes both.
		/// </summary>
		public const int DORA_AND_BULGING_SFX = 37100;  // ドラに移行したときとパネルが膨張したときの効果音 シンクしてるので一緒に

		/// <summary>	メテオのSFX </summary>
		public const int METEO_SFX_ID = 3300;

		/// <summary>	爆発のSFX </summary>
		public const int EXPLOSION_SFX_ID = 25200;

		/// <summary>	噴火ダメージのSFX </summary>
		public const int VOLCANO_DAMAGE_SFX_ID = 34700;

		/// <summary>
		/// 行動不能のオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_DEBUFF = 36100;

		/// <summary>
		/// 攻撃力アップ・防御力アップのオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_BULGING = 36200;

		/// <summary>
		/// 攻撃力ダウン・防御力ダウンのオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_DEPRESSION = 36300;

		/// <summary>
		/// スペシャルスキルのオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_SP_SKILL = 36400;

		/// <summary>
		/// 移動パネル（吸い込み・移動床）のオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_MOVE = 36500;

		/// <summary>
		/// 行動不能のオノマトペのSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_CANT = 36000;

		/// <summary>
		/// チキン召喚、敵召喚、レア召喚のオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_SUMMON = 36600;

		/// <summary>
		/// 宝箱開封のオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_TREASURE_BOX_OPEN = 36700;

		/// <summary>
		/// 戦闘不能のオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_KO = 39500;

		/// <summary>
		/// ダブルキルのオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_DOUBLE_KILL = 39600;

		/// <summary>
		/// トリプルキルのオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_TRIPLE_KILL = 39700;

		/// <summary>
		/// マルチキルのオノマトペSFXのID
		/// </summary>
		public const int ONOMATOPE_SFX_MULTI_KILL = 39800;

		/// <summary>
		/// ダンジョンレベルアップのSFXのID
		/// </summary>
		public const int LEVELUP_SFX_WHITE = 36900;
		/// <summary>
		/// Level-up sound IDs by colour. WHITE, BLUE and RED are 10 apart within the 369xx block,
		/// but YELLOW sits at 37000, so a colour's ID cannot be computed as the white ID plus an
		/// offset.
		/// </summary>
		public const int LEVELUP_SFX_BLUE = 36910;
		public const int LEVELUP_SFX_RED = 36920;
		public const int LEVELUP_SFX_YELLOW = 37000;

		/// <summary>
		/// ダンジョン冒険者ランクアップの演出のSFXのID
		/// </summary>
		public const int RANKUP_SFX_WHITE = 35900;

		/// <summary>
		/// Dungeon UI sound IDs by colour. These are not contiguous or ordered by name, so callers
		/// must pick the constant directly instead of adding an offset.
		/// </summary>
		public const int DUNGEON_UI_SFX_RED = 39200;
		public const int DUNGEON_UI_SFX_BLUE = 39240;
		public const int DUNGEON_UI_SFX_SIJI = 39300;
		public const int DUNGEON_UI_SFX_PUR = 39220;
		public const int DUNGEON_UI_SFX_YEL = 39300;
		public const int DUNGEON_UI_SFX_GREEN = 39230;
		public const int DUNGEON_UI_SFX_ITEM = 39400;
		public const int DUNGEON_START_SFX = 39900;
		/// <summary>
		/// Separate from DORA_AND_BULGING_SFX above, which plays only when the panel swell
		/// coincides with the transition.
		/// </summary>
		public const int DUNGEON_DORA_SFX = 38200;  // ドラ移行のときのSFX
	}

	/// <summary>
	/// SFXを生成するモードを表します
	/// </summary>
	public enum GENERATE_MODE
	{
		/// <summary>
		/// Enum values are implicit, so ASSET_BUNDLE is 0 and is also the default for a new
		/// SFX_INIT_PARAM.
		/// </summary>
		ASSET_BUNDLE,	// アセットバンドルに含まれるSFXのプレハブを生成します
		PREFAB			// 外部リンク（プロジェクトに組み込まれた）SFXのプレハブを生成します
	}

	/// <summary>
	/// SFXを生成する際に引き渡すパラメータ情報
	/// SFXはサウンドなど一部の初期化が非同期であるため、初期化を一つのタイミングで初期化コールバックが行えるように、初期化情報という概念で他オブジェクトと初期化タイミングを合わせています。
	/// なおSFXはプレハブからインスタンス化するので、コンストラクタのようにインスタンス化時に初期化情報を引き渡す方式を取れないので、このような方式にしています。
	/// また、なるべく負荷を軽くするため構造体での実装にしています。
	/// </summary>
	public struct SFX_INIT_PARAM
	{
		/// <summary>
		/// Since this is a struct, `new SFX_INIT_PARAM()` leaves every field zeroed or null, so a
		/// caller must set each field it relies on.
		/// </summary>
		public int sfxId;		// SFXの種類（IDと読み替えてもよいかも）
		/// <summary>
		/// A default struct leaves this at 0, so 0 cannot tell an unset handle from one that was
		/// assigned.
		/// </summary>
		public int handle;		// SFXに割り当てるハンドル
		public Vector3 pos;     // 生成時の位置
		/// <summary>
		/// Nullable so that "no scale given" can be told apart from Vector3.zero, which would
		/// collapse the effect to nothing.
		/// </summary>
		public Vector3? scale;	// 生成時の倍率（指定があった場合はスケールが入って、なければnullが入ります）
		/// <summary>
		/// A default Quaternion is (0,0,0,0), not Quaternion.identity, so callers that want no
		/// rotation must set identity explicitly.
		/// </summary>
		public Quaternion quat;	// 生成時のクォータニオン
		/// <summary>
		/// Holds a hierarchy name rather than a Transform reference, so the parent is resolved by
		/// name when the effect is created.
		/// </summary>
		public string parentName;	// 親のトランスフォーム(ヒエラルキー上)
		public string layerName;	// 指定するレイヤー名
		public GENERATE_MODE generateMode;	// SFXの生成モード
	}
}
