// The game server stand-in's api/ad paths: the ad to show in a scene (master data "ad", as GameNetwork.AdStartCoroutine
// and GameOverComponent read it: its id and its movie's file name), and the reports of its half and its end. The movie
// is served blank in the resource list (Resource.cs); the movie player stand-in shows nothing, and the game counts the
// ad's 15 s itself before it reports the half and the end.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		public int AdId;
		public bool AdHalfSeen;
		/// <summary>The ads seen to the end after their half.</summary>
		public int AdsSeen;
	}

	public static class AdApi
	{
		public const string MOVIE_EXTENSION = ".mp4";

		/// <summary>The ad's movie file, as the game looks for it in its data folder.</summary>
		public static string MovieName(Dictionary<string, object> ad) => "ad_" + ad["resource_id"] + MOVIE_EXTENSION;

		/// <summary>The ad for a scene; a game over's ad (scene CONTINUE, 4) takes one of the user's ad continues.</summary>
		[Api("api/ad/start")]
		public static object Start(Request request)
		{
			if (request.Form.GetValueOrDefault("scene") == "4")
			{
				request.User.Row["ad_continue_count"] = System.Math.Max(0, User.Int(request.User.Row["ad_continue_count"]) - 1);
			}
			Dictionary<string, object> ad = TopApi.Current(MasterData.Rows("ad")).FirstOrDefault();
			request.User.AdId = ad == null ? 0 : User.Int(ad["id"]);
			request.User.AdHalfSeen = false;
			return new Dictionary<string, object> { { "ad_id", request.User.AdId.ToString() }, { "name", ad == null ? "" : MovieName(ad) } };
		}

		[Api("api/ad/half_time")]
		public static object HalfTime(Request request)
		{
			request.User.AdHalfSeen |= request.User.AdId != 0 && User.Int(request.Form.GetValueOrDefault("ad_id")) == request.User.AdId;
			return new Dictionary<string, object> { { "ad_id", request.User.AdId } };
		}

		/// <summary>An ad counts as seen when its half was reported before and the game says so (is_half_ok).</summary>
		[Api("api/ad/finish")]
		public static object Finish(Request request)
		{
			User user = request.User;
			if (user.AdHalfSeen && request.Form.GetValueOrDefault("is_half_ok") == "1" && User.Int(request.Form.GetValueOrDefault("ad_id")) == user.AdId)
			{
				user.AdsSeen++;
			}
			user.AdId = 0;
			user.AdHalfSeen = false;
			return new Dictionary<string, object> { { "user", user.Row } };
		}
	}
}
