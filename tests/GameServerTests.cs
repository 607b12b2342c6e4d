using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// The game's own network code against the game server stand-in, started in-process; the game's HTTP goes to it
// through the proxy setting, as http_proxy does for the host.
[Collection("PlayerLoop")]
public class GameServerTests
{
	private static readonly Server s_server = Server.Start(0);

	static GameServerTests()
	{
		HttpClient.DefaultProxy = new WebProxy(s_server.Url);
	}

	private static void _RunUntil(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
		{
			PlayerLoop.RunFrame();
			Thread.Sleep(1);
		}
		Assert.True(done());
	}

	private static string _Request(string api, Dictionary<string, string> fields)
	{
		WWWForm form = new WWWForm();
		form.AddField("session_id", GameDataManager.GetInstance().GetSystemData().GetSessionId());
		foreach (KeyValuePair<string, string> field in fields)
		{
			form.AddField(field.Key, field.Value);
		}
		string answer = null;
		GameManager.GetInstance().GetNetwork().RequestConnection(api, form, json => answer = json, null, false);
		_RunUntil(() => answer != null);
		return answer;
	}

	// A new user signed up (the form as SignUpWindow sends it) and signed in by NetworkUtility, as TitleScene does.
	private static string _SignUpAndIn(string id, string password, string name)
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-server-test-" + Guid.NewGuid()));
		new GameManager().Initialize(new GameObject("Main"));
		byte[] key = Encrypt.GetCsrfToken();
		byte[] iv = Encrypt.GetCsrfToken();
		_Request("api/system/sign_up", new Dictionary<string, string> {
			{ "login_id", id }, { "password", Encrypt.EncryptString(password, key) }, { "user_name", name }, { "language_type", "1" },
			{ "encrypt", Convert.ToBase64String(iv) }, { "encrypt_iv", Encrypt.EncryptString(Convert.ToBase64String(key), iv) } });
		string signedIn = null;
		NetworkUtility.RequestLogin(id, password, json => signedIn = json, null);
		_RunUntil(() => signedIn != null);
		GameDataManager.GetInstance().GetSystemData().SignInSync(signedIn);
		GameDataManager.GetInstance().GetBattleData().SignInSync(signedIn);
		return signedIn;
	}

	[Fact]
	public void ANewUserSignsUpAndSignsInWithANewSession()
	{
		_SignUpAndIn("alice" + Guid.NewGuid().ToString("N"), "secret1", "Alice");

		Assert.Equal(32, GameDataManager.GetInstance().GetSystemData().GetSessionId().Length);
		Assert.Equal("Alice", GameDataManager.GetInstance().GetBattleData().GetUserName());
		Assert.Equal("secret1", SaveDataUtility.GetString("Password", ""));
	}

	[Fact]
	public void AWrongPasswordIsRefusedAndNothingIsSaved()
	{
		string id = "bob" + Guid.NewGuid().ToString("N");
		_SignUpAndIn(id, "secret1", "Bob");
		SaveDataUtility.DeleteKey("LoginId");
		bool refused = false;

		NetworkUtility.RequestLogin(id, "secret2", json => Assert.Fail(json), () => refused = true);

		_RunUntil(() => refused);
		Assert.False(SaveDataUtility.HasKey("LoginId"));
	}
}
