// Stand-in for NGUI (Tasharen's UI plug-in): callbacks, NGUITools and the widgets (labels, sprites, textures, atlases, panels).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A callback kept in a list, as NGUI's onClick/onChange/onFinished lists hold them.
/// </summary>
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	EventDelegate(Callback call) { mCallback = call; }

	// A callback bound to a destroyed object is no longer valid, as in NGUI.
	bool isValid
	{
		get
		{
			if (mCallback == null) return false;
			UnityEngine.Object target = mCallback.Target as UnityEngine.Object;
			return (object)target == null || target != null;
		}
	}

	/// <summary>Adds the callback unless the list already holds it; returns the entry, or null for a null list.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			Debug.LogError("Attempting to add a callback to a list that's null");
			return null;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.mCallback == callback) return del;
		}
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}

	/// <summary>Replaces whatever the list held with this one callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Runs each valid callback in order. A callback may change the list while it runs; an exception is logged and the rest still run.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null && del.isValid)
			{
				try
				{
					del.mCallback();
				}
				catch (Exception ex)
				{
					Debug.LogError(ex.InnerException != null ? ex.InnerException : ex);
				}
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}

	/// <summary>True when the list holds at least one valid callback.</summary>
	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.isValid) return true;
		}
		return false;
	}
}

public static class NGUITools
{
	/// <summary>Destroys an object; a GameObject (or its Transform) leaves its parent at once, so it no longer counts as a child.</summary>
	public static void Destroy(UnityEngine.Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go == null && obj is Transform) go = (obj as Transform).gameObject;
		if (go != null)
		{
			go.transform.parent = null;
			UnityEngine.Object.Destroy(go);
		}
		else
		{
			UnityEngine.Object.Destroy(obj);
		}
	}

	public static void DestroyChildren(this Transform t)
	{
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Activating also activates the children, down the tree, where none of an object's children is active
	/// (NGUI's compatibility mode); deactivating only turns the object itself off.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) _Activate(go.transform);
		else go.SetActive(false);
	}

	static void _Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			if (t.GetChild(i).gameObject.activeSelf) return;
		}
		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			_Activate(t.GetChild(i));
		}
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	internal static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0, imax = t.childCount; i < imax; ++i)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>Instantiates the prefab under the parent, reset to the parent's origin and given the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		_Attach(parent, go);
		return go;
	}

	static void _Attach(GameObject parent, GameObject go)
	{
		if (go == null || parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>Makes a new child object carrying a widget of the type, 100x100, drawn above every widget under go unless a depth is given.</summary>
	public static T AddWidget<T>(GameObject go, int depth = int.MaxValue) where T : UIWidget
	{
		if (depth == int.MaxValue)
		{
			depth = -1;
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
			++depth;
		}
		string name = typeof(T).Name;
		GameObject child = new GameObject(name.StartsWith("UI") ? name.Substring(2) : name);
		_Attach(go, child);
		T widget = child.AddComponent<T>();
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	/// <summary>Gives the object a box collider that covers its widget (or the widgets under it).</summary>
	public static void AddWidgetCollider(GameObject go)
	{
		if (go == null) return;
		Collider col = go.GetComponent<Collider>();
		BoxCollider box = col as BoxCollider;
		if (box == null)
		{
			if (col != null) UnityEngine.Object.Destroy(col);
			box = go.AddComponent<BoxCollider>();
		}
		Vector2 min, max;
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null)
		{
			Vector2 po = NGUIMath.GetPivotOffset(w.pivot);
			min = new Vector2(-po.x * w.width, -po.y * w.height);
			max = new Vector2(min.x + w.width, min.y + w.height);
		}
		else if (!NGUIMath.WidgetBounds(go.transform, false, out min, out max))
		{
			return;
		}
		box.center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, 0f);
		box.size = new Vector3(max.x - min.x, max.y - min.y, 0f);
	}
}

/// <summary>
/// Layout arithmetic the stand-in shares (NGUI's NGUIMath). Transforms are taken as scale and offset plus rotation.
/// </summary>
static class NGUIMath
{
	/// <summary>Where the pivot sits in a widget's rectangle: (0,0) bottom-left to (1,1) top-right.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	/// <summary>A point in t's own space, seen from root's space (root an ancestor of t, or null for the world).</summary>
	public static Vector3 ToAncestor(Transform t, Transform root, Vector3 p)
	{
		while (t != null && t != root)
		{
			Vector3 s = t.localScale;
			p = t.localPosition + t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
			t = t.parent;
		}
		return p;
	}

	/// <summary>The rectangle covering the widgets on and under root, in root's space; false when there is none.</summary>
	public static bool WidgetBounds(Transform root, bool considerInactive, out Vector2 min, out Vector2 max)
	{
		min = Vector2.zero;
		max = Vector2.zero;
		bool any = false;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			Vector2 po = GetPivotOffset(w.pivot);
			float x0 = -po.x * w.width, y0 = -po.y * w.height;
			float x1 = x0 + w.width, y1 = y0 + w.height;
			foreach (Vector3 c in new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x1, y1, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y0, 0f) })
			{
				Vector3 p = ToAncestor(w.transform, root, c);
				if (!any)
				{
					min = new Vector2(p.x, p.y);
					max = min;
					any = true;
				}
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
		}
		return any;
	}
}

