using UnityEngine;
using System.Collections.Concurrent;
using System.Text;

/// <summary>
/// Holds the cabinet's key records and the remotes' device types that arrive from the station.
/// GameFifo hands it every "KeyState:&lt;code&gt;:&lt;state&gt;," message (they never reach the message
/// queue) and every "xP_DeviceType:..." message (those also stay in the queue).
/// </summary>
public static class ShowCountScript
{
	/// <summary>
	/// The last key record seen, e.g. "KeyState:66:1," (held) or "KeyState:66:2," (released); ""
	/// when none. DetectKey keeps it up to date once a frame.
	/// </summary>
	public static string KeyStateString = "";

	/// <summary>
	/// True once that player's DeviceType message names an Evritra remote
	/// ("1P_DeviceType:Evritra..."). They stay set once seen.
	/// </summary>
	public static volatile bool EvritraRC_1P = false;
	public static volatile bool EvritraRC_2P = false;

	// Filled by the links' reader threads, emptied by DetectKey on the main thread.
	private static ConcurrentQueue<string> KeyStates = new ConcurrentQueue<string>();
	private static int LastFrame = -1;

	/// <summary>
	/// The first call in a frame returns the records that arrived since the previous frame, joined
	/// in arrival order ("" when none), and KeyStateString becomes the last of them. With none, a
	/// released state (":2,") shown last frame is cleared to "" while a held state (":1,") stays.
	/// A later call in the same frame returns "" and leaves KeyStateString as it is.
	/// </summary>
	public static string DetectKey()
	{
		int frame = Time.frameCount;
		if(frame == LastFrame) return "";
		LastFrame = frame;

		StringBuilder records = new StringBuilder();
		string last = null;
		string s;
		while(KeyStates.TryDequeue(out s)) {
			records.Append(s);
			last = s;
		}
		if(last != null) {
			KeyStateString = last;
		} else if(KeyStateString.IndexOf(":2,", System.StringComparison.Ordinal) >= 0) {
			KeyStateString = "";
		}
		return records.ToString();
	}

	/// <summary>
	/// A "KeyState:..." line from a station (called by GameFifo's reader threads).
	/// </summary>
	public static void AddKeyState(string msg)
	{
		if(string.IsNullOrEmpty(msg)) return;
		KeyStates.Enqueue(msg);
	}

	/// <summary>
	/// A "1P_DeviceType:..." or "2P_DeviceType:..." line from a station (called by GameFifo's
	/// reader threads): an Evritra remote sets that player's flag.
	/// </summary>
	public static void SetDeviceType(string msg)
	{
		if(msg == null) return;
		if(msg.IndexOf("1P_DeviceType:Evritra", System.StringComparison.Ordinal) >= 0) EvritraRC_1P = true;
		if(msg.IndexOf("2P_DeviceType:Evritra", System.StringComparison.Ordinal) >= 0) EvritraRC_2P = true;
	}
}
