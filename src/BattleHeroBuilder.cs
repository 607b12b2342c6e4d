/*
 * Turns one user's server data into character initialization records. Initialize loads the user,
 * hero, party and equipment lists from a JSON block, and for tutorial dungeon stages it may swap
 * them for tutorial data. GenerateInitInfoList then walks the hero list and resolves each hero's
 * weapon and armor from those lists and from master data. It also decides each hero's party role
 * and returns one CHR_INIT_PARAM per hero, placed at PLAYER_1's start point. Initialize must run
 * first, and the active map must already exist because positions are read from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleHeroBuilder
{
    //=========================================
    // 宣言:ローカル変数
    //=========================================
    private UserParam m_user = null;
    /// <summary>
    /// These lists are loaded by Initialize; GenerateInitInfoList finds a hero's equipment in them
    /// by the user item id stored on the hero.
    /// </summary>
    private List<UserHeroParam> m_userHeroList = null;
    private UserPartyParam m_userParty;
    private List<UserWeaponParam> m_userWeaponList = null;
    private List<UserArmorParam> m_userArmorList = null;
    private List<UserSupportHeadArmorParam> m_userSupportHeadArmorList = null;
    private List<UserSupportBodyArmorParam> m_userSupportBodyArmorList = null;
    private List<UserSupportWeaponParam> m_userSupportWeaponList = null;
    private List<UserSupportAccessoryParam> m_userSupportAccessoryList = null;
    private List<UserSupportAttachmentParam> m_userSupportAttachmentList = null;
    /// <summary>
    /// Stays false unless the JSON block carries is_promotion_battle.
    /// </summary>
    private bool m_isPromotionBattle;

    //-----------------------------------------
    //デフォルトコンストラクタ
    //-----------------------------------------
    public BattleHeroBuilder()
    {
       
    }

    //-----------------------------------------
    // 初期化処理
    //-----------------------------------------
    public void Initialize(Dictionary<string, object> jsonObject, bool dungeon = false)
    {
        // Each field is filled from the key of the same name in jsonObject. The dungeon argument
        // is true only from the dungeon scene and enables the tutorial substitution below.
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        DungeonMapManager mapManager = GameManager.GetInstance().GetDungeonMapManager();
        GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData() as GameDungeonData;

        m_user = paramManager.LoadParamByJSON<UserParam>(jsonObject, "user");
        m_userHeroList = paramManager.LoadParamListByJSON<UserHeroParam>(jsonObject, "user_hero_list");
        m_userParty = paramManager.LoadParamByJSON<UserPartyParam>(jsonObject, "user_party");
        m_userWeaponList = paramManager.LoadParamListByJSON<UserWeaponParam>(jsonObject, "user_weapon_list");
        m_userArmorList = paramManager.LoadParamListByJSON<UserArmorParam>(jsonObject, "user_armor_list");
        m_userSupportHeadArmorList = paramManager.LoadParamListByJSON<UserSupportHeadArmorParam>(jsonObject, "user_support_head_armor_list");
        m_userSupportBodyArmorList = paramManager.LoadParamListByJSON<UserSupportBodyArmorParam>(jsonObject, "user_support_body_armor_list");
        m_userSupportWeaponList = paramManager.LoadParamListByJSON<UserSupportWeaponParam>(jsonObject, "user_support_weapon_list");
        m_userSupportAccessoryList = paramManager.LoadParamListByJSON<UserSupportAccessoryParam>(jsonObject, "user_support_accessory_list");
        m_userSupportAttachmentList = paramManager.LoadParamListByJSON<UserSupportAttachmentParam>(jsonObject, "user_support_attachment_list");

        //ランクマッチで使用するデータの取得
        if (jsonObject.ContainsKey("is_promotion_battle"))
        {
            // Compares the value's string form with "1". A value of 1 or "1" gives true, while 0,
            // "0" or "true" give false. When the key is absent, the field keeps its earlier value,
            // which is false for a new builder.
            m_isPromotionBattle = jsonObject.Get("is_promotion_battle").ToString() == "1" ? true : false;
        }


        // Tutorial data replaces user data only when dungeon is set, DungeonMapManager holds a
        // user stage, and TutorialHelper reports that dungeon and stage as a tutorial.
        if (dungeon && mapManager.GetUserStageParam() != null && TutorialHelper.IsTutorial(mapManager.GetUserStageParam().dungeon_id, mapManager.GetUserStageParam().dungeon_stage_id))
        {
            //チュートリアルを設定する
            if (TutorialHelper.ConvertTutorialParam(ref m_userHeroList, ref m_userWeaponList, ref m_userArmorList))
            {
                // The ref arguments let ConvertTutorialParam replace the hero, weapon and armor
                // lists. When it returns true, the party comes from GameDungeonData's tutorial
                // party, and the four support lists below become empty, so GenerateInitInfoList
                // passes null for those support slots.
                m_userParty = dungeonData.GetTutorialUserPartyParam();
                m_userSupportWeaponList = new List<UserSupportWeaponParam>();
                m_userSupportHeadArmorList = new List<UserSupportHeadArmorParam>();
                m_userSupportAccessoryList = new List<UserSupportAccessoryParam>();
                m_userSupportAttachmentList = new List<UserSupportAttachmentParam>();
            }

        }

    }

    public UserParam GetUserParam()
    {
        return m_user;
    }

    //次の戦闘に勝てば昇格するかどうか
    public bool IsPromotedTitleInNextVictory()
    {
        return m_isPromotionBattle;
    }

    //-----------------------------------------
    //キャラクタ情報の初期化リストを作成
    //-----------------------------------------
    public List<CharacterDefine.CHR_INIT_PARAM> GenerateInitInfoList()
    {
        // Produces one entry per hero in m_userHeroList, in list order, including heroes outside
        // the party.
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();
        List<CharacterDefine.CHR_INIT_PARAM> chrInitInfoList = new List<CharacterDefine.CHR_INIT_PARAM>();

        foreach(UserHeroParam hero in m_userHeroList)
        {
            int heroId = hero.hero_id;

            // Each slot is looked up by the user item id stored on the hero, and a slot with no
            // match yields null.
            UserArmorParam userBodyArmor = m_userArmorList.Find(x => x.id == hero.user_body_armor_id);
            UserArmorParam userHeadArmor = m_userArmorList.Find(x => x.id == hero.user_head_armor_id);
            UserArmorParam userAccessoryArmor = m_userArmorList.Find(x => x.id == hero.user_accessory_id);
            UserArmorParam userAttachArmor = m_userArmorList.Find(x => x.id == hero.user_attachment_id);

            HeroParam heroData = paramManager.GetHeroParam(heroId);

            // An empty or unmatched slot becomes armor id 0, which is still passed to
            // GetArmorParam and stored as the armor id.
            int bodyArmorId = (userBodyArmor != null) ? userBodyArmor.armor_id : 0;
            int headArmorId = (userHeadArmor != null) ? userHeadArmor.armor_id : 0;
            int attachArmorId = 0;                      //未設定時は0にしておく
            if (userAttachArmor != null)
            {
                attachArmorId = userAttachArmor.armor_id;

            }

            // The weapon is found the same way, but unlike the armor its fields are read directly
            // below.
            UserWeaponParam userWeapon = m_userWeaponList.Find(x => x.id == hero.user_weapon_id);

            // A skill counts only when its use flag is set; otherwise 0 is stored. Example:
            // action_skill_id_2 = 205 with action_skill_id_2_use false gives weaponSkill_2 = 0.
            // The special skill comes from the hero's master data, not from the weapon.
            int weaponSkill_1 = (userWeapon.action_skill_id_1_use) ? userWeapon.action_skill_id_1 : 0;
            int weaponSkill_2 = (userWeapon.action_skill_id_2_use) ? userWeapon.action_skill_id_2 : 0;
            int weaponSkill_3 = (userWeapon.action_skill_id_3_use) ? userWeapon.action_skill_id_3 : 0;
            int weaponSkill_4 = (userWeapon.action_skill_id_4_use) ? userWeapon.action_skill_id_4 : 0;
            int weaponSkill_sp = heroData.action_skill_id_sp;

            // Checked in the order leader, first member, second member, so a hero id matching
            // several slots becomes the player. A hero in none of them stays HERO_TYPE_NONE.
            CharacterDefine.HERO_TYPE heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_NONE;
            if (hero.hero_id == m_userParty.leader_hero_id)
            {
                heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER;
            }
            else if (hero.hero_id == m_userParty.first_party_hero_id)
            {
                heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1;
            }
            else if (hero.hero_id == m_userParty.second_party_hero_id)
            {
                heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2;
            }

            CharacterDefine.CHR_INIT_PARAM chrInitParam = new CharacterDefine.CHR_INIT_PARAM();
            chrInitParam.chrId = heroId;
            chrInitParam.heroType = heroType;

            // Only the first entry of each support list is used, and an empty list gives null. The
            // same support items apply to every hero of this user.
            UserSupportWeaponParam userSupportWeapon = m_userSupportWeaponList.Count > 0 ? m_userSupportWeaponList[0] : null;
            UserSupportHeadArmorParam userSupportHeadArmor = m_userSupportHeadArmorList.Count > 0 ? m_userSupportHeadArmorList[0] : null;
            UserSupportBodyArmorParam userSupportBodyArmor = m_userSupportBodyArmorList.Count > 0 ? m_userSupportBodyArmorList[0] : null;
            UserSupportAccessoryParam userSupportAccessory = m_userSupportAccessoryList.Count > 0 ? m_userSupportAccessoryList[0] : null;
            UserSupportAttachmentParam userSupportAttachment = m_userSupportAttachmentList.Count > 0 ? m_userSupportAttachmentList[0] : null;

            // The calculator gets the hero's own equipment plus the full weapon and armor lists
            // and the support items.
            chrInitParam.statusCalculator = new HeroStatusCalculator();
            chrInitParam.statusCalculator.Build(
                hero,
                userWeapon,
                userBodyArmor,
                userHeadArmor,
                userAccessoryArmor,
                userAttachArmor,
                m_userWeaponList,
                m_userArmorList,
                userSupportWeapon,
                userSupportHeadArmor,
                userSupportBodyArmor,
                userSupportAccessory,
                userSupportAttachment);

            // Model, animation and name fields are filled only when the hero's master data exists.
            if (heroData != null)
            {
                chrInitParam.animId = heroData.chr_anim_id;
                chrInitParam.faceModelId = heroData.face_model_id;
                chrInitParam.faceTextureId = heroData.face_texture_id;
                chrInitParam.hairModelId = heroData.hair_model_id;
                chrInitParam.hairTextureId = heroData.hair_texture_id;
                chrInitParam.swimModelId = heroData.swim_model_id;
                chrInitParam.swimTexture = heroData.swim_texture;
                chrInitParam.name = heroData.name;
            }

            // Weapon master data supplies power, effects, model and type, and the normal attack
            // comes from the hero's master data. The skill ids below are stored even when no
            // weapon param is found.
            WeaponData weaponData = new WeaponData();
            if (weaponData != null)
            {
                EquipDefine.WEAPON_DATA_INFO weaponInfo = new EquipDefine.WEAPON_DATA_INFO();

                weaponInfo.weaponId = userWeapon.weapon_id;

                WeaponParam weaponParam = paramManager.GetWeaponParam(userWeapon.weapon_id);
                if (weaponParam != null)
                {
                    weaponInfo.weaponPhysicsPower = weaponParam.physical_power;
                    weaponInfo.weaponMagicalPower = weaponParam.magical_power;
                    weaponInfo.weaponSpEffectId_1 = weaponParam.weapon_sp_effect_1;
                    weaponInfo.weaponSpEffectId_2 = weaponParam.weapon_sp_effect_2;
                    weaponInfo.weaponModelId = weaponParam.model_id;
                    weaponInfo.weaponTextureId = weaponParam.texture_id;
                    weaponInfo.type = weaponParam.weapon_type;
                    weaponInfo.weaponNormalAttackId = heroData.action_skill_id;
                }

                weaponInfo.weaponSkillId1 = weaponSkill_1;
                weaponInfo.weaponSkillId2 = weaponSkill_2;
                weaponInfo.weaponSkillId3 = weaponSkill_3;
                weaponInfo.weaponSkillId4 = weaponSkill_4;
                weaponInfo.weaponSkillIdSp = weaponSkill_sp;

                weaponData.Initialize(weaponInfo);
            }
            chrInitParam.weaponData = weaponData;

            ArmorData bodyArmorData = new ArmorData();
            if (bodyArmorData != null)
            {
                EquipDefine.ARMOR_DATA_INFO armorInfo = new EquipDefine.ARMOR_DATA_INFO();

                armorInfo.armorId = bodyArmorId;

                ArmorParam bodyArmorParam = paramManager.GetArmorParam(bodyArmorId);
                if (bodyArmorParam != null)
                {

                    armorInfo.armorPhysicalDeffence = bodyArmorParam.physical_defence;
                    armorInfo.armorMagicalDeffence = bodyArmorParam.magical_defence;
                    armorInfo.armorModelId = bodyArmorParam.model_id;
                    // Uses guri_texture_id instead of texture_id when the hero's is_guri flag is
                    // set.
                    armorInfo.armorTexture = heroData.is_guri ? bodyArmorParam.guri_texture_id : bodyArmorParam.texture_id;
                    armorInfo.type = bodyArmorParam.armor_type;
                }

                bodyArmorData.Initialize(armorInfo);
            }
            chrInitParam.bodyArmorData = bodyArmorData;

            ArmorData headArmorData = new ArmorData();
            if (headArmorData != null)
            {
                EquipDefine.ARMOR_DATA_INFO armorInfo = new EquipDefine.ARMOR_DATA_INFO();

                armorInfo.armorId = headArmorId;

                ArmorParam headArmorParam = paramManager.GetArmorParam(headArmorId);
                if (headArmorParam != null)
                {
                    armorInfo.armorPhysicalDeffence = headArmorParam.physical_defence;
                    armorInfo.armorMagicalDeffence = headArmorParam.magical_defence;
                    // With head_armor_hidden_flag set, the head armor keeps its physical and
                    // magical defence but gets an empty model and texture, and hairHiddenFlag is
                    // not taken from the armor.
                    if (hero.head_armor_hidden_flag)
                    {
                        armorInfo.armorModelId = string.Empty;
                        armorInfo.armorTexture = string.Empty;
                    }
                    else
                    {
                        armorInfo.armorModelId = headArmorParam.model_id;
                        armorInfo.armorTexture = headArmorParam.texture_id;
                        armorInfo.hairHiddenFlag = headArmorParam.hair_hidden_flag;
                    }

                    armorInfo.type = headArmorParam.armor_type;
                }

                headArmorData.Initialize(armorInfo);
            }
            chrInitParam.headArmorData = headArmorData;

            // The attachment is initialized only when its armor param is found, and it also
            // carries a joint name; body and head armor are initialized in either case.
            ArmorData attachArmorData = new ArmorData();
            if (attachArmorData != null)
            {
                EquipDefine.ARMOR_DATA_INFO armorInfo = new EquipDefine.ARMOR_DATA_INFO();

                armorInfo.armorId = attachArmorId;

                ArmorParam attachArmorParam = paramManager.GetArmorParam(armorInfo.armorId);
                if (attachArmorParam != null)
                {
                    armorInfo.armorPhysicalDeffence = attachArmorParam.physical_defence;
                    armorInfo.armorMagicalDeffence = attachArmorParam.magical_defence;
                    armorInfo.armorModelId = attachArmorParam.model_id;
                    armorInfo.armorTexture = attachArmorParam.texture_id;
                    armorInfo.type = attachArmorParam.armor_type;
                    armorInfo.jointName = attachArmorParam.joint_name;
                    attachArmorData.Initialize(armorInfo);
                }
            }
            chrInitParam.attachArmorData = attachArmorData;

            // Every entry is made for PLAYER_1 in the hero group and faces PLAYER_1's start point
            // for its hero type. A caller that seats the hero elsewhere has to overwrite these
            // values, as AutoBattleScene does.
            chrInitParam.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1;
            chrInitParam.groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_HERO;

            DungeonMapCtrl mapCtrl = dungeonMapManager.GetActiveMap();

            Vector2 pos = mapCtrl.GetHeroStartPos(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1,heroType);
            CharacterDefine.CHR_DIRECTION_TYPE dirType = mapCtrl.GetHeroStartDirType(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, heroType);
            Quaternion quaternion = ChrUtilities.ChrUtility.ConvertToQuaternion(dirType);

            // The map's 2D point becomes a ground-level world position: (x, y) maps to (x, 0, y).
            chrInitParam.position = new Vector3(pos.x, 0.0f, pos.y);
            chrInitParam.rotation = quaternion;

            chrInitInfoList.Add(chrInitParam);
        }

        return chrInitInfoList;
    }
}
