using System;
using System.IO;
using System.Net;
using System.Net.Http;
using Xunit;

public class HostTests
{
	// The player's part through the host: the start into the title, whose blank prefab takes the shape that the
	// title's code asks of it, then taps on its screen: the first ends the intro, the second runs the title's version
	// check, which finds no store from this machine, so the game's error window opens.
	[Fact]
	public void TheTitleShowsItsVersionAndATapOnItsScreenRunsTheVersionCheck()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid()));
		// the store's address leads to a closed port of this machine (the proxy setting is read at each request)
		IWebProxy proxy = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
		StringWriter output = new StringWriter();

		try
		{
			Host.Run(0, scene => { }, new StringReader("wait 270\nscreen\ntap CollisionPanel\nwait 35\ntap CollisionPanel\nwait 30\nscreen"), output);
		}
		finally
		{
			HttpClient.DefaultProxy = proxy;
		}

		string[] screens = output.ToString().Split("[screen] scene ");
		Assert.Contains("label Title(Clone)/m_versionLabel: Ver 1.1.7", screens[1]);
		Assert.Contains("button CollisionPanel", screens[1]);
		Assert.DoesNotContain("CommonAlertWindow", screens[1]);
		Assert.Contains("windows: CommonAlertWindow(Clone)", screens[2]);
	}
}
