/*
 * Answers animation events by comparing Page9Controller's levelProgress with totalPatCount to
 * choose between ending the cry, looking up or starting the crying coroutine, and starts the
 * Page9MoveParticleAlongPath effect when growth completes.
 */
using UnityEngine;

public class Page9CharacterController : MonoBehaviour {

	public Page9Controller levelController;
	[HideInInspector]
	public bool patEnded;
	Animator anim;
	[HideInInspector]
	public bool playingReverse;

	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<Animator>();
		if (anim.GetAnimatorTransitionInfo(0).IsName("daisy1-idle")) {
			anim.Play("daisy1-rise");
		}
	}

	void animEnded() {
		// With a totalPatCount of 5, progress 0–3 ends the cry and progress 4 triggers lookup.
		if (patEnded && levelController.levelProgress < levelController.totalPatCount - 1) {
			anim.SetBool("cry", false);
		}
		else if (patEnded && levelController.levelProgress == levelController.totalPatCount - 1) {
			anim.SetTrigger("lookup");
		}
	}

	void daisyGrowComplete() {
		
		// Skipped once levelProgress reaches totalPatCount.
		if (levelController != null && levelController.levelProgress != levelController.totalPatCount) {
			StartCoroutine(levelController.startButtercupCrying(1.0f));
		}

		Page9MoveParticleAlongPath moveParticleScript = gameObject.GetComponent<Page9MoveParticleAlongPath>();
		if (moveParticleScript != null) {
			moveParticleScript.playMoveAlongPath();

			// The trail's particles draw at sorting order 40.
			ParticleSystem[] trailParticles = moveParticleScript.clonedTrail.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem trailParticle in trailParticles) {
				trailParticle.renderer.sortingOrder = 40;
			}
		}
	}

	void armPatComplete() {
		anim.SetBool("pat", false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void play() {
		playingReverse = false;
		anim.speed = 1f;
	}

	void playReverse() {
		
	}
}
