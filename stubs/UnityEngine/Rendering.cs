// Stand-in for the Unity engine: rendering, animation, audio, particles, physics and GUI holders; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	// ---- rendering ----

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		private Shader()
		{
		}

		// no shader is compiled here: every name gives one blank shader of that name
		public static Shader Find(string name)
		{
			Shader shader;
			if (!s_shaders.TryGetValue(name, out shader) || shader == null)
			{
				shader = new Shader();
				shader.name = name;
				s_shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		private Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		private int m_renderQueue = -1;

		public Material(Shader shader)
		{
			this.shader = shader;
			m_name = shader != null ? shader.name : "";
		}

		internal Material _Copy()
		{
			Material copy = new Material(shader);
			copy.m_name = m_name + " (Instance)";
			copy.m_textures = new Dictionary<string, Texture>(m_textures);
			copy.m_colors = new Dictionary<string, Color>(m_colors);
			copy.m_offsets = new Dictionary<string, Vector2>(m_offsets);
			copy.m_renderQueue = m_renderQueue;
			return copy;
		}

		public Shader shader { get; set; }

		// -1 means the shader's own queue, geometry (2000) here
		public int renderQueue
		{
			get => m_renderQueue < 0 ? 2000 : m_renderQueue;
			set => m_renderQueue = value;
		}

		public Color color { get => _GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => _GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		public void SetColor(string name, Color value) => m_colors[name] = value;
		public void SetTexture(string name, Texture value) => m_textures[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => m_offsets[name] = value;

		private Color _GetColor(string name)
		{
			Color value;
			return m_colors.TryGetValue(name, out value) ? value : Color.white;
		}

		private Texture _GetTexture(string name)
		{
			Texture value;
			return m_textures.TryGetValue(name, out value) ? value : null;
		}
	}

	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		public int width { get => m_width; set => m_width = value; }
		public int height { get => m_height; set => m_height = value; }
	}

	public class Texture2D : Texture
	{
		private Color[] m_pixels;

		// a new texture is grey, as Unity's
		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
			for (int i = 0; i < m_pixels.Length; i++)
			{
				m_pixels[i] = new Color(0.804f, 0.804f, 0.804f, 0.804f);
			}
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_width && y < m_height)
			{
				m_pixels[y * m_width + x] = color;
			}
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_width || y + blockHeight > m_height)
			{
				throw new ArgumentException("Texture rectangle is out of bounds");
			}
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				Array.Copy(m_pixels, (y + j) * m_width + x, block, j * blockWidth, blockWidth);
			}
			return block;
		}

		// nothing goes to a GPU here
		public void Apply()
		{
		}

		// RGBA32, a row after a row from the bottom
		public byte[] GetRawTextureData()
		{
			byte[] data = new byte[m_pixels.Length * 4];
			for (int i = 0; i < m_pixels.Length; i++)
			{
				Color32 c = m_pixels[i];
				data[i * 4] = c.r;
				data[i * 4 + 1] = c.g;
				data[i * 4 + 2] = c.b;
				data[i * 4 + 3] = c.a;
			}
			return data;
		}

		public void LoadRawTextureData(byte[] data)
		{
			if (data.Length < m_pixels.Length * 4)
			{
				throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
			}
			for (int i = 0; i < m_pixels.Length; i++)
			{
				m_pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
			}
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];
		private int[] m_triangles = new int[0];
		internal Color32[] m_colors = new Color32[0];

		public Vector3[] vertices { get => (Vector3[])m_vertices.Clone(); set => m_vertices = (Vector3[])value.Clone(); }
		public int[] triangles { get => (int[])m_triangles.Clone(); set => m_triangles = (int[])value.Clone(); }

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_triangles = new int[0];
			m_colors = new Color32[0];
		}

		// no lighting here
		public void RecalculateNormals()
		{
		}
	}

	public class MeshFilter : Component
	{
		private Mesh m_mesh;

		public Mesh mesh
		{
			get => m_mesh ?? (m_mesh = new Mesh());
			set => m_mesh = value;
		}
	}

	public class Renderer : Component
	{
		private Material[] m_sharedMaterials = new Material[0];
		private bool m_instanced;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get => m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null;
			set
			{
				m_sharedMaterials = new Material[] { value };
				m_instanced = false;
			}
		}

		// as in Unity, the first read makes the renderer's own copies of its shared materials
		public Material[] materials
		{
			get
			{
				_Instance();
				return (Material[])m_sharedMaterials.Clone();
			}
			set
			{
				m_sharedMaterials = (Material[])value.Clone();
				m_instanced = true;
			}
		}

		private void _Instance()
		{
			if (!m_instanced)
			{
				for (int i = 0; i < m_sharedMaterials.Length; i++)
				{
					m_sharedMaterials[i] = m_sharedMaterials[i] != null ? m_sharedMaterials[i]._Copy() : null;
				}
				m_instanced = true;
			}
		}

		public Material material
		{
			get
			{
				if (m_sharedMaterials.Length == 0)
				{
					m_sharedMaterials = new Material[] { new Material((Shader)null) };
					m_instanced = true;
				}
				return materials[0];
			}
			set
			{
				if (m_sharedMaterials.Length == 0)
				{
					m_sharedMaterials = new Material[1];
				}
				// what is set is the renderer's own: reading it back gives that same material
				_Instance();
				m_sharedMaterials[0] = value;
			}
		}

		// nothing has a size here: the bounds are a point at the object
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		private Transform m_rootBone;
		public Transform[] bones { get; set; } = new Transform[0];
		// a blank model's skin has no skeleton of its own: its root bone is where it is
		public Transform rootBone { get => m_rootBone ?? (gameObject.m_blank ? transform : null); set => m_rootBone = value; }
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	// A perspective camera; nothing is drawn, but screen points map to the world as through its lens.
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);

		private const float NearClipPlane = 0.3f;

		// the point in the camera's own space that the screen point shows at that distance
		private Vector3 _ViewPoint(Vector3 screen, float distance)
		{
			Rect r = rect;
			float pixelWidth = r.width * Screen.width, pixelHeight = r.height * Screen.height;
			float nx = (screen.x - r.x * Screen.width) / pixelWidth * 2f - 1f;
			float ny = (screen.y - r.y * Screen.height) / pixelHeight * 2f - 1f;
			float halfHeight = distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(nx * halfHeight * pixelWidth / pixelHeight, ny * halfHeight, distance);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * _ViewPoint(position, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = transform.position + transform.rotation * _ViewPoint(position, NearClipPlane);
			return new Ray(near, near - transform.position);
		}

		// the screen point where the world point shows, its z the distance in front of the camera (ScreenPointToRay's inverse)
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			// the view point is the screen point scaled and moved: from the screen's corner, a pixel's step
			Vector3 corner = _ViewPoint(Vector3.zero, view.z), pixel = corner - _ViewPoint(new Vector3(-1f, -1f, 0f), view.z);
			return new Vector3((view.x - corner.x) / pixel.x, (view.y - corner.y) / pixel.y, view.z);
		}
	}

	// ---- animation ----

	public class Motion : Object
	{
	}

	public class AnimationClip : Motion
	{
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class AnimationClipPair
	{
		public AnimationClip originalClip;
		public AnimationClip overrideClip;
	}

	// No base controller can be had here, so it has no clips to override until some are set.
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		private AnimationClipPair[] m_clips = new AnimationClipPair[0];

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimationClipPair[] clips
		{
			get => m_clips;
			set => m_clips = value ?? new AnimationClipPair[0];
		}
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		CullUpdateTransforms = 1,
		CullCompletely = 2,
	}

	public struct AnimatorStateInfo
	{
		internal int m_fullPathHash;
		internal int m_shortNameHash;
		internal int m_tagHash;
		internal float m_normalizedTime;
		internal float m_length;

		public int fullPathHash => m_fullPathHash;
		public float normalizedTime => m_normalizedTime;
		public float length => m_length;

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_fullPathHash || hash == m_shortNameHash;
		}

		public bool IsTag(string tag) => Animator.StringToHash(tag) == m_tagHash;
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip => null;
	}

	// Holds the state it is told to play and its parameters. With no controller's graph here there are no transitions,
	// every state lasts one second, and a state's tag is taken to be its name. Before any state is played, the
	// (unnamed) default state runs from the animator's making, as a controller's entry state does, so a blank effect's
	// animator plays through once. On an animator whose Idle state has been played (a character's), a state played by
	// name goes back to Idle when its second has run, as a character controller's one-shot states (an item's use, a
	// skill's action) leave for idle at their exit time.
	public class Animator : Behaviour
	{
		private const float StateLength = 1f;

		private string m_state;
		private float m_stateNormalizedTime;
		private float m_stateSince = Time.time;
		private float m_speed = 1f;
		private bool m_hasIdle;
		private readonly Dictionary<string, int> m_integers = new Dictionary<string, int>();
		private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		private readonly HashSet<string> m_triggers = new HashSet<string>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }

		public float speed
		{
			get => m_speed;
			set
			{
				_Rebase();
				m_speed = value;
			}
		}

		// the state's time goes on only while the animator is enabled
		private float _NormalizedTime() => m_stateNormalizedTime + (enabled ? (Time.time - m_stateSince) * m_speed / StateLength : 0f);

		internal override void _BeforeEnabledChange() => _Rebase();

		private void _Rebase()
		{
			m_stateNormalizedTime = _NormalizedTime();
			m_stateSince = Time.time;
		}

		public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (stateName == m_state)
				{
					return;
				}
				normalizedTime = 0f;
			}
			m_state = stateName;
			m_stateNormalizedTime = normalizedTime;
			m_stateSince = Time.time;
			m_hasIdle |= stateName == "Idle";
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (m_hasIdle && m_state != null && m_state != "Idle" && _NormalizedTime() >= 1f)
			{
				Play("Idle", layerIndex, 0f);
			}
			AnimatorStateInfo info = new AnimatorStateInfo { m_normalizedTime = _NormalizedTime(), m_length = StateLength };
			if (m_state != null)
			{
				string shortName = m_state.Substring(m_state.LastIndexOf('.') + 1);
				info.m_fullPathHash = StringToHash(m_state.Contains(".") ? m_state : "Base Layer." + m_state);
				info.m_shortNameHash = StringToHash(shortName);
				info.m_tagHash = StringToHash(shortName);
			}
			return info;
		}

		// no transition is ever under way
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];

		public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];

		public void SetTrigger(string name) => m_triggers.Add(name);
		public void ResetTrigger(string name) => m_triggers.Remove(name);
		public void SetBool(string name, bool value) => m_bools[name] = value;
		public void SetInteger(string name, int value) => m_integers[name] = value;

		public int GetInteger(string name)
		{
			int value;
			return m_integers.TryGetValue(name, out value) ? value : 0;
		}

		// back to the start: no state, no parameters set
		public void Rebind()
		{
			m_state = null;
			m_hasIdle = false;
			m_integers.Clear();
			m_bools.Clear();
			m_triggers.Clear();
		}

		// CRC-32 of the name's UTF-8 bytes
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			return (int)~crc;
		}
	}

	// ---- audio ----

	public enum AudioDataLoadState
	{
		Unloaded,
		Loading,
		Loaded,
		Failed,
	}

	// No sound data here: a clip is silent and lasts no time.
	public class AudioClip : Object
	{
		internal HttpJob m_job;	// the download of a clip from WWW.GetAudioClip

		public AudioDataLoadState loadState
		{
			get
			{
				if (m_job == null)
				{
					return AudioDataLoadState.Loaded;
				}
				return !m_job.isDone ? AudioDataLoadState.Loading : m_job.m_error != null ? AudioDataLoadState.Failed : AudioDataLoadState.Loaded;
			}
		}
	}

	// Nothing is heard: a clip plays for its length, which is none here, unless it loops.
	public class AudioSource : Behaviour
	{
		private bool m_playing;
		private float m_playFrom;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }

		public float time
		{
			get => m_playing ? Math.Max(0f, Time.time - m_playFrom) : 0f;
			set => m_playFrom = Time.time - value;
		}

		public bool isPlaying => m_playing && clip != null && (loop || Time.time <= m_playFrom);

		public void Play() => PlayDelayed(0f);

		public void PlayDelayed(float delay)
		{
			m_playing = true;
			m_playFrom = Time.time + delay;
		}
	}

	// ---- particles ----

	public enum ParticleSystemScalingMode
	{
		Hierarchy,
		Local,
		Shape,
	}

	// No particles are made: a system that plays is alive for Unity's default duration of 5 s, or for good when it loops.
	// It loops only when told to: the systems here are a blank effect's, which stands for a one-shot effect.
	public class ParticleSystem : Component
	{
		private const float Duration = 5f;

		private bool m_playing;
		private bool m_paused;
		private float m_elapsed;
		private float m_since;

		public ParticleSystemScalingMode scalingMode { get; set; } = ParticleSystemScalingMode.Local;
		public bool loop { get; set; }
		public bool isPaused => m_paused;

		private float _Elapsed() => m_paused ? m_elapsed : m_elapsed + (Time.time - m_since);

		public void Play()
		{
			if (!m_playing || m_paused)
			{
				m_elapsed = m_playing ? m_elapsed : 0f;
				m_since = Time.time;
			}
			m_playing = true;
			m_paused = false;
		}

		public void Pause()
		{
			if (m_playing && !m_paused)
			{
				m_elapsed = _Elapsed();
				m_paused = true;
			}
		}

		public bool IsAlive() => m_playing && (loop || _Elapsed() < Duration);
	}

	// ---- physics ----

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
	}

	public class MeshCollider : Collider
	{
	}

	public struct RaycastHit
	{
		internal Collider m_collider;
		internal float m_distance;

		public Collider collider => m_collider;
	}

	// A ray hits the enabled box colliders of the active objects, each box its center and size in its object's
	// transform, nearest first; a box that the ray starts in is not hit (as in Unity). Other colliders (a mesh
	// collider, the plain Collider a blank object answers with) have no shape here, so nothing hits them. A blank map
	// panel's box comes with its tag (GameObject.tag).
	public class Physics
	{
		public static bool Raycast(Ray ray) => RaycastAll(ray).Length > 0;

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				// the ray in the box's own space, where its parameter still counts the world's distance
				Vector3 origin = box.transform.InverseTransformPoint(ray.m_origin);
				Vector3 direction = box.transform.InverseTransformPoint(ray.m_origin + ray.m_direction) - origin;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++)
				{
					float low = box.center[axis] - Math.Abs(box.size[axis]) * 0.5f, high = box.center[axis] + Math.Abs(box.size[axis]) * 0.5f;
					if (direction[axis] == 0f)
					{
						exit = origin[axis] < low || origin[axis] > high ? float.NegativeInfinity : exit;
						continue;
					}
					float near = (low - origin[axis]) / direction[axis], far = (high - origin[axis]) / direction[axis];
					enter = Math.Max(enter, Math.Min(near, far));
					exit = Math.Min(exit, Math.Max(near, far));
				}
				if (box.enabled && enter > 0f && enter <= exit)
				{
					hits.Add(new RaycastHit { m_collider = box, m_distance = enter });
				}
			}
			hits.Sort((a, b) => a.m_distance.CompareTo(b.m_distance));
			return hits.ToArray();
		}
	}

	// ---- immediate-mode GUI: nothing is drawn, so no button is ever pressed ----

	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) => false;
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => value;
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
		public static void EndScrollView() { }
		public static string TextField(string text, params GUILayoutOption[] options) => text;
		public static void Space(float pixels) { }
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;

		public static void DragWindow() { }
	}

	// ---- uGUI mesh building ----

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;

		public static UIVertex simpleVert = new UIVertex { position = Vector3.zero, color = new Color32(255, 255, 255, 255) };
	}
}

namespace UnityEngine.UI
{
	using System.Collections.Generic;

	// Collects vertices and triangles and fills a Mesh with them.
	public class VertexHelper
	{
		private readonly List<UIVertex> m_vertices = new List<UIVertex>();
		private readonly List<int> m_indices = new List<int>();

		public void AddVert(UIVertex v) => m_vertices.Add(v);

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			m_indices.Add(idx0);
			m_indices.Add(idx1);
			m_indices.Add(idx2);
		}

		public void Clear()
		{
			m_vertices.Clear();
			m_indices.Clear();
		}

		public void FillMesh(Mesh mesh)
		{
			if (m_vertices.Count >= 65000)
			{
				throw new System.ArgumentException("Mesh can not have more than 65000 vertices");
			}
			mesh.Clear();
			Vector3[] positions = new Vector3[m_vertices.Count];
			Color32[] colors = new Color32[m_vertices.Count];
			for (int i = 0; i < m_vertices.Count; i++)
			{
				positions[i] = m_vertices[i].position;
				colors[i] = m_vertices[i].color;
			}
			mesh.vertices = positions;
			mesh.m_colors = colors;
			mesh.triangles = m_indices.ToArray();
		}
	}
}
