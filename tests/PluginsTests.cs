/*
 * Checks two pieces of code the game calls on sign-in and for movies: the session id is read from
 * the server's sign-in JSON, and an auto-played movie reaches END within one frame and is gone
 * after DestroyMovie.
 */
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class PluginsTests
{
	[Fact]
	public void SignInReadsTheSessionIdFromTheServersJson()
	{
		GameSystemData systemData = new GameSystemData();
		systemData.SignInSync("{\"session_id\":\"a1b2\",\"user\":{\"id\":7}}");
		Assert.Equal("a1b2", systemData.GetSessionId());
	}

	[Fact]
	public void AnAutoPlayedMovieEndsAndDestroyMovieRemovesIt()
	{
		// Set up as the logo scenes do: a file name and auto-play.
		GameObject movie = new GameObject("Movie");
		MediaPlayerCtrl ctrl = movie.AddComponent<MediaPlayerCtrl>();
		ctrl.m_strFileName = "logo.mp4";
		ctrl.m_bAutoPlay = true;
		PlayerLoop.RunFrame();
		Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.END, ctrl.GetCurrentState());

		MediaPlayerCtrlUtility.DestroyMovie(movie);
		PlayerLoop.RunFrame();
		// Unity's overloaded == treats a destroyed object as null, so this checks destruction, not
		// the reference.
		Assert.True(movie == null);
	}
}
