/*
 * Loops the trigger daisy clip by restarting it at normalized time 0.15, until Page11Controller
 * sets touchedSoPlay when a trigger is tapped.
 */
using UnityEngine;

public class Page11DaisyController : MonoBehaviour 
{
	float timeToLoop = 0.15f;
	Animator anim;
	[HideInInspector]
	public bool touchedSoPlay;

	void Awake()
	{
		anim = gameObject.GetComponent<Animator>();
	}

	void Start ()
	{
		touchedSoPlay = false;
	}

	void stopAndTrigger()
	{
		anim.speed = 0f;
	}

	void loop()
	{
		if (touchedSoPlay == false)
		{
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("daisyTrigger1")) {
				anim.Play ("daisyTrigger1", 0, timeToLoop);
			}
		}
	}
}
