/*
 * Relative API paths for the magic stone list and its Android and iOS purchase calls.
 */
namespace GemPurchaseMenuDefine
{
    public class Constants
    {
		public const string API_PATH_LIST_INFO = "api/magic_stone/list_info";
		public const string API_PATH_PURCHASE_ANDROID = "api/magic_stone/purchase_android";
		public const string API_PATH_PURCHASE_IOS = "api/magic_stone/purchase_ios";
    }
}
