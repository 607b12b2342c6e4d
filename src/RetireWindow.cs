using UnityEngine;

/// <summary>
/// リタイア確認ウィンドウ.
/// </summary>
public class RetireWindow : BaseMonoBehaviour
{
    #region Serialize variables

    /// <summary>
    /// 閉じるボタン.
    /// </summary>
    [SerializeField]
    public MhtbButton m_closeBtn;

    /// <summary>
    /// リタイアすぼタン.
    /// </summary>
    [SerializeField]
    private MhtbButton m_retireButton;

    #endregion

    #region Private variables

    /// <summary>
    /// インスタンス.
    /// </summary>
    private static RetireWindow _instance = null;

    /// <summary>
    /// 削除フラグ.
    /// </summary>
    private bool m_isDelete = false;

    /// <summary>
    /// コールバック.
    /// </summary>
    private System.Action<bool> m_callback = null;

    #endregion

    /// <summary>
    /// ウィンドウ表示.
    /// </summary>
    /// <returns>ウィンドウ.</returns>
    public static RetireWindow Show()
    {
        string prefab_name = "Scene/Option/RetireWindow";
        GameObject window = ResourceUtility.InstantiatePrefab( prefab_name );
        window.transform.localScale /= 540f;

        RetireWindow instance = window.GetComponent<RetireWindow>();
        _instance = instance;

        return instance;
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// スタート.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // Puts the whole window hierarchy on the FrontWindow layer.
        NGUITools.SetLayer( _instance.gameObject, LayerMask.NameToLayer( "FrontWindow" ) );
        m_retireButton.SetAction( this._OnClickRetire );
        m_closeBtn.SetAction( RequestDestroy );
    }

    /// <summary>
    /// 定期更新.
    /// </summary>
    public override void Update()
    {
        //  削除フラグが立ったら Destroy.
        if ( m_isDelete ) {
            NGUITools.Destroy( this.gameObject );
        }
        base.Update();
    }

    /// <summary>
    /// ウィンドウのインスタンスを取得.
    /// </summary>
    /// <returns>ウィンドウインスタンス.</returns>
    public static RetireWindow GetInstance()
    {
        return _instance;
    }

    #region Private functions

    /// <summary>
    /// リタイアボタン押したら.
    /// </summary>
    private void _OnClickRetire()
    {
        // The window is flagged for destruction first. It stays alive until the next Update, so
        // the callback runs on a live object.
        this.RequestDestroy();
        ActionUtility.Call( m_callback, true );
    }

    #endregion

    /// <summary>
    /// コールバックを設定.
    /// </summary>
    /// <param name="callback">Positiveかどうか.</param>
    public void SetCallBack( System.Action<bool> callback )
    {
        // Only one callback is kept, and a later call replaces it. The close button never calls
        // it, so closing the window means no retire.
        m_callback = callback;
    }

    /// <summary>
    /// 削除フラグを立てる.
    /// </summary>
    public void RequestDestroy()
    {
        m_isDelete = true;
    }
}
