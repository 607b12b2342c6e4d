// The game server stand-in's hero paths: the user's heroes with their equipment and parties (PartyMenuComponent's load).
using System.Collections.Generic;

namespace GameServer
{
	public static class HeroApi
	{
		[Api("api/user_hero_info/get_user_hero_info")]
		public static object GetUserHeroInfo(Request request)
		{
			User user = request.User;
			return new Dictionary<string, object> {
				{ "user_hero_list", user.Table("user_hero") }, { "user_weapon_list", user.Table("user_weapon") },
				{ "user_armor_list", user.Table("user_armor") }, { "user_party", user.Table("user_party") } };
		}
	}
}
