using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using MiniJSON;
using UnityEngine;
using Xunit;

// The hero, party and belongings jobs as the game joins the game server stand-in: the game's requests (GameNetwork,
// with the screens' form fields) and the game's reading of the answers (ParameterManager), and the rules they rest on.
[Collection("PlayerLoop")]
public class CharaJobsTests : StandInTest
{
	private readonly User m_user;
	private readonly List<Dictionary<string, object>> m_heroes;

	public CharaJobsTests()
	{
		new GameManager().Initialize(new GameObject("Main"));
		m_user = SignIn(Users.SignUp("c" + Guid.NewGuid().ToString("N").Substring(0, 12), "secret1", "Dee", 1));
		m_heroes = new List<Dictionary<string, object>> { m_user.AddHero(1000000), m_user.AddHero(1000800) };
		m_user.AddRow("user_party", new Dictionary<string, object> { { "party_number", 1 }, { "leader_hero_id", 1000000 }, { "first_party_hero_id", 1000800 }, { "second_party_hero_id", 0 } });
	}

	private static void _RunUntil(Func<bool> done) => Frames.RunUntil(done);

	// the game's request with the session and the fields; the answer read as the game reads it, or null when refused
	private static Dictionary<string, object> _Request(string path, params (string, object)[] fields)
	{
		GameSystemData system = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		WWWForm form = new WWWForm();
		form.AddField("session_id", system.GetSessionId());
		form.AddField("master_version", system.GetMasterVersion());
		foreach ((string key, object value) in fields)
		{
			form.AddField(key, value.ToString());
		}
		string json = null;
		bool refused = false;
		GameManager.GetInstance().GetNetwork().RequestConnection(path, form, answer => json = answer, () => refused = true, false);
		_RunUntil(() => json != null || refused);
		return refused ? null : (Dictionary<string, object>)Json.Deserialize(json);
	}

	// the host as the player: the saved login, a new device's language and terms, the main menu, then the input given
	private string _Host(string input)
	{
		m_user.Row["tutorial_chapter"] = TutorialApi.TUTORIAL_END;
		SaveDataUtility.SetString("LoginId", m_user.LoginId);
		SaveDataUtility.SetString("Password", m_user.Password);
		StringWriter output = new StringWriter();
		Host.Run(0, scene => { }, new StringReader("wait 300\ntap CollisionPanel\nwait 30\ntap CollisionPanel\nwait 60\ntap m_pullDown\nwait 30\n"
			+ "tap SelectListItem(Clone)\ntap m_answerButton\nwait 30\ntap CollisionPanel\nwait 60\ntap AgreeButton\nwait 900\n" + input), output, false);
		return output.ToString();
	}

	private static List<T> _List<T>(Dictionary<string, object> answer, string key) where T : class, new()
	{
		return GameManager.GetInstance().GetParamManager().LoadParamListByJSON<T>(answer[key] as IList);
	}

	[Fact]
	public void TheHeroScreenListsTheHeroesWithTheirEquipmentStoriesAndBelongings()
	{
		Dictionary<string, object> answer = _Request("api/user_hero_info/get_user_hero_info");

		List<UserHeroParam> heroes = _List<UserHeroParam>(answer, "user_hero_list");
		Assert.Equal(new[] { 1000000, 1000800 }, heroes.Select(hero => hero.hero_id));
		Assert.All(heroes, hero => Assert.Contains(_List<UserWeaponParam>(answer, "user_weapon_list"), weapon => weapon.id == hero.user_weapon_id));
		Assert.Equal(new[] { 1, 2 }, _List<UserArmorParam>(answer, "user_armor_list").Select(armor => armor.armor_type));
		Assert.Contains(_List<UserItemParam>(answer, "user_item_list"), item => item.item_id == HeroApi.RESET_ITEM_ID && item.count == 1);
		Assert.Equal(1000800, _List<UserPartyParam>(answer, "user_party")[0].first_party_hero_id);
	}

