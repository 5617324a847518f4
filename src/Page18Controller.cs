/*
 * Runs a swipe-to-throw minigame. Dragging one finger downward winds up the buttercup Animator's
 * "throw" blend value, and passing a drag threshold or lifting the finger fires a throw whose
 * strength sets the daisy's launch force. Update writes the shared drag fields and buttercupThrow
 * stores throwStrength. The public throwDaisy and addDaisyForce then launch the daisy that
 * instantiateDaisy parked at the spawn point. gameProgress runs for each headband collider hit,
 * and once targetColliders is empty, gameOverReset, throwFinalDaisy and a chain of iTween
 * oncomplete callbacks play the ending, while timers in Update show a hand prompt and a larger
 * shaking hint when the player is idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Page18Controller : MonoBehaviour {
	public GoogleAnalyticsV3 ga;

    public static RuntimePlatform platform = Application.platform;
    private float origXPos, origAspect, cameraAspect;

    public float fadeTextDuration = 1.0f;
	private string currentLanguage;
	
	public Text textLine1;
	public Text textLine2;
	public Text textLine3;
	public Text textLine4;
	public Text textLine5;
	public Text textLine6;
	public Text textLine7;
    
    private Color textColor;

    public AudioClip VoiceOver1;
    public AudioClip VoiceOver2;
    
    //swipe mechanic
    private Vector2 dragStartPosition, dragCurrentPosition;
    /// <summary>
    /// Drag distance in world units that maps to a full windup of 1; dragYDistance is the downward
    /// drag divided by this, so a 2-unit drag gives 0.5.
    /// </summary>
    private float dragYDistance, distanceTravelledToThrow = 4.0f;
    /// <summary>
    /// hasThrown blocks a second throw from the same drag; forceFingerRelease makes Update ignore
    /// the rest of the current touch until resetButtercupThrow clears both.
    /// </summary>
    private bool hasThrown, forceFingerRelease;
    private float currentBlendFloat;

    /// <summary>
    /// Seconds counted toward the next hand prompt; Start preloads it with
    /// playerPromptFirstWaitTime so the first prompt needs less idle time than later ones.
    /// </summary>
    [HideInInspector] public float elapsedtime = 0.1f;
    /// <summary>
    /// Set by buttercupThrow and read by addDaisyForce when the daisy launches.
    /// </summary>
    [HideInInspector] public float throwStrength;

    //animation
    public Animator buttercup;

    //daisy             
    public GameObject daisy;
    public Transform daisyEndParent;
    public Transform daisySpawnPos;
    /// <summary>
    /// currentDaisy is the one launched last; newDaisy is the one waiting at daisySpawnPos for the
    /// next throw.
    /// </summary>
    [HideInInspector] public GameObject currentDaisy;
    [HideInInspector] public GameObject newDaisy;
    //particles
    private float origEmissionRate;
    [HideInInspector] public float throwTime;

    //target areas (headbands)
    public List<Collider2D> targetColliders;
    /// <summary>
    /// Fixed copy of targetColliders made in Awake, so a collider's index keeps choosing the same
    /// waypoint set after it is removed from the list.
    /// </summary>
    private Collider2D[] targetColliderArray;
    public List<SpriteRenderer> headbands;
    private SpriteRenderer currentHeadband;

    //waypoints
    public Transform[] waypoints1;
    public Transform[] waypoints2;
    public Transform[] waypoints3;
    public Transform[] waypoints4;
    public GameObject particleTrail;
    private Transform[] waypointsToUse;

    public Animator[] bullyAnims;
    public GameObject hands;

    /// <summary>
    /// Set after the Start delay and cleared when the last target is hit; while false, Update
    /// ignores touches and holds the prompt timers at their start values.
    /// </summary>
    [HideInInspector] public bool gameEnabled;
    [HideInInspector] public float worldScreenHeight;
    [HideInInspector] public float worldScreenWidth;

    [HideInInspector] public float time;
    public float playerPromptFirstWaitTime = 4.0f;
    public float playerPromptWaitTime = 8.0f;
    [HideInInspector] public bool playPrompt;
    public GameObject playerPromptPrefab;

    public Slider slider;
    private Vector3 sliderOrigPos;

    public VoiceoverTextController voiceoverText;

    //audio SFX
    public AudioClip regularDaisyFling;
    //game over
    [HideInInspector] public GameObject finalDaisy;
    public Transform[] finalDaisyPath;
    public GameObject bloom;
    public Transform BloomImageTransform;
    private Vector2 bloomOriginalStartScale;
    public AudioClip daisyThrowSFX;
    public AudioClip levelUpSFX;

    //signs
    public GameObject prevPageSign;
    public GameObject nextPageSign;

    //large hint
    public GameObject largeHint;
    private bool largeHintVisible;
    /// <summary>
    /// largeHintPlayOnce lets largeHintTimer run; a drag clears it, a release sets it again, and
    /// after 12 idle seconds the hint drops and it stays cleared until stopLargeHint.
    /// </summary>
    private bool largeHintPlayOnce = true;
    private float largeHintTimer;
    private float largeHintTimerMaxTime = 12.0f;

    //scene menu
    public bool checkForSceneMenu;
    private SceneMenu sceneMenu;

    void Awake () {
        Application.targetFrameRate = 60;

		currentLanguage = Application.systemLanguage.ToString();

        worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        // World width follows the screen's aspect ratio; e.g. orthographic size 5 gives height 10,
        // and a 1920x1080 screen gives width 10 / 1080 * 1920 ≈ 17.78.
        worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

		// make signs point the right way
		prevPageSign.transform.eulerAngles = nextPageSign.transform.eulerAngles = new Vector3(0, 0, -180);

		// The scene menu is found among the bloom's parents; Update polls its scrollMenuOpen flag.
		sceneMenu = bloom.GetComponentInParent<SceneMenu> ();

        textColor.a = 0.0f;
        textColor.r = textColor.g = textColor.b = 255.0f;

        //fade headbands
        foreach (SpriteRenderer headband in headbands)
        {
            // Headbands start fully transparent and are faded in by fadeInHeadBand as each target
            // is hit.
            headband.color = new Color(1, 1, 1, 0.0f);
        }
        
        //convert to array for faster indexOf
        targetColliderArray = new Collider2D[targetColliders.Count];
        for (var i = 0; i < targetColliders.Count; i++)
        {
            targetColliderArray[i] = targetColliders[i];
        }

	}

	// Use this for initialization
	IEnumerator Start () {
        yield return new WaitForEndOfFrame();

		// Logs this page as a screen view with the analytics component found in the scene.
		ga = GameObject.FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen ("Page18");

        // Parks the first daisy at the spawn point; the bloom scale and slider handle position are
        // saved so the ending's bloom pulse and the slider reset can return to them.
        instantiateDaisy();
        bloomOriginalStartScale = bloom.transform.localScale;

        sliderOrigPos = slider.handleRect.transform.localPosition;

        // Input and prompts stay off for one second; the preloaded timer then makes the first hand
        // prompt come after playerPromptWaitTime minus playerPromptFirstWaitTime seconds (8 − 4 =
        // 4 by default).
        yield return new WaitForSeconds(1.0f);
		gameEnabled = true;
        voiceoverText.startVoiceoverTextAnim();
        elapsedtime = playerPromptFirstWaitTime;
        playPrompt = true;
	}

    void Update()
    {
        // While paused nothing in this block runs, including the prompt timers, but the scene menu
        // check below still does.
        if (!DataManager.Instance.isPaused)
        {
            if (gameEnabled)
            {
                // The slider mirrors the windup; from 0.5 up the handle shifts right and left by
                // two random amounts of up to 3 × value each frame, so it shakes harder as the
                // drag nears a throw, and at 0 it snaps back to its saved position.
                slider.value = dragYDistance;
                if(slider.value >= 0.5f)
                {
                    slider.handleRect.transform.localPosition += new Vector3(Random.Range(0f, slider.value * 3f), 0f, 0f);
                    slider.handleRect.transform.localPosition -= new Vector3(Random.Range(0f, slider.value * 3f), 0f, 0f);
                }
                else if(slider.value == 0f)
                {
                    slider.handleRect.transform.localPosition = sliderOrigPos;
                }
                if (Input.touches.Length <= 0)
                {

                }   //No touches
                else
                {//first touch             

                    foreach (Touch touch in Input.touches)
                    {

                        // Only one-finger touches are handled; with more fingers down every phase
                        // is ignored.
                        if (Input.touchCount == 1)  //SINGLE TOUCH
                        {
                            if (Input.GetTouch(0).phase == TouchPhase.Began && !forceFingerRelease)
                            {
                                // Stops any running windup-reset tween so it does not keep
                                // overwriting the throw blend value once the new drag starts.
                                iTween.Stop(buttercup.gameObject);
                                dragStartPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                                // e.g. with a stored blend of 0.5 the anchor moves 2 units up, so
                                // the drag resumes at dragYDistance 0.5.
                                if(buttercup.GetFloat("throw") != 0)
                                {
                                    // A touch that begins during a partial windup moves the
                                    // anchor up by the stored blend value's drag distance, so the
                                    // windup does not jump back to zero.
                                    dragStartPosition.y += buttercup.GetFloat("throw") * distanceTravelledToThrow;
                                }
                            }
                            else if (Input.GetTouch(0).phase == TouchPhase.Moved && !forceFingerRelease)
                            {
                                // Any drag counts as activity: the prompt timers reset, the hand
                                // prompt stops, and if the large hint is not showing, its timer is
                                // held at zero until the finger lifts.
                                largeHintTimer = 0;
                                elapsedtime = 0.0f;     //reset timer to show player how to throw a daisy if they aren't doing it on their own
                                playPrompt = false;
                                if(!largeHintVisible)
                                {
                                    largeHintPlayOnce = false;
                                }

                                // When the finger moves up while already above the anchor, the
                                // anchor follows it, so reversing downward starts a windup at once
                                // instead of first making up the distance.
                                if (Input.GetTouch(0).deltaPosition.y > 0 && dragCurrentPosition.y > dragStartPosition.y)
                                {
                                    dragStartPosition = dragCurrentPosition;
                                    dragYDistance = 0.0f;
                                }


                                dragCurrentPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                                // Downward drag over distanceTravelledToThrow; e.g. anchor y 2 and
                                // finger y −1 give (2 − (−1)) / 4 = 0.75.
                                dragYDistance = (dragStartPosition.y - dragCurrentPosition.y) / distanceTravelledToThrow;


                                //throw if past limit and start a new one
                                if (dragYDistance > 1)
                                {
                                    if (!hasThrown)
                                    {
                                        hasThrown = true;
                                        forceFingerRelease = true;
                                        buttercupThrow(buttercup.GetFloat("throw"));
                                    }
                                }
                                else if (dragYDistance < 0)
                                {
                                    dragYDistance = 0.0f;
                                }

                                buttercup.SetFloat("throw", dragYDistance);

                            }
                            //reset things if user lifts finger
                            else if ((Input.GetTouch(0).phase == TouchPhase.Ended && !forceFingerRelease) || (Input.GetTouch(0).phase == TouchPhase.Canceled && !forceFingerRelease))
                            {

                                //Reset bending if player wasn't releasing finger meaning they were choosing to move back
                                if (!hasThrown && buttercup.GetFloat("throw") <= 0.2f)
                                {
                                    // A release with a windup of 0.2 or less and no throw yet
                                    // eases back to rest instead of throwing; any larger windup
                                    // throws on release and re-arms the hand prompt and the large
                                    // hint timer.
                                    resetButtercupWindup();
                                    forceFingerRelease = false;
                                }
                                else
                                {
                                    hasThrown = true;
                                    playPrompt = true;
                                    if (!largeHintVisible)
                                    {
                                        largeHintPlayOnce = true;
                                    }

                                    forceFingerRelease = true;
                                    buttercupThrow(buttercup.GetFloat("throw"));
                                }

                                dragYDistance = 0.0f;
                            }


                        }
                    }
                }

                // Prompt timers run only after the voiceover text animation has finished.
                if(voiceoverText.textAnimsComplete)
                {
                    if(playPrompt)
                    {
                        elapsedtime += Time.deltaTime;
                    }
                    // The hand prompt is spawned just left of the slider under the slider's
                    // parent, then the timer restarts, so it repeats every playerPromptWaitTime
                    // seconds while the player stays idle.
                    if (elapsedtime >= playerPromptWaitTime && playPrompt)
                    {
                        elapsedtime = 0.0f;

                        GameObject currentHand = Instantiate(playerPromptPrefab, new Vector3(slider.transform.position.x - 0.5f, slider.transform.position.y, slider.transform.position.z), Quaternion.identity) as GameObject;
                        currentHand.transform.SetParent(slider.transform.parent);
                    }

                    if (largeHintPlayOnce)
                    {
                        largeHintTimer += Time.deltaTime;
                    }
                    if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce)
                    {
                        // The hint drops to the bloom's height, and onCompleteHintDrop starts its
                        // shake loop when the move finishes.
                        largeHintPlayOnce = false;
                        // The bloom's world position is used only for its y value.
                        Vector2 hintPos = BloomImageTransform.position;
                        iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", hintPos.y, "time", 1.0f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", this.gameObject));
                        largeHintTimer = 0;
                        largeHintVisible = true;

                        //start checking for drag down of bloom
                        checkForSceneMenu = true;
                    }
                    else if (!largeHintPlayOnce)
                    {   //reset timer since player took main prompt rather than large prompt
                        largeHintTimer = 0;
                    }
                }
            }
            else
            {
                // Held at the start values while input is off, so both prompt timers count from
                // the beginning once it is on.
                elapsedtime = playerPromptFirstWaitTime;
                largeHintTimer = 0;
            }
        }

		//check if bloom has been dragged
		if (checkForSceneMenu) {
			// Once the menu opens, the shake stops and the hint moves back to BloomManager's saved
			// y; its Button is re-enabled when that move completes.
			if (sceneMenu.scrollMenuOpen) {
				checkForSceneMenu = false;
				stopLargeHint ();
				iTween.MoveTo (largeHint.gameObject, iTween.Hash ("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1.0f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", this.gameObject));
			}
		}
    }

    private void completedLargeHintReset()
    {
        largeHint.GetComponent<Button>().enabled = true;
    }

    //play throwing back animation since player is not releasing finger
    void resetButtercupWindup()
    {
        // Eases the blend from the current windup to 0 in as many seconds as the windup value,
        // e.g. 0.15 takes 0.15 s; the update callback writes each value to the Animator.
        iTween.ValueTo(buttercup.gameObject, iTween.Hash("from", dragYDistance, "to", 0f, "time", dragYDistance, "easetype", "linear", "onupdatetarget", this.gameObject, "onupdate", "resetButtercupWindupOnUpdateCallBack"));
    }

    void resetButtercupWindupOnUpdateCallBack(float inputFloat)
    {
        buttercup.SetFloat("throw", inputFloat);
    }

    void buttercupThrow(float inputStrength)
    {
        // Adds an aspect bonus of (width / height − 1) × 0.2, e.g. 17.78 / 10 gives +0.156, so a
        // windup of 1 becomes 1.156; throwTime is then (1.5 − 1.156) / 1.156 × 0.4 ≈ 0.12.
        inputStrength += ((worldScreenWidth / worldScreenHeight) - 1) * 0.2f;
        throwStrength = inputStrength;
        throwTime = (1.5f - inputStrength) / inputStrength * 0.4f;
        buttercup.SetTrigger("throwtest");
    }

    /// <summary>
    /// Launches the daisy waiting at the spawn point using the stored throwStrength and restarts
    /// its trail at the saved emission rate; while the game is on it also zeroes the windup and
    /// queues the next daisy 0.25 s later.
    /// </summary>
    public void throwDaisy()
    {
        currentDaisy = newDaisy;
        addDaisyForce(currentDaisy);
        if (gameEnabled)
        {
            buttercup.SetFloat("throw", 0.0f);
            StartCoroutine(resetButtercupThrow());
        }

        //enable emission of daisy trail
        ParticleSystem[] daisyParticles = currentDaisy.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSys in daisyParticles)
        {
            particleSys.emissionRate = origEmissionRate;
            particleSys.renderer.sortingOrder = 50;
        }

        //play sfx
        var buttercupAudioSource = buttercup.GetComponent<AudioSource>();
        buttercupAudioSource.PlayOneShot(regularDaisyFling);
    }
    void instantiateDaisy()
    {
        // The daisy is created at the origin and then parented with worldPositionStays false, so
        // its local position stays zero and it sits exactly on daisySpawnPos.
        newDaisy = Instantiate(daisy, Vector3.zero, Quaternion.identity) as GameObject;

        //disable emission of daisy trail at start
        ParticleSystem[] daisyParticles = newDaisy.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSys in daisyParticles)
        {
            // Each trail is muted until the throw; the saved rate is that of the last particle
            // system visited, and the same value is restored to every system on launch.
            origEmissionRate = particleSys.emissionRate;
            particleSys.emissionRate = 0.0f;
        }

        newDaisy.transform.SetParent(daisySpawnPos.transform, false);
        // The physics body on the first child is frozen, with no gravity and no motion, so the
        // daisy stays still until addDaisyForce turns gravity back on.
        newDaisy.transform.GetChild(0).rigidbody2D.gravityScale = 0;
        newDaisy.transform.GetChild(0).rigidbody2D.velocity = new Vector2(0, 0);
        newDaisy.transform.GetChild(0).rigidbody2D.angularVelocity = 0;
    }

    public void addDaisyForce(GameObject inputGameObject)
    {
        // Reparenting detaches the daisy from the spawn point so it flies on its own.
        inputGameObject.transform.parent = daisyEndParent;

        // Force grows with the square root of strength and is then clamped; e.g. strength 1.156
        // gives x √693.6 ≈ 26.3, clamped to 25, and y √3468 ≈ 58.9, while 0.3 gives x √180 ≈ 13.4
        // and y √900 = 30.
        var forceX = Mathf.Sqrt(throwStrength * 600);
        var forceY = Mathf.Sqrt(throwStrength * 3000);

        forceX = Mathf.Clamp(forceX, 10, 25);
        forceY = Mathf.Clamp(forceY, 30, 60);

        inputGameObject.transform.GetChild(0).rigidbody2D.AddForce(new Vector2(forceX, forceY));
        // A random spin between 1 and 2 varies each flight.
        inputGameObject.transform.GetChild(0).rigidbody2D.AddTorque(Random.Range(1f, 2f));
        inputGameObject.transform.GetChild(0).rigidbody2D.gravityScale = 1;


    }

    /// <summary>
    /// Waits 0.25 s before parking a new daisy and re-arming input; the anchor moves to the last
    /// finger position so a finger still on the screen starts its next windup from 0.
    /// </summary>
    public IEnumerator resetButtercupThrow()
    {
        yield return new WaitForSeconds(0.25f);
        instantiateDaisy();
        hasThrown = false;
        dragStartPosition = dragCurrentPosition;
        dragYDistance = 0;
        forceFingerRelease = false;
        
    }

    IEnumerator gameOverReset()
    {
        // The slider is disabled, the gameover trigger plays while positionend blends from 0 to 1
        // over 0.6 s, and after 2 s the daisy still waiting at the spawn point becomes the final
        // daisy.
        slider.enabled = false;
        yield return new WaitForSeconds(0.25f);

        buttercup.SetTrigger("gameover");
        iTween.ValueTo(buttercup.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.6f, "easetype", "easeInOutQuad", "onupdatetarget", this.gameObject, "onupdate", "gameOverResetOnUpdateCallBack"));
        yield return new WaitForSeconds(2.0f);

        finalDaisy = newDaisy;
        //enable emission of daisy trail
        ParticleSystem[] daisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSys in daisyParticles)
        {
            particleSys.emissionRate = origEmissionRate;
            particleSys.renderer.sortingOrder = 50;
        }

        // Kinematic with its collider off, the final daisy follows the iTween path instead of
        // physics and no longer takes part in collisions.
        finalDaisy.GetComponentInChildren<Rigidbody2D>().isKinematic = true;
        finalDaisy.GetComponentInChildren<Collider2D>().enabled = false;

        // The path's first point is replaced by the daisy's own transform so the flight starts
        // where the daisy sits.
        finalDaisyPath[0] = finalDaisy.transform;

        buttercup.speed = 1;
        buttercup.SetTrigger("throwFinalDaisy");

        yield return new WaitForSeconds(1.0f);
        // The coroutine ends only once the game is unpaused and the voiceover text animation has
        // finished, checking once per frame.
        do { yield return false; } while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
    }

    void gameOverResetOnUpdateCallBack(float inputFloat)
    {
        buttercup.SetFloat("positionend", inputFloat);
    }

    /// <summary>
    /// Fades the headband in over 0.5 s; removeFromList then takes it out of headbands and plays
    /// its bully's reaction when the fade ends.
    /// </summary>
    public void fadeInHeadBand(SpriteRenderer inputHeadband)
    {
        StartCoroutine(FadeSpriteGameObject(inputHeadband, 0.0f, 1.0f, 0.5f, 0.0f, false, true));
    }

    void playVoiceover(AudioClip inputAudio)
    {
        //check for vo
        if (DataManager.Instance.getVoiceOver())
        {
            // Voiceover plays on this object's AudioSource only when the saved setting allows it.
            audio.clip = inputAudio;
            audio.Play();
        }
    }

    IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // t advances by deltaTime / time, e.g. time 0.5 runs about 30 frames at 60 fps; the loop
        // stops just short of 1, so the end level is set again after it.
        float speed = 1.0f / time;
        var currentLevel = startLevel;

        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
        {
            currentLevel = Mathf.Lerp(startLevel, endLevel, t);
            textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, currentLevel);
            yield return 0;
        }
        currentLevel = endLevel;
        textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, currentLevel);
    }

    public IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime, bool deleteOnComplete = false, bool removeFromList = false)
    {
        yield return new WaitForSeconds(waitTime);
        float speed = 1.0f / time;
        var currentLevel = startLevel;

        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
        {
            currentLevel = Mathf.Lerp(startLevel, endLevel, t);
            inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, currentLevel);
            yield return 0;
        }
        currentLevel = endLevel;
        inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, currentLevel);

        if (deleteOnComplete)
        {
            // Destroys the sprite's parent object, not only the sprite.
            Destroy(inputSprite.transform.parent.gameObject);
        }

        if (removeFromList)
        {
            headbands.Remove(inputSprite);

            //playReaction animation
            var currentBully = inputSprite.transform.parent.parent;
            currentBully.GetComponent<Animator>().SetTrigger("reaction");
            //hide the hands once either of these two is hit
            if (currentBully.gameObject == bullyAnims[3].gameObject || currentBully.gameObject == bullyAnims[2].gameObject)
            {
                hands.renderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Fades the texts one after another, each over the full time, so n texts take n × time after
    /// the wait; unlike FadeText it does not set the exact end level afterwards.
    /// </summary>
    IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        float speed = 1.0f / time;

        for(int i = 0; i < textElements.Length; i++)
        {
            for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
            {
                float currentLevel = Mathf.Lerp(startLevel, endLevel, t);
                textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, currentLevel);
                yield return 0;
            }
            yield return new WaitForSeconds(0.0f);
        }
        
    }

    public void gameProgress(Collider2D inputCollider)
    {
        //change headband's until game over
        fadeInHeadBand(inputCollider.transform.GetChild(0).GetComponent<SpriteRenderer>());
        
        // Indices 0 to 3 pick the matching waypoint set; the trail spawns at the set's first point
        // and travels the path in 1 s.
        int position = System.Array.IndexOf(targetColliderArray, inputCollider);
        if(position == 0)
        {
            waypointsToUse = waypoints1;
        }else if(position == 1)
        {
            waypointsToUse = waypoints2;
        }else if(position == 2)
        {
            waypointsToUse = waypoints3;
        }else if(position == 3)
        {
            waypointsToUse = waypoints4;
        }

        GameObject currentDP = Instantiate(particleTrail, waypointsToUse[0].position, Quaternion.identity) as GameObject;
        iTween.MoveTo(currentDP, iTween.Hash("path", waypointsToUse, "time", 1.0f, "easetype", "easeInOutExpo"));

        // Removing the hit collider lets the count reach zero once every target has been hit; that
        // turns input off and starts gameOverReset.
        targetColliders.Remove(inputCollider);
        if(targetColliders.Count == 0)  //end game
        {
            gameEnabled = false;
            StartCoroutine(gameOverReset());
        }
    }

    /// <summary>
    /// Does nothing until gameOverReset has set finalDaisy; then it lifts every sprite and trail to
    /// sorting order 50, reverses the trails' start speed and plays the throw sound before the path
    /// move.
    /// </summary>
    public void throwFinalDaisy()
    {
        if (finalDaisy)
        {
            var spritesForSorting = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer renderingSprite in spritesForSorting)
            {
                renderingSprite.sortingOrder = 50;
            }

            ParticleSystem[] daisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSys in daisyParticles)
            {
                particleSys.startSpeed = particleSys.startSpeed * (-1);
                particleSys.renderer.sortingOrder = 50;
                particleSys.maxParticles = 10000;
            }

            //play sfx
            var finalDaisyAudioSource = finalDaisy.GetComponent<AudioSource>();
            finalDaisyAudioSource.PlayOneShot(daisyThrowSFX);

            iTween.MoveTo(finalDaisy, iTween.Hash("path", finalDaisyPath, "movetopath", true,"time", 1.5f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", this.gameObject));
            // iTween's RotateBy counts in full turns, so z 1 is one turn over 2 s.
            iTween.RotateBy(finalDaisy, iTween.Hash("z", 1f, "islocal", true, "time", 2.0f, "easetype", "easeInOutQuad"));
        }
    }

    /// <summary>
    /// Hides each sprite renderer whose object has no particle system, plays the level-up sound,
    /// turns the daisy back one turn and starts the bloom pulse, whose callbacks continue through
    /// onCompleteShrinkBloom, onCompleteShowSign and turnOffNextPageParticles.
    /// </summary>
    void onCompleteFinalDaisyThrow()
    {
        var spritesForSorting = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer renderingSprite in spritesForSorting)
        {
            if(renderingSprite.GetComponent<ParticleSystem>() == null)
            {
                renderingSprite.renderer.enabled = false;
            }
        }

        //sfx
        var finalDaisyAudioSource = finalDaisy.GetComponent<AudioSource>();
        finalDaisyAudioSource.PlayOneShot(levelUpSFX);
        //trigger end game sequence
        iTween.RotateBy(finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", this.gameObject));
        // The bloom grows to 1.5 times its saved scale in 0.25 s before shrinking back.
        iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x * 1.5f, "y", bloomOriginalStartScale.y * 1.5f, "time", 0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", this.gameObject));
    }

    void onCompleteTurnOffParticles()
    {
        var particleElem = finalDaisy.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem returnedParticle in particleElem)
        {
            returnedParticle.enableEmission = false;
        }
    }

    void onCompleteShrinkBloom()
    {
        iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", this.gameObject));
    }

    void onCompleteShowSign()
    {
        // Both signs turn from the −180 set in Awake to 0; the previous-page sign starts 0.25 s
        // later.
        iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
        iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", this.gameObject));

		nextPageSign.GetComponentInChildren<ParticleSystem> ().renderer.sortingOrder = 99;
    }

    void onCompleteHintDrop()
    {
        // Started by name because stopLargeHint stops it by name, which Unity only does for
        // coroutines started with a string.
        StartCoroutine("playLargeHintPrompt");
    }

    /// <summary>
    /// Swings the hint between −10 and 10 degrees five times at 0.25 s each, settles it at 0, waits
    /// 1 s and starts itself again, so it loops until stopLargeHint.
    /// </summary>
    IEnumerator playLargeHintPrompt()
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

        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0.0f, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
        yield return new WaitForSeconds(1.0f);
        StartCoroutine("playLargeHintPrompt");
    }

    public void stopLargeHint()
    {
        // Stopping between two swings can leave the hint tilted, so it is rotated back to 0; the
        // timers are re-armed so the hint can drop again after another idle period.
        StopCoroutine("playLargeHintPrompt");
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
        largeHintTimer = 0;
        largeHintPlayOnce = true;
        largeHintVisible = false;
    }

    void turnOffNextPageParticles()
    {
        // The sign's particles stop once it has finished turning.
        nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0.0f;
    }
}
