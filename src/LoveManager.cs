/*
 * Runs a four-throw daisy sequence on a storybook page. Each accepted input on the bag (an upward
 * touch flick, or a click in the macOS editor) calls iterate. iterate starts throwDaisy, which
 * sends the next daisy along its path. When the throw ends, Update fades in the matching love
 * sprite and re-enables input. After the fourth letter, two particle trails start, the glow
 * sprites light in order, and the final daisy is thrown. A chain of iTween oncomplete callbacks
 * then scales the bloom up and down, swings the page signs in, and stops their particles. The
 * fields iterator, state, subState, timer and daisyGameEnabled are shared between Update and the
 * coroutines and gate each stage.
 */
using UnityEngine;
using System.Collections;

public class LoveManager : MonoBehaviour {

	public SpriteRenderer[] lGlows;
	public SpriteRenderer[] oGlows;
	public SpriteRenderer[] vGlows;
	public SpriteRenderer[] eGlows;

	//particle and daisy paths
	public GameObject particle;
	public Transform[] particlePath1;
	public Transform[] particlePath2;

	public GameObject[] daisies;

	public Transform[] daisyPath1;
	public Transform[] daisyPath2;
	public Transform[] daisyPath3;
	public Transform[] daisyPath4;


	//game objects (serializefields)
	public Transform bag;
	/// <summary>
	/// One sprite per throw, indexed by iterator 0 to 3.
	/// </summary>
	public SpriteRenderer[] love = new SpriteRenderer[4];
	[HideInInspector]
	public bool playPrompt;
	public GameObject playerPromptPrefab;
	public Transform parentPromptLayer;
	public float playerPromptWaitTime = 3;

	//priv vars
	int iterator = -1;
	/// <summary>
	/// Seconds the love sprite takes to fade in: alpha = timer / 0.5, so at timer 0.25 the alpha is
	/// 0.5.
	/// </summary>
	float fadeTimeframe = 0.5f;
	/// <summary>
	/// Used both as the step length of the subState countdown and as the fade duration passed to
	/// fadeTest for each glow.
	/// </summary>
	float glowTimeframe = 0.1f;
	/// <summary>
	/// True while Update fades love[iterator]; subState follows it as a short countdown.
	/// </summary>
	bool state;
	bool subState;
	float timer = 0f;
	/// <summary>
	/// subState ends once glowIterator reaches this value. The check runs every frame, so at the
	/// default of 0 subState ends on its first frame.
	/// </summary>
	int glowLimit;
	int glowIterator = 0;
	/// <summary>
	/// Selects the branch in renderParticlePath: at 0 it lights the glows, otherwise it waits and
	/// starts gotoNextScene.
	/// </summary>
	int particleIterator = 0;
	/// <summary>
	/// Index of the next daisy to throw or bob. throwDaisy advances it, and playIdleDaisy only acts
	/// while it is 3 or less.
	/// </summary>
	int daisyIterator = 0;
	/// <summary>
	/// Blocks iterate while a throw is still in flight.
	/// </summary>
	bool throwingDaisy = false;

	/// <summary>
	/// Bag pulse: bagTimer climbs to about 0.075 s, bagFlag flips it to counting down, and the
	/// pulse ends when it drops below 0.
	/// </summary>
	bool bagState = false;
	bool bagFlag = false;
	float bagTimer = 0f;

	public VoiceoverTextController voiceoverText;

	private float startTouchTime;
	private Vector2 startFlickPos;
	private bool startFlickCheck = false;
	private Collider2D currentCollider = null;
	/// <summary>
	/// Read once, when the class is initialised, to choose between touch and mouse input.
	/// </summary>
	public static RuntimePlatform platform = Application.platform;

	/// <summary>
	/// A touch flick is only accepted while this is 4 or less; iterate separately stops after the
	/// fourth throw.
	/// </summary>
	private int flickCount = 0;
	public Animator buttercupAnim;
	public Animator bully1Anim;
	public Animator bully3Anim;
	public Animator bully4Anim;
	[HideInInspector]
	public bool daisyGameEnabled;

	public Page20Controller levelController;
	public AudioClip trailSFX;
	public AudioClip regularDaisyFlingSFX;
	public Transform[] finalDaisyPath;
	public GameObject finalDaisy;
	public GameObject bloom;
	public Transform BloomImageTransform;
	/// <summary>
	/// Captured in Start so the bloom's grow-and-shrink callbacks return it to this exact size.
	/// </summary>
	private Vector2 bloomOriginalStartScale;
	public AudioClip daisyThrowSFX;