	// CharaPointAssignmentComponent sends the points added; a reset holds them apart, its commit gives them back for
	// the reset item, which it takes
	[Fact]
	public void StatPointsAreAssignedFromTheHerosPointsOnlyAndAResetGivesThemBackForItsItem()
	{
		int heroId = User.Int(m_heroes[0]["id"]), str = User.Int(m_heroes[0]["str_point"]);
		m_heroes[0]["levelup_point"] = 3;

		UserHeroParam hero = GameManager.GetInstance().GetParamManager().LoadParamByJSON<UserHeroParam>(
			(IDictionary)_Request("api/character_status/change_character_status", ("user_hero_id", heroId), ("str_point", 2), ("vit_point", 0), ("int_point", 0), ("agi_point", 0), ("dex_point", 0))["user_hero"]);
		Assert.Equal((str + 2, 1), (hero.str_point, hero.levelup_point));
		Assert.Null(_Request("api/character_status/change_character_status", ("user_hero_id", heroId), ("str_point", 1), ("vit_point", 1)));
		Assert.Equal(str + 2, User.Int(m_heroes[0]["str_point"]));

		Dictionary<string, object> reset = _Request("api/character_status/reset_character_status", ("user_hero_id", heroId));
		Assert.Equal((1L, 2L), ((long)reset["levelup_point"], (long)reset["re_levelup_point"]));
		_Request("api/character_status/commit_character_status", ("user_hero_id", heroId), ("is_confirm", "1"));
		Assert.Equal((str, 3), (User.Int(m_heroes[0]["str_point"]), User.Int(m_heroes[0]["levelup_point"])));
		Assert.DoesNotContain(m_user.Table("user_item"), item => User.Int(item["item_id"]) == HeroApi.RESET_ITEM_ID);
		Assert.Null(_Request("api/character_status/commit_character_status", ("user_hero_id", heroId), ("is_confirm", "1")));
	}

	// CharaEquipComponent sends the hero, the EQUIP_CATEGORY and the piece; a piece goes in its own slot only
	[Fact]
	public void EquippingPutsAPieceInItsSlotAndTakesItOffTheHeroWhoWoreIt()
	{
		int headId = User.Int(m_user.Table("user_armor").First(armor => User.Int(armor["armor_type"]) == 1)["id"]);
		int spareSword = User.Int(m_user.Table("user_weapon").First(weapon => User.Int(weapon["weapon_id"]) == 1200)["id"]);

		_Request("api/user_equipment/change_user_hero_equipment", ("user_hero_id", m_heroes[1]["id"]), ("category", 2), ("id", headId));
		List<UserHeroParam> heroes = _List<UserHeroParam>(_Request("api/user_equipment/change_user_hero_equipment", ("user_hero_id", m_heroes[0]["id"]), ("category", 2), ("id", headId)), "user_hero_list");
		Assert.Equal((headId, 0), (heroes[0].user_head_armor_id, heroes[1].user_head_armor_id));

		Assert.Null(_Request("api/user_equipment/change_user_hero_equipment", ("user_hero_id", m_heroes[0]["id"]), ("category", 3), ("id", headId)));
		Assert.Null(_Request("api/user_equipment/change_user_hero_equipment", ("user_hero_id", m_heroes[1]["id"]), ("category", 1), ("id", spareSword)));
		Assert.NotNull(_Request("api/user_equipment/change_user_hero_equipment", ("user_hero_id", m_heroes[0]["id"]), ("category", 1), ("id", spareSword)));
	}

	[Fact]
	public void AStoryIsBoughtWithMoneyAndOneThatCostsMoreIsRefused()
	{
		Dictionary<string, object> answer = _Request("api/story/purchase", ("hero_story_id", 3), ("purchase_type", "1"));

		Assert.Equal(7000, GameManager.GetInstance().GetParamManager().LoadParamByJSON<UserParam>((IDictionary)answer["user"]).money);
		Assert.Contains(_List<UserHeroStoryParam>(answer, "user_hero_story_list"), story => story.story_id == 3 && story.status == (int)MenuDefine.OPEN_STATUS.STATUS_OPENED);
		Assert.Null(_Request("api/story/purchase", ("hero_story_id", 4), ("purchase_type", "1")));
		Assert.Null(_Request("api/story/purchase", ("hero_story_id", 3), ("purchase_type", "1")));
		Assert.Equal(7000, User.Int(m_user.Row["money"]));
	}

