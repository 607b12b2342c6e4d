/*
 * Static helpers for the shop screens: they map a price type to its currency sprite name and a
 * product category to its icon sprite name, returning null for values they don't handle, and read
 * the player's current balance for a price type.
 */
using MiniJSON;
using UnityEngine;

/// <summary>
/// HOME、ショップ画面で使用するユーティリティクラス.
/// </summary>
public class ShopMenuUtility {
	
	/// <summary>
	/// priceTypeに対応する通貨のスプライトを取得する
	/// </summary>
	public static string GetCurrencyIcon( SHOP_PRICE_TYPE price_type ) {
		switch ( price_type ) {
		case SHOP_PRICE_TYPE.GEM:
			return "cmn_icon_stones";
			
		case SHOP_PRICE_TYPE.GOLD:
			return "cmn_icon_gold";
		}
		
		return null;
	}

	/// <summary>
	/// 商品カテゴリに対応するスプライト名を取得する.
	/// </summary>
	public static string GetProductSpriteName(SHOP_CATEGORY categoryType) {
		switch (categoryType) {
		case SHOP_CATEGORY.WEAPON: // 武器
		case SHOP_CATEGORY.ARMOR: // 防具
			return "shop_icon_equip";
		case SHOP_CATEGORY.MATERIAL: // マテリアル
		case SHOP_CATEGORY.CONSUMPTION_ITEM: // 消費アイテム
			return "shop_icon_usable";
		case SHOP_CATEGORY.RECIPE: // 交換コード
		case SHOP_CATEGORY.EVENT: // イベント交換所
			return "shop_icon_permanent";
		default:
			return null;
		}
	}

	public static int GetPossessionCount( SHOP_PRICE_TYPE priceType ) {
		GameUserData userData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		
		if (userData == null) {
			return 0;
		} 
		
		switch (priceType) {
		case SHOP_PRICE_TYPE.GEM :
			// Both userData.user and magicStone are null-checked, since the value summed comes from
			// magicStone.
			if (userData.user != null && userData.magicStone != null) {
				// The gem balance is the sum of charged and free stones; missing records or any
				// other price type give 0.
				return userData.magicStone.charge_magic_stone + userData.magicStone.free_magic_stone;
			}
			break;
		case SHOP_PRICE_TYPE.GOLD :
			if (userData.user != null) {
				return userData.user.money;
			}
			break;
		}
		
		return 0;
	}	
}
