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
		foreach (string bundle in new[] { "c3000800", "pa0000001", "obj7000000", "body_001", "head_001", "map0000001" })
		{
			File.WriteAllBytes(Path.Combine(data, bundle + ".unity3d"), new byte[0]);
		}
		new GameManager().Initialize(new GameObject("Main"));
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
			PlayerLoop.RunFrame();
			Thread.Sleep(1);
		}
		Assert.True(done());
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
		Assert.Equal(new[] { 2, 2 }, characters.GetAliveEnemiesExceptSurpriseEnemy().Single().GetMapPosition());
	}
}
