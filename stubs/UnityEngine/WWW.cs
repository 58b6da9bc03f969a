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

		volatile bool done;
		byte[] data;
		Texture2D tex;

		public WWW(string url)
		{
			Uri uri;
			if (Uri.TryCreate(url, UriKind.Absolute, out uri) && Redirect != null && (uri.Scheme == "http" || uri.Scheme == "https"))
				uri = new Uri(Redirect.TrimEnd('/') + uri.PathAndQuery);
			// Unity's WWW fetches any URL; here only loopback addresses are requested, and
			// anything else finishes at once with no data, so text stays empty and texture null.
			if (uri == null || !uri.IsLoopback)
			{
				Debug.LogWarning("WWW " + url + ": " + (uri == null ? "malformed URL" : "not fetched, only loopback requests are made"));
				done = true;
				return;
			}
			client.GetByteArrayAsync(uri).ContinueWith(t =>
			{
				if (t.IsFaulted) Debug.LogWarning("WWW " + url + ": " + t.Exception.GetBaseException().Message);
				else data = t.Result;
				done = true;
			});
		}

		public override bool keepWaiting { get { return !done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public string text { get { return done && data != null ? Encoding.UTF8.GetString(data) : ""; } }

		public Texture2D texture
		{
			get
			{
				if (tex == null && done && data != null)
				{
					tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
					if (!tex.LoadImage(data)) tex = null;
				}
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D t) { if (done && data != null) t.LoadImage(data); }
		public void Dispose() { }

		public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}
}
