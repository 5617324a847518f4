/*
 * Sets its Animator's speed to zero when stopAnim runs, but only after stopAnimating is set.
 */
using UnityEngine;

public class Page21SkipStop : MonoBehaviour {

	[HideInInspector] public Animator anim;
	[HideInInspector] public bool stopAnimating = false;

	void Start () {
		anim = gameObject.GetComponent<Animator> ();
	}

	public void stopAnim () {
		if (stopAnimating) {
			anim.speed = 0;
		}
	}
}