	// FirstStoryWindow at the main menu with Arlen's 2nd and 3rd stories new: the 1st chosen in the first round plays with
	// the 2nd after it, the second round then offers the 3rd, and each new story played is reported as seen
	[Fact]
	public void TheFirstStoriesChosenPlayInTurnAndTheNextRoundOffersTheNewOne()
	{
		m_user.Table("user_hero_story").ForEach(story => story["status"] = User.Int(story["story_id"]) >= 3 ? 0 : (int)MenuDefine.OPEN_STATUS.STATUS_OPENED);

		string screen = _Host("wait 60\ntap m_btnPlay 1\nwait 200\ntap m_btnPlay 3\nwait 200\nscreen\n");

		Assert.DoesNotContain("FirstStoryWindow", screen.Split("[screen] windows:").Last().Split('\n')[0]);
		Assert.All(m_user.Table("user_hero_story"), story => Assert.Equal((int)MenuDefine.OPEN_STATUS.STATUS_OPENED, User.Int(story["status"])));
	}

	// PartyMenuComponent._ReqeustEditParty sends the party number and the hero ids in order
	[Fact]
	public void APartysMembersAndOrderAreSavedAndAHeroTwiceIsRefused()
	{
		UserPartyParam party = GameManager.GetInstance().GetParamManager().LoadParamByJSON<UserPartyParam>(
			(IDictionary)_Request("api/party/edit_party", ("party_number", 1), ("hero_id_leader", 1000800), ("hero_id_first", 1000000), ("hero_id_second", 0))["user_party"]);

		Assert.Equal((1000800, 1000000, 0), (party.leader_hero_id, party.first_party_hero_id, party.second_party_hero_id));
		Assert.Null(_Request("api/party/edit_party", ("party_number", 1), ("hero_id_leader", 1000800), ("hero_id_first", 1000800), ("hero_id_second", 0)));
		Assert.Equal(1000800, User.Int(m_user.Table("user_party")[0]["leader_hero_id"]));
	}

	// BelongingsSellBaseComponent sends the goods as JSON, categories 1 item, 2 weapon, 3 armour
	[Fact]
	public void ASalePaysForThePiecesSoldAndAWornPieceIsNotSold()
	{
		int herbs = User.Int(m_user.Table("user_item").First(item => User.Int(item["item_id"]) == 6000)["id"]);
		string goods = Json.Serialize(new List<object> { new Dictionary<string, object> { { "id", herbs.ToString() }, { "count", "3" }, { "category", "1" } } });

		Dictionary<string, object> answer = _Request("api/user_belongings/sell", ("goods_list", goods));
		Assert.Equal(10015, GameManager.GetInstance().GetParamManager().LoadParamByJSON<UserParam>((IDictionary)answer["user"]).money);
		Assert.Equal(2, _List<UserItemParam>(answer, "user_item_list").First(item => item.item_id == 6000).count);

		string worn = Json.Serialize(new List<object> { new Dictionary<string, object> { { "id", m_heroes[0]["user_weapon_id"].ToString() }, { "count", "1" }, { "category", "2" } } });
		Assert.Null(_Request("api/user_belongings/sell", ("goods_list", worn)));
		Assert.Equal(10015, User.Int(m_user.Row["money"]));
	}

