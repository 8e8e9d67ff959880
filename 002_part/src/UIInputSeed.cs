/*
 * An NGUI input field whose label is filled with a fresh random key each time it is enabled.
 * GetUniqueKey draws maxSize non-zero bytes from the cryptographic generator and maps each to a
 * character of a fixed charset by modulo. GetRandomString returns Path.GetRandomFileName with its
 * dot removed.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System;

[AddComponentMenu("NGUI/UI/Input (Basic)")]
public class UIInputSeed : UIInput
{
	protected override void OnEnable ()
	{
		base.OnEnable();
		// Generate unique id on Enable
		if (label != null) {
			// Overwrites any earlier text on every enable.
			label.text = GetUniqueKey (15);
		}
	}

	// Generate custom key
	public static string GetUniqueKey (int maxSize) {
		RNGCryptoServiceProvider crypto = new RNGCryptoServiceProvider();
		byte[] data = new byte[1];
		crypto.GetNonZeroBytes(data);
		data = new byte[maxSize];
		crypto.GetNonZeroBytes(data);
		
		// set key charset
		char[] keyCharset = new char[62];
		keyCharset = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVW XYZ1234567890".ToCharArray();
		
		StringBuilder result = new StringBuilder(maxSize);
		// Each byte picks one character, so the key length always equals maxSize.
		foreach (byte b in data)
			result.Append(keyCharset[b % (keyCharset.Length - 1)]);
		return result.ToString();
	}

	public static string GetRandomString () {
		string path = Path.GetRandomFileName ();
		path = path.Replace (".", String.Empty);
		return path;
	}
}
