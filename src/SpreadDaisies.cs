/*
 * Each daisy places itself at a random on-screen point, retrying while it touches dontSpawnArea,
 * then waits to be dragged onto a collider with its own tag. On that trigger it disables its
 * colliders, releases the controller's drag, flashes the target and tweens onto it. On arrival it
 * spawns match particles under the target and reports the match to Page4Controller.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SpreadDaisies : MonoBehaviour {
	
	
	float originalXScale;
	float originalYScale;
	
	float originalXPosition;
	float originalYPosition;
	
	public Page4Controller levelController;
	public GameObject matchParticles;
	
	private ResizeToCameraSize resizeScriptOriginal;
	
	public Collider2D dontSpawnArea;
	
	[HideInInspector]
	public GameObject currTarget;
	
	public Transform spawnPos;
	
	/// <summary>
	/// True while placing: blocks matching and allows placement retries; cleared on leaving
	/// dontSpawnArea.
	/// </summary>
	private bool ignore = false;
	
	void Awake()
	{
		resizeScriptOriginal = gameObject.GetComponent<ResizeToCameraSize>();
    }
    
    
	void Start ()
	{
		
	}
	
	/// <summary>
	/// Waits for a physics step, then picks x within 10% of the width from each edge and y inset by
	/// 10% of the width; at 1000x600, x is 100 to 900 and y 100 to 500.
	/// </summary>
	IEnumerator checkPosition()
    {
        ignore = true;
        yield return new WaitForFixedUpdate();
        Vector3 screenPosition = Camera.main.ScreenToWorldPoint(new Vector3(UnityEngine.Random.Range(0 + Screen.width * 0.1f, Screen.width - Screen.width * 0.1f), UnityEngine.Random.Range(0 + Screen.width * 0.1f, Screen.height - Screen.width * 0.1f), 2.0f));
        gameObject.transform.position = screenPosition;
    }
    
    void OnTriggerEnter2D(Collider2D other)
	{
		// Disabling every collider first keeps one daisy from matching twice.
		if (other.gameObject.tag == gameObject.tag && ignore == false)
		{
			levelController.dragObject = null;
			Collider2D[] tempColl = GetComponents<Collider2D>();
			foreach (Collider2D coll in tempColl)
			{
				coll.enabled = false;
			}
			animateToCollider(gameObject, other.gameObject);
		}
		else if (other == dontSpawnArea && ignore == true)
		{
			StartCoroutine("checkPosition");
		}
	}
	
	void OnTriggerStay2D(Collider2D other)
	{
		if (other == dontSpawnArea && ignore == true)
		{
			StartCoroutine("checkPosition");
		}
	}
	
	/// <summary>
	/// Leaving the no-spawn area ends placement and shows the renderer.
	/// </summary>
	void OnTriggerExit2D(Collider2D other)
	{
		if (other == dontSpawnArea && ignore == true)
		{
			gameObject.renderer.enabled = true;
			ignore = false;
		}
	}
	
	void animateToCollider(GameObject movedInput, GameObject targetInput)
	{
		gameObject.GetComponent<AudioSource>().PlayOneShot(levelController.daisyLockSFX);
		currTarget = targetInput;
		
		StartCoroutine(targetInput.GetComponent<colliderController>().FlashSprites(targetInput.GetComponent<SpriteRenderer>() , 1 ,0.05f, false)); 
		//animate dragObject to targetInput gameObject's position
		iTween.MoveTo(movedInput, iTween.Hash("position", targetInput.transform.position, "time", 1.25f, "delay", 0, "easetype", "easeInOutExpo", "oncomplete", "OnCompletedSnapToCollider", "looptype", "none"));
	}
		
		/// <summary>
		/// iTween oncomplete of the snap: particles live under the target for their duration plus 2
		/// s, then the match is counted.
		/// </summary>
		void OnCompletedSnapToCollider()
		{
			GameObject newMatchParticles = Instantiate(matchParticles, this.transform.position, Quaternion.identity) as GameObject;
			newMatchParticles.transform.SetParent(currTarget.transform);
			newMatchParticles.GetComponentInChildren<ParticleSystem>().Play();
			float lifeTime = newMatchParticles.GetComponentInChildren<ParticleSystem>().duration; //time after instantiation you want to destroy the object
	  		Destroy(newMatchParticles, lifeTime + 2);
	  		levelController.countCompletedMatches();
		}
}
