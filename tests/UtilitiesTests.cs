using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class UtilitiesTests
{
	[Fact]
	public void IdsArePaddedAndPricesGetCommas()
	{
		// 42 has two digits, so five zeros lead to reach seven.
		Assert.Equal("0000042", NumberUtility.PadZero(42, 7));
		// Groups of three digits counted from the right: 1234567 gives 1,234,567.
		Assert.Equal("1,234,567", NumberUtility.AddComma(1234567));
	}

	[Fact]
	public void ServerValuesThatAreNotNumbersReadAsZero()
	{
		Assert.Equal(12, NumberUtility.ToIntOrZero("12"));
		// Text that is not a number and null both give 0 instead of throwing.
		Assert.Equal(0, NumberUtility.ToIntOrZero("abc"));
		Assert.Equal(0, NumberUtility.ToIntOrZero(null));
	}

	[Fact]
	public void SavedFlagIsWrittenToThePlayerPrefsFileAndCanBeDeleted()
	{
		SaveDataUtility.SetBool("saved_flag", true);
		Assert.True(SaveDataUtility.GetBool("saved_flag", false));
		// The flag is checked twice: once through the API and once in the file on disk.
		Assert.Contains("saved_flag", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));

		SaveDataUtility.DeleteKey("saved_flag");
		Assert.False(SaveDataUtility.HasKey("saved_flag"));
	}

	[Fact]
	public void ArmorTypeMatchesItsEquipSlotAndOthersTakeTheDefault()
	{
		// as CharaEquipComponent maps an armour to its equipment slot
		Func<EquipDefine.ARMOR_TYPE, CharaMenuDefines.EQUIP_CATEGORY> slot = type => type.Match<CharaMenuDefines.EQUIP_CATEGORY>()
			.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_HEAD, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_HEAD)
			.Pattern(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ATTACH, CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH)
			.Default(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_NONE);
		Assert.Equal(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_ATTACH, slot(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_ATTACH));
		Assert.Equal(CharaMenuDefines.EQUIP_CATEGORY.EQUIP_CATEGORY_NONE, slot(EquipDefine.ARMOR_TYPE.ARMOR_TYPE_NONE));
	}

	[Fact]
	public void EnumMetaVariableIsReadFromTheEnumValue()
	{
		Assert.Equal("T5", NetworkDefine.ERR_HANDLE_TYPE.RELOGIN.GetVariable());
	}

	[Fact]
	public void ResponseWithTheReloginCodeAsksForRelogin()
	{
		// The same kind of code is read under either errorCode or error_code, and a body that is
		// not JSON gives ERROR.
		Assert.Equal(NetworkDefine.RESPONSE_RESULT.RELOGIN, NetworkUtility.CheckResponse("{\"errorCode\":\"T5\",\"errorMessage\":\"session\"}", true));
		Assert.Equal(NetworkDefine.RESPONSE_RESULT.RETRY, NetworkUtility.CheckResponse("{\"error_code\":\"T4\"}", true));
		Assert.Equal(NetworkDefine.RESPONSE_RESULT.SUCCESS, NetworkUtility.CheckResponse("{\"session_id\":\"a1\"}", true));
		Assert.Equal(NetworkDefine.RESPONSE_RESULT.ERROR, NetworkUtility.CheckResponse("<html>502</html>", true));
	}

	[Fact]
	public void SignUpFieldsLetTheServerRecoverThePassword()
	{
		byte[] keyByte = Encrypt.GetCsrfToken();
		byte[] ivByte = Encrypt.GetCsrfToken();
		// The password is encrypted under one random key, and that key, as base64, is encrypted
		// under a second.
		string password = Encrypt.EncryptString("secret", keyByte);
		string encryptIv = Encrypt.EncryptString(Convert.ToBase64String(keyByte), ivByte);

		// the server: "encrypt" opens "encrypt_iv", which gives the key that opens the password
		byte[] key = Convert.FromBase64String(_Decrypt(encryptIv, ivByte));
		Assert.Equal("secret", _Decrypt(password, key));
	}

	// FFmpeg's size_t, passed or embedded in native calls, is as wide as the platform's own size_t: a pointer's width
	[Fact]
	public void FFmpegsSizeTIsAsWideAsANativeSizeT()
	{
		Assert.Equal(IntPtr.Size, System.Runtime.InteropServices.Marshal.SizeOf<FFmpeg.AutoGen.size_t>());
	}

	private static string _Decrypt(string base64, byte[] key)
	{
		byte[] data = Convert.FromBase64String(base64);
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] iv = new byte[16];
			// Each encrypted value holds its 16-byte IV first and the ciphertext after it;
			// DecryptCbc also strips the PKCS7 padding by default.
			Array.Copy(data, iv, 16);
			return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(data, 16, data.Length - 16), iv));
		}
	}
}
