// The game server stand-in's api/system paths: sign-up (SignUpWindow) and sign-in (NetworkUtility.RequestLogin).
// The password comes AES-encrypted as Encrypt writes it, under a one-time key that comes encrypted under a second.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	public static class SystemApi
	{
		[Api("api/system/sign_up")]
		public static object SignUp(Request request)
		{
			string loginId = request.Form.GetValueOrDefault("login_id");
			string name = request.Form.GetValueOrDefault("user_name");
			string password = _Password(request);
			if (string.IsNullOrEmpty(loginId) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
			{
				throw new ApiException(ApiException.TO_TITLE, "ID, password and user name are needed");
			}
			User user = Users.SignUp(loginId, password, name, User.Int(request.Form.GetValueOrDefault("language_type")))
				?? throw new ApiException(ApiException.TO_TITLE, "this ID is already taken");
			return _Session(user);
		}

		[Api("api/system/sign_in")]
		public static object SignIn(Request request)
		{
			User user = Users.SignIn(request.Form.GetValueOrDefault("login_id") ?? "", _Password(request))
				?? throw new ApiException(ApiException.TO_TITLE, "wrong ID or password");
			return _Session(user);
		}

		// what GameSystemData, GameBattleData and TitleScene read from the answer
		private static Dictionary<string, object> _Session(User user)
		{
			return new Dictionary<string, object> {
				{ "session_id", user.SessionId }, { "user_id", user.Id }, { "user_name", user.Row["name"] }, { "point", user.Point } };
		}

		// "encrypt" is the second key; "encrypt_iv" the first key under it; "password" the password under the first
		private static string _Password(Request request)
		{
			try
			{
				byte[] second = Convert.FromBase64String(request.Form.GetValueOrDefault("encrypt") ?? "");
				byte[] first = Convert.FromBase64String(_Decrypt(request.Form.GetValueOrDefault("encrypt_iv"), second));
				return _Decrypt(request.Form.GetValueOrDefault("password"), first);
			}
			catch (Exception exception) when (exception is FormatException || exception is CryptographicException || exception is ArgumentException)
			{
				return null;
			}
		}

		// Base64( IV (16 bytes) + AES-CBC ciphertext )
		private static string _Decrypt(string text, byte[] key)
		{
			byte[] data = Convert.FromBase64String(text ?? "");
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16), PaddingMode.PKCS7));
			}
		}
	}
}
