/*
 * Static helpers for the game's asset loading, icon setup and display text; the private
 * constructor keeps the class from being instantiated. Assets are fetched by one of three routes:
 * Resources.Load with a path built from a padded ID, the ResourceManager reached through the
 * GameManager singleton (used for atlases, synchronously or with a callback), or
 * AssetBundleUtility.LoadAsset with a name built from a prefix and a fixed-width number. The
 * sprite setup methods combine the atlas getters with sprite names built the same way. Other
 * helpers format inventory counts and equipment names from ParameterManager data, find a hero's
 * equipped items by ID, pick player-number sprites and check input text against the TABOO_STRS
 * table, the only static state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 魔法戦記リディアンサーガ用ユーティリティー
/// </summary>
public class MahotobiUtility
{
	/// <summary>
	/// リソースのIDの桁数（ゼロ埋めする際に使用）
	/// </summary>
	public const int RESOURCE_ID_LENGTH = 7;

	/// <summary>
	/// コンストラクタ（非公開）
	/// </summary>
	private MahotobiUtility()
		: base()
	{
	}

	/// <summary>
	/// 入力禁止文字列テーブル
	/// </summary>
	private static readonly string[] TABOO_STRS =
	{
			"\r",
			"\n",
			"\\n",
			":",
			";",
			"[",
			"]",
			"{",
			"}",
			"(",
			")",
			"'",
			"\"",
			"!",
			"?",
			"#",
			"$",
			"%",
			"^",
			"&",
			"*",
			"\\",
			"|",
			"~",
			"<",
			">",
			"/",
			"=",
			"`",
			" ",
			"　",
	};

	#region リソースローダー

	/// <summary>
	/// リソースを読み込みます。
	/// </summary>
	/// <typeparam name="T">リソースの方。</typeparam>
	/// <param name="pathFormat">リソースへのパスフォーマット。</param>
	/// <param name="resId">リソースID。</param>
	/// <returns>リソース。</returns>
	public static T ResourceLoad<T>(string pathFormat, int resId) where T : UnityEngine.Object
	{
		// NumberUtility.PadZero is given resId and RESOURCE_ID_LENGTH, and its result fills {0} in
		// pathFormat. If the format held any other placeholder index, such as {1}, string.Format
		// would throw, because only one argument is supplied.
		string path = string.Format(pathFormat, NumberUtility.PadZero(resId, RESOURCE_ID_LENGTH));
		// Resources.Load<T> returns null when no asset of type T exists at that path under a
		// Resources folder, so every caller of ResourceLoad can receive null.
		return Resources.Load<T>(path);
	}

	#endregion

	#region アトラス取得

	/// <summary>
	/// アトラスを取得（ローカル用）
	/// </summary>
	/// <returns>
	/// アトラス
	/// </returns>
	/// <param name='resourceName'>リソース名</param>
	public static UIAtlas GetLocalAtlas(string resourceName)
	{
		// A null or empty name returns null before the resource manager is touched.
		if (string.IsNullOrEmpty(resourceName))
		{
			return null;
		}

		ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
		// LOAD_RESOURCE_TYPE_NORMAL is the load type here, while GetIconAtlas uses the bundle type
		// for the same kind of lookup. The "as" cast turns a missing or non-GameObject result into
		// null, and a GameObject without a UIAtlas component also yields null.
		GameObject gameObject = resourceManager.LoadResource(resourceName, ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_NORMAL) as GameObject;
		return gameObject != null ? gameObject.GetComponent<UIAtlas>() : null;
	}

	/// <summary>
	/// アトラスを取得（アイコン用）
	/// </summary>
	/// <returns>
	/// アトラス
	/// </returns>
	/// <param name='resourceName'>リソース名</param>
	public static UIAtlas GetIconAtlas(string resourceName)
	{
		// Only null is rejected here, so an empty name still reaches the resource manager, unlike
		// in GetLocalAtlas.
		if (resourceName == null) { return null; }

		ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
		// This is the bundle load type. Every icon Setup method below goes through this path, so
		// each call performs a LoadResource.
		GameObject gameObject = resourceManager.LoadResource(resourceName, ResourceDefine.LOAD_RESOURCE_TYPE.LOAD_RESOURCE_TYPE_BUNDLE) as GameObject;
		return gameObject != null ? gameObject.GetComponent<UIAtlas>() : null;
	}

	/// <summary>
	/// アトラスを非同期で取得
	/// </summary>
	/// <param name="resourceName"></param>
	/// <param name="callback"></param>
	public static void GetAtlasAsync(string resourceName, Action<UIAtlas> callback)
	{
		// The callback is still invoked, with null, so the caller gets an answer on this
		// early-exit path too.
		if (string.IsNullOrEmpty(resourceName))
		{
			ActionUtility.Call<UIAtlas>(callback, null);
			return;
		}

		ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();
		// The atlas is resolved inside the completion callback. When it runs depends on
		// LoadAssetAsync, so callers must not expect the atlas to be available on return.
		resourceManager.LoadAssetAsync(resourceName, (result) =>
		{
			// A null result, or one that is not a GameObject, passes a null atlas to the callback.
			GameObject gameObject = result as GameObject;
			UIAtlas atlas = gameObject != null ? gameObject.GetComponent<UIAtlas>() : null;
			ActionUtility.Call<UIAtlas>(callback, atlas);
		});
	}

	/// <summary>
	/// リソース破棄リクエスト
	/// 他で使用されているものは次回呼び出し時に破棄される
	/// </summary>
	public static void RequestIconAtlasDestroy(string resourceName)
	{
		if (resourceName == null) { return; }

		// The manager is fetched from the GameManager singleton before the null check below.
		ResourceManager resourceManager = GameManager.GetInstance().GetResourceManager();

		if (resourceManager != null && resourceName != null)
		{
			resourceManager.RequestDestroy(resourceName);
		}
	}

	#endregion

	#region アイコンロード

	/// <summary>
	/// 金貨アイコンのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetGoldIconTexture()
	{
		// The fixed path is relative to a Resources folder. The gem and gacha ticket getters below
		// follow the same pattern.
		return Resources.Load<Texture>("Icons/Currency/Gold");
	}

	/// <summary>
	/// 宝石アイコンのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetGemIconTexture()
	{
		return Resources.Load<Texture>("Icons/Currency/Gem");
	}

	/// <summary>
	/// ガチャチケットアイコンのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetGachaTicketIconTexture()
	{
		return Resources.Load<Texture>("Icons/Currency/GachaTicket");
	}

	/// <summary>
	/// 主人公アイコンのテクスチャを取得
	/// </summary>
	/// <param name="iconId">モデルID</param>
	/// <returns>
	/// テクスチャ
	/// </returns>
	public static Texture GetHeroIconTexture(int iconId)
	{
		// A non-positive ID returns null without a load. Most ID-based getters below share this
		// guard.
		if (iconId <= 0)
		{
			return null;
		}

		// "Character/ChrIC{0}" goes through ResourceLoad, so the ID is padded by PadZero rather
		// than by a D7 format specifier.
		return ResourceLoad<Texture>("Character/ChrIC{0}", iconId);
	}

	/// <summary>
	/// 主人公アイコンをセットアップする。
	/// </summary>
	/// <param name="sprite">スプライト。</param>
	/// <param name="iconId">モデルID。</param>
	public static void SetupHeroIcon(UISprite sprite, int iconId)
	{
		// The atlas name comes from the ATLAS_TYPE value's GetVariable. The sprite is dereferenced
		// without a null check, so a null sprite throws here.
		sprite.atlas = GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR.GetVariable());
		// The sprite name must match a sprite inside that atlas: the "ChrIC" prefix followed by
		// the ID padded to RESOURCE_ID_LENGTH.
		sprite.spriteName = "ChrIC" + NumberUtility.PadZero(iconId, RESOURCE_ID_LENGTH);
	}

	/// <summary>
	/// 敵アイコンをセットアップする。
	/// </summary>
	/// <param name="sprite">スプライト。</param>
	/// <param name="iconId">モデルID。</param>
	public static void SetupEnemyIcon(UISprite sprite, string iconId)
	{
		sprite.atlas = GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ENEMY.GetVariable());
		// The enemy icon ID is a string and is appended as given, with no padding.
		sprite.spriteName = "EnmIC" + iconId;
	}

	/// <summary>
	/// 武器タイプアイコンをセットアップする。
	/// </summary>
	/// <param name="sprite">スプライト。</param>
	/// <param name="weaponType">武器タイプ。</param>
	public static void SetupWeaponTypeIcon(UISprite sprite, WEAPON_TYPE weaponType)
	{
		// Only spriteName is changed. The sprite keeps whatever atlas it already has, so that
		// atlas must contain the category sprite names.
		sprite.spriteName = MenuItemUtility.GetCategorySpriteName(weaponType);
	}

	/// <summary>
	/// サプライズアイコンをセットアップする。
	/// </summary>
	/// <param name="sprite">スプライト。</param>
	/// <param name="id">ID。</param>
	public static void SetupSurpriseIcon(UISprite sprite, int id)
	{
		sprite.atlas = GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SURPRISE.GetVariable());
		sprite.spriteName = "SurIC" + NumberUtility.PadZero(id, RESOURCE_ID_LENGTH);
	}

	/// <summary>
	/// レアリティに応じた背景スプライト名取得
	/// 返却時は必ず初期値を設定する。
	/// </summary>
	/// <param name="rarity"></param>
	public static string GetRareBgSpriteName(int rarity)
	{
		// Rarities 1 to 4 each get their own frame. Any other value, including 0, negatives and 5
		// or more, falls back to the rarity 1 frame.
		switch (rarity)
		{
			case 1:
				return "frame_bg_rare1";
			case 2:
				return "frame_bg_rare2";
			case 3:
				return "frame_bg_rare3";
			case 4:
				return "frame_bg_rare4";
			default:
				return "frame_bg_rare1";
		}
	}

	/// <summary>
	/// アクションスキルアイコンをセットアップする。
	/// </summary>
	/// <param name="sprite">スプライト。</param>
	/// <param name="iconId">アイコンID。</param>
	public static void SetupActionSkillTexture(UISprite sprite, int iconId)
	{
		// A non-positive ID leaves the sprite untouched, so it keeps its previous atlas and sprite
		// name.
		if (iconId <= 0) { return; }

		sprite.atlas = GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL.GetVariable());
		sprite.spriteName = "sk" + NumberUtility.PadZero(iconId, RESOURCE_ID_LENGTH);
	}

	/// <summary>
	/// アイテムテクスチャをセットアップする。
	/// </summary>
	/// <param name="sprite">スプライト。</param>
	/// <param name="iconId">アイコンID。</param>
	public static void SetupItemTexture(UISprite sprite, int iconId)
	{
		// Same guard as for skills: for a non-positive ID the sprite keeps whatever it showed
		// before.
		if (iconId <= 0) { return; }

		sprite.atlas = GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ITEM.GetVariable());
		sprite.spriteName = "IC" + NumberUtility.PadZero(iconId, RESOURCE_ID_LENGTH);
	}

	/// <summary>
	/// チュートリアルテクスチャ(AssetBundleから)をセットアップする。
	/// </summary>
	/// <param name="texture">テクスチャ(UITexture)</param>
	/// <param name="resourceName">リソース名(パスなし)</param>
	public static void SetupResourceTutorialTexture(UITexture texture, string resourceName)
	{
		if (string.IsNullOrEmpty(resourceName)) { return; }

		if (texture == null) { return; }

		// This reaches the manager through ResourceManager.GetInstance() rather than GameManager.
		// The texture is assigned only when the load completes, and a result that is not a Texture
		// sets mainTexture to null.
		ResourceManager.GetInstance().LoadAssetAsync(resourceName, (asset) => 
		{
			texture.mainTexture = asset as Texture;
  		});
	}

	/// <summary>
	/// キャラクタースタンドテクスチャをロードする。
	/// </summary>
	/// <param name="resId">リソースID。</param>
	/// <param name="callback">コールバック。</param>
	public static void GetHeroStandTexture(int texId, Action<UnityEngine.Object> callback)
	{
		// A non-positive ID reports null through ActionUtility.Call and returns.
		if (texId <= 0)
		{
			ActionUtility.Call(callback, null);
			return;
		}

		// D7 pads to seven digits: texId 42 gives "chr_stand_0000042". An ID with more than seven
		// digits is written in full.
		string path = string.Format("chr_stand_{0:D7}", texId);

		// The load is synchronous, so the callback runs before this method returns, despite the
		// callback-style signature.
		callback.Invoke(AssetBundleUtility.LoadAsset<UnityEngine.Object>(path));
	}

	/// <summary>
	/// 主人公スタンド画像アイコンのテクスチャを取得
	/// </summary>
	/// <param name="resourceId">リソースID</param>
	/// <returns>
	/// テクスチャ
	/// </returns>
	public static Texture GetHeroStandIconTexture(int resourceId)
	{
		if (resourceId <= 0)
		{
			return null;
		}

		// This goes through ResourceLoad and PadZero, not a D7 format.
		return ResourceLoad<Texture>("Character/chr_thum_{0}", resourceId);
	}

	/// <summary>
	/// 広告バナーテクスチャを取得
	/// </summary>
	/// <returns>広告バナーのテクスチャ</returns>
	/// <param name="resourceId">広告バナー画像のリソースID</param>
	public static Texture GetAdTexture(int resourceId)
	{
		if (resourceId <= 0)
		{
			return null;
		}

		// For example, 15 gives "tex_top_ad_img_0000015".
		string path = string.Format("tex_top_ad_img_{0:D7}", resourceId);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// お知らせ画像をロードする
	/// </summary>
	/// <param name="resourceName">リソース名</param>
	/// <param name="callback">コールバック</param>
	public static void GetAnnounceTexture(string resourceName, Action<UnityEngine.Object> callback)
	{
		// For a null or empty name, null is passed to the callback and no load is started.
		if (string.IsNullOrEmpty(resourceName))
		{
			ActionUtility.Call<UnityEngine.Object>(callback, null);
			return;
		}

		// 圧縮されたアセットの場合がある為、解凍して取得に修正
		// お知らせ画像
		AssetBundleUtility.LoadCompressedAssetFromPersistentData(resourceName, callback);
	}

	/// <summary>
	/// ガチャ演出キャラ扉テクスチャを取得
	/// </summary>
	/// <returns>テクスチャ</returns>
	/// <param name="resourceId">リソースID</param>
	public static Texture GetHeroGachaDoorTexture(int resourceId)
	{
		if (resourceId <= 0)
		{
			return null;
		}

		// For example, 8 gives "chr_gacha_door_0000008".
		string path = string.Format("chr_gacha_door_{0:D7}", resourceId);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// 壁紙テクスチャをロードする。
	/// </summary>
	/// <param name="resId">リソースID。</param>
	/// <param name="callback">コールバック。</param>
	public static void GetWallPapperTexture(int resourceId, Action<UnityEngine.Object> callback)
	{
		if (resourceId <= 0)
		{
			ActionUtility.Call(callback, null);
			return;
		}

		// For example, 3 gives "chr_bg_0000003". The callback below receives the synchronous load
		// result before the method returns.
		string path = string.Format("chr_bg_{0:D7}", resourceId);

		callback.Invoke(AssetBundleUtility.LoadAsset<UnityEngine.Object>(path));
	}

	/// <summary>
	/// 壁紙アイコンのテクスチャを取得
	/// </summary>
	/// <param name="resourceId">モデルID</param>
	/// <returns>
	/// テクスチャ
	/// </returns>
	public static Texture GetWallPapperIconTexture(int resourceId)
	{
		if (resourceId <= 0)
		{
			return null;
		}

		// Thumbnails come from a Resources folder, while the full wallpaper above comes from an
		// asset bundle.
		return ResourceLoad<Texture>("Background/chr_bg_thum_{0}", resourceId);
	}

	/// <summary>
	/// 武器識別アイコンのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetWeaponTypeIconTexture()
	{
		return Resources.Load<Texture>("Icons/Type/weapon");
	}

	/// <summary>
	/// 防具識別アイコンのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetArmorTypeIconTexture()
	{
		return Resources.Load<Texture>("Icons/Type/armor");
	}

	/// <summary>
	/// アイテム識別アイコンのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetItemTypeIconTexture()
	{
		return Resources.Load<Texture>("Icons/Type/item");
	}

	/// <summary>
	/// 武器アイコンのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetWeaponIconTexture(int iconId)
	{
		if (iconId <= 0)
		{
			return null;
		}

		// Weapon, armor and item icons differ only in the folder; each uses the "ic" prefix with
		// the padded ID.
		return ResourceLoad<Texture>("Icons/Weapon/ic{0}", iconId);
	}

	/// <summary>
	/// 防具アイコンのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetArmorIconTexture(int iconId)
	{
		if (iconId <= 0)
		{
			return null;
		}

		return ResourceLoad<Texture>("Icons/Armor/ic{0}", iconId);
	}

	/// <summary>
	/// アイテムアイコンのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetItemIconTexture(int iconId)
	{
		if (iconId <= 0)
		{
			return null;
		}

		return ResourceLoad<Texture>("Icons/Item/ic{0}", iconId);
	}

	/// <summary>
	/// 汎用アイコンのテクスチャを取得。
	/// </summary>
	/// <param name="iconId">アイコンID。</param>
	/// <returns>テクスチャ。</returns>
	public static Texture GetIconTexture(int iconId)
	{
		if (iconId <= 0)
		{
			return null;
		}

		// This loads from the same Icons/Item folder and format as GetItemIconTexture.
		return ResourceLoad<Texture>("Icons/Item/ic{0}", iconId);
	}

	/// <summary>
	/// アイコンタイプを指定して、テクスチャを取得。
	/// </summary>
	/// <param name="iconType">アイコンタイプ。</param>
	/// <returns>テクスチャ。</returns>
	public static Texture GetIconTexture(ICON_TYPE iconType)
	{
		// The Resources path is whatever the enum value's GetText returns.
		return Resources.Load<Texture>(iconType.GetText());
	}

	/// <summary>
	/// ガチャバナーのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetGachaBannarTexture(int id)
	{
		string format = "Scene/Gacha/Texture/ga{0}";
		// This getter has no ID guard, so 0 or a negative ID is still passed to ResourceLoad.
		return ResourceLoad<Texture>(format, id);
	}

	/// <summary>
	/// メインページバナーテクスチャを取得
	/// </summary>
	/// <returns>メインページバナーテクスチャ</returns>
	/// <param name="resourceName">リソース名</param>
	public static Texture GetMainBannarTexture(string resourceName)
	{
		if (string.IsNullOrEmpty(resourceName))
		{
			return null;
		}

		// resourceName must parse as an integer, because int.Parse throws on anything else. "12"
		// gives "banner_0000012".
		string path = string.Format("banner_{0:D7}", int.Parse(resourceName));
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// ガチャのビジュアルのテクスチャを取得。
	/// </summary>
	/// <returns>テクスチャ。</returns>
	public static Texture GetGachaMainTexture(int id)
	{
		if (id <= 0)
		{
			return null;
		}

		string path = string.Format("gacha_main_img_{0:D7}", id);
    	// For example, 4 gives "gacha_main_img_0000004".
    	return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// ボディ鎧モデルの取得。
	/// </summary>
	/// <param name="id">防具ID</param>
	/// <returns>ボディ鎧モデル</returns>
	public static GameObject GetBodyArmorModel(int id)
	{
		if (id <= 0)
		{
			return null;
		}

		// For example, 5 gives "bo0000005". A missing bundle asset is reported by whatever
		// LoadAsset returns.
		string path = string.Format("bo{0:D7}", id);
		return AssetBundleUtility.LoadAsset<GameObject>(path);
	}

	/// <summary>
	/// エネミーモデルの取得。
	/// </summary>
	/// <param name="id">エネミーモデルID</param>
	/// <returns>エネミーモデル</returns>
	public static GameObject GetEnemyModel(int id)
	{
		if (id <= 0)
		{
			return null;
		}

		// The enemy model prefix is "c": 120 gives "c0000120".
		string path = string.Format("c{0:D7}", id);
		return AssetBundleUtility.LoadAsset<GameObject>(path);
	}

	/// <summary>
	/// エネミーテクスチャの取得。
	/// </summary>
	/// <param name="textureName">テクスチャ名</param>
	/// <returns>エネミーテクスチャ</returns>
	public static Texture GetEnemyTexture(string textureName)
	{
		if (string.IsNullOrEmpty(textureName))
        {
            return null;
        }

        // The texture name is used verbatim, with no "tex_" prefix, unlike the parts and equipment
        // textures.
        return AssetBundleUtility.LoadAsset<Texture>(textureName);
	}

	/// <summary>
	/// エネミーパーツモデルの取得。
	/// </summary>
	/// <param name="modelName">モデル名</param>
	/// <returns>エネミーパーツモデル</returns>
	public static GameObject GetEnemyPartsModel(string modelName)
	{
		if (string.IsNullOrEmpty(modelName))
		{
			return null;
		}

		return AssetBundleUtility.LoadAsset<GameObject>(modelName);
	}

	/// <summary>
	/// エネミーパーツテクスチャの取得。
	/// </summary>
	/// <param name="textureName">テクスチャ名</param>
	/// <returns>エネミーパーツテクスチャ</returns>
	public static Texture GetEnemyPartsTexture(string textureName)
	{
		if (string.IsNullOrEmpty(textureName))
		{
			return null;
		}

		// A "tex_" prefix is added, but the name itself is not padded: "abc" gives "tex_abc".
		string path = string.Format("tex_{0}", textureName);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// ボディ鎧テクスチャの取得。
	/// </summary>
	/// <param name="textureId">テクスチャID</param>
	/// <returns>ボディ鎧テクスチャ</returns>
	public static Texture GetBodyArmorTexture(string textureId)
	{
		if (string.IsNullOrEmpty(textureId))
		{
			return null;
		}

		string path = string.Format("tex_{0}", textureId);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// 頭鎧（アクセサリー）モデルの取得。
	/// </summary>
	/// <param name="id">防具ID</param>
	/// <returns>頭鎧モデル</returns>
	public static GameObject GetHeadArmorModel(int id)
	{
		if (id <= 0)
		{
			return null;
		}

		// Head armor uses the "acc" prefix: 7 gives "acc0000007".
		string path = string.Format("acc{0:D7}", id);
		return AssetBundleUtility.LoadAsset<GameObject>(path);
	}

	/// <summary>
	/// 頭鎧（アクセサリー）テクスチャの取得。
	/// </summary>
	/// <param name="textureId">テクスチャID</param>
	/// <returns>頭鎧テクスチャ</returns>
	public static Texture GetHeadArmorTexture(string textureId)
	{
		if (string.IsNullOrEmpty(textureId))
		{
			return null;
		}

		string path = string.Format("tex_{0}", textureId);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// 髪モデルの取得。
	/// </summary>
	/// <param name="id">モデルID</param>
	/// <returns>髪モデル</returns>
	public static GameObject GetHairModel(int modelId)
	{
		if (modelId <= 0)
		{
			return null;
		}

		// Hair uses the "ha" prefix: 7 gives "ha0000007".
		string path = string.Format("ha{0:D7}", modelId);
		return AssetBundleUtility.LoadAsset<GameObject>(path);
	}

	/// <summary>
	/// 髪テクスチャの取得。
	/// </summary>
	/// <param name="textureId">テクスチャID</param>
	/// <returns>髪テクスチャ</returns>
	public static Texture GetHairTexture(string textureId)
	{
		if (string.IsNullOrEmpty(textureId))
		{
			return null;
		}

		string path = string.Format("tex_{0}", textureId);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// 顔モデルの取得。
	/// </summary>
	/// <param name="modelId">モデルID</param>
	/// <returns>顔モデル</returns>
	public static GameObject GetFaceModel(int modelId)
	{
		if (modelId <= 0)
		{
			return null;
		}

		// Face uses the "fa" prefix: 7 gives "fa0000007".
		string path = string.Format("fa{0:D7}", modelId);
		return AssetBundleUtility.LoadAsset<GameObject>(path);
	}

	/// <summary>
	/// 顔テクスチャの取得。
	/// </summary>
	/// <param name="textureId">テクスチャID</param>
	/// <returns>顔テクスチャ</returns>
	public static Texture GetFaceTexture(string textureId)
	{
		if (string.IsNullOrEmpty(textureId))
		{
			return null;
		}

		string path = string.Format("tex_{0}", textureId);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// 武器テクスチャの取得。
	/// </summary>
	/// <param name="textureId">テクスチャID</param>
	/// <returns>武器テクスチャ</returns>
	public static Texture GetWeaponTexture(string textureId)
	{
		if (string.IsNullOrEmpty(textureId))
		{
			return null;
		}

		string path = string.Format("tex_{0}", textureId);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// テクスチャを取得します。
	/// </summary>
	/// <param name="textureName">テクスチャ名</param>
	/// <returns>テクスチャ</returns>
	public static Texture GetTexture(string textureName)
	{
		if (string.IsNullOrEmpty(textureName))
		{
			return null;
		}

		// The result is the same as the "tex_{0}" formats above, built by concatenation.
		return AssetBundleUtility.LoadAsset<Texture>("tex_" + textureName);
	}

	/// <summary>
	/// 武器モデルの取得。
	/// </summary>
	/// <param name="modelId">モデルID</param>
	/// <returns>武器モデル</returns>
	public static GameObject GetWeaponModel(int modelId)
	{
		if (modelId <= 0)
		{
			return null;
		}

		// Weapon models use six digits, unlike the seven used elsewhere: 42 gives "wep000042".
		string path = string.Format("wep{0:D6}", modelId);
		return AssetBundleUtility.LoadAsset<GameObject>(path);
	}

	/// <summary>
	/// SEの取得。
	/// </summary>
	/// <param name="seId">SEID</param>
	/// <returns>SE</returns>
	public static AudioClip GetSE(int seId)
	{
		if (seId <= 0)
		{
			return null;
		}

		// For example, 9 gives "so0000009".
		string path = string.Format("so{0:D7}", seId);
		return AssetBundleUtility.LoadAsset<AudioClip>(path);
	}

	/// <summary>
	/// SEの取得。
	/// </summary>
	/// <param name="assetFilePath">ファイル名</param>
	/// <returns>SE</returns>
	public static AudioClip GetSE(string assetFilePath)
	{
		if (string.IsNullOrEmpty(assetFilePath))
		{
			return null;
		}

		// The string overload loads the given name directly, with no prefix or padding.
		return AssetBundleUtility.LoadAsset<AudioClip>(assetFilePath);
	}

	/// <summary>
	/// BGMの取得。
	/// </summary>
	/// <param name="assetFilePath">ファイルパス</param>
	/// <returns>BGM</returns>
	public static AudioClip GetBGM(string assetFilePath)
	{
		if (string.IsNullOrEmpty(assetFilePath))
		{
			return null;
		}

		return AssetBundleUtility.LoadAsset<AudioClip>(assetFilePath);
	}

	/// <summary>
	/// アタッチテクスチャの取得。
	/// </summary>
	/// <param name="textureId">テクスチャID</param>
	/// <returns>テクスチャ</returns>
	public static Texture GetAttachTexture(string textureId)
	{
		if (string.IsNullOrEmpty(textureId))
		{
			return null;
		}

		string path = string.Format("tex_{0:D6}", textureId);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// ダンジョン背景テクスチャの取得。
	/// </summary>
	/// <param name="id">背景ID</param>
	/// <returns>テクスチャ</returns>
	public static Texture GetDungeonBgTexture(int id)
	{
		if (id <= 0)
		{
			return null;
		}

		// Dungeon backgrounds also use six digits: 3 gives "background_000003".
		string path = string.Format("background_{0:D6}", id);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// パネルテクスチャの取得。
	/// </summary>
	/// <param name="id">パネルID</param>
	/// <returns>テクスチャ</returns>
	public static Texture GetPanelTexture(int id)
	{
		if (id <= 0)
		{
			return null;
		}

		// For example, 3 gives "pa0000003".
		string path = string.Format("pa{0:D7}", id);
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// 画面端画像テクスチャの取得。
	/// </summary>
	/// <param name="id">IDフォーマット</param>
	/// <returns>テクスチャ</returns>
	public static Texture GetMapWalllTexture(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}

		// PadLeft pads the string ID to seven characters: "12" gives "map0000012". A string
		// already seven or more characters long is left unchanged.
		string path = string.Format("map{0}", id.PadLeft(7, '0'));
		return AssetBundleUtility.LoadAsset<Texture>(path);
	}

	/// <summary>
	/// エンディング画像
	/// </summary>
	/// <param name="id">ID</param>
	/// <param name="callback">コールバック</param>
	public static void GetStaffRollTexture(string id, Action<UnityEngine.Object> callback)
	{
		if (string.IsNullOrEmpty(id))
		{
			ActionUtility.Call<UnityEngine.Object>(callback, null);
			return;
		}

		// Like the announcement image, this goes through the compressed-asset loader, with the
		// callback handed straight to it.
		AssetBundleUtility.LoadCompressedAssetFromPersistentData(id, callback);
	}

	#endregion

	/// <summary>
	/// インベントリカウントのフォーマット
	/// </summary>
	/// <param name="count"></param>
	/// <returns></returns>
	public static string FormatInventoryCount(long count)
	{
		// This delegates with the plain "{0}" format.
		return FormatInventoryCount("{0}", count);
	}

	/// <summary>
	/// インベントリカウントのフォーマット
	/// </summary>
	/// <param name="count"></param>
	/// <returns></returns>
	public static string FormatInventoryCount(string format, long count)
	{
		// Counts of 1000 or more are always shown as "1,000+"; lower counts go through AddComma.
		// With format "x{0}", a count of 1500 gives "x1,000+".
		string amount = count >= 1000 ? "1,000+" : NumberUtility.AddComma(count);
		return string.Format(format, amount);
	}

	/// <summary>
	/// ユーザー武器の表示名を取得
	/// </summary>
	/// <param name="userWeapon"></param>
	/// <returns></returns>
	public static string GetFormatWeaponName(UserWeaponParam userWeapon, int strengthenings = -1)
	{
		if (userWeapon == null)
		{
			// A null argument logs an error and yields an empty string rather than throwing.
			DebugLog.LogError("指定された引数がNullです。");
			return string.Empty;
		}

		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		WeaponParam weapon = parameterManager.GetWeaponParam(userWeapon.weapon_id);
		if (weapon == null)
		{
			DebugLog.LogError("不正なデータです。");
			return string.Empty;
		}

		// -1 is the sentinel for using the stored strengthening. Passing an explicit 0 suppresses
		// the suffix even if the weapon is strengthened.
		if (strengthenings == -1)
		{
			strengthenings = userWeapon.strengthening;
		}

		if (strengthenings > 0)
		{
			// For a weapon named "Sword" with strengthening 3, the result is "Sword+3".
			return string.Format("{0}+{1}", weapon.name, strengthenings);
		}

		return weapon.name;
	}

	/// <summary>
	/// ユーザー武器の表示名を取得
	/// </summary>
	/// <param name="userArmor"></param>
	/// <returns></returns>
	public static string GetFormatArmorName(UserArmorParam userArmor, int strengthenings = -1)
	{
		if (userArmor == null)
		{
			DebugLog.LogError("指定された引数がNullです。");
			return string.Empty;
		}

		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		// An armor_id with no ArmorParam logs an error and returns an empty string.
		ArmorParam armor = parameterManager.GetArmorParam(userArmor.armor_id);
		if (armor == null)
		{
			DebugLog.LogError("不正なデータです。");
			return string.Empty;
		}

		if (strengthenings == -1)
		{
			strengthenings = userArmor.strengthening;
		}

		if (strengthenings > 0)
		{
			// Same rule as for weapons: only a value above 0 adds the "+N" suffix.
			return string.Format("{0}+{1}", armor.name, strengthenings);
		}

		return armor.name;
	}

	/// <summary>
	/// ユーザー武器の表示名を取得
	/// </summary>
	/// <param name="userArmor"></param>
	/// <returns></returns>
	public static string GetFormatAcceName(UserArmorParam userArmor, int strengthenings = -1)
	{
		if (userArmor == null)
		{
			DebugLog.LogError("指定された引数がNullです。");
			return string.Empty;
		}

		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();
		ArmorParam armor = parameterManager.GetArmorParam(userArmor.armor_id);
		if (armor == null)
		{
			DebugLog.LogError("不正なデータです。");
			return string.Empty;
		}

		if (strengthenings == -1)
		{
			strengthenings = userArmor.strengthening;
		}

		// The accessory name is always returned without a strengthening suffix, whatever
		// strengthenings resolves to.
		return armor.name;
	}

	/// <summary>
	///指定されたヒーローが装備しているユーザー武器を返す
	/// 対象の武器が見つからない場合はnullを返す
	/// </summary>
	/// <param name="userHero"></param>
	/// <returns></returns>
	public static UserWeaponParam FindHeroUserWeapon(UserHeroParam userHero, List<UserWeaponParam> userWeaponList)
	{
		if (userHero == null || userWeaponList == null)
		{
			return null;
		}

		// List.Find returns the first element whose id equals the hero's user_weapon_id, or null
		// if none matches.
		return userWeaponList.Find(
			x =>
			{
				return x.id == userHero.user_weapon_id;
			});
	}

	/// <summary>
	/// 指定されたヒーローが装備している武器を返す
	/// 対象の武器が見つからない場合はnullを返す
	/// </summary>
	/// <param name="userHero"></param>
	/// <returns></returns>
	public static WeaponParam FindHeroWeapon(UserHeroParam userHero, List<UserWeaponParam> userWeaponList)
	{
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

		// Null arguments are handled inside FindHeroUserWeapon, which returns null for them.
		UserWeaponParam userWeapon = FindHeroUserWeapon(userHero, userWeaponList);
		if (userWeapon == null)
		{
			return null;
		}

		return parameterManager.GetWeaponParam(userWeapon.weapon_id);
	}

	/// <summary>
	///指定されたヒーローが装備しているユーザー鎧を返す
	/// 対象が見つからない場合はnullを返す
	/// </summary>
	/// <param name="userHero"></param>
	/// <returns></returns>
	public static UserArmorParam FindHeroUserBodyArmor(UserHeroParam userHero, List<UserArmorParam> userArmorList)
	{
		if (userHero == null || userArmorList == null)
		{
			return null;
		}

		return userArmorList.Find(
			x =>
			{
				// The match is on user_body_armor_id; the head and attachment lookups below differ
				// only in the hero field compared.
				return x.id == userHero.user_body_armor_id;
			});
	}

	/// <summary>
	/// 指定されたヒーローが装備している武器を返す
	/// 対象が見つからない場合はnullを返す
	/// </summary>
	/// <param name="userHero"></param>
	/// <returns></returns>
	public static ArmorParam FindHeroBodyArmor (UserHeroParam userHero, List<UserArmorParam> userArmorList)
	{
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

		UserArmorParam userArmor = FindHeroUserBodyArmor(userHero, userArmorList);
		if (userArmor == null)
		{
			return null;
		}

		return parameterManager.GetArmorParam(userArmor.armor_id);
	}

	/// <summary>
	///指定されたヒーローが装備しているユーザー鎧を返す
	/// 対象が見つからない場合はnullを返す
	/// </summary>
	/// <param name="userHero"></param>
	/// <returns></returns>
	public static UserArmorParam FindHeroUserHeadArmor(UserHeroParam userHero, List<UserArmorParam> userArmorList)
	{
		if (userHero == null || userArmorList == null)
		{
			return null;
		}

		return userArmorList.Find(
			x =>
			{
				// Head armor is matched through user_head_armor_id.
				return x.id == userHero.user_head_armor_id;
			});
	}

	/// <summary>
	/// 指定されたヒーローが装備しているパラメータを返す
	/// 対象が見つからない場合はnullを返す
	/// </summary>
	/// <param name="userHero"></param>
	/// <returns></returns>
	public static ArmorParam FindHeroHeadArmor (UserHeroParam userHero, List<UserArmorParam> userArmorList)
	{
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

		UserArmorParam userArmor = FindHeroUserHeadArmor(userHero, userArmorList);
		if (userArmor == null)
		{
			return null;
		}

		return parameterManager.GetArmorParam(userArmor.armor_id);
	}

	/// <summary>
	/// 指定されたヒーローが装備しているユーザー防具を返す
	/// 対象が見つからない場合はnullを返す
	/// </summary>
	/// <param name="userHero"></param>
	/// <returns></returns>
	public static UserArmorParam FindHeroUserAttachArmor(UserHeroParam userHero, List<UserArmorParam> userArmorList)
	{
		if (userHero == null || userArmorList == null)
		{
			return null;
		}

		return userArmorList.Find(
			x =>
			{
				// Attachments are matched through user_attachment_id within the same armor list.
				return x.id == userHero.user_attachment_id;
			});
	}

	/// <summary>
	/// 指定されたヒーローが装備しているパラメータを返す
	/// 対象が見つからない場合はnullを返す
	/// </summary>
	/// <param name="userHero"></param>
	/// <returns></returns>
	public static ArmorParam FindHeroAttachArmor (UserHeroParam userHero, List<UserArmorParam> userArmorList)
	{
		ParameterManager parameterManager = GameManager.GetInstance().GetParamManager();

		UserArmorParam userArmor = FindHeroUserAttachArmor(userHero, userArmorList);
		if (userArmor == null)
		{
			return null;
		}

		return parameterManager.GetArmorParam(userArmor.armor_id);
	}

	/// <summary>
	/// プレイヤーNo表示用スプライトをセットアップ
	/// </summary>
	/// <param name="sprite"></param>
	/// <param name="playerType"></param>
	public static void SetupPlayerNoSprite(UISprite sprite, CharacterDefine.PLAYER_TYPE playerType)
	{
		if (sprite == null) { return; }

		//戦闘中以外初期値をセットして終了
		if (!BattleStateManager.GetInstance().IsBattle())
		{
			sprite.spriteName = null;
			return;
		}
		
		switch (playerType)
		{
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1:
				sprite.spriteName = "player_1p_s";
				break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2:
				sprite.spriteName = "player_2p_s";
				break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_3:
				sprite.spriteName = "player_3p_s";
				break;
			case CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_4:
				sprite.spriteName = "player_4p_s";
				break;
			default:
				// Player types other than players 1 to 4 clear the sprite name.
				sprite.spriteName = null;
				break;
		}
	}

	/// <summary>
	/// 入力禁止文字が含まれているかを判定
	/// </summary>
	/// <param name="str">判定する文字列</param>
	/// <returns>含んでいるか</returns>
	public static bool IsContainsInputTaboo(string str)
	{
		// A null string counts as containing no taboo characters, and an empty string also returns
		// false because the loop never runs.
		if (str == null) { return false; }

		foreach (char c in str)
		{
			// Each character is looked up as a one-character string, so only table entries equal
			// to that single character can match. The method returns at the first hit.
			if (System.Array.IndexOf(TABOO_STRS, c.ToString()) >= 0) { return true; }
		}
		return false;
	}

	/// <summary>
	/// アイコンタイプ。
	/// </summary>
	public enum ICON_TYPE
	{

		/// <summary>
		/// STAR is the only member; its EnumMeta holds the Resources path "Icons/star".
		/// </summary>
		[EnumMeta("Icons/star", null, null)]
		STAR,
	}
}
