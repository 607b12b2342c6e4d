using UnityEngine;
using System;
using UIUtilities;

/// <summary>
/// 利用規約ウィンドウ(初回起動時)
/// 同意すると同意済みを保存して onClickAgree を呼ぶ(TitleScene がこのウィンドウを閉じてサインインへ進む)
/// </summary>
public class AgreementWindow : BaseMonoBehaviour
{
	/// <summary>
	/// 同意時に呼ばれる
	/// </summary>
	public Action onClickAgree{ private get; set; }

	public static AgreementWindow Show()
	{
		var obj = WindowManager.GetInstance().ShowWindow(TitleSceneDefine.Constants.PATH_PREFAB_AGREEMENT_WINDOW);
		var window = obj.SafeGetComponent<AgreementWindow>();
		window.Initialize();

		return window;
	}

	public void Initialize()
	{
		UIUtility.SetButtonActionInChildren(FindDeep("AgreeButton"), () =>
		{
			OnClickAgree();
		});
	}

	private void OnClickAgree()
	{
		// TitleScene checks only that the key exists, so the next start skips this window.
		SaveDataUtility.SetString(SaveDataDefine.Constants.AGREED_USER_POLICY_VERSION, GameDefines.Constants.APP_VERSION);

		if (onClickAgree != null)
		{
			onClickAgree();
		}
	}
}
