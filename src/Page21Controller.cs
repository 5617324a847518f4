/*
 * Runs a skipping-rope tap game on one page. Start waits one frame, logs the screen to analytics,
 * waits one second, then starts the voiceover text and enables input. Each unpaused frame, Update
 * hit-tests a tap or click against the swing, slide and skipping colliders. Skipping is paced
 * through daisyGameEnabled, which each skip clears and playSkip sets again 0.7 seconds later while
 * glowManager.iterator is below 7. Once the voiceover text has finished, timers spawn repeating
 * tap prompts and drop a large hint once, and opening the scene menu lifts the hint back up.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class Page21Controller : MonoBehaviour {

	public GoogleAnalyticsV3 ga;

	private float origXPos;
	private float origAspect;
	private float cameraAspect;
	private string currentLanguage;

	public Text textLine1;
	public Text textLine2;
	public Text textLine3;
	public Text textLine4;
	public Text textLine5;
	public Text textLine6;
	public Text textLine7;
	public Text textLine8;
	public Text textLine9;
	public float fadeTextDuration = 1f;

	private Color textColor;

	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;
	public VoiceoverTextController voiceoverText;

	[HideInInspector] public bool daisyGameEnabled = false;
	public BoxCollider2D swingCollider;
	public BoxCollider2D slideCollider;
	public BoxCollider2D skippingCollider;
	public GlowManager glowManager;

	public AudioClip swingSFX;
	public AudioClip[] skipSFX;
	private bool hasSwung = false;
	private bool hasSlid = false;

	public GameObject playerPromptPrefab;
	public Transform parentPromptLayer;
	public float playerPromptWaitTime = 10f;
	public float playerPromptFirstWaitTime;
	private float elapsedtime;
	[HideInInspector] public bool playPrompt = true;

	public GameObject largeHint;
	[HideInInspector] public bool largeHintVisible;
	[HideInInspector] public bool largeHintPlayOnce = true;
	[HideInInspector] public float largeHintTimer;
	[HideInInspector] public float largeHintTimerMaxTime = 12f;

	public GameObject prevPageSign;
	public GameObject nextPageSign;
	public bool checkForSceneMenu;
	private SceneMenu sceneMenu;

	/// <summary>
	/// Read once when the class is initialised. Only Android and iPhone take touch input and only
	/// OSXEditor takes mouse input; any other platform gets no input branch in Update.
	/// </summary>
	public static RuntimePlatform platform = Application.platform;

	void Awake(){
		Application.targetFrameRate = 60;
		currentLanguage = Application.systemLanguage.ToString();
		// The stored text colour starts fully transparent.
		textColor.a = 0f;
		textColor.r = 255;
		textColor.g = 255;
		textColor.b = 255;

		Vector3 signRotation = new Vector3 (0f, 0f, -180f);
		nextPageSign.transform.eulerAngles = signRotation;
		prevPageSign.transform.eulerAngles = signRotation;

		// Found by walking up from the bloom object; Update reads its scrollMenuOpen flag to take
		// the large hint back.
		sceneMenu = glowManager.bloom.GetComponentInParent<SceneMenu> ();
	}

	IEnumerator Start () {
		yield return new WaitForEndOfFrame();
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page21");
		yield return new WaitForSeconds (1f);
		voiceoverText.startVoiceoverTextAnim();
		// Taps are ignored until here, which comes after the first frame and a further second.
		daisyGameEnabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		// Both input and the prompt timers are skipped while paused or while a skip is still
		// playing.
		if (DataManager.Instance.isPaused == false && daisyGameEnabled == true) {
			if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {
				if (Input.touchCount > 0) {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						Vector3 wp = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
						Vector2 touchPos = new Vector2 (wp.x, wp.y);
						// Touch uses a 0.2-unit radius; the editor mouse path uses 0.1.
						Collider2D hit = Physics2D.OverlapCircle (touchPos, 0.2f);
						if (hit != null && daisyGameEnabled == true) {
							Collider2D selectedCollider = hit.GetComponent <Collider2D> ();
							if (selectedCollider == swingCollider) {
								// hasSwung makes the swing react to the first tap only; the slide
								// works the same way through hasSlid.
								if (hasSwung == false) {
									hasSwung = true;
									swingCollider.GetComponentInChildren<Animator> ().Play ("SwingPivot");
									swingCollider.GetComponent <AudioSource> ().Play ();
								}
							} else if (selectedCollider == slideCollider) {
								if (hasSlid == false) {
									hasSlid = true;
									slideCollider.GetComponentInChildren<Animator> ().Play ("BullySlide20");
								}
							} else if (selectedCollider == skippingCollider) {
								// StartCoroutine runs playSkip up to its first yield straight
								// away, so glowManager.iterate() has already been called when
								// iterator is read again below.
								if (glowManager.iterator < 7) {
									StartCoroutine ("playSkip");
									daisyGameEnabled = false;
								}
								// At the sixth skip the rope animation is told to freeze and tap
								// prompts stop.
								if (glowManager.iterator == 6) {
									daisyGameEnabled = false;
									skippingCollider.GetComponent <Page21SkipStop> ().stopAnimating = true;
									playPrompt = false;
								}
							}
						}
					}
				}
			} else if (platform == RuntimePlatform.OSXEditor) {
				// The editor path fires Animator triggers, while the touch path plays named states
				// directly.
				if (Input.GetMouseButtonDown (0)) {
					Vector3 wp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					Vector2 touchPos = new Vector2 (wp.x, wp.y);
					Collider2D hit = Physics2D.OverlapCircle (touchPos, 0.1f);
					if (hit != null && daisyGameEnabled == true) {
						Collider2D selectedCollider = hit.GetComponent <Collider2D> ();
						if (selectedCollider == swingCollider) {
							if (hasSwung == false) {
								hasSwung = true;
								swingCollider.GetComponentInChildren<Animator> ().SetTrigger ("swing");
								swingCollider.GetComponent <AudioSource> ().Play ();
							}
						} else if (selectedCollider == slideCollider) {
							if (hasSlid == false) {
								hasSlid = true;
								slideCollider.GetComponentInChildren<Animator> ().SetTrigger ("slide");
							}
						} else if (selectedCollider == skippingCollider) {
							if (glowManager.iterator < 7) {
								StartCoroutine ("playSkip");
								daisyGameEnabled = false;
							}
							// At the sixth skip the rope animation is told to freeze and tap
							// prompts stop.
							if (glowManager.iterator == 6) {
								daisyGameEnabled = false;
								skippingCollider.GetComponent <Page21SkipStop> ().stopAnimating = true;
								playPrompt = false;
							}
						}
					}
				}
			}
			// While this fails, elapsedtime is preset to playerPromptFirstWaitTime, so the first
			// prompt comes sooner. Example: wait time 10 and first wait 7 give a first prompt 3
			// seconds after the text ends, then one every 10 seconds.
			if (DataManager.Instance.isPaused == false && daisyGameEnabled == true && voiceoverText.textAnimsComplete == true) {
				elapsedtime += Time.deltaTime;
				if (elapsedtime >= playerPromptWaitTime && playPrompt == true) {
					elapsedtime = 0;
					// The prompt appears at the skipping collider's position and is then moved
					// under the prompt layer.
					GameObject go = Instantiate (playerPromptPrefab, new Vector2 (skippingCollider.transform.position.x, skippingCollider.transform.position.y), Quaternion.identity) as GameObject;
					go.transform.parent = parentPromptLayer;
				}
				largeHintTimer += Time.deltaTime;
				// The hint drops only once, after 12 seconds of idle play; after that the timer is
				// held at zero.
				if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce == true) {
					largeHintPlayOnce = false;
					Vector2 hintPos = glowManager.BloomImageTransform.position;
					
					// Tweens the hint to the bloom image's height over one second, then calls
					// onCompleteHintDrop on this object.
					iTween.MoveTo (largeHint.gameObject, iTween.Hash ("y", hintPos.y, "time", 1f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", gameObject));
					largeHintTimer = 0f;
					largeHintVisible = true;
					// Arms the menu check below, which lifts the hint back up.
					checkForSceneMenu = true;
				} else if (largeHintPlayOnce == false) {
					largeHintTimer = 0f;
				}
			} else {
				elapsedtime = playerPromptFirstWaitTime;
				largeHintTimer = 0f;
			}
		}
		// Sits outside the pause test, so it still runs while paused.
		if (checkForSceneMenu == true && sceneMenu.scrollMenuOpen == true) {
			checkForSceneMenu = false;
			glowManager.stopLargeHint();
			iTween.MoveTo (largeHint.gameObject, iTween.Hash ("y", glowManager.bloom.GetComponentInParent<BloomManager> ().largeHintOriginalPos.y, "time", 1f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", gameObject));
		}
	}

	/// <summary>
	/// Called by name when the hint's return tween finishes.
	/// </summary>
	private void completedLargeHintReset () {
		largeHint.GetComponent <Button> ().enabled = true;
	}

	/// <summary>
	/// Called by name when the drop tween finishes; the prompt coroutine runs on glowManager.
	/// </summary>
	private void onCompleteHintDrop () {
		glowManager.StartCoroutine ("playLargeHintPrompt");
	}

	IEnumerator playSkip () {
		skippingCollider.GetComponent<Animator> ().SetTrigger ("skip");
		glowManager.iterate();
		// The integer form of Random.Range excludes its upper bound, so any clip in skipSFX can be
		// picked.
		skippingCollider.GetComponent <AudioSource> ().PlayOneShot (skipSFX [UnityEngine.Random.Range (0, skipSFX.Length)]);
		// Taps stay blocked for this gap between skips.
		yield return new WaitForSeconds (0.7f);
		if (glowManager.iterator < 7) {
			daisyGameEnabled = true;
		}
	}

	/// <summary>
	/// Plays only when the voiceover setting is on.
	/// </summary>
	void playVoiceover (AudioClip inputAudio) {
		if (DataManager.Instance.getVoiceOver() == true) {
			audio.clip = inputAudio;
			audio.Play ();
		}
	}
	
	/// <summary>
	/// After waitTime, t advances by deltaTime divided by time each frame, so the fade lasts about
	/// time seconds. Example: time 2 at 60 fps gives about 120 frames.
	/// </summary>
	private IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f/time;
		for (var t = 0.0f; t < 1.0f; t += Time.deltaTime* speed) {
			
			float a = Mathf.Lerp(startLevel, endLevel, t);
			textElement.color = new Color(textElement.color.r,textElement.color.g,textElement.color.b, a);
			yield return 0;
		}
	}

	private IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f/time;
		for (var t = 0.0f; t < 1.0f; t += Time.deltaTime* speed) {
			float a = Mathf.Lerp(startLevel, endLevel, t);
			inputSprite.color = new Color(inputSprite.color.r,inputSprite.color.g,inputSprite.color.b, a);
			yield return 0;
		}
	}

	/// <summary>
	/// Fades the elements one after another, each over the full time, so n elements take about n
	/// times time.
	/// </summary>
	private IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f/time;
		for (int i = 0; i < textElements.Length; i++) {
			for (var t = 0.0f; t < 1.0f; t += Time.deltaTime * speed) {			
				float a = Mathf.Lerp(startLevel, endLevel, t);
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);
				yield return 0;
			}			
			yield return new WaitForSeconds(0f);
		}
	}

}
