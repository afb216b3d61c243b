/*
 * Tests the X-prefixed helper library and the eXtendedBehaviour component on the engine the tests
 * run on: application facts, files, crypto, serialization, compression, web requests, coroutines,
 * scenes, singletons and behaviour events. Each test class derives from EngineTest, which gives it
 * a scratch folder, a captured log and Engine.Frame/Frames to step the game loop. Asynchronous
 * work started by a helper only moves on when a test steps frames, so the frame counts before each
 * assertion matter. Network tests start a local server, send requests to its url and read back
 * what it recorded. Application.recordedCalls and GUI.drawn show which calls reached the host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

/// <summary>
/// Empty component that the single-instance and singleton helpers look up by type.
/// </summary>
public class Probe : MonoBehaviour { }

public class ApplicationTests : EngineTest
{
	[Fact]
	public void PlatformAndApplicationFactsFollowTheWindowsBuild()
	{
		Assert.Equal(XApplicationPlatform.Type.Windows, XApplicationPlatform.platform);
		Assert.True(XApplicationPlatform.isWindows && XApplicationPlatform.IsPlatform(XApplicationPlatform.Type.Windows));
		Assert.True(XApplication.isStandalone);
		Assert.False(XApplication.isMobile || XApplication.isWeb || XApplication.isConsole || XApplication.isWindowsRT || XApplication.isEditor);
		Assert.True(XApplication.isRelease);
		Assert.False(XApplication.isTerminal);
		// The running path must end in a backslash, the current process name and ".exe", which is
		// the Windows layout.
		Assert.EndsWith("\\" + XProcess.current.name + ".exe", XApplication.runningPath);
		Assert.Equal("EB: Anatomia Humana", XApplicationSettings.productName);
		Assert.Equal("DradeVo", XApplicationSettings.companyName);
		Assert.Equal(15, XScene.scenes.Count);
		Assert.Equal(LayerMask.NameToLayer("Water"), Layers.Water);
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, XSystemInformation.uniqueIdentifier);
		XApplication.ShowMessage("only shown in a development build");
		// Exit is seen only through the "Quit" entry it leaves in the recorded host calls.
		XApplication.Exit();
		Assert.Contains("Quit", Application.recordedCalls);
	}

	[Fact]
	public void SecurityRefusesAStandInBuildAndChecksThePath()
	{
		// On this build the genuineness check fails and the hacked flag is set.
		Assert.False(XApplicationSecurity.isGenuine);
		Assert.True(XApplicationSecurity.isHacked);
		Assert.False(XApplicationSecurity.isRunningLocal);
		Assert.False(XApplicationSecurity.IsRunningOnDomain("example.com"));
		// The path check still matches when the path is upper-cased, so the comparison ignores
		// case.
		Assert.True(XApplicationSecurity.IsRunningOnPath(XApplication.runningPath.ToUpper()));
	}

	[Fact]
	public void BrowserAndMobileCallsReachTheHost()
	{
		XBrowser.Redirect("http://example.com/a");
		XBrowser.Alert("hi");
		// Redirect goes out as an evaluated script that sets the location, and Alert as a direct
		// call with the text quoted.
		Assert.Equal(new[] { "ExternalEval window.location.href = 'http://example.com/a';", "ExternalCall alert(\"hi\")" }, Application.recordedCalls);
		// Both mobile URL builders return null on Windows and log that the platform is not
		// supported.
		Assert.Null(XMobile.AppURL("id"));
		Assert.Null(XMobile.RateURL("pkg", "123", true));
		Assert.Contains("not supported on platform 'Windows'", log.ToString());
		// The last recorded host call is an OpenURL with an empty argument.
		Assert.Equal("OpenURL ", Application.recordedCalls.Last());
	}

	[Fact]
	public void ProcessStartsAndExits()
	{
		// Runs a real process that lives about 0.3 s, so the 600 ms sleep below leaves room for it
		// to exit.
		XProcess process = XProcess.Start("/bin/sleep", "0.3");
		// The name has neither the directory nor an extension.
		Assert.Equal("sleep", process.name);
		Assert.False(process.hasExited);
		System.Threading.Thread.Sleep(600);
		Assert.True(process.hasExited);
		// A process object that was never started reports neither an exit nor a name.
		Assert.False(new XProcess().hasExited);
		Assert.Null(new XProcess().name);
	}
}

public class FileTests : EngineTest
{
	[Fact]
	public void FilesDirectoriesAndPaths()
	{
		string dir = Path.Combine(folder, "a");
		XDirectory.Create(dir);
		XFile.WriteAllText(dir + "/x.txt", "one\ntwo");
		XFile.Copy(dir + "/x.txt", dir + "/y.txt");
		XFile.Move(dir + "/y.txt", dir + "/z.txt");
		XStreamReader reader = XFile.OpenText(dir + "/z.txt");
		Assert.Equal("one", reader.ReadLine());
		Assert.Equal("two", reader.ReadToEnd());
		reader.Close();
		// After the copy and the move the folder holds x.txt and z.txt, so there are two files.
		Assert.Equal(2, XDirectory.GetFiles(dir).Length);
		// With a trailing slash, GetParent still returns the folder that holds "a", not "a"
		// itself.
		Assert.Equal(folder, XDirectory.GetParent(dir + "/").FullName);
		XDirectory.Move(dir, dir + "b");
		Assert.True(XDirectory.Exists(dir + "b") && !XDirectory.Exists(dir));
		XDirectory.Delete(dir + "b", true);
		Assert.Equal("c.zip", XPath.GetFileName("a/b/c.zip"));
		// Backslashes split the path too, and WithoutExtension drops ".zip".
		Assert.Equal("c", XPath.GetFileName("a\\b\\c.zip", XPath.FileType.WithoutExtension));
		Assert.Equal(Path.Combine("a", "b"), XPath.Combine("a", "b"));
	}

	[Fact]
	public void ShortcutPointsAtTheTarget()
	{
		string home = Environment.GetEnvironmentVariable("HOME");
		// HOME is pointed at the scratch folder so the desktop path resolves inside it; the
		// finally block puts the old value back.
		Environment.SetEnvironmentVariable("HOME", folder);
		Directory.CreateDirectory(Path.Combine(folder, "Desktop"));
		try
		{
			// A Desktop shortcut in the "Sub" folder is written as an .url file in
			// InternetShortcut format.
			XShortcut.Create("C:\\Apps\\app.exe", "App", XShortcut.Type.Destkop, "Sub");
			string file = XEnvironment.desktopPath + "\\Sub\\App.url";
			Assert.Equal("[InternetShortcut]\nURL=C:\\Apps\\app.exe\nIconIndex=0 \nIconFile=C:\\Apps\\app.exe", File.ReadAllText(file));
		}
		finally { Environment.SetEnvironmentVariable("HOME", home); }
	}

	[Fact]
	public void CryptoRoundTripsAndRefusesAWrongKey()
	{
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", XCrypto.ToMD5("abc"));
		// Salting puts the salt in front of the text before hashing.
		Assert.Equal(XCrypto.ToMD5("saltabc"), XCrypto.ToMD5("abc", "salt"));
		string secret = XCrypto.ToRijndael("olá mundo", "key-1");
		Assert.NotEqual("olá mundo", secret);
		Assert.Equal("olá mundo", XCrypto.FromRijndael(secret, "key-1"));
		Assert.Equal("olá mundo", XCrypto.FromRijndael(XCrypto.ToRijndael("olá mundo", ""), null));
		// Decrypting with the wrong key gives back the input unchanged instead of throwing.
		Assert.Equal(secret, XCrypto.FromRijndael(secret, "key-2"));
		// Text that is not Base64 also comes back unchanged, and the conversion failure goes to
		// the log.
		Assert.Equal("not base64!", XCrypto.FromRijndael("not base64!", "key-1"));
		Assert.Contains("cannot convert", log.ToString());
	}

	public class Payload { public string name; public List<int> values; }

	[Fact]
	public void SerializeBothWaysAndOnBadXml()
	{
		string xml = XSerialize.ToXML(new Payload { name = "a", values = new List<int> { 1, 2 } });
		Payload back = XSerialize.FromXML<Payload>(xml);
		Assert.Equal("a", back.name);
		Assert.Equal(new[] { 1, 2 }, back.values);
		// Malformed XML deserializes to null instead of throwing.
		Assert.Null(XSerialize.FromXML<Payload>("<Payload><name>"));
		// A dictionary cannot be written by the XML serializer, so ToXML returns null.
		Assert.Null(XSerialize.ToXML<object>(new Dictionary<int, int>()));
	}

	[Fact]
	public void ArrayHelpersRewriteTheOutArray()
	{
		string[] a = { "b", "c" };
		// Each helper writes its result into the ref array: b,c plus d, then e and f, then a at
		// the front, then two x at index 1 gives "axxbcdef".
		a.Add("d", ref a);
		a.AddRange(new[] { "e", "f" }, ref a);
		a.Insert(0, "a", ref a);
		a.InsertRange(1, new[] { "x", "x" }, ref a);
		Assert.Equal("axxbcdef", string.Concat(a));
		a.Remove("x", ref a);
		a.Remove(0, ref a);
		a.RemoveRange(0, 2, ref a);
		Assert.Equal("cdef", string.Concat(a));
		Assert.True(a.Contains("e", ref a));
		// In "cdef", d sits at index 1 and f at index 3.
		Assert.Equal(1, a.IndexOf("d", ref a));
		Assert.Equal(3, a.LastIndexOf("f", ref a));
		a.Clear(ref a);
		Assert.Empty(a);
		int[] none = null;
		// The helpers dereference the array, so a null array throws NullReferenceException.
		Assert.Throws<NullReferenceException>(() => none.Add(1, ref none));
	}

	[Fact]
	public void FormFieldsAreWrittenAsTheServerReadsThem()
	{
		WWWForm form = new Dictionary<string, string> { { "a", "x y" } }.ToWWWForm();
		// Each Add returns the form, so the calls chain.
		form.Add("n", 3).Add("ok", true).Add("c", new Color(1, 0.5f, 0)).Add("v", new Vector2(1, 2));
		// The floats are added under a culture with comma decimals, yet the expected body below
		// still has "1.5" and "2.25".
		WithCommaDecimals(() => form.Add("f", 1.5f).Add("d", 2.25));
		// Passing the form to ToWWWForm appends to it instead of making a new one.
		new Dictionary<string, int> { { "i", 7 } }.ToWWWForm(form);
		// Spaces become "+", the bool becomes "true", the color becomes RGB hex (0.5 becomes 80,
		// which is 128), and the comma in the vector text becomes "%2c".
		Assert.Equal("a=x+y&n=3&ok=true&c=FF8000&v=(1.0%2c+2.0)&f=1.5&d=2.25&i=7", Encoding.UTF8.GetString(form.data));
		// Adding binary data turns the form into multipart.
		form.Add("file", new byte[] { 1, 2 }, "f.bin");
		Assert.StartsWith("multipart/form-data", form.headers["Content-Type"]);
	}
}

public class CompressionTests : EngineTest
{
	/// <summary>
	/// Writes a zip with two entries whose text is "new " followed by the entry name.
	/// </summary>
	string MakeZip()
	{
		string zip = Path.Combine(folder, "package.zip");
		using (ZipOutputStream output = new ZipOutputStream(File.Create(zip)))
			foreach (string name in new[] { "app/readme.txt", "app/data/a.txt" })
			{
				output.PutNextEntry(new ZipEntry(name));
				byte[] text = Encoding.UTF8.GetBytes("new " + name);
				output.Write(text, 0, text.Length);
			}
		return zip;
	}

	[Fact]
	public void DecompressUnpacksEntryByEntryAndKeepsFilesUnlessOverride()
	{
		string zip = MakeZip(), target = Path.Combine(folder, "out");
		Directory.CreateDirectory(Path.Combine(target, "app"));
		File.WriteAllText(Path.Combine(target, "app/readme.txt"), "old");
		List<string> progress = new List<string>();
		// With override false, readme.txt keeps its old text; the callback gets each entry name
		// with the fraction done.
		XCompression.Decompress(zip, target, false, (file, p) => progress.Add(file + " " + p));
		// Only the first entry is unpacked during the call; the rest follow over later frames.
		Assert.Single(progress);
		Engine.Frames(3);
		// Progress is the entry index over the entry count: 1/2 gives 0.5, then 2/2 gives 1.
		Assert.Equal(new[] { "app/readme.txt 0.5", "app/data/a.txt 1" }, progress);
		Assert.Equal("old", File.ReadAllText(Path.Combine(target, "app/readme.txt")));
		Assert.Equal("new app/data/a.txt", File.ReadAllText(Path.Combine(target, "app/data/a.txt")));

		// The short overload replaces existing files.
		XCompression.Decompress(zip, target);
		Engine.Frames(3);
		Assert.Equal("new app/readme.txt", File.ReadAllText(Path.Combine(target, "app/readme.txt")));

		XCompression.Decompress(Path.Combine(folder, "missing.zip"), target, true, (file, p) => progress.Add(file));
		// A zip that does not exist never invokes the callback and only logs.
		Assert.Equal(2, progress.Count);
		Assert.Contains("missing.zip' does not exists!", log.ToString());
	}
}

public class ConnectionTests : EngineTest
{
	[Fact]
	public void TextRequestsGetOrPostAndPersistentRetries()
	{
		using (StandInServer server = new StandInServer())
		{
			List<string> answers = new List<string>();
			// The authenticator answers with the "::ERROR::4::" text and an empty error, so this
			// callback records the text and nothing after the bar.
			new XConnection(server.url + "authenticator", null, XConnection.Mode.None, (XConnection.DataText)((text, error) => answers.Add(text + "|" + error)));
			new XConnection(server.url + "analytics", new Dictionary<string, string> { { "k", "v w" } }, XConnection.Mode.None, (XConnection.DataText)((text, error) => answers.Add(text)));
			// Persistent mode retries after a 404, and each attempt calls back, so three frames
			// give three "404 Not Found" answers.
			new XConnection(server.url + "missing", new Dictionary<string, string>(), XConnection.Mode.Persistent, (XConnection.DataText)((text, error) => answers.Add(error)));
			Engine.Frames(3);
			Assert.Equal(new[] { "::ERROR::4::|", "OK", "404 Not Found", "404 Not Found", "404 Not Found" }, answers);
			// The server recorded exactly one analytics request, carrying the form pair.
			Assert.Equal("k=v w", server.analytics.Single());
			// The flag is set because at least one request was answered.
			Assert.True(XConnection.hasConnection);
		}
	}

	[Fact]
	public void ImageRequestsHandTheTexture()
	{
		string png = Path.Combine(folder, "a.png");
		File.WriteAllBytes(png, new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 3, 0, 0, 0, 2 });
		Texture2D image = null;
		// The image callback gets a Texture2D built from the local file.
		new XConnection("file://" + png, null, XConnection.Mode.None, (Texture2D t, string e) => image = t);
		Engine.Frames(2);
		Assert.Equal("3x2", image.width + "x" + image.height);
	}

	[Fact]
	public void DownloadSavesTheFileAndReportsErrors()
	{
		using (StandInServer server = new StandInServer())
		{
			string saved = Path.Combine(folder, "dl", "b.bin");
			List<string> calls = new List<string>();
			// The "dl" folder does not exist yet, so saving has to create it; the final callback
			// has progress 1, the body bytes and an empty error.
			new XConnection.Download(server.url + "analytics", XConnection.Mode.None, true, saved, (p, bytes, error) => calls.Add(p + " " + (bytes == null ? "null" : Encoding.UTF8.GetString(bytes)) + " " + error));
			Engine.Frames(3);
			Assert.Equal("1 OK ", calls.Last());
			Assert.Equal("OK", File.ReadAllText(saved));

			new XConnection.Download("file:///" + saved.TrimStart('/'), XConnection.Mode.None, false, "", (p, bytes, error) => calls.Add("file " + Encoding.UTF8.GetString(bytes ?? new byte[0])));
			Engine.Frames(3);
			Assert.Equal("file OK", calls.Last());

			// Saving to a path that is a folder fails: the error names the path and the bytes are
			// null.
			new XConnection.Download(server.url + "analytics", XConnection.Mode.None, true, Path.Combine(folder, "dl"), (p, bytes, error) => calls.Add(error + (bytes == null)));
			Engine.Frames(3);
			Assert.Equal("Error Writing bytes to file path: " + Path.Combine(folder, "dl") + "True", calls.Last());
		}
	}
}

public class CoroutineTests : EngineTest
{
	/// <summary>
	/// Each wait yields a value that the coroutine runner resumes from only after its frames, time,
	/// fixed steps or scene load.
	/// </summary>
	System.Collections.IEnumerator Waits(List<string> seen)
	{
		yield return XCoroutine.WaitForFrames(3);
		seen.Add("frames at " + Time.frameCount);
		yield return XCoroutine.WaitForSeconds(0.1f);
		seen.Add("seconds at " + Time.frameCount);
		yield return XCoroutine.WaitForFixedUpdates(2);
		seen.Add("fixed at " + Time.frameCount);
		yield return XCoroutine.WaitForSceneLoad("B");
		seen.Add("scene " + XScene.current);
	}

	[Fact]
	public void WaitsResumeAfterTheirFramesTimeAndScene()
	{
		Engine.RegisterScene("B", () => new GameObject("b"));
		List<string> seen = new List<string>();
		XCoroutine.Call(Waits(seen));
		Engine.Frames(20);
		// Each entry records the frame on which that wait ended; the scene wait is still pending
		// after 20 frames.
		Assert.Equal(new[] { "frames at 3", "seconds at 8", "fixed at 10" }, seen);
		Application.LoadLevel("B");
		Engine.Frames(3);
		// The scene wait resumes once B has loaded, and XScene.current is then B.
		Assert.Equal("scene B", seen.Last());
	}

	[Fact]
	public void InternetWaitEndsOnAnAnswerOrTheTimeout()
	{
		using (StandInServer server = new StandInServer())
		{
			bool done = false;
			// With timeout 0 the wait still ends once the answering URL replies.
			XCoroutine.Call(Wait(XCoroutine.WaitForInternetConnection(0, server.url + "analytics"), () => done = true));
			Engine.Frames(3);
			Assert.True(done);
			done = false;
			// The URL answers 404, so only the 0.01 s timeout can end this wait.
			XCoroutine.Call(Wait(XCoroutine.WaitForInternetConnection(0.01f, server.url + "missing"), () => done = true));
			Engine.Frames(3);
			Assert.True(done);
		}
	}

	/// <summary>
	/// Waits for the coroutine to finish, then runs the action.
	/// </summary>
	static System.Collections.IEnumerator Wait(Coroutine c, Action then) { yield return c; then(); }
}

public class SceneTests : EngineTest
{
	[Fact]
	public void HistoryFollowsLevelLoads()
	{
		Engine.RegisterScene("A", () => new GameObject("a"));
		Engine.RegisterScene("B", () => new GameObject("b"));
		XScene.Load("A");
		Engine.Frame();
		// History starts from the scene already loaded, so current is A.
		XScene.InitializeHistory();
		Assert.Equal("A", XScene.current);
		Engine.Frames(3);
		XScene.Load("B");
		Engine.Frame();
		Assert.Equal("B", XScene.current);
		// After loading B, the previous scene moves into last and A's objects are gone.
		Assert.Equal("A", XScene.last);
		Assert.Null(GameObject.Find("a"));
		Assert.NotNull(GameObject.Find("b"));
		Assert.True(XScene.totalTime >= 0 && XScene.startTime > 0);
		// An unknown level name only logs.
		XScene.Load("Nowhere");
		Assert.Contains("Level 'Nowhere' couldn't be loaded", log.ToString());
		// An async load finishes within the five frames that follow.
		XScene.Load("A", XScene.Mode.Async);
		Engine.Frames(5);
		Assert.Equal("A", XScene.current);
		Assert.NotNull(GameObject.Find("a"));
	}
}

public class InstanceTests : EngineTest
{
	[Fact]
	public void SingleInstanceFindsOrCreatesOneComponent()
	{
		Component created = XBehaviour.GetSingleInstance<Probe>();
		// With no Probe in the scene, a new object with this name is created.
		Assert.Equal("#Probe (Single Instance)", created.gameObject.name);
		Assert.Same(created, XBehaviour.GetSingleInstance<Probe>());
		UnityEngine.Object.DestroyImmediate(created.gameObject);
		Probe placed = new GameObject("Placed").AddComponent<Probe>();
		// Once the created object is destroyed, the one already placed is found instead of a new
		// one.
		Assert.Same(placed, XBehaviour.GetSingleInstance<Probe>());
	}

	[Fact]
	public void SingletonFindsRenamesAndOutlivesADestroyedOne()
	{
		Probe placed = new GameObject("Placed").AddComponent<Probe>();
		Assert.Same(placed, XSingleton.Get<Probe>(true));
		// Get(true) renames the object it finds.
		Assert.Equal("Singleton: Probe", placed.gameObject.name);
		Assert.Same(placed, XSingleton.Get<Probe>());
		UnityEngine.Object.DestroyImmediate(placed.gameObject);
		// With the first singleton destroyed, Get(false, false) makes a fresh object with the same
		// name.
		UnityEngine.Object made = XSingleton.Get<Probe>(false, false);
		Assert.Equal("Singleton: Probe", made.name);
		Assert.NotSame(placed, made);
	}
}

public class Kernels : eXtendedBehaviour
{
	public readonly List<string> seen = new List<string>();
	/// <summary>
	/// Registers one handler of each kind so the tests can read the order in which they fire from
	/// seen.
	/// </summary>
	protected override void OnInitialize()
	{
		AddEventOnAwake(() => seen.Add("awake"));
		AddEventOnStart(() => seen.Add("start"));
		// The 0.1 s delay makes this start handler run later than the plain one.
		AddEventOnStart(() => seen.Add("delayed at " + Time.frameCount), 0.1f);
		// Registers the routine to run as a coroutine at start.
		AddEventOnStart(Routine, true);
		// Throws on frame 2 to show the exception is logged while other handlers keep running.
		AddEventOnUpdate(() => { if (Time.frameCount == 2) throw new InvalidOperationException("boom"); });
		AddEventOnUpdate(() => seen.Add("timed at " + Time.frameCount), 0.05f);
		AddEventOnMove((EventOnMove)((last, now) => seen.Add("move " + last + " " + now)));
		AddEventOnPressKey(() => seen.Add("any key"));
		// This handler gets the status of Z, so it sees both Down and Up.
		AddEventOnPressKey((KeyStatus status) => seen.Add("Z " + status), KeyCode.Z);
		AddEventOnResolutionChange((last, now) => seen.Add("resolution " + now));
		AddEventOnStatusChange(status => seen.Add(status.ToString()));
	}
	System.Collections.IEnumerator Routine() { seen.Add("routine"); yield return null; seen.Add("routine again"); }
}

public class BehaviourTests : EngineTest
{
	[Fact]
	public void KernelsFireOverFrames()
	{
		Kernels k = new GameObject("k").AddComponent<Kernels>();
		// Awake and the Enabled status fire as soon as the component is added, before any frame.
		Assert.Equal(new[] { "awake", "Enabled" }, k.seen);
		k.seen.Clear();
		Engine.Frames(3);
		// The 0.05 s update handler first fires on frame 3.
		Assert.Equal(new[] { "start", "routine", "routine again", "timed at 3" }, k.seen);
		Assert.Contains("boom", log.ToString());
		k.seen.Clear();
		k.transform.position = new Vector3(1, 0, 0);
		// Pressing Z fires both the any-key and Z handlers; the next frame presses A, Z is
		// released, and "Z Up" follows the second "any key".
		Input.PressKey(KeyCode.Z);
		Engine.Frame();
		Input.PressKey(KeyCode.A);
		Screen.width = 640;
		Engine.Frames(3);
		k.enabled = false;
		// The resolution handler gets the new size as a vector; the delayed start handler only
		// runs on frame 6, and disabling reports Disabled.
		Assert.Equal(new[] { "move (0.0, 0.0, 0.0) (1.0, 0.0, 0.0)", "any key", "Z Down", "any key", "Z Up", "resolution (640.0, 768.0)", "timed at 6", "delayed at 6", "Disabled" }, k.seen);
		Screen.width = 1024;
	}

	[Fact]
	public void CollideEventsFollowTheirTypeAndObjectFilters()
	{
		Kernels k = new GameObject("k").AddComponent<Kernels>();
		GameObject wall = new GameObject("wall"), door = new GameObject("door");
		// Unfiltered handler: sees every contact and tells a collision from a trigger by whether
		// Collision is set.
		k.AddEventOnCollide((eXtendedBehaviour.EventOnCollide)((c, status) => k.seen.Add("any " + status + " " + (c.collision != null ? "collision" : "trigger"))));
		k.AddEventOnCollide((eXtendedBehaviour.EventOnCollideTyped)((type, c, status) => k.seen.Add("trigger only " + status)), eXtendedBehaviour.CollideType.Trigger);
		k.AddEventOnCollide((eXtendedBehaviour.EventOnCollideWithGameObject)((go, c, status) => k.seen.Add("wall " + status)), wall);
		k.AddEventOnCollide((eXtendedBehaviour.EventOnCollideWithGameObjectTyped)((go, type, c, status) => k.seen.Add("touched " + go.name + " " + type)));
		k.seen.Clear();
		// Enter maps to Start and Exit to Finish; the trigger-only handler ignores the collision,
		// and the wall handler ignores the door.
		k.SendMessage("OnCollisionEnter", new Collision { collider = wall.AddComponent<BoxCollider>() });
		k.SendMessage("OnTriggerExit", door.AddComponent<BoxCollider>());
		Assert.Equal(new[] { "any Start collision", "wall Start", "touched wall Collision", "any Finish trigger", "trigger only Finish", "touched door Trigger" }, k.seen);
	}
}
