using UnityEngine;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using Debug = UnityEngine.Debug;

/// <summary>
/// The links to the station program, one a player: "1P" and "2P", as the named pipes GameFifo1P
/// and GameFifo2P on this machine. The station is the server; the game connects. UTF-8 text, one
/// message a line.
/// A reader thread per link fills the queue; GetMsg hands the messages out on the main
/// thread and never blocks. "KeyState:..." lines go to ShowCountScript instead of the queue;
/// "xP_DeviceType:..." lines also set ShowCountScript's Evritra flags.
/// While a link is down, connecting is tried at most once a second (from SendMsg and GetMsg), each
/// try with a connect timeout short enough that a frame does not stall noticeably.
/// </summary>
public static class GameFifo
{
	/// <summary>
	/// FPS draws FiFoLogs while this is set (LeftAlt or F10 toggle it).
	/// </summary>
	public static bool DebugMode = false;

	/// <summary>
	/// The last log lines that FPS draws. AddLog keeps the last ten.
	/// </summary>
	public static List<string> FiFoLogs = new List<string>();

	private const int MaxLogs = 10;
	private const int ConnectTimeout = 2;		// milliseconds for one connect try
	private const long RetryInterval = 1000;	// milliseconds between tries while a link is down

	private static readonly string[] Stations = { "1P", "2P" };
	private static readonly string[] PipeNames = { "GameFifo1P", "GameFifo2P" };
	private static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

	// Per link (index 0 is 1P, 1 is 2P). The lock guards Pipes and Writers.
	private static readonly object[] Locks = { new object(), new object() };
	private static NamedPipeClientStream[] Pipes = new NamedPipeClientStream[2];
	private static StreamWriter[] Writers = new StreamWriter[2];
	// Both links' reader threads fill it, in arrival order.
	private static ConcurrentQueue<string> Queue = new ConcurrentQueue<string>();
	private static long[] LastTry = new long[2];
	private static bool[] HasTried = new bool[2];
	private static bool[] FailLogged = new bool[2];
	// Set by a reader thread when its link went down, reported on the main thread.
	private static bool[] LostNotice = new bool[2];

	private static readonly Stopwatch Clock = Stopwatch.StartNew();

	// The messages already taken from the links' queues, in arrival order (main thread only).
	private static List<string> Inbox = new List<string>();

	/// <summary>
	/// Writes one line to that station ("1P" or "2P"), connecting first if the link is down (at
	/// most one try a second). A message for a link that stays down is dropped.
	/// </summary>
	public static void SendMsg(string msg, string station)
	{
		int i = StationIndex(station);
		if(i < 0) {
			Debug.Log("GameFifo: unknown station '" + station + "' for " + msg);
			return;
		}
		ReportLost(i);
		TryConnect(i);

		bool sent = false;
		lock(Locks[i]) {
			if(Writers[i] != null) {
				try {
					Writers[i].Write(msg + "\n");
					Writers[i].Flush();
					sent = true;
				} catch(Exception e) {
					Debug.Log("GameFifo: " + Stations[i] + " write failed: " + e.Message);
					CloseLink(i);
				}
			}
		}
		if(sent) AddLog(Stations[i] + "< " + msg);
		else AddLog(Stations[i] + " offline, dropped " + msg);
	}

	/// <summary>
	/// The next message from either station, "" when none. Never blocks. customize.IsPause tells
	/// whether the message handed out is "Button:Setting:Press".
	/// </summary>
	public static string GetMsg()
	{
		for(int i = 0; i < 2; i++) {
			ReportLost(i);
			TryConnect(i);
		}
		Drain();

		string msg = "";
		if(Inbox.Count > 0) {
			msg = Inbox[0];
			Inbox.RemoveAt(0);
		}
		customize.IsPause = msg == "Button:Setting:Press";
		if(msg != "") AddLog("> " + msg);
		return msg;
	}

