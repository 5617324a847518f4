/*
 * Drives the middle pages of the story, Page8 through Page14, with one test per page. Each test
 * builds its page through Scene.Page, so the controller gets its narration, flower menu and page
 * signs before it wakes, while the test's own callback adds the scene objects that page needs. The
 * test then feeds input through Player and advances time with Player.Run. Input comes as
 * microphone samples from Hear, taps and touches, accelerometer frames from Shake, and drags from
 * Swipe. Animator flags, particle systems and logged events are checked stage by stage. The Page14
 * helpers Walker, Page14Photo and Grab build the walkers and photos and replay the animation
 * events that end each grab.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Inherits Scene, whose constructor resets Player before each test and whose Dispose fails the
/// test if the game's code threw.
/// </summary>
public class MiddlePageTests : Scene
{
	/// <summary>
	/// Page8 has three blow stages: the microphone first, then a tap on Benjamin once
	/// enableBenjaminTouch is sent, then the microphone again. Each stage should start its own
	/// dandelion emitter and leave more buttercup chains below y = 1: 2, then 4, then all 5.
	/// </summary>
	[Fact]
	public void Page8BlowsTheDandelionsInThreeStages()
	{
		// Set inside the setup callback so the test can send messages to Benjamin later, since the
		// controller is handed only his Animator.
		GameObject benjamin = null;
		Page8Controller page = Page<Page8Controller>("Page8", p =>
		{
			var floor = new GameObject("floor").AddComponent<BoxCollider2D>();
			floor.transform.position = new Vector3(0, -4, 0);
			floor.size = new Vector2(20, 1);
			// Five chains spaced 1.5 apart, from x = -6 to x = 0, all at y = 2; the later counts
			// of chains below y = 1 measure how many have dropped.
			p.buttercupChains = Enumerable.Range(0, 5).Select(i =>
			{
				var chain = new GameObject("chain" + i, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(AudioSource));
				chain.transform.position = new Vector3(-6 + 1.5f * i, 2, 0);
				chain.GetComponent<BoxCollider2D>().isTrigger = true;
				// With gravity off, a chain stays at y = 2 until something in the game changes it.
				chain.GetComponent<Rigidbody2D>().gravityScale = 0;
				var sparkle = new GameObject("sparkle", typeof(ParticleSystem));
				sparkle.transform.SetParent(chain.transform, false);
				// The chain is inactive while Page8ChainFall is added and filled, so its floor and
				// sparkles are set before it wakes, the same order Scene.Build keeps.
				chain.SetActive(false);
				var fall = chain.AddComponent<Page8ChainFall>();
				fall.floor = floor;
				fall.sparkles = new[] { sparkle.GetComponent<ParticleSystem>() };
				Fill(fall);
				chain.SetActive(true);
				return chain.GetComponent<Rigidbody2D>();
			}).ToArray();
			benjamin = new GameObject("Benjamin", typeof(Animator), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Page8benjaminController));
			// Kinematic so physics leaves Benjamin at (4, -2), where the second stage's tap is
			// aimed.
			benjamin.GetComponent<Rigidbody2D>().isKinematic = true;
			benjamin.transform.position = new Vector3(4, -2, 0);
			p.benjaminStopCollider = new GameObject("stop").AddComponent<BoxCollider2D>();
			p.benjaminStopCollider.isTrigger = true;
			p.benjaminStopCollider.transform.position = new Vector3(2.5f, -2, 0);
			benjamin.AddComponent<Page8CharacterController>().levelController = p;
			p.benjaminAnim = benjamin.GetComponent<Animator>();
			p.buttercupAnim = new GameObject("Buttercup", typeof(Animator), typeof(AudioSource)).GetComponent<Animator>();
			p.playerPromptBlow = new GameObject("blowPrompt", typeof(PositionRelativeToScreen));
		});
		// After 1.2 seconds the screen must be logged and Benjamin's collider disabled, so a tap
		// on him does nothing until touch is enabled.
		Player.Run(1.2f);
		Assert.Contains("Screen: Page8", Player.log);
		Assert.False(benjamin.GetComponent<BoxCollider2D>().enabled);

		// enableBlow is sent by hand, as an animation event would be. The 18.5 seconds that follow
		// without a blow let the large hint drop to the bloom image at y = 3.
		benjamin.SendMessage("enableBlow");
		Player.Run(18.5f);
		HintAtTheBloom(page.largeHint);
		// The same 200 Hz tone counts only when loud: at amplitude 0.05 blow stays false after a
		// second, while at 0.9 it is set within 0.2 seconds and the Interaction / Blow event is
		// logged.
		Hear(200, 0.05f);
		Player.Run(1);
		Assert.False(page.benjaminAnim.GetBool("blow"));
		Hear(200, 0.9f);
		Player.Run(0.2f);
		Assert.True(page.benjaminAnim.GetBool("blow"));
		Assert.Contains("Event: Interaction / Blow / Player blew microphone on Page 8 / 1", Player.log);
		Assert.True(page.dandelionEmitter1.isPlaying);
		// An empty sample array silences the microphone, so the first stage's tone is not still
		// playing when the next stage opens.
		Player.microphone = new float[0];
		Player.Run(3);
		// Three seconds after the first blow, two of the five chains are below y = 1.
		Assert.Equal(2, page.buttercupChains.Count(c => c.transform.position.y < 1));

		// Blow is cleared by hand so the next assertion can only pass if the tap sets it again.
		page.benjaminAnim.SetBool("blow", false);
		benjamin.SendMessage("enableBlow");
		benjamin.SendMessage("enableBenjaminTouch");
		Player.TapWorld(benjamin.transform.position);
		Assert.True(page.benjaminAnim.GetBool("blow"));
		Assert.True(page.dandelionEmitter2.isPlaying);
		Player.Run(3);
		Assert.Equal(4, page.buttercupChains.Count(c => c.transform.position.y < 1));

		// Third stage by microphone; after it, all five chains are below y = 1.
		benjamin.SendMessage("enableBlow");
		Hear(200, 0.9f);
		Player.Run(0.2f);
		Assert.True(page.dandelionEmitter3.isPlaying);
		Player.Run(3);
		Assert.Equal(5, page.buttercupChains.Count(c => c.transform.position.y < 1));
		Player.Run(10);
		// Ten seconds after the last stage, exactly one chain's sprite is hidden.
		Assert.Equal(1, page.buttercupChains.Count(c => !c.GetComponent<SpriteRenderer>().enabled));
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	/// <summary>
	/// Page9 expects the first tap to light no daisy and all seven to be lit within eight taps.
	/// Each lit daisy is counted by its daisyLightUpSFX entry in the log.
	/// </summary>
	[Fact]
	public void Page9TapsRaiseTheFlowersUntilTheSeventhLights()
	{
		Page9Controller page = Page<Page9Controller>("Page9", p =>
		{
			p.daisy1Sprites = Enumerable.Range(0, 12).Select(i => new Sprite { name = "d1-" + i }).ToArray();
			p.daisy2Sprites = Enumerable.Range(0, 12).Select(i => new Sprite { name = "d2-" + i }).ToArray();
			p.daisy3Sprites = Enumerable.Range(0, 12).Select(i => new Sprite { name = "d3-" + i }).ToArray();
			// One trail prefab is shared by all seven Page9MoveParticleAlongPath components; each
			// is later expected to hold its own clonedTrail.
			var trail = Player.Prefab("trail", typeof(ParticleSystem));
			SpriteRenderer[] flowers = Enumerable.Range(1, 7).Select(i =>
			{
				var flower = new GameObject("daisy" + i, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource));
				var move = flower.AddComponent<Page9MoveParticleAlongPath>();
				move.trail = trail;
				Fill(move);
				// p.daisies collects the Animators in the same order as the sprites daisy1 to
				// daisy7.
				p.daisies.Add(flower.GetComponent<Animator>());
				return flower.GetComponent<SpriteRenderer>();
			}).ToArray();
			p.daisy1 = flowers[0]; p.daisy2 = flowers[1]; p.daisy3 = flowers[2]; p.daisy4 = flowers[3];
			p.daisy5 = flowers[4]; p.daisy6 = flowers[5]; p.daisy7 = flowers[6];
			p.buttercupCry = new GameObject("Buttercup", typeof(Animator), typeof(BoxCollider2D)).GetComponent<Animator>();
			p.buttercupCry.gameObject.AddComponent<Page9CharacterController>().levelController = p;
		});
		Player.Run(1.5f);
		Assert.Contains("Screen: Page9", Player.log);
		Assert.True(page.buttercupCry.GetBool("cry"));

		int lit = 0;
		var litAfterTaps = new List<int>();
		// At most eight taps, each held 0.3 seconds at screen point (500, 400); the loop ends
		// early once seven sounds have been logged.
		for (int tap = 0; tap < 8 && lit < 7; tap++)
		{
			Player.TouchBegin(0, new Vector2(500, 400));
			Player.Run(0.3f);
			Player.TouchEnd(0);
			Player.Run(0.05f);
			// The count must never go down, and 1 must be among the counts. Taps logging 0, 1, 3,
			// 5 and 7 sounds end the loop after five taps and pass.
			int now = Player.log.Count(l => l == "Sound: daisyLightUpSFX");
			Assert.True(now >= lit);
			lit = now;
			litAfterTaps.Add(lit);
			if (tap == 0) Assert.Equal(0, lit);
		}
		Assert.Equal(7, lit);
		Assert.Contains(1, litAfterTaps);
		Assert.All(page.daisies, d => Assert.NotNull(d.GetComponent<Page9MoveParticleAlongPath>().clonedTrail));
		// Once all seven are lit, armpatAnim's ended flag is set.
		Assert.True(page.armpatAnim.GetBool("ended"));
		Player.Run(10);
		Assert.Equal(1, page.daisies.Count(d => !d.GetComponent<SpriteRenderer>().enabled));
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	static void Shake()
	{
		for (int i = 0; i < 6; i++)
		{
			Player.acceleration = new Vector3(i % 2 == 0 ? 1.5f : 0, 0, -1);
			Player.Frame();
		}
		Player.acceleration = new Vector3(0, 0, -1);
	}

	/// <summary>
	/// Three stages: a shake, a tap on the dandelion head, then another shake. Each should play its
	/// own dandelion particles. Once the daisy's animation sends daisyShakeComplete, the next daisy
	/// should be revealed.
	/// </summary>
	[Fact]
	public void Page10ShakesOrTapsTheDandelionInThreeStages()
	{
		Page10Controller page = Page<Page10Controller>("Page10", p =>
		{
			p.dandelionHead = new GameObject("dandelionHead", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			new GameObject("seeds", typeof(SpriteRenderer)).transform.SetParent(p.dandelionHead.transform);
			p.dandelionCollider = p.dandelionHead.gameObject.AddComponent<BoxCollider2D>();
			// Each daisy gets a Page10DaisyController linked back to the page through
			// levelController.
			Animator Daisy(string name)
			{
				var daisy = new GameObject(name, typeof(Animator), typeof(SpriteRenderer));
				daisy.AddComponent<Page10DaisyController>().levelController = p;
				return daisy.GetComponent<Animator>();
			}
			p.daisy1 = Daisy("daisy1");
			p.daisy2 = Daisy("daisy2");
			p.daisy3 = Daisy("daisy3");
			p.benjaminAnim = new GameObject("Benjamin", typeof(Animator), typeof(AudioSource)).GetComponent<Animator>();
			p.playerPromptShakePrefab = new GameObject("shakePrompt", typeof(PositionRelativeToScreen));
			p.particleTrail = Player.Prefab("trail", typeof(ParticleSystem));
			p.finalDaisy = Sparkling(new GameObject("finalDaisy", typeof(AudioSource), typeof(SpriteRenderer), typeof(Animator)));
		});
		Player.Run(1.5f);
		Assert.Contains("Screen: Page10", Player.log);
		// The second daisy starts hidden and is shown only after the first stage completes.
		Assert.False(page.daisy2.GetComponent<SpriteRenderer>().enabled);

		// The first shake sets Benjamin's blow flag in the same frame sequence; the first
		// particles play a second later.
		Shake();
		Assert.True(page.benjaminAnim.GetBool("blow"));
		Player.Run(1);
		Assert.True(page.dandelionParticles1.isPlaying);
		Player.Run(3);
		Assert.True(page.daisy1.GetBool("shake"));
		page.daisy1.SendMessage("daisyShakeComplete");
		Assert.True(page.daisy2.GetComponent<SpriteRenderer>().enabled);
		Assert.NotNull(GameObject.Find("trail(Clone)"));
		// A tap right after the first stage does nothing within a second, so dandelionParticles2
		// is still stopped. A second tap 1.5 seconds later starts the second stage.
		Player.TapWorld(page.dandelionHead.transform.position);
		Player.Run(1);
		Assert.False(page.dandelionParticles2.isPlaying);

		Player.Run(1.5f);
		Player.TapWorld(page.dandelionHead.transform.position);
		Player.Run(4);
		Assert.True(page.dandelionParticles2.isPlaying && page.daisy2.GetBool("shake"));
		page.daisy2.SendMessage("daisyShakeComplete");
		Assert.True(page.daisy3.GetComponent<SpriteRenderer>().enabled);

		Player.Run(2);
		// The third stage is a shake again; it plays dandelionParticles3 and disables the
		// dandelion head's sprite.
		Shake();
		Player.Run(1);
		Assert.True(page.dandelionParticles3.isPlaying);
		Assert.False(page.dandelionHead.enabled);
		Player.Run(5);
		Assert.True(page.benjaminAnim.GetBool("blowfinish"));
		// Five seconds on, Benjamin finishes blowing and the first end glow is over half opaque.
		Assert.True(page.endDaisiesGlow[0].color.a > 0.5f);
		Player.Run(8);
		Assert.False(page.finalDaisy.GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	/// <summary>
	/// A vertical drag at screen x = 500 starting at y = 384; a positive dy moves up, since screen
	/// y grows upward.
	/// </summary>
	static void Swipe(float dy)
	{
		Player.Drag(new Vector2(500, 384), new Vector2(500, 384 + dy), 6);
	}

	/// <summary>
	/// Tapping a daisy trigger grows the rows. After that only upward swipes count as jumps, the
	/// third jump lights the bulb, and Page12 loads.
	/// </summary>
	[Fact]
	public void Page11GrowsTheRowsThenThreeJumpsLightTheBulb()
	{
		Page11Controller page = Page<Page11Controller>("Page11", p =>
		{
			// Each trigger carries a child glow with its own Animator.
			BoxCollider2D Trigger(string name, float x)
			{
				var trigger = new GameObject(name, typeof(BoxCollider2D), typeof(Animator), typeof(Page11DaisyController));
				trigger.transform.position = new Vector3(x, 0, 0);
				new GameObject("glow", typeof(SpriteRenderer), typeof(Animator)).transform.SetParent(trigger.transform, false);
				return trigger.GetComponent<BoxCollider2D>();
			}
			p.daisyTrigger1 = Trigger("daisyTrigger1", -3);
			p.daisyTrigger2 = Trigger("daisyTrigger2", 3);
			p.lightbulbGlow = new GameObject("bulb", typeof(SpriteRenderer), typeof(BoxCollider2D));
			p.lightbulbGlow.transform.position = new Vector3(0, 4, 0);
			p.groundGlow.Add(new GameObject("glow", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
			p.randomTriggerPos.Add(new GameObject("prompt").transform);
			for (int i = 0; i < 3; i++) p.daisies.Add(new GameObject("grow" + i, typeof(Animator)).GetComponent<Animator>());
			p.buttercup = new GameObject("Buttercup", typeof(Animator)).GetComponent<Animator>();
			p.buttercup.gameObject.AddComponent<Page11ButtercupController>().levelController = p;
		});
		// Set after Build, once the controller is awake, picking the second left daisy and the
		// fourth right one. daisiesLeft and daisiesRight must already hold at least two and four
		// entries here.
		page.buttercupTrigger = page.daisiesLeft[1];
		page.bulbTrigger = page.daisiesRight[3];
		Player.Run(1.5f);
		Assert.Contains("Screen: Page11", Player.log);

		Player.TapWorld(page.daisyTrigger1.transform.position);
		// A single tap disables both triggers.
		Assert.False(page.daisyTrigger1.enabled || page.daisyTrigger2.enabled);
		Player.Run(2);
		Assert.True(page.buttercup.GetBool("lookup"));
		Assert.False(page.enableTouch);
		// Touch stays off through the growth and turns back on about seven seconds after the tap,
		// when the container holds 12 children.
		Player.Run(5);
		Assert.True(page.enableTouch);
		Assert.Equal(12, page.daisyParentContainer.childCount);

		// A downward swipe leaves jumpCounter at 0.
		Swipe(-200);
		Assert.Equal(0, page.jumpCounter);
		for (int jump = 1; jump <= 3; jump++)
		{
			Swipe(200);
			Assert.Equal(jump, page.jumpCounter);
			Assert.True(page.buttercup.GetBool("jump"));
			// The jump flag is cleared and enableTouch sent by hand, as the Buttercup animation
			// would. Each jump removes one of the three grow Animators from page.daisies, leaving
			// 3 - jump.
			page.buttercup.SetBool("jump", false);
			Player.Run(1.2f);
			Assert.Equal(3 - jump, page.daisies.Count);
			page.buttercup.SendMessage("enableTouch");
		}
		// After the third jump the bulb is fully opaque, and six seconds later Page12 is loaded.
		Assert.Equal(1f, page.lightbulbGlow.GetComponent<SpriteRenderer>().color.a);
		Player.Run(6);
		Assert.Equal("Page12", Application.loadedLevelName);
	}

	/// <summary>
	/// Three blow stages, in each of which a quiet tone must not blow. Stage 0 also waits for the
	/// large hint; stage 1 blows by tapping Benjamin, and stages 0 and 2 by a loud tone. Each stage
	/// shows its thought, then hides it.
	/// </summary>
	[Fact]
	public void Page12BlowsTheClocksIntoThreeThoughts()
	{
		GameObject benjamin = null;
		Page12Controller page = Page<Page12Controller>("Page12", p =>
		{
			benjamin = new GameObject("Benjamin", typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D));
			benjamin.AddComponent<Page12CharacterController>().levelController = p;
			p.benAnim = benjamin.GetComponent<Animator>();
			p.playerPromptBlow = new GameObject("blowPrompt", typeof(PositionRelativeToScreen));
			p.finalDaisyPrefabs = new[] { Sparkling(Player.Prefab("finalDaisy", typeof(AudioSource), typeof(SpriteRenderer))) };
		});
		Player.Run(1.5f);
		Assert.Contains("Screen: Page12", Player.log);
		Assert.True(page.benAnim.GetBool("blowstart"));
		// thoughts and emitters are indexed by stage, so stage 0 uses dandelionThought1 and
		// dandelionEmitter1.
		SpriteRenderer[] thoughts = { page.dandelionThought1, page.dandelionThought2, page.dandelionThought3 };
		ParticleSystem[] emitters = { page.dandelionEmitter1, page.dandelionEmitter2, page.dandelionEmitter3 };
		for (int stage = 0; stage < 3; stage++)
		{
			benjamin.SendMessage("enableBlow");
			Hear(200, 0.05f);
			Player.Run(0.5f);
			Assert.False(page.benAnim.GetBool("blow"));
			// Only the first stage waits 18 more seconds, for the large hint to reach the bloom
			// image.
			if (stage == 0) Player.Run(18);
			if (stage == 0) HintAtTheBloom(page.largeHint);
			if (stage == 1) Player.TapWorld(benjamin.transform.position);
			else Hear(200, 0.9f);
			Player.Run(0.2f);
			Assert.True(page.benAnim.GetBool("blow"));
			Player.microphone = new float[0];
			// blowDandelions is sent by hand, as the blow animation's event would be, and must
			// start the stage's emitter at once.
			benjamin.SendMessage("blowDandelions");
			Assert.True(emitters[stage].isPlaying);
			Player.Run(4.7f);
			// About 4.7 seconds later the thought is fully visible and Buttercup points; 2.8
			// seconds after that it is transparent again.
			Assert.Equal(1f, thoughts[stage].color.a);
			Assert.True(page.buttercupAnim.GetBool("point"));
			Player.Run(2.8f);
			Assert.Equal(0f, thoughts[stage].color.a);
		}
		Player.Run(8);
		Assert.False(GameObject.Find("finalDaisy(Clone)").GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	/// <summary>
	/// Each of the three crows flies. When tapped it stops being active, raises crowCount and drops
	/// its photo, which should settle near the ground. After all three, Buttercup looks up, the
	/// daisies grow and Page14 loads.
	/// </summary>
	[Fact]
	public void Page13TappingEachCrowDropsItsPhoto()
	{
		var ground = new GameObject[1];
		Page13Controller page = Page<Page13Controller>("Page13", p =>
		{
			// The crow sits under sky, flock and holder, with its photo as a child. Its three
			// waypoints at y = 3 are 5 apart and shift by 3 per crow, so crow 1 gets x = -8, -3
			// and 2.
			GameObject Crow(int i)
			{
				var sky = new GameObject("sky" + i);
				var flock = new GameObject("flock" + i);
				flock.transform.SetParent(sky.transform);
				var holder = new GameObject("crow holder" + i);
				holder.transform.SetParent(flock.transform);
				var crow = new GameObject("crow" + i, typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D));
				crow.GetComponent<BoxCollider2D>().isTrigger = true;
				crow.transform.SetParent(holder.transform);
				var photo = new GameObject("photo" + i, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer));
				photo.transform.SetParent(crow.transform);
				var controller = crow.AddComponent<Page13CharacterController>();
				controller.levelController = p;
				controller.photo = photo.GetComponent<Rigidbody2D>();
				controller.waypoints = new[] { -5f, 0f, 5f }.Select(x => new GameObject("waypoint") { transform = { position = new Vector3(x + 3 * i - 6, 3, 0) } }.transform).ToArray();
				Fill(controller);
				return crow;
			}
			p.crow1 = Crow(1);
			p.crow2 = Crow(2);
			p.crow3 = Crow(3);
			for (int i = 0; i < 3; i++)
			{
				p.daisies.Add(new GameObject("daisy" + i, typeof(Animator)).GetComponent<Animator>());
				p.daisyglows.Add(new GameObject("glow" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
			}
			// The ground's collider spans x = -10 to 10 and y = -4.5 to -3.5.
			ground[0] = new GameObject("ground", typeof(BoxCollider2D), typeof(Page13PhotoController));
			ground[0].GetComponent<BoxCollider2D>().size = new Vector2(20, 1);
			ground[0].transform.position = new Vector3(0, -4, 0);
		});
		Player.Run(1.5f);
		Assert.Contains("Screen: Page13", Player.log);
		GameObject[] crows = { page.crow1, page.crow2, page.crow3 };
		for (int i = 0; i < 3; i++)
		{
			var controller = crows[i].GetComponent<Page13CharacterController>();
			Assert.True(controller.activeCrow);
			Assert.True(crows[i].GetComponent<Animator>().GetBool("fly"));
			Player.Run(1);
			Player.TapWorld(crows[i].transform.position);
			Assert.False(controller.activeCrow);
			Assert.Equal(i + 1, page.crowCount);
			Player.Run(4);
			Rigidbody2D photo = controller.photo;
			// Within four seconds of the tap, the photo must be kinematic, asleep and between y =
			// -3.6 and -3.
			Assert.True(photo.isKinematic && photo.IsSleeping());
			Assert.InRange(photo.transform.position.y, -3.6f, -3f);
		}
		Player.Run(2);
		Assert.True(page.buttercupAnim.GetBool("lookup"));
		Assert.All(page.daisies, d => Assert.True(d.GetBool("grow")));
		Player.Run(8);
		Assert.Equal("Page14", Application.loadedLevelName);
	}

	/// <summary>
	/// A kinematic trigger character 0.4 wide at height 0, with one step clip and one grab clip.
	/// </summary>
	static Page14CharacterController Walker(Page14Controller page, string name, float x)
	{
		var walker = new GameObject(name, typeof(Animator), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(AudioSource));
		walker.transform.position = new Vector3(x, 0, 0);
		walker.GetComponent<BoxCollider2D>().isTrigger = true;
		walker.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 1);
		walker.GetComponent<Rigidbody2D>().isKinematic = true;
		var controller = walker.AddComponent<Page14CharacterController>();
		controller.levelController = page;
		controller.walkingSFXList.Add(new AudioClip { name = "step" });
		controller.grabSFXList.Add(new AudioClip { name = "grab" });
		return controller;
	}

	/// <summary>
	/// The photo sits under a frame and a holder and is registered in allPhotoChoices, which must
	/// be empty once every photo is collected.
	/// </summary>
	static BoxCollider2D Page14Photo(Page14Controller page, string name, float x)
	{
		var frame = new GameObject(name + " frame");
		var holder = new GameObject(name + " holder");
		holder.transform.SetParent(frame.transform);
		var photo = new GameObject(name, typeof(BoxCollider2D), typeof(Animator));
		photo.transform.SetParent(holder.transform);
		photo.transform.position = new Vector3(x, 0, 0);
		photo.GetComponent<BoxCollider2D>().isTrigger = true;
		photo.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 1);
		photo.AddComponent<Page14PhotoController>().levelController = page;
		page.allPhotoChoices.Add(photo.GetComponent<BoxCollider2D>());
		return photo.GetComponent<BoxCollider2D>();
	}

	/// <summary>Waits for the walker to reach its photo, then sends the grab events its animators would.</summary>
	static void Grab(Page14CharacterController walker)
	{
		// Waits up to 900 frames for reach1; the assertion after the loop fails the test if the
		// walker never reached its photo.
		for (int i = 0; i < 900 && !walker.GetComponent<Animator>().GetBool("reach1"); i++) Player.Frame();
		Assert.True(walker.GetComponent<Animator>().GetBool("reach1"));
		// Cleared before the grab so the next Grab call waits for a fresh reach.
		walker.GetComponent<Animator>().SetBool("reach1", false);
		// Read before the grab events, since deletePhoto removes the photo.
		Page14PhotoController photo = walker.currentPhoto;
		walker.SendMessage("timelineGrabbingPhoto");
		Assert.False(photo.collider2D.enabled);
		photo.SendMessage("deletePhoto");
		// One frame lets the destroy take effect; a destroyed UnityEngine.Object then compares as
		// false.
		Player.Frame();
		Assert.False(photo);
	}

	/// <summary>
	/// Benjamin and Buttercup take turns over nine photos. Benjamin takes his intro photo, then
	/// Buttercup the four first-wave photos, the first picked by the page and the rest by taps.
	/// Benjamin takes ben1, Buttercup the two second-wave photos, and Benjamin ben2.
	/// </summary>
	[Fact]
	public void Page14CollectsThePhotosInTurns()
	{
		Page14Controller page = Page<Page14Controller>("Page14", p =>
		{
			p.cameraMoveScript = Camera.main.gameObject.AddComponent<SmoothCamera2D>();
			p.benjaminAnim = Walker(p, "Benjamin", -9).GetComponent<Animator>();
			p.buttercupAnim = Walker(p, "Buttercup", -2).GetComponent<Animator>();
			// Buttercup stands still until the page has started; the test then gives her a
			// walkSpeed of 0.024.
			p.buttercupAnim.GetComponent<Page14CharacterController>().walkSpeed = 0;
			p.startPhotoBenChoices.Add(Page14Photo(p, "benIntro", -7));
			p.buttercupPhotoChoices.AddRange(new[] { 0f, 1.5f, 3f, 4.5f }.Select((x, i) => Page14Photo(p, "wave1-" + i, x)));
			p.startPhotoButtercupRandomChoice = p.buttercupPhotoChoices[0];
			p.benPhotoChoice1.Add(Page14Photo(p, "ben1", -6));
			p.buttercupPhotoChoicesWave2.AddRange(new[] { 2f, 5.5f }.Select((x, i) => Page14Photo(p, "wave2-" + i, x)));
			p.benPhotoChoice2.Add(Page14Photo(p, "ben2", -9.5f));
			p.daisy = new GameObject("daisy", typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D), typeof(SpriteRenderer));
			Fill(p.daisy.AddComponent<Page1DaisyController>());
			for (int c = 0; c < 5; c++) new GameObject("part" + c, typeof(SpriteRenderer)).transform.SetParent(p.daisy.transform);
			new GameObject("sparkle", typeof(ParticleSystem)).transform.SetParent(p.daisy.transform);
			p.particle = Player.Prefab("glow", typeof(ParticleSystem));
		});
		Page14CharacterController buttercup = page.buttercupCharController, benjamin = page.benjaminCharController;
		Player.Run(1.5f);
		Assert.Contains("Screen: Page14", Player.log);
		buttercup.walkSpeed = 0.024f;

		Grab(benjamin);
		Grab(buttercup);
		Assert.True(page.gameEnabled);
		Player.Run(16.5f);
		// The large hint reaches the bloom image after 16.5 seconds without a tap.
		HintAtTheBloom(page.largeHint);
		for (int i = 1; i < 4; i++)
		{
			Player.TapWorld(page.buttercupPhotoChoices[i].transform.position);
			Assert.Same(page.buttercupPhotoChoices[i], page.currentTargetPhoto);
			Grab(buttercup);
		}
		// After Buttercup's fourth photo the focus is expected back on Benjamin.
		Assert.Same(page.benjaminAnim.gameObject, page.characterInFocus);
		Grab(benjamin);
		// Iterates over a copy of the second wave while its photos are collected.
		foreach (BoxCollider2D photo in page.buttercupPhotoChoicesWave2.ToArray())
		{
			Player.TapWorld(photo.transform.position);
			Grab(buttercup);
		}
		Grab(benjamin);
		Assert.Empty(page.allPhotoChoices);
		// With every photo gone the daisy grows, and it is hidden eight seconds later.
		Assert.True(page.daisy.GetComponent<Animator>().GetBool("grow"));
		Player.Run(8);
		Assert.False(page.daisy.GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}
}
