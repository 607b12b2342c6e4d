using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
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

	// A parameter file (ParameterImporter, as ParameterManager.LoadParameter reads it) writes its decimals with a
	// period: on a device whose culture writes a comma, a bullet's speed of 1.5 still reads as 1.5.
	[Fact]
	public void AParameterFilesDecimalsReadTheSameUnderACommaCulture()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			List<BulletParam> bullets = ParamDef.ParameterImporter.GetParam<BulletParam>(_Encrypted("bullet\nid,bullet_speed\n7,1.5\n"));
			Assert.Equal(1.5f, bullets.Single().bullet_speed);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	// as the parameter files come: AES under the key and IV that ParameterImporter derives from its empty password
	private static string _Encrypted(string text)
	{
		byte[] keyAndIv = Rfc2898DeriveBytes.Pbkdf2("", Encoding.UTF8.GetBytes("ZalteRo.jp"), 1000, HashAlgorithmName.SHA1, 48);
		using (Aes aes = Aes.Create())
		{
			aes.Key = keyAndIv.Take(32).ToArray();
			byte[] data = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(aes.EncryptCbc(data, keyAndIv.Skip(32).ToArray()));
		}
	}
}
