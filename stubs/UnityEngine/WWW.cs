// Stand-in for the Unity engine (UnityEngine.dll): WWW doing real HTTP (GET, or POST with a form)
// and reading file:/// URLs, and the textures it can hand back. A request is started at once and is
// done from the next frame on (asking then waits for its answer), so a run does not depend on the
// network's speed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		readonly int startFrame = Time.frameCount;
		byte[] data = new byte[0];
		string failure;
		public readonly string url;
		public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Task.Run(() => Fetch(postData, headers));
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				{
					data = await File.ReadAllBytesAsync(new Uri(url).LocalPath);
					return;
				}
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					string type;
					if (headers != null && headers.TryGetValue("Content-Type", out type)) request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
				}
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers) if (h.Key != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					data = await response.Content.ReadAsByteArrayAsync();
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { failure = (e.InnerException ?? e).Message; }
		}

		/// <summary>False in the frame the request was made; from the next frame on, waits for the answer and is true.</summary>
		public bool isDone { get { if (Time.frameCount == startFrame) return false; task.Wait(); return true; } }
		/// <summary>
		/// Jumps straight from 0 to 1 with no value between; Unity's progress rises as the download
		/// goes.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone ? data : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(data) : string.Empty; } }
		/// <summary>
		/// Only a PNG answer sets the size. JPEG or other data leaves a blank 2x2 texture, where
		/// Unity decodes JPEG as well.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}
		/// <summary>
		/// Does nothing, so the request runs on and its data stays; Unity's Dispose aborts a
		/// download still in progress.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s, Encoding.UTF8); }
	}

	/// <summary>Fields to post: URL-encoded, or multipart once binary data is added.</summary>
	public class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
		readonly List<string[]> fileInfo = new List<string[]>();
		readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? string.Empty))); fileInfo.Add(null); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents));
			fileInfo.Add(new[] { fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
		}

		bool multipart { get { return fileInfo.Any(f => f != null); } }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				if (!multipart)
					return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.Value)))));
				MemoryStream body = new MemoryStream();
				for (int i = 0; i < fields.Count; i++)
				{
					string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + fields[i].Key + "\"";
					head += fileInfo[i] == null ? "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" : "; filename=\"" + fileInfo[i][0] + "\"\r\nContent-Type: " + fileInfo[i][1] + "\r\n\r\n";
					body.Write(Encoding.UTF8.GetBytes(head));
					body.Write(fields[i].Value);
					body.Write(Encoding.UTF8.GetBytes("\r\n"));
				}
				body.Write(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
				return body.ToArray();
			}
		}
	}
}