	public AudioClip levelUpSFX;
	 
	void Awake () {
		// Each daisy is shrunk by 1.5 here; throwDaisy scales it back up by 1.5 during its throw.
		// Particles are cleared and muted until Start re-enables emission.
		foreach(GameObject daisyObj in daisies)
		{
			daisyObj.transform.localScale = new Vector3(daisyObj.transform.localScale.x / 1.5f, daisyObj.transform.localScale.y / 1.5f, daisyObj.transform.localScale.z);
			daisyObj.GetComponentInChildren<ParticleSystem>().enableEmission = false;
			daisyObj.GetComponentInChildren<ParticleSystem>().Clear(true);
		}

		finalDaisy.GetComponentInChildren<ParticleSystem>().enableEmission = false;
		finalDaisy.GetComponentInChildren<ParticleSystem>().Clear(true);
	
	}
	/// <summary>
	/// Hides every glow and love sprite, opens input, and starts the first daisy bobbing before
	/// turning particle emission back on.
	/// </summary>
	void Start () {
		bloomOriginalStartScale = bloom.transform.localScale;
		for (int i = 0; i < lGlows.Length; i++)
		{
			lGlows[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < oGlows.Length; i++)
		{
			oGlows[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < vGlows.Length; i++)
		{
			vGlows[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < eGlows.Length; i++)
		{
			eGlows[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < love.Length; i++)
		{
			love[i].gameObject.SetActive(false);
		}
		daisyGameEnabled = true;
		levelController.playPrompt = true;


		playIdleDaisy();

		foreach(GameObject daisyObj in daisies)
		{
			daisyObj.GetComponentInChildren<ParticleSystem>().enableEmission = true;
		}
		finalDaisy.GetComponentInChildren<ParticleSystem>().enableEmission = true;

	}

	void Update () {
		if (state)
		{
			timer += Time.deltaTime;
			
			// Alpha grows with timer and is not clamped here; the next check ends the fade after
			// fadeTimeframe.
			fade(ref love[iterator],fadeTimeframe);
			
			if (timer > fadeTimeframe)
			{
				state = false;
				subState= true;
				timer = 0;
				daisyGameEnabled = true;
				// daisyIterator was already advanced by throwDaisy, so this bobs the next daisy,
				// not the one just thrown.
				playIdleDaisy();
			}
		}

		if(subState)
		{
			timer += Time.deltaTime;
			
			if (timer > glowTimeframe)
			{
				
				glowIterator += 1;
				timer = 0;
			}

			if (glowIterator >= glowLimit)
			{
				subState = false;
				glowIterator = 0;
				// Only after the fourth letter: both trails start and input stays disabled for the
				// rest of the page.
				if (iterator == 3)
				{
					// The coroutine runs up to its first yield before particleIterator is
					// incremented. The first trail therefore sees 0 and lights the glows; the
					// second sees 1 and heads to the scene transition.
					StartCoroutine(renderParticlePath(particlePath1));
					particleIterator += 1;
					StartCoroutine(renderParticlePath(particlePath2));
					daisyGameEnabled = false;
				}
			}
		}

		if(bagState)
		{
			if(bagTimer < 0.075f && !bagFlag)
			{
				bagTimer += Time.deltaTime;
			}
			else if(!bagFlag)
				{ bagFlag = true;}
			else
			{
				bagTimer -= Time.deltaTime;
			}
			
			if(bagTimer < 0)
			{
				bagState = false;
				bagFlag = false;
				bagTimer = 0f;
			}
			// Scale is the base size plus half of bagTimer, so the bag peaks near 0.651 + 0.0375
			// and then settles back to its base size.
			bag.localScale = new Vector3(.651041667f + bagTimer / 2, .651041667f + bagTimer / 2, 1);
		}

		//INPUT
		if (daisyGameEnabled)
		{
			if(platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
			{
				if(Input.touchCount > 0)
				{
					// A press only starts a flick check if a 0.1-unit circle at the touch point
					// overlaps a collider whose name matches the bag.
					if(Input.GetTouch(0).phase == TouchPhase.Began)
					{
						startTouchTime = Time.time;
						startFlickPos = new Vector2(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y);

		                Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
		                Vector2 touchPosVec2 = new Vector2(touchPos.x,touchPos.y);
		                Collider2D overlappedCollider = Physics2D.OverlapCircle(touchPosVec2,0.1f);
						if(overlappedCollider && daisyGameEnabled)
						{
							currentCollider = overlappedCollider.GetComponent<Collider2D>();
							if(currentCollider.name == bag.name)
							{
								startFlickCheck = true;
							}
						}

					}
					
					if(startFlickCheck)
					{
						if(Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
						{
							startFlickCheck = false;
							// The release must come at least 0.05 s after the press and at least
							// 10 pixels higher on screen. Screen y grows upward, so a press at y
							// 100 released at y 115 counts.
							if(Time.time - startTouchTime >= 0.05)
							{
								if(startFlickPos.y < Input.GetTouch(0).position.y - 10f)
								{
									if(flickCount <= 4)
									{
										daisyGameEnabled = false;
										flickCount += 1;
										
										iterate();
									}

								}
							}
						}
					}

				}


			}
			else if (platform == RuntimePlatform.OSXEditor)
			{
					// In the macOS editor a single click on the bag counts as a throw, with no
					// flick test.
					if(Input.GetMouseButtonDown(0))
					{
						Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						Vector2 touchPosVec2 = new Vector2(touchPos.x,touchPos.y);
						Collider2D overlappedCollider = Physics2D.OverlapCircle(touchPosVec2,0.1f);
						if(overlappedCollider && daisyGameEnabled)
						{
							Collider2D tempTouch = overlappedCollider.GetComponent<Collider2D>();
							if(tempTouch.name == bag.name)
							{
								flickCount += 1;
								iterate();
								daisyGameEnabled = false;
							}
						}
						
					}

			}

				
		}
	}

	/// <summary>
	/// Starts a ping-pong bob and sway on the current daisy that loops until throwDaisy calls
	/// iTween.Stop on it.
	/// </summary>
	void playIdleDaisy()
	{
		if(daisyIterator <= 3)
		{
			iTween.MoveTo(daisies[daisyIterator].gameObject,iTween.Hash("y",daisies[daisyIterator].transform.position.y + .4f, "time",1f, "easetype","easeInOutQuad","looptype","pingPong"));
			iTween.RotateTo(daisies[daisyIterator].gameObject,iTween.Hash("z",daisies[daisyIterator].transform.localRotation.y + 30f,"time",.5f,"easetype","easeInOutQuad","looptype","pingPong"));
		}

	}
	
	/// <summary>
	/// Editor-only preview of the trail and daisy paths as gizmos.
	/// </summary>
	void OnDrawGizmos()
	{
		if (particlePath1.Length > 0)
		{
			iTween.DrawPath(particlePath1);
		}
		if (particlePath2.Length > 0)
		{
			iTween.DrawPath(particlePath2);
		}

		if (daisyPath1.Length > 0)
		{
			iTween.DrawPath(daisyPath1);
		}
		if (daisyPath2.Length > 0)
		{
			iTween.DrawPath(daisyPath2);
		}
		if (daisyPath3.Length > 0)
		{
			iTween.DrawPath(daisyPath3);
		}
		if (daisyPath4.Length > 0)
		{
			iTween.DrawPath(daisyPath4);
		}
	}




	/// <summary>
	/// Runs only when no fade, countdown or throw is active, so each accepted input advances
	/// exactly one step. Each iterator value maps to one daisy path.
	/// </summary>
	public void iterate()
	{
		if (iterator < 3 && state == false && subState == false && !throwingDaisy)
		{
			iterator += 1;
			throwingDaisy = true;
			switch (iterator)
			{
				case 0:
					StartCoroutine(throwDaisy(daisyPath1));
					break;
				case 1:
					StartCoroutine(throwDaisy(daisyPath2));
					break;
				case 2:
					StartCoroutine(throwDaisy(daisyPath3));
					break;
				case 3:
					StartCoroutine(throwDaisy(daisyPath4));
					break;
				default:
				if (Debug.isDebugBuild)
				{
					Debug.Log ("Defaulting Switch Statement - Love Manager - iterate()");
				}
				break;
			}
		}
	}

	/// <summary>
	/// Sets alpha to timer divided by time, with white colour channels; it reads the shared timer
	/// rather than keeping its own.
	/// </summary>
	public void fade(ref SpriteRenderer target, float time)
	{
			target.color = new Color(1,1,1,(timer) * (1f / time) );
	}

	/// <summary>
	/// Lerps alpha from 0 to 1 over time seconds, one step per frame, then forces opaque white.
	/// </summary>
	public IEnumerator fadeTest(SpriteRenderer target, float time)
	{
		target.color = new Color(1,1,1,0);//first color is the current color,

		float speed = 1.0f/time;
		float a = 0f;
		
		var t = 0.0f;
		while(t < 1.0)
		{
			a = Mathf.Lerp(0,1,t);//find the current value between the values, with time..
			target.color = new Color(target.color.r, target.color.g, target.color.b, a);//assign new value here to colour, with the old values from current one mapped on saves a and makes lerping work we are just going to keep the original colour the same but change the alpha from 0 to 1, it is the time and 0f and 1f that make it fade gradually...

			yield return 0;

			t += Time.deltaTime * speed;
		}
		target.color = new Color(1,1,1,1);//just to let us know its satisfied.



	}

	/// <summary>
	/// Called once for each trail. The first lights the glows after a random start delay of up to
	/// 0.25 s; the other waits 2 s and starts gotoNextScene before spawning its trail.
	/// </summary>
	IEnumerator renderParticlePath(Transform[] path)
	{
		if (particleIterator == 0)
		{
			StartCoroutine(testCreateGlows());
			yield return new WaitForSeconds(Random.Range(0f,.25f));
		}
		else
		{
			yield return new WaitForSeconds(2f);
			StartCoroutine(gotoNextScene());
		}
			createParticlePath(particle,2f,path[0].transform,path);
	}

	/// <summary>
	/// Spawns a copy at the first path point, parents it beside that point, raises all its particle
	/// renderers to sorting order 80, and moves it linearly along the path.
	/// </summary>
	void createParticlePath(GameObject inputGameObject, float inputTime, Transform inputStartPos, Transform[] inputPathArray)
	{
		GameObject tempObject = Instantiate(inputGameObject, inputStartPos.position,Quaternion.identity) as GameObject;
		
		tempObject.transform.parent = inputStartPos.parent;
		ParticleSystem[] tempParticles = tempObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem tempPart in tempParticles)
		{
			tempPart.renderer.sortingOrder = 80;
		}
		
		iTween.MoveTo(tempObject,iTween.Hash("path",inputPathArray,"time",inputTime,"easetype","linear"));
	}

	IEnumerator testCreateGlows()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(trailSFX);
		int totalGlows = lGlows.Length + oGlows.Length + vGlows.Length + eGlows.Length; 
		// Spreads all glows over about 4 seconds: with 20 glows each waits 0.2 s. With none, the
		// float division gives infinity, but no loop waits on it.
		float waitTime = 4f/totalGlows;
		for(int i = 0;i < lGlows.Length; i++)
		{
			lGlows[i].gameObject.SetActive(true);
			StartCoroutine(fadeTest(lGlows[i],glowTimeframe));
			yield return new WaitForSeconds(waitTime);
		}
		
		// bully 1 spot
		
		for(int i = 0;i < oGlows.Length; i++)
		{
			oGlows[i].gameObject.SetActive(true);
			StartCoroutine(fadeTest(oGlows[i],glowTimeframe));
			yield return new WaitForSeconds(waitTime);
		}
		// bully 2 spot
		for(int i = 0;i < vGlows.Length; i++)
		{
			vGlows[i].gameObject.SetActive(true);
			StartCoroutine(fadeTest(vGlows[i],glowTimeframe));
			yield return new WaitForSeconds(waitTime);
		}
		// bully 3 spot
		for(int i = 0;i < eGlows.Length; i++)
		{
			eGlows[i].gameObject.SetActive(true);
			StartCoroutine(fadeTest(eGlows[i],glowTimeframe));
			yield return new WaitForSeconds(waitTime);
		}
		
		// The final daisy is thrown only after the last glow has been lit.
		throwFinalDaisy ();

	}

	/// <summary>
	/// The number of daisies already thrown picks which character animations fire. The first throw
	/// lasts 2.5 s and the others 2 s.
	/// </summary>
	IEnumerator throwDaisy(Transform[] path)
	{
		float animTime = 2f;

		if(daisyIterator == 0)
		{
			animTime = 2.5f;
			buttercupAnim.SetTrigger("buttercup-watch");
			bully1Anim.SetTrigger("catch");
			bully3Anim.SetTrigger("watch");
			bully4Anim.SetTrigger("watch");
		}
		else if (daisyIterator == 1)
		{
			animTime = 2f;
			buttercupAnim.SetTrigger("buttercup-catch");
			bully1Anim.SetTrigger("watch");
			bully3Anim.SetTrigger("watch");
			bully4Anim.SetTrigger("watch");
		}
		else if (daisyIterator == 2)
		{
			animTime = 2f;

			buttercupAnim.SetTrigger("buttercup-watch");
			bully1Anim.SetTrigger("watch");
			bully3Anim.SetTrigger("catch");
			bully4Anim.SetTrigger("watch");
		}
		else if (daisyIterator == 3)
		{
			animTime = 2f;

			buttercupAnim.SetTrigger("buttercup-watch");
			bully1Anim.SetTrigger("watch");
			bully3Anim.SetTrigger("watch");
			bully4Anim.SetTrigger("catch");
		}


		// Stops the idle bob, resets the rotation, then scales the daisy back up by 1.5, moves it
		// along the path and spins it one turn, all over the same duration.
		iTween.Stop(daisies[daisyIterator]);
		daisies[daisyIterator].transform.localEulerAngles = new Vector3(1,1,1);

		iTween.ScaleTo(daisies[daisyIterator],iTween.Hash("x",daisies[daisyIterator].transform.localScale.x * 1.5f ,"y",daisies[daisyIterator].transform.localScale.y * 1.5f,"time",animTime));
		daisies[daisyIterator].renderer.enabled = true;
		iTween.MoveTo(daisies[daisyIterator],iTween.Hash("path",path,"time",animTime,"easetype","easeOutSine"));
		
		iTween.RotateBy (daisies[daisyIterator],iTween.Hash("z",1f,"time",animTime,"easetype","easeOutQuad"));
		AudioSource daisyAudio = daisies[daisyIterator].GetComponent<AudioSource>();
		daisyAudio.PlayOneShot(regularDaisyFlingSFX);

		// Advanced before the wait so that Update bobs the next daisy once this letter has faded
		// in.
		daisyIterator++;
		
		bagState = true;
		yield return new WaitForSeconds (animTime);
		timer = 0;
		// The love sprite starts transparent, and setting state makes Update fade it in from the
		// reset timer.
		love[iterator].gameObject.SetActive(true);
		love[iterator].color = new Color(0,0,0,0);
		throwingDaisy = false;
		state = true;
	}

	/// <summary>
	/// Raises the final daisy and its particles to sorting order 50, reverses particle start speed
	/// and lifts the particle cap. It then moves the daisy along its path, and iTween calls
	/// onCompleteFinalDaisyThrow on this object when it arrives.
	/// </summary>
	public void  throwFinalDaisy()
	{
		if(finalDaisy)
		{
			SpriteRenderer[] finalDaisyRenderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer finalElement in finalDaisyRenderers )
			{
				finalElement.sortingOrder = 50;
			}
			ParticleSystem[] finalDaisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem finalElement in finalDaisyParticles )
			{
				finalElement.startSpeed = finalElement.startSpeed * -1;
				finalElement.renderer.sortingOrder = 50;
				finalElement.maxParticles = 10000;
			}

			AudioSource finalDaisyAudio = finalDaisy.GetComponent<AudioSource>();
			finalDaisyAudio.PlayOneShot(daisyThrowSFX);
			iTween.MoveTo(finalDaisy,iTween.Hash("path",finalDaisyPath,"movetopath",true, "time",1.5f,"easetype","linear","oncomplete","onCompleteFinalDaisyThrow","oncompletetarget",gameObject));
			iTween.RotateBy(finalDaisy,iTween.Hash("z",1f,"islocal",true,"time",2f,"easetype","easeInOutQuad"));
		}
		
	}

	/// <summary>
	/// Hides the daisy's own sprites but leaves any renderer that has a particle system, then plays
	/// the level-up sound. It starts a spin that will stop emission and a 1.5× bloom grow that
	/// chains into the shrink.
	/// </summary>
	void onCompleteFinalDaisyThrow()
	{

		//Fading daisy sprite and keeping particles.
		SpriteRenderer[] finalDaisyRenderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer finalElement in finalDaisyRenderers )
		{
			if(finalElement.GetComponent<ParticleSystem>() == null)
			{
				finalElement.renderer.enabled = false;
			}
		}

		AudioSource finalDaisyAudio = finalDaisy.GetComponent<AudioSource>();
		finalDaisyAudio.PlayOneShot(levelUpSFX);


		iTween.RotateBy(finalDaisy,iTween.Hash("z",1,"time",1,"easetype","easeInOutExpo","onComplete","onCompleteTurnOffParticles","oncompletetarget",gameObject));
		//zoom in On bloom with particles at 1.5x it's size 
		
		iTween.ScaleTo(bloom,iTween.Hash("x",bloomOriginalStartScale.x * 1.5f,"y",bloomOriginalStartScale.y * 1.5f,"time",0.25f,"easetype","easeInQuad","oncomplete","onCompleteShrinkBloom","oncompletetarget",gameObject));

	}

	/// <summary>
	/// Stops new particles; those already emitted live out their lifetime.
	/// </summary>
	void onCompleteTurnOffParticles()
	{
		ParticleSystem[] finalDaisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem finalElement in finalDaisyParticles )
		{
			finalElement.enableEmission = false;
		}
	}

