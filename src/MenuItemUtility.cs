/*
 * Maps weapon, armour and belongings categories to MENU_ITEM_ICON_TYPE and builds sprite names and
 * quality texts for menu item icons. Category sprites come from the icon type's enum name,
 * backgrounds from MahotobiUtility and frames from a clamped rarity. Quality text IDs and colours
 * share one index computed from a correction value. Enum values without a case map to
 * MENU_ITEM_ICON_TYPE_NONE, which gives an empty category sprite name.
 */
using UnityEngine;
using MenuDefine;
using EquipDefine;
using BelongingsMenuDefines;

/**
 * @class MenuItemUtility
 * @brief メニューのアイテムアイコン(MenuItemComponent)の種類とスプライト名です。
 **/
public static class MenuItemUtility
{
	// 分類アイコンのスプライト名の頭(MENU_ITEM_ICON_TYPE_SWORD → cmn_icon_type_sword)
	private const string CATEGORY_SPRITE_PREFIX = "cmn_icon_type_";
	private const string ICON_TYPE_PREFIX = "MENU_ITEM_ICON_TYPE_";

	public static MENU_ITEM_ICON_TYPE GetItemIconType( WEAPON_TYPE type )
	{
		switch( type )
		{
		case WEAPON_TYPE.WEAPON_TYPE_SWORD:		return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_SWORD;
		// Several names differ between the two enums (LANCE→SPEAR, SCYTHE→SICKLE, DAGGER→KNIFE).
		// This matters because category sprite names are built from the icon type's name.
		case WEAPON_TYPE.WEAPON_TYPE_LANCE:		return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_SPEAR;
		case WEAPON_TYPE.WEAPON_TYPE_SCYTHE:	return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_SICKLE;
		case WEAPON_TYPE.WEAPON_TYPE_HAMMER:	return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_HAMMER;
		case WEAPON_TYPE.WEAPON_TYPE_WAND:		return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_WAND;
		case WEAPON_TYPE.WEAPON_TYPE_DAGGER:	return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_KNIFE;
		case WEAPON_TYPE.WEAPON_TYPE_BOW:		return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_BOW;
		default:								return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE;
		}
	}

	// 装備の枠と同じ対応(CharaEquipComponent : 体 → ARMOR, アタッチ → PET)
	public static MENU_ITEM_ICON_TYPE GetItemIconType( ARMOR_TYPE type )
	{
		switch( type )
		{
		case ARMOR_TYPE.ARMOR_TYPE_HEAD:		return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_HEAD;
		case ARMOR_TYPE.ARMOR_TYPE_BODY:		return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_ARMOR;
		case ARMOR_TYPE.ARMOR_TYPE_ACCESSORY:	return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_ACCESSORY;
		case ARMOR_TYPE.ARMOR_TYPE_ATTACH:		return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_PET;
		default:								return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE;
		}
	}

	public static MENU_ITEM_ICON_TYPE GetItemIconType( BELONGINGS_ITEM_CATEGORY category )
	{
		switch( category )
		{
		case BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_RECOVER:	return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_HEAL;
		case BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_ATTACK:	return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_ATTACK;
		case BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_SUB:		return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_SUPPORT;
		case BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_ELEMENT:	return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_MATERIAL;
		case BELONGINGS_ITEM_CATEGORY.BELONGINGS_ITEM_CATEGORY_OTHER:	return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_OTHER;
		default:														return MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE;
		}
	}

	/// <summary>
	/// Weapons use CharaMenuDefines' icon name instead of the enum-name rule below.
	/// </summary>
	public static string GetCategorySpriteName( WEAPON_TYPE type )
	{
		return CharaMenuDefines.WeaponTypeExt.IconName( type );
	}

	// MENU_ITEM_ICON_TYPE_MATERIAL → "cmn_icon_type_material" (MenuDefine.Constants.TYPE_SPRITE_NAME_*)。NONEは空
	public static string GetCategorySpriteName( MENU_ITEM_ICON_TYPE type )
	{
		if( type == MENU_ITEM_ICON_TYPE.MENU_ITEM_ICON_TYPE_NONE )return string.Empty;
		// Replace strips the prefix wherever it occurs, and ToLowerInvariant keeps the casing
		// independent of culture. A value with no enum name becomes its number as text.
		return CATEGORY_SPRITE_PREFIX + type.ToString().Replace( ICON_TYPE_PREFIX, "" ).ToLowerInvariant();
	}

	// レアリティ(1〜4)の背景。範囲外はレアリティ1
	public static string GetBgSpriteName( MENU_ITEM_ICON_TYPE type, int rarity )
	{
		// Rarity is passed to MahotobiUtility unchanged.
		return MahotobiUtility.GetRareBgSpriteName( rarity );
	}

	// レアリティ(1〜4)の枠。範囲外はレアリティ1
	public static string GetFrameSpriteName( MENU_ITEM_ICON_TYPE type, int rarity )
	{
		// For example, rarity 0 or 7 becomes 1 and gives "frame_rare1", while 3 gives
		// "frame_rare3".
		if( rarity < 1 || rarity > 4 )rarity = 1;
		return "frame_rare" + rarity;
	}

	// 品質の段階(0:極悪 1:悪い 2:普通 3:優良 4:優秀)。補正値0が「普通」、±QUALITY_STEP以上で両端の段階になる
	private const int QUALITY_STEP = 5;
	/// <summary>
	/// Both arrays are indexed by GetQualityIndex, so they must keep five entries in the same
	/// order.
	/// </summary>
	private static readonly string[] QUALITY_TEXT_ID = { "IDC_QUALITY_0", "IDC_QUALITY_1", "IDC_QUALITY_2", "IDC_QUALITY_3", "IDC_QUALITY_4" };
	private static readonly Color[] QUALITY_COLOR = { new Color( 0.6f, 0.3f, 0.8f ), Color.gray, Color.white, Color.green, new Color( 1.0f, 0.8f, 0.0f ) };

	public static int GetQualityIndex( int correction_value )
	{
		// With QUALITY_STEP at 5: -5 or less gives 0, -4 to -1 gives 1, 0 gives 2, 1 to 4 gives 3,
		// and 5 or more gives 4. For example, -2 gives 1.
		if( correction_value <= -QUALITY_STEP )return 0;
		if( correction_value < 0 )return 1;
		if( correction_value == 0 )return 2;
		if( correction_value < QUALITY_STEP )return 3;
		return 4;
	}

	public static string GetQualityText( int correction_value )
	{
		return QUALITY_TEXT_ID[GetQualityIndex( correction_value )];
	}

	public static Color GetQualityColor( int correction_value )
	{
		return QUALITY_COLOR[GetQualityIndex( correction_value )];
	}
}
