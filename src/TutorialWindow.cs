/*
 * Runs scripted tutorial sequences as coroutines on one window instance. A chapter number set
 * before Start picks the routine. Each routine polls the scene until the expected menu exists,
 * blocks input across the scene, shows message windows and waits for them to close, then
 * re-enables one target control, copies it above the dim layer and points an arrow at it. Input is
 * blocked by _StopCollided and restored by _ActiveCollide, which toggle every active UIButton,
 * ButtonHandler and MeshCollider. Chapters 1 to 3 hand off to each other by reassigning m_routine
 * before starting the next coroutine, so Stop always targets the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// チュートリアルメッセージの制御クラス
/// </summary>
public class TutorialWindow : BaseMonoBehaviour {
	/// <summary>
	/// Single shared instance. Generate only creates a prefab while this compares equal to null,
	/// and a destroyed UnityEngine.Object compares equal to null, so a later Generate after Close
	/// builds a fresh window.
	/// </summary>
	private static TutorialWindow	_instance;
	/// <summary>
	/// Enumerator of the routine now running. It is reassigned on every chapter hand-off so Stop
	/// can halt it, and it is cleared before DestroySelf.
	/// </summary>
	private IEnumerator				m_routine;
	/// <summary>
	/// Chapter chosen through SetChapter. Start reads it to pick a routine (1 to 5; any other value
	/// starts nothing), and routines 2 and 3 read it again to send control back to an earlier
	/// routine.
	/// </summary>
	private int						m_chapter;
	/// <summary>
	/// Arrow currently on screen, if any. Every arrow helper calls _RemoveArrow first, so at most
	/// one arrow exists at a time.
	/// </summary>
	private TutorialArrowComponent	m_arrow;
	/// <summary>
	/// Value returned by IsWaitForTutorial.
	/// </summary>
	private bool					m_isMainWait;

	[SerializeField]
	private UITexture		m_blackTexture;
	/// <summary>
	/// Parent for the highlighted copies made by _ActiveButton. _ClearChildGroup empties it.
	/// </summary>
	[SerializeField]
	private GameObject		m_childGroup;
	/// <summary>
	/// Parent for the copies made by _ActiveSpriteStudioButton. It is also emptied by
	/// _ClearChildGroup.
	/// </summary>
	[SerializeField]
	private GameObject		m_spriteStudioView;
	[SerializeField]
	private GameObject		m_spriteStudioCameraObject;
	
	/// <summary>
	/// Camera object that routines instantiate on demand. _SetArrow and _SetupArrow show it,
	/// _RemoveArrow hides it, and OnDestroy destroys it. _DestroyThreshold waits for it to exist.
	/// </summary>
	private GameObject		m_tutorialCameraObject;
	/// <summary>
	/// Set by the story window's end action. Once it is true, any later run of routine 1 skips the
	/// story and the BGM change.
	/// </summary>
	private bool			m_maiStoryEnd;
	
	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <return></return>
	public static TutorialWindow	Generate()
	{
		// Lazily instantiates the prefab. Repeated calls return the same component for as long as
		// it exists.
		if( _instance == null ) {
			GameObject obj = ResourceUtility.InstantiatePrefab("Scene/Tutorial/TutorialWindow");
			_instance = obj.GetComponent<TutorialWindow>();
		}
		return _instance;
	}
	/// <summary>
	/// インスタンスゲッター.
	/// </summary>
	/// <returns>The instance.</returns>
	public static TutorialWindow	GetInstance()
	{
		// Returns null before Generate has run or after the window has been destroyed.
		return _instance;
	}

	#region 基本処理
	/// <summary>
	/// 閉じる処理
	/// </summary>
	/// <returns>The close.</returns>
	public static void				Close()
	{
		// Does nothing when no window exists.
		TutorialWindow tutorial = GetInstance();
		if(tutorial == null) return;
		
		// Stop runs before Destroy so m_routine is cleared. OnDestroy then removes the tutorial
		// camera object.
		tutorial.Stop();
		Destroy(tutorial.gameObject);
	}
	/// <summary>
	/// on destroy event
	/// </summary>
	/// <returns></returns>
	public void					OnDestroy()
	{
		// The camera object is instantiated separately by the routines, so it is destroyed here
		// along with the window.
		if(m_tutorialCameraObject != null) {
			Destroy (m_tutorialCameraObject);
		}
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	/// <returns></returns>
	public void						Start()
	{
		// Unity calls Start once, before the first Update. SetChapter must therefore run before
		// that, or m_chapter stays 0 and no routine starts.
		if(m_chapter == 1) {
			m_routine = _RoutineTutorial1();
			StartCoroutine(m_routine);
		}
		else if(m_chapter == 2) {
			m_routine = _RoutineTutorial2();
			StartCoroutine(m_routine);
		}
		else if(m_chapter == 3) {
			m_routine = _RoutineTutorial3();
			StartCoroutine(m_routine);
		}
		else if(m_chapter == 4) {
			m_routine = _RoutineAutoBattleTutorial();
			StartCoroutine(m_routine);
		}
		else if(m_chapter == 5) {
			m_routine = _RoutineNormalBattleTutorial();
			StartCoroutine(m_routine);
		}
	}
	/// <summary>
	/// Stop this instance.
	/// </summary>
	/// <returns></returns>
	public void						Stop()
	{
		// Only the routine held in m_routine is stopped. _DestroyThreshold is started without
		// being stored, so it keeps running until the object goes away.
		if(m_routine != null)
		{
			StopCoroutine( m_routine );
			m_routine = null;
		}
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	/// <returns></returns>
	public override void			Update()
	{
		base.Update();
	}
	#endregion
	
	#region ルーチン
	/// <summary>
	/// _destroythreshold this instance.
	/// </summary>
	/// <returns></returns>
	IEnumerator					_DestroyThreshold()
	{
		// Polls each frame until a routine has created the camera object, then tells the main menu
		// to call DestroyInitThreshold. Every routine creates the camera before starting this
		// coroutine, so the loop normally exits on its first check. The menu is not null-checked,
		// so callers start this only after the main menu is initialized.
		while(m_tutorialCameraObject == null) {
			yield return null;
		}
		
		MainMenuScene menu = MainMenuScene.GetInstance();
		menu.DestroyInitThreshold();
	}

	/// <summary>
	/// _routine this instance.
	/// </summary>
	/// <returns></returns>
	public IEnumerator				_RoutineTutorial1()
	{
		// The opening story plays only while m_maiStoryEnd is false. The end action flips the
		// flag, and the loop below polls it every frame.
		if(!m_maiStoryEnd) {
			StoryWindow window = StoryWindow.Show();
			window.SetEndAction(()=>{
				m_maiStoryEnd = true;
			});
			window.Initialize("story_main_01", false);
			
			while(!m_maiStoryEnd) {
				yield return null;
			}

			// The menu BGM starts only after the story ends, and only on the pass that played the
			// story.
			SoundManager.GetInstance().GenerateBGM("bgm_m01.wav", 0.0f, 0.0f);
		}

		// Unlike the other routines, this one creates the camera object without checking for an
		// existing one.
		m_tutorialCameraObject = ResourceUtility.InstantiatePrefab("Scene/Tutorial/TutorialCameraObject");

		MainMenuScene mainMenuScene = null;
		// Wait idiom used throughout: yield first, then fetch. At least one frame passes even when
		// the scene is already initialized.
		while(!(mainMenuScene != null && mainMenuScene.Initialized())) {
			yield return null;
			mainMenuScene = MainMenuScene.GetInstance();
		}

		StartCoroutine( _DestroyThreshold() );

		// Input is blocked both before and after the half-second wait. FindObjectsOfType only sees
		// active objects, so the second call catches controls that became active during the wait.
		_StopCollided();
		yield return new WaitForSeconds(0.5f);

		_StopCollided();
		
		// Each message is followed by polling _IsMsgWindow until the GUIManager no longer holds a
		// tutorial window, which keeps the messages strictly in sequence.
		_ShowMsg("TUTORIAL_MSG_001", true);
		while(_IsMsgWindow()) { yield return null; }
		
		_ShowMsg("TUTORIAL_MSG_002", true);
		while(_IsMsgWindow()) { yield return null; }
		
		_ShowMsg("TUTORIAL_MSG_003", true);
		while(_IsMsgWindow()) { yield return null; }
		
		// Rechecks that the main menu is initialized before touching its controls.
		mainMenuScene = null;
		while(!(mainMenuScene != null && mainMenuScene.Initialized())) {
			yield return null;
			mainMenuScene = MainMenuScene.GetInstance();
		}
		_StopCollided();
		
		while(_IsMsgWindow()) { yield return null; }
		
		// The sprite-studio dungeon control is copied onto the "Water" layer. The dungeon button
		// is then re-enabled, copied in front, and wired so a click clears the copies.
		_ActiveSpriteStudioButton(GameObjectUtility.FindAll("dungeon_Control"));
		_ActiveButton(GameObjectUtility.FindAll("BtnDungeon"), null);
		
		DungeonSelectMenuComponent comp = null;
		// Waits until the dungeon select menu reports isInit. A non-null instance alone is not
		// enough.
		while(!(comp != null && comp.isInit)) { yield return null; comp = DungeonSelectMenuComponent.GetInstance(); }
		
		// Removes the copies left over from the main menu step before highlighting the next
		// control.
		_ClearChildGroup();
		_StopCollided();

		yield return new WaitForSeconds(0.5f);
		_ShowMsg("TUTORIAL_MSG_004", true);
		while(_IsMsgWindow()) { yield return null; }
		
		_StopCollided();

		_ActiveButton( GameObjectUtility.FindAll("DungeonPanel(Clone)"), null );
		
		GameObject copyObject = null;
		GameObject targetObject = null;
		Vector3 pos = Vector3.one;
		DungeonSelectMenuComponent dungeon = DungeonSelectMenuComponent.GetInstance();
		
		StageElementComponent stageElement = null;
		// Waits for the first StageElementComponent under the dungeon menu. The yield follows the
		// lookup, so one more frame passes even after it is found.
		while(stageElement == null) {
			stageElement = dungeon.transform.GetComponentInChildren<StageElementComponent>();
			yield return null;
		}
		
		_ClearChildGroup();

		// The stage panel is found by name and copied in front. The copy's buttons are then
		// disabled so it serves as a display of the panel rather than a second working control.
		targetObject = GameObjectUtility.FindAll("StagePanel(Clone)");
		
		copyObject = _ActiveButton(targetObject, null);
		
		foreach(UIButton button in copyObject.GetComponentsInChildren<UIButton>())
		{ button.enabled = false; }
		foreach(MhtbButton button in copyObject.GetComponentsInChildren<MhtbButton>())
		{ button.SetEnabled(false); }
		
		DungeonSelectMenuComponent dungeonSelectMenuComponent = DungeonSelectMenuComponent.GetInstance();
		MhtbButton decideButton = null;
		
		// _StopCollided disabled every scroll view. This one is re-enabled and reset so the list
		// starts from its origin.
		UIScrollView view = dungeonSelectMenuComponent.GetScrollView().GetComponent<UIScrollView>();
		view.enabled = true;
		view.ResetPosition();

		// The arrow goes to whichever enabled button _SetArrow finds first.
		_SetArrow();
		
		// Each frame the copy is moved to the original's position, computed by adding local
		// positions up the hierarchy, so it follows the panel as the list scrolls. Example: a
		// target at (10,0,0) under a parent at (0,-200,0) under a root at (0,0,0) gives
		// (10,-200,0). Parent scale and rotation are not applied. The loop ends once the decide
		// button exists and is active in the hierarchy.
		while(decideButton == null || !decideButton.gameObject.activeInHierarchy) {
			pos = targetObject.transform.localPosition;
			Transform parent = targetObject.transform.parent;
			while(parent != null)
			{
				pos += parent.localPosition;
				parent = parent.parent;
			}
			copyObject.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
			yield return null;
			
			decideButton = dungeonSelectMenuComponent.GetDecide();
		}
		
		// With the decide button showing, the original stage panel's buttons are disabled so it
		// cannot be picked again.
		foreach(UIButton toBtn in targetObject.GetComponentsInChildren<UIButton>())
		{ toBtn.enabled = false; }
		foreach(MhtbButton toBtn in targetObject.GetComponentsInChildren<MhtbButton>())
		{ toBtn.SetEnabled(false); }
		
		// Item grid entries and the detail view lose their colliders so that only the decide
		// button remains clickable.
		MenuItemComponent[] menuItem = dungeonSelectMenuComponent.GetItemGrid().GetComponentsInChildren<MenuItemComponent>();
		
		if(menuItem != null)
		{
			foreach(MenuItemComponent menu in menuItem)
			{
				BoxCollider collider = menu.GetComponent<BoxCollider>();
				if(collider != null)
				{
					collider.enabled = false;
				}
			}
		}
		
		if(dungeonSelectMenuComponent.GetDatail() != null)
		{
			BoxCollider collider = dungeonSelectMenuComponent.GetDatail().GetComponent<BoxCollider>();
			if(collider != null)
			{
				collider.enabled = false;
			}
		}
		
		_ActiveButton(decideButton.gameObject, null);

		PartyMenuComponent party = null;
		while(party == null || !party.isInit) {
			yield return null;
			party = PartyMenuComponent.GetInstance();
		}
		
		// The bring-item button loses its MhtbButton component and gets a different sprite name,
		// so it no longer reacts to taps.
		GameObject bringButton = GameObjectUtility.FindAll("BringItemButton");
		if(bringButton != null) {
			NGUITools.Destroy(bringButton.GetComponentInChildren<MhtbButton>(true));
			bringButton.GetComponentInChildren<UISprite>().spriteName = "cmn_btn_c01_neg";
		}
		
		// The start button's collider stays off while the following messages play. It is turned
		// back on after _ActiveCollide.
		GameObject startButton = GameObjectUtility.FindAll("StartButton");
		if(startButton != null) {
			startButton.GetComponentInChildren<BoxCollider>().enabled = false;
		}
		
		// The home, back, menu and purchase buttons have their MhtbButton components destroyed
		// rather than disabled. They stay inert even after _ActiveCollide restores input.
		GameObject home = MainMenuScene.GetInstance().compornent.FindDeep("BtnSubHome");
		if(home != null) {
			NGUITools.Destroy(home.GetComponentInChildren<MhtbButton>(true));
		}
		
		GameObject back = GameObjectUtility.FindAll("BtnBack");
		if(back != null) {
			NGUITools.Destroy(back.GetComponentInChildren<MhtbButton>(true));
		}

		GameObject menuBtn = GameObjectUtility.FindAll("BtnMenu");
		if(menuBtn != null) {
			NGUITools.Destroy(menuBtn.GetComponentInChildren<MhtbButton>(true));
		}

		GameObject purchase = MainMenuScene.GetInstance().compornent.FindDeep("BtnSubWindowPurchase");
		if(purchase != null) {
			NGUITools.Destroy(purchase.GetComponentInChildren<MhtbButton>(true));
		}

		_RemoveArrow();
		
		yield return new WaitForSeconds(0.5f);
		
		_ShowMsg("TUTORIAL_MSG_005", true);
		while(_IsMsgWindow()) { yield return null; }
		
		_ShowMsg("TUTORIAL_MSG_006", true);
		while(_IsMsgWindow()) { yield return null; }

		_ShowMsg("TUTORIAL_MSG_007", true);
		while(_IsMsgWindow()) { yield return null; }

		// Restores all input, then narrows it again: the remove and leader-change buttons are
		// disabled and the start button's collider is enabled.
		_ActiveCollide();
		
		GameObject randomButtonObj = GameObjectUtility.FindAll("RemoveButton");
		if(randomButtonObj != null) {
			randomButtonObj.GetComponentInChildren<UIButton>().isEnabled = false;
		}
		
		GameObject changeButtonObj = GameObjectUtility.FindAll("BtnChangeLeader");
		if(changeButtonObj != null) {
			changeButtonObj.GetComponentInChildren<UIButton>().isEnabled = false;
		}

		GameObject startButtonObj = GameObjectUtility.FindAll("StartButton");
		if(startButtonObj != null) {
			startButtonObj.GetComponentInChildren<BoxCollider>().enabled = true;
		}
		
		_RemoveArrow();
		
		GameObject obj = null;
		// Waits for an object named PositiveButton to appear, then enables only the first button
		// with that name.
		while(obj == null) { yield return null; obj = GameObjectUtility.FindAll("PositiveButton"); }
		
		_ActiveButtonByName("PositiveButton");
		
		_RemoveArrow();
		
		_RemoveArrow();

		// Waits until the main menu instance is gone, then hands off to routine 2 through
		// m_routine so Stop still reaches it.
		while(MainMenuScene.GetInstance() != null) { yield return null; }
		
		_RemoveArrow();

		m_routine = _RoutineTutorial2();
		StartCoroutine(m_routine);
		
		yield break;
	}
	
	/// <summary>
	/// チュートリアルデータ作成の2
	/// </summary>
	/// <returns></returns>
	public IEnumerator	_RoutineTutorial2()
	{
		// Reuses the camera object when routine 1 already created it.
		if(m_tutorialCameraObject == null) {
			m_tutorialCameraObject = ResourceUtility.InstantiatePrefab("Scene/Tutorial/TutorialCameraObject");
		}

		MainMenuScene mainMenuScene = null;
		while(!(mainMenuScene != null && mainMenuScene.Initialized())) {
			yield return null;
			mainMenuScene = MainMenuScene.GetInstance();
		}

		StartCoroutine( _DestroyThreshold() );

		_StopCollided();

		yield return new WaitForSeconds(0.5f);

		// While m_chapter is still 1, control goes back to routine 1. That routine skips the story
		// once m_maiStoryEnd is set.
		if(m_chapter == 1) {
			m_routine = _RoutineTutorial1();
			StartCoroutine(m_routine);
			yield break;
		}

		_StopCollided();

		_ShowMsg("TUTORIAL_MSG_008", true);
		while(_IsMsgWindow()) { yield return null; }

		_ShowMsg("TUTORIAL_MSG_009", true);
		while(_IsMsgWindow()) { yield return null; }

		mainMenuScene = null;
		while(!(mainMenuScene != null && mainMenuScene.Initialized())) {
			yield return null;
			mainMenuScene = MainMenuScene.GetInstance();
		}
		_StopCollided();

		while(_IsMsgWindow()) { yield return null; }

		_ActiveSpriteStudioButton(GameObjectUtility.FindAll("dungeon_Control"));
		_ActiveButton(GameObjectUtility.FindAll("BtnDungeon"), null);

		DungeonSelectMenuComponent comp = null;
		while(!(comp != null && comp.isInit)) { yield return null; comp = DungeonSelectMenuComponent.GetInstance(); }

		_StopCollided();

		_ActiveButton( GameObjectUtility.FindAll("DungeonPanel(Clone)"), null );

		GameObject copyObject = null;
		GameObject targetObject = null;
		Vector3 pos = Vector3.one;
		DungeonSelectMenuComponent dungeon = DungeonSelectMenuComponent.GetInstance();

		StageElementComponent stageElement = null;
		while(stageElement == null) {
			stageElement = dungeon.transform.GetComponentInChildren<StageElementComponent>();
			yield return null;
		}

		_StopCollided();

		GameObject backObj = null;
		// Waits for the back button, then disables its UIButton. The overload used also re-aims
		// the arrow.
		while(backObj == null) { yield return null; backObj = GameObjectUtility.FindAll("BtnBack"); }

		_ActiveButton(backObj.GetComponentInChildren<UIButton>(), false);

		List<StageElementComponent> stageElementList = dungeon.GetStageElementList();
		// Waits until at least two stage elements exist. The loop below then highlights each
		// element whose stage_order is 2; if several match, the last one becomes targetObject.
		while(stageElementList.Count < 2) {
			stageElementList = dungeon.GetStageElementList();
			yield return null;
		}

		foreach(StageElementComponent element in stageElementList)
		{
			DungeonStageParam param = element.GetParam();
			if(param != null && param.stage_order == 2)
			{
				targetObject = element.gameObject;
				copyObject = _ActiveButton(element.gameObject, null);
			}
		}

		DungeonSelectMenuComponent dungeonSelectMenuComponent = DungeonSelectMenuComponent.GetInstance();
		MhtbButton decideButton = null;

		UIScrollView view = dungeonSelectMenuComponent.GetScrollView().GetComponent<UIScrollView>();
		view.enabled = true;
		view.ResetPosition();

		_SetArrow();

		while(decideButton == null || !decideButton.gameObject.activeInHierarchy) {
			pos = targetObject.transform.localPosition;
			Transform parent = targetObject.transform.parent;
			while(parent != null)
			{
				pos += parent.localPosition;
				parent = parent.parent;
			}
			copyObject.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
			yield return null;

			decideButton = dungeonSelectMenuComponent.GetDecide();
		}

		foreach(UIButton toBtn in targetObject.GetComponentsInChildren<UIButton>())
		{ toBtn.enabled = false; }
		foreach(MhtbButton toBtn in targetObject.GetComponentsInChildren<MhtbButton>())
		{ toBtn.SetEnabled(false); }

		MenuItemComponent[] menuItem = dungeonSelectMenuComponent.GetItemGrid().GetComponentsInChildren<MenuItemComponent>();

		if(menuItem != null)
		{
			foreach(MenuItemComponent menu in menuItem)
			{
				BoxCollider collider = menu.GetComponent<BoxCollider>();
				if(collider != null)
				{
					collider.enabled = false;
				}
			}
		}

		if(dungeonSelectMenuComponent.GetDatail() != null)
		{
			BoxCollider collider = dungeonSelectMenuComponent.GetDatail().GetComponent<BoxCollider>();
			if(collider != null)
			{
				collider.enabled = false;
			}
		}

		// Two extra frames pass before the decide button is highlighted.
		yield return null;
		yield return null;

		_ActiveButton(decideButton.gameObject, null);

		PartyMenuComponent party = null;
		while(party == null || !party.isInit) {
			yield return null;
			party = PartyMenuComponent.GetInstance();
		}

		// Clears the copies once the party menu is initialized.
		_ClearChildGroup();

		GameObject bringButton = GameObjectUtility.FindAll("BringItemButton");
		if(bringButton != null) {
			NGUITools.Destroy(bringButton.GetComponentInChildren<MhtbButton>(true));
			bringButton.GetComponentInChildren<UISprite>().spriteName = "cmn_btn_c01_neg";
		}

		GameObject startButton = GameObjectUtility.FindAll("StartButton");
		if(startButton != null) {
			startButton.GetComponentInChildren<BoxCollider>().enabled = false;
		}

		GameObject home = MainMenuScene.GetInstance().compornent.FindDeep("BtnSubHome");
		if(home != null) {
			NGUITools.Destroy(home.GetComponentInChildren<MhtbButton>(true));
		}

		GameObject back = GameObjectUtility.FindAll("BtnBack");
		if(back != null) {
			NGUITools.Destroy(back.GetComponentInChildren<MhtbButton>(true));
		}

		GameObject menuBtn = GameObjectUtility.FindAll("BtnMenu");
		if(menuBtn != null) {
			NGUITools.Destroy(menuBtn.GetComponentInChildren<MhtbButton>(true));
		}

		GameObject purchase = MainMenuScene.GetInstance().compornent.FindDeep("BtnSubWindowPurchase");
		if(purchase != null) {
			NGUITools.Destroy(purchase.GetComponentInChildren<MhtbButton>(true));
		}

		_RemoveArrow();

		yield return new WaitForSeconds(0.5f);

		// Only one message is shown here before input is restored with the same narrowing as
		// routine 1.
		_ShowMsg("TUTORIAL_MSG_010", true);
		while(_IsMsgWindow()) { yield return null; }

		_ActiveCollide();

		GameObject randomButtonObj = GameObjectUtility.FindAll("RemoveButton");
		if(randomButtonObj != null) {
			randomButtonObj.GetComponentInChildren<UIButton>().isEnabled = false;
		}

		GameObject changeButtonObj = GameObjectUtility.FindAll("BtnChangeLeader");
		if(changeButtonObj != null) {
			changeButtonObj.GetComponentInChildren<UIButton>().isEnabled = false;
		}

		GameObject startButtonObj = GameObjectUtility.FindAll("StartButton");
		if(startButtonObj != null) {
			startButtonObj.GetComponentInChildren<BoxCollider>().enabled = true;
		}

		_RemoveArrow();

		GameObject obj = null;
		while(obj == null) { yield return null; obj = GameObjectUtility.FindAll("PositiveButton"); }

		_ActiveButtonByName("PositiveButton");

		_RemoveArrow();

		_RemoveArrow();

		while(MainMenuScene.GetInstance() != null) { yield return null; }

		_RemoveArrow();

		// Hands off to routine 3 through m_routine.
		m_routine = _RoutineTutorial3();
		StartCoroutine(m_routine);

		yield break;
	}

	/// <summary>
	/// チュートリアルデータ作成の3
	/// </summary>
	/// <returns></returns>
	public IEnumerator	_RoutineTutorial3()
	{
		// The scene manager is fetched up front. It is used at the end to rebuild the main menu
		// after DestroySelf.
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();

		MainMenuScene mainMenuScene = null;
		while(!(mainMenuScene != null && mainMenuScene.Initialized())) {
			yield return null;
			mainMenuScene = MainMenuScene.GetInstance();
		}
		
		if(m_tutorialCameraObject == null) {
			m_tutorialCameraObject = ResourceUtility.InstantiatePrefab("Scene/Tutorial/TutorialCameraObject");
		}
		
		StartCoroutine( _DestroyThreshold() );

		_StopCollided();

		yield return new WaitForSeconds(0.5f);

		// While m_chapter is still 2, control goes back to routine 2.
		if(m_chapter == 2) {
			m_routine = _RoutineTutorial2();
			StartCoroutine(m_routine);
			yield break;
		}

		_StopCollided();

		_ShowMsg("TUTORIAL_MSG_011", true);
		while(_IsMsgWindow()) { yield return null; }
		
		bool isEnd = false;
		bool isTips1 = false;
		bool isTips2 = false;
		
		// The first callback reports a tip index: 0 and 1 set the two flags, and any other index
		// is ignored. The second callback ends the selection loop.
		CharaSelectMenuComponent.Show((int i) => {
			if(i == 0) { isTips1 = true; }
			if(i == 1) { isTips2 = true; }
			}, () => {
				isEnd = true;
		});
		
		while(_IsMsgWindow()) { yield return null; }

		while(!isEnd)
		{
			// Tip 1 is shown after half a second and is not waited on. Clearing the flag means the
			// tip shows once per callback.
			if(isTips1) {
				yield return new WaitForSeconds(0.5f);
				_ShowMsg("TUTORIAL_MSG_012", true);
				isTips1 = false;
			}
			
			// For tip 2, the OK and back colliders are disabled during the delay. They are
			// re-enabled as soon as the message is requested, not when it closes.
			if(isTips2)
			{
				GameObject btnOk = GameObjectUtility.FindAll("BtnOk");
				if(btnOk != null) {
					btnOk.GetComponentInChildren<BoxCollider>().enabled = false;
				}

				GameObject btnBack = GameObjectUtility.FindAll("BtnBack");
				if(btnBack != null) {
					btnBack.GetComponentInChildren<BoxCollider>().enabled = false;
				}

				yield return new WaitForSeconds(0.5f);
				_ShowMsg("TUTORIAL_MSG_013", true);
				
				isTips2 = false;

				if(btnOk != null) {
					btnOk.GetComponentInChildren<BoxCollider>().enabled = true;
				}

				if(btnBack != null) {
					btnBack.GetComponentInChildren<BoxCollider>().enabled = true;
				}
			}
			yield return null;
		}
		
		_ShowMsg("TUTORIAL_MSG_014", true);

		while(_IsMsgWindow()) { yield return null; }

		// m_routine is cleared before DestroySelf. The remaining lines still run within this same
		// step.
		m_routine = null;
		DestroySelf();
		
		TapjoyUtility.TrackEventTutorialComplete();
		
		// The main menu is regenerated with isCheckResource set. The final true argument is passed
		// through to GenerateScene.
		MainMenuSceneAttribute attr = new MainMenuSceneAttribute();
		attr.isCheckResource = true;
		
		//リソースチェック
		sceneManager.GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, attr, true);
		
		yield break;
	}


	/// <summary>
	/// 自動バトルチュートリアル
	/// </summary>
	/// <returns></returns>
	public IEnumerator _RoutineAutoBattleTutorial()
	{
		MainMenuScene mainMenuScene = null;
		while(!(mainMenuScene != null && mainMenuScene.Initialized()))
		{
			yield return null;
			mainMenuScene = MainMenuScene.GetInstance();
		}
		
		if(m_tutorialCameraObject == null) {
			m_tutorialCameraObject = ResourceUtility.InstantiatePrefab("Scene/Tutorial/TutorialCameraObject");
		}
		
		StartCoroutine( _DestroyThreshold() );

		_StopCollided();

		yield return new WaitForSeconds(0.5f);

		GUIManager guiManager = GUIManager.Get();
		// Shows an alert and waits until the GUIManager reports no open dialog.
		guiManager.GenerateAlertWindow("IDC_TEXT_0000301", "IDC_TEXT_0000010");
		while(guiManager.IsDialog()) { yield return null; }

		_StopBanner();

		_StopCollided();

		yield return new WaitForSeconds(0.5f);
		
		_ShowMsg("TUTORIAL_MSG_100", true);
		
		while(_IsMsgWindow()) { yield return null; }

		// _SetupArrow points the arrow at the battle button directly, instead of at the first
		// enabled button that _SetArrow would choose.
		_ActiveSpriteStudioButton(GameObjectUtility.FindAll("battle_Control"));
		_ActiveButton(GameObjectUtility.FindAll("BtnBattle"), null);
		_SetupArrow(GameObjectUtility.FindAll("BtnBattle"));

		GameObject battle = null;
		
		// Waits for the battle menu object by name before reading its button list.
		while(battle == null) {
			yield return null;
			battle = GameObjectUtility.FindAll("BattleScene(Clone)");
		}

		BattleMenuComponent battleMenuComponent = battle.GetComponent<BattleMenuComponent>();
		List<BattleMenuButtonComponent> btnList = battleMenuComponent.GetBattleMenuButtonList();

		_RemoveArrow();

		_StopCollided();

		yield return new WaitForSeconds(1.0f);
		
		_ShowMsg("TUTORIAL_MSG_101", true);
		while(_IsMsgWindow()) { yield return null; }

		_StopCollided();

		bool pushBtn = false;
		// Entry 0 of the battle menu list is highlighted here; the normal battle routine uses
		// entry 1. The copy's buttons are disabled, so the press is detected through the callback
		// registered on the original.
		GameObject buttonObj = _ActiveButton(btnList[0].gameObject, () => {
			pushBtn = true;
		});
		
		_StopButton(buttonObj);

		while(!pushBtn) { yield return null; }
		
		// After the press, input is restored and narrowed as in the earlier chapters, and the
		// home, back and menu buttons lose their MhtbButton.
		_ActiveCollide();
		
		GameObject randomButtonObj = GameObjectUtility.FindAll("RemoveButton");
		if(randomButtonObj != null) {
			randomButtonObj.GetComponentInChildren<UIButton>().isEnabled = false;
		}
		
		GameObject changeButtonObj = GameObjectUtility.FindAll("BtnChangeLeader");
		if(changeButtonObj != null) {
			changeButtonObj.GetComponentInChildren<UIButton>().isEnabled = false;
		}

		GameObject startButtonObj = GameObjectUtility.FindAll("StartButton");
		if(startButtonObj != null) {
			startButtonObj.GetComponentInChildren<BoxCollider>().enabled = true;
		}
		
		GameObject home = MainMenuScene.GetInstance().compornent.FindDeep("BtnSubHome");
		if(home != null) {
			NGUITools.Destroy(home.GetComponentInChildren<MhtbButton>(true));
		}
		
		GameObject back = GameObjectUtility.FindAll("BtnBack");
		if(back != null) {
			NGUITools.Destroy(back.GetComponentInChildren<MhtbButton>(true));
		}
		
		GameObject menuBtn = GameObjectUtility.FindAll("BtnMenu");
		if(menuBtn != null) {
			NGUITools.Destroy(menuBtn.GetComponentInChildren<MhtbButton>(true));
		}
		
		_RemoveArrow();
		
		// Scroll views stay disabled after _ActiveCollide, so they are re-enabled explicitly here.
		_ActiveAllUIScrollView();

		yield return new WaitForSeconds(1.0f);
		
		_ShowMsg("TUTORIAL_MSG_102", true);
		while(_IsMsgWindow()) { yield return null; }

		// Waits for the auto battle scene to initialize, then for the main menu to return, before
		// the closing messages.
		AutoBattleScene battleScene = null;
		while(!(battleScene != null && battleScene.Initialized())) {
			yield return null;
			battleScene = AutoBattleScene.GetInstance();
		}
		
		mainMenuScene = null;
		while(!(mainMenuScene != null && mainMenuScene.Initialized())) {
			yield return null;
			mainMenuScene = MainMenuScene.GetInstance();
		}
		
		_StopCollided();

		yield return new WaitForSeconds(1.0f);

		_ShowMsg("TUTORIAL_MSG_103", true);
		while(_IsMsgWindow()) { yield return null; }

		_ShowMsg("TUTORIAL_MSG_104", true);
		while(_IsMsgWindow()) { yield return null; }

		_ActiveCollide();

		m_routine = null;
		DestroySelf();
		
		yield break;
	}

	/// <summary>
	/// 通常バトルチュートリアル
	/// </summary>
	/// <returns></returns>
	public IEnumerator _RoutineNormalBattleTutorial()
	{
		MainMenuScene mainMenuScene = null;
		while(!(mainMenuScene != null && mainMenuScene.Initialized()))
		{
			yield return null;
			mainMenuScene = MainMenuScene.GetInstance();
		}
		
		if(m_tutorialCameraObject == null) {
			m_tutorialCameraObject = ResourceUtility.InstantiatePrefab("Scene/Tutorial/TutorialCameraObject");
		}
		
		GUIManager guiManager = GUIManager.Get();
		// Here the alert is shown before _DestroyThreshold starts; routine 4 does it the other way
		// round.
		guiManager.GenerateAlertWindow("IDC_TEXT_0000298", "IDC_TEXT_0000010");
		while(guiManager.IsDialog()) { yield return null; }
		
		StartCoroutine( _DestroyThreshold() );

		_StopCollided();

		yield return new WaitForSeconds(0.5f);

		_ShowMsg("TUTORIAL_MSG_120", true);
		while(_IsMsgWindow()) { yield return null; }

		_ActiveSpriteStudioButton(GameObjectUtility.FindAll("battle_Control"));
		_ActiveButton(GameObjectUtility.FindAll("BtnBattle"), null);
		_SetupArrow(GameObjectUtility.FindAll("BtnBattle"));
		
		GameObject battle = null;
		
		while(battle == null) {
			yield return null;
			battle = GameObjectUtility.FindAll("BattleScene(Clone)");
		}
		
		BattleMenuComponent battleMenuComponent = battle.GetComponent<BattleMenuComponent>();
		List<BattleMenuButtonComponent> btnList = battleMenuComponent.GetBattleMenuButtonList();

		_RemoveArrow();

		_StopCollided();

		yield return new WaitForSeconds(1.0f);
		
		_ShowMsg("TUTORIAL_MSG_121", true);
		while(_IsMsgWindow()) { yield return null; }

		_StopCollided();
		
		bool pushBtn = false;
		// Entry 1 of the battle menu list is highlighted, and the routine waits for the callback
		// set by a press.
		GameObject buttonObj = _ActiveButton(btnList[1].gameObject, () => {
			pushBtn = true;
		});
		
		_StopButton(buttonObj);

		while(!pushBtn) { yield return null; }
		
		_ActiveCollide();
		
		GameObject randomButtonObj = GameObjectUtility.FindAll("RemoveButton");
		if(randomButtonObj != null) {
			randomButtonObj.GetComponentInChildren<UIButton>().isEnabled = false;
		}
		
		GameObject changeButtonObj = GameObjectUtility.FindAll("BtnChangeLeader");
		if(changeButtonObj != null) {
			changeButtonObj.GetComponentInChildren<UIButton>().isEnabled = false;
		}

		GameObject startButtonObj = GameObjectUtility.FindAll("StartButton");
		if(startButtonObj != null) {
			startButtonObj.GetComponentInChildren<BoxCollider>().enabled = true;
		}

		GameObject home = MainMenuScene.GetInstance().compornent.FindDeep("BtnSubHome");
		if(home != null) {
			NGUITools.Destroy(home.GetComponentInChildren<MhtbButton>(true));
		}
		
		GameObject back = GameObjectUtility.FindAll("BtnBack");
		if(back != null) {
			NGUITools.Destroy(back.GetComponentInChildren<MhtbButton>(true));
		}
		
		GameObject menuBtn = GameObjectUtility.FindAll("BtnMenu");
		if(menuBtn != null) {
			NGUITools.Destroy(menuBtn.GetComponentInChildren<MhtbButton>(true));
		}
		
		_RemoveArrow();

		_ActiveAllUIScrollView();
		
		yield return new WaitForSeconds(1.0f);

		_ShowMsg("TUTORIAL_MSG_122", true);
		while(_IsMsgWindow()) { yield return null; }
		
		OnlineMatchingScene matchingScene = null;
		// Waits for the matching scene, then for the online battle scene.
		while(!(matchingScene != null && matchingScene.Initialized())) {
			yield return null;
			matchingScene = OnlineMatchingScene.GetInstance();
		}

		mainMenuScene = null;
		OnlineBattleScene battleScene = null;
		// If an initialized main menu appears before the battle scene, m_routine is cleared and
		// DestroySelf is called from inside the loop.
		while(!(battleScene != null && battleScene.Initialized())) {
			yield return null;
			battleScene = OnlineBattleScene.GetInstance();

			mainMenuScene = MainMenuScene.GetInstance();
			if(mainMenuScene != null && mainMenuScene.Initialized())
			{
				m_routine = null;
				DestroySelf();
			}
		}
		
		// After the battle, waits for the main menu before showing the closing messages.
		while(!(mainMenuScene != null && mainMenuScene.Initialized())) {
			yield return null;
			mainMenuScene = MainMenuScene.GetInstance();
		}
		
		yield return new WaitForSeconds(1.0f);		

		_ShowMsg("TUTORIAL_MSG_123", true);
		while(_IsMsgWindow()) { yield return null; }

		_ShowMsg("TUTORIAL_MSG_124", true);
		while(_IsMsgWindow()) { yield return null; }

		m_routine = null;
		DestroySelf();

		yield break;
	}
	#endregion

	#region 操作
	/// <summary>
	/// Actives the collide.
	/// </summary>
	private void					_ActiveCollide()
	{
		// Closes any open message window and removes the arrow, then enables all buttons and
		// panels. Scroll views are disabled even here; routines re-enable them through
		// _ActiveAllUIScrollView.
		GUIManager uiManager = GameManager.GetInstance().GetGUIManager();
		uiManager.CloseTutorialWindow();
		_RemoveArrow();

		_StopAllUIScrollView();
		_StopAllButton(true);
		_StopAllPanel(true);
	}
	/// <summary>
	/// _StopBanner
	/// </summary>
	/// <returns></returns>
	void							_StopBanner()
	{
		MainMenuScene mainmenu = MainMenuScene.GetInstance();
		if(mainmenu == null) return;
	}
	/// <summary>
	/// Stops the collided.
	/// </summary>
	private void					_StopCollided()
	{
		// Closes any open tutorial message window, so routines call this before _ShowMsg, never
		// while waiting on a message. Then disables all scroll views, buttons and panels.
		GUIManager uiManager = GameManager.GetInstance().GetGUIManager();
		uiManager.CloseTutorialWindow();
		_RemoveArrow();
		
		_StopAllUIScrollView();
		_StopAllButton(false);
		_StopAllPanel(false);
	}
	/// <summary>
	/// Stops all UI scroll view.
	/// </summary>
	private void					_StopAllUIScrollView()
	{
		// FindObjectsOfType only returns active objects. Anything inactive at this call keeps its
		// state.
		var uiScrollViewList = GameObject.FindObjectsOfType<UIScrollView>().ToList();
		
		uiScrollViewList.ForEach(delegate (UIScrollView v) {
			v.enabled = false;
		});
	}
	/// <summary>
	/// Actives all UI scroll view.
	/// </summary>
	private void					_ActiveAllUIScrollView()
	{
		var uiScrollViewList = GameObject.FindObjectsOfType<UIScrollView>().ToList();
		
		uiScrollViewList.ForEach(delegate (UIScrollView v) {
			v.enabled = true;
		});
	}
	/// <summary>
	/// Stops all button.
	/// </summary>
	private void					_StopAllButton(bool isActive)
	{
		// Toggles both NGUI UIButton.isEnabled and ButtonHandler.enabled. Banner scrolling is
		// disabled whatever isActive is, while the hint button's collider follows isActive.
		var uiButtonList = GameObject.FindObjectsOfType<UIButton>().ToList();
		var buttonHandlerList = GameObject.FindObjectsOfType<ButtonHandler>().ToList();
		
		uiButtonList.ForEach(delegate (UIButton b) {
			b.isEnabled = isActive;
		});
		
		buttonHandlerList.ForEach(delegate (ButtonHandler b) {
			b.enabled = isActive;
		});
		
		MainMenuScene mainMenu = MainMenuScene.GetInstance();
		MainMenuCompornent main = mainMenu == null ? null : mainMenu.compornent;
		if(main != null) {
			main.SetEnabledBannerScroll(false);
		}
		
		GameObject hintBtn = GameObjectUtility.FindAll("hintBtn");
		if(hintBtn != null) {
			BoxCollider collider = hintBtn.GetComponent<BoxCollider>();
			if(collider != null) {
				collider.enabled = isActive;
			}
		}
	}
	/// <summary>
	/// Stops all button.
	/// </summary>
	private void					_StopAllPanel(bool isActive)
	{
		// Toggles every active MeshCollider in the scene, including map panels. _ActivePanelByPos
		// re-enables a single one afterwards.
		var uiPanelList = GameObject.FindObjectsOfType<MeshCollider>().ToList();
		
		uiPanelList.ForEach(delegate (MeshCollider b) {
			b.enabled = isActive;
		});
	}
	/// <summary>
	/// Stops the button.
	/// </summary>
	private void					_StopButton(GameObject target)
	{
		// Disables the buttons on the target and its descendants. Colliders are left as they are.
		foreach(UIButton button in target.GetComponentsInChildren<UIButton>())
		{ button.enabled = false; }
		foreach(MhtbButton button in target.GetComponentsInChildren<MhtbButton>())
		{ button.SetEnabled(false); }
	}
	/// <summary>
	/// Actives the button.
	/// </summary>
	/// <param name="button">Button.</param>
	/// <param name="active">If set to <c>true</c> active.</param>
	private void					_ActiveButton(UIButton button, bool active = true)
	{
		// With active false, the following _SetArrow points at whichever other button is still
		// enabled.
		button.isEnabled = active;
		_SetArrow();
	}
	/// <summary>
	/// Clears the child group.
	/// </summary>
	public void						CallClearChildGroup()
	{
		_ClearChildGroup();
	}
	/// <summary>
	/// Clears the child group.
	/// </summary>
	private void					_ClearChildGroup()
	{
		// Destroys every direct child of both copy groups, then removes the arrow. Destroy is
		// deferred, so enumerating the children while destroying them works.
		foreach(Transform t in m_childGroup.transform)
		{ Destroy(t.gameObject); }
		foreach(Transform t in m_spriteStudioView.transform)
		{ Destroy(t.gameObject); }
		
		_RemoveArrow();
	}
	/// <summary>
	/// Actives the button.
	/// </summary>
	/// <param name="target">Target.</param>
	private void					_ActiveSpriteStudioButton(GameObject target)
	{
		// The copy keeps its original local values, is reparented under the sprite-studio view,
		// and has only itself and its direct children moved to the "Water" layer.
		GameObject copyObject = Instantiate(target) as GameObject;
		copyObject.layer = LayerMask.NameToLayer("Water");
		copyObject.transform.parent = m_spriteStudioView.transform;

		foreach(Transform t in copyObject.transform)
		{
			t.gameObject.layer = LayerMask.NameToLayer("Water");
		}
	}
	/// <summary>
	/// Actives the button.
	/// </summary>
	/// <returns>The button.</returns>
	/// <param name="target">Target.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="active">If set to <c>true</c> active.</param>
	private GameObject				_ActiveButton(GameObject target, Action callback = null, bool active = true, bool setupCallbck = true)
	{
		// The original and its direct children move to the InFrontUIEffect layer. Toggling the
		// original off and on re-runs its components' disable and enable handlers.
		target.layer = LayerMask.NameToLayer("InFrontUIEffect");
		
		foreach(Transform t in target.transform)
		{
			t.gameObject.layer = LayerMask.NameToLayer("InFrontUIEffect");
		}

		target.SetActive(false);
		target.SetActive(true);

		// The copy is made after relayering, so it starts on the front layer under the child
		// group. Its scale is forced to one, and its position is set to the summed local positions
		// of the original's ancestors.
		GameObject copyObject = Instantiate(target) as GameObject;
		copyObject.layer = LayerMask.NameToLayer("InFrontUIEffect");
		copyObject.transform.parent = m_childGroup.transform;

		foreach(Transform t in copyObject.transform)
		{
			t.gameObject.layer = LayerMask.NameToLayer("InFrontUIEffect");
		}

		copyObject.transform.localScale = Vector3.one;
		var pos = target.transform.localPosition;
		Transform parent = target.transform.parent;
		while(parent != null)
		{
			pos += parent.localPosition;
			parent = parent.parent;
		}
		copyObject.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
		
		// Click handlers go on the original's buttons, not the copy's. Each call adds another
		// callback handler and, when setupCallbck is true, a _ClearChildGroup handler, so repeated
		// calls on the same target stack handlers.
		foreach(UIButton btn in target.GetComponentsInChildren<UIButton>())
		{
			btn.enabled = active;
			
			EventDelegate.Add(btn.onClick, delegate() {
				callback.Call();
			});

			if(setupCallbck) {
				EventDelegate.Add(btn.onClick, _ClearChildGroup);
			}
		}
		
		foreach(MhtbButton btn in target.GetComponentsInChildren<MhtbButton>())
		{
			btn.SetEnabled(active);
			
			
			EventDelegate.Add(btn.onClick, delegate() {
				callback.Call();
			});

			if(setupCallbck) {
				EventDelegate.Add(btn.onClick, _ClearChildGroup);
			}
		}
		
		_SetArrow();

		// Returns the copy. Callers use it to keep it aligned with the original or to disable its
		// buttons.
		return copyObject;
	}
	/// <summary>
	/// Actives the button by name.
	/// </summary>
	/// <param name="name">Name.</param>
	private void					_ActiveButtonByName(string name, bool isActive = true, int index = 0)
	{
		var uiButtonList = GameObject.FindObjectsOfType<UIButton>().ToList();
		var buttonHandlerList = GameObject.FindObjectsOfType<ButtonHandler>().ToList();
		
		// Among the buttons with the given name, only the one at position index in
		// FindObjectsOfType order is set; the rest are untouched. ToList forces the deferred
		// Select, so without it no assignment would run.
		uiButtonList.Where(b => b.name == name).Select((b, i) => (i == index ? b.isEnabled = isActive : isActive)).ToList();
		buttonHandlerList.Where(b => b.name == name).Select((b, i) => (i == index ? b.enabled = isActive : isActive)).ToList();
		
		_SetArrow();
	}
	/// <summary>
	/// Actives the button by name.
	/// </summary>
	/// <param name="name">Name.</param>
	private void					_ActiveButtonByParentName(string name, bool isActive = true)
	{
		var uiButtonList = GameObject.FindObjectsOfType<UIButton>().ToList();
		var buttonHandlerList = GameObject.FindObjectsOfType<ButtonHandler>().ToList();
		
		// Sets every button whose parent has the given name. As above, ToList is what makes the
		// Select side effects run.
		uiButtonList.Where(b => b.transform.parent.name == name).Select(b => b.isEnabled = isActive).ToList();
		buttonHandlerList.Where(b => b.transform.parent.name == name).Select(delegate(ButtonHandler b) {
			bool enable = isActive;
			b.enabled = enable;
			return enable;
		}).ToList();
		
		_SetArrow();
	}
	/// <summary>
	/// Actives the panel.
	/// </summary>
	private void					_ActivePanelByPos(int x, int y)
	{
		// Blocks everything, then enables the collider of the map panel at (x, y). With no button
		// enabled, _SetArrow falls through to that panel.
		_StopCollided();
		
		DungeonMapCtrl ctrl = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		PanelParts parts = ctrl.GetMapParts(x, y);
		MeshCollider collider = parts.GetMapObject().GetComponent<MeshCollider>();
		
		collider.enabled = true;
		
		_SetArrow();
	}
	/// <summary>
	/// Sets the arrow.
	/// </summary>
	private void					_SetArrow()
	{
		// Aims at the first enabled UIButton, else the first enabled ButtonHandler, else the first
		// enabled MeshCollider. When several are enabled, the search order decides which one is
		// chosen.
		_RemoveArrow();
		
		UIButton uiButton = GameObject.FindObjectsOfType<UIButton>().ToList().Find(b => b.isEnabled);
		ButtonHandler buttonHandler = GameObject.FindObjectsOfType<ButtonHandler>().ToList().Find(b => b.enabled);
		MeshCollider uiPanel = GameObject.FindObjectsOfType<MeshCollider>().ToList().Find(m => m.enabled);
		
		if(uiButton != null || buttonHandler != null)
		{
			GameObject obj = uiButton != null ? uiButton.gameObject : buttonHandler.gameObject;
			
			BoxCollider b = obj.GetComponent<BoxCollider>();
			
			m_arrow = TutorialArrowComponent.Generate();
			m_arrow.transform.parent = this.transform;
			m_arrow.gameObject.ResetTransform();
			
			UISprite s = m_arrow.gameObject.GetComponent<UISprite>();
			
			m_tutorialCameraObject.SetActive(true);
			
			// World x is scaled by 540 into UI units, and the arrow sits beside the collider on
			// the side facing screen centre. Example: x 0.5, collider width 200 and arrow width 60
			// give 270 - 100 - 30 = 140 at angle 0. A negative x places the arrow on the right
			// side, rotated 180.
			if (b.transform.position.x >= 0) {
				m_arrow.Initialize(
					b.transform.position.x * 540.0f - b.size.x / 2 - s.width / 2f, 
					b.transform.position.y * 540.0f, 
					0.0f);
			} else {
				m_arrow.Initialize(
					b.transform.position.x * 540.0f + b.size.x / 2 + s.width / 2f, 
					b.transform.position.y * 540.0f, 
					180.0f);
			}
		}
		else if(uiPanel != null)
		{
			// Panel case: the arrow is parented under the panel's child named UIRoot and placed by
			// InitializeToMap.
			m_arrow = TutorialArrowComponent.Generate();
			m_arrow.transform.parent = uiPanel.transform.Find("UIRoot");
			m_arrow.gameObject.ResetTransform();
			m_arrow.InitializeToMap();
		}
	}
	/// <summary>
	/// Sets the arrow.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void					_SetupArrow(GameObject obj)
	{
		_RemoveArrow();
		
		// Uses the first BoxCollider under the given object and the same placement rule as
		// _SetArrow.
		BoxCollider b = obj.GetComponentInChildren<BoxCollider>();

		m_arrow = TutorialArrowComponent.Generate();
		m_arrow.transform.parent = this.transform;
		m_arrow.gameObject.ResetTransform();
		
		UISprite s = m_arrow.gameObject.GetComponent<UISprite>();

		m_tutorialCameraObject.SetActive(true);

		if (b.transform.position.x >= 0) {
			m_arrow.Initialize(
				b.transform.position.x * 540.0f - b.size.x / 2 - s.width / 2f, 
				b.transform.position.y * 540.0f, 
				0.0f);
		} else {
			m_arrow.Initialize(
				b.transform.position.x * 540.0f + b.size.x / 2 + s.width / 2f, 
				b.transform.position.y * 540.0f, 
				180.0f);
		}
	}
	/// <summary>
	/// Sets the arrow.
	/// </summary>
	/// <param name="name">Name.</param>
	private void					_SetArrowToWidget(string name)
	{
		_RemoveArrow();
		
		GameObject obj = GameObjectUtility.FindAll(name);
		
		// Same placement rule, but the target's UISprite width replaces the collider width. The
		// tutorial camera is not shown here.
		UISprite b = obj.GetComponent<UISprite>();

		m_arrow = TutorialArrowComponent.Generate();
		m_arrow.transform.parent = this.transform;
		m_arrow.gameObject.ResetTransform();
		
		UISprite s = m_arrow.gameObject.GetComponent<UISprite>();
		
		if (b.transform.position.x >= 0) {
			m_arrow.Initialize(
				b.transform.position.x * 540.0f - b.width / 2f - s.width / 2f, 
				b.transform.position.y * 540.0f, 
				0.0f);
		} else {
			m_arrow.Initialize(
				b.transform.position.x * 540.0f + b.width / 2f + s.width / 2f, 
				b.transform.position.y * 540.0f, 
				180.0f);
		}
	}
	/// <summary>
	/// Removes the arrow.
	/// </summary>
	private void					_RemoveArrow()
	{
		// Hides the tutorial camera and destroys the arrow. Calling it again changes nothing more.
		if(m_tutorialCameraObject != null) {
			m_tutorialCameraObject.SetActive(false);
		}

		if(m_arrow != null)
		{
			NGUITools.Destroy(m_arrow.gameObject);
			m_arrow = null;
		}
	}
	/// <summary>
	/// Determines whether this instance is wait input.
	/// </summary>
	/// <returns><c>true</c> if this instance is wait input; otherwise, <c>false</c>.</returns>
	private bool					_IsWaitInput()
	{
		BattleStateManager ctrl = GameManager.GetInstance().GetBattleStateManager();
		// True while the character battle state is waiting for input.
		return ctrl.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT;
	}
	/// <summary>
	/// Determines whether this instance is wait action.
	/// </summary>
	/// <returns><c>true</c> if this instance is wait action; otherwise, <c>false</c>.</returns>
	private bool					_IsWaitAction()
	{
		BattleStateManager ctrl = GameManager.GetInstance().GetBattleStateManager();
		// True while waiting for an action or when an action begins.
		return ctrl.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_ACTION || ctrl.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_ACTION_BEGIN;
	}
	
	/// <summary>
	/// Determines whether this instance is message window.
	/// </summary>
	/// <returns><c>true</c> if this instance is message window; otherwise, <c>false</c>.</returns>
	private bool					_IsMsgWindow()
	{
		GUIManager ctrl = GameManager.GetInstance().GetGUIManager();
		// The presence of a tutorial window in the GUIManager is the wait condition every routine
		// polls after _ShowMsg.
		return ctrl.GetTutorialWindow() != null;
	}
	
	/// <summary>
	/// Shows the message.
	/// </summary>
	/// <param name="key">Key.</param>
	private void					_ShowMsg(string key, bool isClick = false)
	{
		GUIManager ctrl = GameManager.GetInstance().GetGUIManager();
		// Passes OnClose as the close callback and forwards isClick unchanged.
		ctrl.GenerateTutorialMessageWindow(key, OnClose, isClick);
	}

	private void					OnClose()
	{
		// Plays a sound effect by numeric id when a message closes.
		SoundManager.GetInstance().GenerateSE(250, 0.0f, false);
	}

	/// <summary>
	/// Players the turn act count.
	/// </summary>
	/// <param name="count">Count.</param>
	private void					PlayerTurnActCount(int count)
	{
		CharacterManager ctrl = GameManager.GetInstance().GetCharacterManager();
		CharacterCtrl player = ctrl.GetPlayer();
		// Writes count into the player's turn action count value.
		player.GetActionProperties().SetValue(CharacterDefine.VALUE_TYPE.VALUE_TYPE_N_TURN_ACT_COUNT, count);
	}
	#endregion
	
	#region public
	public void		WaitForTutorial()
	{
	}
	
	public bool		IsWaitForTutorial()
	{
		// Returns m_isMainWait.
		return m_isMainWait;
	}
	
	public void		SetChapter(int chapter)
	{
		// Must be called before Start runs. Routines 2 and 3 also read it later to decide whether
		// to send control back.
		m_chapter = chapter;
	}
	
	#endregion
}
