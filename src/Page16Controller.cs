/*
 * Runs an interactive story page: taps on Buttercup throw three daisies along iTween paths, taps
 * on the two swing seats send her to fix them, and public coroutines spawn ground and vine daisies
 * before a final daisy flies to the bloom and the page signs swing into view. Update reads one
 * touch or mouse click per frame and raycasts it in checkTouch. That method checks shared counters
 * (countClicks, countSeatRightTouches, seatLiftsCounter) and the fixSwingEnable flag on
 * Buttercup's Page16CharacterController to decide which taps count. Touch is switched off after
 * each accepted action. Finished tweens lead into the next step through iTween oncomplete
 * callbacks named by string, so renaming those methods breaks the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Page16Controller : MonoBehaviour {

	public GoogleAnalyticsV3 ga;
	
	private float origXPos;
	private float origAspect,cameraAspect;
	string currentLanguage;
	
    public Text textLine1,textLine2,textLine3,textLine4,textLine5,textLine6,textLine7,textLine8;
    private Color textColor;
	
    public AudioClip VoiceOver1,VoiceOver2;
    public Animator buttercupAnim;
    public Animator seatRightAnim;
    public Collider2D seatRightCollider;
    public Collider2D seatRightTrigger1,seatRightTrigger2;
    public Animator seatLeftAnim;
    public Collider2D seatLeftCollider;
    public Collider2D seatLeftTrigger;
    /// <summary>
    /// While this is below 1, a right-seat tap plays the turn-then-lift sequence instead of a walk;
    /// nothing in this class changes it.
    /// </summary>
    [HideInInspector]public int seatLiftsCounter;
    [HideInInspector]public GameObject targetSeat;
    public BoxCollider2D bag;
    /// <summary>
    /// Number of Buttercup taps: the second and third each start a throw, and a count of 3 also
    /// moves the prompt from Buttercup to the seats.
    /// </summary>
    [HideInInspector]public int countClicks;
    public GameObject throwDaisyInHand1, throwDaisyInHand2, throwDaisyInHand3;
    public BoxCollider2D buttercupStop;

    public GameObject throwPath1Daisy;
    public Transform[] throwPath1;
    public Animator throwPath1Anim;
    public GameObject throwPath2Daisy;
    public Transform[] throwPath2;
    public Animator throwPath2Anim;
    public GameObject throwPath3Daisy;
    public Transform[] throwPath3;  
    public Animator throwPath3Anim;
    /// <summary>
    /// Set on the third Buttercup tap so that later taps on her no longer count.
    /// </summary>
    private bool throwComplete;
    public BoxCollider2D secondSeatCollider;
    
    [HideInInspector] public List<GameObject> daisyVines;
    public Transform daisiesVinesParentBackLeft;
    public GameObject daisiesVinesBackLeft;
    public Transform daisiesVinesParentBackRight;
    public GameObject daisiesVinesBackRight;
    public Transform daisiesVinesParentFront;
    public GameObject daisiesVinesFrontLeft;
    public GameObject daisiesVinesFrontRight;
    public List<GameObject> daisiesGround;
    public Transform daisiesGroundParent;
    public ParticleSystem[] allParticles;
    [HideInInspector]public bool touchEnabled;

    /// <summary>
    /// Prompt countdown in seconds, compared against playerPromptWaitTime in Update.
    /// </summary>
    [HideInInspector]public float elapsedtime;
    [HideInInspector]public bool playPrompt = true;
    public float playerPromptFirstWaitTime = 4f;
    public float playerPromptWaitTime = 8f;
    public GameObject playerPromptPrefab;
    private Transform promptPos;
    /// <summary>
    /// Holds the left seat transform, then the right one, both added in Awake; prompts pick one of
    /// them at random.
    /// </summary>
    [HideInInspector] public List<Transform> seatsPos;

    public VoiceoverTextController voiceoverText;
    public    float fadeTextDuration =1f;

    public AudioClip playgroundBackgroundSFX;
    public AudioClip flingDaisySFX;
    public AudioClip connectSwingSFX;
    public AudioClip groundDaisiesSFX;

    public GameObject finalDaisy;
    public Transform[] finalDaisyPath;
    public GameObject bloom;
    public Transform BloomImageTransform;
    private Vector2 bloomOriginalStartScale;
    public AudioClip daisyThrowSFX;
    public AudioClip levelUpSFX;
    public GameObject largeHint;
    private bool largeHintVisible = false;
    /// <summary>
    /// Counts idle seconds up to largeHintTimerMaxTime before the large hint drops; while
    /// largeHintPlayOnce is false it is held at 0 until stopLargeHint resets both.
    /// </summary>
    private float largeHintTimer = 0;
    private bool largeHintPlayOnce = true;
    private float largeHintTimerMaxTime = 12f;
    public GameObject prevPageSign;
    public GameObject nextPageSign;

    /// <summary>
    /// Right-seat taps made after the third Buttercup tap; at 2 the right seat's collider is
    /// switched off.
    /// </summary>
    private int countSeatRightTouches;
    
    /// <summary>
    /// Set when the large hint drops; Update then watches for the scene menu opening so it can pull
    /// the hint back.
    /// </summary>
    public bool checkForSceneMenu;
    private SceneMenu sceneMenu;
    
    //Platforms
    public static RuntimePlatform platform = Application.platform;
    
	void Awake(){
        Application.targetFrameRate = 60;
        
        //clean slate to make sure pasrticles are off!
        for (int i = allParticles.Length - 1; i >= 0; --i) {
            ParticleSystem myParticle = allParticles[i];
            myParticle.enableEmission = false;
            myParticle.Clear();
        }
        //Get the current language according to unity
        currentLanguage = Application.systemLanguage.ToString();
        // Both signs start turned upside down; onCompleteShowSign rotates them back to 0 once the
        // page ends.
        nextPageSign.transform.eulerAngles = prevPageSign.transform.eulerAngles = new Vector3(0, 0, -180);
        // The scroll menu is found among the bloom's parents; Update polls its scrollMenuOpen
        // flag.
        sceneMenu = bloom.GetComponentInParent<SceneMenu>();
        
        daisyVines.Add(daisiesVinesBackLeft);
        daisyVines.Add(daisiesVinesBackRight);
        daisyVines.Add(daisiesVinesFrontLeft);
        daisyVines.Add(daisiesVinesFrontRight);

        // The seats form a pool: the prompt picks an index with Random.Range(0, Count), which here
        // is 0 or 1.
        seatsPos.Add(seatLeftCollider.transform);
        seatsPos.Add(seatRightCollider.transform);

        textColor.a = 0;
        textColor.r = 255;
        textColor.g = 255;
        textColor.b = 255;

        // The throw daisies rest at half scale; each throwAnim grows its daisy to 1 while it
        // flies.
        throwPath1Daisy.transform.localScale = throwPath2Daisy.transform.localScale = throwPath3Daisy.transform.localScale = new Vector3(0.5f, 0.5f, 1);

    }
    private IEnumerator Start() {
        // Waiting to the end of the first frame lets other scene objects run their own Start
        // before the analytics object is looked up.
        yield return new WaitForEndOfFrame();
        ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
        ga.LogScreen("Page16");
        
        // Saved once so that the bloom pulse after the final daisy returns to exactly this scale.
        bloomOriginalStartScale = bloom.transform.localScale;
        foreach (ParticleSystem ps in allParticles) {
            // Emission was turned off and cleared in Awake; it resumes here.
            ps.enableEmission =true;
        }
        yield return new WaitForSeconds(1f);
        
        SoundManager.Instance.PlayRandomSfx(playgroundBackgroundSFX,false,1,1,true);
        voiceoverText.startVoiceoverTextAnim();

        buttercupAnim.SetFloat("speed",-1);
        // While this is false, Update ignores taps and holds both hint timers.
        touchEnabled = false;

        //hide throw daisies from player
        throwDaisyInHand1.renderer.enabled = false;
        throwDaisyInHand2.renderer.enabled = false;
        throwDaisyInHand3.renderer.enabled = false;
    }
    
    void Update(){
        // Taps and hint timers freeze while the game is paused; the scene-menu check further down
        // runs either way.
        if (!DataManager.Instance.isPaused) {
            if (touchEnabled) {
                // Touch devices use only the first touch, in its Began phase; the Windows editor
                // uses the left mouse button instead. Other platforms take no input here.
                if(platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {
                    if(Input.touchCount > 0) {
                        if(Input.GetTouch(0).phase == TouchPhase.Began) {
                            checkTouch(Input.GetTouch(0).position);
                        }
                    }
                }else if(platform == RuntimePlatform.WindowsEditor) {
                    if(Input.GetMouseButtonDown(0)) {
                        checkTouch(Input.mousePosition);
                    }
                }


                // Prompts count down only after the voiceover text has finished animating.
                if (voiceoverText.textAnimsComplete) {
                    //Player is allowed to click buttercup for clues
                    elapsedtime += Time.deltaTime;
                    if (elapsedtime >= playerPromptWaitTime && playPrompt) {
                        elapsedtime = 0;
                        Transform targetCharacter = buttercupAnim.transform;
                        //click buttercup
                        if (countClicks < 3 && !buttercupAnim.GetComponent<Page16CharacterController>().fixSwingEnable) {
                            targetCharacter = buttercupAnim.transform;
                        }//click either seat
                        else if (countClicks == 3 && buttercupAnim.GetComponent<Page16CharacterController>().fixSwingEnable) {
                            int rand = Random.Range(0, seatsPos.Count);
                            targetCharacter = seatsPos[rand];
                        }

                        // The prompt is parented to its target while keeping its world position,
                        // so it follows the character or seat.
                        GameObject newPrompt = Instantiate(playerPromptPrefab, new Vector3(targetCharacter.position.x, targetCharacter.position.y, targetCharacter.position.z), Quaternion.identity) as GameObject;
                        newPrompt.transform.SetParent(targetCharacter, true);
                    }  
                    
                    //LARGE item prompt
                    largeHintTimer += Time.deltaTime;
                    // The hint drops once, after 12 s without it showing; from then on the else
                    // branch pins the timer at 0 until stopLargeHint sets largeHintPlayOnce back
                    // to true.
                    if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce) {
                        largeHintPlayOnce = false;
                        Vector2 hintPos = BloomImageTransform.position;
                        // The hint falls to the bloom image's height, and when it lands
                        // onCompleteHintDrop starts the shake loop.
                        iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", hintPos.y, "time", 1f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", gameObject));
                        largeHintTimer = 0;
                        largeHintVisible = true;
                        checkForSceneMenu = true;
                    } else if (!largeHintPlayOnce) {
                        largeHintTimer = 0;
                    }
                } else {
                    // Parking the timer at the first-wait value instead of 0 shortens the first
                    // delay: with the defaults 4 and 8, the first prompt appears 4 s after waiting
                    // ends, and later prompts come every 8 s.
                    elapsedtime = playerPromptFirstWaitTime;
                    largeHintTimer = 0;
                }
            }else {
                elapsedtime = playerPromptFirstWaitTime;
                largeHintTimer = 0;
            }
        }
        // If the scene menu opens while the hint is out, the shake stops, the hint moves back to
        // the BloomManager's stored position, and its button is re-enabled when that move ends.
        if (checkForSceneMenu && sceneMenu.scrollMenuOpen) {
            checkForSceneMenu = false;
            stopLargeHint();
            iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", gameObject));
        }
	}

    void completedLargeHintReset() {
        largeHint.GetComponent<Button>().enabled = true;
    }
	
	/// <summary>
	/// Plays only when voiceover is switched on in DataManager; the clip replaces whatever this
	/// object's AudioSource held.
	/// </summary>
	void playVoiceover(AudioClip inputAudio){
		if (DataManager.Instance.getVoiceOver()){
            audio.clip = inputAudio;
            audio.Play();
		}
    }

    /// <summary>
    /// Waits waitTime, then lerps alpha from startLevel toward endLevel while keeping RGB, with t
    /// growing by deltaTime/time each frame; for example, a time of 1 at 60 fps gives steps of
    /// about 0.0167 over roughly 60 frames.
    /// </summary>
    IEnumerator FadeText(Text textElement, float startLevel, float endLevel,float time, float waitTime){
        yield return new WaitForSeconds(waitTime);
        
        // fading speed
        float speed = 1.0F / time;
        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) {
            float level = Mathf.Lerp(startLevel, endLevel, t);
            textElement.color = new Color(textElement.color.r,textElement.color.g,textElement.color.b, level);
            yield return 0;
        }
        
    }

    /// <summary>
    /// The same timed alpha lerp as FadeText, applied to a SpriteRenderer.
    /// </summary>
    IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel,float time, float waitTime){
        yield return new WaitForSeconds(waitTime);
        
        // fading speed
        float speed = 1.0F / time;
        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) {
            float level = Mathf.Lerp(startLevel, endLevel, t);
            inputSprite.color = new Color(inputSprite.color.r,inputSprite.color.g,inputSprite.color.b, level);
            yield return 0;
        }
        
    }

    //Using fade in and out
    IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel,float time, float waitTime){
        yield return new WaitForSeconds(waitTime);
        
        // fading speed
        float speed = 1.0F / time;
        // Fades the elements one after another, not together: each takes the full time, so n
        // elements need about n times time after the initial wait.
        for (int i = 0; i < textElements.Length; i++)
        {
            for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
            {
                float level = Mathf.Lerp(startLevel, endLevel, t);
                textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, level);
                yield return 0;
            }
            yield return new WaitForSeconds(0);
        }

    }

    /// <summary>
    /// Draws each throw path that is set, as editor gizmos.
    /// </summary>
    void OnDrawGizmos(){
		if (throwPath1 != null && throwPath1.Length>0) {
			iTween.DrawPath(throwPath1);
		}
		if (throwPath2 != null && throwPath2.Length>0) {
			iTween.DrawPath(throwPath2);
		}
		if (throwPath3 != null && throwPath3.Length>0) {
			iTween.DrawPath(throwPath3);
		}
	}

    /// <summary>
    /// Flies the first daisy along throwPath1 at constant speed in 1.5 s. Meanwhile it grows from
    /// the 0.5 scale set in Awake to 1 and spins one full turn over 2 s, so the spin runs 0.5 s
    /// past landing. throw1Complete runs when it arrives.
    /// </summary>
    public void throwAnim1(){

        throwPath1Daisy.GetComponent<AudioSource>().PlayOneShot(flingDaisySFX);

        float animationTime = 1.5f;
        iTween.MoveTo(throwPath1Daisy, iTween.Hash("path", throwPath1, "movetopath", true, "axis", "z", "time", animationTime, "easetype", "linear", "oncomplete", "throw1Complete", "oncompletetarget", gameObject));
        iTween.RotateBy(throwPath1Daisy, iTween.Hash("z", 1f, "islocal", true, "time", animationTime + 0.5f, "easetype", "easeInOutQuad"));
        iTween.ScaleTo(throwPath1Daisy, iTween.Hash("x", 1f, "y", 1f, "z", 1, "time", animationTime, "easetype", "linear"));

	}

	/// <summary>
	/// Same as throwAnim1, but on path 2, spinning the opposite way, and ending in throw2Complete.
	/// </summary>
	public void throwAnim2(){
        throwPath2Daisy.GetComponent<AudioSource>().PlayOneShot(flingDaisySFX);

        float animationTime = 1.5f;
        iTween.MoveTo(throwPath2Daisy, iTween.Hash("path", throwPath2, "movetopath", true, "axis", "z", "time", animationTime, "easetype", "linear", "oncomplete", "throw2Complete", "oncompletetarget", gameObject));
        iTween.RotateBy(throwPath2Daisy, iTween.Hash("z", -1f, "islocal", true, "time", animationTime + 0.5f, "easetype", "easeInOutQuad"));
        iTween.ScaleTo(throwPath2Daisy, iTween.Hash("x", 1f, "y", 1f, "z", 1, "time", animationTime, "easetype", "linear"));
        
    }
    
    /// <summary>
    /// Same as throwAnim1, but on path 3, ending in throw3Complete.
    /// </summary>
    public void throwAnim3(){
        throwPath3Daisy.GetComponent<AudioSource>().PlayOneShot(flingDaisySFX);

        float animationTime = 1.5f;
        iTween.MoveTo(throwPath3Daisy, iTween.Hash("path", throwPath3, "movetopath", true, "axis", "z", "time", animationTime, "easetype", "linear", "oncomplete", "throw3Complete", "oncompletetarget", gameObject));
        iTween.RotateBy(throwPath3Daisy, iTween.Hash("z", 1f, "islocal", true, "time", animationTime + 0.5f, "easetype", "easeInOutQuad"));
        iTween.ScaleTo(throwPath3Daisy, iTween.Hash("x", 1f, "y", 1f, "z", 1, "time", animationTime, "easetype", "linear"));
        
    }

        //no playpause
	private void throw1Complete(){
        // Pitch varies between 0.9 and 1.1 so repeated level-up sounds differ; then the daisy's
        // animator unravels and Buttercup's collider is switched back on.
        AudioSource daisyAudio = throwPath1Daisy.GetComponent<AudioSource>();
        daisyAudio.pitch = Random.Range(0.9f,1.1f);
        daisyAudio.PlayOneShot(levelUpSFX);
		throwPath1Anim.SetTrigger ("unravel");
		//enable buttercup collider
		buttercupAnim.collider2D.enabled = true;
	}

    //no playpause
    private void throw2Complete(){
        AudioSource daisyAudio = throwPath2Daisy.GetComponent<AudioSource>();
        daisyAudio.pitch = Random.Range(0.9f,1.1f);
        daisyAudio.PlayOneShot(levelUpSFX);
		throwPath2Anim.SetTrigger ("unravel");
		//enable buttercup collider
		buttercupAnim.collider2D.enabled = true;
	}
    //no playpause
    private void throw3Complete(){
        // Unlike the first two landings, the third leaves Buttercup's collider as it is.
        AudioSource daisyAudio = throwPath3Daisy.GetComponent<AudioSource>();
        daisyAudio.pitch = Random.Range(0.9f,1.1f);
        daisyAudio.PlayOneShot(levelUpSFX);
        throwPath3Anim.SetTrigger ("unravel");

    }

    private void checkTouch(Vector2 pos){
        
        // GetRayIntersectionAll returns every 2D collider under the point, so one tap can act on
        // several overlapping objects in the same pass.
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit2D[] hit = Physics2D.GetRayIntersectionAll (ray);

        for (int i = 0; i < hit.Length; i ++) {
            if(hit[i]){

                // The first tap only counts. The second and third each fire the throw animation
                // and switch touch off, and the third also sets throwComplete.
                if(hit[i] && hit[i].transform.gameObject == buttercupAnim.gameObject && !throwComplete){
                    countClicks++;                    
                    if(countClicks == 2){
                        touchEnabled = false;
                        buttercupAnim.SetTrigger("throw");
                        
                    }else if(countClicks == 3){
                        touchEnabled = false;
                        buttercupAnim.SetTrigger("throw");
                        throwComplete = true;
                    }
                }

                // Seat taps count only once Buttercup's controller has fixSwingEnable set;
                // targetSeat records which seat was chosen.
                if(hit[i] && hit[i].transform.gameObject == seatRightCollider.gameObject && buttercupAnim.GetComponent<Page16CharacterController>().fixSwingEnable){

                    targetSeat = seatRightCollider.gameObject;
                    Page16CharacterController myCharController = buttercupAnim.GetComponent<Page16CharacterController>();
                    // While seatLiftsCounter is 0, the right seat disables its first trigger,
                    // turns Buttercup and sets her controller's triggerCrouchLiftOnComplete flag;
                    // otherwise she walks straight to the seat.
                    if(seatLiftsCounter < 1){
                        seatRightTrigger1.enabled = false;
                        buttercupAnim.SetTrigger("turnr2l");
                        myCharController.triggerCrouchLiftOnComplete = true;
                    }else{
                        myCharController.walkToRightSeat();
                    }
                    touchEnabled = false;

                }else if(hit[i] && hit[i].transform.gameObject == seatLeftCollider.gameObject && buttercupAnim.GetComponent<Page16CharacterController>().fixSwingEnable){
                    targetSeat = seatLeftCollider.gameObject;
                    // The left seat's collider is switched off at once, so that seat can be chosen
                    // only once.
                    seatLeftCollider.enabled = false;
                    Page16CharacterController myCharController = buttercupAnim.GetComponent<Page16CharacterController>();
                    myCharController.walkToLeftSeat();
                    touchEnabled = false;
                }

                // After the third Buttercup tap, every right-seat hit counts whether or not the
                // fix is enabled; the second such hit disables the right seat's collider.
                if(countClicks == 3){
                //second right swing complete
                        if(hit[i] && hit[i].transform.gameObject == seatRightCollider.gameObject){
                            countSeatRightTouches ++;
                        }
                        if(countSeatRightTouches == 2){

                            seatRightCollider.enabled = false;
                        }
                }
            }
        }
    }

    public IEnumerator spawnGroundDaisies(){
		// The prefab list is shuffled in place first, so the daisies appear in a new order each
		// run.
		reshuffle(daisiesGround);
        AudioSource buttercupAudio = buttercupAnim.GetComponent<AudioSource>();
        buttercupAudio.pitch = Random.Range(0.9f,1.1f);
        buttercupAudio.PlayOneShot(groundDaisiesSFX);
        

        foreach(GameObject daisy in daisiesGround){
            yield return new WaitForSeconds(Random.Range(0f,0.3f));
            GameObject newDaisy = Instantiate(daisy) as GameObject;
            // Parenting with worldPositionStays false keeps each prefab's local layout under
            // daisiesGroundParent; a random 0–0.3 s gap comes before each one.
            newDaisy.transform.SetParent(daisiesGroundParent,false);
        }
        // After a 3 s pause it polls once per frame until the game is unpaused and the voiceover
        // text has finished, then throws the final daisy.
        yield return new WaitForSeconds(3f);
        //Wait until true
        do {
            yield return false;
        } while(DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
        throwFinalDaisy();
    }


    /// <summary>
    /// Instantiates one copy of each vine prefab, each after a random 0–0.3 s delay and with its
    /// local transform kept; both front vines share the front parent.
    /// </summary>
    public IEnumerator spawnVineDaisies(){
		
        yield return new WaitForSeconds(Random.Range(0f, 0.3f));
        GameObject newDaisyVineBackRight = Instantiate(daisiesVinesBackRight) as GameObject;
        newDaisyVineBackRight.transform.SetParent(daisiesVinesParentBackRight,false);
        
        yield return new WaitForSeconds(Random.Range(0f, 0.3f));
        GameObject newDaisyVinesBackLeft = Instantiate(daisiesVinesBackLeft) as GameObject;
        newDaisyVinesBackLeft.transform.SetParent(daisiesVinesParentBackLeft,false);
        
        yield return new WaitForSeconds(Random.Range(0f, 0.3f));
        GameObject newDaisyVinesFrontLeft = Instantiate(daisiesVinesFrontLeft) as GameObject;
        newDaisyVinesFrontLeft.transform.SetParent(daisiesVinesParentFront,false);
        
        yield return new WaitForSeconds(Random.Range(0f, 0.3f));
        GameObject newDaisyVinesFrontRight = Instantiate(daisiesVinesFrontRight) as GameObject;
        newDaisyVinesFrontRight.transform.SetParent(daisiesVinesParentFront,false);
    }

    /// <summary>
    /// Shuffles in place (Fisher–Yates): slot t swaps with a random index from t to Count-1,
    /// because Random.Range with int arguments excludes the upper bound. With 3 items, t=0 picks
    /// from 0..2, t=1 from 1..2, and t=2 swaps with itself. An empty list is left unchanged.
    /// </summary>
    private void reshuffle(List<GameObject> inputGameObjectList){
        //shuffles list
        for (int t = 0; t < inputGameObjectList.Count; t++ ) 
        {
            GameObject tmp = inputGameObjectList[t];
            int r = Random.Range(t, inputGameObjectList.Count);
            inputGameObjectList[t] = inputGameObjectList[r];
            inputGameObjectList[r] = tmp;
        }
    }
    //Throw final daisy to fill the gap
    public void throwFinalDaisy(){
        // Skipped when finalDaisy is null or destroyed.
        if (finalDaisy){

            SpriteRenderer[] allSpriteRenderer = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in allSpriteRenderer) {
                // Sorting order 50 draws the daisy and its particles above sprites with lower
                // orders while it flies.
                sr.sortingOrder = 50;
            }
            ParticleSystem particle = finalDaisy.GetComponentInChildren<ParticleSystem>();
            // Negating startSpeed reverses the direction the particles travel.
            particle.startSpeed *= -1;
            particle.renderer.sortingOrder = 50;
            AudioSource daisySFX = finalDaisy.GetComponent<AudioSource>();
            daisySFX.PlayOneShot(daisyThrowSFX);
            // Flies the path in 1.5 s and spins one turn over 2 s; onCompleteFinalDaisyThrow runs
            // on arrival.
            iTween.MoveTo(finalDaisy, iTween.Hash("path", finalDaisyPath, "movetopath", true, "time", 1.5f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", gameObject));
            iTween.RotateBy(finalDaisy, iTween.Hash("z", -1f, "islocal", true, "time", 2f, "easetype", "easeInOutQuad"));
        }
    }

    private void onCompleteFinalDaisyThrow(){

        SpriteRenderer[] allSpriteRenderer = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in allSpriteRenderer) {
            // Hides every sprite except those on an object that carries a particle system.
            if (sr.GetComponent<ParticleSystem>() == null) {
                sr.renderer.enabled = false;
            }
        }
        AudioSource daisySFX = finalDaisy.GetComponent<AudioSource>();
        daisySFX.PlayOneShot(levelUpSFX);
        // Two chains start here. A further spin names onCompleteTurnOffParticles as its callback.
        // The bloom grows to 1.5 times its saved scale in 0.25 s, then shrinks back in 0.25 s,
        // then the signs appear; for example, a saved scale of 2 peaks at 3.
        iTween.RotateBy(finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", gameObject));
        iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x * 1.5f, "y", bloomOriginalStartScale.y * 1.5f, "time", 0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", gameObject));
    }
    private void onCompleteTurnOffParticles(){
        ParticleSystem particle = finalDaisy.GetComponentInChildren<ParticleSystem>();
        particle.enableEmission = false;

    }
    
    private void onCompleteShrinkBloom(){
        iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", gameObject));
    }

    private void onCompleteShowSign() {
        // Both signs turn from -180 back to upright; the previous-page sign starts 0.25 s after
        // the next-page sign.
        iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
        iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", gameObject));
        // Order 99 puts the next-page sign's particles above the order-50 final daisy.
        nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
    }

    private void turnOffNextPageParticles() {
        // Setting the emission rate to 0 stops new particles, while those already emitted play
        // out.
        nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0f;
    }
    
    private void onCompleteHintDrop(){
        StartCoroutine("playLargeHintPrompt");
    }
    
    /// <summary>
    /// Shakes the hint to -10, 10, -10, 10 and -10 degrees, 0.25 s each, settles it at 0, rests 1 s
    /// and restarts itself, so one cycle lasts 2.25 s. Each restart goes by string name, which lets
    /// stopLargeHint's StopCoroutine(string) end the loop.
    /// </summary>
    IEnumerator playLargeHintPrompt(){
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", "z", -10f, "time", 0.25f, "easetype", "easeOutQuad","islocal",false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", "z", 10f, "time", 0.25f, "easetype", "easeOutQuad","islocal",false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", "z", -10f, "time", 0.25f, "easetype", "easeOutQuad","islocal",false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", "z", 10f, "time", 0.25f, "easetype", "easeOutQuad","islocal",false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name","shakeLargePrompt", "z", -10f, "time", 0.25f, "easetype", "easeOutQuad","islocal",false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0f, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
        yield return new WaitForSeconds(1f);
        StartCoroutine("playLargeHintPrompt");
    }
    
    /// <summary>
    /// Stops the shake loop, settles the hint upright and resets the hint timer state, so the hint
    /// can drop again after another 12 s idle period.
    /// </summary>
    public void stopLargeHint(){
        StopCoroutine("playLargeHintPrompt");
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
        largeHintTimer = 0;
        largeHintPlayOnce = true;
        largeHintVisible = false;

    }
}
