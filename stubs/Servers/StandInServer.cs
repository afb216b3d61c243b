// Stand-in for the app's servers, on one loopback HTTP server (127.0.0.1, a free port) that the
// example and the tests start in-process:
//   <url>authenticator?...  the login authenticator: a sign-in service, it always refuses ("::ERROR::4::")
//   <url>keyinfo?...        the key-info service: a licence service, it always refuses (never "OK" nor "Update:")
//   <url>analytics          the analytics collector: stores and prints what it is sent, answers "OK"
// Every request is kept in `received` ("GET /keyinfo?action=..." or "POST /analytics <body>").
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class StandInServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	/// <summary>The server's root, e.g. "http://127.0.0.1:40123/".</summary>
	public readonly string url;
	public readonly List<string> received = new List<string>();
	/// <summary>What the analytics collector was sent: the posted bodies, URL-decoded.</summary>
	public readonly List<string> analytics = new List<string>();

	public StandInServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		// A request whose client went away, or still open when the server stops, goes unanswered.
		while (listener.IsListening)
			try { Answer(listener.GetContext()); } catch (Exception) { }
	}

	void Answer(HttpListenerContext context)
	{
		string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		string path = context.Request.Url.AbsolutePath;
		lock (received) received.Add(context.Request.HttpMethod + " " + context.Request.RawUrl + (body.Length > 0 ? " " + body : ""));
		string answer = "::ERROR::404::";
		if (path == "/authenticator") answer = "::ERROR::4::";
		else if (path == "/keyinfo") answer = "::ERROR::4::";
		else if (path == "/analytics")
		{
			string events = WebUtility.UrlDecode(body);
			lock (analytics) analytics.Add(events);
			Console.WriteLine("[analytics collector] received: " + events);
			answer = "OK";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(answer);
		context.Response.StatusCode = answer == "::ERROR::404::" ? 404 : 200;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	public void Dispose() { listener.Stop(); listener.Close(); }
}
