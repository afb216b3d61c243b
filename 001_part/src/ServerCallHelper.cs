using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each public entry point starts one coroutine, and the object destroys itself when that coroutine
/// ends, so one instance serves one call.
/// </summary>
public class ServerCallHelper : MonoBehaviour {

	public void SendInfoToServer (string serviceURL) {
		StartCoroutine(SendInfoKeyToServer(serviceURL));
	}

	public void GetInfoFromServer (string serviceURL) {
		StartCoroutine(GetInfoKeyFromServer(serviceURL));
	}
	
	// this method will call the URL and put the key information in the server
	private System.Collections.IEnumerator SendInfoKeyToServer(string serviceURL) {
		
		// Submission runs only when the "kyInfChng" flag is 1, which GetInfoKeyFromServer sets
		// after it saves new key details.
		if (!PlayerPrefs.HasKey("kyInfChng") ||
		     PlayerPrefs.GetInt("kyInfChng") != 1) {
			Destroy(gameObject);
			yield break;
		}

		// Kept across scene loads so the request can finish after a scene change.
		DontDestroyOnLoad(gameObject);

		List<string> parameters = SecurityHelper.GetKeyInfoFromFile();
		string key = "YOUR_ENCRYPTION_KEY";

		// With no stored key details the flag is cleared, so no submission is attempted until
		// details are saved again.
		if (parameters == null) {
			PlayerPrefs.SetInt("kyInfChng", 0);
			PlayerPrefs.Save();
			Destroy(gameObject);
			yield break;
		}
		
		// the service will send this info
		// the business logic will try to match this info with the server key info and DB records
		string url = serviceURL + "action=keyInfoSubmit&";

		// Each entry is "name=value"; only the value is encrypted and escaped, and any text after
		// a second '=' is dropped.
		for(int i=0; i < parameters.Count; i++) {
			url += parameters[i].Split('=')[0] + "=" + WWW.EscapeURL(SecurityHelper.Encrypt(parameters[i].Split('=')[1], key));
			if (i < parameters.Count - 1) {
				url += "&";
			}
		}

		WWW page = new WWW(url);
		yield return page;
		
		// An empty reply leaves the flag at 1, so the next call sends again; only a reply
		// containing "OK" clears it.
		if (page.text.Trim() == string.Empty) {}
		else if (page.text.Contains("OK")) {
			// send OK response and uncheck it
			PlayerPrefs.SetInt("kyInfChng", 0);
			PlayerPrefs.Save();
		}

		Destroy(gameObject);
	}
	
	// checks key validity
	private System.Collections.IEnumerator GetInfoKeyFromServer(string serviceURL) {

		DontDestroyOnLoad(gameObject);
		string key = "YOUR_ENCRYPTION_KEY";
		// Check if product key is valid (validate it)
		string productKey = SecurityHelper.GetPKFromTxtFile();

		if (productKey == null || productKey == string.Empty) {
			Destroy(gameObject);
			yield break;
		}

		string url = serviceURL + "action=keyInfoRequest&"; // the business logic on the server will read this
		url += "key=" + WWW.EscapeURL(SecurityHelper.Encrypt(productKey, key));

		WWW page = new WWW(url);
		yield return page;

		if (page.text.Trim() == string.Empty) {}
		else if (page.text.Trim().StartsWith("Update:")) {

			// Drops the 7-character "Update:" prefix before decrypting.
			string allResponse = page.text.Trim().Substring(7);
			allResponse = SecurityHelper.Decrypt(allResponse, key);
			
			string[] parts = allResponse.Split('|');

			// Get each information part from the response
			// and create/edit the key info txt file
			string fullName = GetValue(parts, "givenName");
			// Everything before the last space becomes the first name: "Ana Maria Silva" gives
			// first "Ana Maria" and last "Silva".
			int lastSpace = fullName.LastIndexOf(" "); // in this version we know that the last space is the end of the last name start
			string lastName = string.Empty;
			string firstName = string.Empty;

			if (lastSpace < 0) { // if there is no space there will be no last name
				firstName = fullName;
			}
			else {
				firstName = fullName.Substring(0, lastSpace).Trim();
				lastName = fullName.Substring(lastSpace).Trim();
			}

			SecurityHelper.SaveKeyInfoFromFile(GetValue(parts, "district"), 
			                        GetValue(parts, "school"),
			                        GetValue(parts, "class"), 
			                        GetValue(parts, "state"),
			                        GetValue(parts, "city"),
			                        GetValue(parts, "institutionType"),
			                        GetValue(parts, "personType"),
			                        firstName,
			                        lastName,
			                        GetValue(parts, "givenEmail"),
			                        GetValue(parts, "phone"),
			                        GetValue(parts, "birthDate")
			);
			
			string askInput = GetValue(parts, "askInput");
			// Only "True", "true" or "T" enable asking; any other value, including a missing one,
			// sets askInfoKey to 0.
			if (askInput == "True" || askInput == "true" || askInput == "T") {
				// If this key was never requested for information, start asking
				// If it was, don't reset it (don't ask again)
				if (!PlayerPrefs.HasKey("askInfoKey")) {
					PlayerPrefs.SetInt("askInfoKey", 2);
				}
			}
			else {
				// don't ask for information
				PlayerPrefs.SetInt("askInfoKey", 0);
			}

			// Marks the saved details as changed so SendInfoKeyToServer will submit them.
			PlayerPrefs.SetInt("kyInfChng", 1);
			PlayerPrefs.Save();
		}

		Destroy(gameObject);
	}

	// get a value from the validation response
	private string GetValue(string[] values, string value) {
		// Matching is by prefix, so the first entry that starts with the name wins; the text after
		// its first '=' is returned.
		foreach (string entry in values) {
			if (entry.StartsWith(value)) {
				return entry.Split('=')[1];
			}
		}
		return string.Empty;
	}
}
