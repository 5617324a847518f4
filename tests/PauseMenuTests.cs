/*
 * Checks the narration, the flower menu and the credits outside the page logic. Scene's Narration
 * and Bloom build the parts under test. Narration is a VoiceoverTextController with a two-line and
 * a one-line text group and silent clips of 3, 2 and 2 seconds. Bloom is a BloomManager wired to a
 * SceneMenu, with four button path points at heights 1 to 4. The tests call the controllers'
 * public methods directly and advance time with Player.Run, checking audio, alpha values, active
 * objects and the loaded level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PauseMenuTests : Scene
{
	/// <summary>
	/// The first clip lasts 3 seconds, so by 3.8 seconds after the start the second clip is
	/// expected to be playing.
	/// </summary>
	[Fact]
	public void NarrationPlaysTheGroupsInTurnThenFadesThemOut()
	{
		VoiceoverTextController narration = Narration();
		Player.Run(0.1f);
		AudioSource voice = narration.GetComponent<AudioSource>();
		narration.startVoiceoverTextAnim();
		Player.Run(1);
		Assert.True(voice.isPlaying);
		Assert.Equal("voice1", voice.clip.name);
		// Pausing the application must stop the voice, and resuming must restart it within 0.2
		// seconds.
		Player.ApplicationPause(true);
		Assert.False(voice.isPlaying);
		Player.ApplicationPause(false);
		Player.Run(0.2f);
		Assert.True(voice.isPlaying);

		Player.Run(2.6f);
		Assert.Equal("voice2", voice.clip.name);
		Player.ApplicationPause(true);
		Player.ApplicationPause(false);
		Player.Run(0.2f);
		Assert.True(voice.isPlaying);
		Assert.False(narration.textAnimsComplete);
		Player.Run(2);
		Assert.True(narration.textAnimsComplete);
		Assert.All(narration.textGroup1.Concat(narration.textGroup2), t => Assert.Equal(0f, t.color.a, 3));
		// Every SpriteRenderer, including the group backgrounds, fades to transparent as well.
		Assert.All(Object.FindObjectsOfType<SpriteRenderer>(), s => Assert.Equal(0f, s.color.a, 3));

		// With voiceover off and no clip, a one-line group 3 is added; the text must still show
		// and fade while the clip stays null.
		DataManager.Instance.setVoiceOver(false);
		narration.textGroup3 = Group("group3", 1);
		narration.textGroup3time = new List<float> { 1 };
		voice.clip = null;
		narration.startVoiceoverTextAnim();
		Player.Run(1.6f);
		Assert.Equal(1f, narration.textGroup1[0].color.a, 3);
		Assert.Null(voice.clip);
		Player.Run(5.4f);
		Assert.True(narration.textAnimsComplete);
		Assert.Equal(0f, narration.textGroup3[0].color.a, 3);

		// One by one, group 2 plays alone and is ready again; back to back, group 3's hidden line fades in.
		VoiceoverTextController single = Narration();
		single.textGroup3 = Group("single3", 1);
		single.textGroup3time = new List<float> { 2 };
		// Group 3's line starts clear, so its alpha shows whether a run reached it.
		single.textGroup3[0].color = Color.clear;
		single.selectPlayType = VoiceoverTextController.playType.oneByOne;
		// In oneByOne mode, with textAnim2Complete set and doNotPlay2 false, group 2 plays alone
		// and group 3 stays hidden.
		single.textAnim2Complete = true;
		single.doNotPlay2 = false;
		Player.Run(0.1f);
		single.startVoiceoverTextAnim();
		Player.Run(1.5f);
		Assert.True(single.textAnim2Complete);
		Assert.Equal(0f, single.textGroup3[0].color.a, 3);
		single.selectPlayType = VoiceoverTextController.playType.backToBack;
		single.startVoiceoverTextAnim();
		Player.Run(5.8f);
		Assert.Equal(1f, single.textGroup3[0].color.a, 3);
	}

	[Fact]
	public void FlowerMenuPausesAndClosesTheTopLayerFirst()
	{
		BloomManager bloom = Bloom(Narration());
		SceneMenu menu = bloom.sceneMenu.GetComponent<SceneMenu>();
		bloom.largeHint.transform.position = new Vector3(1, 3, 0);
		Player.Run(0.1f);

		bloom.toggle();
		Player.Run(1);
		Assert.True(DataManager.Instance.isPaused);
		Assert.True(bloom.buttons.All(b => b.gameObject.activeSelf));
		// Bloom sets buttonPath4[i] at y = i + 1, so the fourth button ends at y = 4.
		Assert.Equal(new Vector3(0, 4, 0), bloom.buttons[3].transform.position);
		Assert.Equal(0.75f, bloom.fader.color.a, 3);
		bloom.fadeToggle();
		Player.Run(1.5f);
		Assert.False(DataManager.Instance.isPaused);
		Assert.True(bloom.buttons.All(b => !b.gameObject.activeSelf));
		Assert.False(bloom.fader.gameObject.activeSelf);

		bloom.activateSceneMenu();
		Player.Run(1.5f);
		Assert.True(menu.state && bloom.buttons[0].gameObject.activeSelf);
		bloom.fadeToggle();
		Player.Run(1.5f);
		Assert.False(menu.state);
		Assert.True(bloom.buttons[0].gameObject.activeSelf);
		bloom.fadeToggle();
		Player.Run(1.5f);
		Assert.False(bloom.buttons[0].gameObject.activeSelf);

		bloom.toggle();
		Player.Run(1);
		bloom.activateHint();
		Player.Run(0.7f);
		Assert.True(bloom.hint.activeSelf);
		Assert.Equal(1f, bloom.hint.transform.localScale.x, 3);
		bloom.fadeToggle();
		Player.Run(1.5f);
		Assert.False(bloom.hint.activeSelf || DataManager.Instance.isPaused || bloom.buttons[0].gameObject.activeSelf);

		bloom.largeHint.transform.position = new Vector3(1, -2, 0);
		// The large hint is moved to y = -2 first; after closing, it is back at y = 3, where it
		// started.
		bloom.activateLargeHint();
		Player.Run(0.7f);
		Assert.True(bloom.hint.activeSelf && bloom.fader.gameObject.activeSelf);
		Assert.Equal(1f, bloom.hint.transform.localScale.x, 3);

		bloom.fadeToggle();
		Player.Run(1.5f);
		Assert.Equal(3f, bloom.largeHint.transform.position.y, 3);
		bloom.toggle();
		Player.Run(1);
		Assert.True(DataManager.Instance.isPaused);
		// activateStory(0) unpauses, hides the buttons and restarts the narration.
		bloom.activateStory(0);
		Player.Run(1.5f);
		Assert.False(DataManager.Instance.isPaused || bloom.buttons[1].gameObject.activeSelf);
		Assert.False(bloom.voiceOverText.textAnimsComplete);
	}

	[Fact]
	public void CreditsScrollFadeAndReturnToTheMainMenu()
	{
		Player.Load("Credits");
		Text line = null;
		// Build sets fade and a 1-second delay before CreditsManager wakes.
		var credits = Build<CreditsManager>(c =>
		{
			c.gameObject.AddComponent<Image>();
			line = new GameObject("line").AddComponent<Text>();
			line.transform.SetParent(c.transform);
			c.fade = true;
			c.delay = 1;
		});
		Image cover = credits.GetComponent<Image>();
		var trigger = new GameObject("trigger").AddComponent<BoxCollider2D>();
		trigger.isTrigger = true;
		trigger.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		trigger.transform.SetParent(credits.creditsScroll.transform);
		var ben = new GameObject("ben");
		ben.AddComponent<Animator>();
		ben.AddComponent<BoxCollider2D>();
		ben.transform.position = new Vector3(0, 3, 0);
		var character = ben.AddComponent<CreditsCharacterController>();
		character.triggerCharacters = trigger;
		character.buttercupAnim = credits.buttercupAnim;
		var last = new GameObject("last line", typeof(BoxCollider2D), typeof(Rigidbody2D));
		last.GetComponent<Rigidbody2D>().isKinematic = true;
		last.transform.SetParent(credits.creditsScroll.transform);
		var end = new GameObject("end", typeof(BoxCollider2D), typeof(CreditsEndCollider));
		end.transform.position = new Vector3(0, 6, 0);
		end.GetComponent<BoxCollider2D>().isTrigger = true;

		Player.Run(0.5f);
		Assert.Contains("Screen: Credits", Player.log);
		Player.Run(2.5f);
		Assert.True(credits.creditsScroll.transform.position.y > 2.5f);
		Animator anim = ben.GetComponent<Animator>();
		Assert.True(anim.GetBool("blowstart"));
		Player.Run(2);
		Assert.Equal(0f, cover.color.a);
		Assert.Equal(0f, line.color.a);
		Assert.True(anim.GetBool("blow") && credits.buttercupAnim.GetBool("point"));
		Player.Run(3.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
