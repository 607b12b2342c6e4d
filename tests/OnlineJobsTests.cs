using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using GameServer;
using SocketIO;
using UnityEngine;
using Xunit;

// The online jobs through the game's own code against the game server stand-in (in-process) and, for the matched
// battle, the online battle server stand-in (node): records and rewards, the auto battle, matching and the battle.
[Collection("PlayerLoop")]
public class OnlineJobsTests : StandInTest
{
	// the game server stand-in for the game's host; this machine's online battle server is reached directly
	public OnlineJobsTests() : base(true)
	{
		// the battle's asset bundles (blank: models, panels, effects) and the heroes' AI, as the resource download stores them
		StoreDownloads();
	}

	// the frames, with the game's update as MainScript.Update runs it
	private static void _RunUntil(Func<bool> done, int seconds = 20) => Frames.RunUntil(done, () => { GameManager.GetInstance()?.Update(); PlayerLoop.RunFrame(); }, seconds);

	// A user past the tutorial and its heroes' first stories, with its two parties (normal and AI) of two heroes and the battles open (the dungeons 200300 and 200500 begun).
	private static User _Player(string name)
	{
		User user = Users.SignUp(name + Guid.NewGuid().ToString("N").Substring(0, 8), "secret1", name, 1);
		user.Row["tutorial_chapter"] = TutorialApi.TUTORIAL_END;
		user.AddHero(1000000);
		user.AddHero(1000800);
		user.Table("user_hero_story").ForEach(story => story["status"] = 1);
		foreach (int number in new[] { TutorialApi.PARTY_NORMAL, TutorialApi.PARTY_AI })
		{
			user.AddRow("user_party", new Dictionary<string, object> { { "party_number", number }, { "leader_hero_id", 1000000 }, { "first_party_hero_id", 1000800 }, { "second_party_hero_id", 0 } });
		}
		user.AddRow("user_dungeon", new Dictionary<string, object> { { "dungeon_id", 200300 }, { "status", 1 } });
		user.AddRow("user_dungeon", new Dictionary<string, object> { { "dungeon_id", 200500 }, { "status", 1 } });
		return user;
	}

	// The game as after the title: the master data loaded and the user signed in.
	private static void _Game(User user)
	{
		new GameManager().Initialize(new GameObject("Main"));
		LoadMasterData();
		GameManager.GetInstance().GetGameDataManager().GetSystemData().SignInSync(new Dictionary<string, object> { { "session_id", user.SessionId } });
		GameManager.GetInstance().GetGameDataManager().GetBattleData().SetUserId(user.Id);
	}

