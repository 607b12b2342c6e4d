// Temporary, until the master data (MasterData.cs, another branch) is merged: no rows.
using System.Collections.Generic;

namespace GameServer
{
	public static class MasterData
	{
		public static List<Dictionary<string, object>> Rows(string table) => new List<Dictionary<string, object>>();
	}
}
