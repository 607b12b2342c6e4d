using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// The dungeon's jobs through the game's own code against the game server stand-in, started in-process: the list
// and the start of a stage, a battle turn, the stage clear, the game over and the refused continue.
[Collection("PlayerLoop")]
public class DungeonJobsTests : IDisposable
{
	private static readonly Server s_server = Server.Start(0);
	private readonly IWebProxy m_proxy = HttpClient.DefaultProxy;
	private readonly string m_id = "d" + Guid.NewGuid().ToString("N").Substring(0, 12);
	private readonly Transform[] m_before = UnityEngine.Object.FindObjectsOfType<Transform>();
	private User m_user;

	public DungeonJobsTests()
	{
		HttpClient.DefaultProxy = new WebProxy(s_server.Url);
		string data = Path.Combine(Path.GetTempPath(), "dungeon-test-" + m_id);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
		// the dungeon's asset bundles as the resource download stores them, blank (models, textures)
		Directory.CreateDirectory(data);
		foreach (string bundle in new[] { "c3000800", "pa0000001", "obj7000000", "body_001", "head_001", "map0000001", "en9000001", "game_start", "levelup_roulette", "congratulations" })
		{
			File.WriteAllBytes(Path.Combine(data, bundle + ".unity3d"), new byte[0]);
		}
		// the attack's action event file (ActionEventCtrl): the hit at the action's start
		File.WriteAllText(Path.Combine(data, "ae_attack.ae"), "{\"eventList\": [{\"actionId\": 5, \"begin\": 0, \"end\": 0}]}");
		new GameManager().Initialize(new GameObject("Main"));
		// the boot scene's WindowManager, as the host makes it
		((GameObject)UnityEngine.Object.Instantiate(Resources.Load("WindowManager"))).GetComponent<WindowManager>();
		Users.SignUp(m_id, "secret1", "Cid", 1);
		string json = null;
		NetworkUtility.RequestLogin(m_id, "secret1", answer => json = answer, null);
		_RunUntil(() => json != null);
		GameDataManager.GetInstance().GetSystemData().SignInSync(json);
		m_user = Users.BySession(GameDataManager.GetInstance().GetSystemData().GetSessionId());
		bool loaded = false;
		GameManager.GetInstance().GetNetwork().DecompressResponse((string)ClientData.ListInfo(new Request()), text => json = text);
		ParameterManager.GetInstance().LoadParameterByNetworkSync(json, true, () => loaded = true);
		_RunUntil(() => loaded);
	}

