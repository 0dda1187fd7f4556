/*
 * Encrypts and decrypts strings with DES, using Skey as both key and IV. Encrypt turns UTF-8 text
 * into Base64 ciphertext, and Decrypt reverses it. DES requires both the key and the IV to be 8
 * bytes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;

internal class LC2Cript  {

	static byte[] Skey = System.Text.Encoding.ASCII.GetBytes("CHANGEME");

	public static string Encrypt(string p_data)
	{
		DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
		DES.Key = Skey;
		// With a fixed key and IV, equal plaintexts always give equal ciphertexts.
		DES.IV = Skey;


		MemoryStream ms = new MemoryStream();
		CryptoStream cs = new CryptoStream(ms, DES.CreateEncryptor(), CryptoStreamMode.Write);

		byte[] byDa = System.Text.Encoding.UTF8.GetBytes( p_data.ToCharArray() );

		cs.Write(byDa, 0, byDa.Length);
		// FlushFinalBlock adds the default PKCS7 padding. For example, "game" is 4 bytes, pads to
		// one 8-byte block, and comes out as 12 Base64 characters.
		cs.FlushFinalBlock();

		return Convert.ToBase64String(ms.ToArray());
	}

	public static string Decrypt(string p_data)
	{
		DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
		DES.Key = Skey;
		DES.IV = Skey;


		MemoryStream ms = new MemoryStream();
		CryptoStream cs = new CryptoStream(ms, DES.CreateDecryptor(), CryptoStreamMode.Write);
		
		// Throws FormatException for non-Base64 input. FlushFinalBlock throws
		// CryptographicException when the padding fails to check.
		byte[] byDa = Convert.FromBase64String( p_data );

		cs.Write(byDa, 0, byDa.Length);
		cs.FlushFinalBlock();
		
		return System.Text.Encoding.UTF8.GetString( ms.ToArray() );
	}
}
