/*
 * Caches its Animator; stopShake clears that Animator's "shake" bool.
 */
using UnityEngine;

public class Page3RoundaboutController : MonoBehaviour
{
	private Animator anim;
	
	void Awake()
	{
		anim = gameObject.GetComponent<Animator>();
	}
	
	void stopShake()
	{
		anim.SetBool("shake", false);
	}
}
