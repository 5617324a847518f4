/*
 * Exercises the small reusable behaviours (sound effects, fades, animator helpers, button and
 * image transitions, spawned effects, path followers, mesh distortions, render-order setters and
 * microphone input), each in its own xUnit fact. Every fact builds bare GameObjects by hand,
 * attaches the component under test and sets its public fields. It then steps the game through
 * Player and asserts on component state. Assert.False on a GameObject relies on Unity's overloaded
 * bool conversion, which is false once the object has been destroyed, so those lines check
 * cleanup.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BehaviourTests : Scene
{
	/// <summary>
	/// Returns the T already on go, otherwise adds a new one to it.
	/// </summary>
	static T On<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

	[Fact]
	public void SoundEffectsLiveAsLongAsTheirClips()
	{
		var manager = new GameObject("SoundManager", typeof(AudioSource)).AddComponent<SoundManager>();
		// 22050 samples at 44100 Hz on one channel make a clip of exactly 0.5 s, and the timings
		// below depend on that length.
		AudioClip clip = AudioClip.Create("chime", 44100 / 2, 1, 44100, false);
		// The returned object owns its own AudioSource, and the test allows its pitch anywhere
		// within 5% of 1 rather than exactly 1.
		GameObject once = manager.PlayRandomSfx(new[] { clip }, true);
		GameObject looping = manager.PlayRandomSfx(clip, false, 1, 0.5f, true);
		AudioSource source = once.GetComponent<AudioSource>();
		Assert.True(source.isPlaying);
		Assert.InRange(source.pitch, 0.95f, 1.05f);
		// 0.6 s outlasts the 0.5 s clip, so the non-looping object must be destroyed by now while
		// the looping one keeps playing.
		Player.Run(0.6f);
		Assert.False(once);
		Assert.True(looping && looping.GetComponent<AudioSource>().isPlaying);

		// fadeOutSFX is a coroutine, so it has to be started on a MonoBehaviour. The test expects
		// the volume near half after 0.5 s and the object destroyed by 1.1 s.
		manager.StartCoroutine(manager.fadeOutSFX(looping, true));
		Player.Run(0.5f);
		Assert.InRange(looping.GetComponent<AudioSource>().volume, 0.4f, 0.6f);
		Player.Run(0.6f);
		Assert.False(looping);
		// With a one-element array the picked clip can only be that clip, and the call returns the
		// clip it picked.
		Assert.Same(clip, manager.PlayOneShotSfx(new[] { clip }));
		Assert.True(manager.audio.isPlaying);
		Assert.False(manager.PlayNewAudio(clip).loop);
	}

	[Fact]
	public void StaticFadesRunOneElementAfterAnother()
	{
		// The fade helpers are static coroutines, so any MonoBehaviour can host them; this
		// instance is used here only to run them.
		var host = new GameObject("host").AddComponent<StaticFadeManager>();
		Text[] texts = { new GameObject("a").AddComponent<Text>(), new GameObject("b").AddComponent<Text>() };
		var image = new GameObject("image").AddComponent<Image>();
		SpriteRenderer[] sprites = { new GameObject("s").AddComponent<SpriteRenderer>() };
		// Worked timing: the texts fade from 1 to 0 over 1 s, one after another, so at 0.75 s the
		// first is near 0.25 and the second has not started. The image's trailing 0.5 acts as a
		// start delay: 0.75 − 0.5 = 0.25 into its one-second fade leaves alpha near 0.75. The
		// sprite fades from 0 to 1 in 0.5 s, so it is already full.
		host.StartCoroutine(StaticFadeManager.FadeTextArray(texts, 1, 0, 1, 0));
		host.StartCoroutine(StaticFadeManager.FadeUiImage(image, 1, 0, 1, 0.5f));
		host.StartCoroutine(StaticFadeManager.FadeSpriteGameObjectArray(sprites, 0, 1, 0.5f, 0));
		Player.Run(0.75f);
		Assert.InRange(texts[0].color.a, 0.2f, 0.3f);
		Assert.Equal(1f, texts[1].color.a);
		Assert.InRange(image.color.a, 0.7f, 0.8f);
		Assert.Equal(1f, sprites[0].color.a);
		// At 2.25 s in total, the second text (running from 1 to 2 s) and the delayed image
		// (running from 0.5 to 1.5 s) have both reached 0.
		Player.Run(1.5f);
		Assert.Equal(0f, texts[1].color.a);
		Assert.Equal(0f, image.color.a);
	}

	[Fact]
	public void AnimatorHelpersSetStatesAndSpeeds()
	{
		var anim = new GameObject("character", typeof(Animator)).GetComponent<Animator>();
		var manager = anim.gameObject.AddComponent<AnimatorManager>();
		manager.target = anim.gameObject;
		manager.animationPath = "wave";
		manager.repeatable = true;
		Player.Frame();
		// activate plays animationPath. A second call made right after the animator was switched
		// to idle leaves idle playing. Only after 0.8 s does activate start wave again, so the
		// test expects calls to be ignored for a while after each play.
		manager.activate();
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("wave"));
		anim.Play("idle");
		manager.activate();
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("idle"));
		Player.Run(0.8f);
		manager.activate();
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("wave"));

		anim.gameObject.AddComponent<randomAnimatorDelay>();
		// SendMessage calls the named method on every component of the object that has it, so it
		// reaches the component just added. delay must freeze speed at 0 and restore it to 1
		// within 0.35 s.
		anim.SendMessage("delay");
		Assert.Equal(0f, anim.speed);
		Player.Run(0.35f);
		Assert.Equal(1f, anim.speed);
		anim.gameObject.AddComponent<randomAnimatorSpeed>();
		anim.SendMessage("randomSpeed");
		// randomSpeed must pick a speed between 0.5 and 1.25.
		Assert.InRange(anim.speed, 0.5f, 1.25f);
		var alignment = anim.gameObject.AddComponent<SpriteAnimationAlignment>();
		// PlayBackwards sets the speed to −1, and the PauseAnimation message then sets it to 0.
		alignment.PlayBackwards();
		Assert.Equal(-1f, anim.speed);
		anim.SendMessage("PauseAnimation");
		Assert.Equal(0f, anim.speed);
	}

	[Fact]
	public void ButtonsAndImagesAnimateBackIntoPlace()
	{
		var button = new GameObject("button").AddComponent<ButtonEffect>();
		button.image = button.gameObject.AddComponent<Image>();
		button.sprites = new[] { new Sprite { name = "up" }, new Sprite { name = "down" } };
		button.offset = new Vector3(0, 0.1f, 0);
		// press swaps to the second sprite and moves the button by offset from the origin. After
		// 0.3 s both the first sprite and the zero position must be back.
		button.press();
		Assert.Same(button.sprites[1], button.image.sprite);
		Assert.Equal(new Vector3(0, 0.1f, 0), button.transform.position);
		Player.Run(0.3f);
		Assert.Same(button.sprites[0], button.image.sprite);
		Assert.Equal(Vector3.zero, button.transform.position);

		var transition = new GameObject("page").AddComponent<ImageTransition>();
		transition.image = transition.gameObject.AddComponent<Image>();
		transition.duration = 0.3f;
		Player.Frame();
		var next = new Sprite { name = "next" };
		// Expected sequence: after 0.6 s the new sprite is in place and getState still reports the
		// transition running. By 1.1 s it has finished, alpha is back to at least 1, and the image
		// sits at x 0 to three decimals.
		transition.fade(next, true);
		Player.Run(0.6f);
		Assert.Same(next, transition.image.sprite);
		Assert.True(transition.getState());
		Player.Run(0.5f);
		Assert.False(transition.getState());
		Assert.True(transition.image.color.a >= 1);
		Assert.Equal(0f, transition.image.transform.position.x, 3);
	}

	[Fact]
	public void SpawnedThingsFollowAndCleanUpAfterThemselves()
	{
		var burst = new GameObject("burst holder");
		// The burst sits under a holder, and the holder itself must be gone after about 5 s, so
		// the cleanup removes the parent and not only the particle object.
		new GameObject("burst", typeof(ParticleSystem), typeof(DestroyParticleSystem)).transform.SetParent(burst.transform);
		var prompt = new GameObject("prompt holder");
		// The prompt uses the same parent layout, and its delete message must remove the holder.
		new GameObject("prompt", typeof(playerPromptTap)).transform.SetParent(prompt.transform);
		var field = new GameObject("field").transform;
		var daisy = new GameObject("daisy", typeof(Animator));
		daisy.transform.SetParent(field);
		var flowers = new GameObject("flowers").AddComponent<DaisyFlowerController>();
		flowers.daisies = daisy;
		// Five copies plus the original daisy give the six children checked below. Skip(1) drops
		// the original, which comes first in hierarchy order and whose speed the test leaves
		// unchecked.
		flowers.amountOfDaisies = 5;
		flowers.randomSpeedRange = new Vector2(0.5f, 0.8f);
		var leader = new GameObject("leader").transform;
		var follower = new GameObject("follower").AddComponent<LockPositionToOtherGameObject>();
		follower.otherGameObject = leader;
		var fps = new GameObject("fps").AddComponent<FPSDisplayScript>();
		Player.Frame();
		// Unity's Destroy takes effect at the end of the frame, which is why the assertion on
		// prompt comes after another Player.Frame.
		prompt.GetComponentInChildren<playerPromptTap>().SendMessage("delete");
		leader.position = new Vector3(1, 2, 3);
		Player.Frame();
		Assert.False(prompt);
		Assert.Equal(6, field.childCount);
		Assert.All(field.GetComponentsInChildren<Animator>().Skip(1), a => Assert.InRange(a.speed, 0.5f, 0.8f));
		Assert.Equal(leader.position, follower.transform.position);
		// After 5.1 s the burst holder must have been destroyed, and the FPS readout should sit in
		// the 60 to 62 band.
		Player.Run(5.1f);
		Assert.False(burst);
		Assert.InRange(fps.lastFPS, 60, 62);
		// Loading Page6 and zeroing lastFPS checks that the display keeps measuring after a scene
		// load, with a slightly wider 58 to 62 band.
		Player.Load("Page6");
		fps.lastFPS = 0;
		Player.Run(2);
		Assert.InRange(fps.lastFPS, 58, 62);
	}

	[Fact]
	public void CharactersFollowTheirPathsAndCurves()
	{
		var buttercup = new GameObject("Buttercup", typeof(Animator), typeof(BoxCollider2D), typeof(Rigidbody2D));
		buttercup.GetComponent<Rigidbody2D>().isKinematic = true;
		var walker = buttercup.AddComponent<ButtercupController>();
		// Three waypoints on the x axis at −4, 0 and 4 are built inline, with object initializers
		// setting transform.position.
		walker.waypointArray = new[] { -4f, 0f, 4f }.Select(x => new GameObject("point") { transform = { position = new Vector3(x, 0, 0) } }.transform).ToArray();
		walker.moveSpeed = 0.5f;
		var daisy = new GameObject("daisy", typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D));
		// The daisy sits at the origin with a trigger collider. Buttercup's kinematic body
		// crossing it should destroy it within 1.6 s.
		daisy.tag = "daisy";
		daisy.GetComponent<BoxCollider2D>().isTrigger = true;
		var wiggle = new GameObject("wiggle").AddComponent<Wiggle>();
		wiggle.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		wiggle.distance = new Vector3(1, 0, 0);
		wiggle.speed = 1;
		var bezier = new GameObject("bezier").AddComponent<MyBezier>();
		Player.Frame();
		// After one frame the bezier object must start at (−5, 0, 0); later it must have moved
		// right.
		Assert.Equal(new Vector3(-5, 0, 0), bezier.transform.position);
		Player.Run(0.4f);
		Assert.InRange(wiggle.transform.position.x, -1f, 1f);
		Player.Run(1.2f);
		Assert.False(daisy);
		Assert.True(bezier.transform.position.x > -5);
		// Once Buttercup is past x = 0, its path percentage must stop changing for the next
		// second.
		float stopped = walker.currentPathPercent;
		Assert.True(buttercup.transform.position.x > 0);
		Player.Run(1);
		Assert.Equal(stopped, walker.currentPathPercent);
		// Worked number: starting from 0.9 at moveSpeed 0.154 with runAnimation on, one second
		// must bring the percentage to between 0.99 and 1, and never past 1.
		walker.currentPathPercent = 0.9f;
		walker.moveSpeed = 0.154f;
		walker.runAnimation = true;
		Player.Run(1);
		Assert.InRange(walker.currentPathPercent, 0.99f, 1f);
	}

	[Fact]
	public void MeshEffectsRippleAndDoubleTheirVertices()
	{
		// Quad is a single triangle with back-facing normals. A fresh copy is built for each
		// surface and each comparison, so changes to one mesh cannot leak into the expected
		// values.
		Mesh Quad() { return new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, uv = new Vector2[3], normals = Enumerable.Repeat(Vector3.back, 3).ToArray(), triangles = new[] { 0, 1, 2 } }; }
		// Surface builds a renderable object with its own Quad, adds the effect component T and
		// returns the filter so the mesh can be read afterwards.
		MeshFilter Surface<T>(string name) where T : Component
		{
			var go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
			go.GetComponent<MeshFilter>().sharedMesh = Quad();
			go.AddComponent<T>();
			return go.GetComponent<MeshFilter>();
		}
		MeshFilter bottom = Surface<DistortBottom>("bottom"), right = Surface<DistortRight>("right"), photo = Surface<DistortPhoto>("photo"), still = Surface<DistortBottom>("still");
		// With scale 0 the bottom distortion must leave every vertex unchanged, unlike the copy
		// left at the default scale.
		still.GetComponent<DistortBottom>().scale = 0;
		MeshFilter sides = Surface<DoubleSidedPlane>("sides");
		Player.Run(0.5f);
		Assert.NotEqual(Quad().vertices, bottom.mesh.vertices);
		Assert.NotEqual(Quad().vertices, right.mesh.vertices);
		Assert.Equal(Quad().vertices, still.mesh.vertices);
		// The photo ripple must set vertex 2's y to sin(time × 5 + 1) × 0.15, checked to one
		// decimal against the current Time.time.
		Assert.Equal(Mathf.Sin(Time.time * 5 + 1) * 0.15f, photo.mesh.vertices[2].y, 1);
		// Doubling: three vertices become six, the copy's triangle is wound 3, 5, 4 so it faces
		// the other way, and its normals are flipped from back to forward.
		Assert.Equal(6, sides.mesh.vertices.Length);
		Assert.Equal(new[] { 0, 1, 2, 3, 5, 4 }, sides.mesh.triangles);
		Assert.Equal(Vector3.forward, sides.mesh.normals[3]);
	}

	[Fact]
	public void RenderSettingsAreAppliedOnStart()
	{
		Player.Load("Page6");
		var sparks = new GameObject("sparks", typeof(SpriteRenderer), typeof(ParticleSystem));
		// The sorting values go on the SpriteRenderer, and SetParticleRenderLayer must copy 7 and
		// 3 onto the ParticleSystemRenderer.
		sparks.GetComponent<SpriteRenderer>().sortingOrder = 7;
		sparks.GetComponent<SpriteRenderer>().sortingLayerID = 3;
		sparks.AddComponent<SetParticleRenderLayer>();
		var plane = new GameObject("plane", typeof(MeshRenderer));
		plane.AddComponent<ThreeDSortingOrder>().order = 12;
		var trail = new GameObject("trail", typeof(TrailRenderer), typeof(trailRendererOrder));
		var canvas = new GameObject("canvas", typeof(Canvas), typeof(SwitchToWorldCanvasOnStart));
		var fade = new GameObject("fade").AddComponent<FadeInOut>();
		fade.fadeTime = 1;
		var cutout = new GameObject("cutout", typeof(MeshRenderer), typeof(LoonyTunesFade));
		var edge = new GameObject("edge").AddComponent<EdgeDetect>();
		var shafts = new GameObject("shafts", typeof(SpriteRenderer));
		shafts.GetComponent<SpriteRenderer>().sharedMaterial = new Material((Shader)null);
		shafts.AddComponent<sunShafts>();
		Player.Run(0.4f);
		Assert.Equal(7, sparks.GetComponent<ParticleSystemRenderer>().sortingOrder);
		Assert.Equal(3, sparks.GetComponent<ParticleSystemRenderer>().sortingLayerID);
		Assert.Equal(12, plane.renderer.sortingOrder);
		// trailRendererOrder must arrive at sorting order 20 without any field being set here.
		Assert.Equal(20, trail.renderer.sortingOrder);
		Assert.Equal(RenderMode.WorldSpace, canvas.GetComponent<Canvas>().renderMode);
		// The canvas must be switched to world space and pushed to local z −5.
		Assert.Equal(-5f, canvas.transform.localPosition.z);
		// Worked number: 10 / 768 × 1024 = 13.33, and times 0.9 that gives an x scale of 12, with
		// y 8 and z 1.
		Assert.Equal(new Vector3(10f / 768 * 1024 * 0.9f, 8, 1), edge.transform.localScale);
		Assert.True(shafts.transform.position.x > 0);
		Assert.True(shafts.GetComponent<SpriteRenderer>().color.a < 1);
		Player.Run(1);
		// After 1.4 s with fadeTime 1, the GUI color alpha must read 0.5 to two decimals, and the
		// cutout material's _Cutoff must be 1.
		Assert.Equal(0.5f, GUI.color.a, 2);
		Assert.Equal(1f, cutout.renderer.material.GetFloat("_Cutoff"));
	}

	[Fact]
	public void NoteFinderListensThroughTheMicrophoneInput()
	{
		var input = new GameObject("input").AddComponent<MicrophoneInput>();
		var finder = new GameObject("finder").AddComponent<NoteFinder>();
		finder.audioInputObject = input.gameObject;
		new GameObject("trail").AddComponent<DragTrail>();
		// Hear(200, 0.9f) is followed by expectations of a 190 to 210 Hz frequency, a loudness of
		// at least 30 and no recorded exceptions, while the drag exercises DragTrail.
		Hear(200, 0.9f);
		Player.Drag(new Vector2(100, 100), new Vector2(300, 100), 5);
		Player.Run(0.5f);
		Assert.Empty(Player.exceptions);
		Assert.InRange(input.frequency, 190, 210);
		Assert.True(input.loudness >= 30);
	}
}
