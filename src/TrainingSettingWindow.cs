/*
 * Lets the player pick a hero to send to training and one of the training menus to pay for. Show
 * loads the window prefab; SetTrainingMenuCompornent and SetTrainingParam must be called before
 * Initialize, because Initialize builds the hero grid from that component and the start request
 * sends the training id. Clicking a hero in the grid calls OnClickChar, which fills the menu rows
 * and loads a 3D model. A menu button then leads to a gem check, a confirm dialog, the server
 * request and the response handler, which updates the shared component and closes the window.
 * Sorting goes through TrainingSortWindow, which calls back Sort or SortCansel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
/**
	修行命令者選択ウィンドウ
 */
public class TrainingSettingWindow : SubMenuWindow
{
	/// <summary>
	/// Shared with the training menu screen: it supplies the hero, training and user data here, and
	/// receives the new user data and training list after a start succeeds.
	/// </summary>
	private TrainingMenuComponent m_trainingMenuCompornent;
	private TrainingMenuParam m_trainingMenuPram;
	private TrainingParam	m_trainingPram;
	/// <summary>
	/// Menu chosen in _OnClickTraining, kept until _RequestTrainingStart sends it.
	/// </summary>
	private int m_trainingMenuId;
	/// <summary>
	/// Id of the selected hero, 0 when none is selected; SetGridCharAdd resets it, and OnClickChar
	/// uses it to ignore a repeat click on the same hero.
	/// </summary>
	private int m_userHeroID;
	
	List<TrainingCharaItemComponent> m_trainingCharItemList;
	[SerializeField]
	MenuItemComponent m_icon;
	[SerializeField]
	GameObject m_charpanel;
	[SerializeField]
	GameObject m_detail;
	[SerializeField]
	MhtbButton m_sort;
	[SerializeField]
	UIGrid m_charaTable;
	[SerializeField]
	UILabel[] m_trainingTime;
	[SerializeField]
	UILabel[] m_trainingTitleList;
	[SerializeField]
	UILabel[] m_trainingGem;
	[SerializeField]
	MhtbButton m_trainingButton1;
	[SerializeField]
	MhtbButton m_trainingButton2;
	[SerializeField]
	MhtbButton m_trainingButton3;
	[SerializeField]
	GameObject m_anchor;
	[SerializeField]
	UISprite m_charSelect;
	[SerializeField]
	UILabel m_trainingTitle;
	[SerializeField]
	UIScrollView	m_charScrollView;

	TrainingMenuDefine.TRAINING_SORT m_sortType;
	WEAPON_TYPE m_filterType;
	/// <summary>
	/// Anchor position saved by _OnClickSort and put back by Sort or SortCansel.
	/// </summary>
	Vector3 m_oldAnchorPos;

	public static TrainingSettingWindow Show()
	{
		string key = "Scene/Training/TrainingSettingWindow";
		GameObject obj = SubMenuBase.ShowWindow(key, null, true);
		TrainingSettingWindow win = obj.GetComponent<TrainingSettingWindow>();
		return win;
	}
	public void Initialize()
	{
		SetTitle("IDC_TEXT_0001945", MenuDefine.HINT_TYPE.HINT_TYPE_TRAINING);
		m_sortType = TrainingMenuDefine.TRAINING_SORT.TRAINING_SORT_WEAPON_KIND;
		m_filterType = WEAPON_TYPE.WEAPON_TYPE_NONE;
		SetGridCharAdd();
		m_detail.SetActive(false);
		m_sort.SetAction(_OnClickSort);
	}

	/// <summary>
	/// Rebuilds the hero grid from scratch. A hero is listed only when no training entry has its id
	/// as user_hero_id, its level is below its max_level, and the filter allows its weapon type;
	/// the list is then sorted by m_sortType. Because the grid is rebuilt, the selection, the
	/// detail panel and the displayed model are all cleared.
	/// </summary>
	void SetGridCharAdd()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		m_trainingCharItemList = new List<TrainingCharaItemComponent>();
		m_charaTable.Clear();
		var useHeroList = m_trainingMenuCompornent.GetUserHeroList();
		var useTrainingList = m_trainingMenuCompornent.GetUserTrainingList();

