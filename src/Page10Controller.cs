/*
 * Runs one storybook page where the player blows a dandelion three times, by shaking the device or
 * tapping the dandelion, to wake three daisies in turn. Awake hides the glows and daisies and
 * pre-spawns frozen seed particles, and Start begins the voiceover text. Each shake or tap runs
 * dandelionParticlesPlay, which uses countShakes to pick the stage and shakeDetected to block
 * overlapping runs. Update shows small prompts and a one-time large hint while the player is idle.
 * The third stage ends in a chain of iTween completion callbacks that throws the final daisy,
 * pulses the bloom and turns the page signs upright.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class Page10Controller : MonoBehaviour {
	public GoogleAnalyticsV3 ga;
	private float origXPos;
	private float origAspect;
	private float cameraAspect;
	public float spawnWait;
	private string currentLanguage;
	public Text textLine1, textLine2, textLine3, textLine4, textLine5, textLine6, textLine7, textLine8;
	private Color textColor;
	public AudioClip VoiceOver1, VoiceOver2;
	public float fadeTextDuration=1.0f;

	public SpriteRenderer dandelionHead, daisy1GlowSmall, daisy1GlowLarge, daisy2GlowSmall, daisy2GlowLarge,
	daisy3GlowSmall, daisy3GlowLarge, dandelionGlowSmall, dandelionGlowLarge;
	public SpriteRenderer[] endDaisiesGlow;

	[HideInInspector]
	public bool playPrompt=true;
	public float playerPromptWaitTime=8f;
	public Animator daisy1,daisy2,daisy3;
	private SpriteRenderer[] daisy2ChildSprites;
	public Transform[] daisy2Waypoints;
	private SpriteRenderer[] daisy3ChildSprites;
	public Transform[] daisy3Waypoints;
	public GameObject particleTrail;
	public ShakeDetect ShakeDetect;
	public ParticleSystem dandelionParticles1;
	public ParticleSystem dandelionParticles2;
	public ParticleSystem dandelionParticles3;
	public GameObject windzone1,windzone2;
	public Collider2D dandelionCollider;
	[HideInInspector]
	public int countShakes=0;
	[HideInInspector]
	public bool shakeDetected=false;

	public Animator benjaminAnim;
	[HideInInspector]
	public float time;
	[HideInInspector]
	public float elapsedtime;

	public GameObject playerPromptPrefab;
	public GameObject playerPromptShakePrefab;
	public Transform playerPromptPosition;
	public float playerPromptFirstWaitTime=5.0f;

	public VoiceoverTextController voiceoverText;

	public GameObject finalDaisy;
	public Transform[] finalDaisyPath;
	public AudioClip daisyThrowSFX,levelUpSFX;
	public GameObject bloom;
	public Transform BloomImageTransform;
	/// <summary>
	/// Taken in Start so that the bloom pulse in onCompleteFinalDaisyThrow and
	/// onCompleteShrinkBloom can grow from this scale and return to it.
	/// </summary>
	private Vector2 bloomOriginalStartScale;
	public GameObject finalParticleTrail;
	public Transform finalParticleTrailSpawnPos;
	public AudioClip[] blowSFX;
	public AudioClip explosionSFX;

	/// <summary>
	/// Static, so it is read once when the class is first used, not on every frame.
	/// </summary>
	public static RuntimePlatform platform = Application.platform;

	public GameObject largeHint;
	/// <summary>
	/// True while the large hint may still drop; stopLargeHint sets it back to true, so the hint
	/// can drop again after another full wait.
	/// </summary>
	private bool largeHintPlayOnce=true;
	private float largeHintTimerMaxTime=12.0f;
	private bool largeHintVisible=false;
	private float largeHintTimer=0.0f;
	
	public GameObject prevPageSign;
	public GameObject nextPageSign;
	public bool checkForSceneMenu=false;
	private SceneMenu sceneMenu;

	/////////////////////////////////////// AWAKE ////////////////////////////////
	void Awake () {
		Application.targetFrameRate = 60;
		
		//Set current language
		currentLanguage = Application.systemLanguage.ToString();	

		//Flip signs
		prevPageSign.transform.eulerAngles = new Vector3 (0, 0 ,-180);
		nextPageSign.transform.eulerAngles = new Vector3 (0, 0 ,-180);

		//Get reference to scene manager script
		sceneMenu=bloom.GetComponentInParent<SceneMenu>();

		//text fade
		textColor.a = 0.0f;
		textColor.r = 255f;
		textColor.g = 255f;
		textColor.b = 255f;
		
		//Emit and pause all dandelion particles
		dandelionParticles1.Emit(30);
		dandelionParticles1.Pause();

		dandelionParticles2.Emit(30);
		dandelionParticles2.Pause();

		dandelionParticles3.Emit(30);
		dandelionParticles3.Pause();
		
		//Set  daisies and dandelion glows to 0 opacity
		daisy1GlowSmall.color = new Color (1f,1f,1f,0f);
		daisy1GlowLarge.color = new Color (1f,1f,1f,0f);
		daisy2GlowSmall.color = new Color (1f,1f,1f,0f);
		daisy2GlowLarge.color = new Color (1f,1f,1f,0f);
		dandelionGlowSmall.color = new Color (1f,1f,1f,0f);
		dandelionGlowLarge.color = new Color (1f,1f,1f,0f);
		
		windzone1.active = false;
		windzone2.active = false;
		
		//Daisy 2
		daisy2ChildSprites = daisy2.GetComponentsInChildren<SpriteRenderer>();
		// Daisy 2's own renderer is hidden and its child sprites are made transparent;
		// enableDaisies later turns the renderer back on.
		daisy2.GetComponent<SpriteRenderer>().renderer.enabled=false;		
		foreach (SpriteRenderer sprite in daisy2ChildSprites)
		{
			sprite.color=new Color(1f,1f,1f,0f);
		}
		
		//Daisy 3
		daisy3ChildSprites = daisy3.GetComponentsInChildren<SpriteRenderer>();
		daisy3.GetComponent<SpriteRenderer>().renderer.enabled=false;	
		foreach (SpriteRenderer sprite in daisy3ChildSprites)
		{
			sprite.color=new Color(1f,1f,1f,0f);
		}
		
		foreach (SpriteRenderer glow in endDaisiesGlow)
		{
			glow.color=new Color(1f,1f,1f,0f);
		}
	}

	/////////////////////////////////////// START ////////////////////////////////
	IEnumerator Start () {
		// Waits one frame before it looks up the analytics object and reads the bloom's scale.
		yield return new WaitForEndOfFrame();
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page10");

		bloomOriginalStartScale=bloom.transform.localScale;
		
		// After a one-second pause the voiceover text animation starts; Update will not count idle
		// time until voiceoverText reports textAnimsComplete.
		yield return new WaitForSeconds(1f);

		//Starts the animation sequence for all 3 text lines
		voiceoverText.startVoiceoverTextAnim();
	}

	IEnumerator runStartAnims(){

		yield return new WaitForSeconds(1f);

		playPrompt=true;
		elapsedtime=playerPromptFirstWaitTime;
		largeHintTimer=0.0f;
	}
	
	/////////////////////////////////////// UPDATE ////////////////////////////////
	void Update () {
		//Play state checks
		if(!DataManager.Instance.isPaused){
			// Touch is read only on Android and iPhone, and mouse clicks only in the macOS editor;
			// on other platforms only a shake can start a blow.
			if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {
				if (Input.touchCount > 0 ){ 
					if (Input.GetTouch(0).phase == TouchPhase.Began) {
						checkTouch(Input.GetTouch (0).position);
					}									
				}				
			} else if (platform == RuntimePlatform.OSXEditor) {
				if (Input.GetMouseButtonDown(0)) {
					checkTouch(Input.mousePosition);
				}
			}


			// The else branch also runs while the voiceover text is still animating, so
			// elapsedtime sits at playerPromptFirstWaitTime when the text ends. With the defaults
			// of 5 and 8, the first prompt comes 3 s later and later ones every 8 s.
			if(!shakeDetected && voiceoverText.textAnimsComplete==true){			
				//Start incrementing time if player hint isn't visible
				elapsedtime=elapsedtime+Time.deltaTime;
	
				// playPrompt turns false during the third blow, which stops new prompts.
				if(elapsedtime>=playerPromptWaitTime && playPrompt==true){
					elapsedtime=0;				
					
					Instantiate(playerPromptPrefab, playerPromptPosition.position, 
					                              Quaternion.identity);				
					// The shake prompt is placed by setting the screen-relative multipliers on its
					// PositionRelativeToScreen and then calling layoutSprite to apply them.
					GameObject objRefShake=Instantiate(playerPromptShakePrefab) as GameObject;							
					PositionRelativeToScreen positions = objRefShake.GetComponent<PositionRelativeToScreen>();
					positions.xPositionMultiplier=0.0f;
					positions.yPositionMultiplier=0.30f;
					positions.layoutSprite();
				}
	
				//Large prompt hint
				largeHintTimer=largeHintTimer+Time.deltaTime;
				
				// After 12 idle seconds the large hint drops to the bloom image's height, and its
				// completion callback starts the wobble loop. checkForSceneMenu is armed so that
				// opening the scene menu sends the hint back.
				if(largeHintTimer>=largeHintTimerMaxTime && largeHintPlayOnce==true){
	
					largeHintPlayOnce=false;
					checkForSceneMenu=true;
					
					Vector2 hintCanvasPos=BloomImageTransform.position;
					
					iTween.MoveTo(largeHint.gameObject,iTween.Hash("y", hintCanvasPos.y,"time",1.0f, "islocal", false,"easetype","easeOutBack",
					                                               "oncomplete","onCompleteHintDrop","oncompletetarget",gameObject));
					largeHintTimer=0.0f;
					largeHintVisible=true;
				}else if(largeHintPlayOnce==false){
					largeHintTimer=0.0f;
				}	
				
			}else{
				//Reset timers if a shake has been detected/ max tries reached
				elapsedtime=playerPromptFirstWaitTime;
				largeHintTimer=0.0f;			
			}
		}
		
		// Runs even while paused, so opening the scroll menu stops the wobble and moves the hint
		// back to the original position stored by BloomManager.
		if(checkForSceneMenu==true && sceneMenu.scrollMenuOpen==true){		
			checkForSceneMenu=false;
			stopLargeHint();
			iTween.MoveTo(largeHint.gameObject,iTween.Hash("y",bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y,"time",1.0f,"islocal",false,"easetype","easeInBack",
			                                               "oncomplete","completedLargeHintReset","oncompletetarget",gameObject));	
		}
	}
	
	/// <summary>
	/// Called by iTween when the hint has moved back; it makes the hint's button clickable again.
	/// </summary>
	void completedLargeHintReset(){
		largeHint.GetComponent<Button>().enabled=true;
	}

	/////////////////////////////////////// FIXED UPDATE ////////////////////////////////
	void FixedUpdate(){
		//Shake detected
		if (ShakeDetect.isShaking == true && shakeDetected==false) {
			StartCoroutine(dandelionParticlesPlay());
		}
	}
	
	/// <summary>
	/// Plays only when DataManager has voiceover switched on, and it replaces whatever clip this
	/// object's AudioSource was playing.
	/// </summary>
	void playVoiceover(AudioClip inputAudio){
		if(DataManager.Instance.getVoiceOver()){
			audio.clip=inputAudio;
			audio.Play();
		}				
	}
	
	/// <summary>
	/// Each pass fades the colour from fromColor to toColor over inSpeed seconds, holds it for
	/// halfDelay, then fades back over outSpeed. Example: inSpeed 0.35 gives a step of deltaTime ×
	/// 2.857, so about 0.35 s per fade. With playHalf set, the last pass skips the fade back and
	/// leaves the sprite at toColor.
	/// </summary>
	public IEnumerator FlashSprites(SpriteRenderer sprite, Color fromColor, Color toColor, float inSpeed, float outSpeed, int numTimes, float delay=0, float halfDelay=0, bool playHalf=false){
		
		yield return new WaitForSeconds(delay);
		
		int loop = 0;		
		while (loop < numTimes) {		
			float speedin = 1f/inSpeed;			
			for(float t = 0.0f; t < 1.0f; t+= Time.deltaTime * speedin){
				float colorr = Mathf.Lerp(fromColor.r, toColor.r, t);				
				float colorg = Mathf.Lerp(fromColor.g, toColor.g, t);				
				float colorb = Mathf.Lerp(fromColor.b, toColor.b, t);				
				float colora = Mathf.Lerp(fromColor.a, toColor.a, t);				
				sprite.color = new Color(colorr,colorg,colorb,colora);				
				yield return 0;			
			}
	
			yield return new WaitForSeconds(halfDelay);
			
			if(playHalf==true && (numTimes-1)==loop){
				// Waits one frame instead of fading back, so the glow stays lit; later calls that
				// fade from lit to dark rely on this.
				yield return true;
			}else{
				float speedout = 1f/outSpeed;
				for (float t = 0.0f; t < 1.0f; t += Time.deltaTime * speedout) {
					float colorr = Mathf.Lerp(toColor.r, fromColor.r, t);					
					float colorg = Mathf.Lerp(toColor.g, fromColor.g, t);					
					float colorb = Mathf.Lerp(toColor.b, fromColor.b, t);					
					float colora = Mathf.Lerp(toColor.a, fromColor.a, t);					
					sprite.color = new Color(colorr,colorg,colorb,colora);					
					yield return 0;				
				}
			}

			yield return new WaitForSeconds(0);
			
			loop++;					
		}
	}
	
	
	/// <summary>
	/// Fades only the alpha and keeps the text's current RGB; time is in seconds, and waitTime
	/// delays the start.
	/// </summary>
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime){	
		yield return new WaitForSeconds(waitTime);
		float speed = 1f/time;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime * speed) {
			float a = Mathf.Lerp(startLevel, endLevel, t);
			textElement.color=new Color(textElement.color.r,textElement.color.g,textElement.color.b, a);
			yield return 0;
		}
	}
	
	/// <summary>
	/// Same alpha fade as FadeText but for a SpriteRenderer; glowEndDaisies uses it for the chain
	/// of end glows.
	/// </summary>
	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime){	
		yield return new WaitForSeconds(waitTime);
		float speed = 1f/time;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime * speed) {
			float a = Mathf.Lerp(startLevel, endLevel, t);
			inputSprite.color=new Color(inputSprite.color.r,inputSprite.color.g,inputSprite.color.b, a);
			yield return 0;
		}
	}
	
	/// <summary>
	/// Fades the elements one after another, not together, so n elements take about n × time
	/// seconds after waitTime.
	/// </summary>
	IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime){	
		yield return new WaitForSeconds(waitTime);
		float speed = 1f/time;		
		for(int i=0; i<textElements.Length; i++){
			for (float t = 0.0f; t < 1.0f; t += Time.deltaTime * speed) {
				float a = Mathf.Lerp(startLevel, endLevel, t);
				textElements[i].color=new Color(textElements[i].color.r,textElements[i].color.g,textElements[i].color.b, a);
				yield return 0;				}		
			yield return new WaitForSeconds(0);		
		}	
	}
	
	/// <summary>
	/// The screen point is cast as a ray into 2D physics, and only a hit on dandelionCollider
	/// counts; hits on other colliders are ignored.
	/// </summary>
	void checkTouch(Vector2 pos){
		Ray ray = Camera.main.ScreenPointToRay (pos);
		RaycastHit2D touch = Physics2D.GetRayIntersection(ray);
		
		if (touch && touch.collider == dandelionCollider) {
			if(shakeDetected==false){
				StartCoroutine(dandelionParticlesPlay());
			}
		}
	}
	
	/// <summary>
	/// Stages 1 and 2 blow seeds toward daisy 1 or daisy 2 and then flash that daisy's glow. Stage
	/// 3 blows the dandelion bare, lights all daisies and throws the final daisy. From the fourth
	/// call on no branch matches, so the call only holds shakeDetected for two seconds.
	/// </summary>
	IEnumerator dandelionParticlesPlay(){	

		countShakes++;
		shakeDetected=true;

		if (countShakes==1) {

			benjaminAnim.SetTrigger("blow");

			// Waits 0.6 s so the glow flash and blow sound line up with the character's blow
			// animation.
			yield return new WaitForSeconds(0.6f);

			StartCoroutine(FlashSprites(dandelionGlowSmall, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.35f, 0.35f, 1, 0, 0.2f));
			StartCoroutine(FlashSprites(dandelionGlowLarge, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.35f, 0.35f, 1, 0, 0.2f));

			// A blow sound is picked at random from blowSFX; Random.Range with ints leaves out the
			// upper bound, so every index is valid.
			benjaminAnim.GetComponent<AudioSource>().PlayOneShot(blowSFX[UnityEngine.Random.Range(0, blowSFX.Length)]);

			yield return new WaitForSeconds(0.15f);	

			dandelionParticles1.Play();

			yield return new WaitForSeconds(2.25f);	

			benjaminAnim.GetComponent<AudioSource>().PlayOneShot(explosionSFX);
			yield return new WaitForSeconds(0.75f);

			StartCoroutine(FlashSprites(daisy1GlowSmall, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f ));
			StartCoroutine(FlashSprites(daisy1GlowLarge, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f ));

			daisy1.SetTrigger("shake");
					
		} else if (countShakes==2) {

			benjaminAnim.SetTrigger("blow");

			yield return new WaitForSeconds(0.6f);					

			benjaminAnim.GetComponent<AudioSource>().PlayOneShot(blowSFX[UnityEngine.Random.Range(0, blowSFX.Length)]);

			StartCoroutine(FlashSprites(dandelionGlowSmall, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.35f, 0.35f, 1, 0, 0.2f));
			StartCoroutine(FlashSprites(dandelionGlowLarge, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.35f, 0.35f, 1, 0, 0.2f));

			yield return new WaitForSeconds(0.15f);	

			dandelionParticles2.Play();

			yield return new WaitForSeconds(2.25f);	

			benjaminAnim.GetComponent<AudioSource>().PlayOneShot(explosionSFX);
			yield return new WaitForSeconds(0.75f);

			StartCoroutine(FlashSprites(daisy2GlowSmall, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f ));
			StartCoroutine(FlashSprites(daisy2GlowLarge, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f ));

			daisy2.SetTrigger("shake");

		} else if (countShakes==3) {

			benjaminAnim.SetTrigger("blow");

			yield return new WaitForSeconds(0.6f);			

			benjaminAnim.GetComponent<AudioSource>().PlayOneShot(blowSFX[UnityEngine.Random.Range(0, blowSFX.Length)]);

			// Stops any more small prompts from spawning now that the last blow has started.
			playPrompt=false;

			StartCoroutine(FlashSprites(dandelionGlowSmall, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.35f, 0.35f, 1, 0, 0.2f));
			StartCoroutine(FlashSprites(dandelionGlowLarge, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.35f, 0.35f, 1, 0, 0.2f));

			yield return new WaitForSeconds(0.15f);	

			// The dandelion head and all its child sprites are hidden, so only the released seeds
			// stay visible.
			dandelionHead.renderer.enabled=false;		
			SpriteRenderer[] headSprites = dandelionHead.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer headSprite in headSprites)
			{
				headSprite.enabled=false;
			}

			dandelionParticles3.Play();

			yield return new WaitForSeconds(2.75f);	

			yield return new WaitForSeconds(0.25f);

			// playHalf leaves daisy 3's glow lit after the flash instead of fading it out.
			StartCoroutine(FlashSprites(daisy3GlowSmall, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f, true));
			StartCoroutine(FlashSprites(daisy3GlowLarge, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f, true));
	
			daisy3.SetTrigger("shake");

			yield return new WaitForSeconds(1.0f);

			benjaminAnim.SetTrigger("blowfinish");

			StartCoroutine(FlashSprites(daisy1GlowSmall, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f, true));
			StartCoroutine(FlashSprites(daisy1GlowLarge, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f, true));

			yield return new WaitForSeconds(0.5f);

			StartCoroutine(FlashSprites(daisy2GlowSmall, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f, true));
			StartCoroutine(FlashSprites(daisy2GlowLarge, new Color(1f,1f,1f,0f), new Color(1f,1f,1f,1f), 0.5f, 0.5f, 1, 0, 1.0f, true));

			StartCoroutine(glowEndDaisies());

			// Checks each frame until the game is unpaused and the voiceover text is done, so the
			// final throw does not start during narration or a pause.
			do{
				yield return false;
			}while(DataManager.Instance.isPaused==true || voiceoverText.textAnimsComplete==false);

			// Daisy 1's glow was left lit by the earlier playHalf flash, so fading from 1 to 0
			// here turns it off.
			StartCoroutine(FlashSprites(daisy1GlowSmall, new Color(1f,1f,1f,1f), new Color(1f,1f,1f,0f), 0.5f, 0.5f, 1, 0, 1.0f, true));
			StartCoroutine(FlashSprites(daisy1GlowLarge, new Color(1f,1f,1f,1f), new Color(1f,1f,1f,0f), 0.5f, 0.5f, 1, 0, 1.0f, true));

			throwFinalDaisy();
		}

		// Keeps shakeDetected true for two more seconds, so a shake that is still going on does
		// not at once start the next stage.
		yield return new WaitForSeconds(2.0f);	
		shakeDetected=false;	
	}

	/// <summary>
	/// Keyed on countShakes: during stage 1 daisy 2's renderer is turned on, and during stage 2
	/// daisy 3's.
	/// </summary>
	public void enableDaisies(){
		if (countShakes==1) {
			daisy2.GetComponent<SpriteRenderer>().renderer.enabled=true;
		} else if(countShakes==2) {
			daisy3.GetComponent<SpriteRenderer>().renderer.enabled=true;
		}
	}
	
	/// <summary>
	/// Spawns the particle trail at the first waypoint of the daisy being woken, and sets
	/// sortingOrder 30 on every child particle system so the trail draws above the scene.
	/// </summary>
	public void createTrail(){
		if(countShakes==1){			
			GameObject objRef = Instantiate(particleTrail, daisy2Waypoints[0].position, Quaternion.identity) as GameObject;
			
			ParticleSystem[] psList=objRef.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem ps in psList){
				ps.renderer.sortingOrder=30;
			}
		}else if(countShakes==2){
			
			GameObject objRef = Instantiate(particleTrail, daisy3Waypoints[0].position, Quaternion.identity) as GameObject;
			ParticleSystem[] psList=objRef.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem ps in psList){
				ps.renderer.sortingOrder=30;
			}
		}
	}

	/// <summary>
	/// Fades the end glows on one at a time, 0.25 s apart, holds them for 0.5 s, then fades them
	/// off in reverse order. With four glows this takes about 1 s in, 0.5 s held and 1 s out.
	/// </summary>
	public IEnumerator glowEndDaisies(){
		for(int i=0; i<endDaisiesGlow.Length; i++){
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(FadeSpriteGameObject(endDaisiesGlow[i], 0.0f, 1.0f, 0.25f, 0.0f));
		}

		yield return new WaitForSeconds(0.5f);


		for(int i=endDaisiesGlow.Length-1; i>=0; i--){
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(FadeSpriteGameObject(endDaisiesGlow[i], 1.0f, 0.0f, 0.25f, 0.0f));
		}
	}
	
	/// <summary>
	/// Starts the final chain: the path move ends in onCompleteFinalDaisyThrow, which leads to the
	/// bloom pulse, then onCompleteShowSign, then turnOffNextPageParticles. The spin and the scale
	/// down run alongside the move.
	/// </summary>
	public void throwFinalDaisy(){
		if(finalDaisy){
			SpriteRenderer[] childrenSpriteRenderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in childrenSpriteRenderers){
				sr.sortingOrder=50;
			}
			
			GameObject objRef = Instantiate(finalParticleTrail, finalParticleTrailSpawnPos.position, Quaternion.identity) as GameObject;
			// The new trail is parented to daisy 1, so it follows that transform and not the
			// thrown daisy.
			objRef.transform.parent=daisy1.transform;
			
			ParticleSystem objRefps=finalDaisy.GetComponentInChildren<ParticleSystem>();
			// Flipping the sign of startSpeed reverses the direction of the daisy's particles, and
			// the higher emission and particle cap make the trail denser in flight.
			objRefps.startSpeed=objRefps.startSpeed*-1.0f;
			objRefps.emissionRate=200.0f;
			objRefps.maxParticles=10000;
			objRefps.renderer.sortingOrder=50;
			
			// The daisy's Animator is turned off so it does not fight iTween over the transform
			// while the daisy moves.
			finalDaisy.GetComponentInChildren<Animator>().enabled=false;
			AudioSource audio = finalDaisy.GetComponent<AudioSource>();
			audio.PlayOneShot(daisyThrowSFX);
			
			iTween.MoveTo(finalDaisy, iTween.Hash("path",finalDaisyPath, "movetopath", true, "time",1.5f, "easetype","linear","oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", gameObject));
			// iTween's RotateBy values are counted in full turns, so -1 is one whole turn on z
			// over two seconds.
			iTween.RotateBy(finalDaisy,iTween.Hash("z",(-1.0f), "islocal", true,"time",2.0f,"easetype","easeInOutQuad"));
			iTween.ScaleTo(finalDaisy, iTween.Hash("scale", 0.75f, "time", 2.0f));
		}
	}
	
	void onCompleteFinalDaisyThrow(){					
		
		SpriteRenderer[] childrenSpriteRenderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer sr in childrenSpriteRenderers){
			// Sprites that have no ParticleSystem are hidden, and those that have one keep
			// emitting at a slower 0.5 start speed, so only the sparkle is left after the daisy
			// lands.
			if(sr.GetComponent<ParticleSystem>()==null){
				sr.renderer.enabled=false;
			}else{
				sr.GetComponent<ParticleSystem>().startSpeed=0.5f;
			}
		}
		
		AudioSource audio = finalDaisy.GetComponent<AudioSource>();
		audio.PlayOneShot(levelUpSFX);
		
		
		iTween.RotateBy(finalDaisy,iTween.Hash("z",(-1.0f),"time",1.0f,"easetype","easeInOutExpo","onComplete","onCompleteTurnOffParticles","oncompletetarget",gameObject));
		// The bloom grows to 1.5 times its stored scale in 0.25 s, and onCompleteShrinkBloom
		// shrinks it back.
		iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x*1.5f,"y", bloomOriginalStartScale.y*1.5f,"time",0.25f,"easetype","easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", gameObject));
	}

	void onCompleteTurnOffParticles(){
		ParticleSystem objRefps=finalDaisy.GetComponentInChildren<ParticleSystem>();
		objRefps.enableEmission=false;
	}
	
	
	/// <summary>
	/// Returns the bloom to the scale stored in Start, then shows the page signs.
	/// </summary>
	void onCompleteShrinkBloom(){
		
		iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y,"time",0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", gameObject));
	}
	
	/// <summary>
	/// Swings both signs from the -180 set in Awake to upright. The next-page sign's completion
	/// callback stops its particles, and its sortingOrder of 99 makes those particles draw on top.
	/// </summary>
	void onCompleteShowSign(){
		iTween.RotateTo(prevPageSign, iTween.Hash("z", 0,"time",1.25f, "delay",0.25f,"easetype", "easeOutBack"));
		iTween.RotateTo(nextPageSign, iTween.Hash("z",0,"time",1.25f, "easetype", "easeOutBack", "oncomplete","turnOffNextPageParticles","oncompletetarget",gameObject));
		
		
		nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder=99;
	}
	
	void turnOffNextPageParticles(){
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate=0;
	}
	
	/// <summary>
	/// The coroutine is started by its string name so that stopLargeHint can stop it with
	/// StopCoroutine by name.
	/// </summary>
	void onCompleteHintDrop(){
		StartCoroutine("playLargeHintPrompt");
	}
	
	/// <summary>
	/// Rocks the hint between -10 and 10 degrees five times, 0.25 s apart, and sets it level. After
	/// a 1 s pause it starts itself again by name, so it keeps going until stopLargeHint stops it.
	/// </summary>
	IEnumerator playLargeHintPrompt() {
		
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", "z",-10.0f, "time", 0.25f,"easetype","easeOutQuad","islocal",false));

		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z", 10.0f, "time", 0.25f,"easetype","easeOutQuad","islocal",false));
		
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z",-10.0f, "time", 0.25f,"easetype","easeOutQuad","islocal",false));		
		
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z", 10.0f, "time", 0.25f,"easetype","easeOutQuad","islocal",false));
		
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z",-10.0f, "time", 0.25f,"easetype","easeOutQuad","islocal",false));
		
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z",0, "time", 0.12f,"easetype","easeOutQuad","islocal",false));

		yield return new WaitForSeconds(1.0f);
		
		StartCoroutine("playLargeHintPrompt");		
	}
	
	
	/// <summary>
	/// Stops the wobble loop, sets the hint level, and resets the timer and the one-time flag so
	/// the large hint can drop again after another idle period.
	/// </summary>
	public void stopLargeHint(){
		StopCoroutine("playLargeHintPrompt");
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z",0, "time", 0.12f,"easetype","easeOutQuad","islocal",false));
		largeHintTimer=0;
		largeHintPlayOnce=true;
		largeHintVisible=false;
	}


/// <summary>
/// In the editor, draws both daisies' waypoint paths as gizmos so they can be seen while the
/// waypoints are placed.
/// </summary>
void OnDrawGizmos(){
			iTween.DrawPath(daisy2Waypoints);
			iTween.DrawPath(daisy3Waypoints);
		}

}
