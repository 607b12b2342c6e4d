/*
 * Holds one crafting result for AlchemyResultWindow.Show, which reads the user weapon or armor
 * that matches the recipe type.
 */
using System.Collections.Generic;

/// <summary>
/// アイテム製造のリザルト情報
/// </summary>
public class AlchemyResultInfo {
	public RecipeParam recipe { get; set; }
	public int rarity { get; set; }
	public UserItemParam userItem { get; set; }
	public UserWeaponParam userWeapon { get; set; }
	public UserArmorParam userArmor { get; set; }
	public List<int> skillIdList { get; set; }
	public int hero_id { get; set; }
	public int stepup { get; set; }
}
