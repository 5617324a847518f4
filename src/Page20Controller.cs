using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Page20Controller : MonoBehaviour {

	public GoogleAnalyticsV3 ga;

	public static RuntimePlatform platform = Application.platform;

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



	/** Text fading in time */
	public float fadeTextDuration = 1f;
	private Color textColor;

	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;

	/** Store asset reference for player daisy picker bag */
	public Transform bag;

	/** Store asset reference for Voiceover Text Controller Script */
	public VoiceoverTextController voiceoverText;

	/** Check for how much time is elapsed since Bag was Idle */
	[HideInInspector]
	public float elapsedtime;
	/** How much time player have to wait to show thought bubble prompt */
	public float playerPromptWaitTime = 10f;


	/** Execute playerprompt after X amount of time OR not */
	[HideInInspector]
	public bool playPrompt;

	/** Store asset reference for player prompt prefab */
	public GameObject playerPromptPrefab;
	/** Store asset reference for player prompt parent  */
	public Transform parentPromptLayer;
	/** Store asset reference for 1st time player prompt wait time upon scene load */
	public float playerPromptFirstWaitTime;

	/** Store asset reference for loveManager script */
	public LoveManager loveManager;

	/** Store asset reference for the large hint */
	public GameObject largeHint;

	/**-------------------------------------- Daisy Game Section ---------------------------------------*/

	/** Check if large hint has been played once already */
	[HideInInspector]
	public bool largeHintPlayOnce = true;

	/** Check if large hint has been visible once*/
	[HideInInspector]
	public bool largeHintVisible;

	/** Check on time when large hint appears since Bag was idle */
	[HideInInspector]
	public float largeHintTimer;

	/** Check for how much time is elapsed since Bag was Idle for large hint appearance*/
	[HideInInspector]
	public float largeHintTimerMaxTime = 12f;

	/** Store asset refence for next/prev page signs */
	public GameObject prevPageSign;
	public GameObject nextPageSign;

    public bool checkForSceneMenu;
    private SceneMenu sceneMenu;

	void Awake ()
	{
		// Locks the page to 60 fps, so frame-counted steps elsewhere (such as the 50-frame dim in
		// GlowManager) run for a known time.
		Application.targetFrameRate = 60;
		currentLanguage = Application.systemLanguage.ToString();
		// Alpha starts at 0 so text begins invisible; the r, g and b values of 255 get clamped to
		// 1 when drawn, so this is opaque white once faded in.
		textColor.a = 0;
		textColor.r = 255;
		textColor.g = 255;
		textColor.b = 255;

        // Both page signs start flipped by -180 degrees on z; GlowManager rotates them back to 0
        // once the page ends.
        prevPageSign.transform.eulerAngles = nextPageSign.transform.eulerAngles = new Vector3(0f, 0f, -180f);
        // The scene menu is found from the bloom's parent chain, so bloom must sit under an object
        // holding a SceneMenu or the menu check in Update fails.
        sceneMenu = loveManager.bloom.GetComponentInParent<SceneMenu>();
	}

	IEnumerator Start ()
    {
        // Waits one frame so the analytics object from another scene has time to exist before
        // FindObjectOfType runs.
        yield return new WaitForEndOfFrame();
        ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
        ga.LogScreen("Page20");

        /*-------------------Daisy Game Section----------------------------------*/
    
        yield return new WaitForSeconds(1.0f);
        voiceoverText.startVoiceoverTextAnim();
	}
	
	void Update ()
    {
        /*-------------------Daisy Game Section----------------------------------*/
        if (!DataManager.Instance.isPaused && voiceoverText.textAnimsComplete)
        {

              // The idle timers only count while the daisy game is on and the voiceover text has
              // finished; pausing freezes both.
              if (loveManager.daisyGameEnabled)
              {
                 elapsedtime += Time.deltaTime;
                  // Once elapsedtime reaches playerPromptWaitTime a thought bubble spawns at the
                  // bag and the timer resets, so a bubble repeats every playerPromptWaitTime
                  // seconds while playPrompt stays true.
                  if (elapsedtime >= playerPromptWaitTime && playPrompt)
                  {
                      elapsedtime = 0;
                      GameObject thoughtBubble = Instantiate(playerPromptPrefab, new Vector3(bag.transform.position.x, bag.transform.position.y, bag.transform.position.z), Quaternion.identity) as GameObject;
                      // Setting the parent after Instantiate keeps the world position at the bag;
                      // the bubble shows under parentPromptLayer.
                      thoughtBubble.transform.parent = parentPromptLayer;
                      thoughtBubble.gameObject.SetActive(true);

                  }

                  largeHintTimer += Time.deltaTime;
                  // largeHintPlayOnce gates the drop so the hint falls only once; stopLargeHint
                  // sets it back to true, which lets it drop again after another 12 idle seconds.
                  if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce )
                  {
                      largeHintPlayOnce = false;
                      // Takes the bloom image's world position so the hint falls to the bloom's
                      // height; only y is tweened, so x stays where it is.
                      Vector2 worldPosition = loveManager.BloomImageTransform.position;

                      iTween.MoveTo(largeHint.gameObject, iTween.Hash(
                          "y", worldPosition.y,
                          "time", 1.0f,
                          "islocal", false,
                          "easetype", "easeOutBack",
                          "oncomplete", "onCompleteHintDrop",
                          "oncompletetarget", gameObject
                          ));
                      largeHintTimer = 0f;
                     largeHintVisible = true;
                     // From here on Update watches the scene menu, so opening it lifts the hint
                     // back out of view.
                     checkForSceneMenu = true;

                  }
                  else if( !largeHintPlayOnce)
                  {
                      // While the hint is already down the timer is held at zero, so it cannot
                      // build up during that time.
                      largeHintTimer = 0f;
                  }

              }
              else
              {
                  // When the game is off the bubble timer is preset to playerPromptFirstWaitTime,
                  // so the first bubble comes after playerPromptWaitTime minus that value once the
                  // game turns on.
                  elapsedtime = playerPromptFirstWaitTime;
                  largeHintTimer = 0f;
              }
       }

        // Runs apart from the pause and voiceover checks, so opening the menu always takes the
        // hint away, even while paused.
        if (checkForSceneMenu && sceneMenu.scrollMenuOpen)
        {
            checkForSceneMenu = false;
            // Stops the shake coroutine and resets the hint flags before the hint is moved up to
            // its original y.
            loveManager.stopLargeHint();
            iTween.MoveTo(largeHint.gameObject, iTween.Hash(
                         "y", loveManager.bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y,
                         "time", 1.0f,
                         "islocal", false,
                         "easetype", "easeInBack",
                         "oncomplete", "completedLargeHintReset",
                         "oncompletetarget", gameObject
                         ));
        }
    

    }

    private void completedLargeHintReset()
    {
        // The hint's Button comes back on only once it is back at its original spot.
        largeHint.GetComponent<Button>().enabled = true;

    }

    private void onCompleteHintDrop ()
    {
        // Started by name on LoveManager so that stopLargeHint can stop the same repeating
        // coroutine with StopCoroutine by name.
        loveManager.StartCoroutine("playLargeHintPrompt");
       
    }
    
    
    
    
    
    private void playVoiceover (AudioClip inputAudio)
	{
		
		// The clip plays only if voiceover is turned on in DataManager.
		if (DataManager.Instance.getVoiceOver())
		{
			audio.clip = inputAudio;
			audio.Play();
		}
	}

	// Fill for textElements
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		// The loop goes from t = 0 to 1 over time seconds; with time 2, t grows by deltaTime / 2
		// each frame. A time of 0 gives an infinite speed, so the loop ends after one step.
		float speed = 1.0f / time;
		float a = startLevel;
		for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) 
		{
			a = Mathf.Lerp(startLevel, endLevel, t);
			textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
			yield return 0;
		}
	}

	// Fill for textElements
	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		float speed = 1.0f / time;
		float a;
		for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) 
		{
			a = Mathf.Lerp(startLevel, endLevel, t);
			inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
			yield return 0;
		}
	}

	// Fill for textElements
	IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		float speed = 1.0f / time;
		float a;
		// Fades the elements one after another, each over the full time, so the whole fade takes
		// Length times time.
		for (int i = 0; i < textElements.Length; i++) {
			for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) 
			{
				a = Mathf.Lerp(startLevel, endLevel, t);
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);
				yield return 0;
			}
			yield return new WaitForSeconds (0);
		}
	}
	


	IEnumerator gotoNextScene()
	{
		yield return new WaitForSeconds(2.0f);

		// Waits until the game is unpaused and the voiceover text is done, checking once per
		// frame.
		do
			yield return false;
		while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);


	}
}
