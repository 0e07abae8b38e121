/*
 * Hashes a string, with an optional key appended, using MD5 over its UTF-8 bytes and returns the
 * digest as lowercase hexadecimal text.
 */
using System.Security.Cryptography;
using System;
using System.Text;

public static class StringExtension 
{
	public static string Md5Hash(this string srcStr)
	{
		return Md5Hash(srcStr, string.Empty);
	}
	
	public static string Md5Hash(this string srcStr, string secretKey)
	{
		var encoding = new UTF8Encoding();
		var hashBytes = encoding.GetBytes(srcStr + secretKey);
		
		using var md5 = new MD5CryptoServiceProvider();
		var hash = md5.ComputeHash(hashBytes);
		
		string retVal = string.Empty;
		foreach (var item in hash)
		{
			// Pads each byte to two digits, so 10 becomes "0a" instead of "a".
			retVal += Convert.ToString(item, 16).PadLeft(2, '0');
		}
		
		return retVal.PadLeft(32, '0');
	}
}
