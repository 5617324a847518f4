/*
 * Runs a daisy-matching page. Awake takes four random daisies out of play and scatters the rest,
 * and Update drags the daisy under a single touch within the level area. SpreadDaisies calls
 * countCompletedMatches after each match, and the final match sends a particle trail along
 * endGameWaypoints. A chain of iTween oncomplete callbacks then throws a cloned daisy, pulses the
 * bloom and turns the page signs upright. Separately, an idle timer drops largeHint to the bloom
 * and shakes it until a release or the scene menu resets it.
 */
using UnityEngine;
using System.Collections;


using System;
using System.Collections.Generic;
using System.Linq;

public class Page4Controller : MonoBehaviour
{
	
	public GoogleAnalyticsV3 ga;
	
	private float origXPos;
	private float origAspect;
	private float cameraAspect;
	
	
	/// <summary>
	/// Set on touch-began when the touched collider has SpreadDaisies; cleared on release or
	/// cancel, and by SpreadDaisies when a daisy locks onto its match.
	/// </summary>
	public Collider2D dragObject;
	
	/// <summary>
	/// Reaching totalMatches starts the end sequence and also blocks the idle hint in Update.
	/// </summary>
	private int currentMatches;
	private int totalMatches = 10;
	
	/// <summary>
	/// Only the bounds size is used: drags are clamped to half of it either side of the world
	/// origin.
	/// </summary>
	public Collider2D levelArea;
	
	public float fadeTextDuration = 1.0f;
	
	private string currentLanguage;

	public UnityEngine.UI.Text textLine1;
    public UnityEngine.UI.Text textLine2;
    public UnityEngine.UI.Text textLine3;
    public UnityEngine.UI.Text textLine4;
	public SpriteRenderer textGroup1Background;
    public UnityEngine.UI.Text textLine5;
    public UnityEngine.UI.Text textLine6;
    public UnityEngine.UI.Text textLine7;
    public UnityEngine.UI.Text textLine8;
    public SpriteRenderer textGroup2Background;
    
    private Color textColor;
	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;
	
	/// <summary>
	/// Awake trims this to the daisies in play; gotoNextPage clones a random entry.
	/// </summary>
	public List<SpreadDaisies> daisies;
	
	/// <summary>
	/// True when the screen diagonal is under 7 inches; dragged daisies then sit 1.1 units above
	/// the finger.
	/// </summary>
	[HideInInspector]
	public bool phoneOrSmallScreen;
	
	public GameObject endGameParticles;
	public Transform[] endGameWaypoints;
	public float endGameWaypointMoveSpeed = 0.5f;
	private float endGamePathPercent;
	private GameObject newEndGameParticles;
	
	/// <summary>
	/// Its textAnimsComplete flag gates the idle timer and holds back gotoNextPage.
	/// </summary>
	public VoiceoverTextController voiceoverText;
	
	public AudioClip daisyLockSFX;
	public AudioClip daisyTrailSFX;
	
	
	public GameObject finalDaisyParticleTrail;
	private GameObject finalDaisy;
	/// <summary>
	/// gotoNextPage overwrites element 0 with the cloned daisy's transform, so the throw starts
	/// where the clone sits.
	/// </summary>
	public Transform[] finalDaisyPath;
	public GameObject bloom;
	public Transform BloomImageTransform;
	private Vector2 bloomOriginalStartScale;
	
	public AudioClip daisyThrowSFX;
	public AudioClip levelUpSFX;
	
	public GameObject largeHint;
	/// <summary>
	/// Visible runs from the hint drop until stopLargeHint; PlayOnce arms the drop and is cleared
	/// while a daisy is held; the timer counts idle seconds.
	/// </summary>
	private bool largeHintVisible;
	private bool largeHintPlayOnce = true;
	private float largeHintTimer = 0;
	private float largeHintTimerMaxTime = 12.0f;
	
	public GameObject prevPageSign;
	public GameObject nextPageSign;
	
	public bool checkForSceneMenu;
	private SceneMenu sceneMenu;
	
	public static RuntimePlatform platform = Application.platform;
	