	// BelongingsUpgradeConfirmWindow sends category 1 and the weapon; each step costs its strengthening row
	[Fact]
	public void AnUpgradeRaisesTheLevelForItsItemsAndPriceAndIsRefusedWithoutThem()
	{
		Dictionary<string, object> sword = m_user.Table("user_weapon").First(weapon => User.Int(weapon["weapon_id"]) == 1200);

		_Request("api/user_equipment/enhance", ("category", 1), ("id", sword["id"]));
		_Request("api/user_equipment/enhance", ("category", 1), ("id", sword["id"]));
		Assert.Equal((2, 10000 - 500 - 1000), (User.Int(sword["strengthening"]), User.Int(m_user.Row["money"])));
		Assert.Null(_Request("api/user_equipment/enhance", ("category", 1), ("id", sword["id"])));
		Assert.Equal(2, User.Int(sword["strengthening"]));
	}

	// TrainingListItemComponent opens a room for gems, TrainingSettingWindow starts a menu for money, TrainingDetailWindow
	// finishes it (on time, or at once for gems) or stops it; a training ends with its experience, levels and points
	[Fact]
	public void ATrainingEndsWithItsExperienceAndLevelPointsAndNotBeforeItsTime()
	{
		int heroId = User.Int(m_heroes[0]["id"]);
		_Request("api/training/open", ("training_id", 1));
		Assert.Null(_Request("api/training/open", ("training_id", 2)));
		_Request("api/training/start", ("training_id", 1), ("training_menu_id", 1), ("user_hero_id", heroId));
		Assert.Null(_Request("api/training/finish", ("training_id", 1)));

		Dictionary<string, object> answer = _Request("api/training/quick_finish", ("training_id", 1));
		Assert.Equal((1L, 2L, 3L), ((long)answer["before_level"], (long)answer["after_level"], (long)answer["level_up_point"]));
		Assert.Equal((150, 3), _List<UserHeroParam>(answer, "user_hero_list").Where(hero => hero.id == heroId).Select(hero => (hero.experience_point, hero.levelup_point)).Single());
		Assert.Equal((9900, 100 - 10 - 5), (User.Int(m_user.Row["money"]), User.Int(m_user.MagicStone["free_magic_stone"])));

		_Request("api/training/start", ("training_id", 1), ("training_menu_id", 2), ("user_hero_id", heroId));
		_Request("api/training/boost", ("boost_type", 2));
		Assert.Equal(0, _List<UserTrainingParam>(_Request("api/training/stop", ("training_id", 1)), "user_training_list")[0].training_menu_id);
		Assert.Equal(150, User.Int(m_heroes[0]["experience_point"]));
	}

	// AlchemyConfirmWindow sends the recipe and the key material; the recipe's materials and price make its result
	[Fact]
	public void AlchemyMakesTheRecipesResultFromItsMaterialsAndPriceAndNotWithoutThem()
	{
		Dictionary<string, object> list = _Request("api/recipe/list_info");
		Assert.All(_List<UserRecipeParam>(list, "user_recipe_list"), known => Assert.Contains(_List<RecipeParam>(list, "recipe_list"), recipe => recipe.id == known.recipe_id));

		Dictionary<string, object> answer = _Request("api/recipe/Alchemy", ("recipe_id", 1), ("key_item_id", 0));
		Assert.Equal(1200, _List<UserWeaponParam>(answer, "user_weapon_list").Single(weapon => weapon.id == (long)answer["id"]).weapon_id);
		Assert.Equal((9800, 3), (User.Int(m_user.Row["money"]), User.Int(m_user.Table("user_item").First(item => User.Int(item["item_id"]) == 6000)["count"])));
		_Request("api/recipe/Alchemy", ("recipe_id", 1), ("key_item_id", 6100));
		Assert.Null(_Request("api/recipe/Alchemy", ("recipe_id", 1), ("key_item_id", 0)));
		Assert.Equal(9600, User.Int(m_user.Row["money"]));
	}

