// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient, on a background task.
// WWW.server, when set, sends every request to that address (scheme, host and port) instead of the
// one the code names, so that a run stays on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		List<string> fields = new List<string>();
		public void AddField(string name, string value) { fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value)); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	public class WWW : IDisposable
	{
		public static string server;
		static readonly HttpClient client = new HttpClient();
		public string url;
		volatile bool done;
		long received, total = -1;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url) : this(url, null, new Dictionary<string, string>()) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var uri = new Uri(url);
			if (server != null) uri = new Uri(new Uri(server), uri.PathAndQuery);
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			Task.Run(() => Fetch(request));
		}

		async Task Fetch(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
				{
					total = response.Content.Headers.ContentLength ?? -1;
					var buffer = new MemoryStream();
					using (Stream s = await response.Content.ReadAsStreamAsync())
					{
						var chunk = new byte[8192];
						int n;
						while ((n = await s.ReadAsync(chunk, 0, chunk.Length)) > 0) { buffer.Write(chunk, 0, n); received += n; }
					}
					m_Bytes = buffer.ToArray();
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { m_Error = e.Message; m_Bytes = new byte[0]; }
			done = true;
		}

		public bool isDone { get { return done; } }
		// A request that fails keeps the share of the bytes that arrived.
		public float progress { get { return done && m_Error == null ? 1 : total > 0 ? Math.Min(0.99f, (float)received / total) : 0; } }
		public string error { get { return done ? m_Error : null; } }
		public byte[] bytes { get { return done ? m_Bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public void Dispose() { }
	}
}
