// Stand-in for NGUI (Unity Asset Store UI plug-in): the API surface that src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class UILabel : UIWidget
{
    public string text { get; set; }
    public Color effectColor { get; set; }
    public Color gradientBottom { get; set; }
    public Color gradientTop { get; set; }
    public bool applyGradient { get; set; }
    public int fontSize { get; set; }
}
public partial class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
    public UIAtlas atlas { get; set; }
    public void MakePixelPerfect() { }
    public Texture mainTexture { get; set; }
    public UISpriteData GetAtlasSprite() => default;
}
public partial class UIWidget : UIRect
{
    public float alpha { get; set; }
    public Color color { get; set; }
    public int width { get; set; }
    public int depth { get; set; }
    public int height { get; set; }
    public Pivot pivot { get; set; }
    public Vector2 localSize { get; set; }
}
public partial class NGUITools
{
    public static void Destroy(UnityEngine.Object obj) { }
    public static void SetActive(GameObject go, bool state) { }
    public static void DestroyChildren(Transform t) { }
    public static void SetLayer(GameObject go, int layer) { }
    public static GameObject AddChild(GameObject parent, GameObject prefab) => default;
    public static T AddWidget<T>(GameObject go, int depth = 2147483647) => default;
    public static bool GetActive(GameObject go) => default;
    public static void AddWidgetCollider(GameObject go) { }
}
public partial class EventDelegate
{
    public static EventDelegate Add(List<EventDelegate> list, EventDelegate.Callback callback) => default;
    public static void Execute(List<EventDelegate> list) { }
    public static bool IsValid(List<EventDelegate> list) => default;
    public static EventDelegate Set(List<EventDelegate> list, EventDelegate.Callback callback) => default;
}
public partial class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick;
    public bool isEnabled { get; set; }
    public string normalSprite { get; set; }
    public string disabledSprite;
    public string pressedSprite;
    public void OnClick() { }
    public void OnDragOut() { }
    public void OnDragOver() { }
}
public partial class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
    public Rect uvRect { get; set; }
}
public partial class UIGrid : UIWidgetContainer
{
    public List<Transform> GetChildList() => default;
    public void Reposition() { }
    public void AddChild(Transform trans) { }
    public Transform GetChild(int index) => default;
    public bool repositionNow { get; set; }
    public float cellHeight;
    public Comparison<Transform> onCustomSort;
    public Sorting sorting;
    public bool animateSmoothly;
}
public partial class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
    public UIProgressBar verticalScrollBar;
    public UIPanel panel { get; set; }
    public UIProgressBar horizontalScrollBar;
}
public partial class UIPanel : UIRect
{
    public float alpha { get; set; }
    public int sortingOrder { get; set; }
    public int depth { get; set; }
    public Vector2 clipOffset { get; set; }
    public bool IsVisible(Vector3 worldPos) => default;
    public bool IsVisible(UIWidget w) => default;
}
public partial class UITable : UIWidgetContainer
{
    public void Reposition() { }
    public List<Transform> GetChildList() => default;
    public bool repositionNow { get; set; }
    public Direction direction;
    public UIWidget.Pivot pivot;
    public int columns;
}
public partial class UIProgressBar : UIWidgetContainer
{
    public List<EventDelegate> onChange;
    public float value { get; set; }
}
public partial class UIInput : MonoBehaviour
{
    public string value { get; set; }
    public List<EventDelegate> onChange;
    public List<EventDelegate> onSubmit;
}
public partial class UISpriteData
{
    public int height;
    public int width;
    public string name;
    public int paddingBottom;
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int x;
    public int y;
}
public partial class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList { get; set; }
    public Material spriteMaterial { get; set; }
    public UISpriteData GetSprite(string name) => default;
}
public partial class UITweener : MonoBehaviour
{
    public float duration;
    public void PlayForward() { }
    public void PlayReverse() { }
    public void AddOnFinished(EventDelegate.Callback del) { }
    public List<EventDelegate> onFinished;
    public Method method;
    public float amountPerDelta { get; set; }
}
public partial class TweenAlpha : UITweener
{
    public float from;
    public float to;
}
public partial class UISlider : UIProgressBar
{
}
public partial class UIBasicSprite : UIWidget
{
    public float fillAmount { get; set; }
}
public partial class TweenScale : UITweener
{
    public Vector3 to;
    public Vector3 from;
}
public partial class UIButtonColor : UIWidgetContainer
{
    public Color defaultColor { get; set; }
    public Color disabledColor;
    public Color hover;
    public Color pressed;
    public void OnHover(bool isOver) { }
    public void OnPress(bool isPressed) { }
}
public partial class TweenColor : UITweener
{
}
public partial class UIRoot : MonoBehaviour
{
}
public partial class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target) { }
}
public partial class TweenPosition : UITweener
{
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) => default;
}
public partial class UIDragScrollView : MonoBehaviour
{
}
public partial class UICamera : MonoBehaviour
{
}
public partial class UIWrapContent : MonoBehaviour
{
    public void SortBasedOnScrollMovement() { }
}

public partial class EventDelegate { public delegate void Callback(); }
public partial class UIWidget { public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight } }
public partial class UITable { public enum Direction { Down, Up } }
public partial class UIGrid { public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom } }
public partial class UITweener { public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut } }
public class UIRect : MonoBehaviour { }
public class UIWidgetContainer : MonoBehaviour { }
