/*
 * Runs the party formation screen, where the player fills a leader slot and two buddy slots from a
 * scrollable list of owned heroes and then starts a quest, an online battle or an auto battle.
 * Start registers the instance and requests the player's hero data from the server, and the
 * response drives Initialize, which parses the JSON, builds one list wrapper per hero, loads the
 * three-slot character model and adjusts the buttons to the display mode. After that, every change
 * runs through _UpdateList, _UpdateAssign and _UpdateSelect in that order. Taps on icons and slots
 * turn into a slot-to-hero-id dictionary. That dictionary is compacted and either sent to the
 * edit_party API or, in a tutorial dungeon, stored locally. Icon contents are created lazily, one
 * per frame, by an enumerator that Update steps by hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Component of Party Menu.
/// </summary>
public class PartyMenuComponent : SubMenuComponent
{
	#region Private or protected properties
	/// <summary>
	/// Party Menu instance.
	/// </summary>
	private static PartyMenuComponent _instance;
	#endregion
	
	#region Public properties
	#region Enum
	#endregion

	#region Serialize members
	/// <summary>
	/// Group definition of Party form.
	/// </summary>
	[SerializeField]
	private MhtbToggleGroup		m_partyTypeGroup;

	/// <summary>
	/// Definition of Normal party form.
	/// </summary>
	[SerializeField]
	private MhtbToggle			m_partyNormal;

	/// <summary>
	/// Definition of AI party form.
	/// </summary>
	[SerializeField]
	private MhtbToggle			m_partyAi;

	/// <summary>
	/// Table UI component for button.
	/// </summary>
	[SerializeField]
	private UITable				m_tblButtons;
	
	/// <summary>
	/// ScrollView UI component.
	/// </summary>
	[SerializeField]
	private UIScrollView		m_scrollView;
	
	/// <summary>
	/// Grid UI component.
	/// </summary>
	[SerializeField]
	private UIGrid				m_grid;
	
	/// <summary>
	/// Component of PartyDetail.
	/// </summary>
	[SerializeField]
	private PartyDetailComponent	m_partyDetail;
	
	/// <summary>
	/// Button definition of remove character.
	/// </summary>
	[SerializeField]
	private MhtbButton	m_removeButton;
	
	/// <summary>
	/// Button definition of use items.
	/// </summary>
	[SerializeField]
	private MhtbButton	m_bringItemButton;

	/// <summary>
	/// Button definition of change leader.
	/// </summary>
	[SerializeField]
	private MhtbButton	m_btnChangeLeader;
	
	/// <summary>
	/// Button definition of start game.
	/// </summary>
	[SerializeField]
	private MhtbButton	m_startButton;
	
	/// <summary>
	/// Button definition of sort character list.
	/// </summary>
	[SerializeField]
	private MhtbButton  m_sortButton;

	/// <summary>
	/// The leader of magnifying glass GameObject.
	/// </summary>
	[SerializeField]
	private GameObject			m_isLeader;
	
	/// <summary>
	/// The button table of GameObject.
	/// </summary>
	[SerializeField]
	private GameObject			m_buttonTable;

	/// <summary>
	/// The model root of GameObject.
	/// </summary>
	private GameObject			m_modelRoot;
	#endregion
	#endregion
	#region Private or protected members
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="PartyMenuComponent"/> is initialized.
	/// </summary>
	/// <value><c>true</c> if is initialized; otherwise, <c>false</c>.</value>
	private bool m_isInit;

	/// <summary>
	/// The type of the party.
	/// </summary>
	private PartyMenuDefines.PARTY_SORT m_sort;

	/// <summary>
	/// The type of the filter.
	/// </summary>
	private WEAPON_TYPE m_filter;
	
	/// <summary>
	/// The user hero parameter.
	/// </summary>
	private List<UserHeroParam> m_userHeroParamList;
	
	/// <summary>
	/// The user weapon parameter.
	/// </summary>
	private List<UserWeaponParam> m_userWeaponParamList;
	
	/// <summary>
	/// The user armor parameter.
	/// </summary>
	private List<UserArmorParam> m_userArmorParamList;
	
	/// <summary>
	/// The user party parameter.
	/// </summary>
	private List<UserPartyParam> m_userPartyParamList;
	
	/// <summary>
	/// The user support weapon parameter.
	/// </summary>
	private UserSupportWeaponParam m_userSupportWeaponParam;
	
	/// <summary>
	/// The user support head armor parameter.
	/// </summary>
	private UserSupportHeadArmorParam m_userSupportHeadArmorParam;
	
	/// <summary>
	/// The user support body armor parameter.
	/// </summary>
	private UserSupportBodyArmorParam m_userSupportBodyArmorParam;
	
	/// <summary>
	/// The user support accessory parameter.
	/// </summary>
	private UserSupportAccessoryParam m_userSupportAccessoryParam;
	
	/// <summary>
	/// The user support attachment parameter.
	/// </summary>
	private UserSupportAttachmentParam m_userSupportAttachmentParam;

	/// <summary>
	/// The type of the party.
	/// </summary>
	private PartyMenuDefines.PARTY_TYPE m_partyType;
	
	/// <summary>
	/// The reference game object to party scene of GameObject.
	/// </summary>
	private GameObject			m_party;

	/// <summary>
	/// A map of MenuItemWrapper.
	/// </summary>
	private Dictionary<int, MenuItemWrapper>	m_iconMap;
	
	/// <summary>
	/// A map of 3dmodel of AssignChrComponent.
	/// </summary>
	private Dictionary<int, AssignChrComponent>	m_3DMap;

	/// <summary>
	/// The generate icon enumerator.
	/// </summary>
	private IEnumerator m_genIconRoutine;
	#endregion
	#region Public members
	/// <summary>
	/// Shows the party scene with the specified mode.
	/// </summary>
	/// <returns>The party menu instance.</returns>
	public static PartyMenuComponent ChangeScene(PartyAttribute.DISP_MODE mode, DungeonParam dungeonParam = null, DungeonStageParam dungeonStageParam = null, UserDungeonStageParam userDungeonStageParam = null)
	{
		// Packs the mode and the optional dungeon data into a PartyAttribute, which the screen
		// later reads back through GetAttribute. In the DUNGEON mode, StartGame and the tutorial
		// checks read selectUserDungeonStageParam, so callers using that mode must pass it.
		PartyAttribute attr = new PartyAttribute();
		attr.mode = mode;
		attr.selectedDungeonStage = dungeonStageParam;
		attr.selectDungeonParam = dungeonParam;
		attr.selectUserDungeonStageParam = userDungeonStageParam;
		GameObject sceneObj = SubMenuBase.GetMainMenu().ShowSubMenu("Scene/Party/PartyScene", attr);
		// Registers the instance from the shown scene object, so GetInstance works right after
		// ChangeScene returns, even before Start has run on the new component.
		_instance = sceneObj.GetComponent<PartyMenuComponent>();
		return _instance;
	}

	/// <summary>
	/// Gets the party menu instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static PartyMenuComponent GetInstance()
	{
		// Returns whichever instance ChangeScene or Start registered last; nothing in this class
		// sets it back to null.
		return _instance;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start()
	{
		// Order matters here: the instance is registered before base.Start, and the screen is
		// marked uninitialized before the hero request goes out, because the rest of the setup
		// happens later in Initialize when the response arrives.
		isTweenAlpha = true;
		_instance = this;
		base.Start();
		GameManager.GetInstance().GetHelpManager().CheckRead(HelpDefine.SCENE_TYPE.SCENE_TYPE_PARTY, 0, 0, null, 1f);
		// m_isInit stays false until the end of Initialize. OnClickBackHome and the party-type
		// toggle handlers test it, so taps while loading, and toggle changes made by Initialize
		// itself, do not refresh anything.
		m_isInit = false;
		SetTitle("IDC_TEXT_0001029", MenuDefine.HINT_TYPE.HINT_TYPE_NONE);
		Texture bgTexture = MahotobiUtility.GetDungeonBgTexture(8);
		SubMenuBase.GetMainMenu().ChangeBackGround(bgTexture, true);
		SubMenuBase.GetMainMenu().SetVisibleCharacter(false, true);
		SubMenuBase.GetMainMenu().ChangeHomeToBack();
		// Asynchronous: the response JSON is handed to Initialize, which finishes building the
		// screen.
		_RequestGetUserHero();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update()
	{
		// The icon enumerator is stepped here rather than started with StartCoroutine. Each frame
		// one MoveNext creates at most one missing icon. Once the routine has finished, further
		// MoveNext calls just return false.
		if (m_genIconRoutine != null)
		{
			m_genIconRoutine.MoveNext();
		}
		// Base update runs after the icon step every frame.
		base.Update();
	}

	/// <summary>
	/// Initialize the specified json.
	/// </summary>
	public void Initialize(string json)
	{
		// Initialize arrives as the network callback started in Start. It does nothing if no
		// instance was registered (Start or ChangeScene).
		if (_instance == null)
		{
			return;
		}
		// Hides the currency display while this screen is open; OnDestroyMenu turns it back on.
		MainMenuScene scene = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		scene.compornent.isActiveMenuCurrencyInfo = false;
		// Every toggle in the party-type group gets the same default and pressed label colours.
		foreach (MhtbToggle toggle in m_partyTypeGroup.list)
		{
			toggle.SetDefaultLabelColor(FSColorUtility.ToColor ("#ffffff"), FSColorUtility.ToColor ("#2c1400"), default(Color), default(Color), false);
			toggle.SetPressedLabelColor(FSColorUtility.ToColor ("#fffed4"), FSColorUtility.ToColor ("#7d3500"), default(Color), default(Color), false);
		}
		//キャラクター生成
		UnityEngine.Object prefab = Resources.Load("Scene/Party/PartyModel");
		// The model prefab is instantiated at the origin and owned through m_party, which
		// OnDestroyMenu destroys. Its ModelRoot child holds the AssignChrComponent slots that
		// GetAssignlList reads, so nothing that calls GetAssignlList may run before this line.
		m_party = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		m_modelRoot = m_party.transform.FindChild("ModelRoot").gameObject;
		
		//ボタン追加
		m_startButton.SetAction (_OnClickStartGame);
		// All button callbacks are wired here, after data arrives, so taps before Initialize reach
		// no handler of this class.
		m_removeButton.SetAction(_OnClickRemove);
		m_bringItemButton.SetAction(_OnClickBringItem);
		m_btnChangeLeader.SetAction (_OnClickChangeLeader);
		m_sortButton.SetAction (_OnClickSort);

		// パーティーフォーム変更イベント
		UIUtilities.UIUtility.SetToggleActionInChildren(m_partyNormal.gameObject, _OnClickNormalParty);
		UIUtilities.UIUtility.SetToggleActionInChildren(m_partyAi.gameObject, _OnClickAiParty);

		//モードによってボタンを調整する
		PartyAttribute attr = GetAttribute() as PartyAttribute;
		// With no PartyAttribute, every mode-specific change is skipped and m_partyType keeps its
		// default value.
		if (attr != null)
		{
			// ダンジョンモード以外ではアイテムボタンを出さない
			if (attr.mode != PartyAttribute.DISP_MODE.DUNGEON)
			{
				// The item button exists only in DUNGEON mode. After destroying it, the button
				// grid and table are repositioned so the remaining buttons close the gap.
				NGUITools.Destroy(m_bringItemButton.gameObject);
				UIGrid grid = m_buttonTable.GetComponent<UIGrid>();
				grid.Reposition();
				m_tblButtons.Reposition();
			}
			
			// クエストでなければ開始ボタンを出さず、パーティ種別を切り替えられるようにする
			if (attr.mode != PartyAttribute.DISP_MODE.BATTLE && attr.mode != PartyAttribute.DISP_MODE.DUNGEON && attr.mode != PartyAttribute.DISP_MODE.AUTO_BATTLE)
			{
				NGUITools.Destroy(m_startButton.gameObject);
				UIGrid grid = m_buttonTable.GetComponent<UIGrid>();
				grid.Reposition();
				m_tblButtons.Reposition();
				m_partyTypeGroup.gameObject.SetActive (true);
				m_partyType = PartyMenuDefines.PARTY_TYPE.PARTY_TYPE_NORMAL;
			}
			else
			{
				// バトルの場合はトグルを表示しない
				m_partyTypeGroup.gameObject.SetActive (false);
				// In quest modes the party type is fixed: AUTO_BATTLE edits the AI party, and
				// BATTLE and DUNGEON edit the normal party.
				if (attr.mode == PartyAttribute.DISP_MODE.AUTO_BATTLE)
				{
					m_partyType = PartyMenuDefines.PARTY_TYPE.PARTY_TYPE_AI;
				}
				else
				{
					m_partyType = PartyMenuDefines.PARTY_TYPE.PARTY_TYPE_NORMAL;
				}
			}
		}
		//情報読み出し
		_LoadByJSON (json);
		
		//Wrap生成
		_GenerateIconWrap ();
		
		// 3Dモデル
		foreach (AssignChrComponent item in m_modelRoot.GetComponentsInChildren<AssignChrComponent>())
		{
			// Slots are matched by GameObject name: Hero1 is the leader, Hero2 is buddy 1 and
			// Hero3 is buddy 2. A child with any other name is initialized as HERO_TYPE_NONE, and
			// _ReqeustEditParty ignores that key when it builds the request.
			CharacterDefine.HERO_TYPE type = CharacterDefine.HERO_TYPE.HERO_TYPE_NONE;
			switch (item.gameObject.name)
			{
				case "Hero1":
					type = CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER;
					break;
				case "Hero2":
					type = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1;
						break;
				case "Hero3":
					type = CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2;
						break;
			}

			item.Initialize (this, type);
		}
		
		//リセットポジションSetup
		m_grid.Reposition ();
		// The hero grid is laid out once after all wrappers were parented in _GenerateIconWrap.
		m_grid.Reflesh ();

		//ソート初期化
		m_sort = PartyMenuDefines.PARTY_SORT.PARTY_SORT_WEAPON_KIND;
		// Defaults are set before _UpdateList, which reads them: sort by weapon kind, and
		// WEAPON_TYPE_NONE, which means no filter.
		m_filter = WEAPON_TYPE.WEAPON_TYPE_NONE;

		// Fixed order: the list first hides party members and orders the icons, then the slots
		// load their heroes, then the detail panel and buttons follow the current selection.
		_UpdateList ();
		_UpdateAssign ();
		_UpdateSelect ();


		// The toggle that matches the chosen party type is checked. m_isInit is still false at
		// this point, so the handlers' refresh branch does not run from this.
		if (m_partyType == PartyMenuDefines.PARTY_TYPE.PARTY_TYPE_AI)
		{
			m_partyAi.value = true;
		}
		else
		{
			m_partyNormal.value = true;
		}

		// From here on, toggle and back input is honoured.
		m_isInit = true;

		base.OnInitialize ();
	}
	
	/// <summary>
	/// Raises the click back home event.
	/// </summary>
	public override void OnClickBackHome ()
	{
		// Back is ignored until the hero data has loaded and the screen is built.
		if (!m_isInit)
		{
			return;
		}

		// The back target depends on the mode: NORMAL returns to the character menu, the two
		// battle modes reopen the battle scene, DUNGEON reopens dungeon select, and any other mode
		// uses the base behaviour.
		PartyAttribute attr = GetAttribute() as PartyAttribute;
		switch (attr.mode)
		{
			case PartyAttribute.DISP_MODE.NORMAL:
			{	
				SubMenuBase.GetMainMenu ().OnClickCharacterBtn ();
				break;
			}	
			case PartyAttribute.DISP_MODE.BATTLE:
			case PartyAttribute.DISP_MODE.AUTO_BATTLE:
			{	
				SubMenuBase.GetMainMenu ().SetVisibleCharacter (false, false);
				SubMenuBase.GetMainMenu ().ShowSubMenu ("Scene/Battle/BattleScene", null);
				break;
			}
			case PartyAttribute.DISP_MODE.DUNGEON:
			{	
				SubMenuBase.GetMainMenu ().SetVisibleCharacter (false, false);
				SubMenuBase.GetMainMenu ().ShowSubMenu ("Scene/DungeonSelect/DungeonSelectScene", null);
				break;
			}
			default:
			{
				base.OnClickBackHome ();
				break;
			}
		}
	}
	
	/// <summary>
	/// Callbacks the generate wrap.
	/// </summary>
	/// <param name="wrapper">Wrapper.</param>
	private void CallbackGenerateWrap(MenuItemWrapper wrapper)
	{
		// Passed to every wrapper in _GenerateIconWrap. When a wrapper generates its content, it
		// builds the hero item from wrapper.handle, which is the hero id, sends the item's tap to
		// SelectIcon, and parents the item under the wrapper.
		wrapper.itemObj = MenuItemComponent.GenerateByHeroId(wrapper.handle);
		wrapper.itemObj.SetCallback(() =>
		                            {
			SelectIcon(wrapper);
		});
		wrapper.itemObj.SetParent(wrapper.gameObject);
	}
	
	/// <summary>
	/// Raises the destroy menu event.
	/// </summary>
	public override void OnDestroyMenu()
	{
		//リスト要素をGCしておく
		foreach (Transform transform in m_grid.GetChildList())
		{
			// Each grid child is expected to carry a MenuItemWrapper; its generated item is
			// destroyed before the menu goes away.
			MenuItemWrapper wrap = transform.GetComponentInChildren<MenuItemWrapper>();
			wrap.DestroyItem();
		}
		//ホームのタップを機能させる
		SubMenuBase.GetMainMenu ().ChangeBackToHome ();
		//Prefab破棄
		if (m_party != null)
		{
			// Removes the instantiated party model, which is not parented under this menu. The
			// check is needed because m_party is only set once Initialize has run.
			UnityEngine.Object.Destroy (m_party);
		}

		// Undoes the currency-info hiding done in Initialize.
		SubMenuBase.GetMainMenu ().compornent.isActiveMenuCurrencyInfo = true;
		base.OnDestroyMenu();
	}
	
	/// <summary>
	/// Sort the specified sort and filter.
	/// </summary>
	/// <param name="sort">Sort.</param>
	public void Sort (PartyMenuDefines.PARTY_SORT sort, WEAPON_TYPE filter)
	{
		// Called from PartySortWindow, which receives this component in _OnClickSort. The
		// selection is cleared first because the new filter may hide the selected icon.
		m_sort = sort;
		m_filter = filter;
		
		_Deselect ();
		_UpdateList ();
		_UpdateAssign ();
		_UpdateSelect ();
	}
	
	/// <summary>
	/// PARTY_SORT.
	/// </summary>
	/// <returns>sort to m_sort.</returns>
	public PartyMenuDefines.PARTY_SORT GetSort()
	{
		// Lets the sort window show the current choice.
		return m_sort;
	}
	
	/// <summary>
	/// WEAPON_TYPE.
	/// </summary>
	/// <returns>filter to m_filter.</returns>
	public WEAPON_TYPE GetFilter()
	{
		return m_filter;
	}
	
	/// <summary>
	/// Sorts the by date time.
	/// </summary>
	/// <returns>The by date time.</returns>
	/// <param name="a">The first hero.</param>
	/// <param name="b">The second hero.</param>
	private static int SortByDateTime(UserHeroParam a, UserHeroParam b)
	{
		// Orders newest first. The result is b's age in seconds minus a's, cut to int, so it is
		// positive when b was created later, and b then sorts ahead. Example: a is 100 s after the
		// epoch and b is 200 s after, so the result is 100 and b comes first.
		DateTime baseLine = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		DateTime at;
		DateTime bt;
		
		DateTime.TryParse (a.create_at, out at);
		DateTime.TryParse (b.create_at, out bt);
		TimeSpan spanA = at - baseLine;
		TimeSpan spanB = bt - baseLine;
		
		int result = (int)(spanB.TotalSeconds - spanA.TotalSeconds);
		return result;
	}
	
	/// <summary>
	/// Updates the list.
	/// </summary>
	private void _UpdateList()
	{
		// Builds the visible list: owned heroes that pass the weapon filter and are not in the
		// current party, sorted by m_sort. Because party members are left out, no icon can place a
		// hero who already holds a slot.
		ParameterManager paramManager = GameManager.GetInstance ().GetParamManager ();

		// The party being edited is the entry whose party_number equals m_partyType's integer
		// value.
		UserPartyParam currentPartyParam = m_userPartyParamList.Find (x => x.party_number == (int)m_partyType);
		List<UserHeroParam> paramList = new List<UserHeroParam> ();
		foreach (UserHeroParam userHero in m_userHeroParamList)
		{
			HeroParam heroParam = paramManager.GetHeroParam(userHero.hero_id);
			// WEAPON_TYPE_NONE lets every hero through; any other value keeps only heroes whose
			// master weapon_type matches.
			if (m_filter == WEAPON_TYPE.WEAPON_TYPE_NONE || heroParam.weapon_type == (int)m_filter)
			{
				// Drops the leader and both buddies of the current party from the list.
				if (userHero.hero_id != currentPartyParam.leader_hero_id && userHero.hero_id != currentPartyParam.first_party_hero_id && userHero.hero_id != currentPartyParam.second_party_hero_id)
				{
					paramList.Add (userHero);
				}
			}
		}
		switch (m_sort)
		{
			case PartyMenuDefines.PARTY_SORT.PARTY_SORT_GET_NWER:
				// Newest-acquired first, using create_at through SortByDateTime.
				paramList.Sort (SortByDateTime);
				break;
			case PartyMenuDefines.PARTY_SORT.PARTY_SORT_LEVEL_DESC:
				// Level descending: levels 10 and 30 give 30 - 10 = 20, which is positive, so the
				// level 30 hero comes first.
				paramList.Sort((UserHeroParam a, UserHeroParam b) =>
			               { return b.level - a.level; });
				break;
			case PartyMenuDefines.PARTY_SORT.PARTY_SORT_WEAPON_KIND:
				// Weapon kind ascending by the master weapon_type integer. List.Sort is not
				// stable, so the order among heroes with the same weapon is not fixed.
				paramList.Sort((UserHeroParam a, UserHeroParam b) =>
			               {
								HeroParam aH = paramManager.GetHeroParam(a.hero_id);
								HeroParam bH = paramManager.GetHeroParam(b.hero_id);
								return aH.weapon_type - bH.weapon_type;
							   });
				break;
			default:
				break;
		}

		// 表示
		foreach (KeyValuePair<int, MenuItemWrapper> entry in m_iconMap)
		{
			// Wrappers whose hero is in the filtered list are shown; all others are hidden.
			entry.Value.gameObject.SetActive (paramList.Exists(x =>  x.hero_id == entry.Key));
		}
		// 並べ替え
		paramList.Reverse ();
		foreach (UserHeroParam userHero in paramList)
		{
			m_iconMap[userHero.hero_id].transform.SetAsFirstSibling();
		}

		// Re-lays out the grid and scrolls back to the top after the reorder.
		m_grid.Reposition ();
		m_scrollView.ResetPosition();
		
		// イベントを明示的に実行しないとスクロールバーが初期化されない。
		if (m_scrollView.verticalScrollBar != null && EventDelegate.IsValid(m_scrollView.verticalScrollBar.onChange))
		{
			EventDelegate.Execute(m_scrollView.verticalScrollBar.onChange);
		}

		// Keeps the sort label and filter icon in step with m_sort and m_filter.
		_ChangeLabel ();

		// ソート直後は最初の画像をロードしておく
		for (int i = 0; i < 12; i++)
		{
			// The first twelve grid children get their icons created at once instead of one per
			// frame. A null child means the grid is shorter, and the loop stops.
			Transform transform = m_grid.GetChild(i);
			if (transform != null)
			{
				MenuItemWrapper wrap = transform.GetComponent<MenuItemWrapper>();
				if (wrap.itemObj == null)
				{
					wrap.ExecuteGen();
				}
			}
			else
			{
				break;
			}
		}

		// Replaces any running icon enumerator, so the new one fills the rest of the grid starting
		// from the current order.
		m_genIconRoutine = _GenerateIconRoutine();
	}

	/// <summary>
	/// Updates the assign.
	/// </summary>
	private void _UpdateAssign ()
	{
		// パーティ情報取得
		UserPartyParam userPartyParam =  m_userPartyParamList.Find (x=>x.party_number == (int)m_partyType);
		
		// リーダ更新
		List<AssignChrComponent> assignList = GetAssignlList ();
		// Each slot is compared with the party's hero id for its position. UpdateInfo is called
		// only when the id changed, so an unchanged slot keeps its loaded model. A hero id that is
		// not in the owned list, such as 0, clears the slot with null every time.
		AssignChrComponent leader = assignList.Find (x => x.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
		UserHeroParam leaderChrParam =  m_userHeroParamList.Find(x => x.hero_id == userPartyParam.leader_hero_id);
		if (leaderChrParam != null)
		{
			// 変更されていれば更新
			if (leaderChrParam != null && leaderChrParam.hero_id != leader.heroId)
			{
				leader.UpdateInfo (leaderChrParam);
			}
		}
		else
		{
			leader.UpdateInfo (null);
		}
		
		// BUDDY1更新
		AssignChrComponent  buddy1 = assignList.Find (x => x.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1);
		// Same rule for the first buddy slot, using first_party_hero_id.
		UserHeroParam buddy1ChrParam =  m_userHeroParamList.Find(x => x.hero_id == userPartyParam.first_party_hero_id);
		if (buddy1ChrParam != null)
		{
			// 変更されていれば更新
			if (buddy1ChrParam != null && buddy1ChrParam.hero_id != buddy1.heroId)
			{
				buddy1.UpdateInfo (buddy1ChrParam);
			}
		}
		else
		{
			buddy1.UpdateInfo (null);	
		}
		
		// BUDDY2更新
		AssignChrComponent buddy2 = assignList.Find (x => x.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2);
		// Same rule for the second buddy slot, using second_party_hero_id.
		UserHeroParam buddy2ChrParam =  m_userHeroParamList.Find(x => x.hero_id == userPartyParam.second_party_hero_id);
		if (buddy2ChrParam != null)
		{
			// 変更されていれば更新
			if (buddy2ChrParam != null && buddy2ChrParam.hero_id != buddy2.heroId)
			{
				buddy2.UpdateInfo (buddy2ChrParam);
			}
		}
		else
		{
			buddy2.UpdateInfo (null);
		}
	}
	
	/// <summary>
	/// Changes the label.
	/// </summary>
	private void _ChangeLabel()
	{
		//ソートラベルを変える
		UIUtilities.UIUtility.SetLabelById (gameObject, "Sort/Label", PartyMenuDefines.Constants.PARTY_SORT_LABEL_ARRAY [(int)m_sort]);
		
		//フィルタラベルを変える
		switch (m_filter)
		{
			// The sort label is taken from PARTY_SORT_LABEL_ARRAY, indexed by the sort enum's
			// integer value. The filter icon sprite is chosen per weapon type; a WEAPON_TYPE with
			// no case here leaves the current sprite.
			case WEAPON_TYPE.WEAPON_TYPE_NONE:
				UIUtilities.UIUtility.ChangeSprite (gameObject, "Sort/Icon", "cmn_icon_type_all");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_SWORD:
				UIUtilities.UIUtility.ChangeSprite (gameObject, "Sort/Icon", "cmn_icon_type_sword");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_LANCE:
				UIUtilities.UIUtility.ChangeSprite (gameObject, "Sort/Icon", "cmn_icon_type_spear");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_SCYTHE:
				UIUtilities.UIUtility.ChangeSprite (gameObject, "Sort/Icon", "cmn_icon_type_sickle");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_HAMMER:
				UIUtilities.UIUtility.ChangeSprite (gameObject, "Sort/Icon", "cmn_icon_type_hammer");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_WAND:
				UIUtilities.UIUtility.ChangeSprite (gameObject, "Sort/Icon", "cmn_icon_type_wand");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_DAGGER:
				UIUtilities.UIUtility.ChangeSprite (gameObject, "Sort/Icon", "cmn_icon_type_knife");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_BOW:
				UIUtilities.UIUtility.ChangeSprite (gameObject, "Sort/Icon", "cmn_icon_type_bow");
				break;
		}
	}
	
	/// <summary>
	/// Updates the select wrapper.
	/// </summary>
	private void _UpdateSelect ()
	{
		// The detail panel prefers the selected icon's hero, then the selected slot's hero; with
		// nothing selected it keeps whatever it showed before.
		MenuItemWrapper selectWrap = GetSelectIcon ();
		AssignChrComponent selectAssign = GetSelectAssign ();

		//詳細表示更新
		if (selectWrap != null)
		{
			UserHeroParam paramList =  m_userHeroParamList.Find(x => x.hero_id == selectWrap.handle);
			m_partyDetail.UpdateInfo(paramList);
		}
		else if (selectAssign != null)
		{
			UserHeroParam paramList =  m_userHeroParamList.Find(x => x.hero_id == selectAssign.heroId);
			m_partyDetail.UpdateInfo(paramList);
		}

		// リーダでないキャラが選択されている場合に削除ボタンを明るくする
		if (selectAssign != null && selectAssign.heroId > 0 && ((selectAssign).heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1 || (selectAssign).heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2))
		{
			// Remove and change-leader are enabled only while a buddy slot holding a hero (id
			// above 0) is selected. The leader slot, an empty slot or no slot selection disables
			// both.
			m_removeButton.isEnabled = true;
			m_btnChangeLeader.isEnabled = true;
		}
		else
		{
			m_removeButton.isEnabled = false;
			m_btnChangeLeader.isEnabled = false;
		}

	}
	
	/// <summary>
	/// Raises the remove character event.
	/// </summary>
	private void _OnClickRemove()
	{
		SoundManager soundManager = GameManager.GetInstance ().GetSoundManager ();
		soundManager.GenerateSE (SeDefine.Constants.SE_ID_PARTY_REMOVE);
		
		// The sound plays even with nothing selected. The leader slot is never emptied here; a
		// buddy slot is cleared by giving _Replace a null icon, which writes -1 for that slot.
		AssignChrComponent selectAssign = GetSelectAssign ();
		if (selectAssign != null && selectAssign.heroType != CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER)
		{
			_Replace((MenuItemWrapper)null, selectAssign);
		}
	}
	
	/// <summary>
	/// Raises the click sort event.
	/// </summary>
	private void _OnClickSort()
	{
		// Opens the sort window and hands it this component, so the window can read
		// GetSort/GetFilter and call Sort.
		SoundManager.GetInstance ().GenerateSE (SeDefine.Constants.SE_ID_CANCEL);
		PartySortWindow coll = PartySortWindow.Show ();
		coll.Initialize (this);
	}
	
	/// <summary>
	/// Raises the click bring item event.
	/// </summary>
	private void _OnClickBringItem()
	{
		
		SoundManager.GetInstance ().GenerateSE (SeDefine.Constants.SE_ID_CANCEL);
		// The bring window receives the same attribute as this screen, which carries the dungeon
		// selection.
		BringWindow coll = BringWindow.Show ();
		coll.SetAttribute (GetAttribute ());
	}
	
	/// <summary>
	/// Raises the click start game event.
	/// </summary>
	public void _OnClickStartGame()
	{
		//let's go!
		GUIManager guiManager = GameManager.GetInstance ().GetGUIManager ();
		// パーティ編成確認ウインドウ
		string title = null;
		// The confirmation title depends on the mode; with no PartyAttribute it stays null.
		// Confirming the alert calls StartGame.
		PartyAttribute attr = GetAttribute() as PartyAttribute;
		if (attr != null)
		{
			if (attr.mode == PartyAttribute.DISP_MODE.BATTLE)
			{
				title = "IDC_TEXT_0001047";
			}
			else if (attr.mode == PartyAttribute.DISP_MODE.AUTO_BATTLE)
			{
				title = "IDC_TEXT_0000047";
			}
			else
			{
				title = "IDC_TEXT_0001045";
			}
		}
		guiManager.GenerateAlertWindow (title, "IDC_TEXT_0001046", StartGame);
	}

	/// <summary>
	/// Raises the click normal party event.
	/// </summary>
	private void _OnClickNormalParty(bool isClick)
	{
		// Acts only when the normal toggle becomes checked after initialization: it switches the
		// edited party and rebuilds list, slots and selection.
		if (isClick && m_isInit)
		{
			SoundManager soundManager = GameManager.GetInstance ().GetSoundManager ();
			soundManager.GenerateSE (SeDefine.Constants.SE_ID_CANCEL);
			m_partyType = PartyMenuDefines.PARTY_TYPE.PARTY_TYPE_NORMAL;
			_Refresh();
		}
	}

	/// <summary>
	/// Raises the click ai party event.
	/// </summary>
	private void _OnClickAiParty(bool isClick)
	{
		// The unlock check runs before the isClick and m_isInit test. So whenever auto battle is
		// locked, any event from the AI toggle shows the alert and checks the normal toggle
		// instead.
		GameUserData param = GameDataManager.GetInstance().GetUserData();
		if (!param.isUnlockedAutoBattle)
		{
			GUIManager.Get().GenerateAlertWindow("IDC_TEXT_0000299", "IDC_TEXT_0000010");
			m_partyNormal.value = true;
		}
		else
		{
			if (isClick && m_isInit)
			{
				SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
				soundManager.GenerateSE(SeDefine.Constants.SE_ID_CANCEL);
				// With auto battle unlocked, a real check after initialization switches editing to
				// the AI party and refreshes.
				m_partyType = PartyMenuDefines.PARTY_TYPE.PARTY_TYPE_AI;
				_Refresh();
			}
		}
	}
	
	/// <summary>
	/// Raises the click change leader event.
	/// </summary>
	private void _OnClickChangeLeader()
	{
		// SE
		SoundManager soundManager = GameManager.GetInstance ().GetSoundManager ();
		soundManager.GenerateSE (SeDefine.Constants.SE_ID_PARTY_ASSIGN);

		AssignChrComponent selectAssign = GetSelectAssign ();
		if (selectAssign != null)
		{
			AssignChrComponent leader = GetAssignlList().Find (x => x.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER);
			if (selectAssign.heroId != leader.heroId)
			{
				_Replace (selectAssign, leader);
			}
		}
	}
	
	/// <summary>
	/// Refresh this instance.
	/// </summary>
	private void _Refresh()
	{
		_Deselect ();
		_UpdateList ();
		_UpdateAssign ();
		_UpdateSelect ();
	}
	
	/// <summary>
	/// Deselect this instance.
	/// </summary>
	private void _Deselect ()
	{
		GetIconList ().ForEach (x => x.ToggleSelect (false));
		GetAssignlList ().ForEach (x => x.ToggleSelect (false));
	}

	/// <summary>
	/// Starts the game.
	/// </summary>
	public void StartGame()
	{
		// Routes by mode. DUNGEON first runs the help check for the chosen stage and creates the
		// dungeon scene in its callback. BATTLE passes status calculators to online matching.
		// AUTO_BATTLE opens the auto battle scene. Any other mode also creates a dungeon scene
		// directly.
		PartyAttribute attr = GetAttribute () as PartyAttribute;
		
		switch (attr.mode)
		{
			case PartyAttribute.DISP_MODE.DUNGEON:
			{
				// クエスト画面へ
				GameManager.GetInstance().GetHelpManager().CheckRead(
					HelpDefine.SCENE_TYPE.SCENE_TYPE_DUNGEON,
					attr.selectUserDungeonStageParam.dungeon_id,
					attr.selectUserDungeonStageParam.dungeon_stage_id,
					() =>
					{
					DungeonScene.GenerateScene(attr.selectDungeonParam, attr.selectedDungeonStage, attr.selectUserDungeonStageParam);
					}, 0.1f);
				break;
			}
			case PartyAttribute.DISP_MODE.BATTLE:
			{
				// The calculators come from the party with number 1, as read in
				// _GetStatusCalcList.
				List<HeroStatusCalculator> calcList = _GetStatusCalcList ();
				OnlineMatchingScene.GenerateScene (attr.selectedDungeonStage, attr.selectDungeonParam, calcList);
				break;
			}
			case PartyAttribute.DISP_MODE.AUTO_BATTLE:
			{
				AutoBattleScene.GenerateScene (attr.selectedDungeonStage, attr.selectDungeonParam);
				break;
			}
			default:
			{
				DungeonScene.GenerateScene(attr.selectDungeonParam, attr.selectedDungeonStage, attr.selectUserDungeonStageParam);
				break;
			}
		}
	}
	
	/// <summary>
	/// Gets the status calculate list.
	/// </summary>
	/// <returns>The status calculate list.</returns>
	private List<HeroStatusCalculator> _GetStatusCalcList()
	{
		// Always returns three entries, in leader, first buddy, second buddy order. An id that
		// matches no owned hero, such as an empty slot's 0, gives a null entry.
		UserPartyParam partyparam = m_userPartyParamList.Find(x => x.party_number == 1);
		return new List<HeroStatusCalculator>
		{
			_GetStatusCalc(partyparam.leader_hero_id),
			_GetStatusCalc(partyparam.first_party_hero_id),
			_GetStatusCalc(partyparam.second_party_hero_id)
		};
	}
	
	/// <summary>
	/// Gets the status calculate.
	/// </summary>
	/// <returns>The status calculate.</returns>
	/// <param name="heroId">Hero identifier.</param>
	private HeroStatusCalculator _GetStatusCalc(int heroId)
	{
		// Looks up the hero's equipped weapon, armors, accessory and attachment by their user item
		// ids; an id with no match is passed to Build as null. The support params are the ones
		// _LoadByJSON read, and they stay null when their keys were absent outside the tutorial.
		UserHeroParam param = m_userHeroParamList.Find(x => x.hero_id == heroId);
		if (param != null)
		{
			UserWeaponParam weaponParam = m_userWeaponParamList.Find(x => x.id == param.user_weapon_id);
			UserArmorParam bodyArmor = m_userArmorParamList.Find(x => x.id == param.user_body_armor_id);
			UserArmorParam headArmor = m_userArmorParamList.Find(x => x.id == param.user_head_armor_id);
			UserArmorParam accessory = m_userArmorParamList.Find(x => x.id == param.user_accessory_id);
			UserArmorParam attachment = m_userArmorParamList.Find(x => x.id == param.user_attachment_id);
			List<UserWeaponParam> userWeaponParamList = m_userWeaponParamList;
			List<UserArmorParam> userArmorParamList = m_userArmorParamList;
			UserSupportWeaponParam userSupportWeaponParam = m_userSupportWeaponParam;
			UserSupportHeadArmorParam userSupportHeadArmorParam = m_userSupportHeadArmorParam;
			UserSupportBodyArmorParam userSupportBodyArmorParam = m_userSupportBodyArmorParam;
			UserSupportAccessoryParam userSupportAccessoryParam = m_userSupportAccessoryParam;
			UserSupportAttachmentParam userSupportAttachmentParam = m_userSupportAttachmentParam;
			
			HeroStatusCalculator calc = new HeroStatusCalculator();
			calc.Build(param, weaponParam, bodyArmor, headArmor, accessory, attachment,
			           userWeaponParamList, userArmorParamList, userSupportWeaponParam,
			           userSupportHeadArmorParam, userSupportBodyArmorParam, userSupportAccessoryParam, 
			           userSupportAttachmentParam
			           );
			return calc;
		}
		
		return null;
	}
	/// <summary>
	/// Selects the icon.
	/// </summary>
	/// <param name="wrapper">Wrapper.</param>
	public void SelectIcon(MenuItemWrapper wrapper)
	{
		// Tapping an icon while another icon is selected moves the selection to it, and tapping
		// the same icon again deselects it. With a slot selected, the tapped hero is placed into
		// that slot. With nothing selected, the icon becomes selected.
		MenuItemWrapper selectedIcon = GetSelectIcon ();
		AssignChrComponent selectedAssign = GetSelectAssign ();
		
		if (selectedIcon != null)
		{
			// アイコンが選択されている場合
			if (selectedIcon.handle != wrapper.handle)
			{
				selectedIcon.ToggleSelect(false);
				wrapper.ToggleSelect(true);
			}
			else
			{
				wrapper.ToggleSelect(false);
			}
		}
		else if (selectedAssign != null)
		{
			// 割り当て場所が選択されている場合はその場所に割り当てる
			SoundCtrl ctrl = SoundManager.GetInstance().GenerateSE(SeDefine.Constants.SE_ID_CHARA_SELECT);
			// Registers an asset unload on the selection sound's control; the replacement itself
			// runs right after, on the next line.
			ctrl.SetCallback(() => {
				Resources.UnloadUnusedAssets();
			});
			// Puts the tapped hero into the selected slot; the server reply, or the tutorial path,
			// then refreshes the screen.
			_Replace(wrapper, selectedAssign);
		}
		else
		{
			wrapper.ToggleSelect(true);
		}

		// The detail panel and buttons always follow the selection state that results.
		_UpdateSelect ();
	}
	
	/// <summary>
	/// Selects the assign.
	/// </summary>
	/// <param name="assign">Assign.</param>
	public void SelectAssign(AssignChrComponent assign)
	{
		// A slot tap plays the select sound here, and the two assignment branches below play it
		// again.
		SoundManager.GetInstance().GenerateSE (SeDefine.Constants.SE_ID_CHARA_SELECT);
		MenuItemWrapper selectedIcon = GetSelectIcon ();
		AssignChrComponent selectedAssign = GetSelectAssign ();
		
		if (selectedIcon != null)
		{
			// アイコンが選択されている場合はその場所に割り当てる
			SoundManager.GetInstance().GenerateSE (SeDefine.Constants.SE_ID_CHARA_SELECT);
			// With an icon selected, its hero goes into the tapped slot.
			_Replace (selectedIcon, assign);
		}
		else if (selectedAssign != null)
		{
			// 割り当て場所が選択されている場合
			if (selectedAssign == assign)
			{
				// 自分自身ならば選択を解除する
				assign.ToggleSelect (false);
			}
			else if (selectedAssign.heroId <= 0 && assign.heroId <= 0)
			{
				// IDがなければ切り替える
				selectedAssign.ToggleSelect (false);
				// When both slots are empty, the tap only moves the selection, because swapping
				// two empty slots changes nothing.
				assign.ToggleSelect (true);
			}
			else if (selectedAssign.heroId != assign.heroId)
			{
				// 割り当て場所が変更される場合は相手と交換する
				SoundManager.GetInstance().GenerateSE(SeDefine.Constants.SE_ID_CHARA_SELECT);
				// Otherwise the two slots swap heroes. For example, an empty buddy slot and a
				// filled one swap, and compaction may then shift buddy 2 into buddy 1.
				_Replace(selectedAssign, assign);
			}
		}
		else
		{
			assign.ToggleSelect(true);
		}
		
		_UpdateSelect ();
	}
	
	/// <summary>
	/// Replace the specified from and to.
	/// </summary>
	private void _Replace(MenuItemWrapper from, AssignChrComponent to)
	{
		// Takes a snapshot of every slot's current hero id keyed by slot type, then overwrites the
		// target with the icon's hero, or -1 to clear it. Example for a removal: leader 5, buddy1
		// 7, buddy2 9; clearing buddy1 gives {5,-1,9}, compaction gives {5,9,-1}, and the request
		// sends 5, 9, 0.
		Dictionary<CharacterDefine.HERO_TYPE, int> partyDic = new Dictionary<CharacterDefine.HERO_TYPE, int> ();
		GetAssignlList().ForEach (x => partyDic [x.heroType] = x.heroId);
		
		partyDic [to.heroType] = (from != null) ? from.handle : -1;
		_CorrectBuddyReplace (partyDic);
		_ReqeustEditParty (partyDic);
	}
	
	/// <summary>
	/// Replace the specified from and to.
	/// </summary>
	private void _Replace(AssignChrComponent from, AssignChrComponent to)
	{
		SoundManager.GetInstance().GenerateSE (SeDefine.Constants.SE_ID_CHARA_SELECT);
		GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
		// && binds tighter than ||: the swap is refused if it would move the leader into an empty
		// slot, or move an empty slot into the leader position. Either way, the leader slot would
		// end up empty.
		if (from.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER && to.heroId <= 0 || to.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER && from.heroId <= 0)
		{
			// リーダーを空にすることはできない。
			guiManager.GenerateAlertWindow("IDC_TEXT_0001044", "IDC_TEXT_0000010");
			return;
		}
		
		Dictionary<CharacterDefine.HERO_TYPE, int> partyDic = new Dictionary<CharacterDefine.HERO_TYPE, int> ();
		GetAssignlList().ForEach (x => partyDic [x.heroType] = x.heroId);
		
		// Both writes use the snapshot taken above, so a swap exchanges ids. Example: leader 5 and
		// buddy1 7 become leader 7 and buddy1 5, which is how change-leader works.
		partyDic[to.heroType] = from.heroId;
		partyDic[from.heroType] = to.heroId;
		_CorrectBuddyReplace (partyDic);
		_ReqeustEditParty (partyDic);
	}
	
	/// <summary>
	/// Corrects the buddy replace.
	/// </summary>
	/// <param name="partyDic">Party dic.</param>
	private void _CorrectBuddyReplace(Dictionary<CharacterDefine.HERO_TYPE, int> partyDic)
	{
		// BUDDY2が設定され、BUDDY1が設定されていないとき、BUDDY2をBUDDY1にずらす
		if (partyDic [CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1] <= 0 && partyDic [CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2] > 0)
		{
			// Keeps a filled buddy 2 from sitting behind an empty buddy 1. Example: buddy1 -1 and
			// buddy2 9 become buddy1 9 and buddy2 -1. Only this one case is moved.
			partyDic [CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1] = partyDic [CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2];
			partyDic [CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2] = -1;
		}
	}
	
	/// <summary>
	/// _s the reqeust edit party.
	/// </summary>
	/// <param name="partyDic">Party dic.</param>
	private void _ReqeustEditParty(Dictionary<CharacterDefine.HERO_TYPE, int> partyDic)
	{
		// Ids that are zero or negative are sent as 0. Keys other than the three party slot types,
		// such as HERO_TYPE_NONE, are ignored.
		int leader = 0;
		int buddy1 = 0;
		int buddy2 = 0;
		foreach (KeyValuePair<CharacterDefine.HERO_TYPE, int> pair in partyDic)
		{
			switch (pair.Key)
			{
				case CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER:
					leader = pair.Value > 0 ? pair.Value : 0;
					break;
				case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1:
					buddy1 = pair.Value > 0 ? pair.Value : 0;
					break;
				case CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2:
					buddy2 = pair.Value > 0 ? pair.Value : 0;
					break;
				default:
					break;
			}
		}
		
		// ダンジョンならチュートリアル制御を行う
		PartyAttribute attr = GetAttribute () as PartyAttribute;
		// In a tutorial dungeon stage nothing goes to the server. The ids are written into the
		// first party entry, which the tutorial path of _LoadByJSON made the only entry, that
		// entry is stored as the tutorial party, and the screen refreshes at once.
		if (attr.mode == PartyAttribute.DISP_MODE.DUNGEON && TutorialHelper.IsTutorial (attr.selectUserDungeonStageParam.dungeon_id, attr.selectUserDungeonStageParam.dungeon_stage_id))
		{
			m_userPartyParamList [0].leader_hero_id = leader;
			m_userPartyParamList [0].first_party_hero_id = buddy1;
			m_userPartyParamList [0].second_party_hero_id = buddy2;
			GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData ();;
			dungeonData.SetTutorialUserPartyParam (m_userPartyParamList [0]);
			
			_Refresh ();
			return;
		}
		
		GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm wwwForm = new WWWForm();
		// Sends the party being edited and the three slot ids. The server's reply goes to
		// _ReloadByJson.
		wwwForm.AddField ("session_id", systemData.GetSessionId ());
		wwwForm.AddField ("master_version", systemData.GetMasterVersion());
		wwwForm.AddField ("party_number", ((int)m_partyType).ToString());
		wwwForm.AddField ("hero_id_leader", leader.ToString());
		wwwForm.AddField ("hero_id_first", buddy1.ToString());
		wwwForm.AddField ("hero_id_second", buddy2.ToString());
		gameNetwork.RequestConnection("api/party/edit_party", wwwForm, _ReloadByJson);
	}
	
	/// <summary>
	/// _s the request get user hero.
	/// </summary>
	private void _RequestGetUserHero()
	{
		GameNetwork gameNetwork = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("session_id", systemData.GetSessionId ());
		wwwForm.AddField("master_version", systemData.GetMasterVersion() );
		// The response JSON is handed straight to Initialize, which then builds the whole screen.
		gameNetwork.RequestConnection("api/user_hero_info/get_user_hero_info", wwwForm, (string json) =>
			{
				Initialize(json);
			});
	}
	
	/// <summary>
	/// Loads from json.
	/// </summary>
	/// <param name="json">Json.</param>
	private void _LoadByJSON(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		// The four list keys are read directly. The five support keys are optional, and each
		// support field is assigned only when its key is present.
		var dic = (Dictionary<string, object>)Json.Deserialize(json);
		
		var list = dic["user_hero_list"] as IList;
		m_userHeroParamList = paramManager.LoadParamListByJSON<UserHeroParam> (list);
		var wepList = dic["user_weapon_list"] as IList;
		m_userWeaponParamList = paramManager.LoadParamListByJSON<UserWeaponParam> (wepList);
		var aromList = dic["user_armor_list"] as IList;
		m_userArmorParamList = paramManager.LoadParamListByJSON<UserArmorParam> (aromList); 
		var partList = dic ["user_party"] as IList;
		m_userPartyParamList = paramManager.LoadParamListByJSON<UserPartyParam> (partList);
		if (dic.ContainsKey ("support_weapon"))
		{
			var supWep = dic["support_weapon"] as IDictionary;
			m_userSupportWeaponParam = paramManager.LoadParamByJSON<UserSupportWeaponParam>(supWep);
		}
		if (dic.ContainsKey ("support_head_armor"))
		{
			var supHea = dic["support_head_armor"] as IDictionary;
			m_userSupportHeadArmorParam = paramManager.LoadParamByJSON<UserSupportHeadArmorParam>(supHea);
		}
		if (dic.ContainsKey ("support_body_armor"))
		{
			var supBod = dic["support_body_armor"] as IDictionary;
			m_userSupportBodyArmorParam = paramManager.LoadParamByJSON<UserSupportBodyArmorParam>(supBod);
		}
		if (dic.ContainsKey ("support_accessory"))
		{
			var supAcc = dic["support_accessory"] as IDictionary;
			m_userSupportAccessoryParam = paramManager.LoadParamByJSON<UserSupportAccessoryParam>(supAcc);
		}
		if (dic.ContainsKey ("support_attachment"))
		{
			var supAtt = dic["support_attachment"] as IDictionary;
			m_userSupportAttachmentParam = paramManager.LoadParamByJSON<UserSupportAttachmentParam>(supAtt);
		}
		
		PartyAttribute attr = GetAttribute () as PartyAttribute;
		// The && chain is evaluated in order, so ConvertTutorialParam runs, and may rewrite the
		// three lists through ref, only for a DUNGEON stage that is a tutorial. Only when it
		// returns true is the party list replaced by the single tutorial party and every support
		// param reset to a new empty object.
		if (attr.mode == PartyAttribute.DISP_MODE.DUNGEON && TutorialHelper.IsTutorial (attr.selectUserDungeonStageParam.dungeon_id, attr.selectUserDungeonStageParam.dungeon_stage_id) && TutorialHelper.ConvertTutorialParam (ref m_userHeroParamList, ref m_userWeaponParamList, ref m_userArmorParamList))
		{
			GameDungeonData dungeonData = GameManager.GetInstance().GetGameDataManager().GetDungeonData ();
			dungeonData.SetTutorialUserPartyParam (TutorialHelper.GetUserPartyParam (attr.selectUserDungeonStageParam.dungeon_id, attr.selectUserDungeonStageParam.dungeon_stage_id));
			
			m_userPartyParamList.Clear ();
			m_userPartyParamList.Add (dungeonData.GetTutorialUserPartyParam ());
			
			m_userSupportWeaponParam = new UserSupportWeaponParam ();
			m_userSupportHeadArmorParam = new UserSupportHeadArmorParam ();
			m_userSupportBodyArmorParam = new UserSupportBodyArmorParam ();
			m_userSupportAccessoryParam = new UserSupportAccessoryParam ();
			m_userSupportAttachmentParam = new UserSupportAttachmentParam ();
		}
	}
	
	/// <summary>
	/// Reloads from json.
	/// </summary>
	/// <param name="json">Json.</param>
	private void _ReloadByJson(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		var dic = (Dictionary<string, object>)Json.Deserialize(json);
		// The edit reply replaces only the party entry for the current party type with the
		// returned user_party object; heroes and equipment keep their loaded values. The screen
		// refreshes even when the key is missing.
		if (dic.ContainsKey ("user_party"))
		{
			var partList = dic ["user_party"] as IDictionary;
			int index = m_userPartyParamList.FindIndex(x => x.party_number == (int)m_partyType);
			m_userPartyParamList [index] = paramManager.LoadParamByJSON<UserPartyParam> (partList);
		}
		_Refresh ();
	}
	
	/// <summary>
	/// Searchs the weapon model parameter.
	/// </summary>
	/// <returns>The weapon model parameter.</returns>
	/// <param name="userWeaponId">User weapon identifier.</param>
	public WeaponParam SearchWeaponModelParam(int userWeaponId)
	{
		// A linear scan for the first owned weapon with this user weapon id, which then returns
		// the master WeaponParam for that weapon's weapon_id. It returns null when the player owns
		// no such weapon.
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		
		for (int i = 0; i < m_userWeaponParamList.Count; ++i)
		{
			if (m_userWeaponParamList[i].id == userWeaponId)
			{
				return paramManager.GetWeaponParam(m_userWeaponParamList[i].weapon_id); 
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Searchs the armor model parameter.
	/// </summary>
	/// <returns>The armor model parameter.</returns>
	/// <param name="userArmorId">User armor identifier.</param>
	public ArmorParam SearchArmorModelParam(int userArmorId)
	{
		// The same lookup for armor: the first matching user armor id leads to its master
		// ArmorParam, and null is returned if none matches.
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		for (int i = 0; i < m_userArmorParamList.Count; ++i)
		{
			if (m_userArmorParamList[i].id == userArmorId)
			{
				return paramManager.GetArmorParam(m_userArmorParamList[i].armor_id); 
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Generates the icon wrap.
	/// </summary>
	private void _GenerateIconWrap()
	{
		// One wrapper is created per owned hero, keyed by hero id, and placed in the scroll view's
		// panel under the grid. Wrappers start empty until ExecuteGen calls CallbackGenerateWrap;
		// _UpdateList uses this map to show, hide and reorder them.
		m_iconMap = new Dictionary<int, MenuItemWrapper>();
		foreach (UserHeroParam param in m_userHeroParamList)
		{
			m_iconMap[param.hero_id] = MenuItemWrapper.GenerateWrapper(param.hero_id, CallbackGenerateWrap);
			m_iconMap[param.hero_id].SetPanel(m_scrollView.panel);
			m_iconMap[param.hero_id].SetParent(m_grid.transform);
			m_iconMap[param.hero_id].gameObject.ResetTransform();
		}
	}
	
	/// <summary>
	/// Generates the icon coroutine.
	/// </summary>
	/// <returns>The icon coroutine.</returns>
	private IEnumerator _GenerateIconRoutine()
	{
		// Each pass scans the grid from its first child and generates only the first wrapper still
		// lacking an item, then yields one frame. The loop ends on the first pass that finds
		// nothing left to generate.
		while (true)
		{
			bool isGen = false;
			foreach (Transform transform in m_grid.GetChildList())
			{
				MenuItemWrapper wrap = transform.GetComponent<MenuItemWrapper>();
				if (wrap.itemObj == null)
				{
					wrap.ExecuteGen();
					isGen = true;
					break;
				}
			}

			if (isGen)
			{
				yield return null;
			}
			else
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Gets the icon list.
	/// </summary>
	/// <returns>The icon list.</returns>
	public List<MenuItemWrapper> GetIconList()
	{
		// Uses GetComponentsInChildren without includeInactive, so icons hidden by _UpdateList are
		// left out of the result.
		return m_scrollView.GetComponentsInChildren<MenuItemWrapper> ().ToList ();
	}
	
	/// <summary>
	/// Gets the select icon.
	/// </summary>
	/// <returns>The icon.</returns>
	public MenuItemWrapper GetSelectIcon()
	{
		// Returns the first selected icon in child order, or null when no visible icon is
		// selected.
		return GetIconList().Find(x => x.IsSelected());
	}
	
	/// <summary>
	/// Gets the assignl list.
	/// </summary>
	/// <returns>The assign list.</returns>
	public List<AssignChrComponent> GetAssignlList()
	{
		// Reads the slot components under ModelRoot, so it relies on Initialize having set
		// m_modelRoot.
		return m_modelRoot.GetComponentsInChildren<AssignChrComponent> ().ToList ();
	}
	
	/// <summary>
	/// Gets the select assign.
	/// </summary>
	/// <returns>The assign.</returns>
	public AssignChrComponent GetSelectAssign()
	{
		// Returns the first selected slot, or null when none is selected.
		return GetAssignlList().Find(x => x.IsSelected());
	}
	
	/// <summary>
	/// Gets the start button.
	/// </summary>
	/// <returns>The start button.</returns>
	public MhtbButton GetStartButton()
	{
		// Returns the serialized start button reference; Initialize destroys that button's
		// GameObject in modes other than BATTLE, DUNGEON and AUTO_BATTLE.
		return m_startButton;
	}
	#endregion
}
