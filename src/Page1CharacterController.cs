/*
 * Walks the page-one character sideways using the Animator's "speed" parameter, and eases that
 * speed down or up when stopCharacter or startCharacter is set. Trigger hits pick out the daisy
 * the player clicked and the stop points. Reaching a stop point ramps her to a halt and fires a
 * crouch trigger. The daisy is then bagged, or, for the last one, thrown. The throw starts a chain
 * of iTween oncomplete callbacks that pulses the bloom and then reveals the next-page sign.
 * Daisies, colliders, parents and scene objects all come from the shared Page1Controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Page1CharacterController : MonoBehaviour 
{
	public float walkSpeed = 0.03f;
	[HideInInspector]
	public Animator anim;
	[HideInInspector]
	public float animOrigSpeed;
	[HideInInspector]
	public float characterWalkSpeed;
	[HideInInspector]
	public bool characterFacingRight = true;

	[HideInInspector]
	public bool stopCharacter;
	[HideInInspector]
	public bool startCharacter;

	[HideInInspector]
	public GameObject currentCharacter;
	[HideInInspector]
	public Page14PhotoController currentPhoto;
	[HideInInspector]
	public Animator currentCharAnim;
	public Page1Controller levelController;
	[HideInInspector]
	public bool characterWalkRight = true;
	/// <summary>
	/// Per-fixed-step change to the Animator speed while ramping. It is rescaled in Start together
	/// with walkSpeed.
	/// </summary>
	private float slowSpeedMulti = 0.015f;

	[HideInInspector]
	public bool characterShouldStay;
	[HideInInspector]
	public bool fixSwingEnable;
	[HideInInspector]
	public bool fixedSeatRightLeftPart;
	private int exampleInt;
	public Material stemOriginalMaterial;
	bool firstDaisyInBag = true;
	int sortingOrderIncrement;
	bool introReach = true;

	[HideInInspector]
	public GameObject finalDaisy;

	[HideInInspector]
	public bool runAnimation;
	bool firstPlay = true;
	[HideInInspector]
	public GameObject currentDaisy;
	private bool gameIsOver;
	public AudioSource walkingSFXsource;
	public List<AudioClip> walkingSFXList;

	public AudioSource grabSFXsource;
	public List<AudioClip> grabSFXList;

	private Vector2 bloomOriginalStartScale;


	/////////
	// INIT
	//////
	void Start () 
	{		
		anim = GetComponent<Animator>();
		currentCharacter = gameObject;
		animOrigSpeed = anim.GetFloat("speed");
		// The last entry of daisiesAlternate is treated as the final daisy, so the array must not
		// be empty.
		finalDaisy = levelController.daisiesAlternate[levelController.daisiesAlternate.Length-1];


		// Stored so the bloom pulse after the final throw can scale back to this size.
		bloomOriginalStartScale = levelController.BloomTransform.transform.localScale;

		float worldHeight = Camera.main.orthographicSize * 2.0f;
		float worldWidth = worldHeight / Screen.height * Screen.width;
		// The next three lines reduce to ratioWidth = (worldHeight / worldWidth) / 0.75, which is
		// screen height over width divided by 0.75. At 4:3 this is 1 and speeds are unchanged. At
		// 16:9 it is 0.75, which the branch below turns into 0.75/2 + 0.8 = 1.175.
		float ratioWidth = 2.0f - (worldHeight / worldWidth) / 0.75f;
		ratioWidth = 1f - ratioWidth;
		ratioWidth ++;

		if(Mathf.Round(ratioWidth*100)/100 != 1)
		{
			ratioWidth = (ratioWidth/2f)+0.8f;
		}
		walkSpeed = walkSpeed*ratioWidth;
		slowSpeedMulti = slowSpeedMulti*ratioWidth;
	}
	
	void OnTriggerEnter2D(Collider2D hit)
	{		
		// Only the daisy the player last clicked reacts; other daisies she passes are ignored.
		if(hit.gameObject.tag == "daisy" && hit.gameObject == levelController.currentDaisyClicked)
		{			
			currentDaisy = hit.gameObject;
			Animator temp = hit.gameObject.GetComponent<Animator>();

			temp.SetTrigger("still");

			// Every daisy except the final one is reparented to travel with her.
			if(hit.gameObject == levelController.currentDaisyClicked && levelController.currentDaisyClicked != finalDaisy)
			{
				currentDaisy.transform.SetParent(levelController.buttercupDaisyReParent);
			}
		}


		// Stop for lady to cross
		for(int i = 0; i < levelController.buttercupStopColliders.Length; i++)
		{
			if(hit.gameObject == levelController.buttercupStopColliders[i].gameObject)
			{
				stopCharacter = true;
				// Disabling the collider makes each stop point halt her only once.
				levelController.buttercupStopColliders[i].enabled = false;
			}

		}
	}
	
	///////////////////////////
	// FRAME BY FRAME UPDATE
	//////////////////////
	void FixedUpdate()
	{		
		// Move character depending on walkspeed from animator
		transform.position += new Vector3(anim.GetFloat("speed")*walkSpeed, 0, 0);
		// The sign of the speed is the walking direction, so the sprite flips whenever it
		// disagrees with characterFacingRight. A speed of exactly 0 keeps the current facing.
		characterWalkSpeed = anim.GetFloat("speed");

		// Flip character
		if(characterWalkSpeed > 0f && !characterFacingRight)
		{
			flipCharacter();
		}
		else if(characterWalkSpeed < 0f && characterFacingRight)
		{
			flipCharacter();
		}
					
		
		// Stop character for ducks
		if(stopCharacter && currentCharacter)
		{
			currentCharAnim = gameObject.GetComponent<Animator>();

			// Each step moves the speed toward zero by slowSpeedMulti unless characterShouldStay
			// holds it. The checks below use the value read before this step's change. For
			// example, from 1 with a step of 0.015, the read value first reaches 0.05 or less
			// after 64 steps.
			float currentWalkSpeed = currentCharAnim.GetFloat("speed");

			if(characterFacingRight && !characterShouldStay)
			{
				currentCharAnim.SetFloat("speed", currentWalkSpeed-slowSpeedMulti);
			}
			else if(!characterFacingRight && !characterShouldStay)
			{
				currentCharAnim.SetFloat("speed", currentWalkSpeed+slowSpeedMulti);
			}
			 


			if(currentWalkSpeed <=  0.05f && characterFacingRight)
			{
				stopCharacter = false;
				introReach = false;

				currentCharAnim.SetFloat("speed", 0);

				// Facing right, the halt ends in a lift trigger, with the struggling variant for
				// the final daisy. Facing left, the halt only zeroes the speed.
				if(levelController.currentDaisyClicked != finalDaisy)
				{
					currentCharAnim.SetTrigger("crouchlift");
				}
				else
				{
					currentCharAnim.SetTrigger("crouchlift-struggle");
				}

			}
			else if(currentWalkSpeed >= -0.05f && !characterFacingRight)
			{
				stopCharacter = false;
				introReach = false;

				currentCharAnim.SetFloat("speed", 0);
			}

		}
		
		if(startCharacter && currentCharacter)
		{
			
			currentCharAnim = currentCharacter.GetComponent<Animator>();
			// Ramps the speed by the same step toward 1 or -1, taking the direction from
			// characterWalkRight. Once within 0.05, the speed snaps to exactly ±1, and that end
			// test uses characterFacingRight.
			float currentWalkSpeed = currentCharAnim.GetFloat("speed");


			if(characterWalkRight && !characterShouldStay)
			{
				currentCharAnim.SetFloat("speed", currentWalkSpeed+slowSpeedMulti);
			}
			else if(!characterWalkRight && !characterShouldStay)
			{
				currentCharAnim.SetFloat("speed", currentWalkSpeed-slowSpeedMulti);
			}
			
			if(currentWalkSpeed >= 0.95f && characterFacingRight)
			{
				startCharacter = false;
				currentCharAnim.SetFloat("speed", 1f);
			}
			else if(currentWalkSpeed <= -0.95f && !characterFacingRight)
			{
				startCharacter = false;
				currentCharAnim.SetFloat("speed", -1f);
			}
			
		}

	}

	///////////////////////
	// UTILITIES/HELPERS
	/////////////////////
	public void flipCharacter()
	{
		characterFacingRight = !characterFacingRight;
		
		// Switch the way the player is facing
		Vector3 scale = anim.transform.localScale;
		// Negating the x scale mirrors the sprite and its children without resizing them.
		scale.x *= -1;
		anim.transform.localScale = scale;
	}
	public void flipChildCharacter()
	{
		// Toggles the same facing flag but mirrors only the first child, leaving the root's scale
		// as it is.
		characterFacingRight = !characterFacingRight;
		
		// Switch the way the player is facing
		Vector3 scale = anim.transform.GetChild(0).localScale;
		scale.x *= -1;
		anim.transform.GetChild(0).localScale = scale;
	}

	void deleteCurrentDaisy()
	{
		if(currentDaisy)
		{
			Destroy(currentDaisy);
		}	
		if(firstPlay)
		{
			firstPlay = false;
		}
	}	

	void stopAnimation()
	{
		anim.speed = 0;
	}

	void putDaisyInBag()
	{
		if(currentDaisy)
		{	
			if(firstDaisyInBag)
			{
				firstDaisyInBag = false;
				// Child index 4 must exist. Its sorting order seeds a counter. With a first value
				// of 10, the second daisy gets 11 and the third 13, because later daisies
				// increment before assigning and again after.
				sortingOrderIncrement = currentDaisy.transform.GetChild(4).renderer.sortingOrder;
			}
			else
			{
				sortingOrderIncrement ++;
				currentDaisy.transform.GetChild(4).renderer.sortingOrder = sortingOrderIncrement++;
			}

			SpriteRenderer[] renderers = currentDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in renderers)
			{
				// Only sprites named "petals" stay visible in the bag.
				if(sr.name != "petals")
				{
					sr.enabled = false;
				}
			}
			
			currentDaisy.transform.SetParent(levelController.buttercupDaisyReParentBag);

			currentDaisy.collider2D.enabled = false;
			currentDaisy.transform.localPosition = new Vector2(currentDaisy.transform.localPosition.x+2f, currentDaisy.transform.localPosition.y-0.5f);

			StartCoroutine(daisyAdjustPositionInBag());

			StartCoroutine(switchOffParticlesForCurrentDaisy());
		}
	}

	void stopAnimOnFinalDaisy()
	{
		Animator temp = finalDaisy.GetComponent<Animator>();
		temp.SetTrigger("still");
	}


	void throwFinalDaisy()
	{
		if(finalDaisy)
		{
			SpriteRenderer[] renderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in renderers)
			{
				sr.sortingOrder = 50;
			}	
			ParticleSystem particles = finalDaisy.GetComponentInChildren<ParticleSystem>();
			particles.startSpeed = particles.startSpeed*-1;
			particles.renderer.sortingOrder = 50;

			// The Animator is disabled so its clips no longer drive the daisy while iTween moves
			// and rotates it.
			finalDaisy.GetComponent<Animator>().enabled = false;
			AudioSource daisyAudioSource = finalDaisy.GetComponent<AudioSource>();
			daisyAudioSource.PlayOneShot(finalDaisy.GetComponent<Page1DaisyController>().daisyThrowSFX);
			// After 1.5 seconds on throwPath, iTween calls onCompleteFinalDaisyThrow on this
			// object by name. That starts the callback chain below, which depends on these method
			// names.
			iTween.MoveTo(finalDaisy, iTween.Hash("path", levelController.throwPath, "movetopath", true, "time", 1.5f, "easetype", iTween.EaseType.linear, "oncomplete", "onCompleteFinalDaisyThrow", "oncompletetarget", gameObject));
			// iTween's RotateBy counts in full turns, so 0.5 is half a turn.
			iTween.RotateBy(finalDaisy, iTween.Hash("z", 0.5f, "islocal", true, "time", 2f, "easetype", iTween.EaseType.easeInOutQuad));
		}
	}

	void onCompleteFinalDaisyThrow()
	{
		SpriteRenderer[] renderers = finalDaisy.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer sr in renderers)
		{			
			// Sprites without a ParticleSystem are hidden. The particle object stays visible and
			// slows to a start speed of 0.5.
			if(sr.GetComponent<ParticleSystem>() == null)
			{
				sr.renderer.enabled = false;
			}
			else // particles
			{
				sr.GetComponent<ParticleSystem>().startSpeed = 0.5f;
			}
		}		
		AudioSource daisyAudioSource = finalDaisy.GetComponent<AudioSource>();
		Page1DaisyController daisyController = finalDaisy.GetComponent<Page1DaisyController>();
		daisyAudioSource.PlayOneShot(daisyController.daisyCompleteSFX);


		BloomManager bloomManager = levelController.BloomTransform.GetComponent<BloomManager>();

		iTween.RotateBy(finalDaisy, iTween.Hash("z", 1, "time", 1, "easetype", iTween.EaseType.easeInOutExpo, "onComplete", "onCompleteTurnOffParticles", "oncompletetarget", gameObject));

		// Pulses the bloom to 1.5 times its start size over 0.25 seconds. onCompleteShrinkBloom
		// then returns it, and onCompleteShowSign follows, all while the full turn above runs.
		iTween.ScaleTo(bloomManager.gameObject, iTween.Hash("x", bloomOriginalStartScale.x*1.5, "y", bloomOriginalStartScale.y*1.5, "time", 0.25, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "onCompleteShrinkBloom", "oncompletetarget", gameObject));		
	}

	void onCompleteTurnOffParticles()
	{
		ParticleSystem particles = finalDaisy.GetComponentInChildren<ParticleSystem>();
		particles.enableEmission = false;
	}

	void onCompleteShrinkBloom()
	{
		BloomManager bloomManager = levelController.BloomTransform.GetComponent<BloomManager>();


		iTween.ScaleTo(bloomManager.gameObject, iTween.Hash("x", bloomOriginalStartScale.x, "y", bloomOriginalStartScale.y, "time", 0.25, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "onCompleteShowSign", "oncompletetarget", gameObject));		
	}

	public void onCompleteShowSign()
	{
		iTween.RotateTo(levelController.nextPageSign, iTween.Hash("z", 0, "time", 1.5f, "easetype", iTween.EaseType.easeOutBack, "oncomplete", "turnOffNextPageParticles", "oncompletetarget", gameObject));
		// Order 99 draws the sign's particles above the thrown daisy's 50.
		levelController.nextPageSign.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 99;
	}

	void turnOffNextPageParticles()
	{
		// A zero rate stops new particles while the live ones finish.
		levelController.nextPageSign.GetComponentInChildren<ParticleSystem>().emissionRate = 0;
	}


	IEnumerator switchOffParticlesForCurrentDaisy()
	{
		// Two seconds after bagging, emission stops, and two seconds later any remaining particles
		// are cleared. currentDaisy is read after the first wait, so it is whichever daisy is
		// current at that moment.
		yield return new WaitForSeconds(2f);

		ParticleSystem[] currentParticles = currentDaisy.GetComponentsInChildren<ParticleSystem>();

		foreach(ParticleSystem cp in currentParticles)
		{
			cp.Stop();
			cp.emissionRate = 0;
		}

		yield return new WaitForSeconds(2f);

		foreach(ParticleSystem cp in currentParticles)
		{
			cp.Clear();
		}	
	}

	IEnumerator daisyAdjustPositionInBag()
	{
		float time = 3f;
		float speed = 1f/time;
		// The target x lies between 1.5 below and 0.25 above the current local x.
		float randDistance = Random.Range(currentDaisy.transform.localPosition.x+0.25f, currentDaisy.transform.localPosition.x-1.5f);
		float t = 0f;
		while( t < 1f )
		{
			// Each frame lerps from the current position rather than the start one, so the ease
			// compounds. t grows by deltaTime / 3, so the loop ends after about 3 seconds.
			float posX = Mathf.Lerp(currentDaisy.transform.localPosition.x, randDistance, Mathf.SmoothStep(0.0f,1.0f,Mathf.SmoothStep(0.0f,1.0f,t)));
			currentDaisy.transform.localPosition = new Vector2(posX, currentDaisy.transform.localPosition.y);

			yield return 0;
			t += Time.deltaTime*speed;
		}

	}

	void playStepSFX()
	{
		AudioClip[] clips = walkingSFXList.ToArray();

		// The integer Random.Range excludes its maximum, so any index can be picked, but the list
		// needs at least one clip. Steps play at volume scale 2, and grabs below at 5.
		walkingSFXsource.PlayOneShot(clips[Random.Range(0,clips.Length)], 2);
	}
	void playGrabSFX()
	{
		AudioClip[] clips = grabSFXList.ToArray();		
		grabSFXsource.PlayOneShot(clips[Random.Range(0,clips.Length)], 5);
	}
	
	void enableGame()
	{
		// Once every daisy is collected nothing happens. Otherwise the daisy game is switched on,
		// the collected count is checked and a prompt is requested.
		if(levelController.daisiesCollected != levelController.daisiesAlternate.Length)
		{
			levelController.daisyGameEnabled = true;

			levelController.checkCollectedDaisies();
			levelController.playPrompt = true;
		}
	}
}
