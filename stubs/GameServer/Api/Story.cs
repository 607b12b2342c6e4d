// The game server stand-in's api/story paths for the user's stories: playing an opened one (StoryWindow reads the
// film's resource name), and the first plays of newly opened ones at the main menu (FirstStoryWindow), which open them.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static class StoryApi
	{
		// MenuDefine.OPEN_STATUS.STATUS_OPENED; 0: newly opened, its first play to come
		private const int STATUS_OPENED = 1;

		[Api("api/story/play_story")]
		public static object PlayStory(Request request)
		{
			int storyId = User.Int(request.Form.GetValueOrDefault("hero_story_id"));
			if (!request.User.Table("user_hero_story").Any(row => User.Int(row["story_id"]) == storyId && User.Int(row["status"]) == STATUS_OPENED))
			{
				throw new ApiException(ApiException.TO_TOP, "this story is not open");
			}
			Dictionary<string, object> story = MasterData.Rows("hero_story").FirstOrDefault(row => User.Int(row.GetValueOrDefault("id")) == storyId)
				?? throw new ApiException(ApiException.TO_TOP, "no story " + storyId);
			return new Dictionary<string, object> { { "story_resource_name", story["resource_name"] }, { "user_hero_story_list", request.User.Table("user_hero_story") } };
		}

		[Api("api/story/fin_play_story_first")]
		public static object FinPlayStoryFirst(Request request)
		{
			int[] storyIds = JsonSerializer.Deserialize<int[]>(request.Form.GetValueOrDefault("hero_story_id_list") ?? "[]");
			foreach (Dictionary<string, object> userStory in request.User.Table("user_hero_story").Where(row => storyIds.Contains(User.Int(row["story_id"]))))
			{
				_Open(userStory);
			}
			return new Dictionary<string, object> { { "user_hero_story_list", request.User.Table("user_hero_story") } };
		}

		private static void _Open(Dictionary<string, object> userStory)
		{
			userStory["status"] = STATUS_OPENED;
			userStory["update_at"] = Users.Now();
		}
	}
}
