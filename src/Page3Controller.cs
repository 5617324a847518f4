/*
 * Runs one interactive page: it starts ambient sound, turns two page signs upside down and
 * registers nine rubbish objects in a list, then reacts frame by frame to a single finger on the
 * screen. Touching a rubbish piece hides it and spawns a scrunched copy that follows the finger;
 * lifting the finger flings the copy with a force taken from the finger's speed and destroys the
 * original. When the list is empty, introHasPlayed grows a daisy and starts repeating prompts
 * above it, and touching the daisy starts a walk animation. Idle time drops and shakes a hint
 * object, which is raised again once the scene menu opens. throwFinalDaisy starts a chain of
 * iTween oncomplete callbacks: path throw, sprite hiding, bloom pulse, then the signs turning
 * upright.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class Page3Controller : MonoBehaviour
{
	/// <summary>
	/// Replaced in Start by the first analytics component found in the scene, so a value set in the
	/// inspector does not last.
	/// </summary>
	public GoogleAnalyticsV3 ga;
    private float origXPos;
    private float origAspect;
    private float cameraAspect;
    public float spawnWait;
    /// <summary>
    /// Holds the enum name of the system language, such as "English".
    /// </summary>
    private string currentLanguage;

    // Text translation Test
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

    public float fadeTextDuration = 1;
    private Color textColor;

    public GameObject buttercup;
	public GameObject daisy;
	/// <summary>
	/// The daisy spawned by introHasPlayed; Update places prompts relative to it, which is only
	/// reached after daisyGameEnabled has been set true together with this field.
	/// </summary>
	private GameObject daisyCloneColor;
	public ResizeToCameraSize rubbishOnGroundLeft;
	public GameObject roundabout;

	/// <summary>
	/// Set true by introHasPlayed and false once the daisy is touched; the prompt timer in Update
	/// runs only while it is true.
	/// </summary>
	[HideInInspector]
	public bool daisyGameEnabled = false;
	[HideInInspector]
	public float time;
	/// <summary>
	/// Prompt timer; while the daisy game is inactive Update holds it at playerPromptFirstWaitTime,
	/// so with the defaults of 4 and 8 the first prompt appears 4 seconds after the game starts and
	/// the next ones every 8 seconds.
	/// </summary>
	[HideInInspector]
	public float elapsedtime;
	[HideInInspector]
	public bool playPrompt = false;
	public GameObject playerPromptPrefab;
	public Transform parentPromptLayer;
	private SpriteRenderer targetSpriteRenderer;
	private SpriteRenderer myRenderer;
	private Shader shaderGUItext;
	private Shader shaderSpritesDefault;
	private Color originalColor;

	public Transform daisyPosition;
	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;

	public GameObject rubbishScrunched;
	[HideInInspector]
	public GameObject instantiatedScrunched;
	[HideInInspector]
	public Transform currentRubbishTouchTransform;
	[HideInInspector]
	public Rigidbody2D currentRubbishTouchRigidBody2D;
	[HideInInspector]
	public bool trackTouchPos = false;
	[HideInInspector]
	public Vector2 startTouchPos;
	[HideInInspector]
	public Vector2 currentTouchPos;
	[HideInInspector]
	public Vector2 rubbishDestinationDirection;
	private bool enableTouch = true;

	// Rubbish List
	public GameObject tissueEntranceTopLeft;
	public GameObject tissueEntranceLeftPole;
	public GameObject tissueEntranceTopRight;
	public GameObject tissueEntranceRightPole;
	public GameObject tissueToiletRoll;
	public GameObject tissueGroundLeft;
	public GameObject tissueGroundRight;
	public GameObject tissueSlide;
	public GameObject tissueSeesaw;
	
	/// <summary>
	/// Filled in Awake with the nine rubbish objects; each fling removes one, and an empty list
	/// starts the daisy game.
	/// </summary>
	public List<GameObject> rubbishCollectedList = new List<GameObject>();

	/// <summary>
	/// Any collider touched is told to ignore collisions with this one.
	/// </summary>
	public Collider2D gameArea = null;
	float timer;

	public VoiceoverTextController voiceoverText;
	public AudioClip playgroundSFX;
	private GameObject playgroundSFXgameObject;
	public AudioClip scrunchPaper;
	public AudioClip tossPaper;

	/// <summary>
	/// Waypoints for the final daisy throw, also drawn as a gizmo in the editor.
	/// </summary>
	public Transform[] daisyPath;
	public AudioClip daisyThrowSFX;
	public AudioClip levelUpSFX;
	public GameObject bloom;
	public Transform BloomImageTransform;
	/// <summary>
	/// Captured in Start and used as the base for the bloom's 1.5x pulse and its return.
	/// </summary>
	private Vector2 bloomOriginalStartScale;

	/// <summary>
	/// The same object as daisyCloneColor; null until introHasPlayed, so throwFinalDaisy does
	/// nothing before then.
	/// </summary>
	private GameObject finalDaisy;
	public float playerPromptFirstWaitTime = 4f;
	public float playerPromptWaitTime = 8f;

	public GameObject largeHint;
	/// <summary>
	/// Idle seconds counted after the voiceover text animations end; the hint drops when it reaches
	/// largeHintTimerMaxTime.
	/// </summary>
	private float largeHintTimer;
	/// <summary>
	/// True means a hint drop may still happen; touches and the drop itself set it false, which
	/// keeps the timer at zero, and a fling or stopLargeHint sets it true to restart the idle
	/// count.
	/// </summary>
	private bool largeHintPlayOnce = true;
	private float largeHintTimerMaxTime = 12;

	public GameObject prevPageSign;
	public GameObject nextPageSign;

	/// <summary>
	/// Set after the hint drops; Update then watches the scene menu and raises the hint once the
	/// menu opens.
	/// </summary>
	public bool checkForSceneMenu = false;
	private SceneMenu sceneMenu;

	/// <summary>
	/// Static, so it is read once when the class is initialized.
	/// </summary>
	public static RuntimePlatform platform = Application.platform;

	void Awake()
	{
		// Asks the engine for 60 frames a second; the per-frame prompt and hint timers use
		// Time.deltaTime.
		Application.targetFrameRate = 60;
		
		// Get System Language
		currentLanguage = Application.systemLanguage.ToString();

		// Voicover
		playgroundSFXgameObject = SoundManager.Instance.PlayRandomSfx (playgroundSFX, false, 1, 1, true);

		// Prev-next signs rotation
		prevPageSign.transform.eulerAngles = new Vector3(0,0,-180);
		nextPageSign.transform.eulerAngles = new Vector3(0,0,-180);

		//get access to the sceneMenu components in the parent bloom object
		sceneMenu = bloom.GetComponentInParent<SceneMenu>();

		//Reference in list
		rubbishCollectedList.Add (tissueEntranceTopLeft);
		rubbishCollectedList.Add (tissueEntranceLeftPole);
		rubbishCollectedList.Add (tissueEntranceTopRight);
		rubbishCollectedList.Add (tissueEntranceRightPole);
		rubbishCollectedList.Add (tissueToiletRoll);
		rubbishCollectedList.Add (tissueGroundLeft);
		rubbishCollectedList.Add (tissueGroundRight);
		rubbishCollectedList.Add (tissueSlide);
		rubbishCollectedList.Add (tissueSeesaw);
	}

	// Use this for initialization
	IEnumerator Start()
	{
		// Waits for the end of the first frame before looking up the analytics component and
		// logging the screen.
		yield return new WaitForEndOfFrame();
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page3");

		// Set Initial Bloom Object Values for iTweening
		bloomOriginalStartScale = bloom.transform.localScale;

		// One second before the voiceover text animation starts; the hint and prompt logic in
		// Update wait for its textAnimsComplete flag.
		yield return new WaitForSeconds(1f);
		voiceoverText.startVoiceoverTextAnim();
		
		DataManager.Instance.getGameProgress();
	}


    void Update()
	{
        // Input, the hint timer and prompts stop while paused; the scene menu check at the end of
        // Update still runs.
        if (DataManager.Instance.isPaused == false)
        {
            if (voiceoverText.textAnimsComplete == true)
            {
                largeHintTimer += Time.deltaTime;
                // At 60 frames a second the default 12 seconds is about 720 frames of no
                // interaction.
                if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce == true)
                {
                    largeHintPlayOnce = false;
                    // The hint drops to the bloom image's world y; onCompleteHintDrop then starts
                    // the repeating shake.
                    Vector2 largeHintPos = BloomImageTransform.position;
                    iTween.MoveTo(largeHint.gameObject,
                        iTween.Hash(
                        "y", largeHintPos.y,
                        "time", 1f,
                        "islocal", false,
                        "easetype", "easeOutBack",
                        "oncomplete", "onCompleteHintDrop",
                        "oncompletetarget", gameObject
                    ));
                    largeHintTimer = 0f;
                    checkForSceneMenu = true;
                }
                else if (largeHintPlayOnce == false)
                {
                    // Once the hint has dropped or the player has interacted, the idle timer is
                    // held at zero until largeHintPlayOnce is set true again.
                    largeHintTimer = 0f;
                }
            }
            else
            {
                largeHintTimer = 0f;
            }

            if (daisyGameEnabled == true && voiceoverText.textAnimsComplete == true)
            {
                elapsedtime = elapsedtime + Time.deltaTime;
                // Prompts spawn only while playPrompt stays true; touching the daisy clears it.
                if (elapsedtime >= playerPromptWaitTime && playPrompt == true)
                {
                    elapsedtime = 0f;
                    GameObject promptClone;
                    // The prompt sits above the daisy's top, offset by its y scale less 0.05; with
                    // the daisy at y 1 and scale 0.66 it appears at y 1.61.
                    promptClone = Instantiate(playerPromptPrefab, new Vector2(daisyCloneColor.transform.position.x, daisyCloneColor.transform.position.y + daisyCloneColor.transform.localScale.y - 0.05f), Quaternion.identity) as GameObject;
                    promptClone.transform.parent = parentPromptLayer;
                }
            }
            else
            {
                elapsedtime = playerPromptFirstWaitTime;
            }

            if (enableTouch == true)
            {
                if (Input.touches.Length > 0)
                {
                    // Actions run only when exactly one touch exists, so the loop body runs once
                    // and tch is the same touch as GetTouch(0).
                    foreach (Touch tch in Input.touches)
                    {
                        if (Input.touchCount == 1)
                        { //number of touches is onE//start
							Vector3 tempScreenPos2 = Camera.main.ScreenToWorldPoint (tch.position);
							Vector2 touchPos = new Vector2(tempScreenPos2.x, tempScreenPos2.y);
                            Touch touch = Input.GetTouch(0); //capture the touch as read-only

                            if (touch.phase == TouchPhase.Began)
                            {
                                // A circle of radius 0.1 world units at the finger returns one
                                // collider; what it hits picks the branch below.
                                Collider2D hitTouchCol = Physics2D.OverlapCircle(touchPos, 0.1f);
                                // The touched collider stops colliding with the game area and with
                                // the previous scrunched copy.
                                if (hitTouchCol) Physics2D.IgnoreCollision(hitTouchCol, gameArea, true);
								if(hitTouchCol && instantiatedScrunched) Physics2D.IgnoreCollision(hitTouchCol, instantiatedScrunched.collider2D, true);

                                // Branches match by name, checked in a fixed order: roundabout,
                                // each rubbish piece, then anything tagged daisy; a destroyed
                                // rubbish reference compares equal to null, so its branch is
                                // skipped.
                                if (hitTouchCol && hitTouchCol.name == roundabout.name)
                                {
                                    roundabout.GetComponent<Animator>().SetBool("shake", true);
                                    largeHintPlayOnce = false;
                                }
                                else if (hitTouchCol && tissueEntranceTopLeft != null && hitTouchCol.name == tissueEntranceTopLeft.name)
                                {
									// The touched collider is switched off so the same piece
									// cannot be picked up twice.
									hitTouchCol.collider2D.enabled = false;

									currentRubbishTouchTransform = tissueEntranceTopLeft.transform;
									currentRubbishTouchRigidBody2D = tissueEntranceTopLeft.transform.rigidbody2D;
									trackTouchPos = true;
									tissueEntranceTopLeft.renderer.enabled = false;
									tissueEntranceTopLeft.collider2D.enabled = false;

									// Controller distort edit properties
									DistortBottom[] distortComps = tissueEntranceTopLeft.transform.GetComponentsInChildren<DistortBottom>();
									foreach (DistortBottom dist_childComp in distortComps){
										dist_childComp.scale = 0;
										dist_childComp.speed = 0;
										dist_childComp.renderer.enabled = false;
									}

									// Particle children are stopped and moved three parents up,
									// keeping world position, so they are not destroyed with the
									// piece on release; each must sit at least three levels deep.
									ParticleSystem[] particleComps = tissueEntranceTopLeft.transform.GetComponentsInChildren<ParticleSystem>();
									foreach (ParticleSystem particle_childComp in particleComps){
										particle_childComp.Stop(true);
										particle_childComp.transform.SetParent(particle_childComp.transform.parent.parent.parent, true);
									}

									// The copy is placed at the finger 1 unit in front of the
									// camera and plays the scrunch sound from its own audio
									// source.
									instantiatedScrunched = Instantiate(rubbishScrunched) as GameObject;
									instantiatedScrunched.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
									instantiatedScrunched.GetComponent<AudioSource>().PlayOneShot(scrunchPaper); // Play Scrunch Paper SFX
									largeHintPlayOnce = false;
                                }
								else if (hitTouchCol && tissueEntranceTopRight != null && hitTouchCol.name == tissueEntranceTopRight.name)
								{
									hitTouchCol.collider2D.enabled = false;
									
									currentRubbishTouchTransform = tissueEntranceTopRight.transform;
									currentRubbishTouchRigidBody2D = tissueEntranceTopRight.transform.rigidbody2D;
									trackTouchPos = true;
									tissueEntranceTopRight.renderer.enabled = false;
									tissueEntranceTopRight.collider2D.enabled = false;
									
									// Controller distort edit properties
										DistortBottom[] distortComps = tissueEntranceTopRight.transform.GetComponentsInChildren<DistortBottom>();
									foreach (DistortBottom dist_childComp in distortComps){
										dist_childComp.scale = 0;
										dist_childComp.speed = 0;
										dist_childComp.renderer.enabled = false;
									}
									
									ParticleSystem[] particleComps = tissueEntranceTopRight.transform.GetComponentsInChildren<ParticleSystem>();
									foreach (ParticleSystem particle_childComp in particleComps){
										particle_childComp.Stop(true);
										particle_childComp.transform.SetParent(particle_childComp.transform.parent.parent.parent, true);
									}
									
									instantiatedScrunched = Instantiate(rubbishScrunched) as GameObject;
									instantiatedScrunched.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
									instantiatedScrunched.GetComponent<AudioSource>().PlayOneShot(scrunchPaper); // Play Scrunch Paper SFX
									largeHintPlayOnce = false;
								}
								else if (hitTouchCol && tissueEntranceRightPole != null && hitTouchCol.name == tissueEntranceRightPole.name)
								{
									hitTouchCol.collider2D.enabled = false;
									
									currentRubbishTouchTransform = tissueEntranceRightPole.transform;
									currentRubbishTouchRigidBody2D = tissueEntranceRightPole.transform.rigidbody2D;
									trackTouchPos = true;
									tissueEntranceRightPole.renderer.enabled = false;
									tissueEntranceRightPole.collider2D.enabled = false;
									
									// Controller distort edit properties
									DistortRight[] distortComps = tissueEntranceRightPole.transform.GetComponentsInChildren<DistortRight>();
									foreach (DistortRight dist_childComp in distortComps){
										dist_childComp.scale = 0;
										dist_childComp.speed = 0;
										dist_childComp.renderer.enabled = false;
									}

									instantiatedScrunched = Instantiate(rubbishScrunched) as GameObject;
									instantiatedScrunched.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
									instantiatedScrunched.GetComponent<AudioSource>().PlayOneShot(scrunchPaper); // Play Scrunch Paper SFX
									largeHintPlayOnce = false;
								}
								else if (hitTouchCol && tissueEntranceLeftPole != null && hitTouchCol.name == tissueEntranceLeftPole.name)
								{
									hitTouchCol.collider2D.enabled = false;
									
									currentRubbishTouchTransform = tissueEntranceLeftPole.transform;
									currentRubbishTouchRigidBody2D = tissueEntranceLeftPole.transform.rigidbody2D;
									trackTouchPos = true;
									tissueEntranceLeftPole.renderer.enabled = false;
									tissueEntranceLeftPole.collider2D.enabled = false;

									instantiatedScrunched = Instantiate(rubbishScrunched) as GameObject;
									instantiatedScrunched.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
									instantiatedScrunched.GetComponent<AudioSource>().PlayOneShot(scrunchPaper); // Play Scrunch Paper SFX
									largeHintPlayOnce = false;
								}
								else if (hitTouchCol && tissueToiletRoll != null && hitTouchCol.name == tissueToiletRoll.name)
								{
									hitTouchCol.collider2D.enabled = false;
									
									currentRubbishTouchTransform = tissueToiletRoll.transform;
									currentRubbishTouchRigidBody2D = tissueToiletRoll.transform.rigidbody2D;
									trackTouchPos = true;
									tissueToiletRoll.renderer.enabled = false;
									tissueToiletRoll.collider2D.enabled = false;

									instantiatedScrunched = Instantiate(rubbishScrunched) as GameObject;
									instantiatedScrunched.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
									instantiatedScrunched.GetComponent<AudioSource>().PlayOneShot(scrunchPaper); // Play Scrunch Paper SFX
									largeHintPlayOnce = false;
								}
								else if (hitTouchCol && tissueGroundLeft != null && hitTouchCol.name == tissueGroundLeft.name)
								{
									hitTouchCol.collider2D.enabled = false;
									
									currentRubbishTouchTransform = tissueGroundLeft.transform;
									currentRubbishTouchRigidBody2D = tissueGroundLeft.transform.rigidbody2D;
									trackTouchPos = true;
									tissueGroundLeft.renderer.enabled = false;
									tissueGroundLeft.collider2D.enabled = false;
									
									instantiatedScrunched = Instantiate(rubbishScrunched) as GameObject;
									instantiatedScrunched.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
									instantiatedScrunched.GetComponent<AudioSource>().PlayOneShot(scrunchPaper); // Play Scrunch Paper SFX
									largeHintPlayOnce = false;
								}
								else if (hitTouchCol && tissueGroundRight != null && hitTouchCol.name == tissueGroundRight.name)
								{
									hitTouchCol.collider2D.enabled = false;
									
									currentRubbishTouchTransform = tissueGroundRight.transform;
									currentRubbishTouchRigidBody2D = tissueGroundRight.transform.rigidbody2D;
									trackTouchPos = true;
									tissueGroundRight.renderer.enabled = false;
									tissueGroundRight.collider2D.enabled = false;
									
									instantiatedScrunched = Instantiate(rubbishScrunched) as GameObject;
									instantiatedScrunched.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
									instantiatedScrunched.GetComponent<AudioSource>().PlayOneShot(scrunchPaper); // Play Scrunch Paper SFX
									largeHintPlayOnce = false;
								}
								else if (hitTouchCol && tissueSeesaw != null && hitTouchCol.name == tissueSeesaw.name)
								{
									hitTouchCol.collider2D.enabled = false;
									
									currentRubbishTouchTransform = tissueSeesaw.transform;
									currentRubbishTouchRigidBody2D = tissueSeesaw.transform.rigidbody2D;
									trackTouchPos = true;
									tissueSeesaw.renderer.enabled = false;
									tissueSeesaw.collider2D.enabled = false;

									// Controller distort edit properties
									DistortRight[] distortComps = tissueSeesaw.transform.GetComponentsInChildren<DistortRight>();
									foreach (DistortRight dist_childComp in distortComps){
										dist_childComp.scale = 0;
										dist_childComp.speed = 0;
										dist_childComp.renderer.enabled = false;
									}

									instantiatedScrunched = Instantiate(rubbishScrunched) as GameObject;
									instantiatedScrunched.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
									instantiatedScrunched.GetComponent<AudioSource>().PlayOneShot(scrunchPaper); // Play Scrunch Paper SFX
									largeHintPlayOnce = false;
								}
								else if (hitTouchCol && tissueSlide != null && hitTouchCol.name == tissueSlide.name)
								{
									hitTouchCol.collider2D.enabled = false;
									
									currentRubbishTouchTransform = tissueSlide.transform;
									currentRubbishTouchRigidBody2D = tissueSlide.transform.rigidbody2D;
									trackTouchPos = true;
									tissueSlide.renderer.enabled = false;
									tissueSlide.collider2D.enabled = false;
									
									// Controller distort edit properties
									DistortRight[] distortComps = tissueSlide.transform.GetComponentsInChildren<DistortRight>();
									foreach (DistortRight dist_childComp in distortComps){
										dist_childComp.scale = 0;
										dist_childComp.speed = 0;
										dist_childComp.renderer.enabled = false;
									}
									
									instantiatedScrunched = Instantiate(rubbishScrunched) as GameObject;
									instantiatedScrunched.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 1));
									instantiatedScrunched.GetComponent<AudioSource>().PlayOneShot(scrunchPaper); // Play Scrunch Paper SFX
									largeHintPlayOnce = false;
								}
                                else if (hitTouchCol && hitTouchCol.tag == "daisy")
                                {
                                    hitTouchCol.collider2D.enabled = false;
                                    daisyGameEnabled = false;
                                    playPrompt = false;
                                    buttercup.GetComponent<Animator>().SetBool("walkToDaisy", true);
									largeHintPlayOnce = false;
                                }
                            } 

							// The copy and the original both follow the finger; the world point is
							// cut to a Vector2, dropping its z.
							if (touch.phase == TouchPhase.Moved && trackTouchPos == true)
							{
								currentTouchPos = Camera.main.ScreenToWorldPoint(tch.position);
								instantiatedScrunched.transform.position = currentTouchPos;
								currentRubbishTouchTransform.position = currentTouchPos;
								currentRubbishTouchTransform.transform.position = currentTouchPos;
								// Speed estimate: 30 pixels moved in 0.016 seconds gives 30 /
								// 0.026, about 1154 pixels a second; the added 0.01 keeps the
								// divisor above zero.
								rubbishDestinationDirection = Input.GetTouch(0).deltaPosition / (Input.GetTouch(0).deltaTime + 0.01f);
							}

							// && binds tighter than ||, so this means the touch ended or was
							// cancelled while a piece was held.
							if (Input.GetTouch(0).phase == TouchPhase.Ended && trackTouchPos == true || Input.GetTouch(0).phase == TouchPhase.Canceled && trackTouchPos == true)
							{
								if (currentRubbishTouchTransform != null)
								{
									// Force to one direction
									Vector2 finalForceForRubDes = rubbishDestinationDirection * 0.01f;

									// The copy is flung, the original is removed from the list and
									// destroyed, and the copy is destroyed 3 seconds later, which
									// also ends animateRubbish.
									StartCoroutine(animateRubbish(instantiatedScrunched.rigidbody2D, finalForceForRubDes));
									rubbishCollectedListRemove(currentRubbishTouchTransform.gameObject);
									Destroy(instantiatedScrunched, 3f);
									gameObject.GetComponent<AudioSource>().PlayOneShot(tossPaper); // Play Toss Paper SFX
									largeHintPlayOnce = true;
								}
								// Tracking stops even when no piece was held, so a later Moved
								// phase does nothing.
								trackTouchPos = false;
							}
                        } // Number of touches

                    }
                }
            } // Touch Enabled
        } //touch == pause

		// Runs even while paused, so opening the menu always stops and raises a dropped hint.
		if(checkForSceneMenu == true && sceneMenu.scrollMenuOpen == true)
		{
			checkForSceneMenu = false;
			stopLargeHint();
			iTween.MoveTo(largeHint.gameObject,
			              iTween.Hash(
				"y", bloom.GetComponent<BloomManager>().largeHintOriginalPos.y,
				"time", 1f,
				"islocal", false,
				"easetype", "easeInBack",
				"oncomplete", "completedLargeHintReset",
				"oncompletetarget", gameObject
				));
		}

	}

	/// <summary>
	/// Called when the hint is fully raised, making its button usable again.
	/// </summary>
	private void completedLargeHintReset()
	{
		largeHint.GetComponent<Button>().enabled = true;
	}

	/// <summary>
	/// Pushes the flung copy every frame until it is destroyed, turning a speed from the finger
	/// into a steady force.
	/// </summary>
	IEnumerator animateRubbish (Rigidbody2D inputRubbish, Vector2 inputFinalForce)
	{
		Vector2 currentForce = inputFinalForce;

		while (inputRubbish != null)
		{
			// increment current force
			currentForce = inputFinalForce + (inputFinalForce * 0.2f);

			Vector2 maxSpeed = new Vector2(20, 20);

			// Each axis is clamped to a size between 5 and 20 with its sign kept; an axis of
			// exactly 0 becomes +5.
			if(currentForce.x >= maxSpeed.x && currentForce.x >= 0)
			{
				currentForce.x = maxSpeed.x;
			}
			else if (currentForce.x <= -maxSpeed.x && currentForce.x <= 0)
			{
				currentForce.x = -maxSpeed.x;
			} 

			if(currentForce.y >= maxSpeed.y && currentForce.y >= 0)
			{
				currentForce.y = maxSpeed.y;
			}
			else if (currentForce.y <= -maxSpeed.y && currentForce.y <= 0)
			{
				currentForce.y = -maxSpeed.y;
			} 

			// Minimum Speed Y
			Vector2 minSpeed = new Vector2(5,5);

			// Example: input (11.54, -2) becomes (13.85, -2.4) after the 1.2 factor, x stays
			// between the limits and y is raised to -5.
			if(currentForce.x <= minSpeed.x && currentForce.x >= 0)
			{
				currentForce.x = minSpeed.x;
			}
			else if (currentForce.x >= -minSpeed.x && currentForce.x <= 0)
			{
				currentForce.x = -minSpeed.x;
			} 
			
			if(currentForce.y <= minSpeed.y && currentForce.y >= 0)
			{
				currentForce.y = minSpeed.y;
			}
			else if (currentForce.y >= -minSpeed.y && currentForce.y <= 0)
			{
				currentForce.y = -minSpeed.y;
			} 

			inputRubbish.AddForce (currentForce);
			// Spin comes from the x force, so a throw to the right and a throw to the left spin in
			// opposite directions.
			inputRubbish.AddTorque (currentForce.x);

			yield return 0;
		}
	}

	void playVoiceover(AudioClip inputAudio)
    {
        // Plays only when the voiceover setting is on, replacing whatever clip the object's audio
        // source held.
        if (DataManager.Instance.getVoiceOver() == true)
        {
            audio.clip = inputAudio;
            audio.Play();
        }
    }

	// Text Fade
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		// After waitTime, t rises by deltaTime / time each frame, so a time of 1 at 60 frames a
		// second takes about 60 frames from startLevel to endLevel.
		float speed = 1.0f / time;
		
		float t=0.0f;
		while(t<1)
		{
			float a = Mathf.Lerp (startLevel, endLevel, t);
            // Only alpha changes; red, green and blue are read back from the current color.
            textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
            yield return 0;
			
			t += Time.deltaTime * speed;
		}
	}

	// Sprite Fade
	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
	{
		// Same timing as FadeText, applied to a sprite's alpha.
		yield return new WaitForSeconds(waitTime);
		
		float speed = 1.0f / time;
		
		float t=0.0f;
		while(t<1)
		{
			float a = Mathf.Lerp (startLevel, endLevel, t);
			inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
			yield return 0;
			
			t += Time.deltaTime * speed;
		}
	}

	// Text Fade
	IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime)
	{
		// Elements fade one after another, each taking time seconds, so three elements with time 1
		// take about 3 seconds after waitTime.
		yield return new WaitForSeconds(waitTime);
		
		float speed = 1.0f / time;

		for (int i = 0; i < textElements.Length; i++)	
		{
			float t=0.0f;
			while(t<1)
			{
				float a = Mathf.Lerp (startLevel, endLevel, t);
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);
				yield return 0;
				
				t += Time.deltaTime * speed;
			}
			// Adds a one-frame pause before the next element starts.
			yield return new WaitForSeconds(0);
		}
	}

	public void introHasPlayed()
	{
		// Spawns the daisy at daisyPosition; its z scale comes from this controller, not from the
		// daisy.
		daisyCloneColor = Instantiate(daisy,
			new Vector3(daisyPosition.position.x,daisyPosition.position.y,daisyPosition.position.z),
			Quaternion.identity) as GameObject;
		
		daisyCloneColor.transform.localScale = new Vector3(0.66f, 0.66f, transform.localScale.z);
		Animator daisyAnim = daisyCloneColor.GetComponent<Animator>();
		daisyAnim.SetBool("grow",true);
		finalDaisy = daisyCloneColor;

		// Turning on the game and prompts here is what Update's prompt timer waits for.
		enableTouch = true;
		daisyGameEnabled = true;
		playPrompt = true;
		// Seeds the timer so the first prompt waits playerPromptWaitTime minus
		// playerPromptFirstWaitTime.
		elapsedtime = playerPromptFirstWaitTime;
	}

	public void rubbishCollectedListRemove(GameObject inputGameObject)
	{
		// The object is destroyed whether or not the list held it; only an emptied list starts the
		// daisy game.
		rubbishCollectedList.Remove (inputGameObject);
		Destroy (inputGameObject); // added in

		if(rubbishCollectedList.Count == 0)
		{
			introHasPlayed();
		}
	}

	public void throwFinalDaisy()
	{
		if (finalDaisy)
		{
			// Sorting order 50 lifts the daisy's sprites and particles above the scene during the
			// throw.
			SpriteRenderer[] allSprites = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer sprites in allSprites)
			{
				sprites.sortingOrder = 50;
			}

			ParticleSystem particleSystem = finalDaisy.GetComponentInChildren<ParticleSystem>();
			// Negating start speed makes the particles move the other way.
			particleSystem.startSpeed = particleSystem.startSpeed * -1;
			particleSystem.renderer.sortingOrder = 50;

			// turn off animator on daisy
			finalDaisy.GetComponent<Animator>().enabled = false;

			AudioSource finalDaisyAudioSource = finalDaisy.GetComponent<AudioSource>();
			finalDaisyAudioSource.PlayOneShot (daisyThrowSFX);

			// The move along daisyPath takes 1.5 seconds and the 2 second spin runs at the same
			// time; the move's end calls onCompleteFinalDaisyThrow.
			iTween.MoveTo(finalDaisy,
				iTween.Hash(
				"path", daisyPath,
				"movetopath", true,
				"time", 1.5f,
				"easetype", "linear",
				"oncomplete", "onCompleteFinalDaisyThrow",
				"oncompletetarget", gameObject
				));
			iTween.RotateBy(finalDaisy,
				iTween.Hash(
				"z",-1f,
				"islocal", true,
				"time", 2f,
				"easetype", "easeInOutQuad"
				));
		}
	}

	private void onCompleteFinalDaisyThrow()
	{
		SpriteRenderer[] allSprites = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer sprites in allSprites)
		{
			// Sprites without a particle system are hidden; those with one keep drawing but have
			// their particle start speed set to 0.5.
			if(sprites.GetComponent<ParticleSystem>() == null)
			{
				sprites.renderer.enabled = false;
			}
			else
			{
				sprites.GetComponent<ParticleSystem>().startSpeed = 0.5f;
			}

		}

		AudioSource finalDaisyAudioSource = finalDaisy.GetComponent<AudioSource>();
		finalDaisyAudioSource.PlayOneShot (levelUpSFX);

		// Turn off particles and rotate
		iTween.RotateBy(finalDaisy, iTween.Hash(
			"z", -1,
			"time", 1,
			"easetype", "easeInOutExpo",
			"onComplete", "onCompleteTurnOffParticles",
			"oncompletetarget", gameObject
			));

		// Grow bloom object
		iTween.ScaleTo(bloom, iTween.Hash(
			"x" , bloomOriginalStartScale.x * 1.5f,
			"y" , bloomOriginalStartScale.y * 1.5f,
			"time", 0.25,
			"easetype", "easeInQuad",
			"oncomplete", "onCompleteShrinkBloom",
			"oncompletetarget", gameObject
			));
	}

	// Next Page Sign Methods
	private void onCompleteTurnOffParticles()
	{
		// Emission stops but particles already alive finish on their own.
		ParticleSystem finalDaisyParticleSystem = finalDaisy.GetComponentInChildren<ParticleSystem>();
		finalDaisyParticleSystem.enableEmission = false;
	}
	private void onCompleteShrinkBloom()
	{
		iTween.ScaleTo(bloom.gameObject, iTween.Hash(
			"x" , bloomOriginalStartScale.x,
			"y" , bloomOriginalStartScale.y,
			"time", 0.25,
			"easetype", "easeOutQuad",
			"oncomplete", "onCompleteShowSign",
			"oncompletetarget", gameObject
			));
	}

	/// <summary>
	/// Runs after the bloom is back to its start scale.
	/// </summary>
	private void onCompleteShowSign()
	{
		// The previous-page sign starts 0.25 seconds after the next-page sign; both turn from -180
		// to upright over 1.25 seconds.
		iTween.RotateTo(prevPageSign, iTween.Hash(
			"z" , 0,
			"time", 1.25f,
			"delay", 0.25f,
			"easetype", "easeOutBack"
			));
		iTween.RotateTo(nextPageSign, iTween.Hash(
			"z" , 0,
			"time", 1.25f,
			"easetype", "easeOutBack",
			"oncomplete", "turnOffNextPageParticles",
			"oncompletetarget", gameObject
			));

		// Sorting order 99 draws the sign's particles above the daisy's order of 50.
		nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
	}

	private void turnOffNextPageParticles()
	{
		// Setting the rate to zero stops new particles once the sign is upright.
		nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;
	}

	// Botton Hint Drop
	private void onCompleteHintDrop()
	{
		// Started by name so stopLargeHint can stop it by the same name.
		StartCoroutine("playLargeHintPrompt");
	}
	/// <summary>
	/// One shake cycle is five 0.25 second swings between -10 and 10 degrees, a 0.12 second return
	/// to 0 and a 1 second rest, then it starts itself again until stopped.
	/// </summary>
	IEnumerator playLargeHintPrompt()
	{
		iTween.RotateTo(largeHint.gameObject, iTween.Hash(
			"name", "shakeLargePrompt",
			"z", -10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false
			));
		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject, iTween.Hash(
			"name", "shakeLargePrompt",
			"z", 10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false
			));
		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject, iTween.Hash(
			"name", "shakeLargePrompt",
			"z", -10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false
			));
		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject, iTween.Hash(
			"name", "shakeLargePrompt",
			"z", 10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false
			));
		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject, iTween.Hash(
			"name", "shakeLargePrompt",
			"z", -10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false
			));
		yield return new WaitForSeconds(0.25f);

		iTween.RotateTo(largeHint.gameObject, iTween.Hash(
			"name", "shakeLargePrompt",
			"z", 0f,
			"time", 0.12f,
			"easetype", "easeOutQuad",
			"islocal", false
			));

		yield return new WaitForSeconds(1f);
		// Restarted by name so StopCoroutine with that name also stops the new run.
		StartCoroutine("playLargeHintPrompt");
	}

	public void stopLargeHint()
	{
		// Stops the shake loop, turns the hint back to 0 and re-arms the idle drop with a fresh
		// timer.
		StopCoroutine("playLargeHintPrompt");

		iTween.RotateTo(largeHint.gameObject, iTween.Hash(
			"name", "shakeLargePrompt",
			"z", 0,
			"time", 0.12f,
			"easetype", "easeOutQuad",
			"islocal", false
			));
		
		largeHintTimer = 0;
		largeHintPlayOnce = true;
	}

	// Debug Path
	void OnDrawGizmos()
	{
		// Draws the throw path in the editor's scene view.
		iTween.DrawPath(daisyPath);
	}
}
