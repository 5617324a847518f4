/*
 * Runs a seven-step glow sequence and the finale that follows it. Each iterate call advances
 * iterator and turns on the next three glows. While state is true, Update fades them in one after
 * another by timer, marks them with shaking particles, then clears state so the next step can
 * start. Step 7 also lights a fourth glow, darkens the screen, sends particle trails along both
 * paths and starts endPage, which waits for the voiceover text and throws a random final daisy.
 * The rest runs as a chain of iTween oncomplete callbacks on this GameObject: daisy arrival, bloom
 * pulse, sign rotation and the closing fade.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GlowManager : MonoBehaviour {
	
	public GameObject target;
	private Animator animator;
	public string animationPath;
	public float fadeTimeframe = 0.25f;
	/// <summary>
	/// Seven steps of three glows use indices 0 to 20, and step 7 adds index 21, so the array needs
	/// at least 22 entries.
	/// </summary>
	public SpriteRenderer[] glows = new SpriteRenderer[22];
	public SpriteRenderer fader;
	public SpriteRenderer finFader;
	public Text fin;
	private bool fading;
	[HideInInspector]
	public int iterator;
	public Transform[] leftPath = new Transform[11];
	public Transform[] rightPath = new Transform[11];
	public GameObject particle;
	public GameObject particleSelfDelete;
	/// <summary>
	/// Seconds since the current step started; iterateExecution resets it, and Update advances it
	/// only while state is true.
	/// </summary>
	private float timer;
	/// <summary>
	/// True while a step's glows are fading in; iterate does nothing until Update clears it.
	/// </summary>
	private bool state;
	private int triggerCount;
	private int fadeIterator;
	public Animator bcBenAnim;
	public VoiceoverTextController voiceoverText;
	public AudioClip particleTrailSFX;

	// Final Daisies
	public Transform[] finalDaisyPath;
	public GameObject[] finalDaisies;
	private GameObject finalDaisy;
	public Transform[] finalDaisyParticleSpawnPos;

	// Bloom
	public GameObject bloom;
	public Transform BloomImageTransform;
	/// <summary>
	/// Bloom scale taken in Start, so the pulse after the daisy throw shrinks back to this size
	/// rather than to a scaled one.
	/// </summary>
	private Vector2 bloomOriginalStartScale;


	public AudioClip daisyThrowSFX;
	public AudioClip levelUpSFX;
	public Page21Controller levelController;


	void Start () 
	{
		bloomOriginalStartScale = bloom.transform.localScale;
		// Every glow starts hidden; iterateExecution activates them three at a time.
		for (int i = 0; i < glows.Length; i++) 
		{
			glows[i].gameObject.SetActive(false);
		}
		
		animator = target.gameObject.GetComponent<Animator>();
		
		// Both faders and the fin text start transparent and inactive; Update and
		// onCompleteShowSign fade them in later.
		fader.color = new Color(0f, 0f, 0f, 0f);
		finFader.color = new Color(0f, 0f, 0f, 0f);
		fader.gameObject.SetActive(false);
		finFader.gameObject.SetActive(false);
		fin.gameObject.SetActive(false);
		
		fin.color = new Color(1f, 1f, 1f, 0f);
	}

	void Update () 
	{
		if (state)
		{
			timer += Time.deltaTime;
			if (iterator < 8)
			{
				// With fadeTimeframe 0.25 and timer 0.3 the three glows get alpha 1.2, 0.2 and
				// -0.8: the first has finished, the second is fading and the third has not begun.
				fadeGlow(ref glows[3 * (iterator - 1)] , 0);
				fadeGlow(ref glows[3 * (iterator - 1) + 1], 1);
				fadeGlow(ref glows[3 * (iterator - 1) + 2], 2);
			}
			if (iterator == 7)
			{
				// On step 7 a fourth glow, index 21, fades in after the other three, with factor
				// 3, so the step lasts 4 × fadeTimeframe.
				fadeGlow(ref glows[3 * iterator], 3);
				
				if (timer > fadeTimeframe * 4f)
				{
					// Clearing state stops the fades and lets the next iterate call run.
					state = false;
					
					// Particle moved to GLOW 18 position because the big blot can't see the particle (Bloom cover upwards)
					GameObject tempParticle2 = Instantiate(particleSelfDelete, glows[3 * (iterator - 1)].transform.position, Quaternion.identity) as GameObject;
					
					// worldPositionStays true keeps the particle where it spawned while tying it
					// to the glow.
					tempParticle2.transform.SetParent(glows[3 * (iterator - 1)].transform, true);
					// Step particles use sorting order 54; the path trails use 80 and the final
					// daisy's particles 56.
					tempParticle2.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 54;
					iTween.ShakePosition(tempParticle2, new Vector3(0.1f, 0.1f, 0f), 0.25f);
				}
			}
			else
			{
				// Steps 1 to 6 end after three fade windows, 0.75 seconds at the default
				// fadeTimeframe.
				if (timer > fadeTimeframe * 3f)
				{
					state = false;
					
					// Past step 7 there are no glows left, so such a step only waits out the timer
					// and spawns nothing.
					if (iterator < 8)
					{
						GameObject tempParticle1 = Instantiate(particleSelfDelete, glows[3 * (iterator - 1)].transform.position, Quaternion.identity) as GameObject;
						GameObject tempParticle2 = Instantiate(particleSelfDelete, glows[3 * (iterator - 1) + 1].transform.position, Quaternion.identity) as GameObject;
						GameObject tempParticle3 = Instantiate(particleSelfDelete, glows[3 * (iterator - 1) + 2].transform.position, Quaternion.identity) as GameObject;
						
						tempParticle1.transform.SetParent(glows[3 * (iterator - 1)].transform, true);
						tempParticle2.transform.SetParent(glows[3 * (iterator - 1) + 1].transform, true);
						tempParticle3.transform.SetParent(glows[3 * (iterator - 1) + 2].transform, true);
						
						tempParticle1.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 54;
						tempParticle2.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 54;
						tempParticle3.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 54;
						
						iTween.ShakePosition(tempParticle1, new Vector3(0.1f, 0.1f, 0f), 0.25f);
						iTween.ShakePosition(tempParticle2, new Vector3(0.1f, 0.1f, 0f), 0.25f);
						iTween.ShakePosition(tempParticle3, new Vector3(0.1f, 0.1f, 0f), 0.25f);
					}	
				}
			}
		}
		// The screen fader darkens per frame, not per second: alpha goes 0, 0.01 … 0.49, and the
		// counter reaching 50 stops it, so it takes 50 frames and ends at 0.49.
		if (fading)
		{
			fader.color = new Color(0f, 0f, 0f, fadeIterator/100f);
			fadeIterator++;
			if (fadeIterator >= 50)
			{
				fading = false;
			}
		}
		float randomTime = Random.Range(0.95f, 1.00f);
		int randomGlow = Random.Range(0, glows.Length);
	}
	
	/// <summary>
	/// Editor only: draws both trail paths as gizmos.
	/// </summary>
	void OnDrawGizmos()
	{
		if (leftPath.Length > 0)
		{
			iTween.DrawPath(leftPath);
		}
		if (rightPath.Length > 0)
		{
			iTween.DrawPath(rightPath);
		}
	}

	/// <summary>
	/// Alpha is timer counted in fade windows minus factor, so a glow with factor f fades from 0 to
	/// 1 during window f+1; values outside 0 to 1 are written as they are.
	/// </summary>
	public void fadeGlow(ref SpriteRenderer target, int factor)
	{
		target.color = new Color(1f, 1f, 1f, timer * (1f/fadeTimeframe) - factor);
	}
	
	/// <summary>
	/// From the second call on, sets state so Update runs the current step's fade again, without
	/// resetting timer or iterator.
	/// </summary>
	public void incrementTrigger()
	{
		triggerCount+=1;
		if (triggerCount > 1)
		{
			state = true;
		}
	}
	
	public void iterate()
	{
		if (!state)
			StartCoroutine(iterateExecution(0f));		
	}
	
	IEnumerator iterateExecution(float delay)
	{
		yield return new WaitForSeconds(delay);
		// State is checked again after the wait because several iterate calls made before any
		// coroutine resumed would all pass the first check; only the first to resume starts a
		// step.
		if (!state)
		{
			timer = 0f;
			iterator += 1;
			state = true;
			
			if (iterator < 8)
			{
				glows[3 * (iterator - 1)].gameObject.SetActive(true);
				glows[3 * (iterator - 1) + 1].gameObject.SetActive(true);
				glows[3 * (iterator - 1) + 2].gameObject.SetActive(true);
				
				// Glows start transparent black; fadeGlow later writes white with rising alpha.
				glows[3 * (iterator - 1)].color = new Color(0f, 0f, 0f, 0f);
				glows[3 * (iterator - 1) + 1].color = new Color(0f, 0f, 0f, 0f);
				glows[3 * (iterator - 1) + 2].color = new Color(0f, 0f, 0f, 0f);
			}
			// The final step also lights glow 21, marks glows 19 to 21 with particles at once,
			// starts the screen fade and animation, sends trails down both paths and schedules
			// endPage 6.5 seconds ahead.
			if (iterator == 7)
			{
				glows[21].gameObject.SetActive(true);
				glows[21].color = new Color(0f, 0f, 0f, 0f);

				GameObject tempParticle1 = Instantiate(particleSelfDelete, glows[19].transform.position, Quaternion.identity) as GameObject;
				GameObject tempParticle2 = Instantiate(particleSelfDelete, glows[20].transform.position, Quaternion.identity) as GameObject;
				GameObject tempParticle3 = Instantiate(particleSelfDelete, glows[21].transform.position, Quaternion.identity) as GameObject;

				tempParticle1.transform.SetParent(glows[19].transform, true);
				tempParticle2.transform.SetParent(glows[20].transform, true);
				tempParticle3.transform.SetParent(glows[21].transform, true);

				// Render Order
				tempParticle1.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 54;
				tempParticle2.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 54;
				tempParticle3.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 54;

				// Shake Positions
				iTween.ShakePosition(tempParticle1, new Vector3(0.1f, 0.1f, 0f), 0.25f);
				iTween.ShakePosition(tempParticle2, new Vector3(0.1f, 0.1f, 0f), 0.25f);
				iTween.ShakePosition(tempParticle3, new Vector3(0.1f, 0.1f, 0f), 0.25f);

				fading = true;
				animator.Play(animationPath);
				fader.gameObject.SetActive(true);
				StartCoroutine(renderParticles(leftPath));
				StartCoroutine(renderParticles(rightPath));
				StartCoroutine(endPage(6.5f));

				// Each final daisy wobbles by 0.02 turns with its own random period until endPage
				// stops the chosen one.
				foreach (GameObject daisy in finalDaisies)
				{
					iTween.RotateBy(daisy, 
					                iTween.Hash("z", 0.02f, 
					            "time",Random.Range(0.8f, 1.2f), 
					            "easetype","easeInOutQuad", 
					            "looptype", "pingpong"));
				}

			}
		}
	}
	
	IEnumerator renderParticles(Transform[] path)
	{
		// A random delay of up to 0.25 seconds keeps the left and right trails from starting
		// together.
		yield return new WaitForSeconds(Random.Range(0f, 0.25f));
		createParticlePath(particle, 2f, path[0].transform, path);
	}
	
	
	/// <summary>
	/// Cleanup has two phases: after the travel time plus 0.25 seconds, emission stops so live
	/// particles can finish, and after the same time again the object is destroyed; with inputTime
	/// 2 that is at 2.25 s and 4.5 s.
	/// </summary>
	IEnumerator switchOffParticleEmission(GameObject inputParticles, float inputTime)
	{
		yield return new WaitForSeconds (inputTime + 0.25f);
		
		ParticleSystem[] particles = inputParticles.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem newParticle in particles) 
		{
			newParticle.emissionRate = 0;
		}
		yield return new WaitForSeconds (inputTime + 0.25f);
		Destroy(inputParticles);
	}
	
	/// <summary>
	/// Instantiates the particle field at the path start, parents it beside the start point, moves
	/// it along the path in inputTime seconds and plays the trail sound from this object's
	/// AudioSource.
	/// </summary>
	private void createParticlePath (GameObject inputGameObject, float inputTime, Transform inputStartPos, Transform[] inputPathArray)
	{
		GameObject newParticle = (GameObject)Instantiate (particle, inputStartPos.position, Quaternion.identity);
		newParticle.transform.parent = inputStartPos.parent;
		
		ParticleSystem[] particles = newParticle.GetComponentsInChildren<ParticleSystem>();
		
		foreach (ParticleSystem pSystem in particles) 
		{
			// Order 80 puts the trails in front of the step particles at 54.
			pSystem.renderer.sortingOrder = 80;
		}
		
		iTween.MoveTo(newParticle, iTween.Hash("path",  inputPathArray,
		                           "time", inputTime,
		                            "easetype","easeInOutQuad"));
		
		StartCoroutine(switchOffParticleEmission(newParticle, inputTime));
		gameObject.GetComponent<AudioSource>().PlayOneShot(particleTrailSFX);
	}
	
	IEnumerator endPage(float delay)
	{
		// The swing trigger fires at once; the delay only holds back the daisy throw.
		bcBenAnim.SetTrigger("end-swing");
		yield return new WaitForSeconds(delay);
		
		// Polls each frame until play is unpaused and the voiceover text animations have finished.
		do
			yield return false;
		while (DataManager.Instance.isPaused || !voiceoverText.textAnimsComplete);
		
		yield return new WaitForSeconds(1f);
		// One index picks both the daisy and its particle spawn point, so finalDaisies and
		// finalDaisyParticleSpawnPos must line up.
		int randomDaisyInt = Random.Range(0, finalDaisies.Length);

		finalDaisy = finalDaisies[randomDaisyInt];
		GameObject finalDaisyParticleTrail = Instantiate(particle, finalDaisyParticleSpawnPos[randomDaisyInt].position, Quaternion.identity) as GameObject;
		finalDaisyParticleTrail.transform.SetParent(finalDaisyParticleSpawnPos[randomDaisyInt], true);


		// Replacing the first path point with the daisy itself makes the throw start from wherever
		// the wobble left it.
		finalDaisyPath[0] = finalDaisy.transform;
		
		// Stops the wobble tween so it does not fight the throw tweens.
		iTween.Stop(finalDaisy);
		throwFinalDaisy();
	}
	
	public void throwFinalDaisy ()
	{
		// Does nothing until endPage has picked finalDaisy.
		if (finalDaisy)
		{
			ParticleSystem[] particles = finalDaisy.GetComponentsInChildren<ParticleSystem>();    
			foreach (ParticleSystem newParticle in particles) 
			{
				// Negating startSpeed sends the daisy's particles the opposite way from their
				// setup.
				newParticle.startSpeed *= -1;    
				newParticle.renderer.sortingOrder = 56;
				newParticle.maxParticles = 10000;
			}
			AudioSource finalDaisyAudioSource = finalDaisy.GetComponent<AudioSource>();
			finalDaisyAudioSource.PlayOneShot(daisyThrowSFX);
			// On arrival after 2 seconds, iTween calls onCompleteFinalDaisyThrow by name on this
			// GameObject, so a private method serves as the callback.
			iTween.MoveTo (finalDaisy, iTween.Hash ("path", finalDaisyPath,
			                                        "movetopath",  true, // default = true because has more than 1 path
			                                        "time", 2f, 
			                                        "easetype", "linear",
			                                        "oncomplete", "onCompleteFinalDaisyThrow",
			                                        "oncompletetarget", gameObject));

			// RotateBy counts in full turns: starting at 90 degrees this gives -0.25 - 1 = -1.25
			// turns, which ends at 0 degrees.
			iTween.RotateBy (finalDaisy, iTween.Hash ("z", -finalDaisy.transform.localEulerAngles.z / 360f - 1, 
			                                          "islocal", true, 
			                                          "time", 2.5f, 
			                                          "easetype", "easeInOutQuad"));

			// Scale bigger for 5.png && angled1/2.png
			if (finalDaisy == finalDaisies[0] || finalDaisy == finalDaisies[4])
			{
				
				iTween.ScaleTo (finalDaisy, iTween.Hash (
					"x", 0.5f,
					"y", 0.5f,
					"time", 2f)); 
			}
		}
	}
	
	private void onCompleteFinalDaisyThrow()
	{
		// Hides every sprite in the daisy except those on objects that also carry a
		// ParticleSystem, leaving only particle visuals.
		SpriteRenderer[] finalDaisyAsset = finalDaisy.GetComponentsInChildren<SpriteRenderer>();    
		foreach (SpriteRenderer newFinalDaisy in finalDaisyAsset) 
		{
			if(newFinalDaisy.GetComponent<ParticleSystem> () == null )
			{
				newFinalDaisy.renderer.enabled = false; // Turn off renderer
			}
		}
		AudioSource finalDaisyAudioSource = finalDaisy.GetComponent<AudioSource>();
		finalDaisyAudioSource.PlayOneShot(levelUpSFX);

		// One full spin over 1 second, after which onCompleteTurnOffParticles stops the daisy's
		// emission.
		iTween.RotateBy(finalDaisy, 
		                iTween.Hash("z",1, 
		            "time",1, 
		            "easetype","easeInOutExpo",
		            "onComplete", "onCompleteTurnOffParticles",
		            "oncompletetarget", gameObject));
		
		// The bloom grows to 1.5 times its saved scale in 0.25 seconds; onCompleteShrinkBloom
		// returns it over another 0.25 seconds, then calls onCompleteShowSign.
		iTween.ScaleTo (bloom, iTween.Hash (
			"x", bloomOriginalStartScale.x * 1.5f,
			"y", bloomOriginalStartScale.y * 1.5f,
			"time", 0.25f,
			"easetype", "easeInQuad",
			"oncomplete", "onCompleteShrinkBloom",
			"oncompletetarget", gameObject));
		
	}
	
	private void onCompleteTurnOffParticles()
	{
		ParticleSystem[] finalDaisyParticles = finalDaisy.GetComponentsInChildren<ParticleSystem>();    
		foreach (ParticleSystem newParticle in finalDaisyParticles)
		{
			// Stops only new particles; those already emitted play out.
			newParticle.enableEmission = false;
		}
	}
	
	private void onCompleteShrinkBloom()
	{
		iTween.ScaleTo(bloom.gameObject, iTween.Hash(
			"x", bloomOriginalStartScale.x,
			"y", bloomOriginalStartScale.y,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"oncomplete", "onCompleteShowSign",
			"oncompletetarget", gameObject
			
			));
		
	}
	
	private void onCompleteShowSign()
	{
		// Both signs turn upright over 1.25 seconds, the previous one 0.25 seconds later; when the
		// next sign finishes, turnOffNextPageParticles stops its particles.
		iTween.RotateTo(levelController.prevPageSign, iTween.Hash(
			"z", 0,
			"time", 1.25f,
			"delay", 0.25f,
			"easetype", "easeOutBack"));
		
		iTween.RotateTo(levelController.nextPageSign, iTween.Hash(
			"z", 0,
			"time", 1.25f,
			"easetype", "easeOutBack",
			"oncomplete", "turnOffNextPageParticles",
			"oncompletetarget", gameObject));

		// BringForward
		levelController.nextPageSign.GetComponentInChildren<ParticleSystem> ().renderer.sortingOrder = 99;

		// Fading Controller
		finFader.gameObject.SetActive(true);
		fin.gameObject.SetActive(true);
		// finFader and fin fade from transparent to full over 2 seconds.
		StartCoroutine(FadeSpriteGameObject(finFader, 0.0f, 1.0f, 2.0f,0f));
		StartCoroutine(FadeText(fin, 0.0f, 1.0f, 2.0f,0f));
		

	}
	
	private void turnOffNextPageParticles()
	{
		levelController.nextPageSign.GetComponentInChildren<ParticleSystem> ().emissionRate = 0;
	}
	
	
	/// <summary>
	/// Rocks the large hint between -10 and 10 degrees five times at 0.25 seconds each, settles it
	/// at 0, waits 1 second and restarts, about 2.25 seconds per cycle.
	/// </summary>
	public IEnumerator playLargeHintPrompt()
	{
		iTween.RotateTo (levelController.largeHint.gameObject, iTween.Hash (
			"name", "shakeLargePrompt",
			"z", -10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false));
		yield return new WaitForSeconds (0.25f);
		iTween.RotateTo (levelController.largeHint.gameObject, iTween.Hash (
			"name", "shakeLargePrompt",
			"z", 10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false));
		yield return new WaitForSeconds (0.25f);
		iTween.RotateTo (levelController.largeHint.gameObject, iTween.Hash (
			"name", "shakeLargePrompt",
			"z", -10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false));
		yield return new WaitForSeconds (0.25f);
		iTween.RotateTo (levelController.largeHint.gameObject, iTween.Hash (
			"name", "shakeLargePrompt",
			"z", 10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false));
		yield return new WaitForSeconds (0.25f);
		iTween.RotateTo (levelController.largeHint.gameObject, iTween.Hash (
			"name", "shakeLargePrompt",
			"z", -10f,
			"time", 0.25f,
			"easetype", "easeOutQuad",
			"islocal", false));
		yield return new WaitForSeconds (0.25f);
		iTween.RotateTo (levelController.largeHint.gameObject, iTween.Hash (
			"name", "shakeLargePrompt",
			"z", 0f,
			"time", 0.12f,
			"easetype", "easeOutQuad",
			"islocal", false));
		
		yield return new WaitForSeconds (1f);
		// Restarting by string name keeps the loop stoppable by the string StopCoroutine in
		// stopLargeHint, which only stops coroutines started by name.
		StartCoroutine("playLargeHintPrompt");
	}
	
	public void stopLargeHint ()
	{
		StopCoroutine("playLargeHintPrompt");
		
		iTween.RotateTo (levelController.largeHint.gameObject, iTween.Hash (
			"name", "shakeLargePrompt",
			"z", 0,
			"time", 0.12f,
			"easetype", "easeOutQuad",
			"islocal", false));
		
		// Resetting the level controller's hint timer and flags lets it schedule the hint again.
		levelController.largeHintTimer = 0;
		levelController.largeHintPlayOnce = true;
		levelController.largeHintVisible = false;
	}


    // Fill for textElements
    IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // t advances by deltaTime / time, so the loop spans time seconds; with time 2 at 60 frames
        // per second that is about 120 frames.
        float speed = 1.0f / time;
        float a = startLevel;
        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
        {
            a = Mathf.Lerp(startLevel, endLevel, t);
            textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
            yield return 0;
        }
        textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, endLevel); // just in case cut short with Pause
    }

    // Fill for textElements
    IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        float speed = 1.0f / time;
        float a;
        // Unlike FadeText, this ends without writing endLevel, so the last alpha can stop just
        // short of it.
        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
        {
            a = Mathf.Lerp(startLevel, endLevel, t);
            inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, a);
            yield return 0;
        }
    }
}
