/*
 * Freezes and resumes the object's Animator by setting its playback speed to zero or one.
 */
using UnityEngine;

public class Page7DaisyAnimator : MonoBehaviour {

	[HideInInspector]
	public Animator anim;

	// Use this for initialization
	void Awake () {
		anim = this.gameObject.GetComponent<Animator>();
	}

	public void Pause() {
		anim.speed = 0;
	}

	public void Play() {
		anim.speed = 1;
	}
}
