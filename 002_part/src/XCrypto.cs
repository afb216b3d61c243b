/*
 * Hashes strings to MD5 hex and encrypts or decrypts them with Rijndael using a 128-bit key and
 * block in CBC mode, with the ciphertext carried as Base64. Both cipher methods build their
 * algorithm through one shared helper, so a given key yields identical settings in either
 * direction. Every public method logs a warning and returns its input unchanged when anything
 * throws.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class XCrypto {
	public static string ToMD5(string plain, string salt = "") {
		// The salt is prepended, so ToMD5("b", "a") hashes "ab".
		string strToCalc = salt + plain;
		try {
			UTF8Encoding utf8 = new UTF8Encoding();
			byte[] originalBytes = utf8.GetBytes(strToCalc);

			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] encodedBytes = md5.ComputeHash(originalBytes);
			string result = string.Empty;
			for(int i = 0; i < encodedBytes.Length; i++) {
				// ToString(b, 16) gives lowercase hex without a leading zero, so byte 5 becomes
				// "5" and is padded to "05"; the 16 hash bytes yield 32 characters.
				result += System.Convert.ToString(encodedBytes[i], 16).PadLeft(2, '0');
			}
			return result.PadLeft(32, '0');
		} catch {
			Debug.LogWarning("ToMD5() cannot convert the given value to MD5!");
			return plain;
		}
	}
	
	private static RijndaelManaged GetRijndaelManagedKernel(string secretKey) {
		byte[] key = new byte[16];
		byte[] secretKeyBytes = Encoding.UTF8.GetBytes(secretKey);
		
		// The UTF-8 key bytes are cut or zero-filled to exactly 16: a 3-byte key keeps its bytes
		// followed by 13 zeros, and a 20-byte key loses its last 4.
		System.Array.Copy(secretKeyBytes, key, System.Math.Min(key.Length, secretKeyBytes.Length));
		
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Mode = CipherMode.CBC;
		rDel.Padding = PaddingMode.PKCS7;
		rDel.KeySize = 128;
		rDel.BlockSize = 128;
		rDel.Key = key;
		// The IV is taken from the same 16 bytes, so decryption needs nothing besides the secret
		// key.
		rDel.IV = key;
		
		return rDel;
	}
	
	/// <summary>
	/// Convert 'plain' string into 'rijndael'. Consumes a custom secret 'key'.
	/// </summary>
	public static string ToRijndael(string plain, string key) {
		if(string.IsNullOrEmpty(key)) { 
			key = "YOUR_SECRET_KEY_";
		}

		try {
			byte[] plainBytes = Encoding.UTF8.GetBytes(plain);
			RijndaelManaged rDel = GetRijndaelManagedKernel(key);

			// PKCS7 pads to whole 16-byte blocks, so 5 plain bytes become 16 encrypted bytes and
			// then 24 Base64 characters.
			byte[] encryptedBytes = rDel.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
			return System.Convert.ToBase64String(encryptedBytes);
		} catch {
			Debug.LogWarning("ToRijndael() cannot convert the given value to Rijndael!");			
			return plain;
		}
	}
		
	/// <summary>
	/// Convert 'rijndael' string back into 'plain'. Consumes a custom secret 'key'.
	/// </summary>
	public static string FromRijndael(string rijndael, string key) {
		if(string.IsNullOrEmpty(key)) { 
			key = "YOUR_SECRET_KEY_";
		}
		
		try {
			byte[] rijndaelBytes = System.Convert.FromBase64String(rijndael);
			RijndaelManaged rDel = GetRijndaelManagedKernel(key);
			
			byte[] decryptedBytes = rDel.CreateDecryptor().TransformFinalBlock(rijndaelBytes, 0, rijndaelBytes.Length);
			return Encoding.UTF8.GetString(decryptedBytes);
		} catch {
			Debug.LogWarning("FromRijndael() cannot convert '" + rijndael + "' to plain string!");
			return rijndael;
		}
	}
} 
