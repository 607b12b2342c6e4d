// The start: Unity's part for this game. It makes the boot scene's objects, a GameObject carrying MainScript and
// the empty GoogleIABEventListener that MainScript and the gem purchase window look up by name, then runs the
// engine stand-in's frames (30 a second on its clock) until the game quits or the frame count given on the
// command line runs out. Each time SceneManager's current scene changes, its class is printed.
using System;
using UnityEngine;

public static class Host
{
	/// <summary>Runs the boot scene for at most <paramref name="frames"/> frames; returns the frames run.</summary>
	public static int Run(int frames, Action<SceneCtrl> onSceneChanged)
	{
		new GameObject("GoogleIABEventListener");
		GameObject boot = new GameObject("MainScript");
		boot.AddComponent<MainScript>();

		SceneCtrl shown = null;
		int frame = 0;
		while (frame < frames && !PlayerLoop.quitRequested)
		{
			PlayerLoop.RunFrame();
			frame++;
			SceneCtrl scene = GameManager.GetInstance()?.GetSceneManager()?.GetScene();
			if (scene != null && scene != shown)
			{
				shown = scene;
				onSceneChanged(scene);
			}
		}
		return frame;
	}

	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
		int ran = Run(frames, scene => Console.WriteLine("[host] frame " + Time.frameCount + ": scene " + scene.GetType().Name));
		Console.WriteLine("[host] ran " + ran + " frames");
		return 0;
	}
}