		//修行中は表示しない
		TrainingCharaItemComponent comp = null;
		int setChara = 0;
		foreach (var heroUser in useHeroList)
		{
			HeroParam heroParam = paramManager.GetHeroParam(heroUser.hero_id);

			bool isNotTraining = true;
			// Scans the running trainings for each hero and stops at the first match.
			foreach (var trainingUser in useTrainingList)
			{
				if (trainingUser.user_hero_id == heroUser.id)
				{
					//既に修行中
					isNotTraining = false;
					break;
				}
			}

			//既に最大レベルなら以下略
			if (heroParam.max_level > heroUser.level && isNotTraining)
			{
				// WEAPON_TYPE_NONE means no filter; any other value keeps only heroes whose
				// weapon_type, cast to WEAPON_TYPE, is equal to it.
				if (m_filterType == WEAPON_TYPE.WEAPON_TYPE_NONE || m_filterType == (WEAPON_TYPE)heroParam.weapon_type)
				{
					comp = TrainingCharaItemComponent.Generate();
					//コンポーネントの初期化
					comp.Initialize(heroUser, this);
					// Stores weapon type, level and create_at on the item; the comparers below
					// read them back through GetSortWeaponType, GetSortLevel and GetSortDate.
					comp.SetSortData((WEAPON_TYPE)heroParam.weapon_type, heroUser.level, heroUser.create_at);
					m_trainingCharItemList.Add(comp);
					setChara++;
				}
			}
		}

		//ソート
		switch (m_sortType)
		{
			case TrainingMenuDefine.TRAINING_SORT.TRAINING_SORT_GET_NWER:
				//新しく手に入った順
				m_trainingCharItemList.Sort((TrainingCharaItemComponent left, TrainingCharaItemComponent right) =>
				{
					// Right minus left sorts the newest first: with left 100 and right 200 the
					// result is 100, which is positive, so left is placed after right.
					return right.GetSortDate() - left.GetSortDate();
				});
				break;
			case TrainingMenuDefine.TRAINING_SORT.TRAINING_SORT_LEVEL_DESC:
				//レベルが高い順
				m_trainingCharItemList.Sort((TrainingCharaItemComponent left, TrainingCharaItemComponent right) =>
				{
					// Same pattern for levels: level 10 on the left and 30 on the right give 20,
					// so the level 30 hero comes first.
					return right.GetSortLevel() - left.GetSortLevel();
				});
				break;
			case TrainingMenuDefine.TRAINING_SORT.TRAINING_SORT_WEAPON_KIND:
				//武器種類順
				m_trainingCharItemList.Sort((TrainingCharaItemComponent left, TrainingCharaItemComponent right) =>
				{
					// Left minus right gives ascending weapon type values. List.Sort is not
					// stable, so heroes with the same type need not keep their hero-list order.
					return (int)left.GetSortWeaponType() - (int)right.GetSortWeaponType();
				});
				break;
			// Any other sort value leaves the list in hero-list order.
			default:
				//何もしない
				break;
		}

		foreach (TrainingCharaItemComponent charComp in m_trainingCharItemList)
		{
			// Each item is moved under the grid and its transform is reset before Reposition lays
			// the grid out.
			charComp.transform.SetParent(m_charaTable.transform);
			charComp.gameObject.ResetTransform();
		}
		m_charaTable.Reposition();
		m_charScrollView.ResetPosition();
		// After the scroll view is reset, the vertical scrollbar's onChange delegates are run by
		// hand. This happens only when the scrollbar exists and has a valid delegate.
		if ( m_charScrollView.verticalScrollBar != null )
		{
			if ( EventDelegate.IsValid(m_charScrollView.verticalScrollBar.onChange) )
			{
				EventDelegate.Execute(m_charScrollView.verticalScrollBar.onChange);
			}
		}

		m_detail.SetActive(false);
		m_userHeroID = 0;

		//モデル削除
		foreach(HeroModel hero in m_anchor.GetComponents<HeroModel>())
		{
			hero.Destroy();
			NGUITools.Destroy(hero);
		}
		NGUITools.DestroyChildren(m_anchor.transform);

