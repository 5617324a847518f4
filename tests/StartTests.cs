/*
 * Drives the main menu scene through the player harness. It covers startup audio and analytics in
 * the data manager, pause and resume without a microphone, page navigation with fades and the
 * Escape key history, and touch feedback. MainMenu registers a builder for the scene and loads it,
 * so each test starts from a freshly built menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Scene
{
	static void MainMenu()
	{
		Player.Scene("MainMenu", () =>
		{
			new GameObject("MainMenuController").AddComponent<MainMenuController>();
			new GameObject("NavigationButtonController").AddComponent<NavigationButtonController>();
		});
		Player.Load("MainMenu");
	}

	[Fact]
	public void MainMenuBringsUpDataManagerAndLogsTheScreen()
	{
		// A stored voice setting of 0 is expected to read back as voice-over off.
		PlayerPrefs.SetInt("voice", 0);
		MainMenu();
		Player.Run(1);
		DataManager data = DataManager.Instance;
		Assert.True(data.microphone.mute && data.microphone.isPlaying && Microphone.IsRecording(null));
		Assert.True(data.music.clip != null && data.music.clip.length > 0);
		Assert.True(data.music.loop && data.music.isPlaying);
		Assert.Equal(0.5f, data.music.volume);
		Assert.False(data.getVoiceOver());
		Assert.Contains("Screen: MainMenu", Object.FindObjectOfType<GoogleAnalyticsV3>().hits);

		// A second DataManager is added. After a frame, the first still holds just two audio
		// sources and only one analytics object exists, so the duplicate adds neither.
		new GameObject("DataManager").AddComponent<DataManager>();
		Player.Frame();
		Assert.Equal(2, data.GetComponents<AudioSource>().Length);
		Assert.Single(Object.FindObjectsOfType<GoogleAnalyticsV3>());
	}

	[Fact]
	public void WithoutAMicrophoneTheMenuStartsAndResumes()
	{
		// With no microphone, the menu must still start, and pausing and resuming must leave the
		// music playing with nothing recording.
		Player.microphone = null;
		MainMenu();
		Player.Run(1);
		Player.ApplicationPause(true);
		Player.ApplicationPause(false);
		Player.Run(1);
		Assert.True(DataManager.Instance.music.isPlaying);
		Assert.False(Microphone.IsRecording(null));
	}

	[Fact]
	public void PagesFadeInAndTheBackKeyReturnsThroughTheHistory()
	{
		MainMenu();
		Player.Run(0.5f);
		var nav = Object.FindObjectOfType<NavigationButtonController>();
		nav.GotoPage(3);
		// The fade is aimed at Page5, yet Page3 is expected to load; _Cutoff is below 0 partway
		// through and back at 1 once the fade finishes.
		AutoFade.LoadLevel("Page5", 0.5f, 0.5f, Color.black);
		Assert.Contains("Sound: page_transition", Player.log);
		Player.Run(1);
		Assert.True(AutoFade.Instance.renderer.material.GetFloat("_Cutoff") < 0);
		Player.Run(1.5f);
		Assert.Equal("Page3", Application.loadedLevelName);
		Assert.Equal(1f, AutoFade.Instance.renderer.material.GetFloat("_Cutoff"));
		DataManager.Instance.setGameProgress();
		Assert.Equal(4, PlayerPrefs.GetInt("gameProgress"));

		// Going back to Page1 must not lower the stored progress of 4; only resetGameProgress
		// clears it.
		new GameObject().AddComponent<NavigationButtonController>().GotoPage(1);
		Player.Run(2.5f);
		DataManager.Instance.setGameProgress();
		Assert.Equal(4, PlayerPrefs.GetInt("gameProgress"));
		DataManager.Instance.resetGameProgress();
		Assert.Equal(0, PlayerPrefs.GetInt("gameProgress"));

		foreach (string back in new[] { "Page3", "MainMenu" })
		{
			Player.KeyUp(KeyCode.Escape);
			Player.Run(2.5f);
			Assert.Equal(back, Application.loadedLevelName);
		}
		// Escape pressed 0.3 seconds after a page change still leads back to Page4, and then to
		// the menu.
		new GameObject().AddComponent<NavigationButtonController>().GotoPage(4);
		Player.Run(0.3f);
		Player.KeyUp(KeyCode.Escape);
		Player.Run(2.5f);
		Assert.Equal("Page4", Application.loadedLevelName);
		Player.KeyUp(KeyCode.Escape);
		Player.Run(2.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(Player.quit);
		// Escape on the main menu quits after one frame.
		Player.KeyUp(KeyCode.Escape);
		Player.Frame();
		Assert.True(Player.quit);
	}

	[Fact]
	public void AQuickTapShowsTheTapVisualAndASlowTouchDoesNot()
	{
		MainMenu();
		Player.Run(0.5f);
		Player.Tap(new Vector2(300, 200));
		GameObject tap = GameObject.Find("touchIndicator");
		Assert.Equal(Camera.main.transform, tap.transform.parent);
		Assert.Contains("Sound: touch_screen", Player.log);

		Object.Destroy(tap);
		// A touch held for 0.5 seconds before lifting is too slow to count as a tap.
		Player.TouchBegin(0, new Vector2(300, 200));
		Player.Run(0.5f);
		Player.TouchEnd(0);
		Player.Frame();
		Assert.Null(GameObject.Find("touchIndicator"));
	}
}
