// Stand-in for the Unity engine: Object (fake null, Instantiate, Destroy), GameObject (with SendMessage), Component, Behaviour and the attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextInstanceID;

		private int m_instanceID = Interlocked.Increment(ref s_nextInstanceID);
		internal string m_name = "";
		internal bool m_destroyed;
		internal bool m_destroyPending;

		public string name
		{
			get
			{
				Component component = this as Component;
				return component != null && (object)component.m_gameObject != null ? component.m_gameObject.m_name : m_name;
			}
			set
			{
				Component component = this as Component;
				if (component != null && (object)component.m_gameObject != null)
				{
					component.m_gameObject.m_name = value;
				}
				else
				{
					m_name = value;
				}
			}
		}

		public int GetInstanceID() => m_instanceID;

		public override string ToString() => name + " (" + GetType().FullName + ")";

		public override bool Equals(object other)
		{
			Object obj = other as Object;
			if ((object)obj == null && other != null)
			{
				return false;
			}
			return this == obj;
		}

		public override int GetHashCode() => m_instanceID;

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_destroyed;
			bool yNull = (object)y == null || y.m_destroyed;
			if (xNull || yNull)
			{
				return xNull && yNull && ((object)x == null || (object)y == null || ReferenceEquals(x, y));
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object exists) => (object)exists != null && !exists.m_destroyed;

		// ---- Instantiate ----

		public static Object Instantiate(Object original) => _Clone(original, null, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => _Clone(original, position, rotation);

		public static T Instantiate<T>(T original) where T : Object => (T)_Clone(original, null, null);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)_Clone(original, position, rotation);

		private static Object _Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceRoot = original as GameObject ?? (original as Component)?.m_gameObject;
			if ((object)sourceRoot == null)
			{
				// an asset (material, texture, ...): a shallow copy with a name of its own
				Object copy = (Object)original.MemberwiseClone();
				copy.m_instanceID = Interlocked.Increment(ref s_nextInstanceID);
				copy.m_name = original.m_name + "(Clone)";
				copy.m_destroyPending = false;
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = _CloneTree(sourceRoot, null, map);
			root.m_name = sourceRoot.m_name + "(Clone)";
			// the copy has no parent and stands where it is told, or where the original stands
			root.m_transform.m_localPosition = position ?? sourceRoot.m_transform.position;
			root.m_transform.m_localRotation = rotation ?? sourceRoot.m_transform.rotation;
			// the fields Unity would serialise, with references inside the tree pointing at the copies
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					Serializer.CopyFields(pair.Key, pair.Value, map);
				}
			}
			PlayerLoop._AddTree(root);
			root._Activate();
			Type menu = root.m_blank ? Blank.MenuOf(sourceRoot.m_name) : null;
			if (menu != null && !root.m_components.Any(menu.IsInstanceOfType))
			{
				root._AddComponent(menu, true);
			}
			return map[original];
		}

		private static GameObject _CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.m_name, false);
			map[source] = copy;
			map[source.m_transform] = copy.m_transform;
			copy.m_activeSelf = source.m_activeSelf;
			copy.m_tag = source.m_tag;
			copy.m_layer = source.m_layer;
			copy.m_blank = source.m_blank;
			Transform t = copy.m_transform;
			t.m_localPosition = source.m_transform.m_localPosition;
			t.m_localRotation = source.m_transform.m_localRotation;
			t.m_localScale = source.m_transform.m_localScale;
			if ((object)parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			foreach (Component component in source.m_components)
			{
				if (component is Transform)
				{
					continue;
				}
				Component c = (Component)Activator.CreateInstance(component.GetType(), true);
				c.m_gameObject = copy;
				if (c is Behaviour behaviour)
				{
					behaviour.m_enabled = ((Behaviour)component).m_enabled;
				}
				copy.m_components.Add(c);
				map[component] = c;
			}
			foreach (Transform child in source.m_transform.m_children)
			{
				_CloneTree(child.m_gameObject, t, map);
			}
			return copy;
		}

		// ---- Destroy ----

		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed || obj.m_destroyPending)
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			obj.m_destroyPending = true;
			PlayerLoop.s_destroyQueue.Add(obj);
		}

		public static void DestroyObject(Object obj) => Destroy(obj);

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			if ((object)obj == null || obj.m_destroyed)
			{
				return;
			}
			_DestroyNow(obj);
		}

		internal static void _DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if ((object)go != null)
			{
				go._Deactivate();
				go._DestroyTree();
				Transform parent = go.m_transform.m_parent;
				if ((object)parent != null)
				{
					parent.m_children.Remove(go.m_transform);
					go.m_transform.m_parent = null;
				}
			}
			else if ((object)component != null && (object)component.m_gameObject != null)
			{
				Behaviour behaviour = component as Behaviour;
				if ((object)behaviour != null && behaviour.m_awoken && behaviour.m_enabled && component.m_gameObject.activeInHierarchy)
				{
					behaviour._OnDisable();
				}
				component.m_gameObject.m_components.Remove(component);
				component._OnDestroy();
				component.m_destroyed = true;
			}
			else
			{
				obj.m_destroyed = true;
			}
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in PlayerLoop.s_gameObjects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (go is T self)
				{
					found.Add(self);
				}
				foreach (Component component in go.m_components)
				{
					if (component is T t)
					{
						found.Add(t);
					}
				}
			}
			return found.ToArray();
		}
	}

	// Copies the fields Unity serialises (public or [SerializeField], of serialisable types) from one object to another,
	// as Instantiate does; Unity objects inside the copied tree are pointed at their copies.
	internal static class Serializer
	{
#pragma warning disable SYSLIB0050	// the NotSerialized and Serializable flags are just what Unity reads
		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			_CopyFields(source, target, map, 0);
		}

		private static void _CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				if (type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
				{
					continue;
				}
				// the engine's own components keep all they hold that can be copied; runtime state starts afresh
				bool engineType = type.Assembly == typeof(Object).Assembly && type.Namespace == "UnityEngine";
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && (field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0 || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)))
					{
						continue;
					}
					object value = field.GetValue(source);
					object copy;
					if (_TryClone(value, field.FieldType, map, depth, out copy))
					{
						field.SetValue(target, copy);
					}
				}
			}
		}

		private static bool _TryClone(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (value == null)
			{
				return !typeof(Delegate).IsAssignableFrom(type);
			}
			if (value is Object obj)
			{
				Object mapped;
				result = map.TryGetValue(obj, out mapped) ? mapped : obj;
				return true;
			}
			Type valueType = value.GetType();
			if (valueType.IsPrimitive || valueType.IsEnum || value is string || value is decimal)
			{
				return true;
			}
			if (depth >= 10)
			{
				return false;
			}
			if (value is Array array && array.Rank == 1)
			{
				Type elementType = valueType.GetElementType();
				Array copy = Array.CreateInstance(elementType, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object element;
					if (!_TryClone(array.GetValue(i), elementType, map, depth + 1, out element))
					{
						return false;
					}
					copy.SetValue(element, i);
				}
				result = copy;
				return true;
			}
			if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elementType = valueType.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(valueType);
				foreach (object item in (IList)value)
				{
					object element;
					if (!_TryClone(item, elementType, map, depth + 1, out element))
					{
						return false;
					}
					list.Add(element);
				}
				result = list;
				return true;
			}
			if (valueType.IsValueType && valueType.Namespace == "UnityEngine")
			{
				return true;
			}
			if ((valueType.Attributes & TypeAttributes.Serializable) != 0 && !valueType.IsGenericType && !typeof(Delegate).IsAssignableFrom(valueType))
			{
				object copy = valueType.IsValueType ? Activator.CreateInstance(valueType) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(valueType);
				_CopyFields(value, copy, map, depth + 1);
				result = copy;
				return true;
			}
			return false;
		}
