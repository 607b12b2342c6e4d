using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// The game's own code against the game server stand-in, started in-process; the game's HTTP goes to it through the
// proxy setting, as http_proxy and https_proxy send it there for the host.
[Collection("PlayerLoop")]
public class GameServerTests : StandInTest
{
	private readonly string m_id = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);

	private static void _RunUntil(Func<bool> done) => Frames.RunUntil(done);

	// a user of the stand-in, signed in by the game as the title does
	private User _SignedIn()
	{
		new GameManager().Initialize(new GameObject("Main"));
		return SignIn(Users.SignUp(m_id, "secret1", "Cid", 1));
	}

	private static void _Tap(string name)
	{
		UICamera.Notify(UnityEngine.Object.FindObjectsOfType<Transform>().Last(t => t.name == name).gameObject, "OnClick", null);
	}

	// a tutorial battle: the enemy's analysis closed, the tarot card's fall, the normal attack (pick, then do) until
	// the clear screen, which ends on touches
	private static readonly string s_battle = "tap\nwait 60\ntap\nwait 3000\n"
		+ string.Concat(Enumerable.Repeat("tap m_gridBehaviourButtons/SkillIconBtn(Clone)\nwait 5\ntap m_gridBehaviourButtons/SkillIconBtn(Clone)\nwait 100\n", 16))
		+ string.Concat(Enumerable.Repeat("tap\nwait 150\n", 4));

	// The start as the README gives it, with the host's input: the title's taps (version check, language, agreement),
	// the sign-up window, whose register tap does nothing while a field is empty, then sign-in, the master data, the
	// resource download and the main menu, which shows the stand-in's answers and opens the new user's tutorial; the
	// tutorial's taps (its messages, chapter 1's and 2's stages and battles, chapter 3's hero choice) to its end.
	[Fact]
	public void ANewUserTapsThroughTheTitleIntoTheMainMenuAndItsTutorial()
	{
		StringWriter output = new StringWriter();
		string input = "wait 300\ntap CollisionPanel\nwait 300\ntap CollisionPanel\nwait 60\ntap m_pullDown\nwait 30\ntap SelectListItem(Clone)\n"
			+ "tap m_answerButton\nwait 30\ntap CollisionPanel\nwait 60\ntap AgreeButton\nwait 30\ntap m_btnSignUp\nwait 30\n"
			+ "type m_inputId " + m_id + "\ntype m_inputPassword secret1\ntype m_inputCheckPassword secret1\ntap m_btnRegister\nwait 30\nscreen\n"
			+ "type m_inputUserName Ann\ntap m_btnRegister\nwait 900\nscreen\n"
			+ "tap m_btn\nwait 30\ntap m_btn\nwait 30\ntap m_btn\nwait 60\ntap BtnDungeon\nwait 90\ntap m_btn\nwait 30\ntap DungeonPanel(Clone)\nwait 60\n"
			+ "tap StagePanel(Clone)\nwait 60\ntap m_decide\nwait 90\ntap m_btn\nwait 30\ntap m_btn\nwait 30\ntap m_btn\nwait 30\n"
			+ "tap m_startButton\nwait 30\ntap PositiveButton\nwait 350\n" + s_battle
			+ "wait 300\ntap m_btn\nwait 60\ntap m_btn\nwait 60\ntap BtnDungeon\nwait 90\ntap DungeonPanel(Clone)\nwait 60\ntap m_grid/StagePanel(Clone)\nwait 60\n"
			+ "tap m_decide\nwait 90\ntap m_btn\nwait 30\ntap m_startButton\nwait 30\ntap PositiveButton\nwait 350\n" + s_battle
			+ "wait 300\nscreen\ntap m_btn\nwait 60\ntap m_btnOk\nwait 60\ntap m_btn\nwait 60\ntap m_btnOk\nwait 60\ntap PositiveButton\nwait 90\nscreen\ntap m_btn\nwait 300\nscreen";

		Host.Run(0, scene => { }, new StringReader(input), output, false);

		string[] screens = output.ToString().Split("[screen] scene ");
		User user = Users.SignIn(m_id, "secret1");
		Assert.StartsWith("TitleScene", screens[1]);
		Assert.Contains("SignUpWindow(Clone)", screens[1].Split('\n')[1]);
		Assert.StartsWith("MainMenuScene", screens[2]);
		Assert.Contains("/m_playerName: Ann\n", screens[2]);
		Assert.Contains("/m_gem: " + NumberUtility.AddComma(User.Int(user.MagicStone["free_magic_stone"])) + "\n", screens[2]);
		Assert.Contains("label TutorialMessage(Clone)/m_messageLabel: ", screens[2]);
		Assert.True(File.Exists(Path.Combine(m_data, "story_main_01.unity3d")));
		// the battle's data files come with their text: the enemy's AI that ChrAI reads
		Assert.Contains("\"StateList\"", File.ReadAllText(Path.Combine(m_data, "sm0000009.sm")));
		// the hero choice's message, its last one, the heroes chosen, then the first stories and the money of the two stages
		Assert.Contains("label TutorialMessage(Clone)/m_messageLabel: " + ParameterManager.GetInstance().GetMessage("TUTORIAL_MSG_011") + "\n", screens[3]);
		Assert.Contains("label TutorialMessage(Clone)/m_messageLabel: " + ParameterManager.GetInstance().GetMessage("TUTORIAL_MSG_014") + "\n", screens[4]);
		Assert.Equal(2, user.Table("user_hero").Count);
		Assert.Equal(TutorialApi.TUTORIAL_END, User.Int(user.Row["tutorial_chapter"]));
		Assert.Contains("FirstStoryWindow(Clone)", screens[5].Split('\n')[1]);
		Assert.Contains("/m_gold: " + NumberUtility.AddComma(User.Int(user.Row["money"])) + "\n", screens[5]);

		// a second start: the saved login signs in, and the main menu opens with no tutorial
		Quit();
		output = new StringWriter();
		Host.Run(0, scene => { }, new StringReader("wait 300\ntap CollisionPanel\nwait 300\ntap CollisionPanel\nwait 300\nscreen"), output, false);
		Assert.StartsWith("[screen] scene MainMenuScene", output.ToString());
		Assert.Contains("/m_playerName: Ann\n", output.ToString());
		Assert.DoesNotContain("Tutorial", output.ToString());
	}

	[Fact]
	public void AWrongPasswordIsRefusedWithTheStandInsMessageAndNothingIsSaved()
	{
		_SignedIn();
		SaveDataUtility.DeleteKey("LoginId");
		bool refused = false;

		NetworkUtility.RequestLogin(m_id, "secret2", json => Assert.Fail(json), () => refused = true);

		_RunUntil(() => refused);
		Assert.False(SaveDataUtility.HasKey("LoginId"));
		Assert.Equal("wrong ID or password", UnityEngine.Object.FindObjectsOfType<UILabel>().Last(label => label.name == "Message").text);
	}

	// A call with a session that is no longer the user's asks the game to sign in again (T5); it does, with the saved
	// login, and the call is answered under the new session.
	[Fact]
	public void ACallWithAnOldSessionSignsInAgainAndIsAnswered()
	{
		_SignedIn();
		GameSystemData system = GameDataManager.GetInstance().GetSystemData();
		system.SignInSync(new Dictionary<string, object> { { "session_id", "old" } });
		WWWForm form = new WWWForm();
		form.AddField("session_id", system.GetSessionId());
		string json = null;

		GameManager.GetInstance().GetNetwork().RequestConnection("api/top/init", form, answer => json = answer, null, false);

		_RunUntil(() => json != null);
		Assert.NotEqual("old", system.GetSessionId());
		Assert.Equal("Cid", ((Dictionary<string, object>)((Dictionary<string, object>)MiniJSON.Json.Deserialize(json))["user"])["name"]);
	}

	// The tutorial's last step: the hero choice (CharaSelectMenuComponent, a hero in each of its two phases, then the
	// confirmation) makes them the user's heroes, with their weapons, stories and parties (the normal one and the AI one), and ends the tutorial.
	[Fact]
	public void TheTutorialsHeroChoiceGivesTheUserItsHeroesAndPartyAndEndsTheTutorial()
	{
		User user = _SignedIn();
		CharaSelectMenuComponent.Show();
		PlayerLoop.RunFrame();

		_Tap("m_btnOk");
		_Tap("m_btnOk");
		_Tap("PositiveButton");

		_RunUntil(() => user.Table("user_party").Count > 0);
		Assert.Equal(new[] { 1000000, 1000800 }, user.Table("user_hero").Select(hero => User.Int(hero["hero_id"])));
		Assert.All(user.Table("user_hero"), hero => Assert.Contains(user.Table("user_weapon"), weapon => weapon["id"].Equals(hero["user_weapon_id"])));
		Assert.Equal(new[] { (1, 1000000), (2, 1000000) }, user.Table("user_party").Select(party => (User.Int(party["party_number"]), User.Int(party["leader_hero_id"]))));
		Assert.Equal(TutorialApi.TUTORIAL_END, User.Int(user.Row["tutorial_chapter"]));
		Assert.Equal(2, user.Table("user_hero_story").Count(story => User.Int(story["status"]) == 0));
	}

	private static string _Request(string path, params (string key, object value)[] fields)
	{
		WWWForm form = new WWWForm();
		form.AddField("session_id", GameDataManager.GetInstance().GetSystemData().GetSessionId());
		foreach ((string key, object value) in fields)
		{
			form.AddField(key, value.ToString());
		}
		string json = null;
		GameManager.GetInstance().GetNetwork().RequestConnection(path, form, answer => json = answer, null, false);
		_RunUntil(() => json != null);
		return json;
	}

	// The tutorial's first battle (TutorialHelper's PHASE1 stage) cleared as the game sends it takes the new user to the
	// tutorial's next chapter, and a second clear of it does not take the user further.
	[Fact]
	public void TheTutorialsFirstStageClearedTakesTheUserToTheNextChapterOnce()
	{
		User user = _SignedIn();
		_Request("api/dungeon/list_info");

		foreach (int pass in new[] { 1, 2 })
		{
			_Request("api/dungeon/start", ("dungeon_stage_id", 200110));
			_Request("api/dungeon/result", ("dungeon_stage_id", 200110));
		}

		Assert.Equal((int)TutorialDefine.TUTORIAL_CHAPTER.BEGIN_GACHA, User.Int(user.Row["tutorial_chapter"]));
	}
}
