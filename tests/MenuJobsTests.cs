using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// The main menu's other jobs (shop, gacha, missions, mail, gem purchase, options and the rest), each from the main
// menu through the game's own screens and taps, against the game server stand-in started in-process. The user is past
// the tutorial (its hero choice made, its heroes' first stories seen), as the tutorial leaves a player.
[Collection("PlayerLoop")]
public class MenuJobsTests : StandInTest
{
	private readonly User m_user;

	public MenuJobsTests()
	{
		m_user = Users.SignUp("m" + Guid.NewGuid().ToString("N").Substring(0, 12), "secret1", "Ann", 1);
		// the new user's starter belongings aside: the jobs here count their own
		new[] { "user_weapon", "user_armor", "user_item" }.ToList().ForEach(table => m_user.Table(table).Clear());
		Request choice = new Request { User = m_user };
		choice.Form["hero_id_list"] = "[1000000,1000800]";
		TutorialApi.SelectHero(choice);
		m_user.Table("user_hero_story").ForEach(story => story["status"] = 1);

		new GameManager().Initialize(new GameObject("Main"));
		SignIn(m_user);
		WWWForm form = new WWWForm();
		form.AddField("session_id", GameDataManager.GetInstance().GetSystemData().GetSessionId());
		bool loaded = false;
		GameManager.GetInstance().GetNetwork().RequestConnection("api/client_data/list_info", form, data => ParameterManager.GetInstance().LoadParameterByNetworkSync(data, true, () => loaded = true), null, false, null, true);
		_RunUntil(() => loaded);
		GameManager.GetInstance().GetSceneManager().GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, new MainMenuSceneAttribute());
		_RunUntil(() => MainMenuScene.GetInstance() != null && MainMenuScene.GetInstance().Initialized() && !GameManager.GetInstance().GetNetwork().IsAsync());
		_Frames(30);
	}

	private static void _RunUntil(Func<bool> done) => Frames.RunUntil(done);

	// frames, and the requests they sent answered
	private static void _Frames(int count)
	{
		for (int i = 0; i < count || GameManager.GetInstance().GetNetwork().IsAsync(); i++)
		{
			PlayerLoop.RunFrame();
			Thread.Sleep(1);
		}
	}

	// the host's tap on the newest active object of that name (first: the oldest), then the frames it starts
	private static void _Tap(string name, bool first = false)
	{
		IEnumerable<Transform> named = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name);
		GameObject target = (first ? named.First() : named.Last()).gameObject;
		UICamera.Notify(target, "OnPress", true);
		UICamera.Notify(target, "OnPress", false);
		UICamera.Notify(target, "OnClick", null);
		_Frames(10);
	}

	private static string _Label(string name, bool first = false)
	{
		IEnumerable<UILabel> named = UnityEngine.Object.FindObjectsOfType<UILabel>().Where(label => label.name == name);
		return (first ? named.First() : named.Last()).text;
	}

	private int _Money() => User.Int(m_user.Row["money"]);

	private int _Gems() => MenuRewards.Gems(m_user);

	[Fact]
	public void TheShopSellsAPieceOfEquipmentAndAnItemForGoldAndRefusesWhatTheGemsCannotPay()
	{
		_Tap("BtnShop");
		_Tap("m_btnGold");
		_Tap("m_btnPurchase");
		Assert.Equal("300", _Label("m_lblPrice"));
		_Tap("m_btnPurchase");

		Assert.Equal(10000 - 300, _Money());
		Assert.Equal(4000, User.Int(m_user.Table("user_armor").Single()["armor_id"]));
		Assert.Equal("Leather cap", _Label("m_lblProductName"));
		Assert.Equal("9,700", _Label("m_gold"));
		// the shop that the purchase's window reloads is the open one, none of its own
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ShopMenuComponent>());

		_Tap("m_btnOK");
		_Tap("m_tabConsumptionItem");
		_Tap("m_btnPurchase");
		Assert.Equal("100", _Label("m_lblNeedCountValue"));
		_Tap("m_btnPurchase");
		Assert.Equal(10000 - 300 - 100, _Money());
		Assert.Equal(1, User.Int(m_user.Table("user_item").Single(item => User.Int(item["item_id"]) == 6000)["count"]));

		// the oak wand costs 500 gems, 100 held: the game's confirm offers no purchase, only its way back
		_Tap("m_btnOK");
		_Tap("m_btnGem");
		_Tap("m_btnPurchase");
		Assert.Equal("500", _Label("m_lblPrice"));
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.name == "m_btnPurchase" && t.parent.name == "ShopEquipConfirmWindow(Clone)");
		_Tap("m_btnConfirm");
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<ShopEquipConfirmWindow>());
		Assert.Equal(100, _Gems());
		Assert.Single(m_user.Table("user_weapon"), weapon => User.Int(weapon["weapon_id"]) == 5000);
	}

	// A black market offer is bought once: its row reads "Bought" at once, its button off; new offers cost gems and show
	// at once.
	[Fact]
	public void ABlackMarketOfferIsBoughtOnceAndNewOffersCostGems()
	{
		_Tap("BtnShop");
		_Tap("m_btnPurchase");
		_Tap("m_btnPurchase");
		_Tap("m_btnOK");

		Assert.Equal("Bought", _Label("m_btnLabel"));
		Assert.False(UnityEngine.Object.FindObjectsOfType<MhtbButton>().Last(button => button.name == "m_btnPurchase").isEnabled);
		Assert.Single(m_user.Table("user_black_market"), offer => User.Int(offer["status"]) == 1);

		int gems = _Gems();
		_Tap("m_blackUpdate");
		_Tap("PositiveButton");
		Assert.Equal(gems - ShopApi.UPDATE_MARKET_GEMS, _Gems());
		Assert.All(m_user.Table("user_black_market"), offer => Assert.Equal(0, User.Int(offer["status"])));
		Assert.All(UnityEngine.Object.FindObjectsOfType<UILabel>().Where(label => label.name == "m_btnLabel"), label => Assert.Equal("Buy", label.text));
	}

	// Draws from master data's rates: five prizes twice, then one; each is the user's, paid in gems. A draw beyond the
	// gems held is stopped by the game before any request.
	[Fact]
	public void TheGachaDrawsFiveAndOnePrizesForGemsAndStopsADrawTheGemsCannotPay()
	{
		_Tap("BtnGacha");
		_Tap("m_bannarButton");
		Assert.NotNull(UnityEngine.Object.FindObjectsOfType<GachaDetailWindow>().SingleOrDefault());
		_Tap("BtnClose");
		_Tap("m_button");
		_Tap("PositiveButton");
		_RunUntil(() => UnityEngine.Object.FindObjectsOfType<GachaResultMultiWindow>().Any());

		Assert.Equal(100 - 45, _Gems());
		Assert.Equal(2 + 5, m_user.Table("user_weapon").Count + m_user.Table("user_armor").Count);
		Assert.Equal("New equipment!", _Label("m_lblMessage"));
		// the draw clears the daily mission "draw a gacha once"
		Assert.Equal(MissionApi.CLEARED, User.Int(m_user.Table("user_mission_detail").Single(mission => User.Int(mission["mission_detail_id"]) == 1)["status"]));

		_Tap("m_button");
		_Tap("PositiveButton");
		_Frames(200);
		_Tap("m_button");
		Assert.Equal("Not enough gems to draw.", _Label("Message"));
		Assert.Equal(100 - 90, _Gems());

		_Tap("CloseButton");
		_Tap("BtnClose");
		_Tap("m_button", true);
		_Tap("PositiveButton");
		_RunUntil(() => UnityEngine.Object.FindObjectsOfType<GachaResultEquipWindow>().Any());
		Assert.Equal(0, _Gems());
		Assert.Equal(2 + 11, m_user.Table("user_weapon").Count + m_user.Table("user_armor").Count);
	}

	// The permanent missions (a hero, two heroes) are cleared by the heroes held: one reward, then all the rest; a
	// received reward is not received again.
	[Fact]
	public void MissionRewardsAreReceivedOneThenAllAndOnlyOnce()
	{
		_Tap("BtnMission");
		_Tap("m_permanentBtn");
		Assert.Equal("2", _Label("m_unreceivedPermanentCountLabel"));
		_Tap("m_acceptBtn");
		Assert.Equal(10000 + 1000, _Money());
		Assert.Equal("Gold ×1000", _Label("m_lblItemName"));
		_Tap("m_btnConfirm");
		_Tap("m_permanentBtn");
		_Tap("m_allReceibeBtn");
		_Tap("PositiveButton");

		Assert.Equal(100 + 10, _Gems());
		Assert.Equal("Received 1 rewards.", _Label("Message"));
		_Tap("PositiveButton");
		_Tap("m_permanentBtn");
		Assert.Equal("0", _Label("m_unreceivedPermanentCountLabel"));
		Assert.False(UnityEngine.Object.FindObjectsOfType<MhtbButton>().Last(button => button.name == "m_allReceibeBtn").isEnabled);
		WWWForm form = new WWWForm();
		form.AddField("session_id", GameDataManager.GetInstance().GetSystemData().GetSessionId());
		form.AddField("mission_detail_id", 5);
		GameManager.GetInstance().GetNetwork().RequestConnection("api/mission/receive_reward", form, json => Assert.Fail(json));
		_Frames(10);
		Assert.Equal(10000 + 1000, _Money());
	}

	// The welcome gifts: one received (it leaves the list and the user has it), then all the rest at once.
	[Fact]
	public void MailIsReceivedOneThenAllAndLeavesTheList()
	{
		_Tap("BtnReceiving");
		Assert.Equal("4 gifts", _Label("m_unreceiveCount"));
		_Tap("m_BtnReceive");
		Assert.Equal(10000 + 1000, _Money());
		Assert.Equal("3 gifts", _Label("m_unreceiveCount"));

		_Tap("m_btnBulkReceive");
		Assert.Equal(100 + 20, _Gems());
		Assert.Equal(3, User.Int(m_user.Table("user_item").Single()["count"]));
		Assert.Equal(3, m_user.Table("user_weapon").Count);
		Assert.Equal("0 gifts", _Label("m_unreceiveCount"));
		Assert.False(UnityEngine.Object.FindObjectsOfType<MhtbButton>().Last(button => button.name == "m_btnBulkReceive").isEnabled);
	}

	// A mail tab touched while the tab before it still loads shows its own list once that load ends (the welcome
	// gifts: one with a limit, three without).
	[Fact]
	public void AMailTabTouchedWhileAnotherLoadsShowsItsOwnList()
	{
		_Tap("BtnReceiving");
		Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<PostListItemCompornent>().Length);
		foreach (string tab in new[] { "m_btnExpiryExist", "m_btnExpiryNone" })
		{
			UICamera.Notify(UnityEngine.Object.FindObjectsOfType<MhtbToggle>().Last(toggle => toggle.name == tab).gameObject, "OnClick", null);
		}
		_Frames(30);

		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<PostListItemCompornent>().Length);
	}

	// The gem shop lists the stand-in's goods; a purchase passes the stand-in's check, then the billing stand-in
	// answers unpaid, so the game's failure path runs: no purchase is sent and no gems are added.
	[Fact]
	public void AGemPurchaseEndsUnpaidAndAddsNoGems()
	{
		new GameObject("GoogleIABEventListener").AddComponent<MhtbGoogleIABEventListener>();
		_Tap("BtnPurchase");
		Assert.Equal("10 gems", _Label("m_lblName", true));
		_Tap("BuyBtn");
		TextWriter console = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		try
		{
			_Tap("BtnPositive");
		}
		finally
		{
			Console.SetError(console);
		}

		Assert.Contains("purchase failed [gems_50]", errors.ToString());
		Assert.Equal(100, _Gems());
		Assert.Equal(0, User.Int(m_user.MagicStone["charge_magic_stone"]));
		WWWForm form = new WWWForm();
		form.AddField("session_id", GameDataManager.GetInstance().GetSystemData().GetSessionId());
		GameManager.GetInstance().GetNetwork().RequestConnection("api/magic_stone/purchase_android", form, json => Assert.Fail(json));
		_Frames(10);
		Assert.Equal("the store's receipt is not verified: nothing was paid", _Label("Message"));
	}

	// Options: a volume slid (saved as the game reads it back), the credits, a wallpaper of one of the user's heroes
	// chosen and changed, and the sign-out, which a No leaves signed in and a Yes takes back to the title.
	[Fact]
	public void OptionsSaveAVolumeChangeTheWallpaperShowTheCreditsAndSignOut()
	{
		_Tap("BtnOption");
		_Tap("BtnSound");
		UnityEngine.Object.FindObjectsOfType<UISlider>().Last(slider => slider.transform.parent.name == "Sliderbgm").value = 0.25f;
		Assert.Equal(0.25f, SaveDataUtility.GetFloat("bgm_volume_key", 1f));
		_Tap("BtnClose");
		_Tap("BtnCredit");
		Assert.Contains("Game Director", _Label("m_label"));
		_Tap("BtnClose");

		_Tap("BtnBackGround");
		_Tap("m_btnSelectWallPaper");
		_Tap("m_btnSelect");
		Assert.Equal("Mira in the Library", _Label("m_lblWallPaperName"));
		_Tap("m_btnChange");
		Assert.Equal(User.Int(MenuRewards.Master("hero", 1000800)["wallpaper_id"]), User.Int(m_user.Row["wallpaper_id"]));

		_Tap("BtnOption");
		_Tap("BtnSignout");
		_Tap("NegativeButton");
		Assert.True(SaveDataUtility.HasKey("LoginId"));
		_Tap("BtnSignout");
		_Tap("PositiveButton");
		_RunUntil(() => GameManager.GetInstance().GetSceneManager().GetScene() is TitleScene);
		Assert.False(SaveDataUtility.HasKey("LoginId"));
	}

	// An enquete is answered once every question has its choice (the confirm button is off until then); its reward is
	// given and it leaves the list.
	[Fact]
	public void AnEnqueteIsAnsweredWhenEachQuestionHasAChoice()
	{
		_Tap("BtnOption");
		_Tap("BtnQuestionnaire");
		_Tap("m_btnAnswer");
		Assert.False(UnityEngine.Object.FindObjectsOfType<MhtbButton>().Last(button => button.name == "m_btnConfirm").isEnabled);
		_Tap("RadioButton(Clone)");
		_Tap("m_btnConfirm");

		Assert.Equal("Thank you for your answers.", _Label("Message"));
		Assert.Equal(10000 + 500, _Money());
		_Tap("PositiveButton");
		Assert.Equal("About your play", _Label("m_lblTitle"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<EnqueteListItem>());
	}

	// An answered enquete's new marker goes and the other enquete keeps its own.
	[Fact]
	public void AnsweringAnEnqueteLeavesTheOtherEnquetesNewMarker()
	{
		_Tap("BtnOption");
		_Tap("BtnQuestionnaire");
		Assert.Equal(new[] { true, true }, UnityEngine.Object.FindObjectsOfType<EnqueteListItem>().Select(item => item.transform.Find("m_new").gameObject.activeSelf));
		_Tap("m_btnAnswer");
		_Tap("RadioButton(Clone)");
		_Tap("m_btnConfirm");
		_Tap("PositiveButton");

		Assert.True(UnityEngine.Object.FindObjectsOfType<EnqueteListItem>().Single().transform.Find("m_new").gameObject.activeSelf);
	}

	// The notices, newest first, and one's detail, then back to the list; the help list and a help's pages, turned by touching the screen;
	// the shop's hint.
	[Fact]
	public void NoticesHelpAndHintsShowTheirTexts()
	{
		_Tap("BtnOption");
		_Tap("BtnInfo");
		Assert.Equal("The armoury gacha", UnityEngine.Object.FindObjectsOfType<UILabel>().First(label => label.name == "m_lblTitle" && label.transform.parent.name == "NoticeListItem(Clone)").text);
		_Tap("NoticeListItem(Clone)");
		Assert.Equal("Welcome, adventurers.", _Label("m_lblDetail"));
		_Tap("BtnWindowBack");
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<NoticeItemCompornent>().Length);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UILabel>(), label => label.name == "m_lblDetail");
		_Tap("BtnClose");

		_Tap("BtnOption");
		_Tap("BtnHelp");
		_Tap("m_button", true);
		_Frames(60);
		Assert.Equal("Goods cost gold or gems.", _Label("m_descLabel"));
		// the host's screen touch, read as MainScript's GameManager.Update reads it each frame
		PlayerLoop.Touch();
		FsInput.Update();
		_Frames(1);
		FsInput.Update();
		_Frames(5);
		Assert.Equal("The black market changes its offers.", _Label("m_descLabel"));

		_Tap("BtnClose");
		_Tap("BtnShop");
		_Tap("m_hintBtn");
		_Frames(30);
		Assert.Equal("Buy items and equipment.", _Label("m_descLabel"));
	}

	// An alert whose close button opens another alert (GenerateWindowAddCloseEvent, as the first enquete's thanks): the
	// alert opened from the close stays open.
	[Fact]
	public void AnAlertOpenedByAnAlertsCloseStaysOpen()
	{
		GUIManager gui = GameManager.GetInstance().GetGUIManager();
		gui.GenerateWindowAddCloseEvent("Thank you.", null, null, () => gui.GenerateWindow("Next."));
		_Tap("CloseButton");

		Assert.Equal("Next.", UnityEngine.Object.FindObjectsOfType<UILabel>().Single(label => label.name == "Message").text);
	}

	// A tutorial page with a scene but no help category, after a page listed: the help list still lists the
	// categories after it, and a category tapped opens its pages.
	[Fact]
	public void AHelpPageWithoutACategoryLeavesTheHelpListWhole()
	{
		ParameterManager.GetInstance().GetTutorialParamList().Insert(1, new TutorialParam { id = 4, scene = 11, display_order = 4 });
		_Tap("BtnOption");
		_Tap("BtnHelp");

		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<HelpItem>().Length);
		_Tap("m_button", true);
		_Frames(60);
		Assert.Equal("Goods cost gold or gems.", _Label("m_descLabel"));
	}

	// Titles: the two the rating has reached are listed; the change button is off until one is chosen; one not reached
	// is refused.
	[Fact]
	public void ATitleReachedIsChosenAndOneNotReachedIsRefused()
	{
		m_user.Row["rating"] = 30;
		_Tap("BtnChangeTitle");
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<TitleListItem>().Length);
		_Tap("m_btnFix");
		Assert.Equal(0, m_user.TitleId);
		_Tap("TitleListItem(Clone)");
		_Tap("m_btnFix");
		Assert.Equal(2, m_user.TitleId);

		WWWForm form = new WWWForm();
		form.AddField("session_id", GameDataManager.GetInstance().GetSystemData().GetSessionId());
		form.AddField("title_id", 3);
		GameManager.GetInstance().GetNetwork().RequestConnection("api/title/change", form, json => Assert.Fail(json));
		_Frames(10);
		Assert.Equal("the title is not the user's", _Label("Message"));
		Assert.Equal(2, m_user.TitleId);
	}

	// The stamp card: a stamp a day, its reward sent to the mailbox; opened again the same day, it takes no second one.
	[Fact]
	public void TheStampCardTakesOneStampADayAndMailsItsReward()
	{
		int posts = m_user.Table("user_post").Count;
		_Tap("BtnStamp");
		Assert.Equal(StampApi.CARD_STAMPS, UnityEngine.Object.FindObjectsOfType<StampListItemCompornent>().Length);
		Assert.Equal(posts + 1, m_user.Table("user_post").Count);
		_Tap("m_confirmBtn");
		_Tap("BtnStamp");
		Assert.Equal(1, m_user.StampCount);
		Assert.Equal(posts + 1, m_user.Table("user_post").Count);
	}

	// The ad a loading scene starts with (GameNetwork.AdStartCoroutine): the stand-in answers master data's ad (its
	// half and its end, reported after the game over's ad: DungeonJobsTests).
	[Fact]
	public void AnAdStartIsAnsweredWithTheAdOfTheMasterData()
	{
		GameManager.GetInstance().GetNetwork().StartCoroutine(GameManager.GetInstance().GetNetwork().AdStartCoroutine(NetworkDefine.AD_SCENE_TYPE.DOWNLOAD));

		_RunUntil(() => GameDataManager.GetInstance().GetInfoData().GetAdId() == 1);
		Assert.Equal("ad_1.mp4", GameDataManager.GetInstance().GetInfoData().GetAdName());
		Assert.Equal(1, m_user.AdId);
	}
}