	void Awake()
	{
        Application.targetFrameRate = 60;
		currentLanguage = Application.systemLanguage.ToString();
		
		//get screen inches
		float diagonalPixels = Mathf.Sqrt((Screen.width*Screen.width) + (Screen.height*Screen.height));
    	float dpi = Screen.dpi;
    	float screenInches = diagonalPixels / dpi;
    	
    	if (screenInches < 7)
    	{
    		phoneOrSmallScreen = true;
    	}
		
		// Disables the colliders of four random daisies and drops them from the list; the list
		// needs at least four entries or RemoveAt throws.
		for (int i = 0; i < 4; i++)
		{
			int randomDaisyNum = UnityEngine.Random.Range(0, daisies.Count);
			daisies[randomDaisyNum].GetComponent<Collider2D>().enabled = false;
			daisies.RemoveAt(randomDaisyNum);
		}
		foreach(SpreadDaisies daisy in daisies)
		{
			daisy.StartCoroutine("checkPosition");
		}
		
		prevPageSign.transform.eulerAngles = new Vector3(0, 0, -180);
		nextPageSign.transform.eulerAngles = new Vector3(0, 0, -180);
		
		// Found on the bloom or a parent; Update dereferences it once checkForSceneMenu is set.
		sceneMenu = bloom.GetComponentInParent<SceneMenu>();
		
		textColor.a = 0;
		textColor.r = 255;
		textColor.g = 255;
		textColor.b = 255;
	}
	
	IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		ga = FindObjectOfType<GoogleAnalyticsV3>();
		ga.LogScreen("Page4");
		
        bloomOriginalStartScale = bloom.transform.localScale;
	    
