/*
 * Runs a story page where the player drags a finger across faint daisies to light each one, then
 * plays an ending sequence. Awake colours the text by language, hides every daisy and counts them.
 * Start then fades each daisy to quarter alpha in turn and switches the game on. Update spawns
 * timed prompts at the remaining group positions, drops a shaking hint after a long idle spell and
 * marks each dragged-over daisy once. The last match starts a chain of coroutines and iTween
 * oncomplete callbacks that grows and throws a final daisy, pulses the bloom and swings the page
 * signs into view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Parse;
using System.Linq;
using System;

public class Page5Controller : MonoBehaviour 
{
	public GoogleAnalyticsV3 ga;
	
	float origXPos;
	float origAspect;
	float cameraAspect;
	public float fadeTextDuration = 1f;
	
	public float spawnWait;
	string currentLanguage;
	
	public Text textLine1, textLine2, textLine3, textLine4;
	public SpriteRenderer textGroup1Background;
	public Text textLine5, textLine6, textLine7, textLine8;
	public SpriteRenderer textGroup2Background;
	
	public Color targetColor = Color.white;
	Color textColor;
	
	public AudioClip VoiceOver1, VoiceOver2;
	
	public Animator bully1, bully2, smile;
	
	private SpriteRenderer targetSpriteRenderer;	// SpriteRenderer applied to each Daisy
	private SpriteRenderer myRenderer;				// SpriteRenderer applied to this Daisy
	public Shader shaderGUItext;
	public Shader shaderSpritesDefault;
	private Color originalColor;					// the original saved color of each daisy
	
	/// <summary>
	/// currentMatches counts the daisies lit so far; when it equals totalMatches, the sum of
	/// SpriteRenderers under every group, the ending starts.
	/// </summary>
	private int currentMatches;
	private int totalMatches;
	
	private List<GameObject> nonTouchedDaisies;
	/// <summary>
	/// Prompt spawn points, one for each remaining group; entries are removed at the index of an
	/// emptied group in daisyGroups, so promptSpawnPosition must list them in the same order as
	/// daisyGroup.
	/// </summary>
	private List<GameObject> nonTouchedDaisiesPromptPos;
	public Transform[] oldPromptSpawnPosition;
	[HideInInspector]
	public bool daisyGameEnabled = false;
	[HideInInspector]
	public bool enableTouch = false;
	[HideInInspector]
	public float time = 0, elapsedtime = 0;
	public float playerPromptFirstWaitTime = 4, playerPromptWaitTime = 8;
	
	[HideInInspector]
	public bool playPrompt = false;
	public GameObject playerPromptPrefab;
	public Transform parentPromptLayer;
	public SpriteRenderer[] oldDaisies;
	
	private SpriteRenderer flashingDaisy;
	
	public List<Transform> promptSpawnPosition;
	
	public GameObject[] daisyGroup;
	private List<GameObject> daisyGroups;
	/// <summary>
	/// One name and remaining-daisy count for each group, decremented as its daisies are touched.
	/// </summary>
	private List<DaisyGroupHitCheck> daisyGroupNames;
	
	public SpriteRenderer grass;
	
	public GameObject[] playParticleTrails;
	public GameObject endGameParticleTrails;
	public AudioClip[] daisyTouchSFX;
	public AudioClip slideSmileSFX, slideParticlesTrailSFX;
	public VoiceoverTextController voiceoverText;

	public GameObject finalDaisyPrefab;
	GameObject finalDaisy;
	public Transform finalDaisySpawnPos;
	public Transform[] finalDaisyPath;
	
	public GameObject bloom;
	public Transform BloomImageTransform;
	Vector2 bloomOriginalStartScale;
	
	public AudioClip daisyGrowSFX, daisyThrowSFX, levelUpSFX;
	
	public GameObject largeHint;
	/// <summary>
	/// largeHintPlayOnce stays false while the large hint is down or shaking; stopLargeHint sets it
	/// back so the hint can drop again.
	/// </summary>
	bool largeHintPlayOnce = true, largeHintVisible = false;
	/// <summary>
	/// The large hint drops after largeHintTimerMaxTime seconds of play with no new match, because
	/// each match resets largeHintTimer.
	/// </summary>
	float largeHintTimer = 0, largeHintTimerMaxTime = 12;
	
	public GameObject prevPageSign, nextPageSign;
	
	/// <summary>
	/// Set when the large hint drops; Update then watches for the scene menu opening so it can lift
	/// the hint back.
	/// </summary>
	public bool checkForSceneMenu;
	SceneMenu sceneMenu;
	
	public static RuntimePlatform platform = Application.platform;
	
	void Awake ()
	{
		Application.targetFrameRate = 60;
		currentLanguage = Application.systemLanguage.ToString();
		
		
		// Only English, French and German get a text colour and a voiceover: English plays
		// VoiceOver1, the other two play VoiceOver2, and any other language leaves both unchanged.
		switch(currentLanguage) 
		{
			case("English"):
			{
				// Channels are written as 0–255 values divided by 255, so 157/255 is about 0.62.
				textColor = new Color(255.0f/255.0f, 157.0f/255.0f, 157.0f/255.0f, 255.0f/255.0f);
				textLine1.color = textColor;
				textLine2.color = textColor;
				textLine3.color = textColor;
				textLine4.color = textColor;
				textGroup1Background.color = textColor;
				textLine5.color = textColor;
				textLine6.color = textColor;
				textLine7.color = textColor;
				textLine8.color = textColor;
				textGroup2Background.color = textColor;
				playVoiceover(VoiceOver1);
				break;
			}
			case("French"):
			{
				textColor = new Color(239.0f/255.0f, 176.0f/255.0f, 52.0f/255.0f, 255.0f/255.0f);
				textLine1.color = textColor;
				textLine2.color = textColor;
				textLine3.color = textColor;
				textLine4.color = textColor;
				textGroup1Background.color = textColor;
				textLine5.color = textColor;
				textLine6.color = textColor;
				textLine7.color = textColor;
				textLine8.color = textColor;
				textGroup2Background.color = textColor;
				playVoiceover(VoiceOver2);
				break;
			}
			case("German"):
			{
				textColor = new Color(133.0f/255.0f, 100.0f/255.0f, 196.0f/255.0f, 255.0f/255.0f);
				textLine1.color = textColor;
				textLine2.color = textColor;
				textLine3.color = textColor;
				textLine4.color = textColor;
				textGroup1Background.color = textColor;
				textLine5.color = textColor;
				textLine6.color = textColor;
				textLine7.color = textColor;
				textLine8.color = textColor;
				textGroup2Background.color = textColor;
				playVoiceover(VoiceOver2);
				break;
			}		
		}
		
		// Both signs start turned upside down; onCompleteShowSign rotates them back to 0 at the
		// end.
		prevPageSign.transform.eulerAngles = new Vector3(0.0f, 0.0f, -180.0f);
		nextPageSign.transform.eulerAngles = new Vector3(0.0f, 0.0f, -180.0f);
		
		nonTouchedDaisies = new List<GameObject>();
		nonTouchedDaisiesPromptPos = new List<GameObject>();
		daisyGroups = new List<GameObject>();
		daisyGroupNames = new List<DaisyGroupHitCheck>();
		// The SceneMenu is found among the bloom's parents and read every frame in Update.
		sceneMenu = bloom.GetComponentInParent<SceneMenu>();
		
		// Grass starts invisible and is faded in by countCompletedMatches.
		grass.color = new Color(1, 1, 1, 0);
		
		List<SpriteRenderer> daisySpritesArray = new List<SpriteRenderer>();
		foreach(GameObject group in daisyGroup)
		{
			daisyGroups.Add(group);
			
			DaisyGroupHitCheck daisyGroupHit = new DaisyGroupHitCheck();
			daisyGroupHit.Name = group.name;
			// GetComponentsInChildren includes the group's own SpriteRenderer if it has one, so
			// Size counts every renderer in the group; the same renderers are summed into
			// totalMatches.
			daisyGroupHit.Size = group.GetComponentsInChildren<SpriteRenderer>().Length;
			daisyGroupNames.Add(daisyGroupHit);
			
			SpriteRenderer[] daisySprites = group.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer daisySprite in daisySprites)
			{
				daisySpritesArray.Add(daisySprite);
			}
		}
		
		// Example: three groups with 4, 5 and 6 renderers give totalMatches 15.
		totalMatches = daisySpritesArray.Count;
		
		// Hides every daisy and disables the group colliders until Start turns them back on.
		flattenDaisiesColor();

		foreach(Transform tmp in oldPromptSpawnPosition)
		{
			tmp.gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	IEnumerator Start () 
	{
		// Waiting for the end of the first frame lets every object's Awake and Start run before
		// the analytics object is looked up.
		yield return new WaitForEndOfFrame();
		
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page5");
		
		// The bloom's scale is captured before any tween runs, so the later pulse can return to
		// it.
		bloomOriginalStartScale = bloom.transform.localScale;
		
		yield return new WaitForSeconds(1f);
		
		voiceoverText.startVoiceoverTextAnim();
		
		// Colliders come on as the flashing starts, but touches count only once flashDaisies sets
		// enableTouch at its end.
		StartCoroutine(flashDaisies());
		ToggleDaisyColliders(true);
	}
	
	/// <summary>
	/// Disables the group colliders, then sets each daisy renderer in every group to fully
	/// transparent white.
	/// </summary>
	void flattenDaisiesColor()
	{
		ToggleDaisyColliders(false);
		foreach(GameObject group in daisyGroup)
		{
			SpriteRenderer[] daisySprites = group.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer daisySprite in daisySprites)
			{
				// get the sprite renderer of the daisy
				targetSpriteRenderer = daisySprite.transform.GetComponent<SpriteRenderer>();
				// get the sprite renderer of this daisy
				myRenderer = daisySprite.transform.GetComponent<SpriteRenderer>();
				// save the color to another variable
				originalColor = targetSpriteRenderer.color;
				
				// set the color
				myRenderer.color = new Color(1, 1, 1, 0);
				
			}
		}
	}
	
	/// <summary>
	/// Counts all daisy renderers first, then starts a half flash on each one 0.02 s apart, from
	/// transparent to quarter alpha, so every daisy is left faint. Example: 50 daisies take about 1
	/// s after the opening 1 s wait.
	/// </summary>
	IEnumerator flashDaisies ()
	{
		yield return new WaitForSeconds(1f);	
		
		int totaldaisies = 0;
		foreach(GameObject daisy in daisyGroup)
		{
			SpriteRenderer[] daisySprites = daisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer daisySprite in daisySprites)
			{
				totaldaisies++;
			}			
		}
		
		int countdaisies = 0;
		foreach(GameObject daisy in daisyGroup)
		{
			SpriteRenderer[] daisySprites = daisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer daisySprite in daisySprites)
			{
				Color fromColor = new Color(1f, 1f, 1f, 0f);
				Color toColor = new Color(1f, 1f, 1f, 0.25f);
				StartCoroutine(FlashSprites(daisySprite, fromColor, toColor, 0.2f, 0.1f, 1, 0f, true));
	
				yield return new WaitForSeconds(0.02f);

				countdaisies++;
				nonTouchedDaisies.Add(daisySprite.gameObject);
				
				// After the last daisy is started, the game, touch and prompts switch on, and
				// elapsedtime starts at the first wait time so the first prompt comes sooner.
				if(totaldaisies == countdaisies)
				{
					daisyGameEnabled = true;
					enableTouch = true;
					playPrompt = true;
					elapsedtime = playerPromptFirstWaitTime;
				}
			}
		}
		// Runs in the same frame the game is enabled, with no yield in between, so Update never
		// picks from an empty list at that moment.
		foreach(Transform spawnPos in promptSpawnPosition)
		{
			nonTouchedDaisiesPromptPos.Add(spawnPos.gameObject);
		}
		yield return 0;
	}
	
	/// <summary>
	/// Toggles only the Collider2Ds on each group's root object, not those on its child daisies.
	/// </summary>
	void ToggleDaisyColliders (bool inputEnable = true)
	{
		foreach(GameObject group in daisyGroup)
		{
			foreach(Collider2D daisyCollider in group.GetComponents<Collider2D>())
			{
				daisyCollider.enabled = inputEnable;
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Everything except the scene-menu check below stops while the game is paused.
		if(!DataManager.Instance.isPaused)
		{		
			// Timers run only once the game is on and the voiceover text has finished; otherwise
			// they are held, with elapsedtime at the first wait time.
			if(daisyGameEnabled && voiceoverText.textAnimsComplete)
			{
				elapsedtime += Time.deltaTime;
				largeHintTimer += Time.deltaTime;
			
				// Picks a random remaining prompt position and spawns a prompt there under
				// parentPromptLayer; integer Random.Range excludes its upper bound, so any index
				// from 0 to Count-1 can be chosen.
				if(elapsedtime >= playerPromptWaitTime && playPrompt)
				{
					elapsedtime = 0;
					GameObject spawnPosition = nonTouchedDaisiesPromptPos[UnityEngine.Random.Range(0, nonTouchedDaisiesPromptPos.Count)];
					int rand = nonTouchedDaisiesPromptPos.IndexOf(spawnPosition);
					GameObject Prompt = Instantiate (playerPromptPrefab, 
						new Vector3 (nonTouchedDaisiesPromptPos[rand].transform.position.x, nonTouchedDaisiesPromptPos[rand].transform.position.y, nonTouchedDaisiesPromptPos[rand].transform.position.z), 
						nonTouchedDaisiesPromptPos[rand].transform.localRotation) as GameObject;
					Prompt.transform.parent = parentPromptLayer;
				}
				
				// After largeHintTimerMaxTime seconds without a match, the large hint drops to the
				// bloom image's height, and onCompleteHintDrop then starts the shake loop.
				if(largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce)
				{
					largeHintPlayOnce = false;
					Vector2 bloomTransform = BloomImageTransform.position;
					iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloomTransform.y, "time", 1f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", this.gameObject));
					largeHintTimer = 0;
					checkForSceneMenu = true;
				}
				else if(!largeHintPlayOnce)
				{
					// While the hint is out, the timer is held at zero so it cannot trigger again.
					largeHintTimer = 0;
				}
			}
			else
			{
				elapsedtime = playerPromptFirstWaitTime;
				largeHintTimer = 0;
			}
			if(enableTouch)
			{	
				if (Input.touches.Length > 0) 
				{	
					foreach (Touch touch in Input.touches) 
					{
						// Only single-finger drags count: there must be exactly one touch in the
						// Moved phase, so a tap that never moves lights nothing.
						if (Input.touchCount == 1) 
						{	
							//Get the point of the Touch
							Vector3 wp = Camera.main.ScreenToWorldPoint(touch.position);
							Vector2 touchPos = new Vector2(wp.x, wp.y);
							
							//Touch moving
							if(Input.GetTouch(0).phase == TouchPhase.Moved)
							{
								// A circle of radius 0.1 around the touch point in world space
								// picks one overlapping collider.
								Collider2D hit2d = Physics2D.OverlapCircle(touchPos, 0.1f);
								if(hit2d)
								{
									// A DynamicObjectProperties component marks a daisy as already
									// touched, so each daisy is counted only once.
									bool tmpIsHit = hit2d.gameObject.GetComponent<DynamicObjectProperties>();
									if(!tmpIsHit)
									{
										// The marker is added before any other handling, so later
										// frames of the same drag skip this daisy.
										hit2d.gameObject.AddComponent("DynamicObjectProperties");
										
										DynamicObjectProperties tmp = hit2d.GetComponent<DynamicObjectProperties>();
										// Proceeds only when the new component's property map has
										// no key 1.
										if(!tmp.property.ContainsKey(1))
										{
											// get daisy rendered
											myRenderer = hit2d.transform.GetComponent<SpriteRenderer>();
											// Starts from the quarter alpha left by flashDaisies
											// and half-flashes to full opacity, where the daisy
											// stays.
											myRenderer.color = new Color(1f, 1f, 1f, 0.25f);

											StartCoroutine(FlashSprites(myRenderer, myRenderer.color, new Color(1f, 1f, 1f, 1f), 0.2f, 0.2f, 1, 0f, true));
											AudioSource buttonSFX = hit2d.GetComponent<AudioSource>();
											// Pitch varies by up to 10% either way, and a random
											// clip is chosen for each touch.
											buttonSFX.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
											buttonSFX.PlayOneShot(daisyTouchSFX[UnityEngine.Random.Range(0, daisyTouchSFX.Length)]);
											
											// The match is counted before the group bookkeeping
											// below, and it may start the ending.
											countCompletedMatches();
											
											// count groups if one is empty delete it
											if(daisyGroups.IndexOf(hit2d.gameObject) == -1)
											{
												GameObject toBeDeleted = null;
												foreach(DaisyGroupHitCheck daisyGroupName in daisyGroupNames)
												{
													if(daisyGroupName.Name == hit2d.transform.parent.name)
													{
														daisyGroupName.Size = daisyGroupName.Size - 1;
														
														if(daisyGroupName.Size == 0)
														{
															foreach(GameObject findGroup in daisyGroups)
															{
																if(daisyGroupName.Name == findGroup.name)
																{
																	toBeDeleted = findGroup;
																}
															}
															
															// The index must be read before Remove, which shifts
															// later groups down by one.
															int index = daisyGroups.IndexOf(toBeDeleted);
															daisyGroups.Remove(toBeDeleted);
															nonTouchedDaisiesPromptPos.RemoveAt(index);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}		
				} //End of Built-in Touch Action
				
				
			}
		}
		
		
		// Checked even while paused: once the hint has dropped and the scene menu's scroll opens,
		// the shake stops and the hint moves back to the BloomManager's stored height.
		if(checkForSceneMenu && sceneMenu.scrollMenuOpen)
		{
			checkForSceneMenu = false;
			stopLargeHint();
			iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", this.gameObject));
		}
	}

	/// <summary>
	/// Re-enables the hint's Button once the hint is back in place.
	/// </summary>
	void completedLargeHintReset ()
	{
		largeHint.GetComponent<Button>().enabled = true;
	}
	
	/// <summary>
	/// Lerps all four channels from fromColor to toColor and back, numTimes times, waiting delay
	/// after each return. inSpeed and outSpeed are durations: 0.2 gives a step of deltaTime times
	/// 5, so each leg lasts about 0.2 s. With playHalf, the last round stops after the first leg,
	/// leaving the sprite near toColor.
	/// </summary>
	public IEnumerator FlashSprites(SpriteRenderer sprite, Color fromColor, Color toColor, float inSpeed, float outSpeed, int numTimes, float delay = 0, bool playHalf = false)
	{
		int loop = 0;
		while(loop < numTimes)
		{
			float speedin = 1f/inSpeed;
			for (float t = 0f; t < 1; t += Time.deltaTime * speedin)
			{
				float colorr = Mathf.Lerp(fromColor.r, toColor.r, t);
				float colorg = Mathf.Lerp(fromColor.g, toColor.g, t);
				float colorb = Mathf.Lerp(fromColor.b, toColor.b, t);
				float colora = Mathf.Lerp(fromColor.a, toColor.a, t);
				sprite.color = new Color(colorr, colorg, colorb, colora);
				yield return 0;
			}
			yield return new WaitForSeconds(0f);
			
			if(playHalf && (numTimes - 1) == loop)
			{
				yield break;
			}
			
			float speedout = 1f/outSpeed;
			for (float t = 0f; t < 1; t += Time.deltaTime * speedout)
			{
				float colorr = Mathf.Lerp(toColor.r, fromColor.r, t);
				float colorg = Mathf.Lerp(toColor.g, fromColor.g, t);
				float colorb = Mathf.Lerp(toColor.b, fromColor.b, t);
				float colora = Mathf.Lerp(toColor.a, fromColor.a, t);
				sprite.color = new Color(colorr, colorg, colorb, colora);
				yield return 0;
			}
			yield return new WaitForSeconds(delay);
			loop++;
		}
	}
	
	/// <summary>
	/// Plays the clip on this object's AudioSource only if DataManager has voiceover switched on.
	/// </summary>
	void playVoiceover (AudioClip inputAudio)
	{
		if(DataManager.Instance.getVoiceOver())
		{
			audio.clip = inputAudio;
			audio.Play();
		}
	}
	
	/// <summary>
	/// After waitTime, fades only the alpha from startLevel to endLevel over time seconds, keeping
	/// the current RGB.
	/// </summary>
	IEnumerator FadeText (Text textElement, float startLevel, float endLevel, float time, float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
	
		float speed = 1f/time;
		for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
		{
			float a = Mathf.Lerp(startLevel, endLevel, t);
			textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
			yield return 0;
		}
	}
	
	/// <summary>
	/// Same fade as FadeText but for a SpriteRenderer; waitTime defaults to 0.
	/// </summary>
	IEnumerator FadeSpriteGameObject (SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime = 0 )
	{
		yield return new WaitForSeconds(waitTime);
	
		float speed = 1f/time;
		for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
		{
			float a = Mathf.Lerp(startLevel, endLevel, t);
			inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
			yield return 0;
		}
	}
	
	/// <summary>
	/// Fades the elements one after another, each over the full time, so n texts take n times time
	/// seconds after the wait.
	/// </summary>
	IEnumerator FadeTextArray (Text[] textElements, float startLevel, float endLevel, float time, float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		
		float speed = 1f/time;
		for(int i = 0; i < textElements.Length; i++)
		{
			for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
			{
				float a = Mathf.Lerp(startLevel, endLevel, t);
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);
				yield return 0;
			}
			yield return new WaitForSeconds(0f);
		}
	}
	
	/// <summary>
	/// Called once for each newly touched daisy; any match resets the large-hint idle timer.
	/// </summary>
	public void countCompletedMatches ()
	{
		currentMatches++;
		largeHintTimer = 0;
		// On the last match: stops the timers and prompts, fades the grass in over 3 s, starts the
		// end particle trail and its sound, then runs gotoNextPage.
		if(currentMatches == totalMatches)
		{
			daisyGameEnabled = false;
			playPrompt = false;
			
			StartCoroutine(FadeSpriteGameObject(grass, 0f, 1f, 3f, 0f));
			
			endGameParticleTrails.GetComponent<MoveParticleAlongPath>().playMoveAlongPath();
			smile.GetComponent<AudioSource>().PlayOneShot(slideParticlesTrailSFX);
			// The smile Animator plays once its speed is set to 1.
			smile.speed = 1f;
			smile.GetComponent<AudioSource>().PlayOneShot(slideSmileSFX);
			
			
			StartCoroutine(gotoNextPage());
		}
	}
	
	/// <summary>
	/// Runs only if gotoNextPage has already spawned the final daisy.
	/// </summary>
	public void throwFinalDaisy ()
	{
		if(finalDaisy)
		{
			SpriteRenderer[] daisyElements = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			
			foreach(SpriteRenderer daisyElement in daisyElements)
			{
				// Every daisy sprite and its particles move to sorting order 50 so they draw in
				// front during the throw.
				daisyElement.sortingOrder = 50;
			}
			
			ParticleSystem daisyParticle = finalDaisy.GetComponentInChildren<ParticleSystem>();
			// Negating startSpeed sends new particles the opposite way from before.
			daisyParticle.startSpeed = daisyParticle.startSpeed * -1f;
			daisyParticle.renderer.sortingOrder = 50;
			
			AudioSource daisyAudio = finalDaisy.GetComponent<AudioSource>();
			daisyAudio.PlayOneShot(daisyThrowSFX);
			
			// The path starts at the daisy's own transform, set in gotoNextPage. RotateBy counts
			// whole turns, so -1 spins the daisy once over 2.5 s, which outlasts the 2 s move.
			iTween.MoveTo(finalDaisy, iTween.Hash("path", finalDaisyPath, "movetopath", true, "time", 2f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", this.gameObject));
			iTween.RotateBy(finalDaisy, iTween.Hash("z", -1f, "islocal", true, "time", 2.5f, "easetype", "easeInOutQuad"));
		}
	}
	
	/// <summary>
	/// Hides each sprite that has no ParticleSystem on its own object, plays the level-up sound,
	/// gives the daisy one more turn and pulses the bloom.
	/// </summary>
	void onCompleteFinalDaisyThrow ()
	{	
		SpriteRenderer[] daisyElements = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer daisyElement in daisyElements)
		{
			if(daisyElement.GetComponent<ParticleSystem>() == null)
			{
				daisyElement.renderer.enabled = false;
			
			}
		}
		
		AudioSource daisyAudio = finalDaisy.GetComponent<AudioSource>();
		daisyAudio.PlayOneShot(levelUpSFX);
		
		iTween.RotateBy(finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", this.gameObject));
		// The bloom grows to 1.5 times its saved scale in 0.25 s, for example from (2,2) to (3,3);
		// onCompleteShrinkBloom then brings it back before the signs show.
		iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x * 1.5f, "y", bloomOriginalStartScale.y * 1.5f, "time", 0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", this.gameObject));
	}
	
	/// <summary>
	/// Stops new particles; particles already emitted finish their lifetimes.
	/// </summary>
	void onCompleteTurnOffParticles ()
	{
		ParticleSystem daisyParticle = finalDaisy.GetComponentInChildren<ParticleSystem>();
		daisyParticle.enableEmission = false;
	}
	
	void onCompleteShrinkBloom ()
	{
		iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", this.gameObject));
	}
	
	/// <summary>
	/// Rotates both signs from upside down to upright; the previous-page sign starts 0.25 s later,
	/// and only the next-page sign's tween calls back.
	/// </summary>
	void onCompleteShowSign ()
	{
		iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
		iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", this.gameObject));
		// Sorting order 99 keeps the next-page particles drawn above the page.
		nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
	}
	
	void turnOffNextPageParticles ()
	{
		// A zero emission rate stops new particles once the sign is upright.
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;
	}
	
	void onCompleteHintDrop ()
	{
		// Started by name so stopLargeHint can stop it by the same name.
		StartCoroutine("playLargeHintPrompt");
	}
	
	/// <summary>
	/// Each cycle swings the hint between -10 and 10 degrees five times at 0.25 s each, settles at
	/// 0, waits 1 s and restarts itself; one cycle takes about 2.25 s, and the loop runs until
	/// stopLargeHint.
	/// </summary>
	IEnumerator playLargeHintPrompt ()
	{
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
		yield return new WaitForSeconds(1f);
		StartCoroutine("playLargeHintPrompt");
	}
	
	/// <summary>
	/// Stops the shake loop, levels the hint and resets the hint state so it can drop again after
	/// another idle spell.
	/// </summary>
	public void stopLargeHint ()
	{
		StopCoroutine("playLargeHintPrompt");
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
		largeHintTimer = 0;
		largeHintPlayOnce = true;
		largeHintVisible = false;
	}
	
	/// <summary>
	/// Timed ending: bully1 animates after 1 s, bully2 0.25 s later, the final daisy grows under
	/// its spawn point 2 s after that, and 2.5 s later it is thrown.
	/// </summary>
	IEnumerator gotoNextPage ()
	{
	    yield return new WaitForSeconds(1f);
		bully1.speed = 1f;
		yield return new WaitForSeconds(0.25f);
		bully2.speed = 1f;
		yield return new WaitForSeconds(2f);
		finalDaisy = Instantiate(finalDaisyPrefab, finalDaisySpawnPos.position, Quaternion.identity) as GameObject;
		finalDaisy.transform.SetParent(finalDaisySpawnPos);
		finalDaisy.GetComponent<AudioSource>().PlayOneShot(daisyGrowSFX);
		yield return new WaitForSeconds(2.5f);
		// Replaces the path's first point with the daisy itself so the throw starts where the
		// daisy grew.
		finalDaisyPath[0] = finalDaisy.transform;
		throwFinalDaisy();
		
		// Then waits one frame at a time until the game is unpaused and the voiceover text has
		// finished, after which the coroutine ends.
		do	{	yield return false;		} while(DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
	}
}
