// The game server stand-in's api/option/list_info and api/option/change: the wallpapers (of the user's heroes) and
// the hero pictures (of the user's heroes, master data "hero_picture") that TexChangeWindow offers, and the user's
// choice of them, answered with the user.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class OptionMenuApi
	{
		[Api("api/option/list_info")]
		public static object ListInfo(Request request)
		{
			User user = request.User;
			List<Dictionary<string, object>> pictures = _Pictures(user);
			List<Dictionary<string, object>> held = user.Table("user_hero_picture");
			foreach (Dictionary<string, object> picture in pictures.Where(picture => !held.Any(row => row["hero_picture_id"].Equals(picture["id"]))))
			{
				user.AddRow("user_hero_picture", new Dictionary<string, object> { { "hero_picture_id", picture["id"] } });
			}
			return new Dictionary<string, object> {
				{ "user_hero_picture_list", held }, { "hero_picture_list", pictures }, { "user_hero_list", user.Table("user_hero") }, { "user", user.Row } };
		}

		/// <summary>A wallpaper of one of the user's heroes and a picture of the user's, each 0 for the default.</summary>
		[Api("api/option/change")]
		public static object Change(Request request)
		{
			User user = request.User;
			int wallpaperId = User.Int(request.Form.GetValueOrDefault("wallpaper_id"));
			int pictureId = User.Int(request.Form.GetValueOrDefault("hero_picture_id"));
			bool ownWallpaper = wallpaperId == 0 || user.Table("user_hero").Any(hero => User.Int(MenuRewards.Master("hero", User.Int(hero["hero_id"]))["wallpaper_id"]) == wallpaperId);
			if (!ownWallpaper || pictureId != 0 && !_Pictures(user).Any(picture => User.Int(picture["id"]) == pictureId))
			{
				throw new ApiException(ApiException.TO_TOP, "the wallpaper or the picture is not the user's");
			}
			user.Row["wallpaper_id"] = wallpaperId;
			user.Row["hero_picture_id"] = pictureId;
			user.Row["update_at"] = Users.Now();
			return new Dictionary<string, object> { { "user", user.Row } };
		}

		// the pictures of the user's heroes
		private static List<Dictionary<string, object>> _Pictures(User user)
		{
			return MasterData.Rows("hero_picture").Where(picture => user.Table("user_hero").Any(hero => hero["hero_id"].Equals(picture["hero_id"]))).ToList();
		}
	}
}