	/// <summary>
	/// Returns the bloom to its size from Start over 0.25 s, then brings in the page signs.
	/// </summary>
	void onCompleteShrinkBloom()
	{
		iTween.ScaleTo(bloom.gameObject,iTween.Hash("x",bloomOriginalStartScale.x,"y",bloomOriginalStartScale.y,"time",0.25f,"easetype","easeOutQuad","oncomplete","onCompleteShowSign","oncompletetarget",gameObject));
	}

	/// <summary>
	/// Both signs rotate to upright; the previous-page sign lags by 0.25 s. The next-page sign's
	/// finish triggers turnOffNextPageParticles.
	/// </summary>
	public void onCompleteShowSign()
	{
		iTween.RotateTo(levelController.prevPageSign,iTween.Hash("z",0,"time",1.25f,"delay",0.25f,"easetype","easeOutBack"));
		iTween.RotateTo(levelController.nextPageSign,iTween.Hash("z",0,"time",1.5f,"easetype","easeOutBack","oncomplete","turnOffNextPageParticles","oncompletetarget",gameObject));
		//Hot fix for order in layer of the particles for next level sign
		levelController.nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;

	}

	private void turnOffNextPageParticles()
	{
		// A zero emission rate stops new particles on the sign without clearing those already
		// emitted.
		levelController.nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0f;
	}

