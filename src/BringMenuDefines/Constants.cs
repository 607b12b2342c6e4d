/*
 * Relative web API paths for listing and editing dungeon items.
 */
namespace BringMenuDefines
{
	internal static class Constants
	{
		public const string API_PATH_LIST_INFO	= "api/dungeon_item/list_info";
		public const string API_PATH_EDIT		= "api/dungeon_item/edit";
	}
}
