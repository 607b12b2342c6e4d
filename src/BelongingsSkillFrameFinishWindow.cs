/*
 * Shows the result of a skill frame change, marking gained and lost frames. Show stores the
 * element and the frame difference, then calls _Initialize. That method derives the earlier frame
 * count from the current count minus the difference. It marks frames at or above it as gained and
 * missing frames below it as lost, and picks a message by the sign of the difference.
 */
using System;
using UnityEngine;
using UIUtilities;

// スキル枠拡張完了画面
public class BelongingsSkillFrameFinishWindow : SubMenuWindow
{
	#region メンバ変数
	// スキル数UPした量
	private int m_frameCountDiff;
	// メインの武器
	private BelongingsElementData m_element = null;

	/////////////////////////////////////////////////////////////////
	[SerializeField] private GameObject m_lblMessage;
	/// <summary>
	/// Confirm button; its children get _OnClickConfirm.
	/// </summary>
	[SerializeField] private GameObject m_btnConfirm;
	/// <summary>
	/// These three arrays run parallel by index. m_skillSuccess, m_skillFailure and the element's
	/// skillInfoArray need at least as many entries as m_skillIconsObjs.
	/// </summary>
	[SerializeField] private GameObject[] m_skillIconsObjs;
	[SerializeField] private GameObject[] m_skillSuccess;
	[SerializeField] private GameObject[] m_skillFailure;
	#endregion

	#region Initialize
	// スキル枠拡張完了ウィンドウの表示.
	public static BelongingsSkillFrameFinishWindow Show(BelongingsElementData element, int frameCountDiff)
	{
		string path = "Scene/Belongings/BelongingsSkillFrameFinishWindow";
		GameObject window = SubMenuBase.ShowWindow(path, null);

		// SkillFrameAmplifyWindow単体を返します.
		BelongingsSkillFrameFinishWindow instance = window.GetComponent<BelongingsSkillFrameFinishWindow>();
		instance.m_frameCountDiff = frameCountDiff;
		instance.m_element = element;
		// The fields are set before _Initialize, which reads both.
		instance._Initialize();
		return instance;
	}

	// 初期化処理
	public void _Initialize()
	{
		var param = GameManager.GetInstance().GetParamManager();

		var skillInfoArray = m_element.skillInfoArray;
		int iconCount = m_skillIconsObjs.Length;

		// 成否の表示を全て非表示にする
		for(int i = 0; i < iconCount; i++)
		{
			// どちらにもチェックがつかないならば変更なし
			m_skillSuccess[i].SetActive(false);
			// All markers are cleared first, so a frame with neither marker is unchanged.
			m_skillFailure[i].SetActive(false);
		}

		// For example, skillFrameCount 4 with a difference of 1 gives 3 earlier frames, so index 3
		// is marked gained.
		int beforeSkillFrameNum = m_element.skillFrameCount - m_frameCountDiff;
		for(int i = 0; i < iconCount; i++)
		{
			BelongingsMenuDefines.BELONGINGS_SKILL_INFO skillInfo = skillInfoArray[i];
			GameObject iconObj = m_skillIconsObjs[i];
			
			// 実際にあるスキルは作って表示(解放されているかどうかは別)
			if(m_element.skillFrameCount >= (i + 1))
			{
				// 今回解放したスキルフレームに色を付ける
				if(i >= beforeSkillFrameNum)
				{
					// Only frames that did not exist before are marked as gained.
					m_skillSuccess[i].SetActive(true);
				}

				// SKILLComponentを生成し、スキル情報をセットする
				MenuSkillComponent skillComponent = MenuSkillComponent.GenerateByActionSkillId(skillInfo.skillId);
				skillComponent.SetParent(iconObj);
			}
			// 実際にないスキルは空枠を表示する
			else
			{
				// 今回失ったスキルフレームに色を付ける
				if(i < beforeSkillFrameNum)
				{
					// For example, skillFrameCount 2 with a difference of -1 gives 3 earlier
					// frames, so index 2 is marked lost.
					m_skillFailure[i].SetActive(true);
				}

				MenuSkillComponent skillComponent = MenuSkillComponent.GenerateEmpty();
				skillComponent.SetParent(iconObj);
				skillComponent.ToggleAvailable(false);
			}
		}

		// コントロールの通知先を登録
		UIUtility.SetButtonActionInChildren(m_btnConfirm, _OnClickConfirm, true);

		// テキストメッセージの表示
		if(m_frameCountDiff == 0)
		{
			// A zero, positive or negative difference selects one of three messages, each given
			// the absolute value.
			string text = param.GetMessage("IDC_TEXT_0001992", Math.Abs(m_frameCountDiff));
			UIUtility.SetLabelInChildren(m_lblMessage, text);
		}
		else if(m_frameCountDiff > 0)
		{
			string text = param.GetMessage("IDC_TEXT_0001296", Math.Abs(m_frameCountDiff));
			UIUtility.SetLabelInChildren(m_lblMessage, text);
		}
		else
		{
			string text = param.GetMessage("IDC_TEXT_0001297", Math.Abs(m_frameCountDiff));
			UIUtility.SetLabelInChildren(m_lblMessage, text);
		}
	}
	
	// 完了ボタンが押された時に呼び出される
	private void _OnClickConfirm()
	{
		// こちらのウィンドウを閉じる
		CloseSelf();
	}
	#endregion
}