	public void Dispose()
	{
		HttpClient.DefaultProxy = m_proxy;
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Except(m_before))
		{
			UnityEngine.Object.Destroy(root.gameObject);
		}
		PlayerLoop.RunFrame();
	}

	private static void _RunUntil(Func<bool> done, int seconds = 20)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed < TimeSpan.FromSeconds(seconds))
		{
			_Frame();
			Thread.Sleep(1);
		}
		Assert.True(done());
	}

	// a frame, with the game's managers updated as MainScript.Update does
	private static void _Frame()
	{
		try
		{
			GameManager.GetInstance().Update();
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
		PlayerLoop.RunFrame();
	}

	// The stage start as the party screen gives it: the stand-in's list opens the first stage, the start marks it
	// played and answers its floor, whose map the game builds with the party's heroes and the enemy on its panels.
	private void _Start()
	{
		DungeonApi.ListInfo(new Request { User = m_user });
		ParameterManager parameters = ParameterManager.GetInstance();
		Dictionary<string, object> stage = MasterData.Rows("dungeon_stage")[0];
		DungeonStageParam stageParam = parameters.LoadParamByJSON<DungeonStageParam>(stage);
		DungeonParam dungeonParam = parameters.LoadParamByJSON<DungeonParam>(MasterData.Rows("dungeon")[0]);
		UserDungeonStageParam userStage = parameters.LoadParamByJSON<UserDungeonStageParam>(m_user.Table("user_dungeon_stage")[0]);
		GameDataManager.GetInstance().GetDungeonData().SetTutorialUserPartyParam(TutorialHelper.GetUserPartyParam(userStage.dungeon_id, userStage.dungeon_stage_id));
		DungeonScene.GenerateScene(dungeonParam, stageParam, userStage);
		_RunUntil(() => BattleStateManager.GetInstance().GetMainState() == GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_UPDATE);
	}

	[Fact]
	public void TheStartBuildsTheStagesMapWithThePartyAndTheEnemy()
	{
		_Start();

		CharacterManager characters = CharacterManager.GetInstance();
		Assert.Equal(DungeonApi.STATUS_PLAYED, User.Int(m_user.Table("user_dungeon_stage")[0]["status"]));
		Assert.Equal(3, characters.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1).Count);
		Assert.Equal(new[] { 2, 1 }, characters.GetAliveEnemiesExceptSurpriseEnemy().Single().GetMapPosition());
	}

	private static bool _PlayerWaitsForInput()
	{
		BattleStateManager battle = BattleStateManager.GetInstance();
		return battle.IsEventEmpty() && battle.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT
			&& battle.GetCurrentCharacter().GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER;
	}

	// the player's taps on a behaviour button of the turn (the first picks it and its nearest target, the second does it)
	private static void _TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE type)
	{
		DungeonBehavourButton button = UnityEngine.Object.FindObjectsOfType<DungeonBehavourButton>().Last(b => b.GetBehaviourType() == type);
		foreach (var b in UnityEngine.Object.FindObjectsOfType<DungeonBehavourButton>()) Console.WriteLine("BTN " + b.GetBehaviourType() + " " + b.gameObject.activeInHierarchy + " " + string.Join("|", b.GetComponentsInChildren<ButtonHandler>(true).Select(h => h.gameObject.name + ":" + typeof(ButtonHandler).GetField("m_isTapEnabled", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(h))));
		UICamera.Notify(button.gameObject, "OnClick", null);
		for (int frame = 0; frame < 5; frame++)
		{
			_Frame();
		}
		UICamera.Notify(button.gameObject, "OnClick", null);
	}

	// The player's turn: the normal attack button, tapped twice, strikes the enemy in front with the weapon's skill,
	// whose damage row the damage rules turn into lost hit points.
	[Fact]
	public void TheHerosNormalAttackDamagesTheEnemyInFront()
	{
		_Start();
		for (int i = 0; i < 9000 && !_PlayerWaitsForInput(); i++) { _Frame(); if (i % 60 == 0) Input.s_mouseButtonsDown[0] = true; if (i % 600 == 0) Console.WriteLine("DBG " + string.Join(",", BattleStateManager.GetInstance().GetEventList().Select(e => e.GetType().Name + ":" + e.GetEventState())) + " " + BattleStateManager.GetInstance().GetChrBattleState() + " " + BattleStateManager.GetInstance().GetCurrentCharacter()?.GetHeroType()); }
		_RunUntil(_PlayerWaitsForInput);
		CharacterCtrl enemy = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single();
		int hp = enemy.GetStatus().GetHpValue();
		var sk = BattleStateManager.GetInstance().GetCurrentCharacter().GetSkillParam(CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK); Console.WriteLine("SK " + sk?.id + " " + sk?.damage_group_id + " " + ParameterManager.GetInstance().GetDamageParamListByGroupId(1).Count + " " + ParameterManager.GetInstance().GetActionSkillParam(110)?.damage_group_id);

		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK);
		for (int i = 0; i < 600; i++) { _Frame(); if (i % 60 == 0) Console.WriteLine("DBG2 " + enemy.GetStatus().GetHpValue() + " " + BattleUIManager.GetInstance().GetBattleUIState() + " " + string.Join(",", BattleStateManager.GetInstance().GetEventList().Select(e => e.GetType().Name + ":" + e.GetEventState())) + " " + BattleStateManager.GetInstance().GetChrBattleState() + " " + BattleStateManager.GetInstance().GetCurrentCharacter()?.GetHeroType()); }

		_RunUntil(() => enemy.GetStatus().GetHpValue() < hp);
	}
}
