using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class StartTests
{
	// The start as host/ runs it: MainScript on the boot object, frames of the engine stand-in, the
	// logo scenes' own transitions, then the title.
	[Fact]
	public void MainScriptRunsThroughTheLogoScenesIntoTheTitle()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid()));
		List<string> scenes = new List<string>();

		Host.Run(300, scene => scenes.Add(scene.GetType().Name));

		Assert.Equal(new[] { "FSLogoScene", "GamesTeamLogoScene", "ProducerMessageScene", "OpeningMovieScene", "TitleScene" }, scenes);
	}
}
