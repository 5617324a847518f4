/*
 * Runs an interactive storybook page where repeated taps raise a row of daisies, after which one
 * daisy is thrown and the page's navigation signs appear. A shared tapTimer drives it all:
 * idleDaisy, countUp and countDown each ease it and are started and stopped by name, so one of
 * them normally owns it at a time. Update turns its value into sprite frames and lights each daisy
 * once its threshold is crossed. Raising daisy7 starts gotoNextPage, which hands off through a
 * chain of iTween completion callbacks ending in the signs. Update also times a repeating tap
 * prompt and a large hint that drops after idle time and is pulled back when the scene menu opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Page9Controller : MonoBehaviour {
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
	Color textColor;
	public float fadeTextDuration=1.0f; 
	
	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;
	
	/// <summary>
	/// Gates tap handling and the prompt and hint timers in Update; set by Start and
	/// startButtercupCrying, cleared by checkTouch, countLevelProgress and gotoNextPage.
	/// </summary>
	[HideInInspector]
	public bool gameEnabled;
	
	
	public Animator armpatAnim;
	public Animator benHeadAnim;
	public Animator buttercupCry;
	/// <summary>
	/// Pool from which gotoNextPage picks the daisy to throw.
	/// </summary>
	public List<Animator> daisies;
	
	
	/// <summary>
	/// Count of completed pats; checkTouch compares it with totalPatCount-1 to pick the staying
	/// head dip, and countLevelProgress ends play when it equals totalPatCount (3, set in Awake).
	/// </summary>
	[HideInInspector]
	public int levelProgress;
	[HideInInspector]
	public int totalPatCount;
	
	public SpriteRenderer daisy1;
	public Sprite[] daisy1Sprites;
	public SpriteRenderer daisy2;
	public Sprite[] daisy2Sprites;
	public SpriteRenderer daisy3;
	public Sprite[] daisy3Sprites;
	public SpriteRenderer daisy4;
	public SpriteRenderer daisy5;
	public SpriteRenderer daisy6;
	public SpriteRenderer daisy7;
	
	/// <summary>
	/// Shared progress value, kept whole by casts in every writer; Update uses it as a frame index
	/// for daisy1 and, minus 11, for daisies 2 to 7.
	/// </summary>
	private float tapTimer;
	/// <summary>
	/// Set by a multi-tap and cleared at the end of countDown; idleDaisy keeps looping only while
	/// it is false.
	/// </summary>
	private bool currentlyTapping;
	/// <summary>
	/// Each flag makes its daisy light up, play particles and sound only once.
	/// </summary>
	private bool daisy1Raised=false;
	private bool daisy2Raised=false;
	private bool daisy3Raised=false;
	private bool daisy4Raised=false;
	private bool daisy5Raised=false;
	private bool daisy6Raised=false;
	private bool daisy7Raised=false;
	
	[HideInInspector]
	public float time;
	[HideInInspector]
	public float elapsedtime;	
	[HideInInspector]
	public bool playPrompt;
	public float playerPromptFirstWaitTime = 4.0f;
	public float playerPromptWaitTime = 8.0f;
	
	public GameObject playerPromptPrefab;
	public Transform playPromptPos;
	public VoiceoverTextController voiceoverText;
	
	public AudioSource daisyAudioSrc;
	public AudioClip daisyWobbleSFX;
	public AudioClip daisyLightUpSFX;
	
	private GameObject finalDaisy;
	/// <summary>
	/// Waypoints for the throw; gotoNextPage overwrites entry 0 with the chosen daisy's transform
	/// so the path starts where that daisy stands.
	/// </summary>
	public Transform[] finalDaisyPath;
	public AudioClip daisyThrowSFX;
	public AudioClip levelUpSFX;
	
	public GameObject bloom;
	public Transform BloomImageTransform;
	public GameObject largeHint;
	/// <summary>
	/// Arms the hint drop; cleared when the hint drops or the page ends, set again by stopLargeHint
	/// so the hint can drop after another full wait.
	/// </summary>
	private bool largeHintPlayOnce=true;
	private bool largeHintVisible;
	private float largeHintTimer;
	private float largeHintTimerMaxTime = 12.0f;
	public GameObject prevPageSign;
	public GameObject nextPageSign;
	/// <summary>
	/// Captured in Start so the bloom pulse can grow to 1.5 times and return to exactly this size.
	/// </summary>
	Vector2 bloomOriginalStartScale;	
	/// <summary>
	/// Raised when the hint drops; Update then watches the scene menu, even while paused, to pull
	/// the hint back when the menu opens.
	/// </summary>
	public bool checkForSceneMenu;
	SceneMenu sceneMenu;
	
	public static RuntimePlatform platform = Application.platform;
	
	void Awake(){
		Application.targetFrameRate=60;
		currentLanguage = Application.systemLanguage.ToString();
		totalPatCount = 3;
		
		// Both signs start upside down; onCompleteShowSign turns them back to 0 at the end of the
		// page.
		prevPageSign.transform.eulerAngles = new Vector3(0,0,180);
		nextPageSign.transform.eulerAngles = new Vector3(0,0,180);
		
		// The SceneMenu must sit on bloom or one of its parents for this lookup to find it.
		sceneMenu = bloom.GetComponentInParent<SceneMenu>();
		
		textColor.a=0.0f;
		textColor.r=255.0f;
		textColor.g=255.0f;
		textColor.b=255.0f;
		
	}
	
	IEnumerator Start(){
		// Waiting to the end of the first frame makes the analytics lookup run after that frame
		// has rendered.
		yield return new WaitForEndOfFrame();
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page9");
		
		// With a zero delay this coroutine also sets gameEnabled, so taps can be handled before
		// the one-second wait below finishes.
		StartCoroutine(startButtercupCrying(0.0f));
		// Started by name so countUp and countDown can stop it with StopCoroutine(string).
		StartCoroutine("idleDaisy");
		armpatAnim.SetBool("pat",true);
		
		bloomOriginalStartScale = bloom.transform.localScale;
		
		yield return new WaitForSeconds(1f);
		daisy1 = daisy1.GetComponent<SpriteRenderer>();
		daisy2 = daisy2.GetComponent<SpriteRenderer>();
		daisy3 = daisy3.GetComponent<SpriteRenderer>();
		daisy4 = daisy4.GetComponent<SpriteRenderer>();
		daisy5 = daisy5.GetComponent<SpriteRenderer>();
		daisy6 = daisy6.GetComponent<SpriteRenderer>();
		daisy7 = daisy7.GetComponent<SpriteRenderer>();
		
		voiceoverText.startVoiceoverTextAnim();
		gameEnabled=true;
	}
	void Update(){
		if(!DataManager.Instance.isPaused)
		{
			if(gameEnabled){
				if (Input.touchCount > 0){
					if (Input.GetTouch(0).phase == TouchPhase.Began){
						// A double or triple tap counts as active play: it postpones the prompt
						// and hint and makes idleDaisy stop after its current cycle.
						if(Input.GetTouch(0).tapCount > 1){
							elapsedtime=0.0f;
							largeHintTimer = 0.0f;
							currentlyTapping=true;
						}
						
						// The third tap of a burst starts the wobble sound, which
						// fadeOutDaisyWobbleSFX fades and rewinds when the touch ends.
						if(Input.GetTouch(0).tapCount == 3){
							
							daisyAudioSrc.Play();
						}
						
						// Every touch start, even a single tap, pushes tapTimer up through countUp
						// and makes the character look up.
						StartCoroutine("countUp");
						buttercupCry.SetBool("lookup",true);
						// daisy1 lights when tapTimer reaches its last frame index; with 10 frames
						// it lights at 9. The check runs only on touch start, so the count must
						// already be there when a tap lands.
						if(tapTimer >= daisy1Sprites.Length-1)
						{
							if(daisy1Raised==false){
								daisy1Raised=true;
								daisy1.sprite = daisy1Sprites[daisy1Sprites.Length-1];
								daisyRaisedPlayParticles(daisy1);
								AudioSource daisy1AudioSrc = daisy1.GetComponent<AudioSource>();
								daisy1AudioSrc.pitch = Random.Range(1.0f,1.2f);
								daisy1AudioSrc.PlayOneShot(daisyLightUpSFX);
							}
						}
						// The later flowers show frame tapTimer-11, so each lights once tapTimer
						// reaches its last frame index plus 11; they rise together and light on the
						// same tap, after the first.
						if(tapTimer >= daisy2Sprites.Length-1+11)
						{
							if(daisy2Raised==false){
								daisy2Raised=true;
								daisyRaisedPlayParticles(daisy2);
								AudioSource daisy2AudioSrc = daisy2.GetComponent<AudioSource>();
								daisy2AudioSrc.pitch = Random.Range(1.0f,1.2f);
								daisy2AudioSrc.PlayOneShot(daisyLightUpSFX);
							}
						}
						if(tapTimer >= daisy2Sprites.Length-1+11)
						{
							if(daisy3Raised==false){
								daisy3Raised=true;
								daisyRaisedPlayParticles(daisy3);
								AudioSource daisy3AudioSrc = daisy3.GetComponent<AudioSource>();
								daisy3AudioSrc.pitch = Random.Range(1.0f,1.2f);
								daisy3AudioSrc.PlayOneShot(daisyLightUpSFX);
							}
						}
						if(tapTimer >= daisy2Sprites.Length-1+11)
						{
							if(daisy4Raised==false){
								daisy4Raised=true;
								daisyRaisedPlayParticles(daisy4);
								AudioSource daisy4AudioSrc = daisy4.GetComponent<AudioSource>();
								daisy4AudioSrc.pitch = Random.Range(1.0f,1.2f);
								daisy4AudioSrc.PlayOneShot(daisyLightUpSFX);
							}
						}
						if(tapTimer >= daisy2Sprites.Length-1+11)
						{
							if(daisy5Raised==false){
								daisy5Raised=true;
								daisyRaisedPlayParticles(daisy5);
								AudioSource daisy5AudioSrc = daisy5.GetComponent<AudioSource>();
								daisy5AudioSrc.pitch = Random.Range(1.0f,1.2f);
								daisy5AudioSrc.PlayOneShot(daisyLightUpSFX);
							}
						}
						
						if(tapTimer >= daisy2Sprites.Length-1+11)
						{
							if(daisy6Raised==false){
								daisy6Raised=true;
								daisyRaisedPlayParticles(daisy6);
								AudioSource daisy6AudioSrc = daisy6.GetComponent<AudioSource>();
								daisy6AudioSrc.pitch = Random.Range(1.0f,1.2f);
								daisy6AudioSrc.PlayOneShot(daisyLightUpSFX);
							}   
						}
						
						if(tapTimer >= daisy2Sprites.Length-1+11)
						{
							if(daisy7Raised==false){
								daisy7Raised=true;
								daisyRaisedPlayParticles(daisy7);
								AudioSource daisy7AudioSrc = daisy7.GetComponent<AudioSource>();
								daisy7AudioSrc.pitch = Random.Range(1.0f,1.2f);
								daisy7AudioSrc.PlayOneShot(daisyLightUpSFX);
							}
						}
					}
				}
				
				// Lifting the finger lets the count drain back to zero, but only while it is below
				// the daisy3 threshold; once past it the progress stays.
				if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					if(tapTimer < daisy3Sprites.Length-1+11)                                                                                                    
					{
						StartCoroutine("countDown");
					}
				}
				
				
				// daisy1 follows tapTimer frame by frame and, beyond its last frame, keeps
				// whatever frame it last got.
				if((int)tapTimer <= daisy1Sprites.Length-1)
				{
					daisy1.sprite = daisy1Sprites[(int)tapTimer];
				}
				
				// Later daisies begin at 11, so the idle wobble, which never reaches 11, moves
				// only daisy1. The second test reduces to tapTimer <= Length + 2; with 20 frames,
				// tapTimer 11 to 22 shows frames 0 to 11.
				if((int)tapTimer >= 11 && (int)tapTimer+11 <= daisy2Sprites.Length+13)
				{
					daisy2.sprite = daisy2Sprites[(int)tapTimer-11];	
				}
				
				if((int)tapTimer >= 11 && (int)tapTimer+11 <= daisy3Sprites.Length+13)
				{
					daisy3.sprite = daisy3Sprites[(int)tapTimer-11];		
				}
				
				// daisy4 to daisy7 reuse the three sprite sets: daisy4 uses daisy1's, daisy5
				// daisy2's, daisy6 and daisy7 daisy3's.
				if((int)tapTimer >= 11 && (int)tapTimer+11 <= daisy1Sprites.Length+13)
				{
					daisy4.sprite = daisy1Sprites[(int)tapTimer-11];		
				}
				
				if((int)tapTimer >= 11 && (int)tapTimer+11 <= daisy2Sprites.Length+13)
				{
					daisy5.sprite = daisy2Sprites[(int)tapTimer-11];		
				}
				
				if((int)tapTimer >= 11 && (int)tapTimer+11 <= daisy3Sprites.Length+13)
				{
					daisy6.sprite = daisy3Sprites[(int)tapTimer-11];		
				}
				
				if((int)tapTimer >= 11 && (int)tapTimer+11 <= daisy3Sprites.Length+13)
				{
					daisy7.sprite = daisy3Sprites[(int)tapTimer-11];		
				}
				// Prompt and hint timers run only after the voiceover text has finished animating.
				if(voiceoverText.textAnimsComplete)
				{
					elapsedtime+=Time.deltaTime;
					if(elapsedtime>=playerPromptWaitTime && playPrompt)
					{
						elapsedtime =0.0f;
						// Spawned at playPromptPos and parented to its parent; a new one appears
						// every playerPromptWaitTime seconds until playPrompt is cleared.
						GameObject prompt = Instantiate (playerPromptPrefab, new Vector3 (playPromptPos.transform.position.x, playPromptPos.transform.position.y,playPromptPos.transform.position.z), Quaternion.identity) as GameObject;
						prompt.transform.parent = playPromptPos.gameObject.transform.parent;
					}
					
					largeHintTimer+=Time.deltaTime;
					// After largeHintTimerMaxTime (12 s) without a multi-tap, the hint drops to
					// the bloom image's height; its arrival starts the shake loop via
					// onCompleteHintDrop.
					if(largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce)
					{
						largeHintPlayOnce = false;
						Vector2 hintPos = BloomImageTransform.position;
						iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", hintPos.y,"time", 1.0f,"islocal",false,"easetype",iTween.EaseType.easeOutBack,"oncomplete","onCompleteHintDrop","oncompletetarget",gameObject));
						largeHintTimer = 0.0f;
						largeHintVisible = true;
						checkForSceneMenu = true;
					}
					else if (largeHintPlayOnce == false)
					{
						// While the hint is out its timer is held at zero, so it cannot drop again
						// until stopLargeHint re-arms it.
						largeHintTimer = 0.0f;
					}
				}
			}
			else
			{
				// Holding elapsedtime at the first wait means, if play resumes without a reset,
				// the first prompt comes after 8 - 4 = 4 seconds with the defaults.
				elapsedtime = playerPromptFirstWaitTime;
				largeHintTimer =0.0f;
			}
		}
		// Outside the pause test, so opening the scene menu stops the shake and returns the hint
		// to BloomManager's stored position even while paused.
		if(checkForSceneMenu && sceneMenu.scrollMenuOpen)
		{
			checkForSceneMenu = false;
			stopLargeHint();
			iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y,"time", 1.0f,"islocal",false,"easetype",iTween.EaseType.easeInBack,"oncomplete","completedLargeHintReset","oncompletetarget",gameObject));
		}
	}
	
	/// <summary>
	/// Completion target of the hint's return move; makes the hint's Button clickable again.
	/// </summary>
	void completedLargeHintReset()
	{
		largeHint.GetComponent<Button>().enabled = true;
	}
	/// <summary>
	/// Stops the other tapTimer writers and the wobble fade, then eases tapTimer upward over about
	/// 0.4 seconds (speed 2.5 per second).
	/// </summary>
	IEnumerator countUp(){
		
		StopCoroutine("idleDaisy");
		StopCoroutine("countDown");
		StopCoroutine("fadeOutDaisyWobbleSFX");
		float time = 0.4f;
		float speed = 1.0f / time;
		float endTimer = tapTimer +5f;
		float t = 0;
		
		while(t<1){
			float currTimer = Mathf.SmoothStep(tapTimer,endTimer,t);
			
			// Casting to int each frame and then easing from that new value makes the count climb
			// in whole steps toward endTimer, the starting value plus 5.
			tapTimer = (int)currTimer;
			// Head angle eases from tapTimer*0.01 toward endTimer*0.02 at twice the count's pace,
			// clamped to 0..1; from a count of 0 it heads toward 0.1.
			float rotate =  Mathf.Clamp(Mathf.SmoothStep((tapTimer*.01f),endTimer*.02f,t*2f),0.0f,1.0f);
			buttercupCry.SetFloat("lookupfloat",rotate);
			yield return 0;
			t+=Time.deltaTime * speed;
		}
	}
	
	IEnumerator countDown(){
		// The quarter-second wait lets a quick next tap, whose countUp stops this coroutine by
		// name, cancel the drain before it begins.
		yield return new WaitForSeconds(0.25f);
		buttercupCry.enabled = true;
		StartCoroutine("fadeOutDaisyWobbleSFX");
		StopCoroutine("countUp");
		float time = 0.5f;
		float speed = 1.0f / time;
		float endTimer = tapTimer ;
		float t = 0;
		
		while(t<1){
			// Falls linearly from the captured start to 0 over 0.5 seconds; 12 is near 6 at the
			// midpoint, each step truncated.
			float currTimer = Mathf.Lerp(endTimer,0f,t);
			
			tapTimer = (int)currTimer;
			// Reading lookupfloat back each frame makes the head angle fall faster than linear,
			// reaching 0 with the count.
			float rotate =  Mathf.Clamp(Mathf.Lerp(buttercupCry.GetFloat("lookupfloat"),0.0f,t),0.0f,1.0f);
			buttercupCry.SetFloat("lookupfloat",rotate);
			yield return 0;
			t+=Time.deltaTime * speed;
		}
		// Clearing currentlyTapping before restarting idleDaisy lets its loop keep repeating.
		buttercupCry.SetBool("lookup",false);
		currentlyTapping = false;
		StopCoroutine("countDown");
		StartCoroutine("idleDaisy");
		
	}
	
	/// <summary>
	/// Wakes the daisy's Animator, sends a particle trail along its path and sets the trail's
	/// particles to sorting order 40. Raising daisy7, which Update does on the same tap as daisies
	/// 2 to 6, ends the page.
	/// </summary>
	void daisyRaisedPlayParticles(SpriteRenderer inputSprite){
		inputSprite.GetComponentInParent<Animator>().enabled=true;
		Page9MoveParticleAlongPath particleAlongPathScript = inputSprite.GetComponent<Page9MoveParticleAlongPath>();
		if(particleAlongPathScript!=null){
			particleAlongPathScript.playMoveAlongPath();	
		}
		
		ParticleSystem[] daisyParticles = particleAlongPathScript.clonedTrail.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem daisyParticle in daisyParticles) {
			daisyParticle.renderer.sortingOrder = 40; 
		} 
		if(inputSprite == daisy7){
			StartCoroutine(gotoNextPage());
			armpatAnim.SetTrigger("ended");
		}
	}
	/// <summary>
	/// Resting wobble: tapTimer rises 0 to 10 in about 0.67 s, eases back in 0.5 s, pauses 0.5 s
	/// and repeats; the loop test runs only after a full cycle.
	/// </summary>
	IEnumerator idleDaisy(){
		StopCoroutine("countUp");
		StopCoroutine("countDown");
		do{
			float time = 1.0f;
			float speed =1.0f/time;
			
			float t =0;
			while(t<1){
				float daisyTap = Mathf.Lerp(0.0f,10.0f,t);
				tapTimer = (int)daisyTap;
				yield return 0;
				t+=Time.deltaTime* (speed*1.5f);
			}
			
			t =0;
			while(t<1){
				float daisyTap = Mathf.SmoothStep(10.0f,0.0f,t);
				tapTimer = (int)daisyTap;
				yield return 0;
				t+=Time.deltaTime* (speed*2.0f);
			}
			yield return new WaitForSeconds(0.5f);
		}
		while (currentlyTapping == false);
	}
	
	/// <summary>
	/// Plays the clip on this object's AudioSource only when the voice-over setting is on.
	/// </summary>
	void playVoiceover(AudioClip inputAudio){
		if(DataManager.Instance.getVoiceOver()){
			audio.clip = inputAudio;
			audio.Play();
		}
	}
	/// <summary>
	/// After waitTime, moves the text's alpha from startLevel to endLevel over time seconds,
	/// keeping its colour channels.
	/// </summary>
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time,float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		float t = 0;
		while(t<1){
			float textLevel = Mathf.Lerp(startLevel,endLevel,t);
			textElement.color = new Color (textElement.color.r,textElement.color.g,textElement.color.b,textLevel);
			yield return 0;
			t+=Time.deltaTime * speed;
		}
	}
	
	/// <summary>
	/// Same alpha fade as FadeText, applied to a sprite.
	/// </summary>
	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time,float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		float t = 0;
		while(t<1){
			float textLevel = Mathf.Lerp(startLevel,endLevel,t);
			inputSprite.color = new Color (inputSprite.color.r,inputSprite.color.g,inputSprite.color.b,textLevel);
			yield return 0;
			t+=Time.deltaTime * speed;
		}
	}
	
	/// <summary>
	/// Fades the texts one after another, each over the full time, so the run takes about Length
	/// times time after waitTime.
	/// </summary>
	IEnumerator FadeTextArray(Text[] textElements, float startLevel,float endLevel , float time,float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		for(int i =0;i<textElements.Length;i++)
		{
			#region fade from some point
			float t = 0;
			while(t<1){
				float textLevel = Mathf.Lerp(startLevel,endLevel,t);
				textElements[i].color = new Color (textElements[i].color.r,textElements[i].color.g,textElements[i].color.b,textLevel);
				yield return 0;
				t+=Time.deltaTime * speed;
			}
			#endregion
			yield return new WaitForSeconds(0.0f);
		}
	}
	/// <summary>
	/// Tests a 0.1-unit circle at the world point; only a collider named "head" counts. At
	/// levelProgress 2 of the default 3 the staying head dip is used.
	/// </summary>
	void checkTouch(Vector2 pos){
		var wp = Camera.main.ScreenToWorldPoint(pos);
		Vector2 touchPos = new Vector2(wp.x,wp.y);
		var hit = Physics2D.OverlapCircle(touchPos, 0.1f);
		if(hit){
			if (hit.name =="head"){
				gameEnabled=false;
				if(levelProgress<totalPatCount-1){
					benHeadAnim.SetTrigger("headdip");
				}else{
					benHeadAnim.SetTrigger("headdipstay");
				}
				StartCoroutine(delayArmPat());
				buttercupCry.GetComponent<Page9CharacterController>().patEnded=true;
				playPrompt =false;
			}
		}
	}
	
	/// <summary>
	/// The arm pat resumes half a second after the head dip.
	/// </summary>
	IEnumerator delayArmPat(){
		yield return new WaitForSeconds(0.5f);
		armpatAnim.SetBool("pat",true);
	}
	/// <summary>
	/// Fires only when progress equals totalPatCount; turning off the character's collider makes
	/// further touches miss it.
	/// </summary>
	void countLevelProgress(){
		levelProgress++;
		if(levelProgress == totalPatCount){
			gameEnabled = false;
			buttercupCry.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	
	IEnumerator gotoNextPage(){
		//disable hint
		largeHintTimer = 0;
		largeHintPlayOnce = false;
		gameEnabled=false;
		// After 2 seconds, waits frame by frame while paused or until the voiceover text finishes.
		yield return new WaitForSeconds(2f);
		
		do
		{
			yield return false;
		}
		while(DataManager.Instance.isPaused || voiceoverText.textAnimsComplete==false);
		// Integer Random.Range excludes the upper bound, so any index 0..Count-1 can be picked;
		// the Animator is turned off so it stops driving the daisy while iTween moves it.
		finalDaisy = daisies[Random.Range(0,daisies.Count)].gameObject;
		finalDaisy.GetComponent<Animator>().enabled = false;
		finalDaisyPath[0] = finalDaisy.transform;
		throwFinalDaisy();
	}
	
	/// <summary>
	/// Starts a crying round after inputDelay: resets patEnded, turns prompts on with elapsedtime 0
	/// and re-enables play.
	/// </summary>
	public IEnumerator startButtercupCrying(float inputDelay){
		yield return new WaitForSeconds(inputDelay);
		buttercupCry.SetBool("cry",true);
		buttercupCry.GetComponent<Page9CharacterController>().patEnded = false;
		playPrompt = true;
		elapsedtime = 0;
		gameEnabled = true;
	}
	/// <summary>
	/// Adds a new AudioSource to this GameObject on each call, configured from the arguments; the
	/// caller holds the returned reference.
	/// </summary>
	AudioSource AddAudio (AudioClip clip, bool loop, bool playAwake, float vol) {
		AudioSource newAudio = gameObject.AddComponent<AudioSource>() as AudioSource;
		newAudio.clip =clip;
		newAudio.loop = loop;
		newAudio.playOnAwake = playAwake;
		newAudio.volume = vol;
		return newAudio;
	}
	
	/// <summary>
	/// Does nothing until gotoNextPage has chosen finalDaisy. Lifts its sprites and particles to
	/// sorting order 50, reverses and boosts the particle stream, then moves it along
	/// finalDaisyPath over 1.5 s while spinning one full turn over 2 s.
	/// </summary>
	public void throwFinalDaisy(){
		
		if(finalDaisy){
			SpriteRenderer[] finalDaisyRenderer = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer childSprites in finalDaisyRenderer){
				childSprites.sortingOrder = 50; 
			} 
			ParticleSystem dSystem = finalDaisy.GetComponentInChildren<ParticleSystem>();
			dSystem.startSpeed = dSystem.startSpeed *-1;
			dSystem.emissionRate = 200;
			dSystem.maxParticles = 10000;
			dSystem.renderer.sortingOrder = 50;
			
			AudioSource finalDaisyAudioSrc = finalDaisy.GetComponent<AudioSource>();
			finalDaisyAudioSrc.PlayOneShot(daisyThrowSFX);
			iTween.MoveTo(finalDaisy,iTween.Hash("path",finalDaisyPath,"movetopath",true,"time",1.5f,"easetype",iTween.EaseType.linear,"oncomplete","onCompleteFinalDaisyThrow","oncompletetarget",gameObject));
			iTween.RotateBy (finalDaisy, iTween.Hash("z",-1.0f,"islocal",true,"time",2.0f,"easetype",iTween.EaseType.easeInOutQuad) );
		}
	}
	/// <summary>
	/// Runs when the throw ends: hides child sprites without particles, slows the particles, spins
	/// one more turn before emission stops and pulses the bloom to 1.5 times its Start scale.
	/// </summary>
	void onCompleteFinalDaisyThrow(){
		SpriteRenderer[] finalDaisyRenderer = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer childSprites in finalDaisyRenderer){
			if(childSprites.GetComponent<ParticleSystem>()==null){
				childSprites.renderer.enabled=false;
			}else{
				childSprites.GetComponent<ParticleSystem>().startSpeed = 0.5f;
			}
		}
		AudioSource finalDaisyAudioSrc = finalDaisy.GetComponent<AudioSource>();
		finalDaisyAudioSrc.PlayOneShot(levelUpSFX);
		iTween.RotateBy (finalDaisy, iTween.Hash("z",-1,"time",1,"easetype",iTween.EaseType.easeInOutExpo,"onComplete","onCompleteTurnOffParticles","oncompletetarget",gameObject) );
		iTween.ScaleTo (bloom, iTween.Hash("x",bloomOriginalStartScale.x*1.5f,"y",bloomOriginalStartScale.y*1.5f,"time",0.25f,"easetype",iTween.EaseType.easeInQuad,"oncomplete","onCompleteShrinkBloom","oncompletetarget",gameObject) );
	}
	
	void onCompleteTurnOffParticles(){
		ParticleSystem dSystem = finalDaisy.GetComponentInChildren<ParticleSystem>();
		dSystem.enableEmission=false;  
	}
	/// <summary>
	/// Second half of the bloom pulse; its completion reveals the signs.
	/// </summary>
	void onCompleteShrinkBloom(){
		iTween.ScaleTo (bloom.gameObject, iTween.Hash("x",bloomOriginalStartScale.x,"y",bloomOriginalStartScale.y,"time",0.25f,"easetype",iTween.EaseType.easeOutQuad,"oncomplete","onCompleteShowSign","oncompletetarget",gameObject) );
	}
	/// <summary>
	/// Turns both signs upright from the 180 degrees set in Awake, the previous sign 0.25 s later;
	/// sorting order 99 lifts the next sign's particles above the earlier orders.
	/// </summary>
	void onCompleteShowSign(){
		iTween.RotateTo (prevPageSign, iTween.Hash("z",0,"time",1.25f,"delay",0.25f,"easetype",iTween.EaseType.easeOutBack));
		iTween.RotateTo (nextPageSign, iTween.Hash("z",0,"time",1.25f,"easetype",iTween.EaseType.easeOutBack,"oncomplete","turnOffNextPageParticles","oncompletetarget",gameObject));
		nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
	}
	/// <summary>
	/// Stops new particles on the next sign once it is upright.
	/// </summary>
	void turnOffNextPageParticles(){
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;
	}
	
	void onCompleteHintDrop()
	{
		StartCoroutine("playLargeHintPrompt"); 
	}
	
	/// <summary>
	/// Shakes the hint between -10 and 10 degrees five times, settles it at 0, waits a second and
	/// restarts itself by name, looping until stopLargeHint stops it.
	/// </summary>
	IEnumerator playLargeHintPrompt(){
		
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z", -10, "time", 0.25f,"easetype",iTween.EaseType.easeOutQuad,"islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z", 10, "time", 0.25f,"easetype",iTween.EaseType.easeOutQuad,"islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z", -10, "time", 0.25f,"easetype",iTween.EaseType.easeOutQuad,"islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z", 10, "time", 0.25f,"easetype",iTween.EaseType.easeOutQuad,"islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z", -10, "time", 0.25f,"easetype",iTween.EaseType.easeOutQuad,"islocal",false));
		yield return new WaitForSeconds(0.25f);
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z", 0, "time", 0.12f,"easetype",iTween.EaseType.easeOutQuad,"islocal",false));
		
		yield return new WaitForSeconds(1.0f);
		StartCoroutine("playLargeHintPrompt");
	}
	
	/// <summary>
	/// Stops the shake, levels the hint and re-arms the drop so another full wait can bring it
	/// back.
	/// </summary>
	public void stopLargeHint()
	{
		StopCoroutine("playLargeHintPrompt");
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt","z", 0, "time", 0.12f,"easetype",iTween.EaseType.easeOutQuad,"islocal",false));
		largeHintTimer = 0f;
		largeHintPlayOnce = true;
		largeHintVisible = false;
	}
	
	/// <summary>
	/// Fades daisyAudioSrc to silence over 0.3 s, then restores full volume, sets the wobble clip
	/// again and stops it, so the next triple tap plays it from the start.
	/// </summary>
	IEnumerator fadeOutDaisyWobbleSFX()
	{
		
		AudioSource audioSource = daisyAudioSrc;
		AudioClip clip = daisyWobbleSFX;
		float time = 0.3f;
		float speed = 1.0f / time;
		float startLevel = audioSource.volume;
		float endLevel = 0.0f;
		float t = 0;
		while(t<1){
			float v = Mathf.Lerp(startLevel,endLevel,t);
			audioSource.volume = v;
			yield return 0;
			t+=Time.deltaTime * speed;
		}
		audioSource.volume = 1.0f;
		audioSource.clip = null;
		audioSource.clip = clip;
		audioSource.Stop();
	}
}
