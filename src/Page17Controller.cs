/*
 * Runs a catch-the-daisy page: throwDaisyToCatch, started from
 * Page17CharacterController.throwDaisy, launches the waiting daisy with random force and at once
 * spawns the next one. Three seconds later it re-arms the bully's throw trigger, until
 * currentCaughtDaisies reaches totalCaughtDaisies. The player tilts the device to slide the
 * catcher within minMax, and countDaisiesCaught, a public entry point, lights score sprites and
 * ends play. Idle timers in Update show a swipe prompt and, once, a shaking large hint that is
 * withdrawn when the scene menu opens. The finish is a chain of iTween completion callbacks: final
 * daisy flight, bloom pulse, then page signs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Page17Controller : MonoBehaviour {

	public GoogleAnalyticsV3 ga;

	private float origXPos;
	private float origAspect;
	private float cameraAspect;

	public static RuntimePlatform platform = Application.platform;	

	private string currentLanguage;

	public float fadeTextDuration = 1f;

	public Text textLine1;
	public Text textLine2;
	public Text textLine3;
	public Text textLine4;
	Color textColor;

	public AudioClip 	VoiceOver1;
	public AudioClip	VoiceOver2;

	public Transform daisyNewParent;
	public Transform daisyRootParent;
	public Transform	daisySpawnPos;
	public GameObject daisyPrefab;
	[HideInInspector]
	public GameObject currentDaisy;
	[HideInInspector]
	public GameObject newDaisy;
	/// <summary>
	/// Catches needed to end play; daisyScoreArray and daisyScoreArrayGlow must hold at least this
	/// many entries, as countDaisiesCaught indexes them by catch count minus one.
	/// </summary>
	public int totalCaughtDaisies = 5;

	/// <summary>
	/// Emission rate read from the last particle system of the most recently spawned daisy,
	/// restored on every particle system of a daisy when it is thrown.
	/// </summary>
	private float origEmissionRate;

	public Animator 	bully1Anim;
	public Animator[] 	bullyBgReactions;
	[HideInInspector]
	public int 	currentCaughtDaisies = 0;

	[HideInInspector]
	public Vector2 	touchStartPos;
	[HideInInspector]
	public Vector2 	touchCurrentPos;
	public Animator	buttercupAnim;
	/// <summary>
	/// Local x limits for the catcher: x is the lower bound and y the upper, as used by the clamp
	/// in Update.
	/// </summary>
	public Vector2 	minMax;
	public Transform bag;
	public float 	sideStepSlowDownMultiplier = 0.1f;
	private float 	sideStepSpeed; 
	private Vector3 refVec3Velocity = Vector3.zero;
	public float 	dampTime = 0.15f;
	/// <summary>
	/// Running velocity that SmoothDamp carries between frames.
	/// </summary>
	public float 	velocity;
	[HideInInspector]
	public float 	elapsedtime;

	public GameObject playerPromptSwipe;
	public Transform promptPos;
	[HideInInspector]
	public bool 	playPrompt = true;

	/// <summary>
	/// Written into elapsedtime while tilt input is off, so once it turns on the first prompt comes
	/// after playerPromptWaitTime minus this, 8 - 4 = 4 seconds with the defaults.
	/// </summary>
	public float playerPromptFirstWaitTime = 4f;
	public float playerPromptWaitTime = 8f;

	public Collider2D gameTouchArea;

	[HideInInspector]
	public bool 	enableAccelerometer;

	public SpriteRenderer[] daisyScoreArray;
	public SpriteRenderer[] daisyScoreArrayGlow;

	public VoiceoverTextController voiceoverText;

	[HideInInspector]
	public bool gameEnabled = false;

	public AudioClip regularDaisyFling;

	public GameObject 	finalDaisy;
	public Transform[] 	finalDaisyPath;
	public GameObject 	bloom;
	public Transform 	BloomImageTransform;
	private Vector2		bloomOriginalStartScale;
	public AudioClip	daisyThrowSFX;

	public AudioClip 	levelUpSFX;

	public GameObject largeHint;
	/// <summary>
	/// True while the large hint may still drop; cleared when it drops and set again by
	/// stopLargeHint.
	/// </summary>
	bool largeHintPlayOnce = true;
	float largeHintTimer = 0f;
	float largeHintTimerMaxTime = 12f;
	bool largeHintVisible = false;
	public GameObject prevPageSign;		
	public GameObject nextPageSign;
	private float worldScreenHeight;
	private float worldScreenWidth;
	private float originalAspectRatio;
	/// <summary>
	/// Set when the large hint drops; Update then watches the scene menu and pulls the hint back as
	/// soon as it opens.
	/// </summary>
	public bool checkForSceneMenu;
	SceneMenu sceneMenu;


	void Awake(){
		Application.targetFrameRate = 60;

		currentLanguage = Application.systemLanguage.ToString();

		// Final daisy particles start silent; prepThrowFinalDaisy later sets a rate on the daisy
		// that becomes finalDaisy.
		ParticleSystem[] finalDaisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem dp in finalDaisyParticles){
			dp.emissionRate = 0;
		}

		// Score sprites start fully transparent and are faded in one per catch.
		for (int i = 0; i < daisyScoreArray.Length; i++){
			daisyScoreArray[i].color = new Color(1,1,1,0);		
		}
		for (int i = 0; i < daisyScoreArrayGlow.Length; i++){
			daisyScoreArrayGlow[i].color = new Color(1,1,1,0);		
		}

		// Both signs start upside down; onCompleteShowSign rotates them upright at the end.
		prevPageSign.transform.eulerAngles 	= new Vector3(0,0,-180);
		nextPageSign.transform.eulerAngles 	= new Vector3(0,0,-180);

		// World-space screen size from the orthographic camera: with orthographicSize 5 on a
		// 1920x1080 screen, height is 10 and width is 10 / 1080 * 1920 ≈ 17.78.
		worldScreenHeight 	= Camera.main.orthographicSize * 2.0f;
		worldScreenWidth 	= worldScreenHeight / Screen.height * Screen.width;


		// Reference width that scales the horizontal throw force in addDaisyForce.
		originalAspectRatio = 13.333333f;

		// Found through bloom's parents; Update reads its scrollMenuOpen once checkForSceneMenu is
		// set, so bloom must sit under a SceneMenu.
		sceneMenu = bloom.GetComponentInParent<SceneMenu>();

		textColor.a = 0f;
		textColor.r = 255;
		textColor.g = 255;
		textColor.b = 255;
	}

	/// <summary>
	/// Runs as a coroutine: after one frame it logs the screen view and spawns the first daisy,
	/// then a second later starts the voiceover text, enables tilt input and play, and starts
	/// startThrowing by name.
	/// </summary>
	IEnumerator Start () {

		yield return new WaitForEndOfFrame();

		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page17");

		instantiateDaisy();	

		// Recorded before any bloom tween, so the final bloom pulse scales from and back to the
		// resting size.
		bloomOriginalStartScale = bloom.transform.localScale;

		yield return new WaitForSeconds(1f);

		voiceoverText.startVoiceoverTextAnim();

		enableAccelerometer = true;
		gameEnabled = true;

		StartCoroutine("startThrowing");

	}


	// Update is called once per frame
	void Update () {

		// Input and hint timing stop while paused or after the last catch; the scene-menu check
		// below runs regardless.
		if(!DataManager.Instance.isPaused && gameEnabled){
			if (enableAccelerometer){
					// Tilt is clamped to -0.5..0.5 and SmoothDamp gets that same reading as
					// current and target, so the result stays near it; doubling gives a speed of
					// about -1..1. Example: tilt 0.3 gives speed 0.6 and a move of 0.6 * 0.1 =
					// 0.06 units per frame with the default multiplier.
					sideStepSpeed = Mathf.SmoothDamp(Mathf.Clamp(Input.acceleration.x,-.5f,.5f), Mathf.Clamp(Input.acceleration.x,-.5f,.5f), ref velocity, dampTime) * 2;
					buttercupAnim.SetFloat("speed", sideStepSpeed);
					// Position is clamped to minMax after each step, and y and z are reset to 0.
					buttercupAnim.transform.localPosition = new Vector3(Mathf.Clamp(buttercupAnim.transform.localPosition.x + (sideStepSpeed * sideStepSlowDownMultiplier), minMax.x, minMax.y), 0, 0); 

				// Prompt and hint timers only run once the voiceover text has finished.
				if(voiceoverText.textAnimsComplete){
					elapsedtime = elapsedtime + Time.deltaTime;
					if(elapsedtime >= playerPromptWaitTime && playPrompt){
						elapsedtime = 0;

						// Each prompt is a new instance at the catcher's position, with
						// yPositionMultiplier set to 0.3 before layoutSprite places it; one
						// appears every playerPromptWaitTime seconds while playPrompt holds.
						GameObject p = Instantiate(playerPromptSwipe, new Vector3(buttercupAnim.transform.position.x, buttercupAnim.transform.position.y, buttercupAnim.transform.position.z), Quaternion.identity) as GameObject;
						PositionRelativeToScreen pS = p.GetComponent<PositionRelativeToScreen>();
						pS.yPositionMultiplier = 0.3f;
						pS.layoutSprite();
					}	

					largeHintTimer = largeHintTimer + Time.deltaTime;
					// After largeHintTimerMaxTime (12 s) without a catch, the hint drops once to
					// the bloom image's height; onCompleteHintDrop then starts the shake loop.
					if(largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce){
						largeHintPlayOnce = false;

						Vector2 hintPos = BloomImageTransform.position;
						iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", hintPos.y, "time", 1f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", this.gameObject));						

						largeHintTimer = 0;

						largeHintVisible = true;

						checkForSceneMenu = true;

					}else if(!largeHintPlayOnce){
						largeHintTimer = 0;
					}
				}
			}else{
				// While tilt input is off, the prompt timer is primed so the first prompt comes
				// sooner once input resumes.
				elapsedtime = playerPromptFirstWaitTime;

				largeHintTimer = 0;
			}
		}
	

		// Retracts the hint: stopLargeHint ends the shake and re-arms the drop, then the hint
		// moves back to BloomManager's stored position and completedLargeHintReset re-enables its
		// button.
		if(checkForSceneMenu && sceneMenu.scrollMenuOpen){
			checkForSceneMenu = false;

			stopLargeHint();
			iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", this.gameObject));	

		}

	}

	void completedLargeHintReset(){
		largeHint.GetComponent<Button>().enabled = true;
	}

	/// <summary>
	/// Started by name from Start; gives the first throw one second's delay.
	/// </summary>
	IEnumerator startThrowing(){
		yield return new WaitForSeconds(1f);
		bully1Anim.SetTrigger("throw");
	}

	/// <summary>
	/// The do-while yields at least one frame and keeps waiting while paused, so a throw is never
	/// triggered during a pause, and none is triggered once all daisies are caught.
	/// </summary>
	public IEnumerator throwDaisies(){

		do{
			yield return false;
		}while(DataManager.Instance.isPaused == true);

		if(currentCaughtDaisies != totalCaughtDaisies){
				bully1Anim.SetTrigger("throw");
			}
		else{
			yield break;
		}

	}


	/// <summary>
	/// Spawns the next daisy at daisySpawnPos with particles muted and physics frozen, so it rides
	/// the spawn point until throwDaisyToCatch launches it; the Rigidbody2D and Collider2D are
	/// expected on the daisy's first child.
	/// </summary>
	void instantiateDaisy(){
		newDaisy = Instantiate(daisyPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		ParticleSystem[] dps = newDaisy.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem dp in dps){
		// The rate is read before muting; with several systems the last one read is kept.
		origEmissionRate = dp.emissionRate;
			dp.emissionRate = 0;
		}
		// false keeps the prefab's local placement, so the daisy sits at the spawn point.
		newDaisy.transform.SetParent(daisySpawnPos.transform, false);

		newDaisy.transform.GetChild(0).rigidbody2D.gravityScale = 0;
		newDaisy.transform.GetChild(0).rigidbody2D.velocity = new Vector2(0,0);
		newDaisy.transform.GetChild(0).rigidbody2D.angularVelocity = 0f;
		newDaisy.transform.GetChild(0).collider2D.enabled = false;

	}

	/// <summary>
	/// Hands the waiting daisy to currentDaisy and launches it; resetBullyThrow then replaces
	/// newDaisy, so the next throw has a daisy ready. Three seconds later it asks throwDaisies for
	/// another throw unless all catches are done.
	/// </summary>
	public IEnumerator throwDaisyToCatch(){

		currentDaisy = newDaisy;
		addDaisyForce(currentDaisy);
		// true keeps the world position the force was applied at, leaving the daisy under
		// daisyRootParent.
		currentDaisy.transform.SetParent(daisyRootParent, true);

		if(gameEnabled){
			StartCoroutine(resetBullyThrow());
		}

		ParticleSystem[] dps = currentDaisy.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem dp in dps){
				dp.emissionRate = origEmissionRate;
				// Order 50 draws the flying daisy's particles above renderers with lower orders.
				dp.renderer.sortingOrder = 50;
		}

		AudioSource daisyAudio = currentDaisy.GetComponent<AudioSource>();
		daisyAudio.PlayOneShot(regularDaisyFling);

		yield return new WaitForSeconds(3f);

		if(currentCaughtDaisies != totalCaughtDaisies){
				StartCoroutine(throwDaisies());
			}
		else{
			yield break;
		}

	}

	/// <summary>
	/// Enables the daisy's collider and gives it gravity plus a random push and spin. Example: with
	/// worldScreenWidth 17.78, -15 * (17.78 / 13.333333) = -20, so xForce falls between -20 and
	/// -10; yForce uses the integer overload of Random.Range and so is 40 to 59.
	/// </summary>
	public void addDaisyForce(GameObject inputGameObject){
		inputGameObject.transform.parent = daisyNewParent;
		inputGameObject.transform.GetChild(0).collider2D.enabled = true;
		float xForce = UnityEngine.Random.Range(-10f, -15f * (worldScreenWidth/originalAspectRatio));
		float yForce = UnityEngine.Random.Range(40, 60);
		inputGameObject.transform.GetChild(0).rigidbody2D.AddForce(new Vector2(xForce, yForce));
		inputGameObject.transform.GetChild(0).rigidbody2D.AddTorque(UnityEngine.Random.Range(1f,4f));
		inputGameObject.transform.GetChild(0).rigidbody2D.gravityScale = 1;
	}

	public IEnumerator resetBullyThrow(){
		// WaitForSeconds(0) defers the spawn to a later frame; until then newDaisy still refers to
		// the daisy just thrown.
		yield return new WaitForSeconds(0f);
		instantiateDaisy();
	}

	/// <summary>
	/// Plays only if the voiceover setting in DataManager is on, replacing whatever clip the
	/// object's AudioSource held.
	/// </summary>
	private void playVoiceover(AudioClip inputAudio){
		if(DataManager.Instance.getVoiceOver()){
			audio.clip = inputAudio;
			audio.Play();
		}
	}

	/// <summary>
	/// Each call counts one catch, resets both idle timers and fades in the score sprite and its
	/// glow at index count - 1 over one second, so the third catch lights index 2. Reaching
	/// totalCaughtDaisies stops play, tilt input and prompts and starts the bully reactions; since
	/// throwDaisies and throwDaisyToCatch compare with !=, throws stop too.
	/// </summary>
	public void countDaisiesCaught(){
		currentCaughtDaisies ++;

		largeHintTimer = 0;
		elapsedtime = 0;

		StartCoroutine(FadeSpriteGameObject(daisyScoreArray[currentCaughtDaisies-1], 0, 1f, 1f, 0));
		StartCoroutine(FadeSpriteGameObject(daisyScoreArrayGlow[currentCaughtDaisies-1], 0, 1f, 1f, 0));

		if(currentCaughtDaisies == totalCaughtDaisies){
			gameEnabled = false; 
			enableAccelerometer = false;
			buttercupAnim.SetFloat("speed", 0);

			largeHintTimer = 0;
			elapsedtime = 0;
			playPrompt = false;

			StartCoroutine(bgBullyReactions());
		}

	}

	/// <summary>
	/// Gives a landed daisy two seconds, fades its first SpriteRenderer out over one second, waits
	/// one second more, then destroys it; Page17FloorCollider starts it.
	/// </summary>
	public IEnumerator deleteDaisy(GameObject inputDaisy){

		yield return new WaitForSeconds(2);

		float fadeOutDeleteTime = 1f;
		StartCoroutine(FadeSpriteGameObject(inputDaisy.GetComponentInChildren<SpriteRenderer>(), 1f, 0f, fadeOutDeleteTime, 0));
		yield return new WaitForSeconds(fadeOutDeleteTime+1);


		Destroy(inputDaisy);
		
	}		

	/// <summary>
	/// speed = 1 / time makes t run from 0 to 1 over time seconds: for time 0.5, t gains twice
	/// deltaTime each frame.
	/// </summary>
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1f / time;
		float a = startLevel;
		for (float t = 0f; t < 1; t += Time.deltaTime * speed){
			a = Mathf.Lerp(startLevel, endLevel, t);
			textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
			yield return 0;
		}
		textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, endLevel); //without this, the value will end at something like 0.9992367
	}	

	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1f / time;
		float a = startLevel;
		for (float t = 0f; t < 1; t += Time.deltaTime * speed){
			a = Mathf.Lerp(startLevel, endLevel, t);

			// The sprite may be destroyed mid-fade, so each write checks it first.
			if(inputSprite != null){
				inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
			}
			yield return 0;
		}
		if(inputSprite != null){
			inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, endLevel); //without this, the value will end at something like 0.9992367
		}

	}	

	/// <summary>
	/// Fades the elements one after another, each over the full time, not together.
	/// </summary>
	IEnumerator FadeTextArray(Text [] textElements, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1f / time;

		for (int i = 0; i < textElements.Length; i++){
			float a = startLevel;
			for (float t = 0f; t < 1; t += Time.deltaTime * speed){
				a = Mathf.Lerp(startLevel, endLevel, t);
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);
				yield return 0;
			}
			yield return new WaitForSeconds(0);

		}
	}	

	/// <summary>
	/// Polls each frame until unpaused and the voiceover text is finished, then after one second
	/// shocks bully1 and, after another, each background bully with a random 0 to 0.3 second
	/// stagger.
	/// </summary>
	public IEnumerator bgBullyReactions(){

		do{
			yield return false;
		}while(DataManager.Instance.isPaused == true || voiceoverText.textAnimsComplete == false);

		yield return new WaitForSeconds(1f);

		bully1Anim.SetTrigger("shocked");

		yield return new WaitForSeconds(1);
		foreach (Animator reaction in bullyBgReactions){
			yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.3f));
			reaction.SetTrigger("shocked");				
		}

	}		

	/// <summary>
	/// Turns the daisy still waiting at the spawn point into finalDaisy, stops its motion and sets
	/// emission to 200 before throwing it. Writing its transform into finalDaisyPath[0] makes the
	/// iTween path start from where the daisy is.
	/// </summary>
	public void prepThrowFinalDaisy(){
		finalDaisy = newDaisy;
		finalDaisy.GetComponentInChildren<Rigidbody2D>().velocity = Vector2.zero;
		finalDaisy.GetComponentInChildren<Rigidbody2D>().angularVelocity = 0;
		finalDaisyPath[0] = finalDaisy.transform;

		ParticleSystem[] dps = finalDaisy.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem dp in dps){
				dp.emissionRate = 200;
		}
		throwFinalDaisy();
	}

	/// <summary>
	/// Does nothing if finalDaisy is unset or destroyed. Reverses the first particle system's start
	/// speed, sets sorting order 50 and plays the throw sound, then moves the daisy along
	/// finalDaisyPath in one second while spinning it one full turn over 1.5 seconds; the path
	/// tween's completion calls onCompleteFinalDaisyThrow.
	/// </summary>
	public void throwFinalDaisy(){
		if(finalDaisy){
			SpriteRenderer[] spriteRArray = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in spriteRArray){
				sr.renderer.sortingOrder = 50;
			}

			ParticleSystem finalDaisyParticle = finalDaisy.GetComponentInChildren<ParticleSystem>();		
				finalDaisyParticle.startSpeed = finalDaisyParticle.startSpeed * -1;
				finalDaisyParticle.renderer.sortingOrder = 50;

			AudioSource finalDaisyAS = finalDaisy.GetComponent<AudioSource>();
			finalDaisyAS.PlayOneShot(daisyThrowSFX);

			iTween.MoveTo(finalDaisy, iTween.Hash("path",finalDaisyPath, "movetopath", true, "time", 1f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", this.gameObject));
			iTween.RotateBy(finalDaisy, iTween.Hash("z", -1f, "islocal", true, "time", 1.5f, "easetype", "easeInOutQuad"));
		}
	}

	/// <summary>
	/// Hides each sprite without a ParticleSystem on the same object, leaving particles visible,
	/// and plays the level-up sound. It spins the daisy another turn with
	/// onCompleteTurnOffParticles as callback, and pulses bloom to 1.5 times its start scale in
	/// 0.25 s, for example (2, 2) to (3, 3), before onCompleteShrinkBloom returns it.
	/// </summary>
	void onCompleteFinalDaisyThrow(){
		SpriteRenderer[] spriteRArray = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer sr in spriteRArray){
			if(sr.GetComponent<ParticleSystem>() == null){
				sr.renderer.enabled = false;
			}
		}

		AudioSource finalDaisyAS = finalDaisy.GetComponent<AudioSource>();
		finalDaisyAS.PlayOneShot(levelUpSFX);

		iTween.RotateBy(finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", this.gameObject));
		iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x*1.5f, "y", bloomOriginalStartScale.y*1.5f, "time", 0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", this.gameObject));		

	}
	void onCompleteTurnOffParticles(){
		ParticleSystem finalDaisyParticle = finalDaisy.GetComponentInChildren<ParticleSystem>();

		// Only the first ParticleSystem found under the daisy is stopped.
		finalDaisyParticle.enableEmission = false;


	}

	void onCompleteShrinkBloom(){
		iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", this.gameObject));			

	}
	/// <summary>
	/// Rotates both signs from -180 to upright over 1.25 s, the previous-page sign 0.25 s later,
	/// and draws the next-page sign's particles at order 99; its emission stops when its rotation
	/// ends.
	/// </summary>
	void onCompleteShowSign(){

		iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", .25f, "easetype", "easeOutBack"));
		iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", this.gameObject));			

		nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;

	}
	void turnOffNextPageParticles(){
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;

	}
	void onCompleteHintDrop(){
		StartCoroutine("playLargeHintPrompt");
	}

	/// <summary>
	/// Shakes the hint between -10 and 10 degrees five times at 0.25 s each, settles to 0, pauses a
	/// second and restarts itself by name; starting by name is what lets stopLargeHint end the loop
	/// with StopCoroutine(string).
	/// </summary>
	IEnumerator playLargeHintPrompt(){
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
	/// Ends the shake loop, rotates the hint back to 0, clears the timer and re-arms
	/// largeHintPlayOnce so the hint can drop again after another 12 idle seconds.
	/// </summary>
	public void stopLargeHint(){
		StopCoroutine("playLargeHintPrompt");

		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
		largeHintTimer = 0;

		largeHintPlayOnce = true;

		largeHintVisible = false;	
	}




}
