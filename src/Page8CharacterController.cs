/*
 * Moves the character sideways each physics step at a rate set by the Animator's speed parameter,
 * and flips it to face the way it moves. Touching either of the level controller's stop colliders
 * sets stopCharacter, which eases the speed up toward zero. It then fires raisearm the first time
 * and kneel every time after. startCharacter eases the speed back down to -0.6, and both ramps act
 * only while the character faces left.
 */
using UnityEngine;

public class Page8CharacterController : MonoBehaviour {
	public Page8Controller levelController;
	public float walkSpeed = 0.03f;
	[HideInInspector]
	public Animator anim;
	[HideInInspector]
	public float characterWalkSpeed;
	[HideInInspector]
	public bool stopCharacter;
	[HideInInspector]
	public bool startCharacter;
	[HideInInspector]
	public bool characterFacingRight = true;
	bool firstStop = true;
	float slowSpeedMulti = 0.025f;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		float cameraHeight = Camera.main.orthographicSize * 2;
		float cameraWidth = cameraHeight / Screen.height * Screen.width;
		float scaleusingcamera = 1.0f;
		// These steps reduce to Screen.height/Screen.width/0.75. A 4:3 landscape screen gives 1,
		// which is left as is, while 16:9 gives 0.75, which becomes 0.375+0.8 = 1.175.
		scaleusingcamera = 2-(cameraHeight/cameraWidth/0.75f);
		scaleusingcamera = 1-scaleusingcamera;
		scaleusingcamera++;
		if(Mathf.Round(scaleusingcamera*100)/100 != 1f) {
			scaleusingcamera /= 2;
			scaleusingcamera += 0.8f;
		}
		walkSpeed *= scaleusingcamera;
		slowSpeedMulti *= scaleusingcamera;
	}

	void FixedUpdate() {
		// Scale.y keeps its sign, since flipCharacter negates only scale.x.
		anim.transform.position += new Vector3(anim.GetFloat("speed")*walkSpeed * gameObject.transform.localScale.y,0,0);
		characterWalkSpeed = anim.GetFloat("speed");
		if(characterWalkSpeed > 0 && characterFacingRight == false) {
			flipCharacter();
		}
		else if(characterWalkSpeed < 0 && characterFacingRight == true) {
			flipCharacter();
		}

		if(stopCharacter == true) {
			anim = gameObject.GetComponent<Animator>();
			float charWalk = anim.GetFloat("speed");
			anim.SetFloat("speed",charWalk+slowSpeedMulti);
			// The check reads the speed from before this step's increment, so the stop lands one
			// step after the speed crosses -0.05.
			if(charWalk >= -0.05f && characterFacingRight == false) {
				stopCharacter = false;
				anim.SetFloat("speed",0);
				if(firstStop) {
					firstStop = false;
					anim.SetTrigger("raisearm");
				}
				else {
					anim.SetTrigger("kneel");
				}
			}
		}
		
		if(startCharacter == true) {
			float charWalk = anim.GetFloat("speed");
			if(characterFacingRight == false) {
				anim.SetFloat("speed",charWalk-slowSpeedMulti);
			}
			if(charWalk <= -0.6f && characterFacingRight == false) {
				startCharacter = false;
				// Clamps any overshoot so the walk settles at exactly -0.6.
				anim.SetFloat("speed",-0.6f);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D hit) {
		if(hit && levelController.benjaminStopCollider && hit.gameObject == levelController.benjaminStopCollider.gameObject) {
			stopCharacter = true;
		}
		else if(hit && levelController.benjaminStopCollider2 && hit.gameObject == levelController.benjaminStopCollider2.gameObject) {
			stopCharacter = true;
		}
	}

	public void flipCharacter() {
		characterFacingRight = !characterFacingRight;
		Vector3 eulerscale = anim.transform.localScale;
		eulerscale.x *= -1.0f;
		anim.transform.localScale = eulerscale;
	}

	void enableBlow() {
		levelController.blowEnabled = true;
		levelController.invokeCheckMicrophone();
		levelController.microphone.startBlowCheck = true;
		levelController.gameEnabled = true;
	}
}
