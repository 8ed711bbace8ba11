/*
 * Checks that a match against the CPU posts its score to the HTTP service at UploadScore.Url only
 * while MainProcess.IsSendScore is set. ScoreService listens on a loopback port and records each
 * request as its path and body. The test points UploadScore.Url at it, types into a fight, runs
 * until the game-over screen, then waits in real time for the GameStart and GameEnd posts. A
 * second match with the flag cleared must add no post. The finally block puts the URL, user, flag
 * and time scale back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ScoreTests
{
	/// <summary>A score service on a free port of this machine that keeps each post as "path body".</summary>
	sealed class ScoreService : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly List<string> posts = new List<string>();
		public readonly string Url;

		public ScoreService()
		{
			// Port 0 lets the system pick a free port. The probe is stopped at once so that
			// HttpListener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(Url);
			listener.Start();
			// A background thread does not keep the test process alive. Once Dispose closes the
			// listener, GetContext throws, and the empty catch ends the loop.
			new Thread(() => {
				try {
					while(true) {
						HttpListenerContext c = listener.GetContext();
						string body = new StreamReader(c.Request.InputStream).ReadToEnd();
						lock(posts) posts.Add(c.Request.Url.AbsolutePath + " " + body);
						c.Response.StatusCode = 200;
						c.Response.Close();
					}
				} catch(Exception) { }
			}) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Copies the list under the lock, so callers can enumerate it while the thread keeps
		/// adding.
		/// </summary>
		public List<string> Posts { get { lock(posts) return posts.ToList(); } }

		public void Dispose() { listener.Close(); }
	}

	static bool GameOver() { return GameHost.Drawn("text/text-stdBackGround"); }

	[Fact]
	public void MatchAgainstTheCpuIsPostedOnlyWithIsSendScore()
	{
		string url = UploadScore.Url;
		using var service = new ScoreService();
		try {
			UploadScore.Url = service.Url;
			UploadScore.SetUserInfo("boxer");
			MainProcess.IsSendScore = true;
			Host.MoveMouse(0, 0);
			StartTests.TypeIntoFight();
			GameHost.RunUntil(GameOver, 400);
			// Real time is needed because the posts arrive over HTTP on the listener's thread, not
			// in game frames.
			GameHost.RunReal(() => service.Posts.Count >= 2, 10);	// the engine's WWW is real HTTP

			List<string> posts = service.Posts;
			Assert.Equal(2, posts.Count);
			Assert.Contains("/GameStart User=boxer", posts);
			// Substring(9) drops "/GameEnd " (nine characters). The body is key=value lines joined
			// by CRLF.
			string[] lines = posts.Single(p => p.StartsWith("/GameEnd ")).Substring(9).Split("\r\n");
			Assert.Equal(new[] { "User", "Level", "Result", "Character", "Place", "KO", "Attack", "Hit", "Jab",
				"Hook", "Up", "Draw", "Parry", "Miss", "Unique" }, lines.Select(l => l.Split('=')[0]));
			PlayerData p1 = GameHost.Find<PlayerData>("P1");
			Assert.Contains("User=boxer", lines);
			Assert.Contains("Level=" + MainProcess.GameLevel, lines);
			Assert.Contains("KO=" + p1.TotalKOCount, lines);
			Assert.Contains("Attack=" + p1.TotalAttackCount, lines);

			// Continue on the game-over menu plays the match again, now without the flag: no post.
			MainProcess.IsSendScore = false;
			GameHost.Key(KeyCode.Return);
			GameHost.RunUntil(() => !GameOver(), 5);
			GameHost.RunUntil(GameOver, 400);
			// The sleeps give any late post about a second of wall time to arrive before the count
			// is checked.
			for(int i = 0; i < 100; i++) { Host.Step(GameHost.Frame); Thread.Sleep(10); }	// a real second
			Assert.Equal(2, service.Posts.Count);

			GameHost.Key(KeyCode.RightArrow);	// Continue → Cancel
			GameHost.Key(KeyCode.Return);
			GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu", 2);
		} finally {
			MainProcess.IsSendScore = false;
			UploadScore.Url = url;
			UploadScore.SetUserInfo("");
			Time.timeScale = 1;
		}
	}
}