/// <summary>What widgets and panels share: an alpha.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>The color's alpha.</summary>
	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	// NGUI keeps a widget at least 2 pixels wide and high.
	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>Changing the pivot leaves the widget's rectangle where it was: the object moves to the new pivot.</summary>
	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			Vector2 before = NGUIMath.GetPivotOffset(mPivot);
			Vector2 after = NGUIMath.GetPivotOffset(value);
			mPivot = value;
			Transform t = transform;
			Vector3 s = t.localScale;
			Vector3 shift = new Vector3((after.x - before.x) * mWidth * s.x, (after.y - before.y) * mHeight * s.y, 0f);
			t.localPosition = t.localPosition + t.localRotation * shift;
		}
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Color mGradientTop = Color.white;
	[SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[SerializeField] bool mApplyGradient = false;

	/// <summary>Null is kept as the empty string.</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { mGradientTop = value; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}

	public bool applyGradient
	{
		get { return mApplyGradient; }
		set { mApplyGradient = value; }
	}

	/// <summary>Kept within 0..256, as NGUI does.</summary>
	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Min(Mathf.Max(value, 0), 256); }
	}
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;

	/// <summary>The shown part of a filled sprite, 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";	// a serialized string is never null in Unity, on a prefab or added

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	/// <summary>The atlas's texture.</summary>
	public Texture mainTexture
	{
		get
		{
			Material mat = (mAtlas != null) ? mAtlas.spriteMaterial : null;
			return (mat != null) ? mat.mainTexture : null;
		}
	}

	/// <summary>
	/// The atlas entry named by spriteName; with no name, the atlas's first sprite, whose name is then taken. A blank
	/// sprite (its prefab's atlas is not here) draws from a blank atlas.
	/// </summary>
	public UISpriteData GetAtlasSprite()
	{
		UIAtlas atlas = mAtlas != null ? mAtlas : gameObject.m_blank ? Resources.Load<UIAtlas>("UIAtlas") : null;
		if (atlas == null) return null;
		if (!string.IsNullOrEmpty(mSpriteName)) return atlas.GetSprite(mSpriteName);
		if (atlas.spriteList.Count == 0) return null;
		UISpriteData sp = atlas.spriteList[0];
		if (sp != null) mSpriteName = sp.name;
		return sp;
	}

	/// <summary>Sizes the sprite to its atlas entry, padding included, rounded up to even numbers; the position snaps to whole pixels.</summary>
	public void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z));
		UISpriteData sp = GetAtlasSprite();
		if (sp == null || mainTexture == null) return;
		int x = sp.width + sp.paddingLeft + sp.paddingRight;
		int y = sp.height + sp.paddingTop + sp.paddingBottom;
		if ((x & 1) == 1) ++x;
		if ((y & 1) == 1) ++y;
		width = x;
		height = y;
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	/// <summary>The part of the texture shown, in 0..1 texture coordinates.</summary>
	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}
}

/// <summary>One sprite's place in an atlas texture, in pixels.</summary>
[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
	public int paddingLeft = 0;
	public int paddingRight = 0;
	public int paddingTop = 0;
	public int paddingBottom = 0;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] Material mMaterial;

	public List<UISpriteData> spriteList
	{
		get { return mSprites; }
		set { mSprites = value; }
	}

	public Material spriteMaterial
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	/// <summary>The first sprite of that name, or null; a blank atlas (its art is not here) has a blank sprite of each name asked.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name) || mSprites == null) return null;
		for (int i = 0; i < mSprites.Count; ++i)
		{
			UISpriteData s = mSprites[i];
			if (s != null && !string.IsNullOrEmpty(s.name) && s.name == name) return s;
		}
		if (!gameObject.m_blank) return null;
		UISpriteData blank = new UISpriteData { name = name };
		mSprites.Add(blank);
		return blank;
	}
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	/// <summary>Kept within 0..1.</summary>
	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int sortingOrder
	{
		get { return mSortingOrder; }
		set { mSortingOrder = value; }
	}

	/// <summary>How far the clipped view has been scrolled.</summary>
	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	// No caller gives a panel a clipping region (that is prefab data), so a panel clips nothing.
	// As in NGUI, a point is then visible unless the panel is faded out, and a widget always is.
	public bool IsVisible(Vector3 worldPos)
	{
		return mAlpha >= 0.001f;
	}

	public bool IsVisible(UIWidget w)
	{
		return true;
	}
}

public class UIRoot : MonoBehaviour
{
}

public class UICamera : MonoBehaviour
{
	/// <summary>Sends a touch's message (OnPress, OnClick) to the object touched, if it is active, as NGUI does.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (NGUITools.GetActive(go)) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
