/*
 * A lightweight placeholder for a menu item whose visual component is created on demand. Each
 * setter stores its value in a field and also forwards it to itemObj when one exists. ExecuteGen
 * runs the generation callback once, and the callback is expected to assign itemObj because the
 * lines after it use it directly. The stored state is then replayed onto the new item. Update
 * hides the item whenever it falls outside the assigned panel.
 */
using UnityEngine;

public class MenuItemWrapper : MonoBehaviour {
    public int handle {
        get;
        set;
    }
    public MenuItemComponent itemObj {
        get;
        set;
    }
    public bool isGen {
        get;
        set;
    }
    UIPanel      m_panel;
    System.Action<MenuItemWrapper>  m_genCallback;
    bool          m_isSelect;
    System.Action m_callback;
    string[]      m_plusValues;
    bool          m_activePlusValues;
    bool          m_isLock;

    Vector3 m_offset;

    /// <summary>
    /// Only the prefab, handle and callback are set up here; no item exists until ExecuteGen runs.
    /// </summary>
    public static MenuItemWrapper GenerateWrapper(int handle, System.Action<MenuItemWrapper> genCallback) {
        var wrapper = ResourceUtility.InstantiatePrefab("Scene/Common/MenuItemWrapper", true);
        var comp = wrapper.GetComponent<MenuItemWrapper>();
        comp.handle = handle;
        comp.SetGenCallback(genCallback);
        return comp;
    }

    public void Update() {
        if (m_panel != null && itemObj != null ) {
            BoxCollider collider = itemObj.GetCollider();
            // Probe points sit a full scaled collider size away from the wrapper. For example,
            // size 100x40 at lossyScale 0.01 gives offsets of 1 horizontally and 0.4 vertically;
            // the item stays active if any one point is visible.
            float x = collider.size.x * collider.transform.lossyScale.x;
            float y = collider.size.y * collider.transform.lossyScale.y;

            //  画面内に収まっているかどうか計算する
            bool isInScreen = m_panel.IsVisible(transform.position + new Vector3(0, -y, 0))
                              || m_panel.IsVisible(transform.position + new Vector3(-x, 0, 0))
                              || m_panel.IsVisible(transform.position + new Vector3(x, 0, 0))
                              || m_panel.IsVisible(transform.position + new Vector3(0, y, 0));
            itemObj.gameObject.SetActive(isInScreen);
        }
    }

    public void SetGenCallback(System.Action<MenuItemWrapper> act) {
        m_genCallback = act;
    }

    /// <summary>
    /// isGen blocks a second run, so repeated calls do not create duplicate items.
    /// </summary>
    public void ExecuteGen() {
        if( !isGen ) {
            isGen = true;
            m_genCallback(this);

            itemObj.ToggleSelect(m_isSelect);
            if (m_callback != null) {
                itemObj.SetCallback(m_callback);
            }
            if (m_plusValues != null) {
                itemObj.SetPlusValues(m_plusValues);
            }
            itemObj.SetActivePlusValues(m_activePlusValues);
            itemObj.SetLock(m_isLock);
        }
    }

    /// <summary>
    /// isGen is not reset here, so ExecuteGen will not rebuild the item afterwards.
    /// </summary>
    public void DestroyItem() {
        if (itemObj != null) {
            NGUITools.Destroy(itemObj.gameObject);
        }
        itemObj = null;
    }

    public void ToggleSelect( bool isSelect ) {
        if( itemObj != null ) {
            itemObj.ToggleSelect(isSelect);
        }
        m_isSelect = isSelect;
    }

    /// <summary>
    /// Keeping the value lets ExecuteGen reapply it to an item created later.
    /// </summary>
    public void SetCallback(System.Action callback) {
        if( itemObj != null ) {
            itemObj.SetCallback(callback);
        }
        m_callback = callback;
    }

    public void SetPlusValues(string[] strings) {
        if (itemObj != null) {
            itemObj.SetPlusValues(strings);
        }
        m_plusValues = strings;
    }

    public void SetActivePlusValues( bool isActive ) {
        if( itemObj != null ) {
            itemObj.SetActivePlusValues( isActive );
        }
        m_activePlusValues = isActive;
    }

    public void SetLock(bool isLock){
        if( itemObj != null ) {
            itemObj.SetLock( isLock );
        }
        m_isLock = isLock;
    }
    public bool IsLock(){
        // Once an item exists its own lock state is returned, not the stored one.
        return itemObj != null ? itemObj.IsLock() : m_isLock;
    }

    public bool IsSelected() {
        return m_isSelect;
    }

    public void SetPanel(UIPanel panel) {
        m_panel = panel;
    }

    public void SetParent( Transform parent ) {
        transform.SetParent( parent );
    }
}
