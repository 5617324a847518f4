/// <summary>
/// Page12 controller.
/// This is the main controller for the Dandelion level
/// </summary>

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Drives one page: blow input from touch or microphone, timed prompts and hints, the thought
/// fades, and the final daisy throw that reveals the page signs.
/// </summary>
public class Page12Controller : MonoBehaviour
{
	public GoogleAnalyticsV3 ga;

	private float origXPos;
	private float origAspect, cameraAspect;
	public float spawnWait;						// the delay before each character is fired from the cannon

	private string currentLanguage;				// language based on the overall languages system of the device
	
	// texts
	public Text textLine1;						// the following text variables reference the text elements on the canvas
	public Text textLine2;
	public Text textLine3;
	public Text textLine4;
	public float fadeTextDuration = 1.0f;		// the time in seconds (sec) that it takes the text to fade both in and out
	Color textColor;
	Color fadeOut;
	Color fadeIn;

	
	// gameController
	[HideInInspector]
	public bool gameEnabled = false;			// this variable controls when a touch can spawn a character
	public AudioClip VoiceOver1, VoiceOver2;	// the voiceover audio clips

	// flower
	public ParticleSystem dandelionEmitter1;	// the dandelions seed emitter variable accesses the component part of the sprite in the object heirarchy of the daisy gameObject prefab
	public ParticleSystem dandelionEmitter2;	
	public ParticleSystem dandelionEmitter3;
	public ParticleSystem dandelionThoughtCloud;
	public SpriteRenderer dandelionThought1;			
	public SpriteRenderer dandelionThought2;		
	public SpriteRenderer dandelionThought3;
	public SpriteRenderer thoughtGlow;
	public SpriteRenderer dandelionGroundLight;	

	
	// mouth
	[HideInInspector]
	public bool playPrompt = true;

	[HideInInspector]
	public int benjaminBlowCount = 0;
	public BoxCollider2D benjaminCollider;
	public Animator buttercupAnim;
	public Animator benAnim;
	public MicrophoneBlow microphone;			// this variable accsses the mouth prefab clone that is the mouth in the level
	[HideInInspector]
	public float elapsedtime = 0.0f;			// the time counter that counts up to the value of playerWaitTime where the prompt will occur
	public float playerPromptFirstWaitTime = 4f;	// the time before the prompt can occur - first time for game startup
	public float playerPromptWaitTime = 8.0f;			// the time before the prompt can occur
	public GameObject playerPromptPrefab;		// the prompt prefab to be instantiated in the level
	public GameObject playerPromptBlow;
	public Transform promptPos;					// the point in world space where the prompt will be placed
	public VoiceoverTextController voiceoverText;
	public AudioClip[] blowSFX;
	public AudioClip explosionSFX;

	public GameObject[] finalDaisyPrefabs;
	private GameObject finalDaisy;				// the final daisy graphic that appears and gets thrown toward the next page sign
	public Transform finalDaisySpawnPos;		// the point the daisy will grow from
	public Transform[] finalDaisyPath;
	public GameObject bloom;					// the bloom object, animating this object animates the bloom graphic
	public Transform BloomImageTransform;		// this holds the position of the bloom image itself instead of the object that is a child of the main bloom holder
	private Vector2 bloomOriginalStartScale;
	public AudioClip daisyGrowSFX;              // the sfx for the daisy growing
	public AudioClip daisyThrowSFX;             // the sfx for the daisy being thrown
	public AudioClip levelUpSFX;
	
	// large hint
	public GameObject largeHint;
	private bool largeHintPlayOnce = true;
	private bool largeHintVisible = false;
	private float largeHintTimer = 0f;
	private float largeHintTimerMaxTime = 12f;	// number of seconds until large hint is triggered
	public GameObject prevPageSign;
	public GameObject nextPageSign;
	public bool checkForSceneMenu = false;
	private SceneMenu sceneMenu;

