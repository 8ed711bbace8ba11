using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
	[Fact]
	public void IntroGoesOnToTheMainMenu()
	{
		GameHost.Load("Start");
		Assert.Equal("Start", Application.loadedLevelName);
		GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu", 10);
	}

	/// <summary>
	/// Types the way to a match against the CPU: Return on the main menu's first item, then
	/// Return through the choose menu's rows onto Next and once more.
	/// </summary>
	internal static void TypeIntoFight()
	{
		GameHost.Load("MainMenu");
		OpenChooseMenu();
		GameHost.Key(KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return);
		StartFight();
	}

	/// <summary>Return on the main menu's item: the choose menu.</summary>
	internal static void OpenChooseMenu()
	{
		GameHost.Key(KeyCode.Return);
		GameHost.RunUntil(() => Application.loadedLevelName == "ChooseMenu", 3);
		GameHost.Run(0.2f);
	}

	/// <summary>Return on Next: the fight.</summary>
	internal static void StartFight()
	{
		GameHost.Key(KeyCode.Return);
		GameHost.RunUntil(() => Application.loadedLevelName == "Fighting", 3);
		GameHost.Run(0.2f);
	}

	/// <summary>
	/// On Android (the default build) a tap opens the item it hits, and a tap beside the items
	/// opens nothing, not even the highlighted one.
	/// </summary>
	[Fact]
	public void OnAndroidATapOpensOnlyTheItemItHits()
	{
		Vector3 mouse = Input.mousePosition;
		void TapBeside()
		{
			Host.MoveMouse(10, 10);
			GameHost.Click();
			GameHost.Run(1);
		}
		CabinetTests.Build("IsAndroid=true", () => {
			try {
				GameHost.Load("MainMenu");
				TapBeside();
				Assert.Equal("MainMenu", Application.loadedLevelName);	// Single is highlighted
				OpenChooseMenu();
				GameHost.Key(KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return);
				TapBeside();
				Assert.Equal("ChooseMenu", Application.loadedLevelName);	// Next is highlighted
				WidgetTests.Point(-1.5f, -3.9f);	// Next
				GameHost.Click();
				GameHost.RunUntil(() => Application.loadedLevelName == "Fighting", 1);
			} finally {
				Host.MoveMouse(mouse.x, mouse.y);
			}
		});
	}

	[Fact]
	public void TypedKeysGoIntoAFightAndBackThroughThePauseMenu()
	{
		try {
			Host.MoveMouse(0, 0);
			GameHost.Load("MainMenu");
			Assert.True(GameHost.Drawn("Photos/mouse"));	// the menu's own pointer
			TypeIntoFight();
			Assert.Equal(1, MainProcess.GameMode);
			Assert.True(GameHost.Drawn("Photos/BarHP") && GameHost.Drawn("Photos/CenterPic1"));	// the HUD

			GameHost.Key(KeyCode.Menu);
			Assert.Equal(0, Time.timeScale);
			Assert.True(GameHost.Drawn("text/text-pause"));
			GameHost.Key(KeyCode.RightArrow);	// Continue → Quit
			GameHost.Key(KeyCode.Return);
			GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu", 2);
			Assert.Equal(1, Time.timeScale);
		} finally {
			Time.timeScale = 1;
		}
	}
}
