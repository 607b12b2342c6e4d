/*
 * Builds resource names from ids. Most entries are composite format strings meant for
 * string.Format. A {0:D7} slot pads an integer to seven digits, so HEAD_ARMOR_MODEL with 42 gives
 * acc0000042, and {0:D6} pads to six. A plain {0} inserts the argument unchanged. The D specifier
 * only accepts integral types, so a string or float argument throws FormatException. The texture
 * names are built by joining PREFIX_TEX with a slot at compile time, so changing that prefix
 * renames every texture name at once.
 */
namespace ResourceDefine {

	/// <summary>リソースの定数定義</summary>
	public class Constants {
		/* 構造定義 */
		public const string PREFIX_TEX = "tex_";
	}

	/// <summary>
	/// Some pairs share an identical pattern. WEAPON_MODEL and ENEMY_PARTS_MODEL are both wep plus
	/// six digits, and the two dungeon background names match, so the same id yields the same name
	/// from either constant. ATTACH_TEXTURE pads inside the prefix: 5 gives tex_000005.
	/// </summary>
	public class NameFormat {
		/* 装備定義 */
		/// <summary>頭防具プレハブのパス</summary>
		public const string HEAD_ARMOR_MODEL = "acc{0:D7}";
		/// <summary>頭防具テクスチャのパス</summary>
		public const string HEAD_ARMOR_TEXTURE = Constants.PREFIX_TEX + "{0}";

		/// <summary>体防具プレハブのパス</summary>
		public const string BODY_ARMOR_MODEL = "bo{0:D7}";
		/// <summary>体防具テクスチャのパス</summary>
		public const string BODY_ARMOR_TEXTURE = Constants.PREFIX_TEX + "{0}";

		/// <summary>髪のプレハブのパス</summary>
		public const string HAIR_MODEL = "ha{0:D7}";
		/// <summary>髪のテクスチャのパス</summary>
		public const string HAIR_TEXTURE = Constants.PREFIX_TEX + "{0}";

		/// <summary>顔プレハブのパス</summary>
		public const string FACE_MODEL   = "fa{0:D7}";
		/// <summary>顔テクスチャのパス</summary>
		public const string FACE_TEXTURE = Constants.PREFIX_TEX + "{0}";

		/// <summary>武器プレハブのパス</summary>
		public const string WEAPON_MODEL = "wep{0:D6}";
		/// <summary>武器テクスチャのパス</summary>
		public const string WEAPON_TEXTURE = Constants.PREFIX_TEX + "{0}";

		/// <summary>補助防具</summary>
		public const string ATTACH_TEXTURE = Constants.PREFIX_TEX + "{0:D6}";

		/* SE定義 */
		public const string SE = "so{0:D7}";

		/* 敵定義 */
		/// <summary>敵プレハブのパス</summary>
		public const string ENEMY_MODEL = "c{0:D7}";
		/// <summary>敵のテクスチャのパス</summary>
		public const string ENEMY_TEXTURE = Constants.PREFIX_TEX + "{0}";
		///<summary>ドラゴンの羽と尻尾のパス</summary>
		public const string ENEMY_PARTS_MODEL = "wep{0:D6}";
		///<summary>ドラゴンの羽と尻尾のテクのパス</summary>
		public const string ENEMY_PARTS_TEXTURE = Constants.PREFIX_TEX + "{0}";

		/* 立ち絵定義 */
		public const string CHR_STAND_TEXTURE = "chr_stand_{0:D7}";

		//ゲージ裏画像
		public const string CHR_BG_TEXTURE = "chr_bg_{0:D7}";

		/* ガチャ演出用定義 */
		public const string CHR_GACHA_DOOR_TEXTURE = "chr_gacha_door_{0:D7}";

		/* カットイン定義 */
		public const string HERO_CUTIN_FILE = "cutin_{0}";

		/* パネル定義 */
		public const string PANEL_TEXTURE = "pa{0:D7}";
		/* マップ壁定義 */
		public const string MAP_WALL_TEXTURE = "map{0}";

		///<summary>エンドロールの文字絵(tex名から別途ENGLISH/JPANESE追加)</summary>
		public const string STAFF_ROLL_TEXTURE = Constants.PREFIX_TEX+ "staffroll_{0}";
		/// <summary>
		/// Joins the texture prefix with tips and an unpadded slot, so 3 gives tex_tips3.
		/// </summary>
		public const string RESOURCE_TUTORIAL_TEXTURE = Constants.PREFIX_TEX + "tips{0}";

		/* 背景画像 */
		/// <summary>ダンジョン背景</summary>
		public const string DUNGEON_BG_TEXTURE = "background_{0:D6}";
		/// <summary>ダンジョン背景サムネイル</summary>
		public const string DUNGEON_BG_TEXTURE_THUM = "background_{0:D6}";

		//ガチャ
		/// <summary> ガチャ大きめ画像 </summary>
		public const string GACHA_MAIN_IMG = "gacha_main_img_{0:D7}";

		//広告
		/// <summary> バナー広告 </summary>
		public const string TOP_BANNER_IMG = "banner_{0:D7}";
		/// <summary> トップページ中央の広告 </summary>
		public const string TOP_AD_IMG = "tex_top_ad_img_{0:D7}";

		/* ICON系 */
		public const string ICON_ATLAS_CHR = "ChrIC";
		/// <summary>
		/// Atlas names are used as written, with no format slot.
		/// </summary>
		public const string ICON_ATLAS_ENEMY = "EnmIC";
		/// <summary>
		/// A separate atlas from ICON_ATLAS_CHR above.
		/// </summary>
		public const string ICON_ATLAS_CHR_STAND = "ChrThIC";
		//背景画像アイコン
		public const string ICON_ATLAS_BG = "BGIC";
		//武器アイコン
		public const string ICON_ATLAS_WEP = "WepIC";
		//防具アイコン
		public const string ICON_ATLAS_ARMOR = "ArIC";
		//スキルアイコン
		public const string ICON_ATLAS_SKILL = "sk";
		//アイテムアイコン
		public const string ICON_ATLAS_ITEM = "IC";
		//汎用アイコン
		public const string ICON_ATLAS_COMMON = "cond";
		//サプライズアイコン
		public const string ICON_ATLAS_SURPRISE = "SurIC";
	}
}
