/*
 * Holds the game's master parameter tables as in-memory lists and answers lookups over them. The
 * tables are filled in one of two ways. LoadParameter reads local files synchronously.
 * LoadParameterByNetworkSync parses a server JSON object one table per frame, raises a completion
 * flag, and can then swap text fields for strings from the message table. Nearly every getter
 * scans its list linearly, returns the first match, and returns null when nothing matches, usually
 * after logging an error. The public LoadParamListByJSON and LoadParamByJSON overloads build
 * instances of any parameter class by matching JSON keys to its public fields through reflection.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using ParamDef;

public class ParameterManager
{
	/// <summary>
	/// Every table starts as an empty list, so getters called before any load just find nothing.
	/// The list getters hand out these live list objects, not copies.
	/// </summary>
	List<WeaponParam> m_weaponParam = new List<WeaponParam>();
	List<ActionSkillParam> m_ActionSkillParam = new List<ActionSkillParam>();
	List<ArmorParam> m_armorParam = new List<ArmorParam>();
	List<SpeffectParam> m_spEffectParam = new List<SpeffectParam>();
	List<HeroParam> m_heroParam = new List<HeroParam>();
	List<ChrAnimParam> m_chrAnimParam = new List<ChrAnimParam>();
	List<DamageParam> m_damageParam = new List<DamageParam>();
	List<BulletParam> m_bulletParam = new List<BulletParam>();
	List<DungeonParam> m_dungeonParam = new List<DungeonParam>();
	List<DungeonStageParam> m_stageParam = new List<DungeonStageParam>();
	List<DungeonStageFloorParam> m_dungeonStageFloorParam = new List<DungeonStageFloorParam>();
	List<PanelParam> m_panelparam = new List<PanelParam>();
	List<PanelRateParam> m_panelRateParam = new List<PanelRateParam>();
	List<SurpriseRateParam> m_surpriseRateParam = new List<SurpriseRateParam>();
	List<ConditionsParam> m_ConditionsParam = new List<ConditionsParam>();
	List<SurpriseParam> m_surpriseParam = new List<SurpriseParam>();
	List<CommonParam> m_commonParam = new List<CommonParam>();
	List<EnemyParam> m_enemyParam = new List<EnemyParam>();
	List<EnemyPartsParam> m_enemyPartsParam = new List<EnemyPartsParam>();
	List<ChickenParam> m_chickenParam = new List<ChickenParam>();
	List<ChickenEggRateParam> m_chickenEggRateParam = new List<ChickenEggRateParam>();
	List<ChickenExitRateParam> m_chickenExitRateParam = new List<ChickenExitRateParam>();
	List<TreasureParam> m_treasureParam = new List<TreasureParam>();
	List<TreasureRateParam> m_treasureRateParam = new List<TreasureRateParam>();
	List<TreasureItemRateParam> m_treasureItemRateParam = new List<TreasureItemRateParam>();
	List<PanelIgnoreParam> m_panelIgnoreParam = new List<PanelIgnoreParam>();
	List<PassiveSkillParam> m_passiveSkillParam = new List<PassiveSkillParam>();
	List<TacticalParam> m_tacticalParam = new List<TacticalParam>();
	List<BattlePointParam> m_battlePointParam = new List<BattlePointParam>();
	List<RatingAnimParam> m_ratingAnimParam = new List<RatingAnimParam>();
	List<TacticalRankParam> m_tacticalRankParam = new List<TacticalRankParam>();
	List<TitleAnimParam> m_titleAnimParam = new List<TitleAnimParam>();
	List<ItemParam> m_itemParam = new List<ItemParam>();
    /// <summary>
    /// Filled only from the "item_action" JSON key. LoadParameter never reads it from a file.
    /// </summary>
    List<ItemActionParam> m_itemActionParam = new List<ItemActionParam>();
	List<RecipeParam> m_recipeParam = new List<RecipeParam>();
	List<AlchemyRateParam> m_alchemyRateParam = new List<AlchemyRateParam>();
	List<GachaParam> m_gachaParam = new List<GachaParam>();
	List<GachaDetailParam> m_gachaDetailParam = new List<GachaDetailParam>();
	List<GachaLimitCountParam> m_gachaLimitCountParam = new List<GachaLimitCountParam>();
	List<MagicStoneShopParam> m_magicStoneShopParam = new List<MagicStoneShopParam>();
	List<ShopParam> m_shopParam = new List<ShopParam>();
	List<BattleTurnMessageParam> m_battleTurnMessageParam = new List<BattleTurnMessageParam>();
	List<TitleParam> m_titleParam = new List<TitleParam>();
	List<ArmorStrengtheningParam> m_armorStrengtheningParam = new List<ArmorStrengtheningParam>();
	List<WeaponStrengtheningParam> m_weaponStrengtheningParam = new List<WeaponStrengtheningParam>();
	List<HeroLevelParam> m_heroLevelParam = new List<HeroLevelParam>();
	/// <summary>
	/// Filled only from the "hero_story" JSON key. It is still localized by _Localization.
	/// </summary>
	List<HeroStoryParam> m_heroStoryParam = new List<HeroStoryParam>();
	List<AdParam> m_adParam = new List<AdParam>();
	List<AdSettingParam> m_adSettingParam = new List<AdSettingParam>();
	List<PostParam> m_postParam = new List<PostParam>();
	List<BannerParam> m_bannerParam = new List<BannerParam>();
	/// <summary>
	/// Filled only from the "message" JSON key. GetMessage, and through it _Localization, read
	/// their text from here.
	/// </summary>
	List<MessageParam> m_messageParam = new List<MessageParam>();
	List<HeroPictureParam> m_heroPictureParam = new List<HeroPictureParam>();
	List<MagicStoneThanksParam> m_magicStoneThanksParam = new List<MagicStoneThanksParam>();
	List<MagicStoneThanksMemberParam> m_magicStoneThanksMemberParam = new List<MagicStoneThanksMemberParam>();
	List<TrainingParam> m_trainingParam = new List<TrainingParam>();
	List<TrainingMenuParam> m_trainingMenuParam = new List<TrainingMenuParam>();
	/// <summary>
	/// Filled only from the "voice" JSON key. The voice getters skip rows whose rate is 0.
	/// </summary>
	List<VoiceParam> m_voiceParam = new List<VoiceParam>();
	List<DestinyCardParam> m_destinyCardParam = new List<DestinyCardParam>();
	List<DestinyCardRateParam> m_destinyCardRateParam = new List<DestinyCardRateParam>();
	List<TipsParam> m_tipsParam = new List<TipsParam>();
	List<TutorialParam> m_tutorialParam = new List<TutorialParam>();
	List<TutorialHeroParam> m_tutorialHeroParam = new List<TutorialHeroParam>();
	List<HintParam> m_hintParam = new List<HintParam>();

	/// <summary>
	/// Completion flag for the JSON load. It is cleared before parsing starts and set by
	/// _LoadParameterByJsonObj once every key has been visited. _LoadParameterByJson polls it every
	/// frame.
	/// </summary>
	bool m_loadJson = false;

	public ParameterManager()
	{
	}
	
	~ParameterManager()
	{
	}
	
	/// <summary>
	/// Holds no static instance of its own. It returns whatever instance GameManager currently
	/// owns, so this must not be called before GameManager exists.
	/// </summary>
	public static ParameterManager	 GetInstance() {
		return GameManager.GetInstance().GetParamManager();
	}
	
	/// <summary>
	/// パラメータマネージャ初期化
	/// </summary>
	public void Initialize()
	{
	}

	/// <summary>
	/// Each string is the file name handed to ParameterImporter, not the type name; for example
	/// SpeffectParam is read from "SpEffectParam". Tables not listed here keep their current
	/// contents: message, hero story, item action, training, training menu, voice and the destiny
	/// card tables. No localization pass runs after this load.
	/// </summary>
	public void LoadParameter()
	{
		// ファイルの読み込み
		this._LoadParam<HeroParam>(ref m_heroParam, "HeroParam");
		this._LoadParam<WeaponParam>(ref m_weaponParam, "WeaponParam");
		this._LoadParam<ArmorParam>(ref m_armorParam, "ArmorParam");
		this._LoadParam<ActionSkillParam>(ref m_ActionSkillParam, "ActionSkillParam");
		this._LoadParam<DungeonParam>(ref m_dungeonParam, "DungeonParam");
		this._LoadParam<DungeonStageParam>(ref m_stageParam, "DungeonStageParam");
		this._LoadParam<DungeonStageFloorParam>(ref m_dungeonStageFloorParam, "DungeonStageFloorParam");
		this._LoadParam<ChrAnimParam>(ref m_chrAnimParam, "ChrAnimParam");
		this._LoadParam<PanelParam>(ref m_panelparam, "PanelParam");
		this._LoadParam<PanelRateParam>(ref m_panelRateParam, "PanelRateParam");
		this._LoadParam<DamageParam>(ref m_damageParam, "DamageParam");
		this._LoadParam<SpeffectParam>(ref m_spEffectParam, "SpEffectParam");
		this._LoadParam<SurpriseRateParam>(ref m_surpriseRateParam, "SurpriseRateParam");
		this._LoadParam<ConditionsParam>(ref m_ConditionsParam, "ConditionsParam");
		this._LoadParam<SurpriseParam>(ref m_surpriseParam, "SurpriseParam");
		this._LoadParam<CommonParam>(ref m_commonParam, "CommonParam");
		this._LoadParam<BulletParam>(ref m_bulletParam, "BulletParam");
		this._LoadParam<EnemyParam>(ref m_enemyParam, "EnemyParam");
		this._LoadParam<EnemyPartsParam>(ref m_enemyPartsParam, "EnemyPartsParam");
		this._LoadParam<ChickenParam>(ref m_chickenParam, "ChickenParam");
		this._LoadParam<ChickenEggRateParam>(ref m_chickenEggRateParam, "ChickenEggRateParam");
		this._LoadParam<ChickenExitRateParam>(ref m_chickenExitRateParam, "ChickenExitRateParam");
		this._LoadParam<TreasureParam>(ref m_treasureParam, "TreasureParam");
		this._LoadParam<TreasureRateParam>(ref m_treasureRateParam, "TreasureRateParam");
		this._LoadParam<TreasureItemRateParam>(ref m_treasureItemRateParam, "TreasureItemRateParam");
		this._LoadParam<PanelIgnoreParam>(ref m_panelIgnoreParam, "PanelIgnoreParam");
		this._LoadParam<PassiveSkillParam>(ref m_passiveSkillParam, "PassiveSkillParam");
		this._LoadParam<BattlePointParam>(ref m_battlePointParam, "BattlePointParam");
		this._LoadParam<TacticalParam>(ref m_tacticalParam, "TacticalParam");
		this._LoadParam<RatingAnimParam>(ref m_ratingAnimParam, "RatingAnimParam");
		this._LoadParam<TacticalRankParam>(ref m_tacticalRankParam, "TacticalRankParam");
		this._LoadParam<TitleAnimParam>(ref m_titleAnimParam, "TitleAnimParam");
		this._LoadParam<ItemParam>(ref m_itemParam, "ItemParam");
		this._LoadParam<RecipeParam>(ref m_recipeParam, "RecipeParam");
		this._LoadParam<AlchemyRateParam>(ref m_alchemyRateParam, "AlchemyRateParam");
		this._LoadParam<GachaParam>(ref m_gachaParam, "GachaParam");
		this._LoadParam<GachaDetailParam>(ref m_gachaDetailParam, "GachaDetailParam");
		this._LoadParam<GachaLimitCountParam>(ref m_gachaLimitCountParam, "GachaLimitCountParam");
		this._LoadParam<MagicStoneShopParam>(ref m_magicStoneShopParam, "MagicStoneShopParam");
		this._LoadParam<ShopParam>(ref m_shopParam, "ShopParam");
		this._LoadParam<BattleTurnMessageParam>(ref m_battleTurnMessageParam, "BattleTurnMessageParam");
		this._LoadParam<TitleParam>(ref m_titleParam, "TitleParam");
		this._LoadParam<ArmorStrengtheningParam>(ref m_armorStrengtheningParam, "ArmorStrengtheningParam");
		this._LoadParam<WeaponStrengtheningParam>(ref m_weaponStrengtheningParam, "WeaponStrengtheningParam");
		this._LoadParam<HeroLevelParam>(ref m_heroLevelParam, "HeroLevelParam");
		this._LoadParam<AdParam>(ref m_adParam, "AdParam");
		this._LoadParam<AdSettingParam>(ref m_adSettingParam, "AdSettingParam");
		this._LoadParam<PostParam>(ref m_postParam, "PostParam");
		this._LoadParam<BannerParam>(ref m_bannerParam, "BannerParam");
		this._LoadParam<HeroPictureParam>(ref m_heroPictureParam, "HeroPictureParam");
		this._LoadParam<MagicStoneThanksParam>(ref m_magicStoneThanksParam, "MagicStoneThanksParam");
		this._LoadParam<MagicStoneThanksMemberParam>(ref m_magicStoneThanksMemberParam, "MagicStoneThanksMemberParam");
		this._LoadParam<TipsParam>(ref m_tipsParam, "TipsParam");
		this._LoadParam<TutorialParam>(ref m_tutorialParam, "TutorialParam");
		this._LoadParam<TutorialHeroParam>(ref m_tutorialHeroParam, "TutorialHeroParam");
		this._LoadParam<HintParam>(ref m_hintParam, "HintParam");
	}

	/// <summary>
	/// After loading, each listed field holds a message key, and this pass overwrites it with the
	/// text GetMessage returns. It must run only once per load. A second run would use already
	/// translated text as keys, miss, log an error for each, and leave empty strings behind. Any
	/// key missing from the message table also becomes an empty string.
	/// </summary>
	private void _Localization()
	{
        this._LocalizationByParam<HeroParam>(ref m_heroParam, "name");
        this._LocalizationByParam<HeroParam>(ref m_heroParam, "wallpaper_name");
        this._LocalizationByParam<HeroParam>(ref m_heroParam, "text");
        this._LocalizationByParam<WeaponParam>(ref m_weaponParam, "name");
        this._LocalizationByParam<WeaponParam>(ref m_weaponParam, "text");
        this._LocalizationByParam<ArmorParam>(ref m_armorParam, "name");
        this._LocalizationByParam<ArmorParam>(ref m_armorParam, "text");
        this._LocalizationByParam<ItemParam>(ref m_itemParam, "name");
        this._LocalizationByParam<ItemParam>(ref m_itemParam, "text");
        this._LocalizationByParam<PassiveSkillParam>(ref m_passiveSkillParam, "name");
        this._LocalizationByParam<PassiveSkillParam>(ref m_passiveSkillParam, "text");
        this._LocalizationByParam<ActionSkillParam>(ref m_ActionSkillParam, "name");
        this._LocalizationByParam<ActionSkillParam>(ref m_ActionSkillParam, "text");
        this._LocalizationByParam<DungeonParam>(ref m_dungeonParam, "name");
        this._LocalizationByParam<DungeonStageParam>(ref m_stageParam, "name");
        this._LocalizationByParam<DungeonStageParam>(ref m_stageParam, "detail");
        this._LocalizationByParam<ConditionsParam>(ref m_ConditionsParam, "name");
        this._LocalizationByParam<SurpriseParam>(ref m_surpriseParam, "name");
        this._LocalizationByParam<SurpriseParam>(ref m_surpriseParam, "message");
        this._LocalizationByParam<EnemyParam>(ref m_enemyParam, "name");
        this._LocalizationByParam<TacticalParam>(ref m_tacticalParam, "name");
        this._LocalizationByParam<BattlePointParam>(ref m_battlePointParam, "name");
        this._LocalizationByParam<GachaParam>(ref m_gachaParam, "title");
        this._LocalizationByParam<GachaParam>(ref m_gachaParam, "description_text");
        this._LocalizationByParam<GachaParam>(ref m_gachaParam, "appearance_text");
        this._LocalizationByParam<MagicStoneShopParam>(ref m_magicStoneShopParam, "name");
        this._LocalizationByParam<MagicStoneShopParam>(ref m_magicStoneShopParam, "purchase_message");
        this._LocalizationByParam<ShopParam>(ref m_shopParam, "name");
        this._LocalizationByParam<BattleTurnMessageParam>(ref m_battleTurnMessageParam, "message");
        this._LocalizationByParam<TitleParam>(ref m_titleParam, "name");
        this._LocalizationByParam<TutorialParam>(ref m_tutorialParam, "text");
        this._LocalizationByParam<HeroStoryParam>(ref m_heroStoryParam, "title");
        this._LocalizationByParam<PostParam>(ref m_postParam, "title");
        this._LocalizationByParam<PostParam>(ref m_postParam, "messeage");
        this._LocalizationByParam<HeroPictureParam>(ref m_heroPictureParam, "name");
        this._LocalizationByParam<MagicStoneThanksParam>(ref m_magicStoneThanksParam, "message");
        this._LocalizationByParam<TrainingMenuParam>(ref m_trainingMenuParam, "name");
        this._LocalizationByParam<DestinyCardParam>(ref m_destinyCardParam, "name");
        this._LocalizationByParam<DestinyCardParam>(ref m_destinyCardParam, "message");
        this._LocalizationByParam<TipsParam>(ref m_tipsParam, "title");
        this._LocalizationByParam<TipsParam>(ref m_tipsParam, "text");
	}

    /// <summary>
    /// Precondition: name must be a public field of T. Otherwise fieldName is null and the first
    /// row throws; with an empty list the loop never runs, so nothing fails. A null field value
    /// also throws on ToString. Assigning the string back only works because every field listed in
    /// _Localization is string-typed.
    /// </summary>
    private void _LocalizationByParam<T>(ref List<T> list, string name) where T : class, new()
    {
        Type type = typeof(T);
        System.Reflection.FieldInfo fieldName = type.GetField(name);

        foreach (var param in list)
        {
            object key = fieldName.GetValue(param);
            string tutorialText = GetMessage(key.ToString());
            fieldName.SetValue(param, tutorialText);
        }
    }

    public void LoadParameterByNetworkSync(string json, bool isLocalize = true, Action callback = null)
    {
        // The payload's top level must be a JSON object. Its "master_version" entry is recorded in
        // system data before any table loads, and the same object is then walked key by key.
        Dictionary<string, object> jsonObj = Json.Deserialize(json) as Dictionary<string, object>;
        GameDataManager.GetInstance().GetSystemData().SetMasterVersion(jsonObj.Get("master_version").ToString());
        // Cleared here, before the coroutine is queued, so code that checks the flag right after
        // this call cannot see the finished state of a previous load.
        m_loadJson = false;
        // The callback goes to CoroutineManager.ExecuteCoroutine along with the outer coroutine.
        // Table parsing itself runs in the separate inner coroutine started in
        // _LoadParameterByJson.
        CoroutineManager.ExecuteCoroutine(_LoadParameterByJson(jsonObj, isLocalize), callback);
    }

    /// <summary>
    /// Starts the table parser as its own coroutine and waits for its flag, not its enumerator.
    /// Localization runs only after every table, including "message", has been parsed, whatever the
    /// key order in the JSON.
    /// </summary>
    private IEnumerator _LoadParameterByJson(IDictionary jsonObj, bool isLocalize = true)
    {
        m_loadJson = false;
        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        // Started on the GameManager's CoroutineManager instance, so it runs independently of the
        // coroutine that is polling.
        coroutineManager.StartCoroutine(_LoadParameterByJsonObj(jsonObj));
        while (!m_loadJson)
        {
            // Yields one frame per check. If the inner coroutine never sets m_loadJson, this loop
            // keeps waiting and localization never runs.
            yield return null;
        }
        // With isLocalize false, the text fields keep the raw message keys that came from the
        // server.
        if (isLocalize)
        {
            _Localization();
        }
    }

    /// <summary>
    /// Converts each top-level array into its table. Values that are not arrays, such as the
    /// "master_version" string, and empty arrays are skipped. The continue also skips the frame
    /// yield, so they cost no time. Keys not handled by the switch still consume one frame.
    /// </summary>
    private IEnumerator _LoadParameterByJsonObj(IDictionary jsonObj)
    {
        int count = 0;
        foreach (String key in jsonObj.Keys)
        {
            IList rows = jsonObj[key] as IList;
            // An empty array is skipped here and never reaches _LoadParamByJSON, so an empty
            // server table leaves the existing rows in place rather than clearing them.
            if (rows == null || rows.Count == 0)
            {
                continue;
            }

            try
            {
            // Each case clears its list and refills it in place, so callers already holding a list
            // from a getter see the new rows.
            switch (key)
            {
                case "armor":
                    this._LoadParamByJSON<ArmorParam>(m_armorParam, rows);
                    break;
                case "bullet":
                    this._LoadParamByJSON<BulletParam>(m_bulletParam, rows);
                    break;
                case "chr_anim":
                    this._LoadParamByJSON<ChrAnimParam>(m_chrAnimParam, rows);
                    break;
                case "common":
                    //定型文パラメータ
                    this._LoadParamByJSON<CommonParam>(m_commonParam, rows);
                    break;
                case "conditions":
                    //状態異常パラメータ
                    this._LoadParamByJSON<ConditionsParam>(m_ConditionsParam, rows);
                    break;
                case "damage":
                    this._LoadParamByJSON<DamageParam>(m_damageParam, rows);
                    break;
                case "dungeon":
                    //ダンジョンパラメータ
                    this._LoadParamByJSON<DungeonParam>(m_dungeonParam, rows);
                    break;
                case "enemy":
                    //エネミーパラメータ
                    this._LoadParamByJSON<EnemyParam>(m_enemyParam, rows);
                    break;
                case "enemy_parts":
                    //エネミー撃破可能パーツパラメータ
                    this._LoadParamByJSON<EnemyPartsParam>(m_enemyPartsParam, rows);
                    break;
                case "dungeon_stage_floor":
                    //ダンジョンフロア情報パラメータ
                    this._LoadParamByJSON<DungeonStageFloorParam>(m_dungeonStageFloorParam, rows);
                    break;
                case "hero":
                    //ヒーローパラメータ
                    this._LoadParamByJSON<HeroParam>(m_heroParam, rows);
                    break;
                case "panel":
                    //パネルパラメータ
                    this._LoadParamByJSON<PanelParam>(m_panelparam, rows);
                    break;
                case "panel_rate":
                    //パネル発生率パラメータ
                    this._LoadParamByJSON<PanelRateParam>(m_panelRateParam, rows);
                    break;
                case "speffect":
                    this._LoadParamByJSON<SpeffectParam>(m_spEffectParam, rows);
                    break;
                case "dungeon_stage":
                    //ステージパラメータ
                    this._LoadParamByJSON<DungeonStageParam>(m_stageParam, rows);
                    break;
                case "surprise":
                    //サプライズパラメータ
                    this._LoadParamByJSON<SurpriseParam>(m_surpriseParam, rows);
                    break;
                case "surprise_rate":
                    //サプライズ発生率パラメータ
                    this._LoadParamByJSON<SurpriseRateParam>(m_surpriseRateParam, rows);
                    break;
                case "weapon":
                    this._LoadParamByJSON<WeaponParam>(m_weaponParam, rows);
                    break;
                case "action_skill":
                    this._LoadParamByJSON<ActionSkillParam>(m_ActionSkillParam, rows);
                    break;
                case "chicken":
                    //ニワトリパラメータ
                    this._LoadParamByJSON<ChickenParam>(m_chickenParam, rows);
                    break;
                case "chicken_egg_rate":
                    //鶏が卵を産む確率パラメータ
                    this._LoadParamByJSON<ChickenEggRateParam>(m_chickenEggRateParam, rows);
                    break;
                case "chicken_exit_rate":
                    //鶏が逃げる確率パラメータ
                    this._LoadParamByJSON<ChickenExitRateParam>(m_chickenExitRateParam, rows);
                    break;
                case "treasure":
                    //宝箱パラメータ
                    this._LoadParamByJSON<TreasureParam>(m_treasureParam, rows);
                    break;
                case "treasure_rate":
                    //宝箱出現オッズパラメータ
                    this._LoadParamByJSON<TreasureRateParam>(m_treasureRateParam, rows);
                    break;
                case "treasure_item_rate":
                    //宝箱から入手できるアイテムオッズパラメータ
                    this._LoadParamByJSON<TreasureItemRateParam>(m_treasureItemRateParam, rows);
                    break;
                case "passive_skill":
                    //パッシブスキルパラメータ
                    this._LoadParamByJSON<PassiveSkillParam>(m_passiveSkillParam, rows);
                    break;
                case "tactical":
                    //タクティカルパラメータ
                    this._LoadParamByJSON<TacticalParam>(m_tacticalParam, rows);
                    break;
                case "battle_point":
                    //対戦ポイントパラメータ
                    this._LoadParamByJSON<BattlePointParam>(m_battlePointParam, rows);
                    break;
                case "rating_anim":
                    //レーティングアニメパラメータ
                    this._LoadParamByJSON<RatingAnimParam>(m_ratingAnimParam, rows);
                    break;
                case "tactical_rank":
                    //タクティカルランクパラメータ
                    this._LoadParamByJSON<TacticalRankParam>(m_tacticalRankParam, rows);
                    break;
                case "title_anim":
                    //称号アニメーションパラメータ
                    this._LoadParamByJSON<TitleAnimParam>(m_titleAnimParam, rows);
                    break;
                case "item":
                    //アイテムパラメータ
                    this._LoadParamByJSON<ItemParam>(m_itemParam, rows);
                    break;
                case "item_action":
                    //アイテムアクションパラメータ
                    this._LoadParamByJSON<ItemActionParam>(m_itemActionParam, rows);
                    break;
                case "recipe":
                    // レシピパラメータ
                    this._LoadParamByJSON<RecipeParam>(m_recipeParam, rows);
                    break;
                case "alchemy_rate":
                    // 錬金結果オッズパラメータ
                    this._LoadParamByJSON<AlchemyRateParam>(m_alchemyRateParam, rows);
                    break;
                case "gacha":
                    // ガチャパラメータ
                    this._LoadParamByJSON<GachaParam>(m_gachaParam, rows);
                    break;
                case "gacha_detail":
                    // ガチャ抽選詳細パラメータ
                    this._LoadParamByJSON<GachaDetailParam>(m_gachaDetailParam, rows);
                    break;
                case "gacha_limit_count":
                    this._LoadParamByJSON<GachaLimitCountParam>(m_gachaLimitCountParam, rows);
                    break;
                case "magic_stone_shop":
                    this._LoadParamByJSON<MagicStoneShopParam>(m_magicStoneShopParam, rows);
                    break;
                case "shop":
                    this._LoadParamByJSON<ShopParam>(m_shopParam, rows);
                    break;
                case "battle_turn_message":
                    this._LoadParamByJSON<BattleTurnMessageParam>(m_battleTurnMessageParam, rows);
                    break;
                case "title":
                    this._LoadParamByJSON<TitleParam>(m_titleParam, rows);
                    break;
                case "armor_strengthening":
                    this._LoadParamByJSON<ArmorStrengtheningParam>(m_armorStrengtheningParam, rows);
                    break;
                case "weapon_strengthening":
                    this._LoadParamByJSON<WeaponStrengtheningParam>(m_weaponStrengtheningParam, rows);
                    break;
                case "hero_level":
                    this._LoadParamByJSON<HeroLevelParam>(m_heroLevelParam, rows);
                    break;
                case "hero_story":
                    this._LoadParamByJSON<HeroStoryParam>(m_heroStoryParam, rows);
                    break;
                case "ad":
                    this._LoadParamByJSON<AdParam>(m_adParam, rows);
                    break;
                case "ad_setting":
                    this._LoadParamByJSON<AdSettingParam>(m_adSettingParam, rows);
                    break;
                case "post":
                    this._LoadParamByJSON<PostParam>(m_postParam, rows);
                    break;
                case "banner":
                    this._LoadParamByJSON<BannerParam>(m_bannerParam, rows);
                    break;
                case "message":
                    this._LoadParamByJSON<MessageParam>(m_messageParam, rows);
                    break;
                case "training":
                    this._LoadParamByJSON<TrainingParam>(m_trainingParam, rows);
                    break;
                case "training_menu":
                    this._LoadParamByJSON<TrainingMenuParam>(m_trainingMenuParam, rows);
                    break;
                case "hero_picture":
                    this._LoadParamByJSON<HeroPictureParam>(m_heroPictureParam, rows);
                    break;
                case "magic_stone_thanks":
                    this._LoadParamByJSON<MagicStoneThanksParam>(m_magicStoneThanksParam, rows);
                    break;
                case "magic_stone_thanks_member":
                    this._LoadParamByJSON<MagicStoneThanksMemberParam>(m_magicStoneThanksMemberParam, rows);
                    break;
                case "voice":
                    this._LoadParamByJSON<VoiceParam>(m_voiceParam, rows);
                    break;
                case "destiny_card":
                    this._LoadParamByJSON<DestinyCardParam>(m_destinyCardParam, rows);
                    break;
                case "destiny_card_rate":
                    this._LoadParamByJSON<DestinyCardRateParam>(m_destinyCardRateParam, rows);
                    break;
                case "tips":
                    this._LoadParamByJSON<TipsParam>(m_tipsParam, rows);
                    break;
                case "tutorial":
                    this._LoadParamByJSON<TutorialParam>(m_tutorialParam, rows);
                    break;
                case "tutorial_hero":
                    this._LoadParamByJSON<TutorialHeroParam>(m_tutorialHeroParam, rows);
                    break;
                case "hint":
                    this._LoadParamByJSON<HintParam>(m_hintParam, rows);
                    break;
            }
            }
            catch (Exception e)
            {
                // A failing table is logged with its key, and the loop moves on to the next key.
                // Because the list was cleared first, that table keeps only the rows parsed before
                // the exception.
                DebugLog.LogError("[" + key + "] " + e.Message);
            }
            ++count;

            // フレームを跨ぐ
            yield return null;
        }

        // Reached only after the last key. For example, with five non-empty arrays the loop has
        // yielded five times, so the flag turns true on the fifth resumed frame at the earliest.
        m_loadJson = true;
    }
	
	/// <summary>
	/// パラメータファイル読み込み
	/// </summary>
	/// <param name="list">[out]パラメータリスト</param>
	/// <param name="name">パラメータファイル名</param>
	private void _LoadParam<T>(ref List<T> list, string name) where T : class, new()
	{
		// ParameterImporter reads the named file with UTF-8 decoding.
		string sourceText = ParameterImporter.ReadFile(name, "UTF-8");
		// An empty or missing file keeps the existing list. Otherwise the field is replaced by a
		// new list object, so lists handed out earlier by getters keep the old rows. The JSON path
		// instead refills the same list in place.
		if (!string.IsNullOrEmpty(sourceText)) {
			list = ParameterImporter.GetParam<T>(sourceText);
		}
	}

	// サーバーから取得したデータからロードする
	private void _LoadParamByJSON<T>(List<T> list, IList rows) where T : class, new()
	{
		// Null rows leave the table untouched. Empty arrays are already filtered out by the
		// caller, so Clear is reached only when there is at least one row.
		if(rows == null)
		{
			return;
		}

		// Cleared in place, so a reload replaces rows rather than appending them, and references
		// held elsewhere see the new contents.
		list.Clear();

		Type type = typeof(T);

		for (int i = 0; i < rows.Count; i++) 
		{
			// Every row must be a JSON object. Any other value fails the cast, and the exception
			// ends the load of this table.
			System.Collections.IDictionary rec = (System.Collections.IDictionary)rows[i];
			T param = new T();
			
			foreach(String key in rec.Keys)
			{
				object item =rec[key];
				// Type.GetField with only a name finds public instance fields, matched by exact
				// spelling. A JSON key with no such field is logged with the object's text and
				// skipped, and the field keeps its constructed default.
				System.Reflection.FieldInfo fieldItem = type.GetField(key);
				if(fieldItem == null)
				{
					DebugLog.LogError("[" + param + "]フィールドが無効[" + key + "]");
					continue;
				}
				// Values are converted from their text form, so a JSON number and a numeric string
				// both parse. A null value throws on ToString, and a fractional value such as 1.5
				// fails int.Parse. Either case ends the table's load in the caller's catch block.
				if(fieldItem.FieldType == typeof(int))
				{
					fieldItem.SetValue(param, int.Parse(item.ToString()));
				}
				else if( fieldItem.FieldType == typeof(bool) )
				{
					// A bool is stored as an integer. Values above zero are true, so 2 gives true
					// while 0 and -1 give false. A JSON true or false fails int.Parse.
					fieldItem.SetValue(param, int.Parse(item.ToString()) > 0 );
				}
				else if( fieldItem.FieldType == typeof(double) )
				{
					fieldItem.SetValue(param, double.Parse(item.ToString()) );
				}
				else if( fieldItem.FieldType == typeof(string) )
				{
					fieldItem.SetValue(param, item.ToString() );
				}
				else if( fieldItem.FieldType == typeof(float) )
				{
					// Fields of any type other than int, bool, double, string or float, long
					// included, are left at their defaults in this path. LoadParamByJSON
					// additionally handles long.
					fieldItem.SetValue(param, float.Parse(item.ToString()) );
				}
			}
			
			if(list != null)
			{
				list.Add(param);
			}
		}
	}

    /// <summary>
    /// A value under key that is not an array becomes null through the as cast, which gives an
    /// empty list.
    /// </summary>
    public List<T> LoadParamListByJSON<T>(Dictionary<string,object> jsonObject, string key) where T : class, new()
    {
        IList rows = jsonObject.Get(key) as IList;
        return this.LoadParamListByJSON<T>(rows);
    }
    
    /// <summary>
    /// Never returns null: missing rows give an empty list. Each row must be a JSON object, or the
    /// cast throws to the caller, since nothing here catches it.
    /// </summary>
    public List<T> LoadParamListByJSON<T>(IList rows) where T : class, new()
    {
        List<T> paramList = new List<T>();
        if (rows == null)
        {
            return paramList;
        }

        for (int i = 0; i < rows.Count; i++)
        {
            System.Collections.IDictionary rec = (System.Collections.IDictionary)rows[i];
            T param = this.LoadParamByJSON<T>(rec);
            paramList.Add(param);
        }

        return paramList;
    }

    /// <summary>
    /// If the key holds something other than an object, rec is null and a default-constructed T is
    /// returned.
    /// </summary>
    public T LoadParamByJSON<T>(Dictionary<string, object> jsonObject, string key) where T : class, new()
    {
        IDictionary rec = jsonObject.Get(key) as IDictionary;
        return this.LoadParamByJSON<T>(rec);
    }

    /// <summary>
    /// Unlike the table loader, a null JSON value is tolerated: it stores 0, false or null
    /// according to the field type. A non-null value that does not parse still throws to the
    /// caller. Unknown keys are logged and skipped.
    /// </summary>
    public T LoadParamByJSON<T>(System.Collections.IDictionary rec) where T : class, new()
    {
        Type type = typeof(T);
        System.Reflection.FieldInfo fieldItem ;
        T param = new T();

        if( rec == null )
		{//指定されたキーのジソンが空話だったら初期化された値のまま返す
			return param;
		}

        foreach(String key in rec.Keys)
        {
            object item =rec[key];
            fieldItem = type.GetField(key);
            if(fieldItem == null)
            {
                DebugLog.LogError("[" + param + "]フィールドが無効[" + key + "]");
                continue;
            }
            if(fieldItem.FieldType == typeof(int))
            {
                fieldItem.SetValue(param, (item == null ? 0 : int.Parse(item.ToString())) );
            }
            else if(fieldItem.FieldType == typeof(long))
            {
                fieldItem.SetValue(param, (item == null ? 0 : long.Parse(item.ToString())) );
            }
            else if( fieldItem.FieldType == typeof(bool) )
            {
                fieldItem.SetValue(param, (item == null ? false : int.Parse(item.ToString()) > 0) );
            }
            else if( fieldItem.FieldType == typeof(double) )
            {
                fieldItem.SetValue(param, (item == null ? 0 : double.Parse(item.ToString())) );
            }
            else if( fieldItem.FieldType == typeof(string) )
            {
                fieldItem.SetValue(param, (item == null ? null : item.ToString()) );
            }
            else if( fieldItem.FieldType == typeof(float) )
            {
                fieldItem.SetValue(param, (item == null ? 0 : float.Parse(item.ToString())) );
            }
        }

        return param;
    }

	/// <summary>
	/// 武器パラメータ取得
	/// </summary>
	/// <returns>武器パラメータ</returns>
	/// <param name="weaponId">Weapon identifier.</param>
	public WeaponParam GetWeaponParam(int weaponId)
	{
		// Returns the first row with a matching id. Ids of 0 or below are treated as "no weapon"
		// and return null without logging.
		foreach (WeaponParam wp in m_weaponParam)
		{
			if(wp.id== weaponId)
			{
				return wp;
			}
		}
        if (weaponId > 0)
        {
            DebugLog.LogError("指定された武器パラメータは存在しないですID:" + weaponId);
        }
		return null;
	}

	public List<WeaponParam> GetWeaponParamList() { return m_weaponParam; }

	/// <summary>
	/// 武器スキルパラメータ取得
	/// </summary>
	/// <returns>武器スキルパラメータ</returns>
	/// <param name="skillId">武器スキルID</param>
	public ActionSkillParam GetActionSkillParam(int skillId)
	{
		// Unlike the weapon lookup, a miss is logged for every id, 0 included.
		foreach (ActionSkillParam ap in m_ActionSkillParam)
		{
			if(ap.id == skillId)
			{
				return ap;
			}
		}
		DebugLog.LogError("指定された武器スキルパラメータは存在しないですID:" + skillId);
		return null;
	}

	public List<ActionSkillParam> GetActionSkillParamList() { return m_ActionSkillParam; }

	/// <summary>
	/// 防具パラメータ取得
	/// </summary>
	/// <returns>防具パラメータ</returns>
	/// <param name="armorId">防具ID</param>
	public ArmorParam GetArmorParam(int armorId)
	{
		// A miss returns null silently, so callers must check for null themselves.
		foreach (ArmorParam ap in m_armorParam)
		{
			if(ap.id == armorId)
			{
				return ap;
			}
		}
		return null;
	}
	
	public List<ArmorParam> GetArmorParamList(){ return m_armorParam;}
	
	/// <summary>
	/// 特殊効果パラメータ取得
	/// </summary>
	/// <returns>SP効果パラメータ</returns>
	/// <param name="spEffectId">SPエフェクトID</param>
	public SpeffectParam GetSpEffectParam(int spEffectId)
	{
		foreach (SpeffectParam sp in m_spEffectParam)
		{
			if(sp.id == spEffectId)
			{
				return sp;
			}
		}
		DebugLog.LogError("指定された特殊効果パラメータは存在しないですID:" + spEffectId);
		return null;
	}

	/// <summary>
	/// Matches on the effect type, not the id. When several effects share a type, only the first in
	/// list order is ever returned.
	/// </summary>
	public SpeffectParam GetSpEffectParamByType(SpEffectDefine.SP_EFFECT_TYPE type) 
	{
		foreach (SpeffectParam sp in m_spEffectParam)
		{
			if(sp.type == (int)type)
			{
				return sp;
			}
		}
		DebugLog.LogError("指定されたSPエフェクトパラメータは存在しないです。種別:" + type);
		return null;
	}

	public List<SpeffectParam> GetSpEffectParamList() { return (m_spEffectParam != null ? m_spEffectParam : null); }

	/// <summary>
	/// Returns only the first row. Null comes back when the table is empty or has not been loaded.
	/// </summary>
	public CommonParam GetCommonParam()
	{
		if( m_commonParam == null || m_commonParam.Count == 0)
		{
			return null;
		}
		//登録されているのは常に一つだけのはずです
		return m_commonParam[0];
	}

	public HeroParam GetHeroParam(int charaId)
	{
		foreach (HeroParam hp in m_heroParam)
		{
			if(hp.id == charaId)
			{
				return hp;
			}
		}
		DebugLog.LogError("指定されたヒーローパラメータは存在しないですID:" + charaId);
		return null;
	}
	
	public List<HeroParam> GetHeroParamList(){ return m_heroParam;}

	public ChrAnimParam GetChrAnimParam(int id)
	{
		foreach (ChrAnimParam cp in m_chrAnimParam)
		{
			if(cp.id == id)
			{
				return cp;
			}
		}
		DebugLog.LogError("指定されたば固有キャラアニメIDは存在しないですID:" + id);
		return null;
	}

	public DamageParam GetDamageParam(int damageId)
	{
		foreach (DamageParam dp in m_damageParam)
		{
			if(dp.id == damageId)
			{
				return dp;
			}
		}
		DebugLog.LogError("指定されたダメージパラメータは存在しないですID:" + damageId);
		return null;
	}

    /// <summary>
    /// Collects the top-level entries of a group, those with parent_id 0, sorts them by
    /// damage_order ascending, and returns the zero-based order-th one. For example, damage_order
    /// values 3, 1, 2 sort to 1, 2, 3, so order 1 returns the entry with damage_order 2. A negative
    /// order passes the Count check and throws.
    /// </summary>
    public DamageParam SearchParentDamageParamByGroupId(int groupId, int order)
    {
        List<DamageParam> damageParamList = new List<DamageParam>();
        foreach( var dp in m_damageParam )
        {
            if(dp.parent_id == 0 && dp.group_id==groupId)
            {
                damageParamList.Add(dp);
            }
        }

        damageParamList.Sort((a, b) => {return a.damage_order - b.damage_order;});
        if( damageParamList.Count > order)
        {
            return damageParamList[order];
        }

        DebugLog.LogError("指定されたグループIDの親のダメージパラメータは存在しないです。groupId:" + groupId + " order:" + order);
        return null;
    }

    /// <summary>
    /// Returns direct children only. GetDamageParamListRecursive walks the deeper levels.
    /// </summary>
    public List<DamageParam> SearchDamageParamListByParentId(int parentId)
    {
        List<DamageParam> ret = new List<DamageParam>();
        foreach( var dp in m_damageParam )
        {
            if(dp.parent_id == parentId )
            {
                ret.Add(dp);
            }
        }
        return ret;
    }

    public List<DamageParam> GetDamageParamListByGroupId(int groupId)
    {
        List<DamageParam> ret = new List<DamageParam>();
        foreach( var dp in m_damageParam )
        {
            if(dp.group_id == groupId )
            {
                ret.Add(dp);
            }
        }
        return ret;
    }

    /// <summary>
    /// Builds a depth-first list: the entry itself, then each child's subtree in list order. For
    /// example, if 10 has children 11 and 12, and 11 has child 13, the result is 10, 11, 13, 12.
    /// Without a break, the last row with a duplicate id wins. An unknown id puts null first.
    /// Parent links must not loop back, or the recursion never ends.
    /// </summary>
    public List<DamageParam> GetDamageParamListRecursive(int damageId)
    {
        DamageParam realParam = null;
        foreach( var dp in m_damageParam )
        {
            if(dp.id == damageId )
            {
                realParam = dp;
            }
        }

        List<DamageParam> ret = new List<DamageParam>();
        ret.Add(realParam);
        foreach( var dp in SearchDamageParamListByParentId(damageId) )
        {
            ret.AddRange(GetDamageParamListRecursive(dp.id));
        }

        return ret;
    }

    /// <summary>
    /// Uses the same single filter as GetDamageParamListByGroupId and does not follow parent links.
    /// It returns every entry of the group in list order.
    /// </summary>
    public List<DamageParam> GetDamageParamListRecursiveByGroupId(int groupId)
    {
        List<DamageParam> ret = new List<DamageParam>();
        foreach( var dp in m_damageParam )
        {
            if(dp.group_id == groupId )
            {
                ret.Add(dp);
            }
        }

        return ret;
    }

	public BulletParam GetBulletParam(int bulletId)
	{
		// Id 0 means "no bullet" and returns null without logging.
		if(bulletId == 0)
		{
			return null;
		}

		foreach (BulletParam bp in m_bulletParam)
		{
			if(bp.id == bulletId)
			{
				return bp;
			}
		}
		DebugLog.LogError("指定されたバレットパラメータは存在しないですID:" + bulletId);
		return null;
	}

	public DungeonParam GetDungeonParam(int dungeonId)
	{
		foreach (DungeonParam dp in m_dungeonParam) 
		{
			if(dp.id == dungeonId)
			{
				return dp;
			}
		}
		DebugLog.LogError("指定されたダンジョンパラメータは存在しないですID:" + dungeonId);
		return null;
	}
	
	public List<DungeonParam> GetDungeonParamList() { return m_dungeonParam; }
	public List<DungeonStageParam> GetDungeonStageParamList() { return m_stageParam; }
	
	public DungeonStageParam GetStageParam(int stageId)
	{
		foreach (DungeonStageParam sp in m_stageParam)
		{
			if(sp.id == stageId)
			{
				return sp;
			}
		}
		DebugLog.LogError("指定されたステージパラメータは存在しないですID:" + stageId);
		return null;
	}
	
	public DungeonStageFloorParam GetDungeonStageFloorParam(int floorSettingId)
	{
		foreach (DungeonStageFloorParam dsfp in m_dungeonStageFloorParam)
		{
			if(dsfp.id == floorSettingId)
			{
				return dsfp;
			}
		}
		DebugLog.LogError("指定されたフロア情報パラメータは存在しないですID:" + floorSettingId);

		return null;
	}
	
	public List<DungeonStageFloorParam> GetDungeonStageFloorParamList() { return m_dungeonStageFloorParam; }
	
	/// <summary>
	/// Keeps every floor whose dungeon_stage_id matches, in table order. The list is new, and empty
	/// when the stage has no floors.
	/// </summary>
	public List<DungeonStageFloorParam> GetDungeonFlooParamListByStageId(int stageId)
	{
		List<DungeonStageFloorParam> ret = new List<DungeonStageFloorParam> ();
		
		foreach (DungeonStageFloorParam dsfp in m_dungeonStageFloorParam)
		{
			if(dsfp.dungeon_stage_id == stageId)
			{
				ret.Add(dsfp);
			}
		}
		return ret;
	}

	public PanelParam GetPanelParam(int panelId)
	{
		foreach (PanelParam pp in m_panelparam)
		{
			if(pp.id == panelId)
			{
				return pp;
			}
		}
		DebugLog.LogError("指定されたパネル情報パラメータは存在しないですID:" + panelId);
		return null;
	}

	public PanelRateParam GetPanelRateParam(int layoutId)
	{
		foreach (PanelRateParam pr in m_panelRateParam)
		{
			if(pr.id == layoutId)
			{
				return pr;
			}
		}
		DebugLog.LogError("指定されたパネル配置パラメータは存在しないですID:" + layoutId);
		return null;
	}

	/// <summary>
	/// Returns a new list, empty when the group has no rows. The caller is left to pick among the
	/// matched rates.
	/// </summary>
	public List<SurpriseRateParam> GetSurpriseRateParamList(int groupId)
	{
		List<SurpriseRateParam> retList = new List<SurpriseRateParam> ();
		foreach (SurpriseRateParam sr in m_surpriseRateParam)
		{
			if(sr.group_id == groupId)
			{
				//ミスってパネル配置のrate_groupにアクセスしてないか
				retList.Add(sr);
			}
		}

		return retList;
	}

	public List<PanelRateParam> GetPanelRateParamList(int groupId)
	{
		List<PanelRateParam> retList = new List<PanelRateParam> ();
		foreach (PanelRateParam pr in m_panelRateParam)
		{
			if(pr.group_id == groupId)
			{
				//ミスってサプライズ配置のrate_groupにアクセスしてないか
				retList.Add(pr);
			}
		}

		return retList;
	}

	public List<ConditionsParam> GetConditionsParamList() { return m_ConditionsParam; }

	public ConditionsParam GetConditionsParam(int id)
	{
		foreach (ConditionsParam conditionsParam in m_ConditionsParam)
		{
			if(conditionsParam.id == id)
			{
				return conditionsParam;
			}
		}
		DebugLog.LogError("指定された状態異常パラメータは存在しないですID:" + id);
		return null;
	}

    public SurpriseParam GetSurpriseParam(int id)
    {
        foreach (SurpriseParam param in m_surpriseParam)
        {
            if (param.id == id)
            {
                return param;
            }
        }
        DebugLog.LogError("指定されたサプライズパラメータは存在しないですID:" + id);
        return null;
    }

	public EnemyParam GetEnemyParam(int id)
	{
		foreach (EnemyParam enemyParam in m_enemyParam)
		{
			if(enemyParam.id == id)
			{
				return enemyParam;
			}
		}
		DebugLog.LogError("指定されたエネミーパラメータは存在しないですID:" + id);
		return null;
	}

	public List<EnemyParam> GetEnemyParamList() { return m_enemyParam; }

	/// <summary>
	/// Matches on enemy_id, not the row id, and returns only the first part found.
	/// GetEnemyPartsParamList returns all parts of the enemy.
	/// </summary>
	public EnemyPartsParam GetEnemyPartsParam(int id)
	{
		foreach (EnemyPartsParam enemyPartsParam in m_enemyPartsParam)
		{
			if(enemyPartsParam.enemy_id == id)
			{
				return enemyPartsParam;
			}
		}
		DebugLog.LogError("指定されたエネミーパーツパラメータは存在しないですID:" + id);
		return null;
	}

    public List<EnemyPartsParam> GetEnemyPartsParamList(int id)
    {
        List<EnemyPartsParam> ret= new List<EnemyPartsParam>();
        foreach (EnemyPartsParam enemyPartsParam in m_enemyPartsParam)
		{
			if(enemyPartsParam.enemy_id == id)
			{
				ret.Add(enemyPartsParam);
			}
		}
        return ret;
    }

	public ChickenEggRateParam GetChickenEggRateParam(int id)
	{
		foreach (ChickenEggRateParam param in m_chickenEggRateParam)
		{
			if(param.id == id)
			{
				return param;
			}
		}
		DebugLog.LogError("指定された鶏の卵オッズパラメータは存在しないですID:" + id);
		return null;
	}
	
	public List<ChickenEggRateParam> GetChickenEggRateParamList() {return m_chickenEggRateParam;}
	
	public ChickenExitRateParam GetChickenExitRateParam(int id)
	{
		foreach (ChickenExitRateParam param in m_chickenExitRateParam)
		{
			if(param.id == id)
			{
				return param;
			}
		}
		DebugLog.LogError("指定された鶏逃げるオッズパラメータは存在しないですID:" + id);
		return null;
	}
	
	public List<ChickenExitRateParam> GetChickenExitRateParamList() {return m_chickenExitRateParam;}

	public ChickenParam GetChickenParam(int id)
	{
		foreach (ChickenParam param in m_chickenParam)
		{
			if(param.id == id)
			{
				return param;
			}
		}
		DebugLog.LogError("ニワトリパラメータは存在しないですID:" + id);
		return null;
	}
	
	public List<ChickenParam> GetChickenParamList() {return m_chickenParam;}

	/// <summary>
	/// Looks up by chicken_type. The logged message labels the value as an id, but it is the type.
	/// </summary>
	public ChickenParam GetChickenParamByType(int type)
	{
		foreach (ChickenParam param in m_chickenParam)
		{
			if(param.chicken_type == type)
			{
				return param;
			}
		}
		DebugLog.LogError("ニワトリパラメータは存在しないですID:" + type);
		return null;
	}

	public TreasureParam GetTreasureParam(int id)
	{
		foreach (TreasureParam param in m_treasureParam)
		{
			if(param.id == id)
			{
				return param;
			}
		}
		DebugLog.LogError("指定された宝箱パラメータは存在しないですID:" + id);
		return null;
	}
	
	public List<TreasureParam> GetTreasureParamList() {return m_treasureParam;}
	
	public TreasureRateParam GetTreasureRateParam(int id)
	{
		foreach (TreasureRateParam param in m_treasureRateParam)
		{
			if(param.id == id)
			{
				return param;
			}
		}
		DebugLog.LogError("指定された宝箱出現比率パラメータは存在しないですID:" + id);
		return null;
	}
	
	public List<TreasureRateParam> GetTreasureRateParamList() {return m_treasureRateParam;}
	
	public TreasureItemRateParam GetTreasureItemRateParam(int id)
	{
		foreach (TreasureItemRateParam param in m_treasureItemRateParam)
		{
			if(param.id == id)
			{
				return param;
			}
		}
		DebugLog.LogError("指定された宝箱から出るアイテムパラメータは存在しないですID:" + id);
		return null;
	}
	
	/// <summary>
	/// Collects every rate row of the group, in table order, into a new list.
	/// </summary>
	public List<TreasureRateParam> GetTreasureRateParamByGroupId(int groupId) 
	{
		List<TreasureRateParam> retList = new List<TreasureRateParam>();
		foreach(var param in m_treasureRateParam)
		{
			if(param.group_id == groupId)
			{
				retList.Add(param);
			}
		}
		
		return retList;
	}
	
	public List<TreasureItemRateParam> GetTreasureItemRateParamList() {return m_treasureItemRateParam;}

	/// <summary>
	/// The enum value is cast to int and compared with the stored id.
	/// </summary>
	public BattlePointParam GetBattlePointParam(BattlePointIdDefines.BATTLE_POINT_ID id)
	{
		foreach (BattlePointParam battlePointParam in m_battlePointParam)
		{
			if (battlePointParam.id == (int)id)
			{
				return battlePointParam;
			}
		}

		DebugLog.LogError("指定されたIDの対戦ポイント種別は存在しません。id=[" + id + "]");
		return null;
	}

	public List<BattlePointParam> GetBattlePointParamList() { return m_battlePointParam; }

	public PanelIgnoreParam GetPanelIgnoreParam(int id)
	{
		foreach (PanelIgnoreParam enemyParam in m_panelIgnoreParam)
		{
			if (enemyParam.id == id)
			{
				return enemyParam;
			}
		}

		DebugLog.LogError("指定されたパネル無視パラメータは存在しないですID:" + id);
		return null;
	}

	public List<PanelIgnoreParam> GetPanelIgnoreParamList() { return m_panelIgnoreParam; }

	public PassiveSkillParam GetPassiveSkillParam(int id)
	{
		foreach (PassiveSkillParam param in m_passiveSkillParam)
		{
			if (param.id == id)
			{
				return param;
			}
		}
        // Id 0 means "no passive skill" and returns null quietly. Every other miss is logged.
        if (id != 0)
        {
		    DebugLog.LogError("指定されたパッシブスキルパラメータは存在しないですID:" + id);
        }
		return null;
	}

	public TacticalParam GetTacticalParamByType(int type)
	{
		foreach (TacticalParam tacticalParam in m_tacticalParam)
		{
			if (tacticalParam.tactical_type == type)
			{
				return tacticalParam;
			}
		}

		DebugLog.LogError("指定されたタクティカルパラメータは存在しないですTYPE:" + type);
		return null;
	}

	public TacticalParam GetTacticalParamById(int id)
	{
		foreach (TacticalParam tacticalParam in m_tacticalParam)
		{
			if (tacticalParam.id == id)
			{
				return tacticalParam;
			}
		}

		DebugLog.LogError("指定されたタクティカルパラメータは存在しないですID:" + id);
		return null;
	}

	public List<TacticalParam> GetTacticalParamList() { return m_tacticalParam; }

	public RatingAnimParam GetRatingAnimParam(int id)
	{
		foreach (RatingAnimParam ratingAnimParam in m_ratingAnimParam)
		{
			if (ratingAnimParam.id == id)
			{
				return ratingAnimParam;
			}
		}

		DebugLog.LogError("指定されたレーティングアニメパラメータは存在しないですID:" + id);
		return null;
	}

    /// <summary>
    /// Both bounds are inclusive. If ranges overlap, the first row in table order wins.
    /// </summary>
    public RatingAnimParam GetRatingAnimParamByRating(int rating)
    {
        foreach (RatingAnimParam ratingAnimParam in m_ratingAnimParam)
        {
            if (ratingAnimParam.min_rating <= rating && ratingAnimParam.max_rating >= rating)
            {
                return ratingAnimParam;
            }
        }

        DebugLog.LogError("指定されたレーティング値のレーティングアニメパラメータは存在しないですRating:" + rating);
        return null;
    }

	public List<RatingAnimParam> GetRatingAnimParamList() { return m_ratingAnimParam; }

	public TacticalRankParam GetTacticalRankParam(int id)
	{
		foreach (TacticalRankParam tacticalRankParam in m_tacticalRankParam)
		{
			if (tacticalRankParam.id == id)
			{
				return tacticalRankParam;
			}
		}

		DebugLog.LogError("指定されたタクティカルランクは存在しないですID:" + id);
		return null;
	}

	/// <summary>
	/// Returns the first rank whose inclusive range contains point. Otherwise it returns the rank
	/// with the highest max_point still below point, judged against a freshly constructed
	/// TacticalRankParam. For example, with ranks ending at 99 and 199 and a point of 250, the rank
	/// ending at 199 is returned, provided the fresh instance's max_point is below 99. It never
	/// returns null: when nothing qualifies, the fresh instance itself comes back.
	/// </summary>
	public TacticalRankParam GetTacticalRankParamByPoint(int point)
	{
        TacticalRankParam lastParam = new TacticalRankParam();
		foreach (TacticalRankParam param in m_tacticalRankParam)
		{
			if (param.min_point <= point && param.max_point >= point)
			{
				return param;
			}
            else if (param.max_point < point && lastParam.max_point < param.max_point)
            {//該当するランクが無かったら指定されたポイントを上回った上で一番低いランクを返す
                lastParam = param;
            }
		}
        return lastParam;
	}

	public List<TacticalRankParam> GetTacticalRankParamList() { return m_tacticalRankParam; }

	public TitleAnimParam GetTitleAnimParam(int id)
	{
		foreach (TitleAnimParam titleAnimParam in m_titleAnimParam)
		{
			if (titleAnimParam.id == id)
			{
				return titleAnimParam;
			}
		}

		DebugLog.LogError("指定された称号アニメパラメータは存在しないですID:" + id);
		return null;
	}

	public List<TitleAnimParam> GetTitleAnimParamList() { return m_titleAnimParam; }

	public ItemParam GetItemParam(int id)
	{
		foreach (ItemParam itemParam in m_itemParam)
		{
			if (itemParam.id == id)
			{
				return itemParam;
			}
		}
		
		DebugLog.LogError("指定されたアイテムパラメータは存在しないですID:" + id);
		return null;
	}

	public ItemActionParam GetItemActionParam(int id)
	{
		foreach (ItemActionParam param in m_itemActionParam)
		{
			if (param.id == id)
			{
				return param;
			}
		}
		
		DebugLog.LogError("指定されたアイテムアクションパラメータは存在しないですID:" + id);
		return null;
	}
	
	public List<ItemParam> GetItemParamList() { return m_itemParam; }

	/// <summary>
	/// Without a predicate, this returns the live table. With one, FindAll builds a new list.
	/// </summary>
	public List<RecipeParam> GetRecipeList(Predicate<RecipeParam> match=null)
	{
		if (null == match)
		{
			return m_recipeParam;
		}

		return m_recipeParam.FindAll(match);
	}

	/// <summary>
	/// A miss returns null without logging.
	/// </summary>
	public RecipeParam GetRecipeParam(int id)
	{
		return m_recipeParam.Find(x => x.id == id);
	}


	public RecipeParam GetRecipe(Predicate<RecipeParam> match)
	{
		return m_recipeParam.Find(match);
	}

	/// <summary>
	/// Resolves the recipe's result_id in the armor, item or weapon table chosen by recipe_type,
	/// and copies the icon id and name. An unknown type logs and returns null. A known type whose
	/// target is missing, or has an empty name, still returns a result with an empty label after
	/// logging. A null recipe throws.
	/// </summary>
	public RecipeResult GetRecipeResult(RecipeParam recipe)
	{
		RECIPE_TYPE type = (RECIPE_TYPE)recipe.recipe_type;
		RecipeResult result = new RecipeResult();

		switch (type)
		{
			case RECIPE_TYPE.ARMOR:
				ArmorParam armor = m_armorParam.Find(x => x.id == recipe.result_id);
				if (null == armor) { break; }

				result.iconId = armor.icon_id;
				result.label = armor.name;
				break;

			case RECIPE_TYPE.ITEM:
				ItemParam item = m_itemParam.Find(x => x.id == recipe.result_id);
				if (null == item) { break; }

				result.iconId = item.icon_id;
				result.label = item.name;
				break;

			case RECIPE_TYPE.WEAPON:
				WeaponParam weapon = m_weaponParam.Find(x => x.id == recipe.result_id);
				if (null == weapon) { break; }

				result.iconId = weapon.icon_id;
				result.label = weapon.name;
				break;

			default:
				DebugLog.LogError(string.Format("ID:[{0}], TYPE:[{1}] のレシピは未定義です。", recipe.id, recipe.recipe_type));
				return null;
		}

		if (string.IsNullOrEmpty(result.label))
		{
			DebugLog.LogError(string.Format("レシピに紐づく RecipeType=[{0}], ID=[{1}] のデータが見つかりませんでした。", type, recipe.result_id));
		}

		return result;
	}

	public List<AlchemyRateParam> GetAlchemyRateList() { return m_alchemyRateParam; }

	public AlchemyRateParam GetAlchemyRate(Predicate<AlchemyRateParam> match)
	{
		return m_alchemyRateParam.Find(match);
	}

	public List<GachaParam> GetGachaList() { return m_gachaParam; }

    // ガチャ抽選詳細リスト取得
	public List<GachaDetailParam> GetGachaDetailList(Predicate<GachaDetailParam> match=null)
	{
		// Without a predicate, this returns the live table; otherwise FindAll builds a new list.
		if (null == match) { return m_gachaDetailParam; }
		return m_gachaDetailParam.FindAll(match);
	}

	public List<MagicStoneShopParam> GetMagicStoneShopList() { return m_magicStoneShopParam; }

	public List<ShopParam> GetShopList() { return m_shopParam; }

	/// <summary>
	/// Returns the first message whose turn_count equals count, or null without logging.
	/// </summary>
	public BattleTurnMessageParam GetBattleTurnMessageParamByTurnCount(int count)
	{
		return m_battleTurnMessageParam.Find(x=>x.turn_count == count);
	}

	public List<TitleParam> GetTitleList(TITLE_TYPE type = TITLE_TYPE.NONE)
	{
		if (type == TITLE_TYPE.NONE) { return m_titleParam; }
		return m_titleParam;
	}

	/// <summary>
	/// Never returns null. When no title's inclusive rating range holds the rating, a blank
	/// TitleParam is returned, logged only for ratings above 0.
	/// </summary>
	public TitleParam GetTitleRating(int rating)
	{
		TitleParam retParam = m_titleParam.Find(x => x.min_rating <= rating && x.max_rating >= rating);
		if (null == retParam) {
			if (rating > 0)
			{
				DebugLog.LogError(string.Format("rating:[{0}]の称号が見つかりませんでした。", rating));
			}
			return new TitleParam();
		}

		return retParam;
	}

	/// <summary>
	/// Never returns null: a missing id gives a blank TitleParam, logged only when id is above 0.
	/// </summary>
	public TitleParam GetTitle(int id)
	{
		TitleParam retParam = m_titleParam.Find(x => x.id == id);
		if (null == retParam) {
			if (id > 0)
			{
				DebugLog.LogError(string.Format("ID:[{0}]の称号が見つかりませんでした。", id));
			}
			return new TitleParam();
		}

		return retParam;
	}

	/// <summary>
	/// Both the group and the strengthening value must match. A miss is logged and returns null.
	/// </summary>
	public ArmorStrengtheningParam SearchArmorStrengtheningParam(int groupId, int strengthening)
	{
		ArmorStrengtheningParam retParam = m_armorStrengtheningParam.Find(x => (x.group_id == groupId && x.strengthening == strengthening));
		if (null == retParam)
		{
			DebugLog.LogError("防具強化が見つかりませんでした。防具ID：" + groupId + " 強化値：" + strengthening);
		}
		
		return retParam;
	}

	public WeaponStrengtheningParam SearchWeaponStrengtheningParam(int groupId, int strengthening)
	{
		WeaponStrengtheningParam retParam = m_weaponStrengtheningParam.Find(x => (x.group_id == groupId && x.strengthening == strengthening));
		if (null == retParam)
		{
			DebugLog.LogError(string.Format("武器強化が見つかりませんでした。防具ID：" + groupId + " 強化値：" + strengthening));
		}
		
		return retParam;
	}

	/// <summary>
	/// Looks up by level, not id. Returns the first match, or null after logging.
	/// </summary>
	public HeroLevelParam SearchHeroLevelParam(int level)
	{
		HeroLevelParam retParam = m_heroLevelParam.Find(x => (x.level == level));
		if (null == retParam)
		{
			DebugLog.LogError(string.Format("ヒーローレベルが見つかりませんでした。レベル：" + level));
		}
		
		return retParam;
	}

    public HeroStoryParam GetHeroStoryParam(int Id)
    {
        HeroStoryParam retParam = m_heroStoryParam.Find(x => (x.id == Id));
        if (null == retParam)
        {
            DebugLog.LogError(string.Format("ヒーローストーリーパラムが見つかりませんでした。ID：" + Id));
        }
        
        return retParam;
    }

    /// <summary>
    /// Returns a new list in table order, empty when the hero has no stories.
    /// </summary>
    public List<HeroStoryParam> GetHeroStoryParamListByHeroId(int heroId)
    {
        return m_heroStoryParam.FindAll( param => param.hero_id == heroId);
    }

	/// <summary>
	/// Looks up by hero and episode number (hero_index) rather than story id.
	/// </summary>
	public HeroStoryParam GetHeroStoryParam(int heroId, int heroIndex)
	{
		HeroStoryParam retParam = m_heroStoryParam.Find(x => (x.hero_id == heroId && x.hero_index == heroIndex));
		if (null == retParam)
		{
			DebugLog.LogError(string.Format("ヒーローストーリーパラムが見つかりませんでした。ヒーローID：" + heroId + " 話数:" + heroIndex));
		}
		
		return retParam;
	}

    /// <summary>
    /// Returns true when this story's hero_index equals the largest hero_index among the same
    /// hero's stories. For example, with indices 1, 2 and 3, only the story at 3 returns true. The
    /// story itself is always in the FindAll result, so Max never runs on an empty sequence.
    /// </summary>
    public bool IsLastStoryByStoryId(int id)
    {
        HeroStoryParam storyParam = m_heroStoryParam.Find(param => param.id == id );
        if (null == storyParam)
        {
            DebugLog.LogError(string.Format("ヒーローストーリーパラムが見つかりませんでした。ストーリーID：" + id));
            return false;
        }
        return m_heroStoryParam.FindAll(param => param.hero_id == storyParam.hero_id).Select(x => x.hero_index).Max() ==storyParam.hero_index;
    }

	/// <summary>
	/// A miss returns null without logging. The same holds for GetAdSettingParam.
	/// </summary>
	public AdParam GetAdParam(int id)
	{
		return m_adParam.Find(x => x.id == id);
	}

	public AdSettingParam GetAdSettingParam(int id)
	{
		return m_adSettingParam.Find(x => x.id == id);
	}

	public PostParam GetPostParam(int id)
	{
		PostParam retParam = m_postParam.Find(x => x.id == id);
		if (null == retParam)
		{
			DebugLog.LogError(string.Format("ID [{0}] のポストは存在しません。", id));
		}

		return retParam;
	}

	public BannerParam GetBannerParam(int id)
	{
		BannerParam retParam = m_bannerParam.Find(x => x.id == id);
		if (null == retParam)
		{
			DebugLog.LogError(string.Format("ID [{0}] のバナーは存在しません。", id));
		}

		return retParam;
	}

	/// <summary>
	/// Returns string.Empty when the message table is null, the key is empty, or the key is
	/// missing, the last case after logging. string.Format runs only when arguments are passed, so
	/// literal braces in text without arguments are left alone. With arguments, a malformed
	/// placeholder makes string.Format throw FormatException.
	/// </summary>
	public string GetMessage(string key, params object[] msgArgs)
	{
		string retStr = string.Empty;

		if (null != m_messageParam && !string.IsNullOrEmpty(key))
		{
			MessageParam param = m_messageParam.Find(x => x.message_id == key);
			if (null == param)
			{
				DebugLog.LogError(string.Format("Key [{0}] のメッセージは存在しません。", key));
			}
			else
			{
				// After formatting, the two-character sequence backslash followed by n is turned
				// into a real line break. For example, "A\nB" as stored becomes two lines.
				retStr = msgArgs.Length > 0 ? string.Format(param.message_text, msgArgs) : param.message_text;

				// "\n" を改行に置き換える
				retStr = retStr.Replace("\\n", "\n");
			}

		}

		return retStr;
	}
	

	/// <summary>
	/// Ids of 0 or below return null without logging.
	/// </summary>
	public TrainingParam GetTrainingParam(int trainingId)
	{
		foreach (TrainingParam wp in m_trainingParam)
		{
			if(wp.id == trainingId)
			{
				return wp;
			}
		}
        if (trainingId > 0)
        {
            DebugLog.LogError("指定された武器パラメータは存在しないですID:" + trainingId);
        }
		return null;
	}

	public List<TrainingParam> GetTrainingParamList() { return m_trainingParam; }

	/// <summary>
	/// Searches the training menu table by its own id, and ids of 0 or below again return null
	/// silently.
	/// </summary>
	public TrainingMenuParam GetTrainingMenuParam(int trainingId)
	{
		foreach (TrainingMenuParam wp in m_trainingMenuParam)
		{
			if(wp.id == trainingId)
			{
				return wp;
			}
		}
        if (trainingId > 0)
        {
            DebugLog.LogError("指定された武器パラメータは存在しないですID:" + trainingId);
        }
		return null;
	}

	public List<TrainingMenuParam> GetTrainingMenuParamList() { return m_trainingMenuParam; }

    /// <summary>
    /// A miss with id 0 or below returns null without logging.
    /// </summary>
    public HeroPictureParam GetHeroPictureParam(int id)
    {
        HeroPictureParam param = m_heroPictureParam.Find(x => x.id == id);
        if (null == param && id > 0)
        {
            DebugLog.LogError(string.Format("ID:[{0}]のhero_pictureが見つかりませんでした。", id));
        }
        return param;
    }

    public List<HeroPictureParam> GetHeroPictureParamList(int heroId)
    {
        List<HeroPictureParam> retList = new List<HeroPictureParam>() ;
        foreach (var param in m_heroPictureParam)
        {
            if (param.hero_id != heroId)
            {
                continue;
            }
            retList.Add(param);
        }
        return retList;
    }

    public List<MagicStoneThanksParam> GetMagicStoneThanksParamList()
    {
        return m_magicStoneThanksParam;
    }

    /// <summary>
    /// Keeps the members of one thanks entry and sorts them by member_order ascending. The sort
    /// does not keep the table order of rows with equal member_order.
    /// </summary>
    public List<MagicStoneThanksMemberParam> GetMagicStoneThanksMemberParamListById(int thanksId)
    {
        List<MagicStoneThanksMemberParam> retList = new List<MagicStoneThanksMemberParam> ();
        foreach (var param in m_magicStoneThanksMemberParam)
        {
            if (thanksId != param.magic_stone_thanks_id)
            {
                continue;
            }
            retList.Add(param);
        }
        retList.Sort((a, b) => {return a.member_order - b.member_order;});

        return retList;
    }

	public List<VoiceParam> GetVoiceParamList() { return m_voiceParam; }

	/// <summary>
	/// Several voice rows can share one id, so this returns a list. Rows with rate 0 are left out
	/// even when the id matches.
	/// </summary>
	public List<VoiceParam> GetVoiceParamById(int id)
	{
		List<VoiceParam> retList = new List<VoiceParam>() ; 
		foreach( var param in m_voiceParam)
		{
			if(param.rate==0 )
			{//このパラメータ外してね
				continue;
			}
			if( id == param.id )
			{
				retList.Add(param);
			}
		}
		return retList;
	}

	/// <summary>
	/// Both the group and the voice type must match. Rows with rate 0 are again excluded.
	/// </summary>
	public List<VoiceParam> GetVoiceParamByType(int groupId , int voiceType)
	{
		List<VoiceParam> retList = new List<VoiceParam>() ;
		foreach( var param in m_voiceParam)
		{
            if(param.rate==0 )
            {//このパラメータ外してね
                continue;
            }
			if( groupId == param.group_id && voiceType == param.voice_type )
			{
				retList.Add(param);
			}
		}
		return retList;
	}

	public List<DestinyCardParam> GetDestinyCardParamList() { return m_destinyCardParam; }
	public List<DestinyCardRateParam> GetDestinyCardRateParamList() { return m_destinyCardRateParam; }

	/// <summary>
	/// Draws a card by weight. Each rate row adds its card rate times to a pool, and one pool index
	/// is picked with FSRandom.Range(0, Count). For example, card A at rate 3 and card B at rate 1
	/// give the pool A, A, A, B, so A fills three of the four slots. Rows whose card id is missing,
	/// or whose rate is 0 or less, add nothing. An empty pool logs and returns null.
	/// </summary>
	public DestinyCardParam GetRandomDestinyCardByGroupId(int groupId)
	{
		List<DestinyCardParam> tmpParamList = new List<DestinyCardParam>();
		List<DestinyCardRateParam> destinyCardRateParamList = m_destinyCardRateParam.FindAll(x => x.group_id == groupId);
		foreach(var rateParam in destinyCardRateParamList)
		{
			DestinyCardParam param = m_destinyCardParam.Find(x => x.id == rateParam.destiny_card_id);
			if(param != null)
			{
				for(int i=0; i<rateParam.rate; ++i)
				{
					tmpParamList.Add(param);
				}
			}
		}

		if(tmpParamList.Count > 0)
		{
			int tmpRand = FSRandom.Range(0, tmpParamList.Count);
			return tmpParamList[tmpRand];
		}

		DebugLog.LogError("タロットカードが取得できませんでした。GroupId:" + groupId);
		return null;
	}

	public List<TipsParam> GetTipsParamList() { return m_tipsParam; }
	public List<TutorialParam> GetTutorialParamList() { return m_tutorialParam; }

	/// <summary>
	/// Ids of 0 or below return null without logging. Any other miss is logged.
	/// </summary>
	public HintParam GetHintParam(int id)
	{
		foreach (HintParam param in m_hintParam)
		{
			if (param.id == id)
			{
				return param;
			}
		}

		if (id > 0)
		{
			DebugLog.LogError("指定されたヒントパラメータは存在しないですID:" + id);
		}
		return null;
	}
	
	public List<TutorialHeroParam> GetTutorialHeroParamList() {return m_tutorialHeroParam;}
}
