// The game server stand-in's api/recipe paths (AlchemyMenuComponent, AlchemyConfirmWindow): the user's recipes, and the
// alchemy that makes a recipe's item, weapon or armour from its materials and price, its rarity drawn from the key
// material's alchemy rates.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class RecipeApi
	{
		// RECIPE_TYPE: 1 item, 2 weapon, 3 armour
		private static readonly string[] RESULT_TABLES = { null, "user_item", "user_weapon", "user_armor" };
		private static readonly string[] RESULT_MASTERS = { null, "item", "weapon", "armor" };
		private static readonly Random s_random = new Random();

		[Api("api/recipe/list_info")]
		public static object ListInfo(Request request)
		{
			User user = request.User;
			return new Dictionary<string, object> {
				{ "item_list", user.Table("user_item") }, { "user_recipe_list", user.Table("user_recipe") }, { "recipe_list", MasterData.Rows("recipe") } };
		}

		[Api("api/recipe/Alchemy")]
		public static object Alchemy(Request request)
		{
			User user = request.User;
			int recipeId = User.Int(request.Form.GetValueOrDefault("recipe_id")), keyItemId = User.Int(request.Form.GetValueOrDefault("key_item_id"));
			Dictionary<string, object> recipe = HeroApi.Master("recipe", recipeId);
			int[] items = Enumerable.Range(1, 5).Select(i => User.Int(recipe["item_id_" + i])).ToArray();
			int[] counts = Enumerable.Range(1, 5).Select(i => User.Int(recipe["item_num_" + i])).ToArray();
			bool held = Enumerable.Range(0, 5).All(i => items[i] == 0 || user.Table("user_item").Any(item => User.Int(item["item_id"]) == items[i] && User.Int(item["count"]) >= counts[i]));
			if (!user.Table("user_recipe").Any(row => User.Int(row["recipe_id"]) == recipeId) || !held
				|| (keyItemId != 0 && !user.Table("user_item").Any(item => User.Int(item["item_id"]) == keyItemId)))
			{
				throw new ApiException(ApiException.TO_TOP, "this cannot be made now");
			}
			user.Pay(User.Int(recipe["price"]));
			for (int i = 0; i < 5; i++)
			{
				user.TakeItem(items[i], counts[i]);
			}
			user.TakeItem(keyItemId, keyItemId != 0 ? 1 : 0);
			int type = User.Int(recipe["recipe_type"]), resultId = User.Int(recipe["result_id"]);
			Dictionary<string, object> made;
			if (type == 1)
			{
				user.GiveItem(resultId, 1);
				made = user.Table("user_item").First(item => User.Int(item["item_id"]) == resultId);
			}
			else
			{
				Dictionary<string, object> master = HeroApi.Master(RESULT_MASTERS[type], resultId);
				made = user.AddRow(RESULT_TABLES[type], type == 2
					? new Dictionary<string, object> { { "weapon_id", resultId }, { "skill_frame_num", 1 }, { "action_skill_id_1", User.Int(master["normal_attack_skill_id"]) },
						{ "action_skill_id_2", 0 }, { "action_skill_id_3", 0 }, { "action_skill_id_4", 0 }, { "action_skill_id_1_use", 1 }, { "action_skill_id_2_use", 0 },
						{ "action_skill_id_3_use", 0 }, { "action_skill_id_4_use", 0 }, { "strengthening", 0 }, { "correction_value", 0 }, { "date_of_acquisition", Users.Now() } }
					: new Dictionary<string, object> { { "armor_type", User.Int(master["armor_type"]) }, { "armor_id", resultId }, { "passive_skill_id", 0 }, { "passive_skill_id_use", 0 },
						{ "strengthening", 0 }, { "correction_value", 0 }, { "date_of_acquisition", Users.Now() } });
			}
			return new Dictionary<string, object> {
				{ "user", user.Row }, { "id", made["id"] }, { "rarity", _Rarity(keyItemId, User.Int(HeroApi.Master(RESULT_MASTERS[type], resultId)["rarity"])) },
				{ "user_item_list", user.Table("user_item") }, { "user_weapon_list", user.Table("user_weapon") }, { "user_armor_list", user.Table("user_armor") } };
		}

		// a rarity drawn from the key material's alchemy rates (rarity1_rate to rarity4_rate); without one, the result's own
		private static int _Rarity(int keyItemId, int rarity)
		{
			Dictionary<string, object> rates = MasterData.Rows("alchemy_rate").FirstOrDefault(row => User.Int(row["item_id"]) == keyItemId);
			if (keyItemId == 0 || rates == null)
			{
				return rarity;
			}
			int draw = s_random.Next(Enumerable.Range(1, 4).Sum(i => User.Int(rates["rarity" + i + "_rate"])));
			for (int i = 1; i <= 4; i++)
			{
				if ((draw -= User.Int(rates["rarity" + i + "_rate"])) < 0)
				{
					return i;
				}
			}
			return rarity;
		}
	}
}
