// Stands in for the score web service that the game's UploadScore posts to (the match start to
// .../GameStart, the match statistics to .../GameEnd, each with the user the station reported).
// It listens on http://localhost:8080/ (UploadScore.Url's default; --url to change it), prints each
// request's method, path and body, and answers 200 "OK". It runs until it is killed.
//
// Usage: dotnet run --project stubs/ScoreService -- [--url http://localhost:8080/]

using System;
using System.IO;
using System.Net;
using System.Text;

public static class Program
{
	public static int Main(string[] args)
	{
		string url = "http://localhost:8080/";
		for (int n = 0; n < args.Length; n++) {
			if (args[n] == "--url" && n + 1 < args.Length) url = args[++n];
			else if (args[n].StartsWith("--url=")) url = args[n].Substring("--url=".Length);
			else {
				Console.Error.WriteLine("usage: ScoreService [--url http://localhost:8080/]");
				return args[n] == "--help" || args[n] == "-h" ? 0 : 2;
			}
		}
		if (!url.EndsWith("/")) url += "/";

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(url);
		try {
			listener.Start();
		} catch (Exception e) {
			Console.Error.WriteLine("ScoreService: cannot listen on " + url + ": " + e.Message);
			return 1;
		}
		Console.WriteLine("ScoreService: listening on " + url);

		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception e) {
				Console.Error.WriteLine("ScoreService: " + e.Message);
				continue;
			}
			try {
				HttpListenerRequest request = context.Request;
				string body;
				Encoding encoding = Encoding.UTF8;
				using (StreamReader reader = new StreamReader(request.InputStream, encoding))
					body = reader.ReadToEnd();
				Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath +
					(body.Length > 0 ? "\n" + body.Replace("\r\n", "\n").TrimEnd('\n') : ""));
				Console.WriteLine("--");

				byte[] answer = Encoding.UTF8.GetBytes("OK");
				context.Response.StatusCode = 200;
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength64 = answer.Length;
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.OutputStream.Close();
			} catch (Exception e) {
				Console.Error.WriteLine("ScoreService: " + e.Message);
				try { context.Response.Abort(); } catch (Exception) { }
			}
		}
	}
}
