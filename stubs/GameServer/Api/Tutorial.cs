// The game server stand-in's api/tutorial paths: the tutorial's chapter (UserParam.tutorial_chapter, read by the main
// menu), which a tutorial stage's clear advances, the hero choice at its end (CharaSelectMenuComponent) and the skill
// frame of a weapon.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	public static class TutorialApi
	{
		/// <summary>The chapter after the first tutorial (TutorialDefine.Constants.CHAPTER_SKIP_FIRST_TUTORIAL).</summary>
		public const int TUTORIAL_END = 5;
		// a weapon has four action skills (UserWeaponParam.action_skill_id_1 to _4)
		private const int MAX_SKILL_FRAMES = 4;
		/// <summary>The party numbers, PartyMenuDefines.PARTY_TYPE's values: the party played by hand, and the auto battle's.</summary>
		public const int PARTY_NORMAL = 1;
		public const int PARTY_AI = 2;

		/// <summary>The tutorial's stages, one a chapter from the first (TutorialHelper's PHASE1 and PHASE2).</summary>
		private static readonly int[] TUTORIAL_STAGES = { 200110, 200120 };

		/// <summary>A tutorial stage cleared in its own chapter takes the user to the next chapter (the main menu's TutorialWindow).</summary>
		public static void StageCleared(User user, int stageId)
		{
			int chapter = System.Array.IndexOf(TUTORIAL_STAGES, stageId) + User.TUTORIAL_FIRST_CHAPTER;
			if (chapter >= User.TUTORIAL_FIRST_CHAPTER && User.Int(user.Row["tutorial_chapter"]) == chapter)
			{
				user.Row["tutorial_chapter"] = chapter + 1;
			}
		}

		[Api("api/tutorial/go_chapter")]
		public static object GoChapter(Request request)
		{
			request.User.Row["tutorial_chapter"] = User.Int(request.Form.GetValueOrDefault("chapter"));
			return new Dictionary<string, object> { { "user", request.User.Row } };
		}

		/// <summary>The two heroes chosen become the user's first heroes and parties, and the tutorial ends.</summary>
		[Api("api/tutorial/select_hero")]
		public static object SelectHero(Request request)
		{
			User user = request.User;
			int[] heroIds = JsonSerializer.Deserialize<int[]>(request.Form.GetValueOrDefault("hero_id_list") ?? "[]");
			if (user.Table("user_hero").Count > 0 || heroIds.Length == 0 || heroIds.Distinct().Count() != heroIds.Length)
			{
				throw new ApiException(ApiException.TO_TOP, "the heroes are chosen once, each once");
			}
			foreach (int heroId in heroIds)
			{
				user.AddHero(heroId);
			}
			// the party screen reads one party a party type (PartyMenuDefines.PARTY_TYPE: 1 normal, 2 AI), both of these heroes
			foreach (int number in new[] { PARTY_NORMAL, PARTY_AI })
			{
				user.AddRow("user_party", new Dictionary<string, object> {
					{ "party_number", number }, { "leader_hero_id", heroIds[0] },
					{ "first_party_hero_id", heroIds.ElementAtOrDefault(1) }, { "second_party_hero_id", heroIds.ElementAtOrDefault(2) } });
			}
			user.Row["tutorial_chapter"] = TUTORIAL_END;
			return new Dictionary<string, object> {
				{ "user", user.Row }, { "user_hero_list", user.Table("user_hero") }, { "user_weapon_list", user.Table("user_weapon") }, { "user_party_list", user.Table("user_party") } };
		}

		/// <summary>The tutorial opens one more skill frame of a weapon of the user's, free.</summary>
		[Api("api/tutorial/change_skill_frame")]
		public static object ChangeSkillFrame(Request request)
		{
			int userWeaponId = User.Int(request.Form.GetValueOrDefault("user_weapon_id"));
			Dictionary<string, object> weapon = request.User.Table("user_weapon").FirstOrDefault(row => User.Int(row["id"]) == userWeaponId)
				?? throw new ApiException(ApiException.TO_TOP, "no such weapon");
			weapon["skill_frame_num"] = System.Math.Min(MAX_SKILL_FRAMES, User.Int(weapon["skill_frame_num"]) + 1);
			weapon["update_at"] = Users.Now();
			return new Dictionary<string, object> { { "user_weapon_list", request.User.Table("user_weapon") } };
		}
	}
}
