/*
 * Plays Pages 1 to 7 end to end, one fact per page. Each fact passes a setup callback to Page that
 * supplies the prefabs and scene objects the controller needs. It then acts as a player would,
 * with taps, drags, flicks and touches converted through Camera.main, while stepping time. It
 * checks animator flags, colliders, counters, the screen log, the saved gameProgress and the page
 * signs at the end. Small builders create each page's daisies or photos, and Pattern watches Page
 * 6's petals flash.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EarlyPageTests : Scene
{

	/// <summary>
	/// This builder places six daisies on y = −2, two units apart, from x = −5 for i = 0 up to x =
	/// 5 for i = 5. Each is tagged daisy and carries five sprite children.
	/// </summary>
	static GameObject Page1Daisy(int i)
	{
		var daisy = new GameObject("daisy" + i, typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D));
		daisy.tag = "daisy";
		daisy.transform.position = new Vector3(-5 + 2 * i, -2, 0);
		Fill(daisy.AddComponent<Page1DaisyController>());
		for (int c = 0; c < 5; c++) new GameObject("part" + c, typeof(SpriteRenderer)).transform.SetParent(daisy.transform, false);
		return daisy;
	}

	[Fact]
	public void Page1CollectsTheDaisiesAndSavesProgress()
	{
		// Buttercup is created inside the setup callback, so it is captured into this local and
		// wired up after Page returns.
		GameObject buttercup = null;
		Page1Controller page = Page<Page1Controller>("Page1", p =>
		{
			buttercup = new GameObject("Buttercup", typeof(Animator), typeof(AudioSource));
			Camera.main.gameObject.AddComponent<SmoothCamera2D>();
			p.daisiesAlternate = Enumerable.Range(0, 6).Select(Page1Daisy).ToArray();
			p.particles = Player.Prefab("particles", typeof(ParticleSystem));
			p.buttercupAnim2 = buttercup.GetComponent<Animator>();
			// LevelMax 10 is the right-hand camera bound that the swipes below run into.
			p.moveCameraScript = new GameObject("camera control").AddComponent<MoveCameraByTouch>();
			p.moveCameraScript.LevelMax = 10;
			p.squirrel2TargetTree = new GameObject("tree2").transform;
			p.squirrel2TargetTree.SetParent(new GameObject("forest").transform);
		});
		var character = buttercup.AddComponent<Page1CharacterController>();
		character.levelController = page;
		Fill(character);
		var leaf = new GameObject("leaf", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(AudioSource));
		leaf.GetComponent<Rigidbody2D>().gravityScale = 0;
		leaf.GetComponent<BoxCollider2D>().isTrigger = true;
		leaf.transform.position = new Vector3(3, 2, 0);
		var leafController = Fill(leaf.AddComponent<treeLeafController>());
		leafController.leafSFX = leaf.GetComponent<AudioSource>();
		var ground = new GameObject("leaf ground collider", typeof(BoxCollider2D));
		ground.transform.position = new Vector3(3, -3, 0);

		// After 1.2 s only the first daisy has grown and is tappable; the next one still has its
		// collider off.
		Player.Run(1.2f);
		Assert.Contains("Screen: Page1", Player.log);
		Assert.True(page.daisiesAlternate[0].GetComponent<Animator>().GetBool("grow"));
		Assert.True(page.daisiesAlternate[0].GetComponent<Collider2D>().enabled);
		Assert.False(page.daisiesAlternate[1].GetComponent<Collider2D>().enabled);

		// Tapping the leaf must drop it toward the ground collider at y = −3, ending between −2.8
		// and −1.5 with zero velocity, which shows it has come to rest.
		Player.TapWorld(leaf.transform.position);
		Player.Run(3);
		Assert.InRange(leaf.transform.position.y, -2.8f, -1.5f);
		Assert.Equal(Vector2.zero, leaf.GetComponent<Rigidbody2D>().velocity);

		// Three leftward swipes overshoot, so the camera must stop at exactly LevelMax 10; three
		// rightward ones must bring it back to exactly 0.
		for (int i = 0; i < 3; i++) Player.Drag(new Vector2(900, 600), new Vector2(100, 600), 8);
		Player.Run(1);
		Assert.Equal(10f, Camera.main.transform.position.x);
		for (int i = 0; i < 3; i++) Player.Drag(new Vector2(100, 600), new Vector2(900, 600), 8);
		Player.Run(1);
		Assert.Equal(0f, Camera.main.transform.position.x);

		buttercup.SendMessage("enableGame");
		Player.Run(13.5f);
		HintAtTheBloom(page.largeHint);
		// Daisies 1 to 5 are collected in turn. Speed is zeroed before each tap, so reading 1
		// afterwards proves the tap set Buttercup walking. enableGame is sent again after each
		// collection, before the next tap.
		for (int i = 1; i < 6; i++)
		{
			Assert.True(page.daisiesAlternate[i].GetComponent<Animator>().GetBool("grow"));
			buttercup.GetComponent<Animator>().SetFloat("speed", 0);
			Player.TapWorld(page.daisiesAlternate[i].transform.position);
			Assert.Same(page.daisiesAlternate[i], page.currentDaisyClicked);
			Player.Run(2);
			Assert.Equal(1f, buttercup.GetComponent<Animator>().GetFloat("speed"));
			buttercup.SendMessage("enableGame");
		}
		// Six collected daisies close the daisy game, and 8 s later PlayerPrefs must hold progress
		// 2.
		Assert.Equal(6, page.daisiesCollected);
		Assert.False(page.daisyGameEnabled);
		Player.Run(8);
		Assert.Equal(2, PlayerPrefs.GetInt("gameProgress"));

		// Throwing the final daisy must set the next-page sign upright and hide the sixth daisy's
		// first sprite.
		buttercup.SendMessage("throwFinalDaisy");
		Player.Run(4);
		Assert.Equal(0f, Upright(page.nextPageSign), 2);
		Assert.False(page.daisiesAlternate[5].GetComponentInChildren<SpriteRenderer>().enabled);
	}

	static GameObject Page2Daisy(string name)
	{
		var daisy = new GameObject(name, typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
		// Each daisy sits under its own holder and has a sparkle child.
		daisy.transform.SetParent(new GameObject(name + " holder").transform);
		new GameObject("sparkle", typeof(ParticleSystem)).transform.SetParent(daisy.transform);
		Fill(daisy.AddComponent<page2DaisyController>());
		return daisy;
	}

	[Fact]
	public void Page2FlicksTheDaisiesIntoAChain()
	{
		Page2Controller page = Page<Page2Controller>("Page2", p =>
		{
			p.firstDaisyFlick = Page2Daisy("first");
			p.secondDaisyGameObject = Page2Daisy("second");
			p.thirdDaisyGameObject = Page2Daisy("third");
			p.finalDaisy = Page2Daisy("final");
			p.particles = Player.Prefab("particles", typeof(ParticleSystem));
			p.buttercup = new GameObject("Buttercup", typeof(Animator), typeof(AudioSource), typeof(page2ButtercupController)).GetComponent<Animator>();
		});
		// The two triggers are moved apart so each flick starts on a different spot.
		page.firstDaisyTrigger.transform.position = new Vector3(-4, 0, 0);
		page.thirdDaisyTrigger.transform.position = new Vector3(4, 0, 0);
		Player.Run(1.5f);
		Assert.Contains("Screen: Page2", Player.log);
		Assert.False(page.secondDaisyGameObject.GetComponent<SpriteRenderer>().enabled);

		// Order matters here. Flicking the second daisy first must do nothing, while the first
		// flick sets grab1 and freezes that daisy's animator.
		Flick(page.secondDaisyTrigger);
		Assert.False(page.buttercup.GetBool("grab2"));
		Flick(page.firstDaisyTrigger);
		Assert.True(page.buttercup.GetBool("grab1"));
		Assert.Equal(0f, page.firstDaisyFlick.GetComponent<Animator>().speed);
		// After 5.5 s Buttercup nods. Three seconds later the second daisy appears and the chain
		// container holds four children.
		Player.Run(5.5f);
		Assert.True(page.buttercup.GetBool("nod1"));
		Player.Run(3);
		Assert.True(page.secondDaisyGameObject.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(4, page.daisyParentContainer.childCount);

		// The second and third flicks must grow the chain to twelve children and two revealed
		// daisies. After that the final daisy hides, the bloom reaches full scale, both signs
		// stand and progress 3 is saved.
		Flick(page.secondDaisyTrigger);
		Player.Run(6.5f);
		Assert.True(page.thirdDaisyGameObject.GetComponent<SpriteRenderer>().enabled);
		Flick(page.thirdDaisyTrigger);
		Player.Run(6);
		Assert.Equal(12, page.daisyParentContainer.childCount);
		Assert.Equal(2, page.daisiesRevealed);
		Player.Run(6);
		Assert.False(page.finalDaisy.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(Vector3.one, page.BloomTransform.localScale);
		SignsUpright(page.prevPageSign, page.nextPageSign);
		Assert.Equal(3, PlayerPrefs.GetInt("gameProgress"));
	}

	[Fact]
	public void Page3ClearsTheRubbishThenThrowsTheDaisy()
	{
		Page3Controller page = Page<Page3Controller>("Page3", p =>
		{
			// Zero gravity keeps the scrunched rubbish from falling on its own, so its velocity
			// after release comes only from the throw.
			p.rubbishScrunched = Player.Prefab("scrunched", typeof(AudioSource), typeof(BoxCollider2D), typeof(Rigidbody2D));
			p.rubbishScrunched.GetComponent<Rigidbody2D>().gravityScale = 0;
			p.daisy = Player.Prefab("daisy", typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer), typeof(BoxCollider2D));
			p.daisy.tag = "daisy";
			new GameObject("sparkle", typeof(ParticleSystem)).transform.SetParent(p.daisy.transform);
			p.gameArea = new GameObject("gameArea", typeof(BoxCollider2D), typeof(Page3GameArea)).GetComponent<Collider2D>();
			p.gameArea.transform.position = new Vector3(50, 0, 0);
			p.roundabout = new GameObject("roundabout", typeof(Animator), typeof(BoxCollider2D), typeof(Page3RoundaboutController));
			p.roundabout.transform.position = new Vector3(5.5f, 3.5f, 0);
			p.buttercup = new GameObject("Buttercup", typeof(Animator));
			p.buttercup.AddComponent<Page3ButtercupController>().levelController = p;
		});
		// Nine tissues are spread along y = 2 from x = −5 in steps of 1.25, the last at x = 5.
		// Each gets a small collider so a touch lands on only one.
		GameObject[] tissues = { page.tissueEntranceTopLeft, page.tissueEntranceLeftPole, page.tissueEntranceTopRight, page.tissueEntranceRightPole, page.tissueToiletRoll, page.tissueGroundLeft, page.tissueGroundRight, page.tissueSlide, page.tissueSeesaw };
		for (int i = 0; i < tissues.Length; i++)
		{
			tissues[i].AddComponent<SpriteRenderer>();
			tissues[i].AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			tissues[i].transform.position = new Vector3(-5 + 1.25f * i, 2, 0);
		}
		// A two-vertex mesh under the top-left tissue carries a DistortBottom ripple. It must be
		// moving its vertices, and it must drop to scale 0 once every tissue is gone.
		var ripple = new GameObject("ripple", typeof(MeshFilter), typeof(MeshRenderer));
		ripple.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.one } };
		ripple.transform.SetParent(page.tissueEntranceTopLeft.transform);
		DistortBottom distort = ripple.AddComponent<DistortBottom>();
		new GameObject("holder").transform.SetParent(new GameObject("scene").transform);
		// Passing true keeps the tissue's world position when it is moved under holder.
		page.tissueEntranceTopLeft.transform.SetParent(GameObject.Find("holder").transform, true);
		new GameObject("sparkles", typeof(ParticleSystem)).transform.SetParent(page.tissueEntranceTopLeft.transform);
		Player.Run(1.5f);
		Assert.Contains("Screen: Page3", Player.log);
		Assert.NotEqual(Vector3.one, ripple.GetComponent<MeshFilter>().mesh.vertices[1]);

		Player.TapWorld(page.roundabout.transform.position);
		Assert.True(page.roundabout.GetComponent<Animator>().GetBool("shake"));

		// For each tissue, a touch hides it and spawns the scrunched copy at its spot. Dragging
		// 150 px down keeps the copy under the finger, and releasing throws it faster than 1
		// unit/s and destroys the tissue.
		foreach (GameObject tissue in tissues)
		{
			Vector2 start = Camera.main.WorldToScreenPoint(tissue.transform.position);
			Player.TouchBegin(0, start);
			Player.Frame();
			Assert.False(tissue.GetComponent<SpriteRenderer>().enabled);
			GameObject scrunched = page.instantiatedScrunched;
			Assert.Equal((Vector2)tissue.transform.position, (Vector2)scrunched.transform.position);
			Player.TouchMove(0, start - new Vector2(0, 150));
			Player.Frame();
			Assert.Equal((Vector2)Camera.main.ScreenToWorldPoint(start - new Vector2(0, 150)), (Vector2)scrunched.transform.position);
			Player.TouchEnd(0);
			Player.Run(0.5f);
			Assert.True(scrunched.GetComponent<Rigidbody2D>().velocity.magnitude > 1);
			Assert.False(tissue);
		}
		Assert.Equal(0f, distort.scale);
		// With every tissue thrown, the collected list is empty. Three seconds later all scrunched
		// clones are gone and the daisy has grown.
		Assert.Empty(page.rubbishCollectedList);
		Player.Run(3);
		Assert.Null(GameObject.Find("scrunched(Clone)"));
		GameObject daisy = GameObject.Find("daisy(Clone)");
		Assert.True(daisy.GetComponent<Animator>().GetBool("grow"));

		// The tap must start the walk; the test then sends walkToDaisyComplete directly.
		Player.TapWorld(daisy.transform.position);
		Assert.True(page.buttercup.GetComponent<Animator>().GetBool("walkToDaisy"));
		page.buttercup.SendMessage("walkToDaisyComplete");
		Player.Run(6);
		Assert.False(daisy.GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	[Fact]
	public void Page4PutsEachDaisyOnItsOutline()
	{
		// The collider is kept in a one-element array so the setup callback can assign it and the
		// checks below can read the same collider.
		var area = new BoxCollider2D[1];
		Page4Controller page = Page<Page4Controller>("Page4", p =>
		{
			area[0] = new GameObject("dontSpawnArea").AddComponent<BoxCollider2D>();
			// This 11 × 3 box at the origin marks a no-spawn zone covering x −5.5 to 5.5 and y
			// −1.5 to 1.5.
			area[0].size = new Vector2(11, 3);
			p.levelArea = new GameObject("levelArea").AddComponent<BoxCollider2D>();
			((BoxCollider2D)p.levelArea).size = new Vector2(13, 10);
			p.levelArea.transform.position = new Vector3(0, 0, 5);
			p.endGameParticles = Player.Prefab("endGameParticles", typeof(ParticleSystem));
			p.finalDaisyParticleTrail = Player.Prefab("trail", typeof(ParticleSystem));
			// Fourteen daisies are built, each paired with an outline through a shared tag, shape0
			// to shape13. The outlines sit in two rows of seven from x −4.5 to 4.5, at y 0.8 and
			// −0.8.
			for (int i = 0; i < 14; i++)
			{
				var daisy = new GameObject("daisy" + i, typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D), typeof(Rigidbody2D));
				daisy.tag = "shape" + i;
				daisy.GetComponent<BoxCollider2D>().isTrigger = true;
				daisy.GetComponent<Rigidbody2D>().isKinematic = true;
				daisy.GetComponent<SpriteRenderer>().enabled = false;
				var spread = daisy.AddComponent<SpreadDaisies>();
				spread.levelController = p;
				spread.dontSpawnArea = area[0];
				spread.matchParticles = Player.Prefab("match", typeof(ParticleSystem));
				Fill(spread);
				p.daisies.Add(spread);
				var outline = new GameObject("outline" + i, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(colliderController));
				outline.tag = daisy.tag;
				outline.transform.position = new Vector3(-4.5f + 1.5f * (i % 7), i < 7 ? 0.8f : -0.8f, 0);
			}
		});
		var shown = new Dictionary<SpreadDaisies, Vector3>();
		// For 90 frames the test records where each daisy is when its renderer first turns on, so
		// it can later confirm that none moves after being shown.
		for (int f = 0; f < 90; f++)
		{
			Player.Frame();
			foreach (SpreadDaisies daisy in page.daisies.Where(d => d.renderer.enabled && !shown.ContainsKey(d))) shown[daisy] = daisy.transform.position;
		}
		Player.Run(1);
		Assert.Contains("Screen: Page4", Player.log);
		// The page must keep 10 of the 14 daisies. Each must stay where it appeared, lie wholly
		// outside the no-spawn box on at least one side, and have its collider enabled.
		Assert.Equal(10, page.daisies.Count);
		foreach (SpreadDaisies daisy in page.daisies)
		{
			Assert.Equal(shown[daisy], daisy.transform.position);
			Bounds shape = daisy.collider2D.bounds, spawnless = area[0].bounds;
			Assert.True(shape.min.x > spawnless.max.x || shape.max.x < spawnless.min.x || shape.min.y > spawnless.max.y || shape.max.y < spawnless.min.y);
			Assert.True(daisy.collider2D.enabled);
		}
		Player.Run(17.5f);
		HintAtTheBloom(page.largeHint);

		// Each pass drags the first daisy whose collider is still enabled, by way of (0, −4.5),
		// onto the outline sharing its tag; the outline is found by excluding the dragged object
		// itself. After release the daisy must sit exactly on the outline with its collider off.
		while (page.daisies.Any(d => d.GetComponent<Collider2D>().enabled))
		{
			SpreadDaisies next = page.daisies.First(d => d.GetComponent<Collider2D>().enabled);
			Player.TouchBegin(0, Camera.main.WorldToScreenPoint(next.transform.position));
			Player.Run(0.2f);
			Collider2D dragged = page.dragObject;
			GameObject outline = GameObject.FindGameObjectsWithTag(dragged.tag).First(o => o != dragged.gameObject);
			Player.TouchMove(0, Camera.main.WorldToScreenPoint(new Vector3(0, -4.5f, 0)));
			Player.Run(0.1f);
			Player.TouchMove(0, Camera.main.WorldToScreenPoint(outline.transform.position));
			Player.Run(0.1f);
			Player.TouchEnd(0);
			Player.Run(1.5f);
			Assert.False(dragged.enabled);
			Assert.Equal((Vector2)outline.transform.position, (Vector2)dragged.transform.position);
		}
		// Once all daisies are placed the end particles must exist, and 12 s later both signs must
		// be upright.
		Assert.NotNull(GameObject.Find("endGameParticles(Clone)"));
		Player.Run(12);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	[Fact]
	public void Page5LightsEachDaisyOnceUnderTheFinger()
	{
		Page5Controller page = Page<Page5Controller>("Page5", p =>
		{
			// The daisies form two groups of three, at x −3, −2, −1 and 1, 2, 3, all on y = 0,
			// each with a half-unit collider.
			p.daisyGroup = new GameObject[2];
			for (int g = 0; g < 2; g++)
			{
				p.daisyGroup[g] = new GameObject("group" + g);
				for (int i = 0; i < 3; i++)
				{
					var daisy = new GameObject("daisy" + g + i, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource));
					daisy.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
					daisy.transform.position = new Vector3(g * 4 - 3 + i, 0, 0);
					daisy.transform.SetParent(p.daisyGroup[g].transform);
				}
				p.promptSpawnPosition.Add(new GameObject("prompt" + g).transform);
			}
			p.smile = new GameObject("smile", typeof(Animator), typeof(AudioSource)).GetComponent<Animator>();
			p.endGameParticleTrails = new GameObject("trails");
			var trails = p.endGameParticleTrails.AddComponent<MoveParticleAlongPath>();
			trails.trail = Player.Prefab("trail", typeof(ParticleSystem));
			Fill(trails);
			p.finalDaisyPrefab = Sparkling(Player.Prefab("finalDaisy", typeof(AudioSource), typeof(SpriteRenderer)));
		});
		SpriteRenderer[] daisies = page.daisyGroup.SelectMany(g => g.GetComponentsInChildren<SpriteRenderer>()).ToArray();
		Player.Run(3);
		Assert.Contains("Screen: Page5", Player.log);
		// After 3 s every daisy must sit dimmed at alpha 0.25.
		Assert.All(daisies, d => Assert.Equal(0.25f, d.color.a, 2));

		// Two full sweeps from x −3.5 to 3.5 cross each daisy twice, yet only six touch sounds may
		// play, because each daisy lights once.
		for (int pass = 0; pass < 2; pass++)
			Player.Drag(Camera.main.WorldToScreenPoint(new Vector3(-3.5f, 0, 0)), Camera.main.WorldToScreenPoint(new Vector3(3.5f, 0, 0)), 60);
		Assert.Equal(6, Player.log.Count(l => l.StartsWith("Sound: daisyTouchSFX")));
		Assert.All(daisies, d => Assert.Equal(1f, d.color.a, 1));
		// Lighting all six must start the smile and clone the particle trail. The grass must be
		// full by 3.5 s, and the final daisy must hide 10 s later.
		Assert.Equal(1f, page.smile.speed);
		Assert.NotNull(page.endGameParticleTrails.GetComponent<MoveParticleAlongPath>().clonedTrail);
		Player.Run(3.5f);
		Assert.Equal(1f, page.grass.color.a, 1);
		Player.Run(10);
		Assert.False(GameObject.Find("finalDaisy(Clone)").GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	/// <summary>Watches the petals flash, as the player does, until the game waits for taps.</summary>
	static GameObject[] Pattern(Page6Controller page)
	{
		// Petals are recorded in the order they first grow past scale 1.01, each at most once.
		var seen = new System.Collections.Generic.List<GameObject>();
		Player.Run(0.4f);
		// The watch gives up after 600 frames. Otherwise it ends once at least one petal has
		// flashed and gameEnabled is true.
		for (int i = 0; i < 600 && (seen.Count == 0 || !page.gameEnabled); i++)
		{
			Player.Frame();
			seen.AddRange(page.petals.Where(p => p.transform.localScale.x > 1.01f && !seen.Contains(p)));
		}
		return seen.ToArray();
	}

	[Fact]
	public void Page6RepeatsThePatternThreeTimesToDropTheRope()
	{
		Page6Controller page = Page<Page6Controller>("Page6", p =>
		{
			// Five petals sit in a row at y = 1, from x −4 to 4 in steps of 2.
			p.petals = Enumerable.Range(0, 5).Select(i =>
			{
				var petal = new GameObject("petal" + i, typeof(BoxCollider2D), typeof(AudioSource), typeof(SpriteRenderer));
				petal.transform.position = new Vector3(-4 + 2 * i, 1, 0);
				return petal;
			}).ToArray();
			p.daisyAnim = Sparkling(new GameObject("daisyTimer", typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer))).GetComponent<Animator>();
			p.daisyAnim.gameObject.AddComponent<Page6DaisyTimerAnim>().levelController = p;
			p.ropeRenderer = new GameObject("Rope", typeof(LineRenderer)).AddComponent<RopeRenderer>();
			// Nine kinematic rope points lie along y = −2 from x −4 to 4. The last one must turn
			// non-kinematic and fall when the rope drops.
			p.ropeRenderer.linePoints = Enumerable.Range(0, 9).Select(i =>
			{
				var point = new GameObject("point" + i, typeof(Rigidbody2D));
				point.GetComponent<Rigidbody2D>().isKinematic = true;
				point.transform.position = new Vector3(-4 + i, -2, 0);
				return point.transform;
			}).ToArray();
			p.daisyParticleTrail = Player.Prefab("trail", typeof(ParticleSystem));
			p.buttercupTextCounterStrikethrough = new GameObject("strike", typeof(SpriteRenderer));
		});
		Player.Run(1.5f);
		Assert.Contains("Screen: Page6", Player.log);
		// The line renderer's first vertex must match the first rope point.
		Assert.Equal(new Vector3(-4, -2, 0), page.ropeRenderer.GetComponent<LineRenderer>().GetPosition(0));

		page.daisyAnim.SendMessage("animInComplete");
		foreach (string tally in new[] { "|", "||", "|||" })
		{
			GameObject[] pattern = Pattern(page);
			Assert.Equal(3, pattern.Length);
			// On the second round a wrong petal, any petal other than the pattern's first, is
			// tapped. Input must turn off and the pattern replays, so it is watched again before
			// being tapped correctly.
			if (tally == "||")
			{
				Player.TapWorld(page.petals.First(p => p != pattern[0]).transform.position);
				Assert.False(page.gameEnabled);
				pattern = Pattern(page);
			}
			foreach (GameObject petal in pattern)
			{
				Player.TapWorld(petal.transform.position);
				Player.Run(0.3f);
			}
			// Each correct round must add one bar to the tally text, from | up to |||.
			Assert.Equal(tally, page.buttercupTextCounter.text);
		}
		// After the third round the rope's end point must fall below y −2.5 and the drop flag must
		// be set. Eight seconds later the daisy timer must be hidden and the signs upright.
		Player.Run(2);
		Rigidbody2D end = page.ropeRenderer.linePoints[8].GetComponent<Rigidbody2D>();
		Assert.False(end.isKinematic);
		Assert.True(end.transform.position.y < -2.5f);
		Assert.True(page.buttercupAnim.GetBool("drop"));
		Player.Run(8);
		Assert.False(page.daisyAnim.GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	static GameObject Photo(int camera, Vector3 from)
	{
		// Each photo lives under its own holder prefab named by camera index, with a two-vertex
		// mesh and two rip halves as children 0 and 1.
		var holder = Player.Prefab("photo" + camera, typeof(AudioSource));
		var photo = new GameObject("photo", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider), typeof(DynamicObjectProperties));
		photo.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0) } };
		photo.transform.SetParent(holder.transform);
		var move = photo.AddComponent<PhotoMove>();
		// The int index 0 to 3 is cast directly to PhotoEmitCameraPosition, and the same index
		// picks the spawn point.
		move.myPhotoEmitCameraPosition = (PhotoMove.PhotoEmitCameraPosition)camera;
		// Three waypoints rise one unit at a time from the spawn point.
		move.waypointArray = new[] { from, from + new Vector3(0, 1, 0), from + new Vector3(0, 2, 0) }.Select(v => new GameObject("waypoint") { transform = { position = v } }.transform).ToArray();
		foreach (string side in new[] { "PhotoRipLeft", "PhotoRipRight" }) new GameObject(side, typeof(SpriteRenderer)).transform.SetParent(photo.transform);
		return holder;
	}

	[Fact]
	public void Page7SlicesThePhotosUntilEveryCameraBreaks()
	{
		Vector3[] spawn = { new Vector3(-3, 1, 0), new Vector3(3, 1, 0), new Vector3(-3, -3, 0), new Vector3(3, -3, 0) };
		Page7Controller page = Page<Page7Controller>("Page7", p =>
		{
			p.photoCount = 3;
			p.touchTrail = new GameObject("touchTrail", typeof(TrailRenderer));
			p.touchTrailParticles = new GameObject("touchTrailParticles", typeof(ParticleSystem));
			p.photos = Enumerable.Range(0, 4).Select(i => Photo(i, spawn[i])).ToArray();
			p.photoTopLeftSpawnPos = new GameObject("topLeftSpawn") { transform = { position = spawn[0] } }.transform;
			p.photoTopRightSpawnPos = new GameObject("topRightSpawn") { transform = { position = spawn[1] } }.transform;
			p.photoBottomLeftSpawnPos = new GameObject("bottomLeftSpawn") { transform = { position = spawn[2] } }.transform;
			p.photoBottomRightSpawnPos = new GameObject("bottomRightSpawn") { transform = { position = spawn[3] } }.transform;
			Animator Camera(string name)
			{
				var camera = new GameObject(name, typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
				camera.GetComponent<SpriteRenderer>().sprite = new Sprite { texture = new Texture2D(100, 100) };
				return camera.GetComponent<Animator>();
			}
			p.photoTopLeftCamera = Camera("topLeftCamera");
			p.photoTopRightCamera = Camera("topRightCamera");
			p.photoBottomLeftCamera = Camera("bottomLeftCamera");
			p.photoBottomRightCamera = Camera("bottomRightCamera");
			p.daisies = Enumerable.Range(0, 2).Select(i =>
			{
				var daisy = Sparkling(Player.Prefab("daisy", typeof(AudioSource), typeof(SpriteRenderer), typeof(PositionRelativeToScreen), typeof(Animator), typeof(Page7DaisyAnimator)));
				return daisy;
			}).ToArray();
		});
		Player.Run(1.2f);
		Assert.Contains("Screen: Page7", Player.log);
		// The bottom-left camera starts at local (−7, −2, 0) and must reach zero by 8.2 s, while
		// the top-left one is still at (−6, −2, 0).
		Assert.Equal(new Vector3(-7, -2, 0), page.photoBottomLeftCamera.transform.localPosition);
		Player.Run(7);
		Assert.Equal(Vector3.zero, page.photoBottomLeftCamera.transform.localPosition);
		Assert.Equal(new Vector3(-6, -2, 0), page.photoTopLeftCamera.transform.localPosition);

		bool first = true;
		// The loop runs at most 300 steps of 0.1 s. Each step finds an unbroken photo and swipes
		// from the screen origin across it. The cut photo must be broken, hidden, and showing both
		// rip halves.
		for (int i = 0; i < 300 && page.photoTopLeftCounter + page.photoTopRightCounter < 6; i++)
		{
			Player.Run(0.1f);
			PhotoMove photo = Object.FindObjectsOfType<PhotoMove>().FirstOrDefault(m => !m.isBroken);
			if (photo == null) continue;
			Player.TouchBegin(0, Vector2.zero);
			Player.Frame();
			Player.TouchMove(0, Camera.main.WorldToScreenPoint(photo.transform.position));
			Player.Frame();
			Player.TouchEnd(0);
			Player.Frame();
			Assert.True(photo.isBroken);
			Assert.False(photo.renderer.enabled);
			Assert.True(photo.transform.GetChild(0).renderer.enabled && photo.transform.GetChild(1).renderer.enabled);
			// The first time the bottom counters reach 6, the bottom-left camera must flag
			// malfunctionEnd while the top counters are still 0, so the bottom cameras finish
			// before the top ones start.
			if (first && page.photoBottomLeftCounter + page.photoBottomRightCounter == 6)
			{
				first = false;
				Assert.True(page.photoBottomLeftCamera.GetBool("malfunctionEnd"));
				Assert.Equal(0, page.photoTopLeftCounter + page.photoTopRightCounter);
			}
		}
		// first being false proves that checkpoint was reached. The top cameras must then end at 3
		// each, matching photoCount.
		Assert.False(first);
		Assert.Equal(3, page.photoTopLeftCounter);
		Assert.Equal(3, page.photoTopRightCounter);
		// Twelve seconds later the final daisy must be hidden and both signs upright.
		Player.Run(12);
		Assert.False(page.finalDaisy.GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}
}
