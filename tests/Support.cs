using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine, with its own folder for files and preferences.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string folder = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();

	protected EngineTest()
	{
		Engine.Reset();
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		Console.SetOut(log);
	}

	public virtual void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		try { Directory.Delete(folder, true); } catch (IOException) { }
	}
}

/// <summary>A loopback HTTP server for one test: records each request and answers with the reply function.</summary>
public sealed class Loopback : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly string url;
	public readonly List<string> requests = new List<string>();
	public Func<string, string> reply = request => "ok";

	public Loopback()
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
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			string request = context.Request.HttpMethod + " " + context.Request.RawUrl + (body.Length > 0 ? " " + body : "");
			lock (requests) requests.Add(request);
			string text = reply(request);
			byte[] answer = System.Text.Encoding.UTF8.GetBytes(text ?? "not found");
			context.Response.StatusCode = text == null ? 404 : 200;
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	public void Dispose() { listener.Stop(); listener.Close(); }
}
