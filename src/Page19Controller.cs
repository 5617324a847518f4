/*
 * Runs a touch page where the player drags pieces that always tween back to their start positions
 * on release, while a counter compares matches against the number of outline sprites. Update
 * handles single-touch dragging, an idle timer that drops and then shakes a large hint, and camera
 * targeting driven by flags that other objects may set. Start logs the screen, starts endless glow
 * flashes and begins the voiceover text, whose completion flag gates both the hint timer and
 * gotoNextScene. Once started, gotoNextScene runs a chain of iTween oncomplete callbacks: the
 * daisy throw, a bloom pulse, and finally the page signs rotating into view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Page19Controller : MonoBehaviour {
	public GoogleAnalyticsV3 ga;
	public static RuntimePlatform platform = Application.platform;
	private float origXPos;
	private float origAspect;
	private float cameraAspect;
	private string currentLanguage;
	public float fadeTextDuration = 1.0f;
	
	public Text textLine1;
	public Text textLine2;
	public Text textLine3;
	public Text textLine4;
	public Text textLine5;
	public Text textLine6;
	public Text textLine7;
	public Text textLine8;
	
	private Color textColor;
	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;
	
	/// <summary>
	/// Every SpriteRenderer under each of these parents is collected into allGlowsSpriteList at
	/// Start and flashed in a loop.
	/// </summary>
	public List<GameObject> allGlowParents;
	/// <summary>
	/// Created empty in Awake and filled and shuffled only in Start, so it holds no sprites before
	/// then.
	/// </summary>
	[HideInInspector]
	public List<SpriteRenderer> allGlowsSpriteList;
	/// <summary>
	/// Its Count becomes totalMatches in Awake, so each outline stands for one match the player
	/// must make.
	/// </summary>
	public List<SpriteRenderer> bullyOutlines;
	public List<SpriteRenderer> bullyStartSolids;

	[HideInInspector]
	public bool phoneOrSmallScreen;
	
	/// <summary>
	/// Collider under the finger, or null when nothing is held; while it is set, Update makes the
	/// camera follow it every frame.
	/// </summary>
	[HideInInspector]
	public Collider2D dragObject;
	public Collider2D levelArea;
	public Animator buttercupAnim;
	[HideInInspector]
	public bool isDragging;
	/// <summary>
	/// One-frame request that Update consumes; it reads dragObject.transform, so it should only be
	/// set while a piece is held.
	/// </summary>
	[HideInInspector]
	public bool cameraLock;
	/// <summary>
	/// These check flags are set and cleared here as the lock and release requests switch, but this
	/// class never reads them.
	/// </summary>
	[HideInInspector]
	public bool checkCameraLock = true;
	[HideInInspector]
	public bool removeCameraLock;
	[HideInInspector]
	public bool checkRemoveCameraLock;
	public Transform defaultCameraPosTarget;
	public Vector2 cameraBoundsMinMax;
	public SmoothCamera2D cameraMoveScript;
	
	[HideInInspector]
	public GameObject currTarget;
	
	public int totalMatches;
	public int currentMatches;

	public VoiceoverTextController voiceoverText;

	public AudioClip daisyLockSFX;

	public GameObject finalDaisy;
	public Transform[] finalDaisyPath;

	public GameObject bloom;
	public Transform BloomImageTransform;
	private Vector2 bloomOriginalStartScale;
	public AudioClip daisyThrowSFX;
	public AudioClip levelUpSFX;

	public GameObject largeHint;
	private bool largeHintVisible;
	/// <summary>
	/// Lets the hint drop only once per idle spell; stopLargeHint sets it back to true.
	/// </summary>
	private bool largeHintPlayOnce = true;
	/// <summary>
	/// Set when the hint drops so Update starts polling the scene menu and pulls the hint back once
	/// that menu opens.
	/// </summary>
	public bool checkForSceneMenu;
	private SceneMenu sceneMenu;
	[HideInInspector]
	public float largeHintTimer;
	/// <summary>
	/// Seconds of continuous idle time before the large hint drops.
	/// </summary>
	private float largeHintTimerMaxTime = 20.0f;

	public GameObject prevPageSign;
	public GameObject nextPageSign;
	
	void Awake () {

		Application.targetFrameRate = 60;
		
		currentLanguage = Application.systemLanguage.ToString();
		Debug.Log("currentLanguage = " +currentLanguage);
		
		// Pixel diagonal divided by dpi gives inches: 1136x640 at 326 dpi is about 1304 px, or 4.0
		// in, so it counts as a phone. A dpi of 0 makes the result infinite, and the screen is
		// then treated as large.
		float screenDiagonal = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		screenDiagonal = screenDiagonal / Screen.dpi;
		
		if (screenDiagonal < 7.0f) {
			phoneOrSmallScreen = true;
		}
		
		totalMatches = bullyOutlines.Count;

		// Emission is held at zero so the daisy shows no particles until gotoNextScene raises it
		// to 200.
		ParticleSystem[] finalDaisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem fdp in finalDaisyParticles) {
			fdp.emissionRate = 0;
		}
		
		//Turn on and off signs that have intro moves
		prevPageSign.transform.eulerAngles = new Vector3(0,0,-180);
		// Both signs start upside down at -180 degrees on z; onCompleteShowSign tweens them back
		// to 0 at the end of the page.
		nextPageSign.transform.eulerAngles = new Vector3(0,0,-180);

		if (bloom) {
			// Update reads sceneMenu whenever checkForSceneMenu is true, and bloom is also needed
			// again in Start and at the end of the page.
			sceneMenu = bloom.GetComponentInParent<SceneMenu>();
		}

		textColor.a = 0f;
		textColor.r = 255;
		textColor.g = 255;
		textColor.b = 255;

		allGlowsSpriteList = new List<SpriteRenderer>();
	}
	// Use this for initialization
	IEnumerator Start () {

		//GOOGLE ANALYTICS
		yield return new WaitForEndOfFrame();

		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page19");
		allGlowsFunction();
		// Stored before any tween touches the bloom, so the 1.5x pulse and the shrink back both
		// scale from this base.
		bloomOriginalStartScale = bloom.transform.localScale;

		yield return new WaitForSeconds(1f);
		// Starting this one second after Start makes textAnimsComplete become true later, which
		// delays the hint timer and gotoNextScene.
		voiceoverText.startVoiceoverTextAnim();
		
	}
	
	// Update is called once per frame
	void Update () {

		// Only the touch and hint logic pause; the camera section below still runs while the game
		// is paused.
		if (!DataManager.Instance.isPaused) {

			//Matching script==========================================
			if (Input.touches.Length > 0) {
				foreach (Touch touch in Input.touches) {
			
					// Touches are handled only when exactly one finger is down, so this loop body
					// runs at most once and touch equals GetTouch(0).
					if (Input.touchCount == 1) {
				
						Vector3 touchPos = Camera.main.ScreenToWorldPoint(touch.position);
						Vector2 touchPos2d = new Vector2(touchPos.x, touchPos.y); 
						
						if (Input.GetTouch(0).phase == TouchPhase.Began) { //other states: TouchPhase.Canceled, TouchPhase.Ended, TouchPhase.Moved, TouchPhase.Stationary
						
							// Picks any collider within 0.2 world units, but only one whose
							// Page19DragController is marked isDraggable starts a drag.
							Collider2D checkForGameObject = Physics2D.OverlapCircle(touchPos2d, 0.2f);
							if (checkForGameObject && checkForGameObject.GetComponent<Page19DragController>() && checkForGameObject.GetComponent<Page19DragController>().isDraggable)
							{
								isDragging = true;
								dragObject = checkForGameObject;
								// Raised to 40 so the held piece draws over the scene;
								// onCompleteAnimateToStartPos restores its own origSortOrder.
								dragObject.renderer.sortingOrder = 40;//sorting order ***
								
								if (phoneOrSmallScreen) { //snapers snap slightly above touch position to account for finger position covering it
									iTween.MoveTo (dragObject.gameObject,iTween.Hash("position", new Vector3(touchPos2d.x, touchPos2d.y + 1.1f, dragObject.transform.position.z), "time", .1f, "ease", "easeOutExpo")); //stop them
									
									//Adjust UP position if dealing with phone size or non-retina tablets
									
								}
								else {
									iTween.MoveTo (dragObject.gameObject,iTween.Hash("position", new Vector3(touchPos2d.x, touchPos2d.y, dragObject.transform.position.z), "time", .1f, "ease", "easeOutExpo")); //stop them
								}
							}
						}
						else if (Input.GetTouch(0).phase == TouchPhase.Moved) { //other states: TouchPhase.Canceled, TouchPhase.Ended, TouchPhase.Moved, TouchPhase.Stationary
					
							if (dragObject != null ) {
								
								//Apply different position for Retina vs non-Retina devices to target finger at all sizes
								if (phoneOrSmallScreen) {
									// Clamping is symmetric about world zero using half the level
									// area's size: an area 20 wide keeps x within -10..10 wherever
									// the area sits. The 1.1 lift is added before clamping, so the
									// raised piece still stays inside.
									dragObject.transform.position = new Vector3 ( Mathf.Clamp (touchPos2d.x, -levelArea.bounds.size.x/2, levelArea.bounds.size.x/2) , 
									                                              Mathf.Clamp (touchPos2d.y  + 1.1f, -levelArea.bounds.size.y/2, levelArea.bounds.size.y/2) , 
									                                              dragObject.transform.position.z);
								}
								else {
									dragObject.transform.position = new Vector3 ( Mathf.Clamp (touchPos2d.x, -levelArea.bounds.size.x/2, levelArea.bounds.size.x/2) , 
									                                              Mathf.Clamp (touchPos2d.y, -levelArea.bounds.size.y/2, levelArea.bounds.size.y/2) , 
									                                              dragObject.transform.position.z);
								}
							}
						}
						else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) { //other states: TouchPhase.Canceled, TouchPhase.Ended, TouchPhase.Moved, TouchPhase.Stationary
					
							// On release or cancel the held piece always heads home, and
							// dragObject is cleared either way so the camera stops following.
							if (dragObject) {
								animateToStartPos(dragObject);
							}
							dragObject = null;
							isDragging = false;
							
						}
					}
				}
			}
			
			// The timer counts only while the voiceover is done, nothing is held and matches
			// remain; any other frame resets it to zero.
			if (voiceoverText.textAnimsComplete && dragObject == null && currentMatches != totalMatches) {
				largeHintTimer = largeHintTimer + Time.deltaTime;
				
				// At 60 fps, 20 seconds means about 1200 qualifying frames in a row before the
				// hint drops.
				if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce == true) {
					largeHintPlayOnce = false;
					
					//Find the pixel position of BloomImage, use that for drop location
					// The hint drops to the world-space height of the bloom icon in the menu. Only
					// y is tweened, so the hint keeps its own x position.
					Vector2 bloomIconVec2 = BloomImageTransform.position;
					iTween.MoveTo (largeHint.gameObject,iTween.Hash("y", bloomIconVec2.y, "time", 1f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", this.gameObject));
					
					largeHintTimer = 0;
					largeHintVisible = true;
					// Starts the per-frame check that pulls the hint back when the scene menu
					// opens.
					checkForSceneMenu = true;
				}
				//reset timer
				else if (largeHintPlayOnce == false) {
					// After the hint has dropped, the timer stays at zero until stopLargeHint arms
					// it again.
					largeHintTimer = 0;
				}
			}
			else {
				//reset timer
				largeHintTimer = 0;
			}

		}
		
		//Camera Focus script
		//====================
		
		//Reset target if Drag Object exists
		if (dragObject) {
			
			//remove any camera attatch commands, then designate drag object for focus cam.
			StopCoroutine("delayRemoveCamAttach");
			// While a piece is held, the camera target is reassigned to it every frame and any
			// pending release request is dropped.
			cameraMoveScript.target = null;
			checkCameraLock = true;
			checkRemoveCameraLock = false;
			cameraMoveScript.target = dragObject.transform;
			
		}
		
		//Active
		if (cameraLock) {
			// Both lock requests are cleared in the same frame they are handled, so each acts
			// once.
			cameraLock = false;
			checkCameraLock = false;
			cameraMoveScript.target = dragObject.transform;
			checkRemoveCameraLock = true;
		}
		
		//Released
		if (removeCameraLock) {
			removeCameraLock = false;
			checkRemoveCameraLock = false;
			cameraMoveScript.target = null;
			checkCameraLock = true;
		}

		//Close the large hint if scrollmenu opens
		if (checkForSceneMenu == true) {
			// Opening the scene menu stops the shake and tweens the hint back to the y that
			// BloomManager stored; completedLargeHintReset then re-enables its Button.
			if (sceneMenu.scrollMenuOpen == true) {
				checkForSceneMenu = false;
				stopLargeHint();
				iTween.MoveTo (largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", this.gameObject));
			}
		}
		
	}//***update closing brackets***
	
	void completedLargeHintReset (){
		largeHint.gameObject.GetComponent<Button>().enabled = true;
	}

	void animateToStartPos (Collider2D inputDragObject) {
		// The collider stays disabled during the 1.25 second local-space tween, so the piece can't
		// be grabbed mid-flight until the callback re-enables it.
		inputDragObject.enabled = false;
		Vector3 startPos = inputDragObject.GetComponent<Page19DragController>().startPos;
		iTween.MoveTo (inputDragObject.gameObject, iTween.Hash("position", startPos, "time", 1.25f, "islocal", true, "easetype", "easeOutQuad",  "oncomplete", "onCompleteAnimateToStartPos", "oncompletetarget", this.gameObject, "oncompleteparams", inputDragObject));
	}

	/// <summary>
	/// iTween passes back the same collider through oncompleteparams.
	/// </summary>
	void onCompleteAnimateToStartPos (Collider2D inputDragObject) {
		inputDragObject.enabled = true;
		inputDragObject.renderer.sortingOrder = inputDragObject.GetComponent<Page19DragController>().origSortOrder; //original sorting order***
	}

	/// <summary>
	/// When currentMatches reaches totalMatches, the hint timer in Update stops counting.
	/// </summary>
	public void incrementMatchesCount () {
		currentMatches = currentMatches + 1;
	}

	/// <summary>
	/// t climbs by deltaTime divided by time, so time 1 at 60 fps takes about 60 steps; the loop
	/// ends before t reaches 1, so the last line sets endLevel exactly.
	/// </summary>
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		float speed = 1.0f / time;
		float t = 0.0f;
		float colorA = startLevel;
		
		while (t < 1.0)
		{
			colorA = Mathf.Lerp( startLevel, endLevel, t );
			textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, colorA);
			yield return 0;
			t += Time.deltaTime * speed;
		}
		
		textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, endLevel);
	}

	/// <summary>
	/// Same alpha ramp as FadeText but applied to a sprite, keeping its RGB and ending exactly at
	/// endLevel.
	/// </summary>
	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		float speed = 1.0f / time;
		float t = 0.0f;
		float colorA = startLevel;
		
		while (t < 1.0)
		{
			colorA = Mathf.Lerp( startLevel, endLevel, t );
			inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, colorA);
			yield return 0;
			t += Time.deltaTime * speed;
		}
		
		colorA = endLevel;
		inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, colorA);
	}

	/// <summary>
	/// Elements fade one after another, each for the full time, so four elements with time 1 take
	/// about four seconds after waitTime.
	/// </summary>
	IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		
		for (int i = 0; i < textElements.Length; i++) {
			float t = 0.0f;
			float colorA = startLevel;

			while (t < 1.0)
			{
				colorA = Mathf.Lerp( startLevel, endLevel, t );
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, colorA);
				yield return 0;
				t += Time.deltaTime * speed;
			}
			yield return new WaitForSeconds(0);
		}
		
	}

	/// <summary>
	/// Sprites start fully clear and each gets its own endless 0.5 second in and 0.5 second out
	/// flash up to alpha 0.7. The random pause falls after each cycle, so all start together and
	/// drift apart afterwards.
	/// </summary>
	private void allGlowsFunction() {
		foreach (GameObject glowAnimParent in allGlowParents) {
			SpriteRenderer[] inputStartGlows = glowAnimParent.GetComponentsInChildren<SpriteRenderer>();
			
			foreach (SpriteRenderer glowSprite in inputStartGlows) {
				glowSprite.color = new Color(1, 1, 1, 0);
				allGlowsSpriteList.Add(glowSprite);
			}
		}
		
		reshuffle(allGlowsSpriteList);
		
		float randomFloatDelay;
		
		foreach (SpriteRenderer glowSprite in allGlowsSpriteList) {
			randomFloatDelay = UnityEngine.Random.Range(0,.1f);
			
			StartCoroutine(FlashSprites (glowSprite, new Color(1, 1, 1, 0), new Color(1, 1, 1, .7f), 0.5f, 0.5f, -1, randomFloatDelay));
		}
		
	}

	/// <summary>
	/// inSpeed and outSpeed are durations in seconds: 0.5 gives a rate of 2, so t reaches 1 in half
	/// a second. numTimes -1 loops until the coroutine is stopped, any value of 0 or below other
	/// than -1 does nothing, and playHalf ends after the last fade in.
	/// </summary>
	public IEnumerator FlashSprites(SpriteRenderer sprite, Color fromColor, Color toColor, float inSpeed, float outSpeed, int numTimes, float delay=0, bool playHalf=false){
		if (numTimes == -1) {
			bool loop = true;
			
			while (loop == true) {
				//in loop
				float speedin = 1.0f / inSpeed;
				float t = 0.0f;
				while (t < 1.0)
				{
					float colorr = Mathf.Lerp( fromColor.r, toColor.r, t );
					float colorg = Mathf.Lerp( fromColor.g, toColor.g, t );
					float colorb = Mathf.Lerp( fromColor.b, toColor.b, t );
					float colora = Mathf.Lerp( fromColor.a, toColor.a, t );
					
					sprite.color = new Color(colorr, colorg, colorb, colora);
					yield return 0;
					t += Time.deltaTime * speedin;
				}
				yield return new WaitForSeconds(0);
				
				//out loop
				float speedout = 1.0f / outSpeed;
				t = 0.0f;
				
				while (t < 1.0)
				{
					float colorr = Mathf.Lerp( toColor.r, fromColor.r, t );
					float colorg = Mathf.Lerp( toColor.g, fromColor.g, t );
					float colorb = Mathf.Lerp( toColor.b, fromColor.b, t );
					float colora = Mathf.Lerp( toColor.a, fromColor.a, t );
					sprite.color = new Color(colorr, colorg, colorb, colora);
					yield return 0;
					t += Time.deltaTime * speedout;
				}
				yield return new WaitForSeconds(delay);
			}
		}
		
		else {
			float colorr = fromColor.r;
			float colorg = fromColor.g;
			float colorb = fromColor.b;
			float colora = fromColor.a;
			
			int i = 0;
			
			while (i < numTimes) {
				//in loop
				float speedin = 1.0f / inSpeed;
				
				float t = 0.0f;
				while (t < 1.0)
				{
					colorr = Mathf.Lerp( fromColor.r, toColor.r, t );
					colorg = Mathf.Lerp( fromColor.g, toColor.g, t );
					colorb = Mathf.Lerp( fromColor.b, toColor.b, t );
					colora = Mathf.Lerp( fromColor.a, toColor.a, t );
					
					sprite.color = new Color(colorr, colorg, colorb, colora);
					yield return 0;
					t += Time.deltaTime * speedin;
				}
				yield return new WaitForSeconds(0);
				
				// With playHalf, the final cycle skips its fade out and leaves the sprite near
				// toColor.
				if (playHalf == true && numTimes - 1 == i) {
					yield break;
				}
				//out loop
				float speedout = 1.0f / outSpeed;
				t = 0.0f;
				
				while (t < 1.0)
				{
					colorr = Mathf.Lerp( toColor.r, fromColor.r, t );
					colorg = Mathf.Lerp( toColor.g, fromColor.g, t );
					colorb = Mathf.Lerp( toColor.b, fromColor.b, t );
					colora = Mathf.Lerp( toColor.a, fromColor.a, t );
					sprite.color = new Color(colorr, colorg, colorb, colora);
					yield return 0;
					t += Time.deltaTime * speedout;
				}
				
				// The fade out stops short of t = 1, so the sprite is set to fromColor exactly and
				// rests there during the delay.
				colorr = fromColor.r;
				colorg = fromColor.g;
				colorb = fromColor.b;
				colora = fromColor.a;
				sprite.color = new Color(colorr, colorg, colorb, colora);
				
				yield return new WaitForSeconds(delay);
				
				i++;
			}
		}
	}

	/// <summary>
	/// Swaps each slot with a random slot at or after it; int Range excludes its max, so for Count
	/// 3 the first pick is 0, 1 or 2. An empty list is left as is.
	/// </summary>
	void reshuffle(List<SpriteRenderer> inputSpriteList) { 
		for (int t = 0; t < inputSpriteList.Count; t++ ) { 
			SpriteRenderer tmp = inputSpriteList[t]; 
			int r = UnityEngine.Random.Range(t, inputSpriteList.Count); 
			inputSpriteList[t] = inputSpriteList[r]; 
			inputSpriteList[r] = tmp; 
		} 
	} 

	/// <summary>
	/// After a fixed 2 second wait, the loop yields at least one frame and then keeps yielding
	/// until the game is unpaused and the voiceover text has finished.
	/// </summary>
	public IEnumerator gotoNextScene() {
		//wait for any animation to complete (SFX, dialogue, drag object, etc set true for the voiceovertextcontroller until completed)
		yield return new WaitForSeconds(2f);

		do {
			yield return false;
		} while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);

		ParticleSystem[] finalDaisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem fdp in finalDaisyParticles) {
			fdp.emissionRate = 200;
		}

		throwFinalDaisy();
	}

	/// <summary>
	/// Sprites go to order 50 to draw above the scene. The first particle system's startSpeed is
	/// negated, which reverses its particles, and each call flips it again. The 1.5 second path
	/// tween ends before the 2 second spin and scale, so the completion callback fires while those
	/// are still running.
	/// </summary>
	public void throwFinalDaisy() {
		if (finalDaisy) {
		//sorting order stuff***
			SpriteRenderer[] inputSprites = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer inputSprite in inputSprites) {
				inputSprite.sortingOrder = 50;
			}
			ParticleSystem finalDaisyP = finalDaisy.GetComponentInChildren<ParticleSystem>();
			finalDaisyP.startSpeed = finalDaisyP.startSpeed * -1;
			finalDaisyP.renderer.sortingOrder = 50;
			AudioSource finalDaisySFX = finalDaisy.GetComponent<AudioSource>();
			finalDaisySFX.PlayOneShot(daisyThrowSFX);

			iTween.MoveTo (finalDaisy,iTween.Hash ("path", finalDaisyPath, "movetopath", true, "time", 1.5f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", this.gameObject));
			// iTween RotateBy counts in full turns, so -1 is one clockwise revolution.
			iTween.RotateBy (finalDaisy, iTween.Hash("z", -1f, "islocal", true, "time", 2, "easetype", "easeInOutQuad"));
			iTween.ScaleTo (finalDaisy, iTween.Hash("x", .6f, "y", .6f, "islocal", true, "time", 2, "easetype", "easeInOutQuad"));
		}
	}

	/// <summary>
	/// Hides the daisy's sprites but keeps any sprite on an object that also has a ParticleSystem.
	/// The bloom pulse then scales, for example, from 1 up to 1.5 over 0.25 s, and
	/// onCompleteShrinkBloom brings it back to 1.
	/// </summary>
	void onCompleteFinalDaisyThrow() {
		SpriteRenderer[] inputSprites = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer inputSprite in inputSprites) {
			if (inputSprite.GetComponent<ParticleSystem>() == null) {
				inputSprite.renderer.enabled = false;
			}
		}
		AudioSource finalDaisySFX = finalDaisy.GetComponent<AudioSource>();
		finalDaisySFX.PlayOneShot(levelUpSFX);
		
		iTween.RotateBy (finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", this.gameObject));
		iTween.ScaleTo (bloom, iTween.Hash("x", bloomOriginalStartScale.x*1.5f, "y", bloomOriginalStartScale.y*1.5f, "time", .25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Runs after the second one-turn spin, so the particles stop only once the daisy has finished
	/// turning.
	/// </summary>
	private void onCompleteTurnOffParticles() {
		ParticleSystem finalDaisyP = finalDaisy.GetComponentInChildren<ParticleSystem>();
		finalDaisyP.enableEmission = false;
	}

	void onCompleteShrinkBloom() {
		iTween.ScaleTo (bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", .25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// The previous sign starts 0.25 s later. The next sign's particles get order 99 so they show
	/// above everything, and they stop once its rotation ends.
	/// </summary>
	void onCompleteShowSign() {
		iTween.RotateTo (prevPageSign.gameObject, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
		iTween.RotateTo (nextPageSign.gameObject, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", this.gameObject));
		nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
	}

	private void turnOffNextPageParticles() {
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;
	}

	//Large hint functions:
	void onCompleteHintDrop() {
		//start the continuing shake animation
		StartCoroutine("playLargeHintPrompt");
	}
	/// <summary>
	/// Five 0.25 s swings between -10 and 10 degrees, a 0.12 s settle to 0, then a 1 s pause, so
	/// one cycle lasts 2.25 s. It restarts itself by name so StopCoroutine with that string can
	/// halt the chain.
	/// </summary>
	IEnumerator playLargeHintPrompt() {
		//iTween shakeRect
		iTween.RotateTo (largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10f, "time", .25f, "easetype" , "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(.25f);
		iTween.RotateTo (largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 10f, "time", .25f, "easetype" , "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(.25f);
		iTween.RotateTo (largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10f, "time", .25f, "easetype" , "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(.25f);
		iTween.RotateTo (largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 10f, "time", .25f, "easetype" , "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(.25f);
		iTween.RotateTo (largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10f, "time", .25f, "easetype" , "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(.25f);
		iTween.RotateTo (largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0f, "time", .12f, "easetype" , "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(1f);
		StartCoroutine("playLargeHintPrompt");
	}

	/// <summary>
	/// Also re-arms the hint so it can drop again after another 20 idle seconds; moving it back off
	/// screen happens in Update.
	/// </summary>
	public void stopLargeHint() {
		//stop shake animation immediately, animate back off for 0.1 seconds
		StopCoroutine("playLargeHintPrompt");
		iTween.RotateTo (largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", .12f, "easetype" , "easeOutQuad", "islocal", false));
		largeHintTimer = 0;
		largeHintPlayOnce = true;
		largeHintVisible = false;
	}
}
