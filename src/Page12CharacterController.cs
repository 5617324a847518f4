/*
 * Handles the character's animation events: blowDandelions plays a random blow sound and, on the
 * controller's blow counts 1 to 3, plays that emitter under blowParent and starts its thought.
 */
using UnityEngine;

public class Page12CharacterController : MonoBehaviour {

	Animator anim;
	public Page12Controller levelController;
	public Transform blowParent;
	// Use this for initialization
	void Start () 
	{
		anim = GetComponent<Animator>();
	}

	void blowDandelions()
	{
		anim.SetBool ("blowstart", false);
		anim.SetBool ("blow", false);

		GetComponent<AudioSource>().PlayOneShot(levelController.blowSFX[Random.Range(0,levelController.blowSFX.Length)]);
		// The third blow passes true to createDandelionThought; counts outside 1 to 3 play only
		// the sound.
		if (levelController && levelController.benjaminBlowCount == 1) 
		{
			levelController.dandelionEmitter1.transform.parent = blowParent;
			levelController.dandelionEmitter1.Play();
			StartCoroutine (levelController.createDandelionThought (levelController.dandelionThought1, false));
		} 
		else if (levelController && levelController.benjaminBlowCount == 2) 
		{
			levelController.dandelionEmitter2.transform.parent = blowParent;
			levelController.dandelionEmitter2.Play ();
			StartCoroutine (levelController.createDandelionThought (levelController.dandelionThought2, false));
		} 
		else if (levelController && levelController.benjaminBlowCount == 3) 
		{
			levelController.dandelionEmitter3.transform.parent = blowParent;
			levelController.dandelionEmitter3.Play ();
			StartCoroutine (levelController.createDandelionThought (levelController.dandelionThought3, true));
		}
			
	}

	void removeButtercupAnimBool()
	{
		anim.SetBool ("point", false);
	}

	/// <summary>
	/// Opens the blow game and starts the controller's microphone checking.
	/// </summary>
	void enableBlow()
	{
		levelController.gameEnabled = true;
		levelController.invokeCheckMicrophone();
		levelController.microphone.startBlowCheck = true;
	}
}
