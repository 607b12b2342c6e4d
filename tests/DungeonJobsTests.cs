using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// The dungeon's jobs through the game's own code against the game server stand-in, started in-process: the list
// and the start of a stage, a battle turn, the stage clear, the game over and the refused continue.
[Collection("PlayerLoop")]
public class DungeonJobsTests : StandInTest
{
	private User m_user;

	public DungeonJobsTests()
	{
		// the dungeon's asset bundles as the resource download stores them, blank (models, textures)
		Directory.CreateDirectory(m_data);
		foreach (string bundle in new[] { "c3000800", "pa0000001", "obj7000000", "body_001", "head_001", "map0000001", "en9000001", "game_start", "levelup_roulette", "congratulations", "sfx0034500" })
		{
			File.WriteAllBytes(Path.Combine(m_data, bundle + ".unity3d"), new byte[0]);
		}
		// the attack's action event file (ActionEventCtrl): the hit at the action's start
		// the enemy's AI (ChrAI, personality 9): it targets the nearest foe and attacks
		File.WriteAllText(Path.Combine(m_data, "sm0000009.sm"), "{\"Version\": \"1.0\", \"StateList\": [{\"Handle\": 1, \"ActionList\": [{\"Id\": 431, \"Values\": []}, {\"Id\": 0, \"Values\": []}], \"FlowList\": []}]}");
		File.WriteAllText(Path.Combine(m_data, "ae_attack.ae"), "{\"eventList\": [{\"actionId\": 5, \"begin\": 0, \"end\": 0}]}");
		new GameManager().Initialize(new GameObject("Main"));
		// the boot scene's WindowManager, as the host makes it
		((GameObject)UnityEngine.Object.Instantiate(Resources.Load("WindowManager"))).GetComponent<WindowManager>();
		m_user = SignIn(Users.SignUp("d" + Guid.NewGuid().ToString("N").Substring(0, 12), "secret1", "Cid", 1), _Frame);
		// the new user's starter belongings aside: the dungeon's tests count their own
		new[] { "user_weapon", "user_armor", "user_item" }.ToList().ForEach(table => m_user.Table(table).Clear());
		LoadMasterData(_Frame);
	}

	private static void _RunUntil(Func<bool> done, int seconds = 20) => Frames.RunUntil(done, _Frame, seconds);

	// a frame, with the game's managers updated as MainScript.Update does
	private static void _Frame()
	{
		try
		{
			GameManager.GetInstance().Update();
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
		PlayerLoop.RunFrame();
	}

	// The game's frames until done, the player touching the screen now and then as the popups ask (the enemy's
	// analysis, the tarot card, the clear screen); the cut-ins take their time on the engine's clock.
	private static void _Play(Func<bool> done)
	{
		for (int frame = 0; frame < 6000 && !done(); frame++)
		{
			Input.s_mouseButtonsDown[0] = frame % 30 == 0;
			_Frame();
			Thread.Sleep(frame % 10 == 0 ? 1 : 0);
		}
		Assert.True(done());
	}

	// The stage start as the party screen gives it: the stand-in's list opens the first stage, the start marks it
	// played and answers its floor, whose map the game builds with the party's heroes and the enemy on its panels.
	private void _Start(int stageId = 200110)
	{
		DungeonApi.ListInfo(new Request { User = m_user });
		ParameterManager parameters = ParameterManager.GetInstance();
		Dictionary<string, object> stage = MasterData.Rows("dungeon_stage").Single(row => User.Int(row["id"]) == stageId);
		DungeonStageParam stageParam = parameters.LoadParamByJSON<DungeonStageParam>(stage);
		DungeonParam dungeonParam = parameters.LoadParamByJSON<DungeonParam>(MasterData.Rows("dungeon")[0]);
		Dictionary<string, object> record = m_user.Table("user_dungeon_stage").SingleOrDefault(row => User.Int(row["dungeon_stage_id"]) == stageId)
			?? m_user.AddRow("user_dungeon_stage", new Dictionary<string, object> { ["dungeon_id"] = stage["dungeon_id"], ["dungeon_stage_id"] = stageId, ["status"] = DungeonApi.STATUS_NEW });
		UserDungeonStageParam userStage = parameters.LoadParamByJSON<UserDungeonStageParam>(record);
		GameDataManager.GetInstance().GetDungeonData().SetTutorialUserPartyParam(TutorialHelper.GetUserPartyParam(userStage.dungeon_id, userStage.dungeon_stage_id));
		DungeonScene.GenerateScene(dungeonParam, stageParam, userStage);
		_RunUntil(() => BattleStateManager.GetInstance().GetMainState() == GameDefines.BATTLE_MAIN_STATE.BATTLE_MAIN_STATE_BATTLE_UPDATE);
	}

	[Fact]
	public void TheStartBuildsTheStagesMapWithThePartyAndTheEnemy()
	{
		_Start();

		CharacterManager characters = CharacterManager.GetInstance();
		Assert.Equal(DungeonApi.STATUS_PLAYED, User.Int(m_user.Table("user_dungeon_stage")[0]["status"]));
		Assert.Equal(3, characters.GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1).Count);
		Assert.Equal(new[] { 2, 1 }, characters.GetAliveEnemiesExceptSurpriseEnemy().Single().GetMapPosition());
		// both tarot cards come from the stage's rate group (one card, HUKURAMI): a matching card adds half, the
		// back one a quarter more when it repeats the front
		Assert.Equal(new[] { 75, 0 }, new[] { BattleStateManager.GetInstance().CalcCardRate(100, BattleDefine.CARD_TYPE.CARD_TYPE_HUKURAMI), BattleStateManager.GetInstance().CalcCardRate(100, BattleDefine.CARD_TYPE.CARD_TYPE_KUBOMI) });
	}

