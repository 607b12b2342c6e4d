// The game server stand-in's api/title paths: the titles (master data "title") that the user's rating has reached, as
// TitleChangeWindow.ListInfoCallback reads them, and the change to one of them, answered with the user.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		/// <summary>The title the user chose (TitleParam.id), 0 for none.</summary>
		public int TitleId;
	}

	public static class TitleApi
	{
		[Api("api/title/list_info")]
		public static object ListInfo(Request request)
		{
			return new Dictionary<string, object> { { "user_title_list", _Held(request.User) } };
		}

		[Api("api/title/change")]
		public static object Change(Request request)
		{
			int titleId = User.Int(request.Form.GetValueOrDefault("title_id"));
			if (!_Held(request.User).Any(title => User.Int(title["title_id"]) == titleId))
			{
				throw new ApiException(ApiException.TO_TOP, "the title is not the user's");
			}
			request.User.TitleId = titleId;
			request.User.Row["update_at"] = Users.Now();
			return new Dictionary<string, object> { { "user", request.User.Row } };
		}

		// the user's titles: a row (UserTitleParam) for each title whose lowest rating the user has reached
		private static List<Dictionary<string, object>> _Held(User user)
		{
			List<Dictionary<string, object>> held = user.Table("user_title");
			foreach (Dictionary<string, object> title in MasterData.Rows("title").Where(title => User.Int(title["min_rating"]) <= User.Int(user.Row["rating"])))
			{
				if (!held.Any(row => row["title_id"].Equals(title["id"])))
				{
					user.AddRow("user_title", new Dictionary<string, object> { { "title_id", title["id"] }, { "is_get_notice", 0 } });
				}
			}
			return held;
		}
	}
}
