/*
 * Extensions used by the collector to hash identifiers and to copy optional string pairs into
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace DRATELIO.Common.Tracking
{
	static internal class Extensions
	{
		/// <summary>
		/// Computes SHA-1 over the UTF-16 bytes and Base64-encodes the 20-byte digest into 28
		/// characters.
		/// </summary>
		public static string Hash(this string text)
		{
			using (var hash = SHA1.Create())
			{
				return Convert.ToBase64String(hash.ComputeHash(Encoding.Unicode.GetBytes(text)));
			}
		}

		/// <summary>
		/// A null list does nothing, and a pair whose Add throws, such as a duplicate key, is
		/// skipped, so earlier values win.
		/// </summary>
		public static void SafeAddRange(this IDictionary<string, string> dictionary, List<Tuple<string, string>> properties)
		{
			if (properties == null) return;
			foreach (var property in properties)
			{
				try
				{
					dictionary.Add(property.Item1, property.Item2);
				}
				catch
				{
				}
			}
		}
	}
}