	// the game's request under the user's session, and its answer
	private static Dictionary<string, object> _Call(User user, string path, Dictionary<string, object> fields)
	{
		WWWForm form = new WWWForm();
		form.AddField("session_id", user.SessionId);
		foreach (KeyValuePair<string, object> field in fields)
		{
			form.AddField(field.Key, field.Value.ToString());
		}
		string json = null;
		GameManager.GetInstance().GetNetwork().RequestConnection(path, form, answer => json = answer, null, false);
		_RunUntil(() => json != null);
		return (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
	}

	// The battle's end on the user's side: its points, then the result screen, which sends the result.
	private static void _ResultScreen(User user, int matchingId, GameDefines.BATTLE_TYPE type, params User[] ranked)
	{
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		battleData.Initialize();
		battleData.OnlineMatchingStart("{\"online_matching_id\":" + matchingId + "}").MoveNext();
		battleData.SetBattleType(type);
		battleData.SetUserId(user.Id);
		for (int i = 0; i < ranked.Length; i++)
		{
			CharacterDefine.PLAYER_TYPE playerType = (CharacterDefine.PLAYER_TYPE)(i + 1);
			battleData.SetPlayerTypeByUserId(playerType, ranked[i].Id);
			battleData.SetUserName(playerType, ranked[i].Row["name"].ToString());
			battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_FIRST_GET_POINT, 100 * (ranked.Length - i), playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
			if (ranked[i] == user)
			{
				battleData.SetPlayerType(playerType);
			}
		}
		BattleResultComponent.StartCutIn(null);
	}

	// Runs the host as the user, on a new device (language, terms) signed in with the saved login, to the main menu, then the input given.
	private static string _Host(User user, string input)
	{
		SaveDataUtility.SetString("LoginId", user.LoginId);
		SaveDataUtility.SetString("Password", user.Password);
		StringWriter output = new StringWriter();
		Host.Run(0, scene => { }, new StringReader("wait 300\ntap CollisionPanel\nwait 30\ntap CollisionPanel\nwait 60\ntap m_pullDown\nwait 30\n"
			+ "tap SelectListItem(Clone)\ntap m_answerButton\nwait 30\ntap CollisionPanel\nwait 60\ntap AgreeButton\nwait 300\n" + input), output);
		return output.ToString();
	}

	// Records and rewards: two users matched, a result sent from the first one's result screen: the ratings change by
	// rank, the records count the battle; the record screen shows it, the reward list its band, and the reward that
	// the first user's rating reached waits in its posts.
	[Fact]
	public void AResultChangesRatingsAndRecordsWhichTheRecordScreenShowsAndSendsTheRewardReached()
	{
		new GameManager().Initialize(new GameObject("Main"));
		User ann = _Player("Ann"), bob = _Player("Bob");
		int room = User.Int(_Call(ann, "api/online/matching/start", new Dictionary<string, object> { { "dungeon_stage_id", 3000001 } })["online_matching_id"].ToString());
		Assert.Equal(room, User.Int(_Call(bob, "api/online/matching/start", new Dictionary<string, object> { { "dungeon_stage_id", 3000001 } })["online_matching_id"].ToString()));
		GameManager.GetInstance().GetGameDataManager().GetSystemData().SignInSync(new Dictionary<string, object> { { "session_id", ann.SessionId } });

		_ResultScreen(ann, room, GameDefines.BATTLE_TYPE.BATTLE_TYPE_NORMAL, ann, bob);

		_RunUntil(() => User.Int(ann.Row["rating"]) != 0);
		Assert.Equal(new[] { 30, 10 }, new[] { ann, bob }.Select(user => User.Int(user.Row["rating"])));
		Assert.Equal(1, User.Int(bob.Table("central_battle_record_total")[0]["rank_2"]));
		Assert.Equal(500, User.Int(ann.Table("user_post").Single()["count"]));

		string[] screens = _Host(ann, "tap BtnBattle\nwait 90\nscreen\ntap m_btnBattleBonus\nwait 60\nscreen\ntap BtnBattleRecord\nwait 90\nscreen\n").Split("[screen] scene ");
		Assert.Contains("BattleScene(Clone)/m_lblRating: 30\n", screens[1]);
		Assert.Contains("BattleMenuButton(Clone)/m_title: Arena: Four Corners\n", screens[1]);
		Assert.Contains("BattleRewardListItem(Clone)/m_lblAttachItemName: 500 gold\n", screens[2]);
		Assert.Contains("BattleRewardListItem(Clone)/m_lblTitle: Reach rating 10\n", screens[2]);
		Assert.Contains("/CountPopup: 1\n", screens[3]);
		Assert.Contains("BattleRecordScene(Clone)/m_totalBattleCountLabel: 1 times\n", screens[3]);
		Assert.Contains("BattleRecordScene(Clone)/m_ratingLabel: 30\n", screens[3]);
		Assert.Contains("BattleRecordScene(Clone)/m_victoryOrDefeteCountLabel: [f5dba4]1st [-]1 times", screens[3]);
	}

	// A battle's points with a deduction: a hit on an enemy (10, and as the battle's first score its bonus of 10), then a
	// hero of the same team felled (-50): the player's points and deductions count it.
	[Fact]
	public void ABattlesPointsCountAFelledTeammatesDeduction()
	{
		_Game(_Player("Ann"));
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		battleData.Initialize();

		battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_HIT_ENEMY, CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		battleData.AddBattlePoint(BattlePointIdDefines.BATTLE_POINT_ID.ID_KILLED_MY_TEAMMATE, CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1);

		Assert.Equal(-30, battleData.GetBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1));
		Assert.Equal(-50, battleData.GetSubBattlePoint(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1));
	}

