/*
 * Drives the Bookcase scene's login and key-info flows by running commands through Program against
 * a local StandInServer. Each test reads back the raw request lines the server received and
 * decrypts their query values with the app's key to check what was sent. The base constructor
 * points the security handler at the server before the level loads, and Dispose disposes the
 * server and clears Program.server. Flows finish only as frames advance, so each assertion depends
 * on how many frames the test ran first.
 */
using System.IO;
using System.Linq;
using System.Web;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Starts the example's Bookcase scene behind the stand-in servers, which refuse every login and key.</summary>
public abstract class BookcaseTest : EngineTest
{
	/// <summary>
	/// Also stored in Program.server, which Dispose clears again once the server is disposed.
	/// </summary>
	protected readonly StandInServer server = Program.server = new StandInServer();

	protected BookcaseTest()
	{
		// Set before the level loads, so the handler in the new scene uses this server from its
		// first frame. The trailing '?' begins the query string that Decrypted later splits on.
		BookcaseSecurityHandler.serviceURL = server.url + "authenticator?";
		Scenes.Register();
		Application.LoadLevel("Bookcase");
		// One frame lets the loaded level's objects start before any command is sent.
		Engine.Frames(1);
	}

	public override void Dispose()
	{
		server.Dispose();
		Program.server = null;
		base.Dispose();
	}

	/// <summary>
	/// Commands run one after another in the given order.
	/// </summary>
	protected static void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }
	protected static BookcaseSecurityHandler Handler { get { return Object.FindObjectOfType<BookcaseSecurityHandler>(); } }
	/// <summary>
	/// Copies the list while holding its lock, so the test inspects a fixed snapshot and not a list
	/// that may still be growing.
	/// </summary>
	protected string[] Received { get { lock (server.received) return server.received.ToArray(); } }
	/// <summary>A value of the request's query, decrypted with the app's key.</summary>
	protected static string Decrypted(string request, string name) { return SecurityHelper.Decrypt(HttpUtility.ParseQueryString(request.Split('?')[1])[name], "YOUR_ENCRYPTION_KEY"); }
}

public class LoginTests : BookcaseTest
{
	[Fact]
	public void TheAuthenticatorsRefusalIsShownAndReloadStartsAgain()
	{
		// With both fields set, Login swaps the login panel for the loading panel at once; the
		// request itself goes out on a later frame.
		Run("send SecurityHandler SetEmail ana@example.com", "send SecurityHandler SetPassword segredo", "send SecurityHandler Login");
		Assert.True(Handler.loadingPanel.activeSelf && !Handler.loginPanel.activeSelf);
		// Twenty-six frames give the request time to be sent and its refusal handled.
		Run("frames 26");
		string request = Received.Single();
		Assert.StartsWith("GET /authenticator?action=check&login=", request);
		// The decrypted login and password carry a tag in front of the value, so the whole tagged
		// string is compared.
		Assert.Equal("<email>ana@example.com", Decrypted(request, "login"));
		Assert.Equal("<password>segredo", Decrypted(request, "password"));
		// The comm value is the device's unique identifier, encrypted like the other fields.
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, Decrypted(request, "comm"));
		Assert.True(Handler.errorMessagePanel.activeSelf && !Handler.loadingPanel.activeSelf && !Handler.appsMenuPanel.activeSelf);
		Assert.Equal("Desculpe, ocorreu um erro na autenticação.\nVerifique seu e email e senha.", Handler.errorMessage.text);
		// ReloadLogin brings back the login panel and clears the error text.
		Run("send SecurityHandler ReloadLogin", "frames 1");
		Assert.True(Handler.loginPanel.activeSelf && !Handler.errorMessagePanel.activeSelf);
		Assert.Equal(string.Empty, Handler.errorMessage.text);
	}

	[Fact]
	public void AnEmptyEmailOrPasswordIsRefusedWithoutARequest()
	{
		// Only the password is set, so Login fails the empty-field check, shows the error and
		// never shows the loading panel.
		Run("send SecurityHandler SetPassword segredo", "send SecurityHandler Login", "frames 30");
		Assert.True(Handler.errorMessagePanel.activeSelf && !Handler.loginPanel.activeSelf && !Handler.loadingPanel.activeSelf);
		Assert.Equal("Desculpe, ocorreu um erro na autenticação.\nSenha e email não podem ser vazios.", Handler.errorMessage.text);
		// Setting only the email after ReloadLogin still fails the same check, so the password set
		// before the reload is not kept.
		Run("send SecurityHandler ReloadLogin", "frames 1", "send SecurityHandler SetEmail ana@example.com", "send SecurityHandler Login", "frames 30");
		Assert.Contains("não podem ser vazios", Handler.errorMessage.text);
		// Neither attempt reached the server.
		Assert.Empty(Received);
	}
}

