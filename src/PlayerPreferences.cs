/*
 * Wraps PlayerPrefs so that a string is XORed with _key and Base64-encoded, then stored under the
 * MD5 of its key, with an MD5 check value kept under a second hashed key. Reading reverses these
 * steps and returns an empty string when the entry is missing or the check value no longer
 * matches.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Scripts
{
	public static class PlayerPreferences
	{
		private static readonly string _key = "KEY_PLACEHOLDER";
		private static MD5CryptoServiceProvider _md5 = new MD5CryptoServiceProvider();

		public static void SetString(string key, string value, string password)
		{
			string encodedKey = GenerateMD5(key);
			string cryptedValue = Xor(_key, value);
			string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(cryptedValue));

			// The check value is the MD5 of the plain value plus _key, stored under MD5(key +
			// _key), so GetString can detect an entry that no longer matches its value.
			string validationKey = GenerateMD5(key + _key);
			string validationHash = GenerateMD5(value + _key);

			PlayerPrefs.SetString(encodedKey, base64);
			PlayerPrefs.SetString(validationKey, validationHash);
		}

		public static string GetString(string key, string password)
		{
			// Generate MD5 for the key
			string encodedKey = GenerateMD5(key);

			if (!PlayerPrefs.HasKey(encodedKey))
			{
				return string.Empty;
			}

			string base64 = PlayerPrefs.GetString(encodedKey);

			// Decode from base 64
			string cryptedValue = Encoding.UTF8.GetString(Convert.FromBase64String(base64));

			// Decrypt the value
			string playerPrefsValue = Xor(_key, cryptedValue);

			string validationKey = GenerateMD5(key + _key);
			string validationHash = GenerateMD5(playerPrefsValue + _key);
			string savedHash = PlayerPrefs.GetString(validationKey);
			// A mismatch, including a missing check entry, reads as an empty string rather than
			// the stored value.
			if (!validationHash.Equals(savedHash))
			{
				return string.Empty;
			}

			return playerPrefsValue;
		}

		/// <summary>
		/// The default is used only when no entry exists; an entry that fails the check still
		/// returns an empty string.
		/// </summary>
		public static string GetString(string key, string defaultValue, string password)
		{
			if (HasKey(key))
			{
				return GetString(key, password);
			}
			return defaultValue;
		}

		public static bool HasKey(string key)
		{
			var hash = GenerateMD5(key);
			return PlayerPrefs.HasKey(hash);
		}

		/// <summary>
		/// Returns 32 uppercase hex characters, two for each byte of the 16-byte digest, using one
		/// shared MD5 instance.
		/// </summary>
		private static string GenerateMD5(string text)
		{
			var input = Encoding.UTF8.GetBytes(text);
			var hash = _md5.ComputeHash(input);
			var hashStr = new StringBuilder();
			for (var i = 0; i < hash.Length; i++)
			{
				hashStr.Append(hash[i].ToString("X2"));
			}
			return hashStr.ToString();
		}

		private static string Xor(string key, string input)
		{
			var xored = new StringBuilder();
			for (var i = 0; i < input.Length; i++)
			{
				// Each character is XORed with the key character at the same position modulo the
				// key length, so the output is as long as the input.
				xored.Append((char)(input[i] ^ key[i % key.Length]));
			}

			return xored.ToString();
		}
	}
}