		yield return new WaitForSeconds (1.0f);
		voiceoverText.startVoiceoverTextAnim();
	}
	
	void Update()
	{
		// Only input and the idle timer honour the pause flag; the scene-menu check below runs
		// even while paused.
		if (DataManager.Instance.isPaused == false)
		{
			//Detect the presence of a touch.
		    if (Input.touches.Length > 0)
		    {
		        foreach (Touch touch in Input.touches) {
		            // Input is used only while exactly one finger is down, so GetTouch(0) is that
		            // touch; with two fingers dragObject keeps its value.
		            if (Input.touchCount == 1) {
		                //Find out where the touch is located in world space.
		                Vector3 touchToWorldPoint = Camera.main.ScreenToWorldPoint(touch.position);
		                Vector2 touchPosition = new Vector2(touchToWorldPoint.x, touchToWorldPoint.y);
		                
		                //Check for the actual touch event
		                if (Input.GetTouch(0).phase == TouchPhase.Began)
		                {
		                    //Check the position of the touch to see if it's inside of the collider attached to this gameobject
		                    Collider2D menuIconCollided = Physics2D.OverlapCircle(touchPosition, 0.2f);
		                    
		                    // OverlapCircle returns one collider within 0.2 units; only a hit
		                    // carrying SpreadDaisies starts a drag.
		                    if (menuIconCollided && menuIconCollided.GetComponent<SpreadDaisies>())
		                    {
		                        dragObject = menuIconCollided;
		                        // Holding a daisy disarms the idle hint, and the branch further
		                        // down keeps its timer at 0 while disarmed.
		                        largeHintPlayOnce = false;
		                        //move the target object to the position of the touch
		                        if (phoneOrSmallScreen)
		                        {
		                        	iTween.MoveTo(dragObject.gameObject,iTween.Hash("position", new Vector3(touchPosition.x, touchPosition.y + 1.1f, dragObject.transform.position.z), "time", 0.1f, "ease", "easeOutExpo"));
		                        }
		                        else
		                        {
		                        	iTween.MoveTo(dragObject.gameObject,iTween.Hash("position", new Vector3(touchPosition.x, touchPosition.y, dragObject.transform.position.z), "time", 0.1f, "ease", "easeOutExpo"));
		                        }
		                    }
		                }
		                
		                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
		                {
		                    //ignore the input if there is no target object
		                    if (dragObject != null)
		                    {
		                        if (phoneOrSmallScreen)
		                        {
		                        	// With bounds 16 by 10, a small-screen touch at (9, 4.5)
		                        	// becomes (8, 5): x clamps to 8, and y plus 1.1 clamps to 5.
		                        	dragObject.transform.position = new Vector3(Mathf.Clamp(touchPosition.x,((-levelArea.bounds.size.x)/2),((levelArea.bounds.size.x)/2)), Mathf.Clamp(touchPosition.y + 1.1f,((-levelArea.bounds.size.y)/2),((levelArea.bounds.size.y)/2)), dragObject.transform.position.z);
		                        }
		                        else
		                        {
		                        	dragObject.transform.position = new Vector3(Mathf.Clamp(touchPosition.x,((-levelArea.bounds.size.x)/2),((levelArea.bounds.size.x)/2)), Mathf.Clamp(touchPosition.y,((-levelArea.bounds.size.y)/2),((levelArea.bounds.size.y)/2)), dragObject.transform.position.z);
		                        }
		                        
		                    }
		                }
		                
		                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
		                {
		                    // Releasing re-arms the hint only if it isn't already showing, and
		                    // restarts the idle count; a cancelled touch does the same.
		                    dragObject = null;
		                    if (largeHintVisible == false)
		                    {
		                    	largeHintPlayOnce = true;
		                    }
		                    largeHintTimer = 0;
		                }
		                
		                else if (Input.GetTouch(0).phase == TouchPhase.Canceled)
		                {
		                	dragObject = null;
		                    if (largeHintVisible == false)
		                    {
		                    	largeHintPlayOnce = true;
		                    }
		                    largeHintTimer = 0;
		                }
		            } else {
		                //Ignore this touch, we're already doing something with another touch.
		                continue;
		            }
		        }
		    }
		    
		    //this section is for playing the hint if the user has been idle for a while
		    if (voiceoverText.textAnimsComplete)
		    {
			    // At 60 fps the 12-second limit takes about 720 frames with no release and no
			    // daisy held.
			    largeHintTimer += Time.deltaTime;
			    // All four must hold: idle long enough, hint armed, not already shown, matches
			    // still outstanding.
			    if (largeHintTimer >= largeHintTimerMaxTime && largeHintPlayOnce == true && largeHintVisible == false && currentMatches != totalMatches)
			    {
					largeHintPlayOnce = false;
			    	// Takes the bloom image's world position, so the hint falls to the bloom's
			    	// height.
			    	Vector2 tempTransPos = BloomImageTransform.position;
			    	iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", tempTransPos.y, "time", 1.0f, "islocal", false, "easetype", "easeOutBack", "oncomplete", "onCompleteHintDrop", "oncompletetarget", this.gameObject));
			    	
			    	largeHintTimer = 0;
			    	largeHintVisible = true;
			    	checkForSceneMenu = true;
			    }
			    else if (largeHintPlayOnce == false)
			    {
			    	largeHintTimer = 0;
			    }
    		}
    		else
    		{
    			largeHintTimer = 0;
    		}
		}//this if closes if DataManager.isPaused == false
		
		//this if statement checks for when the user has interacted with the sceneMenu, so we can retract the largeHint that can be seen
		//if the user has left the largeHint on the bloom for a while
		if (checkForSceneMenu == true && sceneMenu.scrollMenuOpen == true)
		{
			checkForSceneMenu = false;
			stopLargeHint();
			iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", bloom.GetComponentInParent<BloomManager>().largeHintOriginalPos.y, "time", 1.0f, "islocal", false, "easetype", "easeInBack", "oncomplete", "completedLargeHintReset", "oncompletetarget", this.gameObject));
		}
	}
	
	void completedLargeHintReset()
	{
		largeHint.GetComponent<UnityEngine.UI.Button>().enabled = true;
	}
	
	/// <summary>
	/// Only the call that brings the count exactly to totalMatches starts the end trail; later
	/// calls just increment.
	/// </summary>
	public void countCompletedMatches()
	{
		currentMatches = currentMatches + 1;
		
		if (currentMatches == totalMatches)
		{
			largeHintPlayOnce = false;
			GetComponent<AudioSource>().PlayOneShot(daisyTrailSFX);
			// Spawned at the first waypoint, each child system emits 250 per second while it
			// follows the path for 3 s.
			newEndGameParticles = Instantiate(endGameParticles, endGameWaypoints[0].transform.position, Quaternion.identity) as GameObject;
			ParticleSystem[] newEndGameChildren = newEndGameParticles.GetComponentsInChildren<ParticleSystem>();
        	foreach (ParticleSystem child in newEndGameChildren)
        	{
        		child.emissionRate = 250;
        	}
			iTween.MoveTo(newEndGameParticles, iTween.Hash("path", endGameWaypoints, "orienttopath", true, "axis", "x", "lookahead", 0.5f, "time", 3, "EaseType", "easeInOutExpo", "oncomplete", "endGameParticlesComplete", "oncompletetarget", this.gameObject));
			
		}
	}
	
	void endGameParticlesComplete()
	{
		Destroy(newEndGameParticles, 2);
		StartCoroutine(gotoNextPage());
	}
	
	IEnumerator gotoNextPage()
	{
		// After one second, yields each frame until unpaused and the voiceover text has finished.
		yield return new WaitForSeconds(1.0f);
		
		do
		{
			yield return false;
		}
		while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
		
		// The clone copies a random remaining daisy's position and scale, so the list must not be
		// empty here.
		int RandDaisy = UnityEngine.Random.Range (0,daisies.Count);
		finalDaisy = Instantiate(daisies[RandDaisy].gameObject, daisies[RandDaisy].transform.position, Quaternion.identity) as GameObject;
		finalDaisy.transform.localScale = daisies[RandDaisy].transform.localScale;
		finalDaisy.transform.position = daisies[RandDaisy].transform.position;
		SpreadDaisies finalDaisyScript = finalDaisy.GetComponent<SpreadDaisies>();
		
		
		// Parented keeping its world position, so the trail moves with the thrown daisy.
		GameObject newFinalDaisyParticles = Instantiate(finalDaisyParticleTrail, finalDaisyScript.spawnPos.position, Quaternion.identity) as GameObject;
		newFinalDaisyParticles.transform.SetParent(finalDaisy.transform, true);
		finalDaisyPath[0] = finalDaisy.transform;
		
		throwFinalDaisy();
	}
	
	/// <summary>
	/// Waits waitTime, then fades alpha per frame over time seconds, keeping RGB; time 0.5 at 60
	/// fps steps t by about 0.033, about 30 frames.
	/// </summary>
	IEnumerator FadeText (UnityEngine.UI.Text textElement, float startLevel, float endLevel, float time, float waitTime) 
	{
        float speed = 1.0f / time;
        yield return new WaitForSeconds(waitTime);
        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
        {
            float a = Mathf.Lerp (startLevel, endLevel, t);
            textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
            yield return 0;
        }
    }
    
    IEnumerator FadeSpriteGameObject (SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime) 
	{
        float speed = 1.0f / time;
        yield return new WaitForSeconds(waitTime);
        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
        {
            float a = Mathf.Lerp (startLevel, endLevel, t);
            inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
            yield return 0;
        }
    }
    
     /// <summary>
     /// Fades the elements one after another, each over time seconds, so three take about 3 × time
     /// after the wait.
     /// </summary>
     IEnumerator FadeTextArray (UnityEngine.UI.Text[] textElements, float startLevel, float endLevel, float time, float waitTime) 
	{
        float speed = 1.0f / time;
        
        yield return new WaitForSeconds(waitTime);
        for(int i = 0; i < textElements.Length; i++)
        {
        	for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
	        {
	            float a = Mathf.Lerp (startLevel, endLevel, t);
	            textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);
	            yield return 0;
	        }
	        yield return new WaitForSeconds(0f);
        }
        
    }
    
    
    
    /// <summary>
    /// Only acts once gotoNextPage has made finalDaisy; raises it to sorting order 50, reverses its
    /// particle start speed, and runs path, spin and half-scale tweens.
    /// </summary>
    public void throwFinalDaisy()
    {
    	if (finalDaisy)
    	{
	    	SpriteRenderer[] daisyChildRenderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
	        foreach (SpriteRenderer child in daisyChildRenderers)
	        {
	            child.sortingOrder = 50;
	        }
	        
	        ParticleSystem finalParticles = finalDaisy.GetComponentInChildren<ParticleSystem>();
	        finalParticles.maxParticles = 10000;
	        finalParticles.startSpeed = finalParticles.startSpeed * -1;
	        finalParticles.renderer.sortingOrder = 50;
	        
	        AudioSource daisySFX = finalDaisy.GetComponent<AudioSource>();
	        daisySFX.PlayOneShot(daisyThrowSFX);
	        
	        iTween.MoveTo(finalDaisy, iTween.Hash("path", finalDaisyPath, "movetopath", true, "time", 2f, "easetype", "linear", "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", this.gameObject));
			iTween.RotateBy(finalDaisy, iTween.Hash("z", -1.0f, "islocal", true, "time", 2.5f, "easetype", "easeInOutQuad"));
			iTween.ScaleTo(finalDaisy, iTween.Hash("x", finalDaisy.transform.localScale.x * 0.5f, "y", finalDaisy.transform.localScale.y * 0.5f, "time", 2f, "easetype", "easeInQuad"));
		}
		
    }
    
    void onCompleteFinalDaisyThrow()
    {
    	// Hides every sprite except ones sharing an object with a ParticleSystem, so only the
    	// trail remains.
    	SpriteRenderer[] daisyChildRenderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer child in daisyChildRenderers)
        {
            if (child.GetComponent<ParticleSystem>() == null)
            {
                child.renderer.enabled = false;
            }
        }
        
        AudioSource daisySFX = finalDaisy.GetComponent<AudioSource>();
        daisySFX.PlayOneShot(levelUpSFX);
        
    	// The spin ends in onCompleteTurnOffParticles; the bloom's 1.5x pulse continues through
    	// onCompleteShrinkBloom to onCompleteShowSign.
    	iTween.RotateBy(finalDaisy, iTween.Hash("z", -1, "time", 1, "easetype", "easeInOutExpo", "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", this.gameObject));
    	iTween.ScaleTo(bloom, iTween.Hash("x", bloomOriginalStartScale.x*1.5f, "y", bloomOriginalStartScale.y*1.5f, "time", 0.25f, "easetype", "easeInQuad", "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", this.gameObject));
    }
    
    void onCompleteTurnOffParticles()
    {
    	ParticleSystem finalParticles = finalDaisy.GetComponentInChildren<ParticleSystem>();
        finalParticles.enableEmission = false;
    }
    
    void onCompleteShrinkBloom()
    {
    	iTween.ScaleTo(bloom.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25f, "easetype", "easeOutQuad", "oncomplete", "onCompleteShowSign", "oncompletetarget", this.gameObject));
    }
    
    /// <summary>
    /// Turns both signs from -180 to upright, the previous one 0.25 s later; the next sign's
    /// arrival zeroes its particle emission.
    /// </summary>
    void onCompleteShowSign()
    {
    	iTween.RotateTo(prevPageSign, iTween.Hash("z", 0, "time", 1.25f, "delay", 0.25f, "easetype", "easeOutBack"));
    	iTween.RotateTo(nextPageSign, iTween.Hash("z", 0, "time", 1.25f, "easetype", "easeOutBack", "oncomplete", "turnOffNextPageParticles", "oncompletetarget", this.gameObject));
    	nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
    }
    
    void turnOffNextPageParticles()
    {
    	nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;
    }
    
    /// <summary>
    /// Started by name so stopLargeHint's StopCoroutine by name can end it.
    /// </summary>
    void onCompleteHintDrop()
    {
    	StartCoroutine ("playLargeHintPrompt");
    }
    
    /// <summary>
    /// Rocks the hint between -10 and 10 degrees five times, settles at 0, waits 1 s and restarts
    /// itself, about 2.25 s a cycle.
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
    	iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0f, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
    	yield return new WaitForSeconds(1);
    	StartCoroutine ("playLargeHintPrompt");
    }
    
    /// <summary>
    /// Levels the hint, resets the timer and re-arms it as hidden; moving the hint back is left to
    /// Update.
    /// </summary>
    public void stopLargeHint()
    {
    	StopCoroutine("playLargeHintPrompt");
    	iTween.RotateTo(largeHint.gameObject, iTween.Hash("name", "shakeLargePrompt", "z", 0, "time", 0.12f, "easetype", "easeOutQuad", "islocal", false));
    	largeHintTimer = 0;
    	largeHintPlayOnce = true;
    	largeHintVisible = false;
    }
    
    void OnDrawGizmos() {
        iTween.DrawPath(endGameWaypoints);
  }
}
