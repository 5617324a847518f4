/*
 * Runs a two-part touch page with glowing daisies and a buttercup. In part one, tapping either
 * daisy trigger stops their loops, lights their idle daisies, and spawns left and right daisy rows
 * one prefab per second; the bulb-named prefab then brings in the middle row and switches to part
 * two. In part two, upward swipes make the buttercup jump and grow a random daisy, and the third
 * jump fades in the bulb and ground glows and leads to page 12. Update, checkTouch and the
 * coroutines share the flags daisyGameEnabled, playPrompt, part1ended and enableTouch, which gate
 * prompts and input.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Page11Controller : MonoBehaviour
{
	public GoogleAnalyticsV3 ga;
	float origXPos;
	float origAspect;
	float cameraAspect;
	public float spawnWait;
	string currentLanguage;
	public Text textLine1;
	public Text textLine2;
	public Text textLine3;
	public Text textLine4;
	public Text textLine5;
	public Text textLine6;
	public Text textLine7;
	public Text textLine8;
	public float fadeTextDuration = 1f;
	Color textColor;
	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;
	/// <summary>
	/// Read once when the class is first used; Update picks the input source from it.
	/// </summary>
	public static RuntimePlatform platform = Application.platform;
	public Transform daisyParentContainer;
	public BoxCollider2D daisyTrigger1;
	public BoxCollider2D daisyTrigger2;
	public GameObject[] daisiesLeft;
	public GameObject[] daisiesRight;
	public GameObject[] daisiesMiddle;
	public GameObject lightbulbGlow;
	/// <summary>
	/// Shuffled in place before fading, so its order changes for the rest of the page.
	/// </summary>
	public List<SpriteRenderer> groundGlow;
	public Animator buttercup;
	public GameObject buttercupTrigger;
	public GameObject bulbTrigger;
	/// <summary>
	/// Cleared when a trigger is tapped or a swipe is taken, which stops hint prompts until the
	/// next part re-enables it.
	/// </summary>
	[HideInInspector]
	public bool playPrompt = true;
	/// <summary>
	/// Seconds since the last prompt; a prompt spawns when it reaches playerPromptWaitTime.
	/// </summary>
	[HideInInspector]
	public float elapsedtime;
	/// <summary>
	/// Starting elapsedtime here shortens the first wait: with 4 and 8, the first prompt comes
	/// after 4 s, later ones every 8 s.
	/// </summary>
	public float playerPromptFirstWaitTime = 4f;
	public float playerPromptWaitTime = 8f;
	public GameObject playerPromptPrefab;
	public GameObject playerPromptDragVerticalPrefab;
	public Transform parentPromptLayer;
	public List<Transform> randomTriggerPos;
	/// <summary>
	/// Alternates 0, 1, 0, 1, so randomTriggerPos needs at least two entries.
	/// </summary>
	int randomTriggerInt;
	/// <summary>
	/// Entries are removed as they grow, so each daisy grows at most once; three jumps need at
	/// least three entries.
	/// </summary>
	public List<Animator> daisies;

	public Transform[] daisy1Waypoints;
	public Transform[] daisy2Waypoints;
	public Transform[] daisy3Waypoints;

	/// <summary>
	/// False for the tap-the-trigger part; set true by CreatedaisiesMiddle to start the
	/// swipe-to-jump part.
	/// </summary>
	bool part1ended;
	[HideInInspector]
	public Vector2 touchStartPos;
	[HideInInspector]
	public Vector2 touchCurrentPos;
	[HideInInspector]
	public bool enableTouch;
	/// <summary>
	/// Cleared on each accepted swipe and set again from outside, so only one jump is taken per
	/// buttercup animation.
	/// </summary>
	[HideInInspector]
	public int jumpCounter;
	[HideInInspector]
	public bool daisyGameEnabled;

	public VoiceoverTextController voiceoverText;


	void Awake()
	{
		Application.targetFrameRate = 60;
		currentLanguage = Application.systemLanguage.ToString();

		// Alpha 0 hides every text line, the bulb glow and the ground glows until they are faded
		// in later.
		textColor.a = 0f;
		textColor.r = 255f;
		textColor.g = 255f;
		textColor.b = 255f;
		textLine1.color = textColor;
		textLine2.color = textColor;
		textLine3.color = textColor;
		textLine4.color = textColor;
		textLine5.color = textColor;
		textLine6.color = textColor;
		textLine7.color = textColor;
		textLine8.color = textColor;


		lightbulbGlow.GetComponent<SpriteRenderer>().color = textColor;
		lightbulbGlow.GetComponent<BoxCollider2D>().enabled = false;

		foreach(SpriteRenderer sr in groundGlow)
		{
			sr.color = textColor;
		}

		// Trigger animators stay frozen until Start gives them random speeds after the one-second
		// delay.
		daisyTrigger1.GetComponent<Animator>().speed = 0f;
		daisyTrigger2.GetComponent<Animator>().speed = 0f;
	
	}

	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page11");
		yield return new WaitForSeconds(1);
		voiceoverText.startVoiceoverTextAnim();
		// Speeds from 0.75 to 1.25 keep the two triggers out of step.
		daisyTrigger1.GetComponent<Animator>().speed = Random.Range(0.75f, 1.25f);
		daisyTrigger2.GetComponent<Animator>().speed = Random.Range(0.75f, 1.25f);
		daisyGameEnabled = true;        // enable started game
		// With the defaults, 8 - 4 leaves 4 seconds before the first prompt.
		elapsedtime = playerPromptFirstWaitTime; // wait shorter time at start
	}

	void Update()
	{
		if (DataManager.Instance.isPaused == false)
		{
			// Only Android, iPhone and the macOS editor get input here; other platforms reach
			// checkTouch only through the part-two touch branch below.
			if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
			{
				if (Input.touchCount > 0)
				{
					if (Input.GetTouch(0).phase == TouchPhase.Began)
					{
						checkTouch(Input.GetTouch(0).position);
					}
				}
			}
			else if (platform == RuntimePlatform.OSXEditor)
			{
				if (Input.GetMouseButtonDown(0))
				{
					checkTouch(Input.mousePosition);
				}
			}

			if (daisyGameEnabled)
			{
				elapsedtime += Time.deltaTime;
				// The timer resets even though the prompt may not be spawned, so prompts come at a
				// steady interval while playPrompt is true.
				if (elapsedtime >= playerPromptWaitTime && playPrompt)
				{
					elapsedtime = 0f;
					if (!part1ended)
					{
						GameObject prompt = Instantiate(playerPromptPrefab, new Vector2(randomTriggerPos[randomTriggerInt].position.x, randomTriggerPos[randomTriggerInt].position.y), Quaternion.identity) as GameObject;
						prompt.transform.parent = parentPromptLayer;
						// Toggles the index between 0 and 1 so prompts alternate between the two
						// trigger positions.
						if (randomTriggerInt == 0)
						{
							randomTriggerInt++;
						}
						else
						{
							randomTriggerInt--;
						}
					}
					else
					{
						// Part two shows a vertical drag hint 1 unit to the right of the
						// buttercup.
						GameObject prompt = Instantiate(playerPromptDragVerticalPrefab, new Vector2(buttercup.transform.position.x + 1f, buttercup.transform.position.y), Quaternion.identity) as GameObject;
						prompt.transform.parent = parentPromptLayer;
					}
				}

				// Part two reads touch 0 across phases: the start point on Began, the latest point
				// on Moved, and the decision on Ended or Canceled.
				if (part1ended && enableTouch == true && Input.touchCount > 0)
				{
					if (Input.GetTouch(0).phase == TouchPhase.Began)
					{
						checkTouch(Input.GetTouch(0).position);
						touchStartPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					}
					else if (Input.GetTouch(0).phase == TouchPhase.Moved)
					{
						touchCurrentPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					}
					else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
					{
						// Accepts an end point that is level with or above the start, so only
						// downward drags are ignored.
						if (touchCurrentPos.y > touchStartPos.y || touchCurrentPos.y == touchStartPos.y)
						{
							enableTouch = false;
							playPrompt = false;
							jumpCounter++;
							// Jumps 1 and 2 each grow one daisy after a random delay of up to 1
							// second.
							if (jumpCounter < 3)
							{
								buttercup.SetTrigger("jump");
								enableTouch = false;
								//Create More Daisies.

								StartCoroutine(delayDaisyGrow(Random.Range(0f, 1f)));
							}
							else if (jumpCounter == 3)
							{
								buttercup.SetTrigger("jump");
								enableTouch = false;
								//Create More Daisies.

								StartCoroutine(delayDaisyGrow(Random.Range(0f, 1f)));

								// The third jump also starts the ending sequence, which turns off
								// daisyGameEnabled so later swipes are ignored.
								StartCoroutine(createLightBulbGlow());
							}
						}
					}
				}
			}
			else
			{
				//If enabled is false then keep the time out for first promp
				elapsedtime = playerPromptFirstWaitTime;
			}
		}
	}

	void playVoiceover(AudioClip inputAudio)
	{
		if (DataManager.Instance.getVoiceOver() == true)
		{
			audio.clip = inputAudio;
			audio.Play();
		}
	}

	/// <summary>
	/// Raises or lowers only alpha, one step per frame, over time seconds after waitTime; for
	/// example, time 0.5 gives speed 2, so t passes 1 after about 30 frames at 60 fps.
	/// </summary>
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// A time of 0 makes speed infinite, so the loop runs once at startLevel.
		float speed = 1.0f / time;
		float t = 0f;
		float colorValue;

		while (t < 1.0) 
		{
			colorValue = Mathf.Lerp(startLevel, endLevel, t);
			textElement.color = new Color(textElement.color.r, textElement.color.g,	textElement.color.b, colorValue);
	
			yield return 0;
			t += Time.deltaTime * speed;
		}
	}

	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		float colorValue = 0f;
		float t = 0f;
		while (t < 1.0) 
		{
			colorValue = Mathf.Lerp(startLevel, endLevel, t);
			inputSprite.color = new Color (inputSprite.color.r,inputSprite.color.g,inputSprite.color.b, colorValue);
			yield return 0;
			t += Time.deltaTime * speed;
		}
		
		// Snaps to endLevel, because the loop stops at its last t below 1.
		colorValue = endLevel;
		inputSprite.color = new Color (inputSprite.color.r,inputSprite.color.g,inputSprite.color.b, colorValue);
	
	}

	IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		
		// Fades the elements one after another, each taking the full time, so n elements take
		// about n times time.
		for (int i = 0; i < textElements.Length; i++)
		{
			float t = 0f;
			float colorValue;
			while (t < 1.0) 
			{
				colorValue = Mathf.Lerp(startLevel, endLevel, t);
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, colorValue);

				yield return 0;
				t += Time.deltaTime * speed;
			}
			yield return new WaitForSeconds(0f);
		}
	}

	void checkTouch(Vector2 pos)
	{
		Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x, wp.y);
		
		// Any collider within 0.1 world units of the touch counts as a hit.
		Collider2D hit = Physics2D.OverlapCircle(touchPos, 0.1f);
		// Hits are matched by name, so a tap counts only while daisyGameEnabled is true and only
		// if the collider's name equals a trigger's name.
		if( (hit && hit.name == daisyTrigger1.name && daisyGameEnabled == true) || (hit && hit.name == daisyTrigger2.name && daisyGameEnabled == true))
		{
			BoxCollider2D touchedDaisy = hit.GetComponent<BoxCollider2D>();
			if( (touchedDaisy.name == daisyTrigger1.name) || (touchedDaisy.name == daisyTrigger2.name))
			{
				// Marks both triggers as touched so their loop events stop restarting the trigger
				// clip, whichever one was tapped.
				daisyTrigger1.GetComponent<Page11DaisyController>().touchedSoPlay = true;
				daisyTrigger2.GetComponent<Page11DaisyController>().touchedSoPlay = true;

				// Disabling both colliders and clearing daisyGameEnabled keeps this from running
				// twice.
				daisyTrigger1.enabled = false;
				daisyTrigger2.enabled = false;
				playPrompt = false;
				daisyGameEnabled = false;

				SpriteRenderer[] renderers = daisyTrigger1.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer rend in renderers) 
				{
					// Every child SpriteRenderer under a trigger needs an Animator, or this lookup
					// yields null; only children still in daisyGlowIdle are switched to glow.
					Animator anim = rend.GetComponent<Animator>();
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("daisyGlowIdle")) {
						anim.SetBool ("glow", true);
					}
				}

				SpriteRenderer[] renderers1 = daisyTrigger2.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer rend in renderers1) 
				{
					Animator anim = rend.GetComponent<Animator>();
					if (anim.GetCurrentAnimatorStateInfo (0).IsName ("daisyGlowIdle")) {
						anim.SetBool ("glow", true);
					}
				}

				// Only the touched trigger's children get touchedSoPlay set here.
				page2DaisyController[] allDaisies = touchedDaisy.GetComponentsInChildren<page2DaisyController>();
				foreach(page2DaisyController child in allDaisies)
				{
					child.touchedSoPlay = true;
				}
				// CreateDaisies is used for both the left and right rows; the two run side by
				// side, spawning one prefab per second each.
				StartCoroutine(CreateDaisies(daisiesLeft));
				StartCoroutine(CreateDaisies(daisiesRight));

			}
		}
	}

	/// <summary>
	/// Parents each spawned prefab under daisyParentContainer at local zero with unit scale, so
	/// each prefab's own child layout sets its place on screen.
	/// </summary>
	IEnumerator CreateDaisies(GameObject[] inputGameObject)
	{
		foreach (GameObject daisy in inputGameObject) 
		{
			GameObject newDaisy = Instantiate(daisy, Vector3.zero, Quaternion.identity) as GameObject;
			newDaisy.transform.parent = daisyParentContainer;
			newDaisy.transform.localPosition = new Vector3(0f, 0f, 0f);
			newDaisy.transform.localScale = new Vector3(1f, 1f, 1f);
			// Prefabs are compared to the trigger objects by name, so a row prefab with the same
			// name as buttercupTrigger or bulbTrigger fires that event.
			if (daisy.name == buttercupTrigger.name)
			{
				buttercup.SetTrigger("lookup");
			}

			if (daisy.name == bulbTrigger.name)
			{
				StartCoroutine(CreatedaisiesMiddle(daisiesMiddle));
			}

			// One second between spawns; for example, a row of 5 takes about 5 seconds.
			yield return new WaitForSeconds (1f);
		}
	}

	/// <summary>
	/// Spawns the whole middle row at once after 1.5 s, then after another 1.5 s switches every
	/// flag to part two and enables the bulb collider.
	/// </summary>
	IEnumerator CreatedaisiesMiddle(GameObject[] inputGameObject)
	{
		yield return new WaitForSeconds (1.5f);
		foreach (GameObject daisy in inputGameObject) 
		{
			GameObject newDaisy = Instantiate(daisy, Vector3.zero, Quaternion.identity) as GameObject;
			newDaisy.transform.parent = daisyParentContainer;
			newDaisy.transform.localPosition = new Vector3(0f, 0f, 0f);
			newDaisy.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		yield return new WaitForSeconds (1.5f);
		part1ended = true;
		enableTouch = true;
		daisyGameEnabled = true;        // enable started part1 player jump game
		playPrompt = true;
		lightbulbGlow.GetComponent<BoxCollider2D>().enabled = true;
	}

	/// <summary>
	/// Timeline from the third jump: bulb fades in at 0.5 s, page change is queued at 0.75 s, and
	/// ground glows fade from 1.0 s.
	/// </summary>
	IEnumerator createLightBulbGlow()
	{
		daisyGameEnabled = false;       // disable part1 player jump game
		playPrompt = false;
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(FadeSpriteGameObject(lightbulbGlow.GetComponent<SpriteRenderer>(), 0f, 1f, 0.5f, 0f));
		yield return new WaitForSeconds(0.25f);
		// Runs separately, so the glow fades below continue while the page change waits.
		StartCoroutine(gotoNextPage());
		yield return new WaitForSeconds(0.25f);
		// Shuffling first makes the staggered ground glows, each delayed 0 to 0.15 s, light in a
		// random order.
		reshuffle(groundGlow);
		foreach (SpriteRenderer glow in groundGlow) 
		{
			StartCoroutine(FadeSpriteGameObject(glow, 0f, 0.5f, 0.5f, 0f));
			yield return new WaitForSeconds(Random.Range(0f, 0.15f));
		}
	}

	/// <summary>
	/// Waits 3 s, then checks each frame until the page is unpaused and the voiceover text is done,
	/// then waits 1 s more before going to page 12.
	/// </summary>
	IEnumerator gotoNextPage()
	{
		yield return new WaitForSeconds(3f);
		// The do-while always waits at least one frame before the first check.
		do
		{
			yield return false;
		}
		while (DataManager.Instance.isPaused || voiceoverText.textAnimsComplete == false);
		yield return new WaitForSeconds(1f);
		NavigationButtonController.GotoPageStatic(12);
	}

	void reshuffle(List<SpriteRenderer> inputSpriteList)
	{
		// Knuth shuffle algorithm
		for (int t = 0; t < inputSpriteList.Count; t++ )
		{
			SpriteRenderer tmp = inputSpriteList [t];
			// The int Range excludes its upper bound, so r runs from t to Count - 1 and each order
			// is equally likely.
			int r = UnityEngine.Random.Range (t, inputSpriteList.Count);
			inputSpriteList [t] = inputSpriteList [r];
			inputSpriteList [r] = tmp;
		}
	}

	/// <summary>
	/// After the delay, grows one daisy chosen at random from those not yet grown.
	/// </summary>
	public IEnumerator delayDaisyGrow(float delayInput)
	{
		yield return new WaitForSeconds(delayInput);
		// With an empty list the range is 0 to 0, so the index below does not exist.
		int currentRandDaisyInt = Random.Range(0,daisies.Count);
		daisies[currentRandDaisyInt].SetBool("grow", true);
		// Removing the entry keeps the same daisy from being picked again.
		daisies.RemoveAt (currentRandDaisyInt);
	}
}
