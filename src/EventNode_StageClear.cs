/*
 * Runs the stage-clear sequence. Begin notifies onStageClear listeners and starts the clear
 * cut-in, and the cut-in's NextState callback ends the node and leaves battle for the main menu.
 * Update is empty, so the node ends only through that callback.
 */
using UnityEngine;

public class EventNode_StageClear : EventNode
{
	bool m_isEscape = false;

	public override void Begin()
	{
		ActionUtility.Calls( EventManager.GetInstance().onStageClear );
		StageClearComponent.StartCutIn( NextState, m_isEscape);
		base.Begin();
	}

	public void SetIsEscape(bool isEscape)
	{
		m_isEscape = isEscape;
	}

	public override void Update(){ }

	public void NextState()
	{
		m_state = StateDefine.EVENT_STATE.EVENT_STATE_END;
		GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData();
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
        //ダンジョンのステージをマネージャーから呼びます
        DungeonMapManager dungeonManager = GameManager.GetInstance().GetDungeonMapManager();
        // A tutorial window or a pending unlock event sends the player straight to the main menu.
        // Otherwise the menu opens with the jail hero id and a hook that moves to the dungeon
        // select screen for the cleared dungeon's type and changes its background.
        if (TutorialWindow.GetInstance() != null || _IsUnlockEvent() == true )
        {
			sceneManager.MoveFromBattle(GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, null);
        }
        else
        {
			MainMenuSceneAttribute menuAttr = new MainMenuSceneAttribute();
			menuAttr.resqueHeroId = dungeonData.GetJailHeroId();
			menuAttr.onGeneratedAction = () =>
			{
				//ダンジョン名を設定する
				DungeonSelectMenuComponent dungeonSelectMenu = null;
				if( dungeonManager != null ){
					dungeonSelectMenu = DungeonSelectMenuComponent.ChangeScene((DungeonSelectMenuDefines.DUNGEON_TYPE)dungeonManager.GetDungeonType());
				}else{
					//デバッグ時はダンジョンマネージャーが生成されないので、チュートリアルから行く分には、ここが拾われる
					dungeonSelectMenu = DungeonSelectMenuComponent.ChangeScene(DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_NONE);
				}
				dungeonSelectMenu.ChangeDungeonBackground();
			};

			LoadSceneAttribute attrOption = new LoadSceneAttribute();
			attrOption.callSceneName = "ダンジョンクリア後";
			attrOption.mainmenuAttr = menuAttr;
			sceneManager.OpenMainMenuFromBattle(attrOption);
        }
	}

    /// <summary>
    /// Returns true only when the current stage id is one of two fixed ids and the matching flag,
    /// multi battle or auto battle, is still unset; without a dungeon map manager it returns false.
    /// </summary>
    private bool _IsUnlockEvent()
    {
        GameUserData userData               = GameManager.GetInstance().GetGameDataManager().GetUserData();
        DungeonMapManager dugeonManager     = GameManager.GetInstance().GetDungeonMapManager();
        if( dugeonManager == null )
        {
            return false;
        }
        DungeonStageParam stageParam        = dugeonManager.GetStageParam();

        if( userData.isUnlockedMultiBattle == false && stageParam.id == 200450 )
        {
            return true;
        }

        if( userData.isUnlockedAutoBattle == false && stageParam.id == 200250 )
        {
            return true;
        }

        return false;
    }
}
