using Xunit;

public class PluginsTests
{
	[Fact]
	public void SignInReadsTheSessionIdFromTheServersJson()
	{
		GameSystemData systemData = new GameSystemData();
		systemData.SignInSync("{\"session_id\":\"a1b2\",\"user\":{\"id\":7}}");
		Assert.Equal("a1b2", systemData.GetSessionId());
	}
}
