/*
 * Tests the menu screens: the microphone-driven stem bend on the main menu, the settings and
 * read-to-me menus with their four-tap parental gate, the scene menu's drop and scene changes, and
 * the scroll manager's page row. Gated actions are passed by reading the gate order from plText
 * through GateOrder and replaying it with checkCurrentOrder. Scene changes are checked through
 * Application.loadedLevelName after a wait, and opened links through entries in Player.log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
	/// <summary>
	/// Splits the gate prompt on " • " and parses each part, so "3 • 1 • 4 • 2" gives {3, 1, 4, 2}.
	/// A part that is not a number throws.
	/// </summary>
	static int[] GateOrder(Text plText) { return plText.text.Split(new[] { " • " }, StringSplitOptions.None).Select(int.Parse).ToArray(); }

	static Image[] MatchImages()
	{
		// Builds four button images named match1 to match4; id n in the gate order refers to
		// matchImages[n - 1].
		return Enumerable.Range(1, 4).Select(i => { var im = new GameObject("match" + i).AddComponent<Image>(); im.gameObject.AddComponent<Button>(); return im; }).ToArray();
	}

	[Fact]
	public void BlowingIntoTheMicrophoneBendsTheMainMenuStem()
	{
		var stemObject = new GameObject("stem");
		// Vertex 1 starts at (0, 1, 1) and is compared later to show that the mesh was bent.
		stemObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(0, 1, 1), new Vector3(0, 2, 2) } };
		var menu = new GameObject("MainMenuController").AddComponent<MainMenuController>();
		menu.stem = stemObject.AddComponent<Bend>();
		menu.microphone = new GameObject("microphone").AddComponent<MicrophoneBlowBendObject>();
		Player.Run(0.5f);

		// A 200 Hz tone must be detected within 195 to 205 before checking starts. Two seconds of
		// it bends the stem with a force of 0.2 to 0.25.
		Hear(200, 0.9f);
		Assert.InRange(DataManager.Instance.GetFundamentalFrequency(), 195, 205);
		menu.invokeCheckMicrophone();
		Player.Run(2);
		Assert.InRange(menu.stem.force, 0.2f, 0.25f);
		Assert.NotEqual(new Vector3(0, 1, 1), stemObject.GetComponent<MeshFilter>().mesh.vertices[1]);

		// An empty sample buffer is silence, so the force falls back near zero.
		Player.microphone = new float[0];
		Player.Run(2);
		Assert.InRange(menu.stem.force, 0f, 0.01f);

		// Once checking is cancelled, the same tone no longer bends the stem.
		menu.cancelInvokeCheckMicrophone();
		Player.Run(0.5f);
		Hear(200, 0.9f);
		Player.Run(2);
		Assert.InRange(menu.stem.force, 0f, 0.01f);
	}

	static SettingsMenu Settings()
	{
		DataManager.Instance.getVoiceOver();
		var menu = new GameObject("SettingsMenu").AddComponent<SettingsMenu>();
		menu.matchImages = MatchImages();
		menu.plOrderToChooseFrom = new List<int> { 1, 2, 3, 4 };
		// Fill supplies the remaining fields, after which the two faders get images.
		Fill(menu);
		menu.closeFader.gameObject.AddComponent<Image>();
		menu.plCloseFader.gameObject.AddComponent<Image>();
		return menu;
	}

	[Fact]
	public void SettingsMenuOpensPersistsVoiceOverAndGuardsTheShopBehindTheGate()
	{
		Player.Load("MainMenu");
		SettingsMenu menu = Settings();
		var voiceToggle = menu.voiceOverToggle.AddComponent<ToggleAnimator>();
		menu.voiceOverToggle.AddComponent<Animator>();
		Player.Run(1.7f);
		// The holiday popup shows only when the current month is 12. Turning it off stores 0 in
		// that case; otherwise the stored value is 1.
		bool december = DateTime.Now.Month == 12;
		Assert.Equal(december, menu.xmasPopupBackboard.gameObject.activeSelf);
		if (december) Assert.Equal(1f, menu.xmasPopupBackboard.transform.localScale.x, 3);
		menu.turnOffXmasPopup();
		Assert.Equal(december ? 0 : 1, PlayerPrefs.GetInt("xmasPopup"));

		// Opening scales the backboard to 1 within 0.7 seconds, and closing scales it to 0 within
		// 0.4.
		menu.toggle();
		Player.Run(0.7f);
		Assert.True(menu.backboard.gameObject.activeSelf);
		Assert.Equal(1f, menu.backboard.transform.localScale.x, 3);
		menu.toggle();
		Player.Run(0.4f);
		Assert.Equal(0f, menu.backboard.transform.localScale.x, 3);

		// Turning voice-over off stores 0 under voice. Destroying the DataManager and waiting a
		// frame shows that the instance read afterwards still reports voice-over off.
		menu.toggleVoiceOver();
		voiceToggle.toggle();
		Assert.True(menu.voiceOverToggle.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Disabled"));
		Assert.Equal(0, PlayerPrefs.GetInt("voice"));
		UnityEngine.Object.Destroy(DataManager.Instance.gameObject);
		Player.Frame();
		Assert.False(DataManager.Instance.getVoiceOver());

		menu.contactDeveloper();
		int[] order = GateOrder(menu.plText);
		// The gate order is shuffled, so it is not 1, 2, 3, 4.
		Assert.NotEqual(new[] { 1, 2, 3, 4 }, order);
		// A correct first tap swaps its image. A wrong next tap, order[2] instead of order[1],
		// restores it, so the sequence starts over.
		menu.checkCurrentOrder(order[0]);
		Assert.Equal(menu.swapImage, menu.matchImages[order[0] - 1].sprite);
		menu.checkCurrentOrder(order[2]);
		Assert.Equal(menu.originalImage, menu.matchImages[order[0] - 1].sprite);
		// Three correct taps alone do not open the mail link; the fourth does, with a subject in
		// the link.
		foreach (int id in order.Take(3)) menu.checkCurrentOrder(id);
		Assert.DoesNotContain(Player.log, l => l.StartsWith("OpenURL: mailto:"));
		menu.checkCurrentOrder(order[3]);
		Assert.Contains(Player.log, l => l.StartsWith("OpenURL: mailto:") && l.Contains("?Subject=Enquiry%20from%20"));
		Player.Run(0.5f);

		// Passing the gate after playVideo loads the Store scene.
		menu.playVideo();
		foreach (int id in GateOrder(menu.plText)) menu.checkCurrentOrder(id);
		Player.Run(2.5f);
		Assert.Equal("Store", Application.loadedLevelName);

		// A fresh settings menu keeps the holiday popup hidden, since it was turned off above or
		// does not apply outside month 12.
		menu = Settings();
		Player.Run(1.7f);
		Assert.False(menu.xmasPopupBackboard.gameObject.activeSelf);
		menu.viewCredits();
		Player.Run(2.5f);
		Assert.Equal("Credits", Application.loadedLevelName);
	}

	[Fact]
	public void ReadToMePlaysEachPagesVoiceOverAndOpensTheShopBehindTheGate()
	{
		Player.Load("ReadToMe");
		new GameObject("ReadToMeController").AddComponent<ReadToMeController>();
		var menuObject = new GameObject("ReadToMeMenu");
		AudioSource voice = menuObject.AddComponent<AudioSource>();
		var menu = menuObject.AddComponent<ReadToMeMenu>();
		menu.matchImages = MatchImages();
		menu.plOrderToChooseFrom = new List<int> { 1, 2, 3, 4 };
		menu.speakingIconPrefab = Player.Prefab("speaker", typeof(RectTransform));
		Fill(menu);
		menu.closeFader.gameObject.AddComponent<Image>();
		foreach (Button b in menu.scrollVoButtons) b.gameObject.AddComponent<Image>();
		Player.Run(0.2f);
		Assert.Contains("Screen: Read To Me", Player.log);
		// Passing the gate opens the read-to-me panel to full scale.
		menu.launchParentalPopup();
		foreach (int id in GateOrder(menu.plText)) menu.checkCurrentOrder(id);
		Player.Run(1.8f);
		Assert.Equal(1f, menu.backboard.transform.localScale.x, 3);

		// Page numbers are one-based: page 2 plays voiceOverPageClip[1], presses button 1 and puts
		// the speaker icon on it. Calling page 2 again stops it and releases the button.
		menu.playVoiceOver(2);
		Assert.True(voice.isPlaying);
		Assert.Equal(menu.voiceOverPageClip[1], voice.clip);
		Assert.Equal(menu.btnDownSprite[1], menu.scrollVoButtons[1].GetComponent<Image>().sprite);
		Assert.Equal(menu.scrollVoButtons[1].transform, GameObject.Find("speaker(Clone)").transform.parent);
		menu.playVoiceOver(2);
		Assert.False(voice.isPlaying);
		Assert.Equal(menu.btnUpSprite[1], menu.scrollVoButtons[1].GetComponent<Image>().sprite);
		// Within 1.2 seconds of playing page 1, its button is up again and the speaker icon is
		// gone.
		menu.playVoiceOver(1);
		Player.Run(1.2f);
		Assert.Equal(menu.btnUpSprite[0], menu.scrollVoButtons[0].GetComponent<Image>().sprite);
		Assert.Null(GameObject.Find("speaker(Clone)"));

		// Passing the gate again opens the merchandise shop link, and close returns to the main
		// menu.
		menu.launchParentalPopup();
		foreach (int id in GateOrder(menu.plText)) menu.checkCurrentOrder(id);
		Assert.Contains(Player.log, l => l.StartsWith("OpenURL: http://www.shop.example/merchandise/"));
		menu.close();
		Player.Run(2.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	static SceneMenu SceneMenu()
	{
		// Fill returns what it filled, so scrollManager is replaced by its filled result. The
		// sparkles particle system is then parented under it.
		var menu = Fill(new GameObject("SceneMenu").AddComponent<SceneMenu>());
		menu.scrollManager = Fill(menu.scrollManager);
		new GameObject("sparkles").AddComponent<ParticleSystem>().transform.SetParent(menu.scrollManager.transform);
		return menu;
	}

	[Fact]
	public void SceneMenuDropsInRaisesAndGoesToThePages()
	{
		Player.Load("Page2");
		SceneMenu menu = SceneMenu();
		Player.Run(0.1f);
		Assert.False(menu.board.gameObject.activeSelf);

		// Opening shows the scroller, the mask and every scene button at once, while the sparkles
		// stay stopped. The drop ends with the board at y 0 to 0.1.
		menu.toggle();
		Player.Frame();
		Assert.True(menu.scrollMenuOpen && menu.scroller.gameObject.activeSelf && menu.leftMask.gameObject.activeSelf);
		Assert.All(menu.sceneButtons, b => Assert.True(b.gameObject.activeSelf));
		Assert.False(menu.scrollManager.GetComponentInChildren<ParticleSystem>().isPlaying);
		Player.Run(1.5f);
		Assert.False(menu.dropping);
		Assert.InRange(menu.board.transform.position.y, 0f, 0.1f);

		// Closing clears scrollMenuOpen at once. After 1.5 seconds the board and scroller are
		// hidden and the external masks are shown.
		menu.toggle();
		Assert.False(menu.scrollMenuOpen);
		Player.Run(1.5f);
		Assert.False(menu.state || menu.board.gameObject.activeSelf || menu.scroller.gameObject.activeSelf);
		Assert.All(menu.externalMasks, m => Assert.True(m.activeSelf));

		// hackToScene(7) loads Page7. The credits check then uses a newly built scene menu.
		menu.hackToScene(7);
		Player.Run(2.5f);
		Assert.Equal("Page7", Application.loadedLevelName);
		SceneMenu().gotoCredits();
		Player.Run(2.5f);
		Assert.Equal("Credits", Application.loadedLevelName);
	}

	[Fact]
	public void FlungPageRowSpringsBackInsideItsEnds()
	{
		var canvas = new GameObject("canvas");
		// The container sits inside a canvas scaled by 0.015 and starts at x = -4.5, which puts
		// page 2 at x = 1.5.
		canvas.transform.localScale = Vector3.one * 0.015f;
		var manager = new GameObject("ScrollManager").AddComponent<ScrollManager>();
		manager.scroller = new GameObject("scroller").AddComponent<ScrollRect>();
		manager.container = new GameObject("container").AddComponent<RectTransform>();
		manager.container.SetParent(canvas.transform, false);
		manager.container.position = new Vector3(-4.5f, 0, 0);
		manager.scroller.content = manager.container;
		for (int i = 0; i < manager.content.Length; i++)
		{
			manager.content[i] = new GameObject("page" + i).AddComponent<RectTransform>();
			manager.content[i].gameObject.AddComponent<Button>();
			manager.content[i].SetParent(manager.container, false);
		}
		Player.Run(0.1f);
		Assert.Equal(1.5f, manager.content[2].position.x, 3);

		// While the row moves, the page buttons are disabled. After 4 seconds page 2 has moved
		// left of 0 and its button is enabled again.
		manager.incrementRange();
		Player.Frame();
		Assert.False(manager.content[2].GetComponent<Button>().enabled);
		Player.Run(4);
		Assert.True(manager.content[2].position.x < 0);
		Assert.True(manager.content[2].GetComponent<Button>().enabled);

		// Two quick steps back and then a third leave page 2 between 2 and 3.01 once the row
		// settles.
		manager.decrementRange();
		manager.decrementRange();
		Player.Run(1);
		manager.decrementRange();
		Player.Run(4);
		Assert.InRange(manager.content[2].position.x, 2f, 3.01f);
	}
}