public class KeyInfoTests : BookcaseTest
{
	/// <summary>
	/// The product key gets a trailing newline; SaveKeyInfoFromFile writes KeyInfo.txt into the
	/// same folder, which the tests read back.
	/// </summary>
	void SaveKeyFiles()
	{
		File.WriteAllText(Path.Combine(folder, "ProductKey.txt"), "ABCD-1234\n");
		SecurityHelper.SaveKeyInfoFromFile("D1", "Escola", "", "", "", "", "", "Ana", "Silva", "ana@example.com", "", "");
	}

	[Fact]
	public void TheKeyRequestIsRefusedAndChangesNothing()
	{
		SaveKeyFiles();
		string before = File.ReadAllText(Path.Combine(folder, "KeyInfo.txt"));
		// GetInfoFromServer sends the product key encrypted in the key parameter.
		Run("send ServerCallHelper GetInfoFromServer {server}keyinfo?", "frames 2");
		Assert.Equal("ABCD-1234", Decrypted(Received.Single(), "key"));
		Assert.StartsWith("GET /keyinfo?action=keyInfoRequest&key=", Received[0]);
		// The refusal leaves KeyInfo.txt byte for byte as it was, sets neither flag, and the
		// helper object has removed itself.
		Assert.Equal(before, File.ReadAllText(Path.Combine(folder, "KeyInfo.txt")));
		Assert.False(PlayerPrefs.HasKey("kyInfChng") || PlayerPrefs.HasKey("askInfoKey"));
		Assert.Null(GameObject.Find("ServerCallHelper"));
	}

	[Fact]
	public void ChangedKeyInfoIsSentAndStaysMarkedWhenNotAccepted()
	{
		SaveKeyFiles();
		// kyInfChng marks the key info as changed; without it SendInfoToServer sends nothing, as
		// the last test shows.
		PlayerPrefs.SetInt("kyInfChng", 1);
		Run("send ServerCallHelper SendInfoToServer {server}keyinfo?", "frames 2");
		string request = Received.Single();
		Assert.StartsWith("GET /keyinfo?action=keyInfoSubmit&district=", request);
		// The phone field was saved empty, so the joined string ends with a bare separator.
		Assert.Equal("D1|Escola|Silva|", Decrypted(request, "district") + "|" + Decrypted(request, "school") + "|" + Decrypted(request, "lastName") + "|" + Decrypted(request, "phone"));
		// Since the server did not accept the submission, the changed flag stays set for a later
		// attempt.
		Assert.Equal(1, PlayerPrefs.GetInt("kyInfChng"));
		Assert.Null(GameObject.Find("ServerCallHelper"));
	}

	[Fact]
	public void NoKeyNoFlagOrNoKeyInfoMakesNoRequest()
	{
		// With no ProductKey.txt there is no request, and the helper still removes itself.
		Run("send ServerCallHelper GetInfoFromServer {server}keyinfo?", "frames 2");
		Assert.Null(GameObject.Find("ServerCallHelper"));
		SaveKeyFiles();
		// Key files exist but kyInfChng is unset, so SendInfoToServer sends nothing.
		Run("send SecurityHandler ReloadLogin", "frames 1", "send ServerCallHelper SendInfoToServer {server}keyinfo?", "frames 2");
		Assert.Null(GameObject.Find("ServerCallHelper"));
		// With the flag set but KeyInfo.txt gone, nothing is sent and the flag is reset to 0.
		File.Delete(Path.Combine(folder, "KeyInfo.txt"));
		PlayerPrefs.SetInt("kyInfChng", 1);
		Run("send SecurityHandler ReloadLogin", "frames 1", "send ServerCallHelper SendInfoToServer {server}keyinfo?", "frames 2");
		Assert.Equal(0, PlayerPrefs.GetInt("kyInfChng"));
		Assert.Empty(Received);
	}
}

public class ScrollHelperTests : BookcaseTest
{
	[Fact]
	public void HelpersThatAreNotSetUpDoNothing()
	{
		// A bare object carrying the scroll helpers but none of the parts they need; after two
		// frames it is left at its 10 by 10 size.
		GameObject loose = new GameObject("Loose");
		loose.AddComponent<RectTransform>().sizeDelta = new Vector2(10, 10);
		loose.AddComponent<VerticalLayoutGroup>();
		loose.AddComponent<ScrollSizeAdjuster>();
		loose.AddComponent<ForceScrollToInitialPosition>();
		HideUnusedScrollbar hide = loose.AddComponent<HideUnusedScrollbar>();
		hide.contentHolder = loose.GetComponent<RectTransform>();
		Run("frames 2");
		// HideUnusedScrollbar disables itself and logs that it is not set up, rather than
		// throwing.
		Assert.False(hide.enabled);
		Assert.Contains("HideUnusedScrollbar not properly setup", log.ToString());
		Assert.Equal(10f, loose.GetComponent<RectTransform>().rect.height);
	}
}
