// The game server stand-in's api/question paths: the enquetes (master data "question", "question_group",
// "question_answer") that the user has not answered, as EnqueteListWindow.LoadByJson reads them, and an answer: each
// of the enquete's questions answered with its own choices (one for a radio or a pull-down), once; the enquete's
// reward is given.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public partial class User
	{
		/// <summary>The enquetes answered (QuestionParam.id) and the answers (QuestionAnswerParam.id).</summary>
		public readonly Dictionary<int, int[]> EnqueteAnswers = new Dictionary<int, int[]>();
	}

	public static class QuestionApi
	{
		// QuestionGroupParam.answer_type
		private const int CHECK_BOX = 3;

		[Api("api/question/list_info")]
		public static object ListInfo(Request request)
		{
			List<Dictionary<string, object>> questions = MasterData.Rows("question").Where(question => !request.User.EnqueteAnswers.ContainsKey(User.Int(question["id"]))).ToList();
			List<Dictionary<string, object>> groups = MasterData.Rows("question_group").Where(group => questions.Any(question => question["id"].Equals(group["question_id"]))).ToList();
			return new Dictionary<string, object> {
				{ "question_list", questions },
				{ "question_group_list", groups },
				{ "question_answer_list", MasterData.Rows("question_answer").Where(answer => groups.Any(group => group["id"].Equals(answer["question_group_id"]))).ToList() } };
		}

		/// <summary>answer: [{"question_group_id": .., "question_answer_id": ..}, ..] as EnqueteDetailWindow.RequestAnswer sends it.</summary>
		[Api("api/question/answer")]
		public static object Answer(Request request)
		{
			User user = request.User;
			int questionId = User.Int(request.Form.GetValueOrDefault("question_id"));
			Dictionary<string, object> question = MenuRewards.Master("question", questionId);
			List<Dictionary<string, int>> answers = JsonSerializer.Deserialize<List<Dictionary<string, int>>>(request.Form.GetValueOrDefault("answer") ?? "[]");
			if (user.EnqueteAnswers.ContainsKey(questionId))
			{
				throw new ApiException(ApiException.TO_TOP, "the enquete was answered");
			}
			foreach (Dictionary<string, object> group in MasterData.Rows("question_group").Where(group => User.Int(group["question_id"]) == questionId))
			{
				List<Dictionary<string, int>> chosen = answers.Where(answer => answer.GetValueOrDefault("question_group_id") == User.Int(group["id"])).ToList();
				bool own = chosen.All(answer => User.Int(MenuRewards.Master("question_answer", answer.GetValueOrDefault("question_answer_id"))["question_group_id"]) == User.Int(group["id"]));
				if (chosen.Count == 0 || !own || chosen.Count > 1 && User.Int(group["answer_type"]) != CHECK_BOX)
				{
					throw new ApiException(ApiException.TO_TOP, "each question takes its own choices, one unless it is a check box");
				}
			}
			user.EnqueteAnswers[questionId] = answers.Select(answer => answer.GetValueOrDefault("question_answer_id")).ToArray();
			MenuRewards.Give(user, MenuRewards.OfRewardType(User.Int(question["reward_type"])), User.Int(question["reward_id"]), User.Int(question["reward_count"]));
			return new Dictionary<string, object> { { "user", user.Row }, { "user_magic_stone", user.MagicStone } };
		}
	}
}
