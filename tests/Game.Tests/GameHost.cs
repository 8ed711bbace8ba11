using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's statics live for the whole run, so every test shares one booted game (the start's
/// own scene set-ups, simulated time) and one collection.
/// </summary>
[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameHost> { }

public class GameHost : IDisposable
{
	public const float Frame = 1f / 30;

	public GameHost()
	{
		// The game's pipes and the tests' station live in a folder of their own.
		string dir = Path.Combine(Path.GetTempPath(), "boxing-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("TMPDIR", dir);
		PlayerPrefs.FilePath = Path.Combine(dir, "prefs.txt");
		Host.Reset();
		Scenes.Register();
		Host.LoadLevel(0);
	}

	public void Dispose() { }

	/// <summary>Runs frames for this many seconds of simulated time.</summary>
	public static void Run(float seconds)
	{
		for(float t = 0; t < seconds; t += Frame) Host.Step(Frame);
	}

	/// <summary>Runs frames until the condition holds; fails after the limit.</summary>
	public static void RunUntil(Func<bool> done, float limit = 30)
	{
		for(float t = 0; t < limit; t += Frame) {
			if(done()) return;
			Host.Step(Frame);
		}
		Assert.True(done(), "not reached within " + limit + " s");
	}

	/// <summary>
	/// Runs frames with short real sleeps, for the station link's threads, until the condition
	/// holds (checked before each frame).
	/// </summary>
	public static void RunReal(Func<bool> done, float seconds = 3)
	{
		for(int i = 0; !done(); i++) {
			Assert.True(i < seconds * 100, "not reached within " + seconds + " s");
			Host.Step(Frame);
			Thread.Sleep(10);
		}
	}

	/// <summary>Presses and releases each key in turn, a frame each.</summary>
	public static void Key(params KeyCode[] keys)
	{
		foreach(KeyCode key in keys) {
			Host.PressKey(key);
			Host.Step(Frame);
			Host.ReleaseKey(key);
			Host.Step(Frame);
		}
	}

	/// <summary>Presses the left mouse button where the mouse is and lets it go a frame (or hold) later.</summary>
	public static void Click(float hold = Frame)
	{
		Host.PressMouse(0);
		Run(hold);
		Host.ReleaseMouse(0);
		Host.Step(Frame);
	}

	/// <summary>Loads a scene and runs until it is loaded and started.</summary>
	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		RunUntil(() => Application.loadedLevelName == scene, 2);
		Run(0.2f);
	}

	public static T Find<T>(string name) where T : Component
	{
		return (T)GameObject.Find(name).GetComponent(typeof(T));
	}

	/// <summary>The fight's step (MainProcess.GameStep): 3 while the round is played, 9 at its end.</summary>
	public static int GameStep()
	{
		MainProcess main = Find<MainProcess>("MainProcess");
		return (int)typeof(MainProcess).GetField("GameStep", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
	}

	public static bool Loaded(string scene) { return Application.loadedLevelName == scene; }

	public static bool Drawn(string text)
	{
		return Host.Draws.Any(d => d.text == text);
	}
}

/// <summary>
/// A station for the tests: serves one link's pipe, keeps the lines the game sends and sends
/// lines to it.
/// </summary>
public sealed class TestStation : IDisposable
{
	readonly NamedPipeServerStream pipe;
	readonly StreamWriter writer;
	readonly List<string> received = new List<string>();

	public TestStation(string station)
	{
		pipe = new NamedPipeServerStream("GameFifo" + station, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
		Task = pipe.WaitForConnectionAsync();
		writer = new StreamWriter(pipe, new UTF8Encoding(false));
	}

	System.Threading.Tasks.Task Task;

	/// <summary>Runs frames until the game has connected (it tries once a second).</summary>
	public void WaitConnected()
	{
		// The game tries to connect at most once a second of real time.
		GameHost.RunReal(() => Task.IsCompleted);
		var reader = new StreamReader(pipe, new UTF8Encoding(false));
		new Thread(() => {
			try {
				string line;
				while((line = reader.ReadLine()) != null) lock(received) received.Add(line);
			} catch(Exception) { }
		}) { IsBackground = true }.Start();
	}

	public void Send(string line) { writer.WriteLine(line); writer.Flush(); Thread.Sleep(50); }

	public List<string> Received { get { lock(received) return received.ToList(); } }

	public void Dispose() { try { pipe.Dispose(); } catch(Exception) { } }
}
