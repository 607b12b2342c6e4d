// The game server stand-in's api/party/edit_party: a party's leader and two companions (PartyMenuComponent), by hero id.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class PartyApi
	{
		[Api("api/party/edit_party")]
		public static object EditParty(Request request)
		{
			User user = request.User;
			int number = User.Int(request.Form.GetValueOrDefault("party_number"));
			int[] heroIds = new[] { "hero_id_leader", "hero_id_first", "hero_id_second" }.Select(key => User.Int(request.Form.GetValueOrDefault(key))).ToArray();
			int[] chosen = heroIds.Where(id => id != 0).ToArray();
			// a party has a leader, and each member is a hero of the user's, once
			if (number < 1 || heroIds[0] == 0 || chosen.Distinct().Count() != chosen.Length
				|| chosen.Any(id => !user.Table("user_hero").Any(hero => User.Int(hero["hero_id"]) == id)))
			{
				throw new ApiException(ApiException.TO_TOP, "not a party of the user's heroes");
			}
			Dictionary<string, object> party = user.Table("user_party").FirstOrDefault(row => User.Int(row["party_number"]) == number)
				?? user.AddRow("user_party", new Dictionary<string, object> { { "party_number", number } });
			party["leader_hero_id"] = heroIds[0];
			party["first_party_hero_id"] = heroIds[1];
			party["second_party_hero_id"] = heroIds[2];
			party["update_at"] = Users.Now();
			return new Dictionary<string, object> { { "user_party", party } };
		}
	}
}
