/*
 * Runs the gacha menu screen. Awake wires the three link buttons and sends the list request, and
 * _LoadByJSON handles the reply. It parses gachas, details, limit counts and user items into
 * fields, localizes the text, sorts by the order columns, then calls _ShowGachaList. That method
 * builds one GachaListItemCompornent per gacha, joining its details and limit by gacha id.
 * Initialize redraws from the cached fields without a new request, and ButtonReload refreshes the
 * buttons of rows already built. On close the background music depends on whether a dungeon-select
 * or battle menu instance exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaMenuComponent : SubMenuWindow
{
	[SerializeField]
	private MhtbButton m_btnUserPolicy;

	[SerializeField]
	private MhtbButton m_btnTransactionLaw;

	[SerializeField]
	private MhtbButton m_btnSettlement;

	[SerializeField]
	private UITable m_gachaTable;

	[SerializeField]
	private UIScrollView m_gachaScrollView;

	private List<GachaParam> m_gachaList = new List<GachaParam>();

	private List<GachaDetailParam> m_gachaDetailList = new List<GachaDetailParam>();

	private List<GachaMenuDefine.GachaLimitResult> m_gachaLimitCountList = new List<GachaMenuDefine.GachaLimitResult>();

	private List<UserItemParam> m_userItemList = new List<UserItemParam>();

	private List<GachaListItemCompornent> m_gachaListItemCompornentList = new List<GachaListItemCompornent>();

	public static void ChangeScene()
	{
		SubMenuBase.GetMainMenu().ShowSubMenu("Scene/Gacha/GachaListScene", null);
	}

	/// <summary>
	/// The list arrives asynchronously, so the rows appear only after the server reply reaches
	/// _LoadByJSON.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		base.SetTitle("IDC_TEXT_0000392", MenuDefine.HINT_TYPE.HINT_TYPE_SUMMON);
		this.m_btnUserPolicy.SetAction(new EventDelegate.Callback(this._OnClickTerms));
		this.m_btnTransactionLaw.SetAction(new EventDelegate.Callback(this._OnClickTransactionLow));
		this.m_btnSettlement.SetAction(new EventDelegate.Callback(this._OnClickSettlement));
		this._RequestGetGachaListInfo();
	}

	public override void Start()
	{
		this.isTweenAlpha = true;
		base.Start();
		SoundManager.GetInstance().GenerateBGM("bgm_m16.wav", 0f, 0f);
		GameManager.GetInstance().GetHelpManager().CheckRead(HelpDefine.SCENE_TYPE.SCENE_TYPE_GACHA, 0, 0, null, 1f);
	}

	/// <summary>
	/// The music is switched before base.CloseSelf, so it changes even as the window closes.
	/// </summary>
	public override void CloseSelf()
	{
		if (DungeonSelectMenuComponent.GetInstance() != null || BattleMenuComponent.GetInstance() != null)
		{
			SoundManager.GetInstance().GenerateBGM("bgm_m02.wav", 0f, 0f);
		}
		else
		{
			SoundManager.GetInstance().GenerateBGM("bgm_m01.wav", 0f, 0f);
		}
		base.CloseSelf();
	}

	/// <summary>
	/// Sends the session id and master version, with _LoadByJSON as the success callback.
	/// </summary>
	private void _RequestGetGachaListInfo()
	{
		GameNetwork network = GameManager.GetInstance().GetNetwork();
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm wWWForm = new WWWForm();
		wWWForm.AddField("session_id", systemData.GetSessionId());
		wWWForm.AddField("master_version", systemData.GetMasterVersion());
		network.RequestConnection("api/gacha/list_info", wWWForm, new Action<string>(this._LoadByJSON), null, true, null, false);
	}

	/// <summary>
	/// Replaces all four cached lists from one reply, then rebuilds the rows from them.
	/// </summary>
	private void _LoadByJSON(string json)
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
		Dictionary<string, object> dictionary = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
		IList list = dictionary.Get("gacha_list") as IList;
		this.m_gachaList = paramManager.LoadParamListByJSON<GachaParam>(list);
		LocalizeUtility.LocalizationByParam<GachaParam>(ref this.m_gachaList, "title");
		LocalizeUtility.LocalizationByParam<GachaParam>(ref this.m_gachaList, "description_text");
		LocalizeUtility.LocalizationByParam<GachaParam>(ref this.m_gachaList, "appearance_text");
		LocalizeUtility.LocalizationByParam<GachaParam>(ref this.m_gachaList, "result_text");
		// Sorts ascending by gacha_order. List.Sort is not stable, so gachas with equal order may
		// not keep the server's order.
		this.m_gachaList.Sort((GachaParam x1, GachaParam x2) => x1.gacha_order.CompareTo(x2.gacha_order));
		IList list2 = dictionary.Get("gacha_detail_list") as IList;
		this.m_gachaDetailList = paramManager.LoadParamListByJSON<GachaDetailParam>(list2);
		// Sorting the details here matters because FindAll in _ShowGachaList keeps list order, so
		// each row's buttons follow gacha_detail_order.
		this.m_gachaDetailList.Sort((GachaDetailParam x1, GachaDetailParam x2) => x1.gacha_detail_order.CompareTo(x2.gacha_detail_order));
		LocalizeUtility.LocalizationByParam<GachaDetailParam>(ref this.m_gachaDetailList, "button_display_text");
		IList list3 = dictionary.Get("gacha_limit_count") as IList;
		this.m_gachaLimitCountList = paramManager.LoadParamListByJSON<GachaMenuDefine.GachaLimitResult>(list3);
		IList list4 = dictionary.Get("user_item_list") as IList;
		this.m_userItemList = paramManager.LoadParamListByJSON<UserItemParam>(list4);
		this._ShowGachaList();
	}

	/// <summary>
	/// Uses whatever is cached. Before the first reply the lists are empty, so no rows are built.
	/// </summary>
	public void Initialize()
	{
		this._ShowGachaList();
	}

	public override void Update()
	{
		base.Update();
	}

	public void OnClickHomeBtn()
	{
		this.BackToMainMenu();
	}

	private void _ShowGachaList()
	{
		// Clearing the list and the table stops rows from doubling when this runs again.
		this.m_gachaListItemCompornentList.Clear();
		this.m_gachaTable.Clear();
		int num = 0;
		foreach (GachaParam current in this.m_gachaList)
		{
			// The gacha is copied into a local, and the lambdas below capture that local.
			GachaParam gacha = current;
			List<GachaDetailParam> list = this.m_gachaDetailList.FindAll((GachaDetailParam x) => x.gacha_id == gacha.id);
			GachaMenuDefine.GachaItemInfo gachaItemInfo = new GachaMenuDefine.GachaItemInfo();
			gachaItemInfo.gacha = gacha;
			gachaItemInfo.gachaDetailList = list;
			// Find yields null when a gacha has no limit entry; the result window reads a null
			// limit as "no limit".
			gachaItemInfo.limit = this.m_gachaLimitCountList.Find((GachaMenuDefine.GachaLimitResult x) => x.gacha_id == gacha.id);
			// Every row shares the same user item list instance.
			gachaItemInfo.userItemList = this.m_userItemList;
			GachaListItemCompornent gachaListItemCompornent = GachaListItemCompornent.CreateInstance(gachaItemInfo);
			gachaListItemCompornent.transform.parent = this.m_gachaTable.transform;
			gachaListItemCompornent.transform.localScale = Vector3.one;
			gachaListItemCompornent.transform.localPosition = Vector3.zero;
			// Names count down from the list size: with three gachas the rows become
			// GachaListItem_3, _2 and _1.
			gachaListItemCompornent.gameObject.name = "GachaListItem_" + (this.m_gachaList.Count - num).ToString();
			this.m_gachaListItemCompornentList.Add(gachaListItemCompornent);
			// The table is repositioned and the parent scroll view reset after each row is added,
			// not just once.
			this.m_gachaTable.Reposition();
			this.m_gachaTable.GetComponentInParent<UIScrollView>().ResetPosition();
			num++;
		}
		this.m_gachaScrollView.ResetPosition();
		// Firing the horizontal scroll bar's onChange lets its listeners react to the reset
		// position.
		if (this.m_gachaScrollView.horizontalScrollBar != null && EventDelegate.IsValid(this.m_gachaScrollView.horizontalScrollBar.onChange))
		{
			EventDelegate.Execute(this.m_gachaScrollView.horizontalScrollBar.onChange);
		}
		// base.OnInitialize runs only after every row exists.
		base.OnInitialize();
	}

	/// <summary>
	/// Destroys the whole hierarchy that go sits in before switching to the result scene, then
	/// returns true.
	/// </summary>
	private bool _OnGachaPlayEnd(GameObject go)
	{
		NGUITools.Destroy(go.transform.root);
		GameObject gameObject = this.ChangeSubMenu("Scene/Gacha/GachaResultScene", null);
		GachaResultWindow gachaResultWindow = GameObjectUtility.SafeGetComponent<GachaResultWindow>(gameObject);
		gachaResultWindow.Initialize();
		return true;
	}

	private void _OnClickTerms()
	{
		// Plays the shared button sound, then opens a fixed web page with Application.OpenURL. The
		// two handlers below work the same way.
		SoundManager.GetInstance().GenerateSE(221, 0f, false);
		Application.OpenURL("http://www.game-site.example/top/service_game");
	}

	private void _OnClickTransactionLow()
	{
		SoundManager.GetInstance().GenerateSE(221, 0f, false);
		Application.OpenURL("http://www.game-site.example/top/transaction_game");
	}

	private void _OnClickSettlement()
	{
		SoundManager.GetInstance().GenerateSE(221, 0f, false);
		Application.OpenURL("http://www.game-site.example/top/settlementact_game");
	}

	/// <summary>
	/// Forwards Reload to each row. Rows are not rebuilt, so a changed gacha list needs
	/// _ShowGachaList instead.
	/// </summary>
	public void ButtonReload()
	{
		foreach (GachaListItemCompornent current in this.m_gachaListItemCompornentList)
		{
			current.Reload();
		}
	}
}