	// Platform -- this variable is used to hold the platform the game is running on
	public static RuntimePlatform platform = Application.platform;


	void Awake()
	{
		Application.targetFrameRate = 60;

		// language checking
		currentLanguage = Application.systemLanguage.ToString();	// set the current language based on the overall languages system of the device
		

		// Both signs start upside down and rotate to 0 when the page ends.
		prevPageSign.transform.eulerAngles = nextPageSign.transform.eulerAngles = new Vector3(0, 0, -180);
		sceneMenu = bloom.GetComponentInParent<SceneMenu>();
		// fade text canvas elements out to 0 alpha
		textColor.a = 0;
		// Only the alpha is meant to matter here; Color channels are clamped to 0..1 when drawn.
		textColor.r = 255;
		textColor.g = 255;
		textColor.b = 255;
		
		// pre-emit the dandelion
		dandelionEmitter1.Emit (50);
		dandelionEmitter1.Pause ();
		dandelionEmitter2.Emit (50);
		dandelionEmitter2.Pause ();
		dandelionEmitter3.Emit (50);
		dandelionEmitter3.Pause ();

		// color darks and light variables - used to fade in and fade out Sprite gameObjects
		fadeOut.a = 0;
		fadeOut.r = 1f;
		fadeOut.g = 1f;
		fadeOut.b = 1f;
		
		fadeIn.a = 1;
		fadeIn.r = 1;
		fadeIn.g = 1;
		fadeIn.b = 1;
		
		// fade sprites in game to 0 alpha
		dandelionGroundLight.color = fadeOut;
		dandelionThought1.color = fadeOut;
		dandelionThought2.color = fadeOut;
		dandelionThought3.color = fadeOut;
		thoughtGlow.color = fadeOut;

	}

	IEnumerator Start()
	{	
		// Waits one frame so the analytics object created in other scenes' Awake can be found.
		yield return new WaitForEndOfFrame();
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page12");

		bloomOriginalStartScale = bloom.transform.localScale;

		yield return new WaitForSeconds(1);		// wait 1 second before playing voiceover

		voiceoverText.startVoiceoverTextAnim();	// start the text fade in process
		startGameBlowIdle();					// start idle mouth blow animation and make microphone accessable
	}
	
	public void invokeCheckMicrophone()
	{
		microphone.StartCoroutine("checkMicrophoneCR");
	}
	
	public void cancelInvokeCheckMicrophone()
	{
		microphone.StopCoroutine("checkMicrophoneCR");
	}

