/*
 * Base for full-screen sub-menus. Start and Update only pass through to SubMenuBase, so its
 * fade-in still runs. The home button goes back to the main menu, and OnDestroyMenu unloads unused
 * assets.
 */
using UnityEngine;

public abstract class SubMenuComponent : SubMenuBase {

	//------------------------------------------------------------------------------
	/**
	 * @brief   初期化
	 */
	//------------------------------------------------------------------------------
	public override void Start()
    {
		base.Start();
	}

    //------------------------------------------------------------------------------
    /// <summary>
    /// 更新
    /// </summary>
    //------------------------------------------------------------------------------
    public override void Update()
    {
        base.Update();
    }

	//------------------------------------------------------------------------------
	/**
	 * @brief   ホームボタンが押された時に呼ばれる.
	 */
	//------------------------------------------------------------------------------
	public virtual void OnClickBackHome() {
		BackToMainMenu();
	}

	/// <summary>
	/// Called when [destroy menu].
	/// </summary>
	public virtual void OnDestroyMenu() {
		// UnloadUnusedAssets runs asynchronously. A subclass that overrides OnDestroyMenu must
		// call the base to keep this unload.
		Resources.UnloadUnusedAssets();
	}
}
