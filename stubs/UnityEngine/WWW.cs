// Stand-in for the Unity engine (UnityEngine.WWW): a real HTTP GET in the background; WWW_REWRITE="from=to;..." rewrites URL prefixes.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		volatile string _error;
		byte[] data = new byte[0];

		public bool isDone { get { return done; } }
		public string error { get { return done ? _error : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public string text
		{
			get
			{
				if (!done) return "";
				string s = System.Text.Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public Texture2D texture
		{
			// The texture keeps only the width and height read from the data, while Unity decodes
			// the pixels into it.
			get { Texture2D t = new Texture2D(2, 2); if (done) t.LoadImage(data); return t; }
		}

		public WWW(string url)
		{
			string target = Rewrite(url);
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage r = await client.GetAsync(target, cancel.Token))
					{
						data = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { _error = e is OperationCanceledException ? "Request aborted" : e.Message; }
				done = true;
			});
		}

		static string Rewrite(string url)
		{
			string rules = Environment.GetEnvironmentVariable("WWW_REWRITE");
			if (string.IsNullOrEmpty(rules) || url == null) return url;
			foreach (string rule in rules.Split(';'))
			{
				int eq = rule.IndexOf('=');
				if (eq <= 0) continue;
				string from = rule.Substring(0, eq);
				if (url.StartsWith(from, StringComparison.Ordinal)) return rule.Substring(eq + 1) + url.Substring(from.Length);
			}
			return url;
		}

		public void Dispose() { if (!done) cancel.Cancel(); }
	}
}
