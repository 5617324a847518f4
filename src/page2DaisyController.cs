/*
 * Per-daisy helper. It caches the Animator, sets the sorting order of its child particles, and can
 * freeze the animation. Until touchedSoPlay is set, loop restarts whichever of three trigger
 * states is playing at 15% of its length. The remaining methods play single clips on the object's
 * AudioSource.
 */
using UnityEngine;

public class page2DaisyController : MonoBehaviour {
	
	Animator anim;
	[HideInInspector]
	public bool touchedSoPlay;
	public int particleSortingOrder;
	public AudioClip flySFX;
	public AudioClip landSFX;
	public AudioClip sparkleSFX;
	public AudioClip daisyWeaveSFX;

	
	void Awake()
	{
		anim = gameObject.GetComponent<Animator>();
	}
	void Start () 
	{
		touchedSoPlay = false;
		setParticleSortingOrder(1);
	}

	public void setParticleSortingOrder(int input)
	{
			gameObject.GetComponentInChildren<ParticleSystem>().renderer.sortingOrder = input;
	}

	/// <summary>
	/// Setting speed to 0 freezes the animation on its current frame.
	/// </summary>
	public void stopAndTrigger()
	{
		anim.speed = 0;
	} 

	float timeToLoop = 0.15f;
	/// <summary>
	/// anim.Play with a normalized time of 0.15 jumps back to 15% of the named state. It only acts
	/// in the three listed states and only before the daisy is touched.
	/// </summary>
	void loop()
	{
		if(!touchedSoPlay)
		{
			if(anim.GetCurrentAnimatorStateInfo(0).IsName("daisyTrigger1-new"))
			{
				anim.Play("daisyTrigger1-new",0,timeToLoop);
			}
			else if (anim.GetCurrentAnimatorStateInfo(0).IsName("daisyTrigger2-new"))
			{
				anim.Play("daisyTrigger2-new",0,timeToLoop);
			}
			else if (anim.GetCurrentAnimatorStateInfo(0).IsName("daisyTrigger3"))
			{
				anim.Play("daisyTrigger3",0,timeToLoop);
			}
		}
	}
	//AUDIO

	public void PlayFlySFX()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(flySFX);
	}
	public void PlayLandSFX()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(landSFX);
	}
	public void PlaySparkleSFX()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(sparkleSFX);
	}
	void PlayWeaveSFX()
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(daisyWeaveSFX);
	}
}
