/*
 * Runs a page where the player taps three crows in turn; after the third, the daisies rise and the
 * page moves on to page 14. Awake hides the text lines, light rays and daisy glows. Start logs the
 * screen, begins the voiceover text, activates crow1 and sets gameEnabled. Update passes each new
 * touch or mouse press to checkTouch and counts visible time on the current crow to spawn a hint
 * prompt. checkTouch launches the active crow, increments crowCount and passes activation on, and
 * Update reads crowCount and playPrompt to pick the prompt target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class Page13Controller: MonoBehaviour
{
	public GoogleAnalyticsV3 ga;

	/// <summary>
	/// Read once at class initialisation; Update compares it to pick touch input on Android and
	/// iPhone or mouse input in the OS X editor.
	/// </summary>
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

	private Color textColor;
	private Color fadedOut;

	public float fadeTextDuration = 1.0f;

	public AudioClip VoiceOver1;
	public AudioClip VoiceOver2;

	public Animator buttercupAnim;

	public SpriteRenderer lightrays1;
	public SpriteRenderer lightrays2;
	public ParticleSystem lightrays1Particles;
	public ParticleSystem lightrays2Particles;

	public GameObject crow1;
	public Rigidbody2D crow1photo;
	public GameObject crow2;
	public Rigidbody2D crow2photo;
	public GameObject crow3;
	public Rigidbody2D crow3photo;
	[HideInInspector]
	public int crowCount = 0;
	private List<Transform> crowsTransformList;

	public SpriteRenderer[] forestFades;
	public Color forestFadeStartColor;
	public Color forestFadeEndColor;

	public List<Animator> daisies;
	public List<SpriteRenderer> daisyglows;

	[HideInInspector]
	public bool gameEnabled = false;
	[HideInInspector]
	public float elapsedtime;
	[HideInInspector]
	public bool playPrompt = true;
	public float playerPromptFirstWaitTime = 4f;
	public float playerPromptWaitTime = 8.0f;

	public GameObject playerPromptPrefab;
	public VoiceoverTextController voiceoverText;

	private void Awake ()
	{
		Application.targetFrameRate = 60;

		currentLanguage = Application.systemLanguage.ToString ();

		// Prerender text to have the correct size	
		textColor.a = 0;
		textColor.r = 255;
		textColor.g = 255;
		textColor.b = 255;
		this.textLine1.color = textColor;
		this.textLine2.color = textColor;
		this.textLine3.color = textColor;
		this.textLine4.color = textColor;
		this.textLine5.color = textColor;
		this.textLine6.color = textColor;
		this.textLine7.color = textColor;
		this.textLine8.color = textColor;

		lightrays1.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		lightrays2.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		lightrays1Particles.Clear ();
		lightrays2Particles.Clear ();
		lightrays1Particles.emissionRate = 0;
		lightrays2Particles.emissionRate = 0;

		fadedOut = new Color (1f, 1f, 1f, 0.0f);
		foreach (SpriteRenderer daisy in daisyglows) {
			daisy.color = fadedOut;
		}

		crowsTransformList = new List<Transform> ();
		crowsTransformList.Add (crow1.transform);
		crowsTransformList.Add (crow2.transform);
		crowsTransformList.Add (crow3.transform);
	}

	private IEnumerator Start ()
	{
		yield return new WaitForEndOfFrame ();
		
		ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
		ga.LogScreen("Page13");
		
		yield return new WaitForSeconds(1.0f);
		// After a one second pause the voiceover text starts, crow1 becomes the active crow and
		// Update begins accepting taps.
		voiceoverText.startVoiceoverTextAnim();
		crow1.GetComponent<Page13CharacterController>().activateCrow();
		this.gameEnabled = true;

	}
	private void Update()
	{
		if (!DataManager.Instance.isPaused) {
			if (this.gameEnabled) {

				if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer) {
					
					// Code for mobile devices.
					if (Input.touchCount > 0) {
						if (Input.GetTouch (0).phase == TouchPhase.Began) {
							
							checkTouch (Input.GetTouch (0).position);
							
						}
					}
				} else if (platform == RuntimePlatform.OSXEditor) {
					
					// Code for the editor.
					if (Input.GetMouseButtonDown (0)) {
						
						checkTouch (Input.mousePosition);
						
					}

				}

				// Falls back to crow1 for any count other than 1 or 2, including 3, by which time
				// playPrompt is already false.
				Transform currentCrow = crow1.transform;

				if (crowCount == 1) {
					currentCrow = crow2.transform;
				} else if (crowCount ==2 ) {
					currentCrow = crow3.transform;
				}

				// Prompt time only accumulates while the current crow is on screen.
				if (currentCrow.renderer.isVisible) {
					elapsedtime += Time.deltaTime;
				} 


				// With the defaults, a prompt spawns after 8 visible seconds and elapsedtime
				// restarts at 0, so later prompts also come 8 seconds apart; the prompt keeps its
				// world position under the crow's parent.
				if (elapsedtime >= playerPromptWaitTime && playPrompt && currentCrow.renderer.isVisible) {
					elapsedtime = 0f;

					GameObject prompt = Instantiate (playerPromptPrefab, currentCrow.position, Quaternion.identity) as GameObject;
					prompt.transform.SetParent (currentCrow.transform.parent, true);
				}
			} else {
				// Until gameEnabled is set, elapsedtime is held at playerPromptFirstWaitTime, so
				// with the defaults the first prompt needs only 8 - 4 = 4 visible seconds.
				elapsedtime = playerPromptFirstWaitTime;
			}
		}
	}

	private void playVoiceover(AudioClip inputAudio)
	{
		if (DataManager.Instance.getVoiceOver()) {
			audio.clip = inputAudio;
			audio.Play();
		}
	}

	/// <summary>
	/// Waits waitTime, then steps t from 0 toward 1 by deltaTime / time per frame and changes only
	/// alpha; a 1 second fade at 60 fps takes about 60 frames.
	/// </summary>
	IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		for ( float t = 0.0f; t < 1.0; t += Time.deltaTime * speed )
		{
			float a = Mathf.Lerp(startLevel , endLevel, t );

			textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
			yield return 0;
		}
	}

	IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		for ( float t = 0.0f; t < 1.0; t += Time.deltaTime * speed )
		{
			float a = Mathf.Lerp(startLevel , endLevel, t );

			inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
			yield return 0;
		}
	}

	IEnumerator FadeSpriteGameObjectColor(SpriteRenderer inputSprite, Color startColor, Color endColor, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		for ( float t = 0.0f; t < 1.0; t += Time.deltaTime * speed )
		{
			float colorr = Mathf.Lerp(startColor.r , endColor.r, t );
			float colorg = Mathf.Lerp(startColor.g , endColor.g, t );
			float colorb = Mathf.Lerp(startColor.b , endColor.b, t );
			float colora = Mathf.Lerp(startColor.a , endColor.a, t );
			
			inputSprite.color = new Color(colorr, colorg, colorb, colora);
			yield return 0;
		}
	}

	
	/// <summary>
	/// Fades the elements one after another, each over time seconds, so eight lines at 1 second
	/// take about 8 seconds after the initial wait.
	/// </summary>
	IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		float speed = 1.0f / time;
		for (int i = 0; i < textElements.Length; i++) {
			for ( float t = 0.0f; t < 1.0; t += Time.deltaTime * speed )
			{
				float a = Mathf.Lerp(startLevel , endLevel, t );
				
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, a);
				yield return 0;
			}
			yield return new WaitForSeconds(0.0f);
		}
	}

	private void checkTouch(Vector2 pos){
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.GetRayIntersection(ray);

		if(hit){

			crowsTransformList.Remove (hit.transform);

			if(hit.transform.GetComponent<Page13CharacterController>()){
				// Only the currently active crow responds; its collider is disabled so it cannot
				// be tapped twice, and applyForce is set on its controller.
				if(hit.transform.GetComponent<Page13CharacterController>().activeCrow){
					hit.transform.GetComponent<BoxCollider2D>().enabled = false;
					hit.transform.GetComponent<Page13CharacterController>().applyForce = true;
					
					crowCount++;

					// The third tap stops further prompts, starts Buttercup's look-down after 0.75
					// seconds and begins the daisy sequence.
					if(crowCount == 3){
						StartCoroutine(buttercupLook("lookdown", 0.75f));
						StartCoroutine(riseDaisies());

						playPrompt = false;
					}

					// Passes activation along the chain: if crow2 and crow3 are both inactive, the
					// tapped crow was crow1 and crow2 takes over; if only crow3 is inactive, crow2
					// hands over to crow3; otherwise crow3 was last and is just deactivated.
					if(crow2.GetComponent<Page13CharacterController>().activeCrow == false
					   && crow3.GetComponent<Page13CharacterController>().activeCrow == false){
						
						crow1.GetComponent<Page13CharacterController>().dectivateCrow();
						crow2.GetComponent<Page13CharacterController>().activateCrow();
					}
					else if(crow3.GetComponent<Page13CharacterController>().activeCrow == false){
						
						crow2.GetComponent<Page13CharacterController>().dectivateCrow();
						crow3.GetComponent<Page13CharacterController>().activateCrow();
					}
					else{
						crow3.GetComponent<Page13CharacterController>().dectivateCrow();
					}
				}
			}
		}

	}

	/// <summary>
	/// Sets the given animator flag after inputWait, then 1.5 seconds later switches to lookup and
	/// clears lookdown.
	/// </summary>
	IEnumerator buttercupLook(string lookInput , float inputWait)
	{
		yield return new WaitForSeconds(inputWait);
		buttercupAnim.SetBool(lookInput,true);
		yield return new WaitForSeconds(1.5f);
		buttercupAnim.SetBool("lookup",true);
		buttercupAnim.SetBool("lookdown",false);
	}

	public IEnumerator riseDaisies(){

		int count = 0;
		foreach (Animator daisy in daisies) {
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 0.4f));
			daisy.SetBool("grow", true);
			// daisyglows is indexed in step with daisies, so it needs at least as many entries;
			// each glow fades in over 1 second after a 1.333 second delay, and each daisy starts
			// after its own random pause of up to 0.4 seconds.
			StartCoroutine(FadeSpriteGameObject(daisyglows[count], 0.0f, 1.0f, 1.0f, 1.333f));
			count++;
		}
		yield return new WaitForSeconds(5.0f);

		// Checks once per frame and waits while the game is paused or the voiceover text is still
		// animating, then navigates after one more second.
		do {
			yield return false;
		} while(DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
		
		yield return new WaitForSeconds(1.0f);
		NavigationButtonController.GotoPageStatic(14);

	}

}
