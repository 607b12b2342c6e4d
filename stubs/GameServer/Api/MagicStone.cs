// The game server stand-in's api/magic_stone paths: the gem shop's goods (master data "magic_stone_shop") as
// GemPurchaseMenuComponent.LoadByJson reads them, the check before a store purchase, and the purchase itself, which a
// store's receipt must pay for: none can be verified here, so each is refused and no gems are given.
using System.Collections.Generic;

namespace GameServer
{
	public static class MagicStoneApi
	{
		// GameDefines.ShopType
		private const int SHOP_PACKAGE = 2;

		[Api("api/magic_stone/list_info")]
		public static object ListInfo(Request request)
		{
			return new Dictionary<string, object> {
				{ "magic_stone_shop_list", MasterData.Rows("magic_stone_shop") },
				{ "package_shop_list", MasterData.Rows("package_shop") },
				{ "user_package_shop_list", request.User.Table("user_package_shop") },
				{ "now_date", Users.Now() },
				{ "package_shop_finish_date", new List<object>() } };
		}

		/// <summary>The goods (shop_type, target_shop_id) are on sale: the store purchase may begin.</summary>
		[Api("api/magic_stone/pre_check_shop")]
		public static object PreCheckShop(Request request)
		{
			int shopId = User.Int(request.Form.GetValueOrDefault("target_shop_id"));
			MenuRewards.Master(User.Int(request.Form.GetValueOrDefault("shop_type")) == SHOP_PACKAGE ? "package_shop" : "magic_stone_shop", shopId);
			return new Dictionary<string, object> { { "target_shop_id", shopId } };
		}

		[Api("api/magic_stone/purchase_android")]
		public static object PurchaseAndroid(Request request) => throw new ApiException(ApiException.TO_TOP, "the store's receipt is not verified: nothing was paid");

		[Api("api/magic_stone/purchase_ios")]
		public static object PurchaseIos(Request request) => throw new ApiException(ApiException.TO_TOP, "the store's receipt is not verified: nothing was paid");
	}
}
