using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Page7Controller : MonoBehaviour
{
		public GoogleAnalyticsV3 ga;
		private float origXPos;
		private float origAspect;
		private float cameraAspect;
		public float spawnWait;
		private string currentLanguage;

		//Animating Text Lines
		public Text textLine1;
		public Text textLine2;
		public Text textLine3;
		public SpriteRenderer textGroup1Background;
		public Text textLine4;
		public Text textLine5;
		public Text textLine6;
		public Text textLine7;
		public SpriteRenderer textGroup2Background;

		private List<int> randomIntAllowed;
		private List<int> spawnWave1randomIntAllowed;
		private List<int> spawnWave2randomIntAllowed;
	
		public Animator photoTopLeftCamera;
		public Animator photoTopRightCamera;
		public Animator photoBottomLeftCamera;
		public Animator photoBottomRightCamera;
		[HideInInspector]
		public int photoTopLeftCounter;
		[HideInInspector]
		public int photoTopRightCounter;
		[HideInInspector]
		public int photoBottomLeftCounter;
		[HideInInspector]
		public int photoBottomRightCounter;
	
		public GameObject photoTopLeft;
		public GameObject[] photos;
		public Transform photoTopLeftParent;
		public Transform photoTopRightParent;
		public Transform photoBottomLeftParent;
		public Transform photoBottomRightParent;
		public Transform photoTopLeftSpawnPos;
		public float photoSpawnWait = 1.0f;			// time between each spawn
		public float startPhotoWait = 1.0f;			// time before first spawn
		public float photoWaveWait = 2.0f;			// wave between 2 waves
		public float photoMoveSpeed = 0.3f;			// speed of photo rolling up and down
		public Transform photoTopRightSpawnPos;
		public Transform photoBottomLeftSpawnPos;
		public Transform photoBottomRightSpawnPos;
		public int photoCount;

		public GameObject smoke;
	
		public GameObject daisy;
		public GameObject[] daisies;
		[HideInInspector]
		public GameObject finalDaisy;
		public Transform finalDaisyPos;


		private bool daisy1Grow = true;
		private bool daisy2Grow = true;
		private bool daisy3Grow = true;
		private bool daisy4Grow = true;
	
		[HideInInspector]
		public List<GameObject> daisiesList;
		public Transform daisy1Pos;
		public Transform daisy2Pos;
		public Transform daisy3Pos;
		public Transform daisy4Pos;

		[HideInInspector]
		public int currentRandomPhotoInt;

		[HideInInspector]
		public float time;
		[HideInInspector]
		public float elapsedtime;
		[HideInInspector]
		public bool playPrompt;					//  whether to show the animation instructions
		public GameObject playerPromptPrefab;	//  instructions GameObject
		[HideInInspector]
		public bool gameEnabled;
		[HideInInspector]
		public bool touchEnabled;
		private bool transitionToNextPage;
		public float playerPromptFirstWaitTime = 7f;	//  time the player has to wait for the first hint animation
		public float playerPromptWaitTime = 8f;			//	time before the hint animation spawns again
		public float fadeTextDuration = 1.0f;			//	number of seconds to fade the text over

		public SpriteRenderer[] flashSprites;			//	sprites that flash the screen when new daisies are spawned
		public GameObject touchTrail;					//	touch hover circle sprite
		public GameObject touchTrailParticles;			//	touch hover particles object
		private GameObject currentTouchTrailParticles;	//	GameObject to hold reference of instantiated particle
		private Vector2 touchPosition;
	
		[HideInInspector]
		public bool spawnWave1;
		[HideInInspector]
		public bool spawnWave2;
		[HideInInspector]
		public bool spawnWavesComplete;
		private Color textColor;
	
		public AudioClip VoiceOver1;
		public AudioClip VoiceOver2;

		private int score;
		private bool isPhotoBroken;
		[HideInInspector]
		public bool pauseTimeScale;
		public SceneMenu sceneMenu;

		//Sound FX
		public AudioClip[] sliceSFX;
		public AudioClip[] cameraShutter;
		public AudioClip cameraFlash;
		public AudioClip cameraBreak;

		//Voiceover Text
		public VoiceoverTextController voiceoverText;
		public Transform[] finalDaisyPath;
		public AudioClip daisyThrowSFX;
		public AudioClip levelUpSFX;
		public GameObject bloom;
		public Transform BloomImageTransform;
		public GameObject largeHint;

		private bool largeHintVisible;
		private float largeHintTimer;
		private float largeHintTimerMaxTime = 12f;
		public GameObject prevPageSign;
		public GameObject nextPageSign;
		private Vector2 bloomOriginalStartScale;
		public bool checkForSceneMenu;
		private bool largeHintPlayOnce = true;

		public static RuntimePlatform platform = Application.platform;

		private void Awake ()
		{
				Application.targetFrameRate = 60;	// tablets often default to lower frame rates, this speeds up gameplay

				//store language
				currentLanguage = Application.systemLanguage.ToString ();
		
				prevPageSign.transform.eulerAngles = new Vector3 (0, 0, -180);		//rotate the sign left for now
				nextPageSign.transform.eulerAngles = new Vector3 (0, 0, -180);		//rotate the sign right for now

				touchTrail.GetComponent<TrailRenderer> ().sortingOrder = 100;		//place the touch trail over all GameObjects
				touchTrailParticles.GetComponent<ParticleSystem> ().renderer.sortingOrder = 99;		//place the touch trail particles over almost all particles (but still controlled by DataManager)

				//create a list of all possible photo spawn objects
				randomIntAllowed = new List<int> ();
				for (int i = 0; i < photos.Length; i++) {
						randomIntAllowed.Add (i);
				}

				//allow 0 and 1 for wave1
				spawnWave1randomIntAllowed = new List<int> ();
				spawnWave1randomIntAllowed.Add (0);
				spawnWave1randomIntAllowed.Add (1);

				//allow 0 and 1 for wave2
				spawnWave2randomIntAllowed = new List<int> ();
				spawnWave2randomIntAllowed.Add (0);
				spawnWave2randomIntAllowed.Add (1);

		
				//create an array of all daisies
				daisiesList = new List<GameObject> ();
				foreach (var daisy in daisies) {
						daisiesList.Add (daisy);
				}
				//Start the cameras off-screen
				photoTopLeftCamera.transform.localPosition = new Vector3 (-6, -2, photoTopLeftCamera.transform.localPosition.z);
				photoBottomLeftCamera.transform.localPosition = new Vector3 (-7, -2, photoBottomLeftCamera.transform.localPosition.z);
				photoTopRightCamera.transform.eulerAngles = photoBottomRightCamera.transform.eulerAngles = new Vector3 (0, 0, 20);
				photoTopRightCamera.transform.localPosition = new Vector3 (7, -2, photoTopRightCamera.transform.localPosition.z);
				photoBottomRightCamera.transform.localPosition = new Vector3 (7, -2, photoBottomRightCamera.transform.localPosition.z);
				photoTopLeftCamera.transform.eulerAngles = photoBottomLeftCamera.transform.eulerAngles = new Vector3 (0, 0, -20); 

				//store a reference to SceneMenu controller
				sceneMenu = bloom.GetComponentInParent<SceneMenu> ();

				//Allow alpha changes to flashSprite GameObject color
				textColor.a = 0;
				textColor.r = 255;
				textColor.g = 255;
				textColor.b = 255;
				foreach (var sprite in flashSprites) {
						sprite.color = textColor;	
				}
		}
	
		// Use this for initialization
		IEnumerator Start ()
		{
				yield return new WaitForEndOfFrame ();	//give a frame advance just to show color variations in camera feeds

				ga = GameObject.FindObjectOfType<GoogleAnalyticsV3> ().GetComponent<GoogleAnalyticsV3> ();
				ga.LogScreen ("Page7");
		
				bloomOriginalStartScale = bloom.transform.localScale;
				yield return new WaitForSeconds (1.0f);
				voiceoverText.startVoiceoverTextAnim ();	//start voice over text fade in
				elapsedtime = playerPromptFirstWaitTime;	//amount of ingame time before we want to prompt the first hint
		
				//create the final daisy model on page7 and play rotating animation
				finalDaisy = Instantiate (daisies [Random.Range (0, daisies.Length)], finalDaisyPos.position, Quaternion.identity) as GameObject;
				ParticleSystem finalDaisyParticles = finalDaisy.GetComponentInChildren<ParticleSystem> ();
				finalDaisyParticles.emissionRate = 0;
				finalDaisy.GetComponent<PositionRelativeToScreen> ().xPositionMultiplier = 0;					//set display properties
				finalDaisy.GetComponent<PositionRelativeToScreen> ().yPositionMultiplier = -0.3f;				//set display properties
				finalDaisy.GetComponent<PositionRelativeToScreen> ().layoutSprite ();							//set display properties
				finalDaisyPath [0] = finalDaisy.transform;														//set the first coordinate in the path to be the final daisy itself (updating every throw)

				//Set the daisy and particle sorting order to 30. Switch the glow to 21. Change z-axis so that it's exactly on 
				//the final daisy position
				SpriteRenderer[] allChilds = finalDaisy.GetComponentsInChildren<SpriteRenderer> ();
				foreach (var allChild in allChilds) {
						if (allChild.gameObject.name != "glow") {
								allChild.sortingOrder = 30;
						} else {
								allChild.sortingOrder = 21;
						}
						allChild.transform.position = new Vector3 (allChild.transform.position.x, allChild.transform.position.y, daisy4Pos.position.z);
				}
		
				touchEnabled = true;				//allow touches of the screen
				InvokeRepeating ("checkTextAnim1Complete", 1f, 0.5f);		//check every 0.5f to see if the textAnim1 has completed
		}

		//when the textAnim1 has completed - trigger the animation of the cameras in wave 1
		void checkTextAnim1Complete ()
		{
				if (voiceoverText.textAnim1Complete == true) {
						CancelInvoke ("checkTextAnim1Complete");						//stop checking now that we've checked
						firstWaveAnimateIn ();											//kick off wave1
				}
		}
	
		void firstWaveAnimateIn ()
		{
				//animate the bottom 2 cameras in
				iTween.MoveTo (photoBottomLeftCamera.gameObject, iTween.Hash ("x", 0, "y", 0, "z", photoBottomLeftCamera.transform.localPosition.z, "time", 2, "islocal", true, "easetype", "easeOutExpo"));
				iTween.RotateTo (photoBottomLeftCamera.gameObject, iTween.Hash ("z", 0, "time", 2, "islocal", true, "easetype", "easeOutQuad"));
				iTween.MoveTo (photoBottomRightCamera.gameObject, iTween.Hash ("x", 0, "y", 0, "z", photoBottomRightCamera.transform.localPosition.z, "time", 2, "islocal", true, "easetype", "easeOutExpo", 
																			   "oncomplete", "enableSpawn1Cameras", "oncompletetarget", gameObject));		//onComplete run the Coroutine to allow spawning to start
				iTween.RotateTo (photoBottomRightCamera.gameObject, iTween.Hash ("z", 0, "time", 2, "islocal", true, "easetype", "easeOutQuad"));

		}

		void enableSpawn1Cameras ()
		{
				StartCoroutine (runStartAnims ());
				spawnWave1 = true;												// allow wave1 to spawn
		}

		//seem to need this intermediary because starting a Coroutine on oncomplete of an iTween doesn't work
		IEnumerator runStartAnims ()
		{
				yield return new WaitForSeconds (2f);
				gameEnabled = true;												// let everything run ok based on these settings
				playPrompt = true;												// enable the hint prompt animation
				yield return new WaitForSeconds (2f);
				StartCoroutine ("SpawnPhotos");	
		}

		void slideInSpawn2Cameras ()
		{
				//animate the top 2 cameras in
				iTween.MoveTo (photoTopLeftCamera.gameObject, iTween.Hash ("x", 0, "y", 0, "z", photoTopLeftCamera.transform.localPosition.z, "time", 2, "islocal", true, "easetype", "easeOutExpo"));
				iTween.RotateTo (photoTopLeftCamera.gameObject, iTween.Hash ("z", 0, "time", 2, "islocal", true, "easetype", "easeOutQuad"));
				iTween.MoveTo (photoTopRightCamera.gameObject, iTween.Hash ("x", 0, "y", 0, "z", photoTopRightCamera.transform.localPosition.z, "time", 2, "islocal", true, "easetype", "easeOutExpo", "oncomplete", "enableSpawn2Cameras", "oncompletetarget", gameObject));
				iTween.RotateTo (photoTopRightCamera.gameObject, iTween.Hash ("z", 0, "time", 2, "islocal", true, "easetype", "easeOutQuad"));
		}
		
		void enableSpawn2Cameras ()
		{
				StartCoroutine ("SpawnPhotos");
		}

	
		void Update ()
		{
				if (!DataManager.Instance.isPaused && touchEnabled) {
						//if touch
						if (Input.touchCount == 1) {
								//at start of touch
								if (Input.GetTouch (0).phase == TouchPhase.Began) {
										currentTouchTrailParticles = Instantiate (touchTrailParticles, Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position), Quaternion.identity) as GameObject;	//instantiate the particle GameObject
										if (currentTouchTrailParticles) {
												currentTouchTrailParticles.particleSystem.emissionRate = 10f;	//enable the particle emitter
										}
										elapsedtime = 0;		//reset the time back to show the player hint
										largeHintTimer = 0;		//reset the large hint timer on touch
								}
				
								//to process while user is moving their finger
								else if (Input.GetTouch (0).phase == TouchPhase.Moved) {
										checkTouch (Input.GetTouch (0).position);		//check to see if the touch is on a camera
										touchPosition = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);	//track the touch
										if (currentTouchTrailParticles) {
												currentTouchTrailParticles.transform.position = new Vector3 (touchPosition.x, touchPosition.y, -9);	//move the particle along with the touch position
										}
										elapsedtime = 0;	//reset elapsedtime to make hint play if user stops moving for a certain length of time
										largeHintTimer = 0; //reset the large hint timer on touch
								}
		
								//if touch ends or is cancelled (i.e. ex: dragged off the phone)
								else if (Input.GetTouch (0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) {
										if (currentTouchTrailParticles) {
												currentTouchTrailParticles.particleSystem.emissionRate = 0;		//stop emission of particles
												Destroy (currentTouchTrailParticles, currentTouchTrailParticles.GetComponent<ParticleSystem> ().startLifetime);		//cleanup
										}
										largeHintTimer = 0; //reset the large hint timer on touch
								}
						}
						//if game is enabled - run the timer the trigger the hint - count up towards the large hint activation
						if (gameEnabled) {

								elapsedtime += Time.deltaTime;									//count up time
								largeHintTimer += Time.deltaTime;								//count up large hint timer time

								if (elapsedtime >= playerPromptWaitTime && playPrompt == true) {	//if max time reached
										elapsedtime = 0;											//reset the timer count
										Instantiate (playerPromptPrefab, new Vector3 (Vector3.zero.x, Vector3.zero.y + 2.5f, Vector3.zero.z), Quaternion.identity);	//create the gameObject to play the animation
								}

								//count up the large hint timer
				
								if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce == true) {
										largeHintPlayOnce = false;
										Vector2 pos = BloomImageTransform.position;
					iTween.MoveTo (largeHint.gameObject, iTween.Hash ("y", pos.y, "time", 1.0f, "islocal", false, "easetype", "easeOutBack", 
																		  "oncomplete", "onCompleteHintDrop", "oncompletetarget", gameObject));
										largeHintTimer = 0;											//reset the timer count
										largeHintVisible = true;									//bool to view in the inspector if the large bit is visible
										checkForSceneMenu = true;									//if we've opened the SceneMenu, then auto-hide the large hint
								} else if (largeHintPlayOnce == false) {
										largeHintTimer = 0;
								}
						} else {
								elapsedtime = playerPromptFirstWaitTime;			//we still want to be counting up to show the prompt even if gameEnabled = false - reset the timer to be able to do that
								largeHintTimer = 0;									//set the large hint timer to zero until it's enabled
						}			
				}
				//is the SceneMenu open check
				if (checkForSceneMenu && sceneMenu.scrollMenuOpen == true) {
						checkForSceneMenu = false;
						stopLargeHint ();
			iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1.0f, "islocal", false, "easetype", "easeInBack",
			                                          "oncomplete", "completedLargeHintReset", "oncompletetarget", gameObject));
				}
		}
		void completedLargeHintReset(){
			largeHint.GetComponent<Button>().enabled = true;
		}

	
		//plays back the ingame
		void playVoiceover (AudioClip inputAudio)
		{
				if (DataManager.Instance.getVoiceOver () == true) {
						audio.clip = inputAudio;
						audio.Play ();
				}
		}
	
		//Fade up/down Text UI
		IEnumerator FadeText (Text textElement, float startLevel, float endLevel, float time, float waitTime)
		{
				
				yield return new WaitForSeconds (waitTime);
				float speed = 1.0f / time;
		
				for (float t = 0; t < 1.0; t += Time.deltaTime * speed) {
						float a = Mathf.Lerp (startLevel, endLevel, t);
						textElement.color = new Color (textElement.color.r, textElement.color.g, textElement.color.b, a);
						yield return 0;
				}
		}

		//animate from 0 to 1 alpha on a single sprite (i.e. a camera flash)
		IEnumerator FadeSpriteGameObject (SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
		{
				yield return new WaitForSeconds (waitTime);
				float speed = 1.0f / time;
		
				for (float t = 0; t < 1.0; t += Time.deltaTime * speed) {
						float a = Mathf.Lerp (startLevel, endLevel, t);
						inputSprite.color = new Color (inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
						yield return 0;
				}
		}

		//Flash Sprite - visible and fade away
		IEnumerator FlashSpriteGameObject (SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
		{
				yield return new WaitForSeconds (waitTime);
				float speed = 1.0f / time;

				for (float t = 0; t < 1.0; t += Time.deltaTime * speed) {
						if (inputSprite) {
								float a = Mathf.Lerp (startLevel, endLevel, t);
								inputSprite.color = new Color (inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
								yield return 0;
						}
				}

				for (float t = 0; t < 1.0; t += Time.deltaTime * (speed / 2)) {
						if (inputSprite) {
								float a = Mathf.Lerp (endLevel, startLevel, t);
								inputSprite.color = new Color (inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
								yield return 0;
						}
				}
		}
	
	
		//Fade up/down on an array of Text elements (like text1 and text2 in one group)
		IEnumerator FadeTextArray (Text[] textElements, float startLevel, float endLevel, float time, float waitTime)
		{
				
				yield return new WaitForSeconds (waitTime);
				float speed = 1.0f / time;
				for (int i = 0; i < textElements.Length; i++) {
						for (float t = 0; t < 1.0; t += Time.deltaTime * speed) {
								float a = Mathf.Lerp (startLevel, endLevel, t);
								textElements [i].color = new Color (textElements [i].color.r, textElements [i].color.g, textElements [i].color.b, a);
								yield return 0;
						}
						yield return new WaitForSeconds(0);
				}

		}
	
		//spawn photos by randomly chooseing a photo from the available, key off a bool to use either camera wave1 or wave2
		IEnumerator SpawnPhotos ()
		{
				yield return new WaitForSeconds (startPhotoWait);

				while (gameEnabled == true) {
						for (int i = 0; i < photoCount; i++) {
                            
								do {
										yield return (false);
								} while (DataManager.Instance.isPaused == true);
						
								if (GetRandomInt () != -1) {
										currentRandomPhotoInt = GetRandomInt ();

							//Spawn1 - Sets 0: PhotoBottomLeft
							if (spawnWave1 == true) {
									if (currentRandomPhotoInt == 0) {
											GameObject photo = photos [2];	// camera2
											Quaternion spawnRotation = Quaternion.identity;
											GameObject clonePhoto = (GameObject)Instantiate (photo, photoBottomLeftSpawnPos.position, spawnRotation);
											AudioSource photoSFX = clonePhoto.GetComponent<AudioSource> ();
											photoSFX.pitch = Random.Range (0.9f, 1.1f);
											photoSFX.PlayOneShot (cameraFlash);
											photoSFX.PlayOneShot (cameraShutter [Random.Range (0, cameraShutter.Length)]);
											DynamicObjectProperties clonePhotoProperties = clonePhoto.transform.GetChild (0).GetComponent<DynamicObjectProperties> ();
											clonePhoto.transform.parent = photoBottomLeftParent;
											clonePhoto.transform.position = photoBottomLeftParent.position;
											clonePhotoProperties.property.Add (0, "photoBottomLeft");
											PhotoMove[] photoMoves = clonePhoto.transform.GetComponentsInChildren<PhotoMove> ();

											foreach (PhotoMove photoMove in photoMoves) {
													photoMove.moveSpeed = photoMoveSpeed; //set the speed of the photo roll down
											}

											StartCoroutine (FlashSpriteGameObject (flashSprites [2], 0.0f, 1.0f, 0.1f, 0));

								} else if (currentRandomPhotoInt == 1) {
										GameObject photo = photos [3];
										Quaternion spawnRotation = Quaternion.identity;
										GameObject clonePhoto = (GameObject)Instantiate (photo, photoBottomRightSpawnPos.position, spawnRotation);
										AudioSource photoSFX = clonePhoto.GetComponent<AudioSource> ();
										photoSFX.pitch = Random.Range (0.9f, 1.1f);
										photoSFX.PlayOneShot (cameraFlash);
										photoSFX.PlayOneShot (cameraShutter [Random.Range (0, cameraShutter.Length)]);
										DynamicObjectProperties clonePhotoProperties = clonePhoto.transform.GetChild (0).GetComponent<DynamicObjectProperties> ();
										clonePhoto.transform.parent = photoBottomRightParent;
										clonePhoto.transform.position = photoBottomRightParent.position;
										clonePhotoProperties.property.Add (0, "photoBottomRight");
										PhotoMove[] photoMoves = clonePhoto.transform.GetComponentsInChildren<PhotoMove> ();
										foreach (PhotoMove photoMove in photoMoves) {
												photoMove.moveSpeed = photoMoveSpeed; //set the speed of the photo roll down
										}
										StartCoroutine (FlashSpriteGameObject (flashSprites [3], 0.0f, 1.0f, 0.1f, 0)); // flash sprite
								}

						} else if (spawnWave2 == true) {
							//Spawn2 - Sets 0,1: photoTopLeft and photoTopRight
									if (currentRandomPhotoInt == 0) {
											GameObject photo = photos [0];
											Quaternion spawnRotation = Quaternion.identity;
											GameObject clonePhoto = (GameObject)Instantiate (photo, photoTopLeftSpawnPos.position, spawnRotation);
											AudioSource photoSFX = clonePhoto.GetComponent<AudioSource> ();
											photoSFX.pitch = Random.Range (0.9f, 1.1f);
											photoSFX.PlayOneShot (cameraFlash);
											photoSFX.PlayOneShot (cameraShutter [Random.Range (0, cameraShutter.Length)]);
											DynamicObjectProperties clonePhotoProperties = clonePhoto.transform.GetChild (0).GetComponent<DynamicObjectProperties> ();
											clonePhoto.transform.parent = photoTopLeftParent;
											clonePhoto.transform.position = photoTopLeftParent.position;
											clonePhotoProperties.property.Add (0, "photoTopLeft");
											PhotoMove[] photoMoves = clonePhoto.transform.GetComponentsInChildren<PhotoMove> ();
											foreach (PhotoMove photoMove in photoMoves) {
													photoMove.moveSpeed = photoMoveSpeed; //set the speed of the photo roll down
											}
											StartCoroutine (FlashSpriteGameObject (flashSprites [0], 0.0f, 1.0f, 0.1f, 0));	

								} else if (currentRandomPhotoInt == 1) {

										GameObject photo = photos [1];
										Quaternion spawnRotation = Quaternion.identity;
										GameObject clonePhoto = (GameObject)Instantiate (photo, photoTopRightSpawnPos.position, spawnRotation);
										AudioSource photoSFX = clonePhoto.GetComponent<AudioSource> ();
										photoSFX.pitch = Random.Range (0.9f, 1.1f);
										photoSFX.PlayOneShot (cameraFlash);
										photoSFX.PlayOneShot (cameraShutter [Random.Range (0, cameraShutter.Length)]);
										DynamicObjectProperties clonePhotoProperties = clonePhoto.transform.GetChild (0).GetComponent<DynamicObjectProperties> ();
										clonePhoto.transform.parent = photoTopRightParent;
										clonePhoto.transform.position = photoTopRightParent.position;
										clonePhotoProperties.property.Add (0, "photoTopRight");
										PhotoMove[] photoMoves = clonePhoto.transform.GetComponentsInChildren<PhotoMove> ();
										foreach (PhotoMove photoMove in photoMoves) {
												photoMove.moveSpeed = photoMoveSpeed; //set the speed of the photo roll down
										}
										StartCoroutine (FlashSpriteGameObject (flashSprites [1], 0.0f, 1.0f, 0.1f, 0)); // flash sprite
								}
						}
						yield return new WaitForSeconds (photoSpawnWait);										//delay between camera spawns

				} else {
					//if we've run out of cameras to spawn - test to see which wave we're running
							if (spawnWave1 == true && spawnWave2 == false) {
									StopCoroutine ("SpawnPhotos");
									spawnWave1 = false;
									startSpawn2 ();
							} else if (spawnWave1 == false && spawnWave2 == true) {
									spawnWave2 = false;
									gameEnabled = false;
									StopCoroutine ("SpawnPhotos");
									StartCoroutine (gotoNextPage ());
							}
				}
						}
						yield return new WaitForSeconds (photoWaveWait);										//delay between both waves
				}

		}
	
		//stop wave1 spawning and run the tweens to move the cams in, then allow wave 2 to run the SpawnPhotos Coroutine
		private void startSpawn2 ()
		{
				spawnWave2 = true;
				slideInSpawn2Cameras ();
				
		}
	
		public IEnumerator gotoNextPage ()
		{
				yield return new WaitForSeconds (2);
				do {
						yield return (false);
				} while (DataManager.Instance.isPaused == true || voiceoverText.textAnimsComplete == false);
				throwFinalDaisy ();
		}
	
	
	
		//pull the daisy apart
		public IEnumerator MoveFragment (GameObject fragment)
		{
				for (float t = 0; t < 1.0; t += Time.deltaTime * 0.1f) {
						if (fragment != null) {
								float distX = Mathf.Lerp (0, 1, t);
								float distY = Mathf.Lerp (0, 0, t);
								float distZ = Mathf.Lerp (0, 0.1f, t);
								if (fragment.transform.name == "PhotoRipLeft") {
										fragment.transform.Translate (-distX, -distY, -distZ, Space.World);
								} else if (fragment.transform.name == "PhotoRipRight") {
										fragment.transform.Translate (distX, distY, distZ, Space.World);
								}
								yield return 0;
						}
				}
		}
	
		//check to see if the touch is on one of the cameras
		private void checkTouch (Vector2 pos)
		{
				Ray ray = Camera.main.ScreenPointToRay (pos);
				RaycastHit hit;
		
				if (Physics.Raycast (ray, out hit)) {
						if (hit.transform.childCount > 0) {
								GameObject left = hit.transform.GetChild (0).gameObject;
								GameObject right = hit.transform.GetChild (1).gameObject;
								left.renderer.enabled = true;
								right.renderer.enabled = true;
								StartCoroutine (MoveFragment (left));
								StartCoroutine (MoveFragment (right));
								hit.collider.renderer.enabled = false;

								MeshCollider meshCollider = hit.transform.GetComponent<MeshCollider> ();
								meshCollider.enabled = false;
								hit.transform.GetComponent<PhotoMove> ().makeBroken (true);

								AudioSource photoSliceSFX = hit.transform.parent.GetComponent<AudioSource> ();
								photoSliceSFX.pitch = Random.Range (0.9f, 1.1f);
								photoSliceSFX.PlayOneShot (sliceSFX [Random.Range (0, sliceSFX.Length)]);

								DynamicObjectProperties properties = hit.transform.GetComponent<DynamicObjectProperties> ();
								foreach (KeyValuePair<int,string> entry in properties.property) {
										if (entry.Key == 0) {
												if (entry.Value == "photoTopLeft") {
														if (daisy1Grow) {
																photoTopLeftCounter++;
																if (photoTopLeftCounter == 1 || photoTopLeftCounter == 2) {
																		photoTopLeftCamera.SetTrigger ("malfunctionReturn");		//change the animation to malfunctionState
																		iTween.ShakePosition (photoTopLeftCamera.gameObject, iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 0.5f, "islocal", false));		// shake camera
																}
																if (photoTopLeftCounter == 3) {
																		photoTopLeftCamera.SetBool ("malfunctionEnd", true);	//triggers the end malfunction state
																		randomIntAllowed.Remove (0);							//remove from the possible spawns
																		spawnWave2randomIntAllowed.Remove (0);					//remove from the possible spawns
							
																		GameObject smokeObj = Instantiate (smoke, Vector3.zero, Quaternion.identity) as GameObject;	//instantiate the smoke GameObject
																		smokeObj.transform.parent = photoTopLeftCamera.transform;		//parent it so it moves with camera
																		SpriteRenderer camSprite = photoTopLeftCamera.GetComponent<SpriteRenderer> ();		//determine whether to put smoke on the left or right of the camera
																		float smokeX = camSprite.sprite.bounds.size.x * 0.75f;				//determine smoke X position on camera (right side)
																		float smokeY = camSprite.sprite.bounds.size.y * 0.75f;				//determine smoke y position
																		smokeObj.transform.localPosition = new Vector2 (smokeObj.transform.position.x + smokeX, smokeObj.transform.position.y + smokeY);	//set but don't include Z axis (keep in world space)
																		//cam break animation on touch
																		iTween.ShakePosition (photoTopLeftCamera.gameObject, iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 1, "islocal", false, "delay", 0.5f));		// add delay for shakes
																		iTween.MoveTo (photoTopLeftCamera.gameObject, iTween.Hash ("x", -6, "y", -2, "time", 1, "islocal", true, "delay", 1.75f, "easetype", "easeInOutQuad"));	//move camera off screen
																		iTween.RotateTo (photoTopLeftCamera.gameObject, iTween.Hash ("z", -20, "time", 1, "islocal", true, "delay", 1.75f, "easetype", "easeInOutQuad"));			//pan camera rotation
																								
																		Page7DaisyAnimator[] finalDaisyAnims = finalDaisy.GetComponentsInChildren<Page7DaisyAnimator> ();	//rotate the Daisy BossMesh
																		foreach (Page7DaisyAnimator anim in finalDaisyAnims) {
																				anim.Play ();
																		}
																		AudioSource camBreakSFX = photoTopLeftCamera.GetComponent<AudioSource> ();
																		camBreakSFX.pitch = 1f;
																		camBreakSFX.PlayOneShot (cameraBreak);
																}
														}
												} else if (entry.Value == "photoTopRight") {
														if (daisy2Grow) {
																photoTopRightCounter++;
																if (photoTopRightCounter == 1 || photoTopRightCounter == 2) {
																		photoTopRightCamera.SetTrigger ("malfunctionReturn");		//change the animation to malfunctionState
																		iTween.ShakePosition (photoTopRightCamera.gameObject, iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 0.5f, "islocal", false));		// shake camera
																}
																if (photoTopRightCounter == 3) {
																		photoTopRightCamera.SetTrigger ("malfunctionEnd");	//triggers the end malfunction state
																		randomIntAllowed.Remove (1);						//remove from the possible spawns
																		spawnWave2randomIntAllowed.Remove (1);				//remove from the possible spawns
																		GameObject smokeObj = Instantiate (smoke, Vector3.zero, Quaternion.identity) as GameObject;		//instantiate the smoke GameObject
																		smokeObj.transform.parent = photoTopRightCamera.transform;		//parent it so it moves with camera
																		SpriteRenderer camSprite = photoTopRightCamera.GetComponent<SpriteRenderer> ();		//determine whether to put smoke on the left or right of the camera
																		float smokeX = camSprite.sprite.bounds.size.x * -0.75f;				//determine smoke X position on camera (left side)
																		float smokeY = camSprite.sprite.bounds.size.y * 0.75f;				//determine smoke y position
																		smokeObj.transform.localPosition = new Vector2 (smokeObj.transform.position.x + smokeX, smokeObj.transform.position.y + smokeY);	//set but don't include Z axis (keep in world space)
																		//cam break animation on touch
																		iTween.ShakePosition (photoTopRightCamera.gameObject, iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 1, "islocal", false, "delay", 0.5f));		// add delay for shakes
																		iTween.MoveTo (photoTopRightCamera.gameObject, iTween.Hash ("x", 7, "y", -2, "time", 1, "islocal", true, "delay", 1.75f, "easetype", "easeInOutQuad"));	//move camera off screen
																		iTween.RotateTo (photoTopRightCamera.gameObject, iTween.Hash ("z", 20, "time", 1, "islocal", true, "delay", 1.75f, "easetype", "easeInOutQuad"));			//pan camera rotation
																		Page7DaisyAnimator[] finalDaisyAnims = finalDaisy.GetComponentsInChildren<Page7DaisyAnimator> ();	//rotate the Daisy BossMesh
																		foreach (Page7DaisyAnimator anim in finalDaisyAnims) {
																				anim.Play ();
																		}
																		AudioSource camBreakSFX = photoTopLeftCamera.GetComponent<AudioSource> ();
																		camBreakSFX.pitch = 1f;
																		camBreakSFX.PlayOneShot (cameraBreak);
																}
														}
												} else if (entry.Value == "photoBottomLeft") {
														if (daisy3Grow) {
																photoBottomLeftCounter++;
																if (photoBottomLeftCounter == 1 || photoBottomLeftCounter == 2) {
																		photoBottomLeftCamera.SetTrigger ("malfunctionReturn");		//change the animation to malfunctionState
																		iTween.ShakePosition (photoBottomLeftCamera.gameObject, iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 0.5f, "islocal", false));		// shake camera
																}
																if (photoBottomLeftCounter == 3) {
																		photoBottomLeftCamera.SetBool ("malfunctionEnd", true);		//triggers the end malfunction state
																		randomIntAllowed.Remove (2);				//remove from the possible spawns
																		spawnWave1randomIntAllowed.Remove (0);		//remove from the possible spawns
																		GameObject smokeObj = Instantiate (smoke, Vector3.zero, Quaternion.identity) as GameObject;		//instantiate the smoke GameObject
																		smokeObj.transform.parent = photoBottomLeftCamera.transform;		//parent it so it moves with camera
																		SpriteRenderer camSprite = photoBottomLeftCamera.GetComponent<SpriteRenderer> ();		//determine whether to put smoke on the left or right of the camera
																		float smokeX = camSprite.sprite.bounds.size.x * 0.75f;				//determine smoke X position on camera (right side)
																		float smokeY = camSprite.sprite.bounds.size.y * 0.75f;				//determine smoke y position
																		smokeObj.transform.localPosition = new Vector2 (smokeObj.transform.position.x + smokeX, smokeObj.transform.position.y + smokeY);	//set but don't include Z axis (keep in world space)
																		//cam break animation on touch
																		iTween.ShakePosition (photoBottomLeftCamera.gameObject, iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 1, "islocal", false, "delay", 0.5f));		// add delay for shakes
																		iTween.MoveTo (photoBottomLeftCamera.gameObject, iTween.Hash ("x", -7, "y", -2, "time", 1, "islocal", true, "delay", 1.75f, "easetype", "easeInOutQuad"));	//move camera off screen
																		iTween.RotateTo (photoBottomLeftCamera.gameObject, iTween.Hash ("z", -20, "time", 1, "islocal", true, "delay", 1.75f, "easetype", "easeInOutQuad"));			//pan camera rotation
																		finalDaisy.GetComponentInChildren<ParticleSystem>().emissionRate = 200;
																		Page7DaisyAnimator[] finalDaisyAnims = finalDaisy.GetComponentsInChildren<Page7DaisyAnimator> ();	//rotate the Daisy BossMesh
																		foreach (Page7DaisyAnimator anim in finalDaisyAnims) {
																				anim.Play ();
																		}
																		AudioSource camBreakSFX = photoTopLeftCamera.GetComponent<AudioSource> ();
																		camBreakSFX.pitch = 1f;
																		camBreakSFX.PlayOneShot (cameraBreak);
																}
														}
												} else if (entry.Value == "photoBottomRight") {
														if (daisy4Grow) {
																photoBottomRightCounter++;
																if (photoBottomRightCounter == 1 || photoBottomRightCounter == 2) {
																		photoBottomRightCamera.SetTrigger ("malfunctionReturn");		//change the animation to malfunctionState
																		iTween.ShakePosition (photoBottomRightCamera.gameObject, iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 0.5f, "islocal", false));		// shake camera
																}
																if (photoBottomRightCounter == 3) {
																		photoBottomRightCamera.SetBool ("malfunction", true);		//triggers the end malfunction state

																		randomIntAllowed.Remove (3);				//remove from the possible spawns
																		spawnWave1randomIntAllowed.Remove (1);		//remove from the possible spawns
																		GameObject smokeObj = Instantiate (smoke, Vector3.zero, Quaternion.identity) as GameObject;		//instantiate the smoke GameObject
																		smokeObj.transform.parent = photoBottomRightCamera.transform;		//parent it so it moves with camera
																		SpriteRenderer camSprite = photoBottomLeftCamera.GetComponent<SpriteRenderer> ();		//determine whether to put smoke on the left or right of the camera
																		float smokeX = camSprite.sprite.bounds.size.x * -0.75f;				//determine smoke X position on camera (left side)
																		float smokeY = camSprite.sprite.bounds.size.y * 0.75f;				//determine smoke y position
																		smokeObj.transform.localPosition = new Vector2 (smokeObj.transform.position.x + smokeX, smokeObj.transform.position.y + smokeY);	//set but don't include Z axis (keep in world space)
																		//cam break animation on touch
																		iTween.ShakePosition (photoBottomRightCamera.gameObject, iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 1, "islocal", false, "delay", 0.5f));		// add delay for shakes
																		iTween.MoveTo (photoBottomRightCamera.gameObject, iTween.Hash ("x", 7, "y", -2, "time", 1, "islocal", true, "delay", 1.75f, "easetype", "easeInOutQuad"));	//move camera off screen
																		iTween.RotateTo (photoBottomRightCamera.gameObject, iTween.Hash ("z", 20, "time", 1, "islocal", true, "delay", 1.75f, "easetype", "easeInOutQuad"));			//pan camera rotation
																		finalDaisy.GetComponentInChildren<ParticleSystem>().emissionRate = 200;
																		Page7DaisyAnimator[] finalDaisyAnims = finalDaisy.GetComponentsInChildren<Page7DaisyAnimator> ();	//rotate the Daisy BossMesh
																		foreach (Page7DaisyAnimator anim in finalDaisyAnims) {
																				anim.Play ();
																		}
																		AudioSource camBreakSFX = photoTopLeftCamera.GetComponent<AudioSource> ();
																		camBreakSFX.pitch = 1f;
																		camBreakSFX.PlayOneShot (cameraBreak);
																}
														}
												}
										}
								}
								
								countPhotosBroken ();
						}
				}
		}
	
		private void countPhotosBroken ()
		{
				score++;
		}

		//return a random photo from the possible photos available based on the wave (Wave1|Wave2)
		private int GetRandomInt ()
		{
				if (spawnWave1) {
						if (spawnWave1randomIntAllowed.Count > 0) {
								return spawnWave1randomIntAllowed [Random.Range (0, spawnWave1randomIntAllowed.Count)];
						} else {
								return -1;
						}
				} else if (spawnWave2) {
						if (spawnWave2randomIntAllowed.Count > 0) {
								return spawnWave2randomIntAllowed [Random.Range (0, spawnWave2randomIntAllowed.Count)];
						} else {
								return -1;
						}
				}
				return -1;
		}
	
	public void throwFinalDaisy(){
		if (finalDaisy) {
			//bring the daisy in front of everything
			SpriteRenderer[] allChilds = finalDaisy.GetComponentsInChildren<SpriteRenderer> ();
			foreach (var allChild in allChilds) {
				allChild.sortingOrder = 50;
			}
			ParticleSystem finalDaisyParticles = finalDaisy.GetComponentInChildren<ParticleSystem> ();
			finalDaisyParticles.startSpeed = finalDaisyParticles.startSpeed * -1;	//turn them towards the back
			finalDaisyParticles.renderer.sortingOrder = 50;							//put them in front of the daisy
			AudioSource finalDaisySFX = finalDaisy.GetComponent<AudioSource> ();
			finalDaisySFX.PlayOneShot (daisyThrowSFX);
			//throw the final Daisy off the map
			iTween.MoveTo (finalDaisy, iTween.Hash ("path", finalDaisyPath, "movetopath", true, "time", 1.5f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", gameObject));
			iTween.RotateBy (finalDaisy, iTween.Hash ("z", -1f, "islocal", true, "time", 2f, "easetype", "easeInOutQuad"));
		}
	}
	private void onCompleteFinalDaisyThrow(){
		SpriteRenderer[] allChilds = finalDaisy.GetComponentsInChildren<SpriteRenderer> ();
		foreach (var allChild in allChilds) {
			if(allChild.GetComponent<ParticleSystem>() == null){
				allChild.renderer.enabled = false;
			}else{
				allChild.GetComponent<ParticleSystem>().startSpeed = 0.5f;
			}
		}
		AudioSource finalDaisySFX = finalDaisy.GetComponent<AudioSource> ();
		finalDaisySFX.PlayOneShot (levelUpSFX);
				
		iTween.RotateBy( finalDaisy, iTween.Hash( "z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", gameObject));
		iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x * 1.5f, "y", bloomOriginalStartScale.y * 1.5f, "time",  0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", gameObject));
	}

	void onCompleteTurnOffParticles ()
	{
		ParticleSystem finalDaisyParticles = finalDaisy.GetComponentInChildren<ParticleSystem> ();
		finalDaisyParticles.enableEmission = false;
	}

	void onCompleteShrinkBloom ()
	{

		iTween.ScaleTo (bloom.gameObject, iTween.Hash ("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", gameObject));
						
	}

	void onCompleteShowSign ()
	{
		iTween.RotateTo (prevPageSign, iTween.Hash ("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
		iTween.RotateTo (nextPageSign, iTween.Hash ("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", gameObject));
		nextPageSign.GetComponentInChildren<ParticleSystem> ().renderer.sortingOrder = 99;
	}

	void turnOffNextPageParticles(){
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0; //turn off the sign particles
				
	}

	void onCompleteHintDrop ()
	{
				//repeat the shake animation of the hint
				StartCoroutine ("playLargeHintPrompt");
		
		}
		
		IEnumerator playLargeHintPrompt ()
		{
				iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", -10f, "time", 0.25f, "islocal", false, "easetype", "easeOutQuad"));
				yield return new WaitForSeconds (0.25f);
				iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", 10f, "time", 0.25f, "islocal", false, "easetype", "easeOutQuad"));
				yield return new WaitForSeconds (0.25f);
				iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", -10f, "time", 0.25f, "islocal", false, "easetype", "easeOutQuad"));
				yield return new WaitForSeconds (0.25f);
				iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", 10f, "time", 0.25f, "islocal", false, "easetype", "easeOutQuad"));
				yield return new WaitForSeconds (0.25f);
				iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", -10f, "time", 0.25f, "islocal", false, "easetype", "easeOutQuad"));
				yield return new WaitForSeconds (0.25f);
				iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", 0f, "time", 0.12f, "islocal", false, "easetype", "easeOutQuad"));
				yield return new WaitForSeconds (1.0f);
				StartCoroutine ("playLargeHintPrompt");
		
		}
		//pause the large hint icon animation after the user has clicked it
		public void stopLargeHint ()
		{
				StopCoroutine ("playLargeHintPrompt");
				iTween.RotateTo (largeHint.gameObject, iTween.Hash ("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "islocal", false, "easetype", "easeOutQuad"));
				largeHintTimer = 0;
				largeHintPlayOnce = true;
				largeHintVisible = false;
		}
	

	private void OnDrawGizmos ()
	{
#if UNITY_EDITOR
		Gizmos.color = new Color (1.0f, 0.1f, 1f, 1f);
				//Page background BoundBox
		Gizmos.DrawLine (new Vector3 (-8.75f, 7.2f, 0), new Vector3 (8.75f, 7.2f, 0));
		Gizmos.DrawLine (new Vector3 (-8.75f, 7.2f, 0), new Vector3 (-8.75f, -7.2f, 0));
		Gizmos.DrawLine (new Vector3 (-8.75f, -7.2f, 0), new Vector3 (8.75f, -7.2f, 0));
		Gizmos.DrawLine (new Vector3 (8.75f, -7.2f, 0), new Vector3 (8.75f, 7.2f, 0));

		Gizmos.color = new Color (0f, 0.8f, 0, 0.8f);
		//Page camera BoundBox
		Gizmos.DrawLine (new Vector3 (-6.25f, 3.5f, 0), new Vector3 (6.25f, 3.5f, 0));
		Gizmos.DrawLine (new Vector3 (-6.25f, 3.5f, 0), new Vector3 (-6.25f, -4, 0));
		Gizmos.DrawLine (new Vector3 (-6.25f, -4, 0), new Vector3 (6.25f, -4, 0));
		Gizmos.DrawLine (new Vector3 (6.25f, -4, 0), new Vector3 (6.25f, 3.5f, 0));
#endif
}

}
