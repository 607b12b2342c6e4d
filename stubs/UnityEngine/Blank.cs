// Stand-in for the Unity engine: the shape of a blank placeholder prefab, one that the editor made and that is not here.
// An object instantiated from a placeholder prefab, and every object under it, is blank. It has what the game's code
// asks of it, as the loaded prefab would: the behaviours asked for (GameObject.GetComponent), the children looked up
// by name (Transform.Find, and the searches of the game's own that go through GetComponentsInChildren<Transform> or
// childCount), and in each behaviour that comes onto it the references the editor sets. What is asked is read from
// the game's code itself: the name a search was given, the length an array field is read to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	internal static class Blank
	{
		// A behaviour made for a field has its own fields filled in turn, down to this depth, and not when its class
		// is being filled above it already (a class holding its own class).
		private const int MAX_DEPTH = 4;
		private static readonly List<Type> s_filling = new List<Type>();

		internal static bool CanAdd(Type type) => typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform);

		// asked of a blank object: a behaviour that is the script of a prefab named after it (MenuItemWrapper) is not on
		// the instance of another prefab (a grid's other children asked whether they are one)
		internal static bool CanAdd(Type type, GameObject asked) => CanAdd(type) && !OnlyAdded(type)
			&& !(Resources.s_prefabNames.Contains(type.Name) && asked.m_name.EndsWith("(Clone)") && asked.m_name != type.Name + "(Clone)");

		/// <summary>
		/// The game's menu behaviour that a scene prefab carries, named after it: for "CharacterScene" the class
		/// "…MenuComponent" whose stem ("Chara") begins the prefab's name, the longest such stem; for a window prefab
		/// ("StampWindow"), the behaviour of its own name; null when none.
		/// </summary>
		internal static Type MenuOf(string prefabName)
		{
			const string SUFFIX = "MenuComponent";
			if (!prefabName.EndsWith("Scene") && !prefabName.EndsWith("Window"))
			{
				return null;
			}
			return AppDomain.CurrentDomain.GetAssemblies().Where(assembly => assembly != typeof(Object).Assembly)
				.SelectMany(assembly => { try { return assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
				.Where(type => typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract && (prefabName.EndsWith("Window") ? type.Name == prefabName
					: type.Name.Length > SUFFIX.Length && type.Name.EndsWith(SUFFIX) && prefabName.StartsWith(type.Name.Substring(0, type.Name.Length - SUFFIX.Length))))
				.OrderByDescending(type => type.Name.Length).FirstOrDefault();
		}

		internal static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, false);
			child.m_blank = true;
			child.m_transform.SetParent(parent.m_transform, false);
			return child;
		}

		/// <summary>
		/// Sets, as the editor would, each null field of the behaviour that the editor shows (public or [SerializeField])
		/// or that the game binds by its name ([Inject]), and that holds an engine object: a blank child named after the field, carrying the field's type. An array or
		/// a List gets the length that the code reading it needs. The stand-ins' own classes keep their fields.
		/// </summary>
		internal static void Fill(Component component)
		{
			Type componentType = component.GetType();
			if (s_filling.Count >= MAX_DEPTH || s_filling.Contains(componentType))
			{
				return;
			}
			s_filling.Add(componentType);
			try
			{
				for (Type type = componentType; type.Assembly != typeof(Object).Assembly; type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsDefined(typeof(HideInInspector)) || (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) && !_Injected(field)) || field.GetValue(component) != null || _Assigned(field))
						{
							continue;
						}
						object value = _Part(component, field) ?? _Value(component.m_gameObject, field);
						if (value != null)
						{
							field.SetValue(component, value);
						}
					}
				}
				// NGUI: a scroll view holds the grid that it scrolls, one of each made for the behaviour
				List<Component> made = componentType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Select(field => field.GetValue(component) as Component).Where(part => part != null && part.m_gameObject.m_blank && part.transform.parent == component.transform).ToList();
				if (made.Count(part => part is UIScrollView) == 1 && made.Count(part => part is UIGrid) == 1)
				{
					made.OfType<UIGrid>().First().transform.SetParent(made.OfType<UIScrollView>().First().transform, false);
				}
				// a toggle group holds the toggles of the behaviour that the group's list holds, as the editor puts them in it
				foreach ((FieldInfo group, FieldInfo list) in _Groups(componentType).Where(pair => (pair.group.GetValue(component) as Component)?.m_gameObject.m_blank == true))
				{
					Type toggle = list.FieldType.GetGenericArguments()[0];
					componentType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(field => field.FieldType == toggle && field.GetValue(component) != null).ToList()
						.ForEach(field => group.FieldType.GetMethod("Add", new[] { toggle })?.Invoke(group.GetValue(component), new[] { field.GetValue(component) }));
				}
			}
			finally
			{
				s_filling.Remove(componentType);
			}
		}

		// a field that the game binds at its start to the prefab's object of the field's name (the game's [Inject])
		private static bool _Injected(FieldInfo field) => field.GetCustomAttributes(false).Any(attribute => attribute.GetType().Name == "Inject");

		// a public field that the class's own code sets to a value (the caller that a window's Show gives it) is the
		// game's, not one the editor sets
		private static bool _Assigned(FieldInfo field)
		{
			if (!s_assigned.TryGetValue(field, out bool assigned))
			{
				s_assigned[field] = assigned = field.IsPublic && !field.IsDefined(typeof(SerializeField)) && _Methods(field.DeclaringType).Any(method =>
				{
					List<Instruction> code = _Code(method);
					return Enumerable.Range(1, Math.Max(0, code.Count - 1)).Any(i => code[i].opCode == OpCodes.Stfld && code[i - 1].opCode != OpCodes.Ldnull && _Is(method, code[i], field));
				});
			}
			return assigned;
		}

		private static readonly Dictionary<FieldInfo, bool> s_assigned = new Dictionary<FieldInfo, bool>();

		private static readonly Dictionary<Type, List<(FieldInfo, FieldInfo)>> s_groups = new Dictionary<Type, List<(FieldInfo, FieldInfo)>>();

		// the toggle groups of the class whose list of toggles its code reads (to colour them as its tabs), with that list:
		// the class's own toggles are the ones the group holds (the shop's market tabs, the mission's tabs)
		private static List<(FieldInfo group, FieldInfo list)> _Groups(Type type)
		{
			if (!s_groups.TryGetValue(type, out List<(FieldInfo, FieldInfo)> groups))
			{
				s_groups[type] = groups = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.SelectMany(group => group.FieldType.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(list => list.FieldType.IsGenericType
						&& list.FieldType.GetGenericTypeDefinition() == typeof(List<>) && CanAdd(list.FieldType.GetGenericArguments()[0]) && _Methods(type).Any(method => _Code(method)
							.Where((read, i) => i > 0 && read.opCode == OpCodes.Ldfld && _Code(method)[i - 1].opCode == OpCodes.Ldfld && _Is(method, _Code(method)[i - 1], group) && _Is(method, read, list)).Any()))
						.Select(list => (group, list))).ToList();
			}
			return groups;
		}

		// a toggle that a group of the class holds, named after an object of the class with its kind (m_btnGold's
		// m_btnGoldToggle), is that object's: the tab that it switches, which the code asks for its toggles
		private static Component _Part(Component component, FieldInfo field)
		{
			FieldInfo tab = field.DeclaringType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(other => other != field && field.Name.StartsWith(other.Name) && field.FieldType.Name.EndsWith(field.Name.Substring(other.Name.Length)));
			GameObject tabObject = tab?.GetValue(component) as GameObject ?? (tab?.GetValue(component) as Component)?.m_gameObject;
			return (object)tabObject != null && tabObject.m_blank && _Groups(field.DeclaringType).Any(pair => pair.list.FieldType.GetGenericArguments()[0] == field.FieldType)
				? tabObject.GetComponent(field.FieldType) : null;
		}

		private static object _Value(GameObject parent, FieldInfo field)
		{
			Type type = field.FieldType;
			bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
			Type element = type.IsArray ? type.GetElementType() : isList ? type.GetGenericArguments()[0] : type;
			if (type == typeof(AnimationCurve))
			{
				// the serializer leaves no curve null either: one with no keys
				return new AnimationCurve();
			}
			if (element != typeof(GameObject) && element != typeof(Transform) && !CanAdd(element))
			{
				// Unity's serializer leaves no array or List null: one that the editor did not fill is empty
				return type.IsArray ? Array.CreateInstance(element, 0) : isList ? Activator.CreateInstance(type) : null;
			}
			if (type == typeof(GameObject) && field.Name.StartsWith("m_") && field.Name.EndsWith("Prefab") && field.DeclaringType.Name.StartsWith(field.Name.Substring(2, field.Name.Length - 8), StringComparison.OrdinalIgnoreCase))
			{
				// the prefab that its own class is the script of (m_noticeItemPrefab in NoticeItemCompornent): the instance itself
				return parent;
			}
			if (element == type)
			{
				// the parent that the code reads of it (field.transform.parent) is a part of the prefab of its own, not the root
				return _Make(_ParentRead(field) ? Child(parent, field.Name + "Parent") : parent, field.Name, type);
			}
			int length = ArrayLength(field);
			IList items = type.IsArray ? Array.CreateInstance(element, length) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < length; i++)
			{
				object item = _Make(_ParentRead(field) ? Child(parent, field.Name + i + "Parent") : parent, field.Name + i, element);
				if (type.IsArray)
				{
					items[i] = item;
				}
				else
				{
					items.Add(item);
				}
			}
			return items;
		}

		// whether the code of the field's class reads the field's parent (field.transform.parent, field.parent), or an
		// element's (field[i].gameObject.transform.parent): each element then sits in a part of its own (a row)
		private static bool _ParentRead(FieldInfo field)
		{
			foreach (MethodBase method in _Methods(field.DeclaringType))
			{
				List<Instruction> code = _Code(method);
				for (int i = 0; i + 1 < code.Count; i++)
				{
					if (code[i].opCode == OpCodes.Ldfld && _Is(method, code[i], field))
					{
						// an element: its index (a local, a constant, or a field of an iterator or a closure), then ldelem
						int next = Enumerable.Range(i + 2, 3).FirstOrDefault(j => j < code.Count && code[j].opCode.Name.StartsWith("ldelem"), i) + 1;
						next += next < code.Count && _Called(method, code[next])?.Name == "get_gameObject" ? 1 : 0;
						next += next < code.Count && _Called(method, code[next])?.Name == "get_transform" ? 1 : 0;
						if (next < code.Count && _Called(method, code[next])?.Name == "get_parent")
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		private static object _Make(GameObject parent, string name, Type type)
		{
			GameObject child = Child(parent, name);
			return type == typeof(GameObject) ? child : type == typeof(Transform) ? child.m_transform : child._AddComponent(type, true);
		}

		// ---- what the game's code asks ----

		/// <summary>
		/// The length that the code of the field's class reads an array field to: one past the highest constant index it
		/// reads, or the constant bound (a number, an enum's count) of a loop whose counter indexes it, or one past the
		/// highest constant passed to the method parameter that indexes it. 0 when the code does not say.
		/// </summary>
		internal static int ArrayLength(FieldInfo field) => ArrayLength(field, true);

		// An array read at the same counter as another array field of the class (arrays kept side by side: a gauge and
		// its sprite per hero) has at least that one's length.
		private static int ArrayLength(FieldInfo field, bool bySide)
		{
			int length = 0;
			List<Instruction> counters = new List<Instruction>();
			foreach (MethodBase method in _Methods(field.DeclaringType))
			{
				List<Instruction> code = _Code(method);
				for (int i = 0; i + 2 < code.Count; i++)
				{
					if (code[i].opCode != OpCodes.Ldfld || !_Is(method, code[i], field))
					{
						continue;
					}
					// the index: a constant, a local, or a local kept in a field (an iterator's, a closure's in it)
					int next = _AfterLoads(code, i + 1);
					if (next >= code.Count || !code[next].opCode.Name.StartsWith("ldelem"))
					{
						continue;
					}
					int? constant = _Constant(code[i + 1]);
					int? parameter = _Argument(code[i + 1]);
					length = Math.Max(length, constant.HasValue ? constant.Value + 1
						: Math.Max(parameter.HasValue ? _PassedBound(field.DeclaringType, method, parameter.Value) : 0, _LoopBound(method, code, code[next - 1])));
					counters.Add(code[next - 1]);
				}
			}
			if (bySide && counters.Count > 0)
			{
				foreach (FieldInfo side in field.DeclaringType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => f != field && f.FieldType.IsArray))
				{
					foreach (MethodBase method in _Methods(field.DeclaringType))
					{
						List<Instruction> code = _Code(method);
						for (int i = 0; i + 2 < code.Count; i++)
						{
							int next = code[i].opCode == OpCodes.Ldfld && _Is(method, code[i], side) ? _AfterLoads(code, i + 1) : -1;
							if (next > 0 && next < code.Count && code[next].opCode.Name.StartsWith("ldelem") && counters.Any(c => c.opCode == code[next - 1].opCode && c.operand == code[next - 1].operand && c.opCode != OpCodes.Ldc_I4))
							{
								length = Math.Max(length, ArrayLength(side, false));
							}
						}
					}
				}
				length = Math.Max(length, _DataLength(field.DeclaringType, counters));
			}
			return length;
		}

		// an array of the game's data read at one of the counters (element.skillInfoArray[i], a field or a property of
		// another class): the constant length that the game makes it with where it sets it (a skill frame's icon per skill)
		private static int _DataLength(Type type, List<Instruction> counters)
		{
			int length = 0;
			foreach (MethodBase method in _Methods(type))
			{
				List<Instruction> code = _Code(method);
				for (int i = 0; i + 2 < code.Count; i++)
				{
					MemberInfo data = _ArrayRead(method, code[i]);
					if (data != null && data.DeclaringType != type && code[i + 2].opCode.Name.StartsWith("ldelem")
						&& counters.Any(c => c.opCode == code[i + 1].opCode && c.operand == code[i + 1].operand && c.opCode != OpCodes.Ldc_I4))
					{
						length = Math.Max(length, _MadeLength(data));
					}
				}
			}
			return length;
		}

		// the array field read (ldfld) or the array property whose getter is called at the instruction; null when neither
		private static MemberInfo _ArrayRead(MethodBase method, Instruction instruction)
		{
			MethodInfo called = _Called(method, instruction);
			if (called != null)
			{
				return called.Name.StartsWith("get_") && called.ReturnType.IsArray ? called.DeclaringType.GetProperty(called.Name.Substring(4)) : null;
			}
			try
			{
				FieldInfo field = instruction.opCode == OpCodes.Ldfld ? method.Module.ResolveField(instruction.operand, method.DeclaringType?.GetGenericArguments(), null) : null;
				return field != null && field.FieldType.IsArray ? field : null;
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		private static readonly Dictionary<MemberInfo, int> s_madeLengths = new Dictionary<MemberInfo, int>();

		// the highest constant length N of "new T[N]" that the game's code stores in the array field or property
		private static int _MadeLength(MemberInfo data)
		{
			if (!s_madeLengths.TryGetValue(data, out int length))
			{
				foreach (MethodBase method in data.DeclaringType.Assembly.GetTypes().SelectMany(_Methods).Where(method => method.GetMethodBody() != null))
				{
					List<Instruction> code = _Code(method);
					for (int i = 2; i < code.Count; i++)
					{
						MethodInfo called = _Called(method, code[i]);
						bool stored = called != null ? called.Name == "set_" + data.Name && called.DeclaringType == data.DeclaringType : code[i].opCode == OpCodes.Stfld && _Is(method, code[i], data);
						length = Math.Max(length, stored && code[i - 1].opCode == OpCodes.Newarr ? _Constant(code[i - 2]) ?? 0 : 0);
					}
				}
				s_madeLengths[data] = length;
			}
			return length;
		}

		// an index that is the method's parameter: one past the highest constant that the class's calls of it pass there
		private static int _PassedBound(Type type, MethodBase callee, int argument)
		{
			int bound = 0;
			int depth = callee.GetParameters().Length + (callee.IsStatic ? 0 : 1) - 1 - argument;
			foreach (MethodBase method in _Methods(type))
			{
				List<Instruction> code = _Code(method);
				for (int i = 0; i < code.Count; i++)
				{
					int pushed = code[i].opCode.FlowControl == FlowControl.Call && _Is(method, code[i], callee) ? _Pusher(method, code, i, depth) : -1;
					int? n = pushed < 0 ? null : _Constant(code[pushed]);
					bound = Math.Max(bound, n.HasValue ? n.Value + 1 : 0);
				}
			}
			return bound;
		}

		// the bound N of "counter < N" (or N + 1 of "counter <= N") in the method; without one, a counter kept beside a
		// foreach over a List (read before that foreach's MoveNext, in its body) has that List's length
		private static int _LoopBound(MethodBase method, List<Instruction> code, Instruction counter)
		{
			int bound = 0;
			for (int j = 0; j + 2 < code.Count; j++)
			{
				if (code[j].opCode != counter.opCode || code[j].operand != counter.operand)
				{
					continue;
				}
				int compareAt = j + 2;
				int? n = _Bound(code, j + 1) ?? _ArrayMade(code, j + 1, ref compareAt) ?? _ListCount(method, code, j + 1, ref compareAt);
				if (!n.HasValue || compareAt >= code.Count)
				{
					continue;
				}
				string compare = code[compareAt].opCode.Name;
				if (compare == "clt" || compare.StartsWith("blt") || compare.StartsWith("bge"))
				{
					bound = Math.Max(bound, n.Value);
				}
				else if (compare == "cgt" || compare.StartsWith("ble") || compare.StartsWith("bgt"))
				{
					bound = Math.Max(bound, n.Value + 1);
				}
			}
			int enumerated = code.FindLastIndex(Math.Max(0, code.IndexOf(counter)), instruction => _Called(method, instruction)?.Name == "GetEnumerator");
			bool inBody = enumerated > 0 && code.FindIndex(enumerated, instruction => _Called(method, instruction)?.Name == "MoveNext") > code.IndexOf(counter);
			return bound == 0 && inBody ? _ListLength(method, code, enumerated - 1) : bound;
		}

		// "list.Count" read at code[at]: the length that the code tells of that List, with the place of the comparison after it
		private static int? _ListCount(MethodBase method, List<Instruction> code, int at, ref int compareAt)
		{
			int list = _AfterLoads(code, at) - 1;
			if (list + 2 >= code.Count || _Called(method, code[list + 1])?.Name != "get_Count")
			{
				return null;
			}
			compareAt = list + 2;
			return _ListLength(method, code, list);
		}

		// the length that the code tells of the List loaded at code[load] (a local of the method, or a field read or set in
		// any method of the class): the most Adds made to it one after another, or one past the highest index read
		private static int _ListLength(MethodBase method, List<Instruction> code, int load)
		{
			bool isField = code[load].opCode == OpCodes.Ldfld || code[load].opCode == OpCodes.Stfld;
			if (!isField && !_Local(code[load], "ldloc").HasValue)
			{
				return 0;
			}
			FieldInfo field = isField ? method.Module.ResolveField(code[load].operand, method.DeclaringType?.GetGenericArguments(), null) : null;
			Type outer = method.DeclaringType;
			while (outer.DeclaringType != null)
			{
				outer = outer.DeclaringType;
			}
			int length = 0;
			foreach (MethodBase other in isField ? _Methods(outer) : new[] { method })
			{
				List<Instruction> body = _Code(other);
				Func<int, bool> isList = at => at >= 0 && (isField ? body[at].opCode == OpCodes.Ldfld && _Is(other, body[at], field) : _Local(body[at], "ldloc") == _Local(code[load], "ldloc"));
				for (int i = 0, run = 0; i + 2 < body.Count; i++)
				{
					length = Math.Max(length, isList(i) ? _IndexBound(other, body, i + 1) : 0);
					run = _Called(other, body[i])?.Name == "Add" && isList(_Pusher(other, body, i, 1)) ? run + 1 : body[i].opCode.FlowControl == FlowControl.Cond_Branch || body[i].opCode.FlowControl == FlowControl.Branch ? 0 : run;
					length = Math.Max(length, run);
				}
			}
			return length;
		}

		// one past the highest index that the code reads a List at, computed from code[at] on up to its get_Item: a constant,
		// or constants and the method's arguments added, subtracted and multiplied, each argument in the range of the
		// constants that the method compares it with (a grid's cell at ((10 - y) * 11) + x, x and y from 0 to 10); 0 when
		// the code computes it otherwise
		private static int _IndexBound(MethodBase method, List<Instruction> code, int at)
		{
			Stack<(int low, int high)> values = new Stack<(int low, int high)>();
			for (; at < code.Count && _Called(method, code[at])?.Name != "get_Item"; at++)
			{
				int? constant = _Constant(code[at]);
				List<int> compared = _Argument(code[at]) is int argument ? _Compared(code, argument) : new List<int>();
				string op = code[at].opCode.Name;
				if (constant.HasValue || compared.Count > 0)
				{
					values.Push(constant.HasValue ? (constant.Value, constant.Value) : (compared.Min(), compared.Max()));
					continue;
				}
				if (values.Count < 2 || (op != "add" && op != "sub" && op != "mul"))
				{
					return 0;
				}
				(int low, int high) b = values.Pop(), a = values.Pop();
				int[] products = { a.low * b.low, a.low * b.high, a.high * b.low, a.high * b.high };
				values.Push(op == "add" ? (a.low + b.low, a.high + b.high) : op == "sub" ? (a.low - b.high, a.high - b.low) : (products.Min(), products.Max()));
			}
			return at < code.Count && values.Count == 1 ? values.Peek().high + 1 : 0;
		}

		// the constants that the method compares its argument with (ldc n, ldarg k or ldarg k, ldc n, then a comparison)
		private static List<int> _Compared(List<Instruction> code, int argument)
		{
			Func<int, bool> compares = j => j < code.Count && (code[j].opCode.FlowControl == FlowControl.Cond_Branch || new[] { "cgt", "clt", "ceq", "cgt.un", "clt.un" }.Contains(code[j].opCode.Name));
			return Enumerable.Range(1, Math.Max(0, code.Count - 2)).Where(j => _Argument(code[j]) == argument)
				.Select(j => _Constant(code[j - 1]) is int before && compares(j + 1) ? before : _Constant(code[j + 1]) is int after && compares(j + 2) ? after : (int?)null)
				.Where(n => n.HasValue).Select(n => n.Value).ToList();
		}

		// the place after the loads of one value from code[at] on: a constant or a local, or this and the fields down to it
		private static int _AfterLoads(List<Instruction> code, int at)
		{
			if (at >= code.Count || code[at].opCode != OpCodes.Ldarg_0)
			{
				return at + 1;
			}
			while (at + 1 < code.Count && code[at + 1].opCode == OpCodes.Ldfld)
			{
				at++;
			}
			return at + 1;
		}

		// the constant length N of "new T[N]" kept in the array whose length is read at code[at] ("array.Length": a local,
		// or a local kept in a field), with the place of the comparison after it; null when none
		private static int? _ArrayMade(List<Instruction> code, int at, ref int compareAt)
		{
			int array = _AfterLoads(code, at) - 1;
			if (array + 2 >= code.Count || code[array + 1].opCode != OpCodes.Ldlen)
			{
				return null;
			}
			for (int m = 1; m + 1 < code.Count; m++)
			{
				bool stored = code[array].opCode == OpCodes.Ldfld ? code[m + 1].opCode == OpCodes.Stfld && code[m + 1].operand == code[array].operand
					: code[array].opCode.Name.StartsWith("ldloc") && code[m + 1].opCode.Name.StartsWith("stloc") && _Local(code[m + 1]) == _Local(code[array]);
				if (code[m].opCode == OpCodes.Newarr && stored && _Constant(code[m - 1]).HasValue)
				{
					// after the length's ldlen and conv.i4
					compareAt = array + 3;
					return _Constant(code[m - 1]);
				}
			}
			return null;
		}

		/// <summary>
		/// The name that a search of the game's by name was given, read from the code that called it: the innermost game
		/// method on the stack that takes a string parameter called a name, and the literal that its callers passed in
		/// it. Null when it is not a literal, when the engine was called by another stand-in, or when the search is a
		/// nested call of itself (the outer call asked).
		/// </summary>
		internal static string NameSought()
		{
			StackFrame[] frames = new StackTrace(2, false).GetFrames();
			MethodBase callee = null;
			int argument = -1;
			foreach (StackFrame frame in frames)
			{
				MethodBase method = frame.GetMethod();
				if (method == null)
				{
					return null;
				}
				bool standIn = method.Module.Assembly == typeof(Object).Assembly;
				if (callee == null)
				{
					// past the engine's own frames, the search is the game's
					if (standIn && method.DeclaringType?.Namespace == "UnityEngine")
					{
						continue;
					}
					if (standIn)
					{
						return null;
					}
					ParameterInfo name = method.GetParameters().FirstOrDefault(p => p.ParameterType == typeof(string) && p.Name.ToLowerInvariant().Contains("name"));
					if (name == null || frames.Count(f => f.GetMethod() == method) > 1)
					{
						return null;
					}
					callee = method;
					argument = name.Position + (method.IsStatic ? 0 : 1);
					continue;
				}
				// the call into the callee where this frame stands: the frame tells the start of its statement, so the
				// first such call from there (or the last one before, if none follows), and what pushed the argument
				List<Instruction> code = _Code(method);
				int call = -1;
				for (int i = 0; i < code.Count; i++)
				{
					if (code[i].opCode.FlowControl == FlowControl.Call && _Is(method, code[i], callee) && (call < 0 || code[call].offset < frame.GetILOffset()))
					{
						call = i;
					}
				}
				int pushed = call < 0 ? -1 : _Pusher(method, code, call, callee.GetParameters().Length + (callee.IsStatic ? 0 : 1) - 1 - argument);
				if (pushed < 0)
				{
					return null;
				}
				Instruction push = code[pushed];
				if (push.opCode == OpCodes.Ldstr)
				{
					return method.Module.ResolveString(push.operand);
				}
				int? forwarded = _Argument(push);
				if (!forwarded.HasValue)
				{
					return null;
				}
				callee = method;
				argument = forwarded.Value;
			}
			return null;
		}

		/// <summary>
		/// The length that the class of the calling game method reads the List field to in which that method keeps the
		/// behaviours it asked for (field = new List&lt;T&gt;(grid.GetComponentsInChildren&lt;T&gt;()): a grid's cells, read at their
		/// place). 0 when it keeps them in none, or the code does not say.
		/// </summary>
		internal static int KeptLength()
		{
			StackFrame frame = new StackTrace(2, false).GetFrames().FirstOrDefault(f => f.GetMethod()?.Module.Assembly != typeof(Object).Assembly || f.GetMethod().DeclaringType?.Namespace != "UnityEngine");
			MethodBase method = frame?.GetMethod();
			List<Instruction> code = method == null || method.Module.Assembly == typeof(Object).Assembly ? new List<Instruction>() : _Code(method);
			// the call where the frame's statement starts (as for NameSought), and the field that its result is stored in
			int call = -1;
			for (int i = 0; i < code.Count; i++)
			{
				if (_Called(method, code[i])?.Name == "GetComponentsInChildren" && (call < 0 || code[call].offset < frame.GetILOffset()))
				{
					call = i;
				}
			}
			int stored = call < 0 ? -1 : Enumerable.Range(call + 1, 2).FirstOrDefault(j => j < code.Count && code[j].opCode == OpCodes.Stfld, -1);
			return stored < 0 ? 0 : _ListLength(method, code, stored);
		}

		/// <summary>
		/// The class of the game's that a blank object asked for an abstract behaviour carries: the first class deriving
		/// from it that a game method on the stack asks for with GetComponent. Null when none does.
		/// </summary>
		internal static Type Concrete(Type type)
		{
			foreach (MethodBase method in _GameMethods())
			{
				foreach (Instruction instruction in _Code(method).Where(instruction => instruction.opCode.FlowControl == FlowControl.Call))
				{
					MethodInfo called = _Called(method, instruction);
					Type asked = called != null && called.IsGenericMethod && called.Name.StartsWith("GetComponent") ? called.GetGenericArguments()[0] : null;
					if (asked != null && !asked.IsAbstract && type.IsAssignableFrom(asked))
					{
						return asked;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The names by which the game's code tells apart the objects it asked for: the literals that the calling game
		/// method compares an object's name with (a switch on it). None when it compares none.
		/// </summary>
		internal static List<string> NamesCompared()
		{
			List<string> names = new List<string>();
			MethodBase method = _GameMethods().FirstOrDefault();
			List<Instruction> code = method == null ? new List<Instruction>() : _Code(method);
			HashSet<int> nameLocals = new HashSet<int>();
			for (int i = 1; i + 1 < code.Count; i++)
			{
				// the name kept in a local, or copied into another
				if (code[i].opCode.Name.StartsWith("stloc") && (_Called(method, code[i - 1])?.Name == "get_name" || (code[i - 1].opCode.Name.StartsWith("ldloc") && nameLocals.Contains(_Local(code[i - 1])))))
				{
					nameLocals.Add(_Local(code[i]));
				}
				else if (code[i].opCode == OpCodes.Ldstr && code[i - 1].opCode.Name.StartsWith("ldloc") && nameLocals.Contains(_Local(code[i - 1])) && _Called(method, code[i + 1])?.Name == "op_Equality")
				{
					names.Add(method.Module.ResolveString(code[i].operand));
				}
			}
			return names;
		}

		/// <summary>
		/// The behaviours that the code of a class of the game's reads off its own object (GetComponent&lt;X&gt;() on
		/// itself, its transform or its gameObject).
		/// </summary>
		internal static List<Type> ReadOffItself(Type type)
		{
			if (s_readOffItself.TryGetValue(type, out List<Type> parts))
			{
				return parts;
			}
			parts = new List<Type>();
			foreach (MethodBase method in type.Assembly == typeof(Object).Assembly ? new MethodBase[0] : _Methods(type))
			{
				List<Instruction> code = _Code(method);
				for (int i = 2; i < code.Count; i++)
				{
					MethodInfo called = _Called(method, code[i]);
					string own = _Called(method, code[i - 1])?.Name;
					if (called != null && called.IsGenericMethod && called.Name == "GetComponent" && (code[i - 1].opCode == OpCodes.Ldarg_0
						|| ((own == "get_transform" || own == "get_gameObject") && code[i - 2].opCode == OpCodes.Ldarg_0)))
					{
						parts.Add(called.GetGenericArguments()[0]);
					}
				}
			}
			s_readOffItself[type] = parts;
			return parts;
		}

		private static readonly Dictionary<Type, List<Type>> s_readOffItself = new Dictionary<Type, List<Type>>();

		private static readonly HashSet<Type> s_prefabScripts = new HashSet<Type>();
		private static readonly HashSet<Type> s_addedScripts = new HashSet<Type>();
		private static readonly Dictionary<Type, bool> s_onlyAdded = new Dictionary<Type, bool>();
		private static readonly HashSet<Assembly> s_scannedAssemblies = new HashSet<Assembly>();

		/// <summary>
		/// Whether the game's code takes the class from an object that it has just instantiated (GetComponent on the
		/// instance, in the same method): the class is a prefab's own script.
		/// </summary>
		internal static bool IsPrefabScript(Type type)
		{
			// the code of the class's own assembly, read once (the first class asked may come from another one)
			if (s_scannedAssemblies.Add(type.Assembly))
			{
				foreach (MethodBase method in type.Assembly.GetTypes().SelectMany(_Methods).Where(method => method.GetMethodBody() != null))
				{
					List<Instruction> code = _Code(method);
					for (int i = 0, instantiated = -10; i < code.Count; i++)
					{
						MethodInfo called = _Called(method, code[i]);
						if (called != null && called.Name.StartsWith("Instantiate"))
						{
							instantiated = i;
						}
						// the instance kept in a local and loaded again, or cast, before GetComponent
						// (the game's own classes: a widget or an engine part is every prefab's)
						else if (called != null && called.IsGenericMethod && called.Name == "GetComponent" && i - instantiated <= 4 && called.GetGenericArguments()[0].Assembly != typeof(Object).Assembly)
						{
							s_prefabScripts.Add(called.GetGenericArguments()[0]);
						}
						else if (called != null && called.IsGenericMethod && called.Name == "AddComponent" && called.GetGenericArguments()[0].Assembly == type.Assembly && type.Assembly != typeof(Object).Assembly)
						{
							s_addedScripts.Add(called.GetGenericArguments()[0]);
						}
					}
				}
			}
			return s_prefabScripts.Contains(type);
		}

		/// <summary>
		/// Whether the class is one of the game's that its code adds itself (AddComponent), that is no prefab's script and
		/// that no behaviour holds in a field the editor sets: no prefab carries it (a model that the code puts on an anchor).
		/// </summary>
		internal static bool OnlyAdded(Type type)
		{
			if (!s_onlyAdded.TryGetValue(type, out bool only))
			{
				s_onlyAdded[type] = only = !IsPrefabScript(type) && s_addedScripts.Contains(type) && !type.Assembly.GetTypes().Any(holder => typeof(Component).IsAssignableFrom(holder)
					&& holder.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(field => field.FieldType == type && (field.IsPublic || field.IsDefined(typeof(SerializeField)))));
			}
			return only;
		}

		/// <summary>
		/// Whether the game's code puts the objects that it generates below the blank object (a grid, a slot): the object
		/// stands for a field of a behaviour on its parent (or for an element of it) that the behaviour's class passes to a
		/// SetParent, itself, its transform or its gameObject.
		/// </summary>
		internal static bool GeneratedBelow(GameObject asked)
		{
			const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			string element = asked.m_name.TrimEnd("0123456789".ToCharArray());
			FieldInfo field = asked.m_transform.m_parent?.m_gameObject.m_components.Select(component => component.GetType().GetField(asked.m_name, fields)
				?? component.GetType().GetField(element, fields)).FirstOrDefault(found => found != null && (found.Name == asked.m_name || found.FieldType.IsArray));
			foreach (MethodBase method in field == null ? new MethodBase[0] : _Methods(field.DeclaringType))
			{
				List<Instruction> code = _Code(method);
				for (int i = 0; i < code.Count; i++)
				{
					MethodInfo called = _Called(method, code[i]);
					int pushed = called?.Name == "SetParent" || called?.Name == "set_parent" ? _Pusher(method, code, i, called.GetParameters().Length - 1) : -1;
					string part = pushed < 0 ? null : _Called(method, code[pushed])?.Name;
					pushed = part == "get_transform" || part == "get_gameObject" ? _Pusher(method, code, pushed, 0) : pushed;
					pushed = pushed >= 0 && code[pushed].opCode.Name.StartsWith("ldelem") ? _Pusher(method, code, pushed, 1) : pushed;
					if (pushed >= 0 && code[pushed].opCode == OpCodes.Ldfld && _Is(method, code[pushed], field))
					{
						return true;
					}
				}
			}
			return false;
		}

		// the game's methods on the stack, innermost first, past the engine's own frames; none when the engine was
		// called by another stand-in
		private static List<MethodBase> _GameMethods()
		{
			List<MethodBase> methods = new List<MethodBase>();
			Assembly game = null;
			foreach (StackFrame frame in new StackTrace(2, false).GetFrames())
			{
				MethodBase method = frame.GetMethod();
				if (game == null && method?.Module.Assembly == typeof(Object).Assembly && method.DeclaringType?.Namespace == "UnityEngine")
				{
					continue;
				}
				game ??= method?.Module.Assembly;
				if (game == typeof(Object).Assembly)
				{
					break;
				}
				if (method?.Module.Assembly == game)
				{
					methods.Add(method);
				}
			}
			return methods;
		}

		private static MethodInfo _Called(MethodBase method, Instruction instruction)
		{
			try
			{
				return instruction.opCode.FlowControl != FlowControl.Call ? null
					: method.Module.ResolveMethod(instruction.operand, method.DeclaringType?.GetGenericArguments(), method.IsGenericMethod ? method.GetGenericArguments() : null) as MethodInfo;
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		private static int _Local(Instruction instruction)
		{
			string name = instruction.opCode.Name;
			return name.Length == 7 && char.IsDigit(name[6]) ? name[6] - '0' : instruction.operand;
		}

		// ---- reading the game's IL ----

		internal struct Instruction
		{
			internal int offset;
			internal OpCode opCode;
			internal int operand;
		}

		private static readonly Dictionary<short, OpCode> s_opCodes = typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (OpCode)f.GetValue(null)).ToDictionary(o => o.Value);
		private static readonly Dictionary<MethodBase, List<Instruction>> s_code = new Dictionary<MethodBase, List<Instruction>>();

		private static List<Instruction> _Code(MethodBase method)
		{
			List<Instruction> code;
			if (s_code.TryGetValue(method, out code))
			{
				return code;
			}
			code = new List<Instruction>();
			byte[] il = method.GetMethodBody()?.GetILAsByteArray() ?? new byte[0];
			for (int at = 0; at < il.Length;)
			{
				Instruction instruction = new Instruction { offset = at };
				short value = il[at++];
				if (value == 0xFE)
				{
					value = (short)(0xFE00 | il[at++]);
				}
				instruction.opCode = s_opCodes[value];
				switch (instruction.opCode.OperandType)
				{
					case OperandType.InlineNone:
						break;
					case OperandType.ShortInlineI:
						instruction.operand = (sbyte)il[at++];
						break;
					case OperandType.ShortInlineBrTarget:
					case OperandType.ShortInlineVar:
						instruction.operand = il[at++];
						break;
					case OperandType.InlineVar:
						instruction.operand = BitConverter.ToUInt16(il, at);
						at += 2;
						break;
					case OperandType.InlineI8:
					case OperandType.InlineR:
						at += 8;
						break;
					case OperandType.InlineSwitch:
						at += 4 + 4 * BitConverter.ToInt32(il, at);
						break;
					default:
						instruction.operand = BitConverter.ToInt32(il, at);
						at += 4;
						break;
				}
				code.Add(instruction);
			}
			s_code[method] = code;
			return code;
		}

		// the class's methods, with those the compiler made for its lambdas and iterators
		private static IEnumerable<MethodBase> _Methods(Type type)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			return type.GetMethods(all).Cast<MethodBase>().Concat(type.GetConstructors(all)).Concat(type.GetNestedTypes(BindingFlags.NonPublic).SelectMany(_Methods));
		}

		// the instruction that pushed the value lying below the top of the stack by that many values just before code[at],
		// walking back over what each instruction pops and pushes (an argument may take several, a delegate made in place)
		private static int _Pusher(MethodBase method, List<Instruction> code, int at, int belowTop)
		{
			for (int i = at - 1; i >= 0; i--)
			{
				OpCode opCode = code[i].opCode;
				MethodBase called = null;
				if (opCode.StackBehaviourPop == StackBehaviour.Varpop || opCode.StackBehaviourPush == StackBehaviour.Varpush)
				{
					try
					{
						called = method.Module.ResolveMethod(code[i].operand, method.DeclaringType?.GetGenericArguments(), method.IsGenericMethod ? method.GetGenericArguments() : null);
					}
					catch (ArgumentException)
					{
						return -1;
					}
				}
				int pushes = opCode.StackBehaviourPush == StackBehaviour.Push0 ? 0 : opCode.StackBehaviourPush == StackBehaviour.Push1_push1 ? 2
					: called != null && opCode != OpCodes.Newobj && (called as MethodInfo)?.ReturnType == typeof(void) ? 0 : 1;
				int pops = opCode.StackBehaviourPop == StackBehaviour.Pop0 ? 0 : called != null
					? called.GetParameters().Length + (called.IsStatic || opCode == OpCodes.Newobj ? 0 : 1)
					: opCode.StackBehaviourPop.ToString().Split('_').Length;
				if (belowTop < pushes)
				{
					return pushes == 1 ? i : -1;
				}
				belowTop += pops - pushes;
			}
			return -1;
		}

		// whether the instruction's token names the member
		private static bool _Is(MethodBase method, Instruction instruction, MemberInfo member)
		{
			try
			{
				MemberInfo resolved = method.Module.ResolveMember(instruction.operand, method.DeclaringType?.GetGenericArguments(), method.IsGenericMethod ? method.GetGenericArguments() : null);
				return resolved.MetadataToken == member.MetadataToken && resolved.Module == member.Module;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		// a constant, or a local that the method sets once to a constant (int count = 4; ... i < count)
		private static int? _Bound(List<Instruction> code, int at)
		{
			int? local = _Local(code[at], "ldloc");
			if (!local.HasValue)
			{
				return _Constant(code[at]);
			}
			List<int> stores = Enumerable.Range(1, code.Count - 1).Where(k => _Local(code[k], "stloc") == local).ToList();
			return stores.Count == 1 ? _Constant(code[stores[0] - 1]) : null;
		}

		private static int? _Local(Instruction instruction, string prefix)
		{
			string name = instruction.opCode.Name;
			if (name == prefix || name == prefix + ".s")
			{
				return instruction.operand;
			}
			return name.Length == prefix.Length + 2 && name.StartsWith(prefix + ".") && char.IsDigit(name[prefix.Length + 1]) ? name[prefix.Length + 1] - '0' : (int?)null;
		}

		private static int? _Constant(Instruction instruction)
		{
			string name = instruction.opCode.Name;
			if (name == "ldc.i4" || name == "ldc.i4.s")
			{
				return instruction.operand;
			}
			return name.StartsWith("ldc.i4.") ? (name == "ldc.i4.m1" ? -1 : name[7] - '0') : (int?)null;
		}

		private static int? _Argument(Instruction instruction)
		{
			string name = instruction.opCode.Name;
			if (name == "ldarg" || name == "ldarg.s")
			{
				return instruction.operand;
			}
			return name.StartsWith("ldarg.") ? name[6] - '0' : (int?)null;
		}
	}
}
