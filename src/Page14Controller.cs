/*
 * Runs one interactive storybook page. Awake and Start cache references, pick a random starting
 * photo and start the voiceover text. Update then reads taps, shows timed prompts and a large
 * hint, and makes the camera follow whichever character is in focus. A tapped photo makes
 * buttercupCharController walk or turn toward it. endGameFadeToNextPage starts a chain of iTween
 * oncomplete callbacks: throw the final daisy, pulse the bloom, then reveal the page signs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Page14Controller : MonoBehaviour
{
	public GoogleAnalyticsV3 ga;

	//used for scaling the world based on resolution
	float origXPos;
	float origAspect;
	float cameraAspect;

	private string currentLanguage;

	//the seven lines of text on the book
	public Text textLine1, textLine2, textLine3, textLine4, textLine5, textLine6, textLine7;
	Color textColor;

	public float fadeTextDuration = 1f;
	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;

	public float shadowBendFactor = 0.05f;

	public Animator benjaminAnim;
	public Animator buttercupAnim;

	/// <summary>
	/// Decides which character's camera-lock block Update runs; Start sets it to buttercupAnim's
	/// object.
	/// </summary>
	[HideInInspector]
	public GameObject characterInFocus;

	//the collider of the photo to show the character
	//this list is used for the initial picking of the target photo - we want Ben to be birthed with something to seek out.
	public List<BoxCollider2D> startPhotoBenChoices;
	/// <summary>
	/// startPhotoBenRandomChoice is drawn from startPhotoBenChoices in Start.
	/// </summary>
	public BoxCollider2D startPhotoButtercupRandomChoice;
	[HideInInspector]
	public BoxCollider2D startPhotoBenRandomChoice;
	[HideInInspector]
	public BoxCollider2D currentTargetPhoto;

	/// <summary>
	/// Set in Start to the daisy's collider, which Start disables. endGameFadeToNextPage later
	/// takes its gameObject as finalDaisy.
	/// </summary>
	[HideInInspector]
	public Collider2D endTargetDaisy;

	//the GO that the daisy chain will be place down and reparented to
	public Transform buttercupDaisyReParentBag;

	public Transform buttercupDaisyReParent;

	/// <summary>
	/// Taps only select a photo while this is false. Start sets it true, and checkTouch sets it
	/// true again after the first photo it accepts.
	/// </summary>
	[HideInInspector]
	public bool benHasTargetPhoto;
	[HideInInspector]
	public bool characterTargetDirectionRight;

	/// <summary>
	/// Gates tap input, prompt timing and large-hint timing in Update; enableGame and disableGame
	/// toggle it.
	/// </summary>
	[HideInInspector]
	public bool gameEnabled;

	public Transform[] shadows;
	private Vector3 previousCamPos;

	public List<BoxCollider2D> allPhotoChoices;

	public List<BoxCollider2D> buttercupPhotoChoices;
	public List<BoxCollider2D> benPhotoChoice1;


	public List<BoxCollider2D> buttercupPhotoChoicesWave2;
	public List<BoxCollider2D> benPhotoChoice2;

	[HideInInspector]
	public Page14CharacterController buttercupCharController;

	[HideInInspector]
	public Page14CharacterController benjaminCharController;

	/// <summary>
	/// Filled in Awake with the first four entries of buttercupPhotoChoices. Update and checkTouch
	/// prefer it over buttercupPhotoChoicesWave2.
	/// </summary>
	[HideInInspector]
	public List<BoxCollider2D> buttercupPhotoChoicesWave1;

	/// <summary>
	/// Counts seconds toward the next spawned prompt. Update resets it to 0 while the game is
	/// disabled, so the wait restarts after each re-enable.
	/// </summary>
	[HideInInspector]
	public float elapsedtime;

	[HideInInspector]
	public bool playPrompt;
	public GameObject playerPromptPrefab;
	public Transform parentPromptLayer;
	public float playerPromptFirstWaitTime = 4.0f;
	public float playerPromptWaitTime = 8.0f;

	[HideInInspector]
	public float worldScreenHeight;
	[HideInInspector]
	public float worldScreenWidth;

	private bool haveWeSwipedYet;

	public GameObject daisy;
	public GameObject particle;


	/// <summary>
	/// Being static, this is read once when the class is initialised rather than per instance.
	/// </summary>
	public static RuntimePlatform platform = Application.platform; //finds the type of device, mac/pc/iOS/android etc...

	public VoiceoverTextController voiceoverText;

	/// <summary>
	/// Each character has five flags. The check flags allow a lock or unlock to be requested, and
	/// the lock and remove flags are one-frame requests that Update consumes. A waitFor flag delays
	/// locking until the character reaches the camera's x.
	/// </summary>
	[HideInInspector]
	public bool buttercupCameraLock;
	[HideInInspector]
	public bool buttercupRemoveCameraLock;
	[HideInInspector]
	public bool checkButtercupCameraLock = true;
	[HideInInspector]
	public bool checkButtercupRemoveCameraLock;
	[HideInInspector]
	public bool waitForButtercupToWalkCentreCam;

	[HideInInspector]
	public bool benjaminCameraLock;
	[HideInInspector]
	public bool benjaminRemoveCameraLock;
	[HideInInspector]
	public bool checkBenjaminCameraLock = true;
	[HideInInspector]
	public bool checkBenjaminRemoveCameraLock;
	[HideInInspector]
	public bool waitForBenToWalkCentreCam;

	/// <summary>
	/// x is the left bound and y the right bound for both the character's local x and the camera's
	/// world x.
	/// </summary>
	public Vector2 cameraBoundsMinMax;
	public SmoothCamera2D cameraMoveScript;

	public Transform[] finalDaisyPath;
	[HideInInspector]
	public GameObject finalDaisy;
	public BloomManager bloom;
	public Transform BloomImageTransform;
	/// <summary>
	/// Captured in Start, so the bloom pulse can scale to 1.5 times this size and back to it
	/// exactly.
	/// </summary>
	private Vector2 bloomOriginalStartScale;
	public AudioClip daisyThrowSFX;
	public AudioClip levelUpSFX;

	public GameObject largeHint;
	/// <summary>
	/// Lets the large hint drop only once until stopLargeHint resets it.
	/// </summary>
	private bool largeHintPlayOnce = true;
	private bool largeHintVisible;
	private float largeHintTimerMaxTime = 12f;
	private float largeHintTimer =0f;

	public GameObject prevPageSign;
	public GameObject nextPageSign;

	/// <summary>
	/// Set when the large hint drops; Update then watches for the scene menu opening so it can
	/// retract the hint.
	/// </summary>
	public bool checkForSceneMenu =false;
	private SceneMenu sceneMenu;

	void Awake()
	{
		// Time.deltaTime based fades and timers below advance per frame, so this sets how finely
		// they step.
		Application.targetFrameRate = 60;


		currentLanguage = Application.systemLanguage.ToString();

		// With orthographicSize 5 on a 1920x1080 screen, height is 10 world units and width is 10
		// / 1080 * 1920, about 17.78.
		worldScreenHeight = Camera.main.orthographicSize * 2.0f;
		worldScreenWidth = (worldScreenHeight / Screen.height) * Screen.width;

		buttercupPhotoChoicesWave1 = new List<BoxCollider2D>();


		// Both signs start upside down; onCompleteShowSign later rotates them to 0 when the game
		// ends.
		prevPageSign.transform.eulerAngles = nextPageSign.transform.eulerAngles = new Vector3(0,0,-180);


		// Assumes buttercupPhotoChoices holds at least four entries; fewer would throw an
		// out-of-range exception here.
		for(int i = 0; i < 4; i++){
			buttercupPhotoChoicesWave1.Add(buttercupPhotoChoices[i]);
		}

		//cache the buttercup and ben game objects so that we can grab reference to their character controllers faster during start photo functions
		buttercupCharController = buttercupAnim.GetComponent<Page14CharacterController>();
		benjaminCharController = benjaminAnim.GetComponent<Page14CharacterController>();

		//cache the sceneMenu script
		sceneMenu = bloom.GetComponentInParent<SceneMenu>();

		textColor.a = 0;
		textColor.r = 255;
		textColor.g = 255;
		textColor.b = 255;

		// Drives the "speed" parameter on benjaminAnim's Animator; startButtercupIntro sets the
		// same parameter on buttercupAnim.
		benjaminAnim.SetFloat("speed", 1f);
	}

	IEnumerator Start ()
	{
		// Waiting one frame gives other objects' Awake and Start a chance to run before the
		// analytics object is looked up.
		yield return new WaitForEndOfFrame();
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page14");

		// The daisy's collider starts disabled, so it takes no raycast hits while the page plays.
		daisy.GetComponent<Collider2D>().enabled = false;

		endTargetDaisy = daisy.GetComponent<Collider2D>();

		//cache bloom orig scale
		bloomOriginalStartScale = bloom.transform.localScale;

		// The random choice and voiceover start are held back a second after the page opens.
		yield return new WaitForSeconds(1.0f);

		previousCamPos = Camera.main.transform.position;

		//choose a random photo for Ben's initial target
		int randomChoice = Random.Range(0,startPhotoBenChoices.Count);
		startPhotoBenRandomChoice = startPhotoBenChoices[randomChoice];
		benHasTargetPhoto = true;

		voiceoverText.startVoiceoverTextAnim();

		characterInFocus = buttercupAnim.gameObject;
	}

	/// <summary>
	/// Runs in order each frame: while unpaused and enabled it reads input, times prompts and times
	/// the large hint. It then runs the camera lock logic for the focused character, whether or not
	/// the game is paused, and finally checks whether the scene menu has opened.
	/// </summary>
	private void Update()
	{
		if(!DataManager.Instance.isPaused){
			if(gameEnabled){
				// Touch is read on Android and iPhone players and the mouse only in the macOS
				// editor. On any other platform no taps reach checkTouch.
				if(platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer){
					if(Input.touchCount > 0){
						if(Input.GetTouch(0).phase ==TouchPhase.Began){
							checkTouch(Input.GetTouch(0).position);
						}
						
					}
				}else if(platform == RuntimePlatform.OSXEditor){
					if(Input.GetMouseButtonDown(0)) { 
						checkTouch(Input.mousePosition);
					}
				}

				elapsedtime += Time.deltaTime;

				// With playerPromptWaitTime 8, a prompt spawns every 8 seconds while playPrompt
				// stays true. The timer resets whether or not a prompt is actually created.
				if( elapsedtime >= playerPromptWaitTime && (playPrompt)){
					elapsedtime = 0f;

					if(allPhotoChoices.Count != 0){

						// Prompts point at wave-one photos until that list is empty, then at
						// wave-two photos.
						if(buttercupPhotoChoicesWave1.Count != 0){
							BoxCollider2D randChoice = buttercupPhotoChoicesWave1[ Random.Range(0, buttercupPhotoChoicesWave1.Count) ];
							GameObject _prompt = (GameObject)Instantiate(playerPromptPrefab, new Vector2(randChoice.transform.position.x,randChoice.transform.position.y),Quaternion.identity );
							_prompt.transform.parent = parentPromptLayer;
						}else if(buttercupPhotoChoicesWave2.Count != 0){
							BoxCollider2D randChoice = buttercupPhotoChoicesWave2[ Random.Range(0, buttercupPhotoChoicesWave2.Count) ];
							GameObject _prompt = (GameObject)Instantiate(playerPromptPrefab, new Vector2(randChoice.transform.position.x,randChoice.transform.position.y),Quaternion.identity );
							_prompt.transform.parent = parentPromptLayer;
						}
					}
				}

				// The hint timer only runs once the voiceover text animation has finished.
				if(voiceoverText.textAnimsComplete){
					largeHintTimer += Time.deltaTime;

					//check if we need to bring the large hint dude down into the scene
					if(largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce){
						largeHintPlayOnce = false;
						Vector2 temp = BloomImageTransform.position;
						// Drops the hint to the bloom image's height over 1 second.
						// onCompleteHintDrop then starts the repeating shake.
						iTween.MoveTo(largeHint.gameObject,iTween.Hash("y", temp.y, "time", 1f, "islocal",false, "easetype",  iTween.EaseType.easeOutBack, "oncomplete", "onCompleteHintDrop", "oncompletetarget", gameObject));
						largeHintTimer = 0f;
						largeHintVisible = true;
						checkForSceneMenu = true;
					}else if(!largeHintPlayOnce){
						largeHintTimer = 0f;
					}
				}
			}else{

				// Disabling the game resets both timers, so prompts and hints wait the full
				// interval again after enableGame.
				elapsedtime = 0f;
				largeHintTimer = 0f;
			}

		}

		//check if the camera is supposed to be clamped in position or not

		if(characterInFocus == buttercupAnim.gameObject){
			//buttercup lock camera
			if(buttercupAnim.transform.localPosition.x >= cameraBoundsMinMax.x){
				// Locks when the character's local x is inside the bounds. If
				// waitForButtercupToWalkCentreCam is set, it also waits until her world x reaches
				// the camera's x.
				if(buttercupAnim.transform.localPosition.x <= cameraBoundsMinMax.y){
					if(checkButtercupCameraLock && !waitForButtercupToWalkCentreCam){
						buttercupCameraLock = true;
					}else if(checkButtercupCameraLock && waitForButtercupToWalkCentreCam){
						if(buttercupAnim.transform.position.x >= Camera.main.transform.position.x){
							buttercupCameraLock = true;
							waitForButtercupToWalkCentreCam = false;
						}
					}
				}
			}

			//buttercup remove camera lock
			if(Camera.main.transform.position.x <= cameraBoundsMinMax.x || Camera.main.transform.position.x >= cameraBoundsMinMax.y){
				if(checkButtercupRemoveCameraLock){
					buttercupRemoveCameraLock = true;
				}
			}

			// Consuming the request hands the camera to SmoothCamera2D and swaps which check is
			// active, so lock and unlock alternate.
			if(buttercupCameraLock){
				buttercupCameraLock = false;
				checkButtercupCameraLock = false;
				cameraMoveScript.target = buttercupAnim.transform;

				checkButtercupRemoveCameraLock = true;
			}

			if(buttercupRemoveCameraLock){
				buttercupRemoveCameraLock = false;
				checkButtercupRemoveCameraLock = false;
				cameraMoveScript.target = null;

				// Snaps the camera onto the nearer bound. With bounds (-5, 5), a camera at 5.3 is
				// placed at 5 and one at -5.2 at -5.
				if(Camera.main.transform.position.x <= cameraBoundsMinMax.x){
					Camera.main.transform.position =new Vector3(cameraBoundsMinMax.x,Camera.main.transform.position.y,Camera.main.transform.position.z);
				}else{
					Camera.main.transform.position = new Vector3(cameraBoundsMinMax.y,Camera.main.transform.position.y,Camera.main.transform.position.z);
				}
				checkButtercupCameraLock = true;	
			}
			
		}else if(characterInFocus == benjaminAnim.gameObject){
			//benjamin lock camera
			if(benjaminAnim.transform.localPosition.x >= cameraBoundsMinMax.x){
				if(benjaminAnim.transform.localPosition.x <= cameraBoundsMinMax.y){
					if(checkBenjaminCameraLock && !waitForBenToWalkCentreCam){
						benjaminCameraLock = true;
					}else if(checkBenjaminCameraLock && waitForBenToWalkCentreCam){
						if(benjaminAnim.transform.position.x >= Camera.main.transform.position.x){
							benjaminCameraLock = true;
							waitForBenToWalkCentreCam = false;
						}
					}

				}
			}

			//benjamin remove camera lock
			if(Camera.main.transform.position.x <= cameraBoundsMinMax.x || Camera.main.transform.position.x >= cameraBoundsMinMax.y){
				if(checkBenjaminRemoveCameraLock){
					benjaminRemoveCameraLock = true;
				}
			}

			if(benjaminCameraLock){
				benjaminCameraLock = false;
				checkBenjaminCameraLock = false;
				cameraMoveScript.target = benjaminAnim.transform;
				checkBenjaminRemoveCameraLock = true;
			}

			if(benjaminRemoveCameraLock){
				benjaminRemoveCameraLock = false;
				checkBenjaminRemoveCameraLock = false;
				cameraMoveScript.target = null;

				if(Camera.main.transform.position.x <= cameraBoundsMinMax.x){
					Camera.main.transform.position =new Vector3(cameraBoundsMinMax.x,Camera.main.transform.position.y,Camera.main.transform.position.z);
				}else{
					Camera.main.transform.position = new Vector3(cameraBoundsMinMax.y,Camera.main.transform.position.y,Camera.main.transform.position.z);
				}
				checkBenjaminCameraLock = true;	
			}
		}

		// When the scene menu opens while the hint is out, the shake stops and the hint tweens
		// back to BloomManager's stored position.
		if(checkForSceneMenu){
			if(sceneMenu.scrollMenuOpen){
				checkForSceneMenu = false;
				stopLargeHint();
				iTween.MoveTo(largeHint.gameObject,iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1f, "islocal",false, "easetype",  iTween.EaseType.easeInBack, "oncomplete", "completedLargeHintReset", "oncompletetarget", gameObject));
			}
		}
	}//Update()

	/// <summary>
	/// Called by iTween when the hint finishes returning; enables its Button component.
	/// </summary>
	void completedLargeHintReset(){
		largeHint.GetComponent<Button>().enabled = true;
	}//completedLargeHintReset()

	/// <summary>
	/// Plays only when DataManager's voiceover setting is on, using this object's legacy audio
	/// component.
	/// </summary>
	void playVoiceover(AudioClip inputAudio){
		if(DataManager.Instance.getVoiceOver()){
			audio.clip = inputAudio;
			audio.Play();
		}
	} //playVoiceover()

	#region text fades
	/// <summary>
	/// After waitTime, lerps alpha from startLevel toward endLevel at 1/time per second. With time
	/// 1 at 60 fps, t grows about 0.0167 per frame, so the fade takes roughly 60 frames. A time of
	/// 0 makes speed infinite, and the loop ends after one frame at startLevel.
	/// </summary>
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f/time;
		float t = 0.0f;
		while (t < 1.0){
			float textLevel = Mathf.Lerp(startLevel, endLevel, t);
			textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, textLevel);
			yield return 0;
			t += Time.deltaTime * speed;
		}

	}//FadeText()

	/// <summary>
	/// Fades a sprite's alpha in the same way as FadeText. After the loop it writes endLevel, so
	/// the alpha lands exactly on it even if the last frame stopped short of t = 1.
	/// </summary>
	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f/time;
		float textLevel = startLevel;
		float t = 0.0f;
		while (t < 1.0f){
			textLevel = Mathf.Lerp(startLevel, endLevel, t);
			inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, textLevel);
			yield return 0;  
			t += Time.deltaTime * speed;
		}

		//lerp finished so set the textlevel to the endlevel;
		textLevel = endLevel;
		inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, textLevel);

	}//FadeSpriteGameObject()


	/// <summary>
	/// Fades the elements one after another rather than together, each over time seconds. Seven
	/// lines at 1 second therefore take about 7 seconds after waitTime.
	/// </summary>
	IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f/time;

		for(int i=0; i<textElements.Length; i++){
			float t = 0.0f;
			while (t < 1.0){
				float textLevel = Mathf.Lerp(startLevel, endLevel, t);
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, textLevel);
				yield return 0;
				t += Time.deltaTime * speed;
			}
			yield return new WaitForSeconds(0.0f);
		}
	}//FadeTextArray()

	#endregion

	#region Touch Input

	/// <summary>
	/// Raycasts through every 2D collider under the screen point. A hit is accepted only if it is a
	/// Page14PhotoController in a wave list, is not that wave's first benPhotoChoice entry, and
	/// arrives while benHasTargetPhoto is false.
	/// </summary>
	void checkTouch(Vector2 pos)
	{

		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray);

		foreach(RaycastHit2D h in hits) { 
			if(h)
			{
				// The accepted photo disables the game, then either walks buttercupCharController
				// toward it or, in stay mode, only turns her.
				if(h.transform.GetComponent<Page14PhotoController>() && buttercupPhotoChoicesWave1.Contains(h.transform.GetComponent<BoxCollider2D>()) && !benHasTargetPhoto && h.collider != benPhotoChoice1[0]){
					disableGame();

					//first call to Buttercrup, so just walk her
					if(!buttercupCharController.characterShouldStay){
						currentTargetPhoto = h.transform.GetComponent<BoxCollider2D>();
						// The result becomes characterWalkRight before startCharacter is set, so
						// the character starts with the direction already chosen.
						characterTargetDirectionRight = calculateDirection(buttercupCharController.transform, currentTargetPhoto.transform); //gets the dir to walk in
						
						buttercupCharController.characterWalkRight = characterTargetDirectionRight; 
						buttercupCharController.startCharacter = true;
					}else{
						currentTargetPhoto = h.transform.GetComponent<BoxCollider2D>();
						characterTargetDirectionRight = calculateDirection(buttercupCharController.transform, currentTargetPhoto.transform);

						// flipCharacter is called when characterFacingRight equals the direction
						// toward the target.
						if(buttercupCharController.characterFacingRight == calculateDirection(buttercupCharController.transform, currentTargetPhoto.transform)){
							buttercupCharController.flipCharacter();
						}

						//character is in 'stayMode'
						buttercupCharController.startCharacter = false; 
					}

					// Stops prompts and resets the timers. Setting benHasTargetPhoto also makes
					// later hits from the same ray fail the check.
					playPrompt = false;
					elapsedtime = 0.0f;
					largeHintTimer = 0f;

					benHasTargetPhoto = true;
				}else if(h.transform.GetComponent<Page14PhotoController>() && buttercupPhotoChoicesWave2.Contains(h.transform.GetComponent<BoxCollider2D>()) && !benHasTargetPhoto && h.collider != benPhotoChoice2[0]){
					disableGame();
					
					//first call to Buttercrup, so just walk her
					if(!buttercupCharController.characterShouldStay){
						currentTargetPhoto = h.transform.GetComponent<BoxCollider2D>();
						characterTargetDirectionRight = calculateDirection(buttercupCharController.transform, currentTargetPhoto.transform);
						
						buttercupCharController.characterWalkRight = characterTargetDirectionRight; 
						buttercupCharController.startCharacter = true;
					}else{
						currentTargetPhoto = h.transform.GetComponent<BoxCollider2D>();
						characterTargetDirectionRight = calculateDirection(buttercupCharController.transform, currentTargetPhoto.transform);
						
						if(buttercupCharController.characterFacingRight == calculateDirection(buttercupCharController.transform, currentTargetPhoto.transform)){
							buttercupCharController.flipCharacter();
						}
						
						//character is in 'stayMode'
						buttercupCharController.startCharacter = false; 
					}

					playPrompt = false;
					elapsedtime = 0.0f;
					largeHintTimer = 0f;
					benHasTargetPhoto = true;
				}
			}

			
			
		}//end foreach(RaycastHit h in hits)
	}//checkTouch()

	#endregion

	#region world functions

	/// <summary>
	/// Returns true only when the character is strictly left of the target. Equal x returns false,
	/// which callers treat as left.
	/// </summary>
	public bool calculateDirection(Transform inputCharacter, Transform inputTarget){
		if(inputCharacter.position.x < inputTarget.position.x){
			return true;
		}else{
			return false;
		}
	}

	public void startButtercupIntro(){
		buttercupAnim.SetFloat("speed",1f);
	}

	/// <summary>
	/// inputWaitTime is not read; the fixed 1.5 second delay is used instead.
	/// </summary>
	public IEnumerator endGameFadeToNextPage(float inputWaitTime){
		playPrompt = false;
		gameEnabled = false;

		yield return new WaitForSeconds(1.5f);

		// Yields one frame at a time until the page is unpaused and the voiceover text has
		// finished, so the throw never starts mid-narration or while paused.
		do{
			yield return false;
		}while(DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete );


		finalDaisy = endTargetDaisy.gameObject;

		// Disabling the Animator keeps it from driving the daisy's transform while iTween moves
		// it.
		finalDaisy.GetComponent<Animator>().enabled = false;
		throwFinalDaisy();
 	}//endGameFadeToNextPage()

	#endregion

	#region enableAndDisableGame
	public void enableGame(){
		gameEnabled = true;
		playPrompt = true;
		elapsedtime = 0f;
		largeHintTimer = 0f;
	}

	public void disableGame(){
		gameEnabled = false;
		playPrompt = false;
		elapsedtime = 0f;
		largeHintTimer = 0f;
	}
	#endregion

	#region endOfGame

	/// <summary>
	/// Spawns a particle effect on the daisy, keeps its world position when parenting, and raises
	/// its draw order and particle cap. The loop moves it up 15 × 0.08 = 1.2 local units.
	/// </summary>
	public IEnumerator daisyGlow(float waitTime){
		yield return new WaitForSeconds(waitTime);

		//play final daisy glow anim
		GameObject particles = (GameObject)Instantiate(particle,daisy.transform.position,Quaternion.identity);
		particles.transform.SetParent (daisy.transform, true);
		
		ParticleSystem ps = particles.GetComponentInChildren<ParticleSystem>();
		ps.renderer.sortingOrder = 50;
		ps.maxParticles = 10000;
	
		for (int i = 0; i < 15; i++){
			particles.transform.localPosition += new Vector3(0f,0.08f,0f);
		}
	}

	/// <summary>
	/// First step of the end chain. It raises the daisy's draw order, reverses its particle start
	/// speed and plays the throw sound. The daisy then follows finalDaisyPath over 1.5 seconds
	/// while turning half a revolution; iTween's RotateBy counts in full turns.
	/// </summary>
	void throwFinalDaisy(){
		
		if(finalDaisy){
			SpriteRenderer[] temp = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer s in temp){
				s.sortingOrder = 50;
			}
			
			ParticleSystem finalDaisyPS = finalDaisy.GetComponentInChildren<ParticleSystem>();
			finalDaisyPS.startSpeed = finalDaisyPS.startSpeed * -1;
			finalDaisyPS.renderer.sortingOrder = 50;

			AudioSource throwAudio = finalDaisy.GetComponent<AudioSource>();
			throwAudio.PlayOneShot(daisyThrowSFX);

			iTween.MoveTo(finalDaisy,iTween.Hash("path",finalDaisyPath,"movetopath", true, "time", 1.5f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", gameObject));
			iTween.RotateBy(finalDaisy,iTween.Hash("z", 0.5f, "islocal", true,"time", 2.0f, "easetype", iTween.EaseType.easeInOutQuad));
		}
	}//throwFinalDaisy()

	/// <summary>
	/// Hides the daisy's plain sprites and slows any particle systems found on those objects to
	/// speed 0.5. It then plays the level-up sound, spins the daisy one full turn, and pulses the
	/// bloom.
	/// </summary>
	void onCompleteFinalDaisyThrow(){
		SpriteRenderer[] temp = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer s in temp){
			if(s.GetComponent<ParticleSystem>() ==null){
				s.renderer.enabled = false;
			}else{
				s.GetComponent<ParticleSystem>().startSpeed = 0.5f;

			}
		}

		//trigger the level up sfx
		AudioSource throwAudio = finalDaisy.GetComponent<AudioSource>();
		throwAudio.PlayOneShot(levelUpSFX);

		//trigger the explosion of bloom
		iTween.RotateBy(finalDaisy,iTween.Hash("z", 1,"time", 1, "easetype", iTween.EaseType.easeInOutExpo, "onComplete" ,"onCompleteTurnOffParticles", "oncompletetarget", this.gameObject ));
		// Scales the bloom to 1.5 times its cached size in 0.25 seconds; an original of (2, 2)
		// grows to (3, 3). onCompleteShrinkBloom then restores it.
		iTween.ScaleTo(bloom.gameObject,iTween.Hash("x", (bloomOriginalStartScale.x * 1.5f),"y", (bloomOriginalStartScale.y * 1.5f), "time", 0.25f, "easetype", iTween.EaseType.easeInQuad,"oncomplete","onCompleteShrinkBloom", "oncompletetarget", gameObject));
	}//onCompleteFinalDaisyThrow()

	/// <summary>
	/// Runs after the one-turn spin and stops new particles; existing ones finish their lifetime.
	/// </summary>
	void onCompleteTurnOffParticles(){
		ParticleSystem temp = finalDaisy.GetComponentInChildren<ParticleSystem>();
		temp.enableEmission =false;
	}//onCompleteTurnOffParticles()

	void onCompleteShrinkBloom(){
		// Returns the bloom to the scale cached in Start, then calls onCompleteShowSign.
		iTween.ScaleTo(bloom.gameObject,iTween.Hash("x", (bloomOriginalStartScale.x),"y", (bloomOriginalStartScale.y), "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad,"oncomplete","onCompleteShowSign", "oncompletetarget", gameObject));
	}//onCompleteShrinkBloom()

	void onCompleteShowSign(){
		// Rotates both signs from the -180 set in Awake up to 0. The previous-page sign starts
		// 0.25 seconds later, and the next-page sign's completion turns off its particles.
		iTween.RotateTo(prevPageSign,iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f , "easetype", iTween.EaseType.easeOutBack));
		iTween.RotateTo(nextPageSign,iTween.Hash("z", 0, "time", 1.25f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "turnOffNextPageParticles", "oncompletetarget", gameObject));
		nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
	}//onCompleteShowSign()

	void turnOffNextPageParticles(){
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0f;
	}//turnOffNextPageParticles()

	#endregion

	#region largeHint
	/// <summary>
	/// iTween callback after the hint drops. Using the string form lets stopLargeHint stop the
	/// coroutine by name.
	/// </summary>
	void onCompleteHintDrop(){
		StartCoroutine("playLargeHintPrompt");
	}//onCompleteHintDrop()

	/// <summary>
	/// Rocks the hint five times between -10 and 10 degrees at 0.25 seconds each, settles it at 0,
	/// pauses a second and restarts itself. Each cycle lasts about 2.25 seconds until stopLargeHint
	/// ends it.
	/// </summary>
	IEnumerator playLargeHintPrompt(){
		
		iTween.RotateTo(largeHint.gameObject,iTween.Hash("name", "shakeLargePrompt", "z", -10, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));

		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject,iTween.Hash("name", "shakeLargePrompt", "z", 10, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));

		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject,iTween.Hash("name", "shakeLargePrompt", "z", -10, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));

		yield return new WaitForSeconds(0.25f);
		
		iTween.RotateTo(largeHint.gameObject,iTween.Hash("name", "shakeLargePrompt", "z", 10, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));
		
		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject,iTween.Hash("name", "shakeLargePrompt", "z", -10, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));

		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject,iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));

		yield return new WaitForSeconds(1.0f);


		StartCoroutine("playLargeHintPrompt");
	}//playLargeHintPrompt()

	/// <summary>
	/// Stops the shake loop, levels the hint and re-arms largeHintPlayOnce, so the hint can drop
	/// again after another 12 seconds of finished voiceover.
	/// </summary>
	public void stopLargeHint(){

		StopCoroutine("playLargeHintPrompt");

		iTween.RotateTo(largeHint.gameObject,iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));

		largeHintTimer = 0f;
		largeHintPlayOnce = true;
		largeHintVisible = false;
	}//stopLargeHint()
	#endregion 
}
