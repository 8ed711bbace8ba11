using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The intro scripts and menu widgets that no scene of the start holds, each built on an object as
/// its scene would hold it: the intro scripts in the Setting scene (it neither goes on by itself
/// nor reads Escape), the widgets in front of the main menu's camera, right of its buttons.
/// </summary>
[Collection("Game")]
public class WidgetTests
{
	static float introStart;

	/// <summary>An intro object in the Setting scene, whose camera is made the main one.</summary>
	static GameObject Intro()
	{
		GameHost.Load("Setting");
		GameObject.Find("Camera").tag = "MainCamera";
		introStart = Time.time;
		return new GameObject("Intro");
	}

	static float SecondsToMenu()
	{
		GameHost.RunUntil(() => Application.loadedLevelName == "MainMenu", 13);
		return Time.time - introStart;
	}

	[Fact]
	public void IntroScriptsGoOnToTheMainMenuAtTheirTimeOrOnEscape()
	{
		// Start2's picture index is static and goes up each time: put back afterwards.
		FieldInfo picture = typeof(Start2).GetField("PictureIndex", BindingFlags.NonPublic | BindingFlags.Static);
		object shown = picture.GetValue(null);
		try {
			Intro().AddComponent<Start2>().text2d = new[] { new Texture2D(8, 8), new Texture2D(8, 8) };
			Assert.InRange(SecondsToMenu(), 8, 8.2f);
			Intro().AddComponent<Video>();
			Assert.InRange(SecondsToMenu(), 12, 12.2f);

			GameObject fade = Intro();
			fade.AddComponent<Renderer>().material.color = new Color(0, 0, 0, 1);
			fade.AddComponent<brightControl>();
			GameHost.Run(4);
			Assert.True(fade.renderer.material.color.r > 0.9f);	// white after 1 + 3 s
			GameHost.Run(4.2f);
			Assert.Equal(new Color(0, 0, 0, 1), fade.renderer.material.color);	// then black over 4 s
			Assert.InRange(SecondsToMenu(), 10, 10.2f);

			Intro().AddComponent<ShowReal>();
			GameHost.Run(1);
			Host.PressKey(KeyCode.Escape);
			Host.Step(GameHost.Frame);
			Assert.Equal("MainMenu", Application.loadedLevelName);
		} finally {
			picture.SetValue(null, shown);
			Host.ReleaseKey(KeyCode.Escape);
			Host.Step(GameHost.Frame);
		}
	}

