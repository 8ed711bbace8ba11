using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The full version (ProductVersion 2): Versus, the choose menu's characters (1 Rocky, 2 Tyson,
/// 3 Ali), place and level, and the 1P-against-2P fight on the 2P link.
/// </summary>
[Collection("Game")]
public class VersusTests
{
	[Fact]
	public void VersusChoosesBothFightersAndThePlaceAnd2PPunchesOnItsLink()
	{
		FullVersion(() => {
			GameHost.Load("MainMenu");	// again, now in the full version
			using var station = new TestStation("2P");
			station.WaitConnected();
			Assert.False(GameObject.Find("BTGetFullVer").renderer.enabled);
			GameHost.Key(KeyCode.DownArrow);	// onto Versus: not dimmed
			Choose(2);
			Assert.False(GameObject.Find("GameLevel0").renderer.enabled);	// no computer, no level

			GameHost.Key(KeyCode.RightArrow);	// 1P: Rocky → Tyson
			Assert.Equal("Photos/PlayerTyson", Shows("P1"));
			GameHost.Key(KeyCode.DownArrow);
			GameHost.Key(KeyCode.LeftArrow);	// 2P: Rocky → Ali
			Assert.Equal("Photos/PlayerAli2", Shows("P2"));
			GameHost.Key(KeyCode.DownArrow);
			GameHost.Key(KeyCode.RightArrow);	// the match ring → out of doors
			Assert.Equal("Photos/PlaceOutdoor", Shows("GamePlace0"));
			Assert.Equal(1, MainProcess.GamePlace);
			GameHost.Key(KeyCode.DownArrow);	// past the hidden levels onto Next
			Fight(out PlayerData me, out PlayerData enemy);
			Assert.Equal("tyson", me.Character.Name);
			Assert.Equal("ali", enemy.Character.Name);

			station.Send("2P_PunchJab:Right");
			GameHost.RunReal(() => me.NowHP < me.MaxHP);
			Assert.Equal(me.MaxHP - 500, me.NowHP);	// 500 x Ali's ATT 100 / Tyson's DEF 100
			Assert.Equal(1, enemy.TotalAttackHitCount);
		});
	}

	[Fact]
	public void TheFullVersionChoosesTheComputersLevel()
	{
		FullVersion(() => {
			GameHost.Load("MainMenu");	// again, now in the full version
			Choose(1);
			for(int i = 0; i < 3; i++) GameHost.Key(KeyCode.Return);	// down to the levels
			GameHost.Key(KeyCode.RightArrow);	// level 1 → 2, chosen at once
			Assert.Equal(2, MainProcess.GameLevel);
			Assert.Equal("GameLevel1", Shows("GameLevel1"));	// no longer marked
			GameHost.Key(KeyCode.Return);	// onto Next
			Fight(out _, out PlayerData computer);
			Assert.Equal(2, computer.AILevel);
		});
	}

	/// <summary>
	/// A click on Single opens the choose menu, where its release moves no arrow; a click on 1P's
	/// left arrow steps once, however long the button is held.
	/// </summary>
	[Fact]
	public void OnTheDesktopAClickActsOnlyOnTheItemItHits()
	{
		Vector3 mouse = Input.mousePosition;
		FullVersion(() => CabinetTests.Build("IsAndroid=false", () => {
			try {
				GameHost.Load("MainMenu");	// again, now in the full version
				WidgetTests.Point(0, 3.75f);	// Single
				GameHost.Click();
				GameHost.Run(0.5f);
				Assert.Equal("ChooseMenu", Application.loadedLevelName);
				Assert.Equal("Photos/PlayerRocky", Shows("P1"));
				WidgetTests.Point(-6.5f, 2.5f);	// 1P's left arrow
				GameHost.Click(0.2f);
				Assert.Equal("Photos/PlayerAli", Shows("P1"));
			} finally {
				Host.MoveMouse(mouse.x, mouse.y);
			}
		}));
	}

	/// <summary>
	/// Runs the body in the full version: the game starts in the demo (its first menu sets the
	/// demo's limits), with no licence reply left waiting that would set the version back. Then
	/// puts the version, the menu's choices, the time scale and the fight's picture cache (filled
	/// at the first fight, for the version of then) back.
	/// </summary>
	static void FullVersion(Action body)
	{
		int version = MainProcess.ProductVersion, mode = MainProcess.GameMode, level = MainProcess.GameLevel;
		int player1 = MainProcess.Game1P, player2 = MainProcess.Game2P, place = MainProcess.GamePlace;
		Hashtable pictures = (Hashtable)typeof(MainProcess).GetField("Pictures", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		bool noFightYet = pictures.Count == 0;
		try {
			GameHost.Load("MainMenu");
			while(GameFifo.GetMsg() != "") { }
			MainProcess.ProductVersion = 2;
			body();
			Assert.Equal(2, MainProcess.ProductVersion);
		} finally {
			MainProcess.ProductVersion = version;
			MainProcess.GameMode = mode;
			MainProcess.GameLevel = level;
			MainProcess.Game1P = player1;
			MainProcess.Game2P = player2;
			MainProcess.GamePlace = place;
			Time.timeScale = 1;
			GameHost.Load("MainMenu");
			if(noFightYet) pictures.Clear();
		}
	}

	/// <summary>Return on the main menu's item: the choose menu in that game mode.</summary>
	static void Choose(int mode)
	{
		StartTests.OpenChooseMenu();
		Assert.Equal(mode, MainProcess.GameMode);
	}

	/// <summary>Return on Next: the fight, run until play begins.</summary>
	static void Fight(out PlayerData me, out PlayerData enemy)
	{
		StartTests.StartFight();
		me = GameHost.Find<PlayerData>("P1");
		enemy = GameHost.Find<PlayerData>("P2");
		GameHost.RunUntil(() => GameHost.GameStep() == 3, 10);
	}

	static string Shows(string name) { return GameObject.Find(name).renderer.material.mainTexture.name; }
}
