/*
 * Runs an interactive page in which each microphone blow, or a tap on the character while
 * blowEnabled is set, advances a three-step sequence. The first two steps release two random
 * chains each and the third releases the rest. After that, a randomly chosen chain object is
 * thrown along finalDaisyPath with iTween, the bloom pulses and the page signs swing in. Update
 * handles input, a repeating player prompt and a one-time large hint, and FixedUpdate polls the
 * microphone flags. Both input paths go through blowProgress, and randomChains is shared state
 * that the break coroutines shrink as chains fall.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Page8Controller : MonoBehaviour {

    public GoogleAnalyticsV3 ga;

	/// <summary>
	/// Cleared by any touch that hits a collider and set again after each chain break; Update only
	/// spawns the repeating prompt while it is true.
	/// </summary>
	[HideInInspector]
	public bool playPrompt = true;
    public float fadeTextDuration = 1.0f;
    private float origXPos;
    private float origAspect;
    private float cameraAspect;


    public float spawnWait;

    string currentLanguage;

    /// <summary>
    /// Read once when the class is initialised; Update takes touch input on iPhone and Android and
    /// mouse input in the Windows editor only, so on any other platform checkTouch is never called.
    /// </summary>
    public static RuntimePlatform platform = Application.platform;

    //Text Prefabs
    public Text textLine1;
    public Text textLine2;
    public Text textLine3;
    public Text textLine4;
    public SpriteRenderer textGroup1Background;

    public Text textLine5;
    public Text textLine6;
    public Text textLine7;
    public Text textLine8;
    public SpriteRenderer textGroup2Background;

    //Colors
    Color textColor;

    //CharacterPrefabs
    public GameObject Benjamin;
    GameObject instantiatedBenjamin;

    //Chains
    public Rigidbody2D[] buttercupChains;
    /// <summary>
    /// Working copy of buttercupChains that loses each chain as it breaks, so later random picks
    /// never repeat one; breakAllChains releases whatever is left.
    /// </summary>
    List<Rigidbody2D> randomChains;

    //State Counters
    int benjaminBlowCount = 0;

    public Animator benjaminAnim;

    public BoxCollider2D benjaminStopCollider;
    public BoxCollider2D benjaminStopCollider2;
    public Animator buttercupAnim;

    [HideInInspector]
    public float time;
    [HideInInspector]
    public float elapsedtime;
    /// <summary>
    /// With the defaults the first prompt appears 4 s after gameEnabled turns true, because Update
    /// holds elapsedtime at this value while the game is disabled and then counts on to
    /// playerPromptWaitTime (8 − 4 = 4 s); later prompts come every 8 s.
    /// </summary>
    public float playerPromptFirstWaitTime = 4f;
    public float playerPromptWaitTime = 8f;

	/// <summary>
	/// Gates the prompt timer, the hint timer and microphone polling; blowProgress clears it at
	/// every step.
	/// </summary>
	[HideInInspector]
	public bool gameEnabled;

    public GameObject playerPromptPrefab;
    public Transform playerPromptPosition;

    public ParticleSystem dandelions;
    public ParticleSystem dandelionEmitter1;
    public ParticleSystem dandelionEmitter2;
    public ParticleSystem dandelionEmitter3;

    public Transform dandelionParticleParent;

    /// <summary>
    /// checkTouch only advances the sequence while this is true; blowProgress clears it at every
    /// step.
    /// </summary>
    [HideInInspector]
    public bool blowEnabled;

    public MicrophoneBlow microphone;

    public AudioClip VoiceOver1;
    public AudioClip VoiceOver2;

    public GameObject playerPromptBlow;

    public VoiceoverTextController voiceoverText;

    public AudioClip chainBreakSFX;

    /// <summary>
    /// Picked in breakAllChains from the full buttercupChains array, then moved by throwFinalDaisy
    /// and its iTween callbacks.
    /// </summary>
    GameObject finalDaisy;
    /// <summary>
    /// Element 0 is overwritten with the thrown object's own transform, so the path starts where
    /// the object already is.
    /// </summary>
    public Transform[] finalDaisyPath;
    public AudioClip daisyThrowSFX;
    public AudioClip levelUpSFX;
    public GameObject bloom;
    public Transform BloomImageTransform;

    public GameObject largeHint;
    bool largeHintVisible;
    /// <summary>
    /// True until the hint has dropped; while false, Update keeps largeHintTimer at zero so the
    /// hint cannot drop again until stopLargeHint resets it.
    /// </summary>
    bool largeHintPlayOnce = true;
    float largeHintTimer = 0f;
    /// <summary>
    /// Seconds of enabled play after the voiceover text finishes before the large hint drops.
    /// </summary>
    float largeHintTimerMaxTime = 12f;

    public GameObject prevPageSign;
    public GameObject nextPageSign;

    /// <summary>
    /// Captured in Start and used as the base both for the 1.5× bloom pulse and for the size it
    /// shrinks back to.
    /// </summary>
    Vector2 bloomOriginalStartScale;

    /// <summary>
    /// Set when the large hint drops; Update then watches sceneMenu and retracts the hint once its
    /// scroll menu opens.
    /// </summary>
    public bool checkForSceneMenu;
    SceneMenu sceneMenu;

	void Awake () {
        Application.targetFrameRate = 60;

        currentLanguage = Application.systemLanguage.ToString();

        randomChains = new List<Rigidbody2D>();

        // The chains are copied into a separate list so that removing broken chains leaves
        // buttercupChains whole for the final random pick.
        foreach (Rigidbody2D chain in buttercupChains) {
            randomChains.Add(chain);
        }

        // Both signs start upside down; onCompleteShowSign later rotates them to 0 to reveal them.
        prevPageSign.transform.eulerAngles = new Vector3(0, 0, -180);
        nextPageSign.transform.eulerAngles = new Vector3(0, 0, -180);

        sceneMenu = bloom.GetComponentInParent<SceneMenu>();

        // Each emitter gets 20 particles and is frozen at once, so the particles sit still until
        // blowProgress reparents and plays one emitter per step.
        dandelionEmitter1.Emit(20);
        dandelionEmitter1.Pause();

        dandelionEmitter2.Emit(20);
        dandelionEmitter2.Pause();

        dandelionEmitter3.Emit(20);
        dandelionEmitter3.Pause();

        textColor.a = 0;
        textColor.r = 255;
        textColor.g = 255;
        textColor.b = 255;

        // Objects on layer 9 no longer collide with each other.
        Physics2D.IgnoreLayerCollision(9,9);

        // A random mass of 0.1–0.3 and drag of 1–2 per chain make the chains hang and swing
        // differently.
        foreach (Rigidbody2D chain in buttercupChains) {
            chain.mass = Random.Range(0.1f, 0.3f);
            chain.drag = Random.Range(1f, 2f);
        }
    }

    /// <summary>
    /// Runs as a coroutine: at the end of the first frame it records the bloom scale, logs the
    /// screen and starts the intro. One second later it starts the voiceover text animation and
    /// enables the prompt.
    /// </summary>
    IEnumerator Start() {

        yield return new WaitForEndOfFrame();

        bloomOriginalStartScale = bloom.transform.localScale;

        ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
        ga.LogScreen("Page8");
        StartCoroutine(benjaminIntro());

        yield return new WaitForSeconds(1.0f);

        voiceoverText.startVoiceoverTextAnim();

        playPrompt = true;
    }

    /// <summary>
    /// After 4 s it sets the animator's speed parameter to −0.6.
    /// </summary>
    IEnumerator benjaminIntro() {

        yield return new WaitForSeconds(4);

        benjaminAnim.SetFloat("speed", -0.6f);
    }

    // Update is called once per frame
	void Update () {

        //How TAP/CLICK works on iOS, Android, and PC
        if (!DataManager.Instance.isPaused) {

            //iPhone or Android
            if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android) {
                // Only the first touch is read, and only on the frame it begins.
                if (Input.touchCount > 0) {
                    if (Input.GetTouch(0).phase == TouchPhase.Began) {
                        checkTouch(Input.GetTouch(0).position);
                    }
                }
            }
            else if (platform == RuntimePlatform.WindowsEditor) {
                if (Input.GetMouseButtonDown(0)) {
                    checkTouch(Input.mousePosition);
                }
            }

            if (gameEnabled) {
                elapsedtime += Time.deltaTime;
                // Both conditions must hold; a tap that hits anything clears playPrompt, so
                // prompts stop until a chain break sets it again.
                if (elapsedtime >= playerPromptWaitTime && playPrompt) {
                    elapsedtime = 0;

                    Instantiate(playerPromptPrefab, playerPromptPosition.position, Quaternion.identity);
                    // The blow prompt is placed through PositionRelativeToScreen with an x
                    // multiplier of 0 and a y multiplier of 0.15, and layoutSprite applies them.
                    GameObject BlowTap = Instantiate(playerPromptBlow) as GameObject;
                    PositionRelativeToScreen blowScript = BlowTap.GetComponent<PositionRelativeToScreen>();
                    blowScript.xPositionMultiplier = 0;
                    blowScript.yPositionMultiplier = 0.15f;
                    blowScript.layoutSprite();
                }


                // The hint timer only runs once the voiceover text animations are done.
                if (voiceoverText.textAnimsComplete) {
                    largeHintTimer += Time.deltaTime;
                    // After 12 s the hint tweens down to the bloom image's height, and its
                    // completion callback starts the shake loop; largeHintPlayOnce then pins the
                    // timer at zero.
                    if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce) {
                        largeHintPlayOnce = false;
                        Vector2 pos = BloomImageTransform.position;
                        iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", pos.y, "time", 1, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", gameObject));
                        largeHintTimer = 0f;
                        largeHintVisible = true;
                        checkForSceneMenu = true;
                    }
                    else if (!largeHintPlayOnce) {
                        largeHintTimer = 0f;
                    }
                }
            }
            else {
                // Holding elapsedtime here means that enabling the game resumes the prompt
                // countdown part-way; see playerPromptFirstWaitTime.
                elapsedtime = playerPromptFirstWaitTime;
                largeHintTimer = 0f;
            }
        }

        // Checked outside the pause test. Once the scene menu's scroll menu opens, the shake stops
        // and the hint tweens back to the position held by BloomManager, with its button
        // re-enabled on completion.
        if (checkForSceneMenu && sceneMenu.scrollMenuOpen) {
            checkForSceneMenu = false;
            stopLargeHint();
            iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", gameObject));
        }
    }

    void completedLargeHintReset() {
        largeHint.GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// A detected blow is consumed by clearing both microphone flags and stopping the check
    /// coroutine before blowProgress runs, so one blow advances only one step.
    /// </summary>
    void FixedUpdate () {

        //Get Volume for Blow Detection
        if (!DataManager.Instance.isPaused) {
            if (gameEnabled) {
                if (microphone.startBlowCheck) {
                    if (microphone.blowDetected) {
                        microphone.blowDetected = false;
                        microphone.startBlowCheck = false;
                        cancelInvokeCheckMicrophone();
                        blowProgress();
                        ga.LogEvent("Interaction", "Blow", "Player blew microphone on Page 8", 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Started by name so that cancelInvokeCheckMicrophone can stop it with StopCoroutine(string).
    /// </summary>
    public void invokeCheckMicrophone() {
        microphone.StartCoroutine("checkMicrophoneCR");
    }

    public void cancelInvokeCheckMicrophone() {
        microphone.StopCoroutine("checkMicrophoneCR");
    }

    //VOICE OVER
    void playVoiceover(AudioClip inputAudio) {
        // The clip is only assigned and played when the voiceover setting is on.
        if (DataManager.Instance.getVoiceOver()) {
            audio.clip = inputAudio;
            audio.Play();
        }
    }

    //FADE IN TEXT
    IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime) {
        yield return new WaitForSeconds(waitTime);
        // speed turns the duration into progress per second: a time of 2 gives 0.5, so t reaches 1
        // after about 2 s, roughly 120 frames at 60 fps.
        float speed = 1.0f / time;
        float t = 0.0f;
        while (t < 1.0) {
            float newAlpha = Mathf.Lerp(startLevel, endLevel, t);
            textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, newAlpha);
            yield return null;
            t += Time.deltaTime * speed;
        }

    }

    /// <summary>
    /// Same timing as FadeText, applied to a sprite's alpha while keeping its RGB.
    /// </summary>
    IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime) {
        yield return new WaitForSeconds(waitTime);
        float speed = 1.0f / time;
        float t = 0.0f;
        while (t < 1.0) {
            float newAlpha = Mathf.Lerp(startLevel, endLevel, t);
            inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, newAlpha);
            yield return null;
            t += Time.deltaTime * speed;
        }

    }

    /// <summary>
    /// Fades the elements one after another, each over time seconds, after a single initial wait,
    /// so four elements with a time of 1 take about 4 s.
    /// </summary>
    IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime) {
        yield return new WaitForSeconds(waitTime);
        float speed = 1.0f / time;
        for (int i = 0; i < textElements.Length; i++) {
            float t = 0.0f;
            while (t < 1.0) {
                float newAlpha = Mathf.Lerp(startLevel, endLevel, t);
                textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, newAlpha);
                yield return null;
                t += Time.deltaTime * speed;
            }
            yield return new WaitForSeconds(0);
        }
    }

    //TOUCH
    void checkTouch(Vector2 pos) {
        // Converts the screen point to world space and takes any 2D collider within 0.1 units of
        // it.
        Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
        Vector2 touchPos = new Vector2(wp.x, wp.y);
        Collider2D hit = Physics2D.OverlapCircle(touchPos, 0.1f);


        if (hit) {
            // Any hit, even one that does not advance the sequence, stops the repeating prompt.
            playPrompt = false;
            if (hit && hit.GetComponent<Page8CharacterController>()) {
                // A count above 3 reaches blowProgress with no branch that matches, so nothing
                // more happens.
                if (benjaminBlowCount <= 3) {
                    if (blowEnabled) {
                        
                        blowProgress();

                        ga.LogEvent("Tap", "Character Tap", "Page 8 Benjamin Tapped", 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each step first clears gameEnabled, blowEnabled and the microphone flags so further input is
    /// ignored while it runs. Counts 1 and 2 each play one paused emitter, break two random chains
    /// and raise the arm again after 4 s. Count 3 plays the third emitter and breaks every
    /// remaining chain.
    /// </summary>
    void blowProgress() {
        benjaminBlowCount += 1;

        if (benjaminBlowCount == 1) {
            blowEnabled = false;
            gameEnabled = false;
            microphone.blowDetected = false;
            microphone.startBlowCheck = false;
            benjaminAnim.SetTrigger("blow");
            // Reparenting before Play moves the frozen particles under dandelionParticleParent.
            dandelionEmitter1.transform.parent = dandelionParticleParent;
            dandelionEmitter1.Play();
            
            
            
            StartCoroutine(breakRandomSingleChain());
            StartCoroutine(resetBenjaminArm());
            cancelInvokeCheckMicrophone();

        }
        else if (benjaminBlowCount == 2) {
            blowEnabled = false;
            gameEnabled = false;
            microphone.blowDetected = false;
            microphone.startBlowCheck = false;
            benjaminAnim.SetTrigger("blow");
            dandelionEmitter2.transform.parent = dandelionParticleParent;
            dandelionEmitter2.Play();

            StartCoroutine(breakRandomSingleChain());
            StartCoroutine(resetBenjaminArm());
            cancelInvokeCheckMicrophone();
        }

        else if (benjaminBlowCount == 3) {
            blowEnabled = false;
            gameEnabled = false;
            microphone.blowDetected = false;
            microphone.startBlowCheck = false;
            benjaminAnim.SetTrigger("blow");
            dandelionEmitter3.transform.parent = dandelionParticleParent;
            dandelionEmitter3.Play();

            StartCoroutine(breakAllChains());
            cancelInvokeCheckMicrophone();
        }
    }

    /// <summary>
    /// After 0.3 s it plays the break sound at a pitch of 0.9–1.1 and triggers idle; 0.5 s later
    /// one chain breaks, and 0.1 s after that another. The integer Random.Range excludes its upper
    /// bound, so each index falls inside the list. Each break removes its chain, so 6 chains become
    /// 4 after the first step and 2 after the second.
    /// </summary>
    IEnumerator breakRandomSingleChain() {
        yield return new WaitForSeconds(0.3f);
        AudioSource bcSFX = buttercupAnim.GetComponent<AudioSource>();
        bcSFX.pitch = Random.Range(0.9f, 1.1f);
        bcSFX.PlayOneShot(chainBreakSFX);

        buttercupAnim.SetTrigger("idle");

        yield return new WaitForSeconds(0.5f);

        int randomSingleChain = Random.Range(0, randomChains.Count);
        randomChains[randomSingleChain].GetComponent<Page8ChainFall>().moveSparkleAlongPath();
        randomChains.RemoveAt(randomSingleChain);


        yield return new WaitForSeconds(0.1f);

        randomSingleChain = Random.Range(0, randomChains.Count);
        randomChains[randomSingleChain].GetComponent<Page8ChainFall>().moveSparkleAlongPath();
        randomChains.RemoveAt(randomSingleChain);

        // Re-arms the prompt and the microphone check, restarting the prompt countdown at
        // playerPromptFirstWaitTime.
        playPrompt = true;
        elapsedtime = playerPromptFirstWaitTime;
        microphone.startBlowCheck = true;
    }

    IEnumerator breakAllChains() {
        yield return new WaitForSeconds(0.3f);

        AudioSource bcSFX = buttercupAnim.GetComponent<AudioSource>();
        bcSFX.pitch = Random.Range(0.9f, 1.1f);
        bcSFX.PlayOneShot(chainBreakSFX);
       
        yield return new WaitForSeconds(0.5f);

        // Uses the idlestop trigger instead of idle, then releases every chain still in
        // randomChains at once.
        buttercupAnim.SetTrigger("idlestop");


        foreach (Rigidbody2D chain in randomChains) {
            chain.GetComponent<Page8ChainFall>().moveSparkleAlongPath();
        }

        yield return new WaitForSeconds(0.5f);
        // Half a second later it sets the character controller's startCharacter flag.
        benjaminAnim.GetComponent<Page8CharacterController>().startCharacter = true;


        yield return new WaitForSeconds(3f);

        // After 3 s more, it waits one frame at a time until the game is unpaused and the
        // voiceover text animations are done.
        do {
            yield return false;
        } while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
        
        // Picks from the full array, so the thrown object may be one whose chain already fell.
        finalDaisy = buttercupChains[Random.Range(0, buttercupChains.Length)].gameObject;
        // Made kinematic so physics does not fight the iTween path movement.
        finalDaisy.GetComponent<Rigidbody2D>().isKinematic = true;

        finalDaisyPath[0] = finalDaisy.transform;
        throwFinalDaisy();
    }

    IEnumerator resetBenjaminArm() {
        yield return new WaitForSeconds(4f);
        benjaminAnim.SetTrigger("raisearm");
    }



    //FLASH COLOR
    public IEnumerator FlashSprites(SpriteRenderer sprite, Color fromColor, Color toColor, float inSpeed, float outSpeed, int numTimes, float delay = 0, bool playHalf = false) {
        // Each loop tweens from fromColor to toColor over inSpeed seconds, then back over outSpeed
        // seconds, then waits delay. With playHalf the final loop stops after its first half:
        // numTimes 2 gives from→to→from, the delay, then from→to.
        for (int loop = 0; loop < numTimes; loop++) {
            float speed = 1.0f / inSpeed;

            float t = 0.0f;

            while (t < 1.0) {
                float colorr = Mathf.Lerp(fromColor.r, toColor.r, t);
                float colorg = Mathf.Lerp(fromColor.g, toColor.g, t);
                float colorb = Mathf.Lerp(fromColor.b, toColor.b, t);
                float colora = Mathf.Lerp(fromColor.a, toColor.a, t);

                sprite.color = new Color(colorr, colorg, colorb, colora);
                yield return null;
                t += Time.deltaTime * speed;
            }

            yield return new WaitForSeconds(0);

            if (playHalf && (numTimes - 1) == loop) {
                yield break;
            }

            speed = 1.0f / outSpeed;

            t = 0.0f;
            while (t < 1.0) {

                float colorr = Mathf.Lerp(toColor.r, fromColor.r, t);
                float colorg = Mathf.Lerp(toColor.g, fromColor.g, t);
                float colorb = Mathf.Lerp(toColor.b, fromColor.b, t);
                float colora = Mathf.Lerp(toColor.a, fromColor.a, t);

                sprite.color = new Color(colorr, colorg, colorb, colora);
                yield return null;
                t += Time.deltaTime * speed;
            }

            yield return new WaitForSeconds(delay);

        }
    }

    /// <summary>
    /// Does nothing until breakAllChains has set finalDaisy. It raises all sprite and particle
    /// sorting orders to 50 and reverses the particle start speed. It then moves the object along
    /// finalDaisyPath in 1.5 s while turning it once around z over 2 s, and completion hands on to
    /// onCompleteFinalDaisyThrow.
    /// </summary>
    public void throwFinalDaisy() {
        if (finalDaisy) {
            SpriteRenderer[] renderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer renderer in renderers) {
                renderer.sortingOrder = 50;
            }
            ParticleSystem particles = finalDaisy.GetComponentInChildren<ParticleSystem>();
            particles.startSpeed = particles.startSpeed * -1;
            particles.renderer.sortingOrder = 50;

            AudioSource finalDaisySFX = finalDaisy.GetComponent<AudioSource>();
            finalDaisySFX.PlayOneShot(daisyThrowSFX);
            iTween.MoveTo(finalDaisy, iTween.Hash("path", finalDaisyPath, "movetopath", true, "time", 1.5f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", gameObject));
            iTween.RotateBy(finalDaisy, iTween.Hash("z", -1f, "islocal", true, "time", 2f, "easetype", "easeInOutQuad"));
        }

    }

    /// <summary>
    /// Hides the renderers whose object has no ParticleSystem and slows the particles to 0.5, plays
    /// the level-up sound, spins once more and then turns emission off. Meanwhile the bloom grows
    /// to 1.5× in 0.25 s and shrinks back in 0.25 s, after which the signs swing in.
    /// </summary>
    void onCompleteFinalDaisyThrow() {

        SpriteRenderer[] renderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer renderer in renderers) {

            if (renderer.GetComponent<ParticleSystem>() == null) {
                renderer.renderer.enabled = false;
            }
            else {
                renderer.GetComponent<ParticleSystem>().startSpeed = 0.5f;
            }
        }

        AudioSource finalDaisySFX = finalDaisy.GetComponent<AudioSource>();
        finalDaisySFX.PlayOneShot(levelUpSFX);
        iTween.RotateBy(finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", gameObject));

        iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x * 1.5f, "y", bloomOriginalStartScale.y * 1.5f, "time", 0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", gameObject));
    }

    void onCompleteTurnOffParticles() {
        ParticleSystem particles = finalDaisy.GetComponentInChildren<ParticleSystem>();
        particles.enableEmission = false;
    }

    void onCompleteShrinkBloom() {
        iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// prevPageSign starts 0.25 s later; only nextPageSign's tween continues the chain, and its
    /// particles draw at sorting order 99 meanwhile.
    /// </summary>
    void onCompleteShowSign() {
        iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
        iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", gameObject));
        nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
    }

    void turnOffNextPageParticles() {
        nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;
    }

    void onCompleteHintDrop() {
        StartCoroutine("playLargeHintPrompt");
    }

    /// <summary>
    /// Shakes the hint to −10°, 10°, −10°, 10° and −10° at 0.25 s each, settles it at 0, waits 1 s
    /// and restarts itself by name. Because each restart is by name, the StopCoroutine call with
    /// the same name in stopLargeHint can end the loop.
    /// </summary>
    IEnumerator playLargeHintPrompt() {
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
    /// Also resets the hint state, so Update can drop the hint again after another 12 s of play.
    /// </summary>
    public void stopLargeHint() {
        StopCoroutine("playLargeHintPrompt");
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
        largeHintTimer = 0f;
        largeHintPlayOnce = true;
        largeHintVisible = false;
    }
}
