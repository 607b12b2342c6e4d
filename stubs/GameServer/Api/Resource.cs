// The game server stand-in's resource files and api/resource/list_info_top, the list that ResourceDownloadScene
// downloads from. The files are asset bundles the game reads under their names; the art is not here, so each is served
// blank: the tutorial's opening story in the tutorial phase, and the heroes' stories of the master data in the main one,
// with the ads' movies (saved under their names, where GameOverComponent and LoadingScene look for the ad's movie).
// The battle's data files are made up: the enemy's and the heroes' AI (ChrAI, personalities 9, 1 and 2: the nearest foe, attacked) and the attack's
// action event (ActionEventCtrl: the hit at the action's start).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Resource
	{
		/// <summary>Where the files are served, under the game's host.</summary>
		public const string PATH = "resource/";
		private const int VERSION = 1;
		// AssetBundleUtility.ASSETBUNDLE_EXTENSION
		private const string EXTENSION = ".unity3d";
		// ResourceDownloadDefine.PHASE
		private const int PHASE_TUTORIAL = 0;

		private static readonly Dictionary<string, string> s_dataFiles = new Dictionary<string, string> {
			{ "sm0000009.sm", "{\"Version\": \"1.0\", \"StateList\": [{\"Handle\": 1, \"ActionList\": [{\"Id\": 431, \"Values\": []}, {\"Id\": 0, \"Values\": []}], \"FlowList\": []}]}" },
			{ "sm0000001.sm", "{\"Version\": \"1.0\", \"StateList\": [{\"Handle\": 1, \"ActionList\": [{\"Id\": 431, \"Values\": []}, {\"Id\": 0, \"Values\": []}], \"FlowList\": []}]}" },
			{ "sm0000002.sm", "{\"Version\": \"1.0\", \"StateList\": [{\"Handle\": 1, \"ActionList\": [{\"Id\": 431, \"Values\": []}, {\"Id\": 0, \"Values\": []}], \"FlowList\": []}]}" },
			{ "ae_attack.ae", "{\"eventList\": [{\"actionId\": 5, \"begin\": 0, \"end\": 0}]}" } };
		// the online and auto battles' models, maps, panels and sounds (a user past the tutorial gets the main phase's files only)
		private static readonly string[] s_battleFiles = { "body_001", "head_001", "tex_body_001", "tex_head_001", "tex_001", "ha0000001", "fa0000001", "pa0000001", "c3000800", "Idle", "Walk", "bo0000001", "body_002", "wep001000", "atl_icon_chr", "atl_icon_skill", "atl_icon_title", "bo0000002", "fa0000002", "ha0000002", "head_002", "tex_1000", "tex_body_002", "tex_swim_001", "wep005000", "tex_002", "tex_5000", "tex_head_002", "tex_swim_002", "bgm_m04", "game_start", "map0000000", "so0000202", "so0000247", "congratulations", "so0000251", "bgm_m05", "map0000100", "pa8000000", "pa8000001", "pa8000002", "pa8000003", "so0000123" };

		// their effects, by id (SfxCtrl's bundle: "sfx" and the id in seven digits): the results' light, a unit's appearance and circle, the
		// tarot's vortex, the awards (GameAwardComponent), the marker (ChrUIManipurator), the three damages ChrDamageActionCtrl picks from,
		// a point gained and its landing (BattleUIComponent), a unit's disappearance (CharacterCtrl),
		// the rank up (BattleResultComponent) and a critical hit's lines (EventNode_IntensiveLine)
		private static readonly int[] s_battleSfxIds = { 9400, 35100, 36600, 37200, 28300, 28400, 28500, 28600, 28700, 27600, 27700, 9500, 10600, 11000, 12800, 29900, 29800, 35140, 35900, 34500 };

		// each file's id is its place in the list
		private static List<(int phase, string name)> _Files()
		{
			// TutorialDefine.Constants.RESOURCE_NAME_MAIN_STORY_1; the alchemy's animation (AlchemyEffectComponent)
			List<(int, string)> files = new List<(int, string)> { (PHASE_TUTORIAL, "story_main_01"), (PHASE_TUTORIAL + 1, "alchemyss") };
			// the tutorial battle's models, map, panels and effects
			files.AddRange(new[] { "c3000800", "pa0000001", "obj7000000", "body_001", "head_001", "map0000001", "en9000001", "game_start", "levelup_roulette", "congratulations", "sfx0034500" }.Select(name => (PHASE_TUTORIAL, name)));
			files.AddRange(s_dataFiles.Keys.Select(name => (PHASE_TUTORIAL, name)));
			files.AddRange(MasterData.Rows("hero_story").Select(row => row.GetValueOrDefault("resource_name")?.ToString()).Where(name => !string.IsNullOrEmpty(name)).Distinct().Select(name => (PHASE_TUTORIAL + 1, name)));
			files.AddRange(s_battleFiles.Concat(s_battleSfxIds.Select(id => "sfx" + id.ToString("0000000"))).Concat(s_dataFiles.Keys).Select(name => (PHASE_TUTORIAL + 1, name)));
			// the ads' movies, then each hero's own body and head (a party of the user's heroes after the tutorial)
			files.AddRange(MasterData.Rows("ad").Select(AdApi.MovieName).Distinct().Select(name => (PHASE_TUTORIAL + 1, name)));
			files.AddRange(MasterData.Rows("hero").SelectMany(row => new[] { row["initial_body_model"].ToString(), row["initial_head_model"].ToString() }).Distinct().Where(name => files.All(file => file.Item2 != name)).Select(name => (PHASE_TUTORIAL + 1, name)).ToList());
			return files;
		}

		/// <summary>The file's content: a data file's text, a bundle or a movie blank; null when it is not listed.</summary>
		public static string Content(string fileName) => s_dataFiles.GetValueOrDefault(fileName) ?? (_Files().Any(file => _FileName(file.name) == fileName) ? "" : null);

		private static string _FileName(string name) => s_dataFiles.ContainsKey(name) || name.EndsWith(AdApi.MOVIE_EXTENSION) ? name : name + EXTENSION;

		/// <summary>The phase's files newer than the version the game has.</summary>
		[Api("api/resource/list_info_top")]
		public static object ListInfoTop(Request request)
		{
			int phase = User.Int(request.Form.GetValueOrDefault("phase"));
			bool isNew = User.Int(request.Form.GetValueOrDefault("resource_version")) < VERSION;
			List<(int phase, string name)> files = _Files();
			return new Dictionary<string, object> {
				{ "resource_version", VERSION },
				{ "resource_list", files.Where(file => isNew && file.phase == phase).Select(file => new Dictionary<string, object> {
					{ "resource_id", files.IndexOf(file) + 1 }, { "resource_name", _FileName(file.name) }, { "resource_version", VERSION },
					{ "resource_path", "http://" + request.Host + "/" + PATH + _FileName(file.name) } }).ToList() } };
		}
	}
}
