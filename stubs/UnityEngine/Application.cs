// Stand-in for the Unity engine: Application, PlayerPrefs, Debug, Screen, Input, LayerMask, Resources, AssetBundle, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
	public class Application
	{
		// UNITY_PERSISTENT_DATA_PATH names the folder; by default one under the system's temp folder.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Path.GetTempPath(), "unity-persistent-data");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// UNITY_STREAMING_ASSETS_PATH names the folder; by default StreamingAssets beside the program.
		public static string streamingAssetsPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "StreamingAssets") : path;
			}
		}

		public static int targetFrameRate { get; set; } = -1;

		public static bool isPlaying => true;

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			PlayerLoop.quitRequested = true;
		}
	}

	// Kept in a JSON file under Application.persistentDataPath, read at first use (and again when the folder changes)
	// and written by Save.
	public class PlayerPrefs
	{
		private static Dictionary<string, object> s_values;
		private static string s_valuesPath;

		private static string _FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		private static Dictionary<string, object> _Values()
		{
			if (s_values != null && s_valuesPath == _FilePath)
			{
				return s_values;
			}
			s_values = new Dictionary<string, object>();
			s_valuesPath = _FilePath;
			if (File.Exists(_FilePath))
			{
				using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(_FilePath)))
				{
					foreach (JsonProperty property in document.RootElement.EnumerateObject())
					{
						JsonElement entry = property.Value;
						string type = entry.GetProperty("type").GetString();
						JsonElement value = entry.GetProperty("value");
						s_values[property.Name] = type == "int" ? value.GetInt32() : type == "float" ? value.GetSingle() : (object)value.GetString();
					}
				}
			}
			return s_values;
		}

		public static void SetInt(string key, int value) => _Values()[key] = value;
		public static void SetFloat(string key, float value) => _Values()[key] = value;
		public static void SetString(string key, string value) => _Values()[key] = value ?? "";

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return _Values().TryGetValue(key, out value) && value is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return _Values().TryGetValue(key, out value) && value is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return _Values().TryGetValue(key, out value) && value is string s ? s : defaultValue;
		}

		public static bool HasKey(string key) => _Values().ContainsKey(key);

		public static void DeleteKey(string key) => _Values().Remove(key);

		public static void DeleteAll() => _Values().Clear();

		public static void Save()
		{
			if (s_values == null)
			{
				return;
			}
			Directory.CreateDirectory(Path.GetDirectoryName(s_valuesPath));
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
				{
					writer.WriteStartObject();
					foreach (KeyValuePair<string, object> pair in s_values)
					{
						writer.WriteStartObject(pair.Key);
						if (pair.Value is int i)
						{
							writer.WriteString("type", "int");
							writer.WriteNumber("value", i);
						}
						else if (pair.Value is float f)
						{
							writer.WriteString("type", "float");
							writer.WriteNumber("value", f);
						}
						else
						{
							writer.WriteString("type", "string");
							writer.WriteString("value", (string)pair.Value);
						}
						writer.WriteEndObject();
					}
					writer.WriteEndObject();
				}
				File.WriteAllBytes(s_valuesPath, stream.ToArray());
			}
		}
	}

	public class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");

		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);

		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

		public static void LogException(Exception exception) => Console.Error.WriteLine(exception.GetType().FullName + ": " + exception.Message + "\n" + exception.StackTrace);
	}

	public class Screen
	{
		private static int s_width = 640;
		private static int s_height = 1136;

		public static int width => s_width;
		public static int height => s_height;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_width = width;
			s_height = height;
		}
	}

	public class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	// No device here: nothing is pressed or touched unless a test sets the state (internal, seen by Tests).
	public class Input
	{
		internal static Vector3 s_mousePosition;
		internal static readonly bool[] s_mouseButtons = new bool[3];
		internal static readonly bool[] s_mouseButtonsDown = new bool[3];
		internal static readonly bool[] s_mouseButtonsUp = new bool[3];
		internal static readonly List<Touch> s_touches = new List<Touch>();
		internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static Vector3 mousePosition => s_mousePosition;
		public static bool GetMouseButton(int button) => s_mouseButtons[button];
		public static bool GetMouseButtonDown(int button) => s_mouseButtonsDown[button];
		public static bool GetMouseButtonUp(int button) => s_mouseButtonsUp[button];
		public static int touchCount => s_touches.Count;
		public static Touch GetTouch(int index) => s_touches[index];
		public static bool multiTouchEnabled { get; set; } = true;

		public static float GetAxis(string axisName)
		{
			float value;
			return s_axes.TryGetValue(axisName, out value) ? value : 0f;
		}
	}

	public struct LayerMask
	{
		private static readonly List<string> s_names = new List<string>
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
		};

		// Unity's built-in layers keep their numbers; any other name gets the next free one from 8 up, for good.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
			{
				return -1;
			}
			int index = s_names.IndexOf(layerName);
			if (index >= 0)
			{
				return index;
			}
			if (s_names.Count >= 32)
			{
				return -1;
			}
			s_names.Add(layerName);
			return s_names.Count - 1;
		}

		public static string LayerToName(int layer) => layer >= 0 && layer < s_names.Count ? s_names[layer] : "";
	}

	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public byte[] bytes => m_bytes;
	}

	// No asset is here: Load gives a blank stand-in of the asked type, the same one for the same path.
	public class Resources
	{
		private static readonly Dictionary<(string, Type), Object> s_loaded = new Dictionary<(string, Type), Object>();
		// the names of the placeholder prefabs made so far (Blank.CanAdd)
		internal static readonly HashSet<string> s_prefabNames = new HashSet<string>();

		public static Object Load(string path) => _Load(path, _TypeByPath(path));

		public static T Load<T>(string path) where T : Object => (T)_Load(path, typeof(T));

		// every object there is, active or not, in the scene or loaded as an asset
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> found = new List<T>();
			HashSet<Object> seen = new HashSet<Object>(ReferenceEqualityComparer.Instance);
			void Add(Object obj)
			{
				if (obj is T t && !obj.m_destroyed && seen.Add(obj))
				{
					found.Add(t);
				}
			}
			void AddTree(GameObject go)
			{
				Add(go);
				go.m_components.ForEach(Add);
				foreach (Transform child in go.m_transform.m_children)
				{
					AddTree(child.m_gameObject);
				}
			}
			foreach (GameObject go in PlayerLoop.s_gameObjects.ToArray())
			{
				Add(go);
				go.m_components.ForEach(Add);
			}
			foreach (Object asset in s_loaded.Values)
			{
				GameObject go = asset as GameObject ?? (asset as Component)?.m_gameObject;
				if ((object)go != null)
				{
					AddTree(go.m_transform.root.m_gameObject);
				}
				else
				{
					Add(asset);
				}
			}
			// a search by a name that nothing shown has (Blank.NameSought): the newest blank prefab instance in the scene holds
			// an object of that name, as its prefab would; a name "(Clone)" is given by Instantiate, never a prefab's part
			string name = typeof(T) == typeof(GameObject) ? Blank.NameSought() : null;
			GameObject holder = name == null || name.EndsWith("(Clone)") || found.Any(obj => obj.name == name && _Shown(obj)) ? null
				: PlayerLoop.s_gameObjects.LastOrDefault(go => go.m_blank && !go.m_destroyed && go.activeInHierarchy && !(go.m_transform.m_parent?.m_gameObject.m_blank ?? false));
			if ((object)holder != null)
			{
				found.Add((T)(Object)Blank.Child(holder, name));
			}
			// Unity gives no order; the shown ones first, as the game's code takes the first of a name for the one shown
			return found.OrderBy(obj => _Shown(obj) ? 0 : 1).ToArray();
		}

		private static bool _Shown(Object obj)
		{
			return (obj as GameObject ?? (obj as Component)?.m_gameObject)?.activeInHierarchy ?? false;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation(() => true);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<(string, Type), Object> pair in new List<KeyValuePair<(string, Type), Object>>(s_loaded))
			{
				if (ReferenceEquals(pair.Value, assetToUnload))
				{
					s_loaded.Remove(pair.Key);
				}
			}
		}

		// Load without a type: the folder names tell what kind of asset the game keeps there.
		private static Type _TypeByPath(string path)
		{
			string p = "/" + path.ToLowerInvariant() + "/";
			if (p.Contains("/shader/"))
			{
				return typeof(Shader);
			}
			if (p.Contains("/sound/"))
			{
				return typeof(AudioClip);
			}
			if (p.Contains("/xml/"))
			{
				return typeof(TextAsset);
			}
			if (p.Contains("/animator/"))
			{
				return typeof(RuntimeAnimatorController);
			}
			if (p.Contains("/texture/") || p.Contains("/tips/") || p.Contains("/icons/"))
			{
				return typeof(Texture2D);
			}
			return typeof(GameObject);
		}

		internal static Object _Load(string path, Type type)
		{
			Object asset;
			if (s_loaded.TryGetValue((path, type), out asset) && asset != null)
			{
				return asset;
			}
			asset = _Placeholder(path, type);
			s_loaded[(path, type)] = asset;
			return asset;
		}

		internal static Object _Placeholder(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object asset;
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				GameObject prefab = new GameObject(name, false);
				prefab.m_blank = true;
				prefab.AddComponent<PlaceholderPrefab>();
				s_prefabNames.Add(name);
				asset = prefab;
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = new GameObject(name, false);
				prefab.m_blank = true;
				asset = typeof(Transform) == type ? prefab.transform : prefab._AddComponent(type, true);
			}
			else if (type == typeof(Texture) || type == typeof(Texture2D))
			{
				asset = new Texture2D(1, 1);
			}
			else if (type == typeof(TextAsset))
			{
				asset = new TextAsset(new byte[0]);
			}
			else if (type == typeof(Shader))
			{
				asset = Shader.Find(name);
			}
			else if (type == typeof(Material))
			{
				asset = new Material((Shader)null);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(type, true);
			}
			asset.name = name;
			return asset;
		}
	}

	/// <summary>
	/// Marks a blank placeholder that stands in for an editor-made prefab which is not here (Blank gives its shape).
	/// Like every prefab's own scripts, it is a MonoBehaviour, so code that runs coroutines on a prefab's behaviour has one.
	/// </summary>
	public sealed class PlaceholderPrefab : MonoBehaviour
	{
	}

	public class AssetBundle : Object
	{
		private readonly string m_path;

		private AssetBundle(string path) { m_path = path; }

		// null when there is no such file; the bundle format is not read here, so its assets are blank stand-ins
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			AssetBundle bundle = new AssetBundle(path);
			bundle.name = Path.GetFileNameWithoutExtension(path);
			return bundle;
		}

		public T LoadAsset<T>(string name) where T : Object => (T)Resources._Load(m_path + "/" + name, typeof(T));

		public string[] GetAllAssetNames() => new string[0];

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_destroyed = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// Engine scenes are not written here: the program that runs the engine (the host) makes a scene's objects.
	// Loading a scene destroys every object of the scene, then has the host make the new scene's objects.
	public class SceneManager
	{
		/// <summary>Makes the objects of the scene of that build index; set by the host.</summary>
		public static System.Action<int> sceneBuilder;

		public static void LoadScene(int sceneBuildIndex)
		{
			Debug.Log("SceneManager.LoadScene: " + sceneBuildIndex);
			foreach (GameObject go in PlayerLoop.s_gameObjects.ToArray())
			{
				if (go.transform.parent == null)
				{
					Object.DestroyImmediate(go);
				}
			}
			sceneBuilder?.Invoke(sceneBuildIndex);
		}
	}
}
