using System;
using System.Security.Cryptography;
using System.Text;

namespace Marshal.Schema.Utilities
{
	/// <summary>
	/// Symmetric (AES) encryption of strings, used by SchemaLoader.Encode and Decode for stored passwords.
	/// </summary>
	public class Encryption
	{
		private byte[] _key;
		private byte[] _iv;

		public Encryption(byte[] key, byte[] iv)
		{
			_key = key;
			_iv = iv;
		}

		/// <summary>
		/// A 256 bit key derived from the seed (its SHA-256).
		/// </summary>
		public static byte[] MakeKey(string seed)
		{
			using (SHA256 sha = SHA256.Create())
				return sha.ComputeHash(Encoding.UTF8.GetBytes(seed ?? ""));
		}

		/// <summary>
		/// A 128 bit initialisation vector derived from the seed (its MD5).
		/// </summary>
		public static byte[] MakeIV(string seed)
		{
			using (MD5 md5 = MD5.Create())
				return md5.ComputeHash(Encoding.UTF8.GetBytes(seed ?? ""));
		}

		public static string ToBase64(string s)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? ""));
		}

		public static string FromBase64(string s)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(s));
		}

		/// <summary>
		/// The base64 of the encrypted UTF-8 text.
		/// </summary>
		public string Encrypt(string s)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform t = aes.CreateEncryptor(_key, _iv))
			{
				byte[] b = Encoding.UTF8.GetBytes(s ?? "");
				return Convert.ToBase64String(t.TransformFinalBlock(b, 0, b.Length));
			}
		}

		/// <summary>
		/// Reverses Encrypt.
		/// </summary>
		public string Decrypt(string s)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform t = aes.CreateDecryptor(_key, _iv))
			{
				byte[] b = Convert.FromBase64String(s);
				return Encoding.UTF8.GetString(t.TransformFinalBlock(b, 0, b.Length));
			}
		}
	}
}
