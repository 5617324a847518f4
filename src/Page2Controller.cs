/*
 * Runs an interactive storybook page in which the player flicks three daisies in turn, then plays
 * a closing animation and saves progress. Start hides the second and third daisies, starts the
 * voiceover text and turns on `daisyGameEnabled`. Update reads an upward swipe on a trigger
 * collider (or a click in the OS X editor) and calls the matching flick method. That method sends
 * the daisy along an iTween path whose completion callback weaves new daisies through
 * CreateDaisies and enables the next trigger. After the third daisy, a chain of iTween
 * `oncomplete` callbacks runs the particles, the final daisy throw, a bloom pulse and the page
 * signs. Meanwhile, timers in Update spawn a repeating player prompt and, once, drop a shaking
 * large hint until the scene menu opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Parse;

/// <summary>
/// iTween calls the completion methods below by their string names on `this.gameObject`, so
/// renaming any of them breaks the animation chain without a compile error.
/// </summary>
public class Page2Controller : MonoBehaviour {



public GoogleAnalyticsV3 ga;

// grabs the current running platform
public static RuntimePlatform platform = Application.platform;

    /// <summary>
    /// Culture name such as "en-US", captured in Awake.
    /// </summary>
    private string currentLanguage;

    public Text textLine1;

    public Text textLine2;
    public Text textLine2part2;
    public Text textLine3;
    public Text textLine4;
    public Text textLine5;
    public Text textLine6;
    public Text textLine7;

    private Color textColor;
    public float fadeTextDuration = 1f;
    public float fadeTextDelay = 1f;

    [HideInInspector]
    public bool daisyGameEnabled = false;
    [HideInInspector]
    public bool daisyGameIsOver = false;

    public Transform[] path1Points;
    public Transform[] path2Points;
    public Transform[] path3Points;

    public Animator buttercup;
    public GameObject[] daisies;
    [HideInInspector]
    public int daisiesRevealed = 0;

    [HideInInspector]
    public float elapsedtime = 0;

    [HideInInspector]
    public bool playPrompt = false;
    public GameObject playerPromptPrefab;
    public Transform parentPromptLayer;

    public float playerPromptWaitTime = 30.0f;
    public float playerPromptFirstWaitTime;

    //touch variables
    private float startTouchTime;
    private Vector2 startFlickPos;
    /// <summary>
    /// Set only when a touch begins on one of the three triggers; the release check runs only while
    /// it is true.
    /// </summary>
    private bool startFlickCheck = false;

    public AudioClip VoiceOver1;
    public AudioClip VoiceOver2;

    /// <summary>
    /// Last trigger hit; the daisyChain methods read it when the path tween finishes, so it must
    /// still name the flicked trigger at that moment.
    /// </summary>
    private Collider2D currentCollider = null;

    public Transform daisyParentContainer;
    public Transform promptPosition;

    public BoxCollider2D firstDaisyTrigger;
    public GameObject firstDaisyFlick;
    /// <summary>
    /// Prefabs instantiated in this order by CreateDaisies once the first daisy lands.
    /// </summary>
    public GameObject[] firstDaisyTriggerAnimation;

    public GameObject secondDaisyGameObject;
    public Transform secondDaisyGameObjectSpawnPoint;
    public BoxCollider2D secondDaisyTrigger;
    public GameObject[] secondDaisyTriggerAnimation;

    public GameObject thirdDaisyGameObject;
    public Transform thirdDaisyGameObjectSpawnPoint;
    public BoxCollider2D thirdDaisyTrigger;
    public GameObject[] thirdDaisyTriggerAnimation;

    public GameObject particles;
    /// <summary>
    /// Paths for the three particle passes of the finale, run back to back.
    /// </summary>
    public Transform[] waypoints1;
    public Transform[] waypoints2;
    public Transform[] waypoints3;

    private float worldScreenHeight;
    private float worldScreenWidth;

    public VoiceoverTextController voiceoverText;

    public AudioClip daisyWeaveSFX;

    public AudioClip finalSparkleSFX;
    public AudioClip daisyThrowSFX;
    public AudioClip levelUpSFX;

    public Transform[] finalDaisyPath;
    public GameObject finalDaisy;

    //Bloom
    public Transform BloomTransform;

    private Vector2 bloomOriginalStartScale;

    //anti-back button variables
    public GameObject largeHint;

    public Transform BloomImageTransform;
    /// <summary>
    /// Seconds of active play before the large hint drops; `largeHintPlayOnce` is false while the
    /// hint is out and becomes true again after stopLargeHint.
    /// </summary>
    private float largeHintTimer = 0f;
    private bool largeHintPlayOnce = true;
    private float largeHintTimerMaxTime = 12f;

    //Signs
    public GameObject prevPageSign;
    public GameObject nextPageSign;

    /// <summary>
    /// Armed when the hint drops, so Update can pull the hint back once the scroll menu opens.
    /// </summary>
    public bool checkForSceneMenu = false;
    private SceneMenu sceneMenu;

    // Use this for initialization

    private void Awake() {

        Application.targetFrameRate = 60;
        // An orthographic size is half the view height; width is height times the aspect, e.g.
        // size 5 at 1920x1080 gives 10 by about 17.78 world units.
        worldScreenHeight = Camera.main.orthographicSize * 2;
        worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        currentLanguage = System.Globalization.CultureInfo.CurrentCulture.Name;
        // Both signs start turned -180 degrees about z; onCompleteShowSign rotates them back to 0
        // at the end of the page.
        Vector3 rot = new Vector3(0, 0, -180);
        nextPageSign.transform.eulerAngles = rot;
        prevPageSign.transform.eulerAngles = rot;

        // Update polls this menu's `scrollMenuOpen` to decide when to retract the large hint.
        sceneMenu = BloomTransform.GetComponentInParent<SceneMenu>();

    }

    // Use this for initialization
    IEnumerator Start() {

		// Waiting until the end of the first frame lets scene objects finish starting before the
		// analytics component is looked up.
		yield return new WaitForEndOfFrame();
ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page2");

        // Captured before any pulse so the bloom can shrink back to exactly this scale.
        bloomOriginalStartScale = BloomTransform.transform.localScale;

        //hide the next daisies until they are revealed
        secondDaisyTrigger.enabled = false;
        thirdDaisyTrigger.enabled = false;

        // The second and third daisies stay invisible until CreateDaisies turns their renderers
        // back on.
        SpriteRenderer[] secondDaisyGameObjectsSR = secondDaisyGameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer secondDaisyGameObjectSR in secondDaisyGameObjectsSR) {

            secondDaisyGameObjectSR.renderer.enabled = false;
        }
        secondDaisyGameObject.GetComponentInChildren<ParticleSystem>().renderer.enabled = false;

        SpriteRenderer[] thirdDaisyGameObjectsSR = thirdDaisyGameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer thirdDaisyGameObjectSR in thirdDaisyGameObjectsSR) {

            thirdDaisyGameObjectSR.renderer.enabled = false;
        }
        thirdDaisyGameObject.GetComponentInChildren<ParticleSystem>().renderer.enabled = false;

        yield return new WaitForSeconds(1f);

        //begin the voice over for each line of the very first parvy poem/song
        voiceoverText.startVoiceoverTextAnim();


        //start cutscene and reveal daisies
        daisyGameEnabled = true;

        //emable player prompt
        elapsedtime = playerPromptFirstWaitTime;
        // The prompt timer starts at the first-wait value, so the first prompt can come sooner
        // than later ones.
        playPrompt = true;

        DataManager.Instance.getGameProgress();
    }



    //checks for touches
    void Update() {
        // While paused, input and timers are skipped entirely; the scene-menu check after this
        // block still runs.
        if (!DataManager.Instance.isPaused) {

            //checks for touches

            if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android) {

                if (Input.touchCount > 0) {

                    if (Input.GetTouch(0).phase == TouchPhase.Began) {

                        // Start time and pixel position are kept for the flick test on release.
                        startTouchTime = Time.time;
                        startFlickPos = new Vector2(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y);

                        // Converted to world space because the physics overlap test uses world
                        // units.
                        Vector2 checkpos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                        Vector2 startPos = new Vector2(checkpos.x, checkpos.y);

                        string colliderName = "";



                        // A 0.1 world-unit circle around the touch; only one collider is returned,
                        // even if several overlap.
                        Collider2D checkCol = Physics2D.OverlapCircle(startPos, 0.1f);
                        if (checkCol && daisyGameEnabled) {


                            // Triggers are matched by object name, so the three trigger objects
                            // need distinct names.
                            colliderName = checkCol.GetComponent<Collider2D>().name;

                            if (colliderName == firstDaisyTrigger.name) {


                                startFlickCheck = true;
                                currentCollider = firstDaisyTrigger;
                            } else if (colliderName == secondDaisyTrigger.name) {

                                startFlickCheck = true;
                                currentCollider = secondDaisyTrigger;

                            } else if (colliderName == thirdDaisyTrigger.name) {
                                startFlickCheck = true;
                                currentCollider = thirdDaisyTrigger;
                            }
                        }

                    }

                    if (startFlickCheck) {

                        // on last phase of touch (End), check for flick
                        if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
                            // Cleared on release so each touch is judged once.
                            startFlickCheck = false;

                            // A flick needs the touch held at least 0.05 s and lifted more than 10
                            // pixels higher (screen y grows upward): starting at y 200, ending at
                            // 215 passes because 200 < 205.
                            if (Time.time - startTouchTime >= 0.05f) {
                                if (startFlickPos.y < Input.GetTouch(0).position.y - 10) {


                                    // Dispatches on the trigger recorded when the touch began, not
                                    // on where it ended.
                                    if (currentCollider == firstDaisyTrigger) {


                                        flick1();
                                    } else if (currentCollider == secondDaisyTrigger) {
                                        flick2();
                                    } else if (currentCollider == thirdDaisyTrigger) {
                                        flick3();
                                    }
                                }
                            }
                        }
                    }


                }
            } else if (platform == RuntimePlatform.OSXEditor && Input.GetMouseButtonDown(0)) {


                // In the OS X editor a single click flicks at once, with no swipe check.
                Vector2 checkpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 startPos = new Vector2(checkpos.x, checkpos.y);

                string colliderName = "";

                Collider2D checkCol = Physics2D.OverlapCircle(startPos, 0.1f);
                if (checkCol && daisyGameEnabled) {

                    colliderName = checkCol.GetComponent<Collider2D>().name;

                    if (colliderName == firstDaisyTrigger.name) {

                        // `currentCollider` is assigned after the flick call, but still before
                        // daisyChain1 reads it, since that only runs when the path tween
                        // completes.
                        flick1();
                        currentCollider = firstDaisyTrigger;
                    } else if (colliderName == secondDaisyTrigger.name) {

                        flick2();
                        currentCollider = secondDaisyTrigger;
                    } else if (colliderName == thirdDaisyTrigger.name) {

                        flick3();
                        currentCollider = thirdDaisyTrigger;
                    }

                }
            }

            // The timers advance only while input is enabled and the voiceover text has finished;
            // otherwise they are reset in the else branch.
            if (daisyGameEnabled && voiceoverText.textAnimsComplete) {
                elapsedtime += Time.deltaTime;
                largeHintTimer += Time.deltaTime;

                // Spawns a new prompt every `playerPromptWaitTime` seconds under the prompt layer
                // until a flick clears `playPrompt`.
                if (elapsedtime >= playerPromptWaitTime && playPrompt) {
                    elapsedtime = 0;
                    GameObject prompt = Instantiate(playerPromptPrefab, new Vector2(promptPosition.position.x, promptPosition.position.y), Quaternion.identity) as GameObject;
                    prompt.transform.parent = parentPromptLayer;
                }

                // Drops the hint once to the bloom image's world y; onCompleteHintDrop then starts
                // the repeating shake.
                if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce) {
                    largeHintPlayOnce = false;
                    Vector2 screenPos = BloomImageTransform.position;
                    iTween.MoveTo(largeHint, iTween.Hash("y", screenPos.y, "time", 1f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", this.gameObject));
                    largeHintTimer = 0f;
                    checkForSceneMenu = true;
                } else {
                    // While the hint is out, its timer is held at zero so it cannot drop again.
                    if (!largeHintPlayOnce) {
                        largeHintTimer = 0f;
                    }
                }



            } else {
                // Holding both timers at their start values means the prompt and hint countdowns
                // restart after each pause or cutscene.
                elapsedtime = playerPromptFirstWaitTime;
                largeHintTimer = 0f;
            }
        }

        //now check flag for when scroll menu is open
        if (checkForSceneMenu && sceneMenu.scrollMenuOpen) {
            //then stop the hint
            checkForSceneMenu = false;
            // Stops the shake first, then tweens the hint back to the original y stored on
            // BloomManager; completedLargeHintReset re-enables its button.
            stopLargeHint();
            iTween.MoveTo(largeHint, iTween.Hash("y", BloomTransform.GetComponent<BloomManager>().largeHintOriginalPos.y, "time", 1f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", this.gameObject));
        }
    }

    void completedLargeHintReset() {
        largeHint.GetComponent<Button>().enabled = true;
    }




    //FADE TEXT -------------------

    IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime) {

        // `speed` = 1/time, so time 2 adds half of deltaTime to t each frame; with time 0 only
        // startLevel is written, and the last value written comes from the last t below 1.
        yield return new WaitForSeconds(waitTime);
        float speed = 1.0f / time;

        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) {

            float a = Mathf.Lerp(startLevel, endLevel, t);

            textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);

            yield return 0;
        }
    }

    /// <summary>
    /// Fades the elements one after another, each over the full `time`, so n elements take about n
    /// times `time`.
    /// </summary>
    IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime) {

        yield return new WaitForSeconds(waitTime);
        float speed = 1.0f / time;

        for (int i = 0; i < textElements.Length; i++) {
            for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) {

                float a = Mathf.Lerp(startLevel, endLevel, t);

                textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);

                yield return 0;
            }

            yield return new WaitForSeconds(0f);
        }
    }



    /// <summary>
    /// Same per-frame alpha lerp as FadeText, applied to a sprite's color.
    /// </summary>
    IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime) {

        yield return new WaitForSeconds(waitTime);
        float speed = 1.0f / time;

        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) {

            float a = Mathf.Lerp(startLevel, endLevel, t);

            inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);

            yield return 0;
        }
    }


    //DAISY INTERACTION CODE
    void flick1() {

        // Disabling the trigger and input first stops the same daisy from being flicked again
        // while it flies.
        firstDaisyTrigger.enabled = false;

        playPrompt = false;
        daisyGameEnabled = false;

        // The animator is turned off so its animation stops while iTween moves the daisy.
        firstDaisyFlick.GetComponent<Animator>().enabled = false;

        // A 5 s path move that calls daisyChain1 on arrival; the 5.5 s rotation outlasts it, and
        // the parent scales to 1 alongside.
        iTween.MoveTo(firstDaisyFlick, iTween.Hash("path", path1Points, "movetopath", true, "time", 5f, "easetype", "easeOutSine", "oncomplete", "daisyChain1", "oncompletetarget", this.gameObject));
        iTween.RotateBy(firstDaisyFlick, iTween.Hash("z", -2f, "time", 5.5f, "easetype", iTween.EaseType.easeOutSine));
        iTween.ScaleTo(firstDaisyFlick.transform.parent.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 5f, "easetype", "linear"));

        firstDaisyFlick.GetComponentInChildren<page2DaisyController>().stopAndTrigger();
        buttercup.SetTrigger("grab1");

        firstDaisyFlick.GetComponentInChildren<page2DaisyController>().PlayLandSFX();
        firstDaisyFlick.GetComponentInChildren<page2DaisyController>().PlayFlySFX();

    }

    void daisyChain1() {

        buttercup.SetTrigger("nod1");
        // Marks every daisy controller under the flicked trigger as touched.
        page2DaisyController[] currentDaisyControllers = currentCollider.GetComponentsInChildren<page2DaisyController>();
        foreach (page2DaisyController currentDaisyController in currentDaisyControllers) {

            currentDaisyController.touchedSoPlay = true;
        }
        //spawn new daisies

        StartCoroutine(CreateDaisies(firstDaisyTriggerAnimation, secondDaisyGameObject));
        incrementRevealedDaisies();


        // The next trigger is enabled now, but input stays off until CreateDaisies sets
        // `daisyGameEnabled` after the weave finishes.
        secondDaisyTrigger.enabled = true;
    }


    //DAISY INTERACTION CODE 2
    void flick2() {

        secondDaisyTrigger.enabled = false;

        playPrompt = false;
        daisyGameEnabled = false;

        secondDaisyGameObject.GetComponentInChildren<Animator>().enabled = false;

        // A shorter 3 s linear path; unlike the first and third daisies, there is no parent scale
        // tween here.
        iTween.MoveTo(secondDaisyGameObject, iTween.Hash("path", path2Points, "movetopath", true, "time", 3f, "easetype", "linear", "oncomplete", "daisyChain2", "oncompletetarget", this.gameObject));
        iTween.RotateBy(secondDaisyGameObject, iTween.Hash("z", -1.5f, "time", 3.5f, "easetype", iTween.EaseType.easeOutSine));

        secondDaisyGameObject.GetComponentInChildren<page2DaisyController>().stopAndTrigger();
        buttercup.SetTrigger("grab2");

        secondDaisyGameObject.GetComponentInChildren<page2DaisyController>().PlayLandSFX();
        secondDaisyGameObject.GetComponentInChildren<page2DaisyController>().PlayFlySFX();

    }

    void daisyChain2() {

        buttercup.SetTrigger("nod2");
        page2DaisyController[] currentDaisyControllers = currentCollider.GetComponentsInChildren<page2DaisyController>();
        foreach (page2DaisyController currentDaisyController in currentDaisyControllers) {
            currentDaisyController.touchedSoPlay = true;
        }
        //spawn new daisies

        StartCoroutine(CreateDaisies(secondDaisyTriggerAnimation, thirdDaisyGameObject));
        incrementRevealedDaisies();

        // Same as the first chain step: the third trigger waits for CreateDaisies to re-enable
        // input.
        thirdDaisyTrigger.enabled = true;
    }


    //DAISY INTERACTION CODE 3
    void flick3() {

        thirdDaisyTrigger.enabled = false;

        playPrompt = false;
        daisyGameEnabled = false;

        thirdDaisyGameObject.GetComponentInChildren<Animator>().enabled = false;

        // A 2.5 s path ending in daisyChain3, which starts the finale.
        iTween.MoveTo(thirdDaisyGameObject, iTween.Hash("path", path3Points, "movetopath", true, "time", 2.5f, "easetype", "linear", "oncomplete", "daisyChain3", "oncompletetarget", this.gameObject));
        iTween.RotateBy(thirdDaisyGameObject, iTween.Hash("z", -1f, "time", 3f, "easetype", iTween.EaseType.easeOutSine));
        iTween.ScaleTo(thirdDaisyGameObject.transform.parent.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 3f, "easetype", "linear"));

        thirdDaisyGameObject.GetComponentInChildren<page2DaisyController>().stopAndTrigger();
        buttercup.SetTrigger("grab3");

        thirdDaisyGameObject.GetComponentInChildren<page2DaisyController>().PlayLandSFX();
        thirdDaisyGameObject.GetComponentInChildren<page2DaisyController>().PlayFlySFX();

    }

    void daisyChain3() {

        buttercup.SetTrigger("nod3");
        page2DaisyController[] currentDaisyControllers = currentCollider.GetComponentsInChildren<page2DaisyController>();
        foreach (page2DaisyController currentDaisyController in currentDaisyControllers) {
            currentDaisyController.touchedSoPlay = true;
        }
        //spawn new daisies

        StartCoroutine(CreateDaisies(thirdDaisyTriggerAnimation, null));
    }

    /// <summary>
    /// Spawns each prefab at the origin under the daisy container, 0.75 s apart, so 4 prefabs take
    /// 3 s before the next step; then it either reveals the next daisy or runs the finale.
    /// </summary>
    IEnumerator CreateDaisies(GameObject[] inputGameObject, GameObject inputNextSpawn) {



        foreach (GameObject daisy in inputGameObject) {
            GameObject newDaisy = Instantiate(daisy, Vector3.zero, Quaternion.identity) as GameObject;
            newDaisy.transform.parent = daisyParentContainer;

            // The third set is detected by its first element, so this read needs a non-empty
            // array; its particles get sorting order 20 to draw above the scene.
            if (inputGameObject[0] == thirdDaisyTriggerAnimation[0]) {

                ParticleSystem[] daisyAnimParticles = newDaisy.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem particle in daisyAnimParticles) {

                    particle.renderer.sortingOrder = 20;
                }
            }


            // Each spawned daisy gets its own AudioSource, so overlapping weave sounds do not cut
            // each other off.
            AudioSource newDaisySource = newDaisy.AddComponent<AudioSource>();
            newDaisySource.PlayOneShot(daisyWeaveSFX);

            yield return new WaitForSeconds(0.75f);
        }

        if (inputNextSpawn) {
            if (inputNextSpawn == secondDaisyGameObject) {
                SpriteRenderer[] secondDaisyGameObjectsSR = secondDaisyGameObject.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer secondDaisyGameObjectSR in secondDaisyGameObjectsSR) {

                    secondDaisyGameObjectSR.renderer.enabled = true;
                }
                secondDaisyGameObject.GetComponentInChildren<ParticleSystem>().renderer.enabled = true;

            } else if (inputNextSpawn == thirdDaisyGameObject) {

                SpriteRenderer[] thirdDaisyGameObjectsSR = thirdDaisyGameObject.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer thirdDaisyGameObjectSR in thirdDaisyGameObjectsSR) {

                    thirdDaisyGameObjectSR.renderer.enabled = true;
                }
                thirdDaisyGameObject.GetComponentInChildren<ParticleSystem>().renderer.enabled = true;

            }
            // Restarts the prompt and hint countdowns and re-enables input for the newly shown
            // daisy.
            playPrompt = true;
            elapsedtime = playerPromptFirstWaitTime;
            largeHintTimer = 0f;
            daisyGameEnabled = true;
        } else {
            // Finale: the particle chain starts, then after 4 s the coroutine waits until the game
            // is unpaused and the voiceover text is done, waits 1 s more, and saves progress.
            daisyGameEnabled = false;
            playParticles1();
            yield return new WaitForSeconds(4f);

            do {
                // Yielding any non-wait value resumes on the next frame, so the loop checks once
                // per frame.
                yield return false;
            } while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
            yield return new WaitForSeconds(1f);
            DataManager.Instance.setGameProgress();

        }
    }


    public void incrementRevealedDaisies() {
        daisiesRevealed++;
    }


    /// <summary>
    /// Each stage spawns particles at its first waypoint and starts the next stage on arrival; the
    /// stages last 1, 0.75 and 0.25 s, 2 s in all, ending in throwFinalDaisy.
    /// </summary>
    void playParticles1() {
        GameObject particle1 = Instantiate(particles, waypoints1[0].position, Quaternion.identity) as GameObject;
        iTween.MoveTo(particle1, iTween.Hash("path", waypoints1, "time", 1, "easetype", "easeInOutExpo", "oncomplete", "playParticles2", "oncompletetarget", this.gameObject));
        gameObject.GetComponent<AudioSource>().PlayOneShot(finalSparkleSFX);
    }

    void playParticles2() {
        GameObject particle2 = Instantiate(particles, waypoints2[0].position, Quaternion.identity) as GameObject;
        iTween.MoveTo(particle2, iTween.Hash("path", waypoints2, "time", 0.75f, "easetype", "easeInOutExpo", "oncomplete", "playParticles3", "oncompletetarget", this.gameObject));
    }

    void playParticles3() {
        GameObject particle3 = Instantiate(particles, waypoints3[0].position, Quaternion.identity) as GameObject;
        // Sorting order 20 draws this last pass above the woven daisies.
        particle3.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 20;
        iTween.MoveTo(particle3, iTween.Hash("path", waypoints3, "time", 0.25f, "easetype", "easeInOutExpo", "oncomplete", "throwFinalDaisy", "oncompletetarget", this.gameObject));
    }

    void throwFinalDaisy() {
        // Nothing is thrown when no final daisy is assigned, and the rest of the chain does not
        // run.
        if (finalDaisy) {
            SpriteRenderer[] finalDaisySprites = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer finalDaisySprite in finalDaisySprites) {
                finalDaisySprite.sortingOrder = 50;
            }

            ParticleSystem newDaisyBurstParticles = finalDaisy.GetComponentInChildren<ParticleSystem>();
            // Negating the start speed reverses the particle direction; a speed of 3 becomes -3.
            newDaisyBurstParticles.startSpeed = newDaisyBurstParticles.startSpeed * -1;
            newDaisyBurstParticles.renderer.sortingOrder = 50;

            AudioSource newDaisySource = finalDaisy.GetComponent<AudioSource>();
            newDaisySource.PlayOneShot(daisyThrowSFX);

            // A 1.5 s path that calls onCompleteFinalDaisyThrow; the 2 s spin runs past the move.
            iTween.MoveTo(finalDaisy, iTween.Hash("path", finalDaisyPath, "movetopath", true, "time", 1.5f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", this.gameObject));
            iTween.RotateBy(finalDaisy, iTween.Hash("z", 0.50f, "islocal", true, "time", 2f, "easetype", "easeInOutQuad"));
        }

    }

    /// <summary>
    /// Hides every sprite without a ParticleSystem and sets a 0.5 start speed on those that have
    /// one, leaving only the burst visible.
    /// </summary>
    void onCompleteFinalDaisyThrow() {
        SpriteRenderer[] finalDaisySprites = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer finalDaisySprite in finalDaisySprites) {

            if (finalDaisySprite.GetComponent<ParticleSystem>() == null) {
                finalDaisySprite.renderer.enabled = false;
            } else {
                finalDaisySprite.GetComponent<ParticleSystem>().startSpeed = 0.5f;
            }
        }

        AudioSource newDaisySource = finalDaisy.GetComponent<AudioSource>();
        newDaisySource.PlayOneShot(levelUpSFX);


        BloomManager sunFlower = BloomTransform.GetComponent<BloomManager>();


        // A 1 s spin ends by turning off emission; meanwhile the bloom grows to 1.5 times its
        // start scale in 0.25 s (2 becomes 3) before onCompleteShrinkBloom.
        iTween.RotateBy(finalDaisy, iTween.Hash("z", 1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", this.gameObject));


        //animate bloom first

        iTween.ScaleTo(sunFlower.gameObject, iTween.Hash("x", this.bloomOriginalStartScale.x * 1.5f, "y", this.bloomOriginalStartScale.y * 1.5f, "time", 0.25, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", this.gameObject));

    }

    /// <summary>
    /// Stops new burst particles once the final spin ends; particles already emitted finish their
    /// lifetime.
    /// </summary>
    void onCompleteTurnOffParticles() {
        ParticleSystem finalDaisyBurstParticles = finalDaisy.GetComponentInChildren<ParticleSystem>();
        finalDaisyBurstParticles.enableEmission = false;

    }

    void onCompleteShrinkBloom() {
        
        BloomManager sunFlower = BloomTransform.GetComponent<BloomManager>();

        // Returns the bloom to the scale captured in Start, then shows the signs.
        iTween.ScaleTo(sunFlower.gameObject, iTween.Hash("x", this.bloomOriginalStartScale.x, "y", this.bloomOriginalStartScale.y, "time", 0.25, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "onCompleteShowSign", "oncompletetarget", this.gameObject));




    }

    //show signs
    void onCompleteShowSign() {

        // The previous-page sign starts 0.25 s later; both turn from -180 to 0 degrees, and the
        // next-page sign's particles draw at order 99, above everything set earlier.
        iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", iTween.EaseType.easeOutBack));
        iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "turnOffNextPageParticles", "oncompletetarget", this.gameObject));
        nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
    }


    void turnOffNextPageParticles() {
        ParticleSystem newParticles = nextPageSign.GetComponentInChildren<ParticleSystem>();

        // An emission rate of zero stops new sparkles once the next-page sign has settled.
        newParticles.emissionRate = 0f;
    }

    //largeHint methods
    void onCompleteHintDrop() {
        // Started by string name so the StopCoroutine call with the same string in stopLargeHint
        // can stop it.
        StartCoroutine("playLargeHintPrompt");
    }

    /// <summary>
    /// Five 0.25 s swings to ±10 degrees, a settle to 0, then a 1 s rest: one cycle is 2.25 s, and
    /// it restarts itself until stopped.
    /// </summary>
    IEnumerator playLargeHintPrompt() {
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10f, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 10f, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10f, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 10f, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10f, "time", 0.25f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));
        yield return new WaitForSeconds(0.25f);
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0f, "time", 0.12f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));
        yield return new WaitForSeconds(1f);
        StartCoroutine("playLargeHintPrompt");

    }

    /// <summary>
    /// Resetting the timer and `largeHintPlayOnce` lets the hint drop again after another 12 s of
    /// play.
    /// </summary>
    public void stopLargeHint() {
        StopCoroutine("playLargeHintPrompt");
        iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", iTween.EaseType.easeOutQuad, "islocal", false));
        largeHintTimer = 0;
        largeHintPlayOnce = true;

    }


    //draw iTween Paths during prefab edit time so that we can make sure the path is correct
    void OnDrawGizmos() {
        // Draws every tween path in the Scene view; each array must be assigned for the gizmos to
        // draw.
        iTween.DrawPath(waypoints1);
        iTween.DrawPath(waypoints2);
        iTween.DrawPath(waypoints3);
        iTween.DrawPath(path1Points);
        iTween.DrawPath(path2Points);
        iTween.DrawPath(path3Points);
        iTween.DrawPath(finalDaisyPath);
    }
}
