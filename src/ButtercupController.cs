using UnityEngine;

public class ButtercupController : MonoBehaviour 
{
	public Transform[] waypointArray;
	public float moveSpeed = .154f;
	[HideInInspector]
	public float currentPathPercent = 0.0f;

	[HideInInspector]
	public float deceleration = 6f;
	[HideInInspector]
	public Animator anim;

	[HideInInspector]
	public bool runAnimation;

	bool firstPlay = true;

	[HideInInspector]
	public GameObject currentDaisy;
	public Page1Controller levelController;
	private bool gameIsOver;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	void Update()
	{
		if(firstPlay)
		{
			// Have character move automatically
			currentPathPercent += (moveSpeed*Time.deltaTime);
			iTween.PutOnPath(gameObject, waypointArray, currentPathPercent);
			
			// Past 98% of the path the speed is held to the path left times deceleration*5, so it
			// eases onto the end about five times faster than in the later walk.
			if(currentPathPercent >= .98f)
			{				
				moveSpeed = Mathf.Min(moveSpeed, (1f - currentPathPercent)*deceleration*5f);
				// Snaps to the end of the path once speed is near zero or the end is reached, so
				// the character never stops a little short.
				if(moveSpeed<=0.00001f || currentPathPercent >= 0.99999f)
				{					
					moveSpeed = 0;
					currentPathPercent = 1f;
				}
			}
		}
		else if(runAnimation)
		{
			// Have character move automatically
			currentPathPercent += (moveSpeed*Time.deltaTime);
			iTween.PutOnPath(gameObject, waypointArray, currentPathPercent);
			
			// From 90% the speed is held to the path left times deceleration, and from 92% the
			// animator goes to "stop" while the character still eases onto the path end.
			if(currentPathPercent >= .9f)
			{
				moveSpeed = Mathf.Min(moveSpeed, (1f - currentPathPercent)*deceleration);
				
				if(currentPathPercent >= 0.92f)
				{
					anim.SetBool("stop", true);
					anim.SetBool("walk", false);
					anim.SetBool("kneel", false);
				
					if(moveSpeed<=0.00001f || currentPathPercent >= 0.99999f)
					{					
						moveSpeed = 0;
						currentPathPercent = 1f;
						runAnimation = false;
					}
				}
			}
			if(anim.GetCurrentAnimatorStateInfo(0).IsName("buttercup-stopping"))
			{
			}
		}
	}

	void OnDrawGizmos()
	{
		iTween.DrawPath(waypointArray);
	}

	void OnTriggerEnter2D(Collider2D hit)
	{
		// Eat daisy and play eating animation	
		if(hit.gameObject.tag == "daisy")
		{			
			currentDaisy = hit.gameObject;
			Animator temp = hit.gameObject.GetComponent<Animator>();
			temp.speed = 0;
			
			// Slides the daisy 0.53 units left while it fades over 0.72s; deleteCurrentDaisy runs
			// on this object after the 0.75s move, once the fade is done.
			iTween.MoveTo(hit.gameObject, iTween.Hash("x", hit.transform.position.x-0.53f, "time", 0.75f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "deleteCurrentDaisy", "oncompletetarget", gameObject));
			iTween.FadeTo(hit.gameObject, iTween.Hash("alpha", 0, "time", 0.72f, "easetype", iTween.EaseType.easeOutQuad));
		}		
	}

	void deleteCurrentDaisy()
	{
		if(currentDaisy)
		{
			Destroy(currentDaisy);
		}	
		// Clearing firstPlay hands control from the opening walk to the runAnimation walk.
		if(firstPlay)
		{
			firstPlay = false;
		}
	}	

	void stopAnimation()
	{
		anim.speed = 0;
	}

	void enableGame()
	{

	}

}
