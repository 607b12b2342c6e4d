/*
 * Tutorial variant of the dungeon battle UI. Refresh, run by Initialize, fills in the dungeon
 * name, stage name and current and maximum floor from DungeonMapManager. Each tutorial step calls
 * one of the Set...BtnAction methods, which enables only the given button in its group, shows only
 * the matching arrow and attaches the callback. SetOkBtnAction instead uses the last arrow and
 * makes the OK button flash until it is pressed. SetBattleUIState hides every group, then shows
 * the lower and behaviour groups only in the player-behaviour selection state.
 */
using UnityEngine;

public class TutorialDungeonComponent : UserGUIComponent
{
	[SerializeField]
	UILabel					m_skillNameLabel;

	[SerializeField]
	UILabel					m_skillTextLabel;

	[SerializeField]
	UILabel					m_behaviourTextLabel;

	[SerializeField]
	UILabel					m_dungeonNameLabel;

	[SerializeField]
	UILabel					m_stageNameLabel;

	[SerializeField]
	UILabel					m_currentFloorLabel;

	[SerializeField]
	UILabel					m_maxFloorLabel;

	//遷移に関わるボタン
	[SerializeField]
	GameObject				m_backBtn;	

	//遷移に関わるボタン
	[SerializeField]
	GameObject				m_okBtn;	

	//遷移に関わるボタン
	[SerializeField]
	GameObject[]				m_partyBtnList;	

	//遷移に関わるボタン
	[SerializeField]
	GameObject[]				m_behaviourBtnList;	

	//遷移に関わるボタン
	[SerializeField]
	GameObject[]				m_heroMissionBtnList;	

	/// <summary>
	/// Shared by every button group: the party, behaviour and hero-mission methods index it with
	/// their button index, and the OK step uses its last entry.
	/// </summary>
	[SerializeField]
	GameObject[]				m_arrowList;	

	[SerializeField]
	GameObject				m_partyGroup;

	[SerializeField]
	GameObject				m_behaviourGroup;

	[SerializeField]
	GameObject				m_heroMissionGroup;	

	[SerializeField]
	GameObject				m_behaviourTextGroup;

	[SerializeField]
	GameObject				m_underGroup;


	public override void Initialize()
	{
		//ダンジョン情報の取得
		Refresh();
	}

	public override void Update()
	{
	}

	public void ClearBtnAction()
	{
		// Clears click handlers on the back, OK, party and behaviour buttons; the hero-mission
		// buttons are not touched here.
		m_backBtn.GetComponent<UIButton>().onClick.Clear();
		m_okBtn.GetComponent<UIButton>().onClick.Clear();
		foreach ( GameObject btn in m_partyBtnList )
		{
			btn.GetComponent<UIButton>().onClick.Clear();
		}

		foreach ( GameObject btn in m_behaviourBtnList )
		{
			btn.GetComponent<UIButton>().onClick.Clear();
		}
	}

	//冒険の書パーティボタンアクション
	public void SetPartyBtnAction(int btnIndex, EventDelegate.Callback callback)
	{
		// The index is checked against the button list only; with three buttons, index 3 logs an
		// error and returns. m_arrowList is read at the same index, so it needs an entry at every
		// index used.
		if ( m_partyBtnList.Length - 1 < btnIndex )
		{
			DebugLog.LogError("ボタンのインデックスを超えています");
			return; 
		}
		foreach ( GameObject btn in m_partyBtnList )
		{
			// Enables the chosen button and disables all others in the group, so only the
			// tutorial's target can be pressed.
			if ( m_partyBtnList[btnIndex] != btn )
			{
				btn.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				btn.GetComponent<UIButton>().isEnabled = true;
			}
		}

		foreach ( GameObject arrow in m_arrowList )
		{
			// Shows the arrow at the same index and hides the rest.
			if ( m_arrowList[btnIndex] != arrow )
			{
				arrow.SetActive(false);
			}
			else
			{
				arrow.SetActive(true);
			}
		}

		UIUtilities.UIUtility.SetButtonAction(m_partyBtnList[btnIndex], callback);
		
	}

