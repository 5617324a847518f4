/*
 * Holds one daisy's sound clips and freezes or resumes its Animator by setting the speed to 0 or
 * 1.
 */
using UnityEngine;

public class Page1DaisyController : MonoBehaviour {
	public AudioClip daisyGrowSFX;
	public AudioClip daisyThrowSFX;
	public AudioClip daisyCompleteSFX;

	public void pause(){
		gameObject.GetComponent<Animator>().speed = 0;
	}
	public void play(){
		gameObject.GetComponent<Animator>().speed = 1;		
	}
}
