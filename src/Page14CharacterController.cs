/*
 * Moves a character sideways by its animator's speed parameter and brings it to a halt at a photo
 * or daisy so it can reach for it. FixedUpdate adds speed times walkSpeed to the position and
 * flips the sprite when the sign of speed and the facing disagree. While stopCharacter or
 * startCharacter is set, it ramps speed by slowSpeedMulti toward 0 or toward ±1. Trigger callbacks
 * choose what to stop at from the level controller's target photo, end daisy and per-character
 * start photos, with introReach separating the opening reach from later ones. Other routines grab
 * the photo, tuck the daisy into the bag, play sounds and start the level controller's fade to the
 * next page.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Page14CharacterController : MonoBehaviour {

	[HideInInspector] public Animator anim;
	public float walkSpeed = 0.03f;

	[HideInInspector]
	public bool characterFacingRight = true;

	[HideInInspector] public float characterWalkSpeed;

	[HideInInspector] public bool stopCharacter;
	[HideInInspector] public bool startCharacter;
	private float slowSpeedMulti = 0.05f;
	[HideInInspector] public GameObject currentCharacter;
	[HideInInspector] public Page14PhotoController currentPhoto;
	[HideInInspector] public Page1DaisyController daisyController;
	[HideInInspector] public Animator currentCharAnim;
	[HideInInspector] public Page14CharacterController currentCharacterController;
	public Page14Controller levelController;
	private bool introReach = true;
	[HideInInspector] public bool characterShouldStay = false;
	[HideInInspector] public bool characterWalkRight = true;
	public List<AudioClip> walkingSFXList;
	public List<AudioClip> grabSFXList;
	// Use this for initialization
	void Start () {
		anim = this.GetComponent<Animator> ();
		currentCharacter = this.gameObject;

		float refDisplayWidth = 1.0f;
		float camHeight = Camera.main.orthographicSize * 2;

		float camWidth = camHeight / Screen.height * Screen.width;
		
		// camHeight / camWidth equals Screen.height / Screen.width, and these three steps reduce
		// to that ratio divided by 0.75: on a 4:3 screen it is 1.00 and is kept, on 16:9 it is
		// 0.75 and becomes 0.75 / 2 + 0.8 = 1.175.
		refDisplayWidth = 2.0f - (camHeight / camWidth / 0.75f);
		refDisplayWidth = (1.0f - refDisplayWidth);
		refDisplayWidth = refDisplayWidth + 1.0f;
		refDisplayWidth = Mathf.Round(refDisplayWidth*100.0f)/100.0f == 1.00f ? refDisplayWidth : refDisplayWidth/2 + 0.8f;
		walkSpeed = walkSpeed * refDisplayWidth;
		slowSpeedMulti = slowSpeedMulti * refDisplayWidth;
	}

	void OnTriggerEnter2D(Collider2D hit) {

		// fly to daisy upon triggered
		if (!introReach && levelController.currentTargetPhoto == null && hit.name == levelController.endTargetDaisy.name) {
			// After the intro, reaching the end daisy while no photo is targeted stops the
			// character with a gentler ramp of 0.03 per step, and 1.25 seconds later the daisy is
			// attached to the character.
			slowSpeedMulti = 0.03f;
			stopCharacter = true;
			startCharacter = false;
			currentCharacter = this.gameObject;
			
			currentCharacterController = currentCharacter.GetComponent<Page14CharacterController> ();
			
			daisyController = hit.GetComponent<Page1DaisyController>();
			StartCoroutine(delayDaisyParent());
		}
		// fly to the photo when the character hits the trigger photo reach object
		else if (!introReach && levelController.currentTargetPhoto != null && hit.name == levelController.currentTargetPhoto.name) {
			// After the intro, touching the trigger whose name matches the current target photo
			// stops the character and remembers that photo for the reach.
			stopCharacter = true;
			startCharacter = false;
			currentCharacter = this.gameObject;
			
			currentCharacterController = currentCharacter.GetComponent<Page14CharacterController> ();
			
			currentPhoto = hit.GetComponent<Page14PhotoController>();

		} else if (introReach && currentCharacter == levelController.buttercupAnim.gameObject && hit == levelController.startPhotoButtercupRandomChoice) {
			// During the intro each character stops only at its own randomly chosen start photo,
			// matched by reference rather than by name.
			stopCharacter = true;
			startCharacter = false;
			currentCharacter = this.gameObject;
			 
			currentCharacterController = currentCharacter.GetComponent<Page14CharacterController> ();
			 
			currentPhoto = hit.GetComponent<Page14PhotoController>();
		} else if (introReach && currentCharacter == levelController.benjaminAnim.gameObject && hit == levelController.startPhotoBenRandomChoice) {
			stopCharacter = true;
			startCharacter = false;
			currentCharacter = this.gameObject;
			 
			currentCharacterController = currentCharacter.GetComponent<Page14CharacterController> ();
			 
			currentPhoto = hit.GetComponent<Page14PhotoController>();
		} else if (!introReach && currentCharacter == levelController.benjaminAnim.gameObject && levelController.benPhotoChoice1.Count != 0
		           || !introReach && currentCharacter == levelController.benjaminAnim.gameObject && levelController.benPhotoChoice2.Count != 0) {
			// After the intro, Benjamin stops at any trigger while either of his photo choice
			// lists is non-empty, and the level controller's game is disabled.
			stopCharacter = true;
			startCharacter = false;
			currentCharacter = this.gameObject;

			currentCharacterController = currentCharacter.GetComponent<Page14CharacterController> ();
			
			currentPhoto = hit.GetComponent<Page14PhotoController>();

			levelController.disableGame();
		}

		// Check for the current character and randomize which one is reaching for their startRL(Clone).photo
		if (levelController.startPhotoBenRandomChoice != null && hit.name == levelController.startPhotoBenRandomChoice.name) {
			// Checked apart from the chain above: reaching Benjamin's start photo starts
			// Buttercup's intro, targets her start photo, disables Benjamin's collider so he
			// raises no more trigger events, and points currentCharacter at Buttercup.
			levelController.startButtercupIntro();
			levelController.currentTargetPhoto = levelController.startPhotoButtercupRandomChoice;
			levelController.benjaminAnim.collider2D.enabled = false;
			currentCharacter = levelController.buttercupAnim.gameObject;
		}
	}

	void OnTriggerStay2D(Collider2D hit) {

		if (currentCharacter == levelController.buttercupAnim.gameObject && 
		    (levelController.currentTargetPhoto != null && hit.name == levelController.currentTargetPhoto.name) 
		    && (characterWalkSpeed <= 0.05f && characterFacingRight == true
		    || characterWalkSpeed >= -0.05f && characterFacingRight == false)) {

			// Buttercup finishes once she overlaps the target photo with speed within 0.05 of
			// stopping; clearing currentTargetPhoto keeps this from repeating, and
			// characterShouldStay makes FixedUpdate skip its ramps. currentCharAnim must already
			// have been set by a FixedUpdate ramp.
			levelController.currentTargetPhoto = null;
			characterWalkSpeed = 0f;
			stopCharacter = false;
			startCharacter = false;
			currentPhoto = hit.GetComponent<Page14PhotoController>();
			characterShouldStay = true;
			currentCharAnim.SetFloat ("speed", 0);
			if(currentPhoto.reachChoice.ToString() == "reach1"){
				currentCharAnim.SetTrigger ("reach1");
			}else{
				currentCharAnim.SetTrigger ("reach2");
			}
		}
	}

	void FixedUpdate () 
	{
		// Position changes by speed × walkSpeed each physics step; at full speed with the default
		// walkSpeed that is 1 × 0.03 = 0.03 units.
		anim.transform.position += new Vector3(anim.GetFloat("speed") * walkSpeed, 0.0f);

		characterWalkSpeed = anim.GetFloat("speed");

		if(characterWalkSpeed > 0 && !characterFacingRight){			
			flipCharacter();
		}
		else if(characterWalkSpeed < 0 && characterFacingRight){
			flipCharacter();
		}

		// if the character is asked to stop, do these things
		if (!characterShouldStay) {
			if (stopCharacter && currentCharacter) {
				currentCharAnim = this.gameObject.GetComponent<Animator> ();
				// The threshold checks below use this value as read before the decrement, so
				// starting from speed 1 with a step of 0.05, the reach fires after about 20 steps.
				float characterCurrentSpeed = currentCharAnim.GetFloat ("speed");

				if(characterFacingRight && !characterShouldStay && stopCharacter){
					currentCharAnim.SetFloat ("speed", characterCurrentSpeed - slowSpeedMulti);
				}
				else if(!characterFacingRight && !characterShouldStay && stopCharacter){
					currentCharAnim.SetFloat ("speed", characterCurrentSpeed + slowSpeedMulti);
				}

				// if the current character's animator speed is less than or greater than a specific number, reach for photo
				if (characterCurrentSpeed <= 0.05f && characterFacingRight == true) {
					// Clearing introReach ends the intro phase for this character; with a photo,
					// the reach animation follows the photo's reachChoice, otherwise crouchlift is
					// used.
					stopCharacter = false;
					introReach = false;
					currentCharAnim.SetFloat ("speed", 0.0f);
					if(currentPhoto){
						if(currentPhoto.reachChoice.ToString() == "reach1"){
							currentCharAnim.SetTrigger ("reach1");
						}else{
							currentCharAnim.SetTrigger ("reach2");
						}
					}else{
						currentCharAnim.SetTrigger ("crouchlift");
					}
						
				} else if (characterCurrentSpeed >= -0.05f && characterFacingRight == false) {
					stopCharacter = false;
					introReach = false;
					currentCharAnim.SetFloat ("speed", 0.0f);
					if(currentPhoto){
						if(currentPhoto.reachChoice.ToString() == "reach1"){
							currentCharAnim.SetTrigger ("reach1");
						}else{
							currentCharAnim.SetTrigger ("reach2");
						}
					}else{
						currentCharAnim.SetTrigger ("crouchlift");
					}	
				}
				
			}
			if (startCharacter && currentCharacter) {
				// Unlike the stop ramp, the start ramp uses currentCharacter's animator, and its
				// direction comes from characterWalkRight rather than from the facing.
				currentCharAnim = currentCharacter.GetComponent<Animator> ();
				float characterCurrentSpeed = currentCharAnim.GetFloat ("speed");
				if(characterWalkRight && !characterShouldStay && startCharacter == true){
					currentCharAnim.SetFloat ("speed", characterCurrentSpeed + slowSpeedMulti);
				}
				else if(!characterWalkRight && !characterShouldStay && startCharacter == true){
					currentCharAnim.SetFloat ("speed", characterCurrentSpeed - slowSpeedMulti);
				}
				// Once speed reaches ±0.95 in the facing direction, it is snapped to exactly ±1
				// and the ramp ends.
				if (characterCurrentSpeed >= 0.95f && characterFacingRight == true) {
					startCharacter = false;
					currentCharAnim.SetFloat ("speed", 1.0f);	
				} else if (characterCurrentSpeed <= -0.95f && characterFacingRight == false) {
					startCharacter = false;
					currentCharAnim.SetFloat ("speed", -1.0f);	
				}
				
			}
		}
	}
	
	public void flipCharacter(){
		characterFacingRight = !characterFacingRight;
		// Switch the way the player is labelled as facing
		// Multiply the player's x local scale by -1
		Vector3 targetScale = anim.transform.localScale;
		targetScale.x *= -1;
		anim.transform.localScale = targetScale;
	}

	private void timelineGrabbingPhoto(){
		// if the pointGroup is flipped
		if (currentPhoto.transform.parent.parent.localScale.x < 0) {
			currentPhoto.grabPhoto (false);
		} else {
			currentPhoto.grabPhoto (characterFacingRight);
		}

		playGrabSFX();
		
	}

	private void putDaisyInBag(){
		// Change the z-index of the daisy.
		if(levelController.endTargetDaisy){
			// Needs the daisy to have at least five children; the fifth is drawn at sorting order
			// 11, and every sprite not named petals is hidden.
			levelController.endTargetDaisy.transform.GetChild(4).renderer.sortingOrder = 11;

			SpriteRenderer[] renderers = levelController.endTargetDaisy.GetComponentsInChildren<SpriteRenderer> ();
			foreach (SpriteRenderer renderer in renderers) {
				if(renderer.name != "petals"){
					renderer.enabled = false;
				}
			}

			// Reparent the daisy to the bag
			levelController.endTargetDaisy.transform.SetParent (levelController.buttercupDaisyReParentBag, true);

			// Turn off the daisy's collider so it doesn't collide with the photo's parent collider
			levelController.endTargetDaisy.collider2D.enabled = false;
			
			levelController.endTargetDaisy.transform.localPosition = new Vector2 (levelController.endTargetDaisy.transform.localPosition.x + 2.0f, levelController.endTargetDaisy.transform.localPosition.y - 0.5f);

			StartCoroutine (daisyAdjustPositionInBag ());
		}
	}

	IEnumerator delayDaisyParent(){
		yield return new WaitForSeconds(1.25f);

		// Freezes the daisy's animation, draws its particles at sorting order 20, reparents it
		// without moving it, then shifts it 0.28 units opposite the facing.
		Animator daisyAnimator = levelController.endTargetDaisy.gameObject.GetComponent<Animator>();
		daisyAnimator.speed = 0;
		daisyAnimator.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = 20;
		levelController.endTargetDaisy.transform.SetParent (levelController.buttercupDaisyReParent, true);
		float offset = 0;
		if (characterFacingRight) {
			offset = levelController.endTargetDaisy.transform.position.x - 0.28f;
		} else {
			offset = levelController.endTargetDaisy.transform.position.x + 0.28f;		
		}
		levelController.endTargetDaisy.transform.position = new Vector2 (offset, levelController.endTargetDaisy.transform.position.y);
	}

	IEnumerator daisyAdjustPositionInBag(){
		float time = 3f;
		float speed = 1.0f / time;

		// The target x is random within the range bounded by 0.25 right and 1.5 left of the
		// current local x.
		float randDistance = UnityEngine.Random.Range(levelController.endTargetDaisy.transform.localPosition.x + 0.25f, levelController.endTargetDaisy.transform.localPosition.x - 1.5f);

		for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) {
			// Each frame lerps from the daisy's current x rather than a fixed start, over about 3
			// seconds, with a double SmoothStep easing.
			float posX = Mathf.Lerp (levelController.endTargetDaisy.transform.localPosition.x, randDistance, Mathf.SmoothStep(0.0f, 1.0f, Mathf.SmoothStep(0.0f, 1.0f, t)));
			levelController.endTargetDaisy.transform.localPosition = new Vector2 (posX, levelController.endTargetDaisy.transform.localPosition.y);
			yield return 0;
		}
	}

	private void enableGame(){

		levelController.StartCoroutine (levelController.endGameFadeToNextPage (4.0f));
	}

	private void playStepSFX(){
		AudioClip[] clips = walkingSFXList.ToArray();
		// Picks a random clip; the int Range excludes its upper bound, so any index it returns is
		// valid, but the list needs at least one clip.
		this.gameObject.GetComponent<AudioSource>().PlayOneShot(clips[UnityEngine.Random.Range(0,clips.Length)]);
	}
	
	private void playGrabSFX(){
		AudioClip[] clips = grabSFXList.ToArray();
		this.gameObject.GetComponent<AudioSource>().PlayOneShot(clips[UnityEngine.Random.Range(0,clips.Length)]);
	}
}
