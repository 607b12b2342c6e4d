// Stand-in for the Unity engine (a host program that is not rebuilt): the API surface that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
public partial class GameObject : Object
{
    public void SetActive(bool value) { }
    public Transform transform { get; set; }
    public T GetComponent<T>() => default;
    public T GetComponentInChildren<T>() => default;
    public T[] GetComponentsInChildren<T>() => default;
    public GameObject gameObject { get; set; }
    public T AddComponent<T>() => default;
    public int layer { get; set; }
    public T[] GetComponentsInChildren<T>(bool includeInactive) => default;
    public T GetComponentInChildren<T>(bool includeInactive) => default;
    public bool activeSelf { get; set; }
    public static GameObject Find(string name) => default;
    public bool activeInHierarchy { get; set; }
    public GameObject() { }
    public string tag { get; set; }
    public T[] GetComponents<T>() => default;
    public Component GetComponent(Type type) => default;
    public GameObject(string name) { }
    public Component GetComponentInChildren(Type type, bool includeInactive) => default;
}
public partial struct Vector3
{
    public Vector3(float x, float y, float z) { }
    public float y;
    public float x;
    public static Vector3 zero { get; set; }
    public float z;
    public static Vector3 operator *(Vector3 a, float d) => default;
    public static Vector3 one { get; set; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => default;
    public static Vector3 up { get; set; }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => default;
    public static Vector3 operator -(Vector3 a, Vector3 b) => default;
    public static Vector3 forward { get; set; }
    public float magnitude { get => default; set { } }
    public static Vector3 right { get; set; }
    public static Vector3 operator /(Vector3 a, float d) => default;
    public static Vector3 back { get; set; }
    public static Vector3 left { get; set; }
    public static Vector3 down { get; set; }
    public static Vector3 operator -(Vector3 a) => default;
    public static bool operator ==(Vector3 lhs, Vector3 rhs) => default;
    public Vector3 normalized { get => default; set { } }
    public Vector3(float x, float y) { }
    public static float Distance(Vector3 a, Vector3 b) => default;
    public static Vector3 operator *(float d, Vector3 a) => default;
    public static Vector3 Slerp(Vector3 a, Vector3 b, float t) => default;
    public static bool operator !=(Vector3 lhs, Vector3 rhs) => default;
    public static float Angle(Vector3 from, Vector3 to) => default;
}
public partial class Object
{
    public static bool operator !=(Object x, Object y) => default;
    public static bool operator ==(Object x, Object y) => default;
    public static void Destroy(Object obj) { }
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => default;
    public string name { get; set; }
    public static T Instantiate<T>(T original) => default;
    public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { }
    public static T[] FindObjectsOfType<T>() => default;
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) => default;
    public static Object Instantiate(Object original) => default;
    public int GetInstanceID() => default;
    public static void DestroyObject(Object obj) { }
}
public partial class Component : Object
{
    public GameObject gameObject { get; set; }
    public Transform transform { get; set; }
    public T GetComponent<T>() => default;
    public T GetComponentInChildren<T>() => default;
    public T[] GetComponentsInChildren<T>() => default;
    public T[] GetComponentsInChildren<T>(bool includeInactive) => default;
    public T GetComponentInParent<T>() => default;
    public T[] GetComponents<T>() => default;
    public string tag { get; set; }
}
public partial class SerializeField : System.Attribute
{
}
public partial class Transform : Component
{
    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; }
    public Vector3 position { get; set; }
    public Transform parent { get; set; }
    public Quaternion localRotation { get; set; }
    public void SetParent(Transform parent) { }
    public Quaternion rotation { get; set; }
    public Transform FindChild(string name) => default;
    public Vector3 localEulerAngles { get; set; }
    public Transform Find(string name) => default;
    public int childCount { get; set; }
    public Transform GetChild(int index) => default;
    public Vector3 eulerAngles { get; set; }
    public int GetSiblingIndex() => default;
    public void SetAsFirstSibling() { }
    public void Translate(Vector3 translation) { }
    public void Translate(float x, float y, float z) { }
    public Vector3 lossyScale { get; set; }
    public Transform root { get; set; }
    public Vector3 up { get; set; }
    public void LookAt(Vector3 worldPosition) { }
    public void SetAsLastSibling() { }
    public void SetParent(Transform parent, bool worldPositionStays) { }
    public void LookAt(Transform target) { }
}
public partial struct Mathf
{
    public static float Lerp(float a, float b, float t) => default;
    public static int RoundToInt(float f) => default;
    public static int Abs(int value) => default;
    public static int Max(int a, int b) => default;
    public static float LerpAngle(float a, float b, float t) => default;
    public static int FloorToInt(float f) => default;
    public static float Abs(float f) => default;
    public static float Sin(float f) => default;
    public static float Min(float a, float b) => default;
    public static int Min(int a, int b) => default;
    public const float PI = default;
    public static float SmoothStep(float from, float to, float t) => default;
    public static int CeilToInt(float f) => default;
    public static float Max(float a, float b) => default;
    public static float Cos(float f) => default;
    public const float Deg2Rad = default;
    public static float Atan2(float y, float x) => default;
    public static float Clamp(float value, float min, float max) => default;
    public static float PingPong(float t, float length) => default;
    public const float Rad2Deg = default;
    public static float Sign(float f) => default;
    public static float Pow(float f, float p) => default;
}
public partial struct Quaternion
{
    public static Quaternion identity { get; set; }
    public static Quaternion LookRotation(Vector3 forward) => default;
    public static Quaternion Euler(float x, float y, float z) => default;
    public Vector3 eulerAngles { get => default; set { } }
    public static bool operator ==(Quaternion lhs, Quaternion rhs) => default;
    public static bool operator !=(Quaternion lhs, Quaternion rhs) => default;
    public static Vector3 operator *(Quaternion rotation, Vector3 point) => default;
    public static Quaternion Euler(Vector3 euler) => default;
    public float x;
    public float y;
    public float z;
    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) => default;
    public static Quaternion AngleAxis(float angle, Vector3 axis) => default;
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => default;
}
public partial class WWWForm
{
    public void AddField(string fieldName, string value) { }
    public WWWForm() { }
    public void AddField(string fieldName, int i) { }
}
public partial class Time
{
    public static float deltaTime { get; set; }
    public static float timeScale { get; set; }
    public static float realtimeSinceStartup { get; set; }
    public static float time { get; set; }
}
public partial struct Color
{
    public static Color white { get; set; }
    public static Color green { get; set; }
    public static Color red { get; set; }
    public Color(float r, float g, float b) { }
    public Color(float r, float g, float b, float a) { }
    public static Color clear { get; set; }
    public static Color gray { get; set; }
    public float b;
    public float g;
    public float r;
    public float a;
    public static Color black { get; set; }
}
public partial class WaitForSeconds : YieldInstruction
{
    public WaitForSeconds(float seconds) { }
}
public partial class Resources
{
    public static Object Load(string path) => default;
    public static T Load<T>(string path) => default;
    public static AsyncOperation UnloadUnusedAssets() => default;
    public static void UnloadAsset(Object assetToUnload) { }
}
public partial class Renderer : Component
{
    public Material material { get; set; }
    public bool enabled { get; set; }
    public Material[] materials { get; set; }
    public Material sharedMaterial { get; set; }
    public Bounds bounds { get; set; }
}
public partial class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => default;
    public void StopCoroutine(IEnumerator routine) { }
}
public partial struct Vector2
{
    public float y;
    public float x;
    public Vector2(float x, float y) { }
    public float magnitude { get => default; set { } }
    public Vector2 normalized { get => default; set { } }
    public static Vector2 operator -(Vector2 a, Vector2 b) => default;
    public static Vector2 zero { get; set; }
    public static Vector2 operator *(Vector2 a, float d) => default;
    public static Vector2 operator +(Vector2 a, Vector2 b) => default;
    public static Vector2 operator /(Vector2 a, float d) => default;
}
public partial class Texture : Object
{
    public int height { get; set; }
    public int width { get; set; }
}
public partial class GUILayout
{
    public static void Label(string text, params GUILayoutOption[] options) { }
    public static bool Button(string text, params GUILayoutOption[] options) => default;
    public static GUILayoutOption Width(float width) => default;
    public static void BeginHorizontal(params GUILayoutOption[] options) { }
    public static void EndHorizontal() { }
    public static GUILayoutOption Height(float height) => default;
    public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => default;
    public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => default;
    public static string TextField(string text, params GUILayoutOption[] options) => default;
    public static void EndScrollView() { }
    public static void Space(float pixels) { }
}
public partial class Material : Object
{
    public void SetTexture(string name, Texture value) { }
    public Shader shader { get; set; }
    public Color color { get; set; }
    public Texture mainTexture { get; set; }
    public void SetColor(string name, Color value) { }
    public Material(Shader shader) { }
    public void SetTextureOffset(string name, Vector2 value) { }
    public int renderQueue { get; set; }
}
public partial class Camera : Behaviour
{
    public float orthographicSize { get; set; }
    public float fieldOfView { get; set; }
    public Ray ScreenPointToRay(Vector3 position) => default;
    public int cullingMask { get; set; }
    public float depth { get; set; }
    public Rect rect { get; set; }
    public CameraClearFlags clearFlags { get; set; }
    public Color backgroundColor { get; set; }
    public Vector3 ScreenToWorldPoint(Vector3 position) => default;
}
public partial class SkinnedMeshRenderer : Renderer
{
    public Transform[] bones { get; set; }
    public Transform rootBone { get; set; }
}
public partial class Animator : Behaviour
{
    public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
    public void Play(string stateName, int layer, float normalizedTime) { }
    public float speed { get; set; }
    public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
    public void SetTrigger(string name) { }
    public AnimatorCullingMode cullingMode { get; set; }
    public int GetInteger(string name) => default;
    public static int StringToHash(string name) => default;
    public void Play(string stateName) { }
    public void ResetTrigger(string name) { }
    public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => default;
    public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) => default;
    public void Rebind() { }
    public void SetBool(string name, bool value) { }
    public void SetInteger(string name, int value) { }
}
public partial struct LayerMask
{
    public static int NameToLayer(string layerName) => default;
    public static string LayerToName(int layer) => default;
}
public partial class Application
{
    public static string persistentDataPath { get; set; }
    public static void OpenURL(string url) { }
    public static int targetFrameRate { get; set; }
    public static bool isPlaying { get; set; }
    public static string streamingAssetsPath { get; set; }
}
public partial class BoxCollider : Collider
{
    public Vector3 size { get; set; }
    public Vector3 center { get; set; }
}
public partial class Behaviour : Component
{
    public bool enabled { get; set; }
}
public partial class Input
{
    public static Vector3 mousePosition { get; set; }
    public static bool GetMouseButtonDown(int button) => default;
    public static bool GetMouseButton(int button) => default;
    public static int touchCount { get; set; }
    public static Touch GetTouch(int index) => default;
    public static bool multiTouchEnabled { get; set; }
    public static bool GetMouseButtonUp(int button) => default;
    public static float GetAxis(string axisName) => default;
}
public partial class Shader : Object
{
    public static Shader Find(string name) => default;
}
public partial struct AnimatorStateInfo
{
    public bool IsName(string name) => default;
    public bool IsTag(string tag) => default;
    public float normalizedTime { get => default; set { } }
    public float length { get => default; set { } }
    public int fullPathHash { get => default; set { } }
}
public partial class Texture2D : Texture
{
    public Texture2D(int width, int height) { }
    public void Apply() { }
    public void SetPixel(int x, int y, Color color) { }
    public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) => default;
    public byte[] GetRawTextureData() => default;
    public void LoadRawTextureData(byte[] data) { }
}
public partial class Collider : Component
{
    public bool enabled { get; set; }
}
public partial class WWW : CustomYieldInstruction
{
    public string error { get; set; }
    public string text { get; set; }
    public WWW(string url) { }
    public WWW(string url, WWWForm form) { }
    public AudioClip GetAudioClip(bool threeD, bool stream) => default;
    public Dictionary<string, string> responseHeaders { get; set; }
}
public partial class MeshFilter : Component
{
    public Mesh mesh { get; set; }
}
public partial struct Rect
{
    public Rect(float x, float y, float width, float height) { }
    public float height { get => default; set { } }
    public float width { get => default; set { } }
    public float x { get => default; set { } }
    public float y { get => default; set { } }
    public Vector2 size { get => default; set { } }
}
public partial class Mesh : Object
{
    public Mesh() { }
    public void Clear() { }
    public Vector3[] vertices { get; set; }
    public int[] triangles { get; set; }
    public void RecalculateNormals() { }
}
public partial class WaitWhile : CustomYieldInstruction
{
    public WaitWhile(Func<bool> predicate) { }
}
public partial class AudioSource : Behaviour
{
    public float volume { get; set; }
    public bool mute { get; set; }
    public bool isPlaying { get; set; }
    public AudioClip clip { get; set; }
    public bool loop { get; set; }
    public float time { get; set; }
    public void Play() { }
    public void PlayDelayed(float delay) { }
}
public partial class AnimatorOverrideController : RuntimeAnimatorController
{
    public AnimationClipPair[] clips { get; set; }
    public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    public AnimatorOverrideController() { }
}
public partial class Debug
{
    public static void Log(object message) { }
    public static void LogError(object message) { }
}
public partial class Screen
{
    public static int width { get; set; }
    public static int height { get; set; }
    public static int sleepTimeout { get; set; }
    public static void SetResolution(int width, int height, bool fullscreen) { }
}
public partial class MeshRenderer : Renderer
{
}
public partial struct RaycastHit
{
    public Collider collider { get => default; set { } }
}
public partial class ParticleSystem : Component
{
    public ParticleSystemScalingMode scalingMode { get; set; }
    public bool IsAlive() => default;
    public bool isPaused { get; set; }
    public bool loop { get; set; }
    public void Pause() { }
    public void Play() { }
}
public partial class AudioClip : Object
{
    public AudioDataLoadState loadState { get; set; }
}
public partial struct UIVertex
{
    public Vector3 position;
    public Color32 color;
    public static UIVertex simpleVert;
}
public partial struct Bounds
{
    public Bounds(Vector3 center, Vector3 size) { }
    public Vector3 size { get => default; set { } }
    public void Encapsulate(Bounds bounds) { }
}
public partial class Random
{
    public static int Range(int min, int max) => default;
    public static void InitState(int seed) { }
    public static float Range(float min, float max) => default;
}
public partial class AnimationClip : Motion
{
}
public partial class WaitUntil : CustomYieldInstruction
{
    public WaitUntil(Func<bool> predicate) { }
}
public partial class Physics
{
    public static RaycastHit[] RaycastAll(Ray ray) => default;
    public static bool Raycast(Ray ray) => default;
}
public partial class RuntimeAnimatorController : Object
{
}
public partial class AnimationCurve
{
    public float Evaluate(float time) => default;
}
public enum TouchPhase { Began, }
public partial class AssetBundle : Object
{
    public static AssetBundle LoadFromFile(string path) => default;
    public T LoadAsset<T>(string name) => default;
    public string[] GetAllAssetNames() => default;
    public void Unload(bool unloadAllLoadedObjects) { }
}
public partial class MeshCollider : Collider
{
}
public partial class AnimationClipPair
{
    public AnimationClip originalClip;
    public AnimationClip overrideClip;
}
public partial class HideInInspector : System.Attribute
{
}
public partial class GUILayoutOption
{
}
public enum AnimatorCullingMode { AlwaysAnimate, }
public partial struct AnimatorClipInfo
{
    public AnimationClip clip { get => default; set { } }
}
public enum AudioDataLoadState { Failed, Loading, }
public partial class GUI
{
    public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text) => default;
    public static void DragWindow() { }
}
public partial struct Ray
{
}
public enum CameraClearFlags { Depth, }
public partial class TextAsset : Object
{
    public byte[] bytes { get; set; }
}
public partial struct Touch
{
    public TouchPhase phase { get => default; set { } }
}
public partial class ContextMenu : System.Attribute
{
}
public enum ParticleSystemScalingMode { Local, }
public partial class WaitForEndOfFrame : YieldInstruction
{
    public WaitForEndOfFrame() { }
}
public partial class SleepTimeout
{
    public const int NeverSleep = default;
}
public partial class RequireComponent : System.Attribute
{
}
public partial class AddComponentMenu : System.Attribute
{
}
}
namespace UnityEngine
{
public class YieldInstruction { }
public class CustomYieldInstruction : IEnumerator
{
    public virtual bool keepWaiting => false;
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public void Reset() { }
}
public class AsyncOperation : YieldInstruction { public bool isDone { get; set; } }
public class Coroutine : YieldInstruction { }
public struct Color32 { public byte r, g, b, a; public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; } }
public class Motion : Object { }
public partial class GUI { public delegate void WindowFunction(int id); }
}
