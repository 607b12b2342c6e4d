// Stand-in for the Unity engine: MonoBehaviour, coroutines, yield instructions, Time, and PlayerLoop, the frame loop a host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The engine's frame loop, which Unity runs itself and a host program runs here: call <see cref="RunFrame"/> once a frame.
	/// A frame advances the clock by 1/Application.targetFrameRate (1/30 s when unset), calls Start on behaviours that have
	/// not started, Update on every enabled behaviour of an active object, resumes the coroutines whose wait is over,
	/// calls LateUpdate, resumes those waiting for the end of the frame, then destroys what Object.Destroy queued.
	/// An exception in a callback or a coroutine is logged (Debug.LogException) and the frame goes on, as in Unity.
	/// </summary>
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Object> s_destroyQueue = new List<Object>();
		internal static bool s_endOfFrame;
		private static bool s_quitSent;

		private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>True once the game has called Application.Quit: the host should stop running frames.</summary>
		public static bool quitRequested { get; internal set; }

		/// <summary>The player's finger on the screen (at that screen point), as the host sends it: the next frame sees the mouse button pressed, held and released.</summary>
		public static void Touch(Vector3 position = default)
		{
			Input.s_mousePosition = position;
			Input.s_mouseButtons[0] = true;
			Input.s_mouseButtonsDown[0] = true;
			Input.s_mouseButtonsUp[0] = true;
		}

		public static void RunFrame()
		{
			int rate = Application.targetFrameRate;
			Time._Advance(rate > 0 ? 1f / rate : 1f / 30f);

			MonoBehaviour[] behaviours = s_behaviours.ToArray();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.m_started && _Runs(behaviour))
				{
					behaviour.m_started = true;
					_Invoke(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.m_started && _Runs(behaviour))
				{
					_Invoke(behaviour, "Update");
				}
			}
			_RunCoroutines();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.m_started && _Runs(behaviour))
				{
					_Invoke(behaviour, "LateUpdate");
				}
			}
			s_endOfFrame = true;
			_RunCoroutines();
			s_endOfFrame = false;

			if (quitRequested && !s_quitSent)
			{
				s_quitSent = true;
				foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
				{
					if (_Runs(behaviour))
					{
						_Invoke(behaviour, "OnApplicationQuit");
					}
				}
				PlayerPrefs.Save();
			}

			// what Destroy queued goes now, and what it destroys in its turn
			while (s_destroyQueue.Count > 0)
			{
				Object[] queued = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object obj in queued)
				{
					try
					{
						Object._DestroyNow(obj);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_done);
			// a touch (its press, hold and release) is seen for one frame only
			Array.Clear(Input.s_mouseButtons);
			Array.Clear(Input.s_mouseButtonsDown);
			Array.Clear(Input.s_mouseButtonsUp);
		}

		private static bool _Runs(MonoBehaviour behaviour)
		{
			return !behaviour.m_destroyed && behaviour.m_enabled && (object)behaviour.m_gameObject != null && behaviour.m_gameObject.activeInHierarchy;
		}

		// puts a tree of objects into the scene
		internal static void _AddTree(GameObject go)
		{
			if (!go.m_inScene)
			{
				go.m_inScene = true;
				s_gameObjects.Add(go);
			}
			foreach (Transform child in go.m_transform.m_children)
			{
				_AddTree(child.m_gameObject);
			}
		}

		// Calls a message method (private or public, declared on the behaviour's class or a base), as Unity does by name.
		internal static object _Invoke(MonoBehaviour behaviour, string message)
		{
			MethodInfo method = _FindMethod(behaviour.GetType(), message);
			if (method == null)
			{
				return null;
			}
			try
			{
				object result = method.Invoke(behaviour, null);
				if (result is IEnumerator routine && behaviour.m_gameObject != null && behaviour.m_gameObject.activeInHierarchy)
				{
					behaviour.StartCoroutine(routine);
				}
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		private static MethodInfo _FindMethod(Type type, string message)
		{
			MethodInfo method;
			if (s_methods.TryGetValue((type, message), out method))
			{
				return method;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					break;
				}
			}
			s_methods[(type, message)] = method;
			return method;
		}

		private static void _RunCoroutines()
		{
			foreach (Coroutine coroutine in s_coroutines.ToArray())
			{
				if (coroutine.m_done)
				{
					continue;
				}
				MonoBehaviour owner = coroutine.m_owner;
				if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
				{
					coroutine.m_done = true;
					continue;
				}
				if (coroutine._Ready())
				{
					coroutine._Step();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (m_gameObject == null || !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			m_coroutines.RemoveAll(c => c.m_done);
			m_coroutines.Add(coroutine);
			PlayerLoop.s_coroutines.Add(coroutine);
			coroutine._Step();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine coroutine in m_coroutines)
			{
				if (ReferenceEquals(coroutine.m_routine, routine))
				{
					coroutine.m_done = true;
				}
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && ReferenceEquals(routine.m_owner, this))
			{
				routine.m_done = true;
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine coroutine in m_coroutines)
			{
				coroutine.m_done = true;
			}
			m_coroutines.Clear();
		}

		internal override void _Awake()
		{
			m_awoken = true;
			PlayerLoop.s_behaviours.Add(this);
			PlayerLoop._Invoke(this, "Awake");
		}

		internal override void _OnEnable() => PlayerLoop._Invoke(this, "OnEnable");

		internal override void _OnDisable() => PlayerLoop._Invoke(this, "OnDisable");

		internal override void _OnDestroy()
		{
			StopAllCoroutines();
			if (m_awoken && !m_destroyed)
			{
				PlayerLoop._Invoke(this, "OnDestroy");
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal bool m_done;
		private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		private object m_wait;
		private int m_waitFrame;
		private bool m_waitAtEndOfFrame;
		private float m_waitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
			m_stack.Push(routine);
		}

		// whether what the coroutine yielded lets it go on now
		internal bool _Ready()
		{
			object wait = m_wait;
			if (wait is WaitForEndOfFrame)
			{
				return PlayerLoop.s_endOfFrame && (Time.frameCount > m_waitFrame || !m_waitAtEndOfFrame);
			}
			if (PlayerLoop.s_endOfFrame)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.frameCount > m_waitFrame && Time.time >= m_waitUntil;
			}
			if (wait is CustomYieldInstruction custom)
			{
				try
				{
					return !custom.keepWaiting;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_done = true;
					return false;
				}
			}
			if (wait is AsyncOperation operation)
			{
				return operation.isDone;
			}
			if (wait is Coroutine other)
			{
				return other.m_done;
			}
			return Time.frameCount > m_waitFrame;
		}

		// runs the coroutine up to its next wait; a yielded IEnumerator runs inside it, as Unity runs nested coroutines
		internal void _Step()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_done = true;
					return;
				}
				if (m_done)
				{
					return;
				}
				if (!moved)
				{
					m_stack.Pop();
					if (m_stack.Count == 0)
					{
						m_done = true;
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction))
				{
					m_stack.Push(nested);
					continue;
				}
				m_wait = yielded;
				m_waitFrame = Time.frameCount;
				m_waitAtEndOfFrame = PlayerLoop.s_endOfFrame;
				if (yielded is WaitForSeconds seconds)
				{
					m_waitUntil = Time.time + seconds.m_seconds;
					return;
				}
				// what is over already lets it go on at once
				if ((yielded is CustomYieldInstruction || yielded is AsyncOperation || yielded is Coroutine) && _Ready())
				{
					continue;
				}
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current => null;

		public bool MoveNext() => keepWaiting;

		public void Reset()
		{
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_predicate;

		public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }

		public override bool keepWaiting => m_predicate();
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_predicate;

		public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }

		public override bool keepWaiting => !m_predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		private readonly Func<bool> m_isDone;

		internal AsyncOperation(Func<bool> isDone) { m_isDone = isDone; }

		public bool isDone => m_isDone();
	}

	// The stand-in clock: it moves only with PlayerLoop.RunFrame, not with the wall clock.
	public class Time
	{
		private static float s_time;
		private static float s_deltaTime;
		private static float s_realtimeSinceStartup;
		private static float s_timeScale = 1f;
		private static int s_frameCount;

		public static float time => s_time;
		public static float deltaTime => s_deltaTime;
		public static float realtimeSinceStartup => s_realtimeSinceStartup;
		public static int frameCount => s_frameCount;

		public static float timeScale
		{
			get => s_timeScale;
			set => s_timeScale = Math.Max(0f, value);
		}

		internal static void _Advance(float unscaledDelta)
		{
			s_frameCount++;
			s_realtimeSinceStartup += unscaledDelta;
			s_deltaTime = unscaledDelta * s_timeScale;
			s_time += s_deltaTime;
		}
	}
}
