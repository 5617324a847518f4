/*
 * Makes a crow fly along waypoint paths with iTween and can drop a photo under gravity.
 * activateCrow starts the first flight, and each finished flight calls flyComplete, which keeps
 * flying between the left and right paths while the crow stays active. The photo stays frozen from
 * Start until applyForce is set.
 */
using UnityEngine;

public class Page13CharacterController : MonoBehaviour {

	public Transform[] waypoints;
	private Animator anim;
	public Rigidbody2D photo;
	[HideInInspector]public bool applyForce;
	public Page13Controller levelController;
	public int state = 0; // 0 = CENTER, RIGHT = 1, LEFT = 2
	public float moveTime = 5f;
	[HideInInspector]public bool activeCrow = false; // when this activity is the main activity, this is true

	public Transform[] leftPath;
	public Transform[] rightPath;

	// Use this for initialization
	void Start () {

		if(GetComponent<Animator>())
		{
			anim = GetComponent<Animator>();
		}

		if(photo)
		{
			photo.isKinematic = true;
			photo.gravityScale = 0f;
			photo.velocity = Vector3.zero;
			photo.angularVelocity = 0f;
		}
	}

	public void crowFly() {
		// Moves the animator's parent up to its grandparent while keeping its world position, so
		// the flight no longer follows the old hierarchy.
		anim.transform.parent.SetParent(anim.transform.parent.parent.parent, true);
		anim.SetBool("fly", true);
		// The tween moves this object's parent, so the x-scale flips made on this object later
		// only mirror the sprite.
		iTween.MoveTo(gameObject.transform.parent.gameObject, iTween.Hash("path", waypoints, "movetopath", false, "axis", "z", "time", moveTime, "EaseType", "easeInOutQuad", "oncomplete", "flyComplete", "oncompletetarget", gameObject));
	}


	void OnDrawGizmos() {
		if (waypoints != null && waypoints.Length > 0) {
			iTween.DrawPath (waypoints);
		}
	}

	void flyComplete() {
		if (activeCrow) {
			// Integer Random.Range(0, 4) gives a y of 0 to 3 with x at 0, which moves the middle
			// waypoint of each leg.
			leftPath[1].transform.position = new Vector3(0,Random.Range(0, 4),0);
			rightPath[1].transform.position = new Vector3(0, Random.Range(0, 4), 0);
			// State 1 flies the left path and becomes 2, and 2 does the reverse. Any other state,
			// such as 0 or -1, ends the chain.
			if (state == 1) {
				state = 2;
				gameObject.transform.localScale = new Vector2(gameObject.transform.localScale.x * -1, gameObject.transform.localScale.y);
				iTween.MoveTo(gameObject.transform.parent.gameObject, iTween.Hash("path", leftPath, "movetopath", false, "axis", "z", "time", moveTime, "EaseType", "easeInOutQuad", "oncomplete", "flyComplete", "oncompletetarget", gameObject));
			} else if (state == 2) {
				state = 1;
				gameObject.transform.localScale = new Vector2(gameObject.transform.localScale.x * -1, gameObject.transform.localScale.y);
				iTween.MoveTo(gameObject.transform.parent.gameObject, iTween.Hash("path", rightPath, "movetopath", false, "axis", "z", "time", moveTime, "EaseType", "easeInOutQuad", "oncomplete", "flyComplete", "oncompletetarget", gameObject));
			}
		}
	}

	void FixedUpdate()
	{
		// Checked on every physics step, so the photo turns dynamic with 0.5 gravity as soon as
		// applyForce is set.
		if(applyForce && photo)
		{
			photo.isKinematic = false;
			photo.renderer.sortingOrder = 0;
			photo.gravityScale = 0.5f;
		}
	}

	public void activateCrow()
	{
		activeCrow = true;
		crowFly ();
	}

	public void dectivateCrow()
	{
		activeCrow = false;
		// -1 matches neither branch, so the crow stops after the leg it is flying.
		state = -1;
	}
}