	// AlchemyMenuComponent from the host: the preselected Fire Flask made, the list shown again after its result, and the
	// sword's recipe chosen from it and made with the new user's key material (a Silver Stick, chosen in its window)
	[Fact]
	public void AfterAFireFlaskIsMadeTheSwordsRecipeIsChosenFromTheListAndMade()
	{
		string screen = _Host("tap BtnAlchemy\nwait 90\ntap m_btnDoAlchemy\nwait 30\ntap m_btnConfirm\nwait 300\nscreen\ntap m_btnConfirm\nwait 60\n"
			+ "tap m_recipeGrid/MenuItemWrapper(Clone)/MenuItem(Clone) 2\nwait 30\nscreen\ntap m_btnDoAlchemy\nwait 30\ntap m_btnFix\nwait 30\ntap m_btnConfirm\nwait 300\n");

		Assert.Equal((9750, 2), (User.Int(m_user.Row["money"]), m_user.Table("user_weapon").Count(weapon => User.Int(weapon["weapon_id"]) == 1200)));
		Assert.Contains("AlchemyResultWindow(Clone)/m_lblElementName: Fire Flask\n", screen);
		Assert.Contains("AlchemyScene(Clone)/m_lblRecipeName: Iron Sword\n", screen);
		Assert.DoesNotContain("WaitLoadingWindow", screen.Split("[screen] windows:").Last().Split('\n')[0]);
	}

	// BelongingsDetailComponent's correction value button on a piece of armour: its Whetstone used, the result window
	// shows that armour
	[Fact]
	public void AnArmoursNewCorrectionValueIsShownWithTheArmourInTheResultWindow()
	{
		string screen = _Host("tap BtnInventory\nwait 90\ntap m_armorBtn\nwait 10\ntap MenuItem(Clone)\nwait 10\ntap m_redrillingBtn\nwait 30\ntap PositiveButton\nwait 300\nscreen");

		Assert.Equal(1, User.Int(m_user.Table("user_item").First(item => User.Int(item["item_id"]) == BelongingsApi.CORRECTION_ITEM_ID)["count"]));
		Assert.Contains("AlchemyResultWindow(Clone)/m_lblElementName: Travel Coat\n", screen);
	}

	// BelongingsSkillDetailWindow from a weapon's skill icon in the belongings: the skill's range drawn on the 11 by 11 grid
	[Fact]
	public void TheSkillDetailFromTheBelongingsDrawsTheSkillsRange()
	{
		string screen = _Host("tap BtnInventory\nwait 90\ntap m_weaponBtn\nwait 10\ntap MenuItem(Clone)\nwait 10\ntap m_skillObjectList0/MenuSkill(Clone)\nwait 30\nscreen");

		UILabel[] cells = GameObject.Find("BelongingsSkillDetailWindow(Clone)/m_gridRange").GetComponentsInChildren<UILabel>();
		Assert.Equal(121, cells.Length);
		Assert.Contains(cells, cell => cell.color.Equals(FSColorUtility.ToColor("#F7F310FF")));
		Assert.Contains("BelongingsSkillDetailWindow(Clone)/Name: Spark\n", screen);
	}

	// BelongingsSkillFrameChangeWindow opens a frame for its stone; the ticket's skill goes only into an open frame;
	// BelongingsDetailComponent draws a new correction value for its stone
	[Fact]
	public void AFrameStoneOpensASkillFrameThatATicketsSkillThenFills()
	{
		Dictionary<string, object> sword = m_user.Table("user_weapon").First(weapon => User.Int(weapon["weapon_id"]) == 1200);

		Assert.Null(_Request("api/user_equipment/grant_skill", ("category", 1), ("id", sword["id"]), ("skill_index", 2), ("item_id", 10100)));
		_Request("api/user_equipment/change_skill_frame", ("user_weapon_id", sword["id"]));
		UserWeaponParam granted = _List<UserWeaponParam>(_Request("api/user_equipment/grant_skill", ("category", 1), ("id", sword["id"]), ("skill_index", 2), ("item_id", 10100)), "user_weapon_list").Single(weapon => weapon.id == User.Int(sword["id"]));
		Assert.Equal((2, 200, true), (granted.skill_frame_num, granted.action_skill_id_2, granted.action_skill_id_2_use));
		Assert.Null(_Request("api/user_equipment/change_skill_frame", ("user_weapon_id", sword["id"])));

		_Request("api/user_equipment/change_correction_value", ("category", 1), ("id", sword["id"]));
		Assert.InRange(User.Int(sword["correction_value"]), -10, 10);
		Assert.Equal(1, User.Int(m_user.Table("user_item").First(item => User.Int(item["item_id"]) == BelongingsApi.CORRECTION_ITEM_ID)["count"]));
	}

