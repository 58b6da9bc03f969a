// Stand-in for Unity's UnityEngine.WWW: a real HTTP GET through HttpClient, optionally redirected (Redirect) to a local server.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public static string Redirect;
		static readonly HttpClient client = new HttpClient();

		public string url;
		volatile bool done;
		byte[] data;
		string err;
		Texture2D tex;

		public WWW(string url)
		{
			this.url = url;
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && Redirect != null && (uri.Scheme == "http" || uri.Scheme == "https"))
				uri = new Uri(Redirect.TrimEnd('/') + uri.PathAndQuery);
			if (uri == null || !uri.IsLoopback)
			{
				err = uri == null ? "malformed URL" : "offline: only loopback requests are made";
				done = true;
				return;
			}
			client.GetByteArrayAsync(uri).ContinueWith(t =>
			{
				if (t.IsFaulted) err = t.Exception.GetBaseException().Message;
				else data = t.Result;
				done = true;
			});
		}

		public override bool keepWaiting { get { return !done; } }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? data : null; } }
		public string text { get { return done && data != null ? Encoding.UTF8.GetString(data) : ""; } }

		public Texture2D texture
		{
			get
			{
				if (tex == null && bytes != null)
				{
					tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
					if (!tex.LoadImage(data)) tex = null;
				}
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D t) { if (bytes != null) t.LoadImage(data); }
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}
}
