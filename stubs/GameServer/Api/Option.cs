// The game server stand-in's api/option/change_language: the user's language, answered as
// GameUserData.ReloadByJson reads the user.
using System.Collections.Generic;

namespace GameServer
{
	public static class OptionApi
	{
		[Api("api/option/change_language")]
		public static object ChangeLanguage(Request request)
		{
			request.User.Row["language_type"] = User.Int(request.Form.GetValueOrDefault("language_type"));
			request.User.Row["update_at"] = Users.Now();
			return new Dictionary<string, object> { { "user", request.User.Row } };
		}
	}
}
