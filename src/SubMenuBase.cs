/*
 * Shared base for main-menu sub-menus and windows. Every operation finds the current MainMenuScene
 * through the scene manager. When the active scene is not a MainMenuScene, BackToMainMenu does
 * nothing, and ChangeSubMenu and ShowWindow return null. The title and hintType setters push their
 * values straight to the main menu. If isTweenAlpha is set before Start, the first child UIPanel
 * starts transparent; once OnInitialize sets isInit, Update raises its alpha by 0.1 per frame
 * until it reaches 1.
 */
using UnityEngine;
using System;

/// <summary>
/// サブメニューベース
/// </summary>
public abstract class SubMenuBase : BaseMonoBehaviour {

    /// <summary>
	/// 検索用属性
	/// </summary>
    private Attribute m_attr;

    /// <summary>
    /// タイトル
    /// </summary>
    private string _title;

    /// <summary>
    /// ヒントボタンの形態
    /// </summary>
    private MenuDefine.HINT_TYPE _hintType;


    public bool isTweenAlpha { get; set; }

    public bool isInit { get; set; }

    public bool isFaded { get; set; }

    #region Property

    /// <summary>
    /// Writing the title also updates the main menu's title.
    /// </summary>
    public string title {
        get { return _title; }
        private set {
            _title = value;
            GetMainMenu().title = value;
        }
    }
	/// <summary>
	/// Writing the hint type also sets the main menu's hint button type.
	/// </summary>
	public MenuDefine.HINT_TYPE hintType {
		get { return _hintType; }
		private set {
			_hintType = value;
			GetMainMenu().compornent.SetHintBtnType(value);
		}
	}

	#endregion


	//------------------------------------------------------------------------------
    /**
     * @brief   初期化
     */
    //------------------------------------------------------------------------------
    public override void Start() {
        base.Start();

        // isTweenAlpha must be set before Start runs, or the panel keeps its alpha.
        if(isTweenAlpha) {
            UIPanel panel = GetComponentInChildren<UIPanel>();

            if(null != panel) {
                panel.alpha = 0.0f;
            }
        }
    }

    //------------------------------------------------------------------------------
    /// <summary>
    /// 更新
    /// </summary>
    //------------------------------------------------------------------------------
    public override void Update() {
        base.Update();

        // Starting from 0, the alpha reaches 1 after about ten frames, so the fade speed depends
        // on frame rate. Without isTweenAlpha the panel may already be at 1, in which case the
        // first Update marks it faded.
        if(isInit && !isFaded) {
            UIPanel panel = GetComponentInChildren<UIPanel>();

            if(null != panel) {
                panel.alpha += 0.1f;

                if(panel.alpha >= 1.0f) {
                    isFaded = true;
                }
            }
        }
    }

	//------------------------------------------------------------------------------
	/**
	 * @brief   初期化時に呼ぶ関数
	 */
	//------------------------------------------------------------------------------
	public virtual void OnInitialize() {
        // A subclass that overrides this must call the base, or the fade in Update never starts.
        isInit = true;
    }

	//------------------------------------------------------------------------------
	/**
	 * @brief   サブメニューを表示している際に他のウィンドウが開いた時に呼ばれる	ウィンドウを開いた時
	 */
	//------------------------------------------------------------------------------
	public virtual void OnOpenedWindow(GameObject windowObj) {
	}

	//------------------------------------------------------------------------------
	/**
	 * @brief   サブウィンドウが閉じたときに呼ばれる
	 */
	//------------------------------------------------------------------------------
	public virtual void OnClosedWindow() {
	}
	
	//------------------------------------------------------------------------------
	/**
	 * @brief   アクティブしたときに呼ばれる
	 */
	//------------------------------------------------------------------------------
	public virtual void OnActive() {
	}

	//------------------------------------------------------------------------------
	/**
	 * @brief   タイトルセット
	 */
	//------------------------------------------------------------------------------
	public void SetTitle(string key, MenuDefine.HINT_TYPE _hintType = MenuDefine.HINT_TYPE.HINT_TYPE_NONE) {
		ParameterManager pm = GameManager.GetInstance().GetParamManager();
		if(pm != null) {
			// The title changes only when a ParameterManager exists; the hint type below is always
			// set.
			title = pm.GetMessage(key);
		}
		hintType = _hintType;
	}

	//------------------------------------------------------------------------------
	/**
	 * @brief   メインメニューに戻る
	 */
	//------------------------------------------------------------------------------
	protected void BackToMainMenu() {
		MainMenuScene menuScene = GetMainMenu();
		if(menuScene != null) {
			menuScene.ShowMainMenu();
		}
	}

	//------------------------------------------------------------------------------
	/**
	 * @brief   サブメニューを変更する
	 */
	//------------------------------------------------------------------------------
	protected GameObject ChangeSubMenu(string path, Attribute attr = null) {
		MainMenuScene menuScene = GetMainMenu();
		if(menuScene != null) {
			return menuScene.ShowSubMenu(path, attr);
		}

		return null;
	}

	//------------------------------------------------------------------------------
	/**
	 * @brief   サブウィンドウを表示する
	 */
	//------------------------------------------------------------------------------
	protected static GameObject ShowWindow(string path, Attribute attr = null, bool activeWindowCommon = true) {
		MainMenuScene menuScene = GetMainMenu();
		if(menuScene != null) {
			return menuScene.ShowSubWindow(path, attr, activeWindowCommon);
		}

		return null;
	}
    

    /// <summary>
    /// メインメニューを取得する
    /// </summary>
    protected static MainMenuScene GetMainMenu()
    {
        SceneManager scene = GameManager.GetInstance().GetSceneManager();
        // The as cast returns null when the current scene is of another type.
        return scene.GetScene() as MainMenuScene;
    }


	#region Getter / Setter

	//------------------------------------------------------------------------------
	/**
	 * @brief   属性取得
	 */
	//------------------------------------------------------------------------------
	public Attribute GetAttribute() {
		return m_attr;
	}

	//------------------------------------------------------------------------------
	/**
	 * @brief   属性セット
	 */
	//------------------------------------------------------------------------------
	public void SetAttribute(Attribute param) {
		m_attr = param;
	}

    //------------------------------------------------------------------------------
    /// <summary>
    /// ゲームゴールド宝石セットが表示されるか
    /// </summary>
    //------------------------------------------------------------------------------
    public virtual bool IsVisibleGemGold()
    {
        // The default is true. SubMenuWindow.OnActive reads this to show or hide the main menu's
        // currency info.
        return true;
    }
	#endregion
}
