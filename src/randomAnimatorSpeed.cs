/*
 * Caches the Animator in Awake. randomSpeed then sets its playback speed to a random value from
 * 0.5 to 1.25.
 */
using UnityEngine;

public class randomAnimatorSpeed : MonoBehaviour {

	Animator anim;

	void Awake(){
		anim=gameObject.GetComponent<Animator>();
	}

	//Randomizing Animation speed

	void randomSpeed ()
	{
		anim.speed = Random.Range (0.5f, 1.25f);
	}

}
