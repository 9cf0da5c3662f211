// Stand-in for md5functions, an outside script the project carried: the MD5 sum of a text.
using System;
using System.Security.Cryptography;
using System.Text;

public class md5functions
{
	// The lowercase hex MD5 of the text's UTF-8 bytes.
	public static string Md5Sum(string strToEncrypt)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt)));
	}
}
