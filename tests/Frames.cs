using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in's frames, run as the host runs them until what a test waits for has come (20 s at the most).
internal static class Frames
{
	/// <summary>Runs <paramref name="frame"/> (the player loop's frame when none is given) until done; asserts that it is.</summary>
	public static void RunUntil(Func<bool> done, Action frame = null, int seconds = 20)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed < TimeSpan.FromSeconds(seconds))
		{
			(frame ?? PlayerLoop.RunFrame)();
			Thread.Sleep(1);
		}
		Assert.True(done());
	}
}
