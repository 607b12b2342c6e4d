/*
 * Holds the state of the general debug menu behind a lazily created shared instance, in the same
 * pattern as the other debug menus. Start clears isActive and m_isSetRect, loads the saved time
 * scale, and then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;	// List<T>を使用するため


/** デバッグメニュー */
/// <summary>
/// デバッグメニュー.
/// </summary>
public class DebugMenu : BaseMonoBehaviour
{

	/*****************************************************************************
	 * ■ セーブキー
	 *****************************************************************************/
	// タイムスケール値キー.
	private const string SAVE_KEY_TIME_SCALE = "debug_timescale";

	//API操作スクロールサイズ
	private static readonly GUILayoutOption[] API_SCROLL_OPTION = new GUILayoutOption[] {
		GUILayout.Width(API_SCROLL_WIDTH),GUILayout.Height(320)
	};
	
	//サプライズ表示のスクロールサイズ
	private static readonly GUILayoutOption[] SURPRISE_SCROLL_OPTION = new GUILayoutOption[] {
		GUILayout.Width(API_SCROLL_WIDTH),GUILayout.Height(200)
	};


	//API操作スクロールの幅.
	private const float API_SCROLL_WIDTH = 385;

	//API操作スクロールの高さ.
	private const float API_SCROLL_HEIGHT = 1000;

/*****************************************************************************
 * ■ 非Inspectorプロパティ
 *****************************************************************************/

	private static DebugMenu _instance;
	/// <summary>
	/// Paired with m_isSetRect, which Start resets to false.
	/// </summary>
	private Rect m_windowRect;
	private bool m_isSetRect;
	
	//以下デバッグストック用
	private Vector2 m_debugApiScrollPos;

	//ゴールエフェクトデバッグようのルート表示制御用
	private bool m_isFlashRoute = false;

	//イベントID
	private int m_eventId;

	public bool isActive;         // 状態(true:表示中)
	public bool m_tutorialGuriView = false;
	public bool m_isVisibleMapAddress = false;
	
	//UI系デバッグ表示対策
	public bool m_isErnallyMyTurn; 

	/// <summary>
	/// Public, so it can be set from outside as well as from the Inspector.
	/// </summary>
	public int m_surpriseId;

	//パーツ取得用
	private int m_dbgResId;
	private string m_dbgResName;

	private GameObject dbgObj;

	//サイズが調整されるまでに何級数か後ののルートがあるので何回か計算させる
	private Vector2 maxSize = new Vector2(400, 500);

	// API
	private string m_apiGold = string.Empty;
	/// <summary>
	/// The API fields are held as strings so that text fields can edit them directly; empty means
	/// nothing has been entered.
	/// </summary>
	private string m_apiChargeGem = string.Empty;
	private string m_apiFreeGem = string.Empty;
	private string m_apiItemCount = string.Empty;
	private string m_apiLevel = "1";
	/// <summary>
	/// Stored as text, not as a number.
	/// </summary>
	private string m_inventoryFrameCount = "9999999999";
	/// <summary>
	/// Starts at 1 and is replaced in Start by the saved value.
	/// </summary>
	private float m_timeScaleValue = 1f;

	// 有効フラグ
	private bool[] m_toggles = new bool[16];

	public bool isGameSet { get; set; }

/*****************************************************************************
 * ■ 生成
 *****************************************************************************/



	
	public static void Generate()
	{
		// Generate creates a fresh GameObject named after the class and overwrites _instance
		// without checking for an existing one.
		GameObject obj = new GameObject();
		_instance = obj.AddComponent<DebugMenu>();
		obj.name = _instance.GetType().Name;
	}
	
	/**
	 * インスタンス取得
	 */
	public static DebugMenu GetInstance()
	{
		if(_instance == null)
		{
			Generate();
		}
		return _instance;
	}


/*****************************************************************************
 * ■ 初期化
 *****************************************************************************/	
	
	/**
	 * スタート
	 */
	public override void Start()
	{
		base.Start();
		isActive = false;
		m_isSetRect = false;

		// When no value is saved, the default of 0 comes back and is turned into 1; a saved 0.5 is
		// kept as 0.5, while a saved 0 also becomes 1.
		m_timeScaleValue = SaveDataUtility.GetFloat(SAVE_KEY_TIME_SCALE, 0.0f);
		if (m_timeScaleValue == 0)
		{
			m_timeScaleValue = 1;
		}
		
		// 自分自身のゲームオブジェクトを削除
		Destroy(this.gameObject);
	}

}
