using UnityEngine;

/// <summary>
/// ヒーローのメッシュ情報クラス
/// </summary>
public class HeroModelInfo {
	/// <summary>
	/// Default master ID, kept when the parameterless constructor is used.
	/// </summary>
	public int heroId = 1000000;	//!<	ヒーローマスタID.

	// パーツモデル
	public string bodyArmorModelId = null;		//!< ヒーローの体モデルの装備先ID.
	/// <summary>
	/// Part model IDs are strings; null leaves the part unset.
	/// </summary>
	public string headArmorModelId = null;		//!< ヒーローの頭モデルの装備先ID.
	public string attachArmorModelId = null;		//!< ヒーローの装備モデルの装備先ID.
	/// <summary>
	/// The weapon model ID is an int, unlike the other part IDs, and defaults to 0.
	/// </summary>
	public int weaponModelId = 0;				//!< ヒーローの武器モデルの装備先ID.

	// テクスチャID
	public string weaponTextureId = null;		//!< ヒーローの武器テクスチャ装備先ID.
	public string headArmorTextureId = null;		//!< ヒーローの頭装備テクスチャ装備先ID.
	public string bodyArmorTextureId = null;		//!< ヒーローの体装備テクスチャ装備先ID.
	public string attachArmorTextureId = null;		//!< ヒーローの装備装備テクスチャ装備先ID.
	public string attachJoint = null;				//!< アタッチ装備の位置
	/// <summary>
	/// Animation file name; null by default.
	/// </summary>
	public string animName = null;					//!< アニメーションファイル.
	/// <summary>
	/// Hair hidden flag, independent of isHeadArmorHidden.
	/// </summary>
	public bool hairHiddenFlag = false;				//!< 髪を非表示にするかチェックする

	// ヘッドアーマ非表示
	public bool	isHeadArmorHidden = false;			//!< ヘッドアーマを非表示にするか.

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public HeroModelInfo() {
	}

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="Id">ヒーローID</param>
	public HeroModelInfo( int Id ) {
		heroId = Id;
	}
}
