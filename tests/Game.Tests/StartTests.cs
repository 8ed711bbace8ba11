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
