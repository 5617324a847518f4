/*
 * Controls an Animator's playback through its speed: 1 plays forward, 0 pauses and -1 plays
 * backward; Awake caches the Animator.
 */
using UnityEngine;

public class SpriteAnimationAlignment : MonoBehaviour
{
	[HideInInspector] public Animator anim;
	
	void  Awake ()
	{
		anim = GetComponent<Animator>();
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	void  LateUpdate ()
	{
	
	}
	
	public void PlayAnimation ()
	{
		anim.speed = 1.0f;
	}
	
	void PauseAnimation ()
	{
		anim.speed = 0.0f;
	}
	
	public void PlayBackwards ()
	{
		anim.speed = -1.0f;
	}
}
