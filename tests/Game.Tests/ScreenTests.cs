/*
 * Checks two things the main menu draws: the pointer texture placed at the mouse, and the
 * frame-rate label that F9 switches on and off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ScreenTests
{
	[Fact]
	public void MenuDrawsThePointerAtTheMouse()
	{
		GameHost.Load("MainMenu");
		try {
			Host.MoveMouse(30, 50);
			Host.Step(GameHost.Frame);
			GuiDraw pointer = Host.Draws.Single(d => d.text == "Photos/mouse");
			Assert.Equal(30 - 10, pointer.rect.x);
			// GUI rects count y from the top while the mouse counts from the bottom, so 50 up
			// becomes Screen.height - 50, less the same 10.
			Assert.Equal(Screen.height - 50 - 10, pointer.rect.y);
		} finally {
			Host.MoveMouse(0, 0);
			Host.Step(GameHost.Frame);
		}
	}

	[Fact]
	public void F9TogglesTheFrameRate()
	{
		GameHost.Load("MainMenu");
		var shown = new List<string>();
		for(int i = 0; i < 2; i++) {
			GameHost.Key(KeyCode.F9);
			GameHost.Run(1.2f);
			shown.Add(Host.Draws.FirstOrDefault(d => d.kind == "label" && d.text.StartsWith("FPS"))?.text);
		}
		Assert.Contains("FPS: 30.0", shown);	// 30 frames a second
		// Two presses show the label once and hide it once, whichever state the test began in.
		Assert.Contains(null, shown);
	}
}
