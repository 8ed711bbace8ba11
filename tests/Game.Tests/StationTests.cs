using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StationTests
{
	/// <summary>Sends lines and runs frames until their effect shows (the game reads one a frame).</summary>
	static void Say(TestStation station, string lines, Func<bool> then)
	{
		station.Send(lines);
		GameHost.RunReal(then);
	}

	/// <summary>A menu item shows its highlight (yellow) for half of each second.</summary>
	static bool Lit(string name)
	{
		return GameObject.Find(name).renderer.material.color == new Color(1, 1, 0, 1);
	}

	static int Count(TestStation station, string line) { return station.Received.Count(l => l == line); }

	/// <summary>Drops what a failed test left unread, so that it does not steer the next one.</summary>
	static void Drop()
	{
		while(GameFifo.GetMsg() != "") { }
		Time.timeScale = 1;
	}

	[Fact]
	public void StationKeysWorkTheMenusIntoAFightAndBack()
	{
		GameHost.Load("MainMenu");
		using var station = new TestStation("1P");
		try {
			station.WaitConnected();
			Say(station, "Key:Down", () => Lit("BTTraining"));	// versus is locked in the demo: skipped
			Say(station, "Key:Up", () => Lit("BTSingle"));
			Say(station, "Key:Enter", () => GameHost.Loaded("ChooseMenu"));
			GameHost.Run(0.2f);
			Say(station, "Key:Enter\nKey:Enter\nKey:Enter\nKey:Enter", () => Lit("Next"));	// Enter steps down the rows
			Say(station, "Key:Enter", () => GameHost.Loaded("Fighting"));
			GameHost.Run(0.2f);
			Say(station, "Button:Menu:Press", () => Time.timeScale == 0);
			Say(station, "Key:Right\nKey:Enter", () => GameHost.Loaded("MainMenu"));	// Continue → Quit
		} finally {
			Drop();
		}
	}

	[Fact]
	public void OffLineNoticeShowsUntilTheLinkComesBack()
	{
		GameHost.Load("MainMenu");
		GameHost.RunReal(() => customize.P1_offLine && GameHost.Drawn("OffLine1P"));

		var station = new TestStation("1P");
		try {
			station.WaitConnected();
			GameHost.Run(0.1f);
			Assert.False(customize.P1_offLine);
			Assert.True(!GameHost.Drawn("OffLine1P") && GameHost.Drawn("OffLine2P"));	// 2P is still down
		} finally {
			station.Dispose();
		}
		GameHost.RunReal(() => customize.P1_offLine);
		GameHost.Run(0.1f);
		Assert.True(GameHost.Drawn("OffLine1P"));

		using var again = new TestStation("1P");
		try {
			again.WaitConnected();
			Assert.False(customize.P1_offLine);
			Say(again, "Key:Down", () => Lit("BTTraining"));
			GameHost.RunReal(() => again.Received.Contains("CopyRight"));
		} finally {
			Drop();
		}
	}

	[Fact]
	public void QueueRulesOfCheckEnterGetMsgAndClearFifoData()
	{
		GameHost.Load("MainMenu");
		using var station = new TestStation("1P");
		try {
			station.WaitConnected();
			// No frame runs from here on: the menu does not read the messages.
			station.Send("Key:Left\nKey:Enter\nButton:Setting:Press\nKey:Enter");
			Assert.True(Soon(GameFifo.CheckEnter));
			Assert.Equal("Key:Left", GameFifo.GetMsg());
			Assert.Equal("Button:Setting:Press", Next());
			Assert.True(customize.IsPause);
			Assert.Equal("Key:Enter", Next());
			Assert.False(customize.IsPause);
			Assert.Equal("", GameFifo.GetMsg());
			Assert.False(GameFifo.CheckEnter());

			// The Enter at the end tells when the batch is in; ClearFifoData takes at most 20.
			station.Send(string.Join("\n", Enumerable.Repeat("Key:Left", 20)) + "\nKey:Right\nKey:Enter");
			Assert.True(Soon(GameFifo.CheckEnter));
			GlobalSetting.ClearFifoData();
			Assert.Equal("Key:Right", GameFifo.GetMsg());
			GlobalSetting.ClearFifoData();	// nothing waits: it returns
		} finally {
			Drop();
		}
	}

	/// <summary>Tries, without running frames, until the condition holds or three seconds pass.</summary>
	static bool Soon(Func<bool> done)
	{
		for(int i = 0; i < 300; i++) {
			if(done()) return true;
			Thread.Sleep(10);
		}
		return false;
	}

	/// <summary>The next message as soon as it is in.</summary>
	static string Next()
	{
		string msg = "";
		Soon(() => (msg = GameFifo.GetMsg()) != "");
		return msg;
	}

	[Fact]
	public void KeyRecordsAreReadOnceAFrame()
	{
		GameHost.Load("MainMenu");
		using var station = new TestStation("1P");
		try {
			station.WaitConnected();
			GameHost.Load("Start");	// nothing in the intro reads the key records

			const string held = "KeyState:66:1,", released = "KeyState:66:2,";
			station.Send(held);
			GameHost.RunReal(() => ShowCountScript.DetectKey() == held, 2);	// the first call in a frame
			Assert.Equal(held, ShowCountScript.KeyStateString);
			Assert.Equal("", GameFifo.GetMsg());	// key records never reach the queue
			Host.Step(GameHost.Frame);
			Assert.Equal("", ShowCountScript.DetectKey());
			Assert.Equal(held, ShowCountScript.KeyStateString);	// held: kept

			station.Send(released);
			Assert.Equal("", ShowCountScript.DetectKey());	// a second call in the frame: it waits
			Assert.Equal(held, ShowCountScript.KeyStateString);
			GameHost.RunReal(() => ShowCountScript.DetectKey() == released, 2);
			Assert.Equal(released, ShowCountScript.KeyStateString);
			Host.Step(GameHost.Frame);
			Assert.Equal("", ShowCountScript.DetectKey());
			Assert.Equal("", ShowCountScript.KeyStateString);	// released: cleared
		} finally {
			Host.Step(GameHost.Frame);
			ShowCountScript.DetectKey();
			ShowCountScript.KeyStateString = "";
		}
	}

	[Fact]
	public void TrialLicenceKeepsTheDemoAndUserInfoRegisters()
	{
		GameHost.Load("MainMenu");
		using var station = new TestStation("1P");
		try {
			station.WaitConnected();
			GameHost.RunReal(() => Count(station, "CopyRight") > 0 && Count(station, "UserInfo") > 0);
			Say(station, "CopyRight:Trial\nUserInfo:tester", () => UploadScore.IsReg);
			Assert.Equal(0, MainProcess.ProductVersion);
			Assert.True(GameObject.Find("BTGetFullVer").renderer.enabled);	// the full-version offer stays

			// The game goes on asking for a licence each second, no longer for the user.
			int copyRight = Count(station, "CopyRight");
			GameHost.RunReal(() => Count(station, "CopyRight") >= copyRight + 2);	// all asked before is in
			int userInfo = Count(station, "UserInfo");
			GameHost.RunReal(() => Count(station, "CopyRight") >= copyRight + 4);
			Assert.Equal(userInfo, Count(station, "UserInfo"));
		} finally {
			UploadScore.SetUserInfo("");
			Drop();
		}
	}
}
