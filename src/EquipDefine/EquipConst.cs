using UnityEngine;
//-------------------------------------------
// 装備クラスで使う定数、列挙子

namespace EquipDefine
{
    /// <summary>
    /// 装備で使う定数
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// 要求ステータスの倍率
        /// </summary>
        public const float REQUEST_STATUS_RATE = 0.5f;
    };

    /// <summary>
    /// 防具データ情報
    /// </summary>
    public struct ARMOR_DATA_INFO
    {
        public int armorId;				//!< ID
        public int armorPhysicalDeffence;		//!< 物理防御力
        public int armorMagicalDeffence;		//!< 魔法防御力
        public string armorTexture;		//!< テクスチャ
        public string armorModelId;	//!< モデルID
        /// <summary>
        /// Holds an ARMOR_TYPE value as an int.
        /// </summary>
        public int type;					//!< 防具の種類
        /// <summary>
        /// Joint on the character model where this armor is attached.
        /// </summary>
        public string jointName;		//!< ジョイント名
        public int armorSkillId;                    //!< スキルID
        /// <summary>
        /// When true, the character's hair is hidden while this armor is worn.
        /// </summary>
        public bool hairHiddenFlag;                //!< 髪を隠すフラグ
    }

    /// <summary>
    /// 防具の種類
    /// </summary>
    public enum ARMOR_TYPE
    {
        ARMOR_TYPE_NONE  = 0,			//!< なし
        ARMOR_TYPE_HEAD  = 1,		//!< 頭
        ARMOR_TYPE_BODY  = 2,		//!< 体
        ARMOR_TYPE_ACCESSORY = 3,	//!< アクセサリー
        ARMOR_TYPE_ATTACH = 4,      //!< アタッチメント
    };

    /// <summary>
    /// 武器データ情報
    /// </summary>
    public struct WEAPON_DATA_INFO
    {
        public int weaponId;                           //!< ID
        public int weaponPhysicsPower;                 //!< 物理攻撃力
        public int weaponMagicalPower;                 //!< 魔法攻撃力
        /// <summary>
        /// An int ID, while the armor's model ID is a string.
        /// </summary>
        public int weaponModelId;                      //!< モデルID
        public string weaponTextureId;                 //!< テクスチャID
        /// <summary>
        /// Weapon type stored as an int.
        /// </summary>
        public int type;                                    //!< 武器の種類
        public int weaponNormalAttackId;                    //!< 通常攻撃ID
        public int weaponSpEffectId_1;                      //!< 特殊効果ID1
        public int weaponSpEffectId_2;                      //!< 特殊効果ID2
        public int weaponSkillId1;              //!< スキルID1
        public int weaponSkillId2;              //!< スキルID2
        public int weaponSkillId3;              //!< スキルID3
        public int weaponSkillId4;              //!< スキルID4
        public int weaponSkillIdSp;                  //!< SPスキルID
    };
}