	/// <summary>
	/// Takes the first waiting "Key:Enter" out of the queue and says whether there was one. The
	/// callers use it to drop the Enter that a key press or a joystick button already handled.
	/// </summary>
	public static bool CheckEnter()
	{
		Drain();
		for(int n = 0; n < Inbox.Count; n++) {
			if(Inbox[n] == "Key:Enter") {
				Inbox.RemoveAt(n);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Closes the link to that station. A later SendMsg or GetMsg connects again.
	/// </summary>
	public static void StopConnect(string station)
	{
		int i = StationIndex(station);
		if(i < 0) return;
		bool wasOpen;
		lock(Locks[i]) {
			wasOpen = Pipes[i] != null;
			CloseLink(i);
		}
		LostNotice[i] = false;
		if(wasOpen) {
			Debug.Log("GameFifo: " + Stations[i] + " closed");
			AddLog(Stations[i] + " closed");
		}
	}

	/// <summary>
	/// The Lenovo pad's buttons as the menu messages the menus parse; "" when none went down this
	/// frame. Button 0 Enter, 1 Esc, 2 Left, 3 Right, 4 Up, 5 Down.
	/// </summary>
	public static string GetLenovoJoyMsg()
	{
		string msg = "";
		if(Input.GetKeyDown(KeyCode.JoystickButton0)) msg = "Key:Enter";
		else if(Input.GetKeyDown(KeyCode.JoystickButton1)) msg = "Key:Esc";
		else if(Input.GetKeyDown(KeyCode.JoystickButton2)) msg = "Key:Left";
		else if(Input.GetKeyDown(KeyCode.JoystickButton3)) msg = "Key:Right";
		else if(Input.GetKeyDown(KeyCode.JoystickButton4)) msg = "Key:Up";
		else if(Input.GetKeyDown(KeyCode.JoystickButton5)) msg = "Key:Down";
		if(msg != "") AddLog("Joy " + msg);
		return msg;
	}

	/// <summary>
	/// The Evritra remote's buttons as 1P device and menu messages; "" when none this frame.
	/// Button 0 jab left, 1 jab right, 2 hook left, 3 hook right, 4 uppercut left, 5 uppercut
	/// right, 6 guard (Parry:On when it goes down, Parry:Off when it comes up), 7 draw away left,
	/// 8 draw away right, 9 provoke, 10 Enter, 11 Menu (pause).
	/// </summary>
	public static string GetEvritraJoyMsg()
	{
		string msg = "";
		if(Input.GetKeyDown(KeyCode.JoystickButton0)) msg = "1P_PunchJab:Left";
		else if(Input.GetKeyDown(KeyCode.JoystickButton1)) msg = "1P_PunchJab:Right";
		else if(Input.GetKeyDown(KeyCode.JoystickButton2)) msg = "1P_PunchHook:Left";
		else if(Input.GetKeyDown(KeyCode.JoystickButton3)) msg = "1P_PunchHook:Right";
		else if(Input.GetKeyDown(KeyCode.JoystickButton4)) msg = "1P_PunchUppercut:Left";
		else if(Input.GetKeyDown(KeyCode.JoystickButton5)) msg = "1P_PunchUppercut:Right";
		else if(Input.GetKeyDown(KeyCode.JoystickButton6)) msg = "1P_Parry:On";
		else if(Input.GetKeyUp(KeyCode.JoystickButton6)) msg = "1P_Parry:Off";
		else if(Input.GetKeyDown(KeyCode.JoystickButton7)) msg = "1P_DrawAway:Left";
		else if(Input.GetKeyDown(KeyCode.JoystickButton8)) msg = "1P_DrawAway:Right";
		else if(Input.GetKeyDown(KeyCode.JoystickButton9)) msg = "1P_Provoke";
		else if(Input.GetKeyDown(KeyCode.JoystickButton10)) msg = "Key:Enter";
		else if(Input.GetKeyDown(KeyCode.JoystickButton11)) msg = "Button:Menu:Press";
		if(msg != "") AddLog("Joy " + msg);
		return msg;
	}

	/// <summary>
	/// Adds a line to FiFoLogs, keeping the last ten (main thread only: FPS enumerates the list).
	/// </summary>
	public static void AddLog(string s)
	{
		FiFoLogs.Add(s);
		while(FiFoLogs.Count > MaxLogs) FiFoLogs.RemoveAt(0);
	}

	private static int StationIndex(string station)
	{
		if(station == "1P") return 0;
		if(station == "2P") return 1;
		return -1;
	}

	/// <summary>
	/// One connect try for a link that is down, at most once a second.
	/// </summary>
	private static void TryConnect(int i)
	{
		lock(Locks[i]) {
			if(Pipes[i] != null) return;
		}
		long now = Clock.ElapsedMilliseconds;
		if(HasTried[i] && now - LastTry[i] < RetryInterval) return;
		HasTried[i] = true;
		LastTry[i] = now;

		NamedPipeClientStream pipe = new NamedPipeClientStream(".", PipeNames[i], PipeDirection.InOut, PipeOptions.Asynchronous);
		try {
			pipe.Connect(ConnectTimeout);
		} catch(Exception e) {
			pipe.Dispose();
			if(!FailLogged[i]) {
				FailLogged[i] = true;
				Debug.Log("GameFifo: " + Stations[i] + " station not reachable (" + PipeNames[i] + "): " + e.GetType().Name);
				AddLog(Stations[i] + " offline");
			}
			return;
		}

		lock(Locks[i]) {
			Pipes[i] = pipe;
			Writers[i] = new StreamWriter(pipe, Utf8);
			SetOffLine(i, false);
		}
		FailLogged[i] = false;
		int index = i;
		Thread reader = new Thread(() => ReadLoop(index, pipe));
		reader.IsBackground = true;
		reader.Name = "GameFifo" + Stations[i];
		reader.Start();
		Debug.Log("GameFifo: " + Stations[i] + " connected");
		AddLog(Stations[i] + " connected");
	}

	/// <summary>
	/// The reader thread of one connection: each line to ShowCountScript or the link's queue,
	/// until the station goes away or the link is closed.
	/// </summary>
	private static void ReadLoop(int i, NamedPipeClientStream pipe)
	{
		try {
			StreamReader reader = new StreamReader(pipe, Utf8);
			string line;
			while((line = reader.ReadLine()) != null) {
				Receive(i, line);
			}
		} catch(Exception) {
			// Closed by StopConnect or the station went away.
		}
		lock(Locks[i]) {
			if(Pipes[i] == pipe) {
				CloseLink(i);
				LostNotice[i] = true;
			}
		}
	}

	private static void Receive(int i, string line)
	{
		line = line.Trim();
		if(line.Length == 0) return;
		if(line.StartsWith("KeyState:", StringComparison.Ordinal)) {
			ShowCountScript.AddKeyState(line);
			return;
		}
		if(line.StartsWith("1P_DeviceType:", StringComparison.Ordinal) || line.StartsWith("2P_DeviceType:", StringComparison.Ordinal))
			ShowCountScript.SetDeviceType(line);
		Queue.Enqueue(line);
	}

	/// <summary>
	/// Moves what the reader threads queued into the inbox.
	/// </summary>
	private static void Drain()
	{
		string line;
		while(Queue.TryDequeue(out line)) Inbox.Add(line);
	}

	/// <summary>
	/// Logs, on the main thread, a link that its reader thread found gone.
	/// </summary>
	private static void ReportLost(int i)
	{
		if(!LostNotice[i]) return;
		LostNotice[i] = false;
		Debug.Log("GameFifo: " + Stations[i] + " station went away");
		AddLog(Stations[i] + " offline");
	}

	// Callers hold Locks[i].
	private static void CloseLink(int i)
	{
		NamedPipeClientStream pipe = Pipes[i];
		StreamWriter writer = Writers[i];
		Pipes[i] = null;
		Writers[i] = null;
		SetOffLine(i, true);
		if(writer != null) {
			try { writer.Dispose(); } catch(Exception) { }
		}
		if(pipe != null) {
			try { pipe.Dispose(); } catch(Exception) { }
		}
	}

	private static void SetOffLine(int i, bool off)
	{
		if(i == 0) customize.P1_offLine = off;
		else customize.P2_offLine = off;
	}
}
