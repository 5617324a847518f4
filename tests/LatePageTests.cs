/*
 * Plays the later story pages through from start to finish. Every test builds a page controller
 * through Page<T> and wires hand-made game objects into its fields inside the setup lambda. It
 * then runs frames and feeds taps, drags, tilts and animator messages through Player. Steps that
 * wait on animation are moved on by hand with SendMessage, Until or Play. Every test ends with
 * SignsUpright on the page signs. The helpers At, Until, WindUp, Piece and DragTo build the
 * objects and gestures that several tests share.
 */
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;

public class LatePageTests : Scene
{
	[Fact]
	public void Page15FindsTheBedroomsEightThings()
	{
		Page15Controller page = Page<Page15Controller>("Page15", p =>
		{
			// The eight names map by index to the controller fields set below, so reordering this
			// array changes which collider each field gets.
			string[] names = { "lamp", "snowglobe", "flowerLeft", "flowerRight", "teddy", "daisiesBackLeft", "daisiesBackRight", "daisiesFront" };
			BoxCollider2D[] things = names.Select((n, i) =>
			{
				var thing = new GameObject(n, typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
				// Places the things 1.5 units apart along x, from -5.25 for index 0 to 5.25 for
				// index 7. With the default 1x1 box collider this leaves gaps, so a tap at one
				// centre hits only that thing.
				thing.transform.position = new Vector3(-5.25f + 1.5f * i, 0, 0);
				return thing.GetComponent<BoxCollider2D>();
			}).ToArray();
			p.lamp = things[0]; p.snowglobe = things[1]; p.flowerLeft = things[2]; p.flowerRight = things[3];
			p.teddy = things[4]; p.daisiesBackLeft = things[5]; p.daisiesBackRight = things[6]; p.daisiesFront = things[7];
			// The snowglobe's particle system is found later with GetComponentInChildren, so it
			// must be a child of the snowglobe.
			new GameObject("snow", typeof(ParticleSystem)).transform.SetParent(p.snowglobe.transform);
			p.glowStartColor = new Color(1, 1, 1, 0);
			p.glowEndColor = Color.white;
			p.buttercupArm = new GameObject("arm", typeof(Animator), typeof(AudioSource)).GetComponent<Animator>();
			var finalDaisy = Sparkling(new GameObject("finalDaisy", typeof(AudioSource), typeof(SpriteRenderer)));
			p.finalDaisiesList.Add(finalDaisy);
		});
		// Lets the page's opening run before any input; the screen log entry confirms the page
		// started.
		Player.Run(1.5f);
		Assert.Contains("Screen: Page15", Player.log);

		// The snowglobe is left out because it answers shaking, not taps. Each tapped thing must
		// disable its collider so it cannot be found twice.
		foreach (BoxCollider2D thing in new[] { page.lamp, page.flowerLeft, page.flowerRight, page.teddy, page.daisiesBackLeft, page.daisiesBackRight, page.daisiesFront })
		{
			Player.TapWorld(thing.transform.position);
			Assert.False(thing.enabled);
		}
		// Tapping an already found lamp must not play its sound again, so the log still holds
		// exactly one lampSFX entry.
		Player.TapWorld(page.lamp.transform.position);
		Assert.Single(Player.log, "Sound: lampSFX");
		Assert.True(page.lamp.GetComponent<Animator>().GetBool("shake") && page.teddy.GetComponent<Animator>().GetBool("smile"));
		// After 1.2 seconds the front daisies have faded to full alpha, but the arm is not
		// pointing yet because the snowglobe is still unfound.
		Player.Run(1.2f);
		Assert.Equal(1f, page.daisiesFront.GetComponent<SpriteRenderer>().color.a, 1);
		Assert.False(page.buttercupArm.GetBool("point"));

		// A sideways acceleration of 2 held for 0.1 seconds counts as a shake. Resetting to (0, 0,
		// -1) afterwards keeps later frames from reading more shaking.
		Player.acceleration = new Vector3(2, 0, -1);
		Player.Run(0.1f);
		Player.acceleration = new Vector3(0, 0, -1);
		Assert.True(page.snowglobe.GetComponent<Animator>().GetBool("shake"));
		Assert.True(page.snowglobe.GetComponentInChildren<ParticleSystem>().emissionRate > 0);
		// With all eight found, the glows pass half alpha within a second and the arm points half
		// a second later.
		Player.Run(1);
		Assert.Contains(page.glows, g => g.color.a > 0.5f);
		Player.Run(0.5f);
		Assert.True(page.buttercupArm.GetBool("point"));
		Player.Run(8);
		Assert.False(page.finalDaisiesList[0].GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	/// <summary>
	/// Creates a named object at (x, y, 0), adds T to it and returns that component.
	/// </summary>
	static T At<T>(string name, float x, float y) where T : Component
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		return go.AddComponent<T>();
	}

	/// <summary>Runs until the animator's trigger is set, as the clip would start.</summary>
	static void Until(Animator anim, string trigger)
	{
		// Gives up after 600 frames, so a trigger that is never set fails the assertion instead of
		// looping forever. Clearing the trigger afterwards means the next wait on it sees only a
		// fresh set.
		for (int i = 0; i < 600 && !anim.GetBool(trigger); i++) Player.Frame();
		Assert.True(anim.GetBool(trigger));
		anim.SetBool(trigger, false);
	}

	[Fact]
	public void Page16ThrowsThreeDaisiesThenLiftsTheSwingSeats()
	{
		Page16Controller page = Page<Page16Controller>("Page16", p =>
		{
			var buttercup = At<Animator>("Buttercup", 4, 0);
			buttercup.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 1);
			buttercup.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
			buttercup.gameObject.AddComponent<AudioSource>();
			// The character controller reports back to the page through levelController, so this
			// must be set before the page runs.
			buttercup.gameObject.AddComponent<Page16CharacterController>().levelController = p;
			p.buttercupAnim = buttercup;
			p.buttercupStop = At<BoxCollider2D>("buttercupStop", 2, 0);
			p.seatLeftTrigger = At<BoxCollider2D>("seatLeftTrigger", -1, 0);
			p.seatRightTrigger1 = At<BoxCollider2D>("seatRightTrigger1", 2.5f, 0);
			p.seatRightTrigger2 = At<BoxCollider2D>("seatRightTrigger2", 4.5f, 0);
			p.seatLeftCollider = At<BoxCollider2D>("seatLeft", -1, 3);
			p.seatRightCollider = At<BoxCollider2D>("seatRight", 3.5f, 3);
			// The stop and seat colliders are made triggers, so the walking character passes
			// through them and raises trigger events instead of colliding.
			foreach (Collider2D trigger in new Collider2D[] { p.buttercupStop, p.seatLeftTrigger, p.seatRightTrigger1, p.seatRightTrigger2 }) trigger.isTrigger = true;
			p.throwPath1Daisy = new GameObject("throw1", typeof(AudioSource));
			p.throwPath2Daisy = new GameObject("throw2", typeof(AudioSource));
			p.throwPath3Daisy = new GameObject("throw3", typeof(AudioSource));
			p.throwDaisyInHand1 = new GameObject("hand1", typeof(SpriteRenderer));
			p.throwDaisyInHand2 = new GameObject("hand2", typeof(SpriteRenderer));
			p.throwDaisyInHand3 = new GameObject("hand3", typeof(SpriteRenderer));
			p.daisiesGround.AddRange(Enumerable.Range(0, 3).Select(i => new GameObject("ground daisy" + i)));
			p.finalDaisy = Sparkling(new GameObject("finalDaisy", typeof(AudioSource), typeof(SpriteRenderer)));
		});
		Animator buttercup = page.buttercupAnim;
		Player.Run(1.5f);
		Assert.Contains("Screen: Page16", Player.log);

		// The first throw starts from kneeling without a tap. Clicks 2 and 3 each need a tap on
		// the character, and countClicks must equal the click number.
		Until(buttercup, "kneel");
		foreach (int click in new[] { 1, 2, 3 })
		{
			if (click > 1)
			{
				Player.TapWorld(buttercup.transform.position);
				Assert.Equal(click, page.countClicks);
			}
			// These three messages take one throw from showing the daisy in hand, through throwing
			// it, to completing it. After each throw, path animator click-1 must be unravelling;
			// for example, click 2 checks throwPath2Anim.
			buttercup.SendMessage("revealDaisyInHand");
			buttercup.SendMessage("triggerThrowDaisy");
			Player.Run(2);
			Assert.True(new[] { page.throwPath1Anim, page.throwPath2Anim, page.throwPath3Anim }[click - 1].GetBool("unravel"));
			buttercup.SendMessage("throwDaisyComplete");
		}
		// Once the third throw completes, the character gets up.
		Assert.True(buttercup.GetBool("getup"));

		// The right seat appears twice because it is lifted twice, on its left side and then its
		// right, matching the three bools in lifts.
		Collider2D[] seats = { page.seatLeftCollider, page.seatRightCollider, page.seatRightCollider };
		string[] lifts = { "liftleft", "liftrightleft", "liftrightright" };
		for (int lift = 0; lift < 3; lift++)
		{
			Player.TapWorld(seats[lift].transform.position);
			Assert.Same(seats[lift].gameObject, page.targetSeat);
			// The third lift goes straight to crouchlift2 while the character is already at the
			// right seat. The first two lifts need a turn and then a crouch first.
			if (lift == 2) Until(buttercup, "crouchlift2");
			else
			{
				Until(buttercup, "turnr2l");
				buttercup.SendMessage("triggerCrouchLift");
				Until(buttercup, "crouchlift1");
			}
			// liftSeat sets this lift's bool on the seat animator. Lift 0 checks liftleft on the
			// left seat, and lifts 1 and 2 check the right seat.
			buttercup.SendMessage("liftSeat");
			Animator seat = lift == 0 ? page.seatLeftAnim : page.seatRightAnim;
			Assert.True(seat.GetBool(lifts[lift]));
			buttercup.SendMessage("liftComplete");
		}
		Player.Run(1);
		// After the lifts, the three ground daisies end under daisiesGroundParent and one daisy
		// ends under the back left vines parent.
		Assert.Equal(3, page.daisiesGroundParent.childCount);
		Assert.Equal(1, page.daisiesVinesParentBackLeft.childCount);
		Player.Run(9);
		Assert.False(page.finalDaisy.GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	[Fact]
	public void Page17CatchesFiveDaisiesInTheBag()
	{
		Page17Controller page = Page<Page17Controller>("Page17", p =>
		{
			// minMax bounds the character's x, so tilting left pins it at -5 and tilting right
			// pins it at 2.5.
			p.minMax = new Vector2(-5, 2.5f);
			p.daisyScoreArray = Enumerable.Range(0, 5).Select(i => new GameObject("score" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray();
			p.daisyScoreArrayGlow = Enumerable.Range(0, 5).Select(i => new GameObject("glow" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray();
			p.buttercupAnim = new GameObject("Buttercup", typeof(Animator)).GetComponent<Animator>();
			var bag = At<BoxCollider2D>("bag", 0, -2);
			bag.isTrigger = true;
			bag.size = new Vector2(2, 0.5f);
			// The bag is parented to the character, so it moves with tilting and is child 0 of the
			// character, where caught daisies are counted.
			bag.transform.SetParent(p.buttercupAnim.transform, true);
			var catcher = bag.gameObject.AddComponent<Page17BagCollider>();
			catcher.levelController = p;
			catcher.bagTransform = bag.transform;
			// The wide floor lies below the bag, so a missed daisy lands on it and is removed.
			var floor = At<BoxCollider2D>("floor", 0, -4);
			floor.size = new Vector2(20, 1);
			floor.gameObject.AddComponent<Page17FloorCollider>().levelController = p;
			p.bully1Anim = At<Animator>("bully", 3, 1);
			p.bully1Anim.gameObject.AddComponent<Page17CharacterController>().levelController = p;
			p.daisySpawnPos = At<Transform>("hand", 3, 1);
			// The daisy prefab holds a physics body with a sparkle child, and the page spawns it
			// at the bully's hand.
			p.daisyPrefab = Player.Prefab("daisy", typeof(AudioSource));
			var body = new GameObject("body", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Page17DaisyCollider));
			body.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
			body.transform.SetParent(p.daisyPrefab.transform);
			new GameObject("sparkle", typeof(ParticleSystem)).transform.SetParent(body.transform);
			p.finalDaisy = new GameObject("unused final daisy");
		});
		Player.Run(2.2f);
		Assert.Contains("Screen: Page17", Player.log);
		Assert.True(page.bully1Anim.GetBool("throw"));

		// Tilting left for a second drives the character to the -5 limit, far from the throw, so
		// the next daisy falls to the floor.
		Player.acceleration = new Vector3(-0.5f, 0, -1);
		Player.Run(1);
		Assert.Equal(-5f, page.buttercupAnim.transform.localPosition.x);
		page.bully1Anim.SendMessage("throwDaisy");
		GameObject missed = page.currentDaisy;
		Player.Run(7);
		// A destroyed Unity object compares as false, so this checks that the missed daisy was
		// removed while the catch count stayed at zero.
		Assert.False(missed);
		Assert.Equal(0, page.currentCaughtDaisies);

		// Tilting right pins the character at 2.5, near the bully at x = 3, so each of the next
		// five throws lands in the bag.
		Player.acceleration = new Vector3(0.5f, 0, -1);
		Player.Run(1.5f);
		Assert.Equal(2.5f, page.buttercupAnim.transform.localPosition.x);
		for (int caught = 1; caught <= 5; caught++)
		{
			page.bully1Anim.SendMessage("throwDaisy");
			Player.Run(2);
			Assert.Equal(caught, page.currentCaughtDaisies);
			// Each caught daisy is parented to the bag, so after catch n the bag has n children.
			Assert.Equal(caught, page.buttercupAnim.transform.GetChild(0).childCount);
		}
		Player.Run(1);
		// The fifth score sprite is fully shown a second after the last catch.
		Assert.Equal(1f, page.daisyScoreArray[4].color.a);
		Player.Run(6);
		Assert.True(page.bully1Anim.GetBool("shocked"));
		page.bully1Anim.SendMessage("throwFinalDaisy");
		Player.Run(5);
		Assert.False(page.finalDaisy.GetComponentInChildren<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	/// <summary>A downward swipe of the given share of the wind-up distance (4 units), then release.</summary>
	static void WindUp(float share)
	{
		// Drags down from (300, 600) by share * 4 * 76.8 screen units over 10 steps. For example,
		// share 0.6 gives 184.32 and share 0.15 gives 46.08.
		Vector2 start = new Vector2(300, 600);
		Player.Drag(start, start - new Vector2(0, share * 4 * 76.8f), 10);
	}

	[Fact]
	public void Page18ThrowsDaisiesOntoTheFourTargets()
	{
		// The daisy bodies sit on layer 9, so ignoring 9 against 9 lets a new daisy pass through
		// earlier ones.
		Physics2D.IgnoreLayerCollision(9, 9);
		Page18Controller page = Page<Page18Controller>("Page18", p =>
		{
			p.buttercup = At<Animator>("Buttercup", -4, 0);
			p.buttercup.gameObject.AddComponent<AudioSource>();
			p.buttercup.gameObject.AddComponent<Page18CharacterController>().levelController = p;
			p.daisySpawnPos = At<Transform>("hand", -4, 0);
			p.daisy = Player.Prefab("daisy", typeof(AudioSource));
			var body = new GameObject("body", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer));
			body.layer = 9;
			body.GetComponent<Rigidbody2D>().mass = 0.2f;
			body.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
			body.transform.SetParent(p.daisy.transform);
			new GameObject("sparkle", typeof(ParticleSystem)).transform.SetParent(body.transform);
			p.slider = new GameObject("slider").AddComponent<UnityEngine.UI.Slider>();
			p.slider.handleRect = new GameObject("handle").AddComponent<RectTransform>();
			var area = At<BoxCollider2D>("gameArea", 0, 0);
			area.isTrigger = true;
			area.size = new Vector2(12, 10);
			area.gameObject.AddComponent<Page18GameArea>();
			// The four bullies sit at x from -1.8 to -1.05 and y from -1.25 down to -4.25, one
			// unit apart. Each gets a target collider and a headband parented to it.
			p.bullyAnims = Enumerable.Range(0, 4).Select(i => At<Animator>("bully" + i, new[] { -1.8f, -1.5f, -1.25f, -1.05f }[i], -1.25f - i)).ToArray();
			foreach (Animator bully in p.bullyAnims)
			{
				var target = At<BoxCollider2D>("target", bully.transform.position.x, bully.transform.position.y);
				target.size = new Vector2(1, 0.5f);
				target.transform.SetParent(bully.transform, true);
				// Each target reports hits to the page, and a hit target leaves targetColliders.
				target.gameObject.AddComponent<Page18ColliderController>().levelController = p;
				var headband = new GameObject("headband", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
				headband.transform.SetParent(target.transform);
				p.targetColliders.Add(target);
				p.headbands.Add(headband);
			}
			p.hands = new GameObject("hands", typeof(SpriteRenderer));
		});
		Animator buttercup = page.buttercup;
		Player.Run(1.5f);
		Assert.Contains("Screen: Page18", Player.log);

		// A swipe of 0.15 of the wind-up distance is too short: no throw starts and the throw
		// float stays 0.
		WindUp(0.15f);
		Assert.False(buttercup.GetBool("throwtest"));
		Player.Run(0.5f);
		Assert.Equal(0f, buttercup.GetFloat("throw"));

		for (int throws = 0; throws < 5; throws++)
		{
			// The first real throw uses 0.27 of the distance and hits no target. Later throws use
			// 0.6 and each removes one target, so the counts after throws 0 to 4 are 4, 4, 3, 2
			// and 1 by the assertion below.
			WindUp(throws == 0 ? 0.27f : 0.6f);
			Assert.True(buttercup.GetBool("throwtest"));
			buttercup.SetBool("throwtest", false);
			// Playing the throw state for one frame and then idle moves the character through the
			// throw, which spawns currentDaisy.
			buttercup.Play("buttercup-throw");
			Player.Frame();
			buttercup.Play("buttercup-idle");
			GameObject thrown = page.currentDaisy;
			Player.Run(3);
			Assert.False(thrown);
			Assert.Equal(throws == 0 ? 4 : 4 - throws, page.targetColliders.Count);
			// Throw n hits bully n-1, whose reaction bool is then set.
			if (throws > 0) Assert.True(page.bullyAnims[throws - 1].GetBool("reaction"));
		}
		// After the five throws the hands sprite is hidden, and 2.5 seconds later the final daisy
		// throw is requested.
		Assert.False(page.hands.renderer.enabled);
		Player.Run(2.5f);
		Assert.True(buttercup.GetBool("throwFinalDaisy"));
		buttercup.SendMessage("throwFinalDaisy");
		Player.Run(5);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	/// <summary>
	/// Builds a draggable piece or a fixed spot at (x, y) with a trigger collider, a kinematic body
	/// and a drag controller. choice decides which spot a piece matches.
	/// </summary>
	static Page19DragController Piece(Page19Controller page, string name, Page19DragController.bully choice, bool draggable, float x, float y)
	{
		var piece = At<SpriteRenderer>(name, x, y).gameObject;
		piece.AddComponent<BoxCollider2D>().isTrigger = true;
		piece.AddComponent<Rigidbody2D>().isKinematic = true;
		piece.AddComponent<AudioSource>();
		var drag = piece.AddComponent<Page19DragController>();
		drag.levelController = page;
		drag.bullyChoice = choice;
		drag.isDraggable = draggable;
		drag.targetScale = 1;
		drag.bullyswap = Player.Prefab("swap", typeof(SpriteRenderer));
		return drag;
	}

	static void DragTo(Component piece, Vector3 to)
	{
		// The touch starts on the piece's screen position, holds for 0.2 seconds, moves to the
		// target and holds 0.1 seconds before lifting. One more frame lets the drop be handled.
		Player.TouchBegin(0, Camera.main.WorldToScreenPoint(piece.transform.position));
		Player.Run(0.2f);
		Player.TouchMove(0, Camera.main.WorldToScreenPoint(to));
		Player.Run(0.1f);
		Player.TouchEnd(0);
		Player.Frame();
	}

	[Fact]
	public void Page19SnapsEachPieceOntoItsOwnSpot()
	{
		Page19DragController[] pieces = null, spots = null;
		Page19Controller page = Page<Page19Controller>("Page19", p =>
		{
			// The level area is pushed to z = 5, while the pieces stay at z = 0.
			p.cameraMoveScript = Camera.main.gameObject.AddComponent<SmoothCamera2D>();
			p.levelArea = At<BoxCollider2D>("levelArea", 0, 0);
			((BoxCollider2D)p.levelArea).size = new Vector2(13, 10);
			p.levelArea.transform.position = new Vector3(0, 0, 5);
			pieces = new[] { Piece(p, "piece1", Page19DragController.bully.bully1, true, -4, -3), Piece(p, "piece2", Page19DragController.bully.bully2, true, -2, -3) };
			spots = new[] { Piece(p, "spot1", Page19DragController.bully.bully1, false, 2, 2), Piece(p, "spot2", Page19DragController.bully.bully2, false, 4, 2) };
			p.bullyOutlines.AddRange(spots.Select(s => s.renderer as SpriteRenderer));
			p.finalDaisy = Sparkling(new GameObject("finalDaisy", typeof(SpriteRenderer), typeof(AudioSource)));
		});
		Player.Run(1.5f);
		Assert.Contains("Screen: Page19", Player.log);

		// Dropping the bully2 piece on the bully1 spot is a mismatch. After 1.5 seconds the piece
		// is back at (-2, -3, 0) and the spot's collider is still enabled.
		DragTo(pieces[1], spots[0].transform.position);
		Player.Run(1.5f);
		Assert.Equal(new Vector3(-2, -3, 0), pieces[1].transform.position);
		Assert.True(spots[0].collider2D.enabled);
		// With no match made, the large hint is checked after this wait.
		Player.Run(24.5f);
		HintAtTheBloom(page.largeHint);

		for (int i = 0; i < 2; i++)
		{
			DragTo(pieces[i], spots[i].transform.position);
			// A correct drop parents the piece to its spot at once. The piece then settles at
			// local zero and hides its renderer, and the spot turns white.
			Assert.Same(spots[i].transform, pieces[i].transform.parent);
			Player.Run(1.5f);
			Assert.Equal(Vector3.zero, pieces[i].transform.localPosition);
			Assert.False(pieces[i].renderer.enabled);
			Assert.Equal(2, spots[i].transform.childCount);
			Assert.Equal(Color.white, spots[i].GetComponent<SpriteRenderer>().color);
			Assert.Equal(i + 1, page.currentMatches);
		}
		Player.Run(1);
		// After both matches, the character raises her arms.
		Assert.True(page.buttercupAnim.GetBool("raisearms"));
		Player.Run(8);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	[Fact]
	public void Page20SpellsLoveWithFourFlicksOnTheBag()
	{
		Page20Controller page = Page<Page20Controller>("Page20", p =>
		{
			p.bag = At<BoxCollider2D>("bag", 0, -3).transform;
			// The love manager takes the scene's voiceover text and bloom objects, so both must
			// already exist when this setup runs.
			p.loveManager = Build<LoveManager>(love =>
			{
				love.gameObject.AddComponent<AudioSource>();
				love.levelController = p;
				love.bag = p.bag;
				love.voiceoverText = Object.FindObjectOfType<VoiceoverTextController>();
				love.bloom = Object.FindObjectOfType<BloomManager>().gameObject;
				love.daisies = Enumerable.Range(0, 4).Select(i =>
				{
					var daisy = Sparkling(new GameObject("daisy" + i, typeof(SpriteRenderer), typeof(AudioSource)));
					return daisy;
				}).ToArray();
				love.finalDaisy = Sparkling(new GameObject("finalDaisy", typeof(SpriteRenderer), typeof(AudioSource)));
				love.particle = Player.Prefab("trail", typeof(ParticleSystem));
				love.BloomImageTransform = BloomImage();
			});
		});
		LoveManager love = page.loveManager;
		Player.Run(1.5f);
		Assert.Contains("Screen: Page20", Player.log);
		// All four letters start hidden.
		Assert.All(love.love, letter => Assert.False(letter.gameObject.activeSelf));
		Player.Run(17.5f);
		HintAtTheBloom(page.largeHint);
		Assert.NotNull(GameObject.Find("playerPromptPrefab(Clone)"));

		for (int letter = 0; letter < 4; letter++)
		{
			// Each letter needs two flicks on the bag. After the first flick the daisy game is
			// off. After the second flick and 3.2 seconds, this letter shows at full alpha while
			// later letters stay hidden.
			Flick(page.bag);
			Assert.False(love.daisyGameEnabled);
			Flick(page.bag);
			Player.Run(3.2f);
			Assert.True(love.love[letter].gameObject.activeSelf);
			Assert.Equal(1f, love.love[letter].color.a, 1);
			Assert.All(love.love.Skip(letter + 1), l => Assert.False(l.gameObject.activeSelf));
		}
		// After the fourth letter the daisy game stays off. Within 4.5 seconds every L and E glow
		// is active and a trail particle has been spawned.
		Assert.False(love.daisyGameEnabled);
		Player.Run(4.5f);
		Assert.True(love.lGlows.Concat(love.eGlows).All(g => g.gameObject.activeSelf));
		Assert.True(GameObject.Find("trail(Clone)"));
		Player.Run(8);
		Assert.False(love.finalDaisy.GetComponent<SpriteRenderer>().enabled);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}

	[Fact]
	public void Page21PlaysThePlaygroundAndSkipsSevenTimes()
	{
		Page21Controller page = Page<Page21Controller>("Page21", p =>
		{
			// Makes a tappable thing at (x, 0) whose audio clip is named after it, so its sound
			// shows in the log as its name plus " sound". It also gets an animator child for its
			// art.
			BoxCollider2D Thing(string name, float x)
			{
				var thing = At<BoxCollider2D>(name, x, 0);
				thing.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = name + " sound" };
				new GameObject(name + " art", typeof(Animator)).transform.SetParent(thing.transform);
				return thing;
			}
			p.swingCollider = Thing("swing", -4);
			p.slideCollider = Thing("slide", 0);
			p.skippingCollider = Thing("rope", 4);
			p.skippingCollider.gameObject.AddComponent<Animator>();
			p.skippingCollider.gameObject.AddComponent<Page21SkipStop>();
			p.glowManager = Build<GlowManager>(glow =>
			{
				glow.gameObject.AddComponent<AudioSource>();
				glow.levelController = p;
				glow.voiceoverText = Object.FindObjectOfType<VoiceoverTextController>();
				glow.bloom = Object.FindObjectOfType<BloomManager>().gameObject;
				glow.target = new GameObject("playground", typeof(Animator));
				glow.particle = Player.Prefab("trail", typeof(ParticleSystem));
				glow.particleSelfDelete = Player.Prefab("burst", typeof(ParticleSystem));
				glow.finalDaisies = Enumerable.Range(0, 5).Select(i =>
				{
					var daisy = Sparkling(new GameObject("finalDaisy" + i, typeof(SpriteRenderer), typeof(AudioSource)));
					return daisy;
				}).ToArray();
				glow.finalDaisyParticleSpawnPos = glow.finalDaisies.Select(d => d.transform).ToArray();
				glow.animationPath = "end";
				glow.BloomImageTransform = BloomImage();
			});
		});
		GlowManager glows = page.glowManager;
		Player.Run(1.5f);
		Assert.Contains("Screen: Page21", Player.log);

		// Tapping the swing twice still logs its sound only once, while the swing and slide art
		// animators enter their states.
		Player.TapWorld(page.swingCollider.transform.position);
		Player.TapWorld(page.swingCollider.transform.position);
		Player.TapWorld(page.slideCollider.transform.position);
		Assert.True(page.swingCollider.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("SwingPivot"));
		Assert.True(page.slideCollider.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BullySlide20"));
		Assert.Single(Player.log, "Sound: swing sound");
		Player.Run(18.5f);
		HintAtTheBloom(page.largeHint);

		// Each skip lights a group of three glows: after skip n, glows[3(n-1)] is fully lit and
		// glows[3n] is not yet active. For example, skip 2 checks that glows[3] is lit and
		// glows[6] is hidden. At skip 7 the index is capped at 21 and the inactive check does not
		// apply.
		for (int skip = 1; skip <= 7; skip++)
		{
			Player.TapWorld(page.skippingCollider.transform.position);
			Assert.True(page.skippingCollider.GetComponent<Animator>().GetBool("skip"));
			// The skip bool is cleared by hand so that the next tap's assertion sees a fresh set.
			page.skippingCollider.GetComponent<Animator>().SetBool("skip", false);
			Player.Run(1);
			Assert.Equal(skip, glows.iterator);
			Assert.True(glows.glows[3 * (skip - 1)].color.a >= 1);
			Assert.False(glows.glows[Mathf.Min(3 * skip, 21)].gameObject.activeSelf && skip < 7);
		}
		// After the seventh skip the last glow, index 21, is active, the rope stops animating and
		// the playground plays its end state.
		Assert.True(glows.glows[21].gameObject.activeSelf);
		Assert.True(page.skippingCollider.GetComponent<Page21SkipStop>().stopAnimating);
		Assert.True(glows.target.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("end"));
		Assert.True(GameObject.Find("trail(Clone)"));
		// An extra tap after the seventh skip leaves the iterator at 7.
		Player.TapWorld(page.skippingCollider.transform.position);
		Assert.Equal(7, glows.iterator);
		Player.Run(14);
		Assert.True(glows.glows[21].color.a >= 1);
		Assert.Equal(1f, glows.fin.color.a, 1);
		SignsUpright(page.prevPageSign, page.nextPageSign);
	}
}
