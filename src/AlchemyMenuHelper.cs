/*
 * Static lookups for the alchemy menu: they map a recipe type to its category icon, map a recipe
 * to the icon of the item it produces through ParameterManager, and map a crafting result plus a
 * slot index to a skill ID. The private constructor means the class is only used through these
 * static methods.
 */
using UnityEngine;

/// <summary>
/// Helperクラス
/// </summary>
public class AlchemyMenuHelper {
    // 初期化はできない
	private AlchemyMenuHelper() {}

    /// <summary>
	/// レシピタイプ毎のアイコンを取得します。<br/>
    /// 現時点は分類アイコンを取ってきています。
	/// </summary>
	public static Texture GetTypeIcon(RECIPE_TYPE type) {
		switch (type) {
		case RECIPE_TYPE.ARMOR:
			return MahotobiUtility.GetArmorTypeIconTexture();
		case RECIPE_TYPE.WEAPON:
			return MahotobiUtility.GetWeaponTypeIconTexture();
		case RECIPE_TYPE.ITEM:
			return MahotobiUtility.GetItemTypeIconTexture();
		// Any value other than the three handled types is logged and falls through to return null.
		default:
			DebugLog.LogError(type + "は未定義のレシピタイプです。");
			break;
		}
		return null;
	}

    /// <summary>
	/// 結果アイテムのアイコンを取得します。
	/// </summary>
	public static Texture GetRecipeIcon(RecipeParam recipe) {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
			
		// Returns null without logging when the master lookup for result_id finds nothing or when
		// recipe_type matches none of the cases.
		switch ((RECIPE_TYPE)recipe.recipe_type) {
		case RECIPE_TYPE.ARMOR:
			ArmorParam armorParam = paramManager.GetArmorParam(recipe.result_id);
			if (armorParam == null) {
				break;
			}
			return MahotobiUtility.GetArmorIconTexture(armorParam.icon_id);

		case RECIPE_TYPE.ITEM:
			ItemParam itemParam = paramManager.GetItemParam(recipe.result_id);
			if (itemParam == null) {
				break;
			}
			return MahotobiUtility.GetItemIconTexture(itemParam.icon_id);

		case RECIPE_TYPE.WEAPON:
			WeaponParam weapon = paramManager.GetWeaponParam(recipe.result_id);
			if (weapon == null) {
				break;
			}
			return MahotobiUtility.GetWeaponIconTexture(weapon.icon_id);
		}
		return null;
	}

	/// <summary>
	/// スキルIDを取得する。
	/// </summary>
	public static int GetSkillId(int index, AlchemyResultInfo resultInfo) {
		int result = 0;

		// A weapon takes priority over armor. For a weapon, index 0 to 3 picks an action skill
		// (index 2 gives action_skill_id_3) and any other index leaves 0. Armor ignores index and
		// returns its single passive skill.
		if (resultInfo.userWeapon != null) {
			switch (index) {
			case 0 : result = resultInfo.userWeapon.action_skill_id_1;break;
			case 1 : result = resultInfo.userWeapon.action_skill_id_2;break;
			case 2 : result = resultInfo.userWeapon.action_skill_id_3;break;
			case 3 : result = resultInfo.userWeapon.action_skill_id_4;break;
			}
		} else if (resultInfo.userArmor != null) {
			result = resultInfo.userArmor.passive_skill_id;
		}

		return result;
	}
}