#pragma warning restore SYSLIB0050
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal string m_tag = "Untagged";
		internal int m_layer;
		internal bool m_inScene;	// false for an asset (a prefab from Resources)
		internal bool m_blank;		// made from a placeholder prefab: it takes the shape asked of it (see Blank)
		private HashSet<string> m_sought;	// the names a blank object was searched by

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool addToScene)
		{
			m_name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (addToScene)
			{
				PlayerLoop._AddTree(this);
			}
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;

		public int layer { get => m_layer; set => m_layer = value; }
		// A blank object that the game tags "Map" (a map square's panel or wall, set at the square's x/z at height 0;
		// ChrManipurator reads a touch of the map by this tag) carries its prefab's collider: the flat square it is.
		public string tag
		{
			get => m_tag;
			set
			{
				m_tag = value;
				if (m_blank && value == "Map" && GetComponents<Collider>().Length == 0)
				{
					AddComponent<BoxCollider>().size = new Vector3(1f, 0f, 1f);
				}
			}
		}

		public bool activeSelf => m_activeSelf;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; (object)t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf)
					{
						return false;
					}
				}
				return !m_destroyed && m_inScene;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
			{
				return;
			}
			List<GameObject> wereActive = _ActiveInTree();
			m_activeSelf = value;
			_ApplyActiveChange(wereActive);
		}

		// the objects of this tree that are active in the hierarchy now
		internal List<GameObject> _ActiveInTree()
		{
			List<GameObject> list = new List<GameObject>();
			if (activeInHierarchy)
			{
				_CollectActive(this, list);
			}
			return list;
		}

		private static void _CollectActive(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_transform.m_children)
			{
				if (child.m_gameObject.m_activeSelf)
				{
					_CollectActive(child.m_gameObject, list);
				}
			}
		}

		// calls OnDisable / Awake and OnEnable on the objects whose activeInHierarchy changed
		internal void _ApplyActiveChange(List<GameObject> wereActive)
		{
			List<GameObject> nowActive = _ActiveInTree();
			HashSet<GameObject> before = new HashSet<GameObject>(wereActive, ReferenceEqualityComparer.Instance);
			HashSet<GameObject> after = new HashSet<GameObject>(nowActive, ReferenceEqualityComparer.Instance);
			foreach (GameObject go in wereActive)
			{
				if (!after.Contains(go))
				{
					go._DisableComponents();
				}
			}
			foreach (GameObject go in nowActive)
			{
				if (!before.Contains(go) && !go.m_destroyed)
				{
					go._EnableComponents();
				}
			}
		}

		internal void _Activate()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (GameObject go in _ActiveInTree())
			{
				go._EnableComponents();
			}
		}

		private void _EnableComponents()
		{
			foreach (Component component in m_components.ToArray())
			{
				Behaviour behaviour = component as Behaviour;
				if ((object)behaviour == null || behaviour.m_destroyed || !activeInHierarchy)
				{
					continue;
				}
				if (!behaviour.m_awoken)
				{
					behaviour._Awake();
				}
				if (behaviour.m_enabled && !behaviour.m_destroyed && activeInHierarchy)
				{
					behaviour._OnEnable();
				}
			}
		}

		private void _DisableComponents()
		{
			foreach (Component component in m_components.ToArray())
			{
				Behaviour behaviour = component as Behaviour;
				if ((object)behaviour != null && behaviour.m_awoken && behaviour.m_enabled)
				{
					behaviour._OnDisable();
				}
				(component as MonoBehaviour)?.StopAllCoroutines();
			}
		}

		internal void _Deactivate()
		{
			foreach (GameObject go in _ActiveInTree())
			{
				go._DisableComponents();
			}
		}

		internal void _DestroyTree()
		{
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				child.m_gameObject._DestroyTree();
			}
			foreach (Component component in m_components.ToArray())
			{
				(component as MonoBehaviour)?.StopAllCoroutines();
				component._OnDestroy();
				component.m_destroyed = true;
			}
			m_destroyed = true;
			PlayerLoop.s_gameObjects.Remove(this);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		internal Component AddComponent(Type componentType) => _AddComponent(componentType, false);

		// a behaviour that a blank object has (fromPrefab) comes with its fields set as the editor sets them, before Awake
		internal Component _AddComponent(Type componentType, bool fromPrefab)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
			{
				if ((object)GetComponent(require.m_requiredComponent) == null)
				{
					AddComponent(require.m_requiredComponent);
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_gameObject = this;
			m_components.Add(component);
			if (fromPrefab)
			{
				Blank.Fill(component);
			}
			Behaviour behaviour = component as Behaviour;
			if ((object)behaviour != null && activeInHierarchy)
			{
				behaviour._Awake();
				if (behaviour.m_enabled && !behaviour.m_destroyed && activeInHierarchy)
				{
					behaviour._OnEnable();
				}
			}
			// a blank object that the game gives a behaviour has the parts that the behaviour reads off its own object, as the
			// prefab's object had them (the toggle of a sort window's key)
			if (!fromPrefab && m_blank)
			{
				foreach (Type part in Blank.ReadOffItself(componentType))
				{
					GetComponent(part);
				}
			}
			return component;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in m_components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			// an abstract behaviour asked of a blank object: the prefab carried a class of the game's deriving from it
			Type concrete = m_blank && type.IsAbstract ? Blank.Concrete(type) : type;
			return m_blank && concrete != null && Blank.CanAdd(concrete, this) ? _AddComponent(concrete, true) : null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			Component found = _FindInChildren(type, includeInactive);
			return (object)found == null && m_blank && !_Items(type) && Blank.CanAdd(type, this) && (includeInactive || activeInHierarchy) ? _AddComponent(type, true) : found;
		}

		// A blank prefab's root that carries the game's script, asked for a class that is another prefab's script: those
		// below it are the prefabs that the game's code puts there (none until it does), not parts of this one.
		private bool _Items(Type type)
		{
			return m_components.OfType<PlaceholderPrefab>().Any() && m_components.Any(component => component.GetType().Assembly == type.Assembly) && Blank.IsPrefabScript(type);
		}

		// Unity searches the object it is called on whatever its state, and below it the objects that are active
		// themselves: the menu under a container that a window turned off is found there (MainMenuScene.GetForemostScreen)
		private Component _FindInChildren(Type type, bool includeInactive)
		{
			Component found = m_components.FirstOrDefault(type.IsInstanceOfType);
			if ((object)found != null)
			{
				return found;
			}
			foreach (Transform child in m_transform.m_children)
			{
				found = includeInactive || child.m_gameObject.activeSelf ? child.m_gameObject._FindInChildren(type, includeInactive) : null;
				if ((object)found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);

		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			if (typeof(T) == typeof(Transform))
			{
				_Seek();
			}
			List<T> list = new List<T>();
			_CollectInChildren(list, includeInactive);
			if (list.Count == 0 && m_blank && _GatherBeside(typeof(T)))
			{
				_CollectInChildren(list, includeInactive);
			}
			// a blank object asked for the behaviours below it has one, as for one behaviour (GetComponentInChildren), or
			// one below it for each name that the game's code tells them apart by, or for each place that it reads the List
			// it keeps them in at (a grid's cells); none of the prefabs that the game generates below it (a grid's icons, a slot's)
			if (list.Count == 0 && m_blank && !_Items(typeof(T)) && !(Blank.IsPrefabScript(typeof(T)) && Blank.GeneratedBelow(this)) && Blank.CanAdd(typeof(T), this) && (includeInactive || activeInHierarchy))
			{
				List<string> names = Blank.NamesCompared();
				names = names.Count == 0 ? Enumerable.Range(0, Blank.KeptLength()).Select(i => typeof(T).Name + i).ToList() : names;
				list.AddRange(names.Count == 0 ? new[] { (T)(object)_AddComponent(typeof(T), true) } : names.Select(name => (T)(object)Blank.Child(this, name)._AddComponent(typeof(T), true)));
			}
			return list.ToArray();
		}

		private void _CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			list.AddRange(m_components.OfType<T>());
			foreach (Transform child in m_transform.m_children)
			{
				child.m_gameObject._CollectInChildren(list, includeInactive);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; (object)t != null; t = t.m_parent)
			{
				GameObject go = t.m_gameObject;
				if (!go.activeInHierarchy)
				{
					continue;
				}
				Component found = go.GetComponent(typeof(T));
				if ((object)found != null)
				{
					return (T)(object)found;
				}
			}
			return default(T);
		}

		// Calls the method of that name on each behaviour of the object, with the value when it takes one, as Unity does.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo method = null;
				for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
				}
				if (method == null)
				{
					continue;
				}
				received = true;
				try
				{
					method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// A blank object searched by a name has an object of that name below it (Blank.NameSought), made once.
		internal void _Seek()
		{
			string name = m_blank ? Blank.NameSought() : null;
			if (name != null && !name.Contains('/') && !m_transform._InTree(name) && (m_sought ??= new HashSet<string>()).Add(name) && !_MovedHere(name))
			{
				Blank.Child(this, name);
			}
		}

		// A class that the game only adds itself, asked for below a blank object that has none: the blank objects beside it
		// that a search by name from the parent made, not knowing where they sit, and that the game gave that class, sit
		// below it (the sort window's keys, found from its root, sorted from under its toggle group).
		private bool _GatherBeside(Type type)
		{
			Transform parent = m_transform.m_parent;
			List<Transform> beside = (object)parent == null || parent.m_gameObject.m_sought == null || !Blank.OnlyAdded(type) ? new List<Transform>()
				: parent.m_children.Where(t => parent.m_gameObject.m_sought.Contains(t.m_gameObject.m_name) && t.m_gameObject.m_components.Any(type.IsInstanceOfType)).ToList();
			beside.ForEach(t => t.SetParent(m_transform, false));
			return beside.Count > 0;
		}

		// the object of that name that a search from an object above made below that one, not knowing where it sits:
		// a search from here tells that it sits here (one object, as in the prefab)
		internal bool _MovedHere(string name)
		{
			for (Transform above = m_transform.m_parent; (object)above != null; above = above.m_parent)
			{
				Transform sought = above.m_children.Find(child => child.m_gameObject.m_name == name);
				if ((object)sought != null && above.m_gameObject.m_sought != null && above.m_gameObject.m_sought.Contains(name))
				{
					sought.SetParent(m_transform, false);
					return true;
				}
			}
			return false;
		}

		// Finds an active object by name, or by a path "a/b/c" ("/a/b" starts at a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool fromRoot = name.StartsWith("/");
			List<string> path = parts.Where(p => p.Length > 0).ToList();
			if (path.Count == 0)
			{
				return null;
			}
			foreach (GameObject go in PlayerLoop.s_gameObjects.ToArray())
			{
				if (go.m_destroyed || go.m_name != path[path.Count - 1] || !go.activeInHierarchy)
				{
					continue;
				}
				Transform t = go.m_transform;
				bool match = true;
				for (int i = path.Count - 2; i >= 0; i--)
				{
					t = t.m_parent;
					if ((object)t == null || t.m_gameObject.m_name != path[i])
					{
						match = false;
						break;
					}
				}
				if (match && (!fromRoot || (object)t.m_parent == null))
				{
					return go;
				}
			}
			// a search of the game's by a name that no object has (Blank.NameSought): the newest blank prefab instance
			// holds one, as its prefab would (Resources.FindObjectsOfTypeAll)
			return path.Count == 1 && !fromRoot && Blank.NameSought() == name ? Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(go => go.m_name == name && go.activeInHierarchy) : null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject?.m_transform;

		public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }

		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

		internal virtual void _OnDestroy()
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_awoken;

		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				_BeforeEnabledChange();
				m_enabled = value;
				if (m_awoken && (object)m_gameObject != null && m_gameObject.activeInHierarchy)
				{
					if (value)
					{
						_OnEnable();
					}
					else
					{
						_OnDisable();
					}
				}
			}
		}

		internal virtual void _Awake()
		{
			m_awoken = true;
		}

		internal virtual void _BeforeEnabledChange()
		{
		}

		internal virtual void _OnEnable()
		{
		}

		internal virtual void _OnDisable()
		{
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	// ---- attributes ----

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : System.Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : System.Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : System.Attribute
	{
		internal readonly Type m_requiredComponent;

		public RequireComponent(Type requiredComponent) { m_requiredComponent = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : System.Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class ContextMenu : System.Attribute
	{
		public ContextMenu(string itemName) { }
	}
}

namespace UnityEngine.Assertions
{
	// The namespace is named by a using line of the game; nothing in it is called.
	internal static class Assert
	{
	}
}