	private static bool _PlayerWaitsForInput()
	{
		BattleStateManager battle = BattleStateManager.GetInstance();
		return battle.IsEventEmpty() && battle.GetChrBattleState() == GameDefines.BATTLE_CHR_STATE.BATTLE_CHR_STATE_WAIT_INPUT
			&& battle.GetCurrentCharacter().GetHeroType() == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER;
	}

	// the player's taps on a behaviour button of the turn (the first picks it and its nearest target, the second does it)
	private static void _TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE type)
	{
		DungeonBehavourButton button = UnityEngine.Object.FindObjectsOfType<DungeonBehavourButton>().Last(b => b.GetBehaviourType() == type);
		UICamera.Notify(button.gameObject, "OnClick", null);
		for (int frame = 0; frame < 5; frame++)
		{
			_Frame();
		}
		UICamera.Notify(button.gameObject, "OnClick", null);
	}

	// The player's turn: the normal attack button, tapped twice, strikes the enemy in front with the weapon's skill,
	// whose damage row the damage rules turn into lost hit points.
	[Fact]
	public void TheHerosNormalAttackDamagesTheEnemyInFront()
	{
		_Start();
		_Play(_PlayerWaitsForInput);
		CharacterCtrl hero = BattleStateManager.GetInstance().GetCurrentCharacter();
		CharacterCtrl enemy = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single();
		int hp = enemy.GetStatus().GetHpValue();

		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK);

		_Play(() => enemy.GetStatus().GetHpValue() < hp);
		// the hit's number: the hero's attack, swung from its deflection to full (half again on a critical), by the
		// weapon attack's damage row's factor (group 1: rate_min to rate_max), then against the enemy's defence
		DamageParam row = ParameterManager.GetInstance().GetDamageParamListByGroupId(1).Single();
		Func<float, float> hit = attack => attack * attack / (attack + enemy.GetPhisicalDefense());
		float power = hero.GetPhisicalPower();
		Assert.InRange(UnityEngine.Object.FindObjectsOfType<DamageHudComponent>().Single().Info.value, hit(power * hero.GetDeflection() * row.rate_min) - 1, hit(power * 1.5f * row.rate_max) + 1);
	}

	// An event that the game plays no node for (the camera's zoom-up) beside the hit in the attack's event file: the
	// file still loads, and the normal attack's hit still lands.
	[Fact]
	public void AnAttacksEventFileWithACameraZoomStillLandsItsHit()
	{
		File.WriteAllText(Path.Combine(m_data, "ae_attack.ae"), "{\"eventList\": [{\"actionId\": 9, \"begin\": 0, \"end\": 0}, {\"actionId\": 5, \"begin\": 0, \"end\": 0}]}");
		_Start();
		_Play(_PlayerWaitsForInput);
		CharacterCtrl enemy = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single();
		int hp = enemy.GetStatus().GetHpValue();

		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK);

		_Play(() => enemy.GetStatus().GetHpValue() < hp);
	}

	// A bomb panel's blast, whose damage has no damage row, on the enemy's cell in the turn of the hero's hit (the
	// normal attack's damage row): the check against hitting twice passes it by, and it takes a tenth of the enemy's
	// hit points.
	[Fact]
	public void ABombsBlastAfterTheHerosHitDamagesTheEnemyToo()
	{
		_Start();
		CharacterCtrl hero = CharacterManager.GetInstance().GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1).First();
		CharacterCtrl enemy = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single();
		DamageManager damages = GameManager.GetInstance().GetDamageManager();
		DamageDefines.DAMAGE_INFO hit = new DamageDefines.DAMAGE_INFO
		{
			chrHandle = hero.GetChrHandle(), damageHitType = DamageDefines.DAMAGE_HIT_TYPE.DAMAGE_HIT_TYPE_ENEMY,
			damageType = DamageDefines.DAMAGE_TYPE.DAMAGE_TYPE_NORMAL, groupType = DamageDefines.GROUP_TYPE.GROUP_TYPE_NONE, hit = 100,
			playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_NONE, damageCalcType = (int)DamageDefines.DAMAGE_CALC_TYPE.DAMAGE_CALC_TYPE_RATE,
			value = 10, mapPosition = enemy.GetMapPosition(), damageParam = ParameterManager.GetInstance().GetDamageParamListByGroupId(1).Single(),
		};
		damages.ClearHitInfo();
		damages.GenerateDamage(hit);
		int hp = enemy.GetStatus().GetHpValue();

		hit.damageParam = null;
		hit.trapType = DamageDefines.DAMAGE_TRAP_TYPE.DAMAGE_TRAP_TYPE_BOM;
		damages.GenerateDamage(hit);

		Assert.Equal(hp - Mathf.RoundToInt(enemy.GetStatus().GetMaxHpValue() * 0.1f), enemy.GetStatus().GetHpValue());
	}

	// A critical hit's speed lines (EventNode_IntensiveLine, as ChrDamageActionCtrl queues it) whose effect's bundle
	// is not in the data folder: the event ends with no effect, and the player's turn comes back.
	[Fact]
	public void ACriticalHitsSpeedLinesWithoutTheirEffectEndAndThePlayerGoesOn()
	{
		_Start();
		_Play(_PlayerWaitsForInput);
		File.Delete(Path.Combine(m_data, "sfx0034500.unity3d"));

		BattleStateManager.GetInstance().AddEvent(new EventNode_IntensiveLine());

		_Play(() => !BattleStateManager.GetInstance().IsEvent(typeof(EventNode_IntensiveLine)) && _PlayerWaitsForInput());
	}

	// The user's own hero as the party's leader, for a stage past the tutorial.
	private void _Leader()
	{
		m_user.AddHero(1000000);
		m_user.AddRow("user_party", new Dictionary<string, object> { { "party_number", 1 }, { "leader_hero_id", 1000000 }, { "first_party_hero_id", 0 }, { "second_party_hero_id", 0 } });
	}

	// A move: the move button, then the poison panel touched twice where the map's camera shows it (the first marks
	// it, the second moves there; the panel tap is read half a second after the button's); its effect poisons the leader.
	[Fact]
	public void TheLeaderMovesOntoAPoisonPanelAndIsPoisoned()
	{
		_Leader();
		_Start(200130);
		_Play(_PlayerWaitsForInput);
		CharacterCtrl leader = BattleStateManager.GetInstance().GetCurrentCharacter();

		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_MOVE);
		_TouchPanelTwice(3, 1);

		_Play(() => leader.GetActionCtrl().GetConditionCtrl().IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_POISON));
		Assert.Equal(new[] { 3, 1 }, leader.GetMapPosition());
	}

	// A surprise: the floor's surprise turn (3) comes, its roulette draws from the floor's rate group (the fog),
	// and the fog blinds everyone on the floor. The leader walks off toward the far corner and waits the turns out.
	[Fact]
	public void TheFloorsSurpriseTurnDrawsTheFogThatBlindsAll()
	{
		// the main menu's top/init unlocks the surprise roulette for a user who has opened dungeon 200300
		GameDataManager.GetInstance().GetUserData().isUnlockedSurpriseRoulette = true;
		_Leader();
		_Start(200130);
		_Play(_PlayerWaitsForInput);
		CharacterCtrl leader = BattleStateManager.GetInstance().GetCurrentCharacter();
		leader.AddAction(ChrActionNode_Move.CreateInstance(new[] { 0, 5 }));
		Func<bool> blind = () => leader.GetActionCtrl().GetConditionCtrl().IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BLINDNESS);
		for (int turn = 0; turn < 5 && !blind(); turn++)
		{
			_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_WAIT);
			_Play(() => blind() || _PlayerWaitsForInput());
		}

		Assert.True(blind());
		Assert.Equal(1, GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl().GetSurpriseId());
	}

	// A skill of the weapon's first slot (on a stage past the tutorial, with the user's own hero): its button, tapped
	// twice, strikes the nearest enemy by its damage group and fires its bullet, whose own damage row hits where it flies.
	[Fact]
	public void TheHerosSkillFiresABulletThatDamagesTheEnemy()
	{
		_Leader();
		m_user.Table("user_weapon").Single()["action_skill_id_1"] = 120;
		_Start(200130);
		// the skills start half cooled; the cool-down cleared as an equipment change clears it
		CharacterManager.GetInstance().GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1).Single().GetStatus().ResetCtValue();
		_Play(_PlayerWaitsForInput);
		CharacterCtrl enemy = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single();
		int hp = enemy.GetStatus().GetHpValue();

		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_SKILL_1);

		_Play(() => enemy.GetStatus().GetHpValue() < hp);
	}

	// Stage clear: the last enemy falls, the floor ends, and the clear screen reports the stage to the stand-in, which
	// marks it cleared and pays the stage's money and experience to the user and the party's heroes, and the treasure.
	[Fact]
	public void DefeatingTheLastEnemyClearsTheStageWithItsRewards()
	{
		Dictionary<string, object> hero = m_user.AddHero(1000000);
		m_user.AddRow("user_party", new Dictionary<string, object> { { "party_number", 1 }, { "leader_hero_id", 1000000 }, { "first_party_hero_id", 0 }, { "second_party_hero_id", 0 } });
		_Start();
		_Play(_PlayerWaitsForInput);
		int money = User.Int(m_user.Row["money"]);

		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK);

		_Play(() => User.Int(m_user.Table("user_dungeon_stage")[0]["status"]) == DungeonApi.STATUS_CLEAR);
		// the clear screen plays the hero's level-up on its roulette
		_Play(() => UnityEngine.Object.FindObjectsOfType<LevelUpRouletteDefine.LevelUpRoulette>().Any());
		Assert.Equal(money + 300, User.Int(m_user.Row["money"]));
		// the floor's treasure box, opened as the floor begins, gave its one item (treasure_item_rate 1: item 6000)
		Assert.Equal(1, User.Int(m_user.Table("user_item").Single(item => User.Int(item["item_id"]) == 6000)["count"]));
		// 120 experience takes the level-1 hero past the level-2 row (100), whose growth points the roulette showed
		Assert.Equal(new[] { 120, 2, DungeonApi.LEVEL_UP_POINT }, new[] { User.Int(hero["experience_point"]), User.Int(hero["level"]), User.Int(hero["levelup_point"]) });
		Assert.Equal(DungeonApi.STATUS_NEW, User.Int(m_user.Table("user_dungeon_stage").Single(row => User.Int(row["dungeon_stage_id"]) == 200120)["status"]));
	}

	// Floors: the first floor's enemy falls, the next floor comes with its own enemy, and the leader's normal attack,
	// whose turn starts afresh there (its cool-down counted down), strikes it too; its fall clears the stage. The clear
	// screen counts the leader's experience up to its level-up roulette (the empty buddies' rows hidden), and a touch
	// held after it ends the screen.
	[Fact]
	public void TheSecondFloorComesAfterTheFirstAndItsEnemyFallsToo()
	{
		_Leader();
		_Start(200130);
		_Play(_PlayerWaitsForInput);
		CharacterCtrl first = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single();
		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK);
		_Play(() => first.IsDead() && _PlayerWaitsForInput() && CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Count == 1);
		Assert.Equal(2, GameManager.GetInstance().GetDungeonMapManager().GetCurrentFloor());

		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK);

		_Play(() => User.Int(m_user.Table("user_dungeon_stage").Single(row => User.Int(row["dungeon_stage_id"]) == 200130)["status"]) == DungeonApi.STATUS_CLEAR);
		_Play(() => UnityEngine.Object.FindObjectsOfType<LevelUpRouletteDefine.LevelUpRoulette>().Any());
		// the touch held on every frame
		_Play(() => !(Input.s_mouseButtons[0] = UnityEngine.Object.FindObjectsOfType<StageClearComponent>().Any()));
	}

	private static void _Tap(string name)
	{
		UICamera.Notify(UnityEngine.Object.FindObjectsOfType<Transform>().Last(t => t.name == name).gameObject, "OnClick", null);
	}

	// a map panel touched twice where the map's camera shows it (the first marks it, the second confirms), each touch
	// half a second after the one before, as the game reads a panel's tap
	private static void _TouchPanelTwice(int x, int z)
	{
		for (int touch = 0; touch < 2; touch++)
		{
			Thread.Sleep(600);
			PlayerLoop.Touch(GameManager.GetInstance().GetCameraManager().GetActiveCamera().GetCamera().WorldToScreenPoint(new Vector3(x, 0f, z)));
			_Frame();
		}
	}

	// the leader waiting, turn after turn, until the enemy's bites strike it down
	private static void _WaitUntilFelled()
	{
		Func<bool> over = () => UnityEngine.Object.FindObjectsOfType<GameOverComponent>().Any();
		for (int turn = 0; turn < 10 && !over(); turn++)
		{
			_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_WAIT);
			_Play(() => !_PlayerWaitsForInput());
			_Play(() => over() || _PlayerWaitsForInput());
		}
		Assert.True(over());
	}

	// A counter (the lock a counter effect gives the party): the player waits, the enemy's AI strikes a hero next to
	// it, and that hero's counter against it is queued.
	[Fact]
	public void AHeroWithACounterStruckByTheEnemyQueuesItsCounter()
	{
		_Start();
		_Play(_PlayerWaitsForInput);
		CharacterManager.GetInstance().GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1).ForEach(hero => hero.GetActionProperties().RequestLock(CharacterDefine.LOCK_TYPE.LOCK_TYPE_COUNTER));
		Func<bool> counter = () => BattleStateManager.GetInstance().IsEvent(typeof(EventNode_Counter));

		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_WAIT);
		_Play(() => !_PlayerWaitsForInput());
		_Play(() => counter() || _PlayerWaitsForInput());

		Assert.True(counter());
	}

	// Game over: the leader waits, turn after turn, and the enemy's AI strikes it down. A continue costs more gems than
	// the user has, so the game offers the gem shop instead (declined here) and takes none. The ad button takes one of
	// the user's ad continues; its movie (downloaded blank) runs the game's 15 s, seen to the end, and the party comes
	// back; the leader falls again and retires.
	[Fact]
	public void TheLeaderFallsTheGemContinueIsRefusedTheAdContinueRevivesThenTheStageFails()
	{
		_Start();
		_Play(_PlayerWaitsForInput);

		_WaitUntilFelled();
		UnityEngine.Object.FindObjectsOfType<GameOverComponent>().Single().MagicStoneContinue();
		_Frame();
		_Tap("NegativeButton");
		File.WriteAllBytes(Path.Combine(m_data, AdApi.MovieName(MasterData.Rows("ad")[0])), new byte[0]);
		_Tap("m_adBtnHandler");
		_Play(_PlayerWaitsForInput);
		Assert.Equal(2, User.Int(m_user.Row["ad_continue_count"]));
		Assert.Equal(1, m_user.AdsSeen);
		_WaitUntilFelled();
		_Tap("m_ratireBtnHandler");

		_Play(() => m_user.PlayingStageId == 0);
		Assert.Equal(100, User.Int(m_user.MagicStone["free_magic_stone"]));
		Assert.Equal(DungeonApi.STATUS_PLAYED, User.Int(m_user.Table("user_dungeon_stage")[0]["status"]));
	}

	// The battle's rules on stage 200130's map: the targets a skill may pick reach as far as its length (the normal
	// attack the panels next to the hero, the bullet skill three ahead); skills start half cooled and a use cools
	// one for its turns; a plain panel has no effect, the poison panel's effect is its node.
	[Fact]
	public void TargetsReachTheSkillsLengthCoolDownsCountAndPanelsHaveTheirEffects()
	{
		_Leader();
		m_user.Table("user_weapon").Single()["action_skill_id_1"] = 120;
		_Start(200130);
		CharacterCtrl leader = CharacterManager.GetInstance().GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1).Single();
		Func<int, int> reach = skill => DamageUtility.GetSelectableDamagePosList(skill, leader.GetChrHandle()).Max(info => Math.Max(Math.Abs(info.targetPos[0] - 2), info.targetPos[1]));

		Assert.Equal(new[] { 1, 3 }, new[] { reach(100), reach(120) });
		ChrStatus status = leader.GetStatus();
		// the bullet skill's 2 cool turns: half of 2 + 1 at the start, 2 + 1 after a use
		Assert.Equal(new[] { 0, 2 }, new[] { status.GetSkillCtCount(CharacterDefine.SKILL_TYPE.SKILL_TYPE_NORMAL_ATTACK), status.GetSkillCtCount(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1) });
		status.SetSkillCtCount(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1);
		Assert.Equal(3, status.GetSkillCtCount(CharacterDefine.SKILL_TYPE.SKILL_TYPE_SKILL_1));
		DungeonMapCtrl map = GameManager.GetInstance().GetDungeonMapManager().GetActiveMap();
		Assert.Null(map.GetMapPanel(0, 0).OnPanelEffect(leader));
		Assert.IsType<PanelNode_Poison>(map.GetMapPanel(3, 1).OnPanelEffect(leader));
	}

	// The stand-in's rules: a stage that is not open does not start; a continue with too few gems is refused and
	// takes none, one with enough takes the free gems first; the items to take along are the bringable ones.
	[Fact]
	public void AClosedStageDoesNotStartAndAContinueNeedsItsGems()
	{
		Request request = new Request { User = m_user, Form = { ["dungeon_stage_id"] = "200130" } };
		DungeonApi.ListInfo(request);

		Assert.Throws<ApiException>(() => DungeonApi.Start(request));
		request.Form["dungeon_stage_id"] = "200110";
		DungeonApi.Start(request);
		Assert.Throws<ApiException>(() => DungeonApi.ContinueMagicStone(request));
		Assert.Equal(100, User.Int(m_user.MagicStone["free_magic_stone"]));
		m_user.MagicStone["charge_magic_stone"] = 60;
		DungeonApi.ContinueMagicStone(request);
		Assert.Equal(new[] { 0, 10 }, new[] { User.Int(m_user.MagicStone["free_magic_stone"]), User.Int(m_user.MagicStone["charge_magic_stone"]) });
		m_user.AddRow("user_item", new Dictionary<string, object> { { "item_id", 6000 }, { "count", 2 } });
		Assert.Equal(6000, User.Int(((List<Dictionary<string, object>>)((Dictionary<string, object>)DungeonItemApi.ListInfo(request))["user_item_list"]).Single()["item_id"]));
	}

	// Items: the party screen's bring-item window (BringWindow) lists the potion held; chosen, it goes into the dungeon's
	// item slots (api/dungeon_item/edit). The start hands the slot to the dungeon's first item button; tapped, then the
	// leader's panel touched twice as in a move (its nearest target, the hurt leader, confirmed), the potion heals the
	// leader by its damage row (a fixed 50) and its slot is emptied.
	[Fact]
	public void APotionBroughtFromThePartyScreenHealsTheLeaderInTheDungeon()
	{
		_Leader();
		m_user.GiveItem(6200, 2);
		GameManager.GetInstance().GetSceneManager().GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, new MainMenuSceneAttribute());
		_RunUntil(() => MainMenuScene.GetInstance() != null && MainMenuScene.GetInstance().Initialized() && !GameManager.GetInstance().GetNetwork().IsAsync());
		BringWindow.Show();
		_RunUntil(() => UnityEngine.Object.FindObjectsOfType<MenuItemComponent>().Any());
		_Tap("MenuItem(Clone)");
		_RunUntil(() => m_user.Table("user_dungeon_item").Any());
		Assert.Equal(1, User.Int(m_user.Table("user_item").Single(item => User.Int(item["item_id"]) == 6200)["count"]));

		_Start(200130);
		_Play(_PlayerWaitsForInput);
		CharacterCtrl leader = BattleStateManager.GetInstance().GetCurrentCharacter();
		leader.GetStatus().SetHpValue(leader.GetStatus().GetMaxHpValue() - 100);
		DungeonItemButton button = UnityEngine.Object.FindObjectsOfType<DungeonItemButton>().Last(b => b.GetBehaviourType() == BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_ITEM_1);
		Assert.Equal("Potion", button.item.name);
		UICamera.Notify(button.gameObject, "OnClick", null);
		_TouchPanelTwice(leader.GetMapPosition()[0], leader.GetMapPosition()[1]);

		_Play(() => leader.GetStatus().GetHpValue() == leader.GetStatus().GetMaxHpValue() - 50);
		Assert.Equal(0, ((DungeonScene)GameManager.GetInstance().GetSceneManager().GetScene()).GetUserDungeonItemList().Single().item_id);
	}

	// The bring rules: the slots take bringable items as far as the belongings and the slots hold them, or the edit is
	// refused and nothing moves; the clear keeps in the slots only the items reported left (a used one is gone).
	[Fact]
	public void AnEditBeyondTheItemsHeldOrOfAnItemNotToBeBroughtIsRefused()
	{
		m_user.GiveItem(6200, 1);
		m_user.GiveItem(10050, 1);
		Request request = new Request { User = m_user, Form = { ["user_dungeon_item_id_list"] = "[{\"id\":6200}]", ["dungeon_stage_id"] = "200110" } };
		DungeonItemApi.Edit(request);

		request.Form["user_dungeon_item_id_list"] = "[{\"id\":6200},{\"id\":6200}]";
		Assert.Throws<ApiException>(() => DungeonItemApi.Edit(request));
		request.Form["user_dungeon_item_id_list"] = "[{\"id\":10050}]";
		Assert.Throws<ApiException>(() => DungeonItemApi.Edit(request));
		Assert.Equal(6200, User.Int(m_user.Table("user_dungeon_item").Single()["item_id"]));
		Assert.DoesNotContain(m_user.Table("user_item"), item => User.Int(item["item_id"]) == 6200);
		DungeonApi.ListInfo(request);
		DungeonApi.Start(request);
		request.Form["user_dungeon_item_id_list"] = "[]";
		DungeonApi.Result(request);
		Assert.Empty(m_user.Table("user_dungeon_item"));
	}

	// A surprise drawn: the main menu's top/init arms the surprise roulette for a user who has opened dungeon 200300,
	// which opens as Old Well is cleared. On its stage's second floor (surprise turn 2) the round's end, the leader only
	// waiting, spins the roulette, which draws the floor's surprise, the fog, and the fog blinds the leader.
	[Fact]
	public void OldWellsClearArmsTheSurpriseWhoseRouletteDrawsTheFogOnTheNextDungeonsFloor()
	{
		Request request = new Request { User = m_user, Form = { ["hero_id_list"] = "[1000000]" } };
		TutorialApi.SelectHero(request);
		DungeonApi.ListInfo(request);
		Func<IEnumerable<int>> opened = () => m_user.Table("user_dungeon").Select(row => User.Int(row["dungeon_id"]));
		Assert.DoesNotContain(200300, opened());
		// the first stage of the first dungeon and Old Well's stage cleared, as the game sends them
		foreach (string stage in new[] { "200110", "200210" })
		{
			request.Form["dungeon_stage_id"] = stage;
			DungeonApi.Start(request);
			DungeonApi.Result(request);
		}
		Assert.Contains(200300, opened());
		GameManager.GetInstance().GetSceneManager().GenerateScene(GameDefines.SCENE_TYPE.SCENE_TYPE_MAIN_MENU, new MainMenuSceneAttribute());
		_RunUntil(() => MainMenuScene.GetInstance() != null && MainMenuScene.GetInstance().Initialized() && !GameManager.GetInstance().GetNetwork().IsAsync());
		Assert.True(GameDataManager.GetInstance().GetUserData().isUnlockedSurpriseRoulette);
		CharacterCtrl leader = _WaitOnTheSecondFloorOf200310();

		_Play(() => UnityEngine.Object.FindObjectsOfType<SurpriseRouletteComponent>().Any());
		_Play(() => leader.GetActionCtrl().GetConditionCtrl().IsCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_BLINDNESS));
		Assert.Equal(1, GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl().GetSurpriseId());
	}

	// Stage 200310 started, its first floor's enemy felled by the leader's attack, and on the second floor (its enemy
	// far off) the leader's turn waited out; the leader.
	private CharacterCtrl _WaitOnTheSecondFloorOf200310()
	{
		_Start(200310);
		_Play(_PlayerWaitsForInput);
		CharacterCtrl first = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single();
		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_NORMAL_ATTACK);
		_Play(() => first.IsDead() && _PlayerWaitsForInput() && CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Count == 1);
		CharacterCtrl leader = BattleStateManager.GetInstance().GetCurrentCharacter();
		_TapBehaviour(BattleUIDefine.BEHAVIOUR_TYPE.BEHAVIOUR_TYPE_WAIT);
		return leader;
	}

	// The game's rule: for a user who has not opened dungeon 200300 the floor's surprise turn passes with no roulette.
	[Fact]
	public void WithoutDungeon200300OpenedTheSurpriseTurnPassesWithNoRoulette()
	{
		_Leader();
		_WaitOnTheSecondFloorOf200310();

		_Play(() => BattleStateManager.GetInstance().GetCurrentTurn() == 2 && _PlayerWaitsForInput());
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<SurpriseRouletteComponent>());
		Assert.Equal(0, GameManager.GetInstance().GetDungeonMapManager().GetActiveMap().GetSurpriseRouletteCtrl().GetSurpriseId());
	}

	// A surprise's foe (the dark hero) that has no enemy row in the master data: it is not spawned, and the floor
	// goes on with the characters it had.
	[Fact]
	public void ASurprisesFoeWithoutItsEnemyRowIsNotSpawned()
	{
		_Start();
		int count = CharacterManager.GetInstance().GetChrList().Count;

		CharacterManager.GetInstance().GenerateEnemy(ENEMY_ID.DARK_HERO);

		Assert.Equal(count, CharacterManager.GetInstance().GetChrList().Count);
	}

	// The great foe's summon (the reaper, dropped from above) that has no enemy row: nothing is summoned, and the
	// summon answers -1, which the surprise reads as no foe.
	[Fact]
	public void AGreatFoeWithoutItsEnemyRowIsNotSummoned()
	{
		_Start();

		Assert.Equal(-1, CharacterManager.GetInstance().GenerateGreatMan(ENEMY_ID.REAPER));
	}

	// the enemy's AI (personality 9) thinking by the given script, as at its turn
	private ChrAI _Think(CharacterCtrl enemy, string actions)
	{
		File.WriteAllText(Path.Combine(m_data, "sm0000009.sm"), "{\"Version\": \"1.0\", \"StateList\": [{\"Handle\": 1, \"ActionList\": [" + actions + "], \"FlowList\": []}]}");
		ChrAI ai = new ChrAI();
		ai.Initialize(enemy);
		ai.Thinking();
		return ai;
	}

	// The chicken's random step (AI action 1400) of the enemy at (2, 1), a hero standing on its right (3, 1) and its
	// front (2, 2) open: a step to the right is never drawn.
	[Fact]
	public void TheChickensRandomStepNeverGoesIntoATakenRightCell()
	{
		_Start();
		CharacterCtrl enemy = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single();
		CharacterManager.GetInstance().GetPartyCharacters(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1).Single(hero => hero.GetMapPosition()[0] == 3).SetMapPosition(new[] { 3, 1 });

		for (int step = 0; step < 100; step++)
		{
			Assert.NotEqual(InputDefines.INPUT_TYPE.INPUT_TYPE_RIGHT, _Think(enemy, "{\"Id\": 1400, \"Values\": []}").GetInputType());
		}
	}

	// The lever's targeting (AI action 441 with an object id), two objects on the floor: the enemy targets the one of
	// the id given (200, at the far corner), not the nearer one of another id (100, in front of it).
	[Fact]
	public void TheObjectTargetTakesTheObjectOfItsIdNotTheNearest()
	{
		_Start();
		CharacterCtrl enemy = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single();
		DungeonMapObjectManager objects = DungeonMapObjectManager.GetInstance();
		objects.GenerateThrrowObjectCtrl(100, new[] { 2, 2 });
		int lever = objects.GenerateThrrowObjectCtrl(200, new[] { 0, 5 });

		ChrAI ai = _Think(enemy, "{\"Id\": 441, \"Values\": [\"200\"]}");

		Assert.Same(objects.GetObjectByHandle(lever).GetTargetCtrl(), ai.GetTarget());
	}

	// An enemy of two parts rows, the second (a wing) skinned to the body's bones: the fade that a fleeing enemy runs
	// (EnemyRunAwayCtrl) reaches the wing too.
	[Fact]
	public void AnEnemysAttachedPartFadesWithItsBody()
	{
		File.WriteAllBytes(Path.Combine(m_data, "en9000002.unity3d"), new byte[0]);
		GameObject wing = new GameObject("wing");
		wing.transform.parent = AssetBundleUtility.LoadAsset<GameObject>("en9000002").transform;
		wing.AddComponent<SkinnedMeshRenderer>().rootBone = wing.transform;
		bool loaded = false;
		ParameterManager.GetInstance().LoadParameterByNetworkSync(MiniJSON.Json.Serialize(new Dictionary<string, object> { ["master_version"] = MasterData.Version, ["enemy_parts"] = new List<object>(MasterData.Rows("enemy_parts"))
			{ new Dictionary<string, object> { ["number"] = 2, ["id"] = 2, ["enemy_id"] = 9000001, ["model_name"] = "en9000002", ["texture_name"] = "en9000002", ["joint_name"] = "" } } }), false, () => loaded = true);
		_RunUntil(() => loaded);
		_Start();

		ChrModelCtrl model = CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single().GetModelCtrl();
		model.SetAlpha(0.5f);

		Assert.Equal(0.5f, model.GetBody().GetComponentsInChildren<SkinnedMeshRenderer>(true).Single(skin => skin.name.StartsWith("wing")).material.color.a);
	}

	// A character discarded (CharacterManager.DestroyByHandle, as a felled enemy is taken off): its HP bar stops hearing
	// the battle's events, which the game's one event manager keeps for every battle after.
	[Fact]
	public void ADiscardedCharactersHpBarNoLongerHearsTheBattlesEvents()
	{
		_Start();
		EventManager events = EventManager.GetInstance();
		int listeners = events.onGenerateSpEffect.Count;

		CharacterManager.GetInstance().DestroyByHandle(CharacterManager.GetInstance().GetAliveEnemiesExceptSurpriseEnemy().Single().GetChrHandle());

		Assert.Equal(listeners - 1, events.onGenerateSpEffect.Count);
	}

	// An egg laid on the floor (a chicken's, as ChickenMakeEggCtrl lays it): its item roulette spins its icons, stops on
	// the item drawn and finishes.
	[Fact]
	public void AnEggsItemRouletteSpinsAndFinishesWithAnItem()
	{
		File.WriteAllBytes(Path.Combine(m_data, "obj3010800.unity3d"), new byte[0]);
		_Start();
		DungeonMapObjectManager objects = DungeonMapObjectManager.GetInstance();
		ItemRouletteCtrl roulette = objects.GetObjectByHandle(objects.GenerateEgg(new[] { 4, 4 }, new ChickenEggRateParam { group_id = 1, treasure_item_rate_group_id = 1 })).GetItemRouletteCtrl();

		roulette.Start();
		_RunUntil(() => roulette.IsFinish(), 30);

		Assert.NotNull(roulette.GetItemParam());
	}
}
