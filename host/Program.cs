// The start: Unity's part for this game. It makes the boot scene's objects, a GameObject carrying MainScript and
// the empty GoogleIABEventListener that MainScript and the gem purchase window look up by name, then runs the
// engine stand-in's frames (30 a second on its clock) until the game quits or the frame count given on the
// command line runs out. Each time SceneManager's current scene changes, its class is printed.
// It does the player's part too, from commands on standard input, one a line, before it goes on with the frames:
// wait N (run N frames), tap NAME (a touch on the active object of that name, as NGUI's UICamera sends it, or on a
// map panel where the screen shows it; tap NAME N on the Nth of that name or path, as screen lists them; tap alone
// touches the screen's corner),
// tap Class.Method (a handler that only the prefab wires, public or private as a button's message reaches it, on the
// open screen's behaviour of that class),
// type NAME TEXT (the value of that input field, as typing sets it), slide NAME VALUE (the value 0 to 1 that a drag
// sets on that slider) and screen (what the screen shows).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class Host
{
	/// <summary>
	/// Runs the boot scene, first through the commands, then up to <paramref name="frames"/> frames in all; returns the frames run.
	/// A wait's frames take their time on the engine's clock, or, not in <paramref name="realTime"/> (a test), follow each other
	/// at once, the wait lasting until the game's requests are answered.
	/// </summary>
	public static int Run(int frames, Action<SceneCtrl> onSceneChanged, TextReader commands = null, TextWriter output = null, bool realTime = true)
	{
		output = output ?? Console.Out;
		UnityEngine.SceneManagement.SceneManager.sceneBuilder = index => _MakeBootScene();
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);

		SceneCtrl shown = null;
		int frame = 0;
		void Step()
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

		string line;
		while (commands != null && !PlayerLoop.quitRequested && (line = commands.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length > 0 ? words[0] : "";
			if (command == "wait" && words.Length == 2 && int.TryParse(words[1], out int count))
			{
				// as a player waits: the frames take their time, and what the game waits for outside (a request) has it
				Stopwatch clock = Stopwatch.StartNew();
				float start = Time.realtimeSinceStartup;
				for (; (count > 0 || (!realTime && GameManager.GetInstance()?.GetNetwork()?.IsAsync() == true)) && !PlayerLoop.quitRequested; count--)
				{
					Step();
					Thread.Sleep(realTime ? Math.Max(0, (int)((Time.realtimeSinceStartup - start) * 1000 - clock.ElapsedMilliseconds)) : 1);
				}
			}
			else if (command == "tap")
			{
				_Tap(words.Length > 1 ? words[1] : null, output, words.Length > 2 && int.TryParse(words[2], out int nth) ? nth : 0);
			}
			else if (command == "type" && words.Length >= 2)
			{
				_Type(words[1], words.Length > 2 ? words[2] : "", output);
			}
			else if (command == "slide" && words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float at))
			{
				UIProgressBar slider = _Find(words[1])?.GetComponent<UIProgressBar>();
				if (slider == null)
				{
					output.WriteLine("[host] no slider: " + words[1]);
				}
				else
				{
					slider.value = at;
				}
			}
			else if (command == "screen")
			{
				_Screen(output);
			}
			else if (command != "")
			{
				output.WriteLine("[host] unknown command: " + line);
			}
		}
		while (frame < frames && !PlayerLoop.quitRequested)
		{
			Step();
		}
		return frame;
	}

	// NGUI's touch on the object: pressed, let go, clicked; or the handler that the prefab's button would call. An object
	// that the game has tagged is in the world (a map square's panel or wall, tagged "Map"): the finger lands where the
	// main camera shows it, and the game reads that screen point itself.
	private static void _Tap(string name, TextWriter output, int nth = 0)
	{
		GameObject target = name == null ? null : _Find(name, nth);
		Camera main = target == null || target.tag == "Untagged" ? null : UnityEngine.Object.FindObjectsOfType<Camera>().LastOrDefault(c => c.tag == "MainCamera");
		PlayerLoop.Touch(main == null ? Vector3.zero : main.WorldToScreenPoint(target.transform.position));
		if (main != null)
		{
			output.WriteLine("[host] touch at " + Input.mousePosition + ": " + _Path(target.transform) + " " + target.transform.position);
		}
		if (name == null || main != null)
		{
			return;
		}
		if (target != null)
		{
			UICamera.Notify(target, "OnPress", true);
			UICamera.Notify(target, "OnPress", false);
			UICamera.Notify(target, "OnClick", null);
			return;
		}
		int dot = name.LastIndexOf('.');
		MonoBehaviour screen = dot < 0 ? null : UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().LastOrDefault(b => b.enabled && b.GetType().Name == name.Substring(0, dot));
		MethodInfo handler = screen?.GetType().GetMethod(name.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
		if (handler == null)
		{
			output.WriteLine("[host] nothing to tap: " + name);
			return;
		}
		try
		{
			handler.Invoke(screen, null);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException ?? e);
		}
	}

	// the newest active object of that name that a finger reaches (the one on top; none whose collider the game has
	// turned off, as an empty item slot's), or the active one at that path; or the nth of that name or path
	private static GameObject _Find(string name, int nth = 0)
	{
		if (nth > 0)
		{
			return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => ("/" + _Path(t)).EndsWith("/" + name)).ElementAtOrDefault(nth - 1)?.gameObject;
		}
		return UnityEngine.Object.FindObjectsOfType<Transform>().LastOrDefault(t => t.name == name && _Reached(t))?.gameObject ?? GameObject.Find(name);
	}

	private static bool _Reached(Transform t) => t.GetComponents<Collider>().All(collider => collider.enabled);

	private static void _Type(string name, string text, TextWriter output)
	{
		UIInput input = _Find(name)?.GetComponent<UIInput>();
		if (input == null)
		{
			output.WriteLine("[host] no input field: " + name);
			return;
		}
		input.value = text;
	}

	// the scene, the open windows (the game names its window prefabs so), each active label's path and text, and
	// each active object that takes a click (and that a finger reaches)
	private static void _Screen(TextWriter output)
	{
		output.WriteLine("[screen] scene " + GameManager.GetInstance()?.GetSceneManager()?.GetScene()?.GetType().Name);
		Transform[] shown = UnityEngine.Object.FindObjectsOfType<Transform>();
		bool IsWindow(Transform t) => t.name.Contains("Window") && t.name != "WindowManager";
		output.WriteLine("[screen] windows: " + string.Join(", ", shown.Where(t => IsWindow(t) && !_Above(t).Any(IsWindow)).Select(t => t.name)));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled))
		{
			output.WriteLine("[screen] label " + _Path(label.transform) + ": " + label.text.Replace("\n", "\\n"));
		}
		foreach (Transform button in shown.Where(t => _Reached(t) && t.GetComponents<MonoBehaviour>().Any(b => b.enabled && _TakesClick(b.GetType()))))
		{
			output.WriteLine("[screen] button " + button.name);
		}
	}

	// the object's path from its root, as screen prints it
	private static string _Path(Transform t) => string.Join("/", _Above(t).Reverse().Append(t).Select(a => a.name));

	private static IEnumerable<Transform> _Above(Transform t)
	{
		for (Transform parent = t.parent; parent != null; parent = parent.parent)
		{
			yield return parent;
		}
	}

	private static bool _TakesClick(Type type)
	{
		for (; type != typeof(MonoBehaviour); type = type.BaseType)
		{
			if (type.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes) != null)
			{
				return true;
			}
		}
		return false;
	}

	// The boot scene's objects: MainScript, the billing listener's object, and the scene's WindowManager (an editor-made
	// object: blank, as a placeholder prefab is).
	private static void _MakeBootScene()
	{
		new GameObject("GoogleIABEventListener");
		GameObject boot = new GameObject("MainScript");
		boot.AddComponent<MainScript>();
		GameObject windowManager = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("WindowManager"));
		windowManager.name = "WindowManager";
		windowManager.GetComponent<WindowManager>();
	}

	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
		TextReader commands = Console.IsInputRedirected ? Console.In : null;
		int ran = Run(frames, scene => Console.WriteLine("[host] frame " + Time.frameCount + ": scene " + scene.GetType().Name), commands);
		Console.WriteLine("[host] ran " + ran + " frames");
		return 0;
	}
}