	// BelongingsDetailComponent asks the skills a re-roll can land on; AlchemySkillSlotComponent draws one into an open
	// frame for the re-roll ticket (cost_type 1) or gems (2)
	[Fact]
	public void AReRollDrawsAListedSkillIntoAnOpenFrameForGemsAndNotWithoutItsTicket()
	{
		Dictionary<string, object> sword = m_user.Table("user_weapon").First(weapon => User.Int(weapon["weapon_id"]) == 1200);
		List<object> skills = (List<object>)_Request("api/user_equipment/get_skill_list", ("category", 1), ("id", 1200))["target_skill_id_list"];

		Assert.Null(_Request("api/user_equipment/change_skill", ("category", 1), ("id", sword["id"]), ("skill_index", 1), ("cost_type", 1)));
		Assert.Null(_Request("api/user_equipment/change_skill", ("category", 1), ("id", sword["id"]), ("skill_index", 2), ("cost_type", 2)));
		Dictionary<string, object> answer = _Request("api/user_equipment/change_skill", ("category", 1), ("id", sword["id"]), ("skill_index", 1), ("cost_type", 2));
		Assert.Contains((long)_List<UserWeaponParam>(answer, "user_weapon_list").Single(weapon => weapon.id == User.Int(sword["id"])).action_skill_id_1, skills);
		Assert.Equal(95, GameManager.GetInstance().GetParamManager().LoadParamByJSON<UserMagicStoneParam>(answer["user_magic_stone"] as IDictionary).free_magic_stone);
	}

	// BelongingsSortWindow: the key tapped (the preselected newest-first tapped off: on the blank prefab the keys'
	// toggles are in no group) and decided orders the belongings list by it
	[Fact]
	public void TheSortWindowsKeyOrdersTheBelongingsList()
	{
		// Mira's wand, of no physical attack, is the newest: first in the list before the sort
		m_user.Table("user_weapon").Single(weapon => User.Int(weapon["weapon_id"]) == 5000)["create_at"] = "2030-01-01 00:00:00";
		string screen = _Host("tap BtnInventory\nwait 90\ntap m_sortBtn\nwait 30\ntap Key11\ntap Key12\nwait 5\ntap Decide\nwait 30\nscreen");

		BelongingsMenuComponent menu = UnityEngine.Object.FindObjectsOfType<BelongingsMenuComponent>().Single();
		List<int> attacks = UnityEngine.Object.FindObjectsOfType<MenuItemWrapper>().Where(icon => icon.transform.parent.name == "m_elementGrid").OrderBy(icon => icon.transform.GetSiblingIndex())
			.Select(icon => menu.GetElementArray().Single(element => element.handle == icon.handle).phyAtk).ToList();
		Assert.True(attacks.Distinct().Count() > 1);
		Assert.Equal(attacks.OrderByDescending(attack => attack), attacks);
		Assert.Contains("/m_sortLbl: Physical attack\n", screen);
	}

	// BelongingsDetailComponent's skill frame button (a prefab's message): the window opens a frame of the shown weapon for
	// the Frame Stone held; opened again without one, it says so and its Confirm only closes it
	[Fact]
	public void TheSkillFrameButtonOpensAFrameForTheStoneHeldAndThenNoMore()
	{
		string open = "tap BelongingsDetailComponent._OnClickSkillFrameChange\nwait 30\nscreen\ntap Confirm\nwait 60\n";
		string weapon = "tap MenuItem(Clone)\nwait 10\n";
		string screen = _Host("tap BtnInventory\nwait 90\ntap m_weaponBtn\nwait 10\n" + weapon + open + "screen\ntap m_btnConfirm\nwait 30\n" + weapon + open);

		Assert.Equal(1, m_user.Table("user_weapon").Count(row => User.Int(row["skill_frame_num"]) == 2));
		Assert.Contains("/m_lblMessage: 1 more skill frame opened.\n", screen);
		Assert.Contains("/Message: You have no Frame Stone.\n", screen);
	}

