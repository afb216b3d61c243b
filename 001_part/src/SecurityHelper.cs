using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Encryption for the server calls, and the key files kept in persistentDataPath: ProductKey.txt
/// (the product key) and KeyInfo.txt (one "name=value" a line).
/// </summary>
public static class SecurityHelper
{
	public static string Encrypt(string plain, string key)
	{
		return XCrypto.ToRijndael(plain, key);
	}

	/// <summary>
	/// Text that cannot be decrypted comes back unchanged.
	/// </summary>
	public static string Decrypt(string cipher, string key)
	{
		return XCrypto.FromRijndael(cipher, key);
	}

	/// <summary>
	/// The trimmed product key, or null when the file is missing.
	/// </summary>
	public static string GetPKFromTxtFile()
	{
		string path = Application.persistentDataPath + "/ProductKey.txt";
		if(!XFile.Exists(path))
			return null;
		return XFile.ReadAllText(path).Trim();
	}

	/// <summary>
	/// The "name=value" lines of the key info file (lines without '=' are skipped), or null when the
	/// file is missing or has none.
	/// </summary>
	public static List<string> GetKeyInfoFromFile()
	{
		string path = Application.persistentDataPath + "/KeyInfo.txt";
		if(!XFile.Exists(path))
			return null;
		List<string> entries = new List<string>();
		XStreamReader reader = XFile.OpenText(path);
		string line;
		while((line = reader.ReadLine()) != null)
		{
			if(line.Contains("="))
				entries.Add(line);
		}
		reader.Close();
		return entries.Count > 0 ? entries : null;
	}

	/// <summary>
	/// Replaces the key info file. A line break inside a value becomes a space, so each entry stays
	/// one line.
	/// </summary>
	public static void SaveKeyInfoFromFile(string district, string school, string className, string state, string city, string institutionType, string personType, string firstName, string lastName, string email, string phone, string birthDate)
	{
		string[] names = { "district", "school", "class", "state", "city", "institutionType", "personType", "firstName", "lastName", "email", "phone", "birthDate" };
		string[] values = { district, school, className, state, city, institutionType, personType, firstName, lastName, email, phone, birthDate };
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		for(int i = 0; i < names.Length; i++)
		{
			string value = values[i] == null ? string.Empty : values[i].Replace("\r", " ").Replace("\n", " ");
			text.Append(names[i] + "=" + value + "\n");
		}
		XDirectory.Create(Application.persistentDataPath);
		XFile.WriteAllText(Application.persistentDataPath + "/KeyInfo.txt", text.ToString());
	}
}
