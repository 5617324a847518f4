/*
 * Runs one page's daisy-collecting game. Update sends taps or clicks to checkTouch, and tapping
 * the current grown daisy starts the character. Each call to checkCollectedDaisies counts a pickup
 * and grows the next daisy; after the last daisy it waits for the pause to end and the voiceover
 * text to finish, then saves progress. While the game is enabled and the text animations are
 * complete, a tap prompt appears every playerPromptWaitTime seconds. A shaking hint drops once
 * after largeHintTimerMaxTime seconds and is pulled back when the scene menu opens. Squirrels
 * spawn on timers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class Page1Controller : MonoBehaviour {
	public GoogleAnalyticsV3 ga;
	public GameObject squirrelParentLayer;
	public GameObject squirrel1;
	private GameObject newSquirrel1;
	public GameObject squirrel2;
	private GameObject newSquirrel2;
	public Transform squirrel1TargetTree;
	public Transform squirrel2TargetTree;
	private float origXPos;
	private float origAspect;
	private float cameraAspect;
	private string currentLanguage;
	/// <summary>
	/// This is read once when the class is initialised. Update only handles input on Android,
	/// iPhone and the OSX editor, so taps on other platforms are ignored.
	/// </summary>
	public static RuntimePlatform platform = Application.platform;

	//Parent backgrounds for Text
	public SpriteRenderer textGroup1Background;
	public SpriteRenderer textGroup2Background;
	
	//Text Groups 1
	public Text textLine1;
	public Text textLine2;
	public Text textLine3;
	public Text textLine4;
	public Text textLine5;
	public Text textLine6;
	public Text textLine7;
	private Color textColor;
	
	//Text Spacing 
	private int originalFontsize1;
	private int originalFontsize2;
	private int originalFontsize3;
	private int originalFontsize4;

	[HideInInspector]
	public bool daisyGameEnabled;
	[HideInInspector]
	public bool daisyGameIsOver;
	public Animator buttercupAnim2;
	[HideInInspector]
	public GameObject currentDaisyClicked;
	public GameObject[] daisiesAlternate;
	public GameObject particles;
	[HideInInspector]
	public int daisiesCollected;
	[HideInInspector]
	public float time;
	[HideInInspector]
	public float elapsedtime;
	/// <summary>
	/// The default is seconds between tap prompts, counted only while the game is enabled and the
	/// text animations are complete.
	/// </summary>
	public float playerPromptWaitTime = 8;
	[HideInInspector]
	public bool playPrompt;
	public GameObject playerPromptPrefab;
	public Transform parentPromptLayer;
	public MoveCameraByTouch moveCameraScript;
	public GameObject swipePromptPrefab;
	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;
	public BoxCollider2D[] buttercupStopColliders;
	public BoxCollider2D buttercupPickup1;
	public BoxCollider2D buttercupPickup2;
	public BoxCollider2D buttercupPickup3;
	public BoxCollider2D buttercupPickup4;
	public BoxCollider2D buttercupPickup5;
	public BoxCollider2D buttercupPickup6;
	public Transform buttercupDaisyReParent;
	public Transform buttercupDaisyReParentBag;
	public Transform cameraFollowTransform;
	public Transform BloomTransform;
	public Transform BloomImageTransform;
	public Image fader;
	private AudioSource voiceOver;
	private float worldScreenHeight;
	private float worldScreenWidth;
	private bool instantiateSquirrel2 = true;
	public VoiceoverTextController voiceoverText;
	public AudioClip forestSFX;
	private GameObject forestSFXgameObject;
	public Transform[] throwPath;
	public GameObject largeHint;
	private bool largeHintPlayOnce = true;
	private float largeHintTimer = 0f;
	/// <summary>
	/// The hint drops after 12 seconds of counted play. It drops only once until stopLargeHint
	/// clears largeHintPlayOnce.
	/// </summary>
	private float largeHintTimerMaxTime = 12f;	
	//Swipe Prompt	
	public GameObject nextPageSign;
	public bool checkForSceneMenu = false;
	private SceneMenu sceneMenu;

	void Awake(){
		Application.targetFrameRate = 60;
		worldScreenHeight = Camera.main.orthographicSize * 2.0f;
		// Width comes from height scaled by the aspect ratio. For example, orthographic size 5 on
		// a 1920x1080 screen gives a height of 10 and a width of about 17.78.
		worldScreenWidth = worldScreenHeight / Screen.height * Screen.width; 
		currentLanguage = Application.systemLanguage.ToString();
		//Set up Audio Source obj 
		forestSFXgameObject = SoundManager.Instance.PlayRandomSfx(forestSFX, false, 1f, 1f, true);
		nextPageSign.transform.eulerAngles = new Vector3( 0, 0, -180);
		// Every daisy starts untappable. Start, and later checkCollectedDaisies, enable colliders
		// one daisy at a time as each one grows.
		foreach (GameObject daisyObj in daisiesAlternate){
			daisyObj.GetComponentInChildren<Collider2D>().enabled = false;
		}
		sceneMenu = BloomTransform.GetComponentInParent<SceneMenu>();
		fader.gameObject.SetActive(true);
		fader.gameObject.SetActive(false);
	}

	IEnumerator Start () {
		//GA Reporting
		yield return new WaitForEndOfFrame();
		// The one-frame wait before this lookup gives the analytics object a chance to be
		// initialised before it is searched for.
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page1"); 
		yield return new WaitForSeconds(1f);
		
		// The first squirrel appears after 3 seconds and then again every 40 seconds for as long
		// as the page runs.
		StartCoroutine(squirrelSpawnSystem(squirrel1, 3.0f, 40f));
		buttercupAnim2.SetFloat("speed", 1f);
		//Turn on 1st daisy stem object
		daisiesAlternate[0].transform.GetComponent<Animator>().SetBool("grow", true);
		daisiesAlternate[0].GetComponent<AudioSource>().PlayOneShot(daisiesAlternate[0].GetComponent<Page1DaisyController>().daisyGrowSFX);
		currentDaisyClicked = daisiesAlternate[0];
		daisiesAlternate[0].GetComponentInChildren<Collider2D>().enabled = true;
		// The particles attach to the daisy's fifth child. Passing true to SetParent keeps their
		// world position.
		GameObject daisyParticles = Instantiate(particles, daisiesAlternate[0].transform.GetChild(4).position, Quaternion.identity) as GameObject;
		daisyParticles.transform.SetParent(daisiesAlternate[0].transform.GetChild(4), true);
		ParticleSystem particle = daisyParticles.GetComponentInChildren<ParticleSystem>();
		particle.renderer.sortingOrder = 10;
		particle.emissionRate = 300f;
		particle.startSpeed = 1.5f;
		voiceoverText.startVoiceoverTextAnim();

		//*******Adding Gameplay Information******//
		DataManager.Instance.getGameProgress ();

	}

	// Update is called once per frame
	void Update () {
		if (!DataManager.Instance.isPaused) {
						// Only the first touch, in its Began phase, counts as a tap, so a touch
						// held down fires once.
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
						// The timers only advance while a daisy is waiting to be tapped. Otherwise
						// everything resets to zero, so pauses and taps restart the countdown.
						if (daisyGameEnabled && voiceoverText.textAnimsComplete) {
								elapsedtime += Time.deltaTime;
								largeHintTimer += Time.deltaTime;
								if (elapsedtime >= playerPromptWaitTime && playPrompt) {
										time += Time.deltaTime;
										elapsedtime = 0;
										// The prompt sits 0.6 units above the next uncollected
										// daisy. Indexing needs daisiesCollected to be below the
										// array length, which holds because the game is disabled
										// once all daisies are counted.
										GameObject Prompt = Instantiate (playerPromptPrefab, new Vector2 (daisiesAlternate [daisiesCollected].transform.position.x, daisiesAlternate [daisiesCollected].transform.position.y + 0.6f), Quaternion.identity) as GameObject;
										Prompt.transform.parent = parentPromptLayer;
								}
								//Bloom Hint Starts
								if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce) {
										largeHintPlayOnce = false;
										Vector2 bloomPos = BloomImageTransform.position;
										// The tween moves the hint down to the bloom image's
										// height in 1 second, then calls onCompleteHintDrop to
										// start the shake loop.
										iTween.MoveTo (largeHint.gameObject, iTween.Hash(
												"y", bloomPos.y,
												"time", 1.0f,
												"islocal", false,
												"easetype", "easeOutBack",
												"oncomplete", "onCompleteHintDrop",
												"oncompletetarget", gameObject
										));
										largeHintTimer = 0;
										checkForSceneMenu = true;
								} else if (!largeHintPlayOnce) {
										largeHintTimer = 0;
								}
								//Bloom Hint Ends
						} else {
								elapsedtime = 0;
								time = 0;
								largeHintTimer = 0;
						}
						/*Inits squirrel 2 at a certain camera movement*/
						if (Camera.main.transform.position.x >= moveCameraScript.LevelMax / 2 && instantiateSquirrel2) {
								StartCoroutine(squirrelSpawnSystem(squirrel2, 1.0f, -1));
								instantiateSquirrel2 = false;
						}
				}
		//End large hint prompt if player opens bloom scene menu
		if (checkForSceneMenu && sceneMenu.scrollMenuOpen) {
			checkForSceneMenu = false;
			stopLargeHint();
			// The hint returns to the original height stored by BloomManager, and
			// completedLargeHintReset turns its button back on afterwards.
			iTween.MoveTo (largeHint.gameObject, iTween.Hash(
					"y", BloomTransform.GetComponent<BloomManager> ().largeHintOriginalPos.y,
					"time", 1.0f,
					"islocal", false,
					"easetype", "easeInBack",
					"oncomplete", "completedLargeHintReset",
					"oncompletetarget", gameObject
			));
		}
	}
	//Bloom
	void completedLargeHintReset(){
		largeHint.GetComponent<Button>().enabled = true;
	}
	void onCompleteHintDrop(){
		StartCoroutine ("playLargeHintPrompt");
	}
	/// <summary>
	/// Each cycle rotates five times, alternating between -10 and +10 degrees at 0.25 seconds each,
	/// settles at 0, waits 1 second and restarts itself, so one cycle lasts 2.25 seconds. Starting
	/// it by string name is what lets stopLargeHint stop it by name.
	/// </summary>
	IEnumerator playLargeHintPrompt(){
		iTween.RotateTo(largeHint.gameObject, iTween.Hash( "name", "shakeLargePrompt", "z", -10.0f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false)); 
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", 10.0f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", -10.0f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));		
		yield return new WaitForSeconds(0.25f);		
		iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", 10.0f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);		
		iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", -10.0f, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt","z", 0.0f,"time", 0.12f,"easetype", "easeOutQuad","islocal", false));
		yield return new WaitForSeconds(1.0f);
		StartCoroutine ("playLargeHintPrompt");
	}
	/// <summary>
	/// Stopping the hint straightens it, clears the timer and re-arms largeHintPlayOnce, so the
	/// hint can drop again after another 12 seconds of counted play.
	/// </summary>
	public void stopLargeHint(){
		StopCoroutine ("playLargeHintPrompt");
		iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt","z", 0,"time", 0.12f,"easetype", "easeOutQuad","islocal", false));
		largeHintTimer = 0;
		largeHintPlayOnce = true;
	}

	//Text Fade
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		
		float speed = 1.0f/time;
		float t = 0.0f;
		while(t < 1.0) {
			float blend = Mathf.Lerp(startLevel, endLevel, t);				
			textElement.color = new Color( textElement.color.r, textElement.color.g ,textElement.color.b, blend);
			yield return 0;
			t += Time.deltaTime * speed;
		}
	}
	
	/// <summary>
	/// The elements fade one after another rather than together, so the whole run takes about
	/// Length times time after the initial wait.
	/// </summary>
	IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		
		float speed = 1.0f/time;
		
		int i=0;
		while(i < textElements.Length){
			float t = 0.0f;
			while(t < 1.0) {
				float blend = Mathf.Lerp(startLevel, endLevel, t);				
				textElements[i].color = new Color( textElements[i].color.r, textElements[i].color.g ,textElements[i].color.b, blend);
				yield return 0;
				t += Time.deltaTime * speed;
			}
			yield return new WaitForSeconds(0);
			i++;
		}
	}
	
	/// <summary>
	/// This uses the same timing and last-step behaviour as FadeText, applied to a sprite's alpha.
	/// </summary>
	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f/time;
		float t = 0.0f;
		while(t < 1.0) {
			float blend = Mathf.Lerp(startLevel, endLevel, t);				
			inputSprite.color = new Color( inputSprite.color.r, inputSprite.color.g ,inputSprite.color.b, blend);
			yield return 0;
			t += Time.deltaTime * speed;
		}
	}

	//Touch Input
	void checkTouch(Vector2 pos) {
		Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		// A screen point becomes a world point, and only one collider within 0.15 world units of
		// it is taken as the hit.
		Collider2D hit = Physics2D.OverlapCircle(touchPos, 0.15f);
		if( hit ){			
			if( hit.transform.name == "leaf" ){
				// The message is sent whether or not a receiver exists on the leaf.
				hit.transform.gameObject.SendMessage("Touched", 0, SendMessageOptions.DontRequireReceiver);
			}
			if (hit.transform.tag == "daisy" && daisyGameEnabled){
				currentDaisyClicked = hit.gameObject;
				Page1CharacterController tempController = buttercupAnim2.GetComponent<Page1CharacterController>();
				tempController.startCharacter = true;
				// Disabling the game makes further daisy taps, prompts and hint timing stop until
				// daisyGameEnabled is set true again.
				daisyGameEnabled = false;
			}
		}
	}
	//Daisy Count
	public void checkCollectedDaisies(){
		daisiesCollected += 1;
		if(daisiesCollected == 1){
		
		}else if(daisiesCollected == 2){
			SmoothCamera2D smoothCamera = Camera.main.GetComponent<SmoothCamera2D>();
			smoothCamera.target = cameraFollowTransform;
			elapsedtime = 0;
			largeHintTimer = 0;
		}else if (daisiesCollected == 3 || daisiesCollected == 4 || daisiesCollected == 5){
			elapsedtime = 0;
			largeHintTimer = 0;
		} else if(daisiesCollected == daisiesAlternate.Length){
			daisyGameEnabled = false;
			StartCoroutine(endGameFadeToNextPage(1.0f));
		}
		// The next daisy, at index daisiesCollected, only grows if the game has been re-enabled by
		// the time of this call. It grows the same way as the first daisy in Start.
		if (daisyGameEnabled){
			daisiesAlternate[daisiesCollected].transform.GetComponent<Animator>().SetBool("grow", true);
			daisiesAlternate[daisiesCollected].GetComponentInChildren<Collider2D>().enabled = true;
			daisiesAlternate[daisiesCollected].GetComponent<AudioSource>().PlayOneShot(daisiesAlternate[daisiesCollected].GetComponent<Page1DaisyController>().daisyGrowSFX);
			GameObject daisyParticles = Instantiate(particles, daisiesAlternate[daisiesCollected].transform.GetChild(4).position, Quaternion.identity) as GameObject;
			daisyParticles.transform.SetParent(daisiesAlternate[daisiesCollected].transform.GetChild(4), true);
			// Local scale is reset after parenting, so the particles take the scale of the daisy
			// child.
			daisyParticles.transform.localScale = new Vector3(1, 1, 1);
			ParticleSystem particle = daisyParticles.GetComponentInChildren<ParticleSystem>();
			particle.renderer.sortingOrder = 10;
			particle.emissionRate = 300f;
			particle.startSpeed = 1.5f;
		} 
	}

	IEnumerator endGameFadeToNextPage (float inputWaitTime) {
		yield return new WaitForSeconds(inputWaitTime);
		// Yielding false just waits a frame. The loop keeps polling until the game is unpaused and
		// the text animations are done, then waits one more second before saving.
		do {
			yield return false;
		} while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
		yield return new WaitForSeconds(1.0f);

		//*******Adding Gameplay Information******//
		DataManager.Instance.setGameProgress ();
	}

	//Squirrel Class
	IEnumerator squirrelSpawnSystem(GameObject inputSquirrel, float squirrelStartWait, float spawnWait){		
		yield return new WaitForSeconds(squirrelStartWait);
		while(true){
			Vector3 spawnPosition = new Vector3(0.0f, 0.0f, inputSquirrel.transform.position.z);
			Quaternion spawnRotation = inputSquirrel.transform.rotation;
			if(inputSquirrel == squirrel1){
				spawnPosition = new Vector3(squirrel1TargetTree.position.x, -2.72f, 0.0f);
				newSquirrel1 = (GameObject) Instantiate(inputSquirrel, spawnPosition, spawnRotation);
				newSquirrel1.transform.parent = squirrelParentLayer.transform;
			}else{
				spawnPosition = new Vector3(squirrel2TargetTree.position.x, -2.5f, 0.0f);
				newSquirrel2 = (GameObject) Instantiate(inputSquirrel, spawnPosition, spawnRotation);
				newSquirrel2.transform.parent = squirrel2TargetTree.transform.parent.transform;
			}	
			if(spawnWait == -1){
				break;
			}
			yield return new WaitForSeconds(spawnWait);		
		}
	}

	//Debug for set up of Button path throw
	void OnDrawGizmos(){
		// This draws the throw path between throwPath's points as an editor gizmo.
		iTween.DrawPath(throwPath);
	}
}
