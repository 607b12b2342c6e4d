using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using SocketIO;
using UnityEngine;
using Xunit;

// The online server stand-in as a process (node stubs/OnlineServer/server.js PORT), with the game's GameNetworkSocketIO
// on one side and, as the other matched player, the Socket.IO stand-in that the game's client sits on.
[Collection("PlayerLoop")]
public class OnlineServerTests : IDisposable
{
	private readonly Process m_server;
	private readonly string m_url;

	public OnlineServerTests()
	{
		m_server = StandInTest.StartOnlineServer(out int port);
		// The game's GAME_NETWROK_NODE_ROOT_URL (internal to the game), on this test's port.
		m_url = "ws://127.0.0.1:" + port + "/socket.io/?EIO=4&transport=websocket";
	}

	public void Dispose()
	{
		m_server.Kill();
		m_server.WaitForExit();
	}

	// Runs frames until the condition holds (at most 10 s).
	private static void _Until(Func<bool> condition)
	{
		for (int n = 0; n < 500 && !condition(); n++)
		{
			PlayerLoop.RunFrame();
			Thread.Sleep(20);
		}
		Assert.True(condition());
	}

	// Two players join the room: each sync waits for both, each action reaches the room as its log and is kept as
	// its history, and the player that stays is told of the other's leaving.
	[Fact]
	public void TwoMatchedPlayersShareTheRoomsSyncsActionsAndDisconnect()
	{
		new GameManager().Initialize(new GameObject("Main"));
		GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
		battleData.SetUserId(11);
		battleData.SetPlayerType(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1);
		battleData.SetPlayerTypeByUserId(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2, 22);
		battleData.OnlineMatchingStart("{\"online_matching_id\":5}").MoveNext();
		GameManager.GetInstance().AddGameNetworkSocketIO(m_url);
		GameNetworkSocketIO game = GameManager.GetInstance().GetNetworkSocketIO();
		game.Connect();
		SocketIOComponent other = new GameObject("Other").AddComponent<SocketIOComponent>();
		other.Initialize(m_url);
		List<JSONObject> heard = new List<JSONObject>();
		other.On("c_action_log", e => heard.Add(e.data.GetField("data")));
		other.On("c_action_log_history", e => heard.Add(e.data.GetField("action_log_history")));
		other.Connect();
		_Until(() => game.IsConnect() && other.socket.IsConnected);

		game.RequestJoinRoom();
		other.Emit("s_join_room", new JSONObject("{\"user_id\":22,\"room\":5}"));
		_Until(() => battleData.GetMatchingNum() == 2);

		game.RequestLoadingFinishSync();
		for (int n = 0; n < 15; n++)
		{
			PlayerLoop.RunFrame();
			Thread.Sleep(20);
		}
		Assert.Equal(0, battleData.GetLoadingFinishSyncNum());
		other.Emit("s_loading_finish_sync", new JSONObject("{\"user_id\":22,\"room\":5}"));
		_Until(() => battleData.GetLoadingFinishSyncNum() == 2);

		game.RequestDungeonAction(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER, 1, InputDefines.INPUT_TYPE.INPUT_TYPE_FRONT, new int[] { 3, 4 });
		_Until(() => heard.Count == 1);
		Assert.Equal(1, heard[0].GetField("action_id").i);
		Assert.Equal(3, heard[0].GetField("action_log").GetField("TARGET_POS_X").i);
		string log = heard[0].GetField("action_log").ToString().Replace("\"PLAYER_TYPE\":1", "\"PLAYER_TYPE\":2");
		other.Emit("s_dungeon_action", new JSONObject("{\"user_id\":22,\"room\":5,\"log\":" + log + "}"));
		_Until(() => battleData.GetActionId() == 2);
		Assert.Equal(new[] { 3, 4 }, battleData.GetTargetPos(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_2, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER));
		other.Emit("s_action_log_history", new JSONObject("{\"room\":5,\"action_id\":1}"));
		_Until(() => heard.Count == 3);
		Assert.Equal(1, heard[2].GetField("action_id").i);

		other.Close();
		_Until(() => battleData.GetDisconnectNum() == 1);
		GameManager.GetInstance().RemoveGameNetworkSocketIO();
	}
}