	/// <summary>A widget with a renderer and a collider at a point of the menu (world units).</summary>
	static GameObject Widget(float x, float y)
	{
		GameObject go = new GameObject("Widget");
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<Renderer>();
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>Moves the mouse onto a point of the menu: its cameras show 10 units high.</summary>
	internal static void Point(float x, float y)
	{
		float unit = Screen.height / 10f;
		Host.MoveMouse(Screen.width / 2 + x * unit, Screen.height / 2 + y * unit);
		Host.Step(GameHost.Frame);
	}

	/// <summary>A click within one frame.</summary>
	static void Click(float x, float y)
	{
		Point(x, y);
		Host.PressMouse(0);
		Host.ReleaseMouse(0);
		Host.Step(GameHost.Frame);
	}

	[Fact]
	public void HoveredWidgetsSwapTexturesStepAsideAndPickPhotos()
	{
		Vector3 mouse = Input.mousePosition;
		GameHost.Load("MainMenu");
		try {
			MouseEE swap = Widget(6, 2).AddComponent<MouseEE>();
			swap.texture1 = new Texture2D(8, 8);
			swap.texture2 = new Texture2D(8, 8);
			Transform aside = Widget(6, 0).AddComponent<MouseMove>().transform;
			PlayerSelect select = Widget(6, -2).AddComponent<PlayerSelect>();
			select.Photos = new[] { new Texture2D(8, 8), new Texture2D(8, 8) };
			select.PlayID = 3;	// the right arrow
			select.renderer.material.color = Color.gray;

			Point(6, 2);
			Assert.Same(swap.texture2, swap.renderer.material.mainTexture);
			Point(6, 0);
			Assert.Same(swap.texture1, swap.renderer.material.mainTexture);
			Assert.Equal(5.8f, aside.position.x, 4);
			Click(6, -2);
			Assert.Equal(6, aside.position.x, 4);
			Assert.Equal(Color.white, select.renderer.material.color);
			Assert.Same(select.Photos[1], select.renderer.material.mainTexture);
			select.PlayID = 1;	// the left arrow
			Click(6, -2);
			Assert.Same(select.Photos[0], select.renderer.material.mainTexture);
			Click(6, -2);	// left of the first photo: round to the last
			Assert.Same(select.Photos[1], select.renderer.material.mainTexture);
			Point(6, 4);
			Assert.Equal(Color.gray, select.renderer.material.color);
		} finally {
			Host.MoveMouse(mouse.x, mouse.y);
			Host.Step(GameHost.Frame);
		}
	}

	static Rect Drawn(string kind, string text)
	{
		return Host.Draws.Single(d => d.kind == kind && d.text == text).rect;
	}

	[Fact]
	public void DrawingWidgetsDrawPointerLabelButtonAndSliderAndAlternateTextures()
	{
		Vector3 mouse = Input.mousePosition;
		bool cursor = Screen.showCursor;
		GameHost.Load("MainMenu");
		try {
			GameObject widgets = new GameObject("Widgets");
			widgets.AddComponent<MouseLogo>().mouse = new Texture2D(8, 8) { name = "Logo" };
			widgets.AddComponent<PrimaryMenu>().text2d = new Texture2D(8, 8) { name = "Menu" };
			widgets.AddComponent<SoundSettingScript>().hSliderSoundValue = 0.25f;
			ChangeTowPic pictures = Widget(6, 0).AddComponent<ChangeTowPic>();
			pictures.tex1 = new Texture2D(8, 8);
			pictures.tex2 = new Texture2D(8, 8);
			Material look = pictures.renderer.material;

			Host.MoveMouse(100, 200);
			Host.Step(GameHost.Frame);
			int h = Screen.height;
			Assert.Equal(new Rect(90, h - 210, h * 9 / 100, h * 7 / 100), Drawn("texture", "Logo"));
			Assert.Equal(new Rect(0, 0, Screen.width, h), Drawn("label", "Menu"));
			Assert.Equal(new Rect(0, 0, 20, 20), Drawn("button", "Single"));
			Assert.Equal(new Rect(380, 195, 190, 30), Drawn("slider", "0.25"));

			Assert.Same(pictures.tex1, look.mainTexture);
			GameHost.RunUntil(() => look.mainTexture == pictures.tex2, 1.1f);
			GameHost.RunUntil(() => look.mainTexture == pictures.tex1, 1.1f);
		} finally {
			Host.MoveMouse(mouse.x, mouse.y);
			Host.Step(GameHost.Frame);
			Screen.showCursor = cursor;
		}
	}

	[Fact]
	public void ClickedWidgetsLoadTheirScenes()
	{
		Vector3 mouse = Input.mousePosition;
		try {
			GameHost.Load("MainMenu");
			Widget(6, 0).AddComponent<EnterSence>().InSenceID = 3;
			Click(6, 0);
			Assert.Equal("Setting", Application.loadedLevelName);
			GameHost.Load("MainMenu");
			Widget(6, 0).AddComponent<MenuStartPlay>();
			Click(6, 0);
			Assert.Equal("Fighting", Application.loadedLevelName);
		} finally {
			Host.MoveMouse(mouse.x, mouse.y);
			GameHost.Load("MainMenu");
		}
	}

	/// <summary>
	/// Host.QuitRequested stays set for the rest of the run (the start's loop stops on it; the tests'
	/// frames go on), so the quit is seen by what OnApplicationQuit does: the station links close.
	/// A later send connects again, and the next scene load starts the music the quit stopped.
	/// </summary>
	[Fact]
	public void InTheDemoTheFullVersionButtonIsHiddenAndAsksForTheFullVersionThenQuits()
	{
		Vector3 mouse = Input.mousePosition;
		GameHost.Load("MainMenu");
		TestStation station = new TestStation("1P");
		try {
			new GameObject("Items").AddComponent<ItemByLang>();
			Host.Step(GameHost.Frame);
			Assert.False(GameObject.Find("BTGetFullVer").renderer.enabled);

			station.WaitConnected();
			Widget(6, 0).AddComponent<GetFullVer>();
			Click(6, 0);
			GameHost.Run(0.8f);
			Assert.False(customize.P1_offLine);
			GameHost.Run(0.3f);
			Assert.True(Host.QuitRequested && customize.P1_offLine);
			GameHost.RunReal(() => station.Received.Contains("CloseGame"));
			Assert.Equal(new[] { "GetFullVersion", "CloseGame" }, station.Received.Where(l => l == "GetFullVersion" || l == "CloseGame"));
		} finally {
			station.Dispose();
			Host.MoveMouse(mouse.x, mouse.y);
			GameHost.Load("MainMenu");
		}
	}
}
