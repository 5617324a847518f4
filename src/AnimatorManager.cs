/*
 * Plays the animation named by animationPath on the target's Animator when activate is called,
 * ignoring further calls while state is set; if repeatable, it first plays resetPath and clears
 * state 0.7 seconds later.
 */
using UnityEngine;
using System.Collections;

public class AnimatorManager : MonoBehaviour
{
	
	
	private Animator animator;
	public string animationPath;
	public GameObject target;
	
	private bool state;
	public bool repeatable;
	
	public string resetPath = "Reset";
	
	void Start()
	{	
		animator = target.gameObject.GetComponent<Animator>();
	}
	
	void Update ()
	{
	}
	
	public void activate()
	{
		if (!state)
		{
			state = true;
			if (repeatable)
			{
				StartCoroutine(resetState(0.7f));
				animator.Play(resetPath);
			}
			animator.Play(animationPath);
			
			if (Debug.isDebugBuild)
				Debug.Log("animating!");
		}
	}
	
	IEnumerator resetState(float delay)
	{
		yield return new WaitForSeconds(delay);
		state = false;
	}
}
