// The game server stand-in's api/post paths: the user's mailbox, as PostMenuWindow._OnRespondedListInfo reads it
// (ten posts a page, newest first, with their attachments), and the receiving of one post or all of a tab's, which
// gives the attachment and takes the post from the list. A new user finds master data "post_gift" in it; enquete
// answers and stamps send their rewards here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		public bool PostGiftsSent;
	}

	public static class PostApi
	{
		private const int PAGE = 10;
		// the attachment's table of each kind (APPENDED_ITEM_TYPE), and its column of the master id
		private static readonly Dictionary<int, string> s_attachments = new Dictionary<int, string> {
			{ MenuRewards.ITEM, "item" }, { MenuRewards.WEAPON, "weapon" }, { MenuRewards.ARMOR, "armor" } };

		[Api("api/post/list_info")]
		public static object ListInfo(Request request)
		{
			User user = request.User;
			if (!user.PostGiftsSent)
			{
				user.PostGiftsSent = true;
				foreach (Dictionary<string, object> gift in MasterData.Rows("post_gift"))
				{
					Send(user, User.Int(gift["post_id"]), User.Int(gift["appended_item_type"]), User.Int(gift["item_id"]), User.Int(gift["count"]), User.Int(gift["days"]));
				}
			}
			List<Dictionary<string, object>> open = _Open(user);
			int page = Math.Max(1, User.Int(request.Form.GetValueOrDefault("page")));
			List<Dictionary<string, object>> shown = _Tab(open, request.Form.GetValueOrDefault("is_all") == "1" ? -1 : User.Int(request.Form.GetValueOrDefault("expiry_type")))
				.Skip((page - 1) * PAGE).Take(PAGE).ToList();
			Dictionary<string, object> answer = new Dictionary<string, object> {
				{ "user_post_list", shown },
				{ "all_count", open.Count },
				{ "off_expiry_count", _Tab(open, 1).Count },
				{ "on_expiry_count", _Tab(open, 0).Count } };
			foreach (string kind in s_attachments.Values)
			{
				answer["user_post_" + kind + "_list"] = user.Table("user_post_" + kind).Where(row => shown.Any(post => post["id"].Equals(row["user_post_id"]))).ToList();
			}
			return answer;
		}

		[Api("api/post/receive")]
		public static object Receive(Request request)
		{
			User user = request.User;
			int postId = User.Int(request.Form.GetValueOrDefault("user_post_id"));
			_Receive(user, _Open(user).FirstOrDefault(post => User.Int(post["id"]) == postId) ?? throw new ApiException(ApiException.TO_TOP, "the post was received"));
			return new Dictionary<string, object> { { "user", user.Row }, { "user_magic_stone", user.MagicStone } };
		}

		/// <summary>Receives the tab's posts (expiry_type: -1 all, 1 with no limit, 0 with a limit) up to the newest shown.</summary>
		[Api("api/post/receive_multi")]
		public static object ReceiveMulti(Request request)
		{
			User user = request.User;
			int newest = User.Int(request.Form.GetValueOrDefault("user_post_id"));
			List<Dictionary<string, object>> posts = _Tab(_Open(user), request.Form.GetValueOrDefault("is_all") == "1" ? -1 : User.Int(request.Form.GetValueOrDefault("expiry_type")))
				.Where(post => User.Int(post["id"]) <= newest).ToList();
			if (posts.Count == 0)
			{
				throw new ApiException(ApiException.TO_TOP, "no post to receive");
			}
			posts.ForEach(post => _Receive(user, post));
			return new Dictionary<string, object> { { "user", user.Row }, { "user_magic_stone", user.MagicStone } };
		}

		/// <summary>Puts a post (master data "post") in the user's mailbox with a reward of a kind (APPENDED_ITEM_TYPE); days 0: no limit.</summary>
		public static void Send(User user, int postId, int kind, int id, int count, int days)
		{
			MenuRewards.Master("post", postId);
			Dictionary<string, object> post = user.AddRow("user_post", new Dictionary<string, object> {
				{ "post_id", postId }, { "post_admin_id", 0 }, { "post_embed", "" }, { "count", count }, { "message_type", 0 }, { "appended_item_type", kind },
				{ "expiry_type", days == 0 ? 1 : 0 }, { "end_time", days == 0 ? "" : DateTime.Now.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss") }, { "recived_at", "" } });
			if (s_attachments.TryGetValue(kind, out string table))
			{
				Dictionary<string, object> master = MenuRewards.Master(table, id);
				Dictionary<string, object> attachment = new Dictionary<string, object> { { "user_post_id", post["id"] }, { "post_admin_id", 0 }, { table + "_id", id } };
				if (kind == MenuRewards.ITEM)
				{
					attachment["category"] = master["item_type"];
					attachment["count"] = count;
				}
				user.AddRow("user_post_" + table, attachment);
			}
		}

		// the posts not received and not past their limit, newest first
		private static List<Dictionary<string, object>> _Open(User user)
		{
			string now = Users.Now();
			return user.Table("user_post").Where(post => (string)post["recived_at"] == "" && ((string)post["end_time"] == "" || string.CompareOrdinal((string)post["end_time"], now) > 0))
				.OrderByDescending(post => User.Int(post["id"])).ToList();
		}

		private static List<Dictionary<string, object>> _Tab(List<Dictionary<string, object>> posts, int expiryType)
		{
			return posts.Where(post => expiryType < 0 || User.Int(post["expiry_type"]) == expiryType).ToList();
		}

		private static void _Receive(User user, Dictionary<string, object> post)
		{
			int kind = User.Int(post["appended_item_type"]);
			Dictionary<string, object> attachment = s_attachments.TryGetValue(kind, out string table) ? user.Table("user_post_" + table).First(row => row["user_post_id"].Equals(post["id"])) : null;
			MenuRewards.Give(user, kind, attachment == null ? 0 : User.Int(attachment[table + "_id"]), User.Int(post["count"]));
			post["recived_at"] = post["update_at"] = Users.Now();
		}
	}
}
