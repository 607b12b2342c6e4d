using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// What the tests that run the game against the stand-ins share: the game server stand-in started in-process, the
// game's host pointed at it (the proxy setting), a data folder of the test's own, and, after the test, the proxy as it
// was and none of the test's objects left for the next test's screen.
public abstract class StandInTest : IDisposable
{
	protected static readonly Server s_server = Server.Start(0);
	private readonly IWebProxy m_proxy = HttpClient.DefaultProxy;
	private readonly Transform[] m_before = UnityEngine.Object.FindObjectsOfType<Transform>();
	protected readonly string m_data;

	/// <param name="bypassOnLocal">this machine's other servers (the online battle server) reached directly</param>
	protected StandInTest(bool bypassOnLocal = false)
	{
		HttpClient.DefaultProxy = new WebProxy(s_server.Url, bypassOnLocal);
		m_data = Path.Combine(Path.GetTempPath(), GetType().Name + "-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_data);
	}

	public void Dispose()
	{
		HttpClient.DefaultProxy = m_proxy;
		Quit();
	}

	protected void Quit()
	{
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Except(m_before))
		{
			UnityEngine.Object.Destroy(root.gameObject);
		}
		PlayerLoop.RunFrame();
	}

	/// <summary>The stand-in's user, signed in by the game as the title does; <paramref name="frame"/> as Frames.RunUntil runs it.</summary>
	protected static User SignIn(User user, Action frame = null)
	{
		string json = null;
		NetworkUtility.RequestLogin(user.LoginId, user.Password, answer => json = answer, null);
		Frames.RunUntil(() => json != null, frame);
		GameDataManager.GetInstance().GetSystemData().SignInSync(json);
		return Users.BySession(GameDataManager.GetInstance().GetSystemData().GetSessionId());
	}

	/// <summary>The master data, loaded from api/client_data/list_info's answer as the title loads it.</summary>
	protected static void LoadMasterData(Action frame = null)
	{
		string json = null;
		bool loaded = false;
		GameManager.GetInstance().GetNetwork().DecompressResponse((string)ClientData.ListInfo(new Request()), text => json = text);
		ParameterManager.GetInstance().LoadParameterByNetworkSync(json, true, () => loaded = true);
		Frames.RunUntil(() => loaded, frame);
	}

	/// <summary>The files of the stand-in's resource list, both phases, stored in the data folder as the resource download stores them.</summary>
	protected void StoreDownloads()
	{
		Directory.CreateDirectory(m_data);
		for (int phase = 0; phase < 2; phase++)
		{
			Request request = new Request();
			request.Form["phase"] = phase.ToString();
			foreach (Dictionary<string, object> file in (IEnumerable)((Dictionary<string, object>)Resource.ListInfoTop(request))["resource_list"])
			{
				File.WriteAllText(Path.Combine(m_data, (string)file["resource_name"]), Resource.Content((string)file["resource_name"]));
			}
		}
	}

	/// <summary>The online battle server stand-in on a free port (node stubs/OnlineServer/server.js PORT), listening.</summary>
	public static Process StartOnlineServer(out int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(root.FullName, "stubs", "OnlineServer", "server.js")))
		{
			root = root.Parent;
		}
		Process server = Process.Start(new ProcessStartInfo("node", "stubs/OnlineServer/server.js " + port) { WorkingDirectory = root.FullName, RedirectStandardOutput = true });
		ManualResetEventSlim listening = new ManualResetEventSlim();
		server.OutputDataReceived += (sender, line) => { if (line.Data != null && line.Data.Contains("listening")) listening.Set(); };
		server.BeginOutputReadLine();
		if (!listening.Wait(10000))
		{
			server.Kill();
			Assert.Fail("The online server stand-in did not start.");
		}
		return server;
	}
}
