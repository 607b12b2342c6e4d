// The game server stand-in's belongings paths (BelongingsMenuComponent and its windows): the list, selling, the
// frame extension, and the equipment's upgrade (enhance), skills, skill frames and correction values.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class User
	{
		/// <summary>What a new user starts with besides the heroes: a spare sword, head and body armour, materials.</summary>
		private void _GiveStarterBelongings()
		{
			AddRow("user_weapon", new Dictionary<string, object> {
				{ "weapon_id", 1000 }, { "skill_frame_num", 1 }, { "action_skill_id_1", 100 }, { "action_skill_id_2", 0 }, { "action_skill_id_3", 0 }, { "action_skill_id_4", 0 },
				{ "action_skill_id_1_use", 1 }, { "action_skill_id_2_use", 0 }, { "action_skill_id_3_use", 0 }, { "action_skill_id_4_use", 0 },
				{ "strengthening", 0 }, { "correction_value", 0 }, { "date_of_acquisition", Users.Now() } });
			foreach (int armorId in new[] { 4000, 4100 })
			{
				AddRow("user_armor", new Dictionary<string, object> {
					{ "armor_type", User.Int(HeroApi.Master("armor", armorId)["armor_type"]) }, { "armor_id", armorId }, { "passive_skill_id", 0 }, { "passive_skill_id_use", 0 },
					{ "strengthening", 0 }, { "correction_value", 0 }, { "date_of_acquisition", Users.Now() } });
			}
			GiveItem(6000, 5);
			GiveItem(6100, 3);
			GiveItem(10050, 1);
		}
	}
}
