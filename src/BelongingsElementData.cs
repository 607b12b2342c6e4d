/*
 * Holds the data for one inventory menu entry, using a single property bag for items, weapons,
 * armour, accessories and attachments, so only the fields for the entry's category carry meaning.
 * BelongingsDetailComponent reads category to choose its labels and lookups. It uses userWeaponId
 * or userArmorId to find the owned instance in the menu's response, and itemId, weaponId or
 * armorId for icons. For the upgrade check it uses strengthening together with
 * strengtheningGroupId. The properties hold no logic.
 */
using UnityEngine;

public class BelongingsElementData
{
	// 識別用
	public int handle                                  { get; set; }
	// 複数選択可能か
	public bool isMultiSelect                          { get; set; }
	// 装備しているか
	public bool isEquip                                { get; set; }
	// 装備してるヒーローのID
	public int equipHeroId                             { get; set; }
	// 子装備中か(防具専用)
	public bool isSubEquip                             { get; set; }
	// アイコンのパス
	public string iconPath                             { get; set; }
	// 入手した日
 	public int getDate                                 { get; set; }
	// 価格（売却時）
	public int unitPrice                               { get; set; }
	
	
	/// <summary>
	///カテゴリー
	/// </summary>
	public BelongingsMenuDefines.BELONGINGS_CATEGORY category                    { get; set; }
	public BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY itemCategory           { get; set; }
	
	/// <summary>
	/// アイテム系
	/// </summary>
	public int itemId                                  { get; set; }
	public int userItemId                              { get; set; }
	public string name                                 { get; set; }
	public string description                          { get; set; }
	public int count                                   { get; set; }
	
	/// <summary>
	/// 防具系
	/// </summary>
	public int armorId                                 { get; set; }
	/// <summary>
	/// The detail view also uses these armour ids for accessory and attachment entries.
	/// </summary>
	public int userArmorId                             { get; set; }

	/// <summary>
	/// 武器系
	/// </summary>
	public int weaponId                                { get; set; }
	/// <summary>
	/// userWeaponId identifies the owned instance and weaponId the master weapon; the correction
	/// re-roll sends the former and the skill-list request sends the latter.
	/// </summary>
	public int userWeaponId                            { get; set; }
	public WEAPON_TYPE weapon_type                     { get; set; }
	public EquipDefine.ARMOR_TYPE armor_type           { get; set; }
	
	/// <summary>
	/// ステータス系
	/// </summary>
	public int phyAtk                                  { get; set; }
	public int phyDef                                  { get; set; }
	public int magAtk                                  { get; set; }
	public int magDef                                  { get; set; }
	public int critical                                { get; set; }
	public int avoid                                   { get; set; }
	public int dex                                     { get; set; }
	public int hp                                      { get; set; }
	public int sp                                      { get; set; }

	// 次の補正値
	public int nextPhyAtk                              { get; set; }
	public int nextPhyDef                              { get; set; }
	public int nextMagAtk                              { get; set; }
	public int nextMagDef                              { get; set; }
	public int nextCritical                            { get; set; }
	public int nextAvoid                               { get; set; }
	public int nextDex                                 { get; set; }
	public int nextHp                                  { get; set; }
	public int nextSp                                  { get; set; }
	
	/// <summary>
	/// スキル
	/// </summary>
	public int skillFrameCount                         { get; set; }
	/// <summary>
	/// The detail view reads entries only below skillFrameCount and at most four, treating a
	/// skillId of 0 or less as an empty frame.
	/// </summary>
	public BelongingsMenuDefines.BELONGINGS_SKILL_INFO[]   skillInfoArray                      { get; set; }
	
	/// <summary>
	/// レア度
	/// </summary>
	public int strengthening          { get; set; }
	/// <summary>
	/// Rarity selects the name colour in the detail view. The strengthening value above is the
	/// current level, and the upgrade check looks up that level plus one.
	/// </summary>
	public int rarity                 { get; set; }
	
	/// <summary>
	/// 強化ID
	/// </summary>
	public int strengtheningGroupId   { get; set; }
	
	/// <summary>
	/// 持ち込んでいるか
	/// </summary>
	public BelongingsMenuDefines.BRING_PLACE_TYPE bringPlaceType { get; set; }
	
	/// <summary>
	/// ソート時の順位
	/// </summary>
	public int order { get; set; }
	
	/// <summary>
	/// 選択済みか
	/// </summary>
	public bool isFrame { get; set; }
	
	/// <summary>
	/// 防具種別：アクセ用ステータス
	/// </summary>
	public int strArmor { get; set; }
	/// <summary>
	/// These accessory stats are shown only in the accessory label group.
	/// </summary>
	public int dexArmor { get; set; }
	public int agiArmor { get; set; }
	public int intArmor { get; set; }
	public int vitArmor { get; set; }
	
}
