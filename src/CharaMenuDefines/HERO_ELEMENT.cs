using UnityEngine;

namespace CharaMenuDefines
{
	/// <summary>
	/// ステータス画面仲間要素情報.
	/// </summary>
	public struct HERO_ELEMENT
	{
		/// <summary>
		/// 武具ストック情報
		/// </summary>
		public int handle;					/// キャラハンドル.
		/// <summary>
		/// Status-screen record for one companion. GetNULL marks an empty entry with handle and
		/// heroId set to -1.
		/// </summary>
		public int heroId;					/// heroMasterIdと同じものになる予定.
		public int userHeroId;				/// キャラ固有のID(ユーザデータのプライマリーキー).
		public string name;					/// 名前.
		public WEAPON_TYPE weaponType;		/// 武器タイプ.
		public CharacterDefine.SEX_TYPE sex;/// 性別.
		public int userWeaponId;			/// 所持している武器ID.
		public int userBodyArmorId;			/// 所持している胴防具ID.
		public int userHeadArmorId;			/// 所持してる頭防具ID.
		public int userAcceArmorId;			/// 所持しているアクセ防具ID.
		public int userAttachArmorId;		/// 所持してる添付防具ID.
		public int weaponModelId;			/// 所持している武器ID(装着中専用).
		public string weaponTextureId;		/// 所持している武器テクスチャID(装着中専用).
		public string bodyArmorTextureId;	/// 所持している胴防具テクスチャID(装着中専用).
		public string headArmorTextureId;	/// 所持してる頭防具テクスチャID(装着中専用).
		public string attachArmorTextureId;	/// 所持してる添付防具テクスチャID(装着中専用).

		public string bodyArmorModelId;		/// 所持している胴防具モデルID(装着中専用).
		public string headArmorModelId;		/// 所持してる頭防具モデルID(装着中専用).
		public string attachArmorModelId;	/// 所持してる添付防具モデルID(装着中専用).

		public string attachJoint;			/// 所持している添付防具装着ジョイント(装着中専用).
		
		
		public bool hairHiddenFlag;         /// 髪を隠す隠さない.
		public bool isHeadArmorHidden;		/// 頭防具は隠れているかどうか.
		
		
		// ステータス情報(ステータス画面マスタデータ).
		public int level;					/// キャラレベル.
		public int experiencePoint;			/// 経験値.
		public int levelupPoint;			/// レベルアップまで必要な経験値.

		/// <summary>
		/// 仲間5つのステータン情報.
		/// </summary>
		/// <remarks>
		/// ※att,def,atr,aglは必要ならユーザーから追加する.
		/// </remarks>
		public int hp;		/// HP自動で計算.
		/// <summary>
		/// sp is not used.
		/// </summary>
		public int sp;		/// 使用しない.
		public int phyAtk;  /// 物理攻撃力(敵撃破時の値を元に動的に計算.).
		public int phyDef;  /// 物理防御力(敵撃破時の値を元に動的に計算.).
		public int magAtk;  /// 魔法攻撃力(敵撃破時の値を元に動的に計算.).
		public int magDef;  /// 魔法防御力(敵撃破時の値を元に動的に計算.).
		public int phyAtkRequestStatus;	/// 物理攻撃力値(自動で計算).
		public int phyDefRequestStatus;	/// 物理防御力(自動で計算).
		public int magAtkRequestStatus;	/// 魔法攻撃力(自動で計算).
		public int magDefRequestStatus;	/// 魔法防御力(自動で計算).
		public int critical;				/// クリティカル(動的に計算).
		public int avoid;				/// 回避力(動的に計算).
		public int hit;					/// ヒット率(動的に計算).
		
		/// <summary>
		/// パッシブスキル.
		/// </summary>
		public int strPointSum;		/// 力合計.
		public int vitPointSum;		/// 頑丈合計.
		public int intPointSum;		/// 賢さ合計.
		public int agiPointSum;		/// 素早さ合計.
		public int dexPointSum;		/// 器用さ合計.
		public int strPointAssign;	/// 力割り当ての数.
		public int vitPointAssign;	/// 頑丈割り当ての数.
		public int intPointAssign;	/// 賢さ割り当ての数.
		public int agiPointAssign;	/// 素早さ割り当ての数.
		public int dexPointAssign;	/// 器用さ割り当ての数.		
		/// <summary>
		/// 力100ポイント使用していない力ポイント数.
		/// </summary>
		public int strPointWithoutAssign
		{
			// Unassigned points equal the sum minus the assigned count. Example: sum 12 and
			// assigned 5 leaves 7. The result goes negative if more are assigned than the sum.
			get { return strPointSum-strPointAssign; } // 必ず1つずつ減らすようにする.
		}
		/// <summary>
		/// 頑丈100ポイント使用していない頑丈ポイント数.
		/// </summary>
		public int vitPointWithoutAssign
		{
			get { return vitPointSum-vitPointAssign; } // 必ず1つずつ減らすようにする.
		}
		/// <summary>
		/// 賢さ100ポイント使用していない賢さポイント数.
		/// </summary>
		public int intPointWithoutAssign
		{
			get { return intPointSum-intPointAssign; } // 必ず1つずつ減らすようにする.
		}
		/// <summary>
		/// 素早さ100ポイント使用していない素早さポイント数.
		/// </summary>
		public int agiPointWithoutAssign
		{
			get { return agiPointSum-agiPointAssign; } // 必ず1つずつ減らすようにする.
		}
		/// <summary>
		/// 器用さ100ポイント使用していない器用さポイント数.
		/// </summary>
		public int dexPointWithoutAssign
		{
			get { return dexPointSum-dexPointAssign; } // 必ず1つずつ減らすようにする.
		}		
		/// アクティブスキル情報
		public int skillId;			/// 仲間が使用中のスキルID.
		public string skillName;		/// スキル名.
		public int skillIconId;		/// スキルアイコンID.
		public string skillText;		/// スキルテキスト.
		
		/// <summary>
		/// 再計算に必要なステータス計算クラスを保持する.
		/// </summary>
		public HeroStatusCalculator calculator;
		
		/// <summary>
		/// Nullデータ取得.
		/// </summary>
		/// <returns>
		/// Nullデータ.
		/// </returns>
		public static HERO_ELEMENT GetNULL()
		{
			// Every other field keeps its default: 0, null or false. Check for an empty entry with
			// handle == -1.
			return new HERO_ELEMENT(){  handle = -1, heroId = -1 };
		}
	}
}
