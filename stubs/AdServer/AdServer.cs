// Stand-in for the ad feed server (ads.example) and Google Analytics' collect endpoint: serves files/ on loopback by path, records every hit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class AdServer
{
	// Path and query of every request, in arrival order; added before the answer is sent.
	public static List<string> Hits = new List<string>();
	static HttpListener listener;
	static string root;

	public static void Start()
	{
		if (listener != null)
			return;
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null && root == null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "AdServer", "files")))
				root = Path.Combine(dir.FullName, "stubs", "AdServer", "files");

		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		HttpListener l = listener;
		Thread thread = new Thread(() => Serve(l));
		thread.IsBackground = true;
		thread.Start();
		UnityEngine.WWW.Redirect = "http://127.0.0.1:" + port;
	}

	public static void Stop()
	{
		if (listener == null)
			return;
		UnityEngine.WWW.Redirect = null;
		listener.Close();
		listener = null;
	}

	static void Serve(HttpListener l)
	{
		// Runs until Stop closes the listener; a failed answer only loses that request.
		while (l.IsListening)
		{
			try
			{
				Answer(l.GetContext());
			}
			catch (Exception)
			{
			}
		}
	}

	static void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		lock (Hits)
			Hits.Add(context.Request.RawUrl);
		string file = root == null ? null : Path.Combine(root, path.TrimStart('/'));
		HttpListenerResponse response = context.Response;
		if (file != null && File.Exists(file))
		{
			byte[] body = File.ReadAllBytes(file);
			response.ContentType = file.EndsWith(".png") ? "image/png" : "application/json";
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		}
		else if (path != "/collect")
		{
			response.StatusCode = 404;
		}
		response.Close();
	}
}
