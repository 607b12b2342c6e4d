/*
 * Groups a state flow's startup data into one struct. Its lists are references, so copies of the
 * struct share them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StateDefine
{
	/// <summary>
	/// ステート初期化時にやり取りする情報
	/// </summary>
	public struct FLOW_INIT_PARAM
	{
		public StateNode startNode;
		public StateNode endNode;
		public List<int> flowIdList;
		public List<List<string>> valuesList;
		public List<int> changeList;
		public int goalNodeHandle;
		public int priority;
	}

}