	// The auto battle: the stand-in's answer holds the stage's map, the action order and the parties of the player and
	// of other users, all played by the AI, through its ten turns to the result screen.
	[Fact]
	public void AnAutoBattleOfStoredPartiesRunsByItselfToItsResult()
	{
		User eve = _Player("Eve"), dan = _Player("Dan"), other = _Player("Cid"), ann = _Player("Ann");
		_Game(ann);
		DungeonStageParam stage = ParameterManager.GetInstance().GetStageParam(3001001);

		AutoBattleScene.GenerateScene(stage, new DungeonParam { id = 300100, dungeon_type = 5 });

		CharacterManager characters = GameManager.GetInstance().GetCharacterManager();
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		_RunUntil(() => characters.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2).Count == 2);
		Assert.Equal(GameDefines.BATTLE_TYPE.BATTLE_TYPE_AUTO, battleData.GetBattleType());
		Assert.Equal(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, battleData.GetPlayerType());
		Assert.Equal(new[] { "Ann", "Cid" }, new[] { 1, 2 }.Select(type => battleData.GetUserName((CharacterDefine.PLAYER_TYPE)type)));
		Assert.Equal(other.Id, battleData.GetUserId(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2));
		Assert.Equal(new Vector2(4, 4), GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().GetHeroStartPos(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER));
		Assert.All(characters.GetAllHeroList().Where(hero => hero.GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER), hero => Assert.IsType<ChrAiManipurator>(hero.GetOperator().GetManipurator()));
		// it runs by itself to the result screen, which sends the result: the player's auto battle rating changes by its
		// rank, the stored parties' users' do not; nothing on the way throws (the start's rating, the points' effects)
		TextWriter console = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		try
		{
			_RunUntil(() => OnlineApi.Rooms[ann.AutoBattleRoom].Log != null, 300);
		}
		finally
		{
			Console.SetError(console);
		}
		Assert.DoesNotContain("Exception", errors.ToString());
		Assert.NotNull(BattleResultComponent.GetInstance());
		Dictionary<string, object> record = ann.Table("central_battle_record_total").Single();
		int rank = Enumerable.Range(1, 4).Single(place => User.Int(record["rank_" + place]) == 1);
		Assert.Equal(Math.Max(0, OnlineApi.RATING_STEP * (5 - 2 * rank)), OnlineApi.Rating(ann, OnlineApi.BATTLE_TYPE_AUTO));
		Assert.All(new[] { other, dan, eve }, user => Assert.Equal(0, OnlineApi.Rating(user, OnlineApi.BATTLE_TYPE_AUTO)));
	}

	// The auto battle's start when the start cut-in's bundle is not downloaded: the battle starts all the same, without
	// the cut-in, with its screen shown and its first turn begun.
	[Fact]
	public void AnAutoBattleStartsWithoutTheStartCutInsBundle()
	{
		User eve = _Player("Eve"), dan = _Player("Dan"), other = _Player("Cid"), ann = _Player("Ann");
		File.Delete(Path.Combine(m_data, "game_start" + AssetBundleUtility.ASSETBUNDLE_EXTENSION));
		_Game(ann);

		AutoBattleScene.GenerateScene(ParameterManager.GetInstance().GetStageParam(3001001), new DungeonParam { id = 300100, dungeon_type = 5 });

		bool queued = false;
		_RunUntil(() => (queued |= BattleStateManager.GetInstance().IsEvent(typeof(EventNode_BattleStart))) && !BattleStateManager.GetInstance().IsEvent(typeof(EventNode_BattleStart)), 120);
		Assert.Equal(1f, GameManager.GetInstance().GetBattleUIManager().GetGUIComponent().GetComponentInChildren<UIPanel>().alpha);
	}

	// The auto battle's map: the panel under the player's hero raised (effect 700), then flat again (effect 0, no decal):
	// the flat panel is drawn again and the hero stands on the floor again.
	[Fact]
	public void AFlatPanelAfterARaisedOneIsDrawnAgainWithItsHeroOnTheFloor()
	{
		User eve = _Player("Eve"), dan = _Player("Dan"), other = _Player("Cid"), ann = _Player("Ann");
		_Game(ann);
		AutoBattleScene.GenerateScene(ParameterManager.GetInstance().GetStageParam(3001001), new DungeonParam { id = 300100, dungeon_type = 5 });
		CharacterManager characters = GameManager.GetInstance().GetCharacterManager();
		_RunUntil(() => characters.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2).Count == 2);
		CharacterCtrl hero = characters.GetHeroAsChar(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		int[] position = hero.GetMapPosition();
		PanelParts panel = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().GetMapPointInfo(position[0], position[1]).mapParts;

		panel.ChangeTexture(0, 700);
		Assert.Equal(0.35f, hero.GetPosition().y);
		panel.ChangeTexture(0, 0);
		Assert.True(panel.GetMapObject().GetComponent<MeshRenderer>().enabled);
		Assert.Equal(0f, hero.GetPosition().y);
	}

	// A battle's unlock tutorial on the main menu, from the host (the user's last start saw the battle locked): its alert
	// and message, the battle menu's button it highlights (the battle it unlocks), and that battle's party screen, built
	// (the auto battle's is the AI party's) with the tutorial's next message.
	[Theory]
	[InlineData("KEY_LAST_STATE_UNLOCKED_AUTO_BATTLE", "The auto battle is open!", 1, "Auto Arena: Four Corners", "in the auto battle your heroes fight by themselves.")]
	[InlineData("KEY_LAST_STATE_UNLOCKED_MULTI_BATTLE", "Battles against other players are open!", 2, "Arena: Four Corners", "against the other players.")]
	public void AnUnlockTutorialHighlightsTheBattleItUnlocksAndOpensItsPartyScreen(string key, string alert, int button, string title, string partyMessage)
	{
		User ann = _Player("Ann");
		SaveDataUtility.SetBool(key + "_" + ann.Id, false);

		string[] screens = _Host(ann, "wait 60\nscreen\ntap PositiveButton\nwait 60\nscreen\ntap m_btn\nwait 30\ntap BtnBattle\nwait 120\ntap m_btn\nwait 30\nscreen\n"
			+ "tap m_battleButtons/BattleMenuButton(Clone) " + button + "\nwait 90\nscreen\n").Split("[screen] scene ");
		Assert.Contains("CommonAlertWindow(Clone)/Message: " + alert + "\n", screens[1]);
		Assert.Contains("TutorialMessage(Clone)/m_messageLabel: A new dungeon has opened", screens[2]);
		Assert.Contains("TutorialWindow(Clone)/m_childGroup/BattleMenuButton(Clone)(Clone)/m_title: " + title + "\n", screens[3]);
		Assert.Contains(partyMessage + "\n", screens[4]);
		Assert.Contains("button m_startButton\n", screens[4]);
		Assert.DoesNotContain("WaitLoading", screens[4]);
	}

	// the online battle server stand-in on a free port, which the game server stand-in gives as the node's address
	private static Process _OnlineServer()
	{
		Process server = StartOnlineServer(out int port);
		Environment.SetEnvironmentVariable("ONLINE_SERVER_PORT", port.ToString());
		return server;
	}

	// The body with Ann and Bob, the online server stand-in started and Cid's and Dan's stored parties there for their
	// room's other seats; the game's socket and the server closed after it.
	private static void _WithOnlineServer(Action<User, User> body)
	{
		Process node = _OnlineServer();
		try
		{
			User cid = _Player("Cid"), dan = _Player("Dan"), ann = _Player("Ann"), bob = _Player("Bob");
			body(ann, bob);
		}
		finally
		{
			GameManager.GetInstance()?.RemoveGameNetworkSocketIO();
			node.Kill();
			node.WaitForExit();
		}
	}

	// Ann's online battle against Bob (his own Socket.IO client) and two stored parties: both matched into the room
	// (its number given back) and Ann's battle scene begun; Bob's client.
	private static SocketIOComponent _MatchedOnlineBattle(User ann, User bob, out int room)
	{
		_Game(ann);
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		OnlineMatchingScene.GenerateScene(ParameterManager.GetInstance().GetStageParam(3000001), null, new List<HeroStatusCalculator>());
		_RunUntil(() => battleData.GetOnlineMatchingId() > 0 && battleData.GetMatchingNum() == 1);
		room = User.Int(_Call(bob, "api/online/matching/start", new Dictionary<string, object> { { "dungeon_stage_id", 3000001 } })["online_matching_id"].ToString());
		SocketIOComponent other = new GameObject("Bob").AddComponent<SocketIOComponent>();
		other.Initialize(_Call(bob, "api/online/matching/get_node_server_address", new Dictionary<string, object>())["node_server_address"].ToString());
		other.Connect();
		_RunUntil(() => other.socket.IsConnected);
		other.Emit("s_join_room", new JSONObject("{\"user_id\":" + bob.Id + ",\"room\":" + room + "}"));
		_RunUntil(() => GameManager.GetInstance().GetSceneManager().GetScene() is OnlineBattleScene);
		return other;
	}

	// The matched battle with its four seats all ready (both players' start syncs, the stored parties' seats counted as
	// left) before its start camera runs; Bob's client.
	private static SocketIOComponent _ReadyOnlineBattle(User ann, User bob)
	{
		SocketIOComponent other = _MatchedOnlineBattle(ann, bob, out int room);
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		GameManager.GetInstance().GetNetworkSocketIO().RequestBattleStartSync();
		other.Emit("s_battle_start_sync", new JSONObject("{\"user_id\":" + bob.Id + ",\"room\":" + room + "}"));
		_RunUntil(() => battleData.GetBattleStartSyncNum() + battleData.GetDisconnectNum() == 4);
		return other;
	}

	// The start camera of a battle ready before it runs is skipped at once and ends once, its end handlers run once.
	[Fact]
	public void AnOnlineBattleReadyBeforeItsStartCameraEndsTheCameraOnce()
	{
		_WithOnlineServer((ann, bob) =>
		{
			_ReadyOnlineBattle(ann, bob);

			CameraWork_BattleStart camera = null;
			_RunUntil(() => (camera = UnityEngine.Object.FindObjectsOfType<CameraWork_BattleStart>().FirstOrDefault()) != null);
			int finished = 0;
			EventDelegate.Add(camera.onFinished, () => finished++);
			_RunUntil(() => !UnityEngine.Object.FindObjectsOfType<CameraWork_BattleStart>().Any());
			Assert.Equal(1, finished);
		});
	}

	// Ann's menu hides as a character of another player begins its turn: Bob's hero, then his buddy (played by the game
	// once he has left).
	[Fact]
	public void InAnOnlineBattleTheMenuHidesWhenAnotherPlayersHeroBeginsItsTurn()
	{
		_WithOnlineServer((ann, bob) =>
		{
			_ReadyOnlineBattle(ann, bob).Close();
			UIPanel menu = GameManager.GetInstance().GetBattleUIManager().GetGUIComponent().GetComponentInChildren<UIPanel>();
			List<float> others = new List<float>();
			// after the menu's own handler, the menu's alpha as a turn of another player's hero or buddy begins
			EventManager.GetInstance().onCharaBeginTurn.Add(chara =>
			{
				if (chara.GetOriginPlayerType() != CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1 && chara.GetHeroType() != CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY)
				{
					others.Add(menu.alpha);
				}
			});
			_RunUntil(() => others.Count >= 2, 150);
			Assert.All(others, alpha => Assert.Equal(0f, alpha));
		});
	}

	// Matching and the online battle between two clients: Ann through OnlineMatchingScene, Bob through the same
	// requests and his own Socket.IO client. The room of the two fills its other two seats with stored parties, which
	// the room is told of as left once the battle begins (so the game plays them); the start sync waits for both
	// players; a move of Bob's reaches Ann's battle; Bob leaving mid-battle has Ann's game play his hero.
	[Fact]
	public void TwoUsersAreMatchedIntoARoomOfFourAndTheirBattleSyncsMovesAndALeaving()
	{
		_WithOnlineServer((ann, bob) =>
		{
			SocketIOComponent other = _MatchedOnlineBattle(ann, bob, out int room);
			GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
			Assert.Equal(room, battleData.GetOnlineMatchingId());
			Assert.Equal(4, battleData.GetMatchingNum());
			Assert.Equal(new[] { "Ann", "Bob", "Dan", "Cid" }, new[] { 1, 2, 3, 4 }.Select(type => battleData.GetUserName((CharacterDefine.PLAYER_TYPE)type)));
			Assert.IsType<NetworkOperator>(GameManager.GetInstance().GetCharacterManager().GetPlayerCtrl(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2).GetOperator());

			// the start sync: Ann's alone is not answered; with Bob's, both count, and the two stored parties as left
			GameNetworkSocketIO socket = GameManager.GetInstance().GetNetworkSocketIO();
			socket.RequestBattleStartSync();
			_RunUntil(() => battleData.GetDisconnectNum() == 2);
			Assert.Equal(0, battleData.GetBattleStartSyncNum());
			other.Emit("s_battle_start_sync", new JSONObject("{\"user_id\":" + bob.Id + ",\"room\":" + room + "}"));
			_RunUntil(() => battleData.GetBattleStartSyncNum() + battleData.GetDisconnectNum() == 4);

			other.Emit("s_dungeon_action", new JSONObject("{\"user_id\":" + bob.Id + ",\"room\":" + room + ",\"log\":{\"PLAYER_TYPE\":2,\"HERO_TYPE\":1,\"ACT_COUNT\":1,\"INPUT_TYPE\":" + (int)InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT
				+ ",\"TARGET_POS_X\":4,\"TARGET_POS_Y\":3,\"TARGET_CHARACTER_HANDLE\":-1,\"SEED\":0,\"IS_DECIDE_OBJECT_USE\":false,\"OBJECT_USE_X\":-1,\"OBJECT_USE_Y\":-1}}"));
			_RunUntil(() => battleData.GetActionId() == 1);
			Assert.Equal(InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT, battleData.GetInputType(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER, 1));
			Assert.Equal(new[] { 4, 3 }, battleData.GetTargetPos(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER));

			other.Close();
			_RunUntil(() => battleData.GetDisconnectNum() == 3);
			Assert.IsType<HeroOperator>(GameManager.GetInstance().GetCharacterManager().GetPlayerCtrl(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2).GetOperator());

			// to the result screen (Ann's own moves, when she gives none in time, are the game's idle input)
			_RunUntil(() => OnlineApi.Rooms[room].Log != null, 300);
			Assert.NotNull(BattleResultComponent.GetInstance());
			Assert.Equal(1, User.Int(bob.Table("central_battle_record_total").Single()["disconnect_count"]));
		});
	}
}
