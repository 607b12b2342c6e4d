/*
 * Owns the running scene and an optional preloaded next scene; both are SceneCtrl slots that start
 * as SceneCtrl.EMPTY, and Update ticks only the current one. GenerateScene replaces the current
 * scene outright, optionally behind a cut-in transition, and frees cached resources in between.
 * GenerateNextScene instead builds a scene in the background, which NextScene swaps in once its
 * initialization has finished. MoveFromBattle and ClearBattleData empty the battle-wide state held
 * by other managers before a scene change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager {

	/// <summary>
	/// Both slots start as SceneCtrl.EMPTY, and the code calls Dispose and IsValid on them without
	/// null checks.
	/// </summary>
	SceneCtrl m_currentScene = SceneCtrl.EMPTY;
	SceneCtrl m_nextScene = SceneCtrl.EMPTY;

	//シーンの切り替え中
	private bool m_isTransitioning;

	public SceneManager()
	{
		
	}

	public static SceneManager GetInstance()
	{
		return GameManager.GetInstance().GetSceneManager();
	}

	public void Initialize()
	{
        
    }

	public void Update()
	{

		if (m_currentScene.IsValid ())
			m_currentScene.Update ();

	}

    /// <summary>
    /// With isTransitions, the swap runs inside the cut-in callback, so the old scene stays until
    /// SceneChangeComponent invokes it; without it, the swap happens at once.
    /// </summary>
    public void GenerateScene(GameDefines.SCENE_TYPE sceneType, Attribute attribute = null, bool isTransitions = true)
	{
		if (isTransitions)
		{
			SceneChangeComponent.StartCutIn(() => _GenerateScene(sceneType, attribute));
		}
		else
		{
			_GenerateScene(sceneType, attribute);
		}
	}

	private void _GenerateScene(GameDefines.SCENE_TYPE sceneType, Attribute attribute = null)
    {

		// The order is: dispose the old scene, sweep the general resource pool, then unload
		// Unity's unused assets. Anything the old scene let go of can then be freed before the new
		// scene starts loading.
		m_currentScene.Dispose();

		ResourceManager resMgr = GameManager.GetInstance().GetResourceManager();
		resMgr.UnLoad();

		Resources.UnloadUnusedAssets();

			// This switch and the one in GenerateNextScene accept different types: only this one
			// has language option, opening movie and auto battle, and only the other has online
			// battle.
			switch(sceneType)
			{
			case GameDefines.SCENE_TYPE.SCENE_TYPE_LANGUAGE_OPTION:
				m_currentScene = new LanguageOptionScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_LOGO:
				m_currentScene = new FSLogoScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_GAMES_TEAM_LOGO:
				m_currentScene = new GamesTeamLogoScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_PRODUCER_MESSAGE:
				m_currentScene = new ProducerMessageScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_OPENING_MOVIE:
				m_currentScene = new OpeningMovieScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_PROMOTION_VIDEO:
				m_currentScene = new PromotionVideoScene();
				break;			
			case GameDefines.SCENE_TYPE.SCENE_TYPE_TITLE:
				m_currentScene = new TitleScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU:
				m_currentScene = new MainMenuScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_RESOURCE_DOWNLOAD:
				m_currentScene = new ResourceDownloadScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_DUNGEON:
				m_currentScene = new DungeonScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_MATCHING:
				m_currentScene = new OnlineMatchingScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_TITLE_LOAD_SCENE:
				m_currentScene = new TitleLoadScene();
				break;
			case GameDefines.SCENE_TYPE.SCENE_TYPE_AUTO_BATTLE:
				m_currentScene = new AutoBattleScene();
				break;
				}
				m_currentScene.attribute = attribute;
				CoroutineManager corManager = GameManager.GetInstance().GetCoroutineManager();
				// Initialize runs as a coroutine, so the new scene becomes current at once but may
				// still be initializing over later frames.
				corManager.Coroutine(m_currentScene.Initialize());
	}

	/// <summary>
	/// 次のシーンを用意する
	/// </summary>
	/// <param name="sceneType">Scene type.</param>
	/// <param name="attribute">Attribute.</param>
	public void GenerateNextScene(GameDefines.SCENE_TYPE sceneType, Attribute attribute = null)
	{
		// Disposes any next scene prepared earlier; the current scene keeps running while the new
		// one initializes in its own coroutine.
		m_nextScene.Dispose ();

		switch(sceneType)
		{
		case GameDefines.SCENE_TYPE.SCENE_TYPE_LOGO:
			m_nextScene = new FSLogoScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_GAMES_TEAM_LOGO:
			m_nextScene = new GamesTeamLogoScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_PRODUCER_MESSAGE:
			m_nextScene = new ProducerMessageScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_PROMOTION_VIDEO:
			m_nextScene = new PromotionVideoScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_TITLE:
			m_nextScene = new TitleScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU:
			m_nextScene = new MainMenuScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_RESOURCE_DOWNLOAD:
			m_nextScene = new ResourceDownloadScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_DUNGEON:
			m_nextScene = new DungeonScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_MATCHING:
			m_nextScene = new OnlineMatchingScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_ONLINE_BATTLE:
			m_nextScene = new OnlineBattleScene();
			break;
		case GameDefines.SCENE_TYPE.SCENE_TYPE_TITLE_LOAD_SCENE:
			m_nextScene = new TitleLoadScene();
			break;
		}
		m_nextScene.attribute = attribute;
		CoroutineManager corManager = GameManager.GetInstance().GetCoroutineManager();
		corManager.Coroutine(m_nextScene.Initialize());
	}

	/// <summary>
	/// 次のシーンに遷移する
	/// </summary>
	public void NextScene() {

		// 切り替え
		if (!m_nextScene.Initialized()) {
			// If the next scene's coroutine has not finished, the call is rejected and both slots
			// are left unchanged.
			DebugLog.LogError("次のシーンが準備されていません");
			return;
		}


		// Unlike _GenerateScene, this path does not sweep ResourceManager, and it unloads unused
		// assets before the old scene is disposed.
		Resources.UnloadUnusedAssets();

		m_currentScene.Dispose ();
		m_currentScene = m_nextScene;

		// The next slot goes back to EMPTY until GenerateNextScene is called again.
		m_nextScene = SceneCtrl.EMPTY;


	}

	public bool IsGeneratedScene()
	{
		return ! SceneCtrl.IsEmpty(m_currentScene);
	}

	public void SetOnGeneratedAction(System.Action action)
	{
		// Hands action to CoroutineManager together with a coroutine that yields every frame until
		// no transition is flagged and the current slot holds a non-empty scene.
		CoroutineManager.ExecuteCoroutine(GenerateWaitCoroutine(), action);
	}

	private IEnumerator GenerateWaitCoroutine()
	{
		while(m_isTransitioning || !IsGeneratedScene()) yield return 0;
	}

	   
    public bool IsNextSceneInitialized()
    {
        return m_nextScene.Initialized();
    }

	public bool IsNextScene()
	{
		// Tests for the EmptyScene type, whereas IsGeneratedScene uses SceneCtrl.IsEmpty.
		return m_nextScene != null && !(m_nextScene is EmptyScene);
	}

	public SceneCtrl GetScene()
	{
		return m_currentScene;
	}

    public SceneCtrl GetNextScene()
    {
        return m_nextScene;
    }

    public void SetActiveNextScene(bool isActive)
    {
        if(m_nextScene!=null)
        {
            m_nextScene.SetActive(isActive);
        }
    }

	public bool GetIsTransitioning()
	{
		return m_isTransitioning;
	}

	/// <summary>
	/// Only this setter changes the flag; GenerateWaitCoroutine keeps waiting while it is true.
	/// </summary>
	public void SetIsTransitioning(bool isFlg)
	{
		m_isTransitioning = isFlg;
	}

	public void OpenMainMenuFromBattle(LoadSceneAttribute loadSceneAttr = null)
	{
		// Only the main-menu part of the load attribute is forwarded; a null argument passes null.
		MoveFromBattle (GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, loadSceneAttr != null ? loadSceneAttr.mainmenuAttr : null);
	}

    /// <summary>戦闘データをクリアしたうえで、次のシーンへ移行。</summary>
    /// <param name="sceneType">次のシーンのタイプ。</param>
    /// <param name="attr">次のシーンのAttribute。</param>
    public void MoveFromBattle(GameDefines.SCENE_TYPE sceneType, Attribute attr = null)
	{
		// Battle data is cleared before the new scene is generated, and generation uses the
		// default cut-in transition.
		ClearBattleData ();


        //次のシーン生成.
        SceneManager sceneMgr = GameManager.GetInstance().GetSceneManager();
        sceneMgr.GenerateScene(sceneType, attr);
    }

    /// <summary>戦闘に関わるデータをクリアする。</summary>
    public void ClearBattleData()
	{
		BattleStateManager           battleMgr = GameManager.GetInstance().GetBattleStateManager();
		CharacterManager             charaMgr = GameManager.GetInstance().GetCharacterManager();
		DungeonMapManager            mapMgr = GameManager.GetInstance().GetDungeonMapManager();
		BattleUIManager              uiMgr = GameManager.GetInstance().GetBattleUIManager();
		TargetManager                targetMgr = GameManager.GetInstance().GetTargetManager();
		CameraManager                camMgr = GameManager.GetInstance().GetCameraManager();
		SfxManager                   sfxMgr = GameManager.GetInstance().GetSfxManager();
		GameBattleData               sceneBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();

		// The battle state is switched off and disposed first; the other managers are then emptied
		// one by one.
		battleMgr.SetBattle (false);
		battleMgr.SetActiveState (false);
		battleMgr.Dispose ();

		camMgr.DestroyAll ();

		// ターゲットデータを削除
		targetMgr.DestroyAll ();

		//// 出現待機中のキャラクターを削除
		charaMgr.DestroyAll ();

        //// 生成したマップを削除する
		mapMgr.DestroyAll();

		//// バトルUIの削除
		uiMgr.DestroyAll ();

		//// 再生中のSEをすべて停止
		sfxMgr.DestroyAll ();

		//// 戦闘中のデータをクリアする
		sceneBattleData.Dispose ();



		// Each result or overlay UI below is a singleton that may not exist, so each is checked
		// and then asked to delete itself; TarotComponent is destroyed directly instead.
		if (StageClearComponent.GetInstance () != null) {
			StageClearComponent.GetInstance ().RequestDelete ();
		}

		if (BattleResultChangeTapComponent.GetInstance () != null) {
			BattleResultChangeTapComponent.GetInstance ().RequestDelete ();
		}

		if (BattleResultComponent.GetInstance () != null) {
			BattleResultComponent.GetInstance ().RequestDelete ();
		}

		if (BattleResultDetail1Component.GetInstance () != null) {
			BattleResultDetail1Component.GetInstance ().RequestDelete ();
		}

		if (BattleResultDetail2Component.GetInstance () != null) {
			BattleResultDetail2Component.GetInstance ().RequestDelete ();
		}

		if (BattleResultDetailBackComponent.GetInstance () != null) {
			BattleResultDetailBackComponent.GetInstance ().RequestDelete ();
		}

		if (GameOverComponent.GetInstance () != null) {
			GameOverComponent.GetInstance ().RequestDelete ();
		}

        if (TarotComponent.GetInstance() != null)
        {
            TarotComponent.GetInstance().Destroy();
        }

        LogWindow.Close (false);

		if (BossAppearanceComponent.GetInstance () != null) {
			BossAppearanceComponent.GetInstance ().RequestDestroy ();
		}

		if (RetireMenuBaseWindow.GetInstance () != null) {
			RetireMenuBaseWindow.GetInstance ().RequestDestroy ();
		}

        // Runs after every teardown above so that assets they held can be reclaimed; the network
        // socket is removed last.
        Resources.UnloadUnusedAssets ();

		GameManager.GetInstance().RemoveGameNetworkSocketIO();
	}
}
