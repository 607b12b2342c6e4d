/*
 * Keeps a single instance that stacks windows as children of a UIGrid in front of a shared
 * back-filter panel. ShowWindow instantiates a prefab under the grid and renumbers the panel
 * sorting orders upward from 101 in child order. It enables colliders only on the new window and
 * disables them on every other window. The back filter is then given the sorting order of the last
 * grid child. The last grid child counts as the current window, and CloseCurrentWindow removes it,
 * then either hides the filter or re-syncs the filter order and restores the colliders of the new
 * last child.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///ウィンドウ管理
/// </summary>
public class WindowManager : BaseMonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject, so GetInstance keeps
    /// returning the first one.
    /// </summary>
    static WindowManager Instance;

    [SerializeField]
    UIGrid m_windowsGrid;

    [SerializeField]
    UIPanel m_backFilter;

    ColliderManager m_colliderManager;

    public static WindowManager GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        if( Instance != null ){
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
        // Only the surviving instance creates a ColliderManager, and that manager is used to
        // disable and restore colliders as windows stack.
        m_colliderManager = new ColliderManager();
    }

    /// <summary>
    /// Start is called just before any of the
    /// Update methods is called the first time.
    /// </summary>
    public override void Start()
    {
        // The filter stays hidden until the first window is shown.
        GameObjectUtility.SetActive(m_backFilter.gameObject, false);
    }

    /// <summary>
    /// ウィンドウの表示
    /// </summary>
    public GameObject ShowWindow(string windowParefabPath)
    {
        // 管理画面を表示
        GameObjectUtility.SetActive(m_backFilter.gameObject, true);

        // インスタンス化
        GameObject window = ResourceUtility.InstantiatePrefab(windowParefabPath, true);

        // ウィンドウの追加
        window.transform.parent = m_windowsGrid.transform;
        // Resets the scale after reparenting so the window is not resized by the grid's transform.
        window.transform.localScale = Vector3.one;
        m_windowsGrid.Reposition();

        // ソート順の開始値
        int checkCount = 100;

        // プリファブの中のパネルによるソートを浮かす
        foreach( Transform window_ in m_windowsGrid.GetChildList()) {

            UIPanel[] panels = window_.GetComponentsInChildren<UIPanel>();

            // パネルがなければ次へ
            if( panels.Length == 0 ) {
                continue;
            }

            // ソートチェック加算
            checkCount++;

            // プリファブ内部でパネルのソート調整
            foreach( UIPanel panel in panels ) {
                panel.sortingOrder = checkCount;
            }

            // 最後のウィンドウにだけコライダーを有効にする
            if( window_ == window.transform ) {
                // Only the window just instantiated becomes interactive, and its colliders are
                // restored after any earlier disabling.
                m_colliderManager.RestoreColliders(window_.gameObject);
            }
            else {
                // 最後のウィンドウ以外は無効にする
                m_colliderManager.DisableColliders(window_.gameObject);
            }
        }

        // 最後のウィンドウがバック画像で非表示にならないようにソート順を手動で調整
        UpdateBackFilterOrder();

        return window;
    }

    /// <summary>
    /// バック画像をソートから除外
    /// </summary>
    void UpdateBackFilterOrder()
    {
        // Reads only a UIPanel on the last child's root; if that root has no panel, the filter
        // keeps its previous order.
        Transform lastChild = m_windowsGrid.GetLastChild ();

        if (lastChild == null) {
            return;
        }

        UIPanel panel = lastChild.GetComponent<UIPanel>();

        if (panel == null) {
            return;
        }

        // The filter gets the same sorting order as the top window.
        m_backFilter.sortingOrder = panel.sortingOrder;
    }

    /// <summary>
    /// 現在表示されているウィンドウを閉じる。
    /// </summary>
    public void CloseCurrentWindow()
    {
        // 現在のウィンドウのインデックスを取得
        int index = GetCurrentWindowIndex();

        // ウィンドウを一つ閉じる
        if( IsShownWindow())
        {
            // The index is the last child, found by GetCurrentWindowIndex, and the guard keeps a
            // -1 index from reaching RemoveAt when the grid is empty.
            m_windowsGrid.RemoveAt(index);
        }

        if(IsShownWindow() == false )
        {
            // ウィンドウが表示されていないなら管理画面を閉じる
            GameObjectUtility.SetActive(m_backFilter.gameObject, false);
        }
        else
        {
            UpdateBackFilterOrder();
            // ウィンドウが表示されていいるならコライダーを復元する
            m_colliderManager.RestoreColliders(GetCurrentWindow());
        }

    }

    /// <summary>
    /// 画面が表示されているか
    /// </summary>
    bool IsShownWindow()
    {
        return GetCurrentWindowIndex() >= 0;
    }

    /// <summary>
    /// 付いている子を全て削除
    /// </summary>
    public void CloseAllWindow()
    {
        // Removes every window at once and hides the filter, without touching the collider state.
        m_windowsGrid.Clear ();
        GameObjectUtility.SetActive(m_backFilter.gameObject, false);
    }

    /// <summary>
    /// 現在表示されているウィンドウのインデックスを返す
    /// </summary>
    int GetCurrentWindowIndex()
    {
        List<Transform> childList = m_windowsGrid.GetChildList();
        // Gives -1 when the grid has no children, which IsShownWindow treats as nothing being
        // shown.
        return childList.Count-1;
    }

    /// <summary>
    /// 現在表示されているウィンドウを返す
    /// </summary>
    GameObject GetCurrentWindow()
    {
        List<Transform> childList = m_windowsGrid.GetChildList();
        if (childList.Count == 0) {
            return null;
        }
        // The last child in the grid's child list is the current window.
        return childList[childList.Count-1].gameObject;
    }
}
