using UnityEngine;
using System.Collections.Generic;
 
namespace HeroModelDefine{
	// ======================================================================
	/// <summary>
	/// ヒーロー使用時のパラメーター群.
	/// </summary>
	public abstract class ModelInitParam{
		/// <summary>
		/// ユーザーごとのヒーローパラメーター.
		/// </summary>
		public UserHeroParam userHeroParam = null;
		/// <summary>
		/// メッシュを配置したいレイヤー名.
		/// </summary>
		public string	layerName;
	}

	// ======================================================================
	/// <summary>
	/// マスターデータのみでヒーローモデルを生成する場合のパラメーター 
	/// </summary>
	public class ModelInitParamByMasterData : ModelInitParam{
		/// <summary>
		/// 頭装備.
		/// </summary>
		public ArmorParam headArmorParam = null;
		/// <summary>
		/// 体装備.
		/// </summary>
		public ArmorParam bodyArmorParam = null;
		/// <summary>
		/// アタッチ装備.
		/// </summary>
		public ArmorParam attachArmorParam = null;
		/// <summary>
		/// 武器装備.
		/// </summary>
		public WeaponParam weaponParam = null;
	}

	// ======================================================================
	/// <summary>
	/// ユーザーデータを利用してヒーローモデルを生成する場合
	/// </summary>
	public class ModelInitParamByUserData : ModelInitParam{
		/// <summary>
		/// 装備リスト.
		/// </summary>
		public List< UserArmorParam >	userArmorList = null;
		/// <summary>
		/// 武器リスト.
		/// </summary>
		public List< UserWeaponParam >	userWeaponList = null;
	}
}
