// Stand-in for the Unity engine: Transform, the hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
		public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
		public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

		public Vector3 localEulerAngles
		{
			get => m_localRotation.eulerAngles;
			set => m_localRotation = Quaternion.Euler(value);
		}

		public Vector3 position
		{
			get => (object)m_parent == null ? m_localPosition : m_parent._TransformPoint(m_localPosition);
			set => m_localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
			set => m_localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		// as in Unity, an approximation when rotated parents are scaled unevenly
		public Vector3 lossyScale => (object)m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

		public Vector3 up
		{
			get => rotation * Vector3.up;
			set => rotation = Quaternion.FromToRotation(Vector3.up, value);
		}

		private Vector3 _TransformPoint(Vector3 point)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return (object)m_parent == null ? p : m_parent._TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (object)m_parent == null ? point : m_parent.InverseTransformPoint(point);
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(_Div(p.x, m_localScale.x), _Div(p.y, m_localScale.y), _Div(p.z, m_localScale.z));
		}

		private static float _Div(float a, float b) => b == 0f ? 0f : a / b;

		// ---- hierarchy ----

		public Transform parent
		{
			get => m_parent;
			set => SetParent(value, true);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_parent != null)
				{
					t = t.m_parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get
			{
				m_gameObject._Seek();
				return m_children.Count;
			}
		}

		// whether this object or one below it has the name
		internal bool _InTree(string name)
		{
			return m_gameObject.m_name == name || m_children.Exists(child => child._InTree(name));
		}

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_parent))
			{
				return;
			}
			for (Transform t = parent; (object)t != null; t = t.m_parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make a transform a child of itself or of its children.");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			List<GameObject> wereActive = m_gameObject._ActiveInTree();
			if ((object)m_parent != null)
			{
				m_parent.m_children.Remove(this);
			}
			m_parent = parent;
			if ((object)parent != null)
			{
				parent.m_children.Add(this);
				if (parent.m_gameObject.m_inScene && !m_gameObject.m_inScene)
				{
					PlayerLoop._AddTree(m_gameObject);
				}
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = (object)parent == null ? Vector3.one : parent.lossyScale;
				m_localScale = new Vector3(_Div(worldScale.x, parentScale.x), _Div(worldScale.y, parentScale.y), _Div(worldScale.z, parentScale.z));
			}
			m_gameObject._ApplyActiveChange(wereActive);
		}

		public Transform GetChild(int index) => m_children[index];

		/// <summary>
		/// A root transform gives 0 in this stub, unlike Unity, where a root object's sibling index
		/// is its place among the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() => (object)m_parent == null ? 0 : m_parent.m_children.IndexOf(this);

		/// <summary>
		/// Private in this stub, unlike Unity, where SetSiblingIndex is public; only
		/// SetAsFirstSibling and SetAsLastSibling reach it here.
		/// </summary>
		private void SetSiblingIndex(int index)
		{
			if ((object)m_parent == null)
			{
				return;
			}
			List<Transform> siblings = m_parent.m_children;
			siblings.Remove(this);
			siblings.Insert(Mathf.Max(0, Mathf.Min(index, siblings.Count)), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		// a direct child by name, or a path "a/b/c" below this one; inactive children are found too; a blank object has it
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in t.m_children)
				{
					if (child.m_gameObject.m_name == part)
					{
						next = child;
						break;
					}
				}
				if ((object)next == null && t.m_gameObject.m_blank)
				{
					// the one that a search from an object above made, not knowing where it sits (GameObject._MovedHere), or a new one
					next = t.m_gameObject._MovedHere(part) ? t.m_children[t.m_children.Count - 1] : Blank.Child(t.m_gameObject, part).m_transform;
				}
				if ((object)next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);

		public IEnumerator GetEnumerator()
		{
			// by index over the live list, as Unity's enumerator goes
			for (int i = 0; i < m_children.Count; i++)
			{
				yield return m_children[i];
			}
		}

		// ---- motion ----

		public void Translate(Vector3 translation) => position += rotation * translation;

		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1E-10f)
			{
				rotation = Quaternion.LookRotation(direction, Vector3.up);
			}
		}

		public void LookAt(Transform target) => LookAt(target.position);
	}
}