	void Update()
	{
		if (!DataManager.Instance.isPaused) {

			if (gameEnabled) {

				// check for each platform in base game
				if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {

					if (Input.touchCount > 0) {
						if (Input.GetTouch (0).phase == TouchPhase.Began) {
							checkTouch (Input.GetTouch (0).position);
						}
					}

				} else if (platform == RuntimePlatform.OSXEditor) {

					if (Input.GetMouseButtonDown (0)) {
						checkTouch (Input.mousePosition);
					}

				}

				// A blow only counts while the microphone is armed; both flags are cleared before
				// the sequence starts so one blow cannot trigger it twice.
				if (microphone.startBlowCheck && microphone.blowDetected) {
					microphone.blowDetected = false;
					microphone.startBlowCheck = false;
					cancelInvokeCheckMicrophone ();
					startGameBlowSequence ();
				}
			
				// when active player prompt counter is counting up - stopped when the player first touches the screen
				// once the game is fully revealed, the player prompt will animate onto the screen
				// a timer is reset after prompt is played, when prompt is playing, it will not happen again until timer finishes
				if(voiceoverText.textAnimsComplete)
				{
					elapsedtime += Time.deltaTime;

					// elapsedtime starts at playerPromptFirstWaitTime, so with the defaults 4 and
					// 8 the first prompt comes after about 4 s and later ones every 8 s.
					if (elapsedtime >= playerPromptWaitTime && playPrompt) {
						elapsedtime = 0.0f;
						GameObject clone = Instantiate (playerPromptPrefab, new Vector3 (promptPos.position.x, promptPos.position.y, promptPos.position.z), Quaternion.identity) as GameObject;
						clone.transform.localScale = new Vector2 (-1, 1);
						GameObject fullScreenClone = Instantiate(playerPromptBlow) as GameObject;
						PositionRelativeToScreen prs = fullScreenClone.GetComponent<PositionRelativeToScreen>();
						prs.xPositionMultiplier = 0;
						prs.yPositionMultiplier = 0.15f;
						prs.layoutSprite();
					}
			
					// wait for large hint to slide down
					largeHintTimer += Time.deltaTime;
					// The hint drops once; while it is showing the timer is kept at zero until
					// stopLargeHint sets largeHintPlayOnce again.
					if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce) {
						largeHintPlayOnce = false;
						// The hint slides to the world y of the bloom image.
						Vector2 hintPos = BloomImageTransform.position;
						iTween.MoveTo (largeHint.gameObject, iTween.Hash ("y", hintPos.y, "time", 1f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", gameObject));
						largeHintTimer = 0f;
						largeHintVisible = true;
						checkForSceneMenu = true;
					} else if (!largeHintPlayOnce) {
						largeHintTimer = 0f;
					}
				}

			} else {

				// While input is disabled the prompt timer is held at its head start and the hint
				// timer at zero, so neither fires during the blow animation.
				elapsedtime = playerPromptFirstWaitTime;
				// once voiceover has been listened to, this timer resets the hint again
				largeHintTimer = 0f;
					
			}

		}

		// Runs even while paused, so opening the scene menu always lifts the hint back to its
		// original position.
		if (checkForSceneMenu && sceneMenu.scrollMenuOpen) {
			checkForSceneMenu = false;
			stopLargeHint();
			iTween.MoveTo (largeHint.gameObject, iTween.Hash ("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", gameObject));
		}

	}

	void completedLargeHintReset()
	{
		largeHint.GetComponent<Button>().enabled = true;
	}

	private void playVoiceover(AudioClip inputAudio)
	{
		if(DataManager.Instance.getVoiceOver()) 
		{
			audio.clip = inputAudio;
			audio.Play();
		}
	}
	
	private IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
	{
		// wait for second text sequence
		yield return new WaitForSeconds(waitTime);

		// time must be above zero; t steps by deltaTime/time, so for time 1 at 60 fps about 60
		// frames pass.
		float speed = 1.0f/time;

		for(float t = 0.0f; t < 1.0; t += Time.deltaTime*speed)
		{
			float a = Mathf.Lerp(startLevel, endLevel, t);
			textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
			yield return 0;
		}
	}
	
	private IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
	{
		// wait for second text sequence
		yield return new WaitForSeconds(waitTime);

		float speed = 1.0f/time;
		float a = 0;

		for(float t = 0.0f; t < 1.0f; t += Time.deltaTime*speed)
		{
			a = Mathf.Lerp(startLevel, endLevel, t);
			inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
			yield return 0;
		}
		// The loop stops just before t reaches 1, so the end alpha is set here explicitly.
		a = endLevel;
		inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
	}
	
	private IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime)
	{
		// wait for second text sequence
		yield return new WaitForSeconds(waitTime);

		float speed = 1.0f/time;

		// Elements fade one after another, each taking the full time.
		for(int i = 0; i < textElements.Length; i++)
		{
			for(float t = 0.0f; t < 1.0; t += Time.deltaTime*speed)
			{
				float a = Mathf.Lerp(startLevel, endLevel, t);
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);
				yield return 0;
			}
		}
	}
	
	
	// this function handles the mouse click or touch press over the game
	// a check for a touch of the dandelion is made
	void checkTouch(Vector2 pos)
	{
		// get the world position of the screen touch
		Vector3 wp = Camera.main.ScreenToWorldPoint(pos);

		// sets up a vector 2 for the physics circle collider
		Vector2 touchPos = new Vector2(wp.x, wp.y);

		// check to see if a physics collider2d is at the world position of the view point touch
		Collider2D hit = Physics2D.OverlapCircle(touchPos, .1f);
		
		// if the daisy/mouth was touched - start the game
		if(hit)
		{
			startGameBlowSequence();
		}
	}

	public void startGameBlowSequence()
	{
		// disable all screen touches
		gameEnabled = false;

		playPrompt = false;
		microphone.blowDetected = false;
		microphone.startBlowCheck = false;
		cancelInvokeCheckMicrophone();

		benjaminBlowCount++;

		// Only the first three blows play the blow animation; later calls still disable input and
		// bump the count.
		if (benjaminBlowCount == 1 || benjaminBlowCount == 2 || benjaminBlowCount == 3) {
			benAnim.SetBool ("blow", true);
		}
	}

	public void startGameBlowIdle() 
	{
		playPrompt = true;
		// Gives the idle prompt a head start so it appears after the remaining wait, not a full
		// cycle.
		elapsedtime = playerPromptFirstWaitTime;
		largeHintTimer = 0.0f;
		benAnim.SetBool ("blowstart", true);
	}

	public IEnumerator createDandelionThought(SpriteRenderer inputThought, bool finalThought)
	{
		// The 1.2 s and 1.8 s waits set when the explosion sound and the thought fade come after
		// the blow.
		yield return new WaitForSeconds(1.2f);
		benAnim.GetComponent<AudioSource> ().PlayOneShot (explosionSFX);
		yield return new WaitForSeconds(1.8f);

		buttercupAnim.SetBool("point", true);

		StartCoroutine(FadeSpriteGameObject(inputThought, 0, 1, 1, 0.5f));
		StartCoroutine(FadeSpriteGameObject(dandelionGroundLight, 0, 1 , 1, 0f ));
		StartCoroutine(FadeSpriteGameObject(thoughtGlow, 0, 1, 1, 0f));

		dandelionThoughtCloud.Emit (3000);

		yield return new WaitForSeconds(3.0f);

		StartCoroutine(FadeSpriteGameObject(inputThought, 1, 0, 1, 0f));
		StartCoroutine(FadeSpriteGameObject(dandelionGroundLight, 1, 0 , 1, 0f ));
		StartCoroutine(FadeSpriteGameObject(thoughtGlow, 1, 0, 1, 0f));

		// Only the last thought moves on to the ending; the others re-arm idle blowing.
		if (finalThought) {
			StartCoroutine (endGameFadeToNextPage ());
		} else {
			startGameBlowIdle();
		}
	}
	
	public void throwFinalDaisy() {
		// the final daisy begins to be thrown
		if(finalDaisy)
		{
            SpriteRenderer[] daisySprites = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in daisySprites)
            {
                // Order 50 draws the thrown daisy above the scene; the particles get the same
                // order just below.
                sr.sortingOrder = 50;
            }
            ParticleSystem daisyParticles = finalDaisy.GetComponentInChildren<ParticleSystem>();
            // Negating startSpeed makes the particles stream the other way while the daisy flies;
            // a second throw would flip them back.
            daisyParticles.startSpeed = daisyParticles.startSpeed * -1;
            daisyParticles.renderer.sortingOrder = 50;

            AudioSource daisyAudio = finalDaisy.GetComponent<AudioSource>();
            daisyAudio.PlayOneShot(daisyThrowSFX);
			
			iTween.MoveTo(finalDaisy, iTween.Hash("path", finalDaisyPath, "movetopath", true, "time", 1.5f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", gameObject));
			iTween.RotateBy(finalDaisy, iTween.Hash("z", -1f, "islocal", true, "time", 2f, "easetype", "easeInOutQuad"));
		}
	}

	// rotate the final daisy graphic and compress the bloom object
	// call nextpage sign rotate function here
	void onCompleteFinalDaisyThrow() {
		//disable the renderer of the final daisy prefab -- done to avoid more particles emitting past the active screen view

        SpriteRenderer[] daisySprites = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer daisySprite in daisySprites)
        {
            // Renderers on particle objects are left on so the particles already emitted stay
            // visible until emission is turned off.
            if (daisySprite.GetComponent<ParticleSystem>() == null)
            {
                daisySprite.renderer.enabled = false;
            }
        }

        AudioSource daisyAudio = finalDaisy.GetComponent<AudioSource>();
        daisyAudio.PlayOneShot(levelUpSFX);

        // Both tweens start together; the sign only rotates in after the bloom has grown to 1.5x
        // and shrunk back, 0.25 s each way.
        iTween.RotateBy(finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", gameObject));
		// Scales from the scale stored in Start, so repeated pulses always return to the same
		// size.
		iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x * 1.5f, "y", bloomOriginalStartScale.y * 1.5f ,"time", 0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", gameObject));
	}

	void onCompleteTurnOffParticles() {
		// turn off particles - origingal emitter will continue after confetti pops
		ParticleSystem daisyParticles = finalDaisy.GetComponentInChildren<ParticleSystem>();
		daisyParticles.enableEmission = false;
	}
	
	void onCompleteShrinkBloom() {
		iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", gameObject));
	}

	void onCompleteShowSign() {
		iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
		iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", gameObject));
		// bring sign to he front and emit particle burst
		nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
	}
	
	void turnOffNextPageParticles() {
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;
	}

	void onCompleteHintDrop() {
		StartCoroutine("playLargeHintPrompt");
	}

	IEnumerator playLargeHintPrompt() {
		// All shakes share the iTween name so they can be stopped together; each step waits as
		// long as its tween.
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0f, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(1.0f);
		// Restarts itself through the string name so StopCoroutine in stopLargeHint can end the
		// loop.
		StartCoroutine("playLargeHintPrompt");
	}

	public void stopLargeHint() {
		StopCoroutine("playLargeHintPrompt");

		// Settles the hint back to upright whatever shake step it was stopped on.
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
		largeHintTimer = 0f;
		largeHintPlayOnce = true;
		largeHintVisible = false;

	}

	IEnumerator endGameFadeToNextPage() {


		yield return new WaitForSeconds(1.0f);
		// FINISH 
		do {
			// Polls once per frame until the game is unpaused and the voiceover text has finished,
			// so the final daisy never appears over a paused screen or mid-narration.
			yield return false;
		} while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
		
		// randomly pick a dasies to grow
		int randDaisyInt = UnityEngine.Random.Range (0, finalDaisyPrefabs.Length);
		finalDaisy = Instantiate(finalDaisyPrefabs[randDaisyInt], finalDaisySpawnPos.position, Quaternion.identity) as GameObject;
        ParticleSystem[] fdps = finalDaisy.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem fdp in fdps) {
            fdp.enableEmission = false;
        }
		// Emission is off while the daisy is reparented with worldPositionStays true, then back
		// on, so no particles are emitted during the move under finalDaisySpawnPos.
		finalDaisy.transform.SetParent(finalDaisySpawnPos, true);
        foreach (ParticleSystem fdp in fdps) {
            fdp.enableEmission = true;
        }
		// Slot 0 of the throw path is overwritten with the daisy's own transform, so the path
		// always starts where the daisy is; the path needs at least one element.
		finalDaisyPath[0] = finalDaisy.transform;
		finalDaisy.GetComponent<AudioSource>().PlayOneShot(daisyGrowSFX);
		
		yield return new WaitForSeconds(2.5f);
		// move daisy off screen
		throwFinalDaisy();

	}
}