		_ChangeLabel();
	}

	/**
		キャラが選択されたとき
	 */
	public void OnClickChar(UserHeroParam userHiro, TrainingCharaItemComponent comp)
	{
		//同じキャラを押したときは無視
		if (m_userHeroID == userHiro.id)
		{
			return;
		}

		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		List<TrainingMenuParam> trainingMenu = paramManager.GetTrainingMenuParamList();
		int firstGem = m_trainingMenuCompornent.GetUserParam().money;
		int i = 0;
		// Row i of the time, title and gem label arrays shows menu entry i, so those arrays need
		// at least as many entries as the menu list. The three buttons below use entries 0 to 2.
		foreach (TrainingMenuParam trainingMenuParam in trainingMenu)
		{
			int gemNum = trainingMenuParam.money;
			m_trainingTime[i].text = paramManager.GetMessage("IDC_TEXT_0001996", trainingMenuParam.minute);
			m_trainingTitleList[i].text = trainingMenuParam.name.ToString();

			//所持している宝石数が足りてなければ赤文字
			string formatMessage = (firstGem >= gemNum) ? "×{0}" : "×[FF0000]{0}";
			// When the user's money is below the cost, the number is wrapped in the NGUI colour
			// tag [FF0000]. For example, money 500 and cost 800 give the red form, and money 800
			// and cost 800 the plain one.
			m_trainingGem[i].text = string.Format(formatMessage, NumberUtility.AddComma(trainingMenuParam.money));
			i++;
		}

		//選択キャラにマークを付ける
		foreach (TrainingCharaItemComponent charComp in m_trainingCharItemList)
		{
			// Marks only the clicked item and unmarks all others, so at most one hero shows as
			// selected.
			if (charComp == comp)
			{
				charComp.SetSelectCharaFlag(true);
			}
			else
			{
				charComp.SetSelectCharaFlag(false);
			}
		}

		m_detail.SetActive(true);
		m_userHeroID = userHiro.id;

		// Colliders are enabled so the buttons respond once a hero is chosen. Each action captures
		// the menu list read above and passes its matching entry to _OnClickTraining.
		m_trainingButton1.gameObject.GetComponent<BoxCollider>().enabled = true;
		m_trainingButton2.gameObject.GetComponent<BoxCollider>().enabled = true;
		m_trainingButton3.gameObject.GetComponent<BoxCollider>().enabled = true;

		m_trainingButton1.SetAction(()=>{
			_OnClickTraining(trainingMenu[0]);
		});
		m_trainingButton2.SetAction(()=>{
			_OnClickTraining(trainingMenu[1]);
		});
		m_trainingButton3.SetAction(()=>{
			_OnClickTraining(trainingMenu[2]);
		});

		TrainingData Data = m_trainingMenuCompornent.GetTrainingData();

		//表示中のモデルを削除
		HeroModel Model = m_anchor.GetComponentInChildren<HeroModel>();
		if (Model != null)
		{
			Model.Destroy();
			NGUITools.Destroy(Model);
		}

		HeroModelDefine.ModelInitParamByUserData modelParam = new HeroModelDefine.ModelInitParamByUserData();
		modelParam.userArmorList = Data.userArmorList;
		modelParam.userWeaponList = Data.userWeaponList;
		modelParam.userHeroParam = userHiro;
		modelParam.layerName = "CommonWindow";
		HeroModel.Generate3D(m_anchor, modelParam);
		Resources.UnloadUnusedAssets();

	}

	void _OnClickSort()
	{
		// Saves the model anchor's position and moves the anchor to z 5 while the sort window is
		// open; Sort or SortCansel restores it from m_oldAnchorPos.
		Vector3 pos = m_anchor.transform.position;
		m_oldAnchorPos = pos;
		pos.z = 5.0f;
		m_anchor.transform.position = pos;

		TrainingSortWindow win = TrainingSortWindow.Show();
		win.Initialize(this);
	}


	public void SetTrainingMenuCompornent(TrainingMenuComponent trainingMenuCompornent)
	{
		// Must be set before Initialize, which reads the hero and training lists from this
		// component.
		m_trainingMenuCompornent = trainingMenuCompornent;
	}

	public void SetTrainingParam(TrainingParam trainParam)
	{
		// Supplies the training whose id is sent in the start request.
		m_trainingPram = trainParam;
	}

	/**
		修行開始ボタン押下したとき
	 */
	void _OnClickTraining(TrainingMenuParam trainingMenu)
	{
		//	宝石所持数チェック
		GUIManager guiManegaer = GameManager.GetInstance().GetGUIManager();
		int num = m_trainingMenuCompornent.GetUserParam().money;
		int consumeGem = trainingMenu.money;
		// When money is short, an alert is shown and nothing else happens. Otherwise a confirm
		// dialog with the comma-formatted cost passes the answer to _RequestTrainingStart.
		if (num < consumeGem)
		{
			//不足している場合は警告ウィンドウを出す。
			guiManegaer.GenerateAlertWindow("IDC_TEXT_0001962", "IDC_TEXT_0000010");

			return;
		}

		object[] param = { NumberUtility.AddComma(consumeGem) };
		guiManegaer.GenerateConfirmWindow("IDC_TEXT_0002003", _RequestTrainingStart, param);
		m_trainingMenuId = trainingMenu.id;
	}

	void _RequestTrainingStart(bool isPositive)
	{
		// A negative answer does nothing, and the window keeps its current selection.
		if (isPositive)
		{
			//SE再生 修行開始
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			soundManager.GenerateSE(SeDefine.Constants.SE_ID_TRAINING_OPEN, 0.0f, false);

			GameNetwork network = GameManager.GetInstance().GetNetwork();
			GameSystemData gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

			WWWForm form = new WWWForm();
			form.AddField("session_id", gameSystemData.GetSessionId());
			form.AddField("master_version", gameSystemData.GetMasterVersion());

			// Sends the training id, the chosen menu and the selected hero; _ResponseTrainingStart
			// handles the reply.
			form.AddField("training_id", m_trainingPram.id);
			form.AddField("training_menu_id", m_trainingMenuId);
			form.AddField("user_hero_id", m_userHeroID);
			
			network.RequestConnection("api/training/start", form, _ResponseTrainingStart, null);
		}
	}

	void _ResponseTrainingStart(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		// The reply must hold a user object, a user_training_list array and a now_date string;
		// indexing now_date directly throws when that key is absent.
		var dict = (Dictionary<string, object>)Json.Deserialize(json);

		UserParam userParam = paramManager.LoadParamByJSON<UserParam>(dict, "user");
		m_trainingMenuCompornent.SetUserParam(userParam);

		List<UserTrainingParam> userTrainingList = paramManager.LoadParamListByJSON<UserTrainingParam>(dict, "user_training_list");

		string strNowDate = (string)dict["now_date"];
		m_trainingMenuCompornent.SetServerTime(strNowDate);
		// The server time is set before ReSettingMenu receives the new training list.
		m_trainingMenuCompornent.ReSettingMenu(userTrainingList);

		//メインメニューの場合は、ステータスも更新しておく
		MainMenuScene mainMenuScene = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		// When the current scene is the main menu, it also gets the new user data, so its status
		// display matches.
		if (mainMenuScene != null)
		{
			mainMenuScene.UpdateUserParam(userParam, null);
		}

		CloseSelf();
	}

	public void Sort(TrainingMenuDefine.TRAINING_SORT sort, WEAPON_TYPE filter)
	{
		// Called by TrainingSortWindow with the chosen values. The anchor is restored first, then
		// the grid is rebuilt with the new sort and filter, which also clears the current
		// selection.
		m_anchor.transform.position = m_oldAnchorPos;
		m_sortType = sort;
		m_filterType = filter;
		SetGridCharAdd();
	}

	public void SortCansel()
	{
		// Called when the sort window closes without a choice; only the anchor position is
		// restored.
		m_anchor.transform.position = m_oldAnchorPos;
	}

	public TrainingMenuDefine.TRAINING_SORT GetSort()
	{
		return m_sortType;
	}

	public WEAPON_TYPE GetFilter()
	{
		return m_filterType;
	}

	private void _ChangeLabel()
	{
		// The sort label comes from the party menu's label array, indexed by the sort value cast
		// to int. The filter picks an icon sprite, and a filter value not listed below leaves the
		// icon unchanged.
		UIUtilities.UIUtility.SetLabelById(gameObject, "Sort/Label", PartyMenuDefines.Constants.PARTY_SORT_LABEL_ARRAY[(int)m_sortType]);

		switch (m_filterType)
		{
			case WEAPON_TYPE.WEAPON_TYPE_NONE:
				UIUtilities.UIUtility.ChangeSprite(gameObject, "Sort/Icon", "cmn_icon_type_all");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_SWORD:
				UIUtilities.UIUtility.ChangeSprite(gameObject, "Sort/Icon", "cmn_icon_type_sword");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_LANCE:
				UIUtilities.UIUtility.ChangeSprite(gameObject, "Sort/Icon", "cmn_icon_type_spear");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_SCYTHE:
				UIUtilities.UIUtility.ChangeSprite(gameObject, "Sort/Icon", "cmn_icon_type_sickle");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_HAMMER:
				UIUtilities.UIUtility.ChangeSprite(gameObject, "Sort/Icon", "cmn_icon_type_hammer");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_WAND:
				UIUtilities.UIUtility.ChangeSprite(gameObject, "Sort/Icon", "cmn_icon_type_wand");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_DAGGER:
				UIUtilities.UIUtility.ChangeSprite(gameObject, "Sort/Icon", "cmn_icon_type_knife");
				break;
			case WEAPON_TYPE.WEAPON_TYPE_BOW:
				UIUtilities.UIUtility.ChangeSprite(gameObject, "Sort/Icon", "cmn_icon_type_bow");
				break;
		}
	}
	/// <summary>
	/// SubMenu窓が開いているとき、
	/// バックグラウンドのメニュー窓の表示するか返す
	/// </summary>
	/// <returns>表示するかどうか</returns>
	public override bool IsVisibleBackMenu()
	{
		return false;
	}
}
