// The game server stand-in's api/story/purchase: a hero's locked story bought with money (CharaStoryComponent).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		/// <summary>A story that costs money is locked (neither new nor opened) until it is bought.</summary>
		public const int STORY_LOCKED = 2;
	}

	public static class StoryPurchaseApi
	{
		// CharaStoryComponent sends purchase type 1: money; MenuDefine.OPEN_STATUS.STATUS_OPENED
		private const int PURCHASE_BY_MONEY = 1;
		private const int STATUS_OPENED = 1;

		[Api("api/story/purchase")]
		public static object Purchase(Request request)
		{
			User user = request.User;
			int storyId = User.Int(request.Form.GetValueOrDefault("hero_story_id"));
			Dictionary<string, object> userStory = user.Table("user_hero_story").FirstOrDefault(row => User.Int(row["story_id"]) == storyId && User.Int(row["status"]) == User.STORY_LOCKED);
			if (userStory == null || User.Int(request.Form.GetValueOrDefault("purchase_type")) != PURCHASE_BY_MONEY)
			{
				throw new ApiException(ApiException.TO_TOP, "this story is not for sale");
			}
			user.Pay(User.Int(HeroApi.Master("hero_story", storyId)["money_price"]));
			userStory["status"] = STATUS_OPENED;
			userStory["update_at"] = Users.Now();
			return new Dictionary<string, object> { { "user", user.Row }, { "user_hero_story_list", user.Table("user_hero_story") } };
		}
	}
}
