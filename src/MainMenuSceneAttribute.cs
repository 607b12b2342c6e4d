using UnityEngine;
using System;

/// <summary>
/// メインメニュー画面初期化属性
/// </summary>
public class MainMenuSceneAttribute : Attribute
{
	/// <summary>
	/// 起動時シーン適用フラグ
	/// </summary>
	public bool		isStartUp = false;

	/// <summary>
	/// Hero id used by the main menu setup; zero is the default when no hero is given.
	/// </summary>
	public int		resqueHeroId = 0;

	/// <summary>
	/// Callback invoked after the menu scene is generated; may stay null.
	/// </summary>
	public Action	onGeneratedAction;

	/// <summary>
	/// 再生するBGMのファイル名
	/// </summary>
	public string playBgm = "bgm_m01.wav";

	/// <summary>
	/// リソースチェックを実施するか
	/// </summary>
	public bool isCheckResource = false;
}
