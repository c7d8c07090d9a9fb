using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Save file ciphers: AES with the game's fixed key for most platforms, and a plain XOR for web
/// builds.
/// </summary>
public static class Encryption {
	static readonly byte[] key = Encoding.UTF8.GetBytes("ArenaClicker.SaveFile.Key.v1.256");
	static readonly byte[] iv = Encoding.UTF8.GetBytes("ArenaClicker.IV1");
	const string xorKey = "ArenaClickerXor";
	/// <summary>
	/// Leads every encrypted text, so foreign text that happens to decrypt is still refused.
	/// </summary>
	const string marker = "ArenaClickerSave";

	public static string EncryptString(string text) {
		using (Aes aes = Aes.Create()) {
			byte[] plain = Encoding.UTF8.GetBytes(marker + text);
			byte[] cipher = aes.CreateEncryptor(key, iv).TransformFinalBlock(plain, 0, plain.Length);
			return Convert.ToBase64String(cipher);
		}
	}

	/// <summary>
	/// Text this did not make throws: not Base64, not whole AES blocks, bad padding, or no marker.
	/// </summary>
	public static string DecryptString(string text) {
		using (Aes aes = Aes.Create()) {
			byte[] cipher = Convert.FromBase64String(text);
			byte[] plain = aes.CreateDecryptor(key, iv).TransformFinalBlock(cipher, 0, cipher.Length);
			string result = Encoding.UTF8.GetString(plain);
			if (!result.StartsWith(marker, StringComparison.Ordinal)) {
				throw new CryptographicException("Not a text made by Encryption.EncryptString");
			}
			return result.Substring(marker.Length);
		}
	}

	/// <summary>
	/// XORs each character with the key's; applying it twice gives the text back.
	/// </summary>
	public static string EncryptOrDecrypt(string text) {
		StringBuilder result = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++) {
			result.Append((char)(text[i] ^ xorKey[i % xorKey.Length]));
		}
		return result.ToString();
	}
}
