using System;
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

public class MasterDataTests
{
	// The title's path after sign-in: list_info's answer, decompressed by GameNetwork and loaded by ParameterManager
	// over the next frames, gives the game its tables: the master version, a hero joined to its weapon, skill and
	// level rows, texts in place of message ids, and no column or message id that the game does not know (the
	// loader logs each one).
	[Fact]
	public void TheListInfoAnswerLoadsTheJoinedTablesWithTheirTexts()
	{
		new GameManager().Initialize(new GameObject("Main"));
		ParameterManager parameters = ParameterManager.GetInstance();
		string json = null;
		GameManager.GetInstance().GetNetwork().DecompressResponse((string)ClientData.ListInfo(new Request()), text => json = text);
		TextWriter console = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		bool loaded = false;
		try
		{
			parameters.LoadParameterByNetworkSync(json, true, () => loaded = true);
			for (int frame = 0; frame < 100 && !loaded; frame++)
			{
				PlayerLoop.RunFrame();
			}
		}
		finally
		{
			Console.SetError(console);
		}

		HeroParam hero = parameters.GetHeroParam(1000000);
		Assert.True(loaded);
		Assert.DoesNotContain("フィールドが無効", errors.ToString());
		Assert.DoesNotContain("のメッセージは存在しません", errors.ToString());
		Assert.Equal(MasterData.Version, GameDataManager.GetInstance().GetSystemData().GetMasterVersion());
		Assert.Equal("Arlen", hero.name);
		Assert.Equal(hero.weapon_type, parameters.GetWeaponParam(hero.initial_weapon_id).weapon_type);
		Assert.Equal("Whirl Blade", parameters.GetActionSkillParam(hero.action_skill_id_sp).name);
		Assert.Equal(1000, parameters.SearchHeroLevelParam(hero.max_level).exp);
	}
}
