/*
 * Builds and drives the five item-slot buttons of the dungeon battle UI on top of the shared
 * UserGUIComponent behaviour. Initialize registers the item grid as a menu for the item-select
 * state and then fills the grid from the current DungeonScene's item list. A tap on a filled slot
 * marks that slot as selected and switches the UI state to item use. Update deselects the slots
 * once the state leaves item use. A dungeon-continue event rebuilds the controls for the player
 * hero, whether it is dead or alive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DungeonUIComponent : UserGUIComponent {
	
	[SerializeField]
	private UIGrid m_gridItemButtons;

	/// <summary>
	/// Holds BATTLE_UI_STATE_USE_ITEM only between an item tap and the next state change, so Update
	/// resets the buttons once per use.
	/// </summary>
	private BattleUIDefine.BATTLE_UI_STATE m_oldBattleUiState;

	/// <summary>
	/// Index of the next slot while the grid is being built; it also picks which owned item fills
	/// that slot.
	/// </summary>
	private int m_itemCount;

	public override void Awake() {
		base.Awake();
		GameObjectUtility.SetActive(m_gridItemButtons, false);
		EventManager eventManager = GameManager.GetInstance().GetEventManager();
		// Paired with the Remove in OnDestroy so a destroyed component is not called back on
		// continue.
		eventManager.onDungeonContinue.Add(_OnDungeonContinue);
	}

	public override void OnDestroy() {
		base.OnDestroy();
		EventManager eventManager = GameManager.GetInstance().GetEventManager();
		eventManager.onDungeonContinue.Remove(_OnDungeonContinue);
	}

	public override void Initialize() {
		base.Initialize();

		// Ties the item grid to BATTLE_UI_STATE_ITEM_SELECT in the menu list held by the base
		// class.
		UserGUIComponent.SELECT_MENU_INFO selectItemMenuInfo = new SELECT_MENU_INFO();
		selectItemMenuInfo.parrent = m_gridItemButtons.gameObject;
		selectItemMenuInfo.stateList = new List<BattleUIDefine.BATTLE_UI_STATE>();
		selectItemMenuInfo.stateList.Add(BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_ITEM_SELECT);
		m_menuInfoList.Add(selectItemMenuInfo);

		_BuildItemButtons();
	}

	protected override void OnClickOptionButton() {
		base.OnClickOptionButton();
		RetireMenuBaseWindow window = RetireMenuBaseWindow.Show();
		window.ShowRetireButton();
	}

	public override void Update() {
		base.Update();	
		// Fires only on the first frame after the state leaves item use; after that the stored
		// state no longer equals USE_ITEM, so the check fails.
		if( m_oldBattleUiState == BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_ITEM &&
			m_oldBattleUiState != m_battleUiState )
		{
			ResetButton();
			m_oldBattleUiState = m_battleUiState;
		}
	}

	private void _BuildItemButtons() {
		// Resetting to zero lets ReloadItemSlot rebuild from the first item again.
		m_itemCount = 0;

		m_gridItemButtons.Clear();
		_AddItemButton( BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_1 );
		_AddItemButton( BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_2 );
		_AddItemButton( BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_3 );
		_AddItemButton( BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_4 );
		_AddItemButton( BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_5 );
		m_gridItemButtons.Reposition();

	}

	private void _AddItemButton( BattleUIDefine.BEHAVIOUR_TYPE behaviour ) {
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		DungeonScene dungeonScene = GameManager.GetInstance().GetSceneManager().GetScene() as DungeonScene;
		List<UserDungeonItemParam> userDungeonItems = dungeonScene.GetUserDungeonItemList();

		DungeonItemButton button = null;
		// With three owned items, slots ITEM_1 to ITEM_3 are bound to list entries 0 to 2, and
		// slots ITEM_4 and ITEM_5 get empty buttons.
		if( userDungeonItems.Count > m_itemCount ) {
			UserDungeonItemParam userDungeonItem = userDungeonItems[m_itemCount];
			ItemParam itemParam = paramManager.GetItemParam( userDungeonItem.item_id );

			// Copies the counter so each click closure keeps its own index and not the value after
			// later increments.
			int itemIndex = m_itemCount;
			button = DungeonItemButton.CreateInstance( behaviour, itemParam );
			// Filled slots start disabled; SetEnabledButtons turns on only buttons that have both
			// an item and an item action.
			button.SetEnabled( false );
			button.SetClickAction( delegate () { _SelectUseItem( itemIndex ); } );
			button.SetLongTapAction(
				delegate ()
				{
					m_lblSkillName.text = itemParam.name;
					m_lblSkillText.text = itemParam.text;
					m_lblSkillType.text = ( (BelongingsMenuDefines.BELONGINGS_ITEM_CATEGORY)itemParam.item_type ).GetText();
					GameObjectUtility.SetActive( m_skillWindowObj, true );
				}
			);
			button.SetReleaseLongTapAction(
				delegate ()
				{
					GameObjectUtility.SetActive( m_skillWindowObj, false );
				}
			);
		}
		else {
			button = DungeonItemButton.CreateInstance( behaviour );
		}
		button.transform.parent = m_gridItemButtons.transform;
		button.transform.localScale = Vector3.one;

		UserGUIComponent.SELECT_BEHAVIOUR_INFO selectButtonInfo = new SELECT_BEHAVIOUR_INFO();
		selectButtonInfo.behaviourType = behaviour;
		// Appends one entry for every slot, filled or empty, in the order the slots are built.
		m_selectBehaviourList.Add( selectButtonInfo );

		m_itemCount++;
	}

	private void _SelectUseItem( int itemIndex ) {
		BattleUIDefine.BEHAVIOUR_TYPE useBehaviour = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NONE;

		CharacterManager characterManager = GameManager.GetInstance().GetCharacterManager();
		HeroCtrl hero = characterManager.GetHero( m_playerType ,CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
		CharacterOperator chrOperator = hero.GetOperator();
		ChrUIManipurator manipurator = chrOperator.GetManipurator() as ChrUIManipurator;
		if( manipurator != null ) {
			// Clears any selection held by the hero's manipulator and by this component, so only
			// the item remains chosen.
			manipurator.ClearSelect();
		}
		_ClearSelect();

		// Maps indices 0 to 4 to ITEM_1 to ITEM_5. Any other index leaves NONE, so no button
		// matches and every slot is deselected.
		switch( itemIndex ) {
			case 0:
				useBehaviour = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_1;
				break;
			case 1:
				useBehaviour = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_2;
				break;
			case 2:
				useBehaviour = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_3;
				break;
			case 3:
				useBehaviour = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_4;
				break;
			case 4:
				useBehaviour = BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_5;
				break;
		}

		foreach( Transform childTransform in m_gridItemButtons.GetChildList() ) {
			DungeonItemButton button = childTransform.GetComponentInChildren<DungeonItemButton>();
			if( button == null ) {
				continue;
			}
			if( button.GetBehaviourType() == useBehaviour ) {
				button.Select();
			}
			else {
				button.Deselect();
			}
		}

		// Both the current and the stored state are set to USE_ITEM, which arms the reset check in
		// Update.
		m_selectBehaviourType = useBehaviour;
		m_battleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_ITEM;
		m_oldBattleUiState = BattleUIDefine.BATTLE_UI_STATE.BATTLE_UI_STATE_USE_ITEM;
	}

	public void ReloadItemSlot() {
		_BuildItemButtons();
	}

	public void ResetButton() {
		foreach( Transform childTransform in m_gridItemButtons.GetChildList() ) {
			DungeonItemButton button = childTransform.GetComponentInChildren<DungeonItemButton>();
			if( button != null ) {
				button.Deselect();
			}
		}
	}

	protected override void SetEnabledButtons( bool enabled ) {
		base.SetEnabledButtons( enabled );
		// Skips children without a DungeonItemButton and slots without an item or action, so empty
		// slots stay as they were built.
		foreach( Transform childTransform in m_gridItemButtons.GetChildList() ) {
			DungeonItemButton button = childTransform.GetComponentInChildren<DungeonItemButton>();
			if( button == null ) {
				continue;
			}
			if( button.item == null ) {
				continue;
			}
			if( button.itemAction == null ) {
				continue;
			}
			button.SetEnabled( enabled );
		}
	}

	public override void OnBeginYourTurn( int charaHandle ) {
		base.OnBeginYourTurn( charaHandle );
	}

	protected override void ShowUI() {
		base.ShowUI();
		GameObjectUtility.SetActive( (m_gridItemButtons.gameObject), true );
		GameObjectUtility.SetActive( m_toggleAuto, true );
		MhtbButton button = m_toggleAuto.GetComponentInChildren<MhtbButton>();
		if( button != null ) {
			button.SetEnableHover( false );
		}
	}

	public void SetJailKey( bool active ) {
	}

	private void _OnDungeonContinue() {
		CharacterManager chaManager = GameManager.GetInstance().GetCharacterManager();
		// Takes the hero whether it is dead or alive, then rebuilds its behaviour buttons, enables
		// them and rebinds the character view.
		CharacterCtrl chara = chaManager.GetDeadOrAliveHero( m_playerType, CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER );
		_BuildBehaviourButtons( chara );
		SetEnabledButtons( true );
		m_activeCharaView.SetCharacterCtrl( chara );
	}
}
