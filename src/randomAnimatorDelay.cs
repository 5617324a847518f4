/*
 * Holds the Animator at speed 0 for a random 0 to 0.3 seconds, then restores normal speed.
 */
using UnityEngine;
using System.Collections;

public class randomAnimatorDelay : MonoBehaviour {

	float delayTime;
	Animator anim;

	IEnumerator delay () {
		anim = gameObject.GetComponent<Animator>();
		anim.speed = 0;
		delayTime = Random.Range(0f,0.3f);
		yield return new WaitForSeconds(delayTime);
		anim.speed = 1;
	}
}
