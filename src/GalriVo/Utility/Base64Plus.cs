using System;
using System.Security.Cryptography;

namespace GalriVo.Utility
{
	/// <summary>
	/// Base64 text of AES-CBC encrypted bytes. The AES key is the SHA-256 of the given key, so any
	/// key length will do; the IV is the first 16 bytes of the given IV. Both ends of a message use
	/// the same key and IV.
	/// </summary>
	public static class Base64Plus
	{
		public static string ToBase64Encrypted(byte[] data, byte[] key, byte[] iv)
		{
			using (Aes aes = Create(key, iv))
			{
				return Convert.ToBase64String(aes.EncryptCbc(data, aes.IV));
			}
		}

		/// <summary>
		/// Throws on text that is not Base64 or was not encrypted with this key and IV.
		/// </summary>
		public static void FromBase64Encrypted(string text, byte[] key, byte[] iv, out byte[] data)
		{
			using (Aes aes = Create(key, iv))
			{
				data = aes.DecryptCbc(Convert.FromBase64String(text), aes.IV);
			}
		}

		static Aes Create(byte[] key, byte[] iv)
		{
			Aes aes = Aes.Create();
			aes.Key = SHA256.HashData(key);
			aes.IV = iv.AsSpan(0, 16).ToArray();
			return aes;
		}
	}
}
