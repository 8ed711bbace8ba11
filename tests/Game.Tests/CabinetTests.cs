using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The cabinet builds (MainProcess's flags, set as the start's arguments set them): each reads
/// its own input, and that input reaches the fight.
/// </summary>
[Collection("Game")]
public class CabinetTests
{
	/// <summary>
	/// Each input branch of MainProcess.CheckFIFO and GlobalSetting.GetKeyPress in a fight against
	/// the computer (held still): the station's line goes first, then the key; the fighter's
	/// action or the drawn text shows it arrived.
	/// </summary>
	[Theory]
	[InlineData("IsIBM=true", "1P_DeviceType:Evritra", KeyCode.Alpha8, "TopParry")]	// the remote's guard key
	[InlineData("IsPhilips=true", null, KeyCode.Space, "text/text-pause")]	// the coin key
	[InlineData("IsEvritra=true", null, KeyCode.JoystickButton1, "RightJab")]	// the remote's buttons
	[InlineData("UseKeyboard=true", null, KeyCode.S, "RightJab")]	// 1P's letter keys
	[InlineData("IsAndroid=false IsGalneZo=false", "1P_PunchHook:Right", KeyCode.None, "RightHook")]	// device messages only
	public void EachBuildsInputReachesTheFight(string flags, string line, KeyCode key, string result)
	{
		using var station = line == null ? null : new TestStation("1P");
		Build(flags, () => {
			PlayerData me = Fight();
			Func<bool> reached = () => me.NowAction.AnimName == result || GameHost.Drawn(result);
			if(line != null) {
				station.WaitConnected();
				station.Send(line);
				// Until the game has taken it: the remote's type, or the punch itself.
				GameHost.RunReal(() => ShowCountScript.EvritraRC_1P || reached());
			}
			if(key != KeyCode.None) GameHost.Key(key);
			GameHost.RunUntil(reached, 2);
		});
	}

	[Fact]
	public void OnAndroidAHeldArrowKeepsTheGuardUpTillItIsLetGo()
	{
		Build("IsAndroid=true", () => {
			PlayerData me = Fight();
			Host.PressKey(KeyCode.DownArrow);
			GameHost.Run(2);
			Assert.Equal("TopParryPosition", me.NowAction.AnimName);
			Host.ReleaseKey(KeyCode.DownArrow);
			GameHost.RunUntil(() => me.NowAction.AnimName == "FistPosition", 1);
		});
	}

	/// <summary>Typed into a fight against the computer, held still; 1P once play begins.</summary>
	static PlayerData Fight()
	{
		StartTests.TypeIntoFight();
		GameHost.Find<PlayerData>("P2").AIMode = 0;
		GameHost.RunUntil(() => GameHost.GameStep() == 3, 10);
		return GameHost.Find<PlayerData>("P1");
	}

	[Fact]
	public void TheLenovoJoystickTakesTheMenusIntoTheFight()
	{
		Build("IsLenovo=true", () => {
			GameHost.Load("MainMenu");
			GameHost.Key(KeyCode.JoystickButton0);	// Enter
			GameHost.RunUntil(() => Application.loadedLevelName == "ChooseMenu", 3);
			GameHost.Run(0.2f);
			for(int i = 0; i < 5; i++) GameHost.Key(KeyCode.JoystickButton0);
			GameHost.RunUntil(() => Application.loadedLevelName == "Fighting", 3);
		});
	}

	/// <summary>
	/// Sets the flags ("NAME=true|false ...") the way the start's arguments do, runs the body, and
	/// puts back the flags, the remote type the station reported and the time scale.
	/// </summary>
	internal static void Build(string flags, Action body)
	{
		string[] saved = flags.Split(' ').Select(f => f.Split('=')[0])
			.Select(name => name + "=" + typeof(MainProcess).GetField(name).GetValue(null)).ToArray();
		try {
			foreach(string flag in flags.Split(' ')) Assert.Null(Program.ApplyFlag(flag));
			body();
		} finally {
			foreach(string flag in saved) Program.ApplyFlag(flag);
			ShowCountScript.EvritraRC_1P = false;
			Time.timeScale = 1;
		}
	}
}
