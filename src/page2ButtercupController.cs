/*
 * Plays the weave clip as a one-shot on this object's AudioSource.
 */
using UnityEngine;

public class page2ButtercupController : MonoBehaviour {

	//SFX
	public AudioClip daisyWeaveSFX;



	//AUDIO
	
	void PlayWeaveSFX()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(daisyWeaveSFX);
	}	
}
