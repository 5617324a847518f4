/*
 * Runs one interactive page: taps (mouse clicks in the OSX editor) are raycast against eight
 * colliders, and each hit plays that object's animation, sound or daisy flash and disables its
 * collider, while a sharp device shake triggers the snow globe. Each object interacted with is
 * removed from interactionsList. While objects remain, Update uses two idle timers to spawn prompt
 * markers at random remaining objects and, after a longer spell, to drop a large hint. When the
 * list empties, the end sequence runs: glows, path particles and Buttercup pointing. Then the
 * final daisy throw is chained through iTween oncomplete callbacks to a bloom pulse and the page
 * signs rotating in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Page15Controller : MonoBehaviour
{
	public GoogleAnalyticsV3 ga;

	float origXPos;
	float origAspect;
	float cameraAspect;

	private string currentLanguage;
	
	public Text textLine1, textLine2, textLine3, textLine4;
	
	Color textColor;

	// prompt
	public AudioClip VoiceOver1, VoiceOver2;

	public Shader shaderGUItext;
	public Shader shaderSpritesDefault;

	public float fadeTextDuration = 1f;

	// interactions for lamp
	public BoxCollider2D lamp;

	//interactions for Snowglobe
	public BoxCollider2D snowglobe;

	//interactions for flowers (left and right)
	public BoxCollider2D flowerLeft;
	public BoxCollider2D flowerRight;

	//interactions for teddy
	public BoxCollider2D teddy;
	public SpriteRenderer teddyDaisies;
	/// <summary>
	/// Waypoints for the end-of-game particle trail; element 0 is both the spawn point and, through
	/// its parent, the parent of the spawned particles.
	/// </summary>
	public Transform[] teddyDaisiesPath;

	//interactions for back Daisies (left and right)
	public BoxCollider2D daisiesBackLeft;
	public Transform[] daisiesBackLeftPath;
	public BoxCollider2D daisiesBackRight;
	public Transform[] daisiesBackRightPath;

	//interactions for front Daisies
	public BoxCollider2D daisiesFront;
	public Transform[] daisiesFrontPath;
	/// <summary>
	/// This one prefab is reused for the front, back-left, back-right and teddy trails in
	/// renderPathParticles.
	/// </summary>
	public GameObject daisiesFrontParticles;

	/// <summary>
	/// Glows are set to glowStartColor in Awake and are faded to glowEndColor and back again in
	/// glowDaisies.
	/// </summary>
	public Color glowStartColor;
	public Color glowEndColor;
	public SpriteRenderer[] glows;

	//animations
	public Animator buttercupHead;
	public Animator buttercupArm;

	//daisies for all good animation
	public SpriteRenderer[] daisies;

	/// <summary>
	/// These three are written only inside flattenDaisiesColor, so after Awake they refer to the
	/// last daisy in the array.
	/// </summary>
	SpriteRenderer targetSpriteRenderer;
	SpriteRenderer myRenderer;
	Color originalColor; 

	/// <summary>
	/// Awake sets the low-pass factor to (1/3) / 1 ≈ 0.333, the share of each new accelerometer
	/// sample mixed into lowPassValue.
	/// </summary>
	private float AccelerometerUpdateInterval;
	private float LowPassKernelWidthInSeconds;
	private float LowPassFilterFactor;
	
	/// <summary>
	/// Starts at zero, so the first sample a gives lowPassValue = a/3 and a delta of 2a/3. A device
	/// at rest with gravity 1 on one axis gives 0.667, below the 0.7 shake threshold.
	/// </summary>
	private Vector3 lowPassValue = Vector3.zero;
	private Vector3 IphoneAcc;
	private Vector3 IphoneDeltaAcc;

	/// <summary>
	/// Set true at the end of Start and false once every interaction is used. While it is false,
	/// Update holds the prompt timer at its first-wait value.
	/// </summary>
	[HideInInspector]
	public bool gameEnabled;
	[HideInInspector]
	public bool playPrompt;

	public GameObject playerPromptPrefab;
	[HideInInspector]
	public float elapsedtime = 0.1f;
	public float playerPromptFirstWaitTime = 4f;
	public float playerPromptWaitTime = 8f;

	/// <summary>
	/// Objects not yet interacted with; Awake adds eight, each once. Emptying the list is what ends
	/// the game.
	/// </summary>
	List<GameObject> interactionsList;
	/// <summary>
	/// A separate copy of glows, so reshuffle can reorder it in place without touching the
	/// inspector array.
	/// </summary>
	List<SpriteRenderer> randomDaisiesGlowList;

	public VoiceoverTextController voiceoverText;

	public AudioClip bedroomAmbienceSFX;
	GameObject bedroomAmbienceSFXgameObject;
	public AudioClip lampSFX; 
	public AudioClip[] picFramesSFX; 
	public AudioClip snowGlobeSFX;
	public AudioClip ideaSFX;

	public Transform[] lightBulbPath;
	public GameObject lightBulbParticles;

	/// <summary>
	/// One entry is picked at random in endGameFadeToNextPage, and its transform overwrites
	/// finalDaisyPath[0] so the throw path starts at the chosen daisy.
	/// </summary>
	public List<GameObject> finalDaisiesList;
	private GameObject finalDaisy;
	public Transform[] finalDaisyPath;

	public GameObject bloom;
	public Transform BloomImageTransform;
	/// <summary>
	/// Captured in Start; the bloom pulse scales to 1.5 times this value and back.
	/// </summary>
	Vector2 bloomOriginalStartScale;

	public AudioClip daisyThrowSFX;
	public AudioClip levelUpSFX;

	public GameObject largeHint;
	bool largeHintVisible;
	float largeHintTimer;
	/// <summary>
	/// Lets the hint drop only once until stopLargeHint rearms it; largeHintTimerMaxTime is the
	/// idle time in seconds before the drop.
	/// </summary>
	bool largeHintPlayOnce = true;
	float largeHintTimerMaxTime = 12f;

	public GameObject prevPageSign;
	public GameObject nextPageSign;

	/// <summary>
	/// Set when the hint drops, so Update then watches the scene menu and retracts the hint when
	/// the menu opens.
	/// </summary>
	public bool checkForSceneMenu;
	SceneMenu sceneMenu;

	/// <summary>
	/// Static, so it is read once when the class is first used, not per instance.
	/// </summary>
	public static RuntimePlatform platform = Application.platform;
	
	void Awake()
	{
		Application.targetFrameRate = 60;
		
		currentLanguage = Application.systemLanguage.ToString();

		AccelerometerUpdateInterval = 1.0f / 3.0f;
		LowPassKernelWidthInSeconds = 1.0f;
		LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
		
		// Both signs start turned upside down; onCompleteShowSign later rotates them to z = 0.
		prevPageSign.transform.eulerAngles = nextPageSign.transform.eulerAngles = new Vector3(0,0,-180);

		// Update dereferences this whenever checkForSceneMenu is set, so bloom must have a
		// SceneMenu among its parents.
		sceneMenu = bloom.GetComponentInParent<SceneMenu>();

		textColor.a = 0;
		textColor.r = 255;
		textColor.g = 255;
		textColor.b = 255;

		// Clearing and zeroing emission keeps the snow globe still until a tap or shake, when
		// SnowGlobeParticleEmit ramps it.
		ParticleSystem[] snowGlobeParticleSystems = snowglobe.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem particleSystem in snowGlobeParticleSystems)
		{
			particleSystem.Clear();
			particleSystem.emissionRate = 0;

		}

		foreach(SpriteRenderer glow in glows)
		{
			glow.color = glowStartColor;
		}

		//pieces of art and gameobjects that can be interacted with
		interactionsList = new List<GameObject>();
		interactionsList.Add(lamp.transform.gameObject);
		interactionsList.Add(snowglobe.transform.gameObject);
		interactionsList.Add(flowerLeft.transform.gameObject);
		interactionsList.Add(flowerRight.transform.gameObject);
		interactionsList.Add(teddy.transform.gameObject);
		interactionsList.Add(daisiesBackLeft.transform.gameObject);
		interactionsList.Add(daisiesBackRight.transform.gameObject);
		interactionsList.Add(daisiesFront.transform.gameObject);

		randomDaisiesGlowList = new List<SpriteRenderer>();
		foreach(SpriteRenderer glow in glows)
		{
			randomDaisiesGlowList.Add(glow);
		}
		
		flattenDaisiesColor();
	}

	void Update()
	{
		// Input and both timers advance only while unpaused. The scene-menu check at the end of
		// Update runs even when paused.
		if(!DataManager.Instance.isPaused)
		{
			// On phones only the first touch, and only in its Began phase, is tested, so a held
			// finger counts once. Platforms other than these and the OSX editor get no input.
			if(platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android) 
			{
				if (Input.touchCount > 0)
				{
					if (Input.GetTouch(0).phase == TouchPhase.Began) 
					{
						checkTouch(Input.GetTouch(0).position);
						
					}
				} 
			}
			else if(platform == RuntimePlatform.OSXEditor)
			{
				if(Input.GetMouseButtonDown(0))
				{
					checkTouch(Input.mousePosition);
				}
			}
			
			if(gameEnabled == true && DataManager.Instance.isPaused == false && voiceoverText.textAnimsComplete == true)
			{
				elapsedtime += Time.deltaTime;
				// Example: with elapsedtime starting at 4, after 4 s of enabled play it reaches 8,
				// resets to 0 and spawns one prompt on a random remaining object.
				if(elapsedtime >= playerPromptWaitTime && playPrompt == true)
				{
					elapsedtime = 0f;
					GameObject currentInteraction = interactionsList[Random.Range(0, interactionsList.Count)];
					
					Transform tempTransform = currentInteraction.transform;
					Vector3 promptPosition = tempTransform.position;
					// The prompt is offset up and to the left for the snow globe only; the other
					// objects use their own position.
					if(tempTransform.gameObject == snowglobe.gameObject)
					{
						promptPosition = new Vector3(promptPosition.x - 0.4f, promptPosition.y + 0.6f, promptPosition.z);
					}
					
					Instantiate(playerPromptPrefab, promptPosition, Quaternion.identity);
				}

				largeHintTimer += Time.deltaTime;
				if(largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce == true)
				{
					largeHintPlayOnce = false;
					Vector2 hintPos = BloomImageTransform.position;
					// Drops the hint to the bloom image's height. Its oncomplete callback,
					// onCompleteHintDrop, starts the looping shake.
					iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", hintPos.y, "time", 1f, "islocal" , false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", gameObject));
					
					largeHintTimer = 0f;
					largeHintVisible = true;
					checkForSceneMenu = true;
				}
				else if(largeHintPlayOnce == false)
				{
					// After the drop the timer is held at zero until stopLargeHint sets
					// largeHintPlayOnce back to true.
					largeHintTimer = 0f;
				}

			}
			else 
			{
				// Before the game is enabled, or while voice-over text is still animating, both
				// timers are held so that counting starts fresh.
				elapsedtime = playerPromptFirstWaitTime;
				largeHintTimer = 0f;
			}
		}

		// When the menu opens, the shake is stopped and the hint slides back to BloomManager's
		// stored position. completedLargeHintReset then re-enables its Button.
		if(checkForSceneMenu == true && sceneMenu.scrollMenuOpen == true)
		{
			checkForSceneMenu = false;
			stopLargeHint();
			iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1f, "islocal" , false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", gameObject));
		}
	}

	void completedLargeHintReset()
	{
		largeHint.GetComponent<Button>().enabled = true;
	}

	Vector3 LowPassFilter(Vector3 newSample)
	{
		// This is an exponential moving average: each call moves a third of the way toward the
		// sample. A steady sample of 1 gives 0.333, 0.556, 0.704 and so on.
		lowPassValue = Vector3.Lerp(lowPassValue, newSample, LowPassFilterFactor);
		
		return lowPassValue;
	}

	void FixedUpdate()
	{
		IphoneAcc = iPhoneInput.acceleration;
		// Subtracting the smoothed value leaves only sudden changes, so steady tilt and gravity do
		// not count as a shake.
		IphoneDeltaAcc = IphoneAcc - LowPassFilter(IphoneAcc);

		if(Mathf.Abs(IphoneDeltaAcc.x) >= 0.7f || Mathf.Abs(IphoneDeltaAcc.y) >= 0.7f || Mathf.Abs(IphoneDeltaAcc.z) >= 0.7f)
		{
			snowglobe.GetComponent<Animator>().SetTrigger("shake");
			StartCoroutine(SnowGlobeParticleEmit(50f, 2f));
			snowglobe.collider2D.enabled = false;
			// This guard matters once the list is empty. Calling removeInteractionFromList again
			// would find a count of zero and restart the whole end sequence.
			if(interactionsList.Contains(snowglobe.gameObject))
			{
				removeInteractionFromList(snowglobe.gameObject);
			}
			
			snowglobe.GetComponent<AudioSource>().PlayOneShot(snowGlobeSFX);
		}
	}

	void flattenDaisiesColor()
	{
		// Every daisy is set to white at 25% alpha; flashDaisies later fades individual sprites up
		// to opaque.
		foreach(SpriteRenderer daisy in daisies)
		{
			targetSpriteRenderer = daisy;
			myRenderer = daisy;
			originalColor = targetSpriteRenderer.color;
			myRenderer.color = new Color(1,1,1, 0.25f);
		}
	}

	void flashDaisies(SpriteRenderer inputDaisy)
	{
		// The sprite is forced to 25% alpha first. A single half-flash, with playHalf true, then
		// leaves it near opaque white instead of fading back.
		inputDaisy.color = new Color(1,1,1, 0.25f);
		StartCoroutine(FlashSprites(inputDaisy, inputDaisy.color, new Color(1, 1, 1, 1), 1f,1f,1, 0f, true));
	}

	void OnDrawGizmos() 
	{
		if(daisiesFrontPath.Length > 0)
		{
			// These gizmos appear only in the editor; the teddy and final-daisy paths are not
			// drawn.
			iTween.DrawPath(daisiesFrontPath);
		}

		if(daisiesBackLeftPath.Length > 0)
		{
			iTween.DrawPath(daisiesBackLeftPath);
		}
		
		if(daisiesBackRightPath.Length > 0)
		{
			iTween.DrawPath(daisiesBackRightPath);
		}

		if(lightBulbPath.Length > 0)
		{
			iTween.DrawPath(lightBulbPath);
		}
	}

	public IEnumerator FlashSprites(SpriteRenderer sprite, Color fromColor, Color toColor, float inSpeed, float outSpeed, int numTimes, float delay =0, bool playHalf = false)
	{	
		// Each pass fades from fromColor to toColor over inSpeed seconds, back over outSpeed
		// seconds, then waits delay. At 60 fps with inSpeed 1, t rises about 0.0167 per frame,
		// taking roughly 60 frames.
		for(int loop= 0; loop < numTimes; ++loop){
			//fade in
			float speedin = 1.0f / inSpeed;
			for(float t = 0.0f; t < 1; t+= Time.deltaTime * speedin)
			{
				float colorr = Mathf.Lerp(fromColor.r, toColor.r, t);
				float colorg = Mathf.Lerp(fromColor.g, toColor.g, t);
				float colorb = Mathf.Lerp(fromColor.b, toColor.b, t);
				float colora = Mathf.Lerp(fromColor.a, toColor.a, t);
				sprite.color=new Color(colorr,colorg,colorb,colora);
				yield return 0;
			}
			yield return new WaitForSeconds(0f);
			
			// With playHalf the coroutine ends after the last fade-in. The colour is left at the
			// final frame's value, just short of toColor, since the loop exits before t reaches 1.
			if(playHalf == true && (numTimes - 1 == loop))
			{
				yield break;
			}

			float speedout = 1.0f / outSpeed;
			for(float t = 0.0f; t < 1; t+= Time.deltaTime * speedout)
			{
				float colorr = Mathf.Lerp(toColor.r, fromColor.r ,t);
				float colorg = Mathf.Lerp(toColor.g, fromColor.g , t);
				float colorb = Mathf.Lerp(toColor.b, fromColor.b , t);
				float colora = Mathf.Lerp(toColor.a, fromColor.a, t);
				sprite.color=new Color(colorr,colorg,colorb,colora);
				yield return 0;
			}
			//wait for few seconds
			yield return new WaitForSeconds(delay);
		}
	}

	void playVoiceover(AudioClip inputAudio)
	{
		if(DataManager.Instance.getVoiceOver() == true)
		{	    
			audio.clip = inputAudio;
			audio.Play();
		}
	}

	/************* COROUTINES *************/

	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
	{
		// The alpha is lerped from startLevel to endLevel after waitTime while RGB is kept; no
		// exact endLevel is assigned when the loop ends.
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		
		for(float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
		{
			float a  = Mathf.Lerp(startLevel, endLevel, t);
			
			textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
			yield return 0;
		}
	}

	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f/time;
		float alpha = 0;
		
		for(float t = 0.0f; t < 1.0f; t += Time.deltaTime * speed)
		{
			alpha = Mathf.Lerp(startLevel, endLevel, t);
			inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, alpha);
			yield return 0;
		}
		// The loop exits with t just under or at 1, so this assignment makes the alpha land
		// exactly on endLevel.
		inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, endLevel);
	}

	/// <summary>
	/// The coroutine yields before each step, so the first colour written is already past
	/// startColor. The assignment after the loop pins endColor exactly.
	/// </summary>
	IEnumerator FadeGlows(SpriteRenderer inputSprite, Color startColor, Color endColor, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float t = 0;
		while (t < 1) {
			yield return null;
			t += Time.deltaTime / time;
			
			inputSprite.color = Color.Lerp(startColor, endColor, t);
		}
		inputSprite.color = endColor;
	}
	
	/// <summary>
	/// The elements fade one after another, not together, so n elements take about n × time seconds
	/// after waitTime.
	/// </summary>
	IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		
		for(int i = 0; i < textElements.Length; i++)
		{
			for(float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
			{            
				float a  = Mathf.Lerp(startLevel, endLevel, t);
				
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);
				yield return 0;
			}
			yield return new WaitForSeconds(0);
		}
	}

	void checkTouch(Vector2 pos)
	{
		Ray ray= Camera.main.ScreenPointToRay(pos);
		// A ray from the main camera is tested against 2D colliders. Disabled colliders are not
		// hit, so each object responds once until its collider is re-enabled.
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray);
		if(hit && hit.transform.gameObject == lamp.gameObject)
		{
			
			lamp.GetComponent<Animator>().SetTrigger("shake");
			lamp.collider2D.enabled = false;

			lamp.GetComponent<AudioSource>().PlayOneShot(lampSFX);
		}
		else if(hit && hit.transform.gameObject == flowerLeft.gameObject)
		{
			
			flowerLeft.GetComponent<Animator>().SetTrigger("rotate");
			flowerLeft.collider2D.enabled = false;
			
			// Random.Range with ints excludes the upper bound, so any clip index can be picked;
			// the array needs at least one clip.
			flowerLeft.GetComponent<AudioSource>().PlayOneShot(picFramesSFX[Random.Range(0, picFramesSFX.Length)]);
		}
		else if(hit && hit.transform.gameObject == flowerRight.gameObject)
		{
			
			flowerRight.GetComponent<Animator>().SetTrigger("rotate");
			flowerRight.collider2D.enabled = false;

			flowerRight.GetComponent<AudioSource>().PlayOneShot(picFramesSFX[Random.Range(0, picFramesSFX.Length)]);
		}
		else if(hit && hit.transform.gameObject == snowglobe.gameObject)
		{

			snowglobe.GetComponent<Animator>().SetTrigger("shake");
			StartCoroutine(SnowGlobeParticleEmit(50f, 2f));
			snowglobe.collider2D.enabled = false;

			snowglobe.GetComponent<AudioSource>().PlayOneShot(snowGlobeSFX);
		}
		else if(hit && hit.transform.gameObject == teddy.gameObject)
		{
			teddy.GetComponent<Animator>().SetTrigger("smile");
			flashDaisies(teddyDaisies);
			teddy.collider2D.enabled = false;
		}
		else if(hit && hit.transform.gameObject == daisiesBackLeft.gameObject)
		{
			flashDaisies(daisiesBackLeft.GetComponent<SpriteRenderer>());
			daisiesBackLeft.collider2D.enabled = false;
		}
		else if(hit && hit.transform.gameObject == daisiesBackRight.gameObject)
		{
			flashDaisies(daisiesBackRight.GetComponent<SpriteRenderer>());
			daisiesBackRight.collider2D.enabled = false;
		}
		else if(hit && hit.transform.gameObject == daisiesFront.gameObject)
		{
			flashDaisies(daisiesFront.GetComponent<SpriteRenderer>());
			daisiesFront.collider2D.enabled = false;
		}
		
		// Hits on colliders outside the list, such as the snow globe after its removal, change
		// nothing here.
		if(hit && interactionsList.Contains(hit.transform.gameObject))
		{
			removeInteractionFromList(hit.transform.gameObject);
		}
	}

	void removeInteractionFromList(GameObject inputGameObject)
	{
		interactionsList.Remove(inputGameObject);
		largeHintTimer = 0;
		// Both timers reset on every interaction, so the next prompt or hint waits a full
		// interval.
		elapsedtime = 0;
		
		if(interactionsList.Count == 0)
		{
			//glow the rest of the daisies
			//play a ding and show hidden daisy
			gameEnabled = false;
			playPrompt = false;
			elapsedtime = 0;
			largeHintPlayOnce = false;
			largeHintTimer = 0;

			// These four coroutines run at the same time. The final throw waits inside
			// endGameFadeToNextPage for pause and voice-over text to clear.
			StartCoroutine(glowDaisies());
			StartCoroutine(delayButtercupPoint());
			StartCoroutine(renderPathParticles());

			StartCoroutine (endGameFadeToNextPage(8f));
		}
	}

	IEnumerator delayButtercupPoint()
	{
		// The delay lets the glow and trail effects begin before Buttercup reacts.
		yield return new WaitForSeconds(1.25f);
		buttercupHead.SetTrigger("headtilt");
		buttercupArm.SetTrigger("point");
		buttercupArm.GetComponent<AudioSource>().PlayOneShot(ideaSFX);
	}

	public IEnumerator glowDaisies()
	{
		// Glows fade in, in shuffled order, starting 0–0.1 s apart, each over 1 s.
		reshuffle(randomDaisiesGlowList);
		foreach(SpriteRenderer glow in randomDaisiesGlowList)
		{
			yield return new WaitForSeconds(Random.Range(0f, 0.1f));
			StartCoroutine(FadeGlows(glow, glowStartColor, glowEndColor, 1, 0));
		}

		yield return new WaitForSeconds(0.5f);

		//fade glows back
		for(int i = randomDaisiesGlowList.Count - 1; i >= 0; i--)
		{
			// After a 0.5 s pause the glows fade back in reverse of the shuffled order, again
			// staggered.
			yield return new WaitForSeconds(Random.Range(0f, 0.1f));
			StartCoroutine(FadeGlows(randomDaisiesGlowList[i], glowEndColor, glowStartColor, 1, 0));
		}
	}

	IEnumerator renderPathParticles()
	{
		// The trails start 0–0.25 s apart with durations of 2, 0.5, 0.5, 0.25 and 1 s. Every path
		// array needs at least one waypoint.
		yield return new WaitForSeconds(Random.Range(0f, 0.25f));
		createPathParticles(daisiesFrontParticles, 2f, daisiesFrontPath[0].transform, daisiesFrontPath);
		
		yield return new WaitForSeconds(Random.Range(0f, 0.25f));
		createPathParticles(daisiesFrontParticles, 0.5f, daisiesBackLeftPath[0].transform, daisiesBackLeftPath);
		
		yield return new WaitForSeconds(Random.Range(0f, 0.25f));
		createPathParticles(daisiesFrontParticles, 0.5f, daisiesBackRightPath[0].transform, daisiesBackRightPath);

		yield return new WaitForSeconds(Random.Range(0f, 0.25f));
		createPathParticles(daisiesFrontParticles, 0.25f, teddyDaisiesPath[0].transform, teddyDaisiesPath);
		
		yield return new WaitForSeconds(Random.Range(0f, 0.25f));
		createPathParticles(lightBulbParticles, 1f, lightBulbPath[0].transform, lightBulbPath);
	}

	void createPathParticles(GameObject inputGameObject, float inputTime, Transform inputStartPos, Transform[] inputPathArray)
	{
		GameObject particlesGO = Instantiate(inputGameObject, inputStartPos.position, Quaternion.identity) as GameObject;
		// Passing true keeps the world position when reparenting; local scale is then forced to 1
		// so the parent's scale does not shrink or stretch the effect.
		particlesGO.transform.SetParent(inputStartPos.parent, true);
		particlesGO.transform.localScale = new Vector3(1,1,1);
		ParticleSystem[] tempPSList = particlesGO.GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem tempPS in tempPSList)
		{
			// Sorting order 30 draws the particles above lower-order sprites on the page.
			tempPS.renderer.sortingOrder = 30;
		}
		
		iTween.MoveTo(particlesGO, iTween.Hash("path", inputPathArray, "time", inputTime, "easetype", "easeInOutQuad"));
	}

	void reshuffle(List<SpriteRenderer> inputSpriteList) {
		// Knuth shuffle algorithm
		for (int t = 0; t < inputSpriteList.Count; t++ ) 
		{
			SpriteRenderer tmp = inputSpriteList[t];
			// Fisher–Yates: r is drawn from t up to Count - 1, because the int Range excludes the
			// upper bound. With three items, slot 0 picks from 3, slot 1 from the remaining 2, and
			// slot 2 stays.
			int r = Random.Range(t, inputSpriteList.Count);
			inputSpriteList[t] = inputSpriteList[r];
			inputSpriteList[r] = tmp;
		}
	}

	IEnumerator SnowGlobeParticleEmit(float numberParticles, float inputTime)
	{
		// The child systems are ramped one after another, each from numberParticles to 0 over
		// inputTime seconds. With two systems and inputTime 2 the collider stays off for about 4
		// s.
		float time = 1.0f / inputTime;
		ParticleSystem[] particleSystems = snowglobe.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem particleSystem in particleSystems)
		{
			for(float t = 0.0f; t < 1.0f; t += Time.deltaTime * time)
			{
				float particles = Mathf.Lerp(numberParticles, 0f, t);			

				particleSystem.emissionRate = particles;

				yield return 0;

				// Near the end of the ramp, emission is forced to zero because the loop can exit
				// before the lerp reaches exactly 0.
				if(t>=0.98f)
				{
					particleSystem.emissionRate = 0;
				}
			}
		}
		// The snow globe becomes tappable again only after every child system has finished its
		// ramp.
		snowglobe.collider2D.enabled = true;
	}

	public void throwFinalDaisy()
	{
		if(finalDaisy != null)
		{
			SpriteRenderer[] finalDaisySpriteList = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer tempSR in finalDaisySpriteList)
			{
				tempSR.sortingOrder = 50;
			}

			ParticleSystem[] finalDaisyParticlesList = finalDaisy.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem tempPS in finalDaisyParticlesList)
			{
				// Start speed is negated and sorting raised to 50 so the daisy's particles draw
				// above the scene while it flies.
				tempPS.startSpeed = tempPS.startSpeed * -1;
				tempPS.renderer.sortingOrder = 50;
				tempPS.maxParticles = 10000;
			}

			AudioSource finalDaisyAS = finalDaisy.GetComponent<AudioSource>();
			finalDaisyAS.PlayOneShot(daisyThrowSFX);

			// The path begins at the daisy's own transform, set in endGameFadeToNextPage. Its
			// oncomplete callback continues the chain in onCompleteFinalDaisyThrow.
			iTween.MoveTo(finalDaisy, iTween.Hash("path", finalDaisyPath, "movetopath", true, "time", 1.5f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", gameObject));

			// iTween's RotateBy takes amounts in whole turns, so -1 on z is one full spin over 2
			// s.
			iTween.RotateBy(finalDaisy, iTween.Hash("z", -1f, "islocal", true, "time", 2f, "easetype", "easeInOutQuad"));
		}
	}

	void onCompleteFinalDaisyThrow()
	{
		SpriteRenderer[] finalDaisySpriteList = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer daisySprite in finalDaisySpriteList)
		{
			// Only sprites without their own ParticleSystem are hidden, leaving particle-bearing
			// objects visible while emission winds down.
			if(daisySprite.GetComponent<ParticleSystem>() == null)
			{
				daisySprite.renderer.enabled = false;
			}
		}

		AudioSource finalDaisyAS = finalDaisy.GetComponent<AudioSource>();
		finalDaisyAS.PlayOneShot(levelUpSFX);

		iTween.RotateBy(finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", gameObject));
		
		// The bloom grows to 1.5 times its start scale in 0.25 s. onCompleteShrinkBloom shrinks it
		// back, then onCompleteShowSign reveals the signs.
		iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x * 1.5f, "y", bloomOriginalStartScale.y * 1.5f, "time" , 0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", gameObject));
	}

	void onCompleteTurnOffParticles()
	{
		ParticleSystem[] finalDaisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem finalDaisyParticle in finalDaisyParticles)
		{
			finalDaisyParticle.enableEmission = false;
		}
	}

	void onCompleteShrinkBloom()
	{
		iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time" , 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", gameObject));
	}

	void onCompleteShowSign()
	{
		iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
		// The next-page sign turns without delay and the previous sign follows 0.25 s later. When
		// the next sign finishes, its particle emission is stopped.
		iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", gameObject));

		nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
	}

	void turnOffNextPageParticles()
	{
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0f;
	}

	void onCompleteHintDrop()
	{
		// The coroutine is started by name so that StopCoroutine with the same name in
		// stopLargeHint can stop it.
		StartCoroutine("playLargeHintPrompt");
	}

	IEnumerator playLargeHintPrompt()
	{
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", 
		                                                  "z", -10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		// Each cycle swings to -10, 10, -10, 10 and -10 degrees at 0.25 s apiece, settles at 0 and
		// then waits 1 s, about 2.37 s in all.
		yield return new WaitForSeconds(0.25f);
		
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", 
		                                                  "z", 10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);
		
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", 
		                                                  "z", -10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", 
		                                                  "z", 10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);
		
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", 
		                                                  "z", -10f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", 
		                                                  "z", 0f, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(1);
		
		// Restarting itself by name keeps the shake looping until stopLargeHint stops it.
		StartCoroutine("playLargeHintPrompt");
	}

	public void stopLargeHint()
	{
		// After the loop stops, the hint is rotated back to upright and the hint timer is rearmed
		// for another drop.
		StopCoroutine("playLargeHintPrompt");

		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", 
		                                                  "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));

		largeHintTimer = 0;
		largeHintPlayOnce = true;
		largeHintVisible = false;
	}

	IEnumerator endGameFadeToNextPage(float inputWaitTime)
	{
		//if pop-up menu is up..
		yield return new WaitForSeconds(1f + 2f);

		// After a fixed 3 s, the coroutine checks once per frame until the game is unpaused and
		// the voice-over text animation is complete.
		do
		{
			yield return false;
		}
		while (DataManager.Instance.isPaused == true || voiceoverText.textAnimsComplete == false);

		// Random.Range excludes the upper bound, so any daisy in the list can be picked; the list
		// must not be empty.
		finalDaisy = finalDaisiesList[Random.Range(0, finalDaisiesList.Count)];
		finalDaisyPath[0] = finalDaisy.transform;

		throwFinalDaisy();
	}

	IEnumerator Start()
	{
		// Waiting for the end of the first frame gives other objects their own Awake and Start
		// before the analytics object is looked up.
		yield return new WaitForEndOfFrame();

		ga = FindObjectOfType<GoogleAnalyticsV3>().
			GetComponent<GoogleAnalyticsV3>();

		ga.LogScreen("Page15");

		// The bloom scale is recorded before any pulse runs, so the pulse always returns to this
		// size.
		bloomOriginalStartScale = bloom.transform.localScale;

		yield return new WaitForSeconds(1f);

		bedroomAmbienceSFXgameObject = SoundManager.Instance.PlayRandomSfx(bedroomAmbienceSFX, false, 1f, 1f, true);

		voiceoverText.startVoiceoverTextAnim();

		// Prompts and hints begin counting only from here, about a second after the page loads,
		// and only once the voice-over text animation reports completion.
		gameEnabled = true;
		playPrompt = true;
	}
}
