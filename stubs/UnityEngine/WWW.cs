// Engine stand-in: WWW - real HTTP(S) on a background task, file reads for file:// and plain paths; downloaded bytes as an asset bundle of placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		static readonly List<Task> pending = new List<Task>();
		readonly Task task;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		/// <summary>POSTs postData (when given) with the headers.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Task.Run(() => Fetch(postData, headers));
			lock (pending) pending.Add(task);
		}
		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null) req.Content = new ByteArrayContent(postData);
					foreach (var h in headers ?? new Dictionary<string, string>())
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
					using var resp = await http.SendAsync(req);
					m_Bytes = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
				else m_Bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
			}
			catch (Exception e) { m_Error = e.Message; m_Bytes = new byte[0]; }
		}

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public string error => isDone ? m_Error : null;
		public byte[] bytes => isDone ? m_Bytes : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public int size => bytes.Length;
		public Texture2D texture => new Texture2D(2, 2) { name = url };
		AssetBundle m_Bundle;
		/// <summary>Downloaded bytes as a bundle named after the file (the last part of the path or query, before its first dot).</summary>
		public AssetBundle assetBundle => !isDone || m_Error != null ? null : m_Bundle ??= new AssetBundle { name = url.Substring(url.LastIndexOfAny(new[] { '/', '\\', '=' }) + 1).Split('.')[0] };
		public void Dispose() { }
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
		internal override bool KeepWaiting => !isDone;

		// A frame waits up to its own length of real time while requests are running, so frame time keeps pace with them.
		internal static void WaitPending(float seconds)
		{
			Task[] running;
			lock (pending) { pending.RemoveAll(t => t.IsCompleted); running = pending.ToArray(); }
			if (running.Length > 0) Task.WaitAny(running, TimeSpan.FromSeconds(seconds));
		}
	}
}