	/// <summary>
	/// Rocks the large hint between -10 and +10 degrees in 0.25 s steps, settles at 0, pauses 1 s,
	/// and restarts itself. Each restart is by name, which the string form of StopCoroutine in
	/// stopLargeHint needs.
	/// </summary>
	public IEnumerator playLargeHintPrompt()
	{
		iTween.RotateTo(levelController.largeHint.gameObject,iTween.Hash("name","shakeLargePrompt","z",-10f,"time",0.25f,"easetype","easeOutQuad","islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(levelController.largeHint.gameObject,iTween.Hash("name","shakeLargePrompt","z",10f,"time",0.25f,"easetype","easeOutQuad","islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(levelController.largeHint.gameObject,iTween.Hash("name","shakeLargePrompt","z",-10f,"time",0.25f,"easetype","easeOutQuad","islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(levelController.largeHint.gameObject,iTween.Hash("name","shakeLargePrompt","z",10f,"time",0.25f,"easetype","easeOutQuad","islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(levelController.largeHint.gameObject,iTween.Hash("name","shakeLargePrompt","z",-10f,"time",0.25f,"easetype","easeOutQuad","islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(levelController.largeHint.gameObject,iTween.Hash("name","shakeLargePrompt","z",0f,"time",0.12f,"easetype","easeOutQuad","islocal",false));
		yield return new WaitForSeconds(1f);
		StartCoroutine("playLargeHintPrompt");
		
	}

	/// <summary>
	/// Stops the shake, returns the hint upright, and resets the level controller's hint timer and
	/// flags.
	/// </summary>
	public void stopLargeHint()
	{
		StopCoroutine("playLargeHintPrompt");
		iTween.RotateTo(levelController.largeHint.gameObject,iTween.Hash("name","shakeLargePrompt","z",0,"time",0.12f,"easetype","easeOutQuad","islocal",false));
		levelController.largeHintTimer = 0f;
		levelController.largeHintPlayOnce = true;
		levelController.largeHintVisible = false;
	}

	/// <summary>
	/// Waits 5 s, then checks once per frame until the game is unpaused and the voiceover text
	/// animations report complete.
	/// </summary>
	private IEnumerator gotoNextScene()
	{
		
		yield return new WaitForSeconds(5f);
		do {
			yield return false;
		} while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
	}
}