	//冒険の書OKボタンアクション
	public void SetOkBtnAction(EventDelegate.Callback callback)
	{
		foreach ( GameObject arrow in m_arrowList )
		{
			// Only the last arrow stays visible, pointing at the OK button.
			if ( m_arrowList[m_arrowList.Length - 1] != arrow )
			{
				arrow.SetActive(false);
			}
			else
			{
				arrow.SetActive(true);
			}
		}

		m_okBtn.GetComponent<ButtonHandler>().OnFlashStart();

		// The wrapper runs the caller's callback first, then hides the last arrow and stops the
		// flash started above.
		UIUtilities.UIUtility.SetButtonAction(m_okBtn, () =>
		{
			callback();
			m_arrowList[m_arrowList.Length - 1].SetActive(false);
			m_okBtn.GetComponent<ButtonHandler>().OnFlashStop();
		});
	}

	//ひたすら戦うボタンアクション
	public void SetBehaviourBtnAction(int btnIndex, EventDelegate.Callback callback)
	{
		if ( m_behaviourBtnList.Length - 1 < btnIndex )
		{
			DebugLog.LogError("ボタンのインデックスを超えています");
			return; 
		}
		foreach ( GameObject btn in m_behaviourBtnList )
		{
			if ( m_behaviourBtnList[btnIndex] != btn )
			{
				btn.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				btn.GetComponent<UIButton>().isEnabled = true;
			}
		}

		foreach ( GameObject arrow in m_arrowList )
		{
			if ( m_arrowList[btnIndex] != arrow )
			{
				arrow.SetActive(false);
			}
			else
			{
				arrow.SetActive(true);
			}
		}
		UIUtilities.UIUtility.SetButtonAction(m_behaviourBtnList[btnIndex], callback);
	}

	//勇者へのお願い用ボタンアクション
	public void SetHeroMissionBtnAction(int btnIndex, EventDelegate.Callback callback)
	{
		if ( m_heroMissionBtnList.Length - 1 < btnIndex )
		{
			DebugLog.LogError("ボタンのインデックスを超えています");
			return; 
		}
		foreach ( GameObject btn in m_heroMissionBtnList )
		{
			if ( m_heroMissionBtnList[btnIndex] != btn )
			{
				btn.GetComponent<UIButton>().isEnabled = false;
			}
			else
			{
				btn.GetComponent<UIButton>().isEnabled = true;
			}
		}

		foreach ( GameObject arrow in m_arrowList )
		{
			if ( m_arrowList[btnIndex] != arrow )
			{
				arrow.SetActive(false);
			}
			else
			{
				arrow.SetActive(true);
			}
		}

		UIUtilities.UIUtility.SetButtonAction(m_heroMissionBtnList[btnIndex], callback);
	}

	public override void SetBattleUIState(BattleUIDefine.BATTLE_UI_STATE state)
	{
		//一回全部非表示
		m_underGroup.SetActive(false);
		// All five groups are hidden first, so a state change never leaves an earlier group
		// showing.
		m_partyGroup.SetActive(false);
		m_behaviourGroup.SetActive(false);
		m_heroMissionGroup.SetActive(false);
		m_behaviourTextGroup.SetActive(false);
		
		// States other than player-behaviour selection leave all five groups hidden.
		switch (state)
		{
			//キャラ選択
			case BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_SELECT_PLAYER_BEHAVIOUR:
				m_underGroup.SetActive(true);
				m_behaviourGroup.SetActive(true);
				break;

		}
	}

	public override void Refresh()
	{
		//UI情報設定
		DungeonMapManager dungeonMapManager = GameManager.GetInstance().GetDungeonMapManager();

		string dungeonName = dungeonMapManager.GetDungeonName();
		string stageName = dungeonMapManager.GetStageName();

		//ダンジョン名
		m_dungeonNameLabel.text = dungeonName;
		//深淵の回廊名
		m_stageNameLabel.text = stageName;

		// Floors are shown as plain integer strings.
		m_currentFloorLabel.text = dungeonMapManager.GetCurrentFloor().ToString();
		m_maxFloorLabel.text = dungeonMapManager.GetMaxFloor().ToString();
	}
	
}
