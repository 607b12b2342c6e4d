/*
 * Makes random 32-byte keys and AES-CBC encrypts UTF-8 text under a given key. Each result is
 * prefixed with a fresh IV and then Base64 encoded.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/**
 * @class Encrypt
 * @brief サインアップ・ポイント送信で使うAES暗号化です。
 *        鍵はGetCsrfTokenの乱数(32バイト = AES-256)。
 *        EncryptStringの結果は Base64( IV(16バイト) + 暗号文(CBC, PKCS7) ) で、鍵があれば復号できます。
 *        鍵そのものは別の乱数で同じように暗号化して送ります(SignUpWindow: "encrypt_iv" / "encrypt")。
 **/
public static class Encrypt
{
	private const int KEY_SIZE = 32;

	// 使い捨ての鍵(乱数)
	public static byte[] GetCsrfToken()
	{
		return RandomNumberGenerator.GetBytes( KEY_SIZE );
	}

	public static string EncryptString( string text, byte[] key )
	{
		using( Aes aes = Aes.Create() )
		{
			aes.Key = key;
			// A new random IV on every call makes the same text encrypt differently each time. The
			// receiver reads the first 16 bytes as the IV.
			aes.GenerateIV();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;

			// Null text encrypts as empty: PKCS7 still adds one full 16-byte block, so the Base64
			// covers 32 bytes.
			byte[] plain = Encoding.UTF8.GetBytes( text ?? string.Empty );
			byte[] cipher = aes.EncryptCbc( plain, aes.IV, PaddingMode.PKCS7 );

			byte[] result = new byte[aes.IV.Length + cipher.Length];
			Buffer.BlockCopy( aes.IV, 0, result, 0, aes.IV.Length );
			Buffer.BlockCopy( cipher, 0, result, aes.IV.Length, cipher.Length );
			return Convert.ToBase64String( result );
		}
	}
}
