/*
 * Computes the MD5 hash of a file's contents, formats it as lowercase hex, and compares it with an
 * expected hex string. CompareMD5 chains the other two methods and treats a missing file as a
 * mismatch.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace AlsaZo.Utility
{
	/// <summary>
	/// MD5Utility
	/// </summary>
	internal class MD5Utility
	{
		/// <summary>
		/// MD5バイト配列
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <returns>MD5バイト配列</returns>
		internal static byte [] CreateMD5(String fileName)
		{
            byte[] md5Bytes = null;
			// A file that does not exist yields null instead of an exception.
			if (File.Exists(fileName))
			{
				using(MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
				using(FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				{
					md5Bytes = md5.ComputeHash(stream);
				}
			}
			return md5Bytes;
		}

		/// <summary>
		/// MD5バイト配列をHex文字列に変換する
		/// </summary>
		/// <param name="md5Bytes">MD5バイト配列</param>
		/// <returns>MD5値（Hex）</returns>
		internal static String MD5ToHexString(byte [] md5Bytes)
		{
			// BitConverter gives "0A-1B-..."; lowering the case and removing the dashes gives
			// "0a1b...", 32 characters for a 16-byte hash.
			return BitConverter.ToString(md5Bytes).ToLower().Replace("-", "");
		}

		/// <summary>
		/// MD5を比較する
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		/// <param name="md5">MD5値（Hex）</param>
		/// <returns></returns>
		internal static bool CompareMD5(String fileName, String md5)
		{
			// An empty argument is rejected the same way as a null one.
			if (String.IsNullOrEmpty(fileName) || String.IsNullOrEmpty(md5))
			{
				throw new ArgumentNullException();
			}

			byte [] md5Bytes = CreateMD5(fileName);
			if (md5Bytes != null)
			{
				String hex = MD5ToHexString(md5Bytes);
				// Both sides are lowercased, so the expected hex may be given in either case.
				if (hex.ToLower() == md5.ToLower())
				{
					return true;
				}
			}
			return false;
		}
	}
}
