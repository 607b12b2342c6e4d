// The game server stand-in's support equipment paths (SupportEquipMenuComponent): the user's five support slots
// (user_support_weapon, ... first slot) with the weapons and armour held, and a held piece put into its slot.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class SupportEquipmentApi
	{
		// the form's and the answer's keys (SupportEquipMenuDefine.Constants); an armour's armor_type is its index
		private static readonly string[] KEYS = { "support_weapon", "support_head_armor", "support_body_armor", "support_accessory", "support_attachment" };

		private static Dictionary<string, object> Slots(User user)
		{
			return KEYS.ToDictionary(key => key, key => (object)user.Support("user_" + key));
		}

		[Api("api/support_equipment/list_info")]
		public static object ListInfo(Request request)
		{
			Dictionary<string, object> answer = Slots(request.User);
			answer["user_weapon_list"] = request.User.Table("user_weapon");
			answer["user_armor_list"] = request.User.Table("user_armor");
			return answer;
		}

		/// <summary>Each key's user weapon or armour id (0: none) goes into that kind's first slot.</summary>
		[Api("api/support_equipment/change")]
		public static object Change(Request request)
		{
			User user = request.User;
			int[] ids = KEYS.Select(key => User.Int(request.Form.GetValueOrDefault(key))).ToArray();
			// the piece is the user's: a weapon (no armor_type) for the weapon slot, an armour for the slot of its armor_type
			for (int i = 0; i < KEYS.Length; i++)
			{
				if (ids[i] != 0 && User.Int(user.Find(i == 0 ? "user_weapon" : "user_armor", ids[i]).GetValueOrDefault("armor_type")) != i)
				{
					throw new ApiException(ApiException.TO_TOP, "not a piece for " + KEYS[i]);
				}
			}
			for (int i = 0; i < KEYS.Length; i++)
			{
				Dictionary<string, object> row = user.Table("user_" + KEYS[i]).FirstOrDefault() ?? user.AddRow("user_" + KEYS[i], new Dictionary<string, object>());
				row[KEYS[i] + "_id_1"] = ids[i];
				row["update_at"] = Users.Now();
			}
			return Slots(user);
		}
	}
}
