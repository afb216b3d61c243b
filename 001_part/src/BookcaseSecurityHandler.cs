/*
 * Drives a login screen. SetEmail and SetPassword store the typed values, and Login checks that
 * neither is empty before starting a coroutine. The coroutine sends both values and the device
 * identifier, each encrypted with SecurityHelper, as query parameters to serviceURL. A reply
 * carrying an error marker shows a message. Any other reply is decrypted and must echo all three
 * values; then each entry in appMenuDisplay is shown only if its name appears in it, and the count
 * of shown entries feeds ScrollSizeAdjuster and the apps-count text. ReloadLogin reloads the scene
 * to start over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class BookcaseSecurityHandler : MonoBehaviour
{
	public GameObject loginPanel;
	public GameObject errorMessagePanel;
	public Text errorMessage;
	public GameObject loadingPanel;
	public GameObject appsMenuPanel;
	public List<GameObject> appMenuDisplay;
	public ScrollSizeAdjuster scrollAdjuster;
	public Text numberOfAppsText;
	public Text loginNameText;
	public Text keyInformText;

	string email = string.Empty;
	string password = string.Empty;
	public static string serviceURL = "http://authenticator.example/seldaraauthenticator?";

	void Start()
	{

	}

	void Update()
	{
	}

	/// <summary>
	/// Login and the coroutine read the stored values, so they must be set before Login is called.
	/// </summary>
	public void SetEmail(string value)
	{
		email = value;
	}

	public void SetPassword(string value)
	{
		password = value;
	}

	public void Login()
	{
		print("Login requested for " + email);
		// Only exactly empty strings are rejected; whitespace-only input goes on to the server.
		if (email == string.Empty || password == string.Empty)
		{
			this.loginPanel.SetActive(false);
			this.errorMessagePanel.SetActive(true);
			this.errorMessage.text = "Desculpe, ocorreu um erro na autenticação.\nSenha e email não podem ser vazios.";
		}
		else
		{
			this.loginPanel.SetActive(false);
			this.loadingPanel.SetActive(true);
			StartCoroutine(GetAppsForLogin());
		}
	}

	IEnumerator GetAppsForLogin()
	{

		yield return new WaitForSeconds(0.5f);
		
		var key = "YOUR_ENCRYPTION_KEY";
		var url = serviceURL + "action=check&";
		// Each value is encrypted and then URL-escaped, so characters in the encrypted text can't
		// split or alter the query parameters.
		url += "login=" + WWW.EscapeURL(SecurityHelper.Encrypt("<email>" + email, key)) + "&";
		url += "password=" + WWW.EscapeURL(SecurityHelper.Encrypt("<password>" + password, key)) + "&";
		url += "comm=" + WWW.EscapeURL(SecurityHelper.Encrypt(SystemInfo.deviceUniqueIdentifier.ToString(), key));

		var page = new WWW(url);
		// Yielding the WWW object resumes the coroutine only after the download has finished.
		yield return page;

		// Error markers are matched on the raw reply, before decrypting; '::ERROR::4::' switches
		// to the authentication message, and any other error keeps the generic one.
		if (page.text.Trim().Contains("::ERROR::"))
		{
			this.errorMessagePanel.SetActive(true);
			this.loadingPanel.SetActive(false);

			this.errorMessage.text = "Desculpe, ocorreu um erro na comunicação com o servidor.";
			if (page.text.Trim().Contains("::ERROR::4::"))
			{
				this.errorMessage.text = "Desculpe, ocorreu um erro na autenticação.\nVerifique seu e email e senha.";
			}
		}
		else
		{
			string actual = SecurityHelper.Decrypt(page.text.Trim(), key);

			// These are substring checks, so any decrypted reply that contains all three values
			// passes.
			if (actual.Contains(SystemInfo.deviceUniqueIdentifier.ToString()) && actual.Contains(email) && actual.Contains(password))
			{
				// The placeholders vanish once replaced, so a second login in the same scene would
				// leave these texts unchanged; ReloadLogin restores them.
				this.loginNameText.text = this.loginNameText.text.Replace("[email]", email);
				this.keyInformText.text = this.keyInformText.text.Replace("[chave]", "asdf-134-asdf");

				int appsAvailable = 0;
				for (int i = 0; i < this.appMenuDisplay.Count; i++)
				{
					// Matching is by substring of the GameObject name; an entry named "App" would
					// also be enabled by a reply that lists only "App2".
					if (actual.Contains(appMenuDisplay[i].name))
					{
						this.appMenuDisplay[i].SetActive(true);
						appsAvailable ++;
					}
					else {
						this.appMenuDisplay[i].SetActive(false);
					}
				}
				this.scrollAdjuster.numberOfActiveChildren = appsAvailable;

				// The text is a template with [N], [s] and [;)]; with 3 apps it receives "3", "s"
				// and ";)", with 1 app the plural "s" is dropped.
				if (appsAvailable == 0)
				{
					this.numberOfAppsText.text = this.numberOfAppsText.text
						.Replace("[N]", "0")
						.Replace("[s]", "s")
						.Replace("[;)]", ":(");
					
					this.numberOfAppsText.text += "\n\nEntre em contato com a <color=#9d336d>Seldara</color> se você acredita que houve um erro.";
					this.numberOfAppsText.text += "\n\nVocê pode usar o email <color=#9d336d>email@seldara.example</color>.";

					// With zero offsets, the text rect fills exactly the area between anchorMin
					// (0.03, 0.35) and its max anchor.
					this.numberOfAppsText.rectTransform.anchorMin = new Vector3(0.03f, 0.35f);
					this.numberOfAppsText.rectTransform.offsetMin = Vector3.zero;
					this.numberOfAppsText.rectTransform.offsetMax = Vector3.zero;
				}
				else if (appsAvailable == 1)
				{
					this.numberOfAppsText.text = this.numberOfAppsText.text
						.Replace("[N]", "1")
						.Replace("[s]", string.Empty)
						.Replace("[;)]", ";)");
				}
				else {
					this.numberOfAppsText.text = this.numberOfAppsText.text
						.Replace("[N]", appsAvailable.ToString())
						.Replace("[s]", "s")
						.Replace("[;)]", ";)");
				}

				this.loadingPanel.SetActive(false);
				this.appsMenuPanel.SetActive(true);
			}
			else {
				// A reply that decrypts without echoing all three values gets the same message as
				// a communication error.
				this.errorMessagePanel.SetActive(true);
				this.loadingPanel.SetActive(false);

				this.errorMessage.text = "Desculpe, ocorreu um erro na comunicação com o servidor.";
			}


		}
	
	}

	public void ReloadLogin()
	{
		// Reloading the current scene resets every panel and the template texts changed after a
		// login.
		Application.LoadLevel(Application.loadedLevel);
	}
}