	// TrainingSettingWindow hides the training list while it is open; when the start closes it, the list is shown again
	// with the hero in training. The training stopped, its detail window is gone (TrainingDetailWindow turns itself off
	// before it closes); another one, boosted, finishes at once in a single detail window.
	[Fact]
	public void TheTrainingListIsShownAgainWithTheHeroWhenTheSettingWindowCloses()
	{
		_Request("api/training/open", ("training_id", 1));
		string start = "tap TrainingListItem(Clone)/m_training_wait_button\nwait 30\ntap TrainingCharaItem(Clone)/MenuItem(Clone)\nwait 10\ntap m_trainingButton1\nwait 10\ntap PositiveButton\nwait 60\n";

		string[] screens = _Host("tap BtnTraining\nwait 90\n" + start + "screen\ntap TrainingListItem(Clone)/m_detailButton\nwait 30\ntap m_canselButton\nwait 10\ntap PositiveButton\nwait 60\nscreen\n"
			+ start + "tap m_boostButton\nwait 30\ntap TrainingBoostItem(Clone)/m_btnPurchase\nwait 10\ntap PositiveButton\nwait 60\ntap TrainingListItem(Clone)/m_detailButton\nwait 30\ntap m_quickFinishButton\nwait 10\ntap PositiveButton\nwait 200\nscreen").Split("[screen] scene");

		Assert.Matches(@"SubMenuContents/TrainingScene\(Clone\)/m_grid/TrainingListItem\(Clone\)/m_name: \w+  Lv 1\n", screens[1]);
		Assert.DoesNotContain("SubWindows", screens[2]);
		Assert.Single(screens[3].Split("\n"), line => line.Contains("TrainingDetailWindow(Clone)/m_charName: "));
		Assert.Contains("TrainingDetailWindow(Clone)/m_charLevel: Lv 2\n", screens[3]);
		Assert.Equal(0, m_user.Table("user_training").Count(training => User.Int(training["user_hero_id"]) != 0));
	}

	// the hero screen's support equipment button (CharaMenuComponent._OnClickSupportEquip): the held sword chosen goes
	// into the support weapon slot, shown there with its rise
	[Fact]
	public void TheSupportEquipMenuPutsTheHeldPieceChosenIntoItsSlot()
	{
		string screen = _Host("tap BtnCharacter\nwait 90\ntap m_supportEquipButton\nwait 60\ntap m_hasEquipGrid/MenuItemWrapper(Clone)/MenuItem(Clone)\nwait 60\nscreen");

		int sword = User.Int(m_user.Table("user_weapon").Single(weapon => User.Int(weapon["weapon_id"]) == 1200)["id"]);
		Assert.Equal(sword, User.Int(m_user.Support("user_support_weapon")["support_weapon_id_1"]));
		Assert.Contains("/m_equippedPanel/SupportEquipListItem(Clone)/m_ItemPanel/MenuItemWrapper(Clone)/MenuItem(Clone)/m_subEquipParamLabel_01: 物攻+1\n", screen);
	}

	// api/support_equipment/change refuses a piece of another kind than its slot's, and one the user doesn't hold
	[Fact]
	public void TheSupportSlotsRefuseAPieceOfAnotherKindOrNotHeld()
	{
		int head = User.Int(m_user.Table("user_armor").Single(armor => User.Int(armor["armor_type"]) == 1)["id"]);

		Assert.Null(_Request("api/support_equipment/change", ("support_body_armor", head)));
		Assert.Null(_Request("api/support_equipment/change", ("support_head_armor", 999999)));
		Assert.Empty(m_user.Table("user_support_body_armor"));
	}
}
