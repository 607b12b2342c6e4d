/*
 * Base for sub-windows on the main menu. Closing asks the MainMenuScene to close its current
 * window and then invokes onClose. On activation, the window tells the main menu whether to show
 * the currency info, using IsVisibleGemGold.
 */
using UnityEngine;
using System;

/// <summary>
/// サブメニューウィンドウ
/// </summary>
public abstract class SubMenuWindow : SubMenuBase
{
	/// <summary>
	/// クローズ時に呼ばれる
	/// </summary>
	public Action onClose;

	//------------------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	//------------------------------------------------------------------------------
	public override void Start()
	{
		base.Start();
	}
	
	//------------------------------------------------------------------------------
	/// <summary>
	/// 自分を閉じる
	/// </summary>
	//------------------------------------------------------------------------------
	public virtual void CloseSelf()
    {
        // 初期化処理後に閉じたときに発生するエラー対策
        if( GetMainMenu() == null )
        {
            // With no MainMenuScene the close stops here, and onClose is not invoked.
            return;
        }

        GetMainMenu().CloseCurrentWindow();

		// onClose runs only after the main menu has handled the close.
		onClose.Call();
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// バックボタンが押された時に呼ばれる.
	/// </summary>
	//------------------------------------------------------------------------------
	public virtual void OnClickBack()
	{
		CloseSelf();
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// メインメニューの閉じるボタンが押された時に呼ばれる.
	/// </summary>
	//------------------------------------------------------------------------------
	public virtual void NotificationOnMainCloseButton(){}


	//--------------------------------------------------------------------------
	/**
	 * @brief   アクティブしたときに呼ばれる
	 */
	//--------------------------------------------------------------------------
	public override void OnActive() {
		base.OnActive();

		MainMenuScene scene = GetMainMenu();
		if ( scene != null ) {
			// Subclasses override IsVisibleGemGold to hide the currency info while this window is
			// active.
			scene.compornent.isActiveWindowCurrencyInfo = IsVisibleGemGold();
		}
	}

    //--------------------------------------------------------------------------
    /**
     * @brief   バックメニュー表示
     */
    //--------------------------------------------------------------------------
    public virtual bool IsVisibleBackMenu()
    {
        // The default is true; subclasses override this to hide the back menu.
        return true;
    }
}
