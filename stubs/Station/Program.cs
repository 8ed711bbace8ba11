// Stands in for the station program (the "中端" middleware) that the game talks to over GameFifo:
// it serves the named pipes GameFifo1P and GameFifo2P on this machine (the game connects to them),
// one UTF-8 text message a line. It prints each line the game sends with its station
// ("1P> Scene:Menu"), answers the game's requests and passes on what is typed on its input:
//   CopyRight  -> CopyRight:Trial (it never grants a licence)
//   DeviceType -> <1P|2P>_DeviceType:<type>  (type from --device, default Glove)
//   UserInfo   -> UserInfo:<user>  (only when started with --user NAME)
// A typed line goes to the game on the 1P link, or on the 2P link when it starts with "2P "
// (prefix cut), e.g. "Key:Enter", "1P_PunchJab:Right", "2P 2P_Parry:On", "KeyState:66:2,".
// Each pipe is served again after the game disconnects. With its input closed (e.g. started in the
// background) it keeps serving until it is killed.
//
// Usage: dotnet run --project stubs/Station -- [--device TYPE] [--user NAME]

using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;

public static class Program
{
	static readonly string[] Stations = { "1P", "2P" };
	static readonly string[] PipeNames = { "GameFifo1P", "GameFifo2P" };
	static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);
	static readonly object[] Locks = { new object(), new object() };
	static readonly StreamWriter[] Writers = new StreamWriter[2];

	static string Device = "Glove";
	static string User = null;

	public static int Main(string[] args)
	{
		for (int n = 0; n < args.Length; n++) {
			string a = args[n];
			if ((a == "--device" || a == "--user") && n + 1 < args.Length) {
				if (a == "--device") Device = args[++n];
				else User = args[++n];
			} else if (a.StartsWith("--device=")) {
				Device = a.Substring("--device=".Length);
			} else if (a.StartsWith("--user=")) {
				User = a.Substring("--user=".Length);
			} else {
				Console.Error.WriteLine("usage: Station [--device TYPE] [--user NAME]");
				return a == "--help" || a == "-h" ? 0 : 2;
			}
		}

		Console.WriteLine("Station: serving " + PipeNames[0] + " and " + PipeNames[1] + " (device " + Device +
			", " + (User == null ? "no user" : "user " + User) + ")");

		for (int i = 0; i < 2; i++) {
			int index = i;
			Thread t = new Thread(() => Serve(index));
			t.IsBackground = true;
			t.Name = "Serve" + Stations[i];
			t.Start();
		}

		// Typed lines go to the game; when the input closes the pipes are still served.
		string line;
		while ((line = Console.In.ReadLine()) != null) {
			line = line.TrimEnd('\r');
			if (line.Length == 0) continue;
			if (line.StartsWith("2P ")) Send(1, line.Substring(3));
			else Send(0, line);
		}
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	// Serves one pipe forever: waits for the game, reads its lines, and starts again when it leaves.
	static void Serve(int i)
	{
		while (true) {
			NamedPipeServerStream server = null;
			bool failed = false;
			try {
				server = new NamedPipeServerStream(PipeNames[i], PipeDirection.InOut, 1,
					PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
				server.WaitForConnection();
				lock (Locks[i]) Writers[i] = new StreamWriter(server, Utf8);
				Console.WriteLine(Stations[i] + ": game connected");

				StreamReader reader = new StreamReader(server, Utf8);
				string line;
				while ((line = reader.ReadLine()) != null) {
					Console.WriteLine(Stations[i] + "> " + line);
					Answer(i, line.Trim());
				}
				Console.WriteLine(Stations[i] + ": game disconnected");
			} catch (Exception e) {
				Console.WriteLine(Stations[i] + ": " + e.GetType().Name + ": " + e.Message);
				failed = true;
			} finally {
				lock (Locks[i]) {
					if (Writers[i] != null) {
						try { Writers[i].Dispose(); } catch (Exception) { }
						Writers[i] = null;
					}
				}
				if (server != null) {
					try { server.Dispose(); } catch (Exception) { }
				}
			}
			if (failed) Thread.Sleep(500);
		}
	}

	static void Answer(int i, string request)
	{
		if (request == "CopyRight") Send(i, "CopyRight:Trial");
		else if (request == "DeviceType") Send(i, Stations[i] + "_DeviceType:" + Device);
		else if (request == "UserInfo" && User != null) Send(i, "UserInfo:" + User);
	}

	static void Send(int i, string msg)
	{
		lock (Locks[i]) {
			if (Writers[i] == null) {
				Console.WriteLine(Stations[i] + ": game not connected, not sent: " + msg);
				return;
			}
			try {
				Writers[i].Write(msg + "\n");
				Writers[i].Flush();
				Console.WriteLine(Stations[i] + "< " + msg);
			} catch (Exception e) {
				Console.WriteLine(Stations[i] + ": not sent (" + e.Message + "): " + msg);
			}
		}
	}
}
