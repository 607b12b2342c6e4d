/*
 * Maps sound effect names to the integer IDs used to select them. The class holds only
 * compile-time constants, which are copied into each place that uses them when that code is
 * compiled. Values are not sorted and some names share one ID, so the number, not the name,
 * decides which sound is meant. Other namespaces here also declare a class named Constants, so
 * code that imports more than one of them must qualify the name.
 */
namespace SeDefine
{
	/// <summary>
	/// SEのID定数
	/// </summary>
	static class Constants
	{
		/// <summary>
		/// Declaration order is not value order. These four values are in the 200s, the next block
		/// runs without gaps from 105 to 165, and later entries jump back and forth. Check whether
		/// a value is already taken by searching the numbers, not by looking at position.
		/// </summary>
		public const int SE_ID_SHOW_WINDOW = 222;
		public const int SE_ID_DECIDE = 201;
		public const int SE_ID_CANCEL = 204;
		public const int SE_ID_SELECT = 221;
		public const int SE_ID_GIMMICK = 105;
		public const int SE_ID_ROULETTE_ROLL = 106;
		public const int SE_ID_ROULETTE_EXCITE = 107;
		public const int SE_ID_ROULETTE_STOP = 108;
		public const int SE_ID_MAKE_EGG = 109;
		public const int SE_ID_OPEN_EGG = 110;
		public const int SE_ID_OPEN_BOX = 111;
		public const int SE_ID_DAMAGE_ENEMY = 112;
		public const int SE_ID_DAMAGE_BOSS = 113;
		public const int SE_ID_BRUSH = 114;
		public const int SE_ID_ATTACK_STRIKE_SMALL = 115;
		public const int SE_ID_ATTACK_SLASH_SMALL = 116;
		public const int SE_ID_ATTACK_SLASH_LARGE = 117;
		public const int SE_ID_ATTACK_STRIKE_MIDDLE = 118;
		public const int SE_ID_ATTACK_STRIKE_LARGE = 119;
		public const int SE_ID_ATTACK_STING_SMALL = 120;
		public const int SE_ID_ATTACK_STING_LARGE = 121;
		public const int SE_ID_DAMAGE_POISONB = 122;
		public const int SE_ID_DEAD_CHARA = 123;
		public const int SE_ID_DEAD_BOSS = 124;
		public const int SE_ID_SKILL_MAGIC_START = 125;
		public const int SE_ID_SKILL_PHYSICS_START = 126;
		public const int SE_ID_SKILL_MAGIC_HIT = 127;
		public const int SE_ID_SKILL_MAGIC_SHOT = 128;
		public const int SE_ID_SKILL_PHYSICS_HIT = 129;
		public const int SE_ID_CRITICAL = 130;
		public const int SE_ID_CHICKEN_VOICE_1 = 131;
		public const int SE_ID_CHICKEN_VOICE_2 = 132;
		public const int SE_ID_ATTACK_MISSED = 133;
		public const int SE_ID_DRUM_ROLL = 134;
		public const int SE_ID_LEVEL_UP = 135;
		public const int SE_ID_ROULETTE_ADVENT = 136;
		public const int SE_ID_SUMMON_GOOD = 137;
		public const int SE_ID_ROULETTE_RARE_CHICKEN = 138;
		public const int SE_ID_ROULETTE_BAD = 139;
		public const int SE_ID_TACTICAL_CUTIN = 140;
		public const int SE_ID_CUTIN = 141;
		public const int SE_ID_TACTICAL_EFFECT = 142;
		public const int SE_ID_FANFARE = 143;
		public const int SE_ID_FIRE_SMALL = 144;
		public const int SE_ID_FIRE_LARGE = 145;
		public const int SE_ID_WIND_SMALL = 146;
		public const int SE_ID_WIND_LARGE = 147;
		public const int SE_ID_ICE_SMALL = 148;
		public const int SE_ID_ICE_LARGE = 149;
		public const int SE_ID_THUNDER_SMALL = 150;
		public const int SE_ID_THUNDER_LARGE = 151;
		public const int SE_ID_REPAIR_SMALL = 152;
		public const int SE_ID_REPAIR_LARGE = 153;
		public const int SE_ID_BUFF = 154;
		public const int SE_ID_DEBUFF = 155;
		public const int SE_ID_SUMMON = 156;
		public const int SE_ID_EXPLODE = 157;
		public const int SE_ID_TILE_INVOKE = 158;
		public const int SE_ID_ARROW = 159;
		public const int SE_ID_WARP = 160;
		public const int SE_ID_OPEN_DOOR = 161;
		public const int SE_ID_MOVE_TILE = 162;
		public const int SE_ID_CHEER = 163;
		public const int SE_ID_CLAP_HANDS = 164;
		public const int SE_ID_UNLOCK = 165;
		/// <summary>
		/// 218 breaks the run, which resumes at 167 on the next line.
		/// </summary>
		public const int SE_ID_USE_ITEM = 218;
		public const int SE_ID_BOSS_APPEAR = 167;
		public const int SE_ID_KARMA_CHANGE = 168;
		public const int SE_ID_CLOSE_DOOR = 169;
		public const int SE_ID_PURCHASE = 217;
		public const int SE_ID_GET_ITEM = 255;
		public const int SE_ID_DUNGEON_CLEAR = 173;
		public const int SE_ID_DUNGEON_GAMEOVER = 174;
		public const int SE_ID_TURN_CHANGE = 175;
		public const int SE_ID_GET_STAR = 176;
		public const int SE_ID_GLINT = 177;
		public const int SE_ID_GACHA_EQUIP_START = 178;
		public const int SE_ID_GACHA_EQUIP_TAP = 179;
		/// <summary>
		/// The gacha entries 266 to 273 are declared between 179 and 180.
		/// </summary>
		public const int SE_ID_GACHA_CLASH_1 = 266;
		public const int SE_ID_GACHA_CLASH_2 = 267;
		public const int SE_ID_GACHA_PREMIUM_TITLE_START = 268;
		public const int SE_ID_GACHA_PREMIUM_TITLE_LOOP = 269;
		public const int SE_ID_GACHA_NOISE = 270;
		public const int SE_ID_GACHA_INSTALLMENT = 271;
		public const int SE_ID_GACHA_PREMIUM_CHARA_VIEW = 272;
		public const int SE_ID_GACHA_PREMIUM_TEXT_VIEW = 273;
		public const int SE_ID_GET_BUDDY = 180;
		/// <summary>
		/// R, SR, SSR and SGR are consecutive, 181 to 184, in that order.
		/// </summary>
		public const int SE_ID_GACHA_RESULT_R = 181;
		public const int SE_ID_GACHA_RESULT_SR = 182;
		public const int SE_ID_GACHA_RESULT_SSR = 183;
		public const int SE_ID_GACHA_RESULT_SGR = 184;
		/// <summary>
		/// The GOOD, GREAT and EXCELLENT level-up names below reuse 185 to 187. These values differ
		/// from the single roulette excite ID, 107.
		/// </summary>
		public const int SE_ID_ROULETTE_EXCITE_1 = 185;
		public const int SE_ID_ROULETTE_EXCITE_2 = 186;
		public const int SE_ID_ROULETTE_EXCITE_3 = 187;
		public const int SE_ID_GACHA_EQUIP_APPEAR_10 = 188;
		public const int SE_ID_GACHA_EQUIP_APPEAR_1 = 189;
		public const int SE_ID_TITLE_LOGO = 190;
		/// <summary>
		/// NICE has the same value as SE_ID_GET_STAR (176), and GOOD, GREAT and EXCELLENT equal
		/// ROULETTE_EXCITE_1 to 3 (185, 186, 187). Anything keyed by the number cannot tell these
		/// pairs apart, and changing one member of a pair leaves the other as it was.
		/// </summary>
		public const int SE_ID_LEVEL_UP_NICE = 176;
		public const int SE_ID_LEVEL_UP_GOOD = 185;
		public const int SE_ID_LEVEL_UP_GREAT = 186;
		public const int SE_ID_LEVEL_UP_EXCELLENT = 187;
		public const int SE_ID_STORY_FILM = 203;
		public const int SE_ID_ITEM_SET = 210;
		public const int SE_ID_WEAPON_EQUIP = 209;
		public const int SE_ID_PARTY_ASSIGN = 220;
		public const int SE_ID_CHARA_SELECT = 246;
		public const int SE_ID_CHARA_APPEND = 247;
		public const int SE_ID_PARTY_REMOVE = 249;
		public const int SE_ID_FIELD_EFFECT = 216;
		public const int SE_ID_DEPRESSION_EFFECT = 262;
		public const int SE_ID_MOVE = 231;
		public const int SE_ID_JUMP = 229;
		public const int SE_ID_TAROT_POWER_UP = 207;
		public const int SE_ID_TAROT_OPEN = 202;
		public const int SE_ID_BATTLE_START = 251;
		public const int SE_ID_TITLE_START = 244;
		public const int SE_ID_TUTORRIAL_MESSAGE = 250;
		public const int SE_ID_BULGING_POWER_UP = 253;
		public const int SE_ID_SURPRISE_ROULETTE = 258;
		public const int SE_ID_INVENTORY_UPGRADE = 245;
		public const int SE_ID_MONEY_AND_EXP = 254;
		/// <summary>
		/// These level-up roulette and gauge values (225, 219, 257, 256) are separate from the 135
		/// used by SE_ID_LEVEL_UP.
		/// </summary>
		public const int SE_ID_LVUP_ROULETTE_ROLL = 225;
		public const int SE_ID_LVUP_EXP_GUAGE = 219;
		public const int SE_ID_LVUP_STOP = 257;
		public const int SE_ID_LVUP_LINEWORK = 256;
		/// <summary>
		/// Shares 163 with SE_ID_CHEER.
		/// </summary>
		public const int SE_ID_MULTI_KILL = 163;
		public const int SE_ID_TRAINING_OPEN = 226;
		public const int SE_ID_TRAINING_CHAIN = 227;
		public const int SE_ID_ALCHEMY_START = 237;
		public const int SE_ID_ALCHEMY_POT = 238;
		/// <summary>
		/// The three evaluation IDs are not consecutive: 241, then 263 and 264. Deriving one from
		/// another by offset fails; for example, 241 + 1 is 242, which is SE_ID_CHARA_SUMMON_GATE.
		/// </summary>
		public const int SE_ID_ALCHEMY_EVALUATION_1 = 241;
		public const int SE_ID_ALCHEMY_EVALUATION_2 = 263;
		public const int SE_ID_ALCHEMY_EVALUATION_3 = 264;
		public const int SE_ID_ALCHEMY_FLASH = 261;
		public const int SE_ID_SKILL_SLOT_ROLL = 239;
		public const int SE_ID_SKILL_SLOT_STOP = 240;
		public const int SE_ID_CHARA_SUMMON_GATE = 242;
		public const int SE_ID_CHARA_SUMMON_GATE_OPEN = 243;
		/// <summary>
		/// 276 is the largest ID in the class, even though it is not declared last.
		/// </summary>
		public const int SE_ID_STAGE_START = 276;
		public const int SE_ID_POST_ACCEPT = 259;
		public const int SE_ID_CHARA_GACHA_START = 260;
	}
}
