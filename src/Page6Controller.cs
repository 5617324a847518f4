/*
 * Runs a memory game on a tug-of-war page: three petals flash in a random order and the player
 * must tap them back in that order to help one side of a rope pull. Update gates touch input on
 * gameEnabled, which the flash coroutines switch off while a sequence plays and back on when it
 * ends; checkTouch feeds taps into checkPetalMatches, which compares them with
 * currentPetalsCombination by index. Each win or loss eases the shared "pull" animator float, and
 * onCompleteWinPull either starts the next round or, on the third win, drops the rope. After that,
 * gotoNextPage throws the final daisy through a chain of iTween oncomplete callbacks that ends by
 * revealing the page signs. An idle timer separately drops and shakes a large hint until the scene
 * menu opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI; 
using System;

public class Page6Controller : MonoBehaviour {

  public GoogleAnalyticsV3 ga;

	/// <summary>
	/// Read once when the class is first used, so every instance checks input against the same
	/// platform value.
	/// </summary>
	public static RuntimePlatform platform = Application.platform;

	float origXPos, origAspect;
	float cameraAspect;
	
  /// <summary>
  /// Update pins elapsedtime to this value while the game is disabled, so the first replay prompt
  /// comes after 8 - 4 = 4 seconds of enabled play and later ones every 8 seconds.
  /// </summary>
  public float playerPromptFirstWaitTime = 4;
  public float playerPromptWaitTime = 8f;

  private string currentLanguage;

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

  private Color textColor;

  public Animator buttercupAnim;
  public Animator bully1Anim;
  [HideInInspector]
  public bool isIdlePullAnim;
  public RopeRenderer ropeRenderer;
  public LineRenderer ropeLineRenderer;
  public Animator daisyAnim;

  public GameObject[] petals;
  /// <summary>
  /// Working pool rebuilt from petals each round; picked petals are removed from it so the three in
  /// a round are always distinct.
  /// </summary>
  public List<GameObject> petalsList;
  /// <summary>
  /// The object that the flash color callbacks recolor, whatever object the tween itself was
  /// started on.
  /// </summary>
  public GameObject currentPetal;
  /// <summary>
  /// Last tapped petal, recolored by the touch-flash callbacks in the same way currentPetal is by
  /// the sequence flashes.
  /// </summary>
  private GameObject currentTouchedPetal;
  private List<GameObject> currentPetalsCombination;
  private List<GameObject> userPetalsCombination;
  /// <summary>
  /// Pitch recorded for each flashed petal in order, so a tap at index i replays the petal sound at
  /// the pitch used for sequence slot i.
  /// </summary>
  private List<float> audioPitchList;
  /// <summary>
  /// currentCountTotal is how many petals were flashed this round; currentCount is how many taps
  /// have been checked against it.
  /// </summary>
  private int currentCountTotal;
  private int currentCount;
  /// <summary>
  /// Reaching 3 ends the game: the rope drops and the final daisy sequence starts.
  /// </summary>
  private int totalWinCount;
  private int totalLoseCount;

  private float gameTimer;
  int gameProgressInt;

  // text counter labels
  public Text buttercupTextCounter, bullyTextCounter;
  public Text hintText;
  public GameObject buttercupTextCounterStrikethrough, bullyTextCounterStrikethrough;
  public Transform[] ropeDaisies;
  public GameObject daisyParticleTrail;

  [HideInInspector]
  public bool gameEnabled;
  [HideInInspector]
  public bool enableTouch;

  /// <summary>
  /// elapsedtime counts enabled play time since the last replay prompt and is reset to 0 each time
  /// one fires.
  /// </summary>
  [HideInInspector]
  public float time, elapsedtime;
  [HideInInspector]
  public bool playPrompt;
  public GameObject playerPromptPrefab;
  public Transform[] playPromptPos;

  public AudioClip touchPetalSFX;

  public AudioClip VoiceOver1;
  public AudioClip VoiceOver2;
  public VoiceoverTextController voiceoverText;

  public Transform[] finalDaisyPath;
  private GameObject finalDaisy;
  public GameObject bloom;
  public Transform BloomImageTransform;
  public AudioClip daisyThrowSFX;
  public AudioClip levelUpSFX;

  public GameObject largeHint;
  /// <summary>
  /// True while the large hint may still drop; the drop clears it and stopLargeHint sets it again,
  /// so the hint can drop once per menu cycle.
  /// </summary>
  private bool largeHintPlayOnce = true;
  private bool largeHintVisible = false;
  private float largeHintTimer = 0f;
	float largeHintTimerMaxTime = 10f;
  public GameObject prevPageSign, nextPageSign;
  private Vector2 bloomOriginalStartScale;

  /// <summary>
  /// Set when the large hint drops, so Update starts polling the scene menu and retracts the hint
  /// once the scroll menu opens.
  /// </summary>
  public bool checkForSceneMenu;
  private SceneMenu sceneMenu;

  /// <summary>
  /// Sets up state before any Start runs, so the lists exist before any coroutine or touch uses
  /// them.
  /// </summary>
  void Awake() {
    Application.targetFrameRate = 60;
    currentLanguage = Application.systemLanguage.ToString();

    currentPetalsCombination = new List<GameObject>();
    userPetalsCombination = new List<GameObject>();
    audioPitchList = new List<float>();

    // Both signs start turned by -180 degrees; onCompleteShowSign rotates them back to 0 at the
    // end of the game.
    prevPageSign.transform.eulerAngles = new Vector3(0, 0, -180);
    nextPageSign.transform.eulerAngles = new Vector3(0, 0, -180);
  
    // Stops 2D physics contacts between the two named layers, which matters once the rope points
    // turn non-kinematic and fall.
    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer ("Ignore Physics2D"), LayerMask.NameToLayer ("Default"), true);

    // Turn OFF the petal daisy particle emitters
    ParticleSystem[] daisyParticles = daisyAnim.GetComponentsInChildren<ParticleSystem>();
    // Emitters stay off until Start turns them back on two frames later with a higher sorting
    // order.
    foreach (ParticleSystem daisyParticle in daisyParticles) {
      daisyParticle.enableEmission = false;
    }

    sceneMenu = bloom.GetComponentInParent<SceneMenu>();

    // Get the colors so we can fade in/out
    textColor.a = 0;
    textColor.r = 255;
    textColor.g = 255;
    textColor.b = 255;
    // The hint text starts at alpha 0, so FadeText can fade it in while a sequence plays and out
    // again afterwards.
    hintText.color = textColor;
  }

  /// <summary>
  /// Runs as a coroutine: it finds and logs to the analytics component after the first frame,
  /// starts the idle rope pull, then enables the daisy particles and the voiceover text after a
  /// one-second wait.
  /// </summary>
  IEnumerator Start () {
    yield return new WaitForEndOfFrame();

		// FindObjectOfType already returns the component; GetComponent on it returns the same kind
		// of component from the same object.
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page6");

		// Both characters are set to the same pull value, and updateAnimFloat keeps them equal
		// from here on.
		buttercupAnim.SetFloat("pull", 1f);
      bully1Anim.SetFloat("pull", 1f);
      startIdlePullAnim();

      // Saved before any tween touches the bloom, so the end-of-game pulse can grow from this
      // scale and return to it exactly.
      bloomOriginalStartScale = bloom.transform.localScale;

    yield return new WaitForEndOfFrame();

    // Turn ON the petal daisy particle emitters
    ParticleSystem[] daisyParticles = daisyAnim.GetComponentsInChildren<ParticleSystem>();
    foreach (ParticleSystem daisyParticle in daisyParticles) {
      // Sorting order 20 draws these particles above sprites at lower orders; the final throw
      // raises it to 50.
      daisyParticle.renderer.sortingOrder = 20;
      daisyParticle.enableEmission = true;
    }

    yield return new WaitForSeconds(1f);

    voiceoverText.startVoiceoverTextAnim();

    // Allows Update to start replay prompts once gameEnabled is true.
    playPrompt = true;
    elapsedtime = 0;
  }
  
  void Update () {
    
    // While paused, input, prompt timing and the hint timer all stop, but the scene-menu check
    // below still runs.
    if(!DataManager.Instance.isPaused) {
      if(gameEnabled) {
        // Check for touch
				if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {
					// Only a touch in its Began phase counts, so holding a finger down registers
					// one tap.
					if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
						checkTouch(Input.GetTouch(0).position);
				} else if (platform == RuntimePlatform.OSXEditor) {
					// In the macOS editor the mouse stands in for touch; any other platform gets
					// no petal input here.
					if (Input.GetMouseButtonDown(0)) {
						checkTouch(Input.mousePosition);
					}
				}
      }

      // check if player needs a prompt
      if(gameEnabled) {
        elapsedtime += Time.deltaTime;
        if(elapsedtime >= playerPromptWaitTime && playPrompt) {
          elapsedtime = 0;
          StartCoroutine("replayRandomDaisiesCombo");
        }
      }
      else {
        // The prompt clock stays frozen at the first-wait value while the game is disabled, so the
        // count starts again after every sequence.
        elapsedtime = playerPromptFirstWaitTime;
      }

      // play large hint
      if(voiceoverText.textAnimsComplete && gameEnabled) {
        // Counts only after the voiceover text has finished and while the game accepts input;
        // checkTouch zeroes it on each petal tap.
        largeHintTimer += Time.deltaTime;

        if(largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce) {
          largeHintPlayOnce = false;

          Vector2 BloomImgPos = BloomImageTransform.position;
          // Drops the hint vertically to the bloom image's world y with an overshoot ease, then
          // onCompleteHintDrop starts the shaking loop.
          iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", BloomImgPos.y, "time", 1f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", gameObject));
          largeHintTimer = 0f;
          checkForSceneMenu = true;
        }
        else if(!largeHintPlayOnce) {
          // Once the hint has dropped, the timer is held at 0 until stopLargeHint re-arms it.
          largeHintTimer = 0f;
        }
      }
    }

    // Checked outside the pause gate so the hint still retracts if the menu opens while paused.
    if(checkForSceneMenu) {
      if(sceneMenu.scrollMenuOpen) {
        checkForSceneMenu = false;
        stopLargeHint();
        // Moves the hint back to the y stored on BloomManager, then completedLargeHintReset turns
        // its button back on.
        iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", gameObject));
      }
    }
  }

  /// <summary>
  /// Called by iTween through its oncomplete callback when the retract tween finishes.
  /// </summary>
  void completedLargeHintReset() {
    largeHint.GetComponent<Button>().enabled = true;
  }

  /// <summary>
  /// Resets one round: refills the petal pool from the petals array and clears the target sequence,
  /// the taps, the pitches and both counters.
  /// </summary>
  void populatePetalsList() {
    if(petalsList.Count > 0) {
      petalsList.Clear();
    }

    foreach (GameObject petal in petals) {
      petalsList.Add(petal);
    }

    currentPetal = null;

    if(currentPetalsCombination.Count > 0) {
      currentPetalsCombination.Clear();
    }

    if(userPetalsCombination.Count > 0) {
      userPetalsCombination.Clear();
    }

    if(audioPitchList.Count > 0) {
      audioPitchList.Clear();
    }

    currentCountTotal = 0;
    currentCount = 0;
  }

  /// <summary>
  /// Replays the current target sequence without choosing new petals, clearing only the taps,
  /// pitches and counters so the player restarts the same round from its first petal.
  /// </summary>
  IEnumerator replayRandomDaisiesCombo() {
    gameEnabled = false;
    StartCoroutine(FadeText(hintText, 0f, 1f, 0.25f, 0));

    if(userPetalsCombination.Count > 0) {
      userPetalsCombination.Clear();
    }

    if(audioPitchList.Count > 0) {
      audioPitchList.Clear();
    }

    currentCountTotal = 0;
    currentCount = 0;

    yield return new WaitForSeconds(0.5f);

    // Flashes the three stored petals in order, 0.75 seconds apart; audioPitchList is refilled by
    // flashDaisyTimerPetal as it goes.
    for (int i = 0; i < 3; i++) {
      int randInt = UnityEngine.Random.Range(0, petalsList.Count);
      currentPetal = currentPetalsCombination[i];
      currentCountTotal ++;

      flashDaisyTimerPetal(currentPetalsCombination[i], new Vector3(1f, 1f, 1f), new Vector3(140f/255f, 152f/255f, 42f/255f));

      yield return new WaitForSeconds(0.75f);
    }

    StartCoroutine(FadeText(hintText, 1f, 0f, 0.25f, 0));
    gameEnabled = true;
  }

  /// <summary>
  /// Starts a new round: resets state, picks three distinct petals at random, flashes them 0.75
  /// seconds apart, and only then re-enables input.
  /// </summary>
  IEnumerator flashRandomDaisies() {
    gameEnabled = false;
    StartCoroutine(FadeText(hintText, 0f, 1f, 0.25f, 0));

    populatePetalsList();

    yield return new WaitForSeconds(0.5f);

    for (int i = 0; i < 3; i++) {
      // Random.Range with int arguments excludes the maximum, so for example with five petals left
      // it returns 0 to 4, and the pool shrinks by one each pass.
      int randInt = UnityEngine.Random.Range(0, petalsList.Count);
      currentPetal = petalsList[randInt];
      currentPetalsCombination.Add(petalsList[randInt]);
      currentCountTotal ++;

      flashDaisyTimerPetal(petalsList[randInt], new Vector3(1f, 1f, 1f), new Vector3(140f/255f, 152f/255f, 42f/255f));
      petalsList.RemoveAt(randInt);

      yield return new WaitForSeconds(0.75f);
    }

    StartCoroutine(FadeText(hintText, 1f, 0f, 0.25f, 0));
    gameEnabled = true;
  }

  /// <summary>
  /// Tweens a color from white to an olive green over 0.25 seconds through
  /// onUpdateFlashDaisyTimerPetal, while scaling the petal up 5% and shaking it;
  /// onCompleteResetColor then fades it back.
  /// </summary>
  void flashDaisyTimerPetal(GameObject inputPetalGameObject, Vector3 inputStart, Vector3 inputEnd) {
    iTween.ValueTo(inputPetalGameObject, iTween.Hash("from", inputStart, "to", inputEnd, "time", 0.25f, "onupdate", "onUpdateFlashDaisyTimerPetal", "onupdatetarget", gameObject, 
                                           "oncomplete", "onCompleteResetColor", "oncompletetarget", gameObject));

    iTween.ScaleTo(inputPetalGameObject, iTween.Hash("x", 1.05f, "y", 1.05f, "time", 0.25f, "easetype", "easeOutCirc"));
    iTween.ShakePosition(inputPetalGameObject, iTween.Hash("amount", new Vector3(0.015f, 0.015f, 0), "time", 0.5f));

    // The petal's own AudioSource plays the sound; its pitch is also stored in audioPitchList so a
    // later tap on this slot sounds the same.
    AudioSource petalDaisyTouch = inputPetalGameObject.GetComponent<AudioSource>();
      float f = 1.0f;
      petalDaisyTouch.pitch = f;
      audioPitchList.Add(f);
      petalDaisyTouch.PlayOneShot(touchPetalSFX);
  }

  /// <summary>
  /// Colors currentPetal rather than the tweened object, so the sequence coroutines must set
  /// currentPetal before each flash.
  /// </summary>
  void onUpdateFlashDaisyTimerPetal(Vector3 inputVector3) {
    currentPetal.renderer.material.SetColor("_Color", new Color(inputVector3.x, inputVector3.y, inputVector3.z));
  }

  /// <summary>
  /// Reverses the flash on whichever petal currentPetal is when the first tween finishes.
  /// </summary>
  void onCompleteResetColor() {
    flashDaisyTimerPetalReset(currentPetal, new Vector3(140f/255f, 152f/255f, 42f/255f), new Vector3(1f, 1f, 1f));
  }

  void flashDaisyTimerPetalReset(GameObject inputPetalGameObject, Vector3 inputStart, Vector3 inputEnd) {
    iTween.ValueTo(inputPetalGameObject, iTween.Hash("from", inputStart, "to", inputEnd, "time", 0.25f, "onupdate", "onUpdateFlashDaisyTimerPetal", "onupdatetarget", gameObject));
    iTween.ScaleTo(inputPetalGameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.25f, "easetype", "easeInCirc"));
  }

  /// <summary>
  /// Named "idlePull" so win and loss handling can stop it with iTween.StopByName; pingpong swings
  /// the pull float between 0.4 and 0.6 every 0.4 seconds until stopped.
  /// </summary>
  void startIdlePullAnim() {
    iTween.ValueTo(this.gameObject, iTween.Hash("name", "idlePull", "from", 0.4f, "to", 0.6f, "time", 0.4f, "easetype", "easeInOutQuad", "onupdate", "updateAnimFloat", "onupdatetarget", this.gameObject, "looptype", "pingpong"));
  }

  void updateAnimFloat(float inputFloat) {
    buttercupAnim.SetFloat("pull", inputFloat);
    bully1Anim.SetFloat("pull", inputFloat);
  }

  /// <summary>
  /// Eases the pull float from its current value to 0 over one second, then onCompleteWinPull runs.
  /// </summary>
  void startWinPullAnim() {
    iTween.ValueTo(this.gameObject, iTween.Hash("from", buttercupAnim.GetFloat("pull"), "to", 0f, "time", 1f, "easetype", "easeInBounce", "onupdate", "updateAnimFloat", "onupdatetarget", this.gameObject, "oncomplete", "onCompleteWinPull", "oncompletetarget", this.gameObject));
  }

	/// <summary>
	/// Eases the pull float to 1 instead, and finishes through the same onCompleteWinPull as a win.
	/// </summary>
	void startLosePullAnim() {
		iTween.ValueTo(this.gameObject, iTween.Hash("from", buttercupAnim.GetFloat("pull"), "to", 1f, "time", 1f, "easetype", "easeInBounce", "onupdate", "updateAnimFloat", "onupdatetarget", this.gameObject, "oncomplete", "onCompleteWinPull", "oncompletetarget", this.gameObject));
	}

  /// <summary>
  /// Finishes a win or a loss: on the third win it releases the rope, otherwise it eases the pull
  /// back to 0.4, restarts the idle swing, and after 0.4 seconds starts a new round.
  /// </summary>
  IEnumerator onCompleteWinPull() {
    yield return new WaitForSeconds(0.3f);

    if(totalWinCount == 3) {
      foreach (Transform linePoint in ropeRenderer.linePoints) {
        // Every rope point except the first three turns non-kinematic so physics drops it; the
        // drop triggers are set again for each such point.
        if(linePoint != ropeRenderer.linePoints[0] && linePoint != ropeRenderer.linePoints[1] && linePoint != ropeRenderer.linePoints[2]) {
          linePoint.GetComponent<Rigidbody2D>().isKinematic = false;
          buttercupAnim.SetTrigger("drop");
          bully1Anim.SetTrigger("drop");
        }

        // The last six points also get a leftward force of 500 so that end of the rope swings away
        // as it falls.
        if(linePoint == ropeRenderer.linePoints[ropeRenderer.linePoints.Length-1] || linePoint == ropeRenderer.linePoints[ropeRenderer.linePoints.Length-2] || linePoint == ropeRenderer.linePoints[ropeRenderer.linePoints.Length-3] ||
           linePoint == ropeRenderer.linePoints[ropeRenderer.linePoints.Length-4] || linePoint == ropeRenderer.linePoints[ropeRenderer.linePoints.Length-5] || linePoint == ropeRenderer.linePoints[ropeRenderer.linePoints.Length-6]) {
          Rigidbody2D linePointBody = linePoint.GetComponent<Rigidbody2D>();
          linePointBody.isKinematic = false;
          linePointBody.AddForce(new Vector2(-500f, 0), ForceMode2D.Force);
        }

        // Each rope point's child emitters are set to 50 particles per second as the rope falls.
        ParticleSystem[] ropeDaisies = linePoint.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ropeDaisy in ropeDaisies) {
          ropeDaisy.emissionRate = 50;
        }
      }
    }
    else {
      // Returns from a win (0) or loss (1) to the bottom of the idle range, and the oncomplete
      // restarts the ping-pong swing.
      iTween.ValueTo(this.gameObject, iTween.Hash("from", buttercupAnim.GetFloat("pull"), "to", 0.4f, "time", 0.4f, "easetype", "easeOutQuad", "onupdate", "updateAnimFloat", "onupdatetarget", this.gameObject, "oncomplete", "startIdlePullAnim", "oncompletetarget", this.gameObject));
    }

    yield return new WaitForSeconds(0.4f);
    
    // Stopping by name takes effect only because these coroutines are started with string names
    // elsewhere in this class.
    if(totalWinCount == 3) {
      StopCoroutine("replayRandomDaisiesCombo");
      StopCoroutine("flashRandomDaisies");
    }
    else {
      StartCoroutine("flashRandomDaisies");
    }
  }

  /// <summary>
  /// Adds a new AudioSource component to this object on every call and returns it configured but
  /// not playing.
  /// </summary>
  AudioSource AddAudio (AudioClip clip, bool loop, bool playAwake, float vol) {
    AudioSource newAudio = gameObject.AddComponent<AudioSource>();
    newAudio.clip = clip; 
    newAudio.loop = loop;
    newAudio.playOnAwake = playAwake;
    newAudio.volume = vol;

    return newAudio;
  }

  /// <summary>
  /// Plays the clip on this object's AudioSource only when the voiceover setting in DataManager is
  /// on.
  /// </summary>
  void playVoiceover(AudioClip inputAudio) {
    if(DataManager.Instance.getVoiceOver()) {
      audio.clip = inputAudio;
      audio.Play();
    }
  }

  /// <summary>
  /// Fades a Text's alpha after waitTime: t advances by deltaTime / time per frame, so a 0.25
  /// second fade at 60 fps moves t by about 0.067 each frame and ends after about 15 frames.
  /// </summary>
  IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime) 
  {
    yield return new WaitForSeconds(waitTime);
    float speed = 1.0f/time;
    float a = 0;
    
    for(float t = 0.0f; t < 1.0 ; t += Time.deltaTime * speed) {
      a = Mathf.Lerp(startLevel, endLevel, t);
      textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);

      yield return null;
    }
    // The loop stops before t reaches 1, so alpha is set to the end value exactly at the end.
    a = endLevel;
    textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
  }

  /// <summary>
  /// Same fade as FadeText, applied to a SpriteRenderer's color.
  /// </summary>
  IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime) 
  {
    yield return new WaitForSeconds(waitTime);
    float speed = 1.0f/time;
    float a = 0;
    
    for(float t = 0.0f; t < 1.0 ; t += Time.deltaTime * speed) {
      a = Mathf.Lerp(startLevel, endLevel, t);
      inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);

      yield return null;
    }
    a = endLevel;
    inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
  }

  /// <summary>
  /// Fades the elements one after another, each over time seconds, so the total runs for the
  /// element count times time.
  /// </summary>
  IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime) {
    yield return new WaitForSeconds(waitTime);
    float speed = 1.0f/time;
    
    for (int i = 0; i < textElements.Length; i++) {
      for(float t = 0.0f; t < 1.0 ; t += Time.deltaTime * speed) {
        float a = Mathf.Lerp(startLevel, endLevel, t);
        textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);

        yield return null;
      }

      yield return new WaitForSeconds(0f);
    }
  }

  /// <summary>
  /// Stretches the strike-through to a y scale of 900 over one second, then fades its sprite out
  /// over half a second.
  /// </summary>
  IEnumerator scaleStrikeThrough(GameObject inputGameObject) {
    iTween.ScaleTo(inputGameObject, iTween.Hash("y", 900, "time", 1f, "easetype", "easeInOutExpo"));
    yield return new WaitForSeconds(1f);
    StartCoroutine(FadeSpriteGameObject(inputGameObject.GetComponent<SpriteRenderer>(), 1f, 0f, 0.5f, 0));
  }

  /// <summary>
  /// Compares the newest tap with the target at the same index and plays the target petal's sound
  /// at its recorded pitch; a mismatch ends the round as a loss, and a match on the last slot ends
  /// it as a win.
  /// </summary>
  void checkPetalMatches(GameObject petal) {
    // Relies on the newest tap sitting at index currentCount in userPetalsCombination, since
    // checkTouch adds each tap just before calling this method.
    if(currentPetalsCombination[currentCount] != userPetalsCombination[currentCount]) {
      AudioSource petalDaisyTouch = currentPetalsCombination[currentCount].GetComponent<AudioSource>();
      float f = audioPitchList[currentCount];
      petalDaisyTouch.pitch = f;
      petalDaisyTouch.PlayOneShot(touchPetalSFX);

      gameEnabled = false;
			totalLoseCount ++;
			iTween.StopByName("idlePull");
			startLosePullAnim();
    }
    else {
      AudioSource petalDaisyTouch = currentPetalsCombination[currentCount].GetComponent<AudioSource>();
      float f = audioPitchList[currentCount];
      petalDaisyTouch.pitch = f;
      petalDaisyTouch.PlayOneShot(touchPetalSFX);
    }

    // The round ends when the number of checked taps equals the number flashed, which is 3 after a
    // full sequence.
    currentCount++;
    if(currentCount == currentCountTotal)
      if(currentPetalsCombination[currentCount-1] == userPetalsCombination[currentCount-1]) {
        gameEnabled = false;
        totalWinCount ++;
        // Each win adds a tally mark and a particle trail on the matching rope daisy; the third
        // also strikes out the counter and fades both counter labels.
        if(totalWinCount == 1) {
          buttercupTextCounter.text = "|";
          GameObject particeTrailCopy = Instantiate(daisyParticleTrail, ropeDaisies[0].position, Quaternion.identity) as GameObject;
          particeTrailCopy.transform.SetParent(ropeDaisies[0], true);
        }
        else if(totalWinCount == 2) {
          buttercupTextCounter.text = "||";
          GameObject particeTrailCopy = Instantiate(daisyParticleTrail, ropeDaisies[1].position, Quaternion.identity) as GameObject;
          particeTrailCopy.transform.SetParent(ropeDaisies[1], true);
        }
        else if(totalWinCount == 3) {
          buttercupTextCounter.text = "|||";
          GameObject particeTrailCopy = Instantiate(daisyParticleTrail, ropeDaisies[2].position, Quaternion.identity) as GameObject;
          particeTrailCopy.transform.SetParent(ropeDaisies[2], true);
          StartCoroutine(scaleStrikeThrough(buttercupTextCounterStrikethrough));
          StartCoroutine(FadeText(buttercupTextCounter, 1f, 0f, 1f, 0.5f));
          StartCoroutine(FadeText(bullyTextCounter, 1f, 0f, 1f, 0.5f));
          gameEnabled = false;
        }
				// The idle swing must stop first, or it would keep overwriting the pull float
				// while the win tween runs.
				iTween.StopByName("idlePull");
        startWinPullAnim();
    }

    // Starts the end-of-game wait on the third win, alongside the win pull and the rope drop.
    if(totalWinCount == 3) {
      StartCoroutine(gotoNextPage());
    }
  }
  
  /// <summary>
  /// Colors currentTouchedPetal, so checkTouch must set that field before starting the touch
  /// tweens.
  /// </summary>
  void onTouchFlashDaisyTimerPetal(Vector3 inputVector3) {
    currentTouchedPetal.renderer.material.SetColor("_Color", new Color(inputVector3.x, inputVector3.y, inputVector3.z));
  }

  /// <summary>
  /// Fades the last touched petal from the olive green back to white over 0.25 seconds.
  /// </summary>
  void onTouchCompleteResetColor() {
    touchedDaisyTimerPetalReset(currentTouchedPetal, new Vector3(140f/255f, 152f/255f, 42f/255f), new Vector3(1f, 1f, 1f));
  }

  void touchedDaisyTimerPetalReset(GameObject inputPetalGameObject, Vector3 inputStart, Vector3 inputEnd) {
    iTween.ValueTo(inputPetalGameObject, iTween.Hash("from", inputStart, "to", inputEnd, "time", 0.25f, "onupdate", "onTouchFlashDaisyTimerPetal", "onupdatetarget", gameObject));
    iTween.ScaleTo(inputPetalGameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.25f, "easetype", "easeInCirc"));
  }

  /// <summary>
  /// A shorter form of the sequence flash: 0.1 seconds to green, a 5% scale-up and a 0.25 second
  /// shake, then the reset.
  /// </summary>
  void runTouchAnim(GameObject inputGameObject) {

    iTween.ValueTo(inputGameObject, iTween.Hash("from", new Vector3(1f, 1f, 1f), "to", new Vector3(140f/255f, 152f/255f, 42f/255f), "time", 0.1f, "onupdate", "onTouchFlashDaisyTimerPetal", "onupdatetarget", gameObject, "onupdateparams", inputGameObject,
                                           "oncomplete", "onTouchCompleteResetColor", "oncompletetarget", gameObject, "oncompleteparams", inputGameObject));

    iTween.ScaleTo(inputGameObject, iTween.Hash("x", 1.05f, "y", 1.05f, "time", 0.1f, "easetype", "easeOutCirc"));
    iTween.ShakePosition(inputGameObject, iTween.Hash("amount", new Vector3(0.015f, 0.015f, 0), "time", 0.25f));
  }

  /// <summary>
  /// Converts the screen point to world space and tests a 0.1 radius circle, then handles the hit
  /// if its object is one of the petals.
  /// </summary>
  void checkTouch(Vector2 pos) {
    Vector3 wp = Camera.main.ScreenToWorldPoint(pos);
    Vector2 touchPos = new Vector2(wp.x, wp.y);
    // OverlapCircle returns one collider, so a single tap can match at most one petal.
    Collider2D hit = Physics2D.OverlapCircle(touchPos, .1f);

    // See if we hit anything that's a petal
    foreach (GameObject gObject in petals) {
      if(hit && hit.gameObject == gObject) {
        userPetalsCombination.Add(gObject);

        // A new tap can cut short the previous petal's color tween, so that petal is set straight
        // back to white before currentTouchedPetal moves on.
        if(currentTouchedPetal != null) {
          currentTouchedPetal.renderer.material.SetColor("_Color", new Color(1f,1f,1f));
        }
        currentTouchedPetal = gObject;
        checkPetalMatches(gObject);

        // A tap cancels any sequence still being flashed and restarts the large-hint idle timer.
        StopCoroutine("replayRandomDaisiesCombo");
        StopCoroutine("flashRandomDaisies");
        largeHintTimer = 0f;
        runTouchAnim(currentTouchedPetal);
      }
    }
  }

  /// <summary>
  /// Fisher–Yates shuffle in place: each slot i swaps with a random index from i to the end, for
  /// example i = 0 in a list of 4 picks from 0 to 3.
  /// </summary>
  void reshuffle(List<GameObject> inputGameObjectList) {
    for (int i = 0; i < inputGameObjectList.Count; i++) {
      GameObject temp = inputGameObjectList[i];
      int randomIndex = UnityEngine.Random.Range(i, inputGameObjectList.Count);
      inputGameObjectList[i] = inputGameObjectList[randomIndex];
      inputGameObjectList[randomIndex] = temp;
    }
  }

  /// <summary>
  /// Waits one second, then every frame until the game is unpaused and the voiceover text has
  /// finished, before throwing the final daisy.
  /// </summary>
  IEnumerator gotoNextPage() {
    yield return new WaitForSeconds(1);

    // Yielding any value other than a wait instruction resumes the coroutine on the next frame.
    do {
      yield return false;
    } while(DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);

    // The animator is turned off so the iTween movement and scaling below are not overridden by
    // the animation.
    daisyAnim.enabled = false;
    finalDaisy = daisyAnim.gameObject;
    throwFinalDaisy();
  }

  /// <summary>
  /// Does nothing until gotoNextPage has set finalDaisy.
  /// </summary>
  public void throwFinalDaisy() {
    if(finalDaisy) {
      ParticleSystem[] finalDaisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();
      foreach (ParticleSystem finalDaisyParticle in finalDaisyParticles) {
        // Reversing the start speed makes the particles stream the other way while the daisy
        // flies.
        finalDaisyParticle.startSpeed *= -1;
        finalDaisyParticle.renderer.sortingOrder = 50;
        finalDaisyParticle.maxParticles = 10000;
        finalDaisyParticle.emissionRate = 200;
      }

      AudioSource finalDaisyThrow = finalDaisy.GetComponent<AudioSource>();
      finalDaisyThrow.PlayOneShot(daisyThrowSFX);
      // Moves the daisy along the finalDaisyPath points in 2 seconds; the 2.5 second spin and
      // shrink to 0.2 scale are still running when onCompleteFinalDaisyThrow fires.
      iTween.MoveTo(finalDaisy, iTween.Hash("path", finalDaisyPath, "movetopath", true, "time", 2f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", gameObject));
      iTween.RotateBy(finalDaisy, iTween.Hash("z", -1f, "islocal", true, "time", 2.5f, "easetype", "easeInOutQuad"));
      iTween.ScaleTo(finalDaisy, iTween.Hash("x", 0.2f, "y", 0.2f, "islocal", true, "time", 2.5f, "easetype", "easeInOutQuad"));
    }
  }

  /// <summary>
  /// Hides the daisy's plain sprites so only its particles remain, plays the level-up sound, spins
  /// it once more and starts the bloom pulse.
  /// </summary>
  void onCompleteFinalDaisyThrow() {
    SpriteRenderer[] daisySprites = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
    foreach(SpriteRenderer daisySprite in daisySprites) {
      // Renderers on objects that also hold a ParticleSystem are left on, so the particles keep
      // drawing.
      if(daisySprite.GetComponent<ParticleSystem>() == null) {
        daisySprite.renderer.enabled = false;        
      }
    }

    AudioSource finalDaisyVanish = finalDaisy.GetComponent<AudioSource>();
    finalDaisyVanish.PlayOneShot(levelUpSFX);

    // iTween's RotateBy counts in full turns, so -1 is one complete turn about z; particles switch
    // off when it finishes.
    iTween.RotateBy(finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", gameObject));
    // Grows the bloom to 1.5 times its saved scale in 0.25 seconds; onCompleteShrinkBloom then
    // returns it to that scale.
    iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x * 1.5f, "y",  bloomOriginalStartScale.y * 1.5f, "time", 0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", gameObject));
  }

  void onCompleteTurnOffParticles() {
    ParticleSystem[] finalDaisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();
    foreach (ParticleSystem finalDaisyParticle in finalDaisyParticles) {
      finalDaisyParticle.enableEmission = false;
    }
  }

  /// <summary>
  /// Second half of the bloom pulse; on completion it reveals the page signs.
  /// </summary>
  void onCompleteShrinkBloom() {
    iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", gameObject));
  }

  /// <summary>
  /// Rotates both signs from their -180 starting angle to 0; the previous-page sign starts 0.25
  /// seconds later.
  /// </summary>
  void onCompleteShowSign() {
    iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
    iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", gameObject));
    // Sorting order 99 puts the next-page sign's particles above the other particle orders used
    // here (20 and 50).
    nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
  }

  /// <summary>
  /// Runs when the next-page sign finishes rotating and stops its emitter with a rate of 0.
  /// </summary>
  void turnOffNextPageParticles() {
    nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;
  }

  /// <summary>
  /// Started by string name so stopLargeHint can stop it.
  /// </summary>
  void onCompleteHintDrop() {
    StartCoroutine("playLargeHintPrompt");
  }

  /// <summary>
  /// Rocks the hint between -10 and 10 degrees five times, 0.25 seconds each, settles it at 0,
  /// waits one second and starts itself again, so each cycle takes about 2.25 seconds.
  /// </summary>
  IEnumerator playLargeHintPrompt() {
		iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
    yield return new WaitForSeconds(0.25f);
    iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 10, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
    yield return new WaitForSeconds(0.25f);
    iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
    yield return new WaitForSeconds(0.25f);
    iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 10, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
    yield return new WaitForSeconds(0.25f);
    iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", -10, "time", 0.25f, "easetype", "easeOutQuad", "islocal", false));
    yield return new WaitForSeconds(0.25f);
    iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));

    yield return new WaitForSeconds(1f);
    // Restarting by name rather than looping keeps the coroutine stoppable with
    // StopCoroutine("playLargeHintPrompt").
    StartCoroutine("playLargeHintPrompt");
  }

  /// <summary>
  /// Stops the shake loop, levels the hint, and re-arms the idle timer so the hint can drop again
  /// after another 10 seconds.
  /// </summary>
  public void stopLargeHint() {
    StopCoroutine("playLargeHintPrompt");
    iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
    largeHintTimer = 0f;
    largeHintPlayOnce = true;
    largeHintVisible = false;
  }
}
