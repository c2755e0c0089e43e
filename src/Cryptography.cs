using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES text encryption: the save store's values and files (Encrypt/Decrypt, with the game's own key)
/// and the GMS packets (EncryptAES/DecryptAES, with the key and IV the caller gives). Cipher text is
/// Base64.
/// </summary>
public static class Cryptography
{
	private const string SaveKey = "GameSaveStoreKey";
	private const string SaveIV = "GameSaveStoreIV_";

	public static string Encrypt(string plainText)
	{
		return EncryptAES(plainText, SaveKey, SaveIV);
	}

	public static string Decrypt(string cipherText)
	{
		return DecryptAES(cipherText, SaveKey, SaveIV);
	}

	public static string EncryptAES(string plainText, string key, string iv)
	{
		using (Aes aes = CreateAes(key, iv))
		using (ICryptoTransform encryptor = aes.CreateEncryptor())
		{
			byte[] plain = Encoding.UTF8.GetBytes(plainText);
			return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
		}
	}

	public static string DecryptAES(string cipherText, string key, string iv)
	{
		using (Aes aes = CreateAes(key, iv))
		using (ICryptoTransform decryptor = aes.CreateDecryptor())
		{
			byte[] cipher = Convert.FromBase64String(cipherText);
			return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
		}
	}

	private static Aes CreateAes(string key, string iv)
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = Encoding.UTF8.GetBytes(key);
		aes.IV = Encoding.UTF8.GetBytes(iv);
		return aes;
	}
}
